namespace Marshal.SQLUtility.Ctrl
{
    partial class SQLControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._messageTextBox = new System.Windows.Forms.TextBox();
            this._findColumnsButton = new System.Windows.Forms.Button();
            this._tableTextBox = new System.Windows.Forms.TextBox();
            this._tableTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._messageTabPage = new System.Windows.Forms.TabPage();
            this._clearButton = new System.Windows.Forms.Button();
            this._tableNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._connectionStringLabel = new System.Windows.Forms.Label();
            this._tabControl = new System.Windows.Forms.TabControl();
            this._startTabPage = new System.Windows.Forms.TabPage();
            this._webBrowser = new System.Windows.Forms.WebBrowser();
            this._queryTabPage = new System.Windows.Forms.TabPage();
            this._schemaTableTabPage = new System.Windows.Forms.TabPage();
            this._findTablesButton = new System.Windows.Forms.Button();
            this._tableDataGridView = new System.Windows.Forms.DataGridView();
            this._schemaColumnTabPage = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this._columnDataGridView = new System.Windows.Forms.DataGridView();
            this._columnNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._columnDataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._columnNullableColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._columnDefaultColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._columnBufferLengthColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._columnSizeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._decimalDigitsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._ordinalPositionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._findColumnTabPage = new System.Windows.Forms.TabPage();
            this._columnTablesDataGridView = new System.Windows.Forms.DataGridView();
            this._foundTableTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._foundTableColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._foundColumnNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._foundColumnDataType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._foundNullableColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._foundColumnDefaultValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._findColumnTablesButton = new System.Windows.Forms.Button();
            this._columnContainsTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this._findValueTabPage = new System.Windows.Forms.TabPage();
            this._operatorComboBox = new System.Windows.Forms.ComboBox();
            this._tableComboBox = new System.Windows.Forms.ComboBox();
            this._resultFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._findValueButton = new System.Windows.Forms.Button();
            this._valueTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._findTableTabPage = new System.Windows.Forms.TabPage();
            this._findTables2Button = new System.Windows.Forms.Button();
            this._findTablesDataGridView = new System.Windows.Forms.DataGridView();
            this._tableColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._findTableValuesTextBox = new System.Windows.Forms.TextBox();
            this._findTableOperatorComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this._connectionStringComboBox = new System.Windows.Forms.ComboBox();
            this._connectButton = new System.Windows.Forms.Button();
            this._findValueTabControl = new System.Windows.Forms.TabControl();
            this._simpleTabPage = new System.Windows.Forms.TabPage();
            this._regexTabPage = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this._rxColumnTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this._rxTableTextBox = new System.Windows.Forms.TextBox();
            this._rxOperatorComboBox = new System.Windows.Forms.ComboBox();
            this._rxValueTextBox = new System.Windows.Forms.TextBox();
            this._queryControl = new Marshal.SQLUtility.Ctrl.QueryControl();
            this._messageTabPage.SuspendLayout();
            this._tabControl.SuspendLayout();
            this._startTabPage.SuspendLayout();
            this._queryTabPage.SuspendLayout();
            this._schemaTableTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tableDataGridView)).BeginInit();
            this._schemaColumnTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._columnDataGridView)).BeginInit();
            this._findColumnTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._columnTablesDataGridView)).BeginInit();
            this._findValueTabPage.SuspendLayout();
            this._findTableTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._findTablesDataGridView)).BeginInit();
            this._findValueTabControl.SuspendLayout();
            this._simpleTabPage.SuspendLayout();
            this._regexTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // _messageTextBox
            // 
            this._messageTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._messageTextBox.Location = new System.Drawing.Point(3, 3);
            this._messageTextBox.Multiline = true;
            this._messageTextBox.Name = "_messageTextBox";
            this._messageTextBox.ReadOnly = true;
            this._messageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._messageTextBox.Size = new System.Drawing.Size(841, 436);
            this._messageTextBox.TabIndex = 0;
            this._messageTextBox.WordWrap = false;
            // 
            // _findColumnsButton
            // 
            this._findColumnsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._findColumnsButton.Location = new System.Drawing.Point(769, 6);
            this._findColumnsButton.Name = "_findColumnsButton";
            this._findColumnsButton.Size = new System.Drawing.Size(75, 23);
            this._findColumnsButton.TabIndex = 2;
            this._findColumnsButton.Text = "Find";
            this._findColumnsButton.UseVisualStyleBackColor = true;
            this._findColumnsButton.Click += new System.EventHandler(this._findColumnsButton_Click);
            // 
            // _tableTextBox
            // 
            this._tableTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tableTextBox.Location = new System.Drawing.Point(83, 7);
            this._tableTextBox.Name = "_tableTextBox";
            this._tableTextBox.Size = new System.Drawing.Size(680, 20);
            this._tableTextBox.TabIndex = 1;
            // 
            // _tableTypeColumn
            // 
            this._tableTypeColumn.HeaderText = "Type";
            this._tableTypeColumn.MinimumWidth = 100;
            this._tableTypeColumn.Name = "_tableTypeColumn";
            this._tableTypeColumn.ReadOnly = true;
            // 
            // _messageTabPage
            // 
            this._messageTabPage.BackColor = System.Drawing.Color.Transparent;
            this._messageTabPage.Controls.Add(this._clearButton);
            this._messageTabPage.Controls.Add(this._messageTextBox);
            this._messageTabPage.Location = new System.Drawing.Point(4, 22);
            this._messageTabPage.Name = "_messageTabPage";
            this._messageTabPage.Size = new System.Drawing.Size(847, 471);
            this._messageTabPage.TabIndex = 3;
            this._messageTabPage.Text = "Message";
            this._messageTabPage.UseVisualStyleBackColor = true;
            // 
            // _clearButton
            // 
            this._clearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._clearButton.Location = new System.Drawing.Point(769, 445);
            this._clearButton.Name = "_clearButton";
            this._clearButton.Size = new System.Drawing.Size(75, 23);
            this._clearButton.TabIndex = 1;
            this._clearButton.Text = "Clear";
            this._clearButton.UseVisualStyleBackColor = true;
            this._clearButton.Click += new System.EventHandler(this._clearButton_Click);
            // 
            // _tableNameColumn
            // 
            this._tableNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._tableNameColumn.HeaderText = "Name";
            this._tableNameColumn.MinimumWidth = 100;
            this._tableNameColumn.Name = "_tableNameColumn";
            this._tableNameColumn.ReadOnly = true;
            // 
            // _connectionStringLabel
            // 
            this._connectionStringLabel.AutoSize = true;
            this._connectionStringLabel.Location = new System.Drawing.Point(3, 6);
            this._connectionStringLabel.Name = "_connectionStringLabel";
            this._connectionStringLabel.Size = new System.Drawing.Size(92, 13);
            this._connectionStringLabel.TabIndex = 0;
            this._connectionStringLabel.Text = "Connection string:";
            // 
            // _tabControl
            // 
            this._tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tabControl.Controls.Add(this._startTabPage);
            this._tabControl.Controls.Add(this._queryTabPage);
            this._tabControl.Controls.Add(this._schemaTableTabPage);
            this._tabControl.Controls.Add(this._schemaColumnTabPage);
            this._tabControl.Controls.Add(this._findColumnTabPage);
            this._tabControl.Controls.Add(this._findValueTabPage);
            this._tabControl.Controls.Add(this._findTableTabPage);
            this._tabControl.Controls.Add(this._messageTabPage);
            this._tabControl.Location = new System.Drawing.Point(0, 29);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(855, 497);
            this._tabControl.TabIndex = 3;
            // 
            // _startTabPage
            // 
            this._startTabPage.BackColor = System.Drawing.Color.Transparent;
            this._startTabPage.Controls.Add(this._webBrowser);
            this._startTabPage.Location = new System.Drawing.Point(4, 22);
            this._startTabPage.Name = "_startTabPage";
            this._startTabPage.Size = new System.Drawing.Size(847, 471);
            this._startTabPage.TabIndex = 5;
            this._startTabPage.Text = "Start";
            this._startTabPage.UseVisualStyleBackColor = true;
            // 
            // _webBrowser
            // 
            this._webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this._webBrowser.Location = new System.Drawing.Point(0, 0);
            this._webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this._webBrowser.Name = "_webBrowser";
            this._webBrowser.Size = new System.Drawing.Size(847, 471);
            this._webBrowser.TabIndex = 0;
            // 
            // _queryTabPage
            // 
            this._queryTabPage.BackColor = System.Drawing.Color.Transparent;
            this._queryTabPage.Controls.Add(this._queryControl);
            this._queryTabPage.Location = new System.Drawing.Point(4, 22);
            this._queryTabPage.Name = "_queryTabPage";
            this._queryTabPage.Size = new System.Drawing.Size(847, 471);
            this._queryTabPage.TabIndex = 0;
            this._queryTabPage.Tag = "Query";
            this._queryTabPage.Text = "Query";
            this._queryTabPage.UseVisualStyleBackColor = true;
            // 
            // _schemaTableTabPage
            // 
            this._schemaTableTabPage.BackColor = System.Drawing.Color.Transparent;
            this._schemaTableTabPage.Controls.Add(this._findTablesButton);
            this._schemaTableTabPage.Controls.Add(this._tableDataGridView);
            this._schemaTableTabPage.Location = new System.Drawing.Point(4, 22);
            this._schemaTableTabPage.Name = "_schemaTableTabPage";
            this._schemaTableTabPage.Size = new System.Drawing.Size(847, 471);
            this._schemaTableTabPage.TabIndex = 1;
            this._schemaTableTabPage.Text = "Schema.Table";
            this._schemaTableTabPage.UseVisualStyleBackColor = true;
            // 
            // _findTablesButton
            // 
            this._findTablesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._findTablesButton.Location = new System.Drawing.Point(769, 445);
            this._findTablesButton.Name = "_findTablesButton";
            this._findTablesButton.Size = new System.Drawing.Size(75, 23);
            this._findTablesButton.TabIndex = 1;
            this._findTablesButton.Text = "Find";
            this._findTablesButton.UseVisualStyleBackColor = true;
            this._findTablesButton.Click += new System.EventHandler(this._findTablesButton_Click);
            // 
            // _tableDataGridView
            // 
            this._tableDataGridView.AllowUserToAddRows = false;
            this._tableDataGridView.AllowUserToDeleteRows = false;
            this._tableDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tableDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._tableDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._tableTypeColumn,
            this._tableNameColumn});
            this._tableDataGridView.Location = new System.Drawing.Point(3, 3);
            this._tableDataGridView.Name = "_tableDataGridView";
            this._tableDataGridView.ReadOnly = true;
            this._tableDataGridView.RowHeadersVisible = false;
            this._tableDataGridView.Size = new System.Drawing.Size(844, 436);
            this._tableDataGridView.TabIndex = 0;
            this._tableDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._tableDataGridView_CellDoubleClick);
            // 
            // _schemaColumnTabPage
            // 
            this._schemaColumnTabPage.BackColor = System.Drawing.Color.Transparent;
            this._schemaColumnTabPage.Controls.Add(this._findColumnsButton);
            this._schemaColumnTabPage.Controls.Add(this._tableTextBox);
            this._schemaColumnTabPage.Controls.Add(this.label2);
            this._schemaColumnTabPage.Controls.Add(this._columnDataGridView);
            this._schemaColumnTabPage.Location = new System.Drawing.Point(4, 22);
            this._schemaColumnTabPage.Name = "_schemaColumnTabPage";
            this._schemaColumnTabPage.Size = new System.Drawing.Size(847, 471);
            this._schemaColumnTabPage.TabIndex = 2;
            this._schemaColumnTabPage.Text = "Schema.Column";
            this._schemaColumnTabPage.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Table or view:";
            // 
            // _columnDataGridView
            // 
            this._columnDataGridView.AllowUserToAddRows = false;
            this._columnDataGridView.AllowUserToDeleteRows = false;
            this._columnDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._columnDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._columnDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._columnNameColumn,
            this._columnDataTypeColumn,
            this._columnNullableColumn,
            this._columnDefaultColumn,
            this._columnBufferLengthColumn,
            this._columnSizeColumn,
            this._decimalDigitsColumn,
            this._ordinalPositionColumn});
            this._columnDataGridView.Location = new System.Drawing.Point(3, 33);
            this._columnDataGridView.Name = "_columnDataGridView";
            this._columnDataGridView.ReadOnly = true;
            this._columnDataGridView.RowHeadersVisible = false;
            this._columnDataGridView.Size = new System.Drawing.Size(841, 435);
            this._columnDataGridView.TabIndex = 3;
            // 
            // _columnNameColumn
            // 
            this._columnNameColumn.HeaderText = "Name";
            this._columnNameColumn.Name = "_columnNameColumn";
            this._columnNameColumn.ReadOnly = true;
            this._columnNameColumn.Width = 200;
            // 
            // _columnDataTypeColumn
            // 
            this._columnDataTypeColumn.HeaderText = "Intrinsic Datatype";
            this._columnDataTypeColumn.Name = "_columnDataTypeColumn";
            this._columnDataTypeColumn.ReadOnly = true;
            this._columnDataTypeColumn.Width = 120;
            // 
            // _columnNullableColumn
            // 
            this._columnNullableColumn.HeaderText = "Nullable";
            this._columnNullableColumn.Name = "_columnNullableColumn";
            this._columnNullableColumn.ReadOnly = true;
            // 
            // _columnDefaultColumn
            // 
            this._columnDefaultColumn.HeaderText = "Default value";
            this._columnDefaultColumn.Name = "_columnDefaultColumn";
            this._columnDefaultColumn.ReadOnly = true;
            // 
            // _columnBufferLengthColumn
            // 
            this._columnBufferLengthColumn.HeaderText = "Buffer Length";
            this._columnBufferLengthColumn.Name = "_columnBufferLengthColumn";
            this._columnBufferLengthColumn.ReadOnly = true;
            // 
            // _columnSizeColumn
            // 
            this._columnSizeColumn.HeaderText = "Column Size";
            this._columnSizeColumn.Name = "_columnSizeColumn";
            this._columnSizeColumn.ReadOnly = true;
            // 
            // _decimalDigitsColumn
            // 
            this._decimalDigitsColumn.HeaderText = "Decimal Digits";
            this._decimalDigitsColumn.Name = "_decimalDigitsColumn";
            this._decimalDigitsColumn.ReadOnly = true;
            // 
            // _ordinalPositionColumn
            // 
            this._ordinalPositionColumn.HeaderText = "Ordinal Position";
            this._ordinalPositionColumn.Name = "_ordinalPositionColumn";
            this._ordinalPositionColumn.ReadOnly = true;
            this._ordinalPositionColumn.Width = 120;
            // 
            // _findColumnTabPage
            // 
            this._findColumnTabPage.BackColor = System.Drawing.Color.Transparent;
            this._findColumnTabPage.Controls.Add(this._columnTablesDataGridView);
            this._findColumnTabPage.Controls.Add(this._findColumnTablesButton);
            this._findColumnTabPage.Controls.Add(this._columnContainsTextBox);
            this._findColumnTabPage.Controls.Add(this.label3);
            this._findColumnTabPage.Location = new System.Drawing.Point(4, 22);
            this._findColumnTabPage.Name = "_findColumnTabPage";
            this._findColumnTabPage.Size = new System.Drawing.Size(847, 471);
            this._findColumnTabPage.TabIndex = 4;
            this._findColumnTabPage.Text = "Find Column";
            this._findColumnTabPage.UseVisualStyleBackColor = true;
            // 
            // _columnTablesDataGridView
            // 
            this._columnTablesDataGridView.AllowUserToAddRows = false;
            this._columnTablesDataGridView.AllowUserToDeleteRows = false;
            this._columnTablesDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._columnTablesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._columnTablesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._foundTableTypeColumn,
            this._foundTableColumn,
            this._foundColumnNameColumn,
            this._foundColumnDataType,
            this._foundNullableColumn,
            this._foundColumnDefaultValue});
            this._columnTablesDataGridView.Location = new System.Drawing.Point(6, 33);
            this._columnTablesDataGridView.Name = "_columnTablesDataGridView";
            this._columnTablesDataGridView.ReadOnly = true;
            this._columnTablesDataGridView.Size = new System.Drawing.Size(838, 435);
            this._columnTablesDataGridView.TabIndex = 3;
            // 
            // _foundTableTypeColumn
            // 
            this._foundTableTypeColumn.HeaderText = "Type";
            this._foundTableTypeColumn.Name = "_foundTableTypeColumn";
            this._foundTableTypeColumn.ReadOnly = true;
            // 
            // _foundTableColumn
            // 
            this._foundTableColumn.HeaderText = "Table Name";
            this._foundTableColumn.Name = "_foundTableColumn";
            this._foundTableColumn.ReadOnly = true;
            // 
            // _foundColumnNameColumn
            // 
            this._foundColumnNameColumn.HeaderText = "Column Name";
            this._foundColumnNameColumn.Name = "_foundColumnNameColumn";
            this._foundColumnNameColumn.ReadOnly = true;
            // 
            // _foundColumnDataType
            // 
            this._foundColumnDataType.HeaderText = "Intrinsic Datatype";
            this._foundColumnDataType.Name = "_foundColumnDataType";
            this._foundColumnDataType.ReadOnly = true;
            this._foundColumnDataType.Width = 120;
            // 
            // _foundNullableColumn
            // 
            this._foundNullableColumn.HeaderText = "Nullable";
            this._foundNullableColumn.Name = "_foundNullableColumn";
            this._foundNullableColumn.ReadOnly = true;
            // 
            // _foundColumnDefaultValue
            // 
            this._foundColumnDefaultValue.HeaderText = "Default value";
            this._foundColumnDefaultValue.Name = "_foundColumnDefaultValue";
            this._foundColumnDefaultValue.ReadOnly = true;
            // 
            // _findColumnTablesButton
            // 
            this._findColumnTablesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._findColumnTablesButton.Location = new System.Drawing.Point(769, 6);
            this._findColumnTablesButton.Name = "_findColumnTablesButton";
            this._findColumnTablesButton.Size = new System.Drawing.Size(75, 23);
            this._findColumnTablesButton.TabIndex = 2;
            this._findColumnTablesButton.Text = "Find";
            this._findColumnTablesButton.UseVisualStyleBackColor = true;
            this._findColumnTablesButton.Click += new System.EventHandler(this._findColumnTablesButton_Click);
            // 
            // _columnContainsTextBox
            // 
            this._columnContainsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._columnContainsTextBox.Location = new System.Drawing.Point(126, 7);
            this._columnContainsTextBox.Name = "_columnContainsTextBox";
            this._columnContainsTextBox.Size = new System.Drawing.Size(637, 20);
            this._columnContainsTextBox.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(117, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Column name contains:";
            // 
            // _findValueTabPage
            // 
            this._findValueTabPage.Controls.Add(this._findValueTabControl);
            this._findValueTabPage.Controls.Add(this._resultFlowLayoutPanel);
            this._findValueTabPage.Controls.Add(this._findValueButton);
            this._findValueTabPage.Location = new System.Drawing.Point(4, 22);
            this._findValueTabPage.Name = "_findValueTabPage";
            this._findValueTabPage.Size = new System.Drawing.Size(847, 471);
            this._findValueTabPage.TabIndex = 6;
            this._findValueTabPage.Text = "Find Value";
            this._findValueTabPage.UseVisualStyleBackColor = true;
            // 
            // _operatorComboBox
            // 
            this._operatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._operatorComboBox.FormattingEnabled = true;
            this._operatorComboBox.Items.AddRange(new object[] {
            "Equals",
            "Begins with",
            "Ends with",
            "Contains"});
            this._operatorComboBox.Location = new System.Drawing.Point(337, 6);
            this._operatorComboBox.Name = "_operatorComboBox";
            this._operatorComboBox.Size = new System.Drawing.Size(121, 21);
            this._operatorComboBox.TabIndex = 2;
            // 
            // _tableComboBox
            // 
            this._tableComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tableComboBox.FormattingEnabled = true;
            this._tableComboBox.Location = new System.Drawing.Point(99, 6);
            this._tableComboBox.Name = "_tableComboBox";
            this._tableComboBox.Size = new System.Drawing.Size(232, 21);
            this._tableComboBox.TabIndex = 1;
            // 
            // _resultFlowLayoutPanel
            // 
            this._resultFlowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._resultFlowLayoutPanel.AutoScroll = true;
            this._resultFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._resultFlowLayoutPanel.Location = new System.Drawing.Point(6, 71);
            this._resultFlowLayoutPanel.Name = "_resultFlowLayoutPanel";
            this._resultFlowLayoutPanel.Size = new System.Drawing.Size(838, 395);
            this._resultFlowLayoutPanel.TabIndex = 2;
            this._resultFlowLayoutPanel.WrapContents = false;
            this._resultFlowLayoutPanel.ClientSizeChanged += new System.EventHandler(this._resultFlowLayoutPanel_ClientSizeChanged);
            // 
            // _findValueButton
            // 
            this._findValueButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._findValueButton.Location = new System.Drawing.Point(769, 33);
            this._findValueButton.Name = "_findValueButton";
            this._findValueButton.Size = new System.Drawing.Size(75, 23);
            this._findValueButton.TabIndex = 1;
            this._findValueButton.Text = "Find";
            this._findValueButton.UseVisualStyleBackColor = true;
            this._findValueButton.Click += new System.EventHandler(this._findValueButton_Click);
            // 
            // _valueTextBox
            // 
            this._valueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._valueTextBox.Location = new System.Drawing.Point(464, 7);
            this._valueTextBox.Name = "_valueTextBox";
            this._valueTextBox.Size = new System.Drawing.Size(282, 20);
            this._valueTextBox.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "... any column in ";
            // 
            // _findTableTabPage
            // 
            this._findTableTabPage.Controls.Add(this._findTables2Button);
            this._findTableTabPage.Controls.Add(this._findTablesDataGridView);
            this._findTableTabPage.Controls.Add(this._findTableValuesTextBox);
            this._findTableTabPage.Controls.Add(this._findTableOperatorComboBox);
            this._findTableTabPage.Controls.Add(this.label4);
            this._findTableTabPage.Location = new System.Drawing.Point(4, 22);
            this._findTableTabPage.Name = "_findTableTabPage";
            this._findTableTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._findTableTabPage.Size = new System.Drawing.Size(847, 471);
            this._findTableTabPage.TabIndex = 7;
            this._findTableTabPage.Text = "Find tables";
            this._findTableTabPage.UseVisualStyleBackColor = true;
            // 
            // _findTables2Button
            // 
            this._findTables2Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._findTables2Button.Location = new System.Drawing.Point(766, 10);
            this._findTables2Button.Name = "_findTables2Button";
            this._findTables2Button.Size = new System.Drawing.Size(75, 23);
            this._findTables2Button.TabIndex = 4;
            this._findTables2Button.Text = "Find";
            this._findTables2Button.UseVisualStyleBackColor = true;
            this._findTables2Button.Click += new System.EventHandler(this._findTables2Button_Click);
            // 
            // _findTablesDataGridView
            // 
            this._findTablesDataGridView.AllowUserToAddRows = false;
            this._findTablesDataGridView.AllowUserToDeleteRows = false;
            this._findTablesDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._findTablesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._findTablesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._tableColumn});
            this._findTablesDataGridView.Location = new System.Drawing.Point(9, 39);
            this._findTablesDataGridView.Name = "_findTablesDataGridView";
            this._findTablesDataGridView.ReadOnly = true;
            this._findTablesDataGridView.RowHeadersVisible = false;
            this._findTablesDataGridView.Size = new System.Drawing.Size(832, 426);
            this._findTablesDataGridView.TabIndex = 3;
            // 
            // _tableColumn
            // 
            this._tableColumn.HeaderText = "Table";
            this._tableColumn.Name = "_tableColumn";
            this._tableColumn.ReadOnly = true;
            // 
            // _findTableValuesTextBox
            // 
            this._findTableValuesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._findTableValuesTextBox.Location = new System.Drawing.Point(394, 12);
            this._findTableValuesTextBox.Name = "_findTableValuesTextBox";
            this._findTableValuesTextBox.Size = new System.Drawing.Size(366, 20);
            this._findTableValuesTextBox.TabIndex = 2;
            // 
            // _findTableOperatorComboBox
            // 
            this._findTableOperatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._findTableOperatorComboBox.FormattingEnabled = true;
            this._findTableOperatorComboBox.Items.AddRange(new object[] {
            "all of the comma separated values",
            "any of the comma separated values"});
            this._findTableOperatorComboBox.Location = new System.Drawing.Point(202, 12);
            this._findTableOperatorComboBox.Name = "_findTableOperatorComboBox";
            this._findTableOperatorComboBox.Size = new System.Drawing.Size(186, 21);
            this._findTableOperatorComboBox.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(190, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Find tables where any column contains";
            // 
            // _connectionStringComboBox
            // 
            this._connectionStringComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._connectionStringComboBox.FormattingEnabled = true;
            this._connectionStringComboBox.Location = new System.Drawing.Point(101, 3);
            this._connectionStringComboBox.Name = "_connectionStringComboBox";
            this._connectionStringComboBox.Size = new System.Drawing.Size(669, 21);
            this._connectionStringComboBox.TabIndex = 1;
            this._connectionStringComboBox.SelectedIndexChanged += new System.EventHandler(this._connectionStringComboBox_SelectedIndexChanged);
            this._connectionStringComboBox.TextUpdate += new System.EventHandler(this._connectionStringComboBox_TextUpdate);
            this._connectionStringComboBox.Leave += new System.EventHandler(this._connectionStringComboBox_Leave);
            // 
            // _connectButton
            // 
            this._connectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._connectButton.Location = new System.Drawing.Point(776, 1);
            this._connectButton.Name = "_connectButton";
            this._connectButton.Size = new System.Drawing.Size(75, 23);
            this._connectButton.TabIndex = 2;
            this._connectButton.Text = "Connect";
            this._connectButton.UseVisualStyleBackColor = true;
            this._connectButton.Click += new System.EventHandler(this._connectButton_Click);
            // 
            // _findValueTabControl
            // 
            this._findValueTabControl.Controls.Add(this._simpleTabPage);
            this._findValueTabControl.Controls.Add(this._regexTabPage);
            this._findValueTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._findValueTabControl.Location = new System.Drawing.Point(6, 6);
            this._findValueTabControl.Name = "_findValueTabControl";
            this._findValueTabControl.SelectedIndex = 0;
            this._findValueTabControl.Size = new System.Drawing.Size(760, 59);
            this._findValueTabControl.TabIndex = 0;
            // 
            // _simpleTabPage
            // 
            this._simpleTabPage.Controls.Add(this.label1);
            this._simpleTabPage.Controls.Add(this._operatorComboBox);
            this._simpleTabPage.Controls.Add(this._tableComboBox);
            this._simpleTabPage.Controls.Add(this._valueTextBox);
            this._simpleTabPage.Location = new System.Drawing.Point(4, 22);
            this._simpleTabPage.Name = "_simpleTabPage";
            this._simpleTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._simpleTabPage.Size = new System.Drawing.Size(752, 33);
            this._simpleTabPage.TabIndex = 0;
            this._simpleTabPage.Text = "Simple - Find rows where ...";
            this._simpleTabPage.UseVisualStyleBackColor = true;
            // 
            // _regexTabPage
            // 
            this._regexTabPage.Controls.Add(this._rxOperatorComboBox);
            this._regexTabPage.Controls.Add(this._rxValueTextBox);
            this._regexTabPage.Controls.Add(this._rxTableTextBox);
            this._regexTabPage.Controls.Add(this.label6);
            this._regexTabPage.Controls.Add(this._rxColumnTextBox);
            this._regexTabPage.Controls.Add(this.label5);
            this._regexTabPage.Location = new System.Drawing.Point(4, 22);
            this._regexTabPage.Name = "_regexTabPage";
            this._regexTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._regexTabPage.Size = new System.Drawing.Size(752, 33);
            this._regexTabPage.TabIndex = 1;
            this._regexTabPage.Text = "Regex - Find rows where ...";
            this._regexTabPage.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 10);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(107, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "... columns matching ";
            // 
            // _rxColumnTextBox
            // 
            this._rxColumnTextBox.Location = new System.Drawing.Point(119, 6);
            this._rxColumnTextBox.Name = "_rxColumnTextBox";
            this._rxColumnTextBox.Size = new System.Drawing.Size(141, 20);
            this._rxColumnTextBox.TabIndex = 1;
            this._rxColumnTextBox.Text = ".+";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(266, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(92, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "in tables matching";
            // 
            // _rxTableTextBox
            // 
            this._rxTableTextBox.Location = new System.Drawing.Point(364, 7);
            this._rxTableTextBox.Name = "_rxTableTextBox";
            this._rxTableTextBox.Size = new System.Drawing.Size(127, 20);
            this._rxTableTextBox.TabIndex = 3;
            this._rxTableTextBox.Text = ".+";
            // 
            // _rxOperatorComboBox
            // 
            this._rxOperatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._rxOperatorComboBox.FormattingEnabled = true;
            this._rxOperatorComboBox.Items.AddRange(new object[] {
            "Equals",
            "Begins with",
            "Ends with",
            "Contains"});
            this._rxOperatorComboBox.Location = new System.Drawing.Point(497, 6);
            this._rxOperatorComboBox.Name = "_rxOperatorComboBox";
            this._rxOperatorComboBox.Size = new System.Drawing.Size(85, 21);
            this._rxOperatorComboBox.TabIndex = 4;
            // 
            // _rxValueTextBox
            // 
            this._rxValueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._rxValueTextBox.Location = new System.Drawing.Point(588, 7);
            this._rxValueTextBox.Name = "_rxValueTextBox";
            this._rxValueTextBox.Size = new System.Drawing.Size(158, 20);
            this._rxValueTextBox.TabIndex = 5;
            // 
            // _queryControl
            // 
            this._queryControl.AmountStoredData = 0;
            this._queryControl.ConnectionString = ""; 
            this._queryControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._queryControl.Location = new System.Drawing.Point(0, 0);
            this._queryControl.MessageCallback = null;
            this._queryControl.Name = "_queryControl";
            this._queryControl.Query = "";
            this._queryControl.Size = new System.Drawing.Size(847, 471);
            this._queryControl.TabIndex = 0;
            // 
            // SQLControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._connectButton);
            this.Controls.Add(this._connectionStringComboBox);
            this.Controls.Add(this._connectionStringLabel);
            this.Controls.Add(this._tabControl);
            this.Name = "SQLControl";
            this.Size = new System.Drawing.Size(855, 529);
            this.Load += new System.EventHandler(this.SQLControl_Load);
            this._messageTabPage.ResumeLayout(false);
            this._messageTabPage.PerformLayout();
            this._tabControl.ResumeLayout(false);
            this._startTabPage.ResumeLayout(false);
            this._queryTabPage.ResumeLayout(false);
            this._schemaTableTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tableDataGridView)).EndInit();
            this._schemaColumnTabPage.ResumeLayout(false);
            this._schemaColumnTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._columnDataGridView)).EndInit();
            this._findColumnTabPage.ResumeLayout(false);
            this._findColumnTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._columnTablesDataGridView)).EndInit();
            this._findValueTabPage.ResumeLayout(false);
            this._findTableTabPage.ResumeLayout(false);
            this._findTableTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._findTablesDataGridView)).EndInit();
            this._findValueTabControl.ResumeLayout(false);
            this._simpleTabPage.ResumeLayout(false);
            this._simpleTabPage.PerformLayout();
            this._regexTabPage.ResumeLayout(false);
            this._regexTabPage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.TextBox _messageTextBox;
        private System.Windows.Forms.Button _findColumnsButton;
        private System.Windows.Forms.TextBox _tableTextBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn _tableTypeColumn;
        private System.Windows.Forms.TabPage _messageTabPage;
        private System.Windows.Forms.DataGridViewTextBoxColumn _tableNameColumn;
        private System.Windows.Forms.Label _connectionStringLabel;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.TabPage _queryTabPage;
        private System.Windows.Forms.TabPage _schemaTableTabPage;
        private System.Windows.Forms.Button _findTablesButton;
        private System.Windows.Forms.DataGridView _tableDataGridView;
        private System.Windows.Forms.TabPage _schemaColumnTabPage;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridView _columnDataGridView;
        private System.Windows.Forms.TabPage _findColumnTabPage;
        private System.Windows.Forms.Button _findColumnTablesButton;
        private System.Windows.Forms.TextBox _columnContainsTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridView _columnTablesDataGridView;
        private System.Windows.Forms.Button _clearButton;
        private System.Windows.Forms.ComboBox _connectionStringComboBox;
        private QueryControl _queryControl;
        private System.Windows.Forms.TabPage _startTabPage;
        private System.Windows.Forms.WebBrowser _webBrowser;

        private System.Windows.Forms.DataGridViewTextBoxColumn _foundTableTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _foundTableColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _foundColumnNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _foundColumnDataType;
        private System.Windows.Forms.DataGridViewTextBoxColumn _foundNullableColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _foundColumnDefaultValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn _columnNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _columnDataTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _columnNullableColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _columnDefaultColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _columnBufferLengthColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _columnSizeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _decimalDigitsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _ordinalPositionColumn;
        private System.Windows.Forms.Button _connectButton;
        private System.Windows.Forms.TabPage _findValueTabPage;
        private System.Windows.Forms.FlowLayoutPanel _resultFlowLayoutPanel;
        private System.Windows.Forms.Button _findValueButton;
        private System.Windows.Forms.TextBox _valueTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox _tableComboBox;
        private System.Windows.Forms.ComboBox _operatorComboBox;
        private System.Windows.Forms.TabPage _findTableTabPage;
        private System.Windows.Forms.TextBox _findTableValuesTextBox;
        private System.Windows.Forms.ComboBox _findTableOperatorComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridView _findTablesDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn _tableColumn;
        private System.Windows.Forms.Button _findTables2Button;
        private System.Windows.Forms.TabControl _findValueTabControl;
        private System.Windows.Forms.TabPage _simpleTabPage;
        private System.Windows.Forms.TabPage _regexTabPage;
        private System.Windows.Forms.ComboBox _rxOperatorComboBox;
        private System.Windows.Forms.TextBox _rxValueTextBox;
        private System.Windows.Forms.TextBox _rxTableTextBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox _rxColumnTextBox;
        private System.Windows.Forms.Label label5;
    }
}
