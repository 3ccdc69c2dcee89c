/*
 * Tests schema loading against a JSON-over-TCP schema server that the SchemaServer fixture starts
 * once for the test class, with its port passed in through the constructor. The tests load a whole
 * schema eagerly through SchemaMngr.AddSchema and check its tables, a view, column details,
 * indexes and a two-column foreign key in both directions. They also build a schema through a
 * connector where a table is filled only when Load is called. The rest fetch primary keys as raw
 * JSON, check credentials, and let a loader error reach the caller.
 */
using System;
using System.Linq;
using Marshal.Schema;
using SYVAZO.JSON;
using Xunit;

namespace Marshal.Tests.Tcp
{
    /// <summary>
    /// The fixture database (tests/db) read through the schema server stand-in.
    /// </summary>
    public class JsonTcpSchemaLoaderTests : IClassFixture<SchemaServer>
    {
        /// <summary>
        /// Driver class name passed to the server; ConnectorLoadsOnDemand passes null instead.
        /// </summary>
        const string Driver = "org.postgresql.Driver";
        readonly int _port;

        public JsonTcpSchemaLoaderTests(SchemaServer server)
        {
            // xUnit builds a new test instance per test but shares one SchemaServer, so every test
            // talks to the same port.
            _port = server.Port;
        }

        [Fact]
        public void AddSchemaLoadsAll()
        {
            // With true as the last argument, the assertions below expect columns, indexes and
            // keys to be present without any Load call.
            DBSchema s = new SchemaMngr().AddSchema("localhost", _port, TestSettings.JdbcUrl, Driver, TestSettings.User, TestSettings.Password, true);
            Assert.Equal("PostgreSQL", s.SchemaLoader.DataSourceProductName);
            Assert.Equal("\"order\"", s.Quote("order"));
            // Names come back sorted and without the schema qualifier, while FindTable accepts
            // both "sales.product" and the bare "customer".
            Assert.Equal(new[] { "customer", "invoice", "order_line", "orders", "product" }, s.Tables.Select(t => t.Name));
            Assert.Equal(new[] { "id", "lines", "name" }, Assert.Single(s.Views).Columns.Select(c => c.Name));

            // sizes are COLUMN_SIZE, not the radix (10)
            Table product = s.FindTable("sales.product");
            Column code = product.FindColumn("code", false), price = product.FindColumn("price", false);
            // A tuple compares three column properties in one assertion.
            Assert.Equal(("bpchar", 5, false), (code.TypeName, code.ColumnSize, code.Nullable));
            Assert.Equal(("numeric", 8, 2), (price.TypeName, price.ColumnSize, price.DecimalDigits));
            Assert.True(product.FindColumn("picture", false).Nullable);
            Assert.Equal("CURRENT_DATE", s.FindTable("customer").FindColumn("created", false).DefaultValue);

            // Each entry reads name:columns:NonUnique, so both indexes show 0. The entries are
            // sorted because the order in which indexes arrive is not relied on.
            Assert.Equal(new[] { "customer_email_ux:email:0", "customer_pkey:id:0" },
                s.FindTable("customer").Indexes.Select(i => i.Name + ":" + string.Join(",", i.Columns.Select(c => c.Name)) + ":" + i.NonUnique).OrderBy(n => n));

            // the two-column key is one ForeignKey; FkIn and FkOut
            Table line = s.FindTable("order_line");
            Assert.Equal(new[] { "orders", "product" }, line.FkOut.Select(f => f.PkTable.Name).OrderBy(n => n));
            // Keys pair each referencing column with the column it references, one pair per column
            // of the key.
            Assert.Equal(new[] { "product_code=code", "product_variant=variant" }, line.FkOut.Single(f => f.PkTable == product).Keys.Select(k => k.FkColName + "=" + k.PkColName));
            Assert.Equal(new[] { "invoice", "order_line" }, s.FindTable("orders").FkIn.Select(f => f.FkTable.Name).OrderBy(n => n));
            // The product table has exactly one incoming key, and it comes from order_line.
            Assert.Equal(line, Assert.Single(product.FkIn).FkTable);
        }

        [Fact]
        public void ConnectorLoadsOnDemand()
        {
            // With false as the last argument, tables come back as empty shells.
            DBSchema s = new SchemaMngr().AddSchema(new ConnectorJsonTcp("localhost", _port, TestSettings.JdbcUrl, null, TestSettings.User, TestSettings.Password), false);
            Table orders = s.FindTable("orders");
            Assert.Empty(orders.Columns);
            orders.Load();
            Assert.Equal(new[] { "customer_id", "id", "note", "ordered" }, orders.Columns.Select(c => c.Name));
            Assert.Equal("customer", Assert.Single(orders.FkOut).PkTable.Name);
        }

        [Fact]
        public void GetPrimaryKeys()
        {
            JSONObject j = JsonTcpSchemaLoader.GetPrimaryKeys("localhost", _port, TestSettings.JdbcUrl, Driver, TestSettings.User, TestSettings.Password, null, "sales", "order_line");
            // Expected in key order (order_id, line_no), not alphabetical.
            Assert.Equal(new[] { "order_id", "line_no" }, j.GetJSONArray("schema_pk").Cast<JSONObject>().Select(k => k.GetString("schema_pk_column_name")));
        }

        [Fact]
        public void VerifyConnection()
        {
            Assert.True(new JsonTcpSchemaLoader("localhost", _port, TestSettings.JdbcUrl, Driver, TestSettings.User, TestSettings.Password).VerifyConnection());
            // The static overload reports a wrong password as false rather than throwing.
            Assert.False(JsonTcpSchemaLoader.VerifyConnection("localhost", _port, TestSettings.JdbcUrl, Driver, TestSettings.User, "wrong"));
        }

        [Fact]
        public void ThrowExceptionsReachesTheCaller()
        {
            // ExceptionHandling is static and process-wide, so the old mode is saved here and
            // restored in finally for the tests that follow.
            EDBSchemaExceptionHandling was = SchemaLoader.ExceptionHandling;
            SchemaLoader.ExceptionHandling = EDBSchemaExceptionHandling.ThrowExceptions;
            try
            {
                Exception e = Assert.ThrowsAny<Exception>(() => new SchemaMngr().AddSchema("localhost", _port, TestSettings.JdbcUrl, Driver, TestSettings.User, "wrong", false));
                // The text of the database's own error is passed through to the exception message.
                Assert.Contains("password authentication failed", e.Message);
            }
            finally
            {
                SchemaLoader.ExceptionHandling = was;
            }
        }
    }
}
