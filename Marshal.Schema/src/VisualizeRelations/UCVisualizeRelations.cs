/*
 * A WinForms user control that draws a table's relations in a Graph inside a scrolling panel. Its
 * toolstrip lets the user pick a table, align, layer, space and resize the selected objects,
 * print, save the drawing as an image file, or copy it to the clipboard. The Graph is only created
 * in the Load handler, so Display, Clear and the toolbar handlers need Load to have run first.
 * Display fills the table combo from a schema and selects the requested table. SetupMenus, called
 * after each mouse-up on the graph, enables the layout buttons according to how many objects are
 * selected.
 */
using Marshal.Schema.Properties;
using Marshal.Schema.VisualizeRelations.Objects;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
namespace Marshal.Schema.VisualizeRelations
{
    public class UCVisualizeRelations : System.Windows.Forms.UserControl
    {
        #region VisualizeRelations

        public UCVisualizeRelations()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Schema whose tables currently fill the combo box. Display compares it by reference to
        /// skip refilling, and the combo handler looks tables up in it. It is null until the first
        /// Display and again after Clear.
        /// </summary>
        private DBSchema _schema;
        /// <summary>
        /// Created in the Load handler and null before it; only SetupMenus checks for null.
        /// </summary>
        private Graph _graph;
        /// <summary>
        /// Set only while Display moves the combo selection in code, so the combo's
        /// SelectedIndexChanged handler does not draw the same table a second time.
        /// </summary>
        private bool _preventEvent;

        /// <summary>
        /// Hosts the Graph in the panel, sized once from the panel's size at load time. The panel's
        /// AutoScroll lets the user scroll a drawing that grows beyond it.
        /// </summary>
        private void UCVisualizeRelations_Load(object sender, System.EventArgs e)
        {
            _graph = new Graph();
            _graph.Location = new System.Drawing.Point(0, 0);
            _graph.Size = new System.Drawing.Size(_graphPanel.Width, _graphPanel.Height);
            _graph.BackColor = System.Drawing.Color.White;
            // Mouse-up is where the graph's selection is re-read, so the toolbar follows clicks
            // and drag-selections.
            _graph.MouseUp += new MouseEventHandler(Graph_MouseUp);
            _graphPanel.BackColor = Color.White;
            _graphPanel.Controls.Add(_graph);
        }

        /// <summary>
        /// Button thresholds: aligning needs at least 2 selected objects, even spacing needs at
        /// least 3, and layering or resizing needs at least 1. For example, 2 selected objects
        /// enable the align buttons but leave both spacing buttons disabled. It does nothing before
        /// Load has created the graph.
        /// </summary>
        public void SetupMenus()
        {
            if (_graph != null)
            {
                System.Collections.Generic.List<GraphObject> selectedObjects = _graph.ListSelected();
                _alignBottomsToolStripButton.Enabled = (selectedObjects.Count > 1);
                _alignCentersToolStripButton.Enabled = (selectedObjects.Count > 1);
                _alignLeftSidesToolStripButton.Enabled = (selectedObjects.Count > 1);
                _alignMiddlesToolStripButton.Enabled = (selectedObjects.Count > 1);
                _alignRightSidesToolStripButton.Enabled = (selectedObjects.Count > 1);
                _alignTopsToolStripButton.Enabled = (selectedObjects.Count > 1);
                _bringToFrontToolStripButton.Enabled = (selectedObjects.Count >= 1);
                _hSpacingToolStripButton.Enabled = (selectedObjects.Count > 2);
                _origSizeToolStripButton.Enabled = (selectedObjects.Count >= 1);
                _fitContentToolStripButton.Enabled = (selectedObjects.Count >= 1);
                _sendToBackToolStripButton.Enabled = (selectedObjects.Count >= 1);
                _vSpacingToolStripButton.Enabled = (selectedObjects.Count > 2);
            }
        }

        private void Graph_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            SetupMenus();
        }

        /// <summary>
        /// The layout handlers below only forward to the graph. They rely on SetupMenus having
        /// disabled them when too few objects are selected, and they do not refresh the buttons
        /// afterwards.
        /// </summary>
        private void _alignLeftSidesToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.AlignLeftSides();
        }

        private void _alignRightSidesToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.AlignRightSides();
        }

        private void _alignCentersToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.AlignHorizontalCenter();
        }

        private void _alignTopsToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.AlignTopSides();
        }

        private void _alignBottomsToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.AlignBottomSides();
        }

        private void _alignMiddlesToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.AlignVerticalCenter();
        }

        private void _bringToFrontToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.BringSelectedObjectsToFront();
        }

        private void _sendToBackToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.SendSelectedObjectsToBack();
        }

        private void _hSpacingToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.SpaceHorizontalEvenly();
        }

        private void _vSpacingToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.SpaceVerticalEvenly();
        }

        private void _origSizeToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.MakeDefaultSize();
        }

        private void _fitContentToolStripButton_Click(object sender, System.EventArgs e)
        {
            _graph.FitContent();
        }

        /// <summary>
        /// Convenience overload that uses the table's own schema. A null table is ignored.
        /// </summary>
        public void Display(TableSchema table, Graph.DrawingMode mode = Graph.DrawingMode.ERD, bool historic = false)
        {
            if (table != null)
            {
                Display(table.DBSchema, table, mode, historic);
            }
        }

        /// <summary>
        /// Refills the combo only when a different schema object arrives, then selects the table's
        /// entry and draws it. With a schema but no table, only the combo is refreshed and the
        /// graph keeps its current drawing.
        /// </summary>
        public void Display(DBSchema schema, TableSchema table = null, Graph.DrawingMode mode = Graph.DrawingMode.ERD, bool historic = false)
        {
            if (schema != null)
            {
                if (schema != _schema)
                {
                    _tablesToolStripComboBox.Items.Clear();
                    foreach (Table t in schema.Tables)
                    {
                        // Entries are the names with schema, as strings. The same form is matched
                        // below and passed to FindTable by the combo handler.
                        _tablesToolStripComboBox.Items.Add(t.NameWithSchema(true));
                    }
                    _schema = schema;
                }
                if (table != null)
                {
                    for (int i = 0; i < _tablesToolStripComboBox.Items.Count; i++)
                    {
                        // Case-insensitive match, and the first matching entry wins. If no entry
                        // matches, the combo keeps its old selection, but the table is still
                        // drawn.
                        if (_tablesToolStripComboBox.Items[i] != null && _tablesToolStripComboBox.Items[i] is string &&
                            string.Compare(_tablesToolStripComboBox.Items[i] as string, table.NameWithSchema(true), true) == 0)
                        {
                            // Setting SelectedIndex raises SelectedIndexChanged at once. The flag
                            // stops that handler from redrawing the table in ERD mode and
                            // discarding the caller's mode and historic arguments.
                            _preventEvent = true;
                            _tablesToolStripComboBox.SelectedIndex = i;
                            _preventEvent = false;
                            break;
                        }
                    }
                    _graph.Display(table, mode, historic);
                    // A new drawing changes what is selected, so the button states are recomputed.
                    SetupMenus();
                }
            }
        }

        /// <summary>
        /// Clearing _schema makes the next Display refill the combo, even when it is given the same
        /// schema object.
        /// </summary>
        public void Clear()
        {
            _tablesToolStripComboBox.Items.Clear();
            _schema = null;
            _graph.Clear(Graph.DrawingMode.ERD, false);
        }

        /// <summary>
        /// Draws the table the user picked, looked up by its displayed name. It always uses ERD
        /// mode, not historic. It is skipped when no schema is loaded or when Display itself
        /// changed the selection.
        /// </summary>
        private void _tablesToolStripComboBox_SelectedIndexChanged(object sender,
            System.EventArgs e)
        {
            if (_schema != null && !_preventEvent)
            {
                _graph.Display(_schema.FindTable(_tablesToolStripComboBox.Items[_tablesToolStripComboBox.SelectedIndex].ToString(), true),
                    Graph.DrawingMode.ERD, false);
            }
        }

        /// <summary>
        /// Each print action wraps the current graph in a new PrintControl.
        /// </summary>
        private void _printSetupToolStripButton_Click(object sender, System.EventArgs e)
        {
            PrintControl printControl = new PrintControl(_graph);
            printControl.ShowPageSettings();
        }

        private void _printPreviewToolStripButton_Click(object sender, System.EventArgs e)
        {
            PrintControl printControl = new PrintControl(_graph);
            printControl.ShowPreview();
        }

        private void _printToolStripButton_Click(object sender, System.EventArgs e)
        {
            PrintControl printControl = new PrintControl(_graph);
            printControl.ShowPrintDialog();
        }

        #endregion VisualizeRelations

        #region SaveAsImage

        /// <summary>
        /// The suggested file name is the selected table's text plus the format's extension, for
        /// example "Orders" becomes "Orders.wmf". When nothing is selected (index -1), it falls
        /// back to "Relations". The other save handlers below follow the same pattern.
        /// </summary>
        private void _saveAsImageWmf(object sender, System.EventArgs e)
        {
            GraphImage.SaveGraphContentAs(_graph, System.Drawing.Imaging.ImageFormat.Wmf,
                ((_tablesToolStripComboBox.SelectedIndex >= 0 ? _tablesToolStripComboBox.Items[_tablesToolStripComboBox.SelectedIndex].ToString() : null) ?? "Relations") + ".wmf");
        }

        private void _saveAsImageBmp(object sender, System.EventArgs e)
        {
            GraphImage.SaveGraphContentAs(_graph, System.Drawing.Imaging.ImageFormat.Bmp,
                ((_tablesToolStripComboBox.SelectedIndex >= 0 ? _tablesToolStripComboBox.Items[_tablesToolStripComboBox.SelectedIndex].ToString() : null) ?? "Relations") + ".bmp");
        }

        private void _saveAsImageTiff(object sender, System.EventArgs e)
        {
            GraphImage.SaveGraphContentAs(_graph, System.Drawing.Imaging.ImageFormat.Tiff,
                ((_tablesToolStripComboBox.SelectedIndex >= 0 ? _tablesToolStripComboBox.Items[_tablesToolStripComboBox.SelectedIndex].ToString() : null) ?? "Relations") + ".tif");
        }

        private void _saveAsImagePng(object sender, System.EventArgs e)
        {
            GraphImage.SaveGraphContentAs(_graph, System.Drawing.Imaging.ImageFormat.Png,
                ((_tablesToolStripComboBox.SelectedIndex >= 0 ? _tablesToolStripComboBox.Items[_tablesToolStripComboBox.SelectedIndex].ToString() : null) ?? "Relations") + ".png");
        }

        private void _saveAsImageGif(object sender, System.EventArgs e)
        {
            GraphImage.SaveGraphContentAs(_graph, System.Drawing.Imaging.ImageFormat.Gif,
                ((_tablesToolStripComboBox.SelectedIndex >= 0 ? _tablesToolStripComboBox.Items[_tablesToolStripComboBox.SelectedIndex].ToString() : null) ?? "Relations") + ".gif");
        }

        /// <summary>
        /// Clipboard failures are caught and shown to the user in a message box, unlike the save
        /// handlers, which have no catch.
        /// </summary>
        private void _copyToClipboardAsWmf(object sender, System.EventArgs e)
        {
            try
            {
                GraphImage.CopyToClipboardAsWmf(_graph);
            }
            catch (System.Exception x)
            {
                System.Windows.Forms.MessageBox.Show(x.Message, "Copy to clipboard failed");
            }
        }

        private void _copyToClipboardAsBmp(object sender, System.EventArgs e)
        {
            try
            {
                GraphImage.CopyToClipboardAsBmp(_graph);
            }
            catch (System.Exception x)
            {
                System.Windows.Forms.MessageBox.Show(x.Message, "Copy to clipboard failed");
            }
        }

        #endregion SaveAsImage

        /// <summary>
        /// Disposes the designer container. The base call disposes the child controls, including
        /// the graph, which sits inside the panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// Uses the DropDownList style, so only listed table names can be chosen. Its items are
        /// filled by Display, not by the designer.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox _tablesToolStripComboBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton _alignLeftSidesToolStripButton;
        private System.Windows.Forms.ToolStripButton _alignRightSidesToolStripButton;
        private System.Windows.Forms.ToolStripButton _alignCentersToolStripButton;
        private System.Windows.Forms.ToolStripButton _alignTopsToolStripButton;
        private System.Windows.Forms.ToolStripButton _alignBottomsToolStripButton;
        private System.Windows.Forms.ToolStripButton _alignMiddlesToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton _bringToFrontToolStripButton;
        private System.Windows.Forms.ToolStripButton _sendToBackToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton _hSpacingToolStripButton;
        private System.Windows.Forms.ToolStripButton _vSpacingToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton _origSizeToolStripButton;
        /// <summary>
        /// Fills the space below the toolstrip and scrolls its single child, the graph.
        /// </summary>
        private System.Windows.Forms.Panel _graphPanel;
        private System.Windows.Forms.ToolStripButton _fitContentToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton _printSetupToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton _printToolStripButton;
        private System.Windows.Forms.ToolStripButton _printPreviewToolStripButton;
        private System.Windows.Forms.ToolStripDropDownButton _saveAsImageToolStripDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem windowsMetafileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bmpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tiffToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pngToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gifToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton _copyToClipboardToolStripDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem asWindowsMetafileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asBitmapToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;

        /// <summary>
        /// Designer-generated layout and event wiring. The order of the toolstrip items is the
        /// order shown on screen. The panel is added before the toolstrip because WinForms docks
        /// controls in reverse z-order. This lets the toolstrip take the top edge first, and the
        /// Fill panel then gets the rest. Reversing the two Add calls would let the panel sit under
        /// the toolstrip.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._saveAsImageToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.windowsMetafileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bmpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tiffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pngToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gifToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this._copyToClipboardToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.asWindowsMetafileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asBitmapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this._printToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._printSetupToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._printPreviewToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this._tablesToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._alignLeftSidesToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._alignRightSidesToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._alignCentersToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._alignTopsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._alignBottomsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._alignMiddlesToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._bringToFrontToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._sendToBackToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this._hSpacingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._vSpacingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this._origSizeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._fitContentToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._graphPanel = new System.Windows.Forms.Panel();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._saveAsImageToolStripDropDownButton,
            this.toolStripSeparator7,
            this._copyToClipboardToolStripDropDownButton,
            this.toolStripSeparator6,
            this._printToolStripButton,
            this._printSetupToolStripButton,
            this._printPreviewToolStripButton,
            this.toolStripSeparator5,
            this._tablesToolStripComboBox,
            this.toolStripSeparator1,
            this._alignLeftSidesToolStripButton,
            this._alignRightSidesToolStripButton,
            this._alignCentersToolStripButton,
            this._alignTopsToolStripButton,
            this._alignBottomsToolStripButton,
            this._alignMiddlesToolStripButton,
            this.toolStripSeparator2,
            this._bringToFrontToolStripButton,
            this._sendToBackToolStripButton,
            this.toolStripSeparator3,
            this._hSpacingToolStripButton,
            this._vSpacingToolStripButton,
            this.toolStripSeparator4,
            this._origSizeToolStripButton,
            this._fitContentToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(949, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // _saveAsImageToolStripDropDownButton
            // 
            this._saveAsImageToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._saveAsImageToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.windowsMetafileToolStripMenuItem,
            this.bmpToolStripMenuItem,
            this.tiffToolStripMenuItem,
            this.pngToolStripMenuItem,
            this.gifToolStripMenuItem});
            this._saveAsImageToolStripDropDownButton.Image = global::Marshal.Schema.Properties.Resources.SaveSelection;
            this._saveAsImageToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._saveAsImageToolStripDropDownButton.Name = "_saveAsImageToolStripDropDownButton";
            this._saveAsImageToolStripDropDownButton.Size = new System.Drawing.Size(29, 22);
            this._saveAsImageToolStripDropDownButton.Text = "Save as Image";
            // 
            // windowsMetafileToolStripMenuItem
            // 
            this.windowsMetafileToolStripMenuItem.Name = "windowsMetafileToolStripMenuItem";
            this.windowsMetafileToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.windowsMetafileToolStripMenuItem.Text = "Windows Metafile";
            this.windowsMetafileToolStripMenuItem.Click += new System.EventHandler(this._saveAsImageWmf);
            // 
            // bmpToolStripMenuItem
            // 
            this.bmpToolStripMenuItem.Name = "bmpToolStripMenuItem";
            this.bmpToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.bmpToolStripMenuItem.Text = "Bmp";
            this.bmpToolStripMenuItem.Click += new System.EventHandler(this._saveAsImageBmp);
            // 
            // tiffToolStripMenuItem
            // 
            this.tiffToolStripMenuItem.Name = "tiffToolStripMenuItem";
            this.tiffToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.tiffToolStripMenuItem.Text = "Tiff";
            this.tiffToolStripMenuItem.Click += new System.EventHandler(this._saveAsImageTiff);
            // 
            // pngToolStripMenuItem
            // 
            this.pngToolStripMenuItem.Name = "pngToolStripMenuItem";
            this.pngToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.pngToolStripMenuItem.Text = "Png";
            this.pngToolStripMenuItem.Click += new System.EventHandler(this._saveAsImagePng);
            // 
            // gifToolStripMenuItem
            // 
            this.gifToolStripMenuItem.Name = "gifToolStripMenuItem";
            this.gifToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.gifToolStripMenuItem.Text = "Gif";
            this.gifToolStripMenuItem.Click += new System.EventHandler(this._saveAsImageGif);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // _copyToClipboardToolStripDropDownButton
            // 
            this._copyToClipboardToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._copyToClipboardToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.asWindowsMetafileToolStripMenuItem,
            this.asBitmapToolStripMenuItem});
            this._copyToClipboardToolStripDropDownButton.Image = global::Marshal.Schema.Properties.Resources.Copy;
            this._copyToClipboardToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._copyToClipboardToolStripDropDownButton.Name = "_copyToClipboardToolStripDropDownButton";
            this._copyToClipboardToolStripDropDownButton.Size = new System.Drawing.Size(29, 22);
            this._copyToClipboardToolStripDropDownButton.Text = "Copy to Clipboard";
            // 
            // asWindowsMetafileToolStripMenuItem
            // 
            this.asWindowsMetafileToolStripMenuItem.Name = "asWindowsMetafileToolStripMenuItem";
            this.asWindowsMetafileToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.asWindowsMetafileToolStripMenuItem.Text = "As Windows Metafile";
            this.asWindowsMetafileToolStripMenuItem.Click += new System.EventHandler(this._copyToClipboardAsWmf);
            // 
            // asBitmapToolStripMenuItem
            // 
            this.asBitmapToolStripMenuItem.Name = "asBitmapToolStripMenuItem";
            this.asBitmapToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.asBitmapToolStripMenuItem.Text = "As Bitmap";
            this.asBitmapToolStripMenuItem.Click += new System.EventHandler(this._copyToClipboardAsBmp);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // _printToolStripButton
            // 
            this._printToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._printToolStripButton.Image = global::Marshal.Schema.Properties.Resources.PrintDialog;
            this._printToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._printToolStripButton.Name = "_printToolStripButton";
            this._printToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._printToolStripButton.Text = "Print";
            this._printToolStripButton.Click += new System.EventHandler(this._printToolStripButton_Click);
            // 
            // _printSetupToolStripButton
            // 
            this._printSetupToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._printSetupToolStripButton.Image = global::Marshal.Schema.Properties.Resources.PrintSetup;
            this._printSetupToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._printSetupToolStripButton.Name = "_printSetupToolStripButton";
            this._printSetupToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._printSetupToolStripButton.Text = "Page Setup";
            this._printSetupToolStripButton.Click += new System.EventHandler(this._printSetupToolStripButton_Click);
            // 
            // _printPreviewToolStripButton
            // 
            this._printPreviewToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._printPreviewToolStripButton.Image = global::Marshal.Schema.Properties.Resources.PrintPreviewDialogControl;
            this._printPreviewToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._printPreviewToolStripButton.Name = "_printPreviewToolStripButton";
            this._printPreviewToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._printPreviewToolStripButton.Text = "Print Preview";
            this._printPreviewToolStripButton.Click += new System.EventHandler(this._printPreviewToolStripButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // _tablesToolStripComboBox
            // 
            this._tablesToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tablesToolStripComboBox.DropDownWidth = 250;
            this._tablesToolStripComboBox.Name = "_tablesToolStripComboBox";
            this._tablesToolStripComboBox.Size = new System.Drawing.Size(150, 25);
            this._tablesToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this._tablesToolStripComboBox_SelectedIndexChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _alignLeftSidesToolStripButton
            // 
            this._alignLeftSidesToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._alignLeftSidesToolStripButton.Image = global::Marshal.Schema.Properties.Resources.AlignLefts;
            this._alignLeftSidesToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._alignLeftSidesToolStripButton.Name = "_alignLeftSidesToolStripButton";
            this._alignLeftSidesToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._alignLeftSidesToolStripButton.Text = "Align left Sides";
            this._alignLeftSidesToolStripButton.Click += new System.EventHandler(this._alignLeftSidesToolStripButton_Click);
            // 
            // _alignRightSidesToolStripButton
            // 
            this._alignRightSidesToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._alignRightSidesToolStripButton.Image = global::Marshal.Schema.Properties.Resources.AlignRights;
            this._alignRightSidesToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._alignRightSidesToolStripButton.Name = "_alignRightSidesToolStripButton";
            this._alignRightSidesToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._alignRightSidesToolStripButton.Text = "Align right Sides";
            this._alignRightSidesToolStripButton.Click += new System.EventHandler(this._alignRightSidesToolStripButton_Click);
            // 
            // _alignCentersToolStripButton
            // 
            this._alignCentersToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._alignCentersToolStripButton.Image = global::Marshal.Schema.Properties.Resources.CenterInFormHorizontallyExp;
            this._alignCentersToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._alignCentersToolStripButton.Name = "_alignCentersToolStripButton";
            this._alignCentersToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._alignCentersToolStripButton.Text = "Align Centers";
            this._alignCentersToolStripButton.Click += new System.EventHandler(this._alignCentersToolStripButton_Click);
            // 
            // _alignTopsToolStripButton
            // 
            this._alignTopsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._alignTopsToolStripButton.Image = global::Marshal.Schema.Properties.Resources.AlignTops;
            this._alignTopsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._alignTopsToolStripButton.Name = "_alignTopsToolStripButton";
            this._alignTopsToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._alignTopsToolStripButton.Text = "Align Tops";
            this._alignTopsToolStripButton.Click += new System.EventHandler(this._alignTopsToolStripButton_Click);
            // 
            // _alignBottomsToolStripButton
            // 
            this._alignBottomsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._alignBottomsToolStripButton.Image = global::Marshal.Schema.Properties.Resources.AlignBottoms;
            this._alignBottomsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._alignBottomsToolStripButton.Name = "_alignBottomsToolStripButton";
            this._alignBottomsToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._alignBottomsToolStripButton.Text = "Align Bottoms";
            this._alignBottomsToolStripButton.Click += new System.EventHandler(this._alignBottomsToolStripButton_Click);
            // 
            // _alignMiddlesToolStripButton
            // 
            this._alignMiddlesToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._alignMiddlesToolStripButton.Image = global::Marshal.Schema.Properties.Resources.CenterInFormVerticallyExp;
            this._alignMiddlesToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._alignMiddlesToolStripButton.Name = "_alignMiddlesToolStripButton";
            this._alignMiddlesToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._alignMiddlesToolStripButton.Text = "Align middles";
            this._alignMiddlesToolStripButton.ToolTipText = "Align middles";
            this._alignMiddlesToolStripButton.Click += new System.EventHandler(this._alignMiddlesToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // _bringToFrontToolStripButton
            // 
            this._bringToFrontToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._bringToFrontToolStripButton.Image = global::Marshal.Schema.Properties.Resources.BringtoFront;
            this._bringToFrontToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._bringToFrontToolStripButton.Name = "_bringToFrontToolStripButton";
            this._bringToFrontToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._bringToFrontToolStripButton.Text = "Bring to Front";
            this._bringToFrontToolStripButton.Click += new System.EventHandler(this._bringToFrontToolStripButton_Click);
            // 
            // _sendToBackToolStripButton
            // 
            this._sendToBackToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._sendToBackToolStripButton.Image = global::Marshal.Schema.Properties.Resources.SendtoBack;
            this._sendToBackToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._sendToBackToolStripButton.Name = "_sendToBackToolStripButton";
            this._sendToBackToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._sendToBackToolStripButton.Text = "Send to Back";
            this._sendToBackToolStripButton.Click += new System.EventHandler(this._sendToBackToolStripButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // _hSpacingToolStripButton
            // 
            this._hSpacingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._hSpacingToolStripButton.Image = global::Marshal.Schema.Properties.Resources.SpaceAcross;
            this._hSpacingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._hSpacingToolStripButton.Name = "_hSpacingToolStripButton";
            this._hSpacingToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._hSpacingToolStripButton.Text = "Horizontal spacing - Make equal";
            this._hSpacingToolStripButton.Click += new System.EventHandler(this._hSpacingToolStripButton_Click);
            // 
            // _vSpacingToolStripButton
            // 
            this._vSpacingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._vSpacingToolStripButton.Image = global::Marshal.Schema.Properties.Resources.SpaceDown;
            this._vSpacingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._vSpacingToolStripButton.Name = "_vSpacingToolStripButton";
            this._vSpacingToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._vSpacingToolStripButton.Text = "Vertical spacing - Make equal";
            this._vSpacingToolStripButton.Click += new System.EventHandler(this._vSpacingToolStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // _origSizeToolStripButton
            // 
            this._origSizeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._origSizeToolStripButton.Image = global::Marshal.Schema.Properties.Resources.ZoomToWidth;
            this._origSizeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._origSizeToolStripButton.Name = "_origSizeToolStripButton";
            this._origSizeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._origSizeToolStripButton.Text = "Make selected objects original size";
            this._origSizeToolStripButton.Click += new System.EventHandler(this._origSizeToolStripButton_Click);
            // 
            // _fitContentToolStripButton
            // 
            this._fitContentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._fitContentToolStripButton.Image = global::Marshal.Schema.Properties.Resources.ZoomToFit;
            this._fitContentToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._fitContentToolStripButton.Name = "_fitContentToolStripButton";
            this._fitContentToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._fitContentToolStripButton.Text = "Fit table Content";
            this._fitContentToolStripButton.Click += new System.EventHandler(this._fitContentToolStripButton_Click);
            // 
            // _graphPanel
            // 
            this._graphPanel.AutoScroll = true;
            this._graphPanel.BackColor = System.Drawing.Color.White;
            this._graphPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._graphPanel.Location = new System.Drawing.Point(0, 25);
            this._graphPanel.Name = "_graphPanel";
            this._graphPanel.Size = new System.Drawing.Size(949, 589);
            this._graphPanel.TabIndex = 3;
            // 
            // UCVisualizeRelations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._graphPanel);
            this.Controls.Add(this.toolStrip1);
            this.Name = "UCVisualizeRelations";
            this.Size = new System.Drawing.Size(949, 614);
            this.Load += new System.EventHandler(this.UCVisualizeRelations_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer
    }
}
