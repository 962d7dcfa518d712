/*
 * Declares Data Matrix encoding type, format type, module size and a tilde-processing flag,
 * reached through IBarcode.DataMatrixProperties.
 */
using System.ComponentModel;


namespace PelteNor
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IDataMatrixProperties
	{
		//
		// Properties
		//
		
		Barcode.DataMatrixProps.EncodingTypeEnum EncodingType {get; set;}
		Barcode.DataMatrixProps.FormatTypeEnum FormatType {get; set;}
		double ModuleSize {get; set;}
		bool ProcessTilde {get; set;}
	}
}
