using System.Drawing.Imaging;

namespace PelteNor
{
    internal partial class Image
    {
        /// <summary>
        /// GDI+ lays 24 and 32 bpp pixels out blue, green, red. This swaps bytes 0 and 2 of each
        /// pixel in place, so that callers read red at byte 0. Formats of fewer than 3 bytes per
        /// pixel are left as they are.
        /// </summary>
        internal static unsafe void ConvertToRGB(BitmapData data)
        {
            int bytesPerPixel = System.Drawing.Image.GetPixelFormatSize(data.PixelFormat) / 8;
            if (bytesPerPixel < 3)
                return;
            for (int y = 0; y < data.Height; y++)
            {
                byte* p = (byte*)data.Scan0 + y * data.Stride;
                for (int x = 0; x < data.Width; x++, p += bytesPerPixel)
                {
                    byte blue = p[0];
                    p[0] = p[2];
                    p[2] = blue;
                }
            }
        }
    }
}
