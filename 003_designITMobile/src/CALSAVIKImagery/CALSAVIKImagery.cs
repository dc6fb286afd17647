using System.IO;
using SkiaSharp;

namespace CALSAVIKImagery
{
    /// <summary>
    /// The images and documents the app carries, as embedded resources "CALSAVIKImagery.Images.&lt;name&gt;".
    /// A country may have its own copy, "&lt;name&gt;_au.&lt;ext&gt;" or "&lt;name&gt;_nz.&lt;ext&gt;".
    /// </summary>
    public static class CALSAVIKImagery
    {
        private const string PREFIX = "CALSAVIKImagery.Images.";
        private static readonly string[] COUNTRY_SUFFIX = { "_au", "_nz" };

        /// <summary>
        /// The country copy is used only when CountryNo is 0 or 1 and that resource exists; any
        /// other number falls back to the plain name. For example, "deck.png" with CountryNo 1
        /// gives "CALSAVIKImagery.Images.deck_nz.png" if present.
        /// </summary>
        public static string GetResourceId(string ImageName, int CountryNo)
        {
            if (CountryNo >= 0 && CountryNo < COUNTRY_SUFFIX.Length)
            {
                string countryName = Path.GetFileNameWithoutExtension(ImageName) + COUNTRY_SUFFIX[CountryNo] + Path.GetExtension(ImageName);
                if (ImageExists(countryName))
                    return PREFIX + countryName;
            }
            return PREFIX + ImageName;
        }

        public static bool ImageExists(string ImageName)
        {
            return !string.IsNullOrEmpty(ImageName) && typeof(CALSAVIKImagery).Assembly.GetManifestResourceInfo(PREFIX + ImageName) != null;
        }

        /// <summary>
        /// The bytes of an image; given a width and height (pixels) a bitmap is scaled to them, times Scale.
        /// </summary>
        public static byte[] GetImageBytes(string ImageName, int CountryNo, int Width = -1, int Height = -1, int Scale = 1)
        {
            using (Stream stream = typeof(CALSAVIKImagery).Assembly.GetManifestResourceStream(GetResourceId(ImageName, CountryNo)))
            {
                // A missing resource gives an empty array, never null.
                if (stream == null)
                    return new byte[0];
                MemoryStream bytes = new MemoryStream();
                stream.CopyTo(bytes);
                // Without a positive width and height the resource bytes are returned as stored,
                // in whatever format they have.
                if (Width <= 0 || Height <= 0)
                    return bytes.ToArray();
                // The result is always PNG at Width*Scale by Height*Scale, with the aspect ratio
                // not kept; 100 by 50 at Scale 2 gives 200 by 100 pixels.
                using (SKBitmap bitmap = SKBitmap.Decode(bytes.ToArray()))
                using (SKBitmap scaled = bitmap.Resize(new SKImageInfo(Width * Scale, Height * Scale), SKFilterQuality.Medium))
                using (SKImage image = SKImage.FromBitmap(scaled))
                {
                    return image.Encode(SKEncodedImageFormat.Png, 100).ToArray();
                }
            }
        }
    }
}
