using solsaFen;
using Xunit;

namespace designIT.Tests
{
    // calsavikCS_EngineeredDesign runs the generic load case through calsavikMatrix (as the lintel formulas use it),
    // here on a hyJOIST HJ240 63 under 2 kN/m.
    public class EngineeredDesignTests
    {
        /// <summary>
        /// Builds a hyJOIST 240 x 63 member of the given length in mm, puts a support at each
        /// position, loads it at 2 kN/m end to end and fails the test unless the serviceability
        /// analysis succeeds.
        /// </summary>
        private static calsavikCS_EngineeredDesign LoadedBeam(int length, params int[] supports)
        {
            calsavikEnumCountry country = calsavikEnumCountry.NewZealand;
            calsavikCS_Region region = new calsavikColl_Regions(country).GetItem("All");
            calsavikColl_Products products = new calsavikColl_Products(country, region);
            calsavikCS_Product hyJoist = products.Item("hyJOIST", true);
            calsavikCS_Section section = null;
            // The last matching section is kept; if none matches, section stays null and is passed
            // on as null.
            foreach (calsavikCS_Section s in hyJoist.SizeList())
            {
                if ((int)s.DepthDisplay == 240 && (int)s.BreadthDisplay == 63)
                {
                    section = s;
                }
            }
            var beam = new calsavikCS_EngineeredDesign(products, country, length,
                new calsavikCS_ProductAndSection(country, region, 1, hyJoist, section), new calsavikCS_Settings(country, region));
            foreach (int position in supports)
            {
                beam.AddSupport(beam.TotalLength, position, 0);
            }
            // Uniform 2 kN/m from 0 to the end; the textbook formulas below take this as w = 2
            // N/mm.
            beam.AddGenericLoad(0, beam.TotalLength, 2, 2);
            // calsavikAllLoads.BreakUpLoads gives lengths without a live load GetLiveLoadList(Country)[0], which the
            // double indexer reads as "UDL == 0" (null); a live load on the member avoids it and the generic case ignores it
            beam.AllLoads.AddLiveLoadUDL(0, beam.TotalLength, designITLists.VARIOUSLISTS.GetLiveLoadList(country)[1.5]);

            string message = "";
            // The analysis's message becomes the failure text, so a refused analysis shows its
            // reason.
            Assert.True(beam.AnalyseMember(calsavikEnumLoadCasetype.Serviceability, 20, true, ref message), message);
            return beam;
        }

        [Fact]
        public void SimplySupportedBeamGivesTextbookReactionsMomentAndDeflection()
        {
            calsavikCS_EngineeredDesign beam = LoadedBeam(4000, 0, 4000);

            double maxPos = 0, maxNeg = 0;
            beam.EngineeredResults.MaxMoment(ref maxPos, ref maxNeg);
            Assert.Equal(4.0, maxPos, 3);                                   // wL^2/8 = 4 kNm
            Assert.Equal(-4.0, beam.EngineeredResults.Reactions[1], 3);    // wL/2 = 4 kN on each support
            Assert.Equal(-4.0, beam.EngineeredResults.Reactions[2], 3);
            // 5wL^4/384EI plus the web's shear deflection wL^2/8GA
            var section = (calsavikCS_IbeamSection)beam.ProductAndSection.Section;
            // w = 2 N/mm and L = 4000 mm, so both terms come out in mm.
            Assert.Equal(5 * 2 * System.Math.Pow(4000, 4) / (384 * section.EIX) + 2 * System.Math.Pow(4000, 2) / (8 * section.GAW),
                beam.EngineeredResults.MaxDD(), 2);
        }

        [Fact]
        public void TwoSpanBeamCarriesAboutOneAndAQuarterWLOnTheInteriorSupport()
        {
            calsavikCS_EngineeredDesign beam = LoadedBeam(8000, 0, 4000, 8000);

            // 1.25 wL = 10 kN for a bending-only beam; the I-joist web's shear flexibility lowers it: the middle support
            // cancels the deflection of the 8 m span, (5w(2L)^4/384EI + w(2L)^2/8GA) / ((2L)^3/48EI + 2L/4GA)
            var section = (calsavikCS_IbeamSection)beam.ProductAndSection.Section;
            double w = 2, L = 4000, EI = section.EIX, GA = section.GAW;
            double interior = (5 * w * System.Math.Pow(2 * L, 4) / (384 * EI) + w * System.Math.Pow(2 * L, 2) / (8 * GA))
                / (System.Math.Pow(2 * L, 3) / (48 * EI) + 2 * L / (4 * GA)) / 1000;
            // Shear flexibility can only lower the bending-only 10 kN, so the interior reaction
            // must stay at or below it.
            Assert.InRange(interior, 9.5, 10.0);
            Assert.Equal(-interior, beam.EngineeredResults.Reactions[2], 2);
            // The two end supports share the rest of the total 2wL = 16 kN equally; at 10 kN on
            // the middle support that is 3 kN each.
            Assert.Equal(-(2 * w * L / 1000 - interior) / 2, beam.EngineeredResults.Reactions[1], 2);
        }
    }
}
