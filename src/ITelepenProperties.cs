/*
 * Declares the Telepen encoding type, reached through IBarcode.TelepenProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ITelepenProperties
	{
		//
		// Properties
		//
		
		Barcode.TelepenProps.EncodingTypeEnum EncodingType {get; set;}
	}
}
