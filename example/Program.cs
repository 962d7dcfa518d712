/*
 * Draws an ID card twice and saves the second drawing. The first drawing has no picture, and its
 * BMP-style bytes become the picture placed on the card that is written to the first path. An
 * optional second path gets the same card drawn on a MonoK ribbon with diffusion conversion. Each
 * drawing opens and disposes its own ZMotifGraphics, so no settings carry over from one card to
 * the next.
 */
using System;
using System.IO;
using PelteNor;

namespace Example
{
    /// <summary>
    /// Writes a colour card to the first path and the same card on a mono ribbon to the second.
    /// Usage: mono Example.exe card.bmp [mono.bmp]
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // With no output path the program returns exit code 1 before it draws anything.
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Example.exe card.bmp [mono.bmp]");
                return 1;
            }
            // The card drawn here has no picture. Its bytes are then drawn, scaled into a 300 by
            // 190 box, on every card that is written.
            byte[] logo = drawCard(null, ZMotifGraphics.RibbonTypeEnum.Color, ZMotifGraphics.MonochromeConversion.None);
            File.WriteAllBytes(args[0], drawCard(logo, ZMotifGraphics.RibbonTypeEnum.Color, ZMotifGraphics.MonochromeConversion.None));
            Console.WriteLine("wrote " + args[0]);
            if (args.Length > 1)
            {
                // The same picture bytes are reused here; only the ribbon and the monochrome
                // conversion differ from the colour card.
                File.WriteAllBytes(args[1], drawCard(logo, ZMotifGraphics.RibbonTypeEnum.MonoK, ZMotifGraphics.MonochromeConversion.Diffusion));
                Console.WriteLine("wrote " + args[1]);
            }
            return 0;
        }

        static byte[] drawCard(byte[] image, ZMotifGraphics.RibbonTypeEnum ribbon, ZMotifGraphics.MonochromeConversion conversion)
        {
            using (ZMotifGraphics graphics = new ZMotifGraphics())
            {
                // A fill of 0xFFFFFF gives white in either byte order, because all three channels
                // are equal.
                graphics.InitGraphics(ZMotifGraphics.PrinterModelTypeEnum.ZXPSeries3, 0, 0, ZMotifGraphics.ImageOrientationEnum.Landscape, ribbon, 0xFFFFFF);
                graphics.MonoImageConversion = conversion;
                int navy = graphics.IntegerFromColorName("Navy");
                graphics.DrawFillRoundedRectangle(20, 20, 984, 120, 20, navy);
                graphics.DrawTextString(50, 40, "PelteNor ID Card", "DejaVu Sans", 24, ZMotifGraphics.FontTypeEnum.Bold, graphics.IntegerFromColorName("White"));
                graphics.DrawEllipse(60, 200, 200, 260, 4, navy);
                // A null image skips the picture, which is what the first call in Main relies on.
                if (image != null)
                    graphics.DrawImage(ref image, 320, 200, 300, 190, 0);
                // The barcode type and value must be set before DrawBarcode, which draws whatever
                // the Barcode object holds at that moment.
                graphics.Barcode.BarcodeType = Barcode.BarcodeTypeEnum.Code128;
                graphics.Barcode.ValueToEncode = "ID-0042";
                graphics.Barcode.DrawBarcode(320, 430, 0, 0, 0);
                // CreateBitmap returns the bytes that Main writes to disk; the length it reports
                // is not used.
                int length;
                return graphics.CreateBitmap(out length);
            }
        }
    }
}
