/*
 * Declares postal state settings: whether start and stop characters are added, bar spacing, and
 * tracker bar height and width.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IPostalStateProperties
	{
		//
		// Properties
		//
		
		bool AddStartStopCharacters {get; set;}
		double BarSpacing {get; set;}
		double TrackerBarHeight {get; set;}
		double TrackerBarWidth {get; set;}
	}
}
