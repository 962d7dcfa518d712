/*
 * Declares the Code 128 character set option, reached through IBarcode.Code128Properties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface ICode128Properties
	{
		//
		// Properties
		//
		
		Barcode.Code128Props.CharacterSetEnum CharacterSet {get; set;}
	}
}
