/*
 * Declares barcode margins, reached through IBarcode.BarcodeMarginProperties. Each side can be set
 * on its own, all at once, or through one SetMargins call.
 */
using System.ComponentModel;


namespace PelteNor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IBarcodeMargin
	{

		/// <summary>
		/// Write-only, so there is no single combined value to read back; read the four sides
		/// instead.
		/// </summary>
		double SetAll {set;}
		double Bottom {get; set;}
		double Left {get; set;}
		double Right {get; set;}
		double Top {get; set;}
		
		void SetMargins(double left, double top, double right, double bottom);
	}
}
