// The fonts PdfSharpCore draws the PDFs' text with. PdfSharpCore finds no font by itself on Linux; this resolver
// gives DejaVu Sans (Debian's fonts-dejavu-core, in /usr/share/fonts) for every family asked for, regular or bold.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharpCore.Fonts;

namespace PlatformServices
{
    internal sealed class DejaVuFontResolver : IFontResolver
    {
        internal const string Family = "DejaVu Sans";

        private static readonly string[] sFontFolders = { "/usr/share/fonts", "/usr/local/share/fonts",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts") };
        private static readonly object sLock = new object();
        private readonly Dictionary<string, byte[]> mFaces = new Dictionary<string, byte[]>();

        /// <summary>Makes this the resolver of PdfSharpCore, once.</summary>
        internal static void Use()
        {
            lock (sLock)
            {
                if (!(GlobalFontSettings.FontResolver is DejaVuFontResolver))
                    GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
        }

        public string DefaultFontName
        {
            get { return Family; }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            // fonts-dejavu-core has the upright faces only: italic is slanted by PdfSharpCore.
            return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans", false, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            lock (mFaces)
            {
                byte[] face;
                if (!mFaces.TryGetValue(faceName, out face))
                {
                    string file = sFontFolders.Where(Directory.Exists)
                        .SelectMany(f => Directory.EnumerateFiles(f, faceName + ".ttf", SearchOption.AllDirectories))
                        .FirstOrDefault();
                    if (file == null)
                        throw new FileNotFoundException("the font " + faceName + ".ttf is not on this machine (Debian package fonts-dejavu-core)");
                    face = File.ReadAllBytes(file);
                    mFaces[faceName] = face;
                }
                return face;
            }
        }
    }
}
