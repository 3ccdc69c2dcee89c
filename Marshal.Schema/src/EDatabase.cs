namespace Marshal.Schema
{
	/// <summary>
	/// The database kind a loader resolves from the data source product name; it sets the quoting.
	/// </summary>
	public enum EDatabase
	{
		unknown,
		sqlServer,
		mySql,
		postgreSql,
		access,
		db2,
		oracle,
		filemaker,
		excel,
		ansi
	}

	/// <summary>
	/// Error handling of the loaders: only ThrowExceptions lets errors out, the others swallow them.
	/// </summary>
	public enum EDBSchemaExceptionHandling
	{
		Scilent,
		ThrowExceptions,
		eEchoExceptions
	}
}
