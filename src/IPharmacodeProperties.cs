/*
 * Declares Pharmacode bar spacing and thick and thin bar widths, reached through
 * IBarcode.PharmacodeProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IPharmacodeProperties
	{

		double BarSpacing {get; set;}
		double ThickBarWidth {get; set;}
		double ThinBarWidth {get; set;}
	}
}
