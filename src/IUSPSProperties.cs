/*
 * Declares the USPS FIM pattern and horizontal bar count, reached through IBarcode.USPSProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IUSPSProperties
	{
		//
		// Properties
		//
		
		Barcode.USPSProps.FIMTypeEnum FIMPattern {get; set;}
		int HorizontalBarsCount {get; set;}
	}
}
