/*
 * Base class for the image filters. Its two virtual apply overloads, one with and one without a
 * MonochromeConversion, both return null unless a subclass overrides them, so callers must use the
 * overload their filter overrides.
 */
namespace PelteNor
{
    using System.ComponentModel;
    using System.Drawing;
    using static ZMotifGraphics;

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class Filter
    {
        protected Filter()
        {
        }

        internal virtual Bitmap apply(Bitmap image, System.Drawing.Imaging.PixelFormat dstFormat, MonochromeConversion convType)
        {
            return null;
        }

        internal virtual Bitmap apply(Bitmap image, System.Drawing.Imaging.PixelFormat dstFormat)
        {
            return null;
        }
    }
}
