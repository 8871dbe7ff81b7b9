using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using _obreto.Helpers;
using Xunit;

namespace Security.Tests
{
    public class ImageHelperTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own temp folder, and
        /// Dispose removes it recursively.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static Bitmap Filled(int width, int height, Color color)
        {
            var bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(color);
            }
            return bitmap;
        }

        private static void AssertGray(Color pixel)
        {
            // Pure red has luminance 0.3 * 255 = 77 on every channel.
            Assert.InRange(pixel.R, 65, 90);
            Assert.InRange(pixel.G, 65, 90);
            Assert.InRange(pixel.B, 65, 90);
        }

        [Fact]
        public void CompressAnyImage_FromFile_WritesGrayscaleJpeg_ZeroKeepsThatSide()
        {
            var source = Path.Combine(folder, "red.png");
            var export = Path.Combine(folder, "red.jpg");
            using (var red = Filled(80, 60, Color.Red))
            {
                red.Save(source, ImageFormat.Png);
            }

            // Width 40 with height 0 gives 40x60, not 40x30, so the zero side keeps the source
            // size instead of scaling in proportion.
            ImageHelper.CompressAnyImage(source, export, 90L, 40, 0, true);

            using (var result = new Bitmap(export))
            {
                Assert.Equal(ImageFormat.Jpeg.Guid, result.RawFormat.Guid);
                Assert.Equal(new Size(40, 60), result.Size);
                // The sample comes from the centre, away from the edges of the image.
                AssertGray(result.GetPixel(20, 30));
            }
            // GetEncoder finds the installed encoder for a format, or null when there is none.
            Assert.Equal("image/jpeg", ImageHelper.GetEncoder(ImageFormat.Jpeg).MimeType);
            // Icon can be decoded but not encoded.
            Assert.Null(ImageHelper.GetEncoder(ImageFormat.Icon));
        }

        [Fact]
        public void CompressAnyImage_FromImage_KeepsColourUnlessGrayscale()
        {
            var colour = Path.Combine(folder, "colour.jpg");
            var gray = Path.Combine(folder, "gray.jpg");
            using (var red = Filled(80, 60, Color.Red))
            {
                ImageHelper.CompressAnyImage(red, colour, 90L, 0, 0, false);
                // Width 0 and height 30 give 80x30.
                ImageHelper.CompressAnyImage(red, gray, 90L, 0, 30, true);
            }

            using (var result = new Bitmap(colour))
            {
                Assert.Equal(new Size(80, 60), result.Size);
                // With no grayscale, red stays high and green stays low, within JPEG tolerance.
                Assert.InRange(result.GetPixel(40, 30).R, 230, 255);
                Assert.InRange(result.GetPixel(40, 30).G, 0, 30);
            }
            using (var result = new Bitmap(gray))
            {
                Assert.Equal(new Size(80, 30), result.Size);
                AssertGray(result.GetPixel(40, 15));
            }
        }

        [Fact]
        public void AddWatermarkWithTextOutline_DrawsWatermarkColourOverOutline_AndFitsTinyImages()
        {
            // Color.Gray is 128 on every channel, so the background passes neither the white nor
            // the black threshold.
            using (var image = Filled(600, 600, Color.Gray))
            {
                ImageHelper.AddWatermarkWithTextOutline(image, "EVIDENCE");

                int white = 0, black = 0;
                for (int y = 0; y < image.Height; y++)
                    for (int x = 0; x < image.Width; x++)
                    {
                        var pixel = image.GetPixel(x, y);
                        if (pixel.R > 230 && pixel.G > 230 && pixel.B > 230) white++;
                        if (pixel.R < 25 && pixel.G < 25 && pixel.B < 25) black++;
                    }

                // The text (white) lies on top of its thin outline (black).
                Assert.True(black > 0, "no outline drawn");
                Assert.True(white > black, $"white {white} is not more than black {black}");
            }

            // This only checks that a 10x10 image does not throw.
            using (var tiny = Filled(10, 10, Color.Gray))
            {
                ImageHelper.AddWatermarkWithTextOutline(tiny, "X");
            }
        }

        [Fact]
        public void ConvertBitmapToBase64_GivesPngWithTheSamePixels()
        {
            // A null bitmap gives null rather than an empty string.
            Assert.Null(ImageHelper.ConvertBitmapToBase64(null));

            using (var bitmap = Filled(3, 2, Color.FromArgb(255, 10, 20, 30)))
            using (var stream = new MemoryStream(Convert.FromBase64String(ImageHelper.ConvertBitmapToBase64(bitmap))))
            using (var decoded = new Bitmap(stream))
            {
                Assert.Equal(ImageFormat.Png.Guid, decoded.RawFormat.Guid);
                // PNG is lossless, so the pixel must match exactly.
                Assert.Equal(bitmap.GetPixel(2, 1).ToArgb(), decoded.GetPixel(2, 1).ToArgb());
            }
        }
    }
}
