/*
 * Splits the editor's SQL text into statements on a delimiter line, runs each one over an ODBC
 * connection, and shows each result in its own tab with a read-only grid. A schema tree beside the
 * editor is filled from the schema object that SQLControl._schemaManager returns for the current
 * connection string. Table and view nodes are tagged with their schema objects, and their columns
 * load when a node is selected. Right-click menus send every item through one click handler that
 * switches on the item text. Errors become message text passed to MessageCallback, and BLOB cells
 * keep their bytes for saving within a byte budget shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using System.IO;
using Marshal.Schema;
using View = Marshal.Schema.View;

/*
 http://msdn.microsoft.com/en-us/library/system.data.odbc.aspx
 */

namespace Marshal.SQLUtility.Ctrl
{
  public partial class QueryControl : UserControl
  {
    #region Private fields

    /// <summary>
    /// Empty until set. While it is empty the schema tree methods skip their work, and clicking a
    /// root folder shows a prompt to enter a connection string.
    /// </summary>
    string _connectionString = string.Empty;
    /// <summary>
    /// Static, so the byte budget for kept BLOBs is shared by every QueryControl. Each control
    /// gives its share (_storedData) back when it clears its results.
    /// </summary>
    static int _amountStoredData;
    /// <summary>
    /// Bytes this control has added to the shared total. A run subtracts it from the total and
    /// resets it, so each control gives back only its own share.
    /// </summary>
    int _storedData;
    /// <summary>
    /// Cap on the shared total. A BLOB is kept only when the total plus its length stays strictly
    /// below this value.
    /// </summary>
    const int _maxData = 40000000;
    const int _maxRows = 10000; /* Display a maximum of 10000 rows per result view */
    /// <summary>
    /// Receives the message text and a focus flag. When it is null, messages are dropped.
    /// </summary>
    private MessageHandler _messageCallback;

    #endregion


    #region Public properties

    /// <summary>
    /// Only stores the value. Nothing is reloaded here: the schema and run methods read the
    /// property when they are called.
    /// </summary>
    public string ConnectionString
    {
      get { return _connectionString; }
      set {
        if (_connectionString != value)
        {
          _connectionString = value;
        }
      }
    }

    public MessageHandler MessageCallback
    {
      get { return _messageCallback; }
      set { _messageCallback = value; }
    }

    /// <summary>
    /// Reads and writes the static field, so setting it through one control changes the budget seen
    /// by every control.
    /// </summary>
    public int AmountStoredData
    {
      get { return QueryControl._amountStoredData; }
      set { QueryControl._amountStoredData = value; }
    }

    public int MaxData
    {
      get { return QueryControl._maxData; }
    }

    public int MaxRows
    {
      get { return QueryControl._maxRows; }
    }


    #endregion


    #region Public methods

    /// <summary>
    /// The designer sets Language to null, so the TSQL language is assigned only after
    /// InitializeComponent has built the editor.
    /// </summary>
    public QueryControl()
    {
      InitializeComponent();

      _queryTextBox.Language = new SYVAZOTextEditor.Styling.Language("SYVAZOTextEditor.Languages.TSQL.xml");
    }

    private void QueryControl_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Returns the first DataGridView among the selected tab's direct children, or null when there
    /// is no selected tab or no grid. The run handler puts exactly one grid on each result tab.
    /// </summary>
    public DataGridView GetSelectedDataGridView()
    {
      if (_resultTabControl != null && _resultTabControl.SelectedTab != null)
      {
        foreach (Control ctrl in _resultTabControl.SelectedTab.Controls)
        {
          if (ctrl is DataGridView)
          {
            return ctrl as DataGridView;
          }
        }
      }
      return null;
    }

    #endregion


    #region Private implementation methods

    #region Write Messages to Output message box

    /// <summary>
    /// The editor text that SplitStatementsOnDelimiter parses and that the Select menu item
    /// overwrites.
    /// </summary>
    public string Query
    {
      get { return this._queryTextBox.Text; }
      set { this._queryTextBox.Text = value; }
    }

    /// <summary>
    /// Callers pass focus true for errors and false for informational notices such as row counts
    /// and truncation.
    /// </summary>
    private void WriteMessage(string msg, bool focus)
    {
      if (MessageCallback != null)
      {
        MessageCallback(msg, focus);
      }
    }

    #endregion

    #region Data Grid View


    /// <summary>
    /// Adds one read-only text column per reader field, headed by the field name. It is called only
    /// when the first row is read, so a statement with no rows gets a grid with no columns.
    /// </summary>
    private void ResultDataGridView_Setup(DataGridView gv, OdbcDataReader reader)
    {
      for (int i = 0; i < reader.FieldCount; i++)
      {
        DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
        col.HeaderText = reader.GetName(i);
        col.ReadOnly = true;
        gv.Columns.Add(col);
      }
    }

    /// <summary>
    /// Builds an unattached row of string cells. byte[] values are also kept in the cell Tag while
    /// the budget allows. For example, with a shared total of 39,999,000 a 2,000-byte BLOB would
    /// reach 40,001,000, which is not below MaxData, so only its string form is kept and
    /// double-clicking it opens the text viewer instead.
    /// </summary>
    private DataGridViewRow ResultDataGridView_NewRow(DataGridView gv, OdbcDataReader reader)
    {
      DataGridViewRow row = new DataGridViewRow();
      for (int i = 0; i < reader.FieldCount; i++)
      {
        QryData data = new QryData(reader[i], reader[i].GetType());
        DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
        cell.Value = data.ValueAsString();
        // Both totals grow together, so the next run can release exactly this control's share from
        // the shared total.
        if (data.Value != null && data.DataType == typeof(byte[]) && ((AmountStoredData + (data.Value as byte[]).Length) < MaxData))
        {
          cell.Tag = data.Value;
          cell.ToolTipText = "Double-click to save BLOB to file";
          AmountStoredData += (data.Value as byte[]).Length;
          _storedData += (data.Value as byte[]).Length;
        }
        row.Cells.Add(cell);
      }
      // The row is not yet in the grid, so Count + 1 gives a 1-based row number. The first row is
      // labelled "1".
      row.HeaderCell.Value = ((gv.Rows.Count + 1)).ToString();
      return row;
    }

    /// <summary>
    /// A cell that holds kept bytes offers a save dialog and writes them to the chosen file. Any
    /// other cell shows its string value in FrmCellContent. Header clicks report index -1 and are
    /// ignored.
    /// </summary>
    private void ResultDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      if (sender is DataGridView)
      {
        DataGridView gv = sender as DataGridView;
        if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
        {
          DataGridViewCell cell = gv[e.ColumnIndex, e.RowIndex];
          if (cell.Tag != null && cell.Tag is byte[])
          {
            SaveFileDialog fileDlg = new SaveFileDialog();
            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
              File.WriteAllBytes(fileDlg.FileName, cell.Tag as byte[]);
            }
          }
          else
          {
            FrmCellContent frm = new FrmCellContent();
            frm.CellContent = cell.Value as string;
            frm.ShowDialog();
          }
        }
      }
    }

    #endregion


    #region Connection string Open/Close methods

    /// <summary>
    /// Returns an open connection, or null after reporting the error with focus. A partly built
    /// connection is closed before returning. Callers must check for null and later hand the
    /// connection to CloseDBConnection.
    /// </summary>
    private OdbcConnection OpenDBConnection()
    {
      OdbcConnection conn = null;
      try
      {
        conn = new OdbcConnection(ConnectionString);
        conn.Open();
      }
      catch (Exception ex)
      {
        CloseDBConnection(conn);
        conn = null;
        string message = ex.Message;
        if (ex.InnerException != null)
        {
          message += "\r\n\r\n" + ex.InnerException.Message;
        }
        WriteMessage(message, true);
      }
      return conn;
    }

    /// <summary>
    /// Closes the connection only if it is open, then disposes it. Exceptions are swallowed so this
    /// can be called from catch blocks and after a run without throwing again.
    /// </summary>
    private void CloseDBConnection(OdbcConnection conn)
    {
      try
      {
        if (conn != null)
        {
          if (conn.State == ConnectionState.Open)
          {
            conn.Close();
          }
          conn.Dispose();
        }
      }
      catch (Exception)
      {
      }
    }


    #endregion


    #region DB Statement methods


    /// <summary>
    /// A delimiter counts only when it is alone on a line after trimming, and the match is
    /// case-sensitive. "SELECT 1\nGO\nSELECT 2" gives two statements. Chunks that are empty or only
    /// whitespace between delimiters are dropped, and text after the last delimiter becomes the
    /// last statement unless it is blank too.
    /// </summary>
    private string[] SplitStatementsOnDelimiter()
    {
      // An empty editor gives zero statements, which makes the run handler show its "at least one
      // statement" message.
      if (string.IsNullOrEmpty(this._queryTextBox.Text))
      {
        return new string[0];
      }
      // A blank delimiter turns splitting off. The whole text is then returned as one statement,
      // even when that text is only whitespace.
      if (string.IsNullOrEmpty(this._delimiterTextBox.Text) || string.IsNullOrEmpty(this._delimiterTextBox.Text.Trim()))
      {
        return new string[] { this._queryTextBox.Text };
      }
      List<string> items = new List<string>();
      // Splits on '\n' only. With CRLF text each line keeps its trailing '\r'. Trim removes it for
      // the delimiter comparison, but it stays in the statement text.
      string[] lines = this._queryTextBox.Text.Split(new char[] { '\n' });
      string statement = "";
      foreach (string ln in lines)
      {
        if (ln != null)
        {
          // Both sides are trimmed, so "  GO  " on its own line matches the delimiter "GO".
          if (string.Compare(ln.Trim(), this._delimiterTextBox.Text.Trim()) == 0)
          {
            if (!string.IsNullOrEmpty(statement) && !string.IsNullOrEmpty(statement.Trim()))
            {
              items.Add(statement);
            }
            statement = "";
          }
          else
          {
            // Lines are joined back with '\n', with no separator before the first line of a
            // statement.
            statement += (string.IsNullOrEmpty(statement) ? "" : "\n") + ln;
          }
        }
      }
      // Text after the last delimiter, or the whole text when no delimiter line appears.
      if (!string.IsNullOrWhiteSpace(statement))
      {
        items.Add(statement);
      }
      return items.ToArray();
    }

    /// <summary>
    /// Pluralizes the label: 0 gives "0 statements", 1 gives "1 statement", 3 gives "3 statements".
    /// </summary>
    private void DisplayStatementCount()
    {
      string[] items = SplitStatementsOnDelimiter();
      this._statementCountLabel.Text = items.Length.ToString() + " statement" + (items.Length != 1 ? "s" : "");
    }

    #endregion

    
    #region Schema SchemaTree

    /// <summary>
    /// Shared by table and view nodes, using the catalog and schema values of the TableSchema.
    /// </summary>
    private string SchemaTree_TableSchemaTooltip(TableSchema tableSchema)
    {
      return "table_cat: " + tableSchema.Cat + ", table_schem:" + tableSchema.Schem;
    }

    /// <summary>
    /// Looks up the designer's three nodes by Name. A string key that is not found returns null, so
    /// every tree method calls this before indexing into the nodes.
    /// </summary>
    public bool SchemaTree_VerifyTree()
    {
      return (_schemaTreeView.Nodes["_schemaNode"] != null && _schemaTreeView.Nodes["_schemaNode"].Nodes["_tablesNode"] != null && _schemaTreeView.Nodes["_schemaNode"].Nodes["_viewsNode"] != null);
    }

    /// <summary>
    /// Reloads tables and then views from the database and switches the root icon to its loaded
    /// form. It then records the connection string through CRegistry, and any failure there is
    /// ignored.
    /// </summary>
    public void SchemaTree_Refresh()
    {
      if (SchemaTree_VerifyTree())
      {
        SchemaTree_RefreshTables();
        SchemaTree_RefreshViews();
        this._schemaTreeView.Nodes["_schemaNode"].ImageKey = "schema.png";
        this._schemaTreeView.Nodes["_schemaNode"].SelectedImageKey = "schema_h.png";
        try
        {
          CRegistry.SetRecentConnectionStrings(ConnectionString);
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Clears both folders and fills them from the schema object as it is, without the LoadTables
    /// or LoadViews calls that the refresh methods make. The root icon changes only when a schema
    /// is returned.
    /// </summary>
    public void SchemaTree_Load()
    {
      if (SchemaTree_VerifyTree())
      {
        _schemaTreeView.Nodes["_schemaNode"].Nodes["_tablesNode"].Nodes.Clear();
        _schemaTreeView.Nodes["_schemaNode"].Nodes["_viewsNode"].Nodes.Clear();

        DBSchema dbSchema = SQLControl._schemaManager.AddSchema(ConnectionString, false);
        if (dbSchema != null)
        {
          SchemaTree_LoadTables();
          SchemaTree_LoadViews();
          _schemaTreeView.Nodes["_schemaNode"].ImageKey = "schema.png";
          _schemaTreeView.Nodes["_schemaNode"].SelectedImageKey = "schema_h.png";
        }
      }
    }

    /// <summary>
    /// The folder is cleared even when the connection string is empty. Otherwise LoadTables(false)
    /// reloads the table list before the nodes are rebuilt, and errors are reported with focus.
    /// </summary>
    public void SchemaTree_RefreshTables()
    {
      if (SchemaTree_VerifyTree())
      {
        this._schemaTreeView.Nodes["_schemaNode"].Nodes["_tablesNode"].Nodes.Clear();
        if (!string.IsNullOrEmpty(ConnectionString))
        {
          try
          {
            DBSchema dbSchema = SQLControl._schemaManager.AddSchema(ConnectionString, false);
            if (dbSchema != null)
            {
              dbSchema.LoadTables(false);
              SchemaTree_LoadTables();
            }
          }
          catch (Exception ex)
          {
            string message = ex.Message;
            if (ex.InnerException != null)
            {
              message += "\r\n\r\n" + ex.InnerException.Message;
            }
            WriteMessage(message, true);
          }
        }
      }
    }

    /// <summary>
    /// Same steps as SchemaTree_RefreshTables, for the views folder and LoadViews.
    /// </summary>
    public void SchemaTree_RefreshViews()
    {
      if (SchemaTree_VerifyTree())
      {
        this._schemaTreeView.Nodes["_schemaNode"].Nodes["_viewsNode"].Nodes.Clear();
        if (!string.IsNullOrEmpty(ConnectionString))
        {
          try
          {
            DBSchema dbSchema = SQLControl._schemaManager.AddSchema(ConnectionString, false);
            if (dbSchema != null)
            {
              dbSchema.LoadViews(false);
              SchemaTree_LoadViews();
            }
          }
          catch (Exception ex)
          {
            string message = ex.Message;
            if (ex.InnerException != null)
            {
              message += "\r\n\r\n" + ex.InnerException.Message;
            }
            WriteMessage(message, true);
          }
        }
      }
    }

    /// <summary>
    /// Adds one node per table, labelled NameWithSchema(true) and tagged with the Table so that
    /// selecting it can load columns later. The folder icon switches to its loaded form even when
    /// no schema is returned.
    /// </summary>
    public void SchemaTree_LoadTables()
    {
      if (SchemaTree_VerifyTree() && !string.IsNullOrEmpty(ConnectionString))
      {
        try
        {
          DBSchema dbSchema = SQLControl._schemaManager.AddSchema(ConnectionString, false);
          if (dbSchema != null)
          {
            foreach (Table t in dbSchema.Tables)
            {
              TreeNode tn = new TreeNode(t.NameWithSchema(true));
              tn.Tag = t;
              tn.ToolTipText = SchemaTree_TableSchemaTooltip(t);
              tn.SelectedImageKey = tn.ImageKey = "table_d.png";
              this._schemaTreeView.Nodes["_schemaNode"].Nodes["_tablesNode"].Nodes.Add(tn);
            }
          }
          this._schemaTreeView.Nodes["_schemaNode"].Nodes["_tablesNode"].ImageKey = "table.png";
          this._schemaTreeView.Nodes["_schemaNode"].Nodes["_tablesNode"].SelectedImageKey = "table_h.png";
        }
        catch (Exception ex)
        {
          string message = ex.Message;
          if (ex.InnerException != null)
          {
            message += "\r\n\r\n" + ex.InnerException.Message;
          }
          WriteMessage(message, true);
        }
      }
    }

    /// <summary>
    /// Same as SchemaTree_LoadTables, for views, the views folder and view icons.
    /// </summary>
    public void SchemaTree_LoadViews()
    {
      if (SchemaTree_VerifyTree() && !string.IsNullOrEmpty(ConnectionString))
      {
        try
        {
          DBSchema dbSchema = SQLControl._schemaManager.AddSchema(ConnectionString, false);
          if (dbSchema != null)
          {
            foreach (View v in dbSchema.Views)
            {
              TreeNode tn = new TreeNode(v.NameWithSchema(true));
              tn.Tag = v;
              tn.ToolTipText = SchemaTree_TableSchemaTooltip(v);
              tn.SelectedImageKey = tn.ImageKey = "view_d.png";
              this._schemaTreeView.Nodes["_schemaNode"].Nodes["_viewsNode"].Nodes.Add(tn);
            }
          }
          this._schemaTreeView.Nodes["_schemaNode"].Nodes["_viewsNode"].ImageKey = "view.png";
          this._schemaTreeView.Nodes["_schemaNode"].Nodes["_viewsNode"].SelectedImageKey = "view_h.png";
        }
        catch (Exception ex)
        {
          string message = ex.Message;
          if (ex.InnerException != null)
          {
            message += "\r\n\r\n" + ex.InnerException.Message;
          }
          WriteMessage(message, true);
        }
      }
    }

    /// <summary>
    /// Matches the type name case-insensitively. hot picks the _h image used for selection. For
    /// example, "INT" with hot false gives "Int_16_n.png". Names not in the switch fall back to the
    /// column images.
    /// </summary>
    private string ColumnImageName(string dataType, bool hot)
    {
      string image;
      switch (dataType.ToLower())
      {
        case "bool":
          image = (!hot ? "Bool_16_n.png" : "Bool_16_h.png");
          break;
        case "blob":
          image = (!hot ? "Blob_16_n.png" : "Blob_16_h.png");
          break;
        case "datetime":
          image = (!hot ? "DateTime_16_n.png" : "DateTime_16_h.png");
          break;
        case "decimal":
          image = (!hot ? "Decimal_16_n.png" : "Decimal_16_h.png");
          break;
        case "float":
          image = (!hot ? "Float_16_n.png" : "Float_16_h.png");
          break;
        case "int":
          image = (!hot ? "Int_16_n.png" : "Int_16_h.png");
          break;
        case "string":
          image = (!hot ? "String_16_n.png" : "String_16_h.png");
          break;
        case "text":
          image = (!hot ? "Text_16_n.png" : "Text_16_h.png");
          break;
        default:
          image = (!hot ? "Column.png" : "Column_h.png");
          break;
      }
      return image;
    }

    /// <summary>
    /// Always reloads the object through Refresh, sorts by ordinal and rebuilds the column nodes.
    /// SchemaTree_LoadColumns, by contrast, loads only when something is missing.
    /// </summary>
    public void SchemaTree_RefreshColumns(TreeNode tn)
    {
      if (tn != null && tn.Tag != null && tn.Tag is TableSchema)
      {
        try
        {
          TableSchema tb = tn.Tag as TableSchema;
          tb.Refresh();
          tb.SortByOrdinal();
          tn.Nodes.Clear();
          foreach (Column col in tb.Columns)
          {
            TreeNode colNode = new TreeNode(col.Name);
            colNode.ImageKey = ColumnImageName(col.RISEDataType, false);
            colNode.SelectedImageKey = ColumnImageName(col.RISEDataType, true);
            colNode.ToolTipText = col.RISEDataType;
            colNode.Tag = col;
            tn.Nodes.Add(colNode);
          }
        }
        catch (Exception ex)
        {
          string message = ex.Message;
          if (ex.InnerException != null)
          {
            message += "\r\n\r\n" + ex.InnerException.Message;
          }
          WriteMessage(message, true);
        }
      }
    }

    public void SchemaTree_LoadColumns(TreeNode tn)
    {
      if (tn != null && tn.Tag != null && tn.Tag is TableSchema)
      {
        try
        {
          TableSchema tb = tn.Tag as TableSchema;
          // Loads when a table's columns are not loaded, when a view is not loaded, or when the
          // node has no children. A table or view with no columns is therefore loaded again on
          // every selection.
          if ((tb is Table && !(tb as Table).ColumnsLoaded) || (tb is View && !tb.Loaded) || tn.Nodes.Count == 0)
          {
            if (tb is Table)
            {
              (tb as Table).LoadColumns();
            }
            else
            {
              tb.Load();
            }
            tb.SortByOrdinal();
            tn.Nodes.Clear();
            foreach (Column col in tb.Columns)
            {
              TreeNode colNode = new TreeNode(col.Name);
              colNode.ImageKey = ColumnImageName(col.RISEDataType, false);
              colNode.SelectedImageKey = ColumnImageName(col.RISEDataType, true);
              // The tooltip shows the RISEDataType that also chose the icon.
              colNode.ToolTipText = col.RISEDataType;
              colNode.Tag = col;
              tn.Nodes.Add(colNode);
            }
          }

          // The image key is compared case-insensitively. It is set only when it differs, so later
          // selections leave the node unchanged.
          if (tn.Tag is Table && string.Compare(tn.ImageKey, "table.png", true) != 0)
          {
            tn.ImageKey = "table.png";
            tn.SelectedImageKey = "table_h.png";
          }
          else if (tn.Tag is View && string.Compare(tn.ImageKey, "view.png", true) != 0)
          {
            tn.ImageKey = "view.png";
            tn.SelectedImageKey = "view_h.png";
          }
        }
        catch (Exception ex)
        {
          string message = ex.Message;
          if (ex.InnerException != null)
          {
            message += "\r\n\r\n" + ex.InnerException.Message;
          }
          WriteMessage(message, true);
        }
      }
    }

    private void SchemaTree_AfterSelect(object sender, TreeViewEventArgs e)
    {
      if (e.Node != null && e.Node.Tag != null && e.Node.Tag is TableSchema)
      {
        TableSchema tb = e.Node.Tag as TableSchema;
        // The loaded state is read before LoadColumns changes it. The icon swap and the expand
        // then happen only on the first load, so a node the user collapsed is not expanded again
        // on later selections. A Table counts as loaded once its columns are.
        bool isLoaded = tb is Table ? (tb as Table).ColumnsLoaded : tb.Loaded;
        
        SchemaTree_LoadColumns(e.Node);

        if (!isLoaded)
        {
          if (tb is Table)
          {
            e.Node.ImageKey = "table.png";
            e.Node.SelectedImageKey = "table_h.png";
          }
          else if (tb is View)
          {
            e.Node.ImageKey = "view.png";
            e.Node.SelectedImageKey = "view_h.png";
          }
          e.Node.Expand();
        }
      }
    }

    /// <summary>
    /// A new menu is built on every right-click. Refresh appears for every node that is not a
    /// column. Details and Select appear for any tagged node. Visualize relations appears only for
    /// tables. Each item keeps the node in its Tag for the click handler.
    /// </summary>
    public ContextMenu SchemaTree_ItemContextMenu(TreeNode tn)
    {
      ContextMenu ctl = new ContextMenu();
      int i = 0;

        if (tn.Tag == null || !(tn.Tag is Column))
        {
          MenuItem mi = new MenuItem();
          mi.Index = i++;
          mi.Text = "Refresh";
          mi.Click += new System.EventHandler(SchemaTree_ContextMenuItem_Click);
          mi.Tag = tn;
          ctl.MenuItems.Add(mi);
        }

        if (tn != null && tn.Tag != null)
        {
          MenuItem mi = new MenuItem();
          mi.Index = i++;
          mi.Text = "Details";
          mi.Click += new System.EventHandler(SchemaTree_ContextMenuItem_Click);
          mi.Tag = tn;
          ctl.MenuItems.Add(mi);
          ctl.MenuItems.Add("-");

          MenuItem mis = new MenuItem();
          mis.Index = i++;
          mis.Text = "Select";
          mis.Click += new System.EventHandler(SchemaTree_ContextMenuItem_Click);
          mis.Tag = tn;
          ctl.MenuItems.Add(mis);
          
          if (tn.Tag is Table)
          {
            ctl.MenuItems.Add(new MenuItem("-"));
            MenuItem migt = new MenuItem();
            migt.Index = i++;
            migt.Text = "Visualize relations";
            migt.Click += new EventHandler(SchemaTree_ContextMenuItem_Click);
            migt.Tag = tn;
            // The item is disabled when the table has no incoming or outgoing foreign keys, which
            // are loaded first: the tree loads columns only.
            (tn.Tag as Table).LoadForeignKeys();
            migt.Enabled = (tn.Tag as Table).FkIn.Count > 0 || (tn.Tag as Table).FkOut.Count > 0;
            ctl.MenuItems.Add(migt);
          }
        }

      return ctl;
    }

    /// <summary>
    /// Walks up the Parent chain until it reaches a SQLControl and asks it to find the columns. If
    /// no SQLControl is found, nothing happens.
    /// </summary>
    private void SchemaTree_ViewDetails(Control c, string tableOrViewName)
    {
      if (c != null)
      {
        if (c is SQLControl)
        {
          (c as SQLControl).FindColumns(tableOrViewName);
        }
        else
        {
          SchemaTree_ViewDetails(c.Parent, tableOrViewName);
        }
      }
    }
    
    /// <summary>
    /// Dispatches on the item text, so each case string must match the text set in
    /// SchemaTree_ItemContextMenu. Folder nodes have no Tag and are matched by their designer Name.
    /// For Details, a column passes its owning table's name.
    /// </summary>
    private void SchemaTree_ContextMenuItem_Click(object sender, EventArgs e)
    {
      MenuItem mi = (MenuItem)sender;
      if (mi != null && mi.Tag != null && mi.Tag is TreeNode)
      {
        TreeNode tn = mi.Tag as TreeNode;
        switch (mi.Text)
        {
          case "Refresh":
            if (tn.Tag == null)
            {
              if (string.Compare(tn.Name, "_schemaNode") == 0)
              {
                SchemaTree_Refresh();
              }
              else if (string.Compare(tn.Name, "_tablesNode") == 0)
              {
                SchemaTree_RefreshTables();
              }
              else if (string.Compare(tn.Name, "_viewsNode") == 0)
              {
                SchemaTree_RefreshViews();
              }
            }
            else if (tn.Tag is TableSchema)
            {
              SchemaTree_RefreshColumns(tn);
            }
            break;
          case "Details":
            if (tn.Tag != null)
            {
              if (tn.Tag is TableSchema)
              {
                SchemaTree_ViewDetails(this, (tn.Tag as TableSchema).Name);
              }
              else if (tn.Tag is Column)
              {
                SchemaTree_ViewDetails(this, (tn.Tag as Column).TableName);
              }
            }
            break;
          case "Select":
            if (tn.Tag != null)
            {
              // For a table with columns a and b, Select builds "SELECT " plus each name quoted by
              // ds.Quote and joined with ", ", then " FROM " plus the qualified name. If no
              // columns are loaded it uses "SELECT *".
              DBSchema ds = SQLControl._schemaManager.AddSchema(ConnectionString, false);
              if (tn.Tag is TableSchema)
              {
                TableSchema tb = tn.Tag as TableSchema;
                List<string> columns = new List<string>();
                foreach (Column col in tb.Columns)
                {
                  columns.Add(ds.Quote(col.Name));
                }
                this._queryTextBox.Text = "";
                this._queryTextBox.Text = "SELECT " + (columns.Count == 0 ? "*" : string.Join(", ", columns.ToArray())) + " FROM " + tb.NameWithSchema(true);
              }
              else if (tn.Tag is Column)
              {
                this._queryTextBox.Text = "";
                this._queryTextBox.Text = "SELECT " + ds.Quote((tn.Tag as Column).Name) + " FROM " + (tn.Tag as Column).TableSchema.NameWithSchema(true);
              }
            }
            break;
          case "Visualize relations":
            // A failure while opening the relations view is reported as a message.
            try
            {
              if (tn != null && tn.Tag != null && tn.Tag is Table)
              {
                Schema.Table table = tn.Tag as Schema.Table;
                if (table != null)
                {
                  FrmVisualizeRelations frm = new FrmVisualizeRelations();
                  frm.Init(table.DBSchema, table);
                  frm.Show();
                }
              }
            }
            catch (Exception ex)
            {
              string message = ex.Message;
              if (ex.InnerException != null)
              {
                message += "\r\n\r\n" + ex.InnerException.Message;
              }
              WriteMessage(message, true);
            }
            break;
          default:
            break;
        }
      }
    }

    /// <summary>
    /// A click on a root folder shows a prompt when there is no connection string, or when no
    /// schema is registered for it through FindSchema. If both folders are empty, it refreshes and
    /// expands the clicked folder instead. A right-click also selects the node and attaches a
    /// freshly built context menu.
    /// </summary>
    private void SchemaTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      if (e.Node.Tag == null)
      {
        if (string.Compare(e.Node.Text, "Tables") == 0 || string.Compare(e.Node.Text, "Views") == 0 || string.Compare(e.Node.Text, "Schema") == 0)
        {
          if (string.IsNullOrEmpty(ConnectionString))
          {
            MessageBox.Show("Please enter the connection string for your database above, and click the Connect button.", "The database schema has not yet been loaded");
            }
          else if (SQLControl._schemaManager.FindSchema(ConnectionString) == null)
          {
            MessageBox.Show("Please verify the connection string for your database above, and click the Connect button to retrieve the database schema.", "The database schema has not yet been loaded");
          }
          else if (SchemaTree_VerifyTree() && _schemaTreeView.Nodes["_schemaNode"].Nodes["_tablesNode"].Nodes.Count == 0 && _schemaTreeView.Nodes["_schemaNode"].Nodes["_viewsNode"].Nodes.Count == 0)
          {
            SchemaTree_Refresh();
            e.Node.Expand();
          }
        }
      }
      if (e.Button == MouseButtons.Right)
      {
        (sender as TreeView).SelectedNode = e.Node;
        e.Node.ContextMenu = SchemaTree_ItemContextMenu(e.Node);
      }
    }


    #endregion


    #endregion


    #region Handlers

    /// <summary>
    /// Every edit recounts the statements, so the label always reflects the current text and
    /// delimiter.
    /// </summary>
    private void _queryTextBox_TextChanged(object sender, EventArgs e)
    {
      DisplayStatementCount();
    }

    private void _delimiterTextBox_TextChanged(object sender, EventArgs e)
    {
      DisplayStatementCount();
    }

    /// <summary>
    /// Disables Run and shows a wait cursor for the whole run. All statements share one connection.
    /// An exception skips the remaining statements, but tabs already added stay visible. The
    /// connection is then closed, and the cursor, button and editor focus are restored.
    /// </summary>
    private void _runQueryButton_Click(object sender, EventArgs e)
    {
      this._runQueryButton.Enabled = false;
      this.Cursor = Cursors.WaitCursor;
      string[] statements = SplitStatementsOnDelimiter();
      if (statements.Length == 0)
      {
        MessageBox.Show("You must enter at least one statement", "Run failed");
      }
      else
      {
        OdbcConnection conn = OpenDBConnection();
        if (conn != null)
        {
          try
          {
            // Clearing the tabs drops the old grids and their kept BLOBs, so this control's share
            // is released from the shared total at the same time.
            this._resultTabControl.TabPages.Clear();
            AmountStoredData -= _storedData;
            _storedData = 0;
            foreach (string statement in statements)
            {
              // Tabs are numbered in order, so the third statement's results appear under
              // "Statement 3".
              TabPage tabPage = new TabPage("Statement " + (this._resultTabControl.TabPages.Count + 1).ToString());
              this._resultTabControl.TabPages.Add(tabPage);

              DataGridView resultDataGridView = new DataGridView();
              resultDataGridView.ReadOnly = true;
              resultDataGridView.AllowUserToAddRows = false;
              resultDataGridView.AllowUserToDeleteRows = false;
              resultDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.EnableResizing;
              resultDataGridView.Dock = DockStyle.Fill;
              resultDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(ResultDataGridView_CellDoubleClick);
              resultDataGridView.RowHeadersWidth = 70;

              bool firstrec = true;
              OdbcCommand cmd = new OdbcCommand(statement, conn);
              // Allows each statement up to 300 seconds before the command times out.
              cmd.CommandTimeout = 300;
              OdbcDataReader reader = cmd.ExecuteReader();
              while (reader.Read())
              {
                if (firstrec)
                {
                  // Columns come from the first row read. A result with no rows therefore leaves
                  // the grid with no columns.
                  ResultDataGridView_Setup(resultDataGridView, reader);
                  firstrec = false;
                }
                resultDataGridView.Rows.Add(ResultDataGridView_NewRow(resultDataGridView, reader));
                // Once the 10,000th row is added, reading stops and a notice without focus reports
                // that the remaining rows are not shown.
                if (resultDataGridView.Rows.Count >= MaxRows)
                {
                  WriteMessage("A maximum of " + MaxRows.ToString() + " rows can be displayed in the data grid view. Remaining rows are truncated.", false);
                  break;
                }
              }
              
              // The grid is attached only after it has been filled.
              tabPage.Controls.Add(resultDataGridView);
              reader.Close();
              reader.Dispose();
              cmd.Dispose();
              // The message repeats the full statement text followed by its displayed row count,
              // so the count is capped at MaxRows.
              WriteMessage(statement + " returned " + resultDataGridView.Rows.Count.ToString() + " row" + (resultDataGridView.Rows.Count != 1 ? "s" : ""), false);
            }
          }
          catch (Exception ex)
          {
            string message = ex.Message;
            if (ex.InnerException != null)
            {
              message += "\r\n\r\n" + ex.InnerException.Message;
            }
            WriteMessage(message, true);
          }
          
          CloseDBConnection(conn);
        }
      }
      this.Cursor = Cursors.Default;
      this._runQueryButton.Enabled = true;
      this._queryTextBox.Focus();
    }


    #endregion
  }
}
