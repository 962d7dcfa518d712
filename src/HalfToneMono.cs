/*
 * Converts a 24 bpp or 8 bpp indexed bitmap into an ordered-dither halftone held in a new 1 bpp
 * bitmap. apply locks the source, creates and locks the 1 bpp target at 600 or 300 dpi depending
 * on the model, and diffuse passes both buffers and their strides to imageHalfTone. There, each
 * pixel's darkness is compared with one cell of an 8x8 or 6x6 threshold matrix tiled over the
 * image. At or above the cell, the pixel's bit is cleared to palette index 0; below it, the bit is
 * set. The target is then widened to 8 bpp if asked.
 */
namespace PelteNor
{
    using static ZMotifGraphics;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;

    internal class HalfToneMono : Filter
    {
        // implements the filter interface type
        // DotMatrix types for halftone
        private static readonly byte[] BIT = { 0x7F, 0xBF, 0xDF, 0xEF, 0xF7, 0xFB, 0xFD, 0xFE };
        // defines the 8x8 dot matrices for building the thresholding half tone
        // these matrices need to be reversed in the dot pattern
        private static readonly byte[][] dot_8x8_45 =
		{
			new byte[]{151, 167, 159, 135, 111,  95, 103, 127},
			new byte[]{223, 231, 239, 183,  39,  31,  23,  79},
			new byte[]{215, 255, 247, 175,  47,   7,  15,  87},
			new byte[]{191, 207, 199, 143,  71,  55,  63, 119},
			new byte[]{111,  95, 103, 127, 151, 167, 159, 135},
			new byte[]{ 39,  31,  23,  79, 223, 231, 239, 183},
			new byte[]{ 47,   7,  15,  87, 215, 255, 247, 175},
			new byte[]{ 71,  55,  63, 119, 191, 207, 199, 143} };
        /// <summary>
        /// Cells are compared with darkness values from 1 to 254. The 8x8 cells of 255 are
        /// therefore never reached, and the 6x6 cells of 252 are reached only by the darkest greys.
        /// </summary>
        private static readonly byte[][] dot_6x6_45 =
	{
			new byte[]{140, 168, 154, 126, 112,  98},
			new byte[]{182, 252, 238,  84,  14,  28},
			new byte[]{196, 210, 224,  70,  56,  42},
			new byte[]{126, 112,  98, 140, 168, 154},
			new byte[]{ 84,  14,  28, 182, 252, 238},
			new byte[]{ 70,  56,  42, 196, 210, 224} };

		private const int REGULAR = 8;
		private PrinterModelTypeEnum model = PrinterModelTypeEnum.ZXPSeries8;
		private const int FINE = 6;

        public HalfToneMono(PrinterModelTypeEnum model)
        {
            this.model = model;
        }


        /// <summary>
        /// diffuse runs Image.ConvertToRGB on the source while it is locked. The halftone goes into
        /// a new 1 bpp bitmap, which is returned in place of the source.
        /// </summary>
        internal override Bitmap apply(Bitmap bitmap, PixelFormat dstFormat, MonochromeConversion matrixType)
        {
            if ((bitmap.PixelFormat != PixelFormat.Format24bppRgb) &&
                (bitmap.PixelFormat != PixelFormat.Format8bppIndexed))
                throw new ArgumentException();

            BitmapData srcData =
                   bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                          ImageLockMode.ReadWrite,
                          bitmap.PixelFormat);
            int wid = bitmap.Width;
            int hgt = bitmap.Height;
            // The halftone is written 1bpp and reduced to dstFormat below.
            Bitmap dstImg = new Bitmap(wid, hgt, PixelFormat.Format1bppIndexed);

            // Only the ZXPSeries9_600 model gets 600 dpi; every other model gets 300.
            if (model == PrinterModelTypeEnum.ZXPSeries9_600)
                dstImg.SetResolution(600, 600);
            else
                dstImg.SetResolution(300, 300);


            BitmapData dstData =
                   dstImg.LockBits(new Rectangle(0, 0, wid, hgt),
                                        ImageLockMode.ReadWrite,
                                        PixelFormat.Format1bppIndexed);

            diffuse(srcData, dstData, matrixType);

            // The target must be unlocked before ConvertToBpp reads it.
            dstImg.UnlockBits(dstData);



            bitmap.UnlockBits(srcData);

            if (dstFormat == PixelFormat.Format8bppIndexed)
                dstImg = Image.ConvertToBpp(dstImg, 8);

            return dstImg;
        }

	    unsafe protected void diffuse(BitmapData srcData, BitmapData dstData, MonochromeConversion matrixType)
	    {			
		    Image.ConvertToRGB(srcData);
		
		    byte* srcPtr = (byte*)srcData.Scan0;
		    byte* dstPtr = (byte*)dstData.Scan0;
	        imageHalfTone(srcPtr, srcData.Stride, dstPtr, dstData.Stride, srcData.Width, srcData.Height, matrixType);
        }

		/// <summary>
		/// Walks every pixel row by row and writes one bit per pixel into the 1 bpp buffer, at row
		/// offset y * lMonoDelta and byte x / 8. Always returns true: an exception ends the walk
		/// early, but the buffers are still freed.
		/// </summary>
		private static unsafe bool imageHalfTone(byte *pBits, long lDelta, byte *p1Bits, long lMonoDelta, int width, int height, MonochromeConversion matrixType)
		{
			int x, y;
			int m, ll;
			int intensity;
			int y_x;
			int direc = 1;

			int *lut_row_index = null;
			int *lut_row_index_1 = null;			//2nd buffer, 1 row ahead

            long wStart, hStart;
            wStart = 0;
            hStart = 0;

            y_x = 0;

             IntPtr pLut_index = IntPtr.Zero;
             IntPtr pLut_index_1 = IntPtr.Zero;

			try
			{
				// allocating 2 buffers each of uiWidth 4 byte integers
				pLut_index = Marshal.AllocHGlobal(width * 4);
				lut_row_index = (int*)pLut_index;

				pLut_index_1 = Marshal.AllocHGlobal(width * 4);
				lut_row_index_1 = (int*)pLut_index_1;

				for (y = 0; y < height; y++)
				{
					// Shows, we want to write to the drawing area in backward directrion for
					// every alternate rows, that is the method of alternate-row printing
					if (direc == 1)
					{
						ll = 0;
						m = width;
					}
					else
					{
						ll = width - 1;
						m = -1;
					}
						
                    x = ll;

                    while (x != m)
                    {
                        int i = (int)(((y + hStart) * lDelta) + ((x + wStart) * 3));

                        // Each byte is passed through Image.contrast with 0, inverted so that
                        // darkness rises (x ^ 0xFF equals 255 - x), and weighted 11, 59 and 30 out
                        // of 100 in memory order. Inverted bytes of 128, 128, 128 give 128.
                        intensity = ((Image.contrast(pBits[i], y_x) ^ 0xFF) * 11
                                   + (Image.contrast(*(byte*)( pBits + i + 1), y_x) ^ 0xFF) * 59
                                   + (Image.contrast(*(byte*)(pBits + i + 2), y_x) ^ 0xFF) * 30) / 100;

                        // Full darkness always clears the bit and zero darkness always sets it,
                        // whichever matrix is chosen.
                        if (intensity == 255)
                            *((p1Bits) + ((y + hStart) * lMonoDelta) + ((x + wStart) / 8)) &= BIT[((x + wStart) % 8)];
                        else if (intensity == 0)
                            *((p1Bits) + ((y + hStart) * lMonoDelta) + ((x + wStart) / 8)) |= (byte)~BIT[((x + wStart) % 8)];
                        else if (matrixType == MonochromeConversion.HalfTone_8x8)		//REGULAR = 8X8 dot matrix
                        {
                            // The matrix is indexed by x and then y, each modulo 8. For darkness
                            // 128 at x = 0, y = 0 meets 151 and the bit is set, while y = 5 meets
                            // 95 and the bit is cleared.
                            if (intensity >= dot_8x8_45[x % REGULAR][y % REGULAR])
                                *((p1Bits) + ((y + hStart) * lMonoDelta) + ((x + wStart) / 8)) &= BIT[((x + wStart) % 8)];
                            else
                                *((p1Bits) + ((y + hStart) * lMonoDelta) + ((x + wStart) / 8)) |= (byte)~BIT[((x + wStart) % 8)];
                        }
                        else
                        {
                            // Any matrixType other than HalfTone_8x8 uses the finer 6x6 cells.
                            if (intensity >= dot_6x6_45[x % FINE][y % FINE])
                                *((p1Bits) + ((y + hStart) * lMonoDelta) + ((x + wStart) / 8)) &= BIT[((x + wStart) % 8)];
                            else
                                *((p1Bits) + ((y + hStart) * lMonoDelta) + ((x + wStart) / 8)) |= (byte)~BIT[((x + wStart) % 8)];
                        }

                        x = x + direc;
                    }

				}

			}
			catch (Exception e)
			{
				e.ToString();
			}

			// Each buffer is freed once, after the loop ends or an exception is caught, and its
			// pointer is then cleared.
			if((IntPtr)lut_row_index != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(pLut_index);
				lut_row_index = null;			
			}

            if ((IntPtr)lut_row_index_1 != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(pLut_index_1);
				lut_row_index_1 = null;			
			}

			return true;
		}
    }
}
