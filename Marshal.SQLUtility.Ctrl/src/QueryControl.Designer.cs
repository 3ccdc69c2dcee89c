namespace Marshal.SQLUtility.Ctrl
{
  partial class QueryControl
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.TreeNode tablesNode = new System.Windows.Forms.TreeNode("Tables");
      System.Windows.Forms.TreeNode viewsNode = new System.Windows.Forms.TreeNode("Views");
      System.Windows.Forms.TreeNode schemaNode = new System.Windows.Forms.TreeNode("Schema", new System.Windows.Forms.TreeNode[] {
            tablesNode,
            viewsNode});
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryControl));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this._schemaTreeView = new System.Windows.Forms.TreeView();
      this._imageList = new System.Windows.Forms.ImageList(this.components);
      this.splitContainer2 = new System.Windows.Forms.SplitContainer();
      this._statementCountLabel = new System.Windows.Forms.Label();
      this._delimiterTextBox = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this._runQueryButton = new System.Windows.Forms.Button();
      this._queryTextBox = new SYVAZOTextEditor.TextEditor();
      this._resultTabControl = new System.Windows.Forms.TabControl();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
      this.splitContainer2.Panel1.SuspendLayout();
      this.splitContainer2.Panel2.SuspendLayout();
      this.splitContainer2.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this._schemaTreeView);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
      this.splitContainer1.Size = new System.Drawing.Size(773, 580);
      this.splitContainer1.SplitterDistance = 191;
      this.splitContainer1.TabIndex = 0;
      // 
      // _schemaTreeView
      // 
      this._schemaTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this._schemaTreeView.ImageIndex = 0;
      this._schemaTreeView.ImageList = this._imageList;
      this._schemaTreeView.Location = new System.Drawing.Point(0, 0);
      this._schemaTreeView.Name = "_schemaTreeView";
      tablesNode.ImageKey = "table_d.png";
      tablesNode.Name = "_tablesNode";
      tablesNode.SelectedImageKey = "table_d.png";
      tablesNode.Text = "Tables";
      viewsNode.ImageKey = "view_d.png";
      viewsNode.Name = "_viewsNode";
      viewsNode.SelectedImageKey = "view_d.png";
      viewsNode.Text = "Views";
      schemaNode.ImageKey = "schema_d.png";
      schemaNode.Name = "_schemaNode";
      schemaNode.SelectedImageKey = "schema_d.png";
      schemaNode.Text = "Schema";
      this._schemaTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            schemaNode});
      this._schemaTreeView.SelectedImageIndex = 0;
      this._schemaTreeView.ShowNodeToolTips = true;
      this._schemaTreeView.Size = new System.Drawing.Size(187, 576);
      this._schemaTreeView.TabIndex = 0;
      this._schemaTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.SchemaTree_AfterSelect);
      this._schemaTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.SchemaTree_NodeMouseClick);
      // 
      // _imageList
      // 
      this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
      this._imageList.TransparentColor = System.Drawing.Color.Transparent;
      this._imageList.Images.SetKeyName(0, "view_h.png");
      this._imageList.Images.SetKeyName(1, "column.png");
      this._imageList.Images.SetKeyName(2, "column_d.png");
      this._imageList.Images.SetKeyName(3, "column_h.png");
      this._imageList.Images.SetKeyName(4, "schema.png");
      this._imageList.Images.SetKeyName(5, "schema_d.png");
      this._imageList.Images.SetKeyName(6, "schema_h.png");
      this._imageList.Images.SetKeyName(7, "table.png");
      this._imageList.Images.SetKeyName(8, "table_d.png");
      this._imageList.Images.SetKeyName(9, "table_h.png");
      this._imageList.Images.SetKeyName(10, "view.png");
      this._imageList.Images.SetKeyName(11, "view_d.png");
      this._imageList.Images.SetKeyName(12, "Text_16_n.png");
      this._imageList.Images.SetKeyName(13, "Blob_16_d.png");
      this._imageList.Images.SetKeyName(14, "Blob_16_h.png");
      this._imageList.Images.SetKeyName(15, "Blob_16_n.png");
      this._imageList.Images.SetKeyName(16, "Bool_16_d.png");
      this._imageList.Images.SetKeyName(17, "Bool_16_h.png");
      this._imageList.Images.SetKeyName(18, "Bool_16_n.png");
      this._imageList.Images.SetKeyName(19, "DateTime_16_d.png");
      this._imageList.Images.SetKeyName(20, "DateTime_16_h.png");
      this._imageList.Images.SetKeyName(21, "DateTime_16_n.png");
      this._imageList.Images.SetKeyName(22, "Float_16_d.png");
      this._imageList.Images.SetKeyName(23, "Float_16_h.png");
      this._imageList.Images.SetKeyName(24, "Float_16_n.png");
      this._imageList.Images.SetKeyName(25, "Int_16_d.png");
      this._imageList.Images.SetKeyName(26, "Int_16_h.png");
      this._imageList.Images.SetKeyName(27, "Int_16_n.png");
      this._imageList.Images.SetKeyName(28, "String_16_d.png");
      this._imageList.Images.SetKeyName(29, "String_16_h.png");
      this._imageList.Images.SetKeyName(30, "String_16_n.png");
      this._imageList.Images.SetKeyName(31, "Text_16_d.png");
      this._imageList.Images.SetKeyName(32, "Text_16_h.png");
      this._imageList.Images.SetKeyName(33, "Decimal_16_n.png");
      this._imageList.Images.SetKeyName(34, "Decimal_16_d.png");
      this._imageList.Images.SetKeyName(35, "Decimal_16_h.png");
      // 
      // splitContainer2
      // 
      this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainer2.Location = new System.Drawing.Point(0, 0);
      this.splitContainer2.Name = "splitContainer2";
      this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer2.Panel1
      // 
      this.splitContainer2.Panel1.Controls.Add(this._statementCountLabel);
      this.splitContainer2.Panel1.Controls.Add(this._delimiterTextBox);
      this.splitContainer2.Panel1.Controls.Add(this.label1);
      this.splitContainer2.Panel1.Controls.Add(this._runQueryButton);
      this.splitContainer2.Panel1.Controls.Add(this._queryTextBox);
      // 
      // splitContainer2.Panel2
      // 
      this.splitContainer2.Panel2.Controls.Add(this._resultTabControl);
      this.splitContainer2.Size = new System.Drawing.Size(578, 580);
      this.splitContainer2.SplitterDistance = 144;
      this.splitContainer2.TabIndex = 1;
      // 
      // _statementCountLabel
      // 
      this._statementCountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._statementCountLabel.AutoSize = true;
      this._statementCountLabel.Location = new System.Drawing.Point(421, 86);
      this._statementCountLabel.Name = "_statementCountLabel";
      this._statementCountLabel.Size = new System.Drawing.Size(67, 13);
      this._statementCountLabel.TabIndex = 5;
      this._statementCountLabel.Text = "0 statements";
      // 
      // _delimiterTextBox
      // 
      this._delimiterTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._delimiterTextBox.Location = new System.Drawing.Point(421, 59);
      this._delimiterTextBox.Name = "_delimiterTextBox";
      this._delimiterTextBox.Size = new System.Drawing.Size(149, 20);
      this._delimiterTextBox.TabIndex = 4;
      this._delimiterTextBox.Text = "GO";
      this._delimiterTextBox.TextChanged += new System.EventHandler(this._delimiterTextBox_TextChanged);
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(421, 43);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(96, 13);
      this.label1.TabIndex = 3;
      this.label1.Text = "Statement delimiter";
      // 
      // _runQueryButton
      // 
      this._runQueryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._runQueryButton.Location = new System.Drawing.Point(421, 3);
      this._runQueryButton.Name = "_runQueryButton";
      this._runQueryButton.Size = new System.Drawing.Size(149, 23);
      this._runQueryButton.TabIndex = 2;
      this._runQueryButton.Text = "Run";
      this._runQueryButton.UseVisualStyleBackColor = true;
      this._runQueryButton.Click += new System.EventHandler(this._runQueryButton_Click);
      // 
      // _queryTextBox
      // 
      this._queryTextBox.AcceptsTab = true;
      this._queryTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._queryTextBox.Language = null;
      this._queryTextBox.Location = new System.Drawing.Point(4, 3);
      this._queryTextBox.Name = "_queryTextBox";
      this._queryTextBox.Size = new System.Drawing.Size(411, 134);
      this._queryTextBox.TabIndex = 1;
      this._queryTextBox.Text = "";
      this._queryTextBox.TextChanged += new System.EventHandler(this._queryTextBox_TextChanged);
      // 
      // _resultTabControl
      // 
      this._resultTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this._resultTabControl.Location = new System.Drawing.Point(0, 0);
      this._resultTabControl.Name = "_resultTabControl";
      this._resultTabControl.SelectedIndex = 0;
      this._resultTabControl.Size = new System.Drawing.Size(574, 428);
      this._resultTabControl.TabIndex = 0;
      // 
      // QueryControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer1);
      this.Name = "QueryControl";
      this.Size = new System.Drawing.Size(773, 580);
      this.Load += new System.EventHandler(this.QueryControl_Load);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.splitContainer2.Panel1.ResumeLayout(false);
      this.splitContainer2.Panel1.PerformLayout();
      this.splitContainer2.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
      this.splitContainer2.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.SplitContainer splitContainer2;
    private System.Windows.Forms.Label _statementCountLabel;
    private System.Windows.Forms.TextBox _delimiterTextBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button _runQueryButton;
    private SYVAZOTextEditor.TextEditor _queryTextBox;
    private System.Windows.Forms.TabControl _resultTabControl;
    private System.Windows.Forms.TreeView _schemaTreeView;
    private System.Windows.Forms.ImageList _imageList;
  }
}
