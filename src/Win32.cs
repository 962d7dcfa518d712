/*
 * Declares Win32 entry points from kernel32, user32, gdi32 and ntdll, with the structure and
 * constants they take, for device contexts, DIB sections, raw memory and debug output. The private
 * constructor leaves only static members and nested types. A handle from GetDC is released with
 * ReleaseDC, one from CreateCompatibleDC with DeleteDC, and a bitmap from CreateDIBSection with
 * DeleteObject.
 */
using System;
using System.Runtime.InteropServices;

namespace PelteNor {
	class Win32 {
		private Win32(){}

		/// <summary>
		/// Field order and types mirror the GDI bitmap info header, followed by the colour table,
		/// so the struct can be passed by ref to CreateDIBSection.
		/// </summary>
		public struct BITMAP_INFO {
			public uint biSize;
			public int biWidth;
			public int biHeight;
			public short biPlanes;
			public short biBitCount;
			public uint biCompression;
			public uint biSizeImage;
			public int biXPelsPerMeter;
			public int biYPelsPerMeter;
			public uint biClrUsed;
			public uint biClrImportant;
			/// <summary>
			/// Marshalled inline as exactly 256 uint entries after the header fields.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=256)]
			public uint[] cols;
		};

		public static uint BI_RGB = 0;
		public static uint DIB_RGB_COLORS = 0;
		/// <summary>
		/// Raster operation for BitBlt that copies source pixels straight to the destination.
		/// </summary>
		public static int  SRCCOPY = 0xCC0020;

		[DllImport("kernel32.dll")]
		public static extern void OutputDebugString(string lpOutputString);
	
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(System.IntPtr hObject);

		[DllImport("user32.dll") ]
		public static extern System.IntPtr GetDC(System.IntPtr hwnd);

		[DllImport("gdi32.dll")]	
		public static extern System.IntPtr CreateCompatibleDC(System.IntPtr hdc);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(System.IntPtr hwnd, System.IntPtr hdc);
	
		[DllImport("gdi32.dll")]
		public static extern int DeleteDC(System.IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern System.IntPtr SelectObject(System.IntPtr hdc, System.IntPtr hgdiobj);

		[DllImport("gdi32.dll")]
		public static extern int BitBlt(System.IntPtr hdcDst, int xDst, int yDst, int w, int h, System.IntPtr hdcSrc, int xSrc, int ySrc, int rop); 
	
		[DllImport("gdi32.dll")]
		public static extern System.IntPtr CreateDIBSection(System.IntPtr hdc, ref BITMAP_INFO bmi, uint Usage, out System.IntPtr bits, System.IntPtr hSection, uint dwOffset);

		[Flags]
		public enum MemoryFlags {
			Fixed = 0x0000,
			ZeroInit = 0x0040,
		}

		/// <summary>
		/// Memory returned here must be released with LocalFree.
		/// </summary>
		[DllImport("kernel32.dll",PreserveSig=true)]
		public static extern System.IntPtr LocalAlloc( [In, MarshalAs(UnmanagedType.I4)] MemoryFlags flags, int size);

		[DllImport("kernel32.dll")]
		public static extern System.IntPtr LocalFree( System.IntPtr memBlock);

		[DllImport("ntdll.dll",PreserveSig=true)]
		public static extern System.IntPtr memcpy(System.IntPtr dst, System.IntPtr src, int count);

		[DllImport("ntdll.dll",PreserveSig=true)]
		public static unsafe extern byte* memcpy(byte* dst, byte* src, int count);

		[DllImport("ntdll.dll",PreserveSig=true)]
		public static extern System.IntPtr memset(System.IntPtr dst, int filler, int count);
	}
}
