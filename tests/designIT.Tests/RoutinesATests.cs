/*
 * Checks the New Zealand bearer, rafter and hip designs, and the girder-truss roof-area routines.
 * Each design case fills one of three pipe-separated input templates with a span (and, for the
 * bearer, a floor load width), runs it through Design, and checks the results. Offered members
 * must pass, an impossible span must throw, and a larger span or load must lower every section's
 * ratios. In the comparison case BySection pairs the results of two runs. The roof-area cases call
 * the validation and area routines directly with parallel arrays of ids and values.
 */
using System;
using System.Collections.Generic;
using solsaFen;
using solsaFen.Engineering_Simple;
using Xunit;

namespace designIT.Tests
{
    /// <summary>
    /// Bearer, rafter and hip designs through AnalyseMember, and the roof area of the girder truss diagrams.
    /// </summary>
    public class RoutinesATests
    {
        /// <summary>
        /// {0} is the span in metres and {1} the floor load width; string.Format with "1.8", "2.4"
        /// gives SPAN_M=1.8|FLW=2.4.
        /// </summary>
        private const string Bearer = "SCREEN=BEARERNOLOAD|SPANTYPE=SINGLE|SPAN_M={0}|FLW={1}|JOIST_SPACING=450|FLOORDL=40|FLOORLL=1.5/1.8|PROD=SG8|";
        /// <summary>
        /// Only {0} appears here, so the width argument the theories pass (an empty string) is
        /// ignored by string.Format.
        /// </summary>
        private const string Rafter = "SCREEN=RAFTER|SPANTYPE=SINGLE|SPAN_M={0}|RAFTER_SPACING=600|ROOF_MASS=40|ROOF_PITCH=25|CEILING_ATTACHED=0|INCLUDE_OH=1|RAFTER_OH_SOLID_ENTRY=450|ENABLEWIND=TRUE|PROD=SG8|";
        private const string Hip = "SCREEN=HIP|SPANTYPE=SINGLE|SPAN_M={0}|RAFTER_SPACING=900|ROOF_MASS=60|ROOF_PITCH=25|ENABLEWIND=TRUE|PROD=SG8|";

        /// <summary>
        /// Builds a fresh designIT analysis with the default wind class for its country and region
        /// and a default snow load, then lets AnalyseMember fill the results; AllResults is passed
        /// to it unchanged, and the comparison test sets it.
        /// </summary>
        private static calsavikColl_CalcResults_AllSimple Design(string Inputs, bool AllResults = false)
        {
            calsavikCS_Analysis analysis = new calsavikCS_Analysis(calsavikEnumCountry.NewZealand, calsavikEnumSystem.designIT);
            calsavikCS_WindClass wind = analysis.WindClassCollection.GetDefaultWindClass(analysis.Country, analysis.Region);
            calsavikCS_SimpleDesign design = analysis.CreateSimpleDesign(wind, new calsavikCS_SnowLoad());
            calsavikColl_CalcResults_AllSimple results;
            design.AnalyseMember(Inputs, out results, AllResults);
            return results;
        }

        /// <summary>
        /// Keys each result by section id and member count, e.g. an id followed by "x2"; the
        /// indexer assignment lets a later result with the same key replace an earlier one rather
        /// than throw.
        /// </summary>
        private static Dictionary<string, calsavikCS_SimpleCalcResults> BySection(calsavikColl_CalcResults_AllSimple Results)
        {
            Dictionary<string, calsavikCS_SimpleCalcResults> bySection = new Dictionary<string, calsavikCS_SimpleCalcResults>();
            foreach (calsavikCS_SimpleCalcResults result in Results)
            {
                bySection[result.ProductAndSection.SectionId + "x" + result.ProductAndSection.NumSections] = result;
            }
            return bySection;
        }

        /// <summary>
        /// The width is empty for the rafter and hip rows because their templates have no {1}.
        /// </summary>
        [Theory]
        [InlineData(Bearer, "1.8", "2.4")]
        [InlineData(Rafter, "3.0", "")]
        [InlineData(Hip, "3.5", "")]
        public void OfferedMembersPassStrengthAndStiffness(string Screen, string Span, string Width)
        {
            calsavikColl_CalcResults_AllSimple results = Design(string.Format(Screen, Span, Width));
            Assert.NotEmpty(results);
            foreach (calsavikCS_SimpleCalcResults result in results)
            {
                // The indicator strings serve as the failure message, so a failing member reports
                // why it failed.
                Assert.True(result.CapacityRatio >= 1, result.StrengthIndicator);
                Assert.True(result.RigidityRatioSpansAndOH() >= 1, result.StiffnessIndicator);
                Assert.NotEmpty(result.LoadCaseCollection);
            }
        }

        [Fact]
        public void NoSectionCarriesAnOverlongBearer()
        {
            // A 9 m bearer under a 6 m floor load width is expected to throw rather than return an
            // empty collection.
            calsavikCS_Exception ex = Assert.Throws<calsavikCS_Exception>(() => Design(string.Format(Bearer, "9.0", "6.0")));
            Assert.Contains("No adequate member exists", ex.Message);
        }

        /// <summary>
        /// Each row gives a lighter case (Span1, Width1) and a heavier one (Span2, Width2) for the
        /// same template; the first two rows change only the span or only the width.
        /// </summary>
        [Theory]
        [InlineData(Bearer, "1.8", "2.4", "2.4", "2.4")]   // longer bearer
        [InlineData(Bearer, "1.8", "2.4", "1.8", "3.6")]   // wider floor on the bearer
        [InlineData(Rafter, "2.4", "", "3.6", "")]
        [InlineData(Hip, "2.5", "", "4.0", "")]
        public void ALongerSpanOrHeavierLoadNeverRaisesARatio(string Screen, string Span1, string Width1, string Span2, string Width2)
        {
            // Both runs set AllResults so that failing sections are compared too, not only the
            // offered ones.
            Dictionary<string, calsavikCS_SimpleCalcResults> light = BySection(Design(string.Format(Screen, Span1, Width1), true));
            Dictionary<string, calsavikCS_SimpleCalcResults> heavy = BySection(Design(string.Format(Screen, Span2, Width2), true));
            Assert.NotEmpty(light);
            foreach (KeyValuePair<string, calsavikCS_SimpleCalcResults> item in light)
            {
                // The indexer throws KeyNotFoundException if a section from the lighter run is
                // missing from the heavier one, which fails the test.
                calsavikCS_SimpleCalcResults other = heavy[item.Key];
                // Strictly less: a ratio that stays equal when the load grows counts as a failure.
                Assert.True(other.CapacityRatio < item.Value.CapacityRatio, item.Key + " strength");
                Assert.True(other.RigidityRatioSpansAndOH() < item.Value.RigidityRatioSpansAndOH(), item.Key + " stiffness");
            }
        }

        [Fact]
        public void GirderTrussOnCommonTrussesPutsItsTributaryRoofOnTheStud()
        {
            // ids and values are parallel: ids[i] is named with values[i], so GT_SPAN is 6 m and
            // TRUSS_SPACING 900 mm.
            string[] ids = { "RA_TYPE", "TRUSS_SPACING", "ROOF_PITCH", "ROOF_OVERHANG", "COMMON_TRUSS_SPAN", "GT_SPAN" };
            string[] values = { "ra_gt2", "900", "0", "600", "8", "6" };
            string message = "";
            // Worked numbers for the expected value: 6 / 2 + 0.6 = 3.6 m, common span 8 / 2 = 4 m,
            // and spacing 0.9 / 2 = 0.45 m, giving 3.6 x 4 + 3.6 x 0.45 = 16.02 m² at zero pitch,
            // checked to 6 decimal places.
            Assert.True(calsavikCS_Validations.JS_RA_TGT_GT_Validation(ids, values, ref message));
            // (GT span / 2 + overhang) x common span / 2 + (GT span / 2 + overhang) x spacing / 2
            Assert.Equal(3.6 * 4 + 3.6 * 0.45, calsavikCS_Validations.Calc_RA_GT2(ids, values), 6);
            // values[2] is ROOF_PITCH; at 30° the same plan area is divided by cos 30° (about
            // 0.866), giving about 18.50 m².
            values[2] = "30";
            Assert.Equal((3.6 * 4 + 3.6 * 0.45) / Math.Cos(Math.PI / 6), calsavikCS_Validations.Calc_RA_GT2(ids, values), 6);
        }

        [Fact]
        public void TruncatedGirderSetBackMoreThanHalfItsSpanIsRejected()
        {
            string[] ids = { "RA_TYPE", "TRUSS_SPACING", "ROOF_PITCH", "ROOF_OVERHANG", "TGT_SPAN", "TGT_SETBACK" };
            // TGT_SETBACK is in millimetres and TGT_SPAN in metres: 3500 mm is more than half of 6
            // m (3000 mm), so it must fail.
            string[] values = { "ra_tgt1", "900", "25", "600", "6", "3500" };
            string message = "";
            Assert.False(calsavikCS_Validations.JS_RA_TGT_GT_Validation(ids, values, ref message));
            Assert.Contains("setback", message);
            // values[5] is the setback; 2000 mm lies within half the span, so validation passes
            // and the area is positive.
            values[5] = "2000";
            Assert.True(calsavikCS_Validations.JS_RA_TGT_GT_Validation(ids, values, ref message));
            Assert.True(calsavikCS_Validations.Calc_RA_TGT1(ids, values) > 0);
        }

        [Fact]
        public void ScreenInputsReportAZeroSpanAndNoProduct()
        {
            // Only the screen name and one design input are set, so DesignInputs[0] is the SPAN_M
            // entry changed below.
            calsavikDesignITParameters parameters = new calsavikDesignITParameters(null, calsavikEnumCountry.NewZealand, null, null);
            parameters.ScreenName = calsavikEnumScreenNames.BEARERNOLOAD;
            parameters.AddDesignInput = new calsavikCS_DesignInput("SPAN_M", "2.4");
            // An empty string means no problem was found; each later call changes one thing and
            // looks for a word in the message.
            Assert.Equal("", calsavikCS_Validations.ValidateScreenInputs(parameters, new List<calsavikCS_Product>() { new calsavikCS_Product() }));
            Assert.Contains("product", calsavikCS_Validations.ValidateScreenInputs(parameters, new List<calsavikCS_Product>()));
            parameters.DesignInputs[0].FieldValue = "0";
            Assert.Contains("span", calsavikCS_Validations.ValidateScreenInputs(parameters, new List<calsavikCS_Product>() { new calsavikCS_Product() }));
        }
    }
}
