/*
 * Drives the SQL utility control on a real, shown form against the fixture database over ODBC, the
 * way a user would: typing a connection string, clicking buttons found by control name, and
 * reading back trees, grids, labels and the message box. Each test gets a new form and control
 * from the constructor and disposes them afterwards, but the schema manager is a static member of
 * SQLControl, so the constructor clears its schemas before each test. Helpers find controls by
 * name anywhere below the control, select a button's tab page before clicking it, and read grid
 * columns as string arrays.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Marshal.SQLUtility.Ctrl;
using Xunit;

namespace Marshal.Tests.SqlUtility
{
    /// <summary>
    /// The SQL utility control as the example hosts it, against the fixture database: a shown form,
    /// the connection box set, the designer's buttons clicked.
    /// </summary>
    public class SqlControlTests : IDisposable
    {
        readonly Form _form = new Form();
        /// <summary>
        /// Docked to fill, so the control takes the whole form.
        /// </summary>
        readonly SQLControl _control = new SQLControl { Dock = DockStyle.Fill };

        public SqlControlTests()
        {
            // Installed before any connect, as the ODBC schema tests do.
            OdbcMetaData.OdbcMetaDataResource.Install();
            // _schemaManager is static and shared by every SQLControl, so a schema left by an
            // earlier test is removed here.
            SQLControl._schemaManager.RemoveSchema(null);
            _form.Controls.Add(_control);
            _form.Show();
            // Lets the shown form process its pending messages before a test touches it.
            Application.DoEvents();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        T Find<T>(string name, Control parent = null) where T : Control
        {
            // Searches every descendant and takes the first match; First throws when no control
            // has the name, and the cast throws on a wrong type.
            return (T)(parent ?? _control).Controls.Find(name, true).First();
        }

        /// <summary>
        /// Shows the tab page that holds the button, then clicks it.
        /// </summary>
        void Click(string button)
        {
            Button b = Find<Button>(button);
            // Walks up the parents to the page sitting directly in SQLTabControl and selects it,
            // so the button's page is the current one when it is clicked.
            for (Control c = b; c != null; c = c.Parent)
                if (c is TabPage && c.Parent == _control.SQLTabControl)
                    _control.SQLTabControl.SelectedTab = (TabPage)c;
            b.PerformClick();
        }

        DataGridView Grid(string name) { return Find<DataGridView>(name); }

        static string[] Column(DataGridView grid, int column)
        {
            // A cell whose value is not a string comes back null through the as cast.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value as string).ToArray();
        }

        string Messages { get { return Find<TextBox>("_messageTextBox").Text; } }

        /// <summary>
        /// Valid only while a QueryTab is selected, which Connect sees to by selecting index 1.
        /// </summary>
        QueryControl Query { get { return ((QueryTab)_control.SQLTabControl.SelectedTab).QueryControl; } }

        /// <summary>
        /// Types the connection string and clicks Connect, leaving the box as a click would.
        /// </summary>
        void Connect(string connectionString)
        {
            ComboBox box = Find<ComboBox>("_connectionStringComboBox");
            box.Text = connectionString;
            // Focus moves from the box to the button first, so the box loses focus the way it does
            // under a real click.
            box.Focus();
            Find<Button>("_connectButton").Focus();
            Click("_connectButton");
            // Index 1 is the first query tab, the one the Query property reads.
            _control.SQLTabControl.SelectedIndex = 1;
        }

        [Fact]
        public void ConnectFillsTheTreeAndTheTableListAndKeepsTheString()
        {
            Connect(TestSettings.OdbcConnectionString);
            TreeNode schema = Find<TreeView>("_schemaTreeView", Query).Nodes["_schemaNode"];
            // Tree nodes show quoted schema.table names, while the table combo box lists them
            // unquoted.
            Assert.Contains("\"sales\".\"orders\"", schema.Nodes["_tablesNode"].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Contains("\"sales\".\"order_summary\"", schema.Nodes["_viewsNode"].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Contains("sales.order_line", Find<ComboBox>("_tableComboBox").Items.Cast<string>());
            // Connect is disabled after a successful connect.
            Assert.False(Find<Button>("_connectButton").Enabled);
            // The string is stored as the most recent connection string.
            Assert.Equal(TestSettings.OdbcConnectionString, CRegistry.GetRecentConnectionStrings()[0]);

            using (Form other = new Form())
            {
                // A second control, once shown, puts that stored string in its own connection box.
                SQLControl again = new SQLControl();
                other.Controls.Add(again);
                other.Show();
                Assert.Equal(TestSettings.OdbcConnectionString, again.Controls.Find("_connectionStringComboBox", true)[0].Text);
            }
        }

        [Fact]
        public void AFailedConnectKeepsConnectEnabled()
        {
            // A wrong password makes the connect fail.
            Connect(TestSettings.OdbcConnectionString.Replace("Pwd=marshal", "Pwd=wrong"));
            Assert.True(Find<Button>("_connectButton").Enabled);
            // The cursor is back to the default after the failure.
            Assert.Equal(Cursors.Default, _control.Cursor);
            Assert.Empty(Find<TreeView>("_schemaTreeView", Query).Nodes["_schemaNode"].Nodes["_tablesNode"].Nodes);
        }

        [Fact]
        public void RunGivesOneResultTabPerStatement()
        {
            Connect(TestSettings.OdbcConnectionString);
            // GO lines split the text into statements; the trailing blank piece is not counted, so
            // there are two.
            Query.Query = "SELECT name FROM sales.customer ORDER BY id\r\nGO\r\nSELECT code, picture FROM sales.product WHERE variant = 2\r\nGO\r\n  \r\n";
            Assert.Equal("2 statements", Find<Label>("_statementCountLabel", Query).Text);
            Click("_runQueryButton");
            TabControl results = Find<TabControl>("_resultTabControl", Query);
            Assert.Equal(new[] { "Statement 1", "Statement 2" }, results.TabPages.Cast<TabPage>().Select(t => t.Text));
            // The first result holds the three customer names in id order.
            Assert.Equal(new[] { "Ann Smith", "Bob O'Brien", "Carla Diaz" }, Column((DataGridView)results.TabPages[0].Controls[0], 0));
            // A null picture shows as the text NULL in its cell.
            Assert.Equal(new[] { "P-001", "NULL" }, ((DataGridView)results.TabPages[1].Controls[0]).Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            // Messages use "row" for a count of one and "rows" otherwise.
            Assert.Contains(" returned 3 rows", Messages);
            Assert.Contains(" returned 1 row", Messages);

            // The BLOBs a run keeps count against the byte budget until its results are cleared.
            Query.Query = "SELECT picture FROM sales.product WHERE picture IS NOT NULL";
            Click("_runQueryButton");
            Click("_runQueryButton");
            Assert.Equal(12, Query.AmountStoredData);
            // The cell's Tag holds the raw bytes of the BLOB.
            Assert.IsType<byte[]>(((DataGridView)results.TabPages[0].Controls[0]).Rows[0].Cells[0].Tag);

            Query.Query = "SELECT nothing FROM nowhere";
            Click("_runQueryButton");
            // The error is reported in the last message block, after the last blank line, and
            // names the missing table.
            Assert.Contains("nowhere", Messages.Substring(Messages.LastIndexOf("\r\n\r\n")));
        }

        [Fact]
        public void TheTreeMenuSelectsATableAndAColumn()
        {
            Connect(TestSettings.OdbcConnectionString);
            TreeNode orders = Find<TreeView>("_schemaTreeView", Query).Nodes["_schemaNode"].Nodes["_tablesNode"].Nodes.Cast<TreeNode>().Single(n => n.Text == "\"sales\".\"orders\"");
            // Column nodes are added to the table node on demand, in the order id, customer_id,
            // ordered, note rather than sorted.
            Query.SchemaTree_LoadColumns(orders);
            Assert.Equal(new[] { "id", "customer_id", "ordered", "note" }, orders.Nodes.Cast<TreeNode>().Select(n => n.Text));
            ContextMenu menu = Query.SchemaTree_ItemContextMenu(orders);
            Assert.True(menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Visualize relations").Enabled);
            menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Select").PerformClick();
            // Select on a table node replaces the query with a SELECT of every column, each
            // quoted, from the quoted qualified name.
            Assert.Equal("SELECT \"id\", \"customer_id\", \"ordered\", \"note\" FROM \"sales\".\"orders\"", Query.Query);
            // Select on a column node, here note at index 3, selects only that column.
            Query.SchemaTree_ItemContextMenu(orders.Nodes[3]).MenuItems.Cast<MenuItem>().Single(m => m.Text == "Select").PerformClick();
            Assert.Equal("SELECT \"note\" FROM \"sales\".\"orders\"", Query.Query);
        }

        [Fact]
        public void SchemaTablesAndColumns()
        {
            Connect(TestSettings.OdbcConnectionString);
            // Column 1 of the table grid holds the name and column 0 the kind, which reads View
            // for the view.
            _control.ListTablesAndViews();
            DataGridView tables = Grid("_tableDataGridView");
            Assert.Contains("invoice", Column(tables, 1));
            Assert.Equal("View", tables.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "order_summary").Cells[0].Value);

            _control.FindColumns("sales.product");
            DataGridView columns = Grid("_columnDataGridView");
            Assert.Equal(new[] { "code", "picture", "price", "title", "variant" }, Column(columns, 0).OrderBy(n => n));
            DataGridViewRow price = columns.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "price");
            // Grid cells hold strings: cells 1, 2, 5 and 6 give the type, False for nullable, size
            // 8 and 2 digits, and cell 3 is null for price.
            Assert.Equal(new object[] { "Decimal", "False", null, "8", "2" }, new[] { 1, 2, 3, 5, 6 }.Select(i => price.Cells[i].Value));

            _control.FindColumns("sales.nothing");
            // An unknown table gives a message naming it rather than an exception.
            Assert.Contains("Could not find table \"sales.nothing\"", Messages);
        }

        [Fact]
        public void FindColumnByPartOfItsName()
        {
            Connect(TestSettings.OdbcConnectionString);
            Find<TextBox>("_columnContainsTextBox").Text = "PRODUCT_";
            Click("_findColumnTablesButton");
            // The uppercase search text still finds both product columns of order_line, so
            // matching ignores case; column 2 of the grid holds the column name.
            Assert.Equal(new[] { "product_code", "product_variant" }, Column(Grid("_columnTablesDataGridView"), 2));
        }

        string[] FindValue(string value, string op)
        {
            // Tab 0 is the simple search and tab 1 the regex search, each with its own value box
            // and operator box.
            Find<TextBox>(Find<TabControl>("_findValueTabControl").SelectedIndex == 0 ? "_valueTextBox" : "_rxValueTextBox").Text = value;
            Find<ComboBox>(Find<TabControl>("_findValueTabControl").SelectedIndex == 0 ? "_operatorComboBox" : "_rxOperatorComboBox").Text = op;
            Click("_findValueButton");
            // Each result is a panel with a single label reading table.column and a row count.
            return Find<FlowLayoutPanel>("_resultFlowLayoutPanel").Controls.Cast<Control>()
                .Select(fd => fd.Controls.OfType<Label>().Single().Text).ToArray();
        }

        [Fact]
        public void FindValueSimpleAndRegex()
        {
            Connect(TestSettings.OdbcConnectionString);
            Find<ComboBox>("_tableComboBox").Text = "sales.customer";
            Assert.Equal(new[] { "sales.customer.name: 1 row" }, FindValue("Bob O'Brien", "Equals"));
            Assert.Equal(new[] { "sales.customer.email: 2 rows" }, FindValue("example.com", "Ends with"));
            // A number as search text also matches the integer id column.
            Assert.Equal(new[] { "sales.customer.id: 1 row" }, FindValue("2", "Equals"));

            Find<TabControl>("_findValueTabControl").SelectedIndex = 1;
            // In regex mode the table and column patterns narrow the search to orders and invoice,
            // and to columns starting with order.
            Find<TextBox>("_rxTableTextBox").Text = "^(orders|invoice)$";
            Find<TextBox>("_rxColumnTextBox").Text = "^order";
            Assert.Equal(new[] { "sales.invoice.order_id: 1 row" }, FindValue("10", "Equals"));
            Assert.Equal(new[] { "sales.orders.ordered: 1 row" }, FindValue("2024-04-02", "Equals"));
        }

        /// <summary>
        /// The ODBC catalog lists PostgreSQL's system tables too; only the fixture's are checked.
        /// </summary>
        [Fact]
        public void FindTablesHoldingAllOrAnyValues()
        {
            Connect(TestSettings.OdbcConnectionString);
            Find<TextBox>("_findTableValuesTextBox").Text = " 8.75, 2024-02-20 ,";
            // Index 1 finds tables holding any of the values and index 0 only tables holding all
            // of them, which narrows two sales tables to one.
            Find<ComboBox>("_findTableOperatorComboBox").SelectedIndex = 1;
            Click("_findTables2Button");
            // Only tables of schema sales are compared.
            Assert.Equal(new[] { "sales.customer", "sales.invoice" }, Column(Grid("_findTablesDataGridView"), 0).Where(t => t.StartsWith("sales.")));
            Find<TextBox>("_findTableValuesTextBox").Text = "8.75,2024-04-05";
            Find<ComboBox>("_findTableOperatorComboBox").SelectedIndex = 0;
            Click("_findTables2Button");
            Assert.Equal(new[] { "sales.invoice" }, Column(Grid("_findTablesDataGridView"), 0).Where(t => t.StartsWith("sales.")));
        }

        [Fact]
        public void InlinedNumbersKeepThePointUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Under de-DE a double is inlined with a point and no quotes, and a decimal inside
                // quotes; neither takes the culture's comma.
                Assert.Equal("8.75", new QryData(8.75, typeof(double)).ValueAsJoinString());
                Assert.Equal("'8.75'", new QryData(8.75m, typeof(decimal)).ValueAsJoinString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void QueryTabsAreAddedAndClosed()
        {
            TabControl tabs = _control.SQLTabControl;
            // The new tab is numbered 1 and placed after the Start and Query pages.
            QueryTab tab = _control.InsertNewQueryTab("SELECT 1");
            Assert.Equal(new[] { "Start", "Query ", "Query 1" }, tabs.TabPages.Cast<TabPage>().Take(3).Select(t => t.Text));
            Assert.Equal("SELECT 1", tab.QueryControl.Query);
            // New Query Tab continues the numbering, giving Query 2 at index 3.
            tab.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "New Query Tab").PerformClick();
            Assert.Equal("Query 2", tabs.TabPages[3].Text);
            _control.RemoveSelectedQueryTab();
            tab.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Close Current Tab").PerformClick();
            // After the selected tab is removed and the menu closes the current one, both numbered
            // tabs are gone and Schema.Table moves up to index 2.
            Assert.Equal(new[] { "Start", "Query ", "Schema.Table" }, tabs.TabPages.Cast<TabPage>().Take(3).Select(t => t.Text));
            Assert.Equal("Query ", tabs.SelectedTab.Text);
        }
    }
}
