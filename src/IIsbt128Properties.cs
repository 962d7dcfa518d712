/*
 * Declares the ISBT 128 data structure choice, reached through IBarcode.Isbt128Properties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IIsbt128Properties
	{
		//
		// Properties
		//
		Barcode.Isbt128Props.DataStructureEnum DataStructure {get; set;}
	}
}
