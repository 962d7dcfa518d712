/*
 * Declares MaxiCode mode, tilde processing, and symbol count and index values, reached through
 * IBarcode.MaxiCodeProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IMaxiCodeProperties
	{
		//
		// Properties
		//

		Barcode.MaxiCodeProps.ModeEnum Mode {get; set;}
		bool ProcessTilde {get; set;}
		int SymbolCount {get; set;}
		int SymbolIndex {get; set;}
		
	}
}
