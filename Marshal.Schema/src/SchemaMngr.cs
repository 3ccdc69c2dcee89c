using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.Odbc;
using SYVAZO.JSON;
using Marshal.Schema.Utilities;

namespace Marshal.Schema
{
    /// <summary>
    /// Represents a list of the db schemas available, which are then used to access
    /// objects in a Database Server or in external files, like cache XML files or JSON, for instance.
    /// </summary>
    public class SchemaMngr
    {
        /// <summary>
        /// Null hooks mean "not set": the On* wrappers fall back to the built-in schema.Load, or to
        /// allowing the change and skipping the notification.
        /// </summary>
        SchemaManagerDelegatedLoad _delegatedLoad = null;
        SchemaManagerBeforeUpdated _beforeSchemaAdded = null;
        SchemaManagerAfterUpdated _afterSchemaAdded = null;
        SchemaManagerBeforeUpdated _beforeSchemaRemoved = null;
        SchemaManagerAfterUpdated _afterSchemaRemoved = null;
        /// <summary>
        /// Keyed by connection string, so there is at most one schema per connection string; adding
        /// a second schema under the same key replaces the first.
        /// </summary>
        Dictionary<string, DBSchema> _schemas = new Dictionary<string, DBSchema>();

        public SchemaMngr()
        {
        }

        public SchemaMngr(SchemaManagerDelegatedLoad delegatedLoad, SchemaManagerBeforeUpdated beforeSchemaAdded = null, SchemaManagerAfterUpdated afterSchemaAdded = null,
            SchemaManagerBeforeUpdated beforeSchemaRemoved = null, SchemaManagerAfterUpdated afterSchemaRemoved = null)
        {
            _delegatedLoad = delegatedLoad;
            _beforeSchemaAdded = beforeSchemaAdded;
            _afterSchemaAdded = afterSchemaAdded;
            _beforeSchemaRemoved = beforeSchemaRemoved;
            _afterSchemaRemoved = afterSchemaRemoved;
        }

        /// <summary>
        /// Gets or sets a function that implements a delegated load operation. 
        /// </summary>
        public SchemaManagerDelegatedLoad DelegatedLoad { get { return _delegatedLoad; } set { _delegatedLoad = value; } }
        /// <summary>
        /// Gets or sets a function that implements the notification before a schema is added. 
        /// </summary>
        public SchemaManagerBeforeUpdated BeforeSchemaAdded { get { return _beforeSchemaAdded; } set { _beforeSchemaAdded = value; } }
        /// <summary>
        /// Gets or sets a function that implements the notification after a schema was added. 
        /// </summary>
        public SchemaManagerAfterUpdated AfterSchemaAdded { get { return _afterSchemaAdded; } set { _afterSchemaAdded = value; } }
        /// <summary>
        /// Gets or sets a function that implements the notification before a schema is removed. 
        /// </summary>
        public SchemaManagerBeforeUpdated BeforeSchemaRemoved { get { return _beforeSchemaRemoved; } set { _beforeSchemaRemoved = value; } }
        /// <summary>
        /// Gets or sets a function that implements the notification after a schema was removed. 
        /// </summary>
        public SchemaManagerAfterUpdated AfterSchemaRemoved { get { return _afterSchemaRemoved; } set { _afterSchemaRemoved = value; } }


        /// <summary>
        /// Notification delegate called before the schema is updated with the last changes.
        /// </summary>
        /// <param name="connectionString"></param>
        public delegate bool SchemaManagerBeforeUpdated(string connectionString);

        /// <summary>
        /// Notification delegate called after the schema was changed.
        /// </summary>
        /// <param name="connectionString"></param>
        public delegate void SchemaManagerAfterUpdated(string connectionString);

        /// <summary>
        /// Notification delegate called when a delegate load needs to be made, normally when a client wants to
        /// only load the names of fields when the schema is loaded, and then the indexes, fks, etc
        /// are loaded on demand when the user needs to do a particular task for a sepecific table.
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="loadAll"></param>
        public delegate bool SchemaManagerDelegatedLoad(DBSchema schema, bool loadAll);

        /// <summary>
        /// The delegate can take over loading. If it returns false, or no delegate is set, the
        /// schema loads itself, so returning true means the delegate did the load.
        /// </summary>
        void OnDelegatedLoad(DBSchema schema, bool loadAll)
        {
            if (DelegatedLoad == null || !DelegatedLoad(schema, loadAll))
                schema.Load(loadAll);
        }

        /// <summary>
        /// With no hook set, the add goes ahead. A hook that returns false cancels the add without
        /// any error being raised.
        /// </summary>
        bool OnBeforeSchemaAdded(string connectionString)
        {
            if (BeforeSchemaAdded == null)
                return true;
            return BeforeSchemaAdded(connectionString);
        }

        void OnAfterSchemaAdded(string connectionString)
        {
            if (AfterSchemaAdded != null)
                AfterSchemaAdded(connectionString);
        }

        /// <summary>
        /// With no hook set, the removal goes ahead. A hook that returns false cancels it silently,
        /// including the clear-all case of RemoveSchema.
        /// </summary>
        bool OnBeforeSchemaRemoved(string connectionString)
        {
            if (BeforeSchemaRemoved == null)
                return true;
            return BeforeSchemaRemoved(connectionString);
        }

        void OnAfterSchemaRemoved(string connectionString)
        {
            if (AfterSchemaRemoved != null)
                AfterSchemaRemoved(connectionString);
        }

        public Dictionary<string, DBSchema> Schemas { get { return _schemas; } }

        /// <summary>
        /// Adds an schema to the list
        /// </summary>
        /// <param name="schema"></param>
        public DBSchema AddSchema(DBSchema schema)
        {
            // A null or empty connection string skips the add and no hooks run. The schema passed
            // in is still returned, so the caller cannot tell whether it was registered.
            lock (this)
            {
                if (!string.IsNullOrEmpty(schema.ConnectionString))
                {
                    if (OnBeforeSchemaAdded(schema.ConnectionString))
                    {
                        // Replacing a schema goes through RemoveSchema, so the remove hooks fire
                        // first, and a before-remove veto leaves the old entry in place.
                        // Schemas.Add then throws ArgumentException for the duplicate key.
                        if (FindSchema(schema.ConnectionString) != null)
                            RemoveSchema(schema.ConnectionString);
                        // Dictionary.Add (not the indexer) is used, so this relies on the earlier
                        // removal having succeeded.
                        Schemas.Add(schema.ConnectionString, schema);
                        OnAfterSchemaAdded(schema.ConnectionString);
                    }
                }
                return schema;
            }
        }

        /// <summary>
        /// Adds an schema to the list
        /// </summary>
        /// <param name="schema"></param>
        public DBSchema AddSchema(DBSchema schema, SchemaManagerBeforeUpdated beforeSchemaAddedDelegate, SchemaManagerAfterUpdated afterSchemaAddedDelegate)
        {
            lock (this)
            {
                // Same rules as the overload above, except that the add hooks come from the
                // arguments and a null argument means "no hook". The nested RemoveSchema still
                // uses the instance remove hooks.
                if (!string.IsNullOrEmpty(schema.ConnectionString))
                {
                    if (beforeSchemaAddedDelegate == null || beforeSchemaAddedDelegate(schema.ConnectionString))
                    {
                        if (FindSchema(schema.ConnectionString) != null)
                            RemoveSchema(schema.ConnectionString);
                        Schemas.Add(schema.ConnectionString, schema);
                        if (afterSchemaAddedDelegate != null)
                            afterSchemaAddedDelegate(schema.ConnectionString);
                    }
                }
                return schema;
            }
        }

        public DBSchema FindSchema(string connectionString)
        {
            lock (this)
            {
                // A null or empty key returns null instead of throwing, as Dictionary.ContainsKey
                // would on null.
                return (!string.IsNullOrEmpty(connectionString) && Schemas.ContainsKey(connectionString)) ? Schemas[connectionString] : null;
            }
        }

        /// <summary>
        /// Adds an schema providing an Schema Loader class used to load the schema.
        /// </summary>
        /// <param name="schemaLoader">A schema Loader class used to load the schema</param>
        public DBSchema AddSchema(SchemaLoader schemaLoader, Boolean loadAll)
        {
            // Unlike adding a ready-made DBSchema, this overload keeps an existing entry for the
            // same connection string and returns it without reloading or firing any hooks.
            lock (this)
            {
                if (!string.IsNullOrEmpty(schemaLoader.ConnectionString))
                {
                    DBSchema schema = FindSchema(schemaLoader.ConnectionString);
                    if (schema == null)
                    {
                        // The before hook runs before the schema is built or loaded, so a veto
                        // costs no database or network work.
                        if (OnBeforeSchemaAdded(schemaLoader.ConnectionString))
                        {
                            schema = new DBSchema(schemaLoader);
                            // Loading happens inside the lock, so a slow ODBC or TCP load blocks
                            // every other add and find on this manager until it finishes.
                            OnDelegatedLoad(schema, loadAll);
                            // The key was absent when FindSchema ran under the same lock. This
                            // check only matters if a load delegate or before hook added the same
                            // key in the meantime, and it removes that entry without firing the
                            // remove hooks.
                            if (Schemas.ContainsKey(schemaLoader.ConnectionString))
                                Schemas.Remove(schemaLoader.ConnectionString);
                            Schemas.Add(schemaLoader.ConnectionString, schema);
                            OnAfterSchemaAdded(schemaLoader.ConnectionString);
                        }
                    }
                    // Returns null when the before hook vetoes a new schema, or the existing
                    // schema when one is already registered.
                    return schema;
                }
                // A null or empty connection string gives null here, not a half-built schema.
                return null;
            }
        }

        /// <summary>
        /// Adds an schema providing an Schema Loader class used to load the schema.
        /// </summary>
        /// <param name="schemaLoader">A schema Loader class used to load the schema</param>
        public DBSchema AddSchema(SchemaLoader schemaLoader, Boolean loadAll, SchemaManagerDelegatedLoad loadDelegate, SchemaManagerBeforeUpdated beforeSchemaAddedDelegate, SchemaManagerAfterUpdated afterSchemaAddedDelegate)
        {
            lock (this)
            {
                if (!string.IsNullOrEmpty(schemaLoader.ConnectionString))
                {
                    DBSchema schema = FindSchema(schemaLoader.ConnectionString);
                    if (schema == null)
                    {
                        if (beforeSchemaAddedDelegate == null || beforeSchemaAddedDelegate(schemaLoader.ConnectionString))
                        {
                            schema = new DBSchema(schemaLoader);
                            // Same delegated-load rule as OnDelegatedLoad, but with the delegate
                            // passed in. A null argument, or a delegate returning false, makes the
                            // schema load itself.
                            if (loadDelegate == null || !loadDelegate(schema, loadAll))
                                schema.Load(loadAll);
                            if (Schemas.ContainsKey(schemaLoader.ConnectionString))
                                Schemas.Remove(schemaLoader.ConnectionString);
                            Schemas.Add(schemaLoader.ConnectionString, schema);
                            if (afterSchemaAddedDelegate != null)
                                afterSchemaAddedDelegate(schemaLoader.ConnectionString);
                        }
                    }
                    return schema;
                }
                return null;
            }
        }

        /// <summary>
        /// Adds an schema providing a connector used to build the Schema Loader that loads the schema.
        /// </summary>
        /// <param name="connector">A connector describing where the schema is loaded from</param>
        public DBSchema AddSchema(Connector connector, Boolean loadAll)
        {
            // A cache file is always loaded with loadAll false, whatever the caller passed, since
            // it is read from a JSON snapshot. The file is decoded as UTF-8.
            if (connector is ConnectorCached)
            {
                // A missing cache file falls through to return null, not an exception. A file that
                // exists but holds bad JSON throws from the JSONObject constructor.
                if (System.IO.File.Exists((connector as ConnectorCached).FilePath))
                    return AddSchema(new CachedSchemaLoader(new JSONObject(System.IO.File.ReadAllText((connector as ConnectorCached).FilePath, System.Text.Encoding.UTF8))), false);
            }
            else if (connector is ConnectorJsonTcp)
                return AddSchema(new JsonTcpSchemaLoader((connector as ConnectorJsonTcp).Host, (connector as ConnectorJsonTcp).Port, (connector as ConnectorJsonTcp).ConnectionString, (connector as ConnectorJsonTcp).ForName, (connector as ConnectorJsonTcp).UserID, (connector as ConnectorJsonTcp).Password), loadAll);
            else if (connector is ConnectorOdbc)
                return AddSchema(new OdbcSchemaLoader((connector as ConnectorOdbc).ConnectionString, (connector as ConnectorOdbc).UserID, (connector as ConnectorOdbc).Password), loadAll);
            // Null is also returned for any Connector subtype not handled above.
            return null;
        }

        /// <summary>
        /// Adds an schema providing a connector used to build the Schema Loader that loads the schema.
        /// </summary>
        /// <param name="connector">A connector describing where the schema is loaded from</param>
        public DBSchema AddSchema(Connector connector, Boolean loadAll, SchemaManagerDelegatedLoad loadDelegate, SchemaManagerBeforeUpdated beforeSchemaAddedDelegate, SchemaManagerAfterUpdated afterSchemaAddedDelegate)
        {
            // Mirrors the two-argument connector overload: cached files ignore loadAll, and
            // unknown connector types or missing files give null.
            if (connector is ConnectorCached)
            {
                if (System.IO.File.Exists((connector as ConnectorCached).FilePath))
                    return AddSchema(new CachedSchemaLoader(new JSONObject(System.IO.File.ReadAllText((connector as ConnectorCached).FilePath, System.Text.Encoding.UTF8))), false, loadDelegate, beforeSchemaAddedDelegate, afterSchemaAddedDelegate);
            }
            else if (connector is ConnectorJsonTcp)
                return AddSchema(new JsonTcpSchemaLoader((connector as ConnectorJsonTcp).Host, (connector as ConnectorJsonTcp).Port, (connector as ConnectorJsonTcp).ConnectionString, (connector as ConnectorJsonTcp).ForName, (connector as ConnectorJsonTcp).UserID, (connector as ConnectorJsonTcp).Password), loadAll, loadDelegate, beforeSchemaAddedDelegate, afterSchemaAddedDelegate);
            else if (connector is ConnectorOdbc)
                return AddSchema(new OdbcSchemaLoader((connector as ConnectorOdbc).ConnectionString, (connector as ConnectorOdbc).UserID, (connector as ConnectorOdbc).Password), loadAll, loadDelegate, beforeSchemaAddedDelegate, afterSchemaAddedDelegate);
            return null;
        }

        /// <summary>
        /// Adds an schema based on a connection string to an ODBC client
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="loadAll"></param>
        public DBSchema AddSchema(string connectionString, Boolean loadAll)
        {
            // With no credentials, the user ID and password are passed as null to the ODBC loader.
            return AddSchema(new OdbcSchemaLoader(connectionString, null, null), loadAll);
        }

        /// <summary>
        /// Adds an schema based on a connection string to an ODBC client, with an user ID and password
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="userID"></param>
        /// <param name="password"></param>
        /// <param name="loadAll"></param>
        public DBSchema AddSchema(string connectionString, string userID, string password, Boolean loadAll)
        {
            return AddSchema(new OdbcSchemaLoader(connectionString, userID, password), loadAll);
        }

        /// <summary>
        /// Adds an schema based on a connection string to an ODBC client
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="loadAll"></param>
        public DBSchema AddSchema(string connectionString, Boolean loadAll, SchemaManagerDelegatedLoad loadDelegate, SchemaManagerBeforeUpdated beforeSchemaAddedDelegate, SchemaManagerAfterUpdated afterSchemaAddedDelegate)
        {
            return AddSchema(new OdbcSchemaLoader(connectionString, null, null), loadAll, loadDelegate, beforeSchemaAddedDelegate, afterSchemaAddedDelegate);
        }

        /// <summary>
        /// Adds an schema based on a connection string to an ODBC client, with an user ID and password
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="userID"></param>
        /// <param name="password"></param>
        /// <param name="loadAll"></param>
        public DBSchema AddSchema(string connectionString, string userID, string password, Boolean loadAll, SchemaManagerDelegatedLoad loadDelegate, SchemaManagerBeforeUpdated beforeSchemaAddedDelegate, SchemaManagerAfterUpdated afterSchemaAddedDelegate)
        {
            return AddSchema(new OdbcSchemaLoader(connectionString, userID, password), loadAll, loadDelegate, beforeSchemaAddedDelegate, afterSchemaAddedDelegate);
        }

        /// <summary>
        /// Adds an schema based on a Schema based on a JSON object. It is used to store cached schemas, to avoid loading
        /// the schema from the DBMS.
        /// </summary>
        /// <param name="schemaJson"></param>
        public DBSchema AddSchema(string schemaJson)
        {
            // loadAll is always false for cached JSON. The registry key is whatever connection
            // string the JSON carries, and an empty one means nothing is registered and null comes
            // back.
            return AddSchema(new CachedSchemaLoader(new JSONObject(schemaJson)), false);
        }

        /// <summary>
        /// Adds an schema based on a Schema based on a JSON object. It is used to store cached schemas, to avoid loading
        /// the schema from the DBMS.
        /// </summary>
        public DBSchema AddSchema(string schemaJson, SchemaManagerDelegatedLoad loadDelegate, SchemaManagerBeforeUpdated beforeSchemaAddedDelegate, SchemaManagerAfterUpdated afterSchemaAddedDelegate)
        {
            return AddSchema(new CachedSchemaLoader(new JSONObject(schemaJson)), false, loadDelegate, beforeSchemaAddedDelegate, afterSchemaAddedDelegate);
        }

        /// <summary>
        /// Adds an schema based on a connection string to a TCP Client.
        /// </summary>
        /// <param name="host">host to connect to: (example: localhost)</param>
        /// <param name="port">port number (example: 7777)</param>
        public DBSchema AddSchema(string host, int port, string connectionString, string forName, string userID, string password, Boolean loadAll)
        {
            return AddSchema(new JsonTcpSchemaLoader(host, port, connectionString, forName, userID, password), loadAll);
        }

        /// <summary>
        /// Adds an schema based on a connection string to a TCP Client.
        /// </summary>
        /// <param name="host">host to connect to: (example: localhost)</param>
        /// <param name="port">port number (example: 7777)</param>
        public DBSchema AddSchema(string host, int port, string connectionString, string forName, string userID, string password, Boolean loadAll, SchemaManagerDelegatedLoad loadDelegate, SchemaManagerBeforeUpdated beforeSchemaAddedDelegate, SchemaManagerAfterUpdated afterSchemaAddedDelegate)
        {
            return AddSchema(new JsonTcpSchemaLoader(host, port, connectionString, forName, userID, password), loadAll, loadDelegate, beforeSchemaAddedDelegate, afterSchemaAddedDelegate);
        }

        /// <summary>
        /// Removes an schema or all schemas form the list
        /// </summary>
        /// <param name="connectionString"></param>
        public void RemoveSchema(string connectionString)
        {
            // Locked like the add methods; the lock is re-entrant, so the call from within
            // AddSchema, which holds it already, goes on.
            lock (this)
            {
                if (OnBeforeSchemaRemoved(connectionString))
                {
                    // A null or empty connection string clears every schema, not just one. The hooks
                    // receive that same null or empty value, so a hook can tell a clear-all apart from
                    // a single removal.
                    if (string.IsNullOrEmpty(connectionString))
                        this._schemas.Clear();
                    else
                        this._schemas.Remove(connectionString);
                    OnAfterSchemaRemoved(connectionString);
                }
            }
        }

        /// <summary>
        /// Removes an schema or all schemas form the list
        /// </summary>
        /// <param name="connectionString"></param>
        public void RemoveSchema(string connectionString, SchemaManagerBeforeUpdated beforeSchemaRemovedDelegate, SchemaManagerAfterUpdated afterSchemaRemovedDelegate)
        {
            // Same rules as the overload above, using the passed delegates. A null before-delegate
            // means the removal always goes ahead.
            lock (this)
            {
                if (beforeSchemaRemovedDelegate == null || beforeSchemaRemovedDelegate(connectionString))
                {
                    if (string.IsNullOrEmpty(connectionString))
                        this._schemas.Clear();
                    else
                        this._schemas.Remove(connectionString);
                    if (afterSchemaRemovedDelegate != null)
                        afterSchemaRemovedDelegate(connectionString);
                }
            }
        }
    }
}
