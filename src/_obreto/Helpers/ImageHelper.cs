using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace _obreto.Helpers
{
    public partial class ImageHelper
    {
        /// <summary>
        /// Based on:
        /// http://stackoverflow.com/questions/31432266/check-exact-duplicate-images-c-sharp
        /// </summary>
        public static List<bool> GetBitmapHashByConverting16x16(Bitmap bitmapSource, out BitmapImage bitmapImage, out int imageWidth, out int imageHeight)
        {
            // Builds a 256-entry dark/light hash from a 16x16 reduction of the bitmap. It also
            // returns the bitmap's size and a 100x100 thumbnail.
            List<bool> bitArray = new List<bool>();
            if (bitmapSource == null)
            {
                bitmapImage = new BitmapImage();
                imageWidth = 0;
                imageHeight = 0;
                return bitArray;
            }

            imageHeight = bitmapSource.Height;
            imageWidth = bitmapSource.Width;
            bitmapImage = CreateThumbnail(bitmapSource, 100, 100);

            //Reduce to 16x16 to get a small fixed byte array,
            //then reduce it to the raw brightness values allowing us to make a hash out of this.
            Bitmap shrinkBitmap = new Bitmap(bitmapSource, new Size(16, 16));

            try
            {
                //One bit per pixel of the small bitmap, this is our hash, we can use math on this to determine similarity
                for (int y = 0; y < shrinkBitmap.Height; y++ )
                    for (int x = 0; x < shrinkBitmap.Width; x++ )
                        bitArray.Add((shrinkBitmap.GetPixel(x, y).GetBrightness() < 0.5f));
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (shrinkBitmap != null)
                {
                    shrinkBitmap.Dispose();
                }
            }

            return bitArray;
        }

        /// <summary>
        /// Decodes the file with WPF, copies the pixels into a GDI+ bitmap and hashes that bitmap.
        /// </summary>
        public static List<bool> GetRawImageHash(string filePath, out BitmapImage bitmapImage, out int imageWidth, out int imageHeight)
        {
            Bitmap bitmapSource = null;
            bitmapImage = new BitmapImage();
            imageWidth = 0;
            imageHeight = 0;

            try
            {
                // Only the first frame is used, so a multi-frame file is hashed by its first
                // image.
                var source = BitmapDecoder.Create(new Uri(filePath), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                var encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(source.Frames[0]);

                // Converted to 24bpp BGR, the byte layout of GDI+'s Format24bppRgb.
                var bitmapFrame = new FormatConvertedBitmap(encoder.Frames[0], System.Windows.Media.PixelFormats.Bgr24, null, 0);
                int width = bitmapFrame.PixelWidth;
                int height = bitmapFrame.PixelHeight;
                imageWidth = width;
                imageHeight = height;
                // Row size in bytes is GDI+'s: the row's bits rounded up to whole 4-byte words. For
                // example, a 24 bpp frame 101 pixels wide gives 303 bytes, so the stride is 304.
                var stride = (width * bitmapFrame.Format.BitsPerPixel + 31) / 32 * 4;
                var bits = new byte[height*stride];
                bitmapFrame.CopyPixels(bits, stride, 0);

                // With IntPtr.Zero, GDI+ allocates its own pixel buffer, so the managed bits array
                // is copied in below and is not referenced afterwards.
                bitmapSource = new Bitmap(width, height, stride, PixelFormat.Format24bppRgb, IntPtr.Zero);
                var bitmapData = bitmapSource.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bitmapSource.PixelFormat);

                // Copies height * stride bytes in one block, so the row size used here must match
                // the bitmap's own row size.
                Marshal.Copy(bits, 0, bitmapData.Scan0, bits.Length);
                bitmapSource.UnlockBits(bitmapData);

                // Overwrites all three out values with the same size and a fresh 100x100 thumbnail
                // taken from the copied bitmap.
                return GetBitmapHashByConverting16x16(bitmapSource, out bitmapImage,
                    out imageWidth, out imageHeight);
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or an undecodable image, gives an empty hash
                // instead of an exception. The out values keep whatever was assigned before the
                // failure.
                return new List<bool>();
            }
            finally
            {
                // Disposing here is fine because the hash and the thumbnail are already built. The
                // thumbnail was decoded with OnLoad and does not read from this bitmap.
                if (bitmapSource != null)
                {
                    bitmapSource.Dispose();
                }
            }
        }

        public static BitmapImage CreateThumbnail(Bitmap image, int newWidth, int newHeight)
        {
            try
            {
                using (var bmp = new Bitmap(newWidth, newHeight))
                using (var gr = Graphics.FromImage(bmp))
                using (var memoryStream = new MemoryStream())
                {
                    gr.DrawImage(image, new Rectangle(0, 0, newWidth, newHeight));
                    bmp.Save(memoryStream, ImageFormat.Png);

                    // Rewinds to the start so the BitmapImage reads the PNG from its first byte.
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    //startup new BitmapImage for export
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();

                    bi.StreamSource = memoryStream;
                    bi.CacheOption = BitmapCacheOption.OnLoad; //set cache since memory stream will be disposed later

                    // EndInit decodes now because of OnLoad, before the using block disposes the
                    // stream.
                    bi.EndInit();

                    return bi;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The png encoder writes the old image into a memory stream,
        /// which is then used as the source of the new image.
        /// </summary>
        public static BitmapImage CreateNewBitmapImageFromOld(BitmapImage bitmapImage)
        {
            // A null input gives an empty BitmapImage rather than null.
            if (bitmapImage == null) return new BitmapImage();

            BitmapImage bi = new BitmapImage();
            //encoder can convert bitmapImage to a stream.
            var encoder = new PngBitmapEncoder();
            MemoryStream memoryStream = new MemoryStream();
            BitmapFrame image = BitmapFrame.Create(bitmapImage);
            encoder.Frames.Add(image);
            encoder.Save(memoryStream);
            // Rewinds to the start so the BitmapImage reads the PNG from its first byte.
            memoryStream.Seek(0, SeekOrigin.Begin);

            bi.BeginInit();

            bi.StreamSource = memoryStream;

            bi.EndInit();
            // Freezing makes the image read-only, and it can then be used from threads other than
            // the one that created it.
            bi.Freeze();

            return bi;
        }

        /// <summary>
        /// More: https://www.codeproject.com/Articles/139170/Four-ways-to-convert-an-InteropBitmap-to-a-Bitmap
        /// http://stackoverflow.com/questions/17004506/cannot-run-the-code-under-window8-for-imaging-createbitmapsourcefromhbitmap
        /// http://stackoverflow.com/questions/3476255/callstatic-failed-with-the-following-error-could-not-load-file-or-assembly-w
        /// http://stackoverflow.com/questions/562547/storing-imagesource-in-database
        /// http://stackoverflow.com/questions/8036422/delete-the-empty-space-beside-last-pixel-of-this-picture - stride and performance of copying pixels
        /// http://stackoverflow.com/questions/4821689/bitmap-only-seeing-first-row-of-pixels-from-bitmapsource
        /// </summary>
        /// <param name="interopBitmap"></param>
        /// <returns></returns>
        public static Bitmap ConvertInteropBitmapToBitmap(InteropBitmap interopBitmap)
        {
            if (interopBitmap == null) { return null; }

            // The target is always 24bpp RGB, so the interop bitmap's pixels, whatever their
            // format, are converted to 24bpp BGR, the byte layout of Format24bppRgb.
            Bitmap bitmapTemp = new Bitmap(interopBitmap.PixelWidth, interopBitmap.PixelHeight, PixelFormat.Format24bppRgb);
            var bitmapData = bitmapTemp.LockBits(new Rectangle(0, 0, bitmapTemp.Width, bitmapTemp.Height), ImageLockMode.WriteOnly, bitmapTemp.PixelFormat);
            try
            {
                // get pixels from interopbitmap and put them in the bitmapdata pixels
                new FormatConvertedBitmap(interopBitmap, System.Windows.Media.PixelFormats.Bgr24, null, 0).CopyPixels(
                    System.Windows.Int32Rect.Empty,
                    bitmapData.Scan0,
                    bitmapData.Height * bitmapData.Stride,
                    bitmapData.Stride);
            }
            finally
            {
                // Unlocking in finally means the bitmap is never left locked if the copy throws.
                // The caller owns and disposes the returned bitmap.
                bitmapTemp.UnlockBits(bitmapData);
            }

            return bitmapTemp;
        }

        /// <summary>
        /// Have to encode the bitmap, then turn it into a base64 string to
        /// write to the database. See: http://stackoverflow.com/questions/9071264/how-to-encode-decode-base64-a-string-in-asp-net
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static string ConvertBitmapToBase64(Bitmap bitmap)
        {
            if (bitmap == null) return null;
            using (MemoryStream ms = new MemoryStream())
            {
                // PNG is lossless, so decoding the base64 gives back the same pixels.
                bitmap.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Uses memory streams and file streams to prevent memory leaks.
        /// https://msdn.microsoft.com/en-us/library/koszt8h2.aspx
        /// http://www.programmersheaven.com/discussion/110750/gif-to-jpeg-in-c-the-easy-way
        /// </summary>
        /// <param name="fileSourcePath"></param>
        /// <param name="fileExportPath"></param>
        /// <param name="reducesImageQualityInPercent"></param>
        /// <param name="newWidth"></param>
        /// <param name="newHeight"></param>
        /// <param name="isConvertToGrayscale"></param>
        public static void CompressAnyImage(string fileSourcePath, string fileExportPath, long reducesImageQualityInPercent, int newWidth, int newHeight, bool isConvertToGrayscale)
        {
            using(var image = Image.FromFile(fileSourcePath))
            {
                // Zero keeps the original size for that side only, so the aspect ratio is not
                // preserved. For example, an 800x600 image with newWidth 400 and newHeight 0
                // becomes 400x600.
                int width = newWidth == 0 ? image.Width : newWidth;
                int height = newHeight == 0 ? image.Height : newHeight;

                using (var resizedbitmap = new Bitmap(width, height))
                {
                    using (var g = Graphics.FromImage(resizedbitmap))
                    {
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = SmoothingMode.AntiAlias;

                        if (isConvertToGrayscale == true)
                        {
                            ColorMatrix colorMatrix = CreateGrayscaleColorMatrix();
                            ImageAttributes attributes = new ImageAttributes();
                            attributes.SetColorMatrix(colorMatrix);
                            // The whole source, in pixels, is scaled into the destination
                            // rectangle with the grayscale matrix applied.
                            g.DrawImage(image, new Rectangle(0, 0, width, height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                            attributes.Dispose();
                        }
                        else
                        {
                            g.DrawImage(image, new Rectangle(0, 0, width, height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                        }
                    }

                    using (var memoryStream = new MemoryStream())
                    using (var encoderParameters = new EncoderParameters(1))
                    {
                        // The quality stays a long so the Int64 EncoderParameter overload is
                        // chosen, which is what the JPEG quality parameter takes.
                        encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, reducesImageQualityInPercent);
                        ImageCodecInfo jpegEncoder = GetEncoder(ImageFormat.Jpeg);
                        // Encoding into memory first means the output file is only created once
                        // encoding has succeeded.
                        resizedbitmap.Save(memoryStream, jpegEncoder, encoderParameters);
                        // FileMode.Create overwrites any existing file at this path.
                        using (FileStream file = new FileStream(fileExportPath, FileMode.Create, FileAccess.Write))
                        {
                            memoryStream.WriteTo(file);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The caller keeps ownership of the image. It is read here but never disposed.
        /// </summary>
        public static void CompressAnyImage(Image image, string fileExportPath, long reducesImageQualityInPercent, int newWidth, int newHeight,
            bool isConvertToGrayscale)
        {
            int width = newWidth == 0 ? image.Width : newWidth;
            int height = newHeight == 0 ? image.Height : newHeight;

            using (var resizedbitmap = new Bitmap(width, height))
            {
                using (var g = Graphics.FromImage(resizedbitmap))
                {
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    if (isConvertToGrayscale == true)
                    {
                        ColorMatrix colorMatrix = CreateGrayscaleColorMatrix();
                        ImageAttributes attributes = new ImageAttributes();
                        attributes.SetColorMatrix(colorMatrix);
                        g.DrawImage(image, new Rectangle(0, 0, width, height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                        attributes.Dispose();
                    }
                    else
                    {
                        g.DrawImage(image, new Rectangle(0, 0, width, height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                    }
                }

                using (var memoryStream = new MemoryStream())
                using (var encoderParameters = new EncoderParameters(1))
                {
                    encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, reducesImageQualityInPercent);
                    ImageCodecInfo jpegEncoder = GetEncoder(ImageFormat.Jpeg);
                    resizedbitmap.Save(memoryStream, jpegEncoder, encoderParameters);
                    using (FileStream file = new FileStream(fileExportPath, FileMode.Create, FileAccess.Write))
                    {
                        memoryStream.WriteTo(file);
                    }
                }
            }
        }

        /// <summary>
        /// http://stackoverflow.com/questions/735191/how-to-save-a-image-with-different-compression-quality
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // Matches on the encoder's FormatID and returns null when no encoder has that format.
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();

            for (int i = 0; i < codecs.Length; i++)
            {
                if (codecs[i].FormatID == format.Guid)
                {
                    return codecs[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Each of red, green and blue becomes the pixel's luminance: 0.3 R + 0.59 G + 0.11 B.
        /// </summary>
        public static ColorMatrix CreateGrayscaleColorMatrix()
        {
            return new ColorMatrix(new float[][]
            {
                new float[] { 0.3f, 0.3f, 0.3f, 0, 0 },
                new float[] { 0.59f, 0.59f, 0.59f, 0, 0 },
                new float[] { 0.11f, 0.11f, 0.11f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 1 }
            });
        }

        /// <summary>
        /// http://stackoverflow.com/questions/696084/write-a-text-outline-when-drawing-text
        /// </summary>
        /// <param name="image"></param>
        /// <param name="watermarkText"></param>
        public static void AddWatermarkWithTextOutline(Image image, string watermarkText)
        {
            PointF startingPoint;
            using (var graphics = Graphics.FromImage(image))
            {
                // A twelfth of the shorter side: a 500x300 image gives 25 pixels, a 10x10 image
                // 0.83 pixels.
                float fontSize = Math.Min(image.Width / 12f, image.Height / 12f);
                var font = new Font(FontConstants.Arial, fontSize, FontStyle.Regular, GraphicsUnit.Pixel);

                Color watermarkColor = Color.White;
                Color watermarkOutlineColor = Color.Black;

                Brush watermarkBrush = new SolidBrush(watermarkColor);
                Brush outlineBrush = new SolidBrush(watermarkOutlineColor);

                var stringSize = graphics.MeasureString(watermarkText, font);

                // Find font sizing. This fills out image properly.
                if (stringSize.Width > image.Width || stringSize.Height > image.Height)
                {
                    // Scales the font so the text fits both sides. For example, text 600 wide on a
                    // 400-wide image, with the height fitting, gives a factor of about 0.667, so
                    // 33 px becomes 22 px. The refit font is Bold.
                    fontSize = (Math.Min(image.Width / stringSize.Width, image.Height / stringSize.Height)) * fontSize;
                    font.Dispose();
                    font = new Font(FontConstants.Arial, fontSize, FontStyle.Bold, GraphicsUnit.Pixel);
                    stringSize = graphics.MeasureString(watermarkText, font);
                }

                // Centres the measured text. After a refit, one of the offsets is close to zero.
                startingPoint = new PointF((image.Width - stringSize.Width) / 2, (image.Height - stringSize.Height) / 2);

                // Outline drawn at each diagonal offset, then the text itself on top
                const float outlineOffset = 1;
                graphics.DrawString(watermarkText, font, outlineBrush, startingPoint.X - outlineOffset, startingPoint.Y - outlineOffset);
                graphics.DrawString(watermarkText, font, outlineBrush, startingPoint.X + outlineOffset, startingPoint.Y + outlineOffset);
                graphics.DrawString(watermarkText, font, outlineBrush, startingPoint.X - outlineOffset, startingPoint.Y + outlineOffset);
                graphics.DrawString(watermarkText, font, outlineBrush, startingPoint.X + outlineOffset, startingPoint.Y - outlineOffset);
                graphics.DrawString(watermarkText, font, watermarkBrush, startingPoint);
                font.Dispose();
                watermarkBrush.Dispose();
                outlineBrush.Dispose();
            }
        }
    }
}
