/*
 * Loads database schema metadata from a JSON snapshot instead of a live connection. The snapshot
 * is either passed in already parsed or read from a UTF-8 file in LoadDataSourceInformation. That
 * method should run first, because the other loaders read the cached object and the per-table
 * lookup it fills. Tables and views come from the "tables" and "views" arrays. Columns, indexes
 * and foreign keys are then found per table by its quoted, schema-qualified name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

using SYVAZO.JSON;

namespace Marshal.Schema
{
	public class CachedSchemaLoader: SchemaLoader
	{
		private string _jsonPath;
		private JSONObject _cache;
		/// <summary>
		/// Maps a quoted name, or a quoted "schema.name", to that table's or view's JSON entry;
		/// filled once by LoadTableJsonFinder.
		/// </summary>
		private Dictionary<string, JSONObject> _tableJsonFinder = new Dictionary<string, JSONObject>();
		public Dictionary<string, JSONObject> TableJsonFinder { get { return _tableJsonFinder; } }
		/// <summary>
		/// Yields null until a cache object exists, e.g. before a file-based loader has loaded its
		/// file.
		/// </summary>
		public JSONObject OrigSchemaLoader { get { if (_cache == null) return null; return _cache.GetJSONObject(KeySchemaLoader); } }

		public CachedSchemaLoader(JSONObject cache)
		{
			_cache = cache;
			_connectionString = cache.OptString("connectionString");
		}

		public CachedSchemaLoader(string jsonPath)
		{
			_jsonPath = jsonPath;
		}

		private string TableSchemaName(String schema, String name)
		{
			// Quotes schema and name separately using the resolved database, then joins them with
			// a dot.
			return string.Format("{0}.{1}", Quote(schema, _database), Quote(name, _database));
		}

		private void LoadTableJsonFinder()
		{
			try
			{
				// Fills only when empty, so repeated loads add nothing. Tables go in before views,
				// so a view whose key matches a table is skipped.
				if (TableJsonFinder.Count == 0)
				{
					foreach (JSONObject j in _cache.GetJSONArray("tables"))
					{
						// For tableSchem "dbo" and name "Orders", the key is Quote("dbo") + "." +
						// Quote("Orders"); an empty schema gives just the quoted name. GetSchema
						// looks up by NameWithSchema(true), so both must yield the same string.
						string key = string.IsNullOrEmpty(j.GetString("tableSchem")) ? Quote(j.GetString("name"), _database) : string.Format("{0}.{1}", Quote(j.GetString("tableSchem"), _database), Quote(j.GetString("name"), _database));
						if (!TableJsonFinder.ContainsKey(key))
							TableJsonFinder.Add(key, j);
					}

					foreach (JSONObject j in _cache.GetJSONArray("views"))
					{
						string key = string.IsNullOrEmpty(j.GetString("tableSchem")) ? Quote(j.GetString("name"), _database) : string.Format("{0}.{1}", Quote(j.GetString("tableSchem"), _database), Quote(j.GetString("name"), _database));
						if (!TableJsonFinder.ContainsKey(key))
							TableJsonFinder.Add(key, j);
					}
				}
			}
			catch (Exception ex)
			{
				if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
					throw ex;
			}

		}

		protected override EDatabase ResolveDatabase()
		{
			try
			{
				// A missing schema-loader section or an unrecognised name throws, and that lands
				// on unknown.
				return (EDatabase)Enum.Parse(typeof(EDatabase), _cache.GetJSONObject(KeySchemaLoader).OptString(KeyDatabase));
			}
			catch (Exception) { }
			return EDatabase.unknown;
		}

		public override void LoadDataSourceInformation()
		{
			try
			{
				if (_cache == null)
					_cache = new JSONObject(File.ReadAllText(_jsonPath, System.Text.Encoding.UTF8));
				_connectionString = _cache.OptString("connectionString");
				// The database is resolved before the lookup is built because Quote depends on
				// _database when forming keys.
				_database = this.ResolveDatabase();
				this.LoadTableJsonFinder();
				_dataSourceProductName = _cache.GetJSONObject(KeySchemaLoader).OptString(KeyDataSourceProductName);
				_quotedIdentifierPattern = _cache.GetJSONObject(KeySchemaLoader).OptString(KeyQuotedIdentifierPattern);
				// A parse that succeeds still counts as not loaded when no connection string was
				// cached. If an exception is swallowed, the flag keeps its earlier value.
				_successfullyLoaded = true;
				if (string.IsNullOrWhiteSpace(_connectionString))
					_successfullyLoaded = false;
			}
			catch (Exception ex)
			{
				if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
					throw ex;
			}
		}

		public override void LoadTables(DBSchema schema, bool loadAll)
		{
			// Skipped when tables already exist, so calling twice does not duplicate them.
			if (schema.Tables.Count == 0)
			{
				try
				{
					foreach (JSONObject j in _cache.GetJSONArray("tables"))
					{
						schema.AddTable(new Table(schema, j.OptString("name"), j.OptString("tableCat"), j.OptString("tableSchem"), loadAll));
					}
				}
				catch (Exception ex)
				{
					if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
						throw ex;
				}
				// Sorting still runs when reading stopped partway, ordering whatever was added.
				schema.Tables.Sort(TableSchema.Sort);
			}
		}

		public override void LoadViews(DBSchema schema, bool loadAll)
		{
			if (schema.Views.Count == 0)
			{
				try
				{
					foreach (JSONObject j in _cache.GetJSONArray("views"))
					{
						schema.AddView(new View(schema, j.OptString("name"), j.OptString("tableCat"), j.OptString("tableSchem"), loadAll));
					}
				}
				catch (Exception ex)
				{
					if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
						throw ex;
				}
				schema.Views.Sort(TableSchema.Sort);
			}
		}

		public override void LoadColumns(TableSchema ts)
		{
			// The base columns come first; cached columns are appended after them, and everything
			// is sorted by name at the end.
			base.LoadColumns(ts);
			try
			{
				JSONObject j = GetSchema(ts.NameWithSchema(true));
				if (j != null)
				{
					if (j.OptJSONArray("columns") != null)
					{
						foreach (JSONObject jj in j.GetJSONArray("columns"))
						{
							ts.AddColumn(new Column(ts, jj));
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
					throw ex;
			}
			ts.SortByName();
		}
		
		public override void LoadIndexes(Table t)
		{
			base.LoadIndexes(t);
			try
			{
				JSONObject j = GetSchema(t.NameWithSchema(true));
				if (j != null)
				{
					if (j.OptJSONArray("indexes") != null)
					{
						foreach (JSONObject jj in j.GetJSONArray("indexes"))
						{
							// Missing indexType or nonUnique default to 0.
							Index idx = new Index(t, jj.OptString("name"), jj.OptInt("indexType") ?? 0, jj.OptInt("nonUnique") ?? 0);
							foreach (JSONObject jjj in jj.GetJSONArray("columns"))
							{
								idx.AddColumn(new Column(t, jjj));
							}
							t.Indexes.Add(idx);
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
					throw ex;
			}
		}

		public override void LoadForeignKeys(Table t)
		{
			// Both lists are cleared first, so a reload replaces the keys rather than appending to
			// them.
			t.FkIn.Clear();
			t.FkOut.Clear();
			try
			{
				JSONObject j = GetSchema(t.NameWithSchema(true));
				if (j != null)
				{
					if (j.OptJSONArray("fkIn") != null)
					{
						foreach (JSONObject jj in j.GetJSONArray("fkIn"))
						{
							if (jj.OptJSONArray("keys") != null)
							{
								// Each fkIn entry becomes one foreign key; each element of its
								// "keys" array is one column pair, with a missing position
								// defaulting to 1.
								ForeignKey fk = new ForeignKey();
								foreach (JSONObject jjj in jj.GetJSONArray("keys"))
								{
									fk.Keys.Add(new Key(t.DBSchema,
														jjj.OptString("pkTableCat"),
														jjj.OptString("pkTableSchem"),
														jjj.OptString("pkTableName"),
														jjj.OptString("pkColName"),
														jjj.OptString("fkTableCat"),
														jjj.OptString("fkTableSchem"),
														jjj.OptString("fkTableName"),
														jjj.OptString("fkColName"),
														jjj.OptString("fkName"),
														jjj.OptString("pkName"),
														jjj.OptInt("idx") ?? 1));
								}
								t.AddFkIn(fk);
							}
						}
					}
					
					if (j.OptJSONArray("fkOut") != null)
					{
						foreach (JSONObject jj in j.GetJSONArray("fkOut"))
						{
							if (jj.OptJSONArray("keys") != null)
							{
								ForeignKey fk = new ForeignKey();
								foreach (JSONObject jjj in jj.GetJSONArray("keys"))
								{
									fk.Keys.Add(new Key(t.DBSchema,
														jjj.OptString("pkTableCat"),
														jjj.OptString("pkTableSchem"),
														jjj.OptString("pkTableName"),
														jjj.OptString("pkColName"),
														jjj.OptString("fkTableCat"),
														jjj.OptString("fkTableSchem"),
														jjj.OptString("fkTableName"),
														jjj.OptString("fkColName"),
														jjj.OptString("fkName"),
														jjj.OptString("pkName"),
														jjj.OptInt("idx") ?? 1));
								}
								t.AddFkOut(fk);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
					throw ex;
			}
		}

		protected JSONObject GetSchema(string tableOrView)
		{
			// Unknown names give null, and the callers then add nothing for that table.
			if (TableJsonFinder.ContainsKey(tableOrView))
				return TableJsonFinder[tableOrView];

			return null;
		}
	}
}
