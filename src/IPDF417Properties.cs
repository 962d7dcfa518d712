/*
 * Declares PDF417 settings, reached through IBarcode.Pdf417Properties: aspect ratio, columns and
 * rows, compaction type, error-correction level, Micro PDF417 version, truncation, and a file ID
 * with segment count and index.
 */
using System.ComponentModel;


namespace PelteNor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IPdf417Properties
	{
		//
		// Properties
		//

		double AspectRatio {get; set;}
		int Columns {get; set;}
		Barcode.Pdf417Props.CompactionTypeEnum CompactionType {get; set;}
		Barcode.Pdf417Props.ErrorCorrectionLevelEnum ErrorCorrectionLevel {get; set;}
		string FileID {get; set;}
		Barcode.Pdf417Props.MicroPDF417VersionEnum MicroPDF417Version {get; set;}
		int Rows {get; set;}
		int SegmentCount {get; set;}
		int SegmentIndex {get; set;}
		bool Truncated {get; set;}
	}
}
