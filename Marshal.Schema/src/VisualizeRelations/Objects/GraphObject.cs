using System;
using System.Collections.Generic;
using System.Drawing;
using Marshal.Schema.VisualizeRelations.Common;
using Marshal.Schema.VisualizeRelations.Lines.Endpoints;

namespace Marshal.Schema.VisualizeRelations.Objects
{
  /// <summary>
  /// A box on the graph: its rectangle, the endpoints of the lines attached to it, and the frame,
  /// selection and resize handles drawn around it.
  /// </summary>
  public class GraphObject
  {
    /// <summary>
    /// Width and height of a resize handle.
    /// </summary>
    public const int HandleSize = 6;

    protected Graph _graph;
    public Graph Graph { get { return _graph; } }

    protected Rectangle _rect;
    public Rectangle Rect { get { return _rect; } set { _rect = value; } }
    public int X { get { return _rect.X; } set { _rect.X = value; } }
    public int Y { get { return _rect.Y; } set { _rect.Y = value; } }
    public int Width { get { return _rect.Width; } set { _rect.Width = value; } }
    public int Height { get { return _rect.Height; } set { _rect.Height = value; } }
    public int Left { get { return _rect.Left; } }
    public int Right { get { return _rect.Right; } }
    public int Top { get { return _rect.Top; } }
    public int Bottom { get { return _rect.Bottom; } }

    protected List<Endpoint> _endpoints = new List<Endpoint>();
    protected AttributePainter _attributePainter;

    public Font TextFont { get { return SystemFonts.DefaultFont; } }

    public GraphObject( Graph graph, Rectangle rect )
    {
      _graph = graph;
      _rect = rect;
    }

    public virtual string Name { get { return ""; } }

    /// <summary>
    /// The part of the box under the name line, with a 5 pixel margin.
    /// </summary>
    public Rectangle AttributesRect
    {
      get
      {
        int top = Y + 10 + TextFont.Height;
        return new Rectangle( X + 5, top, Math.Max( 0, Width - 10 ), Math.Max( 0, Bottom - 5 - top ) );
      }
    }

    public void AddEndpoint( Endpoint endpoint )
    {
      _endpoints.Add( endpoint );
    }

    public List<Endpoint> GetEndpoints( NodeSide side )
    {
      return _endpoints.FindAll( e => e.NodeSide == side );
    }

    /// <summary>
    /// The box size that shows the whole name and every attribute line.
    /// </summary>
    public Size ContentSize( Graphics g )
    {
      Size size = Size.Ceiling( g.MeasureString( Name, TextFont ) );
      Size attributes = _attributePainter != null ? _attributePainter.Measure( g, TextFont ) : Size.Empty;
      return new Size( Math.Max( size.Width, attributes.Width ) + 12, TextFont.Height + attributes.Height + 17 );
    }

    /// <summary>
    /// The rectangle of one resize handle, centred on its corner or side of the box.
    /// </summary>
    public Rectangle HandleRect( DragRect handle )
    {
      int x = handle == DragRect.NW || handle == DragRect.W || handle == DragRect.SW ? Left
        : handle == DragRect.N || handle == DragRect.S ? X + Width / 2 : Right;
      int y = handle == DragRect.NW || handle == DragRect.N || handle == DragRect.NE ? Top
        : handle == DragRect.W || handle == DragRect.E ? Y + Height / 2 : Bottom;
      return new Rectangle( x - HandleSize / 2, y - HandleSize / 2, HandleSize, HandleSize );
    }

    /// <summary>
    /// The handle under the point, or None.
    /// </summary>
    public DragRect HandleAt( Point pt )
    {
      for (DragRect handle = DragRect.NW; handle < DragRect.None; handle++)
        if (HandleRect( handle ).Contains( pt ))
          return handle;
      return DragRect.None;
    }

    /// <summary>
    /// Draws the frame of the box and, when it is selected, its resize handles.
    /// </summary>
    public virtual void Paint( Graphics g, Rectangle clipRgn )
    {
      g.DrawRectangle( Pens.Black, Rect );
      if (Graph != null && Graph.PaintSelection && Graph.IsSelected( this ))
      {
        for (DragRect handle = DragRect.NW; handle < DragRect.None; handle++)
        {
          g.FillRectangle( Brushes.White, HandleRect( handle ) );
          g.DrawRectangle( Pens.Black, HandleRect( handle ) );
        }
      }
    }

    public void Highlight( Graphics g )
    {
      using (Pen pen = new Pen( Color.Red, 2 ))
      {
        g.DrawRectangle( pen, Rect );
      }
    }

    /// <summary>
    /// The text cut at the end, with "...", so that it fits the width; empty when not even the
    /// first character fits.
    /// </summary>
    public static string FitSubString( Graphics g, int width, Font font, string text )
    {
      if (string.IsNullOrEmpty( text ) || g.MeasureString( text, font ).Width <= width)
        return text ?? "";
      for (int length = text.Length - 1; length > 0; length--)
      {
        string cut = text.Substring( 0, length ) + "...";
        if (g.MeasureString( cut, font ).Width <= width)
          return cut;
      }
      return "";
    }
  }
}
