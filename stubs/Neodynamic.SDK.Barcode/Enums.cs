// Stand-in for the barcode engine's types that src/Barcode.cs casts to (no registry serves the
// engine). Barcode.cs casts its own enums to these by integer value, so a member is named here
// only where the stand-in reads it; every other value is kept as it is set.
namespace Neodynamic.SDK.Barcode
{
    /// <summary>Same integer values as PelteNor.Barcode.BarcodeTypeEnum.</summary>
    public enum Symbology
    {
        Codabar = 0, Code39 = 3, Code93 = 4, Code128 = 5, DataMatrix = 6, Ean8 = 7, Ean13 = 8,
        Interleaved2of5 = 10, Msi = 12, Pdf417 = 13, UpcA = 17, UpcE = 18, QRCode = 41, AztecCode = 50
    }

    /// <summary>Above* places the text over the bars, Below* under them.</summary>
    public enum Alignment { AboveCenter, AboveLeft, AboveRight, AboveJustify, BelowCenter, BelowLeft, BelowRight, BelowJustify }

    public enum Rotate { None, Degree90, Degree180, Degree270 }

    public enum Pdf417CompactionType { Auto, Binary, Text, Numeric }

    /// <summary>Level0 to Level8: the value is the PDF417 error correction level.</summary>
    public enum Pdf417ErrorCorrection { }

    /// <summary>Auto, then Ascii, C40, Text, Base256.</summary>
    public enum DataMatrixEncoding { Auto }

    public enum QRCodeErrorCorrectionLevel { L, M, Q, H }

    /// <summary>Auto, then V01 to V40: the value is the QR version.</summary>
    public enum QRCodeVersion { Auto }

    public enum MicroPdf417Version { }
    public enum Supplement { }
    public enum UpcE { }
    public enum AztecCodeFormat { }
    public enum CodabarStartStopChar { }
    public enum DataMatrixFormat { }
    public enum QRCodeEncoding { }
    public enum FIM { }
    public enum TelepenEncoding { }
    public enum Code128 { }
    public enum Code16k { }
    public enum Isbt128DataStructure { }
    public enum MaxiCodeModes { }
    public enum MicroQRCodeVersion { }
    public enum MsiChecksum { }
    public enum BearerBarStyle { }

    /// <summary>Padding around the symbol, in inches.</summary>
    public class Margin
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }
}
