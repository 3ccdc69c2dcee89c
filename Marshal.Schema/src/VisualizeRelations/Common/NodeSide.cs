namespace Marshal.Schema.VisualizeRelations.Common
{
  /// <summary>
  /// The side of a node an endpoint sits on; Undefined until the graph places it.
  /// </summary>
  public enum NodeSide
  {
    Undefined,
    Left,
    Right,
    Top,
    Bottom
  }
}
