/*
 * Test helpers that open a ZMotifGraphics card for a ZXP Series 3 in landscape, render it through
 * CreateBitmap and decode the returned BMP bytes into a Bitmap for pixel checks. A test calls
 * Open, draws on the card, then Create (Bytes followed by Read), and inspects the result with
 * AssertColor or Dark. Image builds one-colour BMP inputs for the card to load.
 */
using System.Drawing;
using System.IO;
using PelteNor;
using Xunit;

// ZMotifGraphics holds a machine-wide mutex until Dispose and shares static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelteNor.Tests
{
    /// <summary>Opens a card as a caller does and reads back the BMP bytes it gives.</summary>
    static class Cards
    {
        /// <summary>
        /// All three channels are 0xFF, so this is white in either byte order.
        /// </summary>
        public const int WhiteBgr = 0xFFFFFF;

        public static ZMotifGraphics Open(ZMotifGraphics.RibbonTypeEnum ribbon = ZMotifGraphics.RibbonTypeEnum.Color)
        {
            ZMotifGraphics graphics = new ZMotifGraphics();
            graphics.InitGraphics(ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries3, 0, 0, ZMotifGraphics.ImageOrientationEnum.Landscape, ribbon, WhiteBgr);
            return graphics;
        }

        public static Bitmap Read(byte[] bmp)
        {
            // The stream is left undisposed because GDI+ reads from it for the life of the Bitmap.
            return new Bitmap(new MemoryStream(bmp));
        }

        public static byte[] Bytes(ZMotifGraphics graphics)
        {
            int length;
            byte[] data = graphics.CreateBitmap(out length);
            // Fails the test if the reported length differs from the array's size.
            Assert.Equal(data.Length, length);
            return data;
        }

        public static Bitmap Create(ZMotifGraphics graphics)
        {
            return Read(Bytes(graphics));
        }

        public static int Color(ZMotifGraphics graphics, string name)
        {
            return graphics.IntegerFromColorName(name);
        }

        public static void AssertColor(Color expected, Color actual, int tolerance = 0)
        {
            // Each channel is compared on its own and alpha is ignored; with tolerance 2,
            // (255,253,255) passes as white.
            Assert.True(System.Math.Abs(expected.R - actual.R) <= tolerance && System.Math.Abs(expected.G - actual.G) <= tolerance && System.Math.Abs(expected.B - actual.B) <= tolerance,
                string.Format("expected {0}, got {1}", expected, actual));
        }

        /// <summary>Counts pixels in the area darker than mid grey.</summary>
        public static int Dark(Bitmap bitmap, Rectangle area)
        {
            int count = 0;
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
                        count++;
            return count;
        }

        /// <summary>A BMP (24bpp unless asked) of the given size in one colour, as a caller's image file holds.</summary>
        public static byte[] Image(int width, int height, Color color, System.Drawing.Imaging.PixelFormat format = System.Drawing.Imaging.PixelFormat.Format24bppRgb)
        {
            using (Bitmap bitmap = new Bitmap(width, height, format))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                using (MemoryStream stream = new MemoryStream())
                {
                    // Encodes in the bitmap's own pixel format, so a 32bpp request yields a 32bpp
                    // file.
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                    return stream.ToArray();
                }
            }
        }
    }
}
