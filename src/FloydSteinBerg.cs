/*
 * diffuse takes source and destination BitmapData that are already locked. It passes their
 * buffers, the image size, 24 bits per pixel and both strides to floyd.
 */
namespace PelteNor
{
    using System.Drawing;
    using System.Drawing.Imaging;

    partial class FloydSteinBerg : Filter
    {
        private const int MaxGrey = 65536 * 1;
        private const int Threshold = 32768 * 1;
        private const int MinGrey = 0;

        protected unsafe void diffuse(BitmapData srcData, BitmapData dstData)
        {
            Image.ConvertToRGB(srcData);

            byte* srcPtr = (byte*)(void*)srcData.Scan0;
            byte* dstPtr = (byte*)(void*)dstData.Scan0;


            floyd(dstPtr, srcPtr, srcData.Width, srcData.Height, 24, srcData.Stride, dstData.Stride, null, 0, 0);
        }

        /// <summary>
        /// The weights 77, 152 and 28 add up to 257, so white (255, 255, 255) gives 65535, just
        /// under MaxGrey, and Threshold lies at half of the scale.
        /// </summary>
        private static int colorIntensity(int r, int g, int b)
        {
            return (r * 77 + g * 152 + b * 28);
        }
    }

}
