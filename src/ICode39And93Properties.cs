/*
 * Declares one Extended flag, reached through IBarcode.Code39And93Properties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ICode39And93Properties
	{
		//
		// Properties
		//
		
		bool Extended {get; set;}
	}
}
