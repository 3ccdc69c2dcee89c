using System;
using System.Data;
using System.Data.Odbc;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Marshal.Schema;

namespace Marshal.SQLUtility.Ctrl
{
    /// <summary>
    /// Shows the rows of one table where one column matches a value: a title naming the table
    /// and column, and the rows found.
    /// </summary>
    public class FindDataControl : UserControl
    {
        public enum FindOperator { Equals, BeginsWith, EndsWith, Contains }

        private Label _titleLabel;
        private DataGridView _resultDataGridView;

        public FindDataControl()
        {
            _titleLabel = new Label();
            _titleLabel.Dock = DockStyle.Top;
            _titleLabel.Font = new Font(Font, FontStyle.Bold);

            _resultDataGridView = new DataGridView();
            _resultDataGridView.Dock = DockStyle.Fill;
            _resultDataGridView.ReadOnly = true;
            _resultDataGridView.AllowUserToAddRows = false;
            _resultDataGridView.AllowUserToDeleteRows = false;
            // Binary columns have no picture to show; their cells stay empty.
            _resultDataGridView.DataError += (sender, e) => { };

            Height = 150;
            Controls.Add(_resultDataGridView);
            Controls.Add(_titleLabel);
        }

        /// <summary>
        /// The value as the column's logical type (Column.RISEDataType), or null when the column
        /// cannot be compared with it: a binary column, or text that is not of the column's type.
        /// </summary>
        internal static QryData ComparableValue(Column column, string value)
        {
            Type type;
            switch (column.RISEDataType.ToLower())
            {
                case "string": case "text": type = typeof(string); break;
                case "int": type = typeof(Int64); break;
                case "decimal": type = typeof(decimal); break;
                case "float": type = typeof(double); break;
                case "datetime": type = typeof(DateTime); break;
                case "bool": type = typeof(bool); break;
                default: return null;
            }
            try
            {
                return new QryData(Convert.ChangeType(value, type, CultureInfo.InvariantCulture), type);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks the value up in the column over ODBC and shows the rows found. BeginsWith,
        /// EndsWith and Contains apply to text columns only. Returns the number of rows found, 0
        /// when the column cannot be compared with the value.
        /// </summary>
        public int Execute(Column column, string value, FindOperator op)
        {
            QryData data = ComparableValue(column, value);
            if (data == null || (op != FindOperator.Equals && data.DataType != typeof(string)))
            {
                return 0;
            }

            string pattern = op == FindOperator.BeginsWith ? "{0}%" : op == FindOperator.EndsWith ? "%{0}" : op == FindOperator.Contains ? "%{0}%" : "{0}";
            DataTable table = new DataTable();
            try
            {
                using (OdbcConnection conn = new OdbcConnection(column.TableSchema.DBSchema.ConnectionString))
                using (OdbcCommand cmd = new OdbcCommand("SELECT * FROM " + column.TableSchema.NameWithSchema(true) + " WHERE " + column.QuotedName + (op == FindOperator.Equals ? " = ?" : " LIKE ?"), conn))
                {
                    cmd.Parameters.Add("value", data.GetOdbcType()).Value = op == FindOperator.Equals ? data.Value : string.Format(pattern, value);
                    conn.Open();
                    new OdbcDataAdapter(cmd).Fill(table);
                }
            }
            catch (Exception)
            {
                return 0;
            }

            _titleLabel.Text = column.TableSchema.NameWithSchema(false) + "." + column.Name + ": " + table.Rows.Count + " row" + (table.Rows.Count != 1 ? "s" : "");
            _resultDataGridView.DataSource = table;
            return table.Rows.Count;
        }
    }
}
