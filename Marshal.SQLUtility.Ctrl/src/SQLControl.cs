/*
 * Hosts a tabbed database browser driven by an ODBC connection string, with a static schema
 * manager that loads schema and looks it up again by the connection string text. The tabs list
 * tables and views, show one table's columns, search column names, search row values column by
 * column, and find tables whose columns hold given values. Connect and the Schema and Find Column
 * tabs call AddSchema, while Find Value and Find tables call FindSchema, so those two need an
 * earlier successful load. Query tabs are built at runtime, and the combo box text is pushed into
 * them whenever it changes or loses focus. Results, counts and errors are appended to the Message
 * tab through WriteMessage, which is also the message callback handed to the query controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace Marshal.SQLUtility.Ctrl
{
    public partial class SQLControl : UserControl
    {
        /// <summary>
        /// Optional sink for progress text during long searches; ReportStatus sends text here only
        /// when a delegate is set.
        /// </summary>
        public ReportStatusDelegate ReportStatusCallback
        {
            get { return _reportStatusCB; }
            set { _reportStatusCB = value; }
        }

        ReportStatusDelegate _reportStatusCB = null;
        /// <summary>
        /// Sends status text to the host if a callback is set, so the search loops can call it
        /// unconditionally. The searches finish by passing an empty string to clear the status.
        /// </summary>
        private void ReportStatus(string status)
        {
            if(ReportStatusCallback != null)
            {
                ReportStatusCallback(status);
            }
        }

        public SQLControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives the host the main tab control, for example to add its own tabs or track the
        /// selected one.
        /// </summary>
        public TabControl SQLTabControl { get { return _tabControl; } }

        /// <summary>
        /// Runs once when the control loads. It sets up the schema loader's exception handling,
        /// points the designer query control's messages at the Message tab and fills the connection
        /// string list. It then replaces the designer's Query tab with a runtime one, selects Start
        /// and loads the start page.
        /// </summary>
        private void SQLControl_Load(object sender, EventArgs e)
        {
            Marshal.Schema.SchemaLoader.ExceptionHandling = Marshal.Schema.EDBSchemaExceptionHandling.eEchoExceptions;

            _queryControl.MessageCallback = WriteMessage;

            _connectionStringComboBox_Setup();

            // Index 1 is the designer's Query tab, because the designer adds Start first and Query
            // second. Reordering the designer tabs would remove a different page here.
            _tabControl.TabPages.Remove(_tabControl.TabPages[1]);

            // No tab title starts with "Query" at this point, so the new tab goes in at index 1,
            // right after Start, and is titled "Query " because no query tabs exist yet.
            InsertNewQueryTab("");

            // InsertNewQueryTab selects the tab it inserts, so Start has to be selected again
            // afterwards.
            _tabControl.SelectedIndex = 0;

            // Index 0 is "all of the comma separated values", which matches the HasAll default
            // used in _findTables2Button_Click.
            _findTableOperatorComboBox.SelectedIndex = 0;

            Navigate("http://www.vendor.example/PageLink.aspx?FN=MarshalSQLUtilityStart&DISPLAY_MODE=full&App=Marshal_SQLUtility", true);
        }

        /// <summary>
        /// Returns true when the browser accepted the navigation call without throwing. A thrown
        /// error is swallowed, and is shown in a message box only when displayError is set.
        /// </summary>
        private bool Navigate(string url, bool displayError)
        {
            bool retval = false;

            try
            {
                _webBrowser.Navigate(url);

                retval = true;
            }
            catch (Exception ex)
            {
                if (displayError)
                {
                    MessageBox.Show(ex.Message, "Could not display page");
                }
            }

            return retval;
        }

        /// <summary>
        /// Static, so every SQLControl instance shares one set of loaded schemas. AddSchema,
        /// FindSchema and RemoveSchema all take the connection string text from the combo box.
        /// </summary>
        public static Marshal.Schema.SchemaMngr _schemaManager = new Marshal.Schema.SchemaMngr();

        /// <summary>
        /// Pushes the combo box text to the designer query control and to every runtime QueryTab.
        /// It also re-enables Connect, because the schema for the new text may not be loaded yet.
        /// </summary>
        void UpdateConnectionStrings()
        {
            _queryControl.ConnectionString = _connectionStringComboBox.Text;

            foreach (TabPage tp in _tabControl.TabPages)
            {
                if (tp is QueryTab)
                {
                    (tp as QueryTab).QueryControl.ConnectionString = _connectionStringComboBox.Text;
                }
            }
            
            _connectButton.Enabled = true;
        }

        /// <summary>
        /// Loads or fetches the schema for the current connection string with a wait cursor. An
        /// exception is written to the Message tab and leaves dbSchema null, so the UI is not
        /// updated.
        /// </summary>
        private void _connectButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            Marshal.Schema.DBSchema dbSchema = null;
            try
            {
                dbSchema = _schemaManager.AddSchema(_connectionStringComboBox.Text, false);
            }
            catch (System.Exception ex)
            {
                WriteMessage(ex, true);
            }

            Cursor = Cursors.Default;

            // Updates the UI only when the schema reports a successful load.
            if (dbSchema != null && dbSchema.SucessfullyLoaded)
            {
                // Refreshes the schema tree of each query tab so it shows the newly loaded schema.
                foreach (var item in _tabControl.TabPages)
                {
                    if (item is QueryTab)
                    {
                        (item as QueryTab).QueryControl.SchemaTree_Refresh();
                    }   
                }

                // Stays disabled until the connection string changes through
                // UpdateConnectionStrings or FlushSchema drops the schema.
                _connectButton.Enabled = false;

                _tableComboBox.Items.Clear();
                // Index 0 is reserved for "Any Table". _findValueButton_Click treats SelectedIndex
                // 0 or below as searching every table.
                _tableComboBox.Items.Add("Any Table");

                foreach (var t in dbSchema.Tables)
                {
                    _tableComboBox.Items.Add(t.NameWithSchema());
                }

                // Both operator lists start on Equals, the first item, which is also the default
                // that _findValueButton_Click falls back to.
                _operatorComboBox.SelectedIndex = 0;
                _rxOperatorComboBox.SelectedIndex = 0;

                // Count is greater than 1 only when at least one real table followed "Any Table".
                // Otherwise the list keeps no selection, and SelectedIndex -1 still searches every
                // table.
                if (_tableComboBox.Items.Count > 1)
                {
                    _tableComboBox.SelectedIndex = 0;
                }
            }
        }

        private void _connectionStringComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateConnectionStrings();
        }

        /// <summary>
        /// Nothing happens while the user types; the strings are pushed on selection change or when
        /// focus leaves the box.
        /// </summary>
        private void _connectionStringComboBox_TextUpdate(object sender, EventArgs e)
        {
        }

        private void _connectionStringComboBox_Leave(object sender, EventArgs e)
        {
            UpdateConnectionStrings();
        }

        /// <summary>
        /// Switches to the Schema.Table tab and fills its grid with all tables followed by all
        /// views. The Find button is disabled during the load and re-enabled afterwards even when
        /// the load fails.
        /// </summary>
        public void ListTablesAndViews()
        {
            if (_tabControl.SelectedTab != _schemaTableTabPage)
            {
                _tabControl.SelectedTab = _schemaTableTabPage;
            }

            _tableDataGridView.Focus();

            _findTablesButton.Enabled = false;

            Cursor = Cursors.WaitCursor;

            // Rows are cleared before loading, so a failed load leaves the grid empty instead of
            // showing results from another connection.
            _tableDataGridView.Rows.Clear();

            try
            {
                Marshal.Schema.DBSchema dbSchema = _schemaManager.AddSchema(_connectionStringComboBox.Text, false);

                foreach (Marshal.Schema.TableSchema t in dbSchema.Tables)
                {
                    _tableDataGridView.Rows.Add(_tableDataGridView_NewRow(t));
                }

                foreach (Marshal.Schema.TableSchema t in dbSchema.Views)
                {
                    _tableDataGridView.Rows.Add(_tableDataGridView_NewRow(t));
                }

                // The connection string is saved to the recent list only after the schema loaded
                // without throwing.
                CRegistry.SetRecentConnectionStrings(_connectionStringComboBox.Text);

                WriteMessage("Schema.Table resulted in " + _tableDataGridView.Rows.Count.ToString() + " tables or views", false);
            }
            catch (Exception ex)
            {
                WriteMessage(ex, true);
            }

            Cursor = Cursors.Default;
            _findTablesButton.Enabled = true;
            // Clearing the selection stops the first row looking chosen after the refill.
            _tableDataGridView.ClearSelection();
        }

        public void ViewMessages()
        {
            _tabControl.SelectedTab = _messageTabPage;
        }

        public void ViewStartTab()
        {
            _tabControl.SelectedTab = _startTabPage;
        }

        public void ViewFindColumnTab()
        {
            _tabControl.SelectedTab = _findColumnTabPage;
        }

        /// <summary>
        /// Puts the name in the table box, shows the Schema.Column tab and loads that table's or
        /// view's columns.
        /// </summary>
        public void FindColumns(string tableOrViewName)
        {
            _tableTextBox.Text = tableOrViewName;
            _tabControl.SelectedTab = _schemaColumnTabPage;
            FindColumns();
        }

        /// <summary>
        /// Left-pads s with '0' characters up to len; a null becomes "" first, and longer strings
        /// are returned unchanged. Example: Pad("7", 3) gives "007", and Pad("123", 2) gives "123".
        /// </summary>
        string Pad(string s, int len)
        {
            if (s == null) s = "";

            while (s.Length < len)
            {
                s = "0" + s;
            }

            return s;
        }

        /// <summary>
        /// Returns the tab's position by reference comparison, or -1 when the page is not in the
        /// control.
        /// </summary>
        int GetTabIndex(TabPage page)
        {
            for (int i = 0; i < _tabControl.TabPages.Count; i++)
			{
                if (_tabControl.TabPages[i] == page)
                {
                    return i;
                }
			}

            return -1;
        }

        /// <summary>
        /// Scans every tab and keeps the index of the last one whose title starts with "Query", or
        /// -1 if none do. Tabs are matched by title, not by type.
        /// </summary>
        int GetLastQueryTabIndex()
        {
            int lastQueryTabIndex = -1;

            for (int i = 0; i < _tabControl.TabPages.Count; i++)
            {
                if (_tabControl.TabPages[i].Text.StartsWith("Query"))
                {
                    lastQueryTabIndex = i;
                }
            }

            return lastQueryTabIndex;
        }

        /// <summary>
        /// Counts tabs by title prefix, so a tab of any type whose title starts with "Query" is
        /// counted.
        /// </summary>
        int CountQueryTabs()
        {
            int count = 0;

            foreach (var item in _tabControl.TabPages)
            {
                if (((TabPage)item).Text.StartsWith("Query"))
                {
                    count++;
                }
            }

            return count;
        }

        QueryTab NewQueryTab()
        {
            // Titles follow the count of existing query tabs: none gives "Query ", one gives
            // "Query 1", two gives "Query 2". Closing a tab can therefore lead to a repeated
            // title. The tab is created with the current connection string and WriteMessage as its
            // message callback.
            return new QueryTab("Query " + (CountQueryTabs() > 0 ? CountQueryTabs().ToString() : ""), _connectionStringComboBox.Text, WriteMessage, dynamic: true);
        }

        /// <summary>
        /// Inserts a new query tab directly after the last query tab, or at index 1 after Start
        /// when there are none. The new tab gets a context menu and is selected before its query
        /// text is set.
        /// </summary>
        public QueryTab InsertNewQueryTab(string query)
        {
            QueryTab tp = null;
            int lastQueryTabIndex = GetLastQueryTabIndex();
            // With -1 the insert position would be 0, in front of Start; clamping to 0 puts the
            // tab at index 1.
            if (lastQueryTabIndex < 0)
            {
                lastQueryTabIndex = 0;
            }

            tp = NewQueryTab();
            tp.ContextMenu = NewQueryContextMenu(tp, tp.Dynamic);
            _tabControl.TabPages.Insert(lastQueryTabIndex + 1, tp);
            _tabControl.SelectedTab = tp;

            tp.QueryControl.Query = query;

            return tp;
        }

        /// <summary>
        /// Removes the tab only when its index is above 0, so a tab that is missing (-1) or sits at
        /// index 0 is ignored. The tab to its left is selected afterwards.
        /// </summary>
        public void RemoveQueryTab(QueryTab tp)
        {
            int i = GetTabIndex(tp);
            if (i > 0)
            {
                _tabControl.TabPages.Remove(tp);
                _tabControl.SelectedIndex = i - 1;
            }
        }

        public void RemoveSelectedQueryTab()
        {
            // Only tabs of type QueryTab can be closed; any other selected tab gets a message box
            // instead.
            if (_tabControl.SelectedTab != null && _tabControl.SelectedTab is QueryTab)
            {
                RemoveQueryTab(_tabControl.SelectedTab as QueryTab);
            }
            else
            {
                MessageBox.Show("Only user created query tabs can be closed", "Close Tab Failed");
            }
        }

        /// <summary>
        /// Builds the query tab menu: "Close Current Tab" only when allowClose is set, then always
        /// "New Query Tab". Each item's Tag holds the tab, and Index follows the order the items
        /// are added in.
        /// </summary>
        ContextMenu NewQueryContextMenu(TabPage tp, bool allowClose)
        {
            ContextMenu menu = new ContextMenu();

            int nMenuItems = 0;

            if (allowClose)
            {
                MenuItem mi1 = new MenuItem();
                mi1.Index = nMenuItems++;
                mi1.Text = "Close Current Tab";
                mi1.Click += QueryContextMenuItem_Click;
                mi1.Tag = tp;

                menu.MenuItems.Add(mi1);
            }

            MenuItem mi = new MenuItem();
            mi.Index = nMenuItems++;
            mi.Text = "New Query Tab";
            mi.Click += QueryContextMenuItem_Click;
            mi.Tag = tp;

            menu.MenuItems.Add(mi);

            return menu;
        }

        /// <summary>
        /// Dispatches on the item's Text, so these strings must stay identical to the ones set in
        /// NewQueryContextMenu.
        /// </summary>
        void QueryContextMenuItem_Click(object sender, EventArgs e)
        {
            MenuItem mi = (MenuItem)sender;

            if (mi != null 
                && mi.Tag != null
                && mi.Tag is TabPage)
            {
                TabPage tp = mi.Tag as TabPage;

                switch (mi.Text)
                {
                    case "Close Current Tab":
                        // Close acts only on a QueryTab; the New item inserts an empty query tab
                        // whatever tab the menu came from.
                        if (tp is QueryTab)
                        {
                            RemoveQueryTab(tp as QueryTab);
                        }
                        break;
                    case "New Query Tab":
                        InsertNewQueryTab(String.Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a Schema.Table grid row: a "Table" or "View" cell and then the name, in the
        /// designer's column order. The schema object is kept in the row Tag.
        /// </summary>
        DataGridViewRow _tableDataGridView_NewRow(Marshal.Schema.TableSchema t)
        {
            DataGridViewRow newRow = new DataGridViewRow();
            DataGridViewTextBoxCell cType = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell cName = new DataGridViewTextBoxCell();

            cType.Value = (t is Marshal.Schema.Table ? "Table" : "View");
            cName.Value = t.Name;
            newRow.Tag = t;

            newRow.Cells.Add(cType);
            newRow.Cells.Add(cName);

            return newRow;
        }

        /// <summary>
        /// Negative indexes mean the header row or header column was clicked. Column 1 holds the
        /// name, and a non-empty name opens its columns on the Schema.Column tab.
        /// </summary>
        private void _tableDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (   e.ColumnIndex >= 0
                && e.RowIndex >= 0
                && (string.IsNullOrEmpty(_tableDataGridView[1, e.RowIndex].Value as string) == false))
            {
                FindColumns(_tableDataGridView[1, e.RowIndex].Value as string);
            }
        }

        private void _findTablesButton_Click(object sender, EventArgs e)
        {
            ListTablesAndViews();
        }

        /// <summary>
        /// Builds a Schema.Column grid row with cells in the same order as the designer's eight
        /// columns. The ordinal position is zero-padded to nColumns / 10 + 1 digits; with 25
        /// columns that is 3 digits, so 7 becomes "007". A null position gives an empty cell.
        /// </summary>
        DataGridViewRow _columnDataGridView_NewRow(Marshal.Schema.Column c, int nColumns)
        {
            DataGridViewRow newRow = new DataGridViewRow();

            DataGridViewTextBoxCell name = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell dataType = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell nullable = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell defaultValue = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell bufferLength = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell columnSize = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell decimalDigits = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell ordinalPosition = new DataGridViewTextBoxCell();

            name.Value = c.Name;
            dataType.Value = c.RISEDataType;
            nullable.Value = c.Nullable.ToString();
            defaultValue.Value = c.DefaultValue;
            bufferLength.Value = c.BufferLength.ToString();
            columnSize.Value = c.ColumnSize.ToString();
            decimalDigits.Value = c.DecimalDigits.ToString();
            ordinalPosition.Value = c.OrdinalPosition.HasValue ? Pad(c.OrdinalPosition.Value.ToString(), nColumns / 10 + 1) : "";

            newRow.Tag = c;

            newRow.Cells.Add(name);
            newRow.Cells.Add(dataType);
            newRow.Cells.Add(nullable);
            newRow.Cells.Add(defaultValue);
            newRow.Cells.Add(bufferLength);
            newRow.Cells.Add(columnSize);
            newRow.Cells.Add(decimalDigits);
            newRow.Cells.Add(ordinalPosition);

            return newRow;
        }

        /// <summary>
        /// Looks up the table or view typed in the box, loads it and lists its columns. When the
        /// lookup returns null, an exception is thrown so the error goes to the Message tab like
        /// any other failure.
        /// </summary>
        void FindColumns()
        {
            _findColumnsButton.Enabled = false;
            Cursor = Cursors.WaitCursor;

            _columnDataGridView.Rows.Clear();
            try
            {                       
                Marshal.Schema.TableSchema t = _schemaManager.AddSchema(_connectionStringComboBox.Text, false).FindTableOrView(_tableTextBox.Text);
                if (t != null)
                {
                    t.Load();

                    foreach (Marshal.Schema.Column c in t.Columns)
                    {
                        // Passes the total column count so every ordinal in this table is padded
                        // to the same width.
                        _columnDataGridView.Rows.Add(_columnDataGridView_NewRow(c, t.Columns.Count));
                    }

                    CRegistry.SetRecentConnectionStrings(_connectionStringComboBox.Text);

                    WriteMessage("Schema.Column resulted in " + _columnDataGridView.Rows.Count.ToString() + " columns for \"" + _tableTextBox.Text + "\"", false);
                }
                else
                {
                    throw new Exception("Could not find table \"" + _tableTextBox.Text + "\"");
                }
            }
            catch (Exception ex)
            {
                WriteMessage(ex, true);
            }

            // Restores the UI whether or not the lookup succeeded, then selects the typed text so
            // the next name can be typed over it.
            Cursor = Cursors.Default;
            _findColumnsButton.Enabled = true;
            _columnDataGridView.ClearSelection();

            _tableTextBox.Focus();
            _tableTextBox.SelectAll();
        }

        private void _findColumnsButton_Click(object sender, EventArgs e)
        {
            FindColumns();
        }

        /// <summary>
        /// Builds a Find Column row: object type, table name, then column name, data type, nullable
        /// and default value, matching the designer's column order.
        /// </summary>
        DataGridViewRow _columnTablesDataGridView_NewRow(Marshal.Schema.TableSchema t, Marshal.Schema.Column c)
        {
            DataGridViewRow newRow = new DataGridViewRow();
            DataGridViewTextBoxCell cType = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell cTable = new DataGridViewTextBoxCell();

            DataGridViewTextBoxCell cName = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell cDataType = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell cNullable = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell cDefaultValue = new DataGridViewTextBoxCell();

            cType.Value = (t is Marshal.Schema.Table ? "Table" : "View");
            cTable.Value = t.Name;

            cName.Value = c.Name;
            cDataType.Value = c.RISEDataType;
            cNullable.Value = c.Nullable.ToString();
            cDefaultValue.Value = c.DefaultValue;

            newRow.Cells.Add(cType);
            newRow.Cells.Add(cTable);

            newRow.Cells.Add(cName);
            newRow.Cells.Add(cDataType);
            newRow.Cells.Add(cNullable);
            newRow.Cells.Add(cDefaultValue);

            return newRow;
        }

        /// <summary>
        /// Searches every table and then every view for column names holding the typed text,
        /// ignoring case by lowercasing both sides. Empty text matches every named column, and
        /// columns with an empty name are skipped.
        /// </summary>
        private void _findColumnTablesButton_Click(object sender, EventArgs e)
        {
            _findColumnTablesButton.Enabled = false;
            _columnTablesDataGridView.Rows.Clear();

            Cursor = Cursors.WaitCursor;

            try
            {
                Marshal.Schema.DBSchema dbSchema = _schemaManager.AddSchema(_connectionStringComboBox.Text, false);

                foreach (Marshal.Schema.Table t in dbSchema.Tables)
                {
                    // Tables load only their columns here, while views further down are loaded
                    // with Load.
                    t.LoadColumns();

                    foreach (Marshal.Schema.Column c in t.Columns)
                    {
                        if (string.IsNullOrEmpty(c.Name) == false)
                        {
                            if (c.Name.ToLower().Contains((_columnContainsTextBox.Text ?? "").ToLower()))
                            {
                                _columnTablesDataGridView.Rows.Add(_columnTablesDataGridView_NewRow(t, c));
                            }
                        }
                        // Processes pending window messages once per column, so the grid repaints
                        // and the window stays responsive during long scans.
                        Application.DoEvents();
                    }
                }

                foreach (Marshal.Schema.TableSchema v in dbSchema.Views)
                {
                    v.Load();

                    foreach (Marshal.Schema.Column c in v.Columns)
                    {
                        if (string.IsNullOrEmpty(c.Name) == false)
                        {
                            if (c.Name.ToLower().Contains((_columnContainsTextBox.Text ?? "").ToLower()))
                            {
                                _columnTablesDataGridView.Rows.Add(_columnTablesDataGridView_NewRow(v, c));
                            }
                        }
                        Application.DoEvents();
                    }
                }

                CRegistry.SetRecentConnectionStrings(_connectionStringComboBox.Text);

                WriteMessage("Find Column resulted in " + _columnTablesDataGridView.Rows.Count.ToString() + " columns for value \"" + _columnContainsTextBox.Text + "\"", false);

            }
            catch (Exception ex)
            {
                WriteMessage(ex, true);
            }

            Cursor = Cursors.Default;
            _findColumnTablesButton.Enabled = true;

            _columnContainsTextBox.Focus();
            _columnContainsTextBox.SelectAll();
        }

        /// <summary>
        /// Keeps each result control 25 pixels narrower than the panel whenever the panel is
        /// resized; the same width is set when a result is added.
        /// </summary>
        private void _resultFlowLayoutPanel_ClientSizeChanged(object sender, EventArgs e)
        {
            foreach (var item in _resultFlowLayoutPanel.Controls)
            {
                if (item is FindDataControl 
                    && ((Control)item).Width != _resultFlowLayoutPanel.Width - 25)
                {
                    ((Control)item).Width = _resultFlowLayoutPanel.Width - 25;
                }
            }
        }

        /// <summary>
        /// Searches row values column by column and adds one FindDataControl to the panel for each
        /// column with hits. FindSchema is used, so nothing is searched until Connect has loaded
        /// the schema; otherwise the message says whether the connection string is missing or not
        /// yet connected.
        /// </summary>
        private void _findValueButton_Click(object sender, EventArgs e)
        {
            try
            {
                _resultFlowLayoutPanel.Controls.Clear();
                _findValueButton.Enabled = false;

                Marshal.Schema.DBSchema dbSchema = _schemaManager.FindSchema(_connectionStringComboBox.Text);

                if (dbSchema != null && dbSchema.Tables.Count > 0)
                {
                    Cursor = Cursors.WaitCursor;

                    // Index 0 is the Simple tab, which searches one chosen table or all of them;
                    // index 1 is the Regex tab, which filters tables and columns by pattern.
                    if (_findValueTabControl.SelectedIndex == 0)
                    {
                        List<Marshal.Schema.Table> tables = new List<Marshal.Schema.Table>();

                        // Both "Any Table" at index 0 and no selection (-1) search every table.
                        if (_tableComboBox.SelectedIndex <= 0)
                        {
                            tables.AddRange(dbSchema.Tables.ToArray());
                        }
                        else
                        {
                            tables.Add(dbSchema.FindTable(_tableComboBox.Text));
                        }

                        // Maps the operator text to the enum, falling back to Equals for "Equals"
                        // or any text not listed.
                        FindDataControl.FindOperator findOp = FindDataControl.FindOperator.Equals;
                        if (string.Compare(_operatorComboBox.Text, "Begins with") == 0)
                        {
                            findOp = FindDataControl.FindOperator.BeginsWith;
                        }
                        else if (string.Compare(_operatorComboBox.Text, "Ends with") == 0)
                        {
                            findOp = FindDataControl.FindOperator.EndsWith;
                        }
                        else if (string.Compare(_operatorComboBox.Text, "Contains") == 0)
                        {
                            findOp = FindDataControl.FindOperator.Contains;
                        }

                        foreach (Marshal.Schema.Table t in tables)
                        {
                            // Tables are loaded only on first use and stay loaded in the shared
                            // schema for later searches.
                            if (t.Loaded == false)
                            {
                                ReportStatus("Loading schema information for table " + t.NameWithSchema() + ".");

                                t.Load();
                            }

                            foreach (Marshal.Schema.Column c in t.Columns)
                            {
                                ReportStatus("Searching for <" + _valueTextBox.Text + "> in " + c.QuotedSchemaColumnName + ".");

                                FindDataControl fd = new FindDataControl();
                                // The control runs the search for this column, and it is kept only
                                // when Execute returns more than zero.
                                if (fd.Execute(c, _valueTextBox.Text, findOp) > 0)
                                {
                                    _resultFlowLayoutPanel.Controls.Add(fd);
                                    fd.Width = _resultFlowLayoutPanel.Width - 25;
                                    _resultFlowLayoutPanel.Refresh();
                                }

                                Application.DoEvents();

                            }
                        }
                    }
                    else if (_findValueTabControl.SelectedIndex == 1)
                    {
                        FindDataControl.FindOperator findOp = FindDataControl.FindOperator.Equals;
                        if (string.Compare(_rxOperatorComboBox.Text, "Begins with") == 0)
                        {
                            findOp = FindDataControl.FindOperator.BeginsWith;
                        }
                        else if (string.Compare(_rxOperatorComboBox.Text, "Ends with") == 0)
                        {
                            findOp = FindDataControl.FindOperator.EndsWith;
                        }
                        else if (string.Compare(_rxOperatorComboBox.Text, "Contains") == 0)
                        {
                            findOp = FindDataControl.FindOperator.Contains;
                        }

                        foreach (Marshal.Schema.Table t in dbSchema.Tables)
                        {
                            // The pattern is matched against the bare table name, without the
                            // schema, ignoring case, and matches anywhere unless anchored. The
                            // default ".+" matches any non-empty name.
                            if (new Regex(_rxTableTextBox.Text, RegexOptions.IgnoreCase).Match(t.Name).Success)
                            {
                                if (t.Loaded == false)
                                {
                                    ReportStatus("Loading schema information for table " + t.NameWithSchema() + ".");

                                    t.Load();
                                }

                                foreach (Marshal.Schema.Column c in t.Columns)
                                {
                                    // Column names are matched the same way; columns that do not
                                    // match are skipped without a query.
                                    if (new Regex(_rxColumnTextBox.Text, RegexOptions.IgnoreCase).Match(c.Name).Success)
                                    {
                                        ReportStatus("Searching for <" + _rxValueTextBox.Text + "> in " + c.QuotedSchemaColumnName + ".");

                                        FindDataControl fd = new FindDataControl();
                                        if (fd.Execute(c, _rxValueTextBox.Text, findOp) > 0)
                                        {
                                            _resultFlowLayoutPanel.Controls.Add(fd);
                                            fd.Width = _resultFlowLayoutPanel.Width - 25;
                                            _resultFlowLayoutPanel.Refresh();
                                        }
                                    }
                                    Application.DoEvents();
                                }
                            }
                        }
                    }
                }
                else if (string.IsNullOrEmpty(_connectionStringComboBox.Text))
                {
                    WriteMessage("You must specify a connection string", true);
                }
                else
                {
                    WriteMessage("Please verify that you have connected to the database", true);
                }

            }
            catch (System.Exception ex)
            {
                WriteMessage(ex, true);
            }

            // Clears the status, cursor and button state whether the search succeeded or threw.
            ReportStatus("");
            Cursor = Cursors.Default;
            _findValueButton.Enabled = true;
        }

        /// <summary>
        /// Lists tables whose columns hold all, or any, of the comma separated values. One ODBC
        /// connection is opened for the whole scan and shared by every FindTables.IsMatch call. It
        /// is closed and disposed after the catch, so it is released on success and on failure.
        /// </summary>
        private void _findTables2Button_Click(object sender, EventArgs e)
        {
            OdbcConnection conn = null;

            try
            {
                // Checked before anything else, so blank input changes neither the grid nor the
                // button state.
                if (string.IsNullOrWhiteSpace(_findTableValuesTextBox.Text))
                {
                    throw new Exception("You must specify at least one value to search for");
                }

                _findTablesDataGridView.Rows.Clear();
                _findTables2Button.Enabled = false;

                Marshal.Schema.DBSchema dbSchema = _schemaManager.FindSchema(_connectionStringComboBox.Text);
                if (dbSchema != null && dbSchema.Tables.Count > 0)
                {
                    conn = new OdbcConnection(dbSchema.ConnectionString);
                    conn.Open();

                    Cursor = Cursors.WaitCursor;

                    // Defaults to HasAll when the combo box text is neither listed string.
                    FindTables.FindTableOperator findOp = FindTables.FindTableOperator.HasAll;
                    if (string.Compare(_findTableOperatorComboBox.Text, "all of the comma separated values") == 0)
                    {
                        findOp = FindTables.FindTableOperator.HasAll;
                    }
                    else if (string.Compare(_findTableOperatorComboBox.Text, "any of the comma separated values") == 0)
                    {
                        findOp = FindTables.FindTableOperator.HasAny;
                    }

                    List<string> v = new List<string>();
                    // Splits on commas, trims each part and drops blank parts. Example: "a, ,b "
                    // becomes ["a", "b"].
                    foreach (string s in _findTableValuesTextBox.Text.Split(','))
                    {
                        if (string.IsNullOrWhiteSpace(s.Trim()) == false)
                        {
                            v.Add(s.Trim());
                        }
                    }

                    foreach (Marshal.Schema.Table t in dbSchema.Tables)
                    {
                        if (t.Loaded == false)
                        {
                            ReportStatus("Loading schema information for table " + t.NameWithSchema() + ".");

                            t.Load();
                        }

                        ReportStatus("Searching: " + t.NameWithSchema() + ".");
                        if (FindTables.IsMatch(conn, t, v, findOp))
                        {
                            // The grid has a single Table column, so each match is one row holding
                            // the schema-qualified name.
                            DataGridViewRow r = new DataGridViewRow();
                            DataGridViewTextBoxCell cTable = new DataGridViewTextBoxCell();
                            r.Cells.Add(cTable);
                            cTable.Value = t.NameWithSchema();

                            _findTablesDataGridView.Rows.Add(r);
                        }

                        Application.DoEvents();
                    }
                }
                else if (string.IsNullOrEmpty(_connectionStringComboBox.Text))
                {
                    throw new Exception("You must specify a connection string");
                }
                else
                {
                    throw new Exception("Please verify that you are connected to the database");
                }

            }
            catch (System.Exception ex)
            {
                WriteMessage(ex, true);
            }

            if (conn != null)
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                conn = null;
            }

            ReportStatus("");
            _findTables2Button.Enabled = true;
            Cursor = Cursors.Default;
            _findTablesDataGridView.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Writes the exception message, then the stack trace when asked, then calls itself for the
        /// inner exception, so a nested chain prints from outermost to innermost.
        /// </summary>
        void WriteMessage(Exception ex, bool focus, bool stackTrace = false)
        {
            WriteMessage(ex.Message, focus);

            if (stackTrace == true && string.IsNullOrEmpty(ex.StackTrace) == false)
            {
                WriteMessage(ex.StackTrace, focus);
            }

            if (ex.InnerException != null)
            {
                WriteMessage(ex.InnerException, focus, stackTrace);
            }
        }

        /// <summary>
        /// Appends a timestamped entry to the message box. The first entry has no leading line
        /// breaks, and later entries are separated by a blank line. When focus is set, the Message
        /// tab is selected.
        /// </summary>
        void WriteMessage(string message, bool focus)
        {
            _messageTextBox.Text += (string.IsNullOrEmpty(_messageTextBox.Text)
                                    ? DateTime.Now.ToString() + "\r\n" + message
                                    : "\r\n\r\n" + DateTime.Now.ToString() + "\r\n" + message);

            if (focus == true)
            {
                _tabControl.SelectedTab = _messageTabPage;
            }
        }

        private void _clearButton_Click(object sender, EventArgs e)
        {
            _messageTextBox.Text = "";
        }

        /// <summary>
        /// Fills the combo box from the recent connection strings and shows the first one, if any.
        /// </summary>
        public void _connectionStringComboBox_Setup()
        {
            string[] conns = CRegistry.GetRecentConnectionStrings();

            _connectionStringComboBox.Items.Clear();

            foreach (var item in conns)
            {
                _connectionStringComboBox.Items.Add(item);
            }

            if (conns.Length > 0)
            {
                _connectionStringComboBox.Text = conns[0];
            }
        }

        /// <summary>
        /// Copies a grid into lists: the first list is the column headers, then one list per row.
        /// Cell values that are not strings become null.
        /// </summary>
        List<List<string>> GetData(DataGridView gv)
        {
            List<List<string>> retVal = new List<List<string>>();

            List<string> headers = new List<string>();
            foreach (DataGridViewColumn col in gv.Columns)
            {
                headers.Add(col.HeaderText);
            }
            retVal.Add(headers);

            foreach (DataGridViewRow r in gv.Rows)
            {
                List<string> row = new List<string>();
                foreach (DataGridViewCell c in r.Cells)
                {
                    row.Add(c.Value as string);
                }
                retVal.Add(row);
            }

            return retVal;
        }

        /// <summary>
        /// Asks for a file name, then opens the save form with the data. The name is returned only
        /// when both dialogs end with OK; otherwise the result is null.
        /// </summary>
        string SaveAsText(string fileName, List<List<string>> data)
        {
            using SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = ".txt";
            sfd.Filter = "Text files (*.txt)|*.txt|CSV files (*.csv)|*.csv|All files (*.*)|*.*";
            sfd.FileName = fileName;

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                using FrmSaveAsText fm = new FrmSaveAsText();
                fm.Init(sfd.FileName, data);

                if (fm.ShowDialog() == DialogResult.OK)
                {
                    return sfd.FileName;
                }
            }

            return null;
        }

        /// <summary>
        /// Drops the cached schema for the current connection string and re-enables Connect so it
        /// can be loaded again. A failure goes to the Message tab.
        /// </summary>
        public void FlushSchema()
        {
            try
            {
                _schemaManager.RemoveSchema(_connectionStringComboBox.Text);
                _connectButton.Enabled = true;
            }
            catch (Exception ex)
            {
                WriteMessage(ex, true);
            }
        }

        /// <summary>
        /// Saves the grid of the selected tab, or the selected result grid of a query tab, as text.
        /// The result is "" when nothing was tried or the grid was empty, and null when a dialog
        /// was cancelled. Only a non-empty name is logged.
        /// </summary>
        public string SaveAsTextFile()
        {
            string fileName = "";

            try
            {
                if (_tabControl.SelectedTab == _schemaTableTabPage)
                {
                    fileName = SaveAsText("Tables.txt", GetData(_tableDataGridView));
                }
                else if (_tabControl.SelectedTab == _schemaColumnTabPage)
                {
                    fileName = SaveAsText("Columns.txt", GetData(_columnDataGridView));
                }
                else if (_tabControl.SelectedTab == _findColumnTabPage)
                {
                    fileName = SaveAsText("Found Columns.txt", GetData(_columnTablesDataGridView));
                }
                else if (_tabControl.SelectedTab is QueryTab)
                {
                    DataGridView dataGrid = (_tabControl.SelectedTab as QueryTab).QueryControl.GetSelectedDataGridView();
                    if (dataGrid == null)
                    {
                        throw new Exception("Save as file failed. The selected tab contains no datagrid.");
                    }
                    else if (dataGrid.Rows.Count == 0)
                    {
                        MessageBox.Show("The currently selected datagrid does not contain any data", "Save datagrid to file failed");
                    }
                    else
                    {
                        fileName = SaveAsText("Query result.txt", GetData(dataGrid));
                    }
                }
                else
                {
                    throw new Exception("Save as file failed. The selected tab contains no datagrid.");
                }

                if (!string.IsNullOrEmpty(fileName))
                {
                    WriteMessage("Saved file: " + fileName, false);
                }
            }
            catch (Exception ex)
            {
                WriteMessage(ex, true);
            }

            return fileName;
        }

        /// <summary>
        /// Saves the loaded schema for the current connection string to an XML file. Errors here go
        /// to a message box, not to the Message tab.
        /// </summary>
        public void SaveSchema()
        {
            try
            {
                Marshal.Schema.DBSchema dbSchema = _schemaManager.FindSchema(_connectionStringComboBox.Text);
                if (dbSchema != null)
                {
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.DefaultExt = ".xml";
                    sfd.Filter = "XML files (*.xml)|*.xml";

                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        dbSchema.Save(sfd.FileName);
                    }
                }
                else
                {
                    MessageBox.Show("There is currently no schema loaded");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
