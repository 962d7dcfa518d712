/*
 * Declares Aztec code settings, reached through IBarcode.AztecCodeProperties: code format, module
 * size, rune value and error-correction level.
 */
using System.ComponentModel;


namespace PelteNor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IAztecCodeProperties
	{
		//
		// Properties
		//
		Barcode.AztecCodeProps.CodeFormatEnum CodeFormat {get; set;}
		double CodeModuleSize {get; set;}
		int CodeRune {get; set;}
		int ErrorCorrection {get; set;}
	}
}
