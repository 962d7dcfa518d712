/*
 * Declares short and tall bar heights, reached through IBarcode.PostnetProperties; it has the same
 * shape as IPlanetProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IPostnetProperties
	{
		//
		// Properties
		//
		
		double ShortBarHeight {get; set;}
		double TallBarHeight {get; set;}
	}
}
