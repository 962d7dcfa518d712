/*
 * Declares the COM-visible imaging API. InitGraphics sets up a surface from a maximum width and
 * height, an orientation and a ribbon type, with an optional fill colour. Drawing calls place
 * shapes, text, images and the barcode from the Barcode property, and CreateBitmap returns bytes
 * with their length in dataLen. Adjustments such as AdjustBrightness, AdjustGamma and RotateHue
 * take no image argument, so they act on state held by the implementation, while the byte-array
 * helpers work on buffers the caller passes. Every colour parameter is an int, produced by
 * IntegerFromColor or IntegerFromColorName.
 */
using TelneTra = PelteNor.ZMotifGraphics;
using System.Drawing;
using System.Runtime.InteropServices;


namespace PelteNor
{
	[ComVisible(true)]
	public interface ITelneTra
	{
		//
		// Functions
		//
		void GetSDKVersion(out byte major, out byte minor, out byte build, out byte revision);
		void GetSDKProductVersion(out string productVersion);
		void InitGraphics(int maxWidth, int maxHeight, TelneTra.ImageOrientationEnum imgOrientation, TelneTra.RibbonTypeEnum ribType, int fillColor);
		void InitGraphics(int maxWidth, int maxHeight, TelneTra.ImageOrientationEnum imgOrientation, TelneTra.RibbonTypeEnum ribType);
		void ClearGraphics();
		void CloseGraphics();
		/// <summary>
		/// dataLen is an out parameter reported alongside the returned array.
		/// </summary>
		byte[] CreateBitmap(out int dataLen);
		/// <summary>
		/// imageData is passed by ref, so the implementation may write back through the caller's
		/// reference, including swapping in a different array.
		/// </summary>
		void SharpenImage(ref byte[] imageData, int level);
		void AdjustBrightness(int level);
		void AdjustContrast(int level);
		void AdjustColorScale(int red, int green, int blue);
		void AdjustSaturation(int level);
		void RotateHue(float rotation);
		void SetBlackExtractionLevels(int red, int green, int blue);
		/// <summary>
		/// All three arrays are passed by ref: imageData is the source, and colorImg and blackImg
		/// receive the two split outputs.
		/// </summary>
		void ExtractBlackData(ref byte[] imageData, ref byte[] colorImg, ref byte[] blackImg);
		void ExtractHalfPanelData(TelneTra.PrinterModelTypeEnum model, ref byte[] sourceImage, ref byte[] colorRegion, ref byte[] nonColorRegion);
		void AdjustGamma(int level);
		void ConvertToGrayScale(float scaleFactor);
		void ConvertToGrayScale(float red, float green, float blue);
		/// <summary>
		/// Unlike the other two overloads, this one takes an explicit source buffer and writes its
		/// result to grData instead of acting on held state.
		/// </summary>
		void ConvertToGrayScale(byte[] imageData, ref byte[] grData);
		/// <summary>
		/// The crop rectangle is x, y, width and height, and the result is written to
		/// croppedImgData.
		/// </summary>
		void CropImage(ref byte[] imageData, int x, int y, int width, int height, ref byte[] croppedImgData);
		/// <summary>
		/// Write-only, so the current conversion setting cannot be read back through this
		/// interface.
		/// </summary>
		TelneTra.MonochromeConversion MonoImageConversion {set;}
		void SaveImageProfile(string profilePath);
		void LoadImageProfile(string profilePath);
		byte[] ImageFileToByteArray(string filename);
		/// <summary>
		/// Both converters return object, so the caller must cast to the concrete image type it
		/// expects.
		/// </summary>
		object ImageFromByteArray(ref byte[] imageData);
		object IPictureFromByteArray(ref byte[] imageData);
		int IntegerFromColor(Color color);
		int IntegerFromColorName(string colorName);
		void DrawEllipse(float x, float y, float width, float height, float thickness, int color);
		void DrawFillEllipse(float x, float y, float width, float height, int fillColor);
		TelneTra.RotationTypeEnum ImageRotation {get; set;}
		TelneTra.PrinterModelTypeEnum PrinterModel {get; set;}
		TelneTra.TextRenderingEnum TextRendering {get; set;}
		int TextContast {get; set;}
		string ColorProfile {get; set;}

		/// <summary>
		/// There are three overloads: explicit x and y; the same plus a transparency colour range
		/// given as low and high integers; or a preset ImagePositionEnum placement.
		/// </summary>
		void DrawImage(ref byte[] imageData, float x, float y, int imgWidth, int imgHeight, float opacity);
		void DrawImage(ref byte[] imageData, float x, float y, int imgWidth, int imgHeight, float opacity, int transparencyColorLow, int transparencyColorHigh);
		void DrawImage(ref byte[] imageData, TelneTra.ImagePositionEnum position, int imgWidth, int imgHeight, float opacity);
		void DrawLine(float x1, float y1, float x2, float y2, int color, float thickness);
		void DrawRectangle(float x, float y, float width, float height, float thickness, int color);
		void DrawRoundedRectangle(float x, float y, float width, float height, float radius, float thickness, int color);
		void DrawFillRoundedRectangle(float x, float y, float width, float height, float radius, int fillColor);
		void DrawFillRectangle(float x, float y, float width, float height, int fillColor);
		[System.Obsolete("DrawTextString with TextAlignment has been deprecated and will be removed in a future release.  Use alternative DrawText method.")]
		void DrawTextString(float x, float y, float angle, TelneTra.TextAlignmentEnum alignment, string text, string font, float fontSize, TelneTra.FontTypeEnum fontStyle, int color);
		void DrawTextString(float x, float y, float angle, string text, string font, float fontSize, TelneTra.FontTypeEnum fontStyle, int color);
		void DrawTextString(float x, float y, string text, string font, float fontSize, TelneTra.FontTypeEnum fontStyle, int color);
		/// <summary>
		/// The four DrawTextRect overloads pair either one shared alignment or separate vertical
		/// and horizontal alignments with an optional rotation angle.
		/// </summary>
		void DrawTextRect(float x, float y, float rectWidth, float rectHeight, TelneTra.TextAlignmentEnum alignment, string text, string font, float fontSize, TelneTra.FontTypeEnum fontStyle, int color);
		void DrawTextRect(float x, float y, float rectWidth, float rectHeight, TelneTra.TextAlignmentEnum verticalAlignment, TelneTra.TextAlignmentEnum horizontalAlignment, string text, string font, float fontSize, TelneTra.FontTypeEnum fontStyle, int color);
		void DrawTextRect(float x, float y, float rectWidth, float rectHeight, float angle, TelneTra.TextAlignmentEnum alignment, string text, string font, float fontSize, TelneTra.FontTypeEnum fontStyle, int color);
		void DrawTextRect(float x, float y, float rectWidth, float rectHeight, float angle, TelneTra.TextAlignmentEnum verticalAlignment, TelneTra.TextAlignmentEnum horizontalAlignment, string text, string font, float fontSize, TelneTra.FontTypeEnum fontStyle, int color);
		/// <summary>
		/// Returns its result as an array, unlike the ref-based buffer helpers above.
		/// </summary>
		byte[] ApplyColorProfile(string profilePath, byte[] imageDataIn);
		/// <summary>
		/// Get-only, so barcode settings are changed through the members of the returned IBarcode,
		/// not by replacing it.
		/// </summary>
		IBarcode Barcode {get;}
	}
}
