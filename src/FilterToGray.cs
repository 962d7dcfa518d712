using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PelteNor
{
    /// <summary>
    /// Reduces the number of colours in a bitmap using dithering, error diffusion and other processes.
    /// </summary>
    /// <remarks>Cannot be inherited from outside the defining assembly.</remarks>
    internal abstract class FilterToGray : IFilter
    {

        #region Polymorphic processFilter method

        /// <summary>
        /// Does the actual colour reduction.
        /// </summary>
        /// <param name="sourceData">Colour images is put here (immutable).</param>
        /// <param name="destinationData">Grey image is written here.</param>
        protected abstract void processFilter(BitmapData sourceData, BitmapData destinationData);
        protected abstract void processFilter(BitmapData sourceData, BitmapData destinationData, bool matrix8x8);

        /// <summary>
        /// Reduces the colour before it's used.
        /// </summary>
        /// <param name="sourceData">Colour image is put here and grey data is written back here.</param>
        protected abstract void processFilter(BitmapData sourceData);
        #endregion

        #region apply methods

        /// <summary>
        /// Applies the filter to a bitmap.
        /// </summary>
        /// <param name="bitmap">Colour image (immutable). The format must be 24bpp RGB.</param>
        /// <param name="dstFormat">The desired pixel format of the result.</param>
        /// <returns>New grey image.</returns>
        public Bitmap apply(Bitmap bitmap, PixelFormat dstFormat)
        {
            // The source is locked ReadWrite in its own pixel format; the format check happens in
            // the BitmapData overload, so a wrong format still locks and then throws, and the
            // finally unlocks it.
            BitmapData imageData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                                                    ImageLockMode.ReadWrite, bitmap.PixelFormat);
            // The new bitmap is built from the locked data before UnlockBits, so the source must
            // stay locked until processing ends.
            try { return apply(imageData, dstFormat); }
            finally { bitmap.UnlockBits(imageData); }
        }

        /// <summary>
        /// Same as the plain overload, but passes the matrix choice through to the filter.
        /// </summary>
        public Bitmap apply(Bitmap bitmap, PixelFormat dstFormat, bool matrix8x8)
        {
            BitmapData imageData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                                                    ImageLockMode.ReadWrite, bitmap.PixelFormat);
            try { return apply(imageData, dstFormat, matrix8x8); }
            finally { bitmap.UnlockBits(imageData); }
        }
        
        /// <summary>
        /// Converts a colour image to grey (destructively, using the source image for the result).
        /// </summary>
        /// <param name="bitmap">Colour image, will not be intact after this.</param>
        /// <returns>bitmap.</returns>
        public Bitmap apply(Bitmap bitmap)
        {
            // Locks ReadWrite because the grey result is written back into these same pixels.
            BitmapData imageData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                                                    ImageLockMode.ReadWrite, bitmap.PixelFormat);
            // Only 24bpp RGB or 8bpp indexed data gets past the check; anything else throws
            // ArgumentException, and the bitmap is unlocked all the same.
            try { apply(imageData); }
            finally { bitmap.UnlockBits(imageData); }
            return bitmap;
        }

        /// <summary>
        /// Applies the filter to a bitmap.
        /// </summary>
        /// <param name="imageData">Locked colour image data (immutable). The format must be 24bpp RGB.</param>
        /// <param name="dstFormat">The desired pixel format of the result.</param>
        public Bitmap apply(BitmapData imageData, PixelFormat dstFormat)
        {
            // Only 24bpp RGB and 8bpp indexed sources are accepted; everything else throws before
            // any bitmap is created.
            if ( (imageData.PixelFormat != PixelFormat.Format24bppRgb) &&
                    (imageData.PixelFormat != PixelFormat.Format8bppIndexed) )
                throw new ArgumentException();

            int width = imageData.Width;
            int height = imageData.Height;
            // The result always gets 300 x 300 dpi, whatever the source resolution was.
            Bitmap greyBitmap = new Bitmap(width, height, dstFormat); greyBitmap.SetResolution(300, 300);

            // Locked in dstFormat, so the filter must write in the layout of that format.
            BitmapData greyData = greyBitmap.LockBits(new Rectangle(0, 0, width, height),
                                                            ImageLockMode.ReadWrite, dstFormat);

            processFilter(imageData, greyData);
            greyBitmap.UnlockBits(greyData);
            return greyBitmap;
        }

        /// <summary>
        /// Same checks and output as the two-argument overload; only the processFilter call
        /// differs.
        /// </summary>
        public Bitmap apply(BitmapData imageData, PixelFormat dstFormat, bool matrix8x8)
        {
            if ((imageData.PixelFormat != PixelFormat.Format24bppRgb) &&
                    (imageData.PixelFormat != PixelFormat.Format8bppIndexed))
                throw new ArgumentException();

            int width = imageData.Width;
            int height = imageData.Height;
            Bitmap greyBitmap = new Bitmap(width, height, dstFormat); greyBitmap.SetResolution(300, 300);

            BitmapData greyData = greyBitmap.LockBits(new Rectangle(0, 0, width, height),ImageLockMode.ReadWrite, dstFormat);

            // The three-argument processFilter decides what the matrix flag means.
            processFilter(imageData, greyData, matrix8x8);
            greyBitmap.UnlockBits(greyData);
            return greyBitmap;
        }
        
        /// <summary>
        /// Reduces the colour of a bitmap file.
        /// </summary>
        /// <param name="imageData">Locked colour image data (will be destroyed).</param>
        public void apply(BitmapData imageData)
        {
            // The same format rule applies to in-place conversion.
            if ((imageData.PixelFormat != PixelFormat.Format24bppRgb) &&
                    (imageData.PixelFormat != PixelFormat.Format8bppIndexed))
                throw new ArgumentException();

            processFilter(imageData);
        }
        #endregion
    }
}
