/*
 * Declares the segments-per-row count, reached through
 * IBarcode.GS1DataBarAndRSSExpandedStackedProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IGS1DataBarAndRSSExpandedStackedProperties
	{
		//
		// Properties
		//
		
		int SegmentsPerRow {get; set;}
	}
}
