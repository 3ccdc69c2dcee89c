/*
 * Draws the end marks of relation lines in an entity-relationship diagram. An Endpoint ties one
 * graph node to one Line and registers itself with that node on construction. It also carries the
 * node side and the pixel location where the line meets the node, and OppositeEndpoint finds its
 * partner through the shared Line. The Erd_01, Erd_0N and Erd_1 subclasses rebuild a GraphicsPath
 * from NodeSide and Location on every Paint call, stroke it, then draw the optional label. A mark
 * or label is left out when the gap between the two nodes is too small to hold it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Marshal.Schema.VisualizeRelations.Objects;
using Marshal.Schema.VisualizeRelations.Common;

namespace Marshal.Schema.VisualizeRelations.Lines.Endpoints
{
  #region Endpoint
  public class Endpoint
  {
    /// <summary>
    /// While Undefined, ShouldDrawSymbol returns false and no switch below matches, so neither a
    /// mark nor a label is drawn.
    /// </summary>
    protected NodeSide _nodeSide = NodeSide.Undefined;
    public NodeSide NodeSide { get { return _nodeSide; } set { _nodeSide = value; } }

    protected GraphObject _node;
    public GraphObject Node { get { return _node; } }

    protected string _text = String.Empty;
    public string Text { get { return _text; } set { _text = value; } }

    /// <summary>
    /// Point where the line touches the node edge; every mark and label is placed relative to it.
    /// </summary>
    protected Point _location = Point.Empty;
    public Point Location { get { return _location; } set { _location = value; } }

    protected Line _line;
    public Line Line { get { return _line; } set { _line = value; } }

    /// <summary>
    /// Compares by reference against Endpoint1 and otherwise returns Endpoint1, so it yields the
    /// other end of the same Line; Line must be set.
    /// </summary>
    public Endpoint OppositeEndpoint
    {
      get
      {
        return Line.Endpoint1 != this ? Line.Endpoint1 : Line.Endpoint2;
      }
    }

    /// <summary>
    /// Pixel gap between Location and the start of a mark, and the base unit for label offsets.
    /// </summary>
    protected int _endpointDistance = 12;
    protected int EndpointDistance { get { return _endpointDistance; } set { _endpointDistance = value; } }

    /// <summary>
    /// Vertical gap between a label and the line; Top and Bottom labels use four times it (8 px) as
    /// a sideways offset.
    /// </summary>
    protected const int _textHDist = 2;
    public int TextHDist { get { return _textHDist; } }

    /// <summary>
    /// The endpoint adds itself to the node's endpoint list here, so node must be non-null.
    /// </summary>
    protected Endpoint( GraphObject node, Line line, string text = null )
    {
      _node = node;
      _line = line;
      _text = text;

      _node.AddEndpoint( this );
    }

    /// <summary>
    /// Static fonts shared by every endpoint; the caption font is a bold copy of the system caption
    /// font when that font is not bold and its family has a bold face, otherwise the system font
    /// itself.
    /// </summary>
    protected static Font _textFont = SystemFonts.DefaultFont;
    protected static Font _captionFont = !SystemFonts.CaptionFont.Bold && SystemFonts.CaptionFont.FontFamily.IsStyleAvailable( FontStyle.Bold ) ?
      new Font( SystemFonts.CaptionFont, FontStyle.Bold ) : SystemFonts.CaptionFont;
    public Font TextFont { get { return _textFont; } }
    public Font CaptionFont { get { return _captionFont; } }

    /// <summary>
    /// True when the free gap between this node and the opposite node, measured along the side the
    /// line leaves from, exceeds 2 * dist, leaving room for a mark of size dist at each end.
    /// Example: Left side, this node's left edge 200, opposite right edge 150, dist 24: gap 50 &gt;
    /// 48, so draw.
    /// </summary>
    protected bool ShouldDrawSymbol( int dist )
    {
      switch (NodeSide)
      {
        case NodeSide.Left:
          return Node.Left - OppositeEndpoint.Node.Right > 2 * dist;
        case NodeSide.Right:
          return OppositeEndpoint.Node.Left - Node.Right > 2 * dist;
        case NodeSide.Top:
          return Node.Top - OppositeEndpoint.Node.Bottom > 2 * dist;
        case NodeSide.Bottom:
          return OppositeEndpoint.Node.Top - Node.Bottom > 2 * dist;
        default:
          return false;
      }
    }

    /// <summary>
    /// Null text, the default from the Erd constructors, counts as empty.
    /// </summary>
    protected bool ShouldDrawNodeText { get { return Line != null && !String.IsNullOrEmpty( Text ); } }

    /// <summary>
    /// Walks from outerPoint toward centerPoint until it reaches the circle of radius around
    /// centerPoint, truncating each offset to whole pixels. Returns Point.Empty when the points
    /// share an X or Y, when radius is not positive, or when outerPoint already lies within radius.
    /// </summary>
    protected Point RadialIntersection( Point outerPoint, Point centerPoint, double radius )
    {
      Point ret = Point.Empty;
      double dy = outerPoint.Y - centerPoint.Y;
      double dx = outerPoint.X - centerPoint.X;
      if (dx != 0 && dy != 0 && radius > 0)
      {
        double length = Math.Sqrt( dx * dx + dy * dy ) - radius;
        if (length > 0)
        {
          // Example: outer (13,14), center (10,10), radius 2: dx 3, dy 4, hypotenuse 5, length 3;
          // sin 0.6 and cos 0.8 give offsets 1.8 and 2.4, truncated to 1 and 2, so (12,12). Signs
          // come from dx and dy, not the angle, since Atan spans only half a turn.
          double atan = Math.Atan( dx / dy );
          int x = outerPoint.X + (dx > 0 ? -1 : 1) * Math.Abs( (int)(length * Math.Sin( atan )) );
          int y = outerPoint.Y + (dy > 0 ? -1 : 1) * Math.Abs( (int)(length * Math.Cos( atan )) );
          ret = new Point( x, y );
        }
      }
      return ret;
    }

    /// <summary>
    /// Both overloads draw nothing here; subclasses override them with their mark.
    /// </summary>
    public virtual void Paint( Graphics g ) { }
    public virtual void Paint( Graphics g, Pen p ) { }
  }
  #endregion

  #region EndpointErd
  public class EndpointErd : Endpoint
  {
    /// <summary>
    /// Replaced with a newly built path on each subclass Paint call.
    /// </summary>
    protected GraphicsPath _path = new GraphicsPath();
    public GraphicsPath Path { get { return _path; } set { _path = value; } }

    public EndpointErd( GraphObject node, Line line, string text )
      : base( node, line, text )
    {
    }

    /// <summary>
    /// Places the label beyond the mark, above the line for Left and Right and beside it for Top
    /// and Bottom, only when the node gap fits it at both ends. Example: Left side, text 40 px
    /// wide: the gap must exceed 2 * (24 + 40) = 128 px, and the text starts 64 px left of
    /// Location.
    /// </summary>
    protected virtual void DrawEndpointText( Graphics g )
    {
      if (ShouldDrawNodeText)
      {
        SizeF size = g.MeasureString( Text, TextFont );
        switch (NodeSide)
        {
          case NodeSide.Left:
            if (ShouldDrawSymbol( 2 * EndpointDistance + (int)size.Width ))
              g.DrawString( Text, TextFont, Brushes.Black, new Point( Location.X - 2 * EndpointDistance - (int)size.Width, Location.Y - TextHDist - (int)size.Height ) );
            break;
          case NodeSide.Right:
            if (ShouldDrawSymbol( 2 * EndpointDistance + (int)size.Width ))
              g.DrawString( Text, TextFont, Brushes.Black, new Point( Location.X + 2 * EndpointDistance, Location.Y - TextHDist - (int)size.Height ) );
            break;
          case NodeSide.Top:
            // Top and Bottom size the room by text height, since the label sits along a vertical
            // line.
            if (ShouldDrawSymbol( EndpointDistance + (int)size.Height ))
              g.DrawString( Text, TextFont, Brushes.Black, new Point( Location.X + 4 * TextHDist, Location.Y - EndpointDistance - (int)size.Height ) );
            break;
          case NodeSide.Bottom:
            if (ShouldDrawSymbol( EndpointDistance + (int)size.Height ))
              g.DrawString( Text, TextFont, Brushes.Black, new Point( Location.X + 4 * TextHDist, Location.Y + EndpointDistance ) );
            break;
        }
      }
    }
  }
  #endregion

  #region Erd_01
  /// <summary>
  /// Zero-or-one mark: a white-filled circle on the line.
  /// </summary>
  public class Erd_01 : EndpointErd
  {
    const int _circleRadius = 6;

    public Erd_01( GraphObject node, Line line, string text = null )
      : base( node, line, text )
    {
    }

    int CircleDiameter { get { return 2 * _circleRadius; } }
    int CircleRadius { get { return _circleRadius; } }

    GraphicsPath CreatePath()
    {
      GraphicsPath path = new GraphicsPath();
      // Needs a gap over 2 * (12 + 12) = 48 px; otherwise the path stays empty and Paint skips it.
      if (ShouldDrawSymbol( EndpointDistance + CircleDiameter ))
      {
        Rectangle rect = new Rectangle();
        rect.Width = CircleDiameter;
        rect.Height = CircleDiameter;
        // Example for Left at (100,50): rect (76,44,12,12), so the circle's near edge is
        // EndpointDistance (12 px) from Location.
        switch (NodeSide)
        {
          case NodeSide.Left:
            rect.Y = Location.Y - CircleRadius;
            rect.X = Location.X - CircleDiameter - EndpointDistance;
            break;
          case NodeSide.Right:
            rect.Y = Location.Y - CircleRadius;
            rect.X = Location.X + EndpointDistance;
            break;
          case NodeSide.Top:
            rect.Y = Location.Y - CircleDiameter - EndpointDistance;
            rect.X = Location.X - CircleRadius;
            break;
          case NodeSide.Bottom:
            rect.Y = Location.Y + EndpointDistance;
            rect.X = Location.X - CircleRadius;
            break;
        }

        path.AddEllipse( rect );
      }

      return path;
    }

    public override void Paint( Graphics g, Pen p )
    {
      // The caller's smoothing mode is restored after the mark.
      SmoothingMode prev = g.SmoothingMode;
      {
        g.SmoothingMode = SmoothingMode.AntiAlias;
        Path = CreatePath();
        if (Path.PointCount > 0)
        {
          g.DrawPath( p, Path );
          // Filling white after the outline hides the stretch of connecting line that Line.Paint
          // drew earlier under the circle.
          g.FillPath( Brushes.White, Path );
        }
        g.SmoothingMode = prev;
      }
      DrawEndpointText( g );
    }

    public override void Paint( Graphics g )
    {
      Paint( g, Pens.Black );
    }
  }
  #endregion

  #region Erd_0N
  /// <summary>
  /// Zero-or-many mark: the Erd_01 circle plus two strokes fanning from the circle's near edge to
  /// points CircleRadius either side of Location, a crow's foot against the node.
  /// </summary>
  public class Erd_0N : EndpointErd
  {
    const int _circleRadius = 6;

    public Erd_0N( GraphObject node, Line line, string text = null )
      : base( node, line, text )
    {
    }

    int CircleDiameter { get { return 2 * _circleRadius; } }
    int CircleRadius { get { return _circleRadius; } }

    GraphicsPath CreatePath()
    {
      GraphicsPath path = new GraphicsPath();
      if (ShouldDrawSymbol( EndpointDistance + CircleDiameter ))
      {
        Rectangle rect = new Rectangle();
        rect.Width = CircleDiameter;
        rect.Height = CircleDiameter;
        Point p = new Point(), q = new Point(), r = new Point(), s = new Point();
        switch (NodeSide)
        {
          case NodeSide.Left:
            rect.Y = Location.Y - CircleRadius;
            rect.X = Location.X - CircleDiameter - EndpointDistance;
            // Example for Left at (100,50): p and q are (88,50) on the circle edge, r is (100,44)
            // and s is (100,56) at the node edge.
            p.Y = q.Y = Location.Y;
            p.X = q.X = Location.X - EndpointDistance;
            s.X = r.X = Location.X;
            r.Y = Location.Y - CircleRadius;
            s.Y = Location.Y + CircleRadius;
            break;
          case NodeSide.Right:
            rect.Y = Location.Y - CircleRadius;
            rect.X = Location.X + EndpointDistance;
            p.Y = q.Y = Location.Y;
            p.X = q.X = Location.X + EndpointDistance;
            s.X = r.X = Location.X;
            r.Y = Location.Y - CircleRadius;
            s.Y = Location.Y + CircleRadius;
            break;
          case NodeSide.Top:
            rect.Y = Location.Y - CircleDiameter - EndpointDistance;
            rect.X = Location.X - CircleRadius;
            p.X = q.X = Location.X;
            p.Y = q.Y = Location.Y - EndpointDistance;
            s.Y = r.Y = Location.Y;
            r.X = Location.X - CircleRadius;
            s.X = Location.X + CircleRadius;
            break;
          case NodeSide.Bottom:
            rect.Y = Location.Y + EndpointDistance;
            rect.X = Location.X - CircleRadius;
            p.X = q.X = Location.X;
            p.Y = q.Y = Location.Y + EndpointDistance;
            s.Y = r.Y = Location.Y;
            r.X = Location.X - CircleRadius;
            s.X = Location.X + CircleRadius;
            break;
        }
        path.AddLine( p, r );
        path.AddLine( q, s );
        path.AddEllipse( rect );
      }

      return path;
    }

    public override void Paint( Graphics g, Pen p )
    {
      SmoothingMode prev = g.SmoothingMode;
      {
        g.SmoothingMode = SmoothingMode.AntiAlias;
        Path = CreatePath();
        if (Path.PointCount > 0)
        {
          g.DrawPath( p, Path );
          // As in Erd_01, the white fill covers the connecting line inside the circle.
          g.FillPath( Brushes.White, Path );
        }
        g.SmoothingMode = prev;
      }
      DrawEndpointText( g );
    }

    public override void Paint( Graphics g )
    {
      Paint( g, Pens.Black );
    }
  }
  #endregion

  #region Erd_1
  /// <summary>
  /// Exactly-one mark: a single 12 px bar across the line, EndpointDistance from the node.
  /// </summary>
  public class Erd_1 : EndpointErd
  {
    const int _lineLength = 12;

    public Erd_1( GraphObject node, Line line, string text = null )
      : base( node, line, text )
    {
    }

    int LineLength { get { return _lineLength; } }

    GraphicsPath CreatePath()
    {
      GraphicsPath path = new GraphicsPath();
      // Only the bar offset plus 2 px is needed, so a gap over 2 * (12 + 2) = 28 px suffices.
      if (ShouldDrawSymbol( EndpointDistance + 2 ))
      {

        Point p = new Point();
        Point q = new Point();
        switch (NodeSide)
        {
          case NodeSide.Left:
            // Example for Left at (100,50): bar from (88,44) to (88,56).
            p.X = q.X = Location.X - EndpointDistance;
            p.Y = Location.Y - LineLength / 2;
            q.Y = Location.Y + LineLength / 2;
            break;
          case NodeSide.Right:
            p.X = q.X = Location.X + EndpointDistance;
            p.Y = Location.Y - LineLength / 2;
            q.Y = Location.Y + LineLength / 2;
            break;
          case NodeSide.Top:
            p.X = Location.X - LineLength / 2;
            p.Y = q.Y = Location.Y - EndpointDistance;
            q.X = Location.X + LineLength / 2;
            break;
          case NodeSide.Bottom:
            p.X = Location.X - LineLength / 2;
            p.Y = q.Y = Location.Y + EndpointDistance;
            q.X = Location.X + LineLength / 2;
            break;
        }
        path.AddLine( p, q );
      }

      return path;
    }

    public override void Paint( Graphics g, Pen p )
    {
      SmoothingMode prev = g.SmoothingMode;
      {
        g.SmoothingMode = SmoothingMode.AntiAlias;
        Path = CreatePath();
        if (Path.PointCount > 0)
        {
          // A bar has no area, so it is only stroked, with no white fill.
          g.DrawPath( p, Path );
        }
        g.SmoothingMode = prev;
      }
      DrawEndpointText( g );
    }

    public override void Paint( Graphics g )
    {
      Paint( g, Pens.Black );
    }
  }
  #endregion
}
