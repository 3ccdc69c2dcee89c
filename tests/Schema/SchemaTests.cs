using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using Marshal.Schema;
using SYVAZO.JSON;
using Xunit;

namespace Marshal.Tests.Schema
{
    /// <summary>
    /// The hand-written cache of the PostgreSQL fixture (tests/db/fixture.sql) plus hr.employee.
    /// </summary>
    public static class SchemaData
    {
        public static readonly string File = Locate();
        public static string Json => System.IO.File.ReadAllText(File);
        public static DBSchema Load() => new SchemaMngr().AddSchema(Json);

        static string Locate([CallerFilePath] string source = "") =>
            Path.Combine(Path.GetDirectoryName(source), "Data", "schema.json");
    }

    public class SchemaTests
    {
        [Fact]
        public void CacheLoadsTablesViewsColumnsIndexesAndKeys()
        {
            foreach (DBSchema s in new[] { SchemaData.Load(), new SchemaMngr().AddSchema(new ConnectorCached(SchemaData.File), true) })
            {
                Assert.True(s.SucessfullyLoaded);
                Assert.Equal(EDatabase.postgreSql, s.SchemaLoader.Database);
                Assert.Equal(new[] { "hr.employee", "sales.customer", "sales.invoice", "sales.order_line", "sales.orders", "sales.product" },
                    s.Tables.Select(t => t.NameWithSchema(false)));
                Assert.Equal("\"sales\".\"order_summary\"", s.Views.Single().NameWithSchema(true));
                s.Views[0].Load();
                Assert.Equal(3, s.Views[0].Columns.Count);

                Table p = s.FindTable("sales.product");
                p.Load();
                Assert.Equal(new[] { "code", "picture", "price", "title", "variant" }, p.Columns.Select(c => c.Name));
                Column price = p.FindColumn("PRICE", true);
                Assert.Equal(new object[] { "Decimal", 8, 2, false }, new object[] { price.RISEDataType, price.ColumnSize, price.DecimalDigits, price.Nullable });
                Assert.Equal(new[] { "code", "variant" }, p.Indexes.Single().Columns.Select(c => c.Name));
                Assert.Equal(new[] { "product_code", "product_variant" }, p.FkIn.Single().Keys.Select(k => k.FkColName));
                Assert.Empty(p.FkOut);

                Table before = s.FindTable("sales.orders");
                s.LoadTables(false);
                Assert.Equal(6, s.Tables.Count);
                Assert.NotSame(before, s.FindTable("sales.orders"));
            }
        }

        [Fact]
        public void ToJsonLoadsBackAsTheSameSchema()
        {
            string json = SchemaData.Load().ToJson().ToString();
            DBSchema back = new SchemaMngr().AddSchema(json);
            Assert.Equal(json, back.ToJson().ToString());
            Table ol = back.FindTable("sales.order_line");
            Assert.Equal(new object[] { 5, 2, 2 }, new object[] { ol.Columns.Count, ol.Indexes[0].Columns.Count, ol.FkOut.Count });
            Assert.Equal(new[] { 1, 2 }, ol.FkOut.Single(f => f.Keys.Count == 2).Keys.Select(k => k.Idx));
        }

        [Fact]
        public void FindTableByPlainQuotedQualifiedAndOtherCaseNames()
        {
            DBSchema s = SchemaData.Load();
            Table orders = s.Tables.Single(t => t.Name == "orders");
            foreach (string n in new[] { "orders", "\"orders\"", "sales.orders", "\"sales\".\"orders\"", "sales.\"orders\"", "SALES.Orders" })
                Assert.Same(orders, s.FindTable(n));
            Assert.Null(s.FindTable("SALES.Orders", false));
            Assert.Null(s.FindTable("hr.orders"));
            Assert.Same(s.Tables[0], s.FindTable("employee"));
            Assert.Same(s.Views[0], s.FindTableOrView("Sales.Order_Summary"));
            Assert.Equal("\"sales\".\"orders\"", s.Quote("sales") + "." + s.Quote("orders"));
        }

        [Fact]
        public void ForeignKeysComposeAndTellNullabilityAndUniqueness()
        {
            DBSchema s = SchemaData.Load();
            Table ol = s.FindTable("sales.order_line");
            ol.Load();
            ForeignKey toProduct = ol.FkOut.Single(f => f.PkTable.Name == "product");
            ForeignKey toOrders = ol.FkOut.Single(f => f.PkTable.Name == "orders");
            Table inv = s.FindTable("sales.invoice");
            inv.Load();
            ForeignKey invoice = inv.FkOut.Single();
            Assert.Same(ol, toProduct.FkTable);
            Assert.Same(s.FindTable("sales.product"), toProduct.PkTable);
            Assert.Equal(new[] { true, false, false }, new[] { toProduct.IsFkNullable(), toOrders.IsFkNullable(), invoice.IsFkNullable() });
            Assert.Equal(new[] { false, false, true }, new[] { toProduct.IsFkUnique(), toOrders.IsFkUnique(), invoice.IsFkUnique() });

            // Two constraints between the same tables, their rows interleaved as SQLForeignKeys returns them.
            List<Key> keys = new[] { ("a", "a2", 2), ("b", "b1", 1), ("a", "a1", 1), ("b", "b2", 2) }.Select(r => new Key(s,
                new JSONObject().Put("pkTableSchem", "sales").Put("pkTableName", "product").Put("pkColName", "code").Put("fkTableSchem", "sales")
                    .Put("fkTableName", "order_line").Put("fkColName", r.Item2).Put("fkName", r.Item1).Put("idx", r.Item3))).ToList();
            List<ForeignKey> fks = keys.Where(k => k.Idx == 1).Select(k => new ForeignKey(k, keys)).ToList();
            Assert.Equal(new[] { "b1", "b2", "a1", "a2" }, fks.SelectMany(f => f.Keys).Select(k => k.FkColName));
            Assert.Same(ol, fks[0].FkTable);
        }

        /// <summary>
        /// Fills tables as the ODBC and TCP loaders do: foreign keys are added without clearing,
        /// index rows are merged by name through FindIndex and AddIndex.
        /// </summary>
        class AddingLoader : CachedSchemaLoader
        {
            public AddingLoader(JSONObject cache) : base(cache) { }

            public override void LoadIndexes(Table t)
            {
                base.LoadIndexes(t);
                List<Index> rows = new List<Index>(t.Indexes);
                t.Indexes.Clear();
                foreach (Index row in rows)
                    foreach (Column c in row.Columns)
                    {
                        Index idx = t.FindIndex(row.Name, true);
                        if (idx == null)
                            t.AddIndex(idx = new Index(t, row.Name, row.IndexType, row.NonUnique));
                        idx.AddColumn(t.FindColumn(c.Name, true));
                    }
            }

            public override void LoadForeignKeys(Table t)
            {
                List<ForeignKey> fkIn = new List<ForeignKey>(t.FkIn), fkOut = new List<ForeignKey>(t.FkOut);
                base.LoadForeignKeys(t);
                t.FkIn.InsertRange(0, fkIn);
                t.FkOut.InsertRange(0, fkOut);
            }
        }

        [Fact]
        public void RefreshLeavesTheTableAsAFirstLoad()
        {
            JSONObject cache = new JSONObject(SchemaData.Json);
            DBSchema s = new SchemaMngr().AddSchema(new AddingLoader(cache), false);
            Table orders = s.FindTable("sales.orders");
            orders.Load();
            s.Views[0].Load();
            // The database changes: the last column of the table and of the view is dropped.
            foreach (JSONObject t in new[] { cache.GetJSONArray("tables").GetJSONObject(2), cache.GetJSONArray("views").GetJSONObject(0) })
                t.GetJSONArray("columns").RemoveAt(t.GetJSONArray("columns").Count - 1);
            orders.Refresh();
            orders.Refresh();
            s.Views[0].Refresh();
            Assert.Null(s.Views[0].FindColumn("lines", true));
            Assert.Equal(new[] { 3, 2, 1 }, new[] { orders.Columns.Count, orders.FkIn.Count, orders.FkOut.Count });
            Assert.Null(orders.FindColumn("note", true));
            Assert.Same(orders.FindColumn("id", false), orders.Indexes.Single().Columns.Single());
        }

        [Fact]
        public void SaveWritesEveryTableAndView()
        {
            DBSchema s = SchemaData.Load();
            s.FindTable("sales.customer").Load();
            string file = Path.GetTempFileName();
            try
            {
                s.Save(file);
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("MS", "http://www.vendor.example/Marshal/Schema");
                Assert.Equal(s.Tables.Select(t => t.Name), doc.SelectNodes("/MS:Schema/MS:Tables/MS:Table/MS:Name", ns).Cast<XmlNode>().Select(n => n.InnerText));
                Assert.Equal("order_summary", doc.SelectSingleNode("/MS:Schema/MS:Views/MS:View/MS:Name", ns).InnerText);
                Assert.Equal(4, doc.SelectNodes("//MS:Table[MS:Name='customer']/MS:Columns/*", ns).Count);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
