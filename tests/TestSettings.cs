using System;
using Xunit;

// SchemaLoader.ExceptionHandling is process-wide and WinForms wants one thread: no parallel test classes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Marshal.Tests
{
    /// <summary>
    /// Where the tests find the fixture database (tests/db/setup): environment variables with
    /// localhost defaults.
    /// </summary>
    public static class TestSettings
    {
        public static string OdbcConnectionString =>
            Environment.GetEnvironmentVariable("MARSHAL_ODBC") ??
            "Driver={PostgreSQL Unicode};Server=localhost;Port=5432;Database=marshal_test;Uid=marshal;Pwd=marshal;";

        public static string JdbcUrl =>
            Environment.GetEnvironmentVariable("MARSHAL_JDBC") ?? "jdbc:postgresql://localhost:5432/marshal_test";

        public const string User = "marshal";
        public const string Password = "marshal";
    }
}
