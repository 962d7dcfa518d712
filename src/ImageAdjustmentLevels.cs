/*
 * Holds seven float image-adjustment values as plain internal fields, with no logic.
 */
namespace PelteNor
{
    internal class ImageAdjustmentLevels
    {
        internal float brightness;
        internal float contrast;
        internal float gamma;
        internal float saturation;
        internal float red;
        internal float green;
        internal float blue;
    }
}
