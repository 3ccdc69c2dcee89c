using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Marshal.SQLUtility.Ctrl
{
    /// <summary>
    /// Writes grid data to a text file with the separator the user picks: a tab for text files,
    /// a comma for CSV files (preselected by the file name). OK writes the file and closes.
    /// </summary>
    public class FrmSaveAsText : Form
    {
        private ComboBox _separatorComboBox;
        private string _fileName;
        private List<List<string>> _data;

        public FrmSaveAsText()
        {
            Label separatorLabel = new Label();
            separatorLabel.Text = "Separator:";
            separatorLabel.Location = new Point(12, 15);
            separatorLabel.AutoSize = true;

            _separatorComboBox = new ComboBox();
            _separatorComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _separatorComboBox.Items.AddRange(new object[] { "Tab", "Comma" });
            _separatorComboBox.Location = new Point(90, 12);
            _separatorComboBox.Width = 150;

            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.Location = new Point(84, 50);
            okButton.Click += new EventHandler(_okButton_Click);

            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.Location = new Point(165, 50);
            cancelButton.DialogResult = DialogResult.Cancel;

            Text = "Save as text";
            ClientSize = new Size(252, 85);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.AddRange(new Control[] { separatorLabel, _separatorComboBox, okButton, cancelButton });
        }

        /// <summary>
        /// The first row of data holds the column headers.
        /// </summary>
        public void Init(string fileName, List<List<string>> data)
        {
            _fileName = fileName;
            _data = data;
            _separatorComboBox.SelectedIndex = string.Compare(Path.GetExtension(fileName), ".csv", true) == 0 ? 1 : 0;
        }

        /// <summary>
        /// A value holding the separator, a quote or a line break is quoted, with its quotes
        /// doubled; null is written as an empty value.
        /// </summary>
        private static string ToText(List<List<string>> data, char separator)
        {
            StringBuilder sb = new StringBuilder();
            foreach (List<string> row in data)
            {
                List<string> values = new List<string>();
                foreach (string value in row)
                {
                    string v = value ?? "";
                    values.Add(v.IndexOfAny(new char[] { separator, '"', '\r', '\n' }) >= 0 ? "\"" + v.Replace("\"", "\"\"") + "\"" : v);
                }
                sb.Append(string.Join(separator.ToString(), values.ToArray())).Append("\r\n");
            }
            return sb.ToString();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            try
            {
                File.WriteAllText(_fileName, ToText(_data, _separatorComboBox.SelectedIndex == 1 ? ',' : '\t'), Encoding.UTF8);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Save as text failed");
            }
        }
    }
}
