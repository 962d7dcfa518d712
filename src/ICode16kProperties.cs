/*
 * Declares the Code 16K mode, reached through IBarcode.Code16kProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ICode16kProperties
	{
		//
		// Properties
		//

		Barcode.Code16kProps.ModeEnum Mode {get; set;}	
	}
}
