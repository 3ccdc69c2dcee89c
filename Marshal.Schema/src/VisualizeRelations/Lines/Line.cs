/*
 * Models a relation line between two table nodes and lays it out as a three-segment orthogonal
 * route. The constructor picks each end's cardinality mark from the foreign key's nullability and
 * uniqueness. Each Paint rebuilds the route from the endpoints' current sides and locations, draws
 * it, and draws both marks on top. Lines leaving the same side of a node toward the same other
 * node are shifted apart, and Bounds, InBounds, InRegion and DistanceFormPath hit-test the last
 * built route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Marshal.Schema.VisualizeRelations.Objects;
using Marshal.Schema.VisualizeRelations.Lines.Endpoints;
using Marshal.Schema.VisualizeRelations.Common;

namespace Marshal.Schema.VisualizeRelations.Lines
{
  public class Line
  {
    protected GraphicsPath _path = new GraphicsPath();
    public GraphicsPath Path { get { return _path; } set { _path = value; } }

    protected Point _center = Point.Empty;
    public Point Center { get { return _center; } set { _center = value; } }

    protected Endpoint _endpoint1;
    public Endpoint Endpoint1 { get { return _endpoint1; } }

    protected Endpoint _endpoint2;
    public Endpoint Endpoint2 { get { return _endpoint2; } }

    protected const int _selfDist = 6;
    public int SelfDist { get { return _selfDist; } }
    protected const int _boundsWidth = 3;
    public int BoundsWidth { get { return _boundsWidth; } }
    #region constructors
    /// <summary>
    /// Whichever argument is a GraphTableFk becomes the FK node and the other the plain table; if
    /// both are, g1 is the FK node. If no FK node with a key and a partner table is found, both
    /// endpoints stay null.
    /// </summary>
    public Line( GraphObject g1, GraphObject g2 )
    {
      //create endpoints
      GraphTableFk fkTable = g1 is GraphTableFk ? g1 as GraphTableFk : g2 as GraphTableFk;
      GraphTable graphTable = g1 is GraphTable && g1 != fkTable ? g1 as GraphTable : g2 as GraphTable;
      if (fkTable != null && fkTable.Fk != null && graphTable != null)
      {
        // Both branches give Endpoint1 a one or zero-or-one mark by nullability and Endpoint2 a
        // many or zero-or-one mark by uniqueness; for GraphTableFkIn the FK node gets Endpoint2,
        // for GraphTableFkOut it gets Endpoint1.
        if (fkTable is GraphTableFkIn)
        {
          _endpoint1 = fkTable.Fk.IsFkNullable() ? (Endpoint)new Erd_01( graphTable, this ) : new Erd_1( graphTable, this );
          _endpoint2 = fkTable.Fk.IsFkUnique() ? (Endpoint)new Erd_01( fkTable, this ) : new Erd_0N( fkTable, this );
        }
        else if (fkTable is GraphTableFkOut)
        {
          _endpoint1 = fkTable.Fk.IsFkNullable() ? (Endpoint)new Erd_01( fkTable, this ) : new Erd_1( fkTable, this );
          _endpoint2 = fkTable.Fk.IsFkUnique() ? (Endpoint)new Erd_01( graphTable, this ) : new Erd_0N( graphTable, this );
        }
      }
    }
    #endregion constructors

    #region bounds
    /// <summary>
    /// One hit rectangle per route segment, 2 * BoundsWidth + 1 = 7 px thick; a segment whose ends
    /// share X is vertical, any other is taken as horizontal at the first point's Y, which fits the
    /// orthogonal routes built below. Example: (10,5)-(10,25) gives (7,5,7,20).
    /// </summary>
    public virtual List<RectangleF> Bounds()
    {
      List<RectangleF> bounds = new List<RectangleF>();
      for (int i = 1; i < Path.PathPoints.Length; i++)
      {
        PointF prev = Path.PathPoints[i - 1];
        PointF cur = Path.PathPoints[i];
        if (prev.X == cur.X)
          bounds.Add(new RectangleF(prev.X - BoundsWidth, Math.Min(prev.Y, cur.Y), 2 * BoundsWidth + 1, Math.Abs(prev.Y - cur.Y)));
        else
          bounds.Add(new RectangleF(Math.Min(prev.X, cur.X), prev.Y - BoundsWidth, Math.Abs(prev.X - cur.X), 2 * BoundsWidth + 1));
      }
      return bounds;
    }

    public bool InBounds( Point pt )
    {
      foreach (RectangleF rect in Bounds())
      {
        if (rect.Contains( pt ))
          return true;
      }
      return false;
    }

    /// <summary>
    /// A line counts only when both endpoint locations lie inside rect.
    /// </summary>
    public bool InRegion( Rectangle rect )
    {
      return rect.Contains( Endpoint1.Location ) && rect.Contains( Endpoint2.Location );
    }
    #endregion

    /// <summary>
    /// Perpendicular distance from the point to the infinite line through the two points, truncated
    /// to int; the points must differ. Example: (0,0)-(10,0) and (5,3): |10 * -3| / 10 = 3.
    /// </summary>
    public int DistanceFromLine( double x1, double y1, double x2, double y2, double ptX, double ptY )
    {
      return (int)Math.Abs( ((x2 - x1) * (y1 - ptY) - (x1 - ptX) * (y2 - y1)) / Math.Sqrt( (x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1) ) );
    }

    /// <summary>
    /// Smallest distance to any route segment, skipping zero-length ones; Int32.MaxValue when the
    /// route has fewer than two distinct points.
    /// </summary>
    public int DistanceFormPath( Point pt )
    {
      int minDist = Int32.MaxValue;
      for (int i = 1; i < Path.PathPoints.Length; i++)
      {
        PointF prev = Path.PathPoints[i - 1];
        PointF cur = Path.PathPoints[i];
        if (prev.X != cur.X || prev.Y != cur.Y)
        {
          int curDist = DistanceFromLine( prev.X, prev.Y, cur.X, cur.Y, pt.X, pt.Y );
          if (curDist < minDist)
            minDist = curDist;
        }
      }

      return minDist;
    }

    /// <summary>
    /// Routes p1 to p2 as out, across and in: for Left or Right the middle leg is vertical at the X
    /// halfway between the locations, for Top or Bottom horizontal at the halfway Y. shift moves
    /// that leg, signed by p1's side and by which node centre lies lower or further right. The
    /// leg's midpoint becomes the line's Center; any other side yields an empty path.
    /// </summary>
    protected GraphicsPath CreateLinePath( Endpoint p1, Endpoint p2, int shift )
    {
      GraphicsPath path = new GraphicsPath();
      if (p1.NodeSide == NodeSide.Right || p1.NodeSide == NodeSide.Left)
      {
        int x = (p1.NodeSide == NodeSide.Left ? -1
        : 1) * (Geometry.Center( p1.Node.Rect ).Y > Geometry.Center( p2.Node.Rect ).Y ? 1 : -1)
        * shift
        + (p1.NodeSide == NodeSide.Right ?
        p1.Location.X + (p2.Location.X - p1.Location.X) / 2
        : p2.Location.X + (p1.Location.X - p2.Location.X) / 2);
        // Example: p1 Right at (100,50), p2 at (200,150), shift 0: x = 150, route
        // (100,50)-(150,50)-(150,150)-(200,150), Center (150,100).
        path.AddLine( p1.Location, new Point( x, p1.Location.Y ) );
        path.AddLine( new Point( x, p1.Location.Y ), new Point( x, p2.Location.Y ) );
        path.AddLine( new Point( x, p2.Location.Y ), p2.Location );
        p1.Line.Center = Geometry.Center( new Point( x, p1.Location.Y ), new Point( x, p2.Location.Y ) );
      }
      else if (p1.NodeSide == NodeSide.Top || p1.NodeSide == NodeSide.Bottom)
      {
        int y = (p1.NodeSide == NodeSide.Top ? -1
        : 1) * (Geometry.Center( p1.Node.Rect ).X > Geometry.Center( p2.Node.Rect ).X ? 1 : -1)
        * shift
        + (p1.NodeSide == NodeSide.Bottom ?
        p1.Location.Y + (p2.Location.Y - p1.Location.Y) / 2
        : p2.Location.Y + (p1.Location.Y - p2.Location.Y) / 2);
        path.AddLine( p1.Location, new Point( p1.Location.X, y ) );
        path.AddLine( new Point( p1.Location.X, y ), new Point( p2.Location.X, y ) );
        path.AddLine( new Point( p2.Location.X, y ), p2.Location );
        p1.Line.Center = Geometry.Center( new Point( p1.Location.X, y ), new Point( p2.Location.X, y ) );
      }
      return path;
    }

    /// <summary>
    /// Only a LineRelation is rebuilt. With exactly one matching endpoint on Endpoint1's side, this
    /// line is laid out unshifted; with several, each matching line is laid out with its own shift;
    /// with none, the path is left as it was. Old paths are disposed before replacement.
    /// </summary>
    public void CreateLinePath()
    {
      if (Endpoint1.Line is LineRelation)
      {
        List<Endpoint> intersectionLines = new List<Endpoint>();
        foreach (Endpoint e in Endpoint1.Node.GetEndpoints( Endpoint1.NodeSide ))
        {
          if (e.Node == Endpoint1.Node && e.OppositeEndpoint.Node == Endpoint2.Node)
          {
            intersectionLines.Add( e );
          }
        }
        if (intersectionLines.Count == 1)
        {
          Path.Dispose();
          Path = CreateLinePath( Endpoint1, Endpoint2, 0 );
        }
        else
        {
          //on the same side there is two or more lines between the same two nodes
          for (int i = 0; i < intersectionLines.Count; i++)
          {
            // Every line is laid out again, so moved nodes are picked up. With 3 lines the shifts
            // are -12, 0 and 12; with 2 they are -12 and 0.
            intersectionLines[i].Line.Path.Dispose();
            intersectionLines[i].Line.Path = CreateLinePath
              (
                intersectionLines[i].Line.Endpoint1,
                intersectionLines[i].Line.Endpoint2,
                2 * (i - intersectionLines.Count / 2) * SelfDist
              );
          }
        }
      }
    }

    #region paint
    /// <summary>
    /// The route is rebuilt on every call so moved nodes are followed, and the line is drawn before
    /// the marks so their white fill lies on top.
    /// </summary>
    public virtual void Paint( Graphics g, Pen p )
    {
      SmoothingMode prev = g.SmoothingMode;
      g.SmoothingMode = SmoothingMode.AntiAlias;
      CreateLinePath();
      if (Path.PointCount > 0)
        g.DrawPath( p, Path );
      Endpoint1.Paint( g, p );
      Endpoint2.Paint( g, p );
      g.SmoothingMode = prev;
    }

    public virtual void Highlight(Graphics g)
    {
      // Repaints the line and marks in a 2 px red pen and highlights both nodes; the pen is
      // disposed afterwards.
      using(Pen newPen = new Pen(Color.Red, 2)) {
        Paint(g, newPen);
        Endpoint1.Node.Highlight(g);
        Endpoint2.Node.Highlight(g);
      }
    }

    public virtual void Paint( Graphics g )
    {
      Paint( g, Pens.Black );
    }
    #endregion
  }
}
