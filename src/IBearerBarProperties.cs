/*
 * Declares bearer bar style and width, reached through IBarcode.BearerBarProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IBearerBarProperties
	{
		Barcode.BearerBarProps.StyleEnum Style {get; set;}
		double Width {get; set;}
	}
}
