// Stand-in for the phone platform's IImageResize: scales the image bytes (PNG, JPEG, ...) to the width and height
// asked for with SkiaSharp, and gives them back in the image's own format (PNG when SkiaSharp cannot write it).
using System;
using designIT_Mobile.Services;
using SkiaSharp;

namespace PlatformServices
{
    public sealed class PhoneImageResize : IImageResize
    {
        private const int Quality = 90;

        public byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            int w = (int)Math.Round(width);
            int h = (int)Math.Round(height);
            if (imageData == null || float.IsNaN(width) || float.IsNaN(height) || w < 1 || h < 1)
                throw new ArgumentException("an image and a width and height of at least one pixel are needed");
            SKEncodedImageFormat format;
            using (SKCodec codec = SKCodec.Create(new SKMemoryStream(imageData)))
            {
                if (codec == null)
                    throw new ArgumentException("the bytes are not an image SkiaSharp can read", nameof(imageData));
                format = codec.EncodedFormat == SKEncodedImageFormat.Jpeg || codec.EncodedFormat == SKEncodedImageFormat.Webp
                    ? codec.EncodedFormat : SKEncodedImageFormat.Png;
            }
            using (SKBitmap original = SKBitmap.Decode(imageData))
            using (SKBitmap scaled = original.Resize(new SKImageInfo(w, h, original.ColorType, original.AlphaType), SKFilterQuality.High))
            using (SKImage image = SKImage.FromBitmap(scaled))
            using (SKData data = image.Encode(format, Quality))
            {
                return data.ToArray();
            }
        }
    }
}
