/*
 * A window that shows one string in a read-only, scrollable monospace box; the caller sets
 * CellContent, then shows it over its parent.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Marshal.SQLUtility.Ctrl
{
    /// <summary>
    /// Shows the text of a result cell, read only.
    /// </summary>
    public class FrmCellContent : Form
    {
        private TextBox _contentTextBox;

        public FrmCellContent()
        {
            _contentTextBox = new TextBox();
            _contentTextBox.Multiline = true;
            _contentTextBox.ReadOnly = true;
            _contentTextBox.ScrollBars = ScrollBars.Both;
            // Without wrapping, long lines keep their layout and scroll sideways instead.
            _contentTextBox.WordWrap = false;
            _contentTextBox.Dock = DockStyle.Fill;
            _contentTextBox.Font = new Font(FontFamily.GenericMonospace, 9);

            Text = "Cell content";
            ClientSize = new Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(_contentTextBox);
        }

        /// <summary>
        /// Reads and writes the text box's text itself, so the form keeps no separate copy.
        /// </summary>
        public string CellContent
        {
            get { return _contentTextBox.Text; }
            set { _contentTextBox.Text = value; }
        }
    }
}
