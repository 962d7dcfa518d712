using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Drawing.Printing;

namespace PelteNor
{
    class Helpers : IDisposable
    {
        public System.Drawing.Graphics graphics;

        public Helpers()
        {
        }

        public Helpers(System.Drawing.Graphics graphics)
        {
            this.graphics = graphics;
        }

        #region Colour conversions

        /// <summary>
        /// Converts the specified integer to a .NET Color. The colour format
        /// is 100% opaque (FF) followed by 3 bytes for RGB.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>Color</returns>
        /// <exception cref="System.Exception">A general exception has occured whilst trying to
        ///  convert the passed parameter to a .NET color due to
        ///  invalid or missing parameter
        /// </exception>
        /// <exception cref="System.ArgumentException">An ArgumentException has occured whilst
        /// trying to convert the passed parameter to a .NET color</exception>
        public System.Drawing.Color colorFromInt(int color)
        {
            try
            {
                // Casting to UInt32 keeps the top byte from sign-extending, so a value such as
                // 0xFF102030 passed as a negative int still yields A = 255.
                UInt32 value = (UInt32)color;
                Int32 a = (Int32)(value >> 24);
                // Masking with 0xFF after the signed shift drops any sign bits, which leaves R, G
                // and B each in 0..255 so FromArgb accepts them.
                Int32 r = ((Int32)(value) >> 16) & 0x000000ff;
                Int32 g = ((Int32)(value) >> 8) & 0x000000ff;
                Int32 b = (Int32)(value) & 0x000000ff;

                return System.Drawing.Color.FromArgb(a, r, g, b);
            }
            catch (System.ArgumentException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the passed Colour to an integer.The colour format
        /// is 100% opaque (FF) followed by 3 bytes for RGB.
        /// </summary>
        /// <param name="color">.Net Colour</param>
        /// <returns>32 bit integer represeting A=FF,R,G,B</returns>
        /// <exception cref="System.Exception">A general exception has occured whilst trying to
        ///  convert the passed parameter to an integer due to</exception>
        public int intFromColor(Color color)
        {
            try
            {
                int result = 0;
                // For A = 255 the shift sets bit 31, so an opaque colour always comes back
                // negative: 0xFF102030 gives -15720400, which colorFromInt turns back into the
                // same colour.
                result = color.A << 24;
                // The fields occupy separate bytes, so adding them gives the same result as OR-ing
                // them and no carry reaches the next byte.
                result = result + (color.R << 16);
                result = result + (color.G << 8);
                result = result + color.B;
                return result;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        #endregion Colour conversions

        #region Measure String
        /// <summary>
        /// Measures the string to allow determining overall height and width.
        /// </summary>
        /// <param name="text">The text to be measured.</param>
        /// <param name="font">The Font.</param>
        /// <returns>SizeF: The bounding rectangle as a SizeF</returns>
        public SizeF MeasureString(String text, Font font)
        {
            SizeF measureSize = new SizeF(); /// output bounding rectangle

            using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic))
            {
                // The layout box is the printer's maximum printable area, so text that runs past
                // it is measured only up to those bounds.
                RectangleF boundRect = new RectangleF(0, 0, ZMotifGraphics.MAX_WIDTH, ZMotifGraphics.MAX_HEIGHT);
                // A single range covers the whole text, which is why only stringRegions[0] is read
                // and disposed.
                CharacterRange[] characterRanges = { new CharacterRange(0, text.Length) };
                Region[] stringRegions = new Region[1];

                /// measure the string 
                sf.SetMeasurableCharacterRanges(characterRanges);
                /// return the bounding rectangle
                stringRegions = graphics.MeasureCharacterRanges(text, font, boundRect, sf);

                ///
                /// Get size
                /// 
                boundRect = stringRegions[0].GetBounds(graphics);

                // Right and Bottom count from the origin of the layout box, so any leading offset
                // from the bearing is included in the size.
                measureSize.Width = boundRect.Right;    // horizontal pixel pos of the right side of the string
                measureSize.Height = boundRect.Bottom;  // vertical pixel pos of the bottom of the string

                // get ride of the Region
                stringRegions[0].Dispose();
            }
            // Hand back the bounding rectangle 
            return measureSize;
        }

        /// <summary>
        /// Measures the string to allow determining overall height and width taking into acount line spacing.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The Font.</param>
        /// <param name="format">The string format.</param>
        /// <returns>SizeF: The bounding rectangle as a SizeF</returns>
        public SizeF MeasureString(String text, Font font, StringFormat format)
        {
            SizeF outSize = new SizeF();

            // The 1x1 bitmap only supplies a Graphics at a chosen DPI, so this overload does not
            // need the graphics field to be set.
            using (Bitmap bitmap = new Bitmap(1, 1))
            {
                // Set the resolution so that they match the printhead resolutions of the ZXP
                // Series 9
                if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                {
                    // Font sizes in points turn into more pixels at 600 DPI, so a layout measured
                    // at 300 DPI would come out half-size on this head.
                    bitmap.SetResolution(600f, 600f);
                }
                else
                {
                    bitmap.SetResolution(300f, 300f);
                }

                using (System.Drawing.Graphics tmpGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // The rendering hint changes the glyph widths, so it has to match the hint
                    // used for drawing for the measured size to fit.
                    tmpGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    PointF drawPoint = new PointF(0.00f, 0.00f);
                    outSize = tmpGraphics.MeasureString(text, font, drawPoint, format);
                }
            }
            return outSize;
        }
        #endregion Measure String

        #region Dispose
        /// <summary>
        /// Publicly implement Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            // Clearing the field makes a second Dispose do nothing. The Graphics passed to the
            // constructor is disposed here, so the caller must not dispose it too.
            if (graphics != null)
            {
                graphics.Dispose();
                graphics = null;
            }
        }
        #endregion

        #region IDispose Interface

        /// <summary>
        /// .net Dispose implementation
        /// </summary>
        void IDisposable.Dispose()
        {
            // Both entry points go to the same public Dispose, so an explicit call and a using
            // block give the same behaviour.
            this.Dispose();
        }
        #endregion
    }
}
