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

        /// <summary>
        /// GDI+ has no WMF encoder (.NET writes PNG instead, Mono throws), so a WMF is written
        /// here: a placeable metafile holding the bitmap as one StretchDIB record.
        /// </summary>
        public static void Save(Bitmap bm, ImageFormat format, Stream stream)
        {
            if (!format.Equals(ImageFormat.Wmf))
            {
                bm.Save(stream, format);
                return;
            }
            // The bitmap as a 24 bit bottom-up DIB, rows padded to 4 bytes.
            int stride = (bm.Width * 3 + 3) / 4 * 4;
            byte[] dib = new byte[40 + stride * bm.Height];
            BitConverter.GetBytes(40).CopyTo(dib, 0);
            BitConverter.GetBytes(bm.Width).CopyTo(dib, 4);
            BitConverter.GetBytes(bm.Height).CopyTo(dib, 8);
            BitConverter.GetBytes((short)1).CopyTo(dib, 12);
            BitConverter.GetBytes((short)24).CopyTo(dib, 14);
            for (int y = 0; y < bm.Height; y++)
                for (int x = 0; x < bm.Width; x++)
                {
                    Color c = bm.GetPixel(x, y);
                    int i = 40 + (bm.Height - 1 - y) * stride + 3 * x;
                    dib[i] = c.B;
                    dib[i + 1] = c.G;
                    dib[i + 2] = c.R;
                }
            short w = (short)bm.Width, h = (short)bm.Height;
            int stretchWords = 14 + dib.Length / 2;
            BinaryWriter o = new BinaryWriter(stream);
            // Placeable header: key, bounds in pixels at 96 per inch, checksum of its ten words.
            short checksum = 0;
            foreach (short word in new short[] { unchecked((short)0xCDD7), unchecked((short)0x9AC6), 0, 0, 0, w, h, 96, 0, 0 })
            {
                o.Write(word);
                checksum ^= word;
            }
            o.Write(checksum);
            // Header (sizes in words), window origin and extent, the StretchDIB (SRCCOPY), end.
            o.Write((short)1); o.Write((short)9); o.Write((short)0x300); o.Write(9 + 5 + 5 + stretchWords + 3);
            o.Write((short)0); o.Write(stretchWords); o.Write((short)0);
            o.Write(5); o.Write((short)0x20B); o.Write((short)0); o.Write((short)0);
            o.Write(5); o.Write((short)0x20C); o.Write(h); o.Write(w);
            o.Write(stretchWords); o.Write((short)0xF43); o.Write((int)CopyPixelOperation.SourceCopy); o.Write((short)0);
            foreach (short word in new short[] { h, w, 0, 0, h, w, 0, 0 })
                o.Write(word);
            o.Write(dib);
            o.Write(3); o.Write((short)0);
            o.Flush();
        }

        /// <summary>
        /// Asks for a file name, starting with the suggested one, and saves the diagram there.
        /// The suggestion loses its identifier quotes (the file dialogs read quotes as a list of
        /// names) and has other characters a file name cannot hold replaced.
        /// </summary>
        public static void SaveGraphContentAs(Graph graph, ImageFormat format, string suggestedName)
        {
            string extension = Path.GetExtension(suggestedName);
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.FileName = string.Join("_", suggestedName.Replace("\"", "").Split(Path.GetInvalidFileNameChars()));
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

        /// <summary>
        /// The metafile as Save writes it (a stream: a Metafile object would be serialized as
        /// WMF by the clipboard, which GDI+ cannot encode) and, for programs that take no
        /// metafile, the bitmap.
        /// </summary>
        public static void CopyToClipboardAsWmf(Graph graph)
        {
            Bitmap bm = GraphContentAsBitmap(graph);
            MemoryStream stream = new MemoryStream();
            Save(bm, ImageFormat.Wmf, stream);
            stream.Position = 0;
            DataObject data = new DataObject(DataFormats.MetafilePict, stream);
            data.SetImage(bm);
            Clipboard.SetDataObject(data, true);
        }

        public static void CopyToClipboardAsBmp(Graph graph)
        {
            Clipboard.SetImage(GraphContentAsBitmap(graph));
        }
    }
}
