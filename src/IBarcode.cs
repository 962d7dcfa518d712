/*
 * Declares the barcode surface behind ITelneTra.Barcode. Sizing, margin, colour and text settings
 * are direct properties. BarcodeType selects the symbology and ValueToEncode carries the data.
 * Three DrawBarcode overloads and DrawBarcodeToStream produce output. The TelneTra alias names the
 * ZMotifGraphics type, so the second DrawBarcode overload can take its FontTypeEnum.
 */
using TelneTra = PelteNor.ZMotifGraphics;
using System.ComponentModel;
using System.IO;


namespace PelteNor
{
	/// <summary>
	/// Barcode settings exposed through ITelneTra.Barcode. The per-symbology property groups are
	/// read-only, so callers change their members rather than replace them.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IBarcode
	{
		//
		// Properties
		//
		bool AddChecksum {get; set;}
		bool DisplayChecksum {get; set;}
		bool AntiAlias {get; set;}
		bool AutoSize {get; set;}
		double BarcodeHeight {get; set;}
		double BarcodeWidth {get; set;}
		double BarcodeTopMargin {get; set;}
		double BarcodeBottomMargin {get; set;}
		double BarWidthAdjustment {get; set;}
		IAztecCodeProperties AztecCodeProperties {get;}
		IBarcodeMargin BarcodeMarginProperties {get;}
		ICode128Properties Code128Properties {get;}
		ICode16kProperties Code16kProperties {get;}
		ICode39And93Properties Code39And93Properties {get;}
		IIsbt128Properties Isbt128Properties {get;}
		IMaxiCodeProperties MaxiCodeProperties {get;}
		IMicroQRProperties MicroQRProperties {get;}
		IMSIProperties MSIProperties {get;}
		IGS1DataBarAndRSSExpandedStackedProperties GS1DataBarAndRSSExpandedStackedProperties {get;}
		IBearerBarProperties BearerBarProperties { get; }
		string DisplayHumanReadableText {get; set;}
		bool HIBCFormattedHumanReadableText {get; set;}
		/// <summary>
		/// Colours are passed as integers. ITelneTra.IntegerFromColor and IntegerFromColorName
		/// produce values in this form.
		/// </summary>
		int BackColor {get; set;}
		
		/// <summary>
		/// Typed as object, like TextFont, so the interface fixes no font type and any value
		/// compiles.
		/// </summary>
		object Font { get; set; }
		
		int ForeColor {get; set;}
		Barcode.BarcodeTypeEnum BarcodeType {get; set;}
		int BarColor {get; set;}
		double BarHeight {get; set;}
		double BarRatio {get; set;}
		double BarWidth {get; set;}
		int BorderColor {get; set;}
		double BorderWidth {get; set;}
		//
		// Functions
		//
		void ClearBarcode();
		ICodabarProperties CodabarProperties {get;}
		IDataMatrixProperties DataMatrixProperties {get;}
		bool DisplayStopStartChars {get; set;}
		bool DisplayCode {get; set;}
		Barcode.RotationTypeEnum Rotation {get; set;}

		void DrawBarcode(float x, float y, float width, float height, float scale);
		/// <summary>
		/// Unlike the first overload, this one takes rotation, font name, font size and font style
		/// on each call instead of only a scale.
		/// </summary>
		void DrawBarcode(float x, float y, float width, float height, Barcode.RotationTypeEnum rotation, string font, int fontSize, TelneTra.FontTypeEnum fontStyle, float scale);
		/// <summary>
		/// The stream is passed by ref, so an implementation may replace the caller's Stream
		/// reference as well as write to it.
		/// </summary>
		void DrawBarcodeToStream(ref Stream stream);
		/// <summary>
		/// Takes no position, size or scale, unlike the overloads above.
		/// </summary>
		void DrawBarcode();
		IEANUPCProperties EanUpcProperties {get;}
		IPdf417Properties Pdf417Properties {get;}
		IPharmacodeProperties PharmacodeProperties {get;}
		IPlanetProperties PlanetProperties {get;}
		IPostalStateProperties PostalStateProperties {get;}
		IQRCodeProperties QRCodeProperties {get;}
		double QuietZoneWidth {get; set;}
		ITelepenProperties TelepenProperties {get;}
		Barcode.TextAlignmentEnum CodeAlignment {get; set;}
		bool UseQuietZoneForText {get; set;}
		IUSPSProperties USPSProperties {get;}
		IPostnetProperties PostnetProperties {get;}
		string ValueToEncode {get; set;}
		string DisplayText {get; set;}

		object TextFont {get;set;}
		int TextForeColor { get; set; }
		Barcode.TextAlignmentEnum TextAlignment { get; set; }
	}
}
