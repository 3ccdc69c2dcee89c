/*
 * Describes one column pair of a foreign-key relation: catalog, schema, table and column on the
 * referenced (Pk) and referencing (Fk) sides, plus the constraint names and Idx. LoadForeignKeys
 * starts a ForeignKey at each Key whose Idx is 1. Tables and columns are resolved lazily through
 * the owning DBSchema and cached once found. The name helpers build dotted, optionally quoted
 * names. ToJson and the JSON constructor round-trip the stored values.
 */
using System.Collections.Generic;
using SYVAZO.JSON;

namespace Marshal.Schema {

   public class Key : SchemaElement
   {
      public const string KeyPkTableCat = "pkTableCat";
      public const string KeyPkTableSchem = "pkTableSchem";
      public const string KeyPkTableName = "pkTableName";
      public const string KeyPkColName = "pkColName";
      public const string KeyFkTableCat = "fkTableCat";
      public const string KeyFkTableSchem = "fkTableSchem";
      public const string KeyFkTableName = "fkTableName";
      public const string KeyFkColName = "fkColName";
      public const string KeyFkName = "fkName";
      public const string KeyPkName = "pkName";
      public const string KeyIdx = "idx";

		public DBSchema DBSchema
		{
			get { return _dbSchema; }
		}

		public string PkTableCat {
			get { return _pkTableCat; }
		}

		public string PkTableSchem {
			get { return _pkTableSchem; }
		}

		public string PkTableName {
			get { return _pkTableName; }
		}

		public string PkColName {
			get { return _pkColName; }
		}

		public string FkTableCat {
			get { return _fkTableCat; }
		}

		public string FkTableSchem {
			get { return _fkTableSchem; }
		}

		public string FkTableName {
			get { return _fkTableName; }
		}

		public string FkColName {
			get { return _fkColName; }
		}

		public string FkName {
			get { return _fkName; }
		}

		public string PkName {
			get { return _pkName; }
		}

		/// <summary>
		/// Looks the table up as "schema.name", or just the name when the schema is null, empty or
		/// whitespace; PkTableSchem "dbo" and PkTableName "Orders" give "dbo.Orders". Only a found
		/// table is cached, so a null result is looked up again on the next read. Without a
		/// DBSchema the result is null.
		/// </summary>
		public Table PkTable {
			get { 
				if (_pkTable == null)
				{
					_pkTable = _dbSchema != null ? _dbSchema.FindTable(string.IsNullOrWhiteSpace(PkTableSchem) ? PkTableName : PkTableSchem + "." + PkTableName, true) : null;
				}
				return _pkTable; }
      }

		/// <summary>
		/// Same lookup and caching as PkTable, for the referencing side.
		/// </summary>
		public Table FkTable {
			get { 
				if (_fkTable == null)
				{
					_fkTable = _dbSchema != null ? _dbSchema.FindTable(string.IsNullOrWhiteSpace(FkTableSchem) ? FkTableName : FkTableSchem + "." + FkTableName, true) : null;
				}
				return _fkTable; }
		}

		/// <summary>
		/// Loads the referenced table before searching it, so its columns exist when FindColumn
		/// runs. The column is cached once found and stays null while the table is unknown.
		/// </summary>
		public Column PkColumn {
			get { 
				if (_pkColumn == null && PkTable != null)
				{
					PkTable.Load();
					_pkColumn = PkTable.FindColumn(PkColName, true);
				}
				return _pkColumn; }
		}

		/// <summary>
		/// Mirror of PkColumn for the referencing side.
		/// </summary>
		public Column FkColumn {
			get { 
				if (_fkColumn == null && FkTable != null)
				{
					FkTable.Load();
					_fkColumn = FkTable.FindColumn(FkColName, true);
				}
				return _fkColumn; }
		}

		public int Idx {
			get { return _idx; }
		}

      /// <summary>
      /// Stores the values only; tables and columns are resolved later, on first access.
      /// </summary>
      public Key(DBSchema dbSchema, string pkTableCat, string pkTableSchem, string pkTableName, string pkColName,
	      string fkTableCat, string fkTableSchem, string fkTableName, string fkColName, string fkName, string pkName, int idx)
      {
			_dbSchema = dbSchema;
	      _pkTableCat = pkTableCat;
	      _pkTableSchem = pkTableSchem;
	      _pkTableName = pkTableName;
	      _pkColName = pkColName; ;
	      _fkTableCat = fkTableCat;
	      _fkTableSchem = fkTableSchem;
	      _fkTableName = fkTableName;
	      _fkColName = fkColName;
	      _fkName = fkName;
	      _pkName = pkName;
         _idx = idx;
		}

		/// <summary>
		/// Reads the names Key.ToJson writes; a missing idx counts as 1.
		/// </summary>
		public Key(DBSchema dbSchema, JSONObject json)
			: this(dbSchema, json.OptString(KeyPkTableCat), json.OptString(KeyPkTableSchem), json.OptString(KeyPkTableName), json.OptString(KeyPkColName),
				json.OptString(KeyFkTableCat), json.OptString(KeyFkTableSchem), json.OptString(KeyFkTableName), json.OptString(KeyFkColName),
				json.OptString(KeyFkName), json.OptString(KeyPkName), json.OptInt(KeyIdx) ?? 1)
		{
		}

		/// <summary>
		/// Copies the stored values into a new Key but not the cached tables and columns, so the
		/// clone resolves them again on first access.
		/// </summary>
		public Key Clone()
		{
			return new Key(this.DBSchema, PkTableCat, PkTableSchem, PkTableName, PkColName,
				FkTableCat, FkTableSchem, FkTableName, FkColName, FkName, PkName, Idx);
		}

      public override string ToString()
      {
         return string.Format(
				"PkTableCat: {0}, PkTableSchem: {1}, PkTableName: {2}, PkColName: {3}, PkName: {4}\r\nFkTableCat: {5}, FkTableSchem: {6}, FkTableName: {7}, FkColName: {8}, FkName: {9}, Idx: {10}",
               PkTableCat, PkTableSchem, PkTableName, PkColName, PkName,
				FkTableCat, FkTableSchem, FkTableName, FkColName, FkName, Idx);
      }

		/// <summary>
		/// Without a DBSchema the name comes back unquoted.
		/// </summary>
		public string Quote(string s)
		{
			if (this.DBSchema == null) return s;
			return this.DBSchema.Quote(s);
		}

		/// <summary>
		/// Joins schema and table with a dot, leaving out an empty schema; quoting applies only
		/// when quoted is true and a DBSchema exists. Schema "sales" and table "Order" unquoted
		/// give "sales.Order"; with no schema the result is just "Order".
		/// </summary>
		public string PkSchemaTableName(bool quoted)
		{
			List<string> l = new List<string>();
			if (!string.IsNullOrEmpty(PkTableSchem)) l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(PkTableSchem) : PkTableSchem);
			l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(PkTableName) : PkTableName);
			return string.Join(".", l.ToArray());
		}

		/// <summary>
		/// Qualifies the column with the table name rather than the schema: table "Order" and
		/// column "Id" give "Order.Id".
		/// </summary>
		public string PkTableColumnName(bool quoted)
		{
			List<string> l = new List<string>();
			if (!string.IsNullOrEmpty(PkTableName)) l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(PkTableName) : PkTableName);
			l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(PkColName) : PkColName);
			return string.Join(".", l.ToArray());
		}

		/// <summary>
		/// Qualifies the column with the caller's alias instead; an empty alias leaves the bare
		/// column name.
		/// </summary>
		public string PkAliasColumnName(string alias, bool quoted)
		{
			List<string> l = new List<string>();
			if (!string.IsNullOrEmpty(alias)) l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(alias) : alias);
			l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(PkColName) : PkColName);
			return string.Join(".", l.ToArray());
		}

		/// <summary>
		/// Fk counterparts of the three Pk name builders above, following the same rules.
		/// </summary>
		public string FkSchemaTableName(bool quoted)
		{
			List<string> l = new List<string>();
			if (!string.IsNullOrEmpty(FkTableSchem)) l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(FkTableSchem) : FkTableSchem);
			l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(FkTableName) : FkTableName);
			return string.Join(".", l.ToArray());
		}

		public string FkTableColumnName(bool quoted)
		{
			List<string> l = new List<string>();
			if (!string.IsNullOrEmpty(FkTableName)) l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(FkTableName) : FkTableName);
			l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(FkColName) : FkColName);
			return string.Join(".", l.ToArray());
		}

		public string FkAliasColumnName(string alias, bool quoted)
		{
			List<string> l = new List<string>();
			if (!string.IsNullOrEmpty(alias)) l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(alias) : alias);
			l.Add(quoted && this.DBSchema != null ? this.DBSchema.Quote(FkColName) : FkColName);
			return string.Join(".", l.ToArray());
		}

		/// <summary>
		/// Comparisons for List.Sort; String.Compare puts null names before any string.
		/// </summary>
		public static int SortByFkName(Key k1, Key k2)
		{
			return System.String.Compare(k1.FkName, k2.FkName);
		}

		public static int SortByPkName(Key k1, Key k2)
		{
			return System.String.Compare(k1.PkName, k2.PkName);
		}
      
		/// <summary>
		/// Orders by ascending Idx: comparing 1 with 3 returns -2, so 1 comes first.
		/// </summary>
		public static int SortByOrdinal(Key k1, Key k2)
		{
			return k1.Idx - k2.Idx;
		}

      /// <summary>
      /// Writes every stored value under the Key constants, the same names the JSON constructor
      /// reads, so a Key survives the round trip. The DBSchema and the cached lookups are not
      /// written.
      /// </summary>
      public SYVAZO.JSON.JSONObject ToJson()
      {
         return new SYVAZO.JSON.JSONObject().Put(KeyPkTableCat, PkTableCat)
         .Put(KeyPkTableSchem, PkTableSchem).Put(KeyPkTableName, PkTableName)
         .Put(KeyPkColName, PkColName).Put(KeyFkTableCat, FkTableCat)
         .Put(KeyFkTableSchem, FkTableSchem).Put(KeyFkTableName, FkTableName)
         .Put(KeyFkColName, FkColName).Put(KeyFkName, FkName)
         .Put(KeyPkName, PkName).Put(KeyIdx, Idx);
      }
      
		/// <summary>
		/// Compares only the catalog, schema, table and column names on both sides, ignoring case
		/// by default. FkName, PkName and Idx are not compared, and two null values count as equal.
		/// </summary>
		public bool Equals(Key k, bool ignoreCase = true)
		{
			return string.Compare(FkTableSchem, k.FkTableSchem, ignoreCase) == 0
				&& string.Compare(FkTableCat, k.FkTableCat, ignoreCase) == 0
				&& string.Compare(FkTableName, k.FkTableName, ignoreCase) == 0
				&& string.Compare(FkColName, k.FkColName, ignoreCase) == 0
				&& string.Compare(PkTableSchem, k.PkTableSchem, ignoreCase) == 0
				&& string.Compare(PkTableCat, k.PkTableCat, ignoreCase) == 0
				&& string.Compare(PkTableName, k.PkTableName, ignoreCase) == 0
				&& string.Compare(PkColName, k.PkColName, ignoreCase) == 0;
		}
      
		private DBSchema _dbSchema;
		private string _pkTableCat;
		private string _pkTableSchem;
		private string _pkTableName;
		private string _pkColName;
		private string _fkTableCat;
		private string _fkTableSchem;
		private string _fkTableName;
		private string _fkColName;
		private string _fkName;
		private string _pkName;
		/// <summary>
		/// Lazy caches filled by PkTable, FkTable, PkColumn and FkColumn.
		/// </summary>
		private Table _pkTable;
		private Table _fkTable;
		private Column _pkColumn;
		private Column _fkColumn;
      private int _idx;
   }
}
