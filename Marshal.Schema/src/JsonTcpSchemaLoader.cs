/*
 * Loads database schema information by sending JSON requests over TCP to a service and turning the
 * JSON replies into schema objects. Each Load method builds its request through one of the static
 * Get methods, which wrap the arguments in a request object and hand it to GetSchema(host, port,
 * requestJson) for a single line-out, line-in exchange. Every failure becomes an exception,
 * including an "err" field in a reply. It is rethrown only when SchemaLoader.ExceptionHandling is
 * ThrowExceptions; otherwise the call ends quietly with partial or null results. Endpoint and
 * credentials stay in the instance and go out with every request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.IO;
using SYVAZO.JSON;
using System.IO.Compression;
using System.Security.Cryptography;

namespace Marshal.Schema
{
   public class JsonTcpSchemaLoader : SchemaLoader
   {
      /// <summary>
      /// Property names that ToJson writes alongside the base loader's entries; the password is
      /// stored under KeyPassword only after passing through SchemaLoader.Encode.
      /// </summary>
      public const string KeyHost = "host";
      public const string KeyPort = "port";
      public const string KeyForName = "forName";
      public const string KeyUserID = "uid";
      public const string KeyPassword = "psw";

      /// <summary>
      /// A UTF-8 encoding whose GetPreamble returns an empty array, so a StreamWriter built on it
      /// puts no byte-order mark in front of the first request line the service reads.
      /// </summary>
      protected class UTF8EncodingWithoutPreamble : UTF8Encoding
      {
         public static JsonTcpSchemaLoader.UTF8EncodingWithoutPreamble Instance = new JsonTcpSchemaLoader.UTF8EncodingWithoutPreamble();
         static byte[] _preamble = new byte[0];

         public override byte[] GetPreamble()
         {
            return _preamble;
         }
      }

      private string _host;
      /// <summary>
      /// The constructor always overwrites this default with its port argument.
      /// </summary>
      private int _port = 8080;
      private string _forName;
      private string _userID;
      private string _password;

      public string Host {
         get { return _host; }
      }
      public int Port {
         get { return _port; }
      }
      public string ForName
      {
         get { return _forName; }
      }

      protected string UserID
      {
         get { return _userID; }
      }
      protected string Password
      {
         get { return _password; }
      }

      /// <summary>
      /// Stores the endpoint, credentials and forName for later requests; connectionString goes
      /// into the inherited _connectionString and is sent as "connectionstring" in every request.
      /// </summary>
      public JsonTcpSchemaLoader(string host, int port, string connectionString, string forName, string userID, string password)
      {
         _host = host;
         _port = port;
         _forName = forName;
         _userID = userID;
         _password = password;
         _connectionString = connectionString;
      }

      /// <summary>
      /// Maps the product name reported by the service to an EDatabase value by substring tests in
      /// a fixed order. The first match wins, so a name containing two of the ID strings resolves
      /// to the earlier one. A null or empty name, or no match at all, gives EDatabase.unknown.
      /// Only the product name is lowercased before each Contains test.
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
         return EDatabase.unknown;
      }

      /// <summary>
      /// Fetches the product name and identifier quote string once per loader. The flag is set only
      /// after every step succeeds, so a failed attempt leaves it false and the next call asks the
      /// service again.
      /// </summary>
      public override void LoadDataSourceInformation()
      {
         try
         {
            if (!_successfullyLoaded)
            {
               // Tables and columns are omitted and the misc section is requested, so the reply
               // carries only data-source facts. If GetSchema swallows a failure and returns null,
               // the Contains call throws and the catch below handles it like any other error.
               JSONObject json = JsonTcpSchemaLoader.GetSchema(Host, Port, ConnectionString,
                  ForName, null, null, null, null, null, true,
                  true, true, UserID, Password);
               if (json.Contains("err"))
               {
                  throw new Exception(json.Get("err").ToString());
               }
               JSONObject m = json.GetJSONObject("misc");
               _dataSourceProductName = m.OptString("database_product_name");
               _quotedIdentifierPattern = m.OptString("identifier_quote_string");
               // Must follow the assignment of _dataSourceProductName, because ResolveDatabase
               // reads DataSourceProductName.
               _database = ResolveDatabase();
               _successfullyLoaded = true;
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
      /// Fills schema.Tables only while it is empty, so repeated calls make no further requests;
      /// loadAll is handed to each Table as it is constructed.
      /// </summary>
      public override void LoadTables(DBSchema schema, bool loadAll)
      {
         if (schema.Tables.Count == 0)
         {
            try
            {
               // Asks for objects of type TABLE with columns and misc omitted; a reply without a
               // "tables" array adds nothing.
               JSONObject json = JsonTcpSchemaLoader.GetSchema(Host, Port, ConnectionString,
                  ForName, null, null, null, "TABLE", null, false,
                  true, false, UserID, Password);
               if (json.Contains("err"))
               {
                  throw new Exception(json.Get("err").ToString());
               }
               JSONArray tables = json.OptJSONArray("tables");
               if (tables != null)
               {
                  foreach (JSONObject j in tables)
                  {
                     // A row that fails while being read ends the loop through the catch below,
                     // keeping the tables added before it.
                     schema.AddTable(new Table(schema, j.GetString("table_name"), j.OptString("table_cat"), j.OptString("table_schem"), loadAll));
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
            // Runs after the try block, so the tables are sorted with TableSchema.Sort even when
            // the request failed part way.
            schema.Tables.Sort(TableSchema.Sort);
         }
      }

      /// <summary>
      /// Same flow as LoadTables but with type VIEW. It fills schema.Views only while that list is
      /// empty and sorts it afterwards, even after a swallowed failure. The reply's views still
      /// arrive under "tables".
      /// </summary>
      public override void LoadViews(DBSchema schema, bool loadAll)
      {
         if (schema.Views.Count == 0)
         {
            try
            {
               JSONObject json = JsonTcpSchemaLoader.GetSchema(Host, Port, ConnectionString,
                  ForName, null, null, null, "VIEW", null, false,
                  true, false, UserID, Password);
               if (json.Contains("err"))
               {
                  throw new Exception(json.Get("err").ToString());
               }
               JSONArray tables = json.OptJSONArray("tables");
               if (tables != null)
               {
                  foreach (JSONObject j in tables)
                  {
                     schema.AddView(new View(schema, j.GetString("table_name"), j.OptString("table_cat"), j.OptString("table_schem"), loadAll));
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

      /// <summary>
      /// Runs the base loading first, then requests one table or view by catalog, schema and name
      /// with columns included. It adds a Column for each entry of the first table object in the
      /// reply; any further table objects are ignored. Columns are sorted by name at the end even
      /// when the request failed.
      /// </summary>
      public override void LoadColumns(TableSchema ts)
      {
         base.LoadColumns(ts);
         try
         {
            JSONObject json = JsonTcpSchemaLoader.GetSchema(Host, Port, ConnectionString,
               ForName, ts.Cat, ts.Schem, ts.Name, "TABLE,VIEW", null,
               false, false, false, UserID, Password);
            if (json.Contains("err"))
            {
               throw new Exception(json.Get("err").ToString());
            }
            JSONArray tables = json.OptJSONArray("tables");
            // Every link of the chain is checked, so a reply without tables, with an empty array,
            // or without a columns array adds no columns.
            if (tables != null && tables.OptJSONObject(0) != null
               && tables.OptJSONObject(0).OptJSONArray("columns") != null)
            {
               // Each entry maps onto the Column fields. data_type becomes its decimal text (12
               // gives "12"), or null when absent. A missing column_size gives size 0, and a
               // missing nullable counts as not nullable. bufferLength is always 0.
               foreach (JSONObject j in tables.GetJSONObject(0).GetJSONArray("columns"))
               {
                  // (TABLE_CAT String) => table catalog (may be null)
                  string tableCat = j.OptString("table_cat");
                  // (TABLE_SCHEM String) => table schema (may be null)
                  string tableSchem = j.OptString("table_schem");
                  // (COLUMN_NAME String) => column name
                  string columnName = j.OptString("column_name");
                  // (DATA_TYPE int) => SQL type from java.sql.Types
                  string sqlType = (j.OptInt("data_type") is int) ? 
                     j.OptInt("data_type").Value.ToString() : null;
                  // (TYPE_NAME String) => Data source dependent type name, for a UDT the type name is fully qualified
                  string typeName = j.OptString("type_name");
                  // (COLUMN_SIZE int) => column size.
                  int? columnSize = j.OptInt("column_size");
                  // no PRECISION beside COLUMN_SIZE: NUM_PREC_RADIX is a radix (typically either 10 or 2)
                  int size = columnSize ?? 0;
                  // not defined in System.Data.SqlClient.SqlConnection.GetSchema("Columns")
                  int bufferLength = 0;
                  // (NULLABLE int) => is NULL allowed.
                  bool nullable = j.OptBoolean("nullable") ?? false;
                  // (COLUMN_DEF String) => default value for the column, which should be interpreted as a string when the value is enclosed in single quotes (may be null)
                  string columnDef = j.OptString("column_def");
                  // (DECIMAL_DIGITS int) => standard scale (scale) of mapped type(s)
                  int? rawDecimalDigits = j.OptInt("decimal_digits");
                  int? scale = null;
                  // With scale null, decimalDigits is rawDecimalDigits floored at 0: 2 gives 2, a
                  // missing value gives 0, and -1 gives 0.
                  int decimalDigits = Math.Max(rawDecimalDigits ?? 0, scale ?? 0);
                  // (ORDINAL_POSITION int) => index of column in table (starting at 1)
                  int? ordinalPosition = j.OptInt("ordinal_position");
                  // The owning TableSchema's name is used, not any table name carried in the reply
                  // entry.
                  string tableName = ts.Name;

                  ts.AddColumn(
                     new Column(ts, tableCat, tableSchem, columnName,
                        sqlType, typeName, columnSize, null, size, bufferLength, nullable,
                        columnDef, rawDecimalDigits, scale, decimalDigits, ordinalPosition,
                        tableName)
                   );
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

      /// <summary>
      /// Builds Index objects from the reply's schema_idx rows, one row per index column. Rows with
      /// an empty index name, or naming a column that t does not contain, are skipped. The first
      /// row for an index name creates the Index with its type (0 when absent) and non_unique
      /// mapped to 1 for true, 0 otherwise. Later rows only add their column. Example: rows (IX_A,
      /// col1) and (IX_A, col2) give one Index with two columns, in reply order.
      /// </summary>
      public override void LoadIndexes(Table t)
      {
         try
         {
            // unique and approximate keep their false defaults here.
            JSONObject json = JsonTcpSchemaLoader.GetIndexes(Host, Port, 
               ConnectionString, ForName, UserID, Password, 
               t.Cat, t.Schem, t.Name);
            foreach (JSONObject j in json.GetJSONArray("schema_idx"))
            {
               if(!string.IsNullOrEmpty(j.OptString("schema_idx_index_name")))
               {
                  Column c = t.FindColumn(j.OptString("schema_idx_column_name"), true);
                  if (c != null)
                  {
                     Index i = t.FindIndex(j.OptString("schema_idx_index_name"), true);
                     if (i != null)
                     {
                        i.AddColumn(c);
                     }
                     else
                     {
                        i = new Index(t, j.OptString("schema_idx_index_name"),
                            j.OptInt("schema_idx_type") ?? 0,
                           (j.OptBoolean("schema_idx_non_unique") ?? false) ? 1 : 0);
                        i.AddColumn(c);
                        t.AddIndex(i);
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
      /// Loads keys in both directions. First come rows where t is the referencing table, added
      /// with AddFkOut, then rows where t is the referenced table, added with AddFkIn. Each row
      /// becomes a Key, but a ForeignKey is created only for keys with Idx 1 and receives that
      /// direction's whole list. Rows with Idx 1, 2 and 1 therefore add two ForeignKeys. A failure
      /// in the second request keeps the outgoing keys already added.
      /// </summary>
      public override void LoadForeignKeys(Table t)
      {
         try
         {
            List<Key> l = new List<Key>();
            foreach (JSONObject j in JsonTcpSchemaLoader.GetForeignKeys(Host, 
               Port, ConnectionString, ForName, UserID, Password,
               /* imported keys */ null, null, null, t.Cat, t.Schem, t.Name).GetJSONArray("schema_fk"))
            {
               l.Add(new Key(t.DBSchema, j));
            }
            foreach (Key k in l)
            {
               if (k.Idx == 1)
               {
                  t.AddFkOut(new ForeignKey(k, l));
               }
            }
            List<Key> k1 = new List<Key>();
            foreach (JSONObject j in JsonTcpSchemaLoader.GetForeignKeys(Host, Port,
               ConnectionString, ForName, UserID, Password,
               /* exported keys */ t.Cat, t.Schem, t.Name, null, null, null).GetJSONArray("schema_fk"))
            {
               k1.Add(new Key(t.DBSchema, j));
            }
            foreach (Key k in k1)
            {
               if (k.Idx == 1)
               {
                  t.AddFkIn(new ForeignKey(k, k1));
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
      /// Checks the connection with this instance's settings through the static overload.
      /// </summary>
      public bool VerifyConnection()
      {
         return VerifyConnection(Host, Port, ConnectionString, ForName, UserID, Password);
      }

      /// <summary>
      /// Returns true only when the service answers a misc request without an "err" field and the
      /// reply contains "misc". Any swallowed failure leaves it false, including a null reply from
      /// GetSchema, which makes the Contains call throw.
      /// </summary>
      public static bool VerifyConnection(string host, int port, string connectionString,
         string forName, string userID, string password)
      {
         bool ret = false;
         try
         {
            JSONObject json = JsonTcpSchemaLoader.GetSchema(host, port, connectionString,
               forName, null, null, null, null, null, true,
               true, true, userID, password);
            if (json.Contains("err"))
            {
               throw new Exception(json.Get("err").ToString());
            }
            ret = json.Contains("misc");
         }
         catch (Exception e)
         {
            if (SchemaLoader.ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
            {
               throw e;
            }
         }
         return ret;
      }

      /// <summary>
      /// Performs one exchange per call: it opens a TCP connection, writes the request as a single
      /// line, reads a single line back and parses it. A reply with an "err" field is turned into
      /// an exception. The stream and client are closed after the exchange in either outcome. The
      /// result is null when a failure is swallowed.
      /// </summary>
      public static SYVAZO.JSON.JSONObject GetSchema(string host, int port, SYVAZO.JSON.JSONObject requestJson)
      {
         JSONObject responseJson = null;
         try
         {
            TcpClient client = null; NetworkStream stream = null;
            try
            {
               client = new TcpClient(host, port);
               stream = client.GetStream();
               StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8);
               // AutoFlush sends the request out as soon as WriteLine finishes, so the service can
               // answer before ReadLine starts waiting.
               StreamWriter writer = new StreamWriter(stream, new UTF8EncodingWithoutPreamble()) {AutoFlush = true};
               writer.WriteLine(requestJson.ToString());
               // Only the first line the service sends is parsed as the reply.
               responseJson = new JSONObject(reader.ReadLine());
               if (responseJson.Contains("err"))
               {
                  throw new Exception(responseJson.Get("err").ToString());
               }
            }
            catch (Exception e)
            {
               if (stream != null)
               {
                  stream.Close();
                  stream = null;
               }
               if (client != null)
               {
                  client.Close();
                  client = null;
               }
               if (SchemaLoader.ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
               {
                  throw e;
               }
            }
            finally
            {
               if (stream != null)
               {
                  stream.Close();
                  stream = null;
               }
               if (client != null)
               {
                  client.Close();
                  client = null;
               }
            }
         }
         catch (Exception e)
         {
            if (SchemaLoader.ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
            {
               throw e;
            }
         }
         return responseJson;
      }

      /// <summary>
      /// Builds the standard schema request: connectionstring, then forname, user and password only
      /// when non-empty, and a "schema" object with the three flags plus each filter that is set.
      /// Catalog and schema are added only when CatHelper or SchemHelper returns non-null for them,
      /// but the raw argument is what gets sent. Name, type and column are added when not null.
      /// Returns null when a failure is swallowed.
      /// </summary>
      public static SYVAZO.JSON.JSONObject GetSchema(string host, int port, string connectionString, string forName,
         string tableCat, string tableSchem, string tableName, string tableType, string columnName,
         bool omitTables, bool omitColumns, bool emitMisc, string userID, string password)
      {
         try
         {
            SYVAZO.JSON.JSONObject requestJson = new SYVAZO.JSON.JSONObject();
            requestJson.Put("connectionstring", connectionString);
            SYVAZO.JSON.JSONObject schemaRequest = new SYVAZO.JSON.JSONObject();
            // For LoadTables this object ends as omit_tables false, omit_columns true, emit_misc
            // false and table_type "TABLE", with no catalog, schema or name filter.
            schemaRequest.Put("omit_tables", omitTables);
            schemaRequest.Put("omit_columns", omitColumns);
            schemaRequest.Put("emit_misc", emitMisc);
            if (CatHelper(tableCat) != null)
            {
               schemaRequest.Put("table_cat", tableCat);
            }
            if (SchemHelper(tableSchem) != null)
            {
               schemaRequest.Put("table_schem", tableSchem);
            }
            if (tableName != null)
            {
               schemaRequest.Put("table_name", tableName);
            }
            if (tableType != null)
            {
               schemaRequest.Put("table_type", tableType);
            }
            if (columnName != null)
            {
               schemaRequest.Put("column_name", columnName);
            }
            if (!string.IsNullOrEmpty(forName))
            {
               requestJson.Put("forname", forName);
            }
            if (!string.IsNullOrEmpty(userID))
            {
               requestJson.Put("user", userID);
            }
            if (!string.IsNullOrEmpty(password))
            {
               requestJson.Put("password", password);
            }
            requestJson.Put("schema", schemaRequest);
            return GetSchema(host, port, requestJson);
         }
         catch (Exception e)
         {
            if (SchemaLoader.ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
            {
               throw e;
            }
         }
         return null;
      }

      /// <summary>
      /// Sends a "schema_fk" request naming both sides of the relation, writing all six names even
      /// when null. Only the primary-key catalog and schema pass through CatHelper and SchemHelper;
      /// the foreign-key ones are sent as given. LoadForeignKeys fills one side with t and leaves
      /// the other null to choose the direction.
      /// </summary>
      public static SYVAZO.JSON.JSONObject GetForeignKeys(string host, int port, string connectionString, string forName, 
         string userID, string password, string pkTableCat, string pkTableSchem, string pkTableName,
         string fkTableCat, string fkTableSchem, string fkTableName)
      {
         try
         {
            SYVAZO.JSON.JSONObject requestJson = new SYVAZO.JSON.JSONObject();
            requestJson.Put("connectionstring", connectionString);
            SYVAZO.JSON.JSONObject schemaRequest = new SYVAZO.JSON.JSONObject();
            schemaRequest.Put("schema_fk_pk_table_cat", JsonTcpSchemaLoader.CatHelper(pkTableCat));
            schemaRequest.Put("schema_fk_pk_table_schem", JsonTcpSchemaLoader.SchemHelper(pkTableSchem));
            schemaRequest.Put("schema_fk_pk_table_name", pkTableName);
            schemaRequest.Put("schema_fk_fk_table_cat", fkTableCat);
            schemaRequest.Put("schema_fk_fk_table_schem", fkTableSchem);
            schemaRequest.Put("schema_fk_fk_table_name", fkTableName);
            if (!string.IsNullOrEmpty(forName))
            {
               requestJson.Put("forname", forName);
            }
            if (!string.IsNullOrEmpty(userID))
            {
               requestJson.Put("user", userID);
            }
            if (!string.IsNullOrEmpty(password))
            {
               requestJson.Put("password", password);
            }
            requestJson.Put("schema_fk", schemaRequest);
            return GetSchema(host, port, requestJson);
         }
         catch (Exception e)
         {
            if (SchemaLoader.ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
            {
               throw e;
            }
         }
         return null;
      }

      /// <summary>
      /// Sends a "schema_pk" request for one table's primary key, with catalog and schema passed
      /// through CatHelper and SchemHelper. It adds the same optional forname, user and password
      /// entries as the other requests.
      /// </summary>
      public static SYVAZO.JSON.JSONObject GetPrimaryKeys(string host, int port, string connectionString, string forName, 
         string userID, string password, string pkTableCat, string pkTableSchem, string pkTableName)
      {
         try
         {
            SYVAZO.JSON.JSONObject requestJson = new SYVAZO.JSON.JSONObject();
            requestJson.Put("connectionstring", connectionString);
            SYVAZO.JSON.JSONObject schemaRequest = new SYVAZO.JSON.JSONObject();
            schemaRequest.Put("schema_pk_table_cat", JsonTcpSchemaLoader.CatHelper(pkTableCat));
            schemaRequest.Put("schema_pk_table_schem", JsonTcpSchemaLoader.SchemHelper(pkTableSchem));
            schemaRequest.Put("schema_pk_table_name", pkTableName);
            if (!string.IsNullOrEmpty(forName))
            {
               requestJson.Put("forname", forName);
            }
            if (!string.IsNullOrEmpty(userID))
            {
               requestJson.Put("user", userID);
            }
            if (!string.IsNullOrEmpty(password))
            {
               requestJson.Put("password", password);
            }
            requestJson.Put("schema_pk", schemaRequest);
            return GetSchema(host, port, requestJson);
         }
         catch (Exception e)
         {
            if (SchemaLoader.ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
            {
               throw e;
            }
         }
         return null;
      }

      /// <summary>
      /// Sends a "schema_idx" request for one table; unique and approximate default to false and
      /// are always written.
      /// </summary>
      public static SYVAZO.JSON.JSONObject GetIndexes(string host, int port, string connectionString, string forName, 
         string userID, string password, string tableCat, string tableSchem, string tableName, bool unique = false, bool approximate = false)
      {
         try
         {
            SYVAZO.JSON.JSONObject requestJson = new SYVAZO.JSON.JSONObject();
            requestJson.Put("connectionstring", connectionString);
            SYVAZO.JSON.JSONObject schemaRequest = new SYVAZO.JSON.JSONObject();
            schemaRequest.Put("schema_idx_table_cat", JsonTcpSchemaLoader.CatHelper(tableCat));
            schemaRequest.Put("schema_idx_table_schem", JsonTcpSchemaLoader.SchemHelper(tableSchem));
            schemaRequest.Put("schema_idx_table_name", tableName);
            schemaRequest.Put("schema_idx_unique", unique);
            schemaRequest.Put("schema_idx_approximate", approximate);
            if (!string.IsNullOrEmpty(forName))
            {
               requestJson.Put("forname", forName);
            }
            if (!string.IsNullOrEmpty(userID))
            {
               requestJson.Put("user", userID);
            }
            if (!string.IsNullOrEmpty(password))
            {
               requestJson.Put("password", password);
            }
            requestJson.Put("schema_idx", schemaRequest);
            return GetSchema(host, port, requestJson);
         }
         catch (Exception e)
         {
            if (SchemaLoader.ExceptionHandling == EDBSchemaExceptionHandling.ThrowExceptions)
            {
               throw e;
            }
         }
         return null;
      }

      /// <summary>
      /// Adds the loader's type name, endpoint, forName and user ID to the base JSON under the Key
      /// constants. The password is stored as the result of SchemaLoader.Encode, not as given.
      /// </summary>
      public override SYVAZO.JSON.JSONObject ToJson()
      {
         return base.ToJson().Put(KeyType, this.GetType().FullName)
            .Put(KeyHost, Host).Put(KeyPort, Port).Put(KeyForName, ForName).Put(KeyUserID, UserID).
            Put(KeyPassword, SchemaLoader.Encode(Password));
      }
   }
}
