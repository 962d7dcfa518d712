/*
 * Turns a locked 24-bit colour bitmap into black and white, working in place on the source bytes.
 * Both usable diffuse overrides set the dark threshold and then call imageGrayScale, which makes
 * two passes. The first pass reduces each pixel to one adjusted grey byte and records the darkest
 * and lightest values. The second pass stretches each grey against that range, picks 0 or 255, and
 * passes the difference to Burkes. The two-bitmap diffuse then copies the result into the
 * destination's colour channels, while the in-place diffuse leaves it in the source.
 */
using System;
using System.Drawing.Imaging;
using static PelteNor.ZMotifGraphics;

namespace PelteNor
{
    class Grayscale : ErrorDiffusion
    {        
        /// <summary>
        /// The initializer is always replaced by the constructor's argument; the model only changes
        /// anything in the in-place diffuse.
        /// </summary>
        private PrinterModelTypeEnum model = PrinterModelTypeEnum.ZXPSeries8;        
        private const int ALMOST_WHITE = 248;
        /// <summary>
        /// Not const, because the in-place diffuse raises it to 20 for ZXPSeries8. Each diffuse
        /// sets it first, so the raised value does not carry over to other models or later calls.
        /// </summary>
        private static int ALMOST_BLACK = 7;
        private const int BIG_CHANGE = 64;
        
        public Grayscale(PrinterModelTypeEnum model)
        {   
            this.model = model;
        }

        protected unsafe override void diffuse(BitmapData srcData, BitmapData dstData)
        {          
            // The source goes through Image.ConvertToRGB before its bytes are read at three per
            // pixel.
            Image.ConvertToRGB(srcData);
            byte* buf = (byte*)srcData.Scan0.ToPointer();
            byte* dstArrayImage = (byte*)dstData.Scan0.ToPointer();
            short wIntensity = 0;
            ALMOST_BLACK = 7;
            // The grey and black-and-white work is done in the source buffer itself, so the source
            // is changed even on this two-bitmap path. Here the brightness is always 0 and the
            // dark threshold always 7, whatever the model.
            imageGrayScale(buf, 0, 0, srcData.Width, srcData.Height, wIntensity, 0);
            
            int dstKeyVal = 0;
            // Bytes per destination pixel, from the format's bit size: 32bpp gives 4, 24bpp gives
            // 3, 8bpp gives 1.
            int dstBytes = System.Drawing.Image.GetPixelFormatSize(dstData.PixelFormat) / 8;
            for (int i = 0; i < dstData.Height; i++)
            {
                for (int j = 0; j < dstData.Width; j++)
                {
                    // Rows are addressed by their stride: the source at 3 bytes per pixel, the
                    // destination at its own pixel size.
                    dstKeyVal = i * dstData.Stride + j * dstBytes;
                    // Only byte 0 holds the grey value after imageGrayScale, so it is copied into
                    // each colour channel, up to three; a fourth (alpha) byte is made opaque.
                    for (int k = 0; k < Math.Min(dstBytes, 3); k++)
                        dstArrayImage[dstKeyVal + k] = buf[i * srcData.Stride + j * 3];
                    if (dstBytes == 4)
                        dstArrayImage[dstKeyVal + 3] = 255;
                }
            }            
        }

        protected override void diffuse(BitmapData srcData, BitmapData dstData, bool matrix)
        {
            // Only the two-argument and in-place overloads are supported; the matrix choice always
            // throws.
            throw new NotSupportedException();
        }

        protected unsafe override void diffuse(BitmapData srcData)
        {
            Image.ConvertToRGB(srcData);
            byte* buf = (byte*)srcData.Scan0.ToPointer();
            short wIntensity = 0;
            ALMOST_BLACK = 7;
            // For ZXPSeries8, each grey is lifted by 5 percent of 255, which is 12 levels. More
            // near-black pixels are also forced to black.
            if (model == PrinterModelTypeEnum.ZXPSeries8)
            {
                wIntensity = 5;
                ALMOST_BLACK = 20;
            }
            
            imageGrayScale(buf, 0, 0, srcData.Width, srcData.Height, wIntensity, 0);
        }
        
        private unsafe static bool imageGrayScale(byte* buf, long uiPix, long uiRow, long uiWidth, long uiHeight, short wIntensity, short wContrast)
        {

            try{

                if (buf == null)
                {
                    return false;
                }
                // Only a whole image starting at the first row and first column is accepted. The
                // second pass also relies on this start position for the column it passes to
                // Burkes.
                if (uiPix != 0)
                {
                    return false;
                }
                if (uiRow != 0)
                {
                    return false;
                }
                if (uiWidth < 0)
                {
                    return false;
                }
                if (uiHeight < 0)
                {
                    return false;
                }
                // Any exception inside is caught, and true is still returned. Both callers ignore
                // the result.
                if (wIntensity > 100 || wIntensity < -100)
                {
                    return false;
                }
                if (wContrast > 100 || wContrast < -100)
                {
                    return false;
                }

                long a;
                long b;
                long uiStride3 = 0;

                byte ucVal;
                byte ucGrey;

                byte ucMin = 255;
                byte ucMax = 0;

                byte* pPixel;
                byte ucIdeal;
                byte rem;

                // Rows are addressed with a computed size: three bytes per pixel, rounded up to a
                // multiple of 4. For example, width 5 gives 15 + 3 = 18, masked down to 16.
                uiStride3 = getWidth(uiWidth);
                a = uiRow;
                for (; a < uiHeight + uiRow; a++)
                {
                    b = uiPix;
                    for (; b < uiWidth + uiPix; b++)
                    {
                        pPixel = buf + a * uiStride3 + (b * 3);
                        ucGrey = greyLum(pPixel);
                        ucGrey = brightness(ucGrey, wIntensity);
                        ucGrey = PelteNor.Image.contrast(ucGrey, wContrast);
                        *pPixel = ucGrey;

                        // Bytes 1 and 2 are cleared so that pixelIdeal, which adds byte 1 and
                        // subtracts byte 2, starts from the plain grey value.
                        pPixel[1] = 0;
                        pPixel[2] = 0;

                        ucMax = System.Math.Max(ucMax, ucGrey);
                        ucMin = System.Math.Min(ucMin, ucGrey);
                    }
                }// a
                a = uiRow;
                for (; a < uiHeight + uiRow; a++)
                {
                    b = uiPix;
                    for (; b < uiWidth + uiPix; b++)
                    {
                        pPixel = buf + a * uiStride3 + b * 3;
                        // When every pixel has the same grey, the stretch is skipped, because it
                        // would divide by zero.
                        if (ucMin != ucMax)
                        {
                            pixelLinerize(pPixel, ucMin, ucMax);
                        }
                        ucIdeal = pixelIdeal(pPixel);

                        // rem is 1 except in the last column. That stops pixelBlkWht1 from
                        // comparing against byte 3, which would be past the end of the row.
                        rem = (byte)Convert.ToInt32(b != uiWidth + uiPix - 1);
                        ucVal = pixelBlkWht1(pPixel, ucIdeal, rem);

                        *pPixel = ucVal;
                        pPixel[1] = 0;
                        // The last argument is the number of pixels to the right of this one in
                        // the row, so it is 0 in the last column.
                        Burkes.burkesThis2(ucVal, ucIdeal, pPixel, (int)(uiWidth - (b - uiPix) - 1));
                        // The next row is passed to burkesNext2 only when one exists.
                        if (a < uiHeight + uiRow - 1)
                        {
                            pPixel = buf + (a + 1) * uiStride3 + b * 3;
                            Burkes.burkesNext2(ucVal, ucIdeal, pPixel, (int)b, rem);
                        }
                    }// b
                }// a
            }
            catch (System.Exception){

            }
            return true;
        }

        /// <summary>
        /// The mask keeps only the low 32 bits and clears the two lowest, which rounds up to a
        /// 4-byte boundary.
        /// </summary>
        private static long getWidth(long uiWidth)
        {
            //returns new size
            return (uiWidth * 3 + 3) & 0xFFFFFFFC;            
        }

        private unsafe static void pixelLinerize(byte* pPixel, byte ucMin, byte ucMax)
        {
            int ucNew = 0;
            int ucSCurve = 0;

            try
            {
                if (*pPixel > ALMOST_WHITE)
                {
                    ucNew = 255;
                }
                else if (*pPixel < ALMOST_BLACK)
                {
                    ucNew = 0;
                }
                else
                {
                    // Stretch to the full range, then average with 255 - (255-n)²/255 to lift the
                    // mid tones. Example: min 10, max 210, value 110 gives n = 127, curve value
                    // 191, result 63 + 95 = 158.
                    ucNew = ((*pPixel - ucMin) * 255) / (ucMax - ucMin);

                    ucSCurve = 255 - ((255 - ucNew) * (255 - ucNew) / 255);
                    ucNew = ucNew / 2 + ucSCurve / 2;

                }

                *pPixel = (byte)System.Math.Min(255, System.Math.Max(0, ucNew));
            }
            catch (Exception) { }
        }

        private unsafe static byte greyLum(byte* pPixel)
        {
            int ucGrey = 0;
            try
            {
                //Does the color luminance transformation.
                ucGrey = (int)(0.299 * (*pPixel) + 0.587 * (*(pPixel + 1)) + 0.114 * (*(pPixel + 2)));
            }
            catch (System.Exception){}
            return (byte)ucGrey;
        }

        private static byte brightness(ushort tmp, short wHowmuch)
        {
            int ucGrey = 0;
            int ucNew = 0;
            try{
                ucNew = (int)tmp & 0x0ff;
                if (wHowmuch > 100)
                {
                    wHowmuch = 100;
                }
                if (wHowmuch < -100)
                {
                    wHowmuch = -100;
                }
                if (wHowmuch != 0)
                {
                    // Adds the percentage of 255, truncated. A value of 5 adds 12, so 140 becomes
                    // 152, and the result is clamped to 0–255.
                    ucGrey = ucNew + (int)((255 * (long)wHowmuch) / 100);
                }
                else
                {
                    ucGrey = ucNew;
                }
            }
            catch (Exception) { }
            return (byte)(System.Math.Min(255, System.Math.Max(0, ucGrey)));
        } 

        private unsafe static byte pixelIdeal(byte* pPixel)
        {
            int uiSum = 0;
            try
            {
                // The grey value plus byte 1, minus byte 2, clamped to a byte. The result is the
                // level that the black-or-white choice is measured against.
                uiSum = *pPixel + *(pPixel + 1) - *(pPixel + 2);
            }
            catch (Exception) { }
            return (byte)System.Math.Min(255, System.Math.Max(0, uiSum));
        }

        private unsafe static byte pixelBlkWht1(byte* pPixel, byte ucIdeal, byte rem)
        {
            // Near-white and near-black pixels are fixed at once, whatever their ideal value.
            if (*pPixel > ALMOST_WHITE)
            {
                return 255;
            }
            
            if (*pPixel < ALMOST_BLACK)
            {
                return 0;
            }
            
            try{
                if (rem != 0)
                {
                    // A jump of more than 64 against the next pixel's byte 0 decides the result:
                    // for example, 180 next to 100 gives white. The next pixel has not yet been
                    // stretched in this pass.
                    if (*pPixel > *(pPixel + 3) && *pPixel - *(pPixel + 3) > BIG_CHANGE )
                    {
                        return 255;
                    }
                    if (*pPixel < *(pPixel + 3) && *(pPixel + 3) - *pPixel > BIG_CHANGE )
                    {
                        return 0;
                    }
                }
            }
            catch (Exception) { }
            // Otherwise the ideal value is thresholded at its midpoint: 128 and above give white.
            return (ucIdeal >127) ? (byte)255 : (byte)0;
        }
    }
}
