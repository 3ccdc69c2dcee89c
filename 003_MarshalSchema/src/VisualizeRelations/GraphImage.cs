using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Marshal.Schema.VisualizeRelations
{
    /// <summary>
    /// The diagram as an image: cropped to its boxes, saved to a file or stream, or copied to the
    /// clipboard.
    /// </summary>
    public static class GraphImage
    {
        private const int Border = 10;

        /// <summary>
        /// The boxes and lines on white, cropped to the boxes with a 10 pixel border, without the
        /// selection.
        /// </summary>
        public static Bitmap GraphContentAsBitmap(Graph graph)
        {
            Rectangle bounds = graph.ContentBounds();
            bounds.Inflate(Border, Border);
            Bitmap bm = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics g = Graphics.FromImage(bm))
            {
                g.Clear(Color.White);
                g.TranslateTransform(-bounds.X, -bounds.Y);
                graph.PaintContent(g, false);
            }
            return bm;
        }

        public static void Save(Bitmap bm, ImageFormat format, Stream stream)
        {
            bm.Save(stream, format);
        }

        /// <summary>
        /// Asks for a file name, starting with the suggested one, and saves the diagram there.
        /// </summary>
        public static void SaveGraphContentAs(Graph graph, ImageFormat format, string suggestedName)
        {
            string extension = Path.GetExtension(suggestedName);
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.FileName = string.Join("_", suggestedName.Split(Path.GetInvalidFileNameChars()));
                dialog.DefaultExt = extension;
                dialog.Filter = string.Format("{0} image (*{1})|*{1}|All files (*.*)|*.*", format, extension);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    using (Bitmap bm = GraphContentAsBitmap(graph))
                    using (FileStream stream = File.Create(dialog.FileName))
                    {
                        Save(bm, format, stream);
                    }
                }
            }
        }

        public static void CopyToClipboardAsWmf(Graph graph)
        {
            MemoryStream stream = new MemoryStream();
            Save(GraphContentAsBitmap(graph), ImageFormat.Wmf, stream);
            stream.Position = 0;
            Clipboard.SetDataObject(new DataObject(DataFormats.MetafilePict, stream), true);
        }

        public static void CopyToClipboardAsBmp(Graph graph)
        {
            Clipboard.SetImage(GraphContentAsBitmap(graph));
        }
    }
}
