using System;
using System.Collections.Generic;
using System.Linq;
using SYVAZO.JSON;

namespace Marshal.Schema
{
    /// <summary>
    /// Contains information about the schema of a database table.
    /// </summary>
    public class TableSchema : SchemaElement
    {
        /// <summary>
        /// All of the columns contained in this table.
        /// </summary>
        protected List<Column> _columns = new List<Column>();

        /// <summary>
        /// Maps each lookup form of a column name to its column: raw, quoted, schema-qualified and
        /// quoted schema-qualified, each also in lower case. Several keys point to one column, so
        /// the count here does not match the column count.
        /// </summary>
        protected Dictionary<string, Column> _columnFinder = new Dictionary<string, Column>();

        /// <summary>
        /// Finds columns in the table.
        /// </summary>
        public Dictionary<string, Column> ColumnFinder => _columnFinder;

        /// <summary>
        /// The DBSchema that owns this TableSchema
        /// </summary>
        protected DBSchema _dbSchema;

        /// <summary>
        /// Keys used by ToJson for the table object and its columns array.
        /// </summary>
        public const string KeyName = "name";
        public const string KeyCat = "tableCat";
        public const string KeySchem = "tableSchem";
        public const string KeyAlias = "alias";
        public const string KeyColumns = "columns";

        /// <summary>
        /// The name of the table.
        /// </summary>
        protected string _name;
        /// <summary>
        /// The catalog to which this table belongs, if applicable.
        /// </summary>
        protected string _tableCat;
        /// <summary>
        /// The schema to which this table belongs, if applicable.
        /// </summary>
        protected string _tableSchem;

        /// <summary>
        /// True if we've already loaded columns.
        /// </summary>
        protected bool _loaded;

        /// <summary>
        /// The alias of the table, if any.
        /// </summary>
        protected string _alias;

        /// <summary>
        /// Construct the TableSchema object.
        /// </summary>
        /// <param name="dbSchema">The containing database schema.</param>
        /// <param name="name">The name of the table</param>
        /// <param name="tableCat">The catalog within a database that the table resides (e.g. MySql and Microsoft SQL Server)</param>
        /// <param name="tableSchem">The schema within a database that the table resides.</param>
        /// <param name="load">True to load columns now.  False to wait until Load() is called.</param>
        public TableSchema(DBSchema dbSchema, string name, string tableCat, string tableSchem, bool load)
        {
            _dbSchema = dbSchema;
            _name = name;
            _tableCat = tableCat;
            _tableSchem = tableSchem;

            if(load)
            {
                Load();
            }
        }

        /// <summary>
        /// Load columns.
        /// </summary>
        public virtual void Load()
        {
            // Loading is one-shot; later calls do nothing until Refresh clears the flag.
            if (!_loaded)
            {
                DBSchema.SchemaLoader.LoadColumns(this);

                _loaded = true;
            }
        }

        public virtual void Refresh()
        {
            if (_loaded)
            {
                Columns.Clear();
                _columnFinder.Clear();
                _loaded = false;
            }

            // Runs even when nothing was loaded before, so Refresh also does a first load.
            Load();
        }

        public void SortByName()
        {
            // Sorts in place. ColumnFinder holds references, not positions, so lookups are
            // unaffected.
            Columns.Sort(Column.Sort);
        }

        public void SortByOrdinal()
        {
            Columns.Sort(Column.SortOrdinal);
        }

        /// <summary>
        /// Returns true if we've already loaded columns.
        /// </summary>
        public bool Loaded
        {
            get
            {
                return _loaded;
            }
        }

        /// <summary>
        /// The columns in this table.
        /// </summary>
        public List<Column> Columns
        {
            get
            {
                return _columns;
            }
        }

        /// <summary>
        /// The containing DBSchema
        /// </summary>
        public DBSchema DBSchema
        {
            get
            {
                return _dbSchema;
            }
        }

        /// <summary>
        /// The name of the table.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// The name of the table quoted for the database.
        /// </summary>
        public string QuotedName
        {
            get
            {
                // With no owning DBSchema there is no quoting rule, so the bare name is returned.
                if (_dbSchema == null)
                {
                    return _name;
                }

                return DBSchema.Quote(_name);
            }
        }

        /// <summary>
        /// The catalog within the database the table resides if applicable
        /// </summary>
        public string Cat
        {
            get
            {
                // Empty strings are normalised to null so callers and the JSON output see one
                // "absent" value.
                if (!String.IsNullOrEmpty(_tableCat))
                {
                    return _tableCat;
                }

                return null;
            }
        }

        /// <summary>
        /// The schema within the database where the table resides.
        /// </summary>
        public string Schem
        {
            get
            {
                if (!String.IsNullOrEmpty(_tableSchem))
                {
                    return _tableSchem;
                }

                return null;
            }
        }

        /// <summary>
        /// The alias of the table, if any.
        /// </summary>
        public string Alias
        {
            get
            {
                return _alias;
            }
        }

        /// <summary>
        /// Add a column to the table.
        /// </summary>
        /// <param name="column">The column to add.</param>
        public void AddColumn(Column column)
        {
            // The owner is set before the finder keys are built, since the schema-qualified and
            // quoted names may depend on the owning table.
            column.TableSchema = this;
            // The column is added to the list before the finder block, so it stays in Columns even
            // if building the finder keys throws.
            Columns.Add(column);

            // Any exception while building the lookup keys is swallowed. The column may then be
            // missing from some or all finder entries.
            try
            {
                // Later columns whose names or lower-cased names collide overwrite earlier
                // entries. Only the last one added is found by that key.
                _columnFinder[column.Name] = column;
                _columnFinder[column.QuotedSchemaColumnName] = column;
                _columnFinder[column.QuotedName] = column;
                _columnFinder[column.SchemaColumnName] = column;


                _columnFinder[column.Name.ToLower()] = column;
                _columnFinder[column.QuotedSchemaColumnName.ToLower()] = column;
                _columnFinder[column.QuotedName.ToLower()] = column;
                _columnFinder[column.SchemaColumnName.ToLower()] = column;
            }
            catch (Exception)
            {
            }
        }

        public string NameWithSchema(bool quoted = false)
        {
            List<String> components = new List<string>();

            // The catalog is never included. For schema "dbo" and table "T" this gives "dbo.T", or
            // each part quoted separately when quoted is true.
            if (!string.IsNullOrEmpty(Schem))
            {
                components.Add(quoted && DBSchema != null ? DBSchema.Quote(Schem) : Schem);
            }

            components.Add(quoted && DBSchema != null ? DBSchema.Quote(Name) : Name);

            return string.Join(".", components.ToArray());
        }

        public string Quote(string value)
        {
            if (_dbSchema == null)
            {
                return value;
            }

            return _dbSchema.Quote(value);
        }

        /// <summary>
        /// Get the name of the table, or the alias if one is set, optionally quoted.
        /// </summary>
        public string NameOrAlias(bool quote = false)
        {
            // Whitespace-only aliases count as unset. When quote is true, quoting goes through
            // Quote, which leaves the value as is if there is no DBSchema.
            if (!quote)
            {
                if (!string.IsNullOrWhiteSpace(Alias))
                {
                    return Alias;
                }

                return Name;
            }

            return Quote(!string.IsNullOrWhiteSpace(Alias) ? Alias : Name);
        }

        /// <summary>
        /// Find a column by name.
        /// </summary>
        /// <param name="name">The name of the column to find.</param>
        /// <param name="ignoreCase">True to match case insensitively.</param>
        public Column FindColumn(string name, bool ignoreCase)
        {
            // The case-insensitive path only succeeds when the lower-cased name was stored, which
            // AddColumn does. On a miss it falls back to an exact-case lookup.
            if (ignoreCase && name != null && ColumnFinder.ContainsKey(name.ToLower()))
            {
                return ColumnFinder[name.ToLower()];
            }

            // A null name throws here, because Dictionary does not accept null keys.
            if (ColumnFinder.ContainsKey(name))
            {
                return ColumnFinder[name];
            }

            return null;
        }

        /// <summary>
        /// A string representation of this TableSchema.
        /// </summary>
        public override string ToString()
        {
            if (Loaded)
            {
                return Name + ", Columns: " + Columns.Count;
            }
            else
            {
                return Name + ", Columns have not yet been loaded.";
            }
        }

        /// <summary>
        /// Save the object to the specified file.
        /// </summary>
        public virtual void Save(string fileName)
        {
        }

        /// <summary>
        /// Save the object to the writer.
        /// </summary>
        public virtual void Save(System.Xml.XmlTextWriter writer)
        {
        }

        public static int Sort(TableSchema t1, TableSchema t2)
        {
            // Orders by schema then name in their unquoted form, using culture-sensitive
            // comparison; tables in no schema sort by bare name.
            return String.Compare(t1.NameWithSchema(false), t2.NameWithSchema(false));
        }

        public virtual TableSchema Clone(string alias = null)
        {
            // Created with load false so that the clone copies columns instead of querying the
            // loader. The Loaded state is copied in CopyCommon.
            TableSchema ts = new TableSchema(DBSchema, Name, Cat, Schem, false);

            return CopyCommon(ts, alias);
        }

        /// <summary>
        /// Shared by subclasses so a clone keeps the source's load state and gets fresh column
        /// copies re-owned by the new table. The alias is replaced, not inherited: passing null
        /// clears it.
        /// </summary>
        protected TableSchema CopyCommon(TableSchema ts, string alias = null)
        {
            ts._loaded = _loaded;
            ts._alias = alias;

            foreach (Column col in Columns)
            {
                // Columns are added through AddColumn so each clone points back to the new table
                // and gets its own finder entries.
                ts.AddColumn(col.Clone(null));
            }

            return ts;
        }

        public virtual JSONObject ToJson()
        {
            // Cat and Schem come through their getters, so empty values are written as null.
            JSONObject t = new JSONObject().Put(KeyName, Name)
                .Put(KeyCat, Cat)
                .Put(KeySchem, Schem)
                .Put(KeyAlias, Alias);

            JSONArray cols = new JSONArray();

            foreach (Column col in Columns)
            {
                cols.Put(col.ToJson());
            }

            return t.Put(KeyColumns, cols);
        }
    }
}
