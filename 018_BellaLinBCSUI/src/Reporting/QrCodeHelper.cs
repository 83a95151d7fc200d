using System;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using QRCoder;
using Windows.Storage.Streams;

namespace BellaLin.BCS.UI.Reporting;

/// <summary>
/// Provides helpers for generating QR code images.
/// </summary>
public static class QrCodeHelper
{
    /// <summary>
    /// Creates a QR code image for the specified plain-text payload.
    /// </summary>
    /// <param name="text">The plain-text content to encode in the QR code.</param>
    /// <param name="pixelsPerModule">Controls how many pixels represent a single QR code element.</param>
    /// <returns>A task that resolves to a <see cref="BitmapImage" /> containing the QR code, or null when <paramref name="text"/> is empty.</returns>
    public static async Task<ImageSource?> CreateAsync(string text, int pixelsPerModule = 8)
    {
        // Whitespace-only text returns null too, not only empty text.
        if (String.IsNullOrWhiteSpace(text))
        {
            return null;
        }

        using var generator = new QRCodeGenerator();
        // Error correction level M tolerates roughly 15% damaged modules.
        var data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.M);
        var pngGenerator = new PngByteQRCode(data);
        // Each module becomes pixelsPerModule pixels square, so a 25-module code at the default 8
        // yields a 200-pixel image before quiet zone.
        var qrCodeBytes = pngGenerator.GetGraphic(pixelsPerModule);
        var image = new BitmapImage();
        using var stream = new InMemoryRandomAccessStream();
        await stream.WriteAsync(qrCodeBytes.AsBuffer());
        // Rewind to the start; after writing, the position is at the end and the bitmap would read
        // nothing.
        stream.Seek(0);
        await image.SetSourceAsync(stream);
        return image;
    }
}
