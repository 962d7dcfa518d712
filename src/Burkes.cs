namespace PelteNor
{
    using System;

    /// <summary>
    /// Burkes error diffusion over 3 byte pixels whose byte 1 and byte 2 hold accumulated error.
    /// Weights are in 32nds: 8 and 4 on the current row, then 2, 4, 8, 4 and 2 on the next row.
    /// </summary>
    internal class Burkes
    {
        private const int BURKES_DIV = 32;
        private const int BURKES_D0 = 8;
        private const int BURKES_D1 = 4;
        private const int BURKES_D2 = 2;
        private const int BURKES_D3 = 1;

        /// <summary>
        /// rem is the number of pixels left in the row, so offsets of +4 and +7 reach bytes within
        /// the next one or two pixels.
        /// </summary>
        private static unsafe void burkesThis1a(int error, byte* pPixel, int rem)
        {
            try
            {
                int iVal;
                if ((rem != 0) && (rem != 1))
                {
                    iVal = ((int)(BURKES_D1 * error) / BURKES_DIV) + *(pPixel + 7);
                    *(pPixel + 7) = (byte)Math.Min(255, Math.Max(0, iVal));
                }

                if (rem != 0)
                {
                    iVal = ((int)(BURKES_D0 * error) / BURKES_DIV) + *(pPixel + 4);
                    *(pPixel + 4) = (byte)Math.Min(255, Math.Max(0, iVal));
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }

        }

        private static unsafe void burkesNext1a(int error, byte* pPixel, int cur, int rem)
        {
            try
            {
                int iVal;
                if ((cur != 0) && (cur != 1))
                {
                    // Offsets of -5 and -2 reach pixels one and two to the left; cur is the
                    // column, so they are only written when they exist.
                    iVal = ((int)(BURKES_D2 * error) / BURKES_DIV) + *(pPixel - 5);
                    *(pPixel - 5) = (byte)Math.Min(255, Math.Max(0, iVal));
                }

                if (cur != 0)
                {
                    iVal = ((int)(BURKES_D1 * error) / BURKES_DIV) + *(pPixel - 2);
                    *(pPixel - 2) = (byte)Math.Min(255, Math.Max(0, iVal));
                }


                if ((rem != 0) && (rem != 1))
                {
                    //2 pixels ahead
                    iVal = ((int)(BURKES_D2 * error) / BURKES_DIV) + *(pPixel + 7);
                    *(pPixel + 7) = (byte)Math.Min(255, Math.Max(0, iVal));
                }

                if (rem != 0)
                {
                    //1 pixels ahead
                    iVal = ((int)(BURKES_D1 * error) / BURKES_DIV) + *(pPixel + 4);
                    *(pPixel + 4) = (byte)Math.Min(255, Math.Max(0, iVal));
                }

                iVal = ((int)(BURKES_D0 * error) / BURKES_DIV) + *(pPixel + 1);
                *(pPixel + 1) = (byte)Math.Min(255, Math.Max(0, iVal));
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// A white pixel diffuses its shortfall into byte 2 of its neighbours, which is
        /// subtracted; a black pixel diffuses its value and a full 255 into byte 1, which is added.
        /// </summary>
        unsafe internal static void burkesThis2(byte ucBw, byte ucPixel, byte* pPixel, int rem)
        {
            try
            {
                if (ucBw != 0)
                    burkesThis1a(255 - ucPixel, pPixel + 1, rem);
                else
                {
                    burkesThis1a(ucPixel, pPixel, rem);
                    burkesThis1a(255, pPixel, rem);

                    // After a black pixel, the next pixel's added error (byte 1) is set to 255, so
                    // it prints white unless it is near black or at an edge. Its grey in byte 0 is
                    // kept: forcing that instead would break solid black into a 50% pattern.
                    if (rem != 0)
                        *(pPixel + 4) = 255;
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        unsafe internal static void burkesNext2(byte ucBw, byte ucPixel, byte* pPixel, int cur, int rem)
        {
            try
            {
                if (ucBw != 0)
                    burkesNext1a(255 - ucPixel, pPixel + 1, cur, rem);
                else
                {
                    burkesNext1a(ucPixel, pPixel, cur, rem);
                    burkesNext1a(255, pPixel, cur, rem);
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }


    }
}
