using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace PelteNor
{
    /// <summary>
    /// Printer Graphics Control and Image Manipulation SDK class
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.ComponentModel.Browsable(false)]
    public class ZMotifGraphics : ITelneTra, IDisposable
    {
		/// <summary>
        /// Enumeration defining available fonts 
        /// </summary>
        public enum FontTypeEnum : int
        {
            /// <summary>
            /// Regular Font
            /// </summary>
            Regular = 0,
            /// <summary>
            /// Bold Font
            /// </summary>
            Bold = 1,
            /// <summary>
            /// Italic Font
            /// </summary>
            Italic = 2,
            /// <summary>
            /// Underline Font
            /// </summary>
            Underline = 4,
            /// <summary>
            /// Strikeout Font
            /// </summary>
            Strikeout = 8,
        }

		/// <summary>
        /// Enumeration defining available image orientations
        /// </summary>
        public enum ImageOrientationEnum : int
        {
            /// <summary>
            /// Portrait Orientation
            /// </summary>
            Portrait = 0,
            /// <summary>
            /// Landscape Orientation
            /// </summary>
            Landscape = 1,
        }

        /// <summary>
        /// Enumeration defining available image positions
        /// </summary>
        public enum ImagePositionEnum : int
        {
            /// <summary>
            /// Upper Left
            /// </summary>
            UpperLeft = 0,
            /// <summary>
            /// Upper Right
            /// </summary>
            UpperRight = 2,
            /// <summary>
            /// Lower Left
            /// </summary>
            LowerLeft = 1,
            /// <summary>
            /// Lower Right
            /// </summary>
            LowerRight = 3,
            /// <summary>
            /// Centered
            /// </summary>
            Centered = 4,
        }

        /// <summary>
        /// Enumeration of available monochrome conversion types
        /// </summary>
        public enum MonochromeConversion : int
        {
            /// <summary>
            /// Do Not Perform Monochrome Conversion
            /// </summary>
            None = 0,
            /// <summary>
            /// Floyd-Steinberg Dithering Algorithm
            /// </summary>
            Diffusion = 1,
            /// <summary>
            /// 8 x 8 Halftone Dithering Algorithm
            /// </summary>
            HalfTone_8x8 = 2,
            /// <summary>
            /// 6 x 6 Halftone Dithering Algorithm
            /// </summary>
            HalfTone_6x6 = 3,
        }

        /// <summary>
        /// Enumaration of printer models
        /// </summary>
        public enum PrinterModelTypeEnum : int
        {
            /// <summary>
            /// ZXP Series 7 Printer
            /// </summary>
            ZXPSeries7 = 0,
            /// <summary>
            /// ZXP Series 8 Printer - Not Fully Supported
            /// </summary>
            ZXPSeries8 = 1,
            /// <summary>
            /// ZXP Series 3 Printer
            /// </summary>
            ZXPSeries3 = 2,
            /// <summary>
            /// ZXP Series 9 Printer
            /// </summary>
            ZXPSeries9 = 3,
            /// <summary>
            /// ZXP Series 9 in 600 dpi mode
            /// </summary>
            ZXPSeries9_600 = 4,
        }

        /// <summary>
        /// Enumeration of available ribbon types
        /// </summary>
        public enum RibbonTypeEnum : int
        {
            /// <summary>
            /// Color Panel With Overlay
            /// </summary>
            Color = 0,
            /// <summary>
            /// UV Monochrome Panel
            /// </summary>
            MonoUV = 1,
            /// <summary>
            /// Regular Black Panels
            /// </summary>
            MonoK = 2,
            /// <summary>
            /// Overlay Panel
            /// </summary>
            Overlay = 3,
            /// <summary>
            /// UV Grayscale Panel
            /// </summary>
            GrayUV = 4,
            /// <summary>
            /// Dye Grayscale Panel
            /// </summary>
            GrayDye = 5,
            /// <summary>
            /// Monochrome Panel With No Topcoats
            /// </summary>
            Monok_NoPanels = 6,
            /// <summary>
            /// Prevent Specified Panel From Printing
            /// </summary>
            Inhibit = 7,
            /// <summary>
            /// Grayscale Green Panel
            /// </summary>
            GrayG = 8,
            /// <summary>
            /// Monochrome Green Panel
            /// </summary>
            MonoG = 9,
        }

        /// <summary>
        /// Enumeration defining available options for image rotation
        /// </summary>
        public enum RotationTypeEnum : int
        {
            /// <summary>
            /// 180 Degree Rotation With X & Y Flip
            /// </summary>
            Rotate180FlipXY = 0,
            /// <summary>
            /// No Rotation, No Flip
            /// </summary>
            RotateNoneFlipNone = 0,
            
            /// <summary>
            /// 270 Degree Rotation With X & Y Flip
            /// </summary>
            Rotate270FlipXY = 1,
            /// <summary>
            /// 90 Degree Rotation, No Flip
            /// </summary>
            Rotate90FlipNone = 1,
            
            /// <summary>
            /// 180 Degree Rotation, No Flip
            /// </summary>
            Rotate180FlipNone = 2,
            /// <summary>
            /// 0 Degree Rotation With X & Y Flip
            /// </summary>
            RotateNoneFlipXY = 2,
            
            /// <summary>
            /// 270 Degree Rotation, No Flip
            /// </summary>
            Rotate270FlipNone = 3,
            /// <summary>
            /// 90 Degree Rotation with X & Y Flip
            /// </summary>
            Rotate90FlipXY = 3,
            
            /// <summary>
            /// 180 Degree Rotation with Y Flip
            /// </summary>
            Rotate180FlipY = 4,
            /// <summary>
            /// 0 Degree Rotation With X Flip
            /// </summary>
            RotateNoneFlipX = 4,
            
            /// <summary>
            /// 90 Degree Rotation With X Flip
            /// </summary>
            Rotate90FlipX = 5,
            /// <summary>
            /// 270 Degree Rotation with Y Flip
            /// </summary>
            Rotate270FlipY = 5,
            
            /// <summary>
            /// 0 Degree Rotation With Y Flip
            /// </summary>
            RotateNoneFlipY = 6,
            /// <summary>
            /// 180 Degree Rotation With X Flip
            /// </summary>
            Rotate180FlipX = 6,
            
            /// <summary>
            /// 90 Degree Rotation With Y Flip
            /// </summary>
            Rotate90FlipY = 7,
            /// <summary>
            /// 270 Degree Rotation With X Flip
            /// </summary>
            Rotate270FlipX = 7,
        }

        /// <summary>
        /// Enumeration defining alignment options for DrawTextRect method
        /// </summary>
        public enum TextAlignmentEnum : int
        {
            /// <summary>
            /// Near Alignment (Left / Top)
            /// </summary>
            Near = 0,
            /// <summary>
            /// Center Alignment (Center / Middle)
            /// </summary>
            Center = 1,
            /// <summary>
            /// Far Alignment (Right / Bottom)
            /// </summary>
            Far = 2,
        }

        /// <summary>
        /// Enumeration defining options for text rendering
        /// </summary>
        public enum TextRenderingEnum : int
        {
            /// <summary>
            /// System Default
            /// </summary>
            SystemDefault = 0,
            /// <summary>
            /// Single Bit Per Pixel With Glyph Grid Fit
            /// </summary>
            SingleBitPerPixelGridFit = 1,
            /// <summary>
            /// Single Bit Per Pixel Using Hinting
            /// </summary>
            SingleBitPerPixel = 2,
            /// <summary>
            /// Grayscale Anti-Aliased With Glyph Grid Fit
            /// </summary>
            AntiAliasGridFit = 3,
            /// <summary>
            /// Grayscale Anti-Aliased Using Hinting
            /// </summary>
            AntiAlias = 4,
            /// <summary>
            /// Sub Pixel Anti-Aliased With Glyph Grid Fit
            /// </summary>
            ClearTypeGridFit = 5,
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ZMotifGraphics()
        {
            try
            {
                bool isCreated;
                // The mutex is named in the Global namespace, so it is shared by every process and
                // session on the machine. Only one owner at a time can finish construction, and
                // ownership lasts until Dispose releases it.
                mutex = new System.Threading.Mutex(false, "Global\\ZMotifGraphics_SDK", out isCreated);
                // WaitOne blocks for up to two minutes. A mutex is owned by a thread, so the
                // thread that builds this object is the only one that can later release it in
                // Dispose.
                try
                {
                    //THIS CODE WILL BLOCK UNTIL ANOTHER NAMED PROCESS THAT HOLDS
                    //THIS MUTEX HAS RELEASED THE MUTEX

                    if (mutex.WaitOne(new TimeSpan(0, 2, 0)) == true)
                    {
                        // Helpers and Barcode are assigned to static fields. Every instance in the
                        // process therefore shares the most recently created drawing helper and
                        // barcode object.
                        helper = new Helpers();
                        barcode = new Barcode();
                    }
                    else
                    {
                        // Reached when the two-minute wait times out. No helper or barcode is
                        // created in this case, so the object must not be used.
                        mutex.Close();
                        mutex = null;
                        throw new Exception("ZMotifGraphics - Failed to obtain mutex");
                    }
                }
                catch (System.Threading.AbandonedMutexException)
                {
                    //THE PREVIOUS PROCESS CLOSED WITHOUT RELEASING THE MUTEX

                    //THERE ARE NO GUARANTEES THAT THE OBJECT WAS IN A CONSISTENT STATE.
                    // AN EXCEPTION SHOULD RESULT
                    //THE OS HAS NOW GRANTED THIS PROCESS OWNERSHIP OF THE MUTEX
                    //USER CAN TRY TO LOAD LIBRARY AGAIN
                    helper = new Helpers();
                    // An AbandonedMutexException still gives this thread ownership of the mutex,
                    // so construction continues the same way as a normal acquisition.
                    barcode = new Barcode();
                }
                // Dispose leaves the shared matrix null; the next instance starts from identity.
                if (currentMatrix == null)
                    Matrix.createIdentityMatrix(ref currentMatrix);
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace. The other catch-and-rethrow blocks
                // in this class work the same way and change no behaviour.
                throw;
            }
        }

        /// <summary>
        /// Barcode object for generating linear and stacked linear barcodes
        /// </summary>
        public IBarcode Barcode { get { return barcode; } }

        /// <summary>
        /// Controls Rotation of bitmap in SDK
        /// </summary>
        public RotationTypeEnum ImageRotation { get { return rotation; } set { rotation = value; } }

        /// <summary>
        /// Specifies printer model for special features, defaults to 3 Series
        /// </summary>
        public PrinterModelTypeEnum PrinterModel { get { return printerModel; } set { printerModel = value; } }

        /// <summary>
        /// Specifies a color profile to use during CreateBitmap call
        /// </summary>
        public string ColorProfile { get { return colorProfile; } set { colorProfile = value; } }

        /// <summary>
        /// Sets monochrome conversion for use in IPrint object
        /// </summary>
        public MonochromeConversion MonoImageConversion { set { monoConvType = value; } }

        /// <summary>
        /// Specifies the quality of the printed text.
        /// </summary>
        public TextRenderingEnum TextRendering { get { return textRendering; } set { textRendering = value; } }

        /// <summary>
        /// Adjust the contrast of non-glyphs and the Font smoothing algorithm.
        /// Valid values are from 0 to 12.
        /// </summary>
        public int TextContast
        {
            get { return textContrast; }
            set
            {
                // GDI+ accepts a text contrast from 0 to 12, and values outside that range are
                // rejected before they reach the Graphics object.
                if (value < 0 || value > 12)
                    throw new ArgumentOutOfRangeException("Value must be between 0 and 12.");
                textContrast = value;
            }
        }

        /// <summary>
        /// Gets the version of SDK
        /// </summary>
        /// <param name="major">Major Version</param>
        /// <param name="minor">Minor Version</param>
        /// <param name="build">Build Number</param>
        /// <param name="revision">Revision Number</param>
        public void GetSDKVersion(out byte major, out byte minor, out byte build, out byte revision)
        {
            byte temp = 0;
            Version myVersion;
            revision = temp;
            major = minor = build = temp;
            try
            {
                myVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                // The casts keep only the low byte, so a component of 256 would read as 0.
                major = (byte)myVersion.Major;
                minor = (byte)myVersion.Minor;
                // The build number is taken from its third and fourth decimal digits. For example,
                // build 4553 gives "53", which becomes 53. A build number with fewer than four
                // digits makes Substring throw.
                build = Convert.ToByte(Convert.ToString(myVersion.Build).Substring(2, 2));
                revision = (byte)myVersion.Revision;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the product version of SDK
        /// </summary>
        /// <param name="productVersion">Product Version Number</param>
        public void GetSDKProductVersion(out string productVersion)
        {
            // The result stays empty when the assembly has no informational version attribute.
            productVersion = string.Empty;
            try
            {
                Assembly info = System.Reflection.Assembly.GetExecutingAssembly();
                object[] attributes = info.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), true);
                if (attributes.Length > 0)
                {
                    AssemblyInformationalVersionAttribute attr = (AssemblyInformationalVersionAttribute)attributes[0];
                    productVersion = attr.InformationalVersion;
                }
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (ArgumentException)
            {
                throw;
            }
        }

        /// <summary>
        /// Initializes all variables to default state and sets canvas size
        /// </summary>
        /// <param name="maxWidth">Maximum Width</param>
        /// <param name="maxHeight">Maximum Height</param>
        /// <param name="imgOrientation">ImageOrientationEnum</param>
        /// <param name="ribType">Ribbon Type</param>
        /// <param name="fillColor">Fill Color</param>
        /// <example>InitGraphics(1010, 640, ImageOrientationEnum.Landscape, RibbonTypeEnum.Color, System.Convert.ToInt32(&HFFFFFF))</example>
        public void InitGraphics(int maxWidth, int maxHeight, ImageOrientationEnum imgOrientation, RibbonTypeEnum ribType, int fillColor)
        {
            try
            {
                //fillColor is a BGR value
                if (fillColor >= 0)
                    ZMotifGraphics.fillColor = new System.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromWin32(fillColor));
                orientation = imgOrientation;
                printType = ribType;
                setMaxWidthAndHeight(maxWidth, maxHeight, printerModel, imgOrientation);
                initDrawingSurface();
                // Resets the shared colour matrix to identity, discarding any earlier hue rotation
                // or loaded profile matrix.
                Matrix.createIdentityMatrix(ref currentMatrix);
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Initializes all variables to default state and sets canvas size
        /// </summary>
        /// <param name="maxWidth">Maximum Width</param>
        /// <param name="maxHeight">Maximum Height</param>
        /// <param name="imgOrientation">ImageOrientationEnum</param>
        /// <param name="ribType">Ribbon Type</param>
        /// <example>InitGraphics(1010, 640, ImageOrientationEnum.Landscape, RibbonTypeEnum.Color)</example>
        public void InitGraphics(int maxWidth, int maxHeight, ImageOrientationEnum imgOrientation, RibbonTypeEnum ribType)
        {
            try
            {
                orientation = imgOrientation;
                printType = ribType;
                // This overload uses the static printerModel as it stands, which is ZXPSeries8
                // unless it has been set, and it keeps whatever fill brush is current.
                setMaxWidthAndHeight(maxWidth, maxHeight, printerModel, imgOrientation);
                initDrawingSurface();
                Matrix.createIdentityMatrix(ref currentMatrix);
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Initializes all variables to default state and sets canvas size
        /// </summary>
        /// <param name="printerModel">Printer Model Type</param>
        /// <param name="maxWidth">Maximum Width</param>
        /// <param name="maxHeight">Maximum Height</param>
        /// <param name="imgOrientation">ImageOrientationEnum</param>
        /// <param name="ribType">Ribbon Type</param>
        /// <param name="fillColor">Fill Color</param>
        /// <example>InitGraphics(PrinterModelTypeEnum.ZXPSeries3, 1010, 640, ImageOrientationEnum.Landscape, RibbonTypeEnum.Color, System.Convert.ToInt32(&HFFFFFF))</example>
        public void InitGraphics(PrinterModelTypeEnum printerModel, int maxWidth, int maxHeight, ImageOrientationEnum imgOrientation, RibbonTypeEnum ribType, int fillColor)
        {
            try
            {
                // Assigns the static model before the canvas is sized, so this call and every
                // later instance use the new model.
                ZMotifGraphics.printerModel = printerModel;
                //fillColor is a BGR value
                if (fillColor >= 0)
                    ZMotifGraphics.fillColor = new System.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromWin32(fillColor));
                orientation = imgOrientation;
                printType = ribType;
                setMaxWidthAndHeight(maxWidth, maxHeight, printerModel, imgOrientation);
                initDrawingSurface();
                Matrix.createIdentityMatrix(ref currentMatrix);
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// MAX_WIDTH and MAX_HEIGHT must already be set for the current model before this runs,
        /// which is why every InitGraphics overload calls setMaxWidthAndHeight first.
        /// </summary>
        private void initDrawingSurface()
        {
            // The canvas is always 24bpp RGB. CreateBitmap applies the image adjustments only
            // while the bitmap is still in this format.
            bitmap = new System.Drawing.Bitmap(MAX_WIDTH, MAX_HEIGHT, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // The 600 dpi model gets 600 dpi and every other model gets 300 dpi. Temporary bitmaps
            // in this class copy the same value so that DrawImage places them at pixel scale
            // instead of rescaling them by resolution.
            if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                bitmap.SetResolution(600f, 600f);
            else
                bitmap.SetResolution(300f, 300f);
            if (helper.graphics != null)
                helper.graphics.Dispose();
            helper.graphics = System.Drawing.Graphics.FromImage(bitmap);
            // The canvas is painted with the current static fill brush, which is white unless
            // InitGraphics was given a fill colour of zero or more.
            helper.graphics.FillRectangle(fillColor, 0, 0, MAX_WIDTH, MAX_HEIGHT);
        }

        /// <summary>
        /// Picks the canvas size from the printer model and orientation, then only lets the caller
        /// shrink it. Example: ZXPSeries3 in landscape with 1010 x 640 gives 1010 x 640, while 2000
        /// x 640 keeps 1024 x 640. A value of zero or less keeps the model default.
        /// </summary>
        private static void setMaxWidthAndHeight(int maxWidth, int maxHeight, PrinterModelTypeEnum printerModel, ImageOrientationEnum imgOrientation)
        {
            //SET DEFAULTS BASED ON PRINTER MODEL
            if (imgOrientation == ImageOrientationEnum.Landscape)
            {
                if (printerModel == PrinterModelTypeEnum.ZXPSeries3)
                { MAX_WIDTH = 1024; MAX_HEIGHT = 640; }
                else if (printerModel == PrinterModelTypeEnum.ZXPSeries7)
                { MAX_WIDTH = 1006; MAX_HEIGHT = 640; }
                else if (printerModel == PrinterModelTypeEnum.ZXPSeries8 || printerModel == PrinterModelTypeEnum.ZXPSeries9)
                { MAX_WIDTH = 1024; MAX_HEIGHT = 648; }
                else if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                { MAX_WIDTH = 2046; MAX_HEIGHT = 1296; }
            }
            else
            {
                // Portrait swaps the landscape dimensions. Example: ZXPSeries7 becomes 640 wide
                // and 1006 high.
                if (printerModel == PrinterModelTypeEnum.ZXPSeries3)
                { MAX_HEIGHT = 1024; MAX_WIDTH = 640; }
                else if (printerModel == PrinterModelTypeEnum.ZXPSeries7)
                { MAX_HEIGHT = 1006; MAX_WIDTH = 640; }
                else if (printerModel == PrinterModelTypeEnum.ZXPSeries8 || printerModel == PrinterModelTypeEnum.ZXPSeries9)
                { MAX_HEIGHT = 1024; MAX_WIDTH = 648; }
                else if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                { MAX_HEIGHT = 2046; MAX_WIDTH = 1296; }
            }

            //WIDTH / HEIGHT VALUES
            if (maxWidth > 0 && maxWidth <= MAX_WIDTH)
                MAX_WIDTH = maxWidth;
            // Width and height are checked independently, so one can be accepted while the other
            // falls back to the default.
            if (maxHeight > 0 && maxHeight <= MAX_HEIGHT)
                MAX_HEIGHT = maxHeight;
        }

        /// <summary>
        /// Clears all graphics and forces unused memory to be released
        /// </summary>
        public void ClearGraphics()
        {
            try
            {
                // The surface is cleared to white here, not to the configured fill colour.
                if (helper != null && helper.graphics != null)
                    helper.graphics.Clear(System.Drawing.Color.White);
                //RE-CREATE THE DRAWING SURFACE
                if (bitmap != null)
                {
                    if (helper != null && helper.graphics != null)
                        helper.graphics.Dispose();
                    bitmap.Dispose();
                    // The new surface uses the current MAX_WIDTH and MAX_HEIGHT. clearVars runs
                    // afterwards and resets those values to the model defaults, so the next
                    // InitGraphics decides the final size.
                    bitmap = new System.Drawing.Bitmap(MAX_WIDTH, MAX_HEIGHT, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                        bitmap.SetResolution(600f, 600f);
                    else
                        bitmap.SetResolution(300f, 300f);
                    // The replacement surface is painted white only if a Graphics object already
                    // existed. Otherwise it keeps the zeroed pixels of a new bitmap.
                    if (helper != null && helper.graphics != null)
                    {
                        System.Drawing.SolidBrush clearBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White);
                        helper.graphics = System.Drawing.Graphics.FromImage(bitmap);
                        helper.graphics.FillRectangle(clearBrush, 0, 0, MAX_WIDTH, MAX_HEIGHT);
                        clearBrush.Dispose();
                    }
                }
                //RE-CREATE THE BARCODE OBJECT
                if (barcode != null)
                {
                    // Re-creating the barcode object discards any barcode settings made since
                    // construction.
                    barcode.Dispose();
                    barcode = new Barcode();
                }
                //CLEAR TEMPORARY BITMAP OBJECT USED FOR CREATING IPICTURE OBJECTS
                if (tmpBmp != null)
                { tmpBmp.Dispose(); tmpBmp = null; }
                //CLEAR VARIABLES
                clearVars();
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears all graphics, releases all memory associated with SDK instance and releases all unmanaged resources
        /// </summary>
        /// <remarks>NOTE: This method must be called in order to release abandoned memory.</remarks>
        public void CloseGraphics()
        {
            this.Dispose();
        }

        private void clearVars()
        {
            try
            {
                //RESET VARIABLES TO DEFAULT STATE
                if (printerModel == PrinterModelTypeEnum.ZXPSeries3)
                { MAX_WIDTH = 1024; MAX_HEIGHT = 640; }
                else if (printerModel == PrinterModelTypeEnum.ZXPSeries7)
                { MAX_WIDTH = 1006; MAX_HEIGHT = 640; }
                else if (printerModel == PrinterModelTypeEnum.ZXPSeries8 || printerModel == PrinterModelTypeEnum.ZXPSeries9)
                { MAX_WIDTH = 1024; MAX_HEIGHT = 648; }
                else if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                { MAX_WIDTH = 2046; MAX_HEIGHT = 1296; }
                orientation = ImageOrientationEnum.Landscape;
                // Rotate180FlipXY has the same value, 0, as RotateNoneFlipNone, so the default
                // draws images unrotated.
                rotation = RotationTypeEnum.Rotate180FlipXY;
                textRendering = TextRenderingEnum.SystemDefault;
                // 4 is the default TextContrast value in GDI+.
                textContrast = 4;
                Matrix.createIdentityMatrix(ref currentMatrix);
                rOffset = gOffset = bOffset = 0;
                // A new levels object resets brightness, contrast, saturation, gamma and the
                // colour scale together.
                imgAdjLevels = new ImageAdjustmentLevels();
                origRed = origGreen = origBlue = 0.0f;
                origBrightness = origSaturation = origContrast = 0.0f;
                monoConvType = MonochromeConversion.None;
                fillColor = new System.Drawing.SolidBrush(System.Drawing.Color.White);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This method returns the assembled bitmap as a byte array.
        /// </summary>
        /// <param name="dataLen">[Output] Length of data</param>
        /// <returns>Created bitmap image data</returns>
        /// <remarks>NOTE: This method can be called more than once.</remarks>
        public byte[] CreateBitmap(out int dataLen)
        {
            // CreateBitmap runs the adjustments in a fixed order: colour matrix, then monochrome
            // conversion, then the level adjustments, then the data extraction, and finally the
            // colour profile.
            byte[] imageData = null;
            dataLen = 0;
            try
            {
                //PROCESS COLOR MATRIX AND MONO CONVERSION HERE
                bitmap = Image.applyColorMatrix(bitmap);
                bitmap = Image.applyMonoConversion(bitmap);
                // Monochrome conversion can change the pixel format. The brightness, contrast and
                // colour-scale adjustments are applied only when the result is still 24bpp.
                if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                    bitmap = Image.applyImageAdjustments(imgAdjLevels, bitmap);
                //GET THE BITMAP DATA
                imageData = Image.BitmapDataFromBitmap(bitmap);
                //FINALLY - CHECK FOR COLOR PROFILE
                imageData = Image.applyColorProfile(imageData, bitmap.PixelFormat);
                // The profile is applied to the bytes last, so dataLen reports the length after
                // the profile has been applied.
                dataLen = imageData.Length;
                return imageData;
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The canvas and the Graphics that draws on it are disposed and set to null
                // whether or not creation succeeded. InitGraphics must run again before any
                // further drawing.
                if (bitmap != null)
                { bitmap.Dispose(); bitmap = null; }
                if (helper != null && helper.graphics != null)
                { helper.graphics.Dispose(); helper.graphics = null; }
            }
        }

        /// <summary>
        /// Draws the desired text on the current bitmap surface.
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="text">Text To Draw</param>
        /// <param name="font">Font To Use</param>
        /// <param name="fontSize">Pt Size For Font</param>
        /// <param name="fontStyle">Font Style - Regular, Italic, Underline, Bold, etc</param>
        /// <param name="color">Text Color</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawTextString(float x, float y, string text, string font, float fontSize, FontTypeEnum fontStyle, int color)
        {
            try
            {
                using (System.Drawing.Font newFont = new System.Drawing.Font(font, fontSize, (System.Drawing.FontStyle)fontStyle))
                {
                    // GenericTypographic removes the extra padding that the default format adds,
                    // so the text starts at the given point.
                    using (System.Drawing.StringFormat aStringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic))
                    {
                        // The coordinates are truncated to whole pixels, so 10.9 draws at 10.
                        System.Drawing.Point p = new System.Drawing.Point((int)x, (int)y);
                        helper.graphics.TextContrast = textContrast;
                        helper.graphics.TextRenderingHint = (System.Drawing.Text.TextRenderingHint)textRendering;
                        using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(helper.colorFromInt(color)))
                            helper.graphics.DrawString(text, newFont, brush, p, aStringFormat);
                    }
                }
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws the desired text on the current bitmap surface at the desired rotation angle.
        /// The center of rotation is the X,Y coordinate.
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="angle">Angle of Text</param>
        /// <param name="text">Text To Draw</param>
        /// <param name="font">Font To Use</param>
        /// <param name="fontSize">Pt Size For Font</param>
        /// <param name="fontStyle">Font Style - Regular, Italic, Underline, Bold, etc</param>
        /// <param name="color">Text Color</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawTextString(float x, float y, float angle, string text, string font, float fontSize, FontTypeEnum fontStyle, int color)
        {
            try
            {
                drawTextString(x, y, angle, TextAlignmentEnum.Near, TextAlignmentEnum.Near, text, font, fontSize, fontStyle, color);
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws the desired text on the current bitmap surface at the desired rotation angle.
        /// The center of rotation is the X,Y coordinate.
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="angle">Angle of Text</param>
        /// <param name="alignment">TextAlignmentEnum</param>
        /// <param name="text">Text To Draw</param>
        /// <param name="font">Font To Use</param>
        /// <param name="fontSize">Pt Size For Font</param>
        /// <param name="fontStyle">Font Style - Regular, Italic, Underline, Bold, etc</param>
        /// <param name="color">Text Color</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawTextString(float x, float y, float angle, TextAlignmentEnum alignment, string text, string font, float fontSize, FontTypeEnum fontStyle, int color)
        {
            try
            {
                // These overloads fix vertical alignment to Near and pass the caller's alignment
                // as horizontal.
                drawTextString(x, y, angle, TextAlignmentEnum.Near, alignment, text, font, fontSize, fontStyle, color);
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws the text into its own bitmap, rotates that bitmap about its centre, and then
        /// places the rotated bitmap's top-left corner at x, y.
        /// </summary>
        private void drawTextString(float x, float y, float angle, TextAlignmentEnum verticalAlignment, TextAlignmentEnum horizontalAlignment, string text, string font, float fontSize, FontTypeEnum fontStyle, int color)
        {
            try
            {
                using (System.Drawing.Font newFont = new System.Drawing.Font(font, fontSize, (System.Drawing.FontStyle)fontStyle))
                {
                    using (System.Drawing.StringFormat aStringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic))
                    {
                        aStringFormat.LineAlignment = (System.Drawing.StringAlignment)verticalAlignment;
                        aStringFormat.Alignment = (System.Drawing.StringAlignment)horizontalAlignment;
                        aStringFormat.Trimming = System.Drawing.StringTrimming.None;
                        // NoClip lets glyph overhang past the measured box draw rather than be cut
                        // off.
                        aStringFormat.FormatFlags = System.Drawing.StringFormatFlags.NoClip;
                        // The measured size is truncated to whole pixels. Empty text measures as
                        // zero width, and creating a bitmap of zero width throws
                        // ArgumentException.
                        System.Drawing.SizeF rectSize = helper.MeasureString(text, newFont, aStringFormat);
                        // Bitmap(width, height) is 32bpp ARGB. The transparent fill below
                        // therefore leaves only the glyphs opaque when the bitmap is drawn onto
                        // the canvas.
                        using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap((int)rectSize.Width, (int)rectSize.Height))
                        {
                            if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                                bmp.SetResolution(600f, 600f);
                            else
                                bmp.SetResolution(300f, 300f);
                            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp))
                            {
                                using (System.Drawing.SolidBrush clearBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Transparent))
                                    graphics.FillRectangle(clearBrush, 0, 0, (int)rectSize.Width, (int)rectSize.Height);
                                graphics.TextContrast = textContrast;
                                graphics.TextRenderingHint = (System.Drawing.Text.TextRenderingHint)textRendering;
                                using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(helper.colorFromInt(color)))
                                    graphics.DrawString(text, newFont, brush, new System.Drawing.RectangleF(0, 0, rectSize.Width, rectSize.Height), aStringFormat);
                            }
                            // The rotated bitmap may be a different size from the original. It is
                            // drawn at x, y, so its top-left corner, not the text's centre, lands
                            // on that point.
                            using (System.Drawing.Bitmap dest = Image.RotateCenter(bmp, angle))
                            {
                                if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                                    dest.SetResolution(600f, 600f);
                                else
                                    dest.SetResolution(300f, 300f);
                                helper.graphics.DrawImage(dest, x, y);
                            }
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws the desired text on the current bitmap surface in the rectangle as specified.
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="rectWidth">Width of Rectangle</param>
        /// <param name="rectHeight">Height of Rectangle</param>
        /// <param name="alignment">TextAlignmentEnum</param>
        /// <param name="text">Text To Draw</param>
        /// <param name="font">Font To Use</param>
        /// <param name="fontSize">Pt Size For Font</param>
        /// <param name="fontStyle">Font Style - Regular, Italic, Underline, Bold, etc</param>
        /// <param name="color">Text Color</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawTextRect(float x, float y, float rectWidth, float rectHeight, TextAlignmentEnum alignment, string text, string font, float fontSize, FontTypeEnum fontStyle, int color)
        {
            try
            {
                // Delegates with vertical alignment fixed to Near.
                DrawTextRect(x, y, rectWidth, rectHeight, TextAlignmentEnum.Near, alignment, text, font, fontSize, fontStyle, color);
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws the desired text on the current bitmap surface in the rectangle as specified.
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="rectWidth">Width of Rectangle</param>
        /// <param name="rectHeight">Height of Rectangle</param>
        /// <param name="verticalAlignment">TextAlignmentEnum for vertical alignment</param>
        /// <param name="horizontalAlignment">TextAlignmentEnum for horizontal alignment</param>
        /// <param name="text">Text To Draw</param>
        /// <param name="font">Font To Use</param>
        /// <param name="fontSize">Pt Size For Font</param>
        /// <param name="fontStyle">Font Style - Regular, Italic, Underline, Bold, etc</param>
        /// <param name="color">Text Color</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawTextRect(float x, float y, float rectWidth, float rectHeight, TextAlignmentEnum verticalAlignment, TextAlignmentEnum horizontalAlignment, string text, string font, float fontSize, FontTypeEnum fontStyle, int color)
        {
            try
            {
                using (System.Drawing.Font newFont = new System.Drawing.Font(font, fontSize, (System.Drawing.FontStyle)fontStyle))
                {
                    using (System.Drawing.StringFormat aStringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic))
                    {
                        // The rendering settings are applied to the shared surface itself, so they
                        // stay set for later text calls.
                        helper.graphics.TextContrast = textContrast;
                        helper.graphics.TextRenderingHint = (System.Drawing.Text.TextRenderingHint)textRendering;
                        aStringFormat.LineAlignment = (System.Drawing.StringAlignment)verticalAlignment;
                        aStringFormat.Alignment = (System.Drawing.StringAlignment)horizontalAlignment;
                        aStringFormat.Trimming = System.Drawing.StringTrimming.None;
                        using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(helper.colorFromInt(color)))
                            helper.graphics.DrawString(text, newFont, brush, new System.Drawing.RectangleF(x, y, rectWidth, rectHeight), aStringFormat);
                    }
                }
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws the desired text on the current bitmap surface in the rectangle as specified at the specified angle.
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="rectWidth">Width of Rectangle</param>
        /// <param name="rectHeight">Height of Rectangle</param>
        /// <param name="angle">Angle of Text</param>
        /// <param name="alignment">TextAlignmentEnum</param>
        /// <param name="text">Text To Draw</param>
        /// <param name="font">Font To Use</param>
        /// <param name="fontSize">Pt Size For Font</param>
        /// <param name="fontStyle">Font Style - Regular, Italic, Underline, Bold, etc</param>
        /// <param name="color">Text Color</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawTextRect(float x, float y, float rectWidth, float rectHeight, float angle, TextAlignmentEnum alignment, string text, string font, float fontSize, FontTypeEnum fontStyle, int color)
        {
            try
            {
                DrawTextRect(x, y, rectWidth, rectHeight, angle, TextAlignmentEnum.Near, alignment, text, font, fontSize, fontStyle, color);
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws the desired text on the current bitmap surface in the rectangle as specified at the specified angle.
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="rectWidth">Width of Rectangle</param>
        /// <param name="rectHeight">Height of Rectangle</param>
        /// <param name="angle">Angle of Text</param>
        /// <param name="verticalAlignment">TextAlignmentEnum for vertical alignment</param>
        /// <param name="horizontalAlignment">TextAlignmentEnum for horizontal alignment</param>
        /// <param name="text">Text To Draw</param>
        /// <param name="font">Font To Use</param>
        /// <param name="fontSize">Pt Size For Font</param>
        /// <param name="fontStyle">Font Style - Regular, Italic, Underline, Bold, etc</param>
        /// <param name="color">Text Color</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawTextRect(float x, float y, float rectWidth, float rectHeight, float angle, TextAlignmentEnum verticalAlignment, TextAlignmentEnum horizontalAlignment, string text, string font, float fontSize, FontTypeEnum fontStyle, int color)
        {
            try
            {
                // The rectangle size is truncated to whole pixels and also fixes the bitmap size.
                // A width or height below 1 makes the constructor throw.
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap((int)rectWidth, (int)rectHeight))
                {
                    if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                        bmp.SetResolution(600f, 600f);
                    else
                        bmp.SetResolution(300f, 300f);
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp))
                    {
                        using (System.Drawing.Font newFont = new System.Drawing.Font(font, fontSize, (System.Drawing.FontStyle)fontStyle))
                        {
                            using (System.Drawing.StringFormat aStringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic))
                            {
                                graphics.TextContrast = textContrast;
                                graphics.TextRenderingHint = (System.Drawing.Text.TextRenderingHint)textRendering;
                                aStringFormat.LineAlignment = (System.Drawing.StringAlignment)verticalAlignment;
                                aStringFormat.Alignment = (System.Drawing.StringAlignment)horizontalAlignment;
                                aStringFormat.Trimming = System.Drawing.StringTrimming.None;
                                aStringFormat.FormatFlags = System.Drawing.StringFormatFlags.NoClip;
                                using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(helper.colorFromInt(color)))
                                    graphics.DrawString(text, newFont, brush, new System.Drawing.RectangleF(0, 0, rectWidth, rectHeight), aStringFormat);
                            }
                        }
                    }
                    // The rotated rectangle is placed with its top-left corner at x, y.
                    using (System.Drawing.Bitmap dest = Image.RotateCenter(bmp, angle))
                    {
                        if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                            dest.SetResolution(600f, 600f);
                        else
                            dest.SetResolution(300f, 300f);
                        helper.graphics.DrawImage(dest, x, y);
                    }
                }
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws the desired image at the given location with the specified opacity.
        /// </summary>
        /// <param name="imageData">Image Data</param>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="imgWidth">Image Width</param>
        /// <param name="imgHeight">Image Height</param>
        /// <param name="opacity">Percentage Opacity</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawImage(ref byte[] imageData, float x, float y, int imgWidth, int imgHeight, float opacity)
        {
            // Opacity is a percentage from 0 to 100. Both 0 and 100 draw the image fully opaque,
            // because 0 skips the opacity step.
            if (opacity < 0 || opacity > 100)
                throw new System.ArgumentOutOfRangeException("Opacity Value Must Be From 0 To 100.");
            System.Drawing.Bitmap srcBmp = null;
            System.Drawing.Bitmap bit = null;
            System.Drawing.Image transImage = null;
            try
            {
                // Converts the percentage to a fraction; for example, 50 becomes 0.5.
                if (opacity != 0)
                    opacity = opacity / 100;
                //SET DRAWING LOCATION
                System.Drawing.PointF pointTarget = new System.Drawing.PointF(x, y);
                //GET THE SOURCE IMAGE HERE
                Image.BitmapFromBitmapData(ref bit, imageData);
                if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                    bit.SetResolution(600f, 600f);
                else
                    bit.SetResolution(300f, 300f);
                int cx = bit.Width;
                int cy = bit.Height;
                // Redrawing onto a new bitmap at the canvas resolution gives a known pixel format
                // and resolution before the rotation and resizing steps.
                srcBmp = new System.Drawing.Bitmap(cx, cy);
                if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                    srcBmp.SetResolution(600f, 600f);
                else
                    srcBmp.SetResolution(300f, 300f);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(srcBmp))
                {
                    g.DrawImage(bit, 0, 0, cx, cy);
                }
                // The ImageRotation setting is applied before resizing, so imgWidth and imgHeight
                // refer to the rotated image.
                srcBmp.RotateFlip((System.Drawing.RotateFlipType)rotation);
                //SIZE THE IMAGE
                Image.ImageSize(ref srcBmp, imgWidth, imgHeight);
                if (helper != null) { System.Drawing.Graphics graphics = helper.graphics; }  //NOTE: SHOULD NOT BE NULL, THIS IS A WORKAROUND FOR ANOMOLY
                if (opacity != 0)
                {
                    transImage = Image.ImageOpacity(srcBmp, opacity);
                    helper.graphics.DrawImage(transImage, pointTarget);
                }
                else
                    helper.graphics.DrawImage(srcBmp, pointTarget);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (transImage != null)
                    transImage.Dispose();
                if (srcBmp != null)
                    srcBmp.Dispose();
                if (bit != null)
                    bit.Dispose();
            }
        }

        /// <summary>
        /// Draws the desired image at the given location with the specified opacity and color-key.
        /// </summary>
        /// <param name="imageData">Image Data</param>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="imgWidth">Image Width</param>
        /// <param name="imgHeight">Image Height</param>
        /// <param name="opacity">Percentage Opacity</param>
        /// <param name="transparencyColorLow">Low Color Value Used To Create Color Key</param>
        /// <param name="transparencyColorHigh">High Color Value Used To Create Color Key</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawImage(ref byte[] imageData, float x, float y, int imgWidth, int imgHeight, float opacity, int transparencyColorLow, int transparencyColorHigh)
        {
            if (opacity < 0 || opacity > 100)
                throw new System.ArgumentOutOfRangeException("Opacity Value Must Be From 0 To 100.");
            System.Drawing.Bitmap tempBit = null;
            System.Drawing.Image transImage = null;
            System.Drawing.Bitmap srcBmp = null;
            System.Drawing.Bitmap b32Bit = null;
            try
            {
                if (opacity != 0)
                    opacity = opacity / 100;
                //SET DRAWING LOCATION
                System.Drawing.PointF pointTarget = new System.Drawing.PointF(x, y);
                //GET THE SOURCE IMAGE HERE
                Image.BitmapFromBitmapData(ref tempBit, imageData);
                if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                    tempBit.SetResolution(600f, 600f);
                else
                    tempBit.SetResolution(300f, 300f);
                int cx = tempBit.Width;
                int cy = tempBit.Height;
                srcBmp = new System.Drawing.Bitmap(cx, cy);
                if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                    srcBmp.SetResolution(600f, 600f);
                else
                    srcBmp.SetResolution(300f, 300f);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(srcBmp))
                {
                    g.DrawImage(tempBit, 0, 0, cx, cy);
                }
                srcBmp.RotateFlip((System.Drawing.RotateFlipType)rotation);
                // Copies the image into 32bpp ARGB so that the colour-key step has an alpha
                // channel to clear.
                b32Bit = new System.Drawing.Bitmap(srcBmp.Width, srcBmp.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                    b32Bit.SetResolution(600f, 600f);
                else
                    b32Bit.SetResolution(300f, 300f);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b32Bit))
                {
                    g.DrawImage(srcBmp, 0, 0, srcBmp.Width, srcBmp.Height);
                }
                //SET THE TRANSPARENCY
                b32Bit = Image.MakeTransparent(b32Bit, transparencyColorLow, transparencyColorHigh);
                //SIZE THE IMAGE
                Image.ImageSize(ref b32Bit, imgWidth, imgHeight);
                if (opacity != 0)
                {
                    transImage = Image.ImageOpacity(b32Bit, opacity);
                    helper.graphics.DrawImage(transImage, pointTarget);
                }
                else
                    helper.graphics.DrawImage(b32Bit, pointTarget);
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (transImage != null)
                    transImage.Dispose();
                if (srcBmp != null)
                    srcBmp.Dispose();
                if (b32Bit != null)
                    b32Bit.Dispose();
                if (tempBit != null)
                    tempBit.Dispose();
            }
        }

        /// <summary>
        /// Draws the desired image at one of the five predefined positions with the specified opacity.
        /// </summary>
        /// <param name="imageData">Image Data</param>
        /// <param name="position">ImagePositionEnum</param>
        /// <param name="imgWidth">Image Width</param>
        /// <param name="imgHeight">Image Height</param>
        /// <param name="opacity">Percentage Opacity</param>
        public void DrawImage(ref byte[] imageData, ImagePositionEnum position, int imgWidth, int imgHeight, float opacity)
        {
            if (opacity < 0 || opacity > 100)
                throw new System.ArgumentOutOfRangeException("Opacity Value Must Be From 0 To 100.");
            System.Drawing.Bitmap tempBit = null;
            System.Drawing.Image transImage = null;
            System.Drawing.Bitmap srcBmp = null;
            try
            {
                if (opacity != 0)
                    opacity = opacity / 100;
                //SET DEFAULT DRAWING VALUES
                int x = 0;
                int y = 0;
                //GET THE SOURCE IMAGE HERE
                Image.BitmapFromBitmapData(ref tempBit, imageData);
                if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                    tempBit.SetResolution(600f, 600f);
                else
                    tempBit.SetResolution(300f, 300f);
                int cx = 0;
                int cy = 0;
                cx = tempBit.Width;
                cy = tempBit.Height;
                srcBmp = new System.Drawing.Bitmap(cx, cy);
                if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                    srcBmp.SetResolution(600f, 600f);
                else
                    srcBmp.SetResolution(300f, 300f);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(srcBmp))
                {
                    g.DrawImage(tempBit, 0, 0, cx, cy);
                }
                srcBmp.RotateFlip((System.Drawing.RotateFlipType)rotation);
                //SIZE THE IMAGE - IF NEEDED
                Image.ImageSize(ref srcBmp, imgWidth, imgHeight);
                //SET DRAWING LOCATION
                switch (position)
                {
                    case ImagePositionEnum.UpperLeft:
                        x = 0;
                        y = 0;
                        break;
                    case ImagePositionEnum.UpperRight:
                        // Right-aligned placement. An image wider than the canvas gets a negative
                        // x and is clipped on the left.
                        x = MAX_WIDTH - srcBmp.Width;
                        y = 0;
                        break;
                    case ImagePositionEnum.LowerLeft:
                        x = 0;
                        y = MAX_HEIGHT - srcBmp.Height;
                        break;
                    case ImagePositionEnum.LowerRight:
                        x = MAX_WIDTH - srcBmp.Width;
                        y = MAX_HEIGHT - srcBmp.Height;
                        break;
                    case ImagePositionEnum.Centered:
                        // Integer division centres the image to within one pixel. Example: a
                        // canvas 1024 wide and an image 201 wide gives 512 - 100 = 412.
                        x = (MAX_WIDTH / 2) - (srcBmp.Width / 2);
                        y = (MAX_HEIGHT / 2) - (srcBmp.Height / 2);
                        break;
                }
                // Positions are measured from the canvas size at the time of the call, which
                // InitGraphics or clearVars set.
                System.Drawing.PointF pointTarget = new System.Drawing.PointF(x, y);
                if (opacity != 0)
                {
                    transImage = Image.ImageOpacity(srcBmp, opacity);
                    helper.graphics.DrawImage(transImage, pointTarget);
                }
                else
                    helper.graphics.DrawImage(srcBmp, pointTarget);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (transImage != null)
                    transImage.Dispose();
                if (srcBmp != null)
                    srcBmp.Dispose();
                if (tempBit != null)
                    tempBit.Dispose();
            }
        }

        /// <summary>
        /// Draws a line from start coordinates to end coordinates
        /// </summary>
        /// <param name="x1">X1 Screen Coordinate</param>
        /// <param name="y1">Y1 Screen Coordinate</param>
        /// <param name="x2">X2 Screen Coordinate</param>
        /// <param name="y2">Y2 Screen Coordinate</param>
        /// <param name="color">Line Color</param>
        /// <param name="thickness">Line Thickness</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawLine(float x1, float y1, float x2, float y2, int color, float thickness)
        {
            try
            {
                System.Drawing.PointF p1 = new System.Drawing.PointF(x1, y1);
                System.Drawing.PointF p2 = new System.Drawing.PointF(x2, y2);
                using (System.Drawing.Pen pen = new System.Drawing.Pen(helper.colorFromInt(color), thickness))
                    helper.graphics.DrawLine(pen, p1, p2);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws a rectangle on the graphics object at the desired location
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="width">Width of Rectangle</param>
        /// <param name="height">Height of Rectangle</param>
        /// <param name="thickness">Line Thickness</param>
        /// <param name="color">Line Color</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawRectangle(float x, float y, float width, float height, float thickness, int color)
        {
            try
            {
                using (System.Drawing.Pen pen = new System.Drawing.Pen(helper.colorFromInt(color), thickness))
                    helper.graphics.DrawRectangle(pen, x, y, width, height);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws a rounded rectangle on the graphics object at the desired location
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="width">Width of Rectangle</param>
        /// <param name="height">Height of Rectangle</param>
        /// <param name="radius">Radius of Each Corner in Pixels</param>
        /// <param name="thickness">Line Thickness</param>
        /// <param name="color">Line Color</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawRoundedRectangle(float x, float y, float width, float height, float radius, float thickness, int color)
        {
            try
            {
                using (System.Drawing.Drawing2D.GraphicsPath roundedRect = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    System.Drawing.RectangleF Rectangle = new System.Drawing.RectangleF(x, y, width, height);
                    // A radius of zero or less falls back to a plain rectangle.
                    if (radius > 0.0f)
                    {
                        // Each corner arc sits in a square whose side is twice the radius.
                        // Example: a radius of 10 uses 20 x 20 boxes.
                        float Diameter = (radius * 2f);
                        System.Drawing.SizeF sizeF = new System.Drawing.SizeF(Diameter, Diameter);
                        System.Drawing.RectangleF arc = new System.Drawing.RectangleF(Rectangle.Location, sizeF);
                        // The arcs are added clockwise from the top-left corner. CloseFigure then
                        // joins them with straight edges, so the order of these four calls is what
                        // draws the outline.
                        roundedRect.AddArc(arc, 180, 90);
                        arc.X = Rectangle.Right - Diameter;
                        roundedRect.AddArc(arc, 270, 90);
                        arc.Y = Rectangle.Bottom - Diameter;
                        roundedRect.AddArc(arc, 0, 90);
                        arc.X = Rectangle.Left;
                        roundedRect.AddArc(arc, 90, 90);
                    }
                    else
                        roundedRect.AddRectangle(Rectangle);
                    roundedRect.CloseFigure();
                    using (System.Drawing.Pen pen = new System.Drawing.Pen(helper.colorFromInt(color), thickness))
                        helper.graphics.DrawPath(pen, roundedRect);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws a filled rectangle on the graphics object at the desired location
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="width">Width of Rectangle</param>
        /// <param name="height">Height of Rectangle</param>
        /// <param name="fillColor">Color of Rectangle</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawFillRectangle(float x, float y, float width, float height, int fillColor)
        {
            try
            {
                using (System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(helper.colorFromInt(fillColor)))
                    helper.graphics.FillRectangle(solidBrush, x, y, width, height);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws a filled rounded rectangle on the graphics object at the desired location
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="width">Width of Rectangle</param>
        /// <param name="height">Height of Rectangle</param>
        /// <param name="radius">Radius of Each Corner in Pixels</param>
        /// <param name="fillColor">Color of Rectangle</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawFillRoundedRectangle(float x, float y, float width, float height, float radius, int fillColor)
        {
            try
            {
                using (System.Drawing.Drawing2D.GraphicsPath roundedRect = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    System.Drawing.RectangleF Rectangle = new System.Drawing.RectangleF(x, y, width, height);
                    // This uses the same arc construction as DrawRoundedRectangle, but the path is
                    // filled instead of stroked.
                    if (radius > 0.0f)
                    {
                        float Diameter = (radius * 2f);
                        System.Drawing.SizeF sizeF = new System.Drawing.SizeF(Diameter, Diameter);
                        System.Drawing.RectangleF arc = new System.Drawing.RectangleF(Rectangle.Location, sizeF);
                        roundedRect.AddArc(arc, 180, 90);
                        arc.X = Rectangle.Right - Diameter;
                        roundedRect.AddArc(arc, 270, 90);
                        arc.Y = Rectangle.Bottom - Diameter;
                        roundedRect.AddArc(arc, 0, 90);
                        arc.X = Rectangle.Left;
                        roundedRect.AddArc(arc, 90, 90);
                    }
                    else
                        roundedRect.AddRectangle(Rectangle);
                    roundedRect.CloseFigure();
                    using (System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(helper.colorFromInt(fillColor)))
                        helper.graphics.FillPath(solidBrush, roundedRect);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws a ellipse on the graphics object at the desired location, the bounding rectangle is the X,Y coordinates
        /// and the width, height values defined by the user.
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="width">Width of Ellipse</param>
        /// <param name="height">Height of Ellipse</param>
        /// <param name="thickness">Line Thickness</param>
        /// <param name="color">Line Color</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawEllipse(float x, float y, float width, float height, float thickness, int color)
        {
            try
            {
                using (System.Drawing.Pen pen = new System.Drawing.Pen(helper.colorFromInt(color), thickness))
                    helper.graphics.DrawEllipse(pen, x, y, width, height);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Draws a filled elipse on the graphics object at the desired location
        /// </summary>
        /// <param name="x">X Screen Coordinate</param>
        /// <param name="y">Y Screen Coordinate</param>
        /// <param name="width">Width of Ellipse</param>
        /// <param name="height">Height of Ellipse</param>
        /// <param name="fillColor">Color of Ellipse</param>
        /// <remarks>NOTE: All coordinates are pulled from the top-left of the image; the affine matrix does not apply.</remarks>
        public void DrawFillEllipse(float x, float y, float width, float height, int fillColor)
        {
            try
            {
                using (System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(helper.colorFromInt(fillColor)))
                    helper.graphics.FillEllipse(solidBrush, x, y, width, height);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the current bitmap image to a grayscale, scaled according to the specified scale factor
        /// </summary>
        /// <param name="scaleFactor">Scale Factor entered in 10ths - (.10 - 1.00)</param>
        /// <remarks>NOTE: Any adjustment methods called after this method will effect the grayscale image.</remarks>
        /// <example>
        /// <code lang="C#">
        /// private void test()
        /// {
        ///		ZMotifGraphicsSdk sdk = new ZMotifGraphicsSdk();
        ///     sdk.DrawImage(ref imgData, 0, 0, 100, 100.0f);
        ///     sdk.ConvertToGrayScale(.50f);
        ///     byte[] payload = sdk.CreateBitmap(out len);
        /// }
        /// </code>
        /// 
        /// <code lang="VB.NET">
        /// Sub test()
        /// Dim sdk As ZMotifGraphics.ZMotifGraphics
        ///     sdk.DrawImage(imgData, 0, 0, 100, 100.0f)
        ///     sdk.ConvertToGrayScale(.50f)
        ///     Dim payload() as Byte = sdk.CreateBitmap(out len)
        /// End Sub
        ///	</code>
        /// </example>
        public void ConvertToGrayScale(float scaleFactor)
        {
            // The scale factor must be between 0.1 and 1 inclusive.
            if (scaleFactor < .10 || scaleFactor > 1)
                throw new ArgumentOutOfRangeException("scaleFactor", "The scaling factor must be between 0.1 and 1.");
            Image.ConvertToAdjustableGrayScale(scaleFactor);
        }

        /// <summary>
        /// Converts the current bitmap image to a grayscale using adjustable weighted color values.
        /// The intensity from the color image at the index of the matrix is multipled by the supplied scale factor.
        /// </summary>
        /// <param name="red">Red Intensity (0.0-1.0)</param>
        /// <param name="green">Green Intensity (0.0-1.0)</param>
        /// <param name="blue">Blue Intensity (0.0-1.0)</param>
        /// <remarks>NOTE: Any adjustment methods called after this method will effect the grayscale image.
        /// Standard weights for colors: Red = .299, Green = .587, Blue = .114</remarks>
        /// <example>
        /// <code lang="C#">
        /// private void test()
        /// {
        ///		ZMotifGraphicsSdk sdk = new ZMotifGraphicsSdk();
        ///     sdk.DrawImage(ref imgData, 0, 0, 100, 100.0f);
        ///     sdk.ConvertToGrayScale(.25f, .77f, .444f);
        ///     byte[] payload = sdk.CreateBitmap(out len);
        /// }
        /// </code>
        /// 
        /// <code lang="VB.NET">
        /// Sub test()
        /// Dim sdk As ZMotifGraphics.ZMotifGraphics
        ///     sdk.DrawImage(imgData, 0, 0, 100, 100.0f)
        ///     sdk.ConvertToGrayScale(.25f, .77f, .444f)
        ///     Dim payload() as Byte = sdk.CreateBitmap(out len)
        /// End Sub
        ///	</code>
        /// </example>
        public void ConvertToGrayScale(float red, float green, float blue)
        {
            Image.ConvertToAdjustableGrayScale(red, green, blue);
        }

        /// <summary>
        /// Converts the current bitmap image to a grayscale, scaled according to the specified scale factor
        /// </summary>
        /// <param name="imageData">Image Data</param>
        /// <param name="grData">[Output] Converted Image Data</param>
        /// <remarks>NOTE: This method is designed to work with ZMotifGraphicsHelper component.
        /// Please see ZMotifGraphics for an example of use.
        /// </remarks>
        public void ConvertToGrayScale(byte[] imageData, ref byte[] grData)
        {
            System.Drawing.Bitmap bit = null;
            try
            {
                Image.BitmapFromBitmapData(ref bit, imageData);
                if (printerModel == PrinterModelTypeEnum.ZXPSeries9_600)
                    bit.SetResolution(600f, 600f);
                else
                    bit.SetResolution(300f, 300f);
                // The bitmap returned by the conversion replaces bit and is the one disposed
                // below.
                bit = Image.ConvertToGrayScale(bit);
                grData = Image.BitmapDataFromBitmap(bit);
            }
            finally
            {
                if (bit != null)
                    bit.Dispose();
            }
        }

        /// <summary>
        /// Sets the brightness of the current bitmap image.
        /// </summary>
        /// <param name="level">-25 to 25 Range</param>
        /// <remarks>NOTE: Levels are adjusted to the range of -.5 to .5, see ColorMatrix class for details.</remarks>
        /// <example>
        /// <code lang="C#">
        /// private void test()
        /// {
        ///		ZMotifGraphicsSdk sdk = new ZMotifGraphicsSdk();
        ///     sdk.DrawImage(ref imgData, 0, 0, 100, 100.0f);
        ///     sdk.AdjustBrightness(15);
        ///     byte[] payload = sdk.CreateBitmap(out len);
        /// }
        /// </code>
        /// 
        /// <code lang="VB.NET">
        /// Sub test()
        /// Dim sdk As ZMotifGraphics.ZMotifGraphics
        ///     sdk.DrawImage(imgData, 0, 0, 100, 100.0f)
        ///     sdk.AdjustBrightness(15)
        ///     Dim payload() as Byte = sdk.CreateBitmap(out len)
        /// End Sub
        ///	</code>
        /// </example>
        public void AdjustBrightness(int level)
        {
            if (level < -25 || level > 25)
                throw new ArgumentOutOfRangeException("level", "Brightness level must be between -25 and 25.");
            // The raw slider level is kept for saving the profile, and the converted value drives
            // the rendering. Example: 15 becomes (15 + 25) * 254 / 50 - 127 = 76.2.
            origBrightness = level;
            imgAdjLevels.brightness = (float)convertValue("Brightness", Convert.ToString(level));
        }

        /// <summary>
        /// Sets the contrast of the current bitmap image.
        /// </summary>
        /// <param name="level">-25 to 25 Range</param>
        /// <remarks>NOTE: Levels are adjusted to the range of -.5 to .5, see ColorMatrix class for details.</remarks>
        /// <example>
        /// <code lang="C#">
        /// private void test()
        /// {
        ///		ZMotifGraphicsSdk sdk = new ZMotifGraphicsSdk();
        ///     sdk.DrawImage(ref imgData, 0, 0, 100, 100.0f);
        ///     sdk.AdjustContrast(15);
        ///     byte[] payload = sdk.CreateBitmap(out len);
        /// }
        /// </code>
        /// 
        /// <code lang="VB.NET">
        /// Sub test()
        /// Dim sdk As ZMotifGraphics.ZMotifGraphics
        ///     sdk.DrawImage(imgData, 0, 0, 100, 100.0f)
        ///     sdk.AdjustContrast(15)
        ///     Dim payload() as Byte = sdk.CreateBitmap(out len)
        /// End Sub
        ///	</code>
        /// </example>
        public void AdjustContrast(int level)
        {
            if (level < -25 || level > 25)
                throw new ArgumentOutOfRangeException("level", "Contrast level must be between -25 and 25.");
            // Contrast uses the same scale as brightness, so -25 maps to -127 and 25 maps to 127.
            origContrast = level;
            imgAdjLevels.contrast = (float)convertValue("Contrast", Convert.ToString(level));
        }

        /// <summary>
        /// Adjusts the color scale of the current bitmap image.  This method allows all three color values
        /// to be adjusted individually.
        /// </summary>
        /// <param name="red">-25 to 25 Range</param>
        /// <param name="green">-25 to 25 Range</param>
        /// <param name="blue">-25 to 25 Range</param>
        /// <remarks>NOTE: Levels are adjusted to the range of -.5 to .5, see ColorMatrix class for details.</remarks>
        /// <example>
        /// <code lang="C#">
        /// private void test()
        /// {
        ///		ZMotifGraphicsSdk sdk = new ZMotifGraphicsSdk();
        ///     sdk.DrawImage(ref imgData, 0, 0, 100, 100.0f);
        ///     sdk.AdjustColorScale(15, -15, 10);
        ///     byte[] payload = sdk.CreateBitmap(out len);
        /// }
        /// </code>
        /// 
        /// <code lang="VB.NET">
        /// Sub test()
        /// Dim sdk As ZMotifGraphics.ZMotifGraphics
        ///     sdk.DrawImage(imgData, 0, 0, 100, 100.0f)
        ///     sdk.AdjustColorScale(15, -15, 10)
        ///     Dim payload() as Byte = sdk.CreateBitmap(out len)
        /// End Sub
        ///	</code>
        /// </example>
        public void AdjustColorScale(int red, int green, int blue)
        {
            if (red < -25 || red > 25)
                throw new ArgumentOutOfRangeException("red", "Color scale values must be between -25 and 25.");
            if (green < -25 || green > 25)
                throw new ArgumentOutOfRangeException("green", "Color scale values must be between -25 and 25.");
            if (blue < -25 || blue > 25)
                throw new ArgumentOutOfRangeException("blue", "Color scale values must be between -25 and 25.");
            // Each channel is stored both as its raw level and as its value converted to the -127
            // to 127 scale. The raw levels are what SaveImageProfile writes.
            origRed = red;
            imgAdjLevels.red = (float)convertValue("red", Convert.ToString(red));
            origGreen = green;
            imgAdjLevels.green = (float)convertValue("green", Convert.ToString(green));
            origBlue = blue;
            imgAdjLevels.blue = (float)convertValue("blue", Convert.ToString(blue));
        }

        /// <summary>
        /// Controls the amount of saturation in the current bitmap image.
        /// </summary>
        /// <param name="level">Color Channel (-25 to 25 Range)</param>
        /// <remarks>NOTE: This method creates a constant desaturation or color effect for the current
        /// bitmap image.
        /// </remarks>
        /// <example>
        /// <code lang="C#">
        /// private void test()
        /// {
        ///		ZMotifGraphicsSdk sdk = new ZMotifGraphicsSdk();
        ///     sdk.DrawImage(ref imgData, 0, 0, 100, 100.0f);
        ///     sdk.AdjustSaturation(15);
        ///     byte[] payload = sdk.CreateBitmap(out len);
        /// }
        /// </code>
        /// 
        /// <code lang="VB.NET">
        /// Sub test()
        /// Dim sdk As ZMotifGraphics.ZMotifGraphics
        ///     sdk.DrawImage(imgData, 0, 0, 100, 100.0f)
        ///     sdk.AdjustSaturation(15)
        ///     Dim payload() as Byte = sdk.CreateBitmap(out len)
        /// End Sub
        ///	</code>
        /// </example>
        public void AdjustSaturation(int level)
        {
            if (level < -25 || level > 25)
                throw new ArgumentOutOfRangeException("level", "Saturation level must be between -25 and 25.");
            origSaturation = level;
            // Saturation is stored as the raw -25 to 25 level and is not passed through
            // convertValue.
            imgAdjLevels.saturation = level;
        }

        /// <summary>
        /// Controls the amount of gamma correction applied to the current bitmap image.
        /// </summary>
        /// <param name="level">-25 to 25 Range</param>
        /// <remarks>NOTE: This method performs a gamma correction operation on the current bitmap.</remarks>
        /// <example>
        /// <code lang="C#">
        /// private void test()
        /// {
        ///		ZMotifGraphicsSdk sdk = new ZMotifGraphicsSdk();
        ///     sdk.DrawImage(ref imgData, 0, 0, 100, 100.0f);
        ///     sdk.AdjustGamma(2.5);
        ///     byte[] payload = sdk.CreateBitmap(out len);
        /// }
        /// </code>
        /// 
        /// <code lang="VB.NET">
        /// Sub test()
        /// Dim sdk As ZMotifGraphics.ZMotifGraphics
        ///     sdk.DrawImage(imgData, 0, 0, 100, 100.0f)
        ///     sdk.AdjustGamma(2.5)
        ///     Dim payload() as Byte = sdk.CreateBitmap(out len)
        /// End Sub
        ///	</code>
        /// </example>
        public void AdjustGamma(int level)
        {
            // A level of 0 is ignored and leaves any earlier gamma in place, so this method cannot
            // reset gamma to 0.
            if (level != 0)
            {
                if (level < -25 || level > 25)
                    throw new ArgumentOutOfRangeException("level", "Correction level must be between -25 and 25");
                imgAdjLevels.gamma = level;
            }
        }

        /// <summary>
        /// Sharpens the supplied image by the specified percentage
        /// </summary>
        /// <param name="imageData">Image Data to Sharpen</param>
        /// <param name="level">Level of Sharpening to Perform</param>
        /// <remarks>NOTE: This method performs a sharpen operation on the current bitmap.
        /// WARNING: Intensive task
        /// </remarks>
        /// <example>
        /// <code lang="C#">
        /// private void test()
        /// {
        /// ZMotifGraphicsSdk sdk = new ZMotifGraphicsSdk();
        /// byte[] imgData = null;
        /// imgData = sdk.ImageFileToByteArray("C:\Windows\Web\Wallpaper\img3.jpg");
        /// sdk.SharpenImage(ref imgData, 50);
        /// byte[] payload = sdk.CreateBitmap(out len);
        /// }
        /// </code>
        /// 
        /// <code lang="VB.NET">
        /// Sub test()
        /// Dim sdk As New ZMotifGraphicsSdk
        /// Dim iData() As Byte = Nothing
        /// iData = sdk.ImageFileToByteArray("C:\Windows\Web\Wallpaper\img3.jpg");
        /// 'SHARPEN THE LOADED IMAGE
        /// sdk.SharpenImage(iData, 50)
        /// Dim payload() As Byte = sdk.CreateBitmap(out len)'CREATE THE IMAGE
        /// End Sub
        /// </code>
        /// </example>
        public void SharpenImage(ref byte[] imageData, int level)
        {
            if (level < 0 || level > 100)
                throw new ArgumentOutOfRangeException("level", "Sharpening level must be between 0 and 100");
            try
            {
                // A level of 0 returns without touching imageData.
                if (level > 0)
                {
                    System.Drawing.Bitmap bit = null;
                    Image.BitmapFromBitmapData(ref bit, imageData);
                    BitmapFilter bf = new BitmapFilter();
                    // level / 2 is integer division, so the rounding has nothing left to round.
                    // The centre weight runs from 59 down to 9; for example, level 50 gives 59 -
                    // 25 = 34.
                    int val = 59 - (Convert.ToInt16(Math.Round(Convert.ToDecimal(level / 2), MidpointRounding.AwayFromZero)));
                    if (!bf.Sharpen(bit, val))
                        throw new Exception("Image sharpening failed.");
                    imageData = Image.BitmapDataFromBitmap(bit);
                    bit.Dispose();
                    bf = null;
                }
            }
            catch (OverflowException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Rotates the color hue over the specified number of degrees
        /// </summary>
        /// <param name="rotation">Degrees to Rotate</param>
        public void RotateHue(float rotation)
        {
            if (rotation < 0 || rotation > 360)
                throw new ArgumentOutOfRangeException("rotation", "Hue rotation value must be between 0 and 360.");
            // The rotation is applied to the shared matrix that already exists, so repeated calls
            // add up. For example, two calls of 90 degrees give 180.
            Matrix.hueRotateMatrix(ref currentMatrix, rotation);
        }

        /// <summary>
        /// Sets the black extraction levels used during the extract black process to prevent color bleed when setting black only value.
        /// </summary>
        /// <param name="red">Red Color Level - 0 to 255 values</param>
        /// <param name="green">Green Color Level - 0 to 255 values</param>
        /// <param name="blue">Blue Color Level - 0 to 255 values</param>
        public void SetBlackExtractionLevels(int red, int green, int blue)
        {
            if (red < 0 || red > 255)
                throw new ArgumentOutOfRangeException("red", "Offset levels must be between 0 and 255.");
            if (green < 0 || green > 255)
                throw new ArgumentOutOfRangeException("green", "Offset levels must be between 0 and 255.");
            if (blue < 0 || blue > 255)
                throw new ArgumentOutOfRangeException("blue", "Offset levels must be between 0 and 255.");
            // The offsets are static, so they apply to black extraction in every instance.
            rOffset = red;
            gOffset = green;
            bOffset = blue;
        }

        /// <summary>
        /// Extracts the black portion of the supplied image and returns both data arrays in the color and black only index values.
        /// The supplied image has the Black Extract values applied if not already supplied.
        /// </summary>
        /// <param name="imageData">Source Image</param>
        /// <param name="colorImg">[Output] Color Portion</param>
        /// <param name="blackImg">[Output] Black Only Portion</param>
        public void ExtractBlackData(ref byte[] imageData, ref byte[] colorImg, ref byte[] blackImg)
        {
            //VALIDATE PARAMETER BEING USED
            string params_fault = string.Empty;
            if (imageData == null)
                params_fault = "imageData";
            if (!string.IsNullOrEmpty(params_fault))
                throw new ArgumentNullException(params_fault);
            // The false flag is passed through unchanged to the image-level extraction.
            Image.ExtractBlackData(imageData, ref colorImg, ref blackImg, false);
        }

        /// <summary>
        /// Extracts half panel data and has the ability to crop bleed regions from either XZP7 or ZXP3 printer
        /// </summary>
        /// <param name="model">Printer Model Type</param>
        /// <param name="sourceImage">Source Image</param>
        /// <param name="colorRegion">[Output] Color Region</param>
        /// <param name="nonColorRegion">[Output] Non-Color Region</param>
        public void ExtractHalfPanelData(PrinterModelTypeEnum model, ref byte[] sourceImage, ref byte[] colorRegion, ref byte[] nonColorRegion)
        {
            //GET THE HALF PANEL SIZE BASED ON PRINTER TYPE
            int halfPanelSize = 0;
            switch (model)
            {
                case PrinterModelTypeEnum.ZXPSeries3:
                    // The half-panel width is 512, half of the ZXPSeries3 canvas width of 1024.
                    // ZXPSeries7 uses 452.
                    halfPanelSize = 512;
                    break;
                case PrinterModelTypeEnum.ZXPSeries7:
                    halfPanelSize = 452;
                    break;
                default:
                    throw new ArgumentException("Invalid printer model - ZXP3 Series and ZXP7 Series only.", "model");
            }

            //LOAD BITMAP FROM BYTE ARRAY
            System.Drawing.Bitmap bit = null;
            Image.BitmapFromBitmapData(ref bit, sourceImage);
            // The resolution is always 300 dpi here, because only the two 300 dpi models are
            // accepted above.
            bit.SetResolution(300f, 300f);

            //PROCESS HALF PANEL IMAGE
            Image.processHalfPanel(bit, halfPanelSize, ref colorRegion, ref nonColorRegion);
            bit.Dispose();
        }

        /// <summary>
        /// Crops image from supplied x,y screen coordinates of specified width and height
        /// </summary>
        /// <param name="imageData">Image to Crop</param>
        /// <param name="x">Starting X-Coordinate</param>
        /// <param name="y">Starting Y-Coordinate</param>
        /// <param name="width">Cropping Width</param>
        /// <param name="height">Cropping Height</param>
        /// <param name="croppedImgData">[Output] Cropped Image</param>
        public void CropImage(ref byte[] imageData, int x, int y, int width, int height, ref byte[] croppedImgData)
        {
            //VALIDATE PARAMETER BEING USED
            string params_fault = string.Empty;
            if (imageData == null)
                params_fault = "imageData";
            else if (x < 0)
                params_fault = "x offset";
            else if (y < 0)
                params_fault = "y offset";
            else if (width <= 0)
                params_fault = "width";
            else if (height <= 0)
                params_fault = "height";
            // Offsets below zero and sizes of zero or less are reported as ArgumentNullException,
            // using the failing parameter's name.
            if (!string.IsNullOrEmpty(params_fault))
                throw new ArgumentNullException(params_fault);

            //CHECK PIXEL FORMAT
            using (System.Drawing.Bitmap bit = Image.BitmapFromBitmapData(imageData))
            {
                // Indexed 1-bit and 8-bit images go through the mono crop path; every other format
                // goes through the general crop path.
                if (bit.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed ||
                    bit.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
                    Image.CropMonoImage(imageData, x, y, width, height, ref croppedImgData);
                else
                    croppedImgData = Image.CropImage(imageData, x, y, width, height);
            }
        }

        /// <summary>
        /// Applies the supplied ICC color profile to the supplied byte array.
        /// </summary>
        /// <param name="profilePath">Fully Qualified Path to File</param>
        /// <param name="imageDataIn">Image Data</param>
        /// <returns>[Output] Image with Color Profile Data</returns>
        public byte[] ApplyColorProfile(string profilePath, byte[] imageDataIn)
        {
            // The profile file must exist before it is applied.
            if (string.IsNullOrEmpty(profilePath) || !File.Exists(profilePath))
                throw new ArgumentException("Invalid path to profile", "profilePath");
            return Image.ApplyColorProfile(profilePath, imageDataIn);
        }

        /// <summary>
        /// Saves the current color matrix table, brightness, contrast, saturation, gamma, and color scale settings to the specified XML file.
        /// </summary>
        /// <param name="profilePath">Fully-Qualified Path Into "ImageProfile.xml" file</param>
        public void SaveImageProfile(string profilePath)
        {
            if (string.IsNullOrEmpty(profilePath))
                throw new ArgumentNullException("profilePath");
            saveConfigFile(profilePath);
        }

        /// <summary>
        /// Loads the color matrix table, brightness, contrast, saturation, gamma, and color scale settings from the specified XML file into the SDK.
        /// </summary>
        /// <param name="profilePath">Fully-Qualified Path Into "ImageProfile.xml" file</param>
        public void LoadImageProfile(string profilePath)
        {
            if (string.IsNullOrEmpty(profilePath))
                throw new ArgumentNullException("profilePath");
            // The file check here and the repeated one in loadConfigFile both raise
            // FileNotFoundException for a missing file.
            if (!File.Exists(profilePath))
                throw new FileNotFoundException("Specified file not found.", profilePath);
            loadConfigFile(profilePath);
        }

        #region HELPER FUNCTIONS //NOTE: THESE ARE HERE TO PREVENT NEED ADD REFERENCES

        /// <summary>
        /// Converts a Color object to an Integer
        /// </summary>
        /// <param name="color">Color Object</param>
        /// <returns>Converted Value of Color</returns>
        public int IntegerFromColor(System.Drawing.Color color)
        {
            return helper.intFromColor(color);
        }

        /// <summary>
        /// Converts a color name string to an Integer representation
        /// </summary>
        /// <param name="colorName">Name of Color</param>
        /// <returns>Converted Value of Color</returns>
        /// <example>int val = sdk.IntegerFromColorName("ForestGreen");</example>
        public int IntegerFromColorName(string colorName)
        {
            if (string.IsNullOrEmpty(colorName))
                throw new ArgumentNullException("colorName");

            try
            {
                // Compares against the KnownColor names case-insensitively, so "forestgreen" and
                // "ForestGreen" both match.
                string[] colors = Enum.GetNames(typeof(System.Drawing.KnownColor));
                foreach (string c in colors)
                {
                    if (c.ToLower() == colorName.ToLower())
                    {
                        System.Drawing.Color resultColor = System.Drawing.Color.FromKnownColor((System.Drawing.KnownColor)Enum.Parse(typeof(System.Drawing.KnownColor), c, true));
                        return IntegerFromColor(resultColor);
                    }
                }
                // Reached when no known colour has the given name.
                throw new ArgumentException(string.Format("Invalid color name: {0}.", colorName));
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Converts content of supplied file to a byte array
        /// </summary>
        /// <param name="filename">Fully Qualified Path to Supplied Image File</param>
        /// <returns>[Output] Image Data</returns>
        public byte[] ImageFileToByteArray(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                throw new ArgumentNullException("filename");
            if (!File.Exists(filename))
                throw new FileNotFoundException("Specified file not found.", filename);
            return Image.ImageFileToByteArray(filename);
        }

        /// <summary>
        /// Converts supplied byte array to an Image object
        /// </summary>
        /// <param name="imageData">Image Data</param>
        /// <returns>[Output] System.Drawing.Image Object</returns>
        public Object ImageFromByteArray(ref byte[] imageData)
        {
            // An empty array is rejected in the same way as a null one.
            if (imageData == null || imageData.Length <= 0)
                throw new ArgumentNullException("imageData");
            return Image.imageFromByteArray(ref imageData);
        }

        /// <summary>
        /// Converts supplied byte array to an IPicture object
        /// </summary>
        /// <param name="imageData">Image Data</param>
        /// <returns>[Output] System.Drawing.Image Object</returns>
        public Object IPictureFromByteArray(ref byte[] imageData)
        {
            if (imageData == null)
                throw new ArgumentNullException("imageData");
            // The bitmap is kept in the static tmpBmp field and released only by ClearGraphics or
            // Dispose.
            Image.BitmapFromBitmapData(ref tmpBmp, imageData);
            // Uses the VB6 compatibility support to wrap the stored bitmap as an IPicture for COM
            // callers.
            return Microsoft.VisualBasic.Compatibility.VB6.Support.ImageToIPicture(tmpBmp);
        }

        /// <summary>
        /// Convert slider values from (-25/25) to (-127/127)
        /// Where: fromRange 1: low = -25 hi = 25
        ///		 : toRange 2:   low = -127 hi = 127
        ///		 : Range 1: low = Convert.ToDouble(aValue) hi = 25
        ///		 : Range 2: low = -127 hi = Convert.ToDouble(curVal)
        ///		 : Find 2: val = From Range 2
        ///		 : FormulaRange 2 = ((val - fromRange1.low) * (toRange2.hi - toRange2.low) / (fromRange1.hi - fromRange1.low)) + toRange2.low
        /// </summary>
        /// <param name="pName">Property Name</param>
        /// <param name="pVal">Value</param>
        /// <returns>Double Value</returns>
        private double convertValue(string pName, string pVal)
        {
            try
            {
                // Maps a -25 to 25 slider level onto a target range. Colour channels, brightness,
                // contrast and saturation use -127 to 127, and any other name uses -100 to 100.
                double val, lo = 0, hi = 0;
                double fromLo = -25, fromHi = 25;
                val = Convert.ToDouble(pVal);
                if (val == 0)
                    return 0;

                // The names are case-sensitive: the channels are lowercase and the other
                // properties are capitalised.
                switch (pName)
                {
                    case "red":
                    case "green":
                    case "blue":
                    case "Brightness":
                    case "Contrast":
                    case "Saturation":
                        lo = -127;
                        hi = 127;
                        break;
                    default:
                        lo = -100;
                        hi = 100;
                        break;
                }

                // Example: a level of -10 on the -127 to 127 range gives 15 * 254 / 50 - 127 =
                // -50.8. On the -100 to 100 range the same level gives -40.
                double final = (val - fromLo) * (hi - lo) / (fromHi - fromLo) + lo;
                return final;
            }
            catch (FormatException)
            {
                throw;
            }
            catch (OverflowException)
            {
                throw;
            }
        }

        private void saveConfigFile(string pathName)
        {
            try
            {
                //MAKE SURE NECESSARY DIRECTORY FOR SAVE OPERATION IS AVAILABLE
                //EXTENSION XML IS REQUIRED
                if (!pathName.Contains(".xml"))
                {
                    // A path with no ".xml" anywhere gets that extension. "profile" becomes
                    // "profile.xml", and "profile.txt" becomes "profile.xml"; a dot in a folder
                    // name is not an extension.
                    int x = pathName.LastIndexOf('.');
                    // A dot at position 0, as in ".cfg", counts as having no extension, so the
                    // result is ".cfg.xml".
                    if (x <= 0)
                        pathName += ".xml";
                    else
                        pathName = System.IO.Path.ChangeExtension(pathName, ".xml");
                }

                //CREATE ELEMENTS OF XML FILE
                using (System.Xml.XmlTextWriter xtw = new System.Xml.XmlTextWriter(pathName, System.Text.Encoding.Default))
                {
                    xtw.WriteStartDocument();
                    xtw.WriteStartElement("ImageProfile");
                    xtw.WriteStartElement("MatrixTable");
                    // Writes the 25 matrix cells row by row. Each cell is rounded to four decimals
                    // and written as an 8-byte double in BinHex, which gives 16 hex characters per
                    // cell.
                    for (int row = 0; row < 5; row++)
                    {
                        for (int column = 0; column < 5; column++)
                        {
                            byte[] arr = BitConverter.GetBytes(Math.Round(currentMatrix[row, column], 4));
                            xtw.WriteBinHex(arr, 0, arr.Length);
                        }
                    }
                    xtw.WriteEndElement();

                    //NOTE: Save Real Values - CHANGED 5/21/2010 1.7.3604.22
                    xtw.WriteStartElement("Brightness");
                    xtw.WriteValue(origBrightness);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("Contrast");
                    xtw.WriteValue(origContrast);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("Saturation");
                    xtw.WriteValue(origSaturation);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("Gamma");
                    // Gamma is stored as its raw level, the same way AdjustGamma sets it.
                    xtw.WriteValue(imgAdjLevels.gamma);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("red");
                    xtw.WriteValue(origRed);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("green");
                    xtw.WriteValue(origGreen);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("blue");
                    xtw.WriteValue(origBlue);
                    xtw.WriteEndElement();

                    xtw.WriteEndElement();
                    xtw.WriteEndDocument();
                }
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw;
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (InvalidOperationException)
            {
                throw;
            }
            catch (UnauthorizedAccessException)
            {
                throw;
            }
            catch (DirectoryNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                throw;
            }
            catch (System.Security.SecurityException)
            {
                throw;
            }
        }

        private void loadConfigFile(string pathName)
        {
            // The extension test is case-sensitive and requires the name to end in ".xml". This is
            // stricter than the save path, which accepts ".xml" anywhere in the name.
            if (!pathName.EndsWith(".xml"))
                throw new ArgumentException("Invalid file extension, must be *.xml", "pathName");
            if (!File.Exists(pathName))
                throw new FileNotFoundException("Specified file was not found", pathName);

            try
            {
                using (System.Xml.XmlTextReader xtr = new System.Xml.XmlTextReader(pathName))
                {
                    // With no resolver, the reader does not fetch external DTDs or entities named
                    // in the file.
                    xtr.XmlResolver = null;
                    string name = string.Empty;

                    while (xtr.Read())
                    {
                        //SET THE NODE TYPE TO VARIABLE HERE
                        switch (xtr.NodeType)
                        {
                            case System.Xml.XmlNodeType.Element:
                                // The element name is captured before Read moves to the text node.
                                // The colour cases pass this captured name to convertValue, so the
                                // names must match the lowercase cases there.
                                name = xtr.Name;
                                switch (xtr.Name)
                                {
                                    case "MatrixTable":
                                        //READ THE CONTENT OF MATRIX TABLE NODE
                                        for (int row = 0; row < 5; row++)
                                        {
                                            // The cells are read back in the same row-major order
                                            // and 8-byte width used when saving, so the two loops
                                            // must stay in step.
                                            byte[] buffer = new byte[8];
                                            for (int column = 0; column < 5; column++)
                                            {
                                                xtr.ReadBinHex(buffer, 0, 8);
                                                long lval = BitConverter.ToInt64(buffer, 0);
                                                currentMatrix[row, column] = (float)BitConverter.Int64BitsToDouble(lval);
                                            }
                                        }
                                        break;
                                    //NOTE: Convert to adjusted values, load real numbers into SDK - CHANGED 5/21/2010 1.7.3604.22
                                    case "Brightness":
                                        xtr.Read();
                                        // A stored "0" is skipped, so any setting already made
                                        // stays in place instead of being reset.
                                        if (xtr.Value != "0")
                                            AdjustBrightness(Convert.ToInt32(xtr.Value));
                                        break;
                                    case "Contrast":
                                        xtr.Read();
                                        if (xtr.Value != "0")
                                            AdjustContrast(Convert.ToInt32(xtr.Value));
                                        break;
                                    case "Saturation":
                                        xtr.Read();
                                        if (xtr.Value != "0")
                                            AdjustSaturation(Convert.ToInt32(xtr.Value));
                                        break;
                                    case "Gamma":
                                        xtr.Read();
                                        if (xtr.Value != "0")
                                            AdjustGamma(Convert.ToInt32(xtr.Value));
                                        break;
                                    case "red":
                                        xtr.Read();
                                        if (xtr.Value != "0")
                                        {
                                            // The colour channels bypass AdjustColorScale, so
                                            // their range is not checked on load.
                                            origRed = Convert.ToSingle(xtr.Value);
                                            imgAdjLevels.red = (float)convertValue(name, xtr.Value);
                                        }
                                        break;
                                    case "green":
                                        xtr.Read();
                                        if (xtr.Value != "0")
                                        {
                                            origGreen = Convert.ToSingle(xtr.Value);
                                            imgAdjLevels.green = (float)convertValue(name, xtr.Value);
                                        }
                                        break;
                                    case "blue":
                                        xtr.Read();
                                        if (xtr.Value != "0")
                                        {
                                            origBlue = Convert.ToSingle(xtr.Value);
                                            imgAdjLevels.blue = (float)convertValue(name, xtr.Value);
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw;
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (DirectoryNotFoundException)
            {
                throw;
            }
            catch (System.Net.WebException)
            {
                throw;
            }
            catch (InvalidOperationException)
            {
                throw;
            }
            catch (UriFormatException)
            {
                throw;
            }
            catch (System.Xml.XmlException)
            {
                throw;
            }
            catch (FormatException)
            {
                throw;
            }
            catch (OverflowException)
            {
                throw;
            }
        }

        /// <summary>
        /// Releases all resources used by this object
        /// </summary>
        public void Dispose()
        {
            try
            {
                //NOTE: NEW DISPOSE METHOD LOGIC 11/10/2010
                if (fillColor != null)
                {
                    // The fill brush is static and shared with other instances. Note that
                    // clearVars, called below, creates a new white brush after this one is
                    // disposed.
                    fillColor.Dispose();
                    fillColor = null;
                }
                if (bitmap != null)
                {
                    bitmap.Dispose();
                    bitmap = null;
                }
                if (tmpBmp != null)
                {
                    tmpBmp.Dispose();
                    tmpBmp = null;
                }
                if (barcode != null)
                {
                    barcode.Dispose();
                    barcode = null;
                }
                if (helper != null)
                {
                    helper.Dispose();
                    helper = null;
                }
                colorProfile = string.Empty;
                // clearVars resets the canvas size for the current model and restores the default
                // adjustment state. It must run before imgAdjLevels and currentMatrix are set to
                // null, because it replaces both.
                clearVars();
                transparencyColor = System.Drawing.Color.Empty;
                // currentMatrix and imgAdjLevels are null after this point. Any later profile
                // save, hue rotation or bitmap creation on this instance depends on them being
                // rebuilt; a new instance rebuilds currentMatrix in its constructor.
                currentMatrix = null;
                imgAdjLevels = null;
                try
                {
                    // Disposing cls unhooks the assembly resolver for the whole AppDomain, not
                    // only for this instance.
                    if (cls != null)
                    {
                        cls.Dispose();
                        cls = null;
                    }
                }
                catch (Exception)
                {
                    //nop - can throw just after load
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                bitmap = null;
                barcode = null;
                helper = null;
                try
                {
                    if (mutex != null)
                    {
                        // ReleaseMutex throws if the calling thread does not own the mutex, for
                        // example when Dispose runs on a different thread from the constructor.
                        // That exception is swallowed, but Close is still reached, so the next
                        // instance is not left waiting on a mutex that nobody releases.
                        try { mutex.ReleaseMutex(); }
                        finally { mutex.Close(); mutex = null; }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The explicit interface implementation sends using-blocks and IDisposable callers to the
        /// same public Dispose.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose();
        }

        #endregion

        /// <summary>
        /// This static field is created once per AppDomain, the first time the class is used, so
        /// the resolver is hooked before any constructor loads the barcode types. Because it is
        /// created only once, a hook removed in Dispose is not restored by later instances.
        /// </summary>
        internal static loadBarcodeLibrary cls = new loadBarcodeLibrary();
        internal static Barcode barcode = null;

        internal RotationTypeEnum rotation = RotationTypeEnum.Rotate180FlipXY;
        internal static RibbonTypeEnum printType = RibbonTypeEnum.Color;
        internal static System.Drawing.SolidBrush fillColor = new System.Drawing.SolidBrush(System.Drawing.Color.White);
        internal System.Drawing.Bitmap bitmap;
        internal ImageOrientationEnum orientation = ImageOrientationEnum.Landscape;
        internal static System.Drawing.Imaging.ColorMatrix currentMatrix = new System.Drawing.Imaging.ColorMatrix();
        internal static Helpers helper = null;
        internal static System.Drawing.Bitmap tmpBmp = null;
        internal static System.Drawing.Color transparencyColor = System.Drawing.Color.Empty;
        internal static int rOffset = 0;
        internal static int gOffset = 0;
        internal static int bOffset = 0;
        internal float origBrightness;
        internal float origContrast;
        internal float origSaturation;
        internal float origRed;
        internal float origGreen;
        internal float origBlue;
        /// <summary>
        /// The default model is ZXPSeries8, so an untouched canvas is 1024 x 648 in landscape.
        /// </summary>
        internal static PrinterModelTypeEnum printerModel = PrinterModelTypeEnum.ZXPSeries8;
        internal static string colorProfile = string.Empty;
        internal static MonochromeConversion monoConvType = MonochromeConversion.None;
        private ImageAdjustmentLevels imgAdjLevels = new ImageAdjustmentLevels();
        //NOTE: textRendering default at 0(SystemDefault) for SDK 1.8.4553.123
        internal TextRenderingEnum textRendering = TextRenderingEnum.SystemDefault;
        internal int textContrast = 4;
        /// <summary>
        /// These limits are static, so every instance shares the canvas size that was last set.
        /// </summary>
        internal static int MAX_WIDTH = 1024;
        internal static int MAX_HEIGHT = 648;
        /// <summary>
        /// This is the same half-panel width that ExtractHalfPanelData uses for ZXPSeries7.
        /// </summary>
        internal static int MAX_ZXP7_HALF_PANEL_SIZE = 452;
        private System.Threading.Mutex mutex;
        #region CLASS HELPERS

        internal class loadBarcodeLibrary : IDisposable
        {
            /// <summary>
            ///  This class plugs into the AssemblyResolve event.
            ///  It will attempt to return an assembly by resolving an external dll.
            /// </summary>

            public loadBarcodeLibrary()
            {
                // Each instance adds a handler. Dispose and the finalizer remove the same static
                // method, and that removal has no effect when the handler is already gone.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }

            /// <summary>
            /// The finalizer also unhooks the resolver, which covers the case where Dispose was
            /// never called.
            /// </summary>
            ~loadBarcodeLibrary()
            {
                Dispose();
            }

            /// <summary>
            /// Resolves an assembly that the runtime cannot find by loading it from a resource
            /// embedded in this assembly. It returns null when no matching resource exists, so the
            /// runtime then reports its normal load failure.
            /// </summary>
            private static Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
            {

                string fname = args.Name;

                // use any string manipulation you need to extract the
                // dll file name from the assembly's Name property
                fname = fname.Split(',')[0] + ".dll";

                Assembly curAsm = Assembly.GetExecutingAssembly();
                string[] arrResources = curAsm.GetManifestResourceNames();

                // the assembly will be compiled with a default namespace
                // that we don't know about. We locate the proper file
                // name by a loose regular expression test to only match
                // end of the resource name string 
                foreach (string resName in arrResources)
                {
                    // The file name is used as a regex pattern and matched case-insensitively
                    // anywhere in the resource name. The dot in ".dll" therefore matches any
                    // character, and the first resource that matches wins.
                    System.Text.RegularExpressions.Regex regex =
                       new System.Text.RegularExpressions.Regex(fname,
                       System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (regex.IsMatch(resName) == true)
                    {
                        fname = resName;
                        break;
                    }
                }

                // Open the stream, read the bytes into the array, 
                // then load the assembly with the bytes
                try
                {
                    // If no resource matched, fname is still the bare dll name and
                    // GetManifestResourceStream returns null. The null test then makes the handler
                    // return null instead of throwing.
                    using (System.IO.Stream s = curAsm.GetManifestResourceStream(fname))
                        return s != null ? Assembly.Load(streamToBytes(s)) : null;
                }
                catch (Exception e)
                {
                    string.Format("CurrentDomain_AssemblyResolve - Error dynamically loading dll:{0}, Exception:{1}", fname, e.ToString());
                    return null;
                }
            }

            private static byte[] streamToBytes(System.IO.Stream s)
            {
                byte[] data = null;
                // Presizes the buffer to the stream length when the stream can seek; otherwise it
                // starts empty and grows as data is written.
                int ln = (s.CanSeek ? (int)s.Length : 0);
                using (System.IO.MemoryStream dest = new System.IO.MemoryStream(ln))
                {
                    int count = 0;
                    byte[] buffer = new byte[4096];
                    // Reads in 4096-byte blocks until Read returns 0. A single Read may return
                    // fewer bytes than asked, so looping to zero is the only reliable end test.
                    do
                    {
                        count = s.Read(buffer, 0, buffer.Length);
                        dest.Write(buffer, 0, count);
                    }
                    while (count != 0);

                    data = new byte[dest.Length];
                    Array.Copy(dest.ToArray(), data, dest.Length);
                }
                return data;
            }

            public void Dispose()
            {
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }

            void IDisposable.Dispose()
            {
                this.Dispose();
            }
        }

        private class BitmapFilter
        {
            public BitmapFilter()
            {

            }

            public bool Sharpen(System.Drawing.Bitmap b, int nWeight)
            {
                Matrix.ConvMatrix m = new Matrix.ConvMatrix();
                m.SetAll(0);
                m.Pixel = nWeight;
                // The four edge neighbours sum to -8. The factor below equals the sum of the whole
                // kernel, which leaves flat areas unchanged and boosts only the edges.
                m.TopMid = m.MidLeft = m.MidRight = m.BottomMid = -2;
                // Example: a weight of 34 gives a factor of 26, and (34 - 8) / 26 = 1 for a
                // uniform area.
                m.Factor = nWeight - 8;

                return Matrix.conv3x3(b, m);
            }
        }
        #endregion
    }
}
