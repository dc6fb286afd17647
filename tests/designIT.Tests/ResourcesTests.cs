/*
 * Checks that the library assembly holding chhcs_Durability embeds its string tables and XML data
 * under the brileVik.Resources prefix. Each table must resolve its key to a non-empty string. Each
 * data file must exist as a manifest resource and parse to a root with at least one child element.
 */
using System.Reflection;
using System.Resources;
using System.Xml.Linq;
using Xunit;

namespace designIT.Tests
{
    public class ResourcesTests
    {
        /// <summary>
        /// Any type of the library serves to find its assembly. Resources are read from there, not
        /// from the test assembly.
        /// </summary>
        private static readonly Assembly Lib = typeof(solsaFen.chhcs_Durability).Assembly;

        [Theory]
        [InlineData("Strings", "COMPANY_NAME")]
        [InlineData("StringsNZ", "WINDDESC")]
        [InlineData("StringsForAll", "DITLIO_EXPIRYDATE")]
        [InlineData("DesignCert", "HTMLSTART")]
        public void EachStringTableResolvesAKey(string table, string key)
        {
            // A base name with no embedded table makes GetString throw
            // MissingManifestResourceException, which fails the test.
            Assert.False(string.IsNullOrEmpty(new ResourceManager("brileVik.Resources." + table, Lib).GetString(key)));
        }

        [Theory]
        [InlineData("Materials.xml")]
        [InlineData("Durabilities.xml")]
        [InlineData("SolidSizes.xml")]
        [InlineData("GlulamSizes.xml")]
        [InlineData("IBeams.xml")]
        [InlineData("PlyThick.xml")]
        [InlineData("SolidBrackets.xml")]
        [InlineData("IBeamBrackets.xml")]
        [InlineData("InstallNotes.xml")]
        public void EachDataFileIsEmbeddedAndParses(string name)
        {
            using (var stream = Lib.GetManifestResourceStream("brileVik.Resources." + name))
            {
                // GetManifestResourceStream returns null for a name that is not embedded, so this
                // check fails before Load is tried.
                Assert.NotNull(stream);
                Assert.NotEmpty(XDocument.Load(stream).Root.Elements());
            }
        }
    }
}
