/*
 * These are xUnit tests of ZMotifGraphics rules, run through the Cards helper. They cover canvas
 * sizing, range checks on adjustment levels, errors for missing files and bad arguments, profile
 * file naming, colour-keyed drawing, black extraction, mono conversion and cropping of indexed
 * cards. Each test opens its own ZMotifGraphics in a using block and draws or configures it. It
 * then renders the card with Cards.Create, or reads the returned bytes with Cards.Read, and checks
 * sizes or pixels. Tests that write to disk remove their files in finally blocks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;
using Model = PelteNor.ZMotifGraphics.PrinterModelTypeEnum;
using Orientation = PelteNor.ZMotifGraphics.ImageOrientationEnum;
using Rib = PelteNor.ZMotifGraphics.RibbonTypeEnum;

namespace PelteNor.Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Each row gives the canvas size expected for a model and orientation when 0 is passed for
        /// both width and height.
        /// </summary>
        [Theory]
        [InlineData(Model.ZXPSeries3, Orientation.Landscape, 1024, 640)]
        [InlineData(Model.ZXPSeries7, Orientation.Landscape, 1006, 640)]
        [InlineData(Model.ZXPSeries8, Orientation.Portrait, 648, 1024)]
        [InlineData(Model.ZXPSeries9_600, Orientation.Landscape, 2046, 1296)]
        public void CanvasSizeFollowsModelAndOrientation(Model model, Orientation orientation, int width, int height)
        {
            using (ZMotifGraphics graphics = new ZMotifGraphics())
            {
                // With 0 for width and height the canvas takes the row's full size, for example
                // 1024 x 640 for ZXPSeries3 landscape.
                graphics.InitGraphics(model, 0, 0, orientation, Rib.Color, Cards.WhiteBgr);
                using (Bitmap card = Cards.Create(graphics))
                    Assert.Equal(new Size(width, height), card.Size);
                // The caller may only shrink the canvas: too wide keeps the model's width.
                graphics.InitGraphics(model, width + 10, height - 40, orientation, Rib.Color, Cards.WhiteBgr);
                using (Bitmap card = Cards.Create(graphics))
                    Assert.Equal(new Size(width, height - 40), card.Size);
            }
        }

        [Fact]
        public void LevelsOutsideTheirRangesAreRefused()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                // The image is needed only because SharpenImage and DrawImage take it by ref.
                byte[] image = Cards.Image(10, 10, Color.Red);
                // Each value lies outside the range its method accepts, and every call is expected
                // to fail with ArgumentOutOfRangeException before doing any work.
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.AdjustBrightness(26));
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.AdjustContrast(-26));
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.AdjustColorScale(0, 26, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.AdjustSaturation(-26));
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.AdjustGamma(26));
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.RotateHue(361));
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.ConvertToGrayScale(0.05f));
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.SetBlackExtractionLevels(0, 256, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.SharpenImage(ref image, 101));
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.TextContast = 13);
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.DrawImage(ref image, 0, 0, 0, 0, 101));
                Assert.Throws<ArgumentOutOfRangeException>(() => graphics.DrawImage(ref image, ZMotifGraphics.ImagePositionEnum.Centered, 0, 0, -1));
            }
        }

        [Fact]
        public void MissingFilesAndBadArgumentsAreReported()
        {
            // The content looks like a profile but the name ends in .txt, and LoadImageProfile is
            // expected to reject it with ArgumentException.
            string notXml = Path.Combine(Path.GetTempPath(), "peltenor-profile.txt");
            File.WriteAllText(notXml, "<ImageProfile />");
            try
            {
                using (ZMotifGraphics graphics = Cards.Open())
                {
                    byte[] card = Cards.Bytes(graphics);
                    // result and other are null output buffers. empty is a zero-length array,
                    // which ImageFromByteArray reports as ArgumentNullException, the same as a
                    // missing image.
                    byte[] result = null, other = null, empty = new byte[0];
                    Assert.Throws<FileNotFoundException>(() => graphics.ImageFileToByteArray("/no/such/image.bmp"));
                    Assert.Throws<FileNotFoundException>(() => graphics.LoadImageProfile("/no/such/profile.xml"));
                    Assert.Throws<ArgumentException>(() => graphics.LoadImageProfile(notXml));
                    // An empty path is reported as ArgumentNullException, not ArgumentException.
                    Assert.Throws<ArgumentNullException>(() => graphics.SaveImageProfile(""));
                    Assert.Throws<ArgumentNullException>(() => graphics.ImageFromByteArray(ref empty));
                    // A zero width, and on the next line a negative origin, are both reported as
                    // ArgumentNullException rather than as out-of-range errors.
                    Assert.Throws<ArgumentNullException>(() => graphics.CropImage(ref card, 0, 0, 0, 10, ref result));
                    Assert.Throws<ArgumentNullException>(() => graphics.CropImage(ref card, -1, 0, 10, 10, ref result));
                    // The card comes from the default Cards.Open setup, and ZXPSeries8 half-panel
                    // extraction is expected to refuse it with ArgumentException.
                    Assert.Throws<ArgumentException>(() => graphics.ExtractHalfPanelData(Model.ZXPSeries8, ref card, ref result, ref other));
                }
            }
            finally
            {
                // Deleting in finally removes the file even when an assertion fails.
                File.Delete(notXml);
            }
        }

        [Fact]
        public void SavedProfileGetsAnXmlExtension()
        {
            // Only the file name's extension changes, not a dot in a folder name.
            string folder = Path.Combine(Path.GetTempPath(), "peltenor.profiles");
            string path = Path.Combine(folder, "saved.txt");
            // Path.ChangeExtension gives the name the test expects to find, saved.xml in the same
            // folder.
            string saved = Path.ChangeExtension(path, ".xml");
            string plain = Path.Combine(folder, "plain");
            Directory.CreateDirectory(folder);
            try
            {
                using (ZMotifGraphics graphics = Cards.Open())
                {
                    graphics.SaveImageProfile(path);
                    graphics.SaveImageProfile(plain);
                }
                Assert.True(File.Exists(saved));
                // The .txt name must not be written as well, so the extension is replaced, not
                // added.
                Assert.False(File.Exists(path));
                // A name without an extension gets .xml appended.
                Assert.True(File.Exists(plain + ".xml"));
            }
            finally
            {
                // The recursive delete removes both saved profiles along with the folder.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ColourKeyedImageIsDrawnAtTheAskedSize()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                byte[] image = Cards.Image(40, 20, Color.Red);
                // The 40 x 20 red image is stretched to 80 x 40 at (100, 100), covering x 100 to
                // 179 and y 100 to 139. Red lies outside the Blue-to-Blue key range, so it is
                // drawn.
                graphics.DrawImage(ref image, 100, 100, 80, 40, 0, graphics.IntegerFromColorName("Blue"), graphics.IntegerFromColorName("Blue"));
                byte[] keyed = Cards.Image(40, 20, Color.Lime);
                // Every pixel of this image is Lime, which is exactly the key range, so nothing of
                // it should reach the card.
                graphics.DrawImage(ref keyed, 300, 100, 0, 0, 0, graphics.IntegerFromColorName("Lime"), graphics.IntegerFromColorName("Lime"));
                using (Bitmap card = Cards.Create(graphics))
                {
                    // (175, 135) lies just inside the stretched area.
                    Cards.AssertColor(Color.Red, card.GetPixel(175, 135));
                    // (185, 145) lies just outside it, which shows the image was drawn at 80 x 40
                    // and no larger.
                    Cards.AssertColor(Color.White, card.GetPixel(185, 145));
                    // Colours inside the key range are left out.
                    Cards.AssertColor(Color.White, card.GetPixel(310, 110));
                }
            }
        }

        [Fact]
        public void BlackLevelsApplyToTheirOwnChannels()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                byte[] card = null, colour = null, black = null;
                // In ARGB, 0xFF320000 is red 50 and 0xFF000032 is blue 50.
                graphics.DrawFillRectangle(0, 0, 100, 100, unchecked((int)0xFF320000));
                graphics.DrawFillRectangle(200, 0, 100, 100, unchecked((int)0xFF000032));
                card = Cards.Bytes(graphics);
                // The red level is 100 and the green and blue levels are 0, so red 50 falls within
                // its level while blue 50 exceeds its own.
                graphics.SetBlackExtractionLevels(100, 0, 0);
                graphics.ExtractBlackData(ref card, ref colour, ref black);
                using (Bitmap blackCard = Cards.Read(black))
                using (Bitmap colourCard = Cards.Read(colour))
                {
                    // Dark red is within the red level: black. Dark blue is above the blue level: colour.
                    Cards.AssertColor(Color.Black, blackCard.GetPixel(50, 50));
                    // Where a pixel goes to the black panel, the colour panel shows white there.
                    Cards.AssertColor(Color.White, colourCard.GetPixel(50, 50));
                    Cards.AssertColor(Color.White, blackCard.GetPixel(250, 50));
                    // The colour panel keeps the original blue value of 50.
                    Cards.AssertColor(Color.FromArgb(0, 0, 50), colourCard.GetPixel(250, 50));
                }
            }
        }

        [Fact]
        public void MonoConversionWeighsRedGreenAndBlueInTheirOrder()
        {
            using (ZMotifGraphics graphics = Cards.Open(Rib.MonoK))
            {
                // Luma 99: black. Read blue-for-red it would be 146, white.
                graphics.DrawFillRectangle(0, 0, 100, 100, unchecked((int)0xFF0078FF));
                using (Bitmap card = Cards.Create(graphics))
                    Cards.AssertColor(Color.Black, card.GetPixel(50, 50));
            }
        }

        /// <summary>
        /// Each ribbon fixes the pixel format of the card, and the crop is expected to keep it: 1
        /// bit for MonoK and 8 bits for GrayDye.
        /// </summary>
        [Theory]
        [InlineData(Rib.MonoK, PixelFormat.Format1bppIndexed)]
        [InlineData(Rib.GrayDye, PixelFormat.Format8bppIndexed)]
        public void IndexedCardsCropToSizeAndContent(Rib ribbon, PixelFormat format)
        {
            using (ZMotifGraphics graphics = Cards.Open(ribbon))
            {
                // The black square covers x 100 to 199 and y 100 to 199.
                graphics.DrawFillRectangle(100, 100, 100, 100, Cards.Color(graphics, "Black"));
                byte[] card = Cards.Bytes(graphics), cropped = null;
                // The crop covers x 80 to 139 and y 90 to 119, so it holds white border on its
                // left and top and part of the square beyond.
                graphics.CropImage(ref card, 80, 90, 60, 30, ref cropped);
                using (Bitmap bitmap = Cards.Read(cropped))
                {
                    Assert.Equal(format, bitmap.PixelFormat);
                    Assert.Equal(new Size(60, 30), bitmap.Size);
                    // Cropped (5, 5) is card (85, 95), outside the square.
                    Cards.AssertColor(Color.White, bitmap.GetPixel(5, 5));
                    // Cropped (40, 20) is card (120, 110), inside the square.
                    Cards.AssertColor(Color.Black, bitmap.GetPixel(40, 20));
                }
            }
        }
    }
}
