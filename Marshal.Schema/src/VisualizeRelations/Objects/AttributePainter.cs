using System;
using System.Drawing;

namespace Marshal.Schema.VisualizeRelations.Objects
{
  /// <summary>
  /// Writes a table's columns, one a line as "name type", into the part of a box under its name.
  /// </summary>
  public class AttributePainter
  {
    TableSchema _table;

    protected AttributePainter( TableSchema table )
    {
      _table = table;
    }

    /// <summary>
    /// Null for no table, so the box paints its name only.
    /// </summary>
    public static AttributePainter Instantiate( TableSchema table )
    {
      return table == null ? null : new AttributePainter( table );
    }

    string Line( Column column )
    {
      return column.Name + " " + column.TypeName;
    }

    /// <summary>
    /// The size of the column lines, for a box that fits them.
    /// </summary>
    public Size Measure( Graphics g, Font font )
    {
      int width = 0;
      foreach (Column column in _table.Columns)
        width = Math.Max( width, (int)Math.Ceiling( g.MeasureString( Line( column ), font ).Width ) );
      return new Size( width, _table.Columns.Count * font.Height );
    }

    /// <summary>
    /// A separator line at the top of the rectangle, then as many columns as fit its height, each
    /// cut to its width.
    /// </summary>
    public void Paint( Graphics g, Rectangle rect, Font font )
    {
      g.DrawLine( Pens.Gray, rect.Left - 5, rect.Top - 3, rect.Right + 5, rect.Top - 3 );
      int y = rect.Top;
      foreach (Column column in _table.Columns)
      {
        if (y + font.Height > rect.Bottom)
          break;
        g.DrawString( GraphObject.FitSubString( g, rect.Width, font, Line( column ) ), font, Brushes.Black, rect.Left, y );
        y += font.Height;
      }
    }
  }
}
