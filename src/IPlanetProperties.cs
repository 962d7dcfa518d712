/*
 * Declares short and tall bar heights, reached through IBarcode.PlanetProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IPlanetProperties
	{
		//
		// Properties
		//
		
		double ShortBarHeight {get; set;}
		double TallBarHeight {get; set;}
	}
}
