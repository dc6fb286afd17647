// Stand-in for the phone platform's IImageMetrics: the size in pixels of a named image of the app. The app's images
// are embedded resources (CALSAVIKImagery.Images.<name>, as DetailViewModel loads them), so the image is looked for
// among the resources of the loaded assemblies (then as a file) and its header read with SkiaSharp; Size.Zero when
// there is no such image.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using designIT_Mobile.Services;
using SkiaSharp;
using Xamarin.Forms;

namespace PlatformServices
{
    public sealed class PhoneImageMetrics : IImageMetrics
    {
        private const string ImagesPrefix = "CALSAVIKImagery.Images.";

        public Size GetImageMetric(string ImageName)
        {
            if (string.IsNullOrWhiteSpace(ImageName))
                return Size.Zero;
            using (Stream stream = Open(ImageName))
            {
                if (stream == null)
                    return Size.Zero;
                using (SKManagedStream skStream = new SKManagedStream(stream))
                using (SKCodec codec = SKCodec.Create(skStream))
                {
                    return codec == null ? Size.Zero : new Size(codec.Info.Width, codec.Info.Height);
                }
            }
        }

        /// <summary>The image's bytes: the resource named CALSAVIKImagery.Images.name, else one whose name ends in .name, else the file.</summary>
        private static Stream Open(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
            foreach (bool exact in new[] { true, false })
            {
                foreach (Assembly assembly in assemblies)
                {
                    string found = assembly.GetManifestResourceNames().FirstOrDefault(r => exact
                        ? string.Equals(r, ImagesPrefix + name, StringComparison.OrdinalIgnoreCase)
                        : r.EndsWith("." + name, StringComparison.OrdinalIgnoreCase));
                    if (found != null)
                        return assembly.GetManifestResourceStream(found);
                }
            }
            return File.Exists(name) ? File.OpenRead(name) : null;
        }
    }
}
