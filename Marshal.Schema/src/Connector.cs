namespace Marshal.Schema
{
	/// <summary>
	/// Where a schema is loaded from: SchemaMngr.AddSchema(Connector, ...) builds the matching loader.
	/// </summary>
	public class Connector
	{
	}

	/// <summary>
	/// A JSON cache file, as DBSchema.ToJson writes it.
	/// </summary>
	public class ConnectorCached : Connector
	{
		public string FilePath { get; set; }

		public ConnectorCached(string filePath)
		{
			FilePath = filePath;
		}
	}

	/// <summary>
	/// A JSON-over-TCP schema server.
	/// </summary>
	public class ConnectorJsonTcp : Connector
	{
		public string Host { get; set; }
		public int Port { get; set; }
		public string ConnectionString { get; set; }
		public string ForName { get; set; }
		public string UserID { get; set; }
		public string Password { get; set; }

		public ConnectorJsonTcp(string host, int port, string connectionString, string forName, string userID, string password)
		{
			Host = host;
			Port = port;
			ConnectionString = connectionString;
			ForName = forName;
			UserID = userID;
			Password = password;
		}
	}

	/// <summary>
	/// An ODBC connection string.
	/// </summary>
	public class ConnectorOdbc : Connector
	{
		public string ConnectionString { get; set; }
		public string UserID { get; set; }
		public string Password { get; set; }

		public ConnectorOdbc(string connectionString, string userID, string password)
		{
			ConnectionString = connectionString;
			UserID = userID;
			Password = password;
		}
	}
}
