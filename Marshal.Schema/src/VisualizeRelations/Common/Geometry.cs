/*
 * Integer midpoints of a rectangle or between two points, which the graph uses to place line
 * endpoints.
 */
using System.Drawing;

namespace Marshal.Schema.VisualizeRelations.Common
{
  public static class Geometry
  {
    public static Point Center( Rectangle rect )
    {
      // Integer division truncates toward zero, so a 5-wide rectangle at X 0 centres at 2.
      return new Point( rect.X + rect.Width / 2, rect.Y + rect.Height / 2 );
    }

    public static Point Center( Point p1, Point p2 )
    {
      return new Point( (p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2 );
    }
  }
}
