/*
 * Reads the fixture PostgreSQL database over ODBC and checks what the schema reports: the product
 * name and identifier quoting, the sales tables and the one view, column types, indexes, foreign
 * keys seen from both ends, and connection-string checks with a wrong password. The static
 * constructor installs the ODBC metadata resource and builds one DBSchema, which every test reads.
 * Tables come back from the schema without their details, so the Loaded helper calls Load on a
 * table before its columns, indexes or keys are inspected.
 */
using System.Linq;
using Marshal.Schema;
using OdbcMetaData;
using Xunit;

namespace Marshal.Tests.Odbc
{
    /// <summary>
    /// The fixture database (tests/db) read over ODBC the way the SQL control reads it:
    /// SchemaMngr.AddSchema(connectionString, false), then tables loaded on demand.
    /// </summary>
    public class OdbcSchemaTests
    {
        /// <summary>
        /// Built once in the static constructor and read by every test; nothing resets it between
        /// tests.
        /// </summary>
        static readonly DBSchema Schema;

        static OdbcSchemaTests()
        {
            // Installed before AddSchema, which is the call that reads the database over ODBC.
            OdbcMetaDataResource.Install();
            Schema = new SchemaMngr().AddSchema(TestSettings.OdbcConnectionString, false);
        }

        static Table Loaded(string name)
        {
            // FindTable returns null for a name it does not know, as the view lookup in
            // TablesAndViews shows, so a wrong name fails here on Load.
            Table t = Schema.FindTable(name);
            t.Load();
            return t;
        }

        [Fact]
        public void DataSourceInformation()
        {
            Assert.Equal("PostgreSQL", Schema.SchemaLoader.DataSourceProductName);
            Assert.Equal(EDatabase.postgreSql, Schema.SchemaLoader.Database);
            // Quote wraps the identifier in double quotes, so order_line becomes "order_line".
            Assert.Equal("\"order_line\"", Schema.Quote("order_line"));
        }

        [Fact]
        public void TablesAndViews()
        {
            // Only tables of schema sales are compared, sorted ordinally, so tables of other
            // schemas in the catalog stay out of the comparison.
            Assert.Equal(new[] { "customer", "invoice", "order_line", "orders", "product" },
                Schema.Tables.Where(t => t.Schem == "sales").Select(t => t.Name).OrderBy(n => n, System.StringComparer.Ordinal));
            Assert.Equal("sales.order_summary", Assert.Single(Schema.Views).NameWithSchema(false));
            // Views are kept apart from tables: FindTable does not find the view by its name.
            Assert.Null(Schema.FindTable("order_summary"));
        }

        [Theory]
        [InlineData("sales.product", "code", "bpchar 5,0 not null String ")]
        [InlineData("sales.product", "price", "numeric 8,2 not null Decimal ")]
        [InlineData("sales.product", "picture", "bytea 0,0 null Blob ")]
        [InlineData("sales.customer", "created", "date 10,0 null DateTime CURRENT_DATE")]
        [InlineData("sales.order_line", "quantity", "int4 10,0 not null Int 1")]
        public void Columns(string table, string column, string expected)
        {
            Column c = Loaded(table).FindColumn(column, false);
            // Formats type, size,digits, nullability, mapped type and default; an empty default
            // still leaves the trailing space, so price gives "numeric 8,2 not null Decimal ".
            Assert.Equal(expected, $"{c.TypeName} {c.ColumnSize},{c.DecimalDigits} {(c.Nullable ? "null" : "not null")} {c.RISEDataType} {c.DefaultValue}");
        }

        [Fact]
        public void ColumnsAndIndexes()
        {
            Table product = Loaded("sales.product");
            Assert.Equal(new[] { "code", "picture", "price", "title", "variant" }, product.Columns.Select(c => c.Name));
            Index pk = Assert.Single(product.Indexes);
            Assert.Equal("product_pkey", pk.Name);
            // NonUnique 0 marks the primary key index as unique, and its columns come in key
            // order, code then variant.
            Assert.Equal(0, pk.NonUnique);
            Assert.Equal(new[] { "code", "variant" }, pk.Columns.Select(c => c.Name));
            // Customer has two unique indexes, the email index and the primary key, sorted by name
            // before comparing.
            Assert.Equal(new[] { "customer_email_ux", "customer_pkey" }, Loaded("sales.customer").UniqueIndexes().Select(i => i.Name).OrderBy(n => n));
        }

        [Fact]
        public void ForeignKeysOutAndIn()
        {
            Table line = Loaded("sales.order_line");
            Assert.Equal(2, line.FkOut.Count);
            // Order_line has one one-column and one two-column outgoing key, and the Keys count
            // tells them apart.
            ForeignKey two = line.FkOut.Single(f => f.Keys.Count == 2);
            Assert.Equal(new[] { "product_code=code", "product_variant=variant" }, two.Keys.Select(k => k.FkColName + "=" + k.PkColName));
            Assert.Same(line, two.FkTable);
            Assert.Same(Schema.FindTable("sales.product"), two.PkTable);
            Assert.True(two.IsFkNullable());
            Assert.False(line.FkOut.Single(f => f.Keys.Count == 1).IsFkNullable());

            // The same constraint seen from the referenced side: it is product's only incoming
            // key, and its FkTable is the same order_line instance.
            ForeignKey fkIn = Assert.Single(Loaded("sales.product").FkIn);
            Assert.Equal("order_line_product_code_product_variant_fkey", fkIn.FkName);
            Assert.Same(line, fkIn.FkTable);
            Assert.Empty(Loaded("sales.customer").FkOut);
        }

        [Fact]
        public void VerifyConnectionString()
        {
            Assert.True(OdbcSchemaLoader.VerifyConnectionString(TestSettings.OdbcConnectionString, null, null));
            // A wrong password fails verification, and AddSchema with wrong credentials gives back
            // a schema with no tables instead of throwing.
            Assert.False(OdbcSchemaLoader.VerifyConnectionString(TestSettings.OdbcConnectionString, null, "wrong"));
            Assert.Empty(new SchemaMngr().AddSchema(TestSettings.OdbcConnectionString, "marshal", "wrong", false).Tables);
        }
    }
}
