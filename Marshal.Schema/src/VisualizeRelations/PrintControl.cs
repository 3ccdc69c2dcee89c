/*
 * Every dialog method hands the one PrintDocument to a framework dialog, and previewing or
 * printing raises PrintPage. PrintPage renders the graph's content bitmap afresh each time, so it
 * shows the boxes as they stand at that moment. Page settings accepted in the setup dialog go into
 * a static field that all instances share, so later instances start from them.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Marshal.Schema.VisualizeRelations
{
    /// <summary>
    /// Prints the diagram on one page, scaled down to the margins when it is larger, through the
    /// framework's page setup, preview and print dialogs. The page settings are kept for the
    /// next PrintControl.
    /// </summary>
    public class PrintControl
    {
        /// <summary>
        /// Null until a page setup dialog returns OK, so the printer's defaults apply until then.
        /// </summary>
        private static PageSettings _pageSettings;
        private readonly Graph _graph;
        private readonly PrintDocument _document = new PrintDocument();

        public PrintControl(Graph graph)
        {
            _graph = graph;
            _document.DocumentName = "Relations";
            if (_pageSettings != null)
                _document.DefaultPageSettings = _pageSettings;
            _document.PrintPage += PrintPage;
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            using (Bitmap bm = GraphImage.GraphContentAsBitmap(_graph))
            {
                Rectangle margins = e.MarginBounds;
                // The scale is capped at 1, so a small diagram prints at bitmap size; for example,
                // a 1000x500 bitmap on 800x900 margins gives min(0.8, 1.8) = 0.8 and is drawn
                // 800x400.
                float scale = Math.Min(1f, Math.Min((float)margins.Width / bm.Width, (float)margins.Height / bm.Height));
                e.Graphics.DrawImage(bm, margins.X, margins.Y, bm.Width * scale, bm.Height * scale);
            }
            // The whole diagram is scaled onto this page, so no further pages are asked for.
            e.HasMorePages = false;
        }

        public void ShowPageSettings()
        {
            using (PageSetupDialog dialog = new PageSetupDialog())
            {
                dialog.Document = _document;
                if (dialog.ShowDialog() == DialogResult.OK)
                    _pageSettings = _document.DefaultPageSettings;
            }
        }

        public void ShowPreview()
        {
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                dialog.Document = _document;
                dialog.ShowDialog();
            }
        }

        public void ShowPrintDialog()
        {
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = _document;
                if (dialog.ShowDialog() == DialogResult.OK)
                    _document.Print();
            }
        }
    }
}
