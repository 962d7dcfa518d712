/*
 * Stand-in for the Windows GDI calls of src/Win32.cs (gdi32.dll and user32.dll), which these
 * machines cannot have. PelteNor.dll.config maps both names to this library under Mono.
 *
 * Under Mono a Bitmap's GetHbitmap() hands out a libgdiplus GpBitmap and Image.FromHbitmap
 * clones one, so the "bitmaps" here are GpBitmaps: CreateDIBSection makes an indexed one with the
 * colour table as its palette, a DC only remembers the bitmap selected into it, and BitBlt copies
 * the source into the destination, each pixel to the nearest palette entry.
 * Only the functions that Image.ConvertToBpp calls are here.
 */
#include <stdint.h>
#include <stdlib.h>

typedef void GpBitmap;
typedef struct { int X, Y, Width, Height; } GpRect;
typedef struct { uint32_t Flags, Count, Entries[256]; } ColorPalette;
/* GDI+'s six fields; libgdiplus writes more behind them, hence the room. */
typedef struct { uint32_t Width, Height; int32_t Stride, PixelFormat; uint8_t *Scan0; uintptr_t Reserved; uint8_t more[256]; } BitmapData;
typedef struct {
    uint32_t biSize; int32_t biWidth, biHeight; int16_t biPlanes, biBitCount;
    uint32_t biCompression, biSizeImage; int32_t biXPelsPerMeter, biYPelsPerMeter;
    uint32_t biClrUsed, biClrImportant, cols[256];
} BITMAP_INFO;
typedef struct { GpBitmap *selected; } DC;

enum { LockRead = 1, LockWrite = 2 };
enum { Format1bppIndexed = 0x30101, Format8bppIndexed = 0x30803, Format32bppArgb = 0x26200A };

int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, uint8_t *scan0, GpBitmap **bitmap);
int GdipBitmapLockBits(GpBitmap *bitmap, const GpRect *rect, unsigned flags, int format, BitmapData *data);
int GdipBitmapUnlockBits(GpBitmap *bitmap, BitmapData *data);
int GdipGetImagePaletteSize(GpBitmap *image, int *size);
int GdipGetImagePalette(GpBitmap *image, ColorPalette *palette, int size);
int GdipSetImagePalette(GpBitmap *image, const ColorPalette *palette);
int GdipGetImagePixelFormat(GpBitmap *image, int *format);
int GdipDisposeImage(GpBitmap *image);

static DC screen;

void *GetDC(void *hwnd) { return &screen; }

int ReleaseDC(void *hwnd, void *hdc) { return 1; }

void *CreateCompatibleDC(void *hdc) { return calloc(1, sizeof(DC)); }

int DeleteDC(void *hdc)
{
    if (hdc == NULL || hdc == &screen)
        return 0;
    free(hdc);
    return 1;
}

void *SelectObject(void *hdc, void *obj)
{
    GpBitmap *previous = ((DC *)hdc)->selected;
    ((DC *)hdc)->selected = obj;
    return previous;
}

int DeleteObject(void *obj) { return obj != NULL && GdipDisposeImage(obj) == 0; }

/* A 1 or 8 bpp bitmap whose palette is the colour table; bits is not handed out. */
void *CreateDIBSection(void *hdc, const BITMAP_INFO *bmi, unsigned usage, void **bits, void *section, unsigned offset)
{
    GpBitmap *bitmap = NULL;
    ColorPalette palette;
    int height = bmi->biHeight < 0 ? -bmi->biHeight : bmi->biHeight;
    int format = bmi->biBitCount == 1 ? Format1bppIndexed : Format8bppIndexed;
    uint32_t i;
    if (bits != NULL)
        *bits = NULL;
    if ((bmi->biBitCount != 1 && bmi->biBitCount != 8) ||
        GdipCreateBitmapFromScan0(bmi->biWidth, height, 0, format, NULL, &bitmap) != 0)
        return NULL;
    palette.Flags = 0;
    palette.Count = bmi->biClrUsed ? bmi->biClrUsed : 1u << bmi->biBitCount;
    for (i = 0; i < palette.Count && i < 256; i++)
        palette.Entries[i] = 0xFF000000u | (bmi->cols[i] & 0xFFFFFFu); /* RGBQUAD: blue low */
    GdipSetImagePalette(bitmap, &palette);
    return bitmap;
}

static uint32_t nearest(const ColorPalette *palette, uint32_t argb)
{
    uint32_t i, best = 0;
    long bestDistance = -1;
    for (i = 0; i < palette->Count; i++)
    {
        long dr = (long)((argb >> 16) & 0xFF) - ((palette->Entries[i] >> 16) & 0xFF);
        long dg = (long)((argb >> 8) & 0xFF) - ((palette->Entries[i] >> 8) & 0xFF);
        long db = (long)(argb & 0xFF) - (palette->Entries[i] & 0xFF);
        long distance = dr * dr + dg * dg + db * db;
        if (bestDistance < 0 || distance < bestDistance)
        {
            bestDistance = distance;
            best = i;
        }
    }
    return best;
}

int BitBlt(void *hdcDst, int xDst, int yDst, int w, int h, void *hdcSrc, int xSrc, int ySrc, int rop)
{
    GpBitmap *dst = ((DC *)hdcDst)->selected, *src = ((DC *)hdcSrc)->selected;
    GpRect srcRect = { xSrc, ySrc, w, h }, dstRect = { xDst, yDst, w, h };
    BitmapData in, out;
    ColorPalette palette;
    int format, size, x, y;
    uint32_t last = 0, lastIndex = 0;
    if (src == NULL || dst == NULL || GdipGetImagePixelFormat(dst, &format) != 0 ||
        (format != Format1bppIndexed && format != Format8bppIndexed) ||
        GdipGetImagePaletteSize(dst, &size) != 0 || size > (int)sizeof(palette) ||
        GdipGetImagePalette(dst, &palette, size) != 0)
        return 0;
    if (GdipBitmapLockBits(src, &srcRect, LockRead, Format32bppArgb, &in) != 0)
        return 0;
    if (GdipBitmapLockBits(dst, &dstRect, LockRead | LockWrite, format, &out) != 0)
    {
        GdipBitmapUnlockBits(src, &in);
        return 0;
    }
    lastIndex = nearest(&palette, last);
    for (y = 0; y < h; y++)
    {
        const uint32_t *from = (const uint32_t *)(in.Scan0 + (long)y * in.Stride);
        uint8_t *to = out.Scan0 + (long)y * out.Stride;
        for (x = 0; x < w; x++)
        {
            if (from[x] != last)
            {
                last = from[x];
                lastIndex = nearest(&palette, last);
            }
            if (format == Format8bppIndexed)
                to[x] = (uint8_t)lastIndex;
            else if (lastIndex)
                to[x / 8] |= (uint8_t)(0x80 >> (x % 8));
            else
                to[x / 8] &= (uint8_t)~(0x80 >> (x % 8));
        }
    }
    GdipBitmapUnlockBits(dst, &out);
    GdipBitmapUnlockBits(src, &in);
    return 1;
}
