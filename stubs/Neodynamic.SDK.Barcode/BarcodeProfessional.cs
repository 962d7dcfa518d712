// Stand-in for the barcode engine that src/Barcode.cs drives (no registry serves it). It keeps
// the settings Barcode.cs makes, hands the encoding to ZXing.Net and draws the symbol itself.
// Lengths are in inches, as Barcode.cs stores them. Settings with no ZXing counterpart are kept
// only. The licence owner and key are stored; no key is made or checked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using ZXing;
using ZXing.Common;

namespace Neodynamic.SDK.Barcode
{
    public class BarcodeProfessional : IDisposable
    {
        public static string LicenseOwner { get; set; }
        public static string LicenseKey { get; set; }

        public Symbology Symbology { get; set; } = Symbology.Code128;
        public string Code { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public string HumanReadableText { get; set; } = string.Empty;
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
        public Font TextFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
        public Color ForeColor { get; set; } = Color.Black;
        public Color BarColor { get; set; } = Color.Black;
        public Color TextForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.White;
        public Color BorderColor { get; set; } = Color.Black;
        public Alignment TextAlignment { get; set; } = Alignment.AboveCenter;
        public Alignment CodeAlignment { get; set; } = Alignment.BelowCenter;
        public Rotate Rotate { get; set; }
        public bool DisplayCode { get; set; } = true;
        public bool AntiAlias { get; set; }
        public bool AutoSize { get; set; } = true;
        public bool UseQuietZoneForText { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double BarWidth { get; set; } = 0.01;
        public double BarHeight { get; set; } = 0.5;
        public double QuietZoneWidth { get; set; } = 0.1;
        public double TopMargin { get; set; }
        public double BottomMargin { get; set; }
        public double BorderWidth { get; set; }
        public Margin BarcodePadding { get; set; } = new Margin();
        public double QRCodeModuleSize { get; set; } = 0.02;
        public double DataMatrixModuleSize { get; set; } = 0.02;
        public double AztecCodeModuleSize { get; set; } = 0.02;
        public QRCodeErrorCorrectionLevel QRCodeErrorCorrectionLevel { get; set; }
        public QRCodeVersion QRCodeVersion { get; set; }
        public int Pdf417Columns { get; set; }
        public int Pdf417Rows { get; set; }
        public Pdf417ErrorCorrection Pdf417ErrorCorrectionLevel { get; set; } = (Pdf417ErrorCorrection)2;
        public Pdf417CompactionType Pdf417CompactionType { get; set; }
        public DataMatrixEncoding DataMatrixEncoding { get; set; }
        public int AztecCodeErrorCorrection { get; set; }

        // Kept only: ZXing has no counterpart for these.
        public bool AddChecksum { get; set; }
        public bool DisplayChecksum { get; set; }
        public bool DisplayStartStopChar { get; set; }
        public bool DisplayLightMarginIndicator { get; set; }
        public bool Extended { get; set; }
        public bool GuardBar { get; set; }
        public bool HibcFormatHumanReadableText { get; set; }
        public bool DataMatrixProcessTilde { get; set; }
        public bool MaxiCodeProcessTilde { get; set; }
        public bool Pdf417Truncated { get; set; }
        public bool Postal4StateAddStartStopChar { get; set; }
        public double BarRatio { get; set; }
        public double BarWidthAdjustment { get; set; }
        public double BearerBarWidth { get; set; }
        public double EanUpcSupplementSeparation { get; set; }
        public double EanUpcSupplementTopMargin { get; set; }
        public double GuardBarHeight { get; set; }
        public double Pdf417AspectRatio { get; set; }
        public double PharmacodeBarsSpacing { get; set; }
        public double PharmacodeThickBarWidth { get; set; }
        public double PharmacodeThinBarWidth { get; set; }
        public double PlanetHeightShortBar { get; set; }
        public double PlanetHeightTallBar { get; set; }
        public double Postal4StateBarsSpacing { get; set; }
        public double Postal4StateTrackerBarHeight { get; set; }
        public double Postal4StateTrackerBarWidth { get; set; }
        public double PostnetHeightShortBar { get; set; }
        public double PostnetHeightTallBar { get; set; }
        public int AztecCodeRune { get; set; }
        public int MaxiCodeSymbolCount { get; set; }
        public int MaxiCodeSymbolIndex { get; set; }
        public int Pdf417SegmentCount { get; set; }
        public int Pdf417SegmentIndex { get; set; }
        public int SegmentsPerRow { get; set; }
        public int UspsHorizontalBarsCount { get; set; }
        public string EanUpcSupplementCode { get; set; }
        public string Pdf417FileId { get; set; }
        public string QRCodeByteEncodingName { get; set; }
        public Supplement EanUpcSupplement { get; set; }
        public UpcE UpcESystem { get; set; }
        public AztecCodeFormat AztecCodeFormat { get; set; }
        public CodabarStartStopChar CodabarStartChar { get; set; }
        public CodabarStartStopChar CodabarStopChar { get; set; }
        public DataMatrixFormat DataMatrixFormat { get; set; }
        public QRCodeEncoding QRCodeEncoding { get; set; }
        public MicroPdf417Version MicroPdf417Version { get; set; }
        public FIM UspsFimPattern { get; set; }
        public TelepenEncoding TelepenEncoding { get; set; }
        public Code128 Code128CharSet { get; set; }
        public Code16k Code16kMode { get; set; }
        public Isbt128DataStructure Isbt128DataStructure { get; set; }
        public MaxiCodeModes MaxiCodeMode { get; set; }
        public MicroQRCodeVersion MicroQRCodeVersion { get; set; }
        public MsiChecksum MsiChecksum { get; set; }
        public BearerBarStyle BearerBarStyle { get; set; }

        /// <summary>Whether ZXing can encode Code in the current symbology.</summary>
        public bool IsCodeValid
        {
            get
            {
                BarcodeFormat format = zxingFormat();
                try { encode(format); return true; }
                catch (ArgumentException) { return false; }
                catch (WriterException) { return false; }
            }
        }

        public void DrawOnCanvas(Graphics g)
        {
            DrawOnCanvas(g, PointF.Empty);
        }

        public void DrawOnCanvas(Graphics g, PointF location)
        {
            DrawOnCanvas(g, location, new SizeF(AutoSize ? 0f : (float)Width, AutoSize ? 0f : (float)Height));
        }

        public void DrawOnCanvas(Graphics g, PointF location, SizeF size)
        {
            DrawOnCanvas(g, location, size, 1f);
        }

        /// <summary>Location and size in inches; a size of zero keeps the symbol's own size on that side.</summary>
        public void DrawOnCanvas(Graphics g, PointF location, SizeF size, float scale)
        {
            BarcodeFormat format = zxingFormat();
            BitMatrix matrix = encode(format);
            SizeF natural = layout(g, matrix, format, null);
            float w = (size.Width > 0f ? size.Width * g.DpiX : natural.Width) * scale;
            float h = (size.Height > 0f ? size.Height * g.DpiY : natural.Height) * scale;
            GraphicsState state = g.Save();
            try
            {
                float x = location.X * g.DpiX, y = location.Y * g.DpiY;
                // The box turns about its top-left corner and is moved back into place.
                if (Rotate == Rotate.Degree90) g.TranslateTransform(x + h, y);
                else if (Rotate == Rotate.Degree180) g.TranslateTransform(x + w, y + h);
                else if (Rotate == Rotate.Degree270) g.TranslateTransform(x, y + w);
                else g.TranslateTransform(x, y);
                g.RotateTransform(90f * (int)Rotate);
                g.ScaleTransform(w / natural.Width, h / natural.Height);
                g.SmoothingMode = AntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.None;
                layout(g, matrix, format, g);
            }
            finally
            {
                g.Restore(state);
            }
        }

        /// <summary>Writes the symbol at its own size as an image of the given format and resolution.</summary>
        public void Save(Stream stream, ImageFormat format, float dpi)
        {
            BarcodeFormat zx = zxingFormat();
            BitMatrix matrix = encode(zx);
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                bmp.SetResolution(dpi, dpi);
                SizeF natural;
                using (Graphics g = Graphics.FromImage(bmp))
                    natural = layout(g, matrix, zx, null);
                bool turned = Rotate == Rotate.Degree90 || Rotate == Rotate.Degree270;
                int w = (int)Math.Ceiling(turned ? natural.Height : natural.Width);
                int h = (int)Math.Ceiling(turned ? natural.Width : natural.Height);
                using (Bitmap image = new Bitmap(w, h, PixelFormat.Format24bppRgb))
                {
                    image.SetResolution(dpi, dpi);
                    using (Graphics g = Graphics.FromImage(image))
                    {
                        g.Clear(BackColor);
                        DrawOnCanvas(g, PointF.Empty, SizeF.Empty);
                    }
                    image.Save(stream, format);
                }
            }
        }

        public void Dispose()
        {
            // Nothing unmanaged is held: the fonts belong to whoever set them.
        }

        private BarcodeFormat zxingFormat()
        {
            switch (Symbology)
            {
                case Symbology.Codabar: return BarcodeFormat.CODABAR;
                case Symbology.Code39: return BarcodeFormat.CODE_39;
                case Symbology.Code93: return BarcodeFormat.CODE_93;
                case Symbology.Code128: return BarcodeFormat.CODE_128;
                case Symbology.DataMatrix: return BarcodeFormat.DATA_MATRIX;
                case Symbology.Ean8: return BarcodeFormat.EAN_8;
                case Symbology.Ean13: return BarcodeFormat.EAN_13;
                case Symbology.Interleaved2of5: return BarcodeFormat.ITF;
                case Symbology.Msi: return BarcodeFormat.MSI;
                case Symbology.Pdf417: return BarcodeFormat.PDF_417;
                case Symbology.UpcA: return BarcodeFormat.UPC_A;
                case Symbology.UpcE: return BarcodeFormat.UPC_E;
                case Symbology.QRCode: return BarcodeFormat.QR_CODE;
                case Symbology.AztecCode: return BarcodeFormat.AZTEC;
            }
            // Symbologies outside this list throw here, for example Postnet. The engine this
            // imitates draws them.
            throw new NotSupportedException(string.Format("Symbology {0} cannot be drawn: no served package encodes it.", Symbology));
        }

        /// <summary>One matrix cell a module; linear symbologies give a single row.</summary>
        private BitMatrix encode(BarcodeFormat format)
        {
            if (string.IsNullOrEmpty(Code))
                throw new ArgumentException("No value to encode.");
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            hints[EncodeHintType.MARGIN] = 0;
            if (format == BarcodeFormat.QR_CODE)
            {
                ZXing.QrCode.Internal.ErrorCorrectionLevel[] levels = { ZXing.QrCode.Internal.ErrorCorrectionLevel.L, ZXing.QrCode.Internal.ErrorCorrectionLevel.M, ZXing.QrCode.Internal.ErrorCorrectionLevel.Q, ZXing.QrCode.Internal.ErrorCorrectionLevel.H };
                hints[EncodeHintType.ERROR_CORRECTION] = levels[(int)QRCodeErrorCorrectionLevel];
                if (QRCodeVersion != QRCodeVersion.Auto)
                    hints[EncodeHintType.QR_VERSION] = (int)QRCodeVersion;
            }
            else if (format == BarcodeFormat.PDF_417)
            {
                hints[EncodeHintType.ERROR_CORRECTION] = (int)Pdf417ErrorCorrectionLevel;
                ZXing.PDF417.Internal.Compaction[] compactions = { ZXing.PDF417.Internal.Compaction.AUTO, ZXing.PDF417.Internal.Compaction.BYTE, ZXing.PDF417.Internal.Compaction.TEXT, ZXing.PDF417.Internal.Compaction.NUMERIC };
                hints[EncodeHintType.PDF417_COMPACTION] = compactions[(int)Pdf417CompactionType];
                if (Pdf417Columns > 0 || Pdf417Rows > 0)
                    hints[EncodeHintType.PDF417_DIMENSIONS] = new ZXing.PDF417.Internal.Dimensions(
                        Pdf417Columns > 0 ? Pdf417Columns : 1, Pdf417Columns > 0 ? Pdf417Columns : 30,
                        Pdf417Rows > 0 ? Pdf417Rows : 3, Pdf417Rows > 0 ? Pdf417Rows : 90);
            }
            else if (format == BarcodeFormat.DATA_MATRIX && DataMatrixEncoding != DataMatrixEncoding.Auto)
            {
                // Ascii, C40, Text, Base256 in ZXing's encodation numbers.
                int[] encodations = { 0, 0, 1, 2, 5 };
                hints[EncodeHintType.DATA_MATRIX_DEFAULT_ENCODATION] = encodations[(int)DataMatrixEncoding];
            }
            else if (format == BarcodeFormat.AZTEC && AztecCodeErrorCorrection > 0)
                hints[EncodeHintType.ERROR_CORRECTION] = AztecCodeErrorCorrection;
            return new MultiFormatWriter().encode(Code, format, 0, 0, hints);
        }

        /// <summary>
        /// Lays out padding, quiet zones, the symbol and its texts in pixels of g, and draws them
        /// when target is given. Returns the size of the whole box.
        /// </summary>
        private SizeF layout(Graphics g, BitMatrix matrix, BarcodeFormat format, Graphics target)
        {
            bool linear = matrix.Height == 1;
            double module = format == BarcodeFormat.QR_CODE ? QRCodeModuleSize
                : format == BarcodeFormat.DATA_MATRIX ? DataMatrixModuleSize
                : format == BarcodeFormat.AZTEC ? AztecCodeModuleSize : BarWidth;
            float mw = (float)(module * g.DpiX), mh = (float)(module * g.DpiY);
            float symW = matrix.Width * mw;
            float symH = linear ? (float)(BarHeight * g.DpiY) : matrix.Height * mh;
            // Matrix symbologies need the quiet zone above and below too.
            float quiet = (float)(QuietZoneWidth * g.DpiX), quietV = linear ? 0f : (float)(QuietZoneWidth * g.DpiY);
            string code = string.IsNullOrEmpty(HumanReadableText) ? Code : HumanReadableText;
            bool showCode = DisplayCode && linear;
            bool showText = !string.IsNullOrEmpty(Text);
            float codeH = showCode ? Font.GetHeight(g) : 0f, textH = showText ? TextFont.GetHeight(g) : 0f;
            float above = (showCode && CodeAlignment < Alignment.BelowCenter ? codeH : 0f) + (showText && TextAlignment < Alignment.BelowCenter ? textH : 0f);
            float below = codeH + textH - above;
            float left = (float)(BarcodePadding.Left * g.DpiX), top = (float)((BarcodePadding.Top + TopMargin) * g.DpiY) + quietV;
            float width = left + quiet * 2 + symW + (float)(BarcodePadding.Right * g.DpiX);
            float height = top + above + symH + below + quietV + (float)((BottomMargin + BarcodePadding.Bottom) * g.DpiY);
            if (target != null)
            {
                using (SolidBrush back = new SolidBrush(BackColor))
                    target.FillRectangle(back, 0f, 0f, width, height);
                float x0 = left + quiet, y0 = top + above;
                using (SolidBrush bars = new SolidBrush(BarColor))
                {
                    for (int y = 0; y < matrix.Height; y++)
                        for (int x = 0; x < matrix.Width; x++)
                            if (matrix[x, y])
                                target.FillRectangle(bars, x0 + x * mw, y0 + y * mh, mw, linear ? symH : mh);
                }
                float textX = UseQuietZoneForText ? left : x0, textW = UseQuietZoneForText ? symW + quiet * 2 : symW;
                float aboveY = top, belowY = y0 + symH;
                if (showText)
                    drawCaption(target, Text, TextFont, TextForeColor, TextAlignment, textX, ref TextAlignment < Alignment.BelowCenter ? ref aboveY : ref belowY, textW, textH);
                if (showCode)
                    drawCaption(target, code, Font, ForeColor, CodeAlignment, textX, ref CodeAlignment < Alignment.BelowCenter ? ref aboveY : ref belowY, textW, codeH);
                if (BorderWidth > 0)
                {
                    float pen = (float)(BorderWidth * g.DpiX);
                    using (Pen border = new Pen(BorderColor, pen))
                        target.DrawRectangle(border, pen / 2, pen / 2, width - pen, height - pen);
                }
            }
            return new SizeF(width, height);
        }

        private static void drawCaption(Graphics g, string text, Font font, Color color, Alignment alignment, float x, ref float y, float width, float height)
        {
            using (StringFormat format = new StringFormat())
            using (SolidBrush brush = new SolidBrush(color))
            {
                int side = (int)alignment % 4;
                format.Alignment = side == 1 ? StringAlignment.Near : side == 2 ? StringAlignment.Far : StringAlignment.Center;
                g.DrawString(text, font, brush, new RectangleF(x, y, width, height), format);
            }
            y += height;
        }
    }
}
