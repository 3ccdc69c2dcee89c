/*
 * Reads database schema metadata over ODBC into DBSchema, Table and view objects, and serializes
 * its own settings to JSON. Each metadata query goes through the static GetSchema, which opens its
 * own connection with the login added and closes it again. LoadDataSourceInformation records the
 * product name and picks an EDatabase from it. Tables and views fill only empty collections, while
 * columns and indexes are cleared by the base class and reloaded. Foreign keys come from a native
 * helper DLL chosen by process bitness, which returns JSON strings that are freed afterwards.
 * Errors are swallowed unless ExceptionHandling is ThrowExceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Runtime.InteropServices;

using SYVAZO.JSON;

namespace Marshal.Schema
{
	public class OdbcSchemaLoader : SchemaLoader
	{
		/// <summary>
		/// Used as the key for the user id both in connection strings and in ToJson output.
		/// </summary>
		public const string KeyUserID = "uid";
		/// <summary>
		/// Serves only as the JSON key for the encoded password; connection strings carry the
		/// password under the separate key pwd.
		/// </summary>
		public const string KeyPassword = "psw";

		private string _userID;
		private string _password;

		protected string UserID { get { return _userID; } }
		protected string Password { get { return _password; } }

		/// <summary>
		/// Wrapper
		/// </summary>
		[DllImport("MarshalODBC64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		public static extern IntPtr X64_ForeignKeys(string connectionString, string pkCat, string pkSchem, string pkTable, string fkCat, string fkSchem, string fkTable);

		/// <summary>
		/// Wrapper
		/// </summary>
		[DllImport("MarshalODBC86.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		public static extern IntPtr X86_ForeignKeys(string connectionString, string pkCat, string pkSchem, string pkTable, string fkCat, string fkSchem, string fkTable);

		#region Constructors
		/// <summary>
		/// Stores the connection string and the restriction values used by the Tables and Views
		/// queries; the public constructor assigns the login fields after this body runs.
		/// </summary>
		protected OdbcSchemaLoader(string connectionString, string userID, string password, string[] restrictionValues)
		{
			_connectionString = connectionString;
			_restrictionValues = restrictionValues;
			// Mono binds the DllImport when it compiles LoadForeignKeys, so the helper is extracted before that
			SaveEmbeddedDll(Environment.Is64BitProcess ? "MarshalODBC64.dll" : "MarshalODBC86.dll");
		}

		/// <summary>
		/// Passes an empty restriction array, so Tables and Views queries take the GetSchema
		/// overload without restrictions.
		/// </summary>
		public OdbcSchemaLoader(string connectionString, string userID, string password)
			: this(connectionString, userID, password, new string[] { })
		{
			_userID = userID;
			_password = password;
		}
		#endregion
		#region Helper Functions
		/// <summary>
		/// The native foreign-key helper takes a single connection string, so uid and pwd are
		/// merged in here, each only when it is non-empty.
		/// </summary>
		public string ConnectionStringWithLoginInformation()
		{
			OdbcConnectionStringBuilder csb = new OdbcConnectionStringBuilder(ConnectionString);
			if (!string.IsNullOrEmpty(UserID))
			{
				csb.Add(KeyUserID, UserID);
			}

			if (!string.IsNullOrEmpty(Password))
			{
				csb.Add("pwd", Password);
			}
			return csb.ConnectionString;
		}

		/// <summary>
		/// Lowercases the product name and tests the ID substrings in a fixed order, returning the
		/// first match. For example, a name containing both "excel" and "access" resolves to
		/// access, because access is tested first. A null or empty name, or one with no match,
		/// gives ansi.
		/// </summary>
		protected override EDatabase ResolveDatabase()
		{
			if (!string.IsNullOrEmpty(DataSourceProductName))
			{
				if (DataSourceProductName.ToLower().Contains(SQLServerID))
				{
					return EDatabase.sqlServer;
				}

				if (DataSourceProductName.ToLower().Contains(MySQLID))
				{
					return EDatabase.mySql;
				}

				if (DataSourceProductName.ToLower().Contains(PostgresID))
				{
					return EDatabase.postgreSql;
				}

				if (DataSourceProductName.ToLower().Contains(AccessID))
				{
					return EDatabase.access;
				}

				if (DataSourceProductName.ToLower().Contains(DB2ID))
				{
					return EDatabase.db2;
				}

				if (DataSourceProductName.ToLower().Contains(OracleID))
				{
					return EDatabase.oracle;
				}

				if (DataSourceProductName.ToLower().Contains(FilemakerID))
				{
					return EDatabase.filemaker;
				}

				if (DataSourceProductName.ToLower().Contains(ExcelID))
				{
					return EDatabase.excel;
				}
			}

			return EDatabase.ansi;
		}
		#endregion
		#region SchemaLoader Implementation
		/// <summary>
		/// The flag is set inside the row loop, so the last row's values win. If the collection has
		/// no rows, the flag stays false and the next call queries again; ResolveDatabase still
		/// runs on every attempt.
		/// </summary>
		public override void LoadDataSourceInformation()
		{
			try
			{
				if (!_successfullyLoaded)
				{
					using (DataTable table = GetSchema(ConnectionString, UserID, Password, "DataSourceInformation", new string[] { }))
					{
						foreach (DataRow row in table.Rows)
						{
							_dataSourceProductName = row["DataSourceProductName"].ToString();
							_quotedIdentifierPattern = row["QuotedIdentifierPattern"].ToString();
							_successfullyLoaded = true;
						}
					}
					_database = ResolveDatabase();
				}
			}
			catch (Exception e)
			{
				if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
				{
					throw e;
				}
			}
		}

		/// <summary>
		/// Fills only an empty list and does not call the base method that clears it, so a repeat
		/// call keeps the existing tables.
		/// </summary>
		public override void LoadTables(DBSchema schema, bool loadAll)
		{
			if (schema.Tables.Count == 0)
			{
				try
				{
					using (DataTable table = GetSchema(ConnectionString, UserID, Password, "Tables", RestrictionValues))
					{
						foreach (DataRow row in table.Rows)
						{
							string name = row["TABLE_NAME"].ToString();
							// Falls back to TABLE_QUALIFIER and TABLE_OWNER when the TABLE_CAT or
							// TABLE_SCHEM lookup yields null.
							string cat = DBSchema.SafeStringValue(row, "TABLE_CAT") ?? DBSchema.SafeStringValue(row, "TABLE_QUALIFIER");	// filemaker is org (=cat) mysql is database (=cat)
							string schem = DBSchema.SafeStringValue(row, "TABLE_SCHEM") ?? DBSchema.SafeStringValue(row, "TABLE_OWNER"); // filemaker is cat (=schem) mysql is owner (=schem)
							schema.AddTable(new Table(schema, name, cat, schem, loadAll));
						}
					}
				}
				catch (Exception e)
				{
					if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
					{
						throw e;
					}
				}

				// Runs even after a swallowed error, sorting whatever rows were added before the
				// failure.
				schema.Tables.Sort(TableSchema.Sort);
			}
		}

		/// <summary>
		/// Follows the same rules as LoadTables: it fills only an empty list and sorts even after a
		/// swallowed error.
		/// </summary>
		public override void LoadViews(DBSchema schema, bool loadAll)
		{
			if (schema.Views.Count == 0)
			{
				try
				{
					using (DataTable table = GetSchema(ConnectionString, UserID, Password, "Views", RestrictionValues))
					{
						foreach (DataRow row in table.Rows)
						{
							string name = row["TABLE_NAME"].ToString();
							string cat = DBSchema.SafeStringValue(row, "TABLE_CAT") ?? DBSchema.SafeStringValue(row, "TABLE_QUALIFIER");	// filemaker is org (=cat) mysql is database (=cat)
							string schem = DBSchema.SafeStringValue(row, "TABLE_SCHEM") ?? DBSchema.SafeStringValue(row, "TABLE_OWNER"); // filemaker is cat (=schem) mysql is owner (=schem)
							schema.AddView(new View(schema, name, cat, schem, loadAll));
						}
					}
				}
				catch (Exception e)
				{
					if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
					{
						throw e;
					}
				}
				schema.Views.Sort(TableSchema.Sort);
			}
		}

		public override void LoadColumns(TableSchema ts)
		{
			// The base call clears existing columns first, so reloading does not duplicate them.
			base.LoadColumns(ts);
			try
			{
				// Restrictions are catalog, schema and table name. An empty catalog, or one
				// containing a dot (e.g. "a.b"), is sent as null, so that part is left
				// unrestricted.
				using (DataTable table = GetSchema(ConnectionString, UserID, Password, "Columns", new string[] { string.IsNullOrEmpty(ts.Cat) || ts.Cat.Contains(".") ? null : ts.Cat, string.IsNullOrEmpty(ts.Schem) ? null : ts.Schem, ts.Name }))
				{
					foreach (DataRow row in table.Rows)
					{
						ts.AddColumn(new Column(ts, row));
					}
				}
			}
			catch (Exception e)
			{
				if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
				{
					throw e;
				}
			}
			ts.SortByName();
		}

		public override void LoadIndexes(Table t)
		{
			// Columns must already be loaded on t, because rows whose COLUMN_NAME is not found by
			// FindColumn are skipped; with no columns, no index is built.
			base.LoadIndexes(t);
			try
			{
				using (DataTable table = GetSchema(ConnectionString, UserID, Password, "Indexes", new string[] { string.IsNullOrEmpty(t.Cat) || t.Cat.Contains(".") ? null : t.Cat, string.IsNullOrEmpty(t.Schem) ? null : t.Schem, t.Name }))
				{
					// If the driver's result lacks any of these four columns, no indexes are added
					// at all.
					if (table.Columns.Contains("TYPE") && table.Columns.Contains("NON_UNIQUE") && table.Columns.Contains("COLUMN_NAME") && table.Columns.Contains("INDEX_NAME"))
					{
						foreach (DataRow row in table.Rows)
						{
							Column co = t.FindColumn(row["COLUMN_NAME"].ToString(), true);
							if (co != null)
							{
								string n = row["INDEX_NAME"].ToString();
								// One row arrives per index column, so a multi-column index is
								// created by its first row and extended by later rows with the
								// same INDEX_NAME.
								Index ind = t.FindIndex(n, true);
								// it it exists add column
								if (ind != null)
								{
									ind.AddColumn(co);
								}
								// if it doesn't then create it
								else
								{
									string ts = row["TYPE"].ToString();
									string nus = row["NON_UNIQUE"].ToString();
									int ti, nui;
									// Both TYPE and NON_UNIQUE must parse as integers; otherwise
									// this row's index is not created, though a later row with the
									// same name may still create it.
									if (int.TryParse(ts, out ti) && int.TryParse(nus, out nui))
									{
										ind = new Index(t, n, ti, nui);
										ind.AddColumn(co);
										t.AddIndex(ind);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
				{
					throw e;
				}
			}
		}

		/// <summary>
		/// Makes two native calls. With t as the primary-key side, the call finds keys that point
		/// at t and fills FkIn. With t as the foreign-key side, it finds keys t holds and fills
		/// FkOut. Each call returns a pointer to a UTF-16 JSON array.
		/// </summary>
		public override void LoadForeignKeys(Table t)
		{
			IntPtr outjson = IntPtr.Zero;
			IntPtr injson = IntPtr.Zero;
			try
			{
				if (Environment.Is64BitProcess)
				{
					// Extracts the helper again if the file is missing; the call returns early
					// when the file already exists.
					SaveEmbeddedDll("MarshalODBC64.dll");
					injson = X64_ForeignKeys(ConnectionStringWithLoginInformation(), string.IsNullOrEmpty(t.Cat) || t.Cat.Contains(".") ? null : t.Cat, string.IsNullOrEmpty(t.Schem) ? null : t.Schem, t.Name, null, null, null);
					outjson = X64_ForeignKeys(ConnectionStringWithLoginInformation(), null, null, null, string.IsNullOrEmpty(t.Cat) || t.Cat.Contains(".") ? null : t.Cat, string.IsNullOrEmpty(t.Schem) ? null : t.Schem, t.Name);
				}
				else
				{
					SaveEmbeddedDll("MarshalODBC86.dll");
					injson = X86_ForeignKeys(ConnectionStringWithLoginInformation(), string.IsNullOrEmpty(t.Cat) || t.Cat.Contains(".") ? null : t.Cat, string.IsNullOrEmpty(t.Schem) ? null : t.Schem, t.Name, null, null, null);
					outjson = X86_ForeignKeys(ConnectionStringWithLoginInformation(), null, null, null, string.IsNullOrEmpty(t.Cat) || t.Cat.Contains(".") ? null : t.Cat, string.IsNullOrEmpty(t.Schem) ? null : t.Schem, t.Name);
				}

				List<Key> keys = new List<Key>();
				// PtrToStringUni reads up to the terminating null character, and each array
				// element becomes one Key.
				foreach (JSONObject j in new JSONArray(System.Runtime.InteropServices.Marshal.PtrToStringUni(outjson)))
				{
					keys.Add(new Key(t.DBSchema, j));
				}

				foreach (Key k in keys)
				{
					// Only keys with Idx 1 start a ForeignKey, and each receives the whole list,
					// so each foreign key is added once rather than once per key column.
					if (k.Idx == 1)
					{
						t.FkOut.Add(new ForeignKey(k, keys));
					}
				}

				// A fresh list keeps the incoming keys apart from the outgoing ones built above.
				keys = new List<Key>();
				foreach (JSONObject j in new JSONArray(System.Runtime.InteropServices.Marshal.PtrToStringUni(injson)))
				{
					keys.Add(new Key(t.DBSchema, j));
				}

				foreach (Key k in keys)
				{
					if (k.Idx == 1)
					{
						t.FkIn.Add(new ForeignKey(k, keys));
					}
				}
			}
			catch (Exception e)
			{
				if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
				{
					throw e;
				}
			}
			finally
			{
				// Runs on success, on error and on rethrow; a handle still at IntPtr.Zero is
				// passed to FreeCoTaskMem, which does nothing with a null pointer.
				System.Runtime.InteropServices.Marshal.FreeCoTaskMem(outjson);
				System.Runtime.InteropServices.Marshal.FreeCoTaskMem(injson);
			}
		}

		/// <summary>
		/// Verify the connection string
		/// </summary>
		/// <param name="connectionString"></param>
		/// <param name="userID"></param>
		/// <param name="password"></param>
		/// <see cref="http://msdn.microsoft.com/en-us/library/ms254501.aspx"/>
		public static bool VerifyConnectionString(string connectionString, string userID, string password)
		{
			// Returns true only when Open succeeds; an empty connection string returns false
			// without trying to connect.
			bool ret = false;
			if (!string.IsNullOrEmpty(connectionString))
			{
				try
				{
					OdbcConnectionStringBuilder csb = new OdbcConnectionStringBuilder(connectionString);
					if (!string.IsNullOrEmpty(userID))
					{
						csb.Add(KeyUserID, userID);
					}

					if (!string.IsNullOrEmpty(password))
					{
						csb.Add("pwd", password);
					}

					OdbcConnection con = new OdbcConnection(csb.ConnectionString);
					try
					{
						con.Open();
						ret = true;
					}
					catch (Exception e)
					{
						if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
						{
							throw e;
						}
					}
					// Closes the connection only if Open left it open.
					if (con.State == ConnectionState.Open)
					{
						con.Close();
					}
					con.Dispose();
				}
				catch (Exception e)
				{
					if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
					{
						throw e;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Determine if this instances connection string is valid (uses this instances connection string)
		/// </summary>
		public bool VerifyConnectionString()
		{
			return VerifyConnectionString(ConnectionString, UserID, Password);
		}

		/// <summary>
		/// Get the schema from the db
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/ms254933.aspx"/>
		public static DataTable GetSchema(string connectionString, string userID, string password, string schema, string[] restrictionValues)
		{
			// Never returns null: on an empty connection string or a swallowed error, it returns
			// an empty DataTable, so the loaders' row loops simply do nothing.
			DataTable ret = null;

			if (!string.IsNullOrEmpty(connectionString))
			{
				try
				{
					OdbcConnectionStringBuilder csb = new OdbcConnectionStringBuilder(connectionString);
					if (!string.IsNullOrEmpty(userID))
					{
						csb.Add(KeyUserID, userID);
					}

					if (!string.IsNullOrEmpty(password))
					{
						csb.Add("pwd", password);
					}

					OdbcConnection con = new OdbcConnection(csb.ConnectionString);

					try
					{
						con.Open();

						// A null or empty restriction array selects the unrestricted overload.
						ret = ((restrictionValues == null) || (restrictionValues.Length == 0) ? con.GetSchema(schema) : con.GetSchema(schema, restrictionValues));
					}
					catch (Exception e)
					{
						if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
						{
							throw e;
						}
					}
					finally
					{
						// Runs in finally, so the connection is closed and disposed even when the
						// error is rethrown.
						if (con.State == ConnectionState.Open)
						{
							con.Close();
						}
						con.Dispose();
					}
				}
				catch (Exception e)
				{
					if (ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
					{
						throw e;
					}
				}
			}

			return ret != null ? ret : new DataTable();
		}
		#endregion
		#region JSON
		public override JSONObject ToJson()
		{
			// Encode puts a fresh GUID string in front of the password before encoding, and Decode
			// strips a prefix of that length.
			return base.ToJson().Put(KeyType, GetType().FullName).Put(KeyUserID, UserID).Put(KeyPassword, Encode(Password));
		}
		#endregion
	}
}
