/*
 * Supplies the toolbar images as static properties that all go through Blank, so every image has
 * the same size and none is read from a resource file.
 */
using System.Drawing;

namespace Marshal.Schema.Properties
{
    /// <summary>
    /// The toolbar images of UCVisualizeRelations. Each is a blank 16 x 16 placeholder; the
    /// buttons show their text as tooltip.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each call builds a new Bitmap whose pixels start fully transparent, so a button shows no
        /// picture.
        /// </summary>
        private static Bitmap Blank() { return new Bitmap(16, 16); }

        /// <summary>
        /// Expression-bodied, so nothing is cached: reading the property twice gives two separate
        /// Bitmap objects, each owned by its caller.
        /// </summary>
        internal static Bitmap AlignBottoms => Blank();
        internal static Bitmap AlignLefts => Blank();
        internal static Bitmap AlignRights => Blank();
        internal static Bitmap AlignTops => Blank();
        internal static Bitmap BringtoFront => Blank();
        internal static Bitmap CenterInFormHorizontallyExp => Blank();
        internal static Bitmap CenterInFormVerticallyExp => Blank();
        internal static Bitmap Copy => Blank();
        internal static Bitmap PrintDialog => Blank();
        internal static Bitmap PrintPreviewDialogControl => Blank();
        internal static Bitmap PrintSetup => Blank();
        internal static Bitmap SaveSelection => Blank();
        internal static Bitmap SendtoBack => Blank();
        internal static Bitmap SpaceAcross => Blank();
        internal static Bitmap SpaceDown => Blank();
        internal static Bitmap ZoomToFit => Blank();
        internal static Bitmap ZoomToWidth => Blank();
    }
}
