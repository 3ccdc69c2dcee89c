using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Marshal.Schema;
using Marshal.Schema.VisualizeRelations;
using Marshal.Schema.VisualizeRelations.Common;
using Marshal.Schema.VisualizeRelations.Lines;
using Marshal.Schema.VisualizeRelations.Lines.Endpoints;
using Marshal.Schema.VisualizeRelations.Objects;
using Marshal.Tests.Schema;
using Xunit;

namespace Marshal.Tests.Diagram
{
    /// <summary>
    /// Each test builds its own graph from a freshly loaded copy of the cached schema, so moves and
    /// selections in one test never reach another.
    /// </summary>
    public class DiagramTests
    {
        /// <summary>
        /// Gives the tests the mouse handlers.
        /// </summary>
        class MouseGraph : Graph
        {
            public void Mouse(string what, int x, int y)
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                // Any word other than "down" or "move" is sent as a button release.
                if (what == "down") OnMouseDown(e); else if (what == "move") OnMouseMove(e); else OnMouseUp(e);
            }
        }

        /// <summary>
        /// The bitmap is drawn and thrown away only so that box layout, line paths and endpoint
        /// locations are computed before the tests read them.
        /// </summary>
        static Graph Show(string table, Graph g = null)
        {
            // A MouseGraph can be passed in so the mouse handlers act on the displayed tables.
            g = g ?? new Graph();
            g.Display(SchemaData.Load().FindTable(table), Graph.DrawingMode.ERD, false);
            GraphImage.GraphContentAsBitmap(g).Dispose();
            return g;
        }

        /// <summary>
        /// Single throws unless exactly one line touches the named table, so this suits only tables
        /// joined once to the shown one.
        /// </summary>
        static Line LineTo(Graph g, string table) =>
            g.Lines.Single(l => l.Endpoint1.Node.Name == table || l.Endpoint2.Node.Name == table);

        [Fact]
        public void DisplayDrawsOneBoxPerForeignKeyWithItsErdSymbols()
        {
            Graph g = Show("sales.orders");
            // Referenced tables come before the shown table, referencing tables after it.
            Assert.Equal(new[] { "GraphTableFkOut sales.customer", "GraphTable sales.orders", "GraphTableFkIn sales.invoice", "GraphTableFkIn sales.order_line" },
                g.Objects.Select(o => o.GetType().Name + " " + o.Name));
            Assert.Equal(3, g.Lines.Count);
            // Endpoint1 is at the referenced table: 1, or 0..1 for a nullable key; Endpoint2 at the
            // referencing one: 0..1 for a unique key, else 0..N.
            Assert.Equal(new[] { "sales.customer Erd_1 Right", "sales.orders Erd_0N Left" }, Ends(LineTo(g, "sales.customer")));
            Assert.Equal(new[] { "sales.orders Erd_1 Right", "sales.invoice Erd_01 Left" }, Ends(LineTo(g, "sales.invoice")));
            // The key from order_line to product is nullable, which gives 0..1 at the product end.
            Assert.Equal(new[] { "sales.product Erd_01 Right", "sales.order_line Erd_0N Left" }, Ends(LineTo(Show("sales.order_line"), "sales.product")));
            foreach (Line l in g.Lines)
            {
                Assert.True(((EndpointErd)l.Endpoint1).Path.PointCount > 0 && ((EndpointErd)l.Endpoint2).Path.PointCount > 0, "symbols drawn");
                // The referenced end sits on the right edge of its box, and strictly between its
                // top and bottom corners.
                Assert.Equal(l.Endpoint1.Node.Right, l.Endpoint1.Location.X);
                Assert.InRange(l.Endpoint1.Location.Y, l.Endpoint1.Node.Top + 1, l.Endpoint1.Node.Bottom - 1);
                // The midpoint of the first segment must hit-test as part of the line.
                Assert.True(l.InBounds(Geometry.Center(Point.Round(l.Path.PathPoints[0]), Point.Round(l.Path.PathPoints[1]))));
            }
            // The two lines leaving the right side of orders are spread along it, upper box first.
            Assert.True(LineTo(g, "sales.invoice").Endpoint1.Location.Y < LineTo(g, "sales.order_line").Endpoint1.Location.Y);
            Rectangle content = g.ContentBounds();
            // The graph keeps a 20 pixel margin past the content, for example content ending at
            // 500 gives a width of 520.
            Assert.Equal(new Size(content.Right + 20, content.Bottom + 20), g.Size);
        }

        [Fact]
        public void ParallelRelationsJoinBothBoxesAndFollowAMove()
        {
            Graph g = Show("sales.orders");
            Line first = LineTo(g, "sales.customer");
            // A second relation between the same two boxes, given the foreign-key box first.
            Line second = new LineRelation(first.Endpoint1.Node, first.Endpoint2.Node);
            Assert.Same(first.Endpoint2.Node, second.Endpoint2.Node);
            // Both lines get the same sides, so the second runs parallel to the first.
            second.Endpoint1.NodeSide = first.Endpoint1.NodeSide;
            second.Endpoint2.NodeSide = first.Endpoint2.NodeSide;
            GraphImage.GraphContentAsBitmap(g).Dispose();
            Assert.Equal(second.Endpoint2.Location, Point.Round(second.Path.PathPoints.Last()));
            // Moving the referencing box must drag the end of every line attached to it.
            first.Endpoint2.Node.Y += 40;
            GraphImage.GraphContentAsBitmap(g).Dispose();
            Assert.Equal(second.Endpoint2.Location, Point.Round(second.Path.PathPoints.Last()));
        }

        static string[] Ends(Line l) => new[] { l.Endpoint1, l.Endpoint2 }.Select(e => e.Node.Name + " " + e.GetType().Name + " " + e.NodeSide).ToArray();

        [Fact]
        public void AlignSpaceAndLayerSelectedBoxes()
        {
            Graph g = Show("sales.orders");
            // In object order these are customer, invoice and order_line.
            GraphObject[] b = g.Objects.Where(o => o.Name != "sales.orders").ToArray();
            Action<Action> run = op =>
            {
                // The boxes are reset before each operation, so every rule starts from the same
                // layout.
                b[0].Rect = new Rectangle(10, 10, 100, 50);
                b[1].Rect = new Rectangle(200, 100, 150, 80);
                b[2].Rect = new Rectangle(400, 30, 60, 120);
                op();
            };
            g.Select(b[0], false);
            g.Select(b[1], true);
            g.Select(b[2], true);
            Assert.Equal(b, g.ListSelected());
            // Aligned to the first selected box.
            var rules = new (Action, Func<GraphObject, int>, int)[] {
                (g.AlignLeftSides, o => o.Left, 10), (g.AlignRightSides, o => o.Right, 110), (g.AlignHorizontalCenter, o => o.X + o.Width / 2, 60),
                (g.AlignTopSides, o => o.Top, 10), (g.AlignBottomSides, o => o.Bottom, 60), (g.AlignVerticalCenter, o => o.Y + o.Height / 2, 35) };
            foreach (var (op, edge, value) in rules)
            {
                run(op);
                Assert.All(b, o => Assert.Equal(value, edge(o)));
            }
            run(g.SpaceHorizontalEvenly);
            // The outer boxes stay where they are and the gaps become equal: the span 10..460
            // minus widths 310 leaves 140, so the gap is 70 and the middle box starts at
            // 110+70=180.
            Assert.Equal(new[] { 10, 180, 400 }, b.Select(o => o.X));
            run(g.SpaceVerticalEvenly);
            // Ordered by position the boxes run b0, b2, b1. The span 10..180 minus heights 250
            // gives gaps of -40, so b2 lands at 10+50-40=20 and heights are kept.
            Assert.Equal(new[] { 10, 100, 20 }, b.Select(o => o.Y));
            Assert.Equal(new[] { 50, 80, 120 }, b.Select(o => o.Height));

            // Selecting an already selected box with true removes it, which leaves b0 and b2
            // selected.
            g.Select(b[1], true);
            g.BringSelectedObjectsToFront();
            Assert.Equal(new[] { b[0], b[2] }, g.Objects.Skip(2));
            g.SendSelectedObjectsToBack();
            Assert.Equal(new[] { b[0], b[2] }, g.Objects.Take(2));
        }

        [Fact]
        public void FitContentAndDefaultSize()
        {
            Graph g = Show("sales.order_line");
            GraphObject box = g.Objects.Single(o => o.Name == "sales.order_line");
            // The box is made too small so FitContent has to grow it.
            box.Rect = new Rectangle(30, 40, 60, 20);
            g.Select(box, false);
            g.FitContent();
            using (Bitmap bm = new Bitmap(1, 1))
            using (Graphics gr = Graphics.FromImage(bm))
            {
                // The width covers the widest attribute line, yet stays at most 200.
                Assert.InRange(box.Width, gr.MeasureString("product_variant int2", box.TextFont).Width, 200);
                Assert.Equal("product_variant int2", GraphObject.FitSubString(gr, box.AttributesRect.Width, box.TextFont, "product_variant int2"));
                // Text too wide for 60 pixels is cut and ends in "...".
                Assert.EndsWith("...", GraphObject.FitSubString(gr, 60, box.TextFont, "product_variant int2"));
            }
            // order_line has five columns, so the attribute area holds five lines and is less than
            // six lines high.
            Assert.InRange(box.AttributesRect.Height, 5 * box.TextFont.Height, 6 * box.TextFont.Height - 1);
            g.MakeDefaultSize();
            // The location is kept and the size is reset to 150 by 150.
            Assert.Equal(new Rectangle(30, 40, 150, 150), box.Rect);
        }

        [Fact]
        public void MouseSelectsMovesAndResizes()
        {
            MouseGraph g = (MouseGraph)Show("sales.invoice", new MouseGraph());
            // MouseUp is still raised for the test handler on each of the three releases.
            int ups = 0;
            g.MouseUp += (s, e) => ups++;
            GraphObject box = g.Objects[1];
            Rectangle r = box.Rect;
            // Pressing inside the box and dragging by (40,20) moves the box by the same amount.
            g.Mouse("down", r.X + 30, r.Y + 30);
            g.Mouse("move", r.X + 70, r.Y + 50);
            g.Mouse("up", r.X + 70, r.Y + 50);
            Assert.Equal(new[] { box }, g.ListSelected());
            Assert.Equal(new Point(r.X + 40, r.Y + 20), box.Rect.Location);
            r = box.Rect;
            // Pressing the bottom right corner resizes instead of moving.
            g.Mouse("down", r.Right, r.Bottom);
            g.Mouse("move", r.Right + 50, r.Bottom - 200);
            g.Mouse("up", r.Right + 50, r.Bottom - 200);
            // Dragging 200 pixels up would make the height negative, so it is held at 30.
            Assert.Equal(new Rectangle(r.X, r.Y, r.Width + 50, 30), box.Rect);
            Assert.Equal(box.Right + 20, g.Width);
            // A click on empty space clears the selection.
            g.Mouse("down", 2, 2);
            g.Mouse("up", 2, 2);
            Assert.Empty(g.ListSelected());
            Assert.Equal(3, ups);
        }

        [Fact]
        public void UCVisualizeRelationsShowsAlignsAndSwitchesTables()
        {
            using (Form form = new Form())
            {
                UCVisualizeRelations uc = new UCVisualizeRelations { Dock = DockStyle.Fill };
                form.Controls.Add(uc);
                // The form is shown so the control and its children get created as on screen.
                form.Show();
                DBSchema schema = SchemaData.Load();
                uc.Display(schema, schema.FindTable("sales.orders"));
                Graph g = uc.Controls.OfType<Panel>().Single().Controls.OfType<Graph>().Single();
                ToolStrip bar = uc.Controls.OfType<ToolStrip>().Single();
                ToolStripItem alignLefts = bar.Items.Cast<ToolStripItem>().Single(i => i.Text == "Align left Sides");
                Assert.Equal(4, g.Objects.Count);
                Assert.False(alignLefts.Enabled);
                g.Select(g.Objects[0], false);
                g.Select(g.Objects[2], true);
                // After selecting from code, SetupMenus refreshes which toolbar items are enabled.
                uc.SetupMenus();
                Assert.True(alignLefts.Enabled);
                alignLefts.PerformClick();
                // The left sides align to the first selected box.
                Assert.Equal(g.Objects[0].X, g.Objects[2].X);

                ToolStripComboBox tables = bar.Items.OfType<ToolStripComboBox>().Single();
                // The table list holds quoted qualified names.
                Assert.Equal("\"sales\".\"orders\"", tables.SelectedItem);
                tables.SelectedItem = "\"sales\".\"invoice\"";
                Assert.Equal(new[] { "sales.orders", "sales.invoice" }, g.Objects.Select(o => o.Name));
            }
        }

        [Fact]
        public void ImagesAndDocumentation()
        {
            Graph g = Show("sales.orders");
            using (Bitmap bm = GraphImage.GraphContentAsBitmap(g))
            {
                // The bitmap adds a 10 pixel margin on every side of the content.
                Assert.Equal(Rectangle.Inflate(g.ContentBounds(), 10, 10).Size, bm.Size);
                // The middle row must cross a box, drawn with this fill colour.
                Assert.Contains(Color.LightGoldenrodYellow.ToArgb(), Enumerable.Range(0, bm.Width).Select(x => bm.GetPixel(x, bm.Height / 2).ToArgb()));
                MemoryStream wmf = new MemoryStream();
                GraphImage.Save(bm, ImageFormat.Wmf, wmf);
                byte[] b = wmf.ToArray();
                // Placeable key, bounds, and the file size in words after the placeable header.
                Assert.Equal(0x9AC6CDD7, BitConverter.ToUInt32(b, 0));
                Assert.Equal(new[] { bm.Width, bm.Height }, new[] { BitConverter.ToInt16(b, 10), BitConverter.ToInt16(b, 12) }.Select(s => (int)s));
                Assert.Equal((b.Length - 22) / 2, BitConverter.ToInt32(b, 28));
            }

            Table orders = SchemaData.Load().FindTable("sales.orders");
            // Documentation describes columns, indexes and keys, so the table is loaded first.
            orders.Load();
            string html = orders.Documentation();
            foreach (string section in new[] { "class=\"db-table\"", "db-table-columns-title", "db-table-indexes-title", "db-table-fkout-title", "db-table-fkin-title" })
                Assert.Contains(section, html);
            // The diagram is embedded as a base64 PNG data URI.
            byte[] png = Convert.FromBase64String(Regex.Match(html, "data:image/png;base64,([^\"]+)").Groups[1].Value);
            // The data ends with the PNG end chunk, with nothing after it.
            Assert.Equal(new byte[] { 0x49, 0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82 }, png.Skip(png.Length - 8));
            using (Image image = Image.FromStream(new MemoryStream(png)))
                Assert.True(image.Width > 600);
        }
    }
}
