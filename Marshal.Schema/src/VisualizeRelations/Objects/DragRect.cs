namespace Marshal.Schema.VisualizeRelations.Objects
{
    /// <summary>
    /// Resize handles in clockwise order from the top-left corner, then None. Underlying values are
    /// implicit 0 to 8, so inserting a member renumbers every later one.
    /// </summary>
    public enum DragRect
    {
        /// <summary>
        /// NW corner
        /// </summary>
        NW,
        /// <summary>
        /// N side
        /// </summary>
        N,
        /// <summary>
        /// NE corner
        /// </summary>
        NE,
        /// <summary>
        /// W side
        /// </summary>
        W,
        /// <summary>
        /// E side
        /// </summary>
        E,
        /// <summary>
        /// SE corner
        /// </summary>
        SE,
        /// <summary>
        /// S side
        /// </summary>
        S,
        /// <summary>
        /// SW corner
        /// </summary>
        SW,
        /// <summary>
        /// None
        /// </summary>
        None
    }
}
