using System;
using System.Drawing;
using System.Windows.Forms;
using Marshal.SQLUtility.Ctrl;

namespace SQLUtilityExample
{
    /// <summary>
    /// Hosts the SQL utility control: a menu for its public calls and a status line for its
    /// progress reports.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Mono's System.Data lacks the ODBC metadata resource; the stand-in in stubs/ supplies it.
            OdbcMetaData.OdbcMetaDataResource.Install();
            // Called before any control is created, since visual styles reach only controls made
            // afterwards.
            Application.EnableVisualStyles();

            SQLControl sqlControl = new SQLControl { Dock = DockStyle.Fill };
            ToolStripStatusLabel status = new ToolStripStatusLabel();
            // DoEvents repaints the label at once, so reports made during long work on the UI
            // thread show; other pending input is handled then too.
            sqlControl.ReportStatusCallback = text => { status.Text = text; Application.DoEvents(); };

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("New query tab", null, (s, e) => sqlControl.InsertNewQueryTab(""));
            file.DropDownItems.Add("Close tab", null, (s, e) => sqlControl.RemoveSelectedQueryTab());
            file.DropDownItems.Add("Save as text file...", null, (s, e) => sqlControl.SaveAsTextFile());
            file.DropDownItems.Add("Save schema...", null, (s, e) => sqlControl.SaveSchema());
            file.DropDownItems.Add("Flush schema", null, (s, e) => sqlControl.FlushSchema());
            ToolStripMenuItem view = new ToolStripMenuItem("View");
            view.DropDownItems.Add("Tables and views", null, (s, e) => sqlControl.ListTablesAndViews());
            view.DropDownItems.Add("Find column", null, (s, e) => sqlControl.ViewFindColumnTab());
            view.DropDownItems.Add("Messages", null, (s, e) => sqlControl.ViewMessages());
            view.DropDownItems.Add("Start", null, (s, e) => sqlControl.ViewStartTab());
            menu.Items.Add(file);
            menu.Items.Add(view);

            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(status);

            Form form = new Form { Text = "SQL utility", ClientSize = new Size(1100, 750) };
            // Added first: docking lays out the last-added controls first, so the menu and status
            // strip take their edges and the Fill control gets the rest.
            form.Controls.Add(sqlControl);
            form.Controls.Add(menu);
            form.Controls.Add(statusStrip);
            // Lets the form route Alt and menu shortcut keys to this strip.
            form.MainMenuStrip = menu;
            Application.Run(form);
        }
    }
}
