/*
 * Runs the Australian lintel, stud, post, wall plate, roof beam, strutting beam, plywood floor and
 * girder-lintel designs from complete input strings, and compares the capacity ratios that result.
 * Each constant is a ready set of screen inputs; tests change one entry with string.Replace and
 * design again. Design always asks AnalyseMember for every section, so passing and failing
 * sections both come back. Ratios keys them by section name and member count so that two runs can
 * be matched. The remaining cases check that a roof diagram equals its computed area, that an
 * opening widens a jamb stud's load, and the wall-width, bearing and serviceability rules.
 */
using System.Collections.Generic;
using System.Linq;
using solsaFen;
using solsaFen.Engineering_Simple;
using Xunit;

namespace designIT.Tests
{
    /// <summary>
    /// The lintel, stud, wall plate, roof beam and strutting beam designs, through calsavikCS_SimpleDesign.AnalyseMember
    /// with design inputs in the form the screens build.
    /// </summary>
    public class RoutinesBTests
    {
        /// <summary>
        /// Every constant is complete, with no placeholders; changes are made by replacing a whole
        /// "KEY=value" piece, so the text passed to Replace must match exactly.
        /// </summary>
        private const string LINTEL = "SCREEN=LINTEL|ENABLEWIND=TRUE|SPANTYPE=SINGLE|SPAN_M=2.4|RLW=3|OPT_ROOF_MASS_CEILING=40|PROD=MGP10|";
        private const string CANTILEVER = "SCREEN=LINTELCANTHIP|ENABLEWIND=TRUE|OPENING_WIDTH=2.4|OH_MM=600|SUPPORTED_SPAN=6|RLW=3|OPT_ROOF_MASS_CEILING=40|PROD=MGP10|";
        private const string STUD = "SCREEN=STUD|ENABLEWIND=TRUE|STUD_HEIGHT=3.6|STUD_SPACING=600|RLW=4|OPT_ROOF_MASS_CEILING=90|PROD=MGP10|";
        private const string POST = "SCREEN=ASTUDPOSTUPPER|ENABLEWIND=TRUE|POST_HEIGHT=3000|ROOF_AREA=30|OPT_ROOF_MASS_CEILING=90|PROD=MGP10|";
        private const string WALLPLATE = "SCREEN=WP_TOP_SINGLE|ENABLEWIND=TRUE|STUD_SPACING=600|SPACING=450|TIE_DOWN_SPACING=1200|RLW=3|OPT_ROOF_MASS_CEILING=40|PROD=MGP10|";
        private const string LOWERPLATE = "SCREEN=WP_TOP_LOWER|ENABLEWIND=TRUE|STUD_SPACING=600|TIE_DOWN_SPACING=1200|RLW=3|OPT_ROOF_MASS_CEILING=40|FLW=2.4|FLOORDL=40|FLOORLL=1.5/1.8|PROD=MGP10|";
        private const string ROOFBEAM = "SCREEN=RIDGEBEAM|ENABLEWIND=TRUE|SPANTYPE=SINGLE|SPAN_M=3.6|RLW=2.5|OPT_ROOF_MASS_CEILING=40|PROD=GL10|";
        private const string STRUTTINGBEAM = "SCREEN=STRUTTINGBEAM|ENABLEWIND=TRUE|SPAN_M=3.6|ROOF_AREA=6|OPT_ROOF_MASS_CEILING=90|PROD=hySPAN|";
        /// <summary>
        /// One value spread over two source lines by concatenation; TGT_SETBACK and JAMB_SETBACK
        /// are in millimetres and TGT_SPAN in metres.
        /// </summary>
        private const string GIRDERLINTEL = "SCREEN=LINTELGIRD|ENABLEWIND=TRUE|SPANTYPE=SINGLE|LINTEL_SUPPORT_TYPE=Truncated girder truss|TGT_SUPPORT_TYPE=TGT_SUPPORT_HIP_JACK_TYPE1|"
            + "TRUSS_SPACING=900|ROOF_PITCH=20|ROOF_OVERHANG=600|TGT_SPAN=8|TGT_SETBACK=2400|JAMB_SETBACK=1200|OPENING_WIDTH=2.4|ROOF_TYPE=Light roof and ceiling|PROD=MGP10|";
        private const string JAMBSTUD = "SCREEN=ASTUDJAMBSTUDUPPER|ENABLEWIND=TRUE|LINTEL_SUPPORT_TYPE=Common rafter /  truss|TRUSS_SPAN=8|ROOF_OVERHANG=600|OPENING_WIDTH=2.4|"
            + "STUD_HEIGHT_US=2.4|OPT_ROOF_MASS_CEILING=40|PROD=MGP10|";
        /// <summary>
        /// PLYTHICK is 0 here, unlike the screen tests, which pick a thickness.
        /// </summary>
        private const string PLYFLOOR = "SCREEN=PLYFLOOR|ENABLEWIND=TRUE|SPACING=450|PLYTHICK=0|PLYPRODUCT=F11|COMM_DEAD_LOAD=40|COMM_LIVE_LOAD=1.5/1.8|PROD=PLYF11|";

        /// <summary>
        /// Australia by default; the wind class is "N2" for Australia and "Medium" for any other
        /// country, the snow load is built for the same country, and the third AnalyseMember
        /// argument is always true.
        /// </summary>
        private static calsavikColl_CalcResults_AllSimple Design(string Inputs, calsavikEnumCountry Country = calsavikEnumCountry.Australia)
        {
            calsavikCS_Analysis analysis = new calsavikCS_Analysis(Country, calsavikEnumSystem.designIT);
            calsavikCS_WindClass wind = new calsavikColl_WindClasses(Country, null).GetItem(Country == calsavikEnumCountry.Australia ? "N2" : "Medium");
            calsavikCS_SimpleDesign design = analysis.CreateSimpleDesign(wind, new calsavikCS_SnowLoad(Country, "", 0));
            calsavikColl_CalcResults_AllSimple results;
            design.AnalyseMember(Inputs, out results, true);
            return results;
        }

        // capacity ratio of each section and number of members side by side
        private static Dictionary<string, double> Ratios(calsavikColl_CalcResults_AllSimple Results)
        {
            // Keys look like "190 x 45 x2" (display name, " x", member count); ToDictionary throws
            // if two results share a key, so each section and count must appear once.
            return Results.ToDictionary(r => r.ProductAndSection.Section.DisplayName + " x" + r.ProductAndSection.NumSections, r => r.CapacityRatio);
        }

        /// <summary>
        /// Each family must return at least one section that passes both strength and rigidity and
        /// at least one that fails.
        /// </summary>
        [Theory]
        [InlineData(LINTEL)]
        [InlineData(CANTILEVER)]
        [InlineData(STUD)]
        [InlineData(POST)]
        [InlineData(WALLPLATE)]
        [InlineData(ROOFBEAM)]
        [InlineData(STRUTTINGBEAM)]
        [InlineData(PLYFLOOR)]
        [InlineData(GIRDERLINTEL)]
        public void EachFamilyFindsSectionsThatPassAndSectionsThatFail(string Inputs)
        {
            calsavikColl_CalcResults_AllSimple results = Design(Inputs);
            Assert.Contains(results, r => r.CapacityRatio >= 1 && r.Rigidity_Ok);
            Assert.Contains(results, r => r.CapacityRatio < 1 || !r.Rigidity_Ok);
            Assert.All(results, r => Assert.False(string.IsNullOrEmpty(r.StrengthIndicator)));
        }

        [Fact]
        public void MoreMembersSideBySideCarryMore()
        {
            // Two 190 x 45 members side by side must beat one, and one 190-deep member must beat
            // one 90-deep member of the same breadth.
            Dictionary<string, double> ratios = Ratios(Design(LINTEL));
            Assert.True(ratios["190 x 45 x2"] > ratios["190 x 45 x1"]);
            Assert.True(ratios["190 x 45 x1"] > ratios["90 x 45 x1"]);
        }

        [Fact]
        public void APostUnderAGirderTrussCarriesTheRoofAreaOfItsDiagram()
        {
            // ids and values are parallel; ROOF_OVERHANG is 0 here.
            string[] ids = { "TRUSS_SPACING", "ROOF_PITCH", "ROOF_OVERHANG", "TGT_SPAN", "TGT_SETBACK" };
            string[] values = { "900", "20", "0", "8", "2400" };
            double area = calsavikCS_Validations.Calc_RA_TGT1(ids, values);
            // Builds "RA_TYPE=ra_tgt1|TRUSS_SPACING=900|ROOF_PITCH=20|…|" from the arrays; it
            // replaces the ROOF_AREA=30| entry, so the second design must derive the area from the
            // diagram itself and match the first design section for section.
            string diagram = "RA_TYPE=ra_tgt1|" + string.Concat(ids.Select((id, i) => id + "=" + values[i] + "|"));
            Assert.Equal(Ratios(Design(POST.Replace("ROOF_AREA=30|", "ROOF_AREA=" + area + "|"))), Ratios(Design(POST.Replace("ROOF_AREA=30|", diagram))));
        }

        [Fact]
        public void AJambStudCarriesHalfItsOpeningInMetres()
        {
            const string JAMB = "SCREEN=ASTUDJAMBSTUDLOWER|ENABLEWIND=TRUE|STUD_HEIGHT=2.4|STUD_SPACING=600|OPENING_WIDTH=2.4|RLW=4|OPT_ROOF_MASS_CEILING=40|PROD=MGP10|";
            // 600 mm spacing plus half a 2.4 m opening is 600 + 1200 = 1800 mm, so both inputs
            // must give identical ratios.
            Assert.Equal(Ratios(Design(JAMB.Replace("STUD_SPACING=600|OPENING_WIDTH=2.4", "STUD_SPACING=1800|OPENING_WIDTH=0"))), Ratios(Design(JAMB)));
        }

        [Fact]
        public void LintelIsNoWiderThanItsWall()
        {
            // A 90 mm wall must still allow two 45 mm members, and no result may exceed 90 mm in
            // member count times breadth.
            calsavikColl_CalcResults_AllSimple results = Design(LINTEL + "WALL_THICKNESS=90|");
            Assert.Contains(results, r => r.ProductAndSection.NumSections == 2 && r.ProductAndSection.Section.BreadthDisplay == 45);
            Assert.All(results, r => Assert.True(r.ProductAndSection.NumSections * r.ProductAndSection.Section.BreadthDisplay <= 90));
        }

        [Fact]
        public void LintelOverLongSpanHasNoPassingSection()
        {
            // A 12 m span still returns sections, but none may pass both checks.
            calsavikColl_CalcResults_AllSimple results = Design(LINTEL.Replace("SPAN_M=2.4", "SPAN_M=12"));
            Assert.NotEmpty(results);
            Assert.DoesNotContain(results, r => r.CapacityRatio >= 1 && r.Rigidity_Ok);
        }

        [Fact]
        public void LintelStoresServiceabilityCasesAndBearing()
        {
            // First throws if the 190 x 45 section is missing; the case then needs a
            // DeadLoadDeflection2 load case with a positive ratio and a bearing-length note.
            calsavikCS_SimpleCalcResults result = Design(LINTEL).First(r => r.ProductAndSection.Section.DisplayName == "190 x 45");
            Assert.Contains(result.LoadCaseCollection, c => c.LoadCaseId == calsavikEnumLoadCases.DeadLoadDeflection2 && c.RR > 0);
            Assert.Contains(result.RawNotes, n => n.Contains("mm bearing"));
        }

        [Theory]
        [InlineData(LINTEL, "SPAN_M=2.4", "SPAN_M=3.0")]
        [InlineData(LINTEL, "OPT_ROOF_MASS_CEILING=40", "OPT_ROOF_MASS_CEILING=90")]
        [InlineData(LINTEL, "RLW=3", "RLW=4.5")]
        [InlineData(CANTILEVER, "OH_MM=600", "OH_MM=900")]
        [InlineData(STUD, "STUD_HEIGHT=3.6", "STUD_HEIGHT=4.2")]
        [InlineData(STUD, "RLW=4", "RLW=6")]
        [InlineData(POST, "ROOF_AREA=30", "ROOF_AREA=45")]
        [InlineData(WALLPLATE, "STUD_SPACING=600", "STUD_SPACING=900")]
        [InlineData(WALLPLATE, "SPACING=450", "SPACING=900")]
        [InlineData(LOWERPLATE, "FLOORLL=1.5/1.8", "FLOORLL=3.0/2.7")]
        [InlineData(ROOFBEAM, "SPAN_M=3.6", "SPAN_M=4.2")]
        [InlineData(STRUTTINGBEAM, "ROOF_AREA=6", "ROOF_AREA=9")]
        [InlineData(GIRDERLINTEL, "TGT_SPAN=8", "TGT_SPAN=10")]
        [InlineData(GIRDERLINTEL, "ROOF_TYPE=Light", "ROOF_TYPE=Heavy")]
        [InlineData(JAMBSTUD, "TRUSS_SPAN=8", "TRUSS_SPAN=10")]
        public void LongerSpanOrHeavierLoadNeverGivesLargerRatio(string Inputs, string Lighter, string Heavier)
        {
            // If the Lighter text is not found, Replace changes nothing, the two runs match, and
            // the strict check below fails.
            Dictionary<string, double> light = Ratios(Design(Inputs));
            Dictionary<string, double> heavy = Ratios(Design(Inputs.Replace(Lighter, Heavier)));
            // The 1e-9 margin lets equal ratios pass despite floating-point rounding, and the
            // indexer fails if a section is missing from the heavier run.
            Assert.All(light.Keys, key => Assert.True(heavy[key] <= light[key] + 1e-9, key));
            // At least one section must drop strictly, so an input the design ignores is caught.
            Assert.Contains(light.Keys, key => heavy[key] < light[key]);
        }
    }
}
