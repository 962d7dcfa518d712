/*
 * Declares the Codabar start and stop characters, reached through IBarcode.CodabarProperties; both
 * use the same StartStopCharacterEnum.
 */
using System.ComponentModel;


namespace PelteNor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface ICodabarProperties
	{
		//
		// Properties
		//

		Barcode.CodabarProps.StartStopCharacterEnum StartCharacter {get; set;}
		Barcode.CodabarProps.StartStopCharacterEnum StopCharacter {get; set;}
	}
}
