using System.Collections.Generic;
using SYVAZO.JSON;

namespace Marshal.Schema
{
	/// <summary>
	/// A foreign key: its key columns (one Key per column pair), in Idx order.
	/// </summary>
	public class ForeignKey : SchemaElement
	{
		public const string KeyKeys = "keys";

		private List<Key> _keys = new List<Key>();

		public ForeignKey()
		{
		}

		/// <summary>
		/// The foreign key of first (the key with Idx 1): the keys read that belong to the same
		/// constraint (same name, same tables), in Idx order.
		/// </summary>
		public ForeignKey(Key first, List<Key> keys)
		{
			foreach (Key k in keys)
				if (SameForeignKey(first, k))
					Keys.Add(k);
			if (!Keys.Contains(first))
				Keys.Add(first);
			Keys.Sort(Key.SortByOrdinal);
		}

		public List<Key> Keys { get { return _keys; } }
		public string FkName { get { return Keys.Count > 0 ? Keys[0].FkName : null; } }
		/// <summary>
		/// The referencing table.
		/// </summary>
		public Table FkTable { get { return Keys.Count > 0 ? Keys[0].FkTable : null; } }
		/// <summary>
		/// The referenced table.
		/// </summary>
		public Table PkTable { get { return Keys.Count > 0 ? Keys[0].PkTable : null; } }

		private static bool SameForeignKey(Key k1, Key k2)
		{
			return string.Equals(k1.FkName, k2.FkName) && string.Equals(k1.FkTableCat, k2.FkTableCat) && string.Equals(k1.FkTableSchem, k2.FkTableSchem)
				&& string.Equals(k1.FkTableName, k2.FkTableName) && string.Equals(k1.PkTableCat, k2.PkTableCat)
				&& string.Equals(k1.PkTableSchem, k2.PkTableSchem) && string.Equals(k1.PkTableName, k2.PkTableName);
		}

		/// <summary>
		/// True when a foreign key column accepts null, so a row need not reference anything.
		/// </summary>
		public bool IsFkNullable()
		{
			foreach (Key k in Keys)
				if (k.FkColumn != null && k.FkColumn.Nullable)
					return true;
			return false;
		}

		/// <summary>
		/// True when a unique index of the referencing table covers only foreign key columns, so
		/// each referenced row is referenced at most once.
		/// </summary>
		public bool IsFkUnique()
		{
			Table t = FkTable;
			if (t == null)
				return false;
			t.Load();
			foreach (Index idx in t.UniqueIndexes())
			{
				bool covered = idx.Columns.Count > 0;
				foreach (Column col in idx.Columns)
					covered = covered && Keys.Exists(k => string.Compare(k.FkColName, col.Name, true) == 0);
				if (covered)
					return true;
			}
			return false;
		}

		public ForeignKey Clone()
		{
			ForeignKey fk = new ForeignKey();
			foreach (Key k in Keys)
				fk.Keys.Add(k.Clone());
			return fk;
		}

		public JSONObject ToJson()
		{
			JSONArray keys = new JSONArray();
			foreach (Key k in Keys)
				keys.Put(k.ToJson());
			return new JSONObject().Put(KeyKeys, keys);
		}

		public override string ToString()
		{
			return FkName;
		}

		/// <summary>
		/// An HTML paragraph: the name, the referencing table and columns, the referenced table and columns.
		/// </summary>
		public override string Documentation()
		{
			List<string> fkCols = new List<string>();
			List<string> pkCols = new List<string>();
			foreach (Key k in Keys)
			{
				fkCols.Add(k.FkColName);
				pkCols.Add(k.PkColName);
			}
			return string.Format("<p id=\"{0}\" class=\"db-fk\"><span class=\"db-fk-name\">{1}</span>: <a href=\"#{2}\">{3}</a> ({4}) references <a href=\"#{5}\">{6}</a> ({7})</p>",
				DBSchema.DocumentationElementId(this), FkName,
				FkTable != null ? DBSchema.DocumentationElementId(FkTable) : "", Keys.Count > 0 ? Keys[0].FkSchemaTableName(false) : "", string.Join(", ", fkCols.ToArray()),
				PkTable != null ? DBSchema.DocumentationElementId(PkTable) : "", Keys.Count > 0 ? Keys[0].PkSchemaTableName(false) : "", string.Join(", ", pkCols.ToArray()));
		}
	}
}
