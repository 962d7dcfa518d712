/*
 * Each test drives ZMotifGraphics through its public calls as a caller would, renders the card
 * with the Cards helpers, and checks sizes, pixel formats, single pixels or dark counts in chosen
 * rectangles. Calls that take byte arrays by ref are tested on BMP bytes and read back as bitmaps.
 * Tests that write temporary files delete them in finally blocks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;
using Rib = PelteNor.ZMotifGraphics.RibbonTypeEnum;

namespace PelteNor.Tests
{
    /// <summary>One test for each public job, through ZMotifGraphics as a caller uses it.</summary>
    public class JobTests
    {
        [Fact]
        public void CanvasIsSizedByModelFilledAndCleared()
        {
            using (ZMotifGraphics graphics = new ZMotifGraphics())
            {
                // 0x0000FF is red as a BGR value.
                graphics.InitGraphics(ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries7, 0, 0, ZMotifGraphics.ImageOrientationEnum.Portrait, Rib.Color, 0x0000FF);
                using (Bitmap card = Cards.Create(graphics))
                {
                    // With ZXPSeries7 in portrait, the canvas is 640 wide and 1006 tall, with 24
                    // bits per pixel.
                    Assert.Equal(new Size(640, 1006), card.Size);
                    Assert.Equal(PixelFormat.Format24bppRgb, card.PixelFormat);
                    // The fill 0x0000FF, given as a BGR value, must come out red at the centre of
                    // the card.
                    Cards.AssertColor(Color.Red, card.GetPixel(320, 500));
                }
                // The normal end of a card: clear, then start the next one.
                graphics.ClearGraphics();
                // This overload takes an explicit width and height and no fill colour; the check
                // below expects a white background.
                graphics.InitGraphics(500, 300, ZMotifGraphics.ImageOrientationEnum.Landscape, Rib.Color);
                using (Bitmap card = Cards.Create(graphics))
                {
                    Assert.Equal(new Size(500, 300), card.Size);
                    Cards.AssertColor(Color.White, card.GetPixel(250, 150));
                }
                // CloseGraphics runs before the using block disposes the instance, so both must be
                // allowed in that order.
                graphics.CloseGraphics();
            }
        }

        [Fact]
        public void TextIsDrawnWhereAsked()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                int black = Cards.Color(graphics, "Black");
                // Rendering settings are set before the draws so that they apply to all three
                // strings.
                graphics.TextRendering = ZMotifGraphics.TextRenderingEnum.AntiAliasGridFit;
                graphics.TextContast = 6;
                graphics.DrawTextString(20, 20, "WIDE TEXT", "DejaVu Sans", 14, ZMotifGraphics.FontTypeEnum.Bold, black);
                graphics.DrawTextString(20, 300, 90, "ROTATED", "DejaVu Sans", 14, ZMotifGraphics.FontTypeEnum.Regular, black);
                graphics.DrawTextRect(500, 20, 400, 100, ZMotifGraphics.TextAlignmentEnum.Far, "RIGHT", "DejaVu Sans", 14, ZMotifGraphics.FontTypeEnum.Regular, black);
                using (Bitmap card = Cards.Create(graphics))
                {
                    Assert.True(Cards.Dark(card, new Rectangle(20, 20, 400, 80)) > 200);
                    // Turned a quarter: taller than wide.
                    Assert.True(Cards.Dark(card, new Rectangle(20, 300, 100, 300)) > 200);
                    // With Far alignment in a 400 wide box starting at x = 500, the left 150
                    // pixels (x 500 to 650) stay empty and the ink lands between x 750 and 900.
                    Assert.Equal(0, Cards.Dark(card, new Rectangle(500, 20, 150, 100)));
                    Assert.True(Cards.Dark(card, new Rectangle(750, 20, 150, 100)) > 100);
                }
            }
        }

        [Fact]
        public void ShapesAreDrawnInTheirColours()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.DrawFillRectangle(10, 10, 100, 100, Cards.Color(graphics, "Red"));
                graphics.DrawFillRoundedRectangle(200, 10, 100, 100, 30, Cards.Color(graphics, "Blue"));
                graphics.DrawFillEllipse(400, 10, 100, 100, Cards.Color(graphics, "Lime"));
                graphics.DrawRectangle(10, 200, 100, 100, 6, Cards.Color(graphics, "Black"));
                graphics.DrawRoundedRectangle(200, 200, 100, 100, 20, 6, Cards.Color(graphics, "Black"));
                graphics.DrawEllipse(400, 200, 100, 100, 6, Cards.Color(graphics, "Black"));
                graphics.DrawLine(600, 250, 900, 250, Cards.Color(graphics, "Black"), 6);
                using (Bitmap card = Cards.Create(graphics))
                {
                    Cards.AssertColor(Color.Red, card.GetPixel(60, 60));
                    Cards.AssertColor(Color.Blue, card.GetPixel(250, 60));
                    // 203,13 lies in the corner that the rounding cuts away, so it stays white.
                    Cards.AssertColor(Color.White, card.GetPixel(203, 13));
                    Cards.AssertColor(Color.Lime, card.GetPixel(450, 60));
                    // The circle at 400,10 with size 100 has its centre at 450,60 and radius 50.
                    // The point 405,15 is about 63.6 from the centre, so it is outside and stays
                    // white.
                    Cards.AssertColor(Color.White, card.GetPixel(405, 15));
                    // x = 10 lies on the 6 pixel outline of the rectangle, while 60,250 is inside
                    // the rectangle and stays white.
                    Cards.AssertColor(Color.Black, card.GetPixel(10, 250));
                    Cards.AssertColor(Color.White, card.GetPixel(60, 250));
                    Cards.AssertColor(Color.Black, card.GetPixel(250, 200));
                    Cards.AssertColor(Color.Black, card.GetPixel(450, 200));
                    // The 6 pixel line along y = 250 covers 750,250.
                    Cards.AssertColor(Color.Black, card.GetPixel(750, 250));
                }
            }
        }

        [Fact]
        public void ImagesArePlacedSizedAndRotated()
        {
            string path = Path.Combine(Path.GetTempPath(), "peltenor-image.bmp");
            // A 40 by 20 red bitmap is written to a temporary path for ImageFileToByteArray to
            // read.
            File.WriteAllBytes(path, Cards.Image(40, 20, Color.Red));
            try
            {
                using (ZMotifGraphics graphics = Cards.Open())
                {
                    byte[] image = graphics.ImageFileToByteArray(path);
                    using (Bitmap decoded = (Bitmap)graphics.ImageFromByteArray(ref image))
                        Assert.Equal(new Size(40, 20), decoded.Size);
                    // The image is stretched to cover x 100 to 180 and y 100 to 140. So 175,135 is
                    // inside and red, and 185,145 is outside and white.
                    graphics.DrawImage(ref image, 100, 100, 80, 40, 0);
                    // LowerRight placement puts the image against the card's bottom-right corner,
                    // which the check at 1014,630 relies on.
                    graphics.DrawImage(ref image, ZMotifGraphics.ImagePositionEnum.LowerRight, 0, 0, 50);
                    graphics.ImageRotation = ZMotifGraphics.RotationTypeEnum.Rotate90FlipNone;
                    // ImageRotation applies to later draws. A size of 0,0 keeps the natural 40 by
                    // 20, which becomes 20 by 40 after the turn, covering x 300 to 320 and y 100
                    // to 140. So 310,135 is red and 330,105 is white.
                    graphics.DrawImage(ref image, 300, 100, 0, 0, 0);
                    using (Bitmap card = Cards.Create(graphics))
                    {
                        Cards.AssertColor(Color.Red, card.GetPixel(175, 135));
                        Cards.AssertColor(Color.White, card.GetPixel(185, 145));
                        // Half opacity over white.
                        Cards.AssertColor(Color.FromArgb(255, 127, 127), card.GetPixel(1014, 630), 2);
                        Cards.AssertColor(Color.Red, card.GetPixel(310, 135));
                        Cards.AssertColor(Color.White, card.GetPixel(330, 105));
                    }
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ColourAdjustmentsApplyInCreateBitmap()
        {
            Color plain, brighter, grey;
            // Each case uses its own instance, so adjustments from one case cannot reach the next.
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.DrawFillRectangle(0, 0, 100, 100, Cards.Color(graphics, "Gray"));
                using (Bitmap card = Cards.Create(graphics))
                    plain = card.GetPixel(50, 50);
            }
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.DrawFillRectangle(0, 0, 100, 100, Cards.Color(graphics, "Gray"));
                graphics.AdjustBrightness(20);
                graphics.AdjustContrast(5);
                graphics.AdjustGamma(5);
                using (Bitmap card = Cards.Create(graphics))
                    brighter = card.GetPixel(50, 50);
            }
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.DrawFillRectangle(0, 0, 100, 100, Cards.Color(graphics, "Red"));
                // With these weights, pure red 255,0,0 gives about 0.299 × 255 = 76.2, inside the
                // range of 70 to 82 checked below.
                graphics.ConvertToGrayScale(0.299f, 0.587f, 0.114f);
                using (Bitmap card = Cards.Create(graphics))
                    grey = card.GetPixel(50, 50);
            }
            // A new instance after a disposed one starts from the identity matrix.
            using (ZMotifGraphics graphics = new ZMotifGraphics())
                graphics.RotateHue(90);
            Assert.True(brighter.R > plain.R + 20, string.Format("{0} not brighter than {1}", brighter, plain));
            Assert.Equal(grey.R, grey.G);
            Assert.Equal(grey.R, grey.B);
            Assert.InRange(grey.R, 70, 82);
        }

        [Fact]
        public void OperationsOnBmpBytes()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                // The red rectangle covers x 100 to 300 and y 100 to 200 on the 1024 by 640 card.
                graphics.DrawFillRectangle(100, 100, 200, 100, Cards.Color(graphics, "Red"));
                byte[] card = Cards.Bytes(graphics);

                byte[] grey = null;
                // The result comes back through the null ref array. 150,150 lies inside the red
                // area, so it must be grey with equal channels and darker than white.
                graphics.ConvertToGrayScale(card, ref grey);
                using (Bitmap bitmap = Cards.Read(grey))
                {
                    Color pixel = bitmap.GetPixel(150, 150);
                    Assert.True(pixel.R == pixel.G && pixel.G == pixel.B && pixel.R < 200, pixel.ToString());
                }

                byte[] cropped = null;
                // The crop covers x 90 to 130 and y 90 to 120. Its pixel 5,5 maps to 95,95,
                // outside the red, so it is white; 20,20 maps to 110,110, inside the red.
                graphics.CropImage(ref card, 90, 90, 40, 30, ref cropped);
                using (Bitmap bitmap = Cards.Read(cropped))
                {
                    Assert.Equal(new Size(40, 30), bitmap.Size);
                    Cards.AssertColor(Color.White, bitmap.GetPixel(5, 5));
                    Cards.AssertColor(Color.Red, bitmap.GetPixel(20, 20));
                }
                byte[] argb = Cards.Image(41, 40, Color.Red, PixelFormat.Format32bppArgb);
                // On a 32 bpp ARGB source, the last pixel of the 31 by 30 crop, 30,29, maps to
                // source pixel 35,34 and must still be red.
                graphics.CropImage(ref argb, 5, 5, 31, 30, ref cropped);
                using (Bitmap bitmap = Cards.Read(cropped))
                {
                    Assert.Equal(new Size(31, 30), bitmap.Size);
                    Cards.AssertColor(Color.Red, bitmap.GetPixel(30, 29));
                }

                // SharpenImage works through a ref array, so a copy is passed to keep card's bytes
                // unchanged.
                byte[] sharpened = (byte[])card.Clone();
                graphics.SharpenImage(ref sharpened, 50);
                using (Bitmap bitmap = Cards.Read(sharpened))
                {
                    Assert.Equal(new Size(1024, 640), bitmap.Size);
                    // 200,150 is at least 50 pixels from every edge of the red rectangle, so
                    // sharpening must leave it pure red.
                    Cards.AssertColor(Color.Red, bitmap.GetPixel(200, 150));
                }
            }
        }

        [Theory]
        [InlineData(ZMotifGraphics.MonochromeConversion.None)]
        [InlineData(ZMotifGraphics.MonochromeConversion.Diffusion)]
        [InlineData(ZMotifGraphics.MonochromeConversion.HalfTone_8x8)]
        [InlineData(ZMotifGraphics.MonochromeConversion.HalfTone_6x6)]
        public void MonoRibbonGivesOneBitCard(ZMotifGraphics.MonochromeConversion conversion)
        {
            // A MonoK ribbon must give a 1 bpp card for every conversion mode.
            using (ZMotifGraphics graphics = Cards.Open(Rib.MonoK))
            {
                graphics.MonoImageConversion = conversion;
                graphics.DrawFillRectangle(0, 0, 200, 200, Cards.Color(graphics, "Black"));
                using (Bitmap card = Cards.Create(graphics))
                {
                    Assert.Equal(PixelFormat.Format1bppIndexed, card.PixelFormat);
                    Assert.Equal(new Size(1024, 640), card.Size);
                    // A fully black block and a blank area must survive every dither: 40000 dark
                    // pixels in the 200 by 200 block and none in the blank area.
                    Assert.Equal(200 * 200, Cards.Dark(card, new Rectangle(0, 0, 200, 200)));
                    Assert.Equal(0, Cards.Dark(card, new Rectangle(400, 300, 200, 200)));
                }
            }
        }

        [Theory]
        [InlineData(ZMotifGraphics.MonochromeConversion.None)]
        [InlineData(ZMotifGraphics.MonochromeConversion.Diffusion)]
        [InlineData(ZMotifGraphics.MonochromeConversion.HalfTone_8x8)]
        public void GrayRibbonGivesEightBitGreyCard(ZMotifGraphics.MonochromeConversion conversion)
        {
            // A GrayDye ribbon gives an 8 bpp indexed card whose palette entry i is the grey
            // i,i,i.
            using (ZMotifGraphics graphics = Cards.Open(Rib.GrayDye))
            {
                graphics.MonoImageConversion = conversion;
                graphics.DrawFillRectangle(0, 0, 200, 200, Cards.Color(graphics, "Red"));
                graphics.DrawFillRectangle(200, 0, 200, 200, Cards.Color(graphics, "Black"));
                graphics.DrawFillRectangle(400, 0, 100, 100, Cards.Color(graphics, "Lime"));
                byte[] data = Cards.Bytes(graphics);
                using (Bitmap card = Cards.Read(data))
                {
                    Assert.Equal(PixelFormat.Format8bppIndexed, card.PixelFormat);
                    Assert.Equal(256, card.Palette.Entries.Length);
                    for (int i = 0; i < 256; i++)
                        Assert.Equal(Color.FromArgb(i, i, i).ToArgb(), card.Palette.Entries[i].ToArgb());
                    Assert.Equal(40000, Cards.Dark(card, new Rectangle(200, 0, 200, 200)));
                    Assert.Equal(0, Cards.Dark(card, new Rectangle(500, 300, 200, 200)));
                }
                if (conversion == ZMotifGraphics.MonochromeConversion.None)
                {
                    // The palette index is the grey value: red 76, lime 150, white 255.
                    int offset = BitConverter.ToInt32(data, 10), stride = 1024;
                    Assert.Equal(255, data[offset + 100 * stride + 600]);
                    Assert.Equal(76, data[offset + (639 - 100) * stride + 100]);
                    // Lime gives 0.587 × 255 ≈ 149.7, so either 149 or 150 is accepted.
                    Assert.InRange(data[offset + (639 - 50) * stride + 450], 149, 150);
                }
            }
        }

        [Fact]
        public void BlackTextIsExtractedFromTheColourCard()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.DrawFillRectangle(0, 0, 300, 300, Cards.Color(graphics, "Yellow"));
                graphics.DrawTextString(20, 100, "BLACK", "DejaVu Sans", 20, ZMotifGraphics.FontTypeEnum.Bold, Cards.Color(graphics, "Black"));
                byte[] card = Cards.Bytes(graphics);
                byte[] colour = null, black = null;
                // At levels of 30, a pixel goes to the black card only if its red, green and blue
                // are each 30 or less.
                graphics.SetBlackExtractionLevels(30, 30, 30);
                graphics.ExtractBlackData(ref card, ref colour, ref black);
                using (Bitmap blackCard = Cards.Read(black))
                using (Bitmap colourCard = Cards.Read(colour))
                {
                    Assert.Equal(PixelFormat.Format1bppIndexed, blackCard.PixelFormat);
                    Rectangle text = new Rectangle(20, 100, 280, 100);
                    // The text rectangle must yield more than 500 dark pixels on the 1 bpp black
                    // card, while the yellow rows above it yield none.
                    Assert.True(Cards.Dark(blackCard, text) > 500);
                    Assert.Equal(0, Cards.Dark(blackCard, new Rectangle(0, 0, 300, 90)));
                    // Anti-aliased edges above the level stay colour; nothing black does.
                    for (int y = text.Top; y < text.Bottom; y++)
                        for (int x = text.Left; x < text.Right; x++)
                        {
                            Color pixel = colourCard.GetPixel(x, y);
                            Assert.False(pixel.R <= 30 && pixel.G <= 30 && pixel.B <= 30, pixel.ToString());
                        }
                    // The yellow background must stay in the colour card.
                    Cards.AssertColor(Color.Yellow, colourCard.GetPixel(10, 10));
                }
            }
        }

        [Fact]
        public void HalfPanelSplitsColourFromBlack()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.DrawFillRectangle(100, 100, 200, 200, Cards.Color(graphics, "Red"));
                graphics.DrawFillRectangle(800, 100, 100, 100, Cards.Color(graphics, "Black"));
                byte[] card = Cards.Bytes(graphics);
                byte[] colour = null, black = null;
                // The red square must stay in the colour card only, and the black square at 800 to
                // 900 must move to the black card only.
                graphics.ExtractHalfPanelData(ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries3, ref card, ref colour, ref black);
                using (Bitmap colourCard = Cards.Read(colour))
                using (Bitmap blackCard = Cards.Read(black))
                {
                    Cards.AssertColor(Color.Red, colourCard.GetPixel(200, 200));
                    Cards.AssertColor(Color.White, colourCard.GetPixel(850, 150));
                    Cards.AssertColor(Color.White, blackCard.GetPixel(200, 200));
                    Cards.AssertColor(Color.Black, blackCard.GetPixel(850, 150));
                }
            }
            // A card with no colour leaves the colour region blank.
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.DrawFillRectangle(0, 100, 100, 100, Cards.Color(graphics, "Black"));
                byte[] card = Cards.Bytes(graphics);
                byte[] colour = null, black = null;
                // A card with only a black square must leave the colour card with no dark pixels
                // there, while the black card gets all 10000 pixels of that square.
                graphics.ExtractHalfPanelData(ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries3, ref card, ref colour, ref black);
                using (Bitmap colourCard = Cards.Read(colour))
                using (Bitmap blackCard = Cards.Read(black))
                {
                    Assert.Equal(0, Cards.Dark(colourCard, new Rectangle(0, 100, 100, 100)));
                    Assert.Equal(100 * 100, Cards.Dark(blackCard, new Rectangle(0, 100, 100, 100)));
                }
            }
        }

        [Fact]
        public void ProfileFileCarriesTheAdjustments()
        {
            string path = Path.Combine(Path.GetTempPath(), "peltenor-profile.xml");
            Color saved, loaded;
            try
            {
                using (ZMotifGraphics graphics = Cards.Open())
                {
                    graphics.DrawFillRectangle(0, 0, 100, 100, Cards.Color(graphics, "Gray"));
                    graphics.AdjustBrightness(15);
                    graphics.AdjustColorScale(10, -5, 0);
                    graphics.RotateHue(90);
                    // The profile is saved after all three adjustments, so it must carry each of
                    // them.
                    graphics.SaveImageProfile(path);
                    using (Bitmap card = Cards.Create(graphics))
                        saved = card.GetPixel(50, 50);
                }
                using (ZMotifGraphics graphics = Cards.Open())
                {
                    graphics.DrawFillRectangle(0, 0, 100, 100, Cards.Color(graphics, "Gray"));
                    graphics.LoadImageProfile(path);
                    using (Bitmap card = Cards.Create(graphics))
                        loaded = card.GetPixel(50, 50);
                }
                // The adjusted pixel must differ from plain Gray; otherwise matching it after
                // loading would prove nothing.
                Assert.NotEqual(Color.Gray.ToArgb(), saved.ToArgb());
                // The fresh instance must reproduce the saved colour within 1 on each channel from
                // the profile alone.
                Cards.AssertColor(saved, loaded, 1);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ColourProfileIsCheckedAndSkippedForOneBitCards()
        {
            using (ZMotifGraphics graphics = Cards.Open(Rib.MonoK))
            {
                // A profile path that does not exist raises ArgumentException when the profile is
                // applied directly.
                Assert.Throws<ArgumentException>(() => graphics.ApplyColorProfile("/no/such/profile.icc", new byte[1]));
                // A one-bit card has no colour to profile.
                graphics.ColorProfile = "/no/such/profile.icc";
                // The same bad path set on ColorProfile must not stop CreateBitmap on a MonoK
                // card, which still comes out 1 bpp.
                using (Bitmap card = Cards.Create(graphics))
                    Assert.Equal(PixelFormat.Format1bppIndexed, card.PixelFormat);
            }
        }

        [Fact]
        public void ColourValues()
        {
            using (ZMotifGraphics graphics = new ZMotifGraphics())
            {
                // IntegerFromColor gives ARGB with alpha FF, so red is 0xFFFF0000, unlike the BGR
                // fill value given to InitGraphics.
                Assert.Equal(unchecked((int)0xFFFF0000), graphics.IntegerFromColor(Color.Red));
                // Names are matched without regard to case: "forestgreen" gives the ForestGreen
                // value.
                Assert.Equal(unchecked((int)0xFF228B22), graphics.IntegerFromColorName("forestgreen"));
                Assert.Throws<ArgumentException>(() => graphics.IntegerFromColorName("NoSuchColour"));
                // An unknown name throws ArgumentException, but an empty name throws
                // ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => graphics.IntegerFromColorName(""));
            }
        }

        [Fact]
        public void Version()
        {
            using (ZMotifGraphics graphics = new ZMotifGraphics())
            {
                byte major, minor, build, revision;
                graphics.GetSDKVersion(out major, out minor, out build, out revision);
                Assert.Equal(new byte[] { 1, 8, 53, 123 }, new[] { major, minor, build, revision });
                string product;
                graphics.GetSDKProductVersion(out product);
                // The third part of the product string, 4553, cannot equal the build byte, because
                // a byte stops at 255.
                Assert.Equal("1.8.4553.123", product);
            }
        }

        [Fact]
        public void PictureFromBmpBytes()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                byte[] card = Cards.Bytes(graphics);
                // The result is an object and is cast to System.Drawing.Image to read its size.
                System.Drawing.Image picture = (System.Drawing.Image)graphics.IPictureFromByteArray(ref card);
                Assert.Equal(new Size(1024, 640), picture.Size);
                byte[] none = null;
                // A null array throws ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => graphics.IPictureFromByteArray(ref none));
            }
        }
    }
}
