using System.Linq;
using solsaFen;
using Xunit;

namespace designIT.Tests
{
    // calsavikCS_ScenarioDesign.AnalyseRoofBeam: a hyJOIST HJ240 90 roof beam with a 1 m overhang A and a 1 m roof load width,
    // the roof's own loads on it as point loads of 2 m2 at 2, 3 and 4 m.
    public class RoofBeamScenarioTests
    {
        [Fact]
        public void ARoofBeamCarriesTheOverhangsLiveLoadThereAndItsOtherLiveLoadsOnItsPointLoads()
        {
            var beam = FloorJoistScenarioTests.HyJoistDesign(5000, "HJ240 90", 900);
            beam.AddSupport(5000, 1000, 90);
            beam.AddSupport(5000, 4910, 90);
            beam.AddRLW(0, 5000, 1.0);
            beam.AddRoofMass(0, 5000, 40);
            for (int position = 2000; position < 5000; position += 1000)
            {
                beam.AddRoofConcentratedLoad(position, 2.0, 40, "P" + position);
            }
            string message = "";
            Assert.True(beam.AnalyseRoofBeam(ref message), message);
            double[] Loads(calsavikEnumLoadCases Case) =>
                beam.LoadCases().Single(c => c.LoadCaseId == Case).MatrixLoads.Select(l => l.LoadValue).ToArray();

            // the dead and live load case's distributed load is the beam's own weight, as in the dead and wind-down case
            Assert.Equal(Loads(calsavikEnumLoadCases.PointLoadDeadLoadWindDown_ForRoofBeams), Loads(calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength_ForRoofBeams));
            // the overhang carries 1.5 q on its roof load width, q = 1.8 / A + 0.12 kPa on its area A of 1 m2
            double[] cantilever = Loads(calsavikEnumLoadCases.CantileverAStrength);
            Assert.Equal(1.5 * (1.8 / 1.0 + 0.12) * 1.0, cantilever[0] - cantilever[1], 6);
            // no debug rows are kept while debugging is off
            Assert.Empty(beam.LoadCases()[0].Parms.DebugResults.DCElements());
        }
    }
}
