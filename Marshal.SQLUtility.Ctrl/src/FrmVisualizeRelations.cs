using System;
using System.Drawing;
using System.Windows.Forms;
using Marshal.Schema;
using Marshal.Schema.VisualizeRelations;

namespace Marshal.SQLUtility.Ctrl
{
    /// <summary>
    /// A window with the relations diagram of a table.
    /// </summary>
    public class FrmVisualizeRelations : Form
    {
        private UCVisualizeRelations _visualizeRelations;
        private DBSchema _schema;
        private Table _table;

        public FrmVisualizeRelations()
        {
            _visualizeRelations = new UCVisualizeRelations();
            _visualizeRelations.Dock = DockStyle.Fill;
            // The control makes its graph in its own Load handler, which runs before this one.
            _visualizeRelations.Load += new EventHandler(_visualizeRelations_Load);

            Text = "Visualize relations";
            ClientSize = new Size(1000, 700);
            Controls.Add(_visualizeRelations);
        }

        public void Init(DBSchema schema, Table table)
        {
            _schema = schema;
            _table = table;
            Text = "Visualize relations: " + table.NameWithSchema(false);
        }

        private void _visualizeRelations_Load(object sender, EventArgs e)
        {
            _visualizeRelations.Display(_schema, _table);
        }
    }
}
