using System;
using System.Drawing;
using _obreto.Helpers;

namespace Example
{
    // Watermarks an image, asks where to save it and writes it there as a grayscale JPEG.
    // Usage: mono Example.exe IMAGE "TEXT"
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: Example.exe IMAGE \"TEXT\"");
                return 2;
            }

            using (var image = Image.FromFile(args[0]))
            {
                ImageHelper.AddWatermarkWithTextOutline(image, args[1]);

                var filePath = SaveFileDialogHelper.GetFilePathWithName("JPEG image (*.jpg)|*.jpg", "Save watermarked image", "jpg", true, "watermarked.jpg");
                if (string.IsNullOrEmpty(filePath))
                {
                    Console.WriteLine("Cancelled: nothing was written.");
                    return 1;
                }

                ImageHelper.CompressAnyImage(image, filePath, 75L, 0, 0, true);
                Console.WriteLine(filePath);
            }

            return 0;
        }
    }
}
