using System;
using System.IO;

using SYVAZO.JSON;

using Marshal.Schema.Utilities;

namespace Marshal.Schema
{
	/// <summary>
	/// Base class
	/// </summary>
	public class SchemaLoader
	{
		public const string KeySchemaLoader = "schemaLoader";
		public const string KeyType = "type";
		public const string KeyDataSourceProductName = "dataSourceProductName";
		public const string KeyQuotedIdentifierPattern = "quotedIdentifierPattern";
		public const string KeyDatabase = "database";
		protected const string SQLServerID = "sql server";
		protected const string MySQLID = "mysql";
		protected const string PostgresID = "postgre";
		protected const string AccessID = "access";
		protected const string DB2ID = "db2";
		protected const string OracleID = "oracle";
		protected const string FilemakerID = "filemaker";
		protected const string ExcelID = "excel";
		protected const string KeySeed = "00000000-0000-0000-0000-000000000000";
		protected const string IVSeed = "IV_SEED_";

		public static EDBSchemaExceptionHandling ExceptionHandling { get { return _exceptionHandling; } set { _exceptionHandling = value; } }
		public string ConnectionString { get { return _connectionString; } }
		public EDatabase Database { get { return _database; } }
		public bool SuccessfullyLoaded { get { return _successfullyLoaded; } }

		public string[] RestrictionValues { get { return _restrictionValues; } }
		public string DataSourceProductName { get { return _dataSourceProductName; } }
		public string QuotedIdentifierPattern { get { return _quotedIdentifierPattern; } }

		protected string _connectionString;
		protected bool _successfullyLoaded;
		protected string _dataSourceProductName;
		protected string _quotedIdentifierPattern;
		protected EDatabase _database = EDatabase.unknown;
		protected string[] _restrictionValues = new string[] { };
		/// <summary>
		/// The characters used for quotes
		/// </summary>
		public static char[] QuoteChars { get { return _quoteChars; } }
		/// <summary>
		/// Error handling
		/// </summary>
		protected static EDBSchemaExceptionHandling _exceptionHandling = EDBSchemaExceptionHandling.Scilent;
		/// <summary>
		/// The characters used for quotes
		/// </summary>
		protected static char[] _quoteChars = new char[] { '[', ']', '"', '`' };

		protected virtual EDatabase ResolveDatabase()
		{
			return EDatabase.unknown;
		}

		#region These match the specified collection in schema
		/// <summary>
		/// Abstract, this method loads the data source information
		/// </summary>
		public virtual void LoadDataSourceInformation()
		{
		}

		/// <summary>
		/// Abstract, this method loads the tables
		/// </summary>
		public virtual void LoadTables(DBSchema schema, bool loadAll)
		{
			schema.Tables.Clear();
		}
		/// <summary>
		/// Abstract, this method loads the views
		/// </summary>
		public virtual void LoadViews(DBSchema schema, bool loadAll)
		{
			schema.Views.Clear();
		}

		/// <summary>
		/// Abstract, this method loads the columns
		/// </summary>
		public virtual void LoadColumns(TableSchema ts)
		{
			ts.Columns.Clear();
		}

		/// <summary>
		/// Abstract, this method loads the indexes
		/// </summary>
		public virtual void LoadIndexes(Table t)
		{
			t.Indexes.Clear();
		}

		/// <summary>
		/// Abstract, this method loads the foreign keys
		/// </summary>
		public virtual void LoadForeignKeys(Table t)
		{
		}
		#endregion
		/// <summary>
		/// Quote a name based on the database type
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/ms378141(SQL.90).aspx#QuotedIdentifiers"/>
		public static string Quote(string name, EDatabase database)
		{
			if (!string.IsNullOrEmpty(name))
			{
				switch (database)
				{
					// [xxx]
					case EDatabase.access:
					case EDatabase.sqlServer:
						return "[" + name + "]";
					// `xxx`
					case EDatabase.mySql:
						return "`" + name + "`";
					// "xxx"
					case EDatabase.postgreSql:
					case EDatabase.db2:
					case EDatabase.oracle:
					case EDatabase.filemaker:
					case EDatabase.excel:
					case EDatabase.ansi:
						return "\"" + name + "\"";
				}
			}
			return name;
		}

		public static string TrimQuotes(string name)
		{
			return name == null ? name : name.Trim(QuoteChars);
		}

		/// <summary>
		/// Internal to this project
		/// </summary>
		protected void SaveEmbeddedDll(string name)
		{
			string path = null;
			try
			{
				path = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), name);
				if (!File.Exists(path))
				{
					using (Stream s = GetType().Assembly.GetManifestResourceStream("Marshal.Schema.Wrapper." + name))
					{
						using (FileStream f = new FileStream(path, FileMode.Create))
						{
							s.CopyTo(f);
						}
					}
				}
			}
			catch (Exception)
			{
				// A partly written helper would pass the exists check from then on
				if (path != null)
					File.Delete(path);
			}
		}

		public static string Encode(string s)
		{
			return new Encryption(Encryption.MakeKey(KeySeed), Encryption.MakeIV(IVSeed)).Encrypt(Encryption.ToBase64(Guid.NewGuid().ToString()+s));
		}

		public static string Decode(string s)
		{
			return (!string.IsNullOrEmpty(s) ? Encryption.FromBase64(new Encryption(Encryption.MakeKey(KeySeed), Encryption.MakeIV(IVSeed)).Decrypt(s)).Substring(Guid.NewGuid().ToString().Length) : s);
		}

		/// <summary>
		/// Internal Helper
		/// </summary>
		protected static string CatHelper(string cat)
		{
			return !string.IsNullOrEmpty(cat) && !cat.Contains(".") ? cat : null;
		}

		/// <summary>
		/// Internal Helper
		/// </summary>
		protected static string SchemHelper(string schem)
		{
			return !string.IsNullOrEmpty(schem) ? schem : null;
		}

		#region JSON
		public virtual JSONObject ToJson()
		{
			return new JSONObject().Put(KeyDataSourceProductName, DataSourceProductName).Put(KeyQuotedIdentifierPattern, QuotedIdentifierPattern).Put(KeyDatabase, Database.ToString());
		}
		#endregion
	}
}
