using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using solsaFen;
using solsaFen.Matrix;
using solsaFen.calsavikLoads;
using Xunit;

namespace designIT.Tests
{
    // The whole scenario chain: calsavikCS_ScenarioDesign.AnalyseFloorJoist -> calsavikRunScenarioAnalysis.FloorJoist
    // -> the load cases -> calsavikMatrix, on a 3.6 m hyJOIST HJ240 63 floor joist at 450 centres.
    public class FloorJoistScenarioTests
    {
        // A New Zealand design of the given length on one hyJOIST section at the given spacing, in the first wind class, without snow.
        internal static calsavikCS_ScenarioDesign HyJoistDesign(int Length, string Size, int Spacing)
        {
            calsavikEnumCountry country = calsavikEnumCountry.NewZealand;
            designITLists.CallingSystem = calsavikEnumSystem.designIT;
            calsavikCS_Region region = new calsavikColl_Regions(country).GetItem("All");
            calsavikColl_Products products = new calsavikColl_Products(country, region);
            calsavikCS_Product hyJoist = products.Item("hyJOIST", true);
            return new calsavikCS_ScenarioDesign(country, region, products, Length,
                new calsavikCS_ProductAndSection(country, region, 1, hyJoist, hyJoist.SizeList().Item(Size, true)), Spacing,
                designITLists.VARIOUSLISTS.GetWindClassList(country, region)[0], new calsavikCS_SnowLoad(), new calsavikCS_Settings(country, region));
        }

        [Fact]
        public void FloorJoistRunsItsLoadCasesAndCollatesTheResults()
        {
            var joist = HyJoistDesign(3600, "HJ240 63", 450);
            joist.AddSupport(3600, 0, 90);
            joist.AddSupport(3600, 3510, 90);
            joist.AddDeadLoad(0, 3600, 40);
            joist.AddLiveLoad(0, 3600, designITLists.VARIOUSLISTS.GetLiveLoadList(calsavikEnumCountry.NewZealand)[1.5]);

            string message = "";
            Assert.True(joist.AnalyseFloorJoist(ref message), message);

            calsavikCS_MatrixCollatedScenarioResults results = joist.Results;
            Assert.NotEmpty(results.LoadCaseCollection);
            Assert.InRange(results.LowestStrengthRatio, 0.5, 100);   // a 240 mm I-joist is neither far under- nor over-loaded
            Assert.InRange(results.LowestRigidityRatio, 0.5, 100);
            Assert.Equal(2, results.Reactions.SupportCount);
        }

        [Fact]
        public void TwoSpansRunTheOneKilonewtonFloorFlexibilityCaseWhichFallsAsTheSpansGrow()
        {
            // each span is half the member: the 1 kN case must still place its point load on both
            double OneKilonewtonRatio(int span, int secondSpan, string size = "HJ240 90")
            {
                int length = span + secondSpan + 90;
                var joist = HyJoistDesign(length, size, 450);
                joist.AddSupport(length, 0, 90);
                joist.AddSupport(length, span, 90);
                joist.AddSupport(length, span + secondSpan, 90);
                joist.AddDeadLoad(0, length, 40);
                joist.AddLiveLoad(0, length, designITLists.VARIOUSLISTS.GetLiveLoadList(calsavikEnumCountry.NewZealand)[1.5]);
                string message = "";
                Assert.True(joist.AnalyseFloorJoist(ref message), message);
                return joist.Results.LoadCaseCollection.Single(c => c.LoadCaseId == calsavikEnumLoadCases.DynamicPointLoad).RR;
            }
            Assert.InRange(OneKilonewtonRatio(4200, 4200), 0.1, OneKilonewtonRatio(3600, 3600) - 0.1);
            // a short second span lifts its far support: the uplift re-run deflects past 2 mm and fails the case
            Assert.InRange(OneKilonewtonRatio(7200, 300, "HJ240 63"), 0.1, 0.99);
        }

        [Fact]
        public void ALoadOverPartOfAnotherIsCombinedWhereItLies()
        {
            // a floor load width within the dead load, then one that runs past its end: the run's combined loads
            string Combined(int Start, int Length)
            {
                var loads = new calsavikAllLoads();
                loads.AddDeadLoadUDL(0, 1000, 0.5);
                loads.AddFLWLoadUDL(Start, Length, 2.0);
                List<calsavikCombinedLoads> parts = null;
                Assert.True(Task.Run(() => parts = loads.BreakUpLoads(calsavikEnumCountry.NewZealand, loads)).Wait(10000), "the loads are never combined");
                return string.Join("; ", parts.Select(p => p.Position.StartPos + "+" + p.Position.Length + " FLW " + p.FLW));
            }
            Assert.Equal("0+200 FLW 0; 200+300 FLW 2; 500+500 FLW 0", Combined(200, 300));
            Assert.Equal("0+500 FLW 0; 500+500 FLW 2", Combined(500, 1000));
        }
    }
}
