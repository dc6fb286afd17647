using solsaFen;
using Xunit;

namespace designIT.Tests
{
    // calsavikCS_EngineeredDesign runs the generic load case through calsavikMatrix (as the lintel formulas use it).
    public class EngineeredDesignTests
    {
        [Fact]
        public void SimplySupportedBeamUnderGenericUdlGivesStaticReactionsAndMoment()
        {
            calsavikEnumCountry country = calsavikEnumCountry.NewZealand;
            calsavikCS_Region region = new calsavikColl_Regions(country).GetItem("All");
            calsavikColl_Products products = new calsavikColl_Products(country, region);
            calsavikCS_Product hyJoist = products.Item("hyJOIST", true);
            calsavikCS_Section section = null;
            foreach (calsavikCS_Section s in hyJoist.SizeList())
            {
                if ((int)s.DepthDisplay == 240 && (int)s.BreadthDisplay == 63)
                {
                    section = s;
                }
            }
            var beam = new calsavikCS_EngineeredDesign(products, country, 4000,
                new calsavikCS_ProductAndSection(country, region, 1, hyJoist, section), new calsavikCS_Settings(country, region));
            beam.AddSupport(beam.TotalLength, 0, 0);
            beam.AddSupport(beam.TotalLength, 4000, 0);
            beam.AddGenericLoad(0, beam.TotalLength, 2, 2);   // 2 kN/m
            // calsavikAllLoads.BreakUpLoads gives lengths without a live load GetLiveLoadList(Country)[0], which the
            // double indexer reads as "UDL == 0" (null); a live load on the member avoids it and the generic case ignores it
            beam.AllLoads.AddLiveLoadUDL(0, beam.TotalLength, designITLists.VARIOUSLISTS.GetLiveLoadList(country)[1.5]);

            string message = "";
            Assert.True(beam.AnalyseMember(calsavikEnumLoadCasetype.Serviceability, 20, true, ref message), message);

            double maxPos = 0, maxNeg = 0;
            beam.EngineeredResults.MaxMoment(ref maxPos, ref maxNeg);
            Assert.Equal(4.0, maxPos, 3);                                   // wL^2/8 = 4 kNm
            Assert.Equal(-4.0, beam.EngineeredResults.Reactions[1], 3);    // wL/2 = 4 kN on each support
            Assert.Equal(-4.0, beam.EngineeredResults.Reactions[2], 3);
        }
    }
}
