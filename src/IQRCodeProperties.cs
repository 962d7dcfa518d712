/*
 * Declares QR code version, encoding type, error-correction level and module size, plus an
 * EncodingName string, reached through IBarcode.QRCodeProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IQRCodeProperties
	{
		//
		// Properties
		//
		
		Barcode.QRCodeProps.CodeVersionTypeEnum CodeVersion {get; set;}
		Barcode.QRCodeProps.QREncodingTypeEnum EncodingType {get; set;}
		Barcode.QRCodeProps.ErrorCorrectionLevelEnum ErrorCorrectionLevel {get; set;}
		double ModuleSize {get; set;}
		string EncodingName { get; set; }
	}
}
