/*
 * Declares EAN/UPC options, reached through IBarcode.EanUpcProperties: a light margin indicator, a
 * supplement code with its type, separation and top margin, the UPC-E number system, and guard
 * bars with their height.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IEANUPCProperties
	{
		//
		// Properties
		//
		bool DisplayLightMarginIndicator {get; set;}
		string SupplementCode {get; set;}
		double SupplementSeparation {get; set;}
		double SupplementTopMargin {get; set;}
		Barcode.EANUPCProps.SupplementTypeEnum SupplementType {get; set;}
		Barcode.EANUPCProps.UPCENumberSystemEnum UPCESystem {get; set;}
		bool DisplayGuardBar {get; set;}
		double GuardBarHeight {get; set;}			
	}
}
