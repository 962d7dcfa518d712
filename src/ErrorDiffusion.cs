using System.Drawing.Imaging;

namespace PelteNor
{
    /// <summary>
    /// Reduces colours using error diffusion.
    /// Takes the difference between the old colour and the new, and adds it to the areas around the pixel.
    /// </summary>
    /// <remarks>Cannot be inherited from outside the defining assembly.</remarks>
    internal abstract class ErrorDiffusion : FilterToGray
    {
        #region Polymorphic diffuse method
        /// <summary>
        /// Does the actual colour reduction.
        /// </summary>
        /// <param name="srcData">Colour images is put here (immutable).</param>
        /// <param name="dstData">Grey image is written here.</param>
        protected abstract void diffuse(BitmapData srcData, BitmapData dstData);
        /// <summary>
        /// Does the actual colour reduction with a chosen matrix.
        /// </summary>
        /// <param name="srcData">Colour images is put here (immutable).</param>
        /// <param name="dstData">Grey image is written here.</param>
        /// <param name="matrix8x8">Matrix selection.</param>
        protected abstract void diffuse(BitmapData srcData, BitmapData dstData, bool matrix8x8);
        /// <summary>
        /// In-place variant: grey data replaces the colour data in srcData.
        /// </summary>
        protected abstract void diffuse(BitmapData srcData);
        #endregion

        #region FilterToGray implementation
        /// <summary>
        /// Does the colour reduction.
        /// </summary>
        /// <param name="srcData">Colour images is put here (immutable).</param>
        /// <param name="dstData">Grey image is written here.</param>
        protected override void processFilter(BitmapData srcData, BitmapData dstData)
        {
            // Every filter call ends in diffuse; this class adds no work of its own.
            diffuse(srcData, dstData);
        }

        protected override void processFilter(BitmapData srcData, BitmapData dstData, bool matrix8x8)
        {
            diffuse(srcData, dstData, matrix8x8);
        }
        /// <summary>
        /// Reduces the colour before it's used.
        /// </summary>
        /// <param name="srcData">Colour image is put here and grey data is written back here.</param>
        protected override void processFilter(BitmapData srcData)
        {
            diffuse(srcData);
        }

        #endregion
    }
}
