using System.Collections.Generic;
using SYVAZO.JSON;

namespace Marshal.Schema
{
	/// <summary>
	/// An index of a table and its columns, in key order.
	/// </summary>
	public class Index : SchemaElement
	{
		public const string KeyName = "name";
		public const string KeyIndexType = "indexType";
		public const string KeyNonUnique = "nonUnique";
		public const string KeyColumns = "columns";

		private Table _table;
		private string _name;
		private int _indexType;
		private int _nonUnique;
		private List<Column> _columns = new List<Column>();

		/// <summary>
		/// indexType is the catalog's TYPE (1 clustered, 2 hashed, 3 other); nonUnique is 0 for a unique index.
		/// </summary>
		public Index(Table table, string name, int indexType, int nonUnique)
		{
			_table = table;
			_name = name;
			_indexType = indexType;
			_nonUnique = nonUnique;
		}

		public string Name { get { return _name; } }
		/// <summary>
		/// The owning table; Table.AddIndex sets it.
		/// </summary>
		public Table Table { get { return _table; } set { _table = value; } }
		public int IndexType { get { return _indexType; } }
		public int NonUnique { get { return _nonUnique; } }
		public List<Column> Columns { get { return _columns; } }

		public void AddColumn(Column column)
		{
			Columns.Add(column);
		}

		/// <summary>
		/// A copy for the given table, its columns taken from that table where it has them.
		/// </summary>
		public Index Clone(Table table)
		{
			Index idx = new Index(table, Name, IndexType, NonUnique);
			foreach (Column col in Columns)
				idx.AddColumn((table != null ? table.FindColumn(col.Name, false) : null) ?? col.Clone(table));
			return idx;
		}

		public JSONObject ToJson()
		{
			JSONArray cols = new JSONArray();
			foreach (Column col in Columns)
				cols.Put(col.ToJson());
			return new JSONObject().Put(KeyName, Name).Put(KeyIndexType, IndexType).Put(KeyNonUnique, NonUnique).Put(KeyColumns, cols);
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// An HTML paragraph with the index name, its uniqueness and its columns.
		/// </summary>
		public override string Documentation()
		{
			List<string> cols = new List<string>();
			foreach (Column col in Columns)
				cols.Add(col.Name);
			return string.Format("<p id=\"{0}\" class=\"db-index\"><span class=\"db-index-name\">{1}</span> (<span class=\"db-index-unique\">{2}</span>): <span class=\"db-index-columns\">{3}</span></p>",
				DBSchema.DocumentationElementId(this), Name, NonUnique == 0 ? "unique" : "non unique", string.Join(", ", cols.ToArray()));
		}
	}
}
