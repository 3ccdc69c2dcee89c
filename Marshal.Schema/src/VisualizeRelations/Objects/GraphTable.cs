/*
 * Diagram nodes for database tables. GraphTable paints a filled box with the table name at the top
 * and its attributes below through an attribute painter. The GraphTableFk subclasses also carry a
 * foreign key, and Line reads their exact type to choose each end's mark. GraphTableFkIn shows the
 * key's FkTable and GraphTableFkOut its PkTable.
 */
using System.Drawing;

namespace Marshal.Schema.VisualizeRelations.Objects
{
  public class GraphTable : GraphObject
  {
    TableSchema _table;
    public TableSchema Table { get { return _table; } }

    public Color BackgroundColor { get { return Color.LightGoldenrodYellow; } }

    #region constructors
    public GraphTable( Graph graph, Rectangle rect, TableSchema table )
      : base( graph, rect )
    {
      _table = table;
      _attributePainter = AttributePainter.Instantiate(table);
    }

    /// <summary>
    /// Centres a Graph.BoxSize box on location. Example: location (100,80) with a 120x60 box gives
    /// rect (40,50,120,60).
    /// </summary>
    public GraphTable( Graph graph, Point location, Table table )
      : this( graph, new Rectangle( location.X - Graph.BoxSize.Width / 2, location.Y - Graph.BoxSize.Height / 2, Graph.BoxSize.Width, Graph.BoxSize.Height ), table )
    {
     
    }
    #endregion

    public override string Name
    {
      get
      {
        // A null table yields an empty name, so painting still works.
        if (Table == null)
          return "";
        else
          return Table.NameWithSchema(false);
      } 
    }

    #region painting
    public override void Paint( Graphics g, Rectangle clipRgn )
    {
      // An empty clip region means paint everything; otherwise the box is drawn only where it
      // meets the clip, while base.Paint runs either way.
      if (
        clipRgn.IsEmpty ||
        clipRgn.IntersectsWith( Rect )
      )
      {
        using (SolidBrush brush_bkgnd = new SolidBrush( BackgroundColor ))
        {
          g.FillRectangle( brush_bkgnd, Rect );
        }
        //text in the table node
        using (SolidBrush brush_object = new SolidBrush( Color.Black ))
        {
          using (StringFormat string_format = new StringFormat())
          {
            //format the text    
            string_format.Alignment = StringAlignment.Center;

            // The name is shortened to the box width less 10 px and centred 5 px below the top
            // edge.
            string table_name = GraphObject.FitSubString( g, Width - 10, TextFont, Name );
            g.DrawString
            (
              table_name,
              TextFont,
              brush_object,
              new PointF( X + Width / 2, Y + 5 ),
              string_format
            );
          }
        }
        // Attributes are drawn only when a painter was created for the table.
        if (_attributePainter != null)
        {
            _attributePainter.Paint(g, AttributesRect, TextFont);
        }
      }

      base.Paint( g, clipRgn );
    }
    #endregion
  }

  public class GraphTableFk : GraphTable
  {
    protected ForeignKey _fk;
    public ForeignKey Fk { get { return _fk; } }

    #region constructors
    public GraphTableFk( Graph graph, Rectangle rect, ForeignKey fk, Table table )
      : base( graph, rect, table )
    {
      _fk = fk;
    }

    /// <summary>
    /// Same centring as GraphTable's location constructor.
    /// </summary>
    public GraphTableFk( Graph graph, Point location, ForeignKey fk, Table table )
      : this( graph, new Rectangle( location.X - Graph.BoxSize.Width / 2, location.Y - Graph.BoxSize.Height / 2, Graph.BoxSize.Width, Graph.BoxSize.Height ), fk, table )
    {

    }
    #endregion
  }

  public class GraphTableFkIn : GraphTableFk
  {
    /// <summary>
    /// The node shows the foreign key's FkTable.
    /// </summary>
    public GraphTableFkIn( Graph graph, Rectangle rect, ForeignKey fk )
      : base( graph, rect, fk, fk.FkTable )
    {
    }

    public GraphTableFkIn( Graph graph, Point location, ForeignKey fk )
      : this( graph, new Rectangle( location.X - Graph.BoxSize.Width / 2, location.Y - Graph.BoxSize.Height / 2, Graph.BoxSize.Width, Graph.BoxSize.Height ), fk )
    {

    }
  }

  public class GraphTableFkOut : GraphTableFk
  {
    /// <summary>
    /// The node shows the foreign key's PkTable.
    /// </summary>
    public GraphTableFkOut( Graph graph, Rectangle rect, ForeignKey fk )
      : base( graph, rect, fk, fk.PkTable )
    {
    }

    public GraphTableFkOut( Graph graph, Point location, ForeignKey fk )
      : this( graph, new Rectangle( location.X - Graph.BoxSize.Width / 2, location.Y - Graph.BoxSize.Height / 2, Graph.BoxSize.Width, Graph.BoxSize.Height ), fk )
    {

    }
  }
}
