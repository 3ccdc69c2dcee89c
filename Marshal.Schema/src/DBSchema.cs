using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using SYVAZO.JSON;

namespace Marshal.Schema
{
	/// <summary>
	/// The schema of one database: its tables and views, loaded through a schema loader.
	/// </summary>
	public class DBSchema
	{
		public const string KeyConnectionString = "connectionString";
		public const string KeyTables = "tables";
		public const string KeyViews = "views";

		private SchemaLoader _schemaLoader;
		private List<Table> _tables = new List<Table>();
		private List<View> _views = new List<View>();

		public DBSchema(SchemaLoader schemaLoader)
		{
			_schemaLoader = schemaLoader;
		}

		public SchemaLoader SchemaLoader { get { return _schemaLoader; } }
		public string ConnectionString { get { return SchemaLoader.ConnectionString; } }
		public List<Table> Tables { get { return _tables; } }
		public List<View> Views { get { return _views; } }
		/// <summary>
		/// The loader's SuccessfullyLoaded (spelled as its callers spell it).
		/// </summary>
		public bool SucessfullyLoaded { get { return SchemaLoader.SuccessfullyLoaded; } }

		public void AddTable(Table table)
		{
			Tables.Add(table);
		}

		public void AddView(View view)
		{
			Views.Add(view);
		}

		/// <summary>
		/// Loads the data source information first (it sets the database kind names are quoted
		/// with), then the tables and views; loadAll also loads their columns, indexes and keys.
		/// </summary>
		public void Load(bool loadAll)
		{
			SchemaLoader.LoadDataSourceInformation();
			SchemaLoader.LoadTables(this, loadAll);
			SchemaLoader.LoadViews(this, loadAll);
		}

		/// <summary>
		/// Reloads the tables: the loaders only load into an empty list.
		/// </summary>
		public void LoadTables(bool loadAll)
		{
			Tables.Clear();
			SchemaLoader.LoadTables(this, loadAll);
		}

		/// <summary>
		/// Reloads the views.
		/// </summary>
		public void LoadViews(bool loadAll)
		{
			Views.Clear();
			SchemaLoader.LoadViews(this, loadAll);
		}

		public string Quote(string name)
		{
			return SchemaLoader.Quote(name, SchemaLoader.Database);
		}

		public Table FindTable(string name)
		{
			return FindTable(name, true);
		}

		/// <summary>
		/// Finds a table by its name or schema-qualified name, each part quoted or not:
		/// "orders", "\"orders\"", "sales.orders", "\"sales\".\"orders\"". An exact match is
		/// preferred; with ignoreCase the case then does not matter.
		/// </summary>
		public Table FindTable(string name, bool ignoreCase)
		{
			return Find(Tables, name, ignoreCase);
		}

		/// <summary>
		/// A table, else a view, with the name as FindTable takes it, in any case.
		/// </summary>
		public TableSchema FindTableOrView(string name)
		{
			return (TableSchema)Find(Tables, name, true) ?? Find(Views, name, true);
		}

		private static T Find<T>(List<T> list, string name, bool ignoreCase) where T : TableSchema
		{
			if (string.IsNullOrEmpty(name))
				return null;
			// Quote characters are dropped, so quoted and unquoted forms compare alike.
			string plain = string.Concat(name.Trim().Split(SchemaLoader.QuoteChars));
			for (int pass = 0; pass < (ignoreCase ? 2 : 1); pass++)
				foreach (T t in list)
					if (string.Compare(plain, t.Name, pass == 1) == 0 || string.Compare(plain, t.NameWithSchema(false), pass == 1) == 0)
						return t;
			return null;
		}

		#region DataRow helpers
		/// <summary>
		/// The value of a catalog row's column as a string; null when the row lacks the column or holds DBNull.
		/// </summary>
		public static string SafeStringValue(DataRow dr, string column)
		{
			if (dr == null || !dr.Table.Columns.Contains(column) || dr.IsNull(column))
				return null;
			return Convert.ToString(dr[column], System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The value as an int; 0 when missing or not a number.
		/// </summary>
		public static int SafeIntValue(DataRow dr, string column)
		{
			return SafeIntQValue(dr, column) ?? 0;
		}

		/// <summary>
		/// The value as an int; null when missing or not a number.
		/// </summary>
		public static int? SafeIntQValue(DataRow dr, string column)
		{
			int i;
			return int.TryParse(SafeStringValue(dr, column), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out i) ? i : (int?)null;
		}
		#endregion

		/// <summary>
		/// A stable HTML id for the element, from its kind and names; characters other than
		/// letters, digits, '.' and '-' are written as '_' and their hex code.
		/// </summary>
		public static string DocumentationElementId(SchemaElement element)
		{
			string id;
			if (element is Column)
			{
				Column col = element as Column;
				id = "column-" + (col.TableSchema != null ? col.TableSchema.NameWithSchema(false) + "." : "") + col.Name;
			}
			else if (element is View)
				id = "view-" + (element as View).NameWithSchema(false);
			else if (element is TableSchema)
				id = "table-" + (element as TableSchema).NameWithSchema(false);
			else if (element is Index)
				id = "index-" + ((element as Index).Table != null ? (element as Index).Table.NameWithSchema(false) + "." : "") + (element as Index).Name;
			else if (element is ForeignKey)
				id = "fk-" + ((element as ForeignKey).Keys.Count > 0 ? (element as ForeignKey).Keys[0].FkSchemaTableName(false) + "." : "") + (element as ForeignKey).FkName;
			else
				id = element.GetType().Name.ToLower();
			return Regex.Replace(id, "[^A-Za-z0-9.-]", m => "_" + ((int)m.Value[0]).ToString("x"));
		}

		/// <summary>
		/// Saves the tables and views as one XML document, in the form of Table.Save.
		/// </summary>
		public void Save(string fileName)
		{
			using (XmlTextWriter w = new XmlTextWriter(fileName, Encoding.UTF8))
			{
				w.Formatting = Formatting.Indented;
				w.WriteStartDocument();
				w.WriteStartElement("MS", "Schema", "http://www.vendor.example/Marshal/Schema");
				w.WriteElementString("MS", "ConnectionString", "http://www.vendor.example/Marshal/Schema", ConnectionString);
				w.WriteStartElement("MS", "Tables", "http://www.vendor.example/Marshal/Schema");
				foreach (Table t in Tables)
					t.Save(w);
				w.WriteEndElement();
				w.WriteStartElement("MS", "Views", "http://www.vendor.example/Marshal/Schema");
				foreach (View v in Views)
					v.Save(w);
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndDocument();
				w.Flush();
			}
		}

		/// <summary>
		/// The cache form CachedSchemaLoader reads back. The cache has no loaded flag, so every table
		/// and view is loaded first.
		/// </summary>
		public JSONObject ToJson()
		{
			JSONArray tables = new JSONArray();
			foreach (Table t in Tables)
			{
				t.Load();
				tables.Put(t.ToJson());
			}
			JSONArray views = new JSONArray();
			foreach (View v in Views)
			{
				v.Load();
				views.Put(v.ToJson());
			}
			return new JSONObject().Put(KeyConnectionString, ConnectionString).Put(SchemaLoader.KeySchemaLoader, SchemaLoader.ToJson())
				.Put(KeyTables, tables).Put(KeyViews, views);
		}

		public override string ToString()
		{
			return ConnectionString;
		}
	}
}
