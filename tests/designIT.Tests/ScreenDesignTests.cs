/*
 * Fills in New Zealand designIT screens field by field, as the phone or tablet app would, then
 * designs the member from the inputs each screen builds. Screen loads the screen data for the
 * chosen device, creates the screen and applies value pairs in order, calling ScreenStateChanged
 * after each one. Design analyses the screen's engineering inputs and hands back the design
 * object, so that a chosen result can become a member. One static Analysis object is shared by
 * every screen, design and job here. The cases check which sections are offered and in what order,
 * how ratios respond to load, and how the screens handle plywood, wind beams, decks, help actions
 * and saved projects.
 */
using System.Collections.Generic;
using System.Linq;
using galriTia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using solsaFen;
using solsaFen.Engineering_Simple;
using solsaFen.Members;
using Xunit;

namespace designIT.Tests
{
    /// <summary>
    /// A screen filled in as the app fills it, then its member designed from the inputs the screen builds.
    /// </summary>
    public class ScreenDesignTests
    {
        /// <summary>
        /// Static and read-only, so every test and every screen here uses the same analysis.
        /// </summary>
        private static readonly calsavikCS_Analysis Analysis = new calsavikCS_Analysis(calsavikEnumCountry.NewZealand, null, calsavikEnumSystem.designIT);

        private static calsavikSCR_Screen Screen(string Id, params string[] Values)
        {
            return Screen(eTargetDevice.phone, Id, Values);
        }

        /// <summary>
        /// Values are pairs of field id and value; an odd count makes Values[i + 1] read past the
        /// end and throw.
        /// </summary>
        private static calsavikSCR_Screen Screen(eTargetDevice Device, string Id, params string[] Values)
        {
            // The device decides both the screen data and which system's definitions are loaded.
            var data = new calsavikColl_AllScreenData(calsavikEnumCountry.NewZealand, Device);
            data.LoadData(Device == eTargetDevice.phone ? calsavikEnumSystems.DESIGNIT_MOBILE : calsavikEnumSystems.DESIGNIT_TABLET);
            calsavikSCR_Screen screen = data.CreateScreenObject(Id, new Dictionary<string, string>(), Analysis, new calsavikCS_SnowLoad());
            for (int i = 0; i < Values.Length; i += 2)
            {
                calsavikSCR_InputField field = screen.FindInputField(Values[i], false);
                field.Value = Values[i + 1];
                // Each change is announced before the next value is set, so fields that depend on
                // an earlier one are updated in the order given.
                screen.ScreenStateChanged(field, true);
            }
            return screen;
        }

        private static calsavikColl_CalcResults_AllSimple Design(calsavikSCR_Screen Screen, out calsavikCS_SimpleDesign Design)
        {
            // Design is returned through out so a caller can read RefinedResults and call
            // CreateMember on it.
            Design = Analysis.CreateSimpleDesign(Analysis.WindClassCollection[1], new calsavikCS_SnowLoad());
            Design.AnalyseMember(Screen.CreateEngineeringInputs(), out calsavikColl_CalcResults_AllSimple results);
            return results;
        }

        /// <summary>
        /// With params, the values after the screen id become the Values array, e.g. SPAN_M, 3.6,
        /// FLOORLL, 1.5/1.8.
        /// </summary>
        [Theory]
        [InlineData("FLOORJOISTNOLOAD", "SPAN_M", "3.6", "FLOORLL", "1.5/1.8")]
        [InlineData("LINTEL", "SPAN_M", "2.4", "RLW", "3", "OPT_ROOF_MASS_CEILING", "40")]
        [InlineData("RAFTER", "SPAN_M", "3.0", "ROOF_MASS", "40")]
        public void FloorWallAndRoofScreensDesignTheirMember(string Id, params string[] Values)
        {
            calsavikColl_CalcResults_AllSimple results = Design(Screen(Id, Values), out _);
            Assert.NotEmpty(results);
            Assert.All(results, r => Assert.True(r.CapacityRatio >= 1 && r.RigidityRatioSpansAndOH() >= 1));
            // offered smallest first
            var depths = results.Select(r => r.ProductAndSection.Section.DepthDisplay).ToList();
            // Depths must already be in ascending order; equal depths may appear in any order.
            Assert.Equal(depths.OrderBy(d => d).ToList(), depths);
        }

        // each input the tablet screen shows reaches its design: trimming joist, wind beam, lower storey post, lower storey stud
        [Theory]
        [InlineData("TRIMMINGJOIST", "FLW", "1.8", "3.6", "SPAN_M", "3")]
        [InlineData("WINDBEAM", "WALLHEIGHT", "2.7", "4", "SPAN_M", "3", "FLOOR_DEPTH", "140")]
        [InlineData("ASTUDPOSTLOWER", "FLW", "2.4", "6", "POST_HEIGHT", "2400", "RA_TYPE", "other", "ROOF_AREA", "10")]
        [InlineData("STUDFLW", "FLOORLL", "1.5/1.8", "3.0/2.7", "FLW", "2.4", "RLW", "3")]
        public void MoreLoadOnATabletScreenGivesLowerRatios(string Id, string Input, string Lighter, string Heavier, params string[] Values)
        {
            // The field being varied is appended last, so it is applied after the others;
            // TRIMMINGJOIST becomes SPAN_M 3, then FLW 1.8.
            Dictionary<string, double> light = Design(Screen(eTargetDevice.tablet, Id, Values.Concat(new[] { Input, Lighter }).ToArray()), out _)
                .ToDictionary(r => r.ProductAndSection.ToStringPretty(), r => r.CapacityRatio);
            Dictionary<string, double> heavy = Design(Screen(eTargetDevice.tablet, Id, Values.Concat(new[] { Input, Heavier }).ToArray()), out _)
                .ToDictionary(r => r.ProductAndSection.ToStringPretty(), r => r.CapacityRatio);
            // Only sections offered in both runs are compared, since a heavier load may offer a
            // different set.
            var both = heavy.Keys.Intersect(light.Keys).ToList();
            Assert.All(both, key => Assert.True(heavy[key] <= light[key] + 1e-9, key));
            Assert.Contains(both, key => heavy[key] < light[key]);
        }

        [Theory]
        [InlineData("WP_TOP_SINGLE", "SPACING", "1200")]
        [InlineData("WP_TOP_LOWER", "FLW", "2.4")]
        [InlineData("WP_BOTTOM_LOWER", "FLW", "2.4")]
        public void WallPlatesOnOrdinaryInputFitTheirNinetyMillimetreWall(string Id, string Field, string Value)
        {
            // RLW and roof mass are set the same way on every plate screen; only the third field
            // differs by row.
            calsavikColl_CalcResults_AllSimple results = Design(Screen(eTargetDevice.tablet, Id, "RLW", "3", "OPT_ROOF_MASS_CEILING", "40", Field, Value), out _);
            Assert.NotEmpty(results);
            Assert.All(results, r => Assert.True(r.ProductAndSection.Section.DepthDisplay <= 90, r.ProductAndSection.ToStringPretty()));
        }

        // each grade at each thickness the screen offers, the thinnest and thickest on joists at 300 mm
        [Theory]
        [InlineData("F11", "21")]
        [InlineData("F14", "15")]
        [InlineData("F14", "25")]
        public void PlywoodFlooringDesignsThePickedGradeAndNamesItsThickness(string Grade, string Thickness)
        {
            calsavikColl_CalcResults_AllSimple results = Design(Screen(eTargetDevice.tablet, "PLYFLOOR", "SPACING", "300", "PLYTHICK", Thickness, "PLYPRODUCT", Grade, "COMM_LIVE_LOAD", "1.5/1.8"), out _);
            // Assert.Single fails unless exactly one result comes back, and its name must read
            // e.g. "21 mm F11 structural plywood".
            Assert.Equal(Thickness + " mm " + Grade + " structural plywood", Assert.Single(results).ProductAndSection.ToStringPretty());
        }

        // a wind beam is designed in the depth picked, and no other
        [Fact]
        public void WindBeamsAreOfTheDepthPicked()
        {
            foreach (string Depth in new[] { "190", "240" })
            {
                calsavikColl_CalcResults_AllSimple results = Design(Screen(eTargetDevice.tablet, "WINDBEAM", "SPAN_M", "1.2", "FLOOR_DEPTH", Depth), out _);
                Assert.NotEmpty(results);
                // Every result's depth must equal the picked depth, parsed to a number.
                Assert.All(results, r => Assert.Equal(double.Parse(Depth), r.ProductAndSection.Section.DepthDisplay));
            }
            // no 70 mm beam spans 6 m, and no deeper one is offered in its place
            var ex = Assert.ThrowsAny<System.Exception>(() => Design(Screen(eTargetDevice.tablet, "WINDBEAM", "SPAN_M", "6", "FLOOR_DEPTH", "70"), out _));
            // ThrowsAny accepts any exception type; only the message text is checked.
            Assert.Contains("No adequate member exists", ex.Message);
        }

        [Fact]
        public void IJoistBlockingIsChosenOnItsCapacityAlone()
        {
            // blocking has no deflection check: the screen tells the design to ignore rigidity
            Assert.NotEmpty(Design(Screen(eTargetDevice.tablet, "IJOISTBLOCKING", "FIRST_FLW", "3", "RLW", "3"), out _));
        }

        [Fact]
        public void ADeckRefusesTheLightLiveLoadWithTheScreensMessage()
        {
            // The screen must throw while DECKJOIST's live load is being set to 1.5/1.8.
            var ex = Assert.Throws<calsavikSCR_Exception>(() => Screen("DECKJOIST", "FLOORLL", "1.5/1.8"));
            // Assert.Contains(substring, text): the exception message must appear within the
            // resource text named DECKLIVELOAD.
            Assert.Contains(ex.Message, new System.Resources.ResourceManager("pelveNo.Resources.StringsForAll", typeof(calsavikSCR_Screen).Assembly).GetString("DECKLIVELOAD"));
        }

        [Fact]
        public void AFieldsHelpActionGivesItsCaptionAndImages()
        {
            var data = new calsavikColl_AllScreenData(calsavikEnumCountry.NewZealand, eTargetDevice.phone);
            data.LoadData(calsavikEnumSystems.DESIGNIT_MOBILE);
            calsavikSCR_Screen screen = data.CreateScreenObject("FLOORJOISTNOLOAD", new Dictionary<string, string>(), Analysis, new calsavikCS_SnowLoad());
            // The action comes from the focus action of the JOIST_SPACING field; it must carry a
            // caption and at least one file path.
            calsavikSCR_DisplayAction action = data.CreateActionObject(screen.FindInputField("JOIST_SPACING", false).FocusAction, "");
            Assert.False(string.IsNullOrEmpty(action.Caption));
            Assert.NotEmpty(action.FilePaths);
        }

        [Fact]
        public void AProjectWithADesignedMemberRoundTripsThroughItsFile()
        {
            Design(Screen("FLOORJOISTNOLOAD", "SPAN_M", "3.6", "FLOORLL", "1.5/1.8"), out calsavikCS_SimpleDesign design);
            // The first refined result becomes the member stored in the project.
            calsavikCS_SimpleCalcResults chosen = design.RefinedResults[0];
            var job = new calsavikCS_Job(calsavikEnumCountry.NewZealand, null, Analysis.WindClassCollection[1], new calsavikCS_SnowLoad(), calsavikEnumSystem.designIT);
            job.AddMember(design.CreateMember(chosen));

            // The job is serialised to JSON text and read back with the two converters, as a
            // project file would be.
            string file = JObject.FromObject(job).ToString();
            calsavikCS_Job opened = JsonConvert.DeserializeObject<calsavikCS_Job>(file, new calsavikCS_ResultsConverter(), new calsavikCS_WebConverter());
            // IsType checks the exact type, and Single needs exactly one member after the round
            // trip.
            calsavikCS_Member member = Assert.IsType<calsavikCS_Member>(opened.Members.Single());
            // The member code, size, capacity ratio (to 6 places) and the SPAN_M input string must
            // all survive the round trip.
            Assert.Equal("FJ1", member.MemberCode);
            Assert.Equal(chosen.ProductAndSection.ToStringPretty(), member.MemberSizeGrade);
            Assert.Equal(chosen.CapacityRatio, member.ResultsBase().CapacityRatio, 6);
            Assert.Equal("3.6", member.DesignInputs.ExtractParameter("SPAN_M"));
        }
    }
}
