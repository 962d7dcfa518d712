using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace PelteNor
{
    /// <summary>
    /// Image filter, internal for exclusive use by this app.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    interface IFilter
    {
        /// <summary>
        /// Applies the filter.
        /// </summary>
        /// <param name="image">Image, not be changed.</param>
        /// <returns>Destination image.</returns>
        Bitmap apply(Bitmap image, PixelFormat dstFormat);
        /// <summary>
        /// The matrix flag is handled by the filter; Grayscale throws NotSupportedException for it.
        /// </summary>
        Bitmap apply(Bitmap image, PixelFormat dstFormat, bool matrix8x8);
        /// <summary>
        /// Converts in place and returns the same bitmap.
        /// </summary>
        Bitmap apply(Bitmap image);
        /// <summary>
        /// Applies the filter.
        /// </summary>
        Bitmap apply(BitmapData imageData, PixelFormat dstFormat);
    }
}
