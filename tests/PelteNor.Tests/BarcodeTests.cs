/*
 * Each test draws barcodes through graphics.Barcode on a card from Cards.Open, renders the card
 * (or a stream), and decodes the result with ZXing, which must give back the text that was
 * encoded. The remaining tests check error types, the margin round trip and whether a font stays
 * usable after a draw.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;
using ZXing;

namespace PelteNor.Tests
{
    /// <summary>Barcodes through ZMotifGraphics.Barcode, read back with ZXing's reader.</summary>
    public class BarcodeTests
    {
        /// <summary>
        /// Decode returns null when it finds no symbol, so a missing barcode fails the caller's
        /// .Text access with a NullReferenceException. PossibleFormats limits the search to the one
        /// expected format.
        /// </summary>
        static Result read(Bitmap bitmap, BarcodeFormat format)
        {
            BarcodeReader reader = new BarcodeReader();
            reader.Options.PossibleFormats = new[] { format };
            reader.Options.TryHarder = true;
            return reader.Decode(bitmap);
        }

        [Fact]
        public void BarcodesOnTheCardReadBack()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                IBarcode barcode = graphics.Barcode;
                barcode.BarcodeType = Barcode.BarcodeTypeEnum.QRCode;
                barcode.ValueToEncode = "PELTENOR-QR-1";
                barcode.QRCodeProperties.ErrorCorrectionLevel = Barcode.QRCodeProps.ErrorCorrectionLevelEnum.H;
                // The QR code is drawn at 50,50, and the Code128 is drawn later at 500,300.
                barcode.DrawBarcode(50, 50, 0, 0, 0);
                barcode.BarcodeType = Barcode.BarcodeTypeEnum.Code128;
                barcode.ValueToEncode = "ID-0042";
                barcode.DrawBarcode(500, 300, 0, 0, Barcode.RotationTypeEnum.None, "DejaVu Sans", 8, ZMotifGraphics.FontTypeEnum.Regular, 0);
                using (Bitmap card = Cards.Create(graphics))
                {
                    // The card is split at x = 450 so that each crop holds exactly one symbol: the
                    // left crop is 450 wide and the right crop is 574 wide, for a total of 1024,
                    // the card's width.
                    using (Bitmap left = card.Clone(new Rectangle(0, 0, 450, 640), card.PixelFormat))
                        Assert.Equal("PELTENOR-QR-1", read(left, BarcodeFormat.QR_CODE).Text);
                    using (Bitmap right = card.Clone(new Rectangle(450, 0, 574, 640), card.PixelFormat))
                        Assert.Equal("ID-0042", read(right, BarcodeFormat.CODE_128).Text);
                    // Nothing dark may appear in the 40 by 40 corner, which lies above and to the
                    // left of the QR code drawn at 50,50.
                    Assert.Equal(0, Cards.Dark(card, new Rectangle(0, 0, 40, 40)));
                }
                // A cleared barcode starts again from the engine's defaults.
                barcode.ClearBarcode();
                // ClearBarcode replaces the object behind graphics.Barcode, so the reference taken
                // earlier is no longer the current one.
                Assert.NotSame(barcode, graphics.Barcode);
                Assert.Equal(string.Empty, graphics.Barcode.ValueToEncode);
            }
        }

        [Fact]
        public void BarcodeToStreamIsABmpThatReadsBack()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.Barcode.BarcodeType = Barcode.BarcodeTypeEnum.DataMatrix;
                graphics.Barcode.ValueToEncode = "DM 1234";
                graphics.Barcode.Rotation = Barcode.RotationTypeEnum.Degree90;
                // The stream is passed in as null and must come back as a MemoryStream; any other
                // type would make the cast on the next line throw.
                Stream stream = null;
                graphics.Barcode.DrawBarcodeToStream(ref stream);
                byte[] bytes = ((MemoryStream)stream).ToArray();
                // 'B' then 'M' are the first two bytes of a BMP file.
                Assert.Equal((byte)'B', bytes[0]);
                Assert.Equal((byte)'M', bytes[1]);
                using (Bitmap bitmap = Cards.Read(bytes))
                    Assert.Equal("DM 1234", read(bitmap, BarcodeFormat.DATA_MATRIX).Text);
            }
        }

        [Fact]
        public void ScaledAndSizedDrawsLandInTheirBox()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.Barcode.BarcodeType = Barcode.BarcodeTypeEnum.Ean13;
                graphics.Barcode.ValueToEncode = "5901234123457";
                // The first draw fills a 400 by 200 box at 100,100. The second draws a 200 by 100
                // box at 100,400 at scale 0.5, which should shrink it to 100 by 50.
                graphics.Barcode.DrawBarcode(100, 100, 400, 200, 0);
                graphics.Barcode.DrawBarcode(100, 400, 200, 100, 0.5f);
                using (Bitmap card = Cards.Create(graphics))
                {
                    // The crop ends at row 350, which takes in the full-size symbol (rows 100 to
                    // 300) but not the scaled one that starts at row 400.
                    using (Bitmap sized = card.Clone(new Rectangle(0, 0, 1024, 350), card.PixelFormat))
                        Assert.Equal("5901234123457", read(sized, BarcodeFormat.EAN_13).Text);
                    Assert.True(Cards.Dark(card, new Rectangle(100, 100, 400, 200)) > 1000);
                    // No ink may appear past x = 500, the right edge of the first box.
                    Assert.Equal(0, Cards.Dark(card, new Rectangle(501, 100, 200, 200)));
                    // For the scaled draw, x 201 to 301 must stay blank while the top 50 rows of x
                    // 100 to 200 carry ink. Half of 200 by 100 is 100 by 50.
                    Assert.Equal(0, Cards.Dark(card, new Rectangle(201, 400, 100, 100)));
                    Assert.True(Cards.Dark(card, new Rectangle(100, 400, 100, 50)) > 100);
                }
            }
        }

        [Fact]
        public void ValueInvalidForItsSymbologyThrowsArgumentException()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.Barcode.BarcodeType = Barcode.BarcodeTypeEnum.Ean13;
                graphics.Barcode.ValueToEncode = "NOT DIGITS";
                ArgumentException error = Assert.Throws<ArgumentException>(() => graphics.Barcode.DrawBarcode());
                // The error message must name the symbology.
                Assert.Contains("Ean13", error.Message);
                Stream stream = null;
                Assert.Throws<ArgumentException>(() => graphics.Barcode.DrawBarcodeToStream(ref stream));
                graphics.Barcode.BarcodeType = Barcode.BarcodeTypeEnum.Postnet;
                graphics.Barcode.ValueToEncode = "12345";
                // Postnet has no encoder behind it, so a drawing request gives
                // NotSupportedException rather than ArgumentException.
                Assert.Throws<NotSupportedException>(() => graphics.Barcode.DrawBarcode());
            }
        }

        [Fact]
        public void MarginsRoundTripInDeviceUnits()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                IBarcodeMargin margin = graphics.Barcode.BarcodeMarginProperties;
                margin.SetAll = 30;
                // Values are compared to six decimal places, so a small rounding in how the margin
                // is stored does not fail the test.
                Assert.Equal(30, margin.Left, 6);
                Assert.Equal(30, margin.Bottom, 6);
                // The arguments go left, top, right, bottom, the same order in which they are read
                // back on the next line.
                margin.SetMargins(10, 20, 30, 40);
                Assert.Equal(new[] { 10.0, 20.0, 30.0, 40.0 }, new[] { Math.Round(margin.Left, 6), Math.Round(margin.Top, 6), Math.Round(margin.Right, 6), Math.Round(margin.Bottom, 6) });
            }
        }

        [Fact]
        public void FontGivenToADrawStaysUsable()
        {
            using (ZMotifGraphics graphics = Cards.Open())
            {
                graphics.Barcode.BarcodeType = Barcode.BarcodeTypeEnum.Code39;
                graphics.Barcode.ValueToEncode = "ABC123";
                graphics.Barcode.DrawBarcode(50, 50, 0, 0, Barcode.RotationTypeEnum.None, "DejaVu Sans", 10, ZMotifGraphics.FontTypeEnum.Bold, 0);
                // The font from the previous draw is exposed as a System.Drawing.Font with the
                // size and style that were passed in.
                Font font = (Font)graphics.Barcode.Font;
                Assert.Equal(10f, font.Size);
                Assert.True(font.Bold);
                // This draw passes no font arguments, so it uses the font stored by the draw at
                // 607. It must still decode from the lower crop, which runs from row 250 to row
                // 640.
                graphics.Barcode.DrawBarcode(50, 300, 0, 0, 0);
                using (Bitmap card = Cards.Create(graphics))
                using (Bitmap lower = card.Clone(new Rectangle(0, 250, 1024, 390), card.PixelFormat))
                    Assert.Equal("ABC123", read(lower, BarcodeFormat.CODE_39).Text);
            }
        }
    }
}
