/*
 * Exposes a single BarcodeProfessional engine, held in the static field bc, through flat
 * properties and one nested property object per symbology family, and all of them read and write
 * that same static engine. Every instance and nested object therefore shares one set of settings,
 * and constructing a new Barcode replaces the engine for all of them. Lengths are converted on
 * each access: reads multiply the engine's value by the DPI of helper.graphics and writes divide
 * by it, so with DpiX 300 a width of 600 is stored as 2. The draw and save methods check that the
 * value to encode is valid for the chosen symbology before rendering onto helper.graphics or into
 * a new memory stream.
 */
using TelneTra = PelteNor.ZMotifGraphics;
using System;
using System.Text;

using Neodynamic.SDK.Barcode;

namespace PelteNor
{
    /// <summary>
    /// The two attributes hide the class from IntelliSense completion and from designer property
    /// grids; they do not change how it behaves at run time.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public class Barcode : IBarcode, System.IDisposable
    {
        /// <summary>
        /// Builds a fresh engine and stores it in the static field, so every existing Barcode and
        /// nested property object from then on reads and writes the new engine's default settings.
        /// </summary>
        public Barcode()
        {
            /*
             * This is the licensing object. 
             * These MUST be set before creating the BarcodeProfessional object
             */
            BarcodeProfessional.LicenseOwner = "LICENSE_OWNER_PLACEHOLDER";
            BarcodeProfessional.LicenseKey = "LICENSE_KEY_PLACEHOLDER";
            // Assigning the static bc here, not a per-instance field, is what makes the engine
            // shared; the license assignments above have to stay ahead of this line.
            bc = new BarcodeProfessional();

            // If TelneTra.helper is null at this point, every size property and draw method of
            // this instance later fails with NullReferenceException, because they all go through
            // helper.graphics.
            helper = TelneTra.helper;
            // Runs after bc is created because it writes to the engine; an AddChecksum value set
            // on a previous engine does not carry over.
            initDefaults();
            // Apart from BarcodeMarginProps, which caches a Margin, none of these objects keeps
            // its own copy of a setting; all forward straight to the static engine, so creating
            // them in any order has no effect on the engine.
            pdf417 = new Pdf417Props();
            aztec = new AztecCodeProps();
            codabar = new CodabarProps();
            dataMatrix = new DataMatrixProps();
            pharmacode = new PharmacodeProps();
            planet = new PlanetProps();
            postal = new PostalStateProps();
            qrCode = new QRCodeProps();
            usps = new USPSProps();
            telepen = new TelepenProps();
            margin = new BarcodeMarginProps();
            code128 = new Code128Props();
            code16k = new Code16kProps();
            code39 = new Code39And93Props();
            isbt128 = new Isbt128Props();
            maxiCode = new MaxiCodeProps();
            microQR = new MicroQRProps();
            gs1 = new GS1DataBarAndRSSExpandedStackedProps();
            bearer = new BearerBarProps();
            eanUpc = new EANUPCProps();
            postnet = new PostnetProps();
            msi = new MSIProps();
        }

        /// <summary>
        /// Each accessor returns the same nested object on every call; because those objects use
        /// the static engine, a reference kept from one Barcode reads and writes whatever engine bc
        /// holds at the moment of access.
        /// </summary>
        public IPdf417Properties Pdf417Properties { get { return this.pdf417; } }
        public IEANUPCProperties EanUpcProperties { get { return this.eanUpc; } }
        public IAztecCodeProperties AztecCodeProperties { get { return this.aztec; } }
        public ICodabarProperties CodabarProperties { get { return this.codabar; } }
        public IDataMatrixProperties DataMatrixProperties { get { return this.dataMatrix; } }
        public IPharmacodeProperties PharmacodeProperties { get { return this.pharmacode; } }
        public ITelepenProperties TelepenProperties { get { return this.telepen; } }
        public IPlanetProperties PlanetProperties { get { return this.planet; } }
        public IPostalStateProperties PostalStateProperties { get { return this.postal; } }
        public IQRCodeProperties QRCodeProperties { get { return this.qrCode; } }
        public IUSPSProperties USPSProperties { get { return this.usps; } }
        public IPostnetProperties PostnetProperties { get { return this.postnet; } }
        public IBarcodeMargin BarcodeMarginProperties { get { return this.margin; } }
        public ICode128Properties Code128Properties { get { return this.code128; } }
        public ICode16kProperties Code16kProperties { get { return this.code16k; } }
        public ICode39And93Properties Code39And93Properties { get { return this.code39; } }
        public IIsbt128Properties Isbt128Properties { get { return this.isbt128; } }
        public IMaxiCodeProperties MaxiCodeProperties { get { return this.maxiCode; } }
        public IMicroQRProperties MicroQRProperties { get { return this.microQR; } }
        public IMSIProperties MSIProperties { get { return this.msi; } }
        public IGS1DataBarAndRSSExpandedStackedProperties GS1DataBarAndRSSExpandedStackedProperties { get { return this.gs1; } }
        public IBearerBarProperties BearerBarProperties { get { return this.bearer; } }

        /// <summary>
        /// The enum is cast by number in both directions, so each BarcodeTypeEnum value must equal
        /// the numeric value of the engine's Symbology member it stands for.
        /// </summary>
        public BarcodeTypeEnum BarcodeType
        {
            get { return (BarcodeTypeEnum)bc.Symbology; }
            set { bc.Symbology = (Symbology)value; }
        }

        /// <summary>
        /// Plain pass-through to the engine's Code; validity against the chosen symbology is
        /// checked only when drawing or saving, not when the value is set.
        /// </summary>
        public string ValueToEncode
        {
            get { return bc.Code; }
            set { bc.Code = value; }
        }

        public string DisplayText
        {
            get { return bc.Text; }
            set { bc.Text = value; }
        }

        /// <summary>
        /// Typed as object so callers need no System.Drawing reference; the setter casts, so
        /// anything other than a System.Drawing.Font throws InvalidCastException, while null passes
        /// through the cast.
        /// </summary>
        public object TextFont
        {
            get { return bc.TextFont; }
            set { bc.TextFont = (System.Drawing.Font)value; }
        }

        /// <summary>
        /// Colors cross this API as ints; helper.intFromColor and helper.colorFromInt convert them,
        /// and BackColor, BorderColor, ForeColor and BarColor use the same pattern.
        /// </summary>
        public int TextForeColor
        {
            get { return helper.intFromColor(bc.TextForeColor); }
            set { bc.TextForeColor = helper.colorFromInt(value); }
        }

        /// <summary>
        /// Cast by number to the engine's Alignment, so the order of TextAlignmentEnum members must
        /// match it; CodeAlignment below uses the same enum and cast.
        /// </summary>
        public TextAlignmentEnum TextAlignment
        {
            get { return (TextAlignmentEnum)bc.TextAlignment; }
            set { bc.TextAlignment = (Alignment)value; }
        }




        public string DisplayHumanReadableText
        {
            get { return bc.HumanReadableText; }
            set { bc.HumanReadableText = value; }
        }

        public bool HIBCFormattedHumanReadableText
        {
            get { return bc.HibcFormatHumanReadableText; }
            set { bc.HibcFormatHumanReadableText = value; }
        }


        public bool DisplayCode
        {
            get { return bc.DisplayCode; }
            set { bc.DisplayCode = value; }
        }

        public TextAlignmentEnum CodeAlignment
        {
            get { return (TextAlignmentEnum)bc.CodeAlignment; }
            set { bc.CodeAlignment = (Alignment)value; }
        }

        public bool AutoSize
        {
            get { return bc.AutoSize; }
            set { bc.AutoSize = value; }
        }

        /// <summary>
        /// Height is scaled by DpiY, unlike the other lengths here, which use DpiX. Example with
        /// DpiY 300: setting 450 stores 1.5 on the engine, and reading it back returns 1.5 * 300 =
        /// 450.
        /// </summary>
        public double BarcodeHeight
        {
            get { return bc.Height * helper.graphics.DpiY; }
            set { bc.Height = value / helper.graphics.DpiY; }
        }

        /// <summary>
        /// With DpiX 203, a width of 406 is stored as 2. If the DPI of helper.graphics changes
        /// between a write and a read, the number read back changes with it.
        /// </summary>
        public double BarcodeWidth
        {
            get { return bc.Width * helper.graphics.DpiX; }
            set { bc.Width = value / helper.graphics.DpiX; }
        }

        /// <summary>
        /// Top and bottom margins are divided by DpiX, so they use the horizontal resolution even
        /// though they are vertical distances.
        /// </summary>
        public double BarcodeTopMargin
        {
            get { return bc.TopMargin * helper.graphics.DpiX; }
            set { bc.TopMargin = value / helper.graphics.DpiX; }
        }

        public double BarcodeBottomMargin
        {
            get { return bc.BottomMargin * helper.graphics.DpiX; }
            set { bc.BottomMargin = value / helper.graphics.DpiX; }
        }

        public bool AntiAlias
        {
            get { return bc.AntiAlias; }
            set { bc.AntiAlias = value; }
        }

        public int BackColor
        {
            get { return helper.intFromColor(bc.BackColor); }
            set { bc.BackColor = helper.colorFromInt(value); }
        }

        public int BorderColor
        {
            get { return helper.intFromColor(bc.BorderColor); }
            set { bc.BorderColor = helper.colorFromInt(value); }
        }

        /// <summary>
        /// BorderWidth, QuietZoneWidth, BarHeight, BarWidth and BarWidthAdjustment all follow the
        /// same rule: the engine value times DpiX on read, the written value divided by DpiX on
        /// write.
        /// </summary>
        public double BorderWidth
        {
            get { return bc.BorderWidth * helper.graphics.DpiX; }
            set { bc.BorderWidth = value / helper.graphics.DpiX; }
        }

        public double QuietZoneWidth
        {
            get { return bc.QuietZoneWidth * helper.graphics.DpiX; }
            set { bc.QuietZoneWidth = value / helper.graphics.DpiX; }
        }

        public bool UseQuietZoneForText
        {
            get { return bc.UseQuietZoneForText; }
            set { bc.UseQuietZoneForText = value; }
        }

        /// <summary>
        /// The long DrawBarcode overload replaces this Font with a newly built one on every call,
        /// so a font set here only lasts until that overload runs.
        /// </summary>
        public object Font
        {
            get { return bc.Font; }
            set { bc.Font = (System.Drawing.Font)value; }
        }

        /// <summary>
        /// Cast by number to the engine's Rotate; the long DrawBarcode overload also writes this
        /// setting and leaves it changed.
        /// </summary>
        public RotationTypeEnum Rotation
        {
            get { return (RotationTypeEnum)bc.Rotate; }
            set { bc.Rotate = (Rotate)value; }
        }

        public int ForeColor
        {
            get { return helper.intFromColor(bc.ForeColor); }
            set { bc.ForeColor = helper.colorFromInt(value); }
        }

        public int BarColor
        {
            get { return helper.intFromColor(bc.BarColor); }
            set { bc.BarColor = helper.colorFromInt(value); }
        }

        public double BarHeight
        {
            get { return bc.BarHeight * helper.graphics.DpiX; }
            set { bc.BarHeight = value / helper.graphics.DpiX; }
        }

        /// <summary>
        /// A ratio, so it passes through without DPI scaling.
        /// </summary>
        public double BarRatio
        {
            get { return bc.BarRatio; }
            set { bc.BarRatio = value; }
        }

        public double BarWidth
        {
            get { return bc.BarWidth * helper.graphics.DpiX; }
            set { bc.BarWidth = value / helper.graphics.DpiX; }
        }

        public double BarWidthAdjustment
        {
            get { return bc.BarWidthAdjustment * helper.graphics.DpiX; }
            set { bc.BarWidthAdjustment = value / helper.graphics.DpiX; }
        }

        public bool DisplayStopStartChars
        {
            get { return bc.DisplayStartStopChar; }
            set { bc.DisplayStartStopChar = value; }
        }

        /// <summary>
        /// Starts false on every new engine because initDefaults sets it; a value set here lasts
        /// until the next Barcode is constructed.
        /// </summary>
        public bool AddChecksum
        {
            get { return bc.AddChecksum; }
            set { bc.AddChecksum = (bool)value; }
        }

        public bool DisplayChecksum
        {
            get { return bc.DisplayChecksum; }
            set { bc.DisplayChecksum = (bool)value; }
        }

        /// <summary>
        /// This overload overwrites the engine's Rotate and Font before drawing, so those settings
        /// stay changed for later draws too. fontStyle is cast straight to
        /// System.Drawing.FontStyle, so TelneTra.FontTypeEnum has to share its flag values.
        /// </summary>
        public void DrawBarcode(float x, float y, float width, float height, RotationTypeEnum rotation, string font, int fontSize, TelneTra.FontTypeEnum fontStyle, float scale)
        {
            try
            {
                // Validity is checked before Rotate and Font are changed, so an invalid value
                // throws without altering those engine settings.
                if (bc.IsCodeValid)
                {
                    // Cast by position to the engine's Rotate: None 0, Degree90 1, Degree180 2,
                    // Degree270 3.
                    bc.Rotate = (Rotate)rotation;
                    // The new Font stays set on the engine for later draws, so it is not
                    // disposed here.
                    bc.Font = new System.Drawing.Font(font, (float)fontSize, (System.Drawing.FontStyle)fontStyle);
                    {
                        // A size is used only when width or height is positive and x or y is
                        // positive. Example: x 0, y 0, width 300 skips the size and falls to the
                        // plain draw; x 150, y 0, width 0, height 0 takes the position-only
                        // branch.
                        if ((width > 0f || height > 0f) && (x > 0f || y > 0f))
                        {
                            if (scale > 0f)
                            {
                                // Coordinates and sizes are divided by the DPI before the call;
                                // with DpiX and DpiY 300, x 150 and width 600 become 0.5 and 2. A
                                // zero width or height is still passed, as 0, when the other one
                                // is positive.
                                bc.DrawOnCanvas(helper.graphics, new System.Drawing.PointF(x / helper.graphics.DpiX, y / helper.graphics.DpiY), new System.Drawing.SizeF(width / helper.graphics.DpiX, height / helper.graphics.DpiY), scale);
                            }
                            else
                            {
                                // A scale of zero or less selects the overload without a scale
                                // argument instead of passing the value on.
                                bc.DrawOnCanvas(helper.graphics, new System.Drawing.PointF(x / helper.graphics.DpiX, y / helper.graphics.DpiY), new System.Drawing.SizeF(width / helper.graphics.DpiX, height / helper.graphics.DpiY));
                            }
                        }
                        else if (x > 0f || y > 0f)
                        {
                            bc.DrawOnCanvas(helper.graphics, new System.Drawing.PointF(x / helper.graphics.DpiX, y / helper.graphics.DpiY));
                        }
                        else
                        {
                            // Here x and y are both zero or negative, so the width, height and
                            // scale given are ignored and the engine's own placement is used.
                            bc.DrawOnCanvas(helper.graphics);
                        }
                    }
                }
                else
                {
                    // Thrown inside the try, so it reaches the ArgumentException handler below,
                    // which passes it on unchanged; nothing is drawn.
                    throw new System.ArgumentException(String.Format("Value to encode is not valid for barcode type: {0}.", Enum.GetName(typeof(BarcodeTypeEnum), bc.Symbology)));
                }
            }
            catch (System.ArgumentException)
            {
                // Both handlers rethrow with a bare throw, which keeps the original stack trace,
                // so callers see the same exceptions they would see with no try block.
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same placement rules as the overload above, but rotation and font come from whatever is
        /// already set on the engine.
        /// </summary>
        public void DrawBarcode(float x, float y, float width, float height, float scale)
        {
            try
            {
                if (bc.IsCodeValid)
                {
                    // As above, a size is used only when width or height is positive and x or y is
                    // positive; a box at 0,0 is drawn with neither position nor size.
                    if ((width > 0f || height > 0f) && (x > 0f || y > 0f))
                    {
                        if (scale > 0f)
                        {
                            bc.DrawOnCanvas(helper.graphics, new System.Drawing.PointF(x / helper.graphics.DpiX, y / helper.graphics.DpiY), new System.Drawing.SizeF(width / helper.graphics.DpiX, height / helper.graphics.DpiY), scale);
                        }
                        else
                        {
                            bc.DrawOnCanvas(helper.graphics, new System.Drawing.PointF(x / helper.graphics.DpiX, y / helper.graphics.DpiY), new System.Drawing.SizeF(width / helper.graphics.DpiX, height / helper.graphics.DpiY));
                        }
                    }
                    else if (x > 0f || y > 0f)
                    {
                        bc.DrawOnCanvas(helper.graphics, new System.Drawing.PointF(x / helper.graphics.DpiX, y / helper.graphics.DpiY));
                    }
                    else
                    {
                        // Reached when x and y are both at most zero, whatever width, height and
                        // scale hold.
                        bc.DrawOnCanvas(helper.graphics);
                    }
                }
                else
                {
                    throw new System.ArgumentException(String.Format("Value to encode is not valid for barcode type: {0}.", Enum.GetName(typeof(BarcodeTypeEnum), bc.Symbology)));
                }
            }
            catch (System.ArgumentException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws with the engine's current settings and no explicit position or size, the same as
        /// the last branch of the other overloads.
        /// </summary>
        public void DrawBarcode()
        {
            try
            {
                if (bc.IsCodeValid)
                {
                    bc.DrawOnCanvas(helper.graphics);
                }
                else
                {
                    throw new System.ArgumentException(String.Format("Value to encode is not valid for barcode type: {0}.", Enum.GetName(typeof(BarcodeTypeEnum), bc.Symbology)));
                }
            }
            catch (System.ArgumentException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The caller's stream variable is replaced by a new MemoryStream, not written into; the
        /// stream the caller passed is left as it was and is not disposed here.
        /// </summary>
        public void DrawBarcodeToStream(ref System.IO.Stream stream)
        {
            try
            {
                if (bc.IsCodeValid)
                {
                    // Initial capacity of 655360 bytes; a MemoryStream grows past this when the
                    // image is larger. No Seek follows the save, so the position is left wherever
                    // Save leaves it.
                    stream = new System.IO.MemoryStream(655360);
                    // Written as BMP with the resolution fixed at 300 here, not taken from
                    // helper.graphics.
                    bc.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp, 300);
                }
                else
                {
                    // Thrown before the stream variable is assigned, so for an invalid value the
                    // caller's reference stays as it was.
                    throw new System.ArgumentException(String.Format("Value to encode is not valid for barcode type: {0}.", Enum.GetName(typeof(BarcodeTypeEnum), bc.Symbology)));
                }
            }
            catch (System.ArgumentException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Disposes the shared engine and installs a fresh Barcode in TelneTra.barcode. Its
        /// constructor creates a new static engine, so all settings return to their defaults. This
        /// instance has helper set to null afterwards, and its size properties can no longer be
        /// used.
        /// </summary>
        public void ClearBarcode()
        {
            try
            {
                // Once Dispose has set bc to null this check skips everything, and no replacement
                // Barcode is installed.
                if (bc != null)
                {
                    bc.Dispose();
                    // helper is cleared before the new Barcode is built; the new instance reads
                    // TelneTra.helper itself, so clearing it here does not affect the replacement.
                    helper = null;
                    // The replacement's constructor reassigns the static bc, so this instance's
                    // non-size properties and all nested property objects also reach the new
                    // engine.
                    TelneTra.barcode = new Barcode();
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        //set defaults that never change here
        private void initDefaults()
        {
            try
            {
                // Only AddChecksum is forced here; every other engine setting keeps the engine's
                // own default.
                bc.AddChecksum = false;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        //fields
        private static Neodynamic.SDK.Barcode.BarcodeProfessional bc;
        /// <summary>
        /// Taken from TelneTra.helper at construction. The nested property classes read
        /// TelneTra.helper directly instead, so the two can point to different graphics.
        /// </summary>
        private Helpers helper;
        /// <summary>
        /// Each of these is created once in the constructor and handed out through the matching
        /// interface property; being internal, the concrete types can be reached by code in the
        /// same assembly.
        /// </summary>
        internal Pdf417Props pdf417;
        internal EANUPCProps eanUpc;
        internal AztecCodeProps aztec;
        internal CodabarProps codabar;
        internal DataMatrixProps dataMatrix;
        internal PharmacodeProps pharmacode;
        internal PlanetProps planet;
        internal PostalStateProps postal;
        internal PostnetProps postnet;
        internal QRCodeProps qrCode;
        internal USPSProps usps;
        internal TelepenProps telepen;
        internal BarcodeMarginProps margin;
        internal Code128Props code128;
        internal Code16kProps code16k;
        internal Code39And93Props code39;
        internal Isbt128Props isbt128;
        internal MaxiCodeProps maxiCode;
        internal MicroQRProps microQR;
        internal MSIProps msi;
        internal BearerBarProps bearer;
        internal GS1DataBarAndRSSExpandedStackedProps gs1;

        /*
         Enumerations second. Add to them as necessary as barcode features are expanded
         * */

        public enum BarcodeTypeEnum
        {
            /// <summary>
            /// Each number is cast directly to the engine's Symbology, so it has to equal the value
            /// of the engine member with the same meaning.
            /// </summary>
            Codabar = 0,
            Code11 = 1,
            Code16k = 2,
            Code39 = 3,
            Code93 = 4,
            Code128 = 5,
            DataMatrix = 6,
            Ean8 = 7,
            Ean13 = 8,
            Industrial2of5 = 9,
            Interleaved2of5 = 10,
            Isbn = 11,
            Msi = 12,
            Pdf417 = 13,
            Planet = 14,
            Postnet = 15,
            UccEan128 = 16,
            UpcA = 17,
            UpcE = 18,
            UspsOneCode4CB = 19,
            RoyalMail = 20,
            AustraliaPost = 21,
            RoyalTpgPostKix = 22,
            Sscc18 = 23,
            Pzn = 24,
            DeutschePostLeitcode = 25,
            DeutschePostIdentcode = 26,
            UspsTrayLabel = 27,
            UspsSackLabel = 28,
            EanVelocity = 29,
            SingaporePost = 30,
            Jan8 = 31,
            Jan13 = 32,
            SwissPostParcel = 33,
            Opc = 34,
            Ean99 = 35,
            Itf14 = 36,
            Scc14 = 37,
            Issn = 38,
            Ismn = 39,
            NumlyNumber = 40,
            QRCode = 41,
            UspsFim = 42,
            UspsHorizontalBars = 43,
            Telepen = 44,
            Pharmacode = 45,
            Semacode = 46,
            Code32 = 47,
            UspsPicUccEan128 = 48,
            FedExGround96 = 49,
            AztecCode = 50,
            CompactPdf417 = 51,
            MacroPdf417 = 52,
            MicroPdf417 = 53,
            VicsBol = 54,
            VicsScacPro = 55,
            ItalianPost25 = 56,
            Isbt128 = 57,
            HibcLic39 = 58,
            HibcLic128 = 59,
            HibcPas39 = 60,
            HibcPas128 = 61,
            UspsIntelligentMail = 62,
            EanUpcAddOn2 = 63,
            EanUpcAddOn5 = 64,
            UspsPicCode128 = 65,
            GS1DataBarOmnidirectional = 66,
            GS1DataBar14 = 67,
            Rss14 = 68,
            GS1DataBarTruncated = 69,
            GS1DataBar14Truncated = 70,
            Rss14Truncated = 71,
            GS1DataBarStacked = 72,
            GS1DataBar14Stacked = 73,
            Rss14Stacked = 74,
            GS1DataBarStackedOmnidirectional = 75,
            GS1DataBar14StackedOmnidirectional = 76,
            Rss14StackedOmnidirectional = 77,
            GS1DataBarLimited = 78,
            /// <summary>
            /// The numbering goes from 78 to 80 here; since values are cast by number, no member
            /// maps to 79.
            /// </summary>
            RssLimited = 80,
            GS1DataBarExpanded = 81,
            RssExpanded = 82,
            GS1DataBarExpandedStacked = 83,
            RssExpandedStacked = 84,
            GS1128 = 85,
            MaxiCode = 86,
            MicroQRCode = 87,
            Matrix2of5 = 88,
            DanishPostal39 = 89,
            FrenchPostal39AR = 90,
            IATA2of5 = 91
        }

        public enum BarcodeUnitEnum { Inch, Millimeter, Centimeter, Mils }

        /// <summary>
        /// Cast by position to the engine's Rotate in the Rotation property and the long
        /// DrawBarcode overload, so the member order sets the numbers 0 to 3.
        /// </summary>
        public enum RotationTypeEnum { None, Degree90, Degree180, Degree270 }

        /// <summary>
        /// Used for both TextAlignment and CodeAlignment and cast by number to the engine's
        /// Alignment; AboveCenter is 0 and BelowJustify is 7.
        /// </summary>
        public enum TextAlignmentEnum { AboveCenter, AboveLeft, AboveRight, AboveJustify, BelowCenter, BelowLeft, BelowRight, BelowJustify }

        // all barcode type properties here ----------------------------------------------------------
        // inner class for Pdf417 properties
        public class Pdf417Props : IPdf417Properties
        {
            /// <summary>
            /// Empty constructor; every property reads or writes Barcode.bc at the moment of
            /// access, so an instance keeps working across engine replacements.
            /// </summary>
            public Pdf417Props()
            {
            }

            public double AspectRatio
            {
                // An aspect ratio has no unit and so passes through without DPI scaling.
                get { return Barcode.bc.Pdf417AspectRatio; }
                set { Barcode.bc.Pdf417AspectRatio = value; }
            }

            // (1 min, 30 max)
            public int Columns
            {
                get { return Barcode.bc.Pdf417Columns; }
                set { Barcode.bc.Pdf417Columns = value; }
            }

            // (1 min, 90 max)
            public int Rows
            {
                get { return Barcode.bc.Pdf417Rows; }
                set { Barcode.bc.Pdf417Rows = value; }
            }

            /// <summary>
            /// Member order sets the numbers cast to the engine's Pdf417CompactionType: Auto 0,
            /// Binary 1, Text 2, Numeric 3.
            /// </summary>
            public enum CompactionTypeEnum { Auto, Binary, Text, Numeric }
            public CompactionTypeEnum CompactionType
            {
                get { return (CompactionTypeEnum)Barcode.bc.Pdf417CompactionType; }
                set { Barcode.bc.Pdf417CompactionType = (Pdf417CompactionType)value; }
            }

            /// <summary>
            /// Level0 to Level8 map to the numbers 0 to 8 of the engine's Pdf417ErrorCorrection.
            /// </summary>
            public enum ErrorCorrectionLevelEnum { Level0, Level1, Level2, Level3, Level4, Level5, Level6, Level7, Level8 }
            public ErrorCorrectionLevelEnum ErrorCorrectionLevel
            {
                get { return (ErrorCorrectionLevelEnum)Barcode.bc.Pdf417ErrorCorrectionLevel; }
                set { Barcode.bc.Pdf417ErrorCorrectionLevel = (Pdf417ErrorCorrection)value; }
            }

            public string FileID
            {
                get { return Barcode.bc.Pdf417FileId; }
                set { Barcode.bc.Pdf417FileId = value; }
            }

            // (1 min, 99999 max)
            public int SegmentCount
            {
                get { return Barcode.bc.Pdf417SegmentCount; }
                set { Barcode.bc.Pdf417SegmentCount = value; }
            }

            // (0 min, 99998 max)
            public int SegmentIndex
            {
                get { return Barcode.bc.Pdf417SegmentIndex; }
                set { Barcode.bc.Pdf417SegmentIndex = value; }
            }

            public bool Truncated
            {
                get { return Barcode.bc.Pdf417Truncated; }
                set { Barcode.bc.Pdf417Truncated = (bool)value; }
            }

            /// <summary>
            /// Auto is 0 and each version after it takes the next number, which is cast straight to
            /// the engine's MicroPdf417Version, so inserting a member would shift every later one.
            /// </summary>
            public enum MicroPDF417VersionEnum { Auto, V1X11, V1X14, V1X17, V1X20, V1X24, V1X28, V2X8, V2X11, V2X14, V2X17, V2X20, V2X23, V2X26, V3X6, V3X8, V3X10, V3X12, V3X15, V3X20, V3X26, V3X32, V3X38, V3X44, V4X4, V4X6, V4X8, V4X10, V4X12, V4X15, V4X20, V4X26, V4X32, V4X38, V4X44 }
            public MicroPDF417VersionEnum MicroPDF417Version
            {
                get { return (MicroPDF417VersionEnum)Barcode.bc.MicroPdf417Version; }
                set { Barcode.bc.MicroPdf417Version = (MicroPdf417Version)value; }
            }
        } // inner class Pdf417Props end

        // inner class for EANUPC properties
        public class EANUPCProps : IEANUPCProperties
        {
            public EANUPCProps()
            {
            }

            /// <summary>
            /// None 0, Digits2 1, Digits5 2, cast by number to the engine's Supplement.
            /// </summary>
            public enum SupplementTypeEnum { None, Digits2, Digits5 }
            public SupplementTypeEnum SupplementType
            {
                get { return (SupplementTypeEnum)Barcode.bc.EanUpcSupplement; }
                set { Barcode.bc.EanUpcSupplement = (Neodynamic.SDK.Barcode.Supplement)value; }
            }

            // 2-5 characters
            public string SupplementCode
	        {
		        get { return Barcode.bc.EanUpcSupplementCode; }
		        set { Barcode.bc.EanUpcSupplementCode = value; }
	        }

            /// <summary>
            /// Scaled with TelneTra.helper, looked up on each access, not with the helper captured
            /// by the Barcode constructor.
            /// </summary>
            public double SupplementSeparation
	        {
		        get { return Barcode.bc.EanUpcSupplementSeparation * TelneTra.helper.graphics.DpiX; }
		        set { Barcode.bc.EanUpcSupplementSeparation = value / TelneTra.helper.graphics.DpiX; }
	        }

            /// <summary>
            /// Same DpiX conversion as SupplementSeparation; with DpiX 300, writing 15 stores 0.05.
            /// </summary>
            public double SupplementTopMargin
	        {
		        get { return Barcode.bc.EanUpcSupplementTopMargin * TelneTra.helper.graphics.DpiX; }
		        set { Barcode.bc.EanUpcSupplementTopMargin = value / TelneTra.helper.graphics.DpiX; }
	        }

	        public bool DisplayLightMarginIndicator
	        {
		        get { return Barcode.bc.DisplayLightMarginIndicator; }
                set { Barcode.bc.DisplayLightMarginIndicator = (bool)value; }
	        }

            /// <summary>
            /// System0 and System1 are cast to the engine's UpcE as 0 and 1.
            /// </summary>
            public enum UPCENumberSystemEnum { System0, System1 }
            public UPCENumberSystemEnum UPCESystem
	        {
		        get { return (UPCENumberSystemEnum)Barcode.bc.UpcESystem; }
                set { Barcode.bc.UpcESystem = (UpcE)value; }
	        }

            public bool DisplayGuardBar
	        {
		        get { return Barcode.bc.GuardBar; }
                set { Barcode.bc.GuardBar = (bool)value; }
	        }

	        /// <summary>
	        /// Converted with DpiX even though it is a height.
	        /// </summary>
	        public double GuardBarHeight
	        {
		        get { return Barcode.bc.GuardBarHeight * TelneTra.helper.graphics.DpiX; }
		        set { Barcode.bc.GuardBarHeight = value / TelneTra.helper.graphics.DpiX; }
	        }
        } // inner class EANUPCProps end

        //inner class for Postnet props
        public class PostnetProps : IPostnetProperties
        {
            public PostnetProps() { }

            /// <summary>
            /// Both Postnet heights use DpiX; with DpiX 300, a short bar of 15 and a tall bar of 36
            /// are stored as 0.05 and 0.12.
            /// </summary>
            public double ShortBarHeight
            {
                get { return Barcode.bc.PostnetHeightShortBar * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.PostnetHeightShortBar = value / TelneTra.helper.graphics.DpiX; }
            }

            public double TallBarHeight
            {
                get { return Barcode.bc.PostnetHeightTallBar * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.PostnetHeightTallBar = value / TelneTra.helper.graphics.DpiX; }
            }
        } //inner class postnet ends

        //inner class for Postal state bar barcode props
        public class PostalStateProps : IPostalStateProperties
        {
            public PostalStateProps() { }

            public bool AddStartStopCharacters
            {
                get { return Barcode.bc.Postal4StateAddStartStopChar; }
                set { Barcode.bc.Postal4StateAddStartStopChar = value; }
            }

            /// <summary>
            /// Spacing and both tracker bar sizes are converted with the DpiX of TelneTra.helper.
            /// </summary>
            public double BarSpacing
            {
                get { return Barcode.bc.Postal4StateBarsSpacing * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.Postal4StateBarsSpacing = value / TelneTra.helper.graphics.DpiX; }
            }

            public double TrackerBarHeight
            {
                get { return Barcode.bc.Postal4StateTrackerBarHeight * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.Postal4StateTrackerBarHeight = value / TelneTra.helper.graphics.DpiX; }
            }

            public double TrackerBarWidth
            {
                get { return Barcode.bc.Postal4StateTrackerBarWidth * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.Postal4StateTrackerBarWidth = value / TelneTra.helper.graphics.DpiX; }
            }
        } // inner class state postal bars end

        // inner class AztecCodeProps here ------------
        public class AztecCodeProps : IAztecCodeProperties
        {
            public AztecCodeProps()
            {
            }

            // range(0 to 99)
            public int ErrorCorrection
            {
                get { return Barcode.bc.AztecCodeErrorCorrection; }
                set { Barcode.bc.AztecCodeErrorCorrection = value; }
            }

            /// <summary>
            /// Auto is 0 and each size follows in order, cast by number to the engine's
            /// AztecCodeFormat.
            /// </summary>
            public enum CodeFormatEnum { Auto, C15X15Compact, C19X19, C19X19Compact, C23X23, C23X23Compact, C27X27, C27X27Compact, C31X31, C37X37, C41X41, C45X45, C49X49, C53X53, C57X57, C61X61, C67X67, C71X71, C75X75, C79X79, C83X83, C87X87, C91X91, C95X95, C101X101, C105X105, C109X109, C113X113, C117X117, C121X121, C125X125, C131X131, C135X135, C139X139, C143X143, C147X147, C151X151 }
            public CodeFormatEnum CodeFormat
            {
                get { return (CodeFormatEnum)Barcode.bc.AztecCodeFormat; }
                set { Barcode.bc.AztecCodeFormat = (Neodynamic.SDK.Barcode.AztecCodeFormat)value; }
            }

            // range (0.1 - 3)
            public double CodeModuleSize
            {
                // Converted with DpiX like the other lengths, so the value read or written here is
                // the engine's value times DpiX.
                get { return Barcode.bc.AztecCodeModuleSize * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.AztecCodeModuleSize = value / TelneTra.helper.graphics.DpiX; }
            }

            // 0-2
            public int CodeRune
            {
                get { return Barcode.bc.AztecCodeRune; }
                set { Barcode.bc.AztecCodeRune = value; }
            }
        } // inner class AztecCodeProps end


        // inner class CodabarProps here ----------
        public class CodabarProps : ICodabarProperties
        {
            public CodabarProps()
            {
            }

            /// <summary>
            /// A to D are 0 to 3 when cast to the engine's CodabarStartStopChar; the same enum
            /// serves the stop character.
            /// </summary>
            public enum StartStopCharacterEnum { A, B, C, D }
            public StartStopCharacterEnum StartCharacter
            {
                get { return (StartStopCharacterEnum)Barcode.bc.CodabarStartChar; }
                set { Barcode.bc.CodabarStartChar = (Neodynamic.SDK.Barcode.CodabarStartStopChar)value; }
            }

            // same properties that allowed for start char setting applicable to stop char
            public StartStopCharacterEnum StopCharacter
            {
                get { return (StartStopCharacterEnum)Barcode.bc.CodabarStopChar; }
                set { Barcode.bc.CodabarStopChar = (Neodynamic.SDK.Barcode.CodabarStartStopChar)value; }
            }
        } // inner class CodabarProps end
        
        // inner class DataMatrixProps here -------------
        public class DataMatrixProps : IDataMatrixProperties
        {
            public DataMatrixProps()
            {
            }

            /// <summary>
            /// Auto 0 through Base256 4, cast by number to the engine's DataMatrixEncoding.
            /// </summary>
            public enum EncodingTypeEnum { Auto, Ascii, C40, Text, Base256 }
            public EncodingTypeEnum EncodingType
            {
                get { return (EncodingTypeEnum)Barcode.bc.DataMatrixEncoding; }
                set { Barcode.bc.DataMatrixEncoding = (Neodynamic.SDK.Barcode.DataMatrixEncoding)value; }
            }

            /// <summary>
            /// Square sizes come first and the rectangular C8X18 to C16X48 last; the cast uses
            /// position, so Auto is 0 and C16X48 is 30.
            /// </summary>
            public enum FormatTypeEnum { Auto, C10X10, C12X12, C14X14, C16X16, C18X18, C20X20, C22X22, C24X24, C26X26, C32X32, C36X36, C40X40, C44X44, C48X48, C52X52, C64X64, C72X72, C80X80, C88X88, C96X96, C104X104, C120X120, C132X132, C144X144, C8X18, C8X32, C12X26, C12X36, C16X36, C16X48 }
            public FormatTypeEnum FormatType
            {
                get { return (FormatTypeEnum)Barcode.bc.DataMatrixFormat; }
                set { Barcode.bc.DataMatrixFormat = (Neodynamic.SDK.Barcode.DataMatrixFormat)value; }
            }

            public double ModuleSize
            {
                // Module size is divided by DpiX on write and multiplied by it on read.
                get { return Barcode.bc.DataMatrixModuleSize * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.DataMatrixModuleSize = value / TelneTra.helper.graphics.DpiX; }
            }

            public bool ProcessTilde
            {
                get { return Barcode.bc.DataMatrixProcessTilde; }
                set { Barcode.bc.DataMatrixProcessTilde = (bool)value; }
            }
        } // inner class DataMatrixProps end

        // inner class PharmacodeProps here -------------
        public class PharmacodeProps : IPharmacodeProperties
        {
            public PharmacodeProps()
            {
            }

            //range(1,20)
            public double BarSpacing
            {
                // Spacing and both bar widths are converted with DpiX; this class does not enforce
                // the ranges noted in the comments.
                get { return Barcode.bc.PharmacodeBarsSpacing * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.PharmacodeBarsSpacing = value / TelneTra.helper.graphics.DpiX; }
            }

            public double ThickBarWidth
            {
                get { return Barcode.bc.PharmacodeThickBarWidth * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.PharmacodeThickBarWidth = value / TelneTra.helper.graphics.DpiX; }
            }

            // range(10,50)
            public double ThinBarWidth
            {
                get { return Barcode.bc.PharmacodeThinBarWidth * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.PharmacodeThinBarWidth = value / TelneTra.helper.graphics.DpiX; }
            }
        } // inner class PharmacodeProps end

        // inner class PlanetProps here ----------------------
        public class PlanetProps : IPlanetProperties
        {
            public PlanetProps()
            {
            }

            //range(2.54, 5.08);
            public double ShortBarHeight
            {
                // Both Planet heights use DpiX like the Postnet ones; the range comments are not
                // checked here.
                get { return Barcode.bc.PlanetHeightShortBar * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.PlanetHeightShortBar = value / TelneTra.helper.graphics.DpiX; }
            }

            // range(2.54, 5.08);
            public double TallBarHeight
            {
                get { return Barcode.bc.PlanetHeightTallBar * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.PlanetHeightTallBar = value / TelneTra.helper.graphics.DpiX; }
            }
        } // inner class PlanetProps end

        // inner class QRCodeProps here -------------------
        public class QRCodeProps : IQRCodeProperties
        {
            public QRCodeProps()
            {
            }

            /// <summary>
            /// Auto 0 through Byte 4, cast to the engine's QRCodeEncoding.
            /// </summary>
            public enum QREncodingTypeEnum { Auto, Numeric, AlphaNumeric, Kanji, Byte }
            public QREncodingTypeEnum EncodingType
            {
                get { return (QREncodingTypeEnum)Barcode.bc.QRCodeEncoding; }
                set { Barcode.bc.QRCodeEncoding = (Neodynamic.SDK.Barcode.QRCodeEncoding)value; }
            }

            /// <summary>
            /// L, M, Q and H become 0 to 3 for the engine's QRCodeErrorCorrectionLevel.
            /// </summary>
            public enum ErrorCorrectionLevelEnum { L, M, Q, H }
            public ErrorCorrectionLevelEnum ErrorCorrectionLevel
            {
                get { return (ErrorCorrectionLevelEnum)Barcode.bc.QRCodeErrorCorrectionLevel; }
                set { Barcode.bc.QRCodeErrorCorrectionLevel = (Neodynamic.SDK.Barcode.QRCodeErrorCorrectionLevel)value; }
            }

            // Range (0.1 - 10)
            public double ModuleSize
            {
                // The range comment above is not enforced here; the value is divided by DpiX and
                // handed to the engine.
                get { return Barcode.bc.QRCodeModuleSize * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.QRCodeModuleSize = value / TelneTra.helper.graphics.DpiX; }
            }

            /// <summary>
            /// Auto is 0 and V01 to V40 take 1 to 40, so each member's number equals its version
            /// number.
            /// </summary>
            public enum CodeVersionTypeEnum { Auto, V01, V02, V03, V04, V05, V06, V07, V08, V09, V10, V11, V12, V13, V14, V15, V16, V17, V18, V19, V20, V21, V22, V23, V24, V25, V26, V27, V28, V29, V30, V31, V32, V33, V34, V35, V36, V37, V38, V39, V40 }
            public CodeVersionTypeEnum CodeVersion
            {
                get { return (CodeVersionTypeEnum)Barcode.bc.QRCodeVersion; }
                set { Barcode.bc.QRCodeVersion = (Neodynamic.SDK.Barcode.QRCodeVersion)value; }
            }

            /// <summary>
            /// Passed as is to the engine's byte-mode encoding name.
            /// </summary>
            public string EncodingName
            {
                get { return Barcode.bc.QRCodeByteEncodingName; }
                set { Barcode.bc.QRCodeByteEncodingName = value; }
            }
        } // inner class QRCodeProps end

        // inner class USPSProps here --------------------
        public class USPSProps : IUSPSProperties
        {
            public USPSProps()
            {
            }

            /// <summary>
            /// A to D are 0 to 3 for the engine's FIM.
            /// </summary>
            public enum FIMTypeEnum { A, B, C, D }
            public FIMTypeEnum FIMPattern
            {
                get { return (FIMTypeEnum)Barcode.bc.UspsFimPattern; }
                set { Barcode.bc.UspsFimPattern = (Neodynamic.SDK.Barcode.FIM)value; }
            }

            /// <summary>
            /// A plain count with no unit conversion and no range check here.
            /// </summary>
            public int HorizontalBarsCount
            {
                get { return Barcode.bc.UspsHorizontalBarsCount; }
                set { Barcode.bc.UspsHorizontalBarsCount = value; }
            }

        } // inner class USPSProps end

        // inner class TelepenProps here ------------------------
        public class TelepenProps : ITelepenProperties
        {
            public TelepenProps()
            {
            }

            /// <summary>
            /// Ascii 0 and Numeric 1, cast to the engine's TelepenEncoding.
            /// </summary>
            public enum EncodingTypeEnum { Ascii, Numeric }
            public EncodingTypeEnum EncodingType
            {
                get { return (EncodingTypeEnum)Barcode.bc.TelepenEncoding; }
                set { Barcode.bc.TelepenEncoding = (Neodynamic.SDK.Barcode.TelepenEncoding)value; }
            }

        } // inner class TelepenProps end

        // inner class BarcodeMarginProps
        public class BarcodeMarginProps : IBarcodeMargin
        {
            /// <summary>
            /// Local cache of the padding; getters refresh it from the engine and setters push the
            /// whole object back. Because the field is public, it can also be changed directly, and
            /// such a change reaches the engine only at the next setter call.
            /// </summary>
            public Neodynamic.SDK.Barcode.Margin margin;

            public BarcodeMarginProps()
            {
                // Starts as a new Margin, not the engine's current padding; the first getter call
                // replaces it with the engine's value.
                margin = new Margin();
            }

            /// <summary>
            /// Write-only. All four sides are set through the side setters, each of which divides
            /// by DpiX before storing.
            /// </summary>
            public double SetAll
            {
                set { 
                    // The chained assignment runs the Bottom, Right, Top and Left setters in that
                    // order, each pushing the padding, and then pushes once more, five writes in
                    // all. With DpiX 300, SetAll = 30 stores 0.1 on every side.
                    this.Left = this.Top = this.Right = this.Bottom = value;
                    setBarcodePadding();
                }
            }

            public double Bottom
            {
                get { 
                    // Refreshes the cache from the engine before reading, so a padding set
                    // elsewhere on the engine is seen here.
                    getBarcodePadding();
                    return margin.Bottom * TelneTra.helper.graphics.DpiX; 
                }
                set { 
                    // The setter does not reread BarcodePadding first, so the other three sides
                    // sent with it are those last held in the cache.
                    margin.Bottom = (value / TelneTra.helper.graphics.DpiX);
                    setBarcodePadding();
                }
            }

            public double Left
            {
                get { 
                    getBarcodePadding();
                    return margin.Left * TelneTra.helper.graphics.DpiX; 
                }
                set { 
                    margin.Left = (value / TelneTra.helper.graphics.DpiX);
                    setBarcodePadding();
                }
            }

            public double Right
            {
                get { 
                    getBarcodePadding();
                    return margin.Right * TelneTra.helper.graphics.DpiX; 
                }
                set { 
                    margin.Right = (value / TelneTra.helper.graphics.DpiX);
                    setBarcodePadding();
                }
            }

            public double Top
            {
                get { 
                    getBarcodePadding();
                    return margin.Top * TelneTra.helper.graphics.DpiX; 
                }
                set { 
                    margin.Top = (value / TelneTra.helper.graphics.DpiX);
                    setBarcodePadding();
                }
            }

            /// <summary>
            /// Passes each argument to its side setter, which divides it by DpiX.
            /// </summary>
            public void SetMargins(double left, double top, double right, double bottom)
            {
                try 
	            { 
                    // Four setter calls push the padding four times; if one of them throws, the
                    // sides already set stay on the engine.
                    this.Left = left;
                    this.Top = top;
                    this.Right = right;
                    this.Bottom = bottom;
	            }
	            catch (System.Exception)
	            {
		            throw;
	            }
                
            }

            //private wrapper methods below
            private void setBarcodePadding()
            {
                try
                {
                    // Hands the cached Margin object to the engine's BarcodePadding.
                    Barcode.bc.BarcodePadding = this.margin;
                }
                catch (System.Exception)
                {

                    throw;
                }
            }

            private void getBarcodePadding()
            {
                try
                {
                    // Replaces the cache with whatever BarcodePadding returns.
                    this.margin = Barcode.bc.BarcodePadding;
                }
                catch (System.Exception)
                {

                    throw;
                }
            }
        } // end inner class BarcodeMarginProps end

        // BEGIN miscellaneous barcode property values ---------------------

        // Code128 props inner class here
        public class Code128Props : ICode128Properties
	    {
            public Code128Props()
	        {
	        }

            /// <summary>
            /// Auto is 0, then A, B and C are 1 to 3, cast to the engine's Code128.
            /// </summary>
            public enum CharacterSetEnum { Auto, A, B, C }
            public CharacterSetEnum CharacterSet
	        {
		        get { return (CharacterSetEnum)Barcode.bc.Code128CharSet; }
		        set { Barcode.bc.Code128CharSet = (Code128)value; }
	        }
	    }
        // end inner class code128

        // Code16kProps inner class here
        public class Code16kProps : ICode16kProperties
        {
            public Code16kProps()
            {
            }

            /// <summary>
            /// Mode0 to Mode2 map to 0 to 2 of the engine's Code16k.
            /// </summary>
            public enum ModeEnum { Mode0, Mode1, Mode2 }
            public ModeEnum Mode
            {
                get { return (ModeEnum)Barcode.bc.Code16kMode; }
                set { Barcode.bc.Code16kMode = (Code16k)value; }
            }
        } // inner class Code16k end

        public class Code39And93Props : ICode39And93Properties
        {
            public Code39And93Props()
            {
            }

            public bool Extended
            {
                // A single flag on the engine, Extended, serves both Code 39 and Code 93.
                get { return Barcode.bc.Extended; }
                set { Barcode.bc.Extended = value; }
            }
        } // inner class Code39And93 end

        public class Isbt128Props : IIsbt128Properties
        {
            public Isbt128Props()
            {
            }

            /// <summary>
            /// DS001 is 0 and DS026 is 25 when cast to the engine's Isbt128DataStructure.
            /// </summary>
            public enum DataStructureEnum { DS001, DS002, DS003, DS004, DS005, DS006, DS007, DS008, DS009, DS010, DS011, DS012, DS013, DS014, DS015, DS016, DS017, DS018, DS019, DS020, DS021, DS022, DS023, DS024, DS025, DS026 }
            public DataStructureEnum DataStructure
            {
                get { return (DataStructureEnum)Barcode.bc.Isbt128DataStructure; }
                set { Barcode.bc.Isbt128DataStructure = (Isbt128DataStructure)value; }
            }
        } //inner class isbt128 end

        public class MaxiCodeProps : IMaxiCodeProperties
        {
            public MaxiCodeProps()
            {
            }

            /// <summary>
            /// Numbering starts at 2, so Mode2 is cast as 2 and Mode6 as 6; an engine value below 2
            /// read back through this enum yields an unnamed number.
            /// </summary>
            public enum ModeEnum { Mode2 = 2, Mode3, Mode4, Mode5, Mode6 }
            public ModeEnum Mode
            {
                get { return (ModeEnum)Barcode.bc.MaxiCodeMode; }
                set { Barcode.bc.MaxiCodeMode = (MaxiCodeModes)value; }
            }

            public bool ProcessTilde
            {
                get { return Barcode.bc.MaxiCodeProcessTilde; }
                set { Barcode.bc.MaxiCodeProcessTilde = (bool)value; }
            }

            /// <summary>
            /// Symbol count and index are passed through unchanged, with no range check in this
            /// class.
            /// </summary>
            public int SymbolCount
            {
                get { return Barcode.bc.MaxiCodeSymbolCount; }
                set { Barcode.bc.MaxiCodeSymbolCount = value; }
            }

            public int SymbolIndex
            {
                get { return Barcode.bc.MaxiCodeSymbolIndex; }
                set { Barcode.bc.MaxiCodeSymbolIndex = value; }
            }
        } // inner class MaxiCodeProps end

        public class MicroQRProps : IMicroQRProperties
        {
            public MicroQRProps()
            {
            }

            /// <summary>
            /// Auto is 0, then M1 to M4 are 1 to 4, cast to the engine's MicroQRCodeVersion.
            /// </summary>
            public enum CodeVersionEnum { Auto, M1, M2, M3, M4 }
            public CodeVersionEnum CodeVersion
            {
                get { return (CodeVersionEnum)Barcode.bc.MicroQRCodeVersion; }
                set { Barcode.bc.MicroQRCodeVersion = (Neodynamic.SDK.Barcode.MicroQRCodeVersion)value; }
            }
        } // inner class MicroQRProps end

        public class MSIProps : IMSIProperties
        {
            public MSIProps()
            {
            }

            /// <summary>
            /// OneMod10 0, TwoMod10 1, Mod11AndMod10 2 for the engine's MsiChecksum.
            /// </summary>
            public enum ChecksumEnum { OneMod10, TwoMod10, Mod11AndMod10 }
            public ChecksumEnum Checksum
            {
                get { return (ChecksumEnum)Barcode.bc.MsiChecksum; }
                set { Barcode.bc.MsiChecksum = (MsiChecksum)value; }
            }
        } // inner class MSIProps end

        public class GS1DataBarAndRSSExpandedStackedProps : IGS1DataBarAndRSSExpandedStackedProperties
        {
            public GS1DataBarAndRSSExpandedStackedProps()
            {
            }

            public int SegmentsPerRow
            {
                get { return Barcode.bc.SegmentsPerRow; }
                set { Barcode.bc.SegmentsPerRow = value; }
            }
        } // inner class GS1DataBar & RSS Expanded stacked props end

        public class BearerBarProps : IBearerBarProperties
        {
            public BearerBarProps()
            {
            }

            /// <summary>
            /// None 0, Frame 1, HorizontalRules 2 for the engine's BearerBarStyle.
            /// </summary>
            public enum StyleEnum { None, Frame, HorizontalRules }
            public StyleEnum Style
            {
                get { return (StyleEnum)Barcode.bc.BearerBarStyle; }
                set { Barcode.bc.BearerBarStyle = (BearerBarStyle)value; }
            }

            public double Width
            {
                // Bearer bar width uses DpiX like the other lengths.
                get { return Barcode.bc.BearerBarWidth * TelneTra.helper.graphics.DpiX; }
                set { Barcode.bc.BearerBarWidth = value / TelneTra.helper.graphics.DpiX; }
            }
        } // inner class BearerBarProps end

        // END miscellaneous barcode property values ---------------------

        #region IDisposable Members

        public void Dispose()
        {
            // Disposes the static engine that every instance and nested object shares, then clears
            // it; most members of any of them then throw NullReferenceException until a new
            // Barcode is built, and a second call does nothing.
            if (bc != null)
            {
                bc.Dispose();
                bc = null;
            }
        }

        void System.IDisposable.Dispose()
        {
            // The explicit interface form forwards to the public Dispose, so a using block and a
            // direct call behave the same.
            Dispose();
        }

        #endregion
    }
}
