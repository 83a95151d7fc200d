/*
 * Produces a two-colour copy of a stored logo: every pixel that is exactly opaque white becomes
 * the chosen background, every other pixel becomes the foreground, and the result is saved as PNG
 * under the app data area. Convert turns a Windows.UI colour into a System.Drawing one.
 */
using System.Drawing;
using System.IO;
using System.Text.Json;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;

namespace BridgeTimerControls
{
    public class ColorChanger
    {
        private readonly string _logoSubFolder;

        public ColorChanger(string logoSubFolder = "")
        {
            _logoSubFolder = logoSubFolder ?? "";
        }

        public void ChangeLogoColor(Color newForeColor, Color newBackground, string fileName)
        {
            var logoFileLocation = Path.Combine(TimerRoot.LocalAppDataPath, "Bridgemate_logo_black.png");
            try

            {
                using var image = new Bitmap(logoFileLocation);

                // Only exact ARGB 255,255,255,255 counts as background, so anti-aliased or
                // transparent edge pixels take the foreground colour.
                var backgroundColor = System.Drawing.Color.FromArgb(255, 255, 255);
                // Change the color of each pixel in the image

                for (int x = 0; x < image.Width; x++)
                {
                    for (int y = 0; y < image.Height; y++)
                    {
                        var pixelColor = image.GetPixel(x, y);

                        var color = pixelColor == backgroundColor ? newBackground : newForeColor;
                       image.SetPixel(x, y, color);
                    }
                }
               
                var png_fileLocation = TimerRoot.LocalAppDataPathForFile(fileName, _logoSubFolder);
                image.Save(png_fileLocation, System.Drawing.Imaging.ImageFormat.Png);
            }
            catch (System.Exception ex)
            {
                // The source path is logged after the exception and the error is rethrown, so
                // callers still see the failure.
                BridgeTimerLogger.Error(ex);
                BridgeTimerLogger.Error(logoFileLocation);
                throw;
            }
        }

        public static Color Convert(Windows.UI.Color color)
        {
            // Alpha is dropped; FromArgb with three values always yields an opaque colour.
            return Color.FromArgb(color.R, color.G, color.B);
        }

        private static readonly ILoggingService BridgeTimerLogger = LoggingProvider.GetLogger("BridgeTimerLogger");
    }
}
