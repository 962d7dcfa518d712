/*
 * Adjusts hue, saturation and lightness per hue range in the manner of GIMP's hue-saturation tool,
 * with all three on a 0..255 scale. The constructor builds six 256-entry transfer tables per
 * channel and zeroes seven adjustments: index 0 applies to all hues and 1..6 to one range each.
 * hue_saturation_calculate_transfers must run after the adjustments are set and before
 * hue_saturation. hue_saturation converts each pixel to HSL, finds its range, looks up or blends
 * the tables, converts back, and writes the result to a second buffer with the same layout.
 */
using System;
namespace PelteNor
{
    internal class HueSaturation
    {
        /// <summary>
        /// Holds the adjustments written by callers and the tables filled from them, which are read
        /// for every pixel.
        /// </summary>
        public Hue_Saturation hs;

        private const int RED_PIX = 0;   /* array index for red pixel   */
        private const int GREEN_PIX = 1;   /* array index for green pixel */
        private const int BLUE_PIX = 2;   /* array index for blue pixel  */
        private const int ALPHA_PIX = 3;   /* array index for alpha pixel  */


        /// <summary>
        /// The order gives the index into hue, lightness and saturation: index 0 is all hues, and
        /// the rest are one range each.
        /// </summary>
        private enum GimpHueRange { GIMP_ALL_HUES, GIMP_RED_HUES, GIMP_YELLOW_HUES, GIMP_GREEN_HUES, GIMP_CYAN_HUES, GIMP_BLUE_HUES, GIMP_MAGENTA_HUES };

        public class Hue_Saturation
        {
            public double overlap;
            public double[] hue = new double[7];
            public double[] lightness = new double[7];
            public  double[] saturation = new double[7];
            public int[][] hue_transfer = new int[6][];
            public int[][] lightness_transfer = new int[6][];
            public int[][] saturation_transfer = new int[6][];
        }
         public HueSaturation()
	{
		int j = 0;


		hs = new Hue_Saturation();

		hs.overlap = 0;

		for (int i = 0; i < hs.hue_transfer.Length; ++i)
		{
			hs.hue_transfer[i] = new int[256];
			hs.lightness_transfer[i] = new int[256];
			hs.saturation_transfer[i] = new int[256];
		}

		for (j = 0; j <= (int) GimpHueRange.GIMP_MAGENTA_HUES; j++)
		{
			hs.hue[j] = 0;
			hs.lightness[j] = 0;
			hs.saturation[j] = 0;

		}

	}

        /// <summary>
        /// Row r of each table uses adjustment 0 plus adjustment r + 1, so both the global setting
        /// and the range setting apply.
        /// </summary>
        public void hue_saturation_calculate_transfers()
        {
            //  Calculate transfers
            int itmp = 0;
            int value;
            int hue;

            for (hue = 0; hue < 6; hue++)
                for (value = 0; value < 256; value++)
                {
                    //  Hue
                    itmp = (int)((hs.hue[0] + hs.hue[hue + 1]) * 255.0 / 360.0);
                    // The hue shift in degrees becomes units of 255 per turn and wraps by 255. For
                    // example, hue[0] = 90 gives 63, so value 200 maps to 263 - 255 = 8.
                    if ((value + itmp) < 0)
                        hs.hue_transfer[hue][value] = 255 + (value + itmp);
                    else if ((value + itmp) > 255)
                        hs.hue_transfer[hue][value] = (value + itmp) - 255;
                    else
                        hs.hue_transfer[hue][value] = (value + itmp);

                    // Lightness
                    itmp = (int)((hs.lightness[0] + hs.lightness[hue + 1]) * 127.0 / 100.0);
                    // The lightness percent becomes a value of up to ±127. A negative value scales
                    // toward 0 and a positive one moves toward 255. For example, +50 gives 63, so
                    // value 100 maps to 100 + 155 * 63 / 255 = 138.
                    itmp = clamp(itmp, -255, 255);
                    if (itmp < 0)
                        hs.lightness_transfer[hue][value] = (byte)((value * (255 + itmp)) / 255);
                    else
                        hs.lightness_transfer[hue][value] = (byte)(value + ((255 - value) * itmp) / 255);

                    //  Saturation

                    itmp = (int)((hs.saturation[0] + hs.saturation[hue + 1]) * 255.0 / 100.0);
                    // The saturation percent becomes a value of up to ±255 that scales the input,
                    // with the result clamped to 0..255. For example, +20 gives 51, so value 200
                    // maps to 200 * 306 / 255 = 240.
                    itmp = clamp(itmp, -255, 255);
                    if (itmp > 0)
                        hs.saturation_transfer[hue][value] = clamp((value * (255 + itmp)) / 255, 0, 255);
                    else
                        hs.saturation_transfer[hue][value] = clamp((value * (255 + itmp)) / 255, 0, 255);
                }
        }

        /// <summary>
        /// Replaces red, green and blue with hue, saturation and lightness, each on 0..255; hue
        /// spans six sectors of 42.5. For pure red (255, 0, 0), lightness is 127.5, saturation is
        /// 255 * 255 / 255 = 255 and hue is 0, returned as 0, 255, 128.
        /// </summary>
        private void gimp_rgb_to_hsl_int(ref int red, ref int green, ref int blue)
        {
            double h;
            double s;
            double l;

            int r = red;
            int g = green;
            int b = blue;
            int max, min;
            int delta;

            // Comparing r with g first leaves one candidate for max and one for min, each still to
            // be checked against b.
            if (r > g)
            {
                max = Math.Max(r, b);
                min = Math.Min(g, b);
            }
            else
            {
                max = Math.Max(g, b);
                min = Math.Min(r, b);
            }

            l = (max + min) / 2.0;

            // Equal channels mean grey, so saturation and hue are both 0.
            if (max == min)
            {
                s = 0.0;
                h = 0.0;
            }
            else
            {
                delta = (max - min);

                // Saturation divides by max + min in the dark half and by 511 - max - min in the
                // light half, so it can reach 255 on either side.
                if (l < 128)
                    s = 255 * (double)delta / (double)(max + min);
                else
                    s = 255 * (double)delta / (double)(511 - max - min);

                if (r == max)
                    h = (g - b) / (double)delta;
                else if (g == max)
                    h = 2 + (b - r) / (double)delta;
                else
                    h = 4 + (r - g) / (double)delta;

                h *= 42.5;

                // A negative hue, where red is max and blue exceeds green, wraps by adding 255.
                if (h < 0)
                    h += 255;
                else if (h > 255)
                    h -= 255;
            }

            red = round(h);
            green = round(s);
            blue = round(l);
        }

        /// <summary>
        /// Returns one channel from the piecewise HSL ramp: it rises over the first 42.5 of hue,
        /// stays flat at n2 up to 127.5, falls until 170, and stays flat at n1 after that. n1 and
        /// n2 are on 0..1, so the result is scaled by 255 and rounded.
        /// </summary>
        private int gimp_hsl_value_int(double n1, double n2, double hue)
        {
            double val;

            if (hue > 255)
                hue -= 255;
            else if (hue < 0)
                hue += 255;

            if (hue < 42.5)
                val = n1 + (n2 - n1) * (hue / 42.5);
            else if (hue < 127.5)
                val = n2;
            else if (hue < 170)
                val = n1 + (n2 - n1) * ((170 - hue) / 42.5);
            else
                val = n1;

            return round(val * 255.0);
        }

        /// <summary>
        /// Replaces hue, saturation and lightness with red, green and blue, in that parameter
        /// order. Red samples hue + 85, green the hue itself and blue hue - 85, each wrapped once
        /// by 255 in gimp_hsl_value_int.
        /// </summary>
        private void gimp_hsl_to_rgb_int(ref int hue, ref int saturation, ref int lightness)
        {
            double h = (double)hue;
            double s = (double)saturation;
            double l = (double)lightness;

            // Zero saturation gives a grey, with all three channels equal to the lightness.
            if (s == 0)
            {
                hue = (int)l;
                lightness = (int)l;
                saturation = (int)l;
            }
            else
            {
                double m1, m2;

                // m2 and m1 are the upper and lower channel levels on 0..1; 65025 is 255 * 255.
                if (l < 128.0)
                    m2 = (l * (255.0 + s)) / 65025.0;
                else
                    m2 = (l + s - ((l * s) / 255.0)) / 255.0;

                m1 = (l / 127.5) - m2;

                hue = gimp_hsl_value_int(m1, m2, h + 85);
                saturation = gimp_hsl_value_int(m1, m2, h);
                lightness = gimp_hsl_value_int(m1, m2, h - 85);
            }
        }

        /// <summary>
        /// Walks height rows of width pixels, stepping bytesperpixel within a row and widthbytes
        /// between rows, the same for source and destination. With 4 bytes per pixel, the alpha
        /// byte is copied unchanged.
        /// </summary>
        unsafe public void hue_saturation(int width, int height, int bytesperpixel, int widthbytes,
                         byte* srcPR, byte* destPR)
        {
            
            byte* src, dest;
            byte* s;
            byte* d;

            int loopCnt;
            int[] gimp_hue_range_map = { 21, 64, 106, 149, 192, 234, 255 };
            int range;
            int nexthue = 0;
            bool onco = false;
            float invFrac = 0;
            float frac = 0;
            // The overlap percent becomes a blend half-width in hue units: 100 gives 21, close to
            // half the spacing of 42 to 43 between range boundaries.
            float hsLap = (float)(hs.overlap / 100.0 * 21);
            int rows = height;
            int cols;

            src = srcPR;
            dest = destPR;
            bool hasAlpha = (bytesperpixel == 4);

            while (rows-- != 0)
            {
                cols = width;
                s = src;
                d = dest;

                while (cols-- != 0)
                {
                    int nrPix = s[RED_PIX];
                    int ngPix = s[GREEN_PIX];
                    int nbPix = s[BLUE_PIX];
                    /* get hue, lightness, and saturation */
                    gimp_rgb_to_hsl_int(ref nrPix, ref ngPix, ref nbPix);

                    /* determine hue range */
                    range = (nrPix + 21) / 6;
                    // The first boundary, plus overlap, that lies above the hue sets the range.
                    // Within hsLap of that boundary on either side, the pixel blends this range
                    // with the next one. With overlap 50, hsLap is 10.5, and hue 21 gives frac
                    // 0.5.
                    for (loopCnt = 0; loopCnt < 7; loopCnt++)
                    {
                        if (nrPix < gimp_hue_range_map[loopCnt] + hsLap)
                        {
                            int curhue = gimp_hue_range_map[loopCnt];

                            range = loopCnt;
                            if ((hsLap > 1.0) && (nrPix > curhue - hsLap))
                            {
                                nexthue = loopCnt + 1;
                                onco = true;
                                frac = (float)((nrPix - curhue + hsLap) / (2.0 * hsLap));
                                invFrac = (float)(1.0 - frac);
                                break;
                            }
                            onco = false;
                            break;
                        }
                    }
                    // Range 6 is the top of the hue circle and folds back into range 0. A hue that
                    // matches no boundary, such as 255 with no overlap, keeps (255 + 21) / 6 = 46
                    // here and also folds to 0.
                    if (range >= 6)
                    {
                        range = 0;
                        onco = false;
                    }
                    // A blend past the last range wraps to range 0. nexthue keeps its value from
                    // one pixel to the next but is read only when onco is set.
                    if (nexthue >= 6)
                        nexthue = 0;

                    /* transform the colors */
                    /* here if onco is set look for more than the base hue */
                    if (onco)
                    {
                        int diffValue = hs.hue_transfer[range][nrPix] - hs.hue_transfer[nexthue][nrPix];
                        // When the two shifted hues lie more than half the circle apart, the blend
                        // goes across the wrap instead of through the middle: the smaller hue is
                        // lifted by 255 before blending.
                        if ((diffValue < -127) || (diffValue >= 128))
                            nrPix = (int)((hs.hue_transfer[range][nrPix] + (diffValue < 0 ? 255 : 0)) * invFrac +
                                      ((hs.hue_transfer[nexthue][nrPix] + (diffValue < 0 ? 0 : 255)) * frac)) % 255;
                        else
                            nrPix = (int)(hs.hue_transfer[range][nrPix] * invFrac +
                                      (hs.hue_transfer[nexthue][nrPix] * frac));

                        // Saturation and lightness do not wrap, so they blend linearly.
                        ngPix = (int)(hs.saturation_transfer[range][ngPix] * invFrac +
                                      (hs.saturation_transfer[nexthue][ngPix] * frac));
                        nbPix = (int)(hs.lightness_transfer[range][nbPix] * invFrac +
                                      (hs.lightness_transfer[nexthue][nbPix] * frac));
                    }
                    else
                    {
                        // Outside an overlap, each channel is a single table lookup for the
                        // pixel's range.
                        nrPix = hs.hue_transfer[range][nrPix];
                        ngPix = hs.saturation_transfer[range][ngPix];
                        nbPix = hs.lightness_transfer[range][nbPix];
                    }

                    gimp_hsl_to_rgb_int(ref nrPix, ref ngPix, ref nbPix);
                    d[RED_PIX] = (byte)nrPix;
                    d[GREEN_PIX] = (byte)ngPix;
                    d[BLUE_PIX] = (byte)nbPix;
                    if (hasAlpha)
                        d[ALPHA_PIX] = s[ALPHA_PIX];

                    s += bytesperpixel;
                    d += bytesperpixel;
                }

                src += widthbytes;
                dest += widthbytes;
            }
        }
        /// <summary>
        /// Adds 0.5 and truncates, so non-negative values round half up: 127.5 gives 128.
        /// </summary>
        private int round(double x)
        {
            return (int)(x + 0.5);
        }

        /// <summary>
        /// Both bounds are inclusive, and l must not exceed u.
        /// </summary>
        private int clamp(int x, int l, int u)
        {
            if (x < l)
                return l;

            if (x > u)
                return u;

            return x;
        }

    }
}
