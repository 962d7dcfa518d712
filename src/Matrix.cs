using System;
using System.Drawing;
using System.Drawing.Imaging;


namespace PelteNor
{
	/// <summary>
	/// Static helpers that build 5x5 GDI+ colour matrices and run a 3x3 convolution over a 24-bit
	/// bitmap in place.
	/// </summary>
	internal class Matrix
	{


		/// <summary>
		/// Multiply two matrix
		/// </summary>
		/// <param name="f1">Source color matrix</param>
		/// <param name="f2">Multiplying color matrix</param>
		/// <returns>Product color matrix</returns>

		internal static ColorMatrix multiplyMatrix(ColorMatrix f1, System.Drawing.Imaging.ColorMatrix f2)
		{
			// The loops write all 25 cells, so the starting contents of the new matrix do not
			// matter.
			System.Drawing.Imaging.ColorMatrix temp = new System.Drawing.Imaging.ColorMatrix();
			int size = 5;
			float[] column = new float[size];
			// Each output column x is built from column x of f1, so the result is f2 * f1.
			// Multiplying a matrix by temp on the right therefore applies temp's transform first.
			for (int x = 0; x < size; x++) {
				for (int y = 0; y < size; y++) {
					// The column is copied out first so that every row of f2 reads the same values
					// for this x.
					column[y] = f1[y, x];
				}
				for (int y = 0; y < size; y++) {
					float s = 0;
					for (int z = 0; z < size; z++) {
						s += f2[y, z] * column[z];
					}
					temp[y, x] = s;
				}
			}
			return temp;
		}

		/// <summary>
		/// Color hue rotation
		/// </summary>
		/// <param name="mat">Color Matrix</param>
		/// <param name="rot">Hue modification value</param>

		internal static void hueRotateMatrix(ref System.Drawing.Imaging.ColorMatrix mat, float rot)
		{
			System.Drawing.Imaging.ColorMatrix tempMat = new System.Drawing.Imaging.ColorMatrix();
			float len = 0;

			float lx = 0;
			float ly = 0;
			float lz = 0;

			float xrs = 0;
			float xrc = 0;
			float yrs = 0;
			float yrc = 0;
			float zrs = 0;
			float zrc = 0;

			float zsx = 0;
			float zsy = 0;

			// The rotations below are chained onto a fresh identity, and the caller's matrix is
			// only changed at the end.
			createIdentityMatrix(ref tempMat);
			// Rotate the grey vector into positive Z
			len = (float)Math.Sqrt(2.0);
			// These are sin and cos of 45 degrees (1/sqrt(2), about 0.7071 each). The rotation
			// about X turns the grey axis (1,1,1) into the XZ plane.
			xrs = 1.0f / len;
			xrc = 1.0f / len;
			xRotateMatrix(ref tempMat, xrs, xrc);

			len = (float)Math.Sqrt(3.0);
			// sin = -1/sqrt(3) and cos = sqrt(2)/sqrt(3), about -0.577 and 0.816. Together they
			// finish aligning grey with +Z, where the rotation about Z then leaves grey unchanged.
			yrs = (-1.0f) / len;
			yrc = (float)(Math.Sqrt(2.0) / len);
			yRotateMatrix(ref tempMat, yrs, yrc);

			// shear the space to make the luminance plane horizontal
			transform3dPointMatrix(ref tempMat, 0.3086f, 0.6094f, 0.0820f, ref lx, ref ly, ref lz);
			// This divides by the Z of the transformed luminance weights. After the two rotations
			// that Z is positive, so the divisor is never zero for these constants.
			zsx = lx / lz;
			zsy = ly / lz;
			zShearMatrix(ref tempMat, zsx, zsy);

			// Rotate the hue
			zrs = (float)Math.Sin((rot) * (Math.PI) / 180.0);
			// rot is in degrees. For example, 180 gives sin 0 and cos -1, which reverses the hue.
			zrc = (float)Math.Cos((rot) * (Math.PI) / 180.0);
			zRotateMatrix(ref tempMat, zrs, zrc);

			// Unshear the space to put the luminance plane back 
			zShearMatrix(ref tempMat, -zsx, -zsy);

			// Rotate the grey vector back into place
			yRotateMatrix(ref tempMat, -yrs, yrc);
			// The undo steps run in reverse order with negated sines, so grey colours map back to
			// themselves.
			xRotateMatrix(ref tempMat, -xrs, xrc);

			// multiply the rotation matrix
			mat = multiplyMatrix(tempMat, mat);
		}

		/// <summary>
		/// Transforms the point.
		/// </summary>
		/// <param name="matrix">Color Matrix with colors to be transformed</param>
		/// <param name="x">X point value</param>
		/// <param name="y">Y point value</param>
		/// <param name="z">Z point value</param>
		/// <param name="tx">Transformed X point value</param>
		/// <param name="ty">Transformed Y point value</param>
		/// <param name="tz">Transformed Z point value</param>

		static void transform3dPointMatrix(ref System.Drawing.Imaging.ColorMatrix matrix, float x, float y, float z, ref float tx, ref float ty, ref float tz)
		{
			// Row-vector convention: the input is multiplied on the left, and row 3 carries the
			// translation terms.
			tx = x * matrix[0, 0] + y * matrix[1, 0] + z * matrix[2, 0] + matrix[3, 0];
			ty = x * matrix[0, 1] + y * matrix[1, 1] + z * matrix[2, 1] + matrix[3, 1];
			tz = x * matrix[0, 2] + y * matrix[1, 2] + z * matrix[2, 2] + matrix[3, 2];
		}


		/// <summary>
		/// Shear color matrix in z axis
		/// </summary>
		/// <param name="mat">Color matrix to be shared</param>
		/// <param name="zsx">z axis shear value</param>
		/// <param name="zsy">y axis shear value</param>

		static void zShearMatrix(ref System.Drawing.Imaging.ColorMatrix mat, float zsx, float zsy)
		{
			// z Shear
			System.Drawing.Imaging.ColorMatrix matrixZshear = new System.Drawing.Imaging.ColorMatrix(new float[][] {
				new float[] { 1.0f, 0.0f, zsx, 0.0f, 0.0f },
				new float[] { 0.0f, 1.0f, zsy, 0.0f, 0.0f },
				new float[] { 0.0f, 0.0f, 1.0f, 0.0f, 0.0f },
				new float[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f },
				new float[] { 0.0f, 0.0f, 0.0f, 0.0f, 1.0f }
			});
			// The shear is multiplied on the left, so it follows every transform already in mat.
			// The same holds for each rotation helper below.
			mat = multiplyMatrix(matrixZshear, mat);
		}

		/// <summary>
		/// Rotate color matrix in z axis
		/// </summary>
		/// <param name="mat">Color matrix to be rotated</param>
		/// <param name="zrs">z rotation value (sin)</param>
		/// <param name="zrc">z rotation value (cos)</param>

		static void zRotateMatrix(ref System.Drawing.Imaging.ColorMatrix mat, float zrs, float zrc)
		{
			// Z Rotate
			System.Drawing.Imaging.ColorMatrix matrixZrotate = new System.Drawing.Imaging.ColorMatrix(new float[][] {
				new float[] { zrc, zrs, 0.0f, 0.0f, 0.0f },
				new float[] { -zrs, zrc, 0.0f, 0.0f, 0.0f },
				new float[] { 0.0f, 0.0f, 1.0f, 0.0f, 0.0f },
				new float[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f },
				new float[] { 0.0f, 0.0f, 0.0f, 0.0f, 1.0f }
			});
			mat = multiplyMatrix(matrixZrotate, mat);
		}

		/// <summary>
		/// Rotate color matrix in y axis
		/// </summary>
		/// <param name="mat">Color matrix to be rotated</param>
		/// <param name="yrs">y rotation value (sin)</param>
		/// <param name="yrc">y rotation value (cos)</param>

		static void yRotateMatrix(ref System.Drawing.Imaging.ColorMatrix mat, float yrs, float yrc)
		{
			System.Drawing.Imaging.ColorMatrix matrixYrotate = new System.Drawing.Imaging.ColorMatrix(new float[][] {
				new float[] { yrc, 0.0f, -yrs, 0.0f, 0.0f },
				new float[] { 0.0f, 1.0f, 0.0f, 0.0f, 0.0f },
				new float[] { yrs, 0.0f, yrc, 0.0f, 0.0f },
				new float[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f },
				new float[] { 0.0f, 0.0f, 0.0f, 0.0f, 1.0f }
			});
			mat = multiplyMatrix(matrixYrotate, mat);
		}

		/// <summary>
		/// Rotate color matrix in x axis
		/// </summary>
		/// <param name="mat">Color matrix to be rotated</param>
		/// <param name="xrs">x rotation value (sin)</param>
		/// <param name="xrc">x rotation value (cos)</param>

		static void xRotateMatrix(ref System.Drawing.Imaging.ColorMatrix mat, float xrs, float xrc)
		{
			System.Drawing.Imaging.ColorMatrix matrixXrotate = new System.Drawing.Imaging.ColorMatrix(new float[][] {
				new float[] { 1.0f, 0.0f, 0.0f, 0.0f, 0.0f },
				new float[] { 0.0f, xrc, xrs, 0.0f, 0.0f },
				new float[] { 0.0f, -xrs, xrc, 0.0f, 0.0f },
				new float[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f },
				new float[] { 0.0f, 0.0f, 0.0f, 0.0f, 1.0f }
			});
			mat = multiplyMatrix(matrixXrotate, mat);
		}

		/// <summary>
		/// Creates color matrix identity matrix
		/// </summary>
		/// <param name="matrix">Color matrix identity</param>

		internal static void createIdentityMatrix(ref System.Drawing.Imaging.ColorMatrix matrix)
		{
			matrix = new System.Drawing.Imaging.ColorMatrix(new float[][] { 
							new float[] {1.0f, 0.0f, 0.0f, 0.0f, 0.0f},
							new float[] {0.0f, 1.0f, 0.0f, 0.0f, 0.0f},
							new float[] {0.0f, 0.0f, 1.0f, 0.0f, 0.0f},
							new float[] {0.0f, 0.0f, 0.0f, 1.0f, 0.0f}, 
							new float[] {0.0f, 0.0f, 0.0f, 0.0f, 1.0f}
						});
		}


		/// <summary>
		/// Returns false without touching the bitmap when Factor is 0. The code assumes 3 bytes per
		/// pixel in B, G, R order whatever PixelFormat says, and the outer one-pixel border is
		/// never written.
		/// </summary>
		internal static bool conv3x3(Bitmap b, ConvMatrix m)
		{
			// Avoid divide by zero errors
			if (0 == m.Factor) return false;

			Bitmap bSrc = null;

			int w = 0;
			int h = 0;
			int stride = 0;
			int stride2 = 0;
			// GDI+ still lies to us - the return format is BGR, NOT RGB. 
			BitmapData bmData = null;
			BitmapData bmSrc = null;


			try
			{

				w = b.Width;
				h = b.Height;
				var rectBitmap = new Rectangle(0, 0, w, h);

				// Reading from a clone keeps already-filtered output from feeding into
				// neighbouring pixels. b is cloned before it is locked, as GDI+ refuses to clone a
				// locked bitmap.
				bSrc = (Bitmap)b.Clone();

				// Bits are locked in the bitmap's own format. Anything other than 24bpp makes the
				// 3-byte steps read the wrong bytes.
				bmData = b.LockBits(rectBitmap, ImageLockMode.ReadWrite, b.PixelFormat);
				stride = bmData.Stride;

				using (bSrc)
				{
					var rectBitmapSrc = new Rectangle(0, 0, bSrc.Width, bSrc.Height);

					// Lock the second bitmap
					bmSrc = bSrc.LockBits(rectBitmapSrc, ImageLockMode.ReadWrite, bSrc.PixelFormat);
					// Offset of the third row of the 3x3 window.
					stride2 = stride * 2;
					IntPtr Scan0 = bmData.Scan0;
					IntPtr SrcScan0 = bmSrc.Scan0;

					unsafe
					{
						byte* p = (byte*)Scan0;
						byte* pSrc = (byte*)SrcScan0;

						// This skips the 2 border pixels and the row padding so that the pointers
						// land on the start of the next row. For example, a width of 10 and a
						// stride of 32 give 32 + 6 - 30 = 8.
						int nOffset = stride + 6 - (b.Width * 3);
						int nWidth = w - 2;
						int nHeight = h - 2;

						int nPixel = 0;

						for (int y = 0; y < nHeight; ++y)
						{
							for (int x = 0; x < nWidth; ++x)
							{

								// This computes the byte at offset 2 of each pixel, red in BGR
								// order. The sum is divided by Factor using integer division,
								// which truncates toward zero, and then Offset is added.
								nPixel = ((((pSrc[2] * m.TopLeft) + (pSrc[5] * m.TopMid) + (pSrc[8] * m.TopRight) +
									(pSrc[2 + stride] * m.MidLeft) + (pSrc[5 + stride] * m.Pixel) + (pSrc[8 + stride] * m.MidRight) +
									(pSrc[2 + stride2] * m.BottomLeft) + (pSrc[5 + stride2] * m.BottomMid) + (pSrc[8 + stride2] * m.BottomRight))) / m.Factor) + m.Offset;

								// Clamps to the byte range. Without this, large kernels would wrap
								// the colour around.
								if (nPixel < 0) nPixel = 0;
								if (nPixel > 255) nPixel = 255;

								// Writes the centre pixel of the window, one row down and one
								// pixel right.
								p[5 + stride] = (byte)nPixel;

								nPixel = ((((pSrc[1] * m.TopLeft) + (pSrc[4] * m.TopMid) + (pSrc[7] * m.TopRight) +
									(pSrc[1 + stride] * m.MidLeft) + (pSrc[4 + stride] * m.Pixel) + (pSrc[7 + stride] * m.MidRight) +
									(pSrc[1 + stride2] * m.BottomLeft) + (pSrc[4 + stride2] * m.BottomMid) + (pSrc[7 + stride2] * m.BottomRight))) / m.Factor) + m.Offset;

								if (nPixel < 0) nPixel = 0;
								if (nPixel > 255) nPixel = 255;

								p[4 + stride] = (byte)nPixel;


								nPixel = ((((pSrc[0] * m.TopLeft) + (pSrc[3] * m.TopMid) + (pSrc[6] * m.TopRight) +
									(pSrc[0 + stride] * m.MidLeft) + (pSrc[3 + stride] * m.Pixel) + (pSrc[6 + stride] * m.MidRight) +
									(pSrc[0 + stride2] * m.BottomLeft) + (pSrc[3 + stride2] * m.BottomMid) + (pSrc[6 + stride2] * m.BottomRight))) / m.Factor) + m.Offset;

								if (nPixel < 0) nPixel = 0;
								if (nPixel > 255) nPixel = 255;

								p[3 + stride] = (byte)nPixel;

								p += 3;
								pSrc += 3;
							}

							p += nOffset;
							pSrc += nOffset;
						}



					}

					if (null != bSrc && null != bmSrc)
					{
						bSrc.UnlockBits(bmSrc);
					}
				}

				return true;
			}
			catch
			{
				throw;
			}
			finally
			{
				// Runs even when an exception is thrown, so b is never left locked.
				if (null != b && null != bmData)
				{
					b.UnlockBits(bmData);
				}
			}
		}
		#region Nested type: ConvMatrix

		/// <summary>
		/// Integer 3x3 kernel. The defaults (Pixel 1, Factor 1, all others 0) make an identity
		/// filter.
		/// </summary>
		internal class ConvMatrix
		{
			public int TopLeft = 0;
			public int TopMid = 0;
			public int TopRight = 0;
			public int MidLeft = 0;
			public int MidRight = 0;
			public int BottomLeft = 0;
			public int BottomMid = 0;
			public int BottomRight = 0;
			public int Offset = 0;


			/// <summary>
			/// Sets the centre and all eight neighbours. Factor and Offset are left unchanged.
			/// </summary>
			public void SetAll(int nVal)
			{
				TopLeft = TopMid = TopRight = MidLeft = Pixel = MidRight = BottomLeft = BottomMid =
					BottomRight = nVal;
			}



			public int Pixel = 1;
			public int Factor = 1;
		}

		#endregion
	}
}
