/*
 * Turns a 24 bpp or 8 bpp indexed bitmap into black and white, writing the result back into the
 * bitmap's own pixels with Burkes-style error diffusion. The result then goes through
 * Image.Color2Mono and, if asked, to 8 bpp. apply locks the bitmap and diffuse hands its buffer to
 * imageGrayScale, which runs two passes. The first pass writes a grey into byte 0 of every 3-byte
 * pixel, clears bytes 1 and 2 and records the grey range. The second pass stretches each grey,
 * picks black or white, and spreads the error into bytes 1 and 2 of later pixels through Burkes.
 * The first pass must finish before the second starts, because it clears the bytes the second one
 * accumulates into.
 */
namespace PelteNor
{
    using static ZMotifGraphics;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;

    internal class Diffusion : Filter
    {
        // implements the filter interface type
        private const int ALMOST_WHITE = 248;
        /// <summary>
        /// When a pixel's grey differs from its right-hand neighbour's by more than this,
        /// pixelBlkWht1 forces the pixel to its own side of the edge, whatever error has been
        /// diffused into it.
        /// </summary>
        private const int BIG_CHANGE = 64;
        /// <summary>
        /// Greys below this print black, and greys above ALMOST_WHITE (248) print white, in both
        /// pixelLinerize and pixelBlkWht1.
        /// </summary>
        static int ALMOST_BLACK = 7;
        //
        private PrinterModelTypeEnum model = PrinterModelTypeEnum.ZXPSeries8;


        public Diffusion(PrinterModelTypeEnum model)
        {
            this.model = model;
        }

        /// <summary>
        /// Only 24 bpp and 8 bpp indexed input is accepted. The input bitmap's pixels are changed,
        /// and the image returned is the one Color2Mono produces, converted again when 8 bpp is
        /// asked for.
        /// </summary>
        internal override Bitmap apply(Bitmap image, PixelFormat dstFormat)
        {
            if ((image.PixelFormat != PixelFormat.Format24bppRgb) &&
                (image.PixelFormat != PixelFormat.Format8bppIndexed))
                throw new ArgumentException();

            // The lock is ReadWrite because the diffusion writes its results back into the source
            // pixels.
            BitmapData srcData =
                image.LockBits(new Rectangle(0, 0, image.Width, image.Height),
                ImageLockMode.ReadWrite,
                image.PixelFormat);

            diffuse(srcData);

            image.UnlockBits(srcData);


            //To change image from Color to Mono Color
            image = Image.Color2Mono(image);

            if (dstFormat == PixelFormat.Format8bppIndexed)
                image = Image.ConvertToBpp(image, 8);
            return image;
        }

        unsafe private void diffuse(BitmapData srcData)
        {
            Image.ConvertToRGB(srcData);

            byte* srcPtr = (byte*)srcData.Scan0;

            short intEffect = 0;

            // Intensity 0 leaves the brightness unchanged. Row and pixel starts must be 0, or
            // imageGrayScale returns without touching the buffer.
            imageGrayScale(srcPtr, 0, 0, srcData.Width, srcData.Height, intEffect, 0);
        }

        /// <summary>
        /// Returns false, with nothing changed, on a null buffer, a nonzero start, a negative size
        /// or an adjustment outside -100..100. Otherwise it returns true, even if an exception
        /// stopped the work part way.
        /// </summary>
        private static unsafe bool imageGrayScale(byte* buf, long uiPix, long uiRow,
            long uiWidth, long uiHeight, short wIntensity, short wContrast)
        {
            //Image sizes should fall between ranges
            try
            {
                if ((IntPtr)buf == IntPtr.Zero)
                    return false;

                if (uiPix != 0)
                    return false;

                if (uiRow != 0)
                    return false;

                if (uiWidth < 0)
                    return false;

                if (uiHeight < 0)
                    return false;

                if ((wIntensity > 100) || (wIntensity < -100))
                    return false;

                if ((wContrast > 100) || (wContrast < -100))
                    return false;

                long i, j;
                byte luminance;
                byte tmpMax = 0, tmpMin = 255;

                byte* pixRGB;

                // Remember the max and min to get color ranges
                for (i = uiRow; i < (uiHeight + uiRow); i++)
                    for (j = uiPix; j < (uiWidth + uiPix); j++)
                    {
                        // Each pixel is 3 bytes, and rows are taken to be Image.getWidth(uiWidth)
                        // bytes apart.
                        int pos = (int)((i * Image.getWidth(uiWidth)) + (j * 3));
                        pixRGB = (buf + pos);

                        luminance = Diffusion.greyLum(pixRGB);

                        luminance = Diffusion.brightness(luminance, wIntensity);
                        luminance = Image.contrast(luminance, wContrast);

                        *pixRGB = luminance;
                        *(pixRGB + 1) = 0;
                        *(pixRGB + 2) = 0;

                        // The range of greys over the whole image feeds the stretch in the second
                        // pass.
                        tmpMax = Math.Max(tmpMax, luminance);
                        tmpMin = Math.Min(tmpMin, luminance);
                    }

                // Loop AGAIN, since we want things remapped
                for (i = uiRow; i < (uiHeight + uiRow); i++)
                    for (j = uiPix; j < (uiWidth + uiPix); j++)
                    {
                        int pos = (int)((i * Image.getWidth(uiWidth)) + (j * 3));
                        pixRGB = (buf + pos);

                        // A flat image, where every grey is equal, skips the stretch, which would
                        // otherwise divide by zero.
                        if (tmpMax != tmpMin)
                            Diffusion.pixelLinerize(pixRGB, tmpMin, tmpMax);

                        // Byte 0 holds the grey, byte 1 the error added by earlier black pixels,
                        // and byte 2 the shortfall left by earlier white ones.
                        byte ucIdeal = Diffusion.pixelIdeal(pixRGB);

                        // This is 1 for every column but the last, so neither pixelBlkWht1 nor the
                        // row below looks past the end of the row.
                        int remain = Convert.ToInt32(j != ((uiWidth + uiPix) - 1));
                        byte ucVal = Diffusion.pixelBlkWht1(pixRGB, ucIdeal, (byte)remain);

                        *(pixRGB) = ucVal;
                        *(pixRGB + 1) = 0;
                        // The last argument counts the columns to the right: at j = width-1 it is
                        // 0 and at j = width-2 it is 1, so Burkes spreads error only into pixels
                        // that exist.
                        Burkes.burkesThis2(ucVal, ucIdeal, pixRGB, (int)(((uiWidth + uiPix) - j) - 1));

                        // Check to see if this starts a new row
                        if (i < (uiHeight + uiRow - 1))
                        {
                            pos = (int)(((i + 1) * Image.getWidth(uiWidth)) + (j * 3));
                            pixRGB = (buf + pos);
                            // Only rows that have a row below diffuse downward. cur = j tells
                            // Burkes how many pixels exist to the left.
                            Burkes.burkesNext2(ucVal, ucIdeal, pixRGB, (int)j, remain);
                        }
                    }
            }
            catch (Exception e)
            {
                e.ToString();
            }
            return true;
        }


        /// <summary>
        /// Stretches the grey so that tmpMin maps to 0 and tmpMax to 255, then averages that with
        /// an inverse-square curve that lifts the middle tones. For min 20, max 220 and grey 120:
        /// the linear value is 127, the curve gives 255 - 128*128/255 = 191, and the result is 63 +
        /// 95 = 158. Greys above 248 or below 7 skip this and become 255 or 0.
        /// </summary>
        private static unsafe void pixelLinerize(byte* pPixel, byte ucMin, byte ucMax)
        {
            int iVal = 0;
            int i2 = 0;

            try
            {
                if (*pPixel > ALMOST_WHITE)
                    iVal = 255;
                else if (*pPixel < ALMOST_BLACK)
                    iVal = 0;
                else
                {
                    // 1st, do a linear normalization
                    iVal = ((int)(*pPixel - ucMin) * 255) / (ucMax - ucMin);

                    // Give us more medium values ( similar to the default case for Pad ), which seems to
                    // suit Nano nicely ( Original formula was 255 - (255-x)^0.5 )
                    i2 = 255 - ((255 - iVal) * (255 - iVal)) / 255;
                    iVal = (iVal / 2) + (i2 / 2);
                }

                // Keep the values in range to prevent SIGSEGVs
                *pPixel = (byte)Math.Min(255, Math.Max(0, iVal));
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// Takes the weighted sum 0.299, 0.587, 0.114 of bytes 0, 1 and 2 and truncates it. For
        /// 200, 100, 50 the sum is 124.2, so the result is 124. The weights add up to 1, so the
        /// result stays within 0..255.
        /// </summary>
        private static unsafe byte greyLum(byte* pPixel)
        {
            int ret = 0;

            try
            {
                ret = (int)((0.299 * *(pPixel)) + (0.587 * *(pPixel + 1)) + (0.114 * *(pPixel + 2)));
            }
            catch (Exception e)
            {
                e.ToString();
            }

            return (byte)ret;
        }

        // intensity -100 to 100
        private static byte brightness(ushort tmp, short wHowmuch)
        {
            // Shifts the grey by wHowmuch percent of 255, with wHowmuch clamped to -100..100 and
            // the result clamped to 0..255. Grey 100 with 20 gives 100 + 51 = 151.
            int temp = 0;
            int dipint;

            try
            {
                dipint = tmp & 0xff;

                if ((wHowmuch > 100))
                    wHowmuch = 100;
                if ((wHowmuch < -100))
                    wHowmuch = -100;

                if (wHowmuch != 0)
                {
                    temp = (int)(dipint + ((255 * wHowmuch) / 100));
                }
                else
                    temp = dipint;
            }
            catch (Exception e)
            {
                e.ToString();
            }
            return (byte)Math.Min(255, Math.Max(0, temp));
        }

        /// <summary>
        /// Returns the grey plus the added error minus the shortfall, clamped to 0..255. For
        /// example, grey 120 with byte 1 at 30 and byte 2 at 50 gives 100.
        /// </summary>
        private static unsafe byte pixelIdeal(byte* pPixel)
        {
            int ret = 0;
            try
            {
                ret = *(pPixel) + *(pPixel + 1) - *(pPixel + 2);
            }
            catch (Exception e)
            {
                e.ToString();
            }

            return (byte)Math.Min(255, Math.Max(0, ret));
        }

        /// <summary>
        /// Returns 255 for white or 0 for black. Near-white and near-black greys are settled first.
        /// Then, unless this is the last column, a jump of more than 64 to the next pixel's grey at
        /// pPixel + 3 keeps the pixel on its own side of the edge: grey 200 next to 100 prints
        /// white, and 100 next to 200 prints black. Otherwise the error-adjusted ideal decides,
        /// with 127 as the cut-off.
        /// </summary>
        private static unsafe byte pixelBlkWht1(byte* pPixel, byte ucIdeal, byte rem)
        {

            if (*pPixel > ALMOST_WHITE)
                return 255;
            if (*pPixel < ALMOST_BLACK)
                return 0;

            try
            {
                if (rem != 0)
                {
                    if (*pPixel > *(pPixel + 3))
                        if ((*pPixel - (*(pPixel + 3))) > BIG_CHANGE)
                            return 255;

                    if (*pPixel < *(pPixel + 3))
                        if ((*(pPixel + 3) - (*pPixel)) > BIG_CHANGE)
                            return 0;
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }

            return (byte)((ucIdeal > 127) ? 255 : 0);
        }
    }
}
