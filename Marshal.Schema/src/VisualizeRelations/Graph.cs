using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Marshal.Schema.VisualizeRelations.Common;
using Marshal.Schema.VisualizeRelations.Lines;
using Marshal.Schema.VisualizeRelations.Lines.Endpoints;
using Marshal.Schema.VisualizeRelations.Objects;

namespace Marshal.Schema.VisualizeRelations
{
    /// <summary>
    /// The drawing surface of the relations diagram: a table, the tables its foreign keys lead to
    /// and from, and the lines between them. Boxes can be selected, moved and resized with the
    /// mouse; the control sizes itself to its content.
    /// </summary>
    public class Graph : Control
    {
        public enum DrawingMode { ERD }

        /// <summary>
        /// The box size GraphTable's constructors use.
        /// </summary>
        public static readonly Size BoxSize = new Size(150, 150);
        private const int ContentMargin = 20;
        private const int ColumnGap = 150;
        private const int RowGap = 30;
        private const int MinSize = 30;

        private DrawingMode _mode = DrawingMode.ERD;
        private bool _historic;
        private readonly List<GraphObject> _objects = new List<GraphObject>();
        private readonly List<Line> _lines = new List<Line>();
        private readonly List<GraphObject> _selected = new List<GraphObject>();
        private Line _highlighted;
        private bool _paintSelection = true;

        // Mouse state: the point of the last move, and the box and handle being resized.
        private Point _dragPoint;
        private bool _dragging;
        private GraphObject _resized;
        private DragRect _handle = DragRect.None;
        private Rectangle _resizeStart;

        public Graph()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public DrawingMode Mode => _mode;
        /// <summary>
        /// Kept as the caller gives it; the diagram is drawn the same either way.
        /// </summary>
        public bool Historic => _historic;
        /// <summary>
        /// The boxes, back to front.
        /// </summary>
        public IList<GraphObject> Objects => _objects.AsReadOnly();
        public IList<Line> Lines => _lines.AsReadOnly();

        #region Display

        public void Clear(DrawingMode mode, bool historic)
        {
            _mode = mode;
            _historic = historic;
            _objects.Clear();
            _lines.Clear();
            _selected.Clear();
            _highlighted = null;
            Invalidate();
        }

        /// <summary>
        /// Draws the table in the middle, the tables its foreign keys point to (FkOut) on the left
        /// and the tables whose foreign keys point to it (FkIn) on the right, one box per foreign
        /// key. A null table leaves the graph empty.
        /// </summary>
        public void Display(TableSchema table, DrawingMode mode, bool historic)
        {
            Clear(mode, historic);
            if (table != null)
            {
                table.Load();
                GraphTable main = new GraphTable(this, new Rectangle(Point.Empty, BoxSize), table);
                List<GraphObject> left = new List<GraphObject>();
                List<GraphObject> right = new List<GraphObject>();
                Table t = table as Table;
                if (t != null)
                {
                    foreach (ForeignKey fk in t.FkOut)
                        if (fk != null && fk.PkTable != null)
                        {
                            fk.PkTable.Load();
                            left.Add(new GraphTableFkOut(this, new Rectangle(Point.Empty, BoxSize), fk));
                        }
                    foreach (ForeignKey fk in t.FkIn)
                        if (fk != null && fk.FkTable != null)
                        {
                            fk.FkTable.Load();
                            right.Add(new GraphTableFkIn(this, new Rectangle(Point.Empty, BoxSize), fk));
                        }
                }
                int height = Math.Max(left.Count, right.Count) * (BoxSize.Height + RowGap) - RowGap;
                int x = ContentMargin;
                foreach (List<GraphObject> column in new List<GraphObject>[] { left, new List<GraphObject> { main }, right })
                {
                    if (column.Count == 0)
                        continue;
                    int y = ContentMargin + Math.Max(0, (height - column.Count * (BoxSize.Height + RowGap) + RowGap) / 2);
                    foreach (GraphObject o in column)
                    {
                        o.Rect = new Rectangle(new Point(x, y), BoxSize);
                        y += BoxSize.Height + RowGap;
                        _objects.Add(o);
                        if (o != main)
                            _lines.Add(new LineRelation(main, o));
                    }
                    x += BoxSize.Width + ColumnGap;
                }
            }
            SizeToContent();
        }

        /// <summary>
        /// The union of the boxes, or an empty rectangle when there are none.
        /// </summary>
        public Rectangle ContentBounds()
        {
            Rectangle bounds = Rectangle.Empty;
            foreach (GraphObject o in _objects)
                bounds = bounds.IsEmpty ? o.Rect : Rectangle.Union(bounds, o.Rect);
            return bounds;
        }

        private void SizeToContent()
        {
            Rectangle bounds = ContentBounds();
            Size = new Size(bounds.Right + ContentMargin, bounds.Bottom + ContentMargin);
            Invalidate();
        }

        #endregion Display

        #region Selection and layout

        public List<GraphObject> ListSelected()
        {
            return new List<GraphObject>(_selected);
        }

        /// <summary>
        /// False while an image of the graph is painted, which shows no selection.
        /// </summary>
        internal bool PaintSelection => _paintSelection;

        public bool IsSelected(GraphObject o)
        {
            return _selected.Contains(o);
        }

        /// <summary>
        /// Selects the box; add keeps the current selection, and a second add of a selected box
        /// removes it. A null box with add false clears the selection.
        /// </summary>
        public void Select(GraphObject o, bool add)
        {
            if (!add)
                _selected.Clear();
            if (o != null)
            {
                if (add && _selected.Contains(o))
                    _selected.Remove(o);
                else if (!_selected.Contains(o))
                    _selected.Add(o);
            }
            Invalidate();
        }

        /// <summary>
        /// Moves each selected box but the first, which the others are aligned to.
        /// </summary>
        private void AlignTo(Action<GraphObject, GraphObject> align)
        {
            foreach (GraphObject o in _selected.Skip(1))
                align(_selected[0], o);
            SizeToContent();
        }

        private void SetSizes(Func<GraphObject, Size> size)
        {
            foreach (GraphObject o in _selected)
                o.Rect = new Rectangle(o.Rect.Location, size(o));
            SizeToContent();
        }

        public void AlignLeftSides() { AlignTo((r, o) => o.X = r.Left); }
        public void AlignRightSides() { AlignTo((r, o) => o.X = r.Right - o.Width); }
        public void AlignHorizontalCenter() { AlignTo((r, o) => o.X = r.X + r.Width / 2 - o.Width / 2); }
        public void AlignTopSides() { AlignTo((r, o) => o.Y = r.Top); }
        public void AlignBottomSides() { AlignTo((r, o) => o.Y = r.Bottom - o.Height); }
        public void AlignVerticalCenter() { AlignTo((r, o) => o.Y = r.Y + r.Height / 2 - o.Height / 2); }
        public void MakeDefaultSize() { SetSizes(o => BoxSize); }

        public void FitContent()
        {
            using (Bitmap bm = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bm))
                SetSizes(o => o.ContentSize(g));
        }

        public void BringSelectedObjectsToFront()
        {
            List<GraphObject> selected = _objects.Where(IsSelected).ToList();
            _objects.RemoveAll(IsSelected);
            _objects.AddRange(selected);
            Invalidate();
        }

        public void SendSelectedObjectsToBack()
        {
            List<GraphObject> selected = _objects.Where(IsSelected).ToList();
            _objects.RemoveAll(IsSelected);
            _objects.InsertRange(0, selected);
            Invalidate();
        }

        /// <summary>
        /// Keeps the leftmost and the rightmost box and makes the gaps between the boxes in between
        /// equal.
        /// </summary>
        public void SpaceHorizontalEvenly()
        {
            List<GraphObject> list = _selected.OrderBy(o => o.X).ToList();
            if (list.Count > 2)
            {
                int last = list.Max(o => o.Right);
                int gap = (last - list[0].Left - list.Sum(o => o.Width)) / (list.Count - 1);
                for (int i = 1; i < list.Count - 1; i++)
                    list[i].X = list[i - 1].Right + gap;
                list[list.Count - 1].X = last - list[list.Count - 1].Width;
            }
            SizeToContent();
        }

        public void SpaceVerticalEvenly()
        {
            List<GraphObject> list = _selected.OrderBy(o => o.Y).ToList();
            if (list.Count > 2)
            {
                int last = list.Max(o => o.Bottom);
                int gap = (last - list[0].Top - list.Sum(o => o.Height)) / (list.Count - 1);
                for (int i = 1; i < list.Count - 1; i++)
                    list[i].Y = list[i - 1].Bottom + gap;
                list[list.Count - 1].Y = last - list[list.Count - 1].Height;
            }
            SizeToContent();
        }

        #endregion Selection and layout

        #region Painting

        /// <summary>
        /// Puts each endpoint on the side of its box that faces the other box (left or right when
        /// the boxes stand side by side, top or bottom when one is above the other), then spreads
        /// the endpoints of each side evenly along it, in the order of the boxes they lead to.
        /// </summary>
        private void PlaceEndpoints()
        {
            foreach (Line line in _lines)
            {
                if (line.Endpoint1 == null || line.Endpoint2 == null)
                    continue;
                Rectangle r1 = line.Endpoint1.Node.Rect, r2 = line.Endpoint2.Node.Rect;
                Point c1 = Geometry.Center(r1), c2 = Geometry.Center(r2);
                bool sideBySide = r2.Left >= r1.Right || r1.Left >= r2.Right ||
                    !(r2.Top >= r1.Bottom || r1.Top >= r2.Bottom) && Math.Abs(c2.X - c1.X) >= Math.Abs(c2.Y - c1.Y);
                if (sideBySide)
                {
                    line.Endpoint1.NodeSide = c2.X >= c1.X ? NodeSide.Right : NodeSide.Left;
                    line.Endpoint2.NodeSide = c2.X >= c1.X ? NodeSide.Left : NodeSide.Right;
                }
                else
                {
                    line.Endpoint1.NodeSide = c2.Y >= c1.Y ? NodeSide.Bottom : NodeSide.Top;
                    line.Endpoint2.NodeSide = c2.Y >= c1.Y ? NodeSide.Top : NodeSide.Bottom;
                }
            }
            foreach (GraphObject o in _objects)
            {
                foreach (NodeSide side in new[] { NodeSide.Left, NodeSide.Right, NodeSide.Top, NodeSide.Bottom })
                {
                    bool vertical = side == NodeSide.Left || side == NodeSide.Right;
                    List<Endpoint> endpoints = o.GetEndpoints(side).OrderBy(e =>
                        vertical ? Geometry.Center(e.OppositeEndpoint.Node.Rect).Y : Geometry.Center(e.OppositeEndpoint.Node.Rect).X).ToList();
                    for (int i = 0; i < endpoints.Count; i++)
                    {
                        endpoints[i].Location = vertical
                            ? new Point(side == NodeSide.Left ? o.Left : o.Right, o.Top + (i + 1) * o.Height / (endpoints.Count + 1))
                            : new Point(o.Left + (i + 1) * o.Width / (endpoints.Count + 1), side == NodeSide.Top ? o.Top : o.Bottom);
                    }
                }
            }
        }

        /// <summary>
        /// Paints the lines, then the boxes back to front, then the line under the pointer.
        /// Selection handles are left out when selection is false.
        /// </summary>
        internal void PaintContent(Graphics g, bool selection)
        {
            PlaceEndpoints();
            _paintSelection = selection;
            try
            {
                foreach (Line line in _lines)
                    if (line.Endpoint1 != null && line.Endpoint2 != null)
                        line.Paint(g);
                foreach (GraphObject o in _objects)
                    o.Paint(g, Rectangle.Empty);
                if (selection && _highlighted != null)
                    _highlighted.Highlight(g);
            }
            finally
            {
                _paintSelection = true;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintContent(e.Graphics, true);
        }

        #endregion Painting

        #region Mouse

        private GraphObject ObjectAt(Point pt)
        {
            return _objects.LastOrDefault(o => o.Rect.Contains(pt));
        }

        /// <summary>
        /// A handle of a selected box starts a resize; otherwise a click selects the box under
        /// the pointer (Ctrl adds it or takes it out) and starts moving the selection.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            _dragPoint = e.Location;
            _resized = _selected.LastOrDefault(o => o.HandleAt(e.Location) != DragRect.None);
            if (_resized != null)
            {
                _handle = _resized.HandleAt(e.Location);
                _resizeStart = _resized.Rect;
                return;
            }
            GraphObject o = ObjectAt(e.Location);
            bool add = (ModifierKeys & Keys.Control) == Keys.Control;
            if (add || o == null || !IsSelected(o))
                Select(o, add);
            _dragging = o != null && IsSelected(o);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_resized != null)
            {
                ResizeBox(_resized, _handle, _resizeStart, e.X - _dragPoint.X, e.Y - _dragPoint.Y);
                Invalidate();
            }
            else if (_dragging)
            {
                // The selection is not moved past the top or left edge.
                int dx = Math.Max(e.X - _dragPoint.X, -_selected.Min(o => o.Left));
                int dy = Math.Max(e.Y - _dragPoint.Y, -_selected.Min(o => o.Top));
                foreach (GraphObject o in _selected)
                    o.Rect = new Rectangle(o.X + dx, o.Y + dy, o.Width, o.Height);
                _dragPoint = new Point(_dragPoint.X + dx, _dragPoint.Y + dy);
                Invalidate();
            }
            else
            {
                // A path is empty until the line has been painted.
                Line line = _lines.LastOrDefault(l => l.Path.PointCount > 0 && l.InBounds(e.Location));
                if (line != _highlighted)
                {
                    _highlighted = line;
                    Invalidate();
                }
            }
        }

        private static void ResizeBox(GraphObject o, DragRect handle, Rectangle start, int dx, int dy)
        {
            int left = start.Left, top = start.Top, right = start.Right, bottom = start.Bottom;
            if (handle == DragRect.NW || handle == DragRect.W || handle == DragRect.SW)
                left = Math.Max(0, Math.Min(left + dx, right - MinSize));
            if (handle == DragRect.NE || handle == DragRect.E || handle == DragRect.SE)
                right = Math.Max(right + dx, left + MinSize);
            if (handle == DragRect.NW || handle == DragRect.N || handle == DragRect.NE)
                top = Math.Max(0, Math.Min(top + dy, bottom - MinSize));
            if (handle == DragRect.SW || handle == DragRect.S || handle == DragRect.SE)
                bottom = Math.Max(bottom + dy, top + MinSize);
            o.Rect = Rectangle.FromLTRB(left, top, right, bottom);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_dragging || _resized != null)
                SizeToContent();
            _dragging = false;
            _resized = null;
            base.OnMouseUp(e);
        }

        #endregion Mouse
    }
}
