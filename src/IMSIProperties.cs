/*
 * Declares the MSI checksum choice, reached through IBarcode.MSIProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IMSIProperties
	{
		//
		// Properties
		//
		
		Barcode.MSIProps.ChecksumEnum Checksum {get; set;}
	}
}
