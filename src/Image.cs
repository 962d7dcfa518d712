/*
 * Decodes BMP byte arrays into GDI+ bitmaps and encodes them back, resizes, crops and rotates
 * them, tunes brightness, contrast, gamma and channel offsets through 256-entry lookup tables on
 * locked 24bpp pixels, and reduces images to 8bpp gray or 1bpp mono. Several methods share state
 * on ZMotifGraphics. The printer model picks 600 or 300 DPI for most bitmaps made here.
 * currentMatrix collects the colour matrices from the gray-scale methods and is applied by
 * applyColorMatrix and ConvertToGrayScale. tmpBmp, helper.graphics, the colour thresholds and the
 * profile path are also read or replaced. The apply methods near the end each run one stage,
 * ExtractBlackData and processHalfPanel split one image into two outputs, and many methods either
 * keep or dispose their input, so the ownership note on each method matters when calls are
 * chained.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Drawing2D;
using System.Windows.Media.Imaging;
using Color = System.Drawing.Color;

namespace PelteNor
{
    internal partial class Image
    {
        /// <summary>
        /// Mask table used by Color2Mono: indexed by x % 8, it is ANDed into the destination byte
        /// when the tested source byte is zero, and its complement is ORed in otherwise.
        /// </summary>
        private static readonly byte[] BIT = { 0x7F, 0xBF, 0xDF, 0xEF, 0xF7, 0xFB, 0xFD, 0xFE };

        /// <summary>
        /// Returns a copy of image with the alpha of every pixel scaled by percentage, drawn
        /// through a colour matrix into a bitmap of the same size that gets 600 DPI for the
        /// 9-series 600 model and 300 DPI otherwise, the same DPI rule used across this file.
        /// </summary>
        internal static System.Drawing.Image ImageOpacity(System.Drawing.Image image, float percentage)
        {
            
            try
            {                    
                using (var newBitmap = new Bitmap(image.Width, image.Height))
                {
                    if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                        newBitmap.SetResolution(600f, 600f);
                    else
                        newBitmap.SetResolution(300f, 300f);

                    using (var gfx = Graphics.FromImage(newBitmap))
                    {

                    
                        ColorMatrix colorMatrix = new ColorMatrix();
                        // Matrix33 scales alpha while the identity entries keep RGB as is, so 1
                        // leaves the image unchanged, 0.5 takes an opaque pixel to about half
                        // alpha and 0 makes it fully transparent.
                        colorMatrix.Matrix33 = percentage;
                        using (var imgAttribute = new ImageAttributes())
                        {
                            imgAttribute.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                            gfx.DrawImage(image, new System.Drawing.Rectangle(0, 0, newBitmap.Width, newBitmap.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imgAttribute);
                            // A clone is returned because newBitmap is disposed when its using
                            // block ends; only the parameter is reassigned, so the caller's
                            // original object is left as it was and stays the caller's to dispose.
                            image =(System.Drawing.Image) newBitmap.Clone();
                        }
                    }
                }
                return image;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns a new 24bpp bitmap of the same size drawn from image through the shared
        /// ZMotifGraphics.currentMatrix after the gray matrix has been combined into it; the input
        /// is not disposed, so the caller owns both bitmaps.
        /// </summary>
        internal static Bitmap ConvertToGrayScale(Bitmap image)
        {
            try
            {
                using (var bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
                {
                    if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                        bitmap.SetResolution(600f, 600f);
                    else
                        bitmap.SetResolution(300f, 300f);

                    using (var canvas = Graphics.FromImage(bitmap))
                    {
                        using (var brush = new SolidBrush(Color.White))
                        {
                            // White is painted first so transparent source pixels come out white
                            // in the 24bpp result, which has no alpha channel.
                            canvas.FillRectangle(brush, 0, 0, bitmap.Width, bitmap.Height);

                            // Rows are input channels and columns output channels: R, G and B each
                            // add 0.299, 0.587 and 0.114 of themselves to all three outputs, so
                            // every output channel gets the same luma. A pixel (200, 100, 50)
                            // gives 59.8 + 58.7 + 5.7, about 124, in each channel.
                            float[][] colorMatrixEs = { 
                                                           new float[] {0.299f, 0.299f, 0.299f, 0, 0}, 
                                                           new float[] {0.587f, 0.587f, 0.587f, 0, 0}, 
                                                           new float[] {0.114f, 0.114f, 0.114f, 0, 0}, 
                                                           new float[] { 0,  0, 0, 1, 0, 0}, 
                                                           new float[] { 0,  0, 0, 0, 1, 0}, 
                                                           new float[] { 0,  0, 0, 0, 0, 1}}; 

                            ColorMatrix matrix = new ColorMatrix(colorMatrixEs);
                            // The gray matrix is combined into the shared currentMatrix through
                            // Matrix.multiplyMatrix and that product is what gets applied below,
                            // so earlier matrix adjustments run together with the gray step; the
                            // product stays in currentMatrix after return, where later users such
                            // as applyColorMatrix see it.
                            ZMotifGraphics.currentMatrix = Matrix.multiplyMatrix(ZMotifGraphics.currentMatrix, matrix); 

                            using (var attributes = new ImageAttributes())
                            {
                                attributes.SetColorMatrix(ZMotifGraphics.currentMatrix);
                                canvas.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                                // A clone is returned because bitmap is disposed when its using
                                // block ends; the caller's original stays untouched.
                                image = (Bitmap)bitmap.Clone();
                            }
                        }
                    }
                }
                return image;
            }
            catch (Exception)
            {
                throw;
            }
              
        }

        /// <summary>
        /// Changes no bitmap: it only combines a matrix into ZMotifGraphics.currentMatrix, which
        /// takes effect when applyColorMatrix or ConvertToGrayScale applies it later. With every
        /// RGB entry at scFactor, each output channel becomes scFactor times R + G + B; at 0.33 a
        /// pixel (90, 90, 90) gives 89.1 in each channel.
        /// </summary>
        internal static void ConvertToAdjustableGrayScale(float scFactor)
        {
            ColorMatrix colorMatrix;

            float[][] colorMatrixElements = { 
                                           new float[] { scFactor, scFactor, scFactor, 0, 0 }, //RED 
                                           new float[] {scFactor, scFactor, scFactor, 0, 0}, //GREEN 
                                           new float[] {scFactor, scFactor, scFactor, 0, 0}, //Blue 
                                           new float[] { 0,  0, 0, 1, 0, 0}, 
                                           new float[] { 0,  0, 0, 0, 1, 0}, 
                                           new float[] { 0,  0, 0, 0, 0, 1}}; 
             
            colorMatrix = new ColorMatrix(colorMatrixElements);
            ZMotifGraphics.currentMatrix = Matrix.multiplyMatrix(ZMotifGraphics.currentMatrix, colorMatrix); 
             
        }

        /// <summary>
        /// Like the one-factor overload, but each input channel has its own weight used for all
        /// three outputs, so every channel becomes red * R + green * G + blue * B. With 0.299,
        /// 0.587 and 0.114 it equals the gray matrix of ConvertToGrayScale; the call only updates
        /// currentMatrix.
        /// </summary>
        internal static void ConvertToAdjustableGrayScale(float red, float green, float blue)
        {
            ColorMatrix colorMatrix;

            float[][] colorMatrixElements = { 
                                           new float[] { red, red, red, 0, 0 }, //RED 
                                           new float[] {green, green, green, 0, 0}, //GREEN 
                                           new float[] {blue, blue, blue, 0, 0}, //Blue 
                                           new float[] { 0,  0, 0, 1, 0, 0}, 
                                           new float[] { 0,  0, 0, 0, 1, 0}, 
                                           new float[] { 0,  0, 0, 0, 0, 1}}; 


            colorMatrix = new ColorMatrix(colorMatrixElements);
            ZMotifGraphics.currentMatrix = Matrix.multiplyMatrix(ZMotifGraphics.currentMatrix, colorMatrix);
       
        }

        /// <summary>
        /// Stretches or squeezes every channel byte around mid gray in place, through a 256-entry
        /// table built once and then indexed by each byte. Level 0 gives an identity table,
        /// positive levels raise contrast and -100 maps every value to 127.
        /// </summary>
        internal static unsafe void AdjustContrast(Bitmap bitmap, float level)
        {
            
            BitmapData bmData = null;

            try
            {
                // The factor is the square of (level + 100) / 100: level 0 gives 1, level 50 gives
                // 2.25 and level -100 gives 0.
                var cFactor = (float)Math.Pow((level + 100.0) / 100.0, 2);
                byte[] pixelValues = new byte[256];

                for (int i = 0; i < 256; ++i)
                {
                    // Each entry is i / 255 shifted to centre on 0.5, scaled, shifted back and
                    // clamped to 0..255. At level 50, i = 200 gives 0.784 - 0.5 = 0.284, times
                    // 2.25 is 0.639, plus 0.5 is 1.139, times 255 is 290, clamped to 255; i = 100
                    // gives about 65.
                    float pV = i / 255.0f;
                    pV -= 0.5f;
                    pV *= cFactor;
                    pV += 0.5f;
                    pV *= 255.0f;
                    if (pV < 0)
                        pV = 0;
                    if (pV > 255)
                        pV = 255;
                    pixelValues[i] = (byte)((int)pV & 0xFF);
                }
                // Locking as Format24bppRgb gives 3 bytes per pixel in B, G, R order, and with
                // ReadWrite the changed bytes are written back to the bitmap on UnlockBits.
                bmData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                byte* ptr = (byte*)bmData.Scan0.ToPointer();

                // Rows are padded up to the stride, so after the width * 3 pixel bytes of a row
                // the pointer skips the padding: width 10 uses 30 bytes of a 32-byte stride and
                // skips 2.
                int nOffset = (bmData.Stride - bitmap.Width * 3);
                for (int y = 0; y < bitmap.Height; ++y)
                {
                    for (int x = 0; x < bitmap.Width; ++x)
                    {
                        // ptr[2] = Red, ptr[1] = Green, ptr[0] = Blue
                        ptr[2] = pixelValues[ptr[2]];
                        ptr[1] = pixelValues[ptr[1]];
                        ptr[0] = pixelValues[ptr[0]];
                        ptr += 3;
                    }
                    ptr += nOffset;
                } 
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // UnlockBits runs in finally so the bitmap does not stay locked if a step throws;
                // bmData is null only when LockBits itself failed, and then there is nothing to
                // release.
                if (bmData != null)
                    bitmap.UnlockBits(bmData);
            }
            
        }
        
        /// <summary>
        /// Adds level to every channel byte in place through a 256-entry table, clamped to 0..255.
        /// With level 40, 100 becomes 140 and 230 becomes 255; with level -40, 30 becomes 0. The
        /// fraction is dropped after adding, so level 2.7 takes 10 to 12.
        /// </summary>
        internal static unsafe void AdjustBrightness(Bitmap b, float level)
        {
            BitmapData data = null;
            try
            {
                byte[] pixelValues = new byte[256];

                for (int i = 0; i < 256; ++i)
                {
                    int nPixel = (int)(i + level);
                    if (nPixel < 0)
                        pixelValues[i] = 0;
                    else if (nPixel > 255)
                        pixelValues[i] = 255;
                    else
                        pixelValues[i] = (byte)(nPixel & 0xFF);
                }

                data = b.LockBits(new System.Drawing.Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                byte* ptr = (byte*)data.Scan0.ToPointer();

                int nOffset = (data.Stride - b.Width * 3);
                // Same locked 24bpp walk as AdjustContrast: all three bytes of each pixel are
                // looked up in the one table, then the row padding is skipped.
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        // ptr[2] = Red, ptr[1] = Green, ptr[0] = Blue
                        ptr[2] = pixelValues[ptr[2]];
                        ptr[1] = pixelValues[ptr[1]];
                        ptr[0] = pixelValues[ptr[0]];
                        ptr += 3;
                    }
                    ptr += nOffset;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (data != null)
                    b.UnlockBits(data);
            }
        }

        /// <summary>
        /// Unlike the other Adjust methods this writes into a new 24bpp bitmap with the model DPI
        /// and returns it; bmp is only read and stays the caller's, who must use the returned
        /// bitmap. The per-pixel work is done by HueSaturation.hue_saturation from source pointer p
        /// to destination q, 3 bytes per pixel.
        /// </summary>
        internal static unsafe Bitmap AdjustSaturation(Bitmap bmp, float level)
        {
            BitmapData Bmpdata = null;
            BitmapData dstData = null;
            Bitmap bitmap = null;

            try
            {
                Bmpdata = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                bitmap = new Bitmap(Bmpdata.Width, Bmpdata.Height, PixelFormat.Format24bppRgb);
                
                if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                    bitmap.SetResolution(600f, 600f);
                else
                    bitmap.SetResolution(300f, 300f);

                dstData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, Bmpdata.Width, Bmpdata.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                // level is multiplied by 4 before it goes into entry 0 of hs.saturation, so level
                // 10 passes 40; the transfer tables are computed from it before the pixel pass
                // runs.
                float saturation = level * 4f;
                HueSaturation nHueSaturation = new HueSaturation();
                nHueSaturation.hs.saturation[0] = saturation;

                nHueSaturation.hue_saturation_calculate_transfers();
                byte* p = (byte*)Bmpdata.Scan0.ToPointer();
                byte* q = (byte*)dstData.Scan0.ToPointer();
                // One stride serves both pointers because the two bitmaps have the same width and
                // are both locked as 24bpp, which gives them equal strides.
                nHueSaturation.hue_saturation(Bmpdata.Width, Bmpdata.Height, 3, Bmpdata.Stride, p, q);

            }

            catch (Exception)
            {
                throw;
            }
            finally
            {

                // Each lock is released only if it was taken, and both are released before the new
                // bitmap is returned.
                if (Bmpdata != null)
                    bmp.UnlockBits(Bmpdata);
                if (dstData != null)
                    bitmap.UnlockBits(dstData);
            }
            
            return bitmap;
        }

        /// <summary>
        /// Adds a separate offset to each channel in place: red to byte 2, green to byte 1 and blue
        /// to byte 0 of each locked 24bpp pixel, each result clamped to 0..255. With red 20, green
        /// 0 and blue -20, the pixel (R 250, G 100, B 10) becomes (255, 100, 0).
        /// </summary>
        internal static unsafe void AdjustColorScale(Bitmap b, float red, float green, float blue)
        {
            BitmapData data = null;
            
            try
            {
                byte[] pixelValuesRed = new byte[256];
                byte[] pixelValuesGreen = new byte[256];
                byte[] pixelValuesBlue = new byte[256];

                // All three tables are filled in one loop over 0..255 with the same add-and-clamp
                // rule as AdjustBrightness, one offset per table.
                for (int i = 0; i < 256; ++i)
                {
                    //red
                    int nPixelRed = (int)(i + red);
                    if (nPixelRed < 0)
                        pixelValuesRed[i] = 0;
                    else if (nPixelRed > 255)
                        pixelValuesRed[i] = 255;
                    else
                        pixelValuesRed[i] = (byte)(nPixelRed & 0xFF);

                    //green

                    int nPixelGreen = (int)(i + green);
                    if (nPixelGreen < 0)
                        pixelValuesGreen[i] = 0;
                    else if (nPixelGreen > 255)
                        pixelValuesGreen[i] = 255;
                    else
                        pixelValuesGreen[i] = (byte)(nPixelGreen & 0xFF);

                    //blue

                    int nPixelBlue = (int)(i + blue);
                    if (nPixelBlue < 0)
                        pixelValuesBlue[i] = 0;
                    else if (nPixelBlue > 255)
                        pixelValuesBlue[i] = 255;
                    else
                        pixelValuesBlue[i] = (byte)(nPixelBlue & 0xFF);

                }

                data = b.LockBits(new System.Drawing.Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                byte* ptr = (byte*)data.Scan0.ToPointer();

                int nOffset = (data.Stride - b.Width * 3);
                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        // ptr[2] = Red, ptr[1] = Green, ptr[0] = Blue
                        ptr[2] = pixelValuesRed[ptr[2]];
                        ptr[1] = pixelValuesGreen[ptr[1]];
                        ptr[0] = pixelValuesBlue[ptr[0]];
                        ptr += 3;
                    }
                    ptr += nOffset;
                }
            }
              catch (Exception)
            {
                throw;
            }
            finally
            {
                if (data != null)
                    b.UnlockBits(data);
            }
        }

        /// <summary>
        /// Applies a gamma curve in place through a 256-entry table. level picks one of the 51
        /// entries of arr, so after truncation it must lie from -25 to 25; any other value throws
        /// IndexOutOfRangeException before the bitmap is locked.
        /// </summary>
        internal static unsafe void AdjustGamma(Bitmap bitmap, float level)
        {
            BitmapData bmData =null;
            try
            {
                

                byte[] pixelValues = new byte[256];
                // Steps of 0.036 from 0.1 up to 1 at index 25, then steps of 0.36 up to 10 at
                // index 50.
                double[] arr = { 0.1, 0.136, 0.172, 0.208, 0.244, 0.28, 0.316, 0.352, 0.388, 0.424, 0.46, 0.496, 0.532, 0.568, 0.604, 0.64, 0.676, 0.712, 0.748, 0.784, 0.82, 0.856, 0.892, 0.928, 0.964, 1, 1.36, 1.72, 2.08, 2.44, 2.8, 3.16, 3.52, 3.88, 4.24, 4.6, 4.96, 5.32, 5.68, 6.04, 6.4, 6.76, 7.12, 7.48, 7.84, 8.2, 8.56, 8.92, 9.28, 9.64, 10 };
                // The cast drops the fraction toward zero: 2.7 picks arr[27] = 1.72 and -3.9 picks
                // arr[22] = 0.892.
                double idx = arr[(int)level + 25];
                // The exponent is 1 over the chosen entry, so level 0 keeps the image, positive
                // levels brighten and negative ones darken. At level 25 the exponent is 0.1 and i
                // = 64 gives 255 * 0.251^0.1, about 222; at level -25 it is 10 and i = 200 gives
                // about 22.
                double gamma = 1.0 / idx;

                for (int i = 0; i < 256; ++i)
                {
                    double pV = i / 255.0;
                        pixelValues[i] = (byte)(255.0 * Math.Pow(pV, gamma));
                }

                bmData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                byte* ptr = (byte*)bmData.Scan0.ToPointer();

                int nOffset = (bmData.Stride - bitmap.Width * 3);
                for (int y = 0; y < bitmap.Height; ++y)
                {
                    for (int x = 0; x < bitmap.Width; ++x)
                    {
                        // ptr[2] = Red, ptr[1] = Green, ptr[0] = Blue
                        ptr[2] = pixelValues[ptr[2]];
                        ptr[1] = pixelValues[ptr[1]];
                        ptr[0] = pixelValues[ptr[0]];
                        ptr += 3;
                    }
                    ptr += nOffset;
                }

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (bmData != null)
                    bitmap.UnlockBits(bmData);
            }


        }

        /// <summary>
        /// Returns a new 1bpp or 8bpp copy of b made with GDI. b becomes an HBITMAP, a DIB section
        /// is created with a fixed palette, and a BitBlt between two memory DCs copies the pixels
        /// into it. The palette is black and white for 1 bpp and 256 grays for 8 bpp. b is not
        /// disposed, and the result gets the model DPI.
        /// </summary>
        internal static Bitmap ConvertToBpp(Bitmap b, int bpp)
        {
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr hDC = IntPtr.Zero;
            IntPtr hBitmap2 = IntPtr.Zero;
            IntPtr dummy = IntPtr.Zero;
            IntPtr hDC2 = IntPtr.Zero;
            IntPtr hScreenDC = IntPtr.Zero;

            // Only 1 and 8 are accepted; other values throw before the try block, so no GDI handle
            // has been made yet.
            if (bpp != 1 && bpp != 8)
                throw new System.ArgumentOutOfRangeException("Must be a 1 or 8", "bpp");

            try
            {
                int w = b.Width;
                int h = b.Height;
                hBitmap = b.GetHbitmap();	// get the handle from .NET
                Win32.BITMAP_INFO binfo = new Win32.BITMAP_INFO();	// create a bitmap info struct
                binfo.biSize = 40;	// Should be sizeof(BITMAPINFO)
                binfo.biWidth = w;
                binfo.biHeight = h;
                binfo.biPlanes = 1;
                binfo.biBitCount = (short)bpp;
                binfo.biCompression = Win32.BI_RGB;
                // The width is rounded up to a multiple of 8 and the size worked out at one bit
                // per pixel: width 10 and height 4 give 16 * 4 / 8 = 8 bytes.
                binfo.biSizeImage = (uint)(((w + 7) & 0xFFFFFFF8) * h / 8);
                binfo.biXPelsPerMeter = 1000000;	// not really important
                binfo.biYPelsPerMeter = 1000000;	// not really important
                // 1 << bpp gives 2 colours for 1 bpp and 256 for 8 bpp, and both the used and the
                // important counts are set to it.
                uint clrUsed = (uint)(1 << bpp);
                binfo.biClrUsed = clrUsed;
                binfo.biClrImportant = clrUsed;
                // cols always has 256 entries; only the first clrUsed are filled and the rest stay
                // 0.
                binfo.cols = new uint[256]; // max 8 bits = 256 colors
                if (bpp == 1)
                {
                    binfo.cols[0] = makeRGB(0, 0, 0);
                    binfo.cols[1] = makeRGB(255, 255, 255);
                }
                else
                {
                    // fill in the palette with all possible colors.
                    for (int i = 0; i < clrUsed; i++)
                        binfo.cols[i] = makeRGB(i, i, i);
                }
                // create a DIB section that we can select into a DC
                hBitmap2 = Win32.CreateDIBSection(IntPtr.Zero, ref binfo, Win32.DIB_RGB_COLORS, out dummy, IntPtr.Zero, 0);
                hScreenDC = Win32.GetDC(IntPtr.Zero);	// Get a DC for the screen
                // Both bitmaps are selected into memory DCs compatible with the screen so BitBlt
                // can copy between them; the copy writes the source colours into the DIB section's
                // palette-based pixels.
                hDC = Win32.CreateCompatibleDC(hScreenDC); // A compatible one for Bitblt (faster)
                Win32.SelectObject(hDC, hBitmap);	// select our .NET created hBitmap
                hDC2 = Win32.CreateCompatibleDC(hScreenDC);
                Win32.SelectObject(hDC2, hBitmap2); // select the new hBitmap
                Win32.BitBlt(hDC2, 0, 0, w, h, hDC, 0, 0, Win32.SRCCOPY); // blit from the original
                // Image.FromHbitmap copies the GDI bitmap, which is why hBitmap2 can be deleted in
                // finally while b2 lives on.
                Bitmap b2 = System.Drawing.Image.FromHbitmap(hBitmap2); // convert to .NET bitmap
                if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                    b2.SetResolution(600f, 600f);
                else
                    b2.SetResolution(300f, 300f);
                return b2;
            }

            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Cleanup runs on success and on failure: both memory DCs are deleted, the screen
                // DC is released and both HBITMAPs are deleted, including any still at IntPtr.Zero
                // when an earlier step failed.
                Win32.DeleteDC(hDC);
                Win32.DeleteDC(hDC2);
                Win32.ReleaseDC(IntPtr.Zero, hScreenDC);
                Win32.DeleteObject(hBitmap);
                Win32.DeleteObject(hBitmap2);

            }
        }

        /// <summary>
        /// Thresholds srcImage into a 1bpp image with the model DPI: for each pixel only the byte
        /// at x * 3 in its row is tested, zero against any other value. srcImage is disposed here,
        /// so the caller must switch to the returned bitmap and drop its old reference.
        /// </summary>
        internal unsafe static Bitmap Color2Mono(Bitmap srcImage)
        {
            // The source is locked in its own format, but the walk steps 3 bytes per pixel, so the
            // source must be 24bpp for each test to land on a pixel.
            BitmapData srcData = srcImage.LockBits(new System.Drawing.Rectangle(0, 0, srcImage.Width, srcImage.Height),  ImageLockMode.ReadWrite, srcImage.PixelFormat);

            using(Bitmap tmpResult =  new Bitmap(srcImage.Width, srcImage.Height, PixelFormat.Format1bppIndexed))
            {

                BitmapData resultData = tmpResult.LockBits(new System.Drawing.Rectangle(0, 0, srcImage.Width, srcImage.Height), ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);

                byte* sPtr = (byte*)srcData.Scan0;
                byte* dPtr = (byte*)resultData.Scan0;

                long x = 0;
                long y = 0;
                long w = 0;
                long c = 0;

                //  step through the bytes
                for (y = 0; y < srcData.Height; y++)
                {
                    for (x = 0; x < srcData.Width; x++)
                    {
                        // The row start is y times the source stride; within a row only the first
                        // of each pixel's three bytes is compared with 0.
                        if (*(sPtr + ((y + w) * srcData.Stride) + ((x + c) * 3)) == 0)
                        {
                            // The destination byte holding this pixel is x / 8 within the row;
                            // BIT[x % 8] masks it for a zero source byte and its complement is
                            // ORed in otherwise.
                            dPtr[(y + w) * resultData.Stride + (((x + c)) / 8)] &= BIT[((x + c) % 8)];
                        }
                        else
                        {
                            dPtr[(y + w) * resultData.Stride + ((x + c) / 8)] |= (byte)~(BIT[((x + c) % 8)]);
                        }
                    }
                }
                
                tmpResult.UnlockBits(resultData);
                
                srcImage.UnlockBits(srcData);


                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, tmpResult.Width, tmpResult.Height);

                // The caller's bitmap is disposed here, so the object passed in must not be used
                // after the call.
                if (srcImage != null)
                    srcImage.Dispose();

                srcImage = new Bitmap(tmpResult.Width, tmpResult.Height, PixelFormat.Format1bppIndexed);
               
                // Clone copies tmpResult, which the using block disposes on exit; the clone is
                // what gets the DPI and is returned.
                srcImage = tmpResult.Clone(rect, PixelFormat.Format1bppIndexed);
               

                if(ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                    srcImage.SetResolution(600f, 600f);
                else
                    srcImage.SetResolution(300f, 300f);
                
                
            }
            return srcImage;
        }

      
        

        /// <summary>
        /// Makes a 1bpp copy of srcImage by weighting the three bytes of each pixel and setting the
        /// pixel's bit when the sum is above 128. Like Color2Mono it disposes srcImage and returns
        /// a new bitmap with the model DPI, so callers must replace their reference with the
        /// result.
        /// </summary>
        internal unsafe static Bitmap ConvertToMono(Bitmap srcImage)
        {
            BitmapData srcData = srcImage.LockBits(new System.Drawing.Rectangle(0, 0, srcImage.Width, srcImage.Height), ImageLockMode.ReadWrite, srcImage.PixelFormat);

            using (Bitmap tmpResult = new Bitmap(srcImage.Width, srcImage.Height, PixelFormat.Format1bppIndexed))
            {

                BitmapData resultData = tmpResult.LockBits(new System.Drawing.Rectangle(0, 0, srcImage.Width, srcImage.Height), ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);

                //Convert to RGB
                ConvertToRGB(srcData);
                //Get the pointer to the image bits for the source as well as the destination (1bit) image

                int dstStride = resultData.Stride;
                int srcStride = srcData.Stride;

                // The row pointers advance by each bitmap's own stride, while pSrc and pDst walk
                // within a row, so padding bytes stay out of the pixel walk.
                byte* pSrcBits = (byte*)srcData.Scan0.ToPointer();
                byte* pDstBits = (byte*)resultData.Scan0.ToPointer();


                //Step through the pixels of src/dest images
                for (int y = 0; y < srcData.Height; y++)
                {
                    // nBitMask restarts at 0x80 for each row, so a row's first pixel lands in the
                    // top bit of its first byte; after 8 pixels the mask reaches 0, is reset and
                    // pDst moves to the next byte.
                    int nBitMask = 0x80;
                    byte* pDst = pDstBits;
                    byte* pSrc = pSrcBits;


                    for (int x = 0; x < srcData.Width; x++)
                    {
                        // Weights 0.299, 0.587 and 0.114 go to bytes 0, 1 and 2 in that order and
                        // the sum is truncated: bytes (200, 200, 200) give 200, above 128, so the
                        // bit is set, while (100, 100, 100) give 100 and leave it as it is. This
                        // loop only ORs bits in and never clears them.
                        int nAverage = (int)(pSrc[0] * 0.299 + pSrc[1] * 0.587 + pSrc[2] * 0.114);

                        if (nAverage > 128)
                            *pDst |= (byte)(nBitMask);


                        nBitMask >>= 1;
                        if (nBitMask == 0)
                        {
                            nBitMask = 0x80;
                            ++pDst;
                        }
                        // pSrc steps 3 bytes per pixel, so the locked source data is read as
                        // 24bpp.
                        pSrc += 3;
                    }

                    pSrcBits += srcStride;
                    pDstBits += dstStride;

                }
                tmpResult.UnlockBits(resultData);
               
                srcImage.UnlockBits(srcData);


                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, tmpResult.Width, tmpResult.Height);

                if (srcImage != null)
                    srcImage.Dispose();

                srcImage = new Bitmap(tmpResult.Width, tmpResult.Height, PixelFormat.Format1bppIndexed);

                srcImage = tmpResult.Clone(rect, PixelFormat.Format1bppIndexed);

                if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                    srcImage.SetResolution(600f, 600f);
                else
                    srcImage.SetResolution(300f, 300f);

            }
            return srcImage;
        }

        /// <summary>
        /// Splits a BMP byte array into a colour copy and a black copy of the same size. A pixel
        /// whose B, G and R bytes are all at or below ZMotifGraphics.bOffset, gOffset and rOffset
        /// counts as black: it is whitened in the colour copy and kept in the black copy, while any
        /// other pixel is whitened in the black copy. clrImg always receives the colour copy;
        /// blkImg is replaced by a 1bpp BMP of the black copy only when a black pixel was found,
        /// and otherwise keeps what the caller passed.
        /// </summary>
        internal static void ExtractBlackData(byte[] bitmapData, ref byte[] clrImg, ref byte[] blkImg, bool monoDithering)
        {
            Bitmap srcBitmap = null;
            BitmapData srcData= null;

            try
            {
                
                BitmapFromBitmapData(ref srcBitmap, bitmapData);
                if(ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                    srcBitmap.SetResolution(600f, 600f);
                else
                    srcBitmap.SetResolution(300f, 300f);


                // The lock is only used for its width, height and stride; the pixel bytes are read
                // from the byte arrays.
                srcData = srcBitmap.LockBits(new System.Drawing.Rectangle(0, 0, srcBitmap.Width, srcBitmap.Height), ImageLockMode.ReadOnly, srcBitmap.PixelFormat);
                
                // Both copies include the file headers, so either one can later be decoded again
                // as a complete BMP.
                byte[] clrBitmapData = new byte[bitmapData.Length];
                byte[] blkBitmapData = new byte[bitmapData.Length];

                Array.Copy(bitmapData, clrBitmapData, bitmapData.Length);
                Array.Copy(bitmapData, blkBitmapData, bitmapData.Length);

                // Offset 10 of a BMP file header holds the start of the pixel array, so
                // byteIndex walks the raw file bytes rather than the locked bitmap.
                int dataoffset = BitConverter.ToInt32(bitmapData, 10);
                int byteIndex = dataoffset;

                bool bExtractBlkData = false;

                for (int ctH = 0; ctH < srcData.Height; ctH++)
                {
                    for (int ctW = 0; ctW < srcData.Width; ctW++)
                    {
                        // Bytes are read in B, G, R order. With all three thresholds at 50, the
                        // pixel (B 10, G 20, R 30) is black, while (B 10, G 20, R 60) goes to the
                        // colour copy because R is above 50.
                        if (blkBitmapData[byteIndex] > ZMotifGraphics.bOffset || blkBitmapData[byteIndex + 1] > ZMotifGraphics.gOffset || blkBitmapData[byteIndex + 2] > ZMotifGraphics.rOffset)
                        {
                            blkBitmapData[byteIndex] = 255;
                            blkBitmapData[byteIndex + 1] = 255;
                            blkBitmapData[byteIndex + 2] = 255;

                        }
                        else
                        {
                            clrBitmapData[byteIndex] = 255;
                            clrBitmapData[byteIndex + 1] = 255;
                            clrBitmapData[byteIndex + 2] = 255;

                            bExtractBlkData = true;
                        }

                        byteIndex += 3;
                    }
                    // Each row's padding is skipped; the walk assumes 3 bytes per pixel and file
                    // rows padded like the locked data. Row order does not matter, since each
                    // pixel is handled on its own.
                    byteIndex += (srcData.Stride - srcBitmap.Width * 3);
                }

                // Only when a black pixel was found is the black copy decoded, reduced to 1bpp by
                // ConvertToBpp and encoded back to BMP bytes.
                if (bExtractBlkData)
                {
                    Bitmap blkBitmap = null;
                    BitmapFromBitmapData(ref blkBitmap, blkBitmapData);
                    if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                        blkBitmap.SetResolution(600f, 600f);
                    else
                        blkBitmap.SetResolution(300f, 300f);

                    byte[] tmpBlkBitmapData;
                    // The 1bpp bitmap is encoded while it is still alive, then disposed by the
                    // using; blkBitmap is disposed after the copy.
                    using (Bitmap blkBitmap1bpp = ConvertToBpp(blkBitmap, 1))
                        tmpBlkBitmapData = BitmapDataFromBitmap(blkBitmap1bpp);

                    blkImg = new byte[tmpBlkBitmapData.Length];


                    Array.Copy(tmpBlkBitmapData, blkImg, tmpBlkBitmapData.Length);

                    blkBitmap.Dispose();

                }



                clrImg = new byte[clrBitmapData.Length];

                Array.Copy(clrBitmapData, clrImg, clrBitmapData.Length);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // srcBitmap is unlocked before it is disposed, each step only if that object was
                // created.
                if (srcBitmap != null)
                {
                    if (srcData != null)
                        srcBitmap.UnlockBits(srcData);
                    
                    srcBitmap.Dispose();
                }
                
            }


        }

 
        /// <summary>
        /// Resizes bmp in place through scaleImage when a size is requested or the bitmap exceeds
        /// ZMotifGraphics.MAX_WIDTH or MAX_HEIGHT. A requested size with both sides non-zero and
        /// within the limits wins. Otherwise oversized sides of the bitmap are brought down to the
        /// limit, and after that, requested sides out of range are clamped. Width and height are
        /// scaled separately, so the aspect ratio is not kept; with nothing requested and the
        /// bitmap within limits, bmp is left alone.
        /// </summary>
        internal static void ImageSize(ref Bitmap bmp, int imgWidth, int imgHeight)
        {
                // A bitmap wider than MAX_WIDTH but within MAX_HEIGHT, with (0, 0) requested,
                // enters here and reaches the width branch: its width becomes MAX_WIDTH and its
                // height stays as it was.
                if ((imgWidth > 0 && imgHeight > 0) || (bmp.Width > ZMotifGraphics.MAX_WIDTH || bmp.Height > ZMotifGraphics.MAX_HEIGHT))
                {
                    // This test comes first, so a valid requested size is used even when the
                    // bitmap itself is oversized.
                    if (imgWidth != 0 && imgWidth <= ZMotifGraphics.MAX_WIDTH && imgHeight != 0 && imgHeight <= ZMotifGraphics.MAX_HEIGHT)
                    {
                        scaleImage(ref bmp, imgWidth, imgHeight);
                    }
                    else if (bmp.Width > ZMotifGraphics.MAX_WIDTH && bmp.Height > ZMotifGraphics.MAX_HEIGHT)
                    {

                        scaleImage(ref bmp, ZMotifGraphics.MAX_WIDTH, ZMotifGraphics.MAX_HEIGHT);

                    }
                    else if (bmp.Width > ZMotifGraphics.MAX_WIDTH)
                    {

                        scaleImage(ref bmp, ZMotifGraphics.MAX_WIDTH, bmp.Height);
                    }
                    else if (bmp.Height > ZMotifGraphics.MAX_HEIGHT)
                    {

                        scaleImage(ref bmp, bmp.Width, ZMotifGraphics.MAX_HEIGHT);
                    }
                    else if (imgHeight <= ZMotifGraphics.MAX_HEIGHT && imgWidth > ZMotifGraphics.MAX_WIDTH)
                    {
                        scaleImage(ref bmp, ZMotifGraphics.MAX_WIDTH, imgHeight);
                    }
                    else if (imgHeight > ZMotifGraphics.MAX_HEIGHT && imgWidth <= ZMotifGraphics.MAX_WIDTH)
                    {
                        scaleImage(ref bmp, imgWidth, ZMotifGraphics.MAX_HEIGHT);
                    }
                    else if (imgHeight > ZMotifGraphics.MAX_HEIGHT && imgWidth > ZMotifGraphics.MAX_WIDTH)
                    {
                        scaleImage(ref bmp, ZMotifGraphics.MAX_WIDTH, ZMotifGraphics.MAX_HEIGHT);
                    }

                }
        }

        /// <summary>
        /// Checks only the longer side against ZMotifGraphics.MAX_ZXP7_HALF_PANEL_SIZE, and a side
        /// equal to the limit passes; with equal sides the height is checked, which is the same
        /// number.
        /// </summary>
        internal static bool validateHalfPanelImageSize(int width, int height)
        {
            bool result = true;
 
            if (width > height)
            {
                if (width > ZMotifGraphics.MAX_ZXP7_HALF_PANEL_SIZE)
                    result = false;
            }
            else
            {
                if (height > ZMotifGraphics.MAX_ZXP7_HALF_PANEL_SIZE)
                    result = false;
            }

            return result;
        }

        /// <summary>
        /// Replaces imgPhoto with a new bitmap of exactly Width by Height, drawn with high-quality
        /// bicubic filtering and given the source's DPI, not the model DPI. The old bitmap object
        /// is not disposed here and stays the caller's; the new one is a clone of the 32bpp ARGB
        /// temporary, which the using block disposes.
        /// </summary>
        internal static void scaleImage(ref System.Drawing.Bitmap imgPhoto, int Width, int Height)
        {
            try
            {
                int sourceWidth = imgPhoto.Width;
                int sourceHeight = imgPhoto.Height;

                using (var tmpBitmap = new Bitmap(Width, Height))
                {
                    tmpBitmap.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);

                    using (var grPhoto = Graphics.FromImage(tmpBitmap))
                    {

                        grPhoto.SmoothingMode = SmoothingMode.HighQuality;

                        grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        grPhoto.PixelOffsetMode = PixelOffsetMode.HighQuality;

                        System.Drawing.Rectangle to = new System.Drawing.Rectangle(0, 0, Width, Height);

                        grPhoto.DrawImage(imgPhoto, to, 0, 0, sourceWidth, sourceHeight, GraphicsUnit.Pixel);
                        imgPhoto = (System.Drawing.Bitmap)tmpBitmap.Clone();
                    }

                }
                
            }
            catch (Exception)
            {
                throw;
            }
               
        }

        /// <summary>
        /// Cuts the rectangle at (x, y) of size width by height out of an encoded image and returns
        /// it in croppedImg as BMP bytes in the source's indexed format. The region is drawn into a
        /// 32bpp ARGB bitmap, where parts past the source edge stay transparent, and is then
        /// brought back to 1bpp or 8bpp through ConvertToBpp.
        /// </summary>
        internal static void CropMonoImage(byte[] imageData, int x, int y, int width, int height,  ref byte[] croppedImg)
        {
            Bitmap croppedImage = null;
          

            try
            {
               
                using (Bitmap newImage = new Bitmap(width, height))
                {
                    if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                        newImage.SetResolution(600f, 600f);
                    else
                        newImage.SetResolution(300f, 300f);
                    using (Bitmap tmpImage = BitmapFromBitmapData(imageData))
                    {
                        if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                            tmpImage.SetResolution(600f, 600f);
                        else
                            tmpImage.SetResolution(300f, 300f);
                        using (Graphics g = Graphics.FromImage(newImage))
                        {
                            // The source rectangle (x, y, width, height) in pixels is drawn 1:1 at
                            // the top-left of newImage.
                            g.DrawImage(tmpImage, new System.Drawing.Rectangle(0, 0, width, height), x, y, width, height, GraphicsUnit.Pixel);
                        }

                        // The source must be 1bpp or 8bpp indexed: for any other format
                        // croppedImage is still null when its resolution is set below.
                        if (tmpImage.PixelFormat == PixelFormat.Format1bppIndexed)
                            croppedImage = ConvertToBpp(newImage, 1);
                        else if (tmpImage.PixelFormat == PixelFormat.Format8bppIndexed)
                            croppedImage = ConvertToBpp(newImage, 8);
 
                        if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                            croppedImage.SetResolution(600f, 600f);
                        else
                            croppedImage.SetResolution(300f, 300f);

                        croppedImg = BitmapDataFromBitmap(croppedImage);
                    }
                }
           }
            catch (Exception)
            {
                throw;
            }
            finally  
            {
                // Only croppedImage is freed here; newImage and tmpImage are disposed by their
                // using blocks.
                if (croppedImage != null)
                {
                    croppedImage.Dispose();
                    croppedImage = null;
                }
            }
            
        }

        /// <summary>
        /// Copies a rectangle out of an encoded image byte for byte and returns it as BMP bytes
        /// with the model DPI. 8bpp indexed data stays 8bpp with a gray palette, and any other
        /// format is read as 24bpp; processImage does the row copy.
        /// </summary>
        internal static byte[] CropImage(byte[] imageData, int x, int y, int width, int height)
        {

            Bitmap tmpImage = null;
            byte[] croppedImg = null;
            
            try
            {

                BitmapFromBitmapData(ref tmpImage, imageData);

                if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                    tmpImage.SetResolution(600f, 600f);
                else
                    tmpImage.SetResolution(300f, 300f);

                // LockBits converts sources that are not 8bpp indexed to 24bpp, so a 1bpp or 32bpp
                // source comes out as a 24bpp crop.
                BitmapData srcBmpData = tmpImage.LockBits(new System.Drawing.Rectangle(0, 0, tmpImage.Width, tmpImage.Height),
                ImageLockMode.ReadOnly, (tmpImage.PixelFormat == PixelFormat.Format8bppIndexed ? PixelFormat.Format8bppIndexed : PixelFormat.Format24bppRgb));
                // The target takes the full requested size; when the rectangle runs past the
                // source, processImage copies only the overlap, starting at the target's top-left,
                // and the rest stays as the new bitmap was created.
                System.Drawing.Rectangle srcRegion = new System.Drawing.Rectangle(x, y, width, height);

                Size newSize = new Size(srcRegion.Width, srcRegion.Height);

                // The target takes the format the source is read in: 24bpp, or 8bpp with a gray palette.
                using (Bitmap newImage = srcBmpData.PixelFormat == PixelFormat.Format24bppRgb ?
                        new Bitmap(newSize.Width, newSize.Height, srcBmpData.PixelFormat) : createGrayscaleImage(newSize.Width, newSize.Height))
                {
                    BitmapData dstBmpData = newImage.LockBits(new System.Drawing.Rectangle(0, 0, newSize.Width, newSize.Height), ImageLockMode.ReadWrite, srcBmpData.PixelFormat);
                    processImage(srcBmpData, srcRegion, dstBmpData);
                    newImage.UnlockBits(dstBmpData);
                    if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                        newImage.SetResolution(600f, 600f);
                    else
                        newImage.SetResolution(300f, 300f);
                    // The source stays locked until the copy is done and is unlocked before the
                    // crop is encoded; tmpImage is disposed in finally.
                    tmpImage.UnlockBits(srcBmpData);
                    croppedImg = BitmapDataFromBitmap(newImage);
                }

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (tmpImage != null)
                {
                    tmpImage.Dispose();
                    tmpImage = null;
                }
            }
            return croppedImg;
        }

        /// <summary>
        /// Clamps rect to the source bounds and copies each overlapping row with memcpy into dst,
        /// starting at dst's first byte. Pixels are 1 byte for 8bpp indexed and 3 otherwise, and
        /// dst must share the format and have room for the rows. For a 100 by 50 source and rect
        /// (90, 10, 20, 20), left is 90, right 99, and rows 10 to 29 are copied at 10 pixels each.
        /// </summary>
        private unsafe static void processImage(BitmapData srcData, System.Drawing.Rectangle rect, BitmapData dstData)
        {

			int oWidth = srcData.Width;
			int oHeight = srcData.Height;
            // left and top are clamped into the image, and a negative origin pulls right and
            // bottom in by the same amount: rect (-5, 0, 20, 10) gives left 0 and right 14, so 15
            // pixels a row.
            int left = Math.Max(0, Math.Min(oWidth - 1, rect.Left));
			int top = Math.Max(0, Math.Min(oHeight - 1, rect.Top));
			int right = Math.Min(oWidth - 1, left + rect.Width - 1 + (rect.Left < 0 ? rect.Left : 0));
			int bottom = Math.Min(oHeight - 1, top + rect.Height - 1 + (rect.Top < 0 ? rect.Top : 0));
			int rowLength = right - left + 1;
			int srcStride = srcData.Stride;
			int dstStride = dstData.Stride;
			int depth = (srcData.PixelFormat == PixelFormat.Format8bppIndexed ? 1 : 3);

			int bytesPiRow = rowLength * depth;

			// The source pointer starts at the clamped corner, and each side advances by its own
			// stride, so their padding is skipped independently.
			byte* srcPtr = ((byte*)srcData.Scan0.ToPointer()) + top * srcStride + left * depth;
			byte* dstPtr = (byte*)dstData.Scan0.ToPointer();
			for (int r = top; r <= bottom; r++) {
				Win32.memcpy(dstPtr, srcPtr, bytesPiRow);
				srcPtr += srcStride;
				dstPtr += dstStride;
			}

            

        }

        /// <summary>
        /// Creates an 8bpp indexed bitmap whose palette entry n is the gray (n, n, n), so each byte
        /// reads as its own gray level, like the 8 bpp palette of ConvertToBpp.
        /// </summary>
        private static Bitmap createGrayscaleImage(int width, int height)
        {
            Bitmap result = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            setGrayscalePalette(result);
            return result;
        }

        private static void setGrayscalePalette(Bitmap image)
        {
            // Any other format throws, since the loop writes 256 entries, the size of an 8bpp
            // palette.
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
                throw new ArgumentException();
            ColorPalette palette = image.Palette;
            for (int n = 0; n < 256; n++)
            {
                ref Color c = ref palette.Entries[n];
                c = System.Drawing.Color.FromArgb(n, n, n);
            }
            // Edits to the palette take effect only once it is assigned back to the image.
            image.Palette = palette;
        }
        /// <summary>
        /// Decodes bitmapData into a new Bitmap stored in bmp; whatever bmp held before is
        /// replaced, not disposed, and decoding errors are rethrown unchanged.
        /// </summary>
        internal static void BitmapFromBitmapData(ref Bitmap bmp, byte[] bitmapData)
        {
            try
            {
                // GDI+ reads from the stream for as long as the bitmap lives, so it is left open.
                bmp = new Bitmap(new MemoryStream(bitmapData, 0, bitmapData.Length));


            }
            catch (Exception)
            {
                throw;
            }
             
        }

        /// <summary>
        /// Same decoding as the ref overload but returned; the caller owns the bitmap and the
        /// stream behind it.
        /// </summary>
        internal static Bitmap BitmapFromBitmapData(byte[] bitmapData)
        {
            Bitmap bmp = null;
            try
            {
                // GDI+ reads from the stream for as long as the bitmap lives, so it is left open.
                bmp = new Bitmap(new MemoryStream(bitmapData, 0, bitmapData.Length));


            }
            catch (Exception)
            {
                throw;
            }

            return bmp;
        }


        /// <summary>
        /// Encodes objBitmap as a complete BMP file, headers included, into a new array, whatever
        /// format the bitmap was loaded from.
        /// </summary>
        internal static byte[] BitmapDataFromBitmap(Bitmap objBitmap)
        {
            byte[] b= null;
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {

                    objBitmap.Save(stream, ImageFormat.Bmp);

                    // Convert memorystream to an array
                    b = new byte[stream.Length];
                    // GetBuffer can be longer than the data written, so only stream.Length bytes
                    // are copied.
                    Array.Copy(stream.GetBuffer(), 0, b, 0, b.Length);
                }


            }
            catch (Exception)
            {
                throw;
            }
            return b;

        }

        /// <summary>
        /// Encodes the image in the format named by the filename's extension after the last dot,
        /// lowercased first: photo.JPG gives JPEG and logo.png gives PNG. Extensions not listed,
        /// tif among them, fall back to BMP; with no dot LastIndexOf gives -1 and the whole name is
        /// tested.
        /// </summary>
        internal static byte[] BitmapDataFromBitmap(System.Drawing.Image objBitmap, string filename)
        {
            ImageFormat imageFmt=null;
            byte[] b = null;
            try
            {
                switch (filename.Substring(filename.LastIndexOf(".") + 1).ToLower())
                {
                        
                    case "png":
                        imageFmt =  ImageFormat.Png;
                        break;
                    case "gif":
                        imageFmt = ImageFormat.Gif;
                        break;
                    case "tiff":
                        imageFmt = ImageFormat.Tiff;
                        break;
                    case "jpg":
                    case "jpeg":
                        imageFmt = ImageFormat.Jpeg;
                        break;
                    case "emf":
                        imageFmt = ImageFormat.Emf;
                        break;
                    case "wmf":
                        imageFmt = ImageFormat.Wmf;
                        break;
                    default:
                        imageFmt = ImageFormat.Bmp;
                        break;
                }

                using (MemoryStream stream = new MemoryStream())
                {

                    objBitmap.Save(stream, imageFmt);

                    // Convert memorystream to an array
                    b = new byte[stream.Length];
                    Array.Copy(stream.GetBuffer(), 0, b, 0, b.Length);

                }


            }
            catch (Exception)
            {
                throw;
            }
            return b;

        }

        /// <summary>
        /// Makes pixels transparent in place and returns the same bitmap. Each pixel whose
        /// helper.intFromColor value lies in the inclusive range from transparentColorLow to
        /// transparentColorHigh is overwritten with the ARGB value of Color.Transparent; other
        /// pixels stay as they were.
        /// </summary>
        internal unsafe static Bitmap MakeTransparent(Bitmap bitmap, int transparentColorLow, int transparentColorHigh)
        {

            if (bitmap == null)
                throw new ArgumentNullException("bitmap");

            Rectangle lockBitsRect = Rectangle.Empty;
            BitmapData Bmpdata = null;

            try
            {
                lockBitsRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                Bmpdata = bitmap.LockBits(lockBitsRect, ImageLockMode.ReadWrite, bitmap.PixelFormat);

                int pixelCount = Bmpdata.Width * Bmpdata.Height;


                // Integer stride over width must be 4, so only 4-byte pixels pass: width 10 with
                // stride 40 passes, while a 24bpp stride of 32 gives 3 and throws.
                if (Bmpdata.Stride / Bmpdata.Width != 4)
                    throw new Exception("Invalid pixel format, must be 24bpp.");

                int i = 0;

                // Pixels are walked as one run of width * height ints from Scan0; with 4 bytes per
                // pixel the stride is exactly width * 4, so there is no row padding to skip.
                int* pPixel = ((int*)Bmpdata.Scan0.ToPointer());

                for (; i < pixelCount; i++)
                {
                   // The raw int is turned into a Color so the helper can map it to the number
                   // compared with the range.
                   Color c = Color.FromArgb(*pPixel);
                    if (ZMotifGraphics.helper.intFromColor(c) >= transparentColorLow && ZMotifGraphics.helper.intFromColor(c) <= transparentColorHigh)
                    {
                        c = Color.Transparent;
                        *pPixel = c.ToArgb();
                    }
                    pPixel += 1;
                }
            }

            catch (Exception)
            {
                throw;
            }

            finally
            {
                if (Bmpdata != null)
                    bitmap.UnlockBits(Bmpdata);

            }

            return bitmap;

        }


        /// <summary>
        /// Converts an encoded image with WPF from the colour profile tied to its pixel format to
        /// the ICC profile file at profilePath. The result is redrawn into a GDI+ bitmap with the
        /// original size, pixel format and DPI and returned as BMP bytes, whatever the input format
        /// was.
        /// </summary>
        internal unsafe static byte[] ApplyColorProfile(string profilePath, byte[] imageDataIn)
        {


            byte[] result = null;
            Bitmap bitmap = null;

            try
            {

                // BitmapFrame.Create decodes the image from a memory stream that is not closed
                // here.
                BitmapFrame bmpFrame = BitmapFrame.Create(new MemoryStream(imageDataIn, 0, imageDataIn.Length));

                // The source context is the profile associated with the decoded frame's pixel
                // format; the target context is read from profilePath.
                System.Windows.Media.ColorContext context1 = new System.Windows.Media.ColorContext(bmpFrame.Format);
                System.Windows.Media.ColorContext context2 = new System.Windows.Media.ColorContext(new Uri(profilePath));


                // Converted to premultiplied 32bpp BGRA, the layout of the 32bpp PArgb bitmap below.
                ColorConvertedBitmap cvtBitmap = new ColorConvertedBitmap(bmpFrame, context1, context2, System.Windows.Media.PixelFormats.Pbgra32);

                // imageFromByteArray stores its bitmap in ZMotifGraphics.tmpBmp and returns that
                // same object, so disposing origBitmap here also disposes the shared tmpBmp.
                using (Bitmap origBitmap = (Bitmap)imageFromByteArray(ref imageDataIn))
                {

                    int stride;
                    // Bytes per row are derived from bits per pixel rounded up to whole bytes,
                    // with no padding, which 4 bytes a pixel never needs. For example, 32 bpp at
                    // width 100 gives 400 bytes.
                    stride = cvtBitmap.PixelWidth * ((cvtBitmap.Format.BitsPerPixel + 7) / 8);

                    // The buffer holds PixelHeight rows of stride bytes and is filled from the
                    // converted frame in one call.
                    byte[] pixels = new byte[cvtBitmap.PixelHeight * stride];

                    cvtBitmap.CopyPixels(pixels, stride, 0);

                    fixed (byte* pp = pixels)
                    {
                        IntPtr p = new IntPtr(pp);


                        bitmap = new Bitmap(cvtBitmap.PixelWidth, cvtBitmap.PixelHeight, stride, PixelFormat.Format32bppPArgb, p);
                        bitmap.SetResolution(origBitmap.HorizontalResolution, origBitmap.VerticalResolution);

                        // The converted pixels are redrawn into a bitmap with the original size, pixel
                        // format and DPI, so the output matches the input layout. This stays inside
                        // the fixed block, as bitmap reads the pixels array in place.
                        using (Bitmap tmpBitmap = new Bitmap(origBitmap.Width, origBitmap.Height, origBitmap.PixelFormat))
                        {
                            tmpBitmap.SetResolution(origBitmap.HorizontalResolution, origBitmap.VerticalResolution);
                            // Graphics.FromImage throws for indexed pixel formats, so the input
                            // must decode to a non-indexed format; applyColorProfile already skips
                            // 1bpp images.
                            using (Graphics g = Graphics.FromImage(tmpBitmap))
                                g.DrawImage(bitmap, 0, 0, origBitmap.Width, origBitmap.Height);
                            result = BitmapDataFromBitmap(tmpBitmap);
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The Bitmap over the pinned pixel array is disposed in finally; origBitmap and
                // tmpBitmap are freed by their using blocks.
                if (bitmap != null)
                {
                    bitmap.Dispose();
                    bitmap = null;
                }
            }


        }

        /// <summary>
        /// Exchanges a and b through a temporary copy.
        /// </summary>
        private static void swap<T>(ref T a, ref T b)
		{
			try {
				T t = b;
				b = a;
				a = t;
			}
			catch (Exception) {
			}
		}

        /// <summary>
        /// Returns a new bitmap holding bmpSrc rotated by theta degrees about its centre, sized to
        /// the rotated image's bounding box. The rotation is built around the origin, the box of
        /// the rotated corners gives the size, and the rotated points are then moved to the middle
        /// of the new bitmap. bmpSrc is not disposed, and the caller owns both bitmaps.
        /// </summary>
        internal static Bitmap RotateCenter(Bitmap bmpSrc, float theta)
        {


            System.Drawing.Drawing2D.Matrix mRotate = new System.Drawing.Drawing2D.Matrix();
            // The centre is moved to the origin with integer halves, so a 201-pixel width moves by
            // -100.
            mRotate.Translate(-bmpSrc.Width / 2, -bmpSrc.Height / 2, MatrixOrder.Append);
            mRotate.RotateAt(theta, new Point(0, 0), MatrixOrder.Append);
            using (GraphicsPath gp = new GraphicsPath())
            {  // transform image points by rotation matrix
                // DrawImage with three points maps the image's upper-left, upper-right and
                // lower-left corners onto them, so only those three corners are transformed.
                gp.AddPolygon(new Point[] { new Point(0, 0), new Point(bmpSrc.Width, 0), new Point(0, bmpSrc.Height) });
                gp.Transform(mRotate);
                PointF[] pts = gp.PathPoints;

                // create destination bitmap sized to contain rotated source image

                Rectangle bbox = boundingBox(bmpSrc, mRotate);
                // Worked case, 200 by 100 at 90 degrees: after centring, corner (-100, -50)
                // rotates to (50, -100) and the bounding box is 100 by 200. The move by (50, 100)
                // below puts that corner at (100, 0) and the lower-left corner at (0, 0), so the
                // image fills the new bitmap.
                Bitmap bmpDest = new Bitmap(bbox.Width, bbox.Height);

                using (Graphics gDest = Graphics.FromImage(bmpDest))
                {
                    // draw source into dest
                    System.Drawing.Drawing2D.Matrix mDest = new System.Drawing.Drawing2D.Matrix();
                    // Moves the centred, rotated points to the centre of the destination so they
                    // land inside it. The points are moved themselves: libgdiplus does not apply
                    // the Graphics transform to DrawImage with destination points.
                    mDest.Translate(bmpDest.Width / 2, bmpDest.Height / 2, MatrixOrder.Append);
                    mDest.TransformPoints(pts);
                    gDest.DrawImage(bmpSrc, pts);
                    gDest.DrawRectangle(Pens.Transparent, bbox);
                    return bmpDest;
                }
            }
        }

        /// <summary>
        /// Transforms the four corners of img's bounds by matrix and returns the rounded
        /// axis-aligned box around them. On any exception it returns an empty rectangle instead of
        /// throwing.
        /// </summary>
        private static Rectangle boundingBox(System.Drawing.Image img, System.Drawing.Drawing2D.Matrix matrix)
        {
            // transform the corners of the image to get the bounding box
            try
            {
                GraphicsUnit gu = new GraphicsUnit();
                // GetBounds reports its unit through gu; for a bitmap the bounds are in pixels
                // starting at (0, 0).
                Rectangle rImg = Rectangle.Round(img.GetBounds(ref gu));

                // Transform the four points of the image, to get the resized bounding box.
                Point topLeft = new Point(rImg.Left, rImg.Top);
                Point topRight = new Point(rImg.Right, rImg.Top);
                Point bottomRight = new Point(rImg.Right, rImg.Bottom);
                Point bottomLeft = new Point(rImg.Left, rImg.Bottom);

                Point[] points = new Point[] {
												 topLeft,
												 topRight,
												 bottomRight,
												 bottomLeft
											 };

                // The point types mark one start and three lines, so all four corners are in the
                // path that gets transformed.
                using (GraphicsPath gp = new GraphicsPath(points, new byte[] {
                                                                          (byte)PathPointType.Start,
                                                                          (byte)PathPointType.Line,
                                                                          (byte)PathPointType.Line,
                                                                          (byte)PathPointType.Line
                                                                      }))
                {
                    gp.Transform(matrix);
                    return Rectangle.Round(gp.GetBounds());
                }
            }
            catch (Exception)
            {

                return new Rectangle();

            }
        }

        /// <summary>
        /// Packs three components, each masked to 8 bits, into one palette value with b in the low
        /// byte. ConvertToBpp passes equal components, so its entries are grays from (0, 0, 0) to
        /// (255, 255, 255).
        /// </summary>
        private static uint makeRGB(int r, int g, int b)
        {
            return (uint)(((r & 0xff) << 8) | ((g & 0xff) << 16) | (b & 0xff)); // note Windows BGR order
        }

        /// <summary>
        /// Loads an image file with embedded colour management on and re-encodes it to bytes in the
        /// format named by its extension through BitmapDataFromBitmap; the using block releases the
        /// file once the bytes are made.
        /// </summary>
        internal static byte[] ImageFileToByteArray(string filename) 
        {
            byte[] blk_result = null;
            try
            {

                using (System.Drawing.Image clr = System.Drawing.Image.FromFile(filename, true))
                {


                    blk_result = BitmapDataFromBitmap(clr, filename);

                }
                return blk_result;
            }
            catch (Exception)
            {
                throw;
            }  
                      
        }
        
        /// <summary>
        /// Decodes imageData into the shared ZMotifGraphics.tmpBmp, sets the model DPI and returns
        /// that shared object. Whatever tmpBmp held before is replaced without being disposed, and
        /// a caller that disposes the result disposes tmpBmp too.
        /// </summary>
        internal static object imageFromByteArray(ref byte[] imageData)
       {
 
                try
                {
                    BitmapFromBitmapData(ref ZMotifGraphics.tmpBmp, imageData);
                    if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                        ZMotifGraphics.tmpBmp.SetResolution(600f, 600f);
                    else
                        ZMotifGraphics.tmpBmp.SetResolution(300f, 300f);
                    return ZMotifGraphics.tmpBmp;

                }
                catch (Exception)
                {
                    throw;
                }   

       }

        /// <summary>
        /// Maps one channel value through a power curve chosen by howmuch, read as a percentage: 0
        /// keeps the value, positive values lift it, negative values lower it and -100 gives 0. Any
        /// exception is swallowed and the value computed so far is returned.
        /// </summary>
        internal static byte contrast(int tmp, long howmuch)
        {
            double result;
            int z = 0;
            try
            {

                // Only the low byte of tmp is used, so 300 becomes 44.
                tmp &= 0xFF;
                if (howmuch > 256)
                {
                    howmuch |= 0xFFFF0000;
                }
                tmp = CLAMP(0, tmp, 255);
                // howmuch ^ 0 equals howmuch, so this branch runs exactly when howmuch is 0.
                if ((howmuch ^ 0) == 0)
                {
                    z = tmp;
                }
                else if (howmuch > 0)
                {
                    // Positive case: x is howmuch * 1.8 in whole numbers and the exponent is (255
                    // - x) / 255. For howmuch 50, x is 90, the exponent 0.647, and tmp 128 gives
                    // 255 * (128 / 255.5)^0.647, about 163.
                    long x = (howmuch * 180) / 100;
                    z = tmp;
                    result = 255 * Math.Pow((z / 255.5), (255 - x) / 255.0);
                    z = (int)result;
                }
                else
                {
                    // Negative case: y is howmuch * 2.55 truncated toward zero, and the curve is
                    // 230 * (tmp / 255.1)^(255 / (y + 255)). For howmuch -50, y is -127, the
                    // exponent about 1.99, and tmp 128 gives about 58.
                    long y = (howmuch * 255) / 100;
                    z = tmp;
                    // At -100, y is -255 and y + 255 would be 0, so the result is set to 0
                    // directly.
                    if (howmuch == -100)
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 230 * Math.Pow(z / 255.1, 255 / (y + 255.0));
                    }
                    z = (int)result;
                }
            }
            catch (Exception)
            {
            }
            return (byte)z;
        }

       /// <summary>
       /// Returns a when x is at or below a, b when x is above b, and x otherwise: CLAMP(0, 300,
       /// 255) is 255 and CLAMP(0, -4, 255) is 0.
       /// </summary>
       private static int CLAMP(int a, int x, int b)
       {
           if (x > a)
           {
               if (x > b)
               {
                   return b;
               }
               return x;
           }
           return a;
       }

       /// <summary>
       /// Bytes in one 24bpp row rounded up to a multiple of 4, the stride GDI+ uses for such rows:
       /// width 10 gives 30 rounded up to 32, width 4 gives exactly 12.
       /// </summary>
       internal static long getWidth(long uiWidth)
       {
           return ((uiWidth * 3)+ 3) &0xFFFFFFFC;
       }

       /// <summary>
       /// Column range found by findChroma: left and right are pixel column indices, equal when no
       /// coloured area was kept.
       /// </summary>
       internal class Chroma {
           public int left;
           public int right;
       }

       /// <summary>
       /// Finds the columns holding colour in a 24bpp pixel buffer. It records each column's
       /// largest chroma, smooths that profile, then narrows a window from both ends until it is no
       /// wider than maxHalfPanelWidth and both ends reach the threshold. The buffer must use
       /// getWidth(width) bytes a row, as locked 24bpp GDI+ data does.
       /// </summary>
       internal unsafe static Chroma findChroma(byte* inRGB, int width, int height, int maxHalfPanelWidth)
       {
           Chroma ret = new Chroma();
           ret.left = 0;
           ret.right = 0;

           
           int y, x, offset, i;
           
           float[] c1 = new float[width];
           long baseline = getWidth(width);
           
           for(x = 0; x < width; x++) {
               
               c1[x] = 0f;
               
               for(y = 0; y < height; y++) {
                   
                   // The row start comes from the padded row size, plus 3 bytes per column, with
                   // the bytes read in B, G, R order.
                   offset = (int)(y * baseline + x * 3);
                   float B = inRGB[offset];
                   float G = inRGB[offset + 1];
                   float R = inRGB[offset + 2];
                   
                   // Chroma is |U| + |V| around luma Y with weights 0.299, 0.587 and 0.114. Any
                   // gray (R = G = B) gives 0; pure red (255, 0, 0) gives Y 76.2, U -37.5, V 156.8
                   // and C about 194.
                   float Y = R * 0.299f + G * 0.587f + B * 0.114f;
                   float U = 0.492f * (B - Y);
                   float V = 0.877f * (R - Y);
                   float C = Math.Abs(U) + Math.Abs(V);
                   
                   if(C > c1[x]) c1[x] = C;
               }
               
           }
           float c0, current, next;
           
           // 100 passes of 1-2-1 smoothing spread each column's peak to its neighbours. c0 and
           // current hold values from before the overwrite, so each pass averages the previous
           // pass's values, and the first and last columns never change. c1[1] is read before the
           // loop, so width must be at least 2.
           for(i = 0; i < 100; i ++) {
               
               c0 = c1[0];
               current = c1[1];
               
               for(x = 1; x < width - 1; x++) {
                   
                   next = c1[x + 1];
                   
                   c1[x] = (c0 + 2 * current + next) / 4.0f;
                   
                   c0 = current;
                   current = next;
               }
           }
           
           int start_x = 0;
           int end_x = width - 1;
           int threshold = 10;
           
           // Width is counted as end_x - start_x, so columns 10 to 20 count as 10. Each step drops
           // the end with the lower smoothed chroma, moving end_x in on a tie, while the window is
           // too wide or either end is below 10. It stops at the first window that fits with both
           // ends at 10 or more, or when start_x meets end_x.
           while(((end_x - start_x) > maxHalfPanelWidth) || (((end_x - start_x) > 0) && (c1[end_x] < threshold || c1[start_x] < threshold))) {
               
               if(c1[end_x] > c1[start_x]) 
                   start_x++;
               else
                   end_x--;
           }
           
           ret.left = start_x;
           ret.right = end_x;
           return ret;
       }


       /// <summary>
       /// Splits a bitmap into a colour region and the rest, both returned as BMP bytes. findChroma
       /// picks the coloured columns; the colour output is a white full-size canvas with that strip
       /// pasted at its own position, and the non-colour output is the input with the same strip
       /// painted white, which changes bitmap itself. The bitmap must be 24bpp, since findChroma
       /// reads 3 bytes a pixel.
       /// </summary>
       internal unsafe static void processHalfPanel(Bitmap bitmap, int maxHalfPanelWidth, ref byte[] colorRegion, ref byte[] nonColorRegion)
       {

           Chroma chroma = null;


           // Locked in its own format only for findChroma, and released before the bitmap is
           // encoded.
           BitmapData srcBmpData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
           byte* pColor = (byte*)srcBmpData.Scan0.ToPointer();
           chroma = findChroma(pColor, srcBmpData.Width, srcBmpData.Height, maxHalfPanelWidth); 
       
           bitmap.UnlockBits(srcBmpData);

           
           // The whole bitmap is encoded so CropImage can decode it and cut out the strip.
           byte[] bitmapData = BitmapDataFromBitmap(bitmap);

           // The crop width is right - left, so the column at chroma.right falls outside the
           // colour strip. The white fill below uses the same width, so the two outputs match
           // column for column. With no colour, left == right: one column is cropped so that the
           // crop is valid, but the strip is not drawn and the colour output stays white.
           byte[] croppedBlkBitmapData = CropImage(bitmapData, chroma.left, 0, Math.Max(1, chroma.right - chroma.left), bitmap.Height);
           Bitmap colorBitmap;
           // new Bitmap(croppedBitmap) draws a copy of the decoded crop, so colorBitmap no longer
           // depends on croppedBitmap or its stream once that is disposed.
           using (Bitmap croppedBitmap = BitmapFromBitmapData(croppedBlkBitmapData))
               colorBitmap = new Bitmap(croppedBitmap);
           if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
               colorBitmap.SetResolution(600f, 600f);
           else
               colorBitmap.SetResolution(300f, 300f);
           int blk_Width = bitmap.Width;
           int blk_Height = bitmap.Height;

           // The colour canvas has the input's size and pixel format, so the two outputs line up
           // pixel for pixel.
           using (Bitmap blkBitmap = new Bitmap(bitmap.Width, bitmap.Height, bitmap.PixelFormat))
           {
               if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                   blkBitmap.SetResolution(600f, 600f);
               else
                   blkBitmap.SetResolution(300f, 300f);
               using (Graphics g = Graphics.FromImage(blkBitmap))
               {


                   g.FillRectangle(new SolidBrush(Color.White), 0, 0, blk_Width, blk_Height);
                   if (chroma.right > chroma.left)
                       g.DrawImage(colorBitmap, chroma.left, 0);

               }

               colorRegion = BitmapDataFromBitmap(blkBitmap);
           }



           colorBitmap.Dispose();




           //Erase color data from the half panel  
           using (Graphics blackg = Graphics.FromImage(bitmap))
           {
               blackg.FillRectangle(new SolidBrush(Color.White), chroma.left, 0, (chroma.right - chroma.left), blk_Height);
               // nonColorRegion is encoded from the caller's bitmap after the fill, and the bitmap
               // keeps the whitened strip after return.
               nonColorRegion = BitmapDataFromBitmap(bitmap);
           }
           


       }


        /// <summary>
        /// Runs the adjustments in a fixed order, brightness, contrast, gamma, saturation, then
        /// per-channel offsets, each skipped when its level is 0. All but saturation change the
        /// bitmap in place; saturation returns a new one, so callers must use the returned bitmap.
        /// Gamma levels must lie from -25 to 25.
        /// </summary>
        internal static Bitmap applyImageAdjustments(ImageAdjustmentLevels imgAdjLevels, Bitmap bitmap)
       {
            if (imgAdjLevels.brightness != 0f)
                AdjustBrightness(bitmap, imgAdjLevels.brightness);
            if (imgAdjLevels.contrast != 0f)
                AdjustContrast(bitmap, imgAdjLevels.contrast);
            if (imgAdjLevels.gamma != 0f)
                AdjustGamma(bitmap, imgAdjLevels.gamma);
            if (imgAdjLevels.saturation != 0f)
                bitmap = AdjustSaturation(bitmap, imgAdjLevels.saturation);

            // One non-zero offset is enough to run the pass for all three channels; a zero offset
            // leaves its channel as it is.
            if ((imgAdjLevels.red != 0f) || (imgAdjLevels.green != 0f) || (imgAdjLevels.blue != 0))
                AdjustColorScale(bitmap, imgAdjLevels.red, imgAdjLevels.green, imgAdjLevels.blue);

            return bitmap;

        }

        /// <summary>
        /// Runs ApplyColorProfile only when ZMotifGraphics.colorProfile names a profile and the
        /// image is not 1bpp indexed; otherwise imageData is returned as it came.
        /// </summary>
        internal static byte[] applyColorProfile(byte[] imageData, PixelFormat pixelFormat)
        {
            if (!String.IsNullOrEmpty(ZMotifGraphics.colorProfile))
            {
                if (pixelFormat != PixelFormat.Format1bppIndexed)
                {

                    byte[] tmpData = Image.ApplyColorProfile(ZMotifGraphics.colorProfile, imageData);
                    // Array.Clear runs on the caller's array. When the length changes,
                    // Array.Resize allocates a fresh array, so the caller's original stays zeroed
                    // and only the returned array holds the profiled image; with equal lengths the
                    // same array is refilled.
                    Array.Clear(imageData, 0, imageData.Length);
                    Array.Resize(ref imageData, tmpData.Length);
                    Array.Copy(tmpData, imageData, tmpData.Length);

                }
            }
            
            return imageData;
        }

        /// <summary>
        /// Applies the shared ZMotifGraphics.currentMatrix and returns a new 24bpp bitmap of
        /// MAX_WIDTH by MAX_HEIGHT with the model DPI. The input is first flattened onto
        /// ZMotifGraphics.fillColor at its own size and then disposed; the flattened copy is drawn
        /// through the matrix at the top-left of the full-size canvas, whose remaining area keeps
        /// fillColor.
        /// </summary>
        internal static Bitmap applyColorMatrix(Bitmap bitmap)
        {
            using (var attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(ZMotifGraphics.currentMatrix);
                using (var newImage = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb))
                {
                    if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                        newImage.SetResolution(600f, 600f);
                    else
                        newImage.SetResolution(300f, 300f);

                    using (var gfx = Graphics.FromImage(newImage))
                    {
                        // Filling first gives transparent input pixels the fill colour in the
                        // 24bpp copy, which has no alpha.
                        gfx.FillRectangle(ZMotifGraphics.fillColor, 0, 0, newImage.Width, newImage.Height);
                        gfx.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);

                        if (bitmap != null)
                        {
                            bitmap.Dispose();
                        }

                        bitmap = new Bitmap(ZMotifGraphics.MAX_WIDTH, ZMotifGraphics.MAX_HEIGHT, PixelFormat.Format24bppRgb);

                        if (ZMotifGraphics.printerModel == ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries9_600)
                            bitmap.SetResolution(600f, 600f);
                        else
                            bitmap.SetResolution(300f, 300f);


                        // The Graphics for the returned bitmap is stored in
                        // ZMotifGraphics.helper.graphics and not disposed here, so it stays bound
                        // to that bitmap after return.
                        ZMotifGraphics.helper.graphics = Graphics.FromImage(bitmap);
                        ZMotifGraphics.helper.graphics.FillRectangle(ZMotifGraphics.fillColor, 0, 0, ZMotifGraphics.MAX_WIDTH, ZMotifGraphics.MAX_HEIGHT);
                        // The matrix takes effect only at this draw; the earlier draw copies the
                        // input as it is.
                        ZMotifGraphics.helper.graphics.DrawImage(newImage, new System.Drawing.Rectangle(0, 0, newImage.Width, newImage.Height), 0, 0, newImage.Width, newImage.Height, GraphicsUnit.Pixel, attributes);
                    }

                }
            }

            return bitmap;
        }

        /// <summary>
        /// Chooses by ZMotifGraphics.printType: the three gray ribbon types get an 8bpp indexed
        /// image, the six types from MonoUV to MonoG get 1bpp unless the bitmap already is 1bpp,
        /// and any other ribbon type returns the bitmap as it came. ZMotifGraphics.monoConvType
        /// picks the Diffusion filter, the HalfToneMono filter for both halftone sizes, or the
        /// plain conversion for None and any other value.
        /// </summary>
        internal static Bitmap applyMonoConversion(Bitmap bitmap)
        {
            switch (ZMotifGraphics.printType)
            {
                case ZMotifGraphics.RibbonTypeEnum.GrayUV:
                case ZMotifGraphics.RibbonTypeEnum.GrayDye:
                case ZMotifGraphics.RibbonTypeEnum.GrayG:
                    {

                        Filter filter = null;

                        switch(ZMotifGraphics.monoConvType)
                        {   
                            case ZMotifGraphics.MonochromeConversion.Diffusion:
                                filter = new Diffusion(ZMotifGraphics.printerModel);
                                bitmap = filter.apply(bitmap, PixelFormat.Format8bppIndexed);
                                break;     
                            case ZMotifGraphics.MonochromeConversion.HalfTone_8x8:
                            case ZMotifGraphics.MonochromeConversion.HalfTone_6x6:
                                filter = new HalfToneMono(ZMotifGraphics.printerModel);
                                bitmap = filter.apply(bitmap, PixelFormat.Format8bppIndexed, ZMotifGraphics.monoConvType);
                                break;
                            case ZMotifGraphics.MonochromeConversion.None:
                            default:
                                {
                                    // Each step gives a new bitmap, so the one before it is disposed.
                                    Bitmap greyBitmap = ConvertToGrayScale(bitmap);
                                    bitmap.Dispose();
                                    // ConvertToGrayScale also combines its gray matrix into
                                    // ZMotifGraphics.currentMatrix, where it stays for later
                                    // calls.
                                    bitmap = ConvertToBpp(greyBitmap, 8);
                                    greyBitmap.Dispose();
                                    break;
                                }
                        }

                        break;
                    }
                case ZMotifGraphics.RibbonTypeEnum.MonoUV:
                case ZMotifGraphics.RibbonTypeEnum.MonoK:
                case ZMotifGraphics.RibbonTypeEnum.Overlay:
                case ZMotifGraphics.RibbonTypeEnum.Monok_NoPanels:
                case ZMotifGraphics.RibbonTypeEnum.Inhibit:
                case ZMotifGraphics.RibbonTypeEnum.MonoG:
                    {
                        if (bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
                        {
                            Filter filter = null;

                            switch (ZMotifGraphics.monoConvType)
                            {
                                case ZMotifGraphics.MonochromeConversion.Diffusion:
                                    filter = new Diffusion(ZMotifGraphics.printerModel);
                                    bitmap = filter.apply(bitmap, PixelFormat.Format1bppIndexed);
                                    break;
                                case ZMotifGraphics.MonochromeConversion.HalfTone_8x8:
                                case ZMotifGraphics.MonochromeConversion.HalfTone_6x6:
                                    filter = new HalfToneMono(ZMotifGraphics.printerModel);
                                    bitmap = filter.apply(bitmap, PixelFormat.Format1bppIndexed, ZMotifGraphics.monoConvType);
                                    break;
                                case ZMotifGraphics.MonochromeConversion.None:
                                default:
                                    // ConvertToMono disposes the bitmap passed in and returns a
                                    // new one, so only the returned reference is valid.
                                    bitmap = ConvertToMono(bitmap);
                                    break;
                            }
                        }

                        break;
                    }
            }

            return bitmap;
        }
    }
}
