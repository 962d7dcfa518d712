/*
 * Declares the Micro QR code version, reached through IBarcode.MicroQRProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IMicroQRProperties
	{
		//
		// Properties
		//
		Barcode.MicroQRProps.CodeVersionEnum CodeVersion {get; set;}
	}
}
