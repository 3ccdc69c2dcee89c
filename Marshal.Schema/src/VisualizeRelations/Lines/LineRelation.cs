/*
 * Declares a Line subtype connecting two graph objects; both go unchanged to Line's constructor.
 */
using System.Windows.Forms;
using Marshal.Schema.VisualizeRelations.Objects;

namespace Marshal.Schema.VisualizeRelations.Lines
{
	public class LineRelation : Line
	{
		public LineRelation( GraphObject g1, GraphObject g2 ) : base( g1, g2 )
		{
		}
	}	
}
