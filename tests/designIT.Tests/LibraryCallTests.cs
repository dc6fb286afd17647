/*
 * Calls library entry points directly and checks their results. It covers each country's product
 * data and section sizes, the quick floor and rafter designs, hyJOIST web-hole distances, the
 * producer statement text and the screen menu data. Each test builds its own analysis, job or
 * screen object, so no state passes between tests.
 */
using System.Linq;
using galriTia;
using solsaFen;
using solsaFen.Engineering_Simple;
using solsaFen.Members;
using Xunit;

namespace designIT.Tests
{
    /// <summary>
    /// What the library offers that the app does not call, and the data each country loads.
    /// </summary>
    public class LibraryCallTests
    {
        /// <summary>
        /// Each row pairs a country with a grade name and the E.X value that grade must load. The
        /// country's first region is used.
        /// </summary>
        [Theory]
        [InlineData(calsavikEnumCountry.NewZealand, "SG8", 8000)]
        [InlineData(calsavikEnumCountry.Australia, "MGP10", 10000)]
        public void EachCountryLoadsItsProductsWithTheirSections(calsavikEnumCountry Country, string Grade, double E)
        {
            var analysis = new calsavikCS_Analysis(Country, calsavikColl_Lists.GetRegions(Country)[0], calsavikEnumSystem.designIT);
            calsavikCS_Product product = analysis.ProductCollection.Item(Grade, true);
            Assert.Equal(E, product.E.X);
            // First throws if no 90 by 45 size exists. The effective depth times breadth must
            // round to 4050 at zero decimal places.
            calsavikCS_Section section = product.SizeList().First(s => s.DepthDisplay == 90 && s.BreadthDisplay == 45);
            Assert.Equal(90 * 45, section.DepthEffective * section.BreadthEffective, 0);
            Assert.NotEmpty(analysis.AllInstallationNotes);
        }

        [Fact]
        public void TheQuickFloorAndRafterDesignsOfferSectionsThatPass()
        {
            // A null region is passed here and into the design calls below.
            var analysis = new calsavikCS_Analysis(calsavikEnumCountry.NewZealand, null, calsavikEnumSystem.designIT);
            calsavikCS_SimpleDesign design = analysis.CreateSimpleDesign(analysis.WindClassCollection[1], new calsavikCS_SnowLoad());
            calsavikCS_Product sg8 = analysis.ProductCollection.Item("SG8", true);
            var floor = design.CallAfloor(calsavikEnumCountry.NewZealand, null, calsavikEnumSpanType.Single, 3.6, 450, 40, analysis.LiveLoadCollection[0], false, sg8, 1);
            var rafter = design.CallARafter(calsavikEnumCountry.NewZealand, null, calsavikEnumSpanType.Single, 3.0, 600, 40, new calsavikCS_SnowLoad(), analysis.WindClassCollection[1], false, sg8, 1);
            // Contains passes if at least one returned result has both CapacityRatio and
            // RigidityRatioSpansAndOH at 1 or more. The lists may also hold sections that fail.
            Assert.Contains(floor, r => r.CapacityRatio >= 1 && r.RigidityRatioSpansAndOH() >= 1);
            Assert.Contains(rafter, r => r.CapacityRatio >= 1 && r.RigidityRatioSpansAndOH() >= 1);
        }

        [Fact]
        public void ALargerWebHoleMustStandFurtherFromTheSupport()
        {
            var analysis = new calsavikCS_Analysis(calsavikEnumCountry.NewZealand, null, calsavikEnumSystem.designIT);
            calsavikCS_hyJOISTHoles holes = analysis.CreatehyJOISTHoleDesign();
            string section = analysis.ProductCollection.Item("hyJOIST", true).SizeList()[0].ToString();
            // Load and section stay the same and only the circular hole size changes, 75 against
            // 125. The section is named by the ToString form of the first listed hyJOIST size.
            double small = holes.Distance_RoundHole(4.0, section, calsavikCS_hyJOISTHoles.calsavikEnum_HoleShape.Circular, 75);
            double large = holes.Distance_RoundHole(4.0, section, calsavikCS_hyJOISTHoles.calsavikEnum_HoleShape.Circular, 125);
            Assert.True(large > small);
        }

        [Fact]
        public void TheProducerStatementNamesTheSiteAndWhoItIsFor()
        {
            // The project name and first address line set in this initializer are what the
            // producer statement must echo.
            var job = new calsavikCS_Job(calsavikEnumCountry.NewZealand, null, calsavikColl_Lists.GetWindClasses(calsavikEnumCountry.NewZealand, null)[1], new calsavikCS_SnowLoad(), calsavikEnumSystem.designIT)
            {
                ProjectFor = "Ann Smith",
                ProjectAddress1 = "1 Main Road"
            };
            // Only the text elements of the document returned for "2" are joined. OfType drops
            // every other element type.
            string html = string.Concat(job.Producerstatement("2").OfType<calsavikCS_DCElementText>().Select(e => e.Text));
            Assert.Contains("Producer Statement - PS1 - Design", html);
            Assert.Contains("1 Main Road", html);
            Assert.Contains("Ann Smith", html);
        }

        [Fact]
        public void TheScreensHelpAboutAndMenusComeFromTheirData()
        {
            var about = new calsavikSCR_HelpAbout(calsavikEnumCountry.NewZealand);
            Assert.False(string.IsNullOrEmpty(about.CompanyName));
            var data = new calsavikColl_AllScreenData(calsavikEnumCountry.NewZealand, eTargetDevice.tablet);
            // LoadData fills the screen data before GetMenuData reads it. The three top-level menu
            // texts are compared in order.
            data.LoadData(calsavikEnumSystems.DESIGNIT_TABLET);
            Assert.Equal(new[] { "Floor framing", "Wall framing", "Roof framing" }, data.GetMenuData().SubMenu.Select(m => m.MenuText));
        }
    }
}
