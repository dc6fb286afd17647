/*
 * Checks the static design formulas of modFunctions against hand calculations. It covers one- and
 * two-span deflection, span-limit and rigidity searches, floor point-load sharing, section
 * capacities and bearing, stability and slenderness, k and J factors, load sharing, snow, roof
 * live load and precamber. Each assertion feeds plain numbers and compares the result with a value
 * worked out in the comment beside it, usually to a stated number of decimals.
 */
using solsaFen;
using Xunit;

namespace designIT.Tests
{
    // Hand calculations for the design formulas of modFunctions (AS 1720.1 rules)
    public class ModFunctionsTests
    {
        [Fact]
        public void MinAndMaxLookAtTheFirstNValuesOnly()
        {
            // The leading 3 limits Min to the next three values, 5, 2 and 4, giving 2; the -9
            // after them is ignored. Max reads only 1 and 3 after its leading 2, so the 7 is never
            // seen.
            Assert.Equal(2, modFunctions.Min(3, 5, 2, 4, -9, 0, 0, 0, 0, 0, 0));
            Assert.Equal(3, modFunctions.Max(2, 1, 3, 7, 0, 0, 0, 0, 0, 0, 0));
        }

        [Fact]
        public void SingleSpanDeflectionIsBeamTheoryWithShearTerm()
        {
            // w = 2 N/mm, P = 1000 N, L = 4000 mm, EI = 1e12 N.mm2, GA = 1e6 N
            Assert.Equal(6.6667, modFunctions.SingleSpan_deflection(2, 0, 4000, 1e12, 0), 3);     // 5wL^4/384EI
            // 1000 * 4000^3 / (48 * 1e12) = 64e12 / 48e12 = 1.3333.
            Assert.Equal(1.3333, modFunctions.SingleSpan_deflection(0, 1000, 4000, 1e12, 0), 3);  // PL^3/48EI
            // The shear term is 2 * 4000^2 / (8 * 1e6) = 32e6 / 8e6 = 4.
            Assert.Equal(6.6667 + 4, modFunctions.SingleSpan_deflection(2, 0, 4000, 1e12, 1e6), 3); // + wL^2/8GA
            // The shear term for the point load is 1000 * 4000 / (4 * 1e6) = 1.
            Assert.Equal(1.3333 + 1, modFunctions.SingleSpan_deflection(0, 1000, 4000, 1e12, 1e6), 3); // + PL/4GA
        }

        [Fact]
        public void TwoSpanDeflectionMatchesContinuousBeamCoefficients()
        {
            // With unit w, L and EI the result is the bare coefficient of each case. The first
            // three arguments pick the loading the trailing comments name.
            Assert.Equal(0.005416, modFunctions.TwoSpan_deflection(1, 1, 0, 1, 1, 0), 5);  // wL^4/185EI
            Assert.Equal(0.009151, modFunctions.TwoSpan_deflection(1, 0, 0, 1, 1, 0), 5);  // one span loaded
            // Loading either span alone gives the same 0.009151, so the result does not depend on
            // which span carries the load.
            Assert.Equal(0.009151, modFunctions.TwoSpan_deflection(0, 1, 0, 1, 1, 0), 5);  // the loaded span governs
            Assert.Equal(0.015012, modFunctions.TwoSpan_deflection(0, 0, 1, 1, 1, 0), 5);  // P at middle of one span
        }

        [Fact]
        public void DeflectionCheckFindsSpanLimitAndRigidity()
        {
            double span, rigidity, limit, deflection;
            // L^3 = EI / (300 * 0.005416 w) gives 8506 mm; at 4 m the limit is 4000/300 and the deflection 0.005416 * 4000^4 / 1e12
            modFunctions.UDL_continuous_span_Ibeam_same_loading(1, 0, 1e12, 0, 1, 1, 300, 30, out span, 1, 4, out rigidity, out limit, out deflection);
            // The span limit comes back rounded down to 10 mm, so 8506 becomes 8500.
            Assert.Equal(8500, span);
            Assert.Equal(13.333, limit, 3);
            // 0.005416 * 4000^4 / 1e12 = 0.005416 * 256 = 1.3865.
            Assert.Equal(1.3865, deflection, 4);
            // Rigidity is limit over deflection, 13.333 / 1.3865, about 9.62.
            Assert.Equal(13.333 / 1.3865, rigidity, 2);
            // the definite limit caps the span limit (0.005416 L^4 / 1e12 = 20 at 7795 mm); j2 scales the deflection
            modFunctions.UDL_continuous_span_Ibeam_same_loading(1, 0, 1e12, 0, 1, 1, 300, 20, out span, 1, 4, out rigidity, out limit, out deflection);
            // 7795 is rounded down to the next 10, giving 7790.
            Assert.Equal(7790, span);
            // With J2 at 2 the deflection doubles. A definite limit of 10, below 4000 / 300 =
            // 13.33, becomes the limit itself.
            modFunctions.UDL_continuous_span_Ibeam_same_loading(1, 0, 1e12, 0, 1, 2, 300, 10, out span, 1, 4, out rigidity, out limit, out deflection);
            Assert.Equal(10, limit);
            Assert.Equal(2 * 1.3865, deflection, 3);
        }

        [Fact]
        public void FloorPointLoadIsReducedByPsiAndSharedByG41()
        {
            // log10(0.2070) is about -0.684, so g41 = 0.2 * -0.684 + 0.95 = 0.813, the share
            // checked below.
            double span, rigidity, limit, deflection, share;
            // EI/L^3 = 15.625 against flooring 1.72e6 * 4000 / 450^3: g41 = 0.2 log10(0.2070) + 0.95; P = 0.5 * 2000 N
            var liveLoad = new solsaFen.Parameters.calsavikCS_LiveLoad(calsavikEnumCountry.Australia, 1.5, 2, 0.4, 0.7, 0.5, 0.4);
            modFunctions.point_load_Deflection_Ibeam_continuous_span_including_g41(1e12, 0, 300, 0, 2000, 450, 4, out rigidity, out span, 1, 1, 1, out limit, out deflection, out share, liveLoad);
            Assert.Equal(0.81317, share, 5);
            // With P = 1000 N, PL^3 / EI = 1000 * 4000^3 / 1e12 = 64. Then 0.81317 * 0.015012 * 64
            // = 0.78127.
            Assert.Equal(0.78127, deflection, 4);   // g41 * 0.015012 P L^3 / EI
            // A very stiff joist, EI = 1e15, takes the full share of 1.
            Assert.Equal(1.0, modFunctions.g41(1e15, 4000, 450));
        }

        [Fact]
        public void CapacitiesAndBearing()
        {
            // flanges: tension flange governs while k12 f'c exceeds f't
            Assert.Equal(9.0, modFunctions.Mcapacity_flanges(1, 0.9, 0.8, 1, 1, 1, 1, 30, 25, 2000, 250), 6);
            // With the seventh argument at 0.5, 0.5 * 30 = 15 falls below 25. Compression now
            // governs, and the capacity scales to 9 * 15 / 25 = 5.4.
            Assert.Equal(5.4, modFunctions.Mcapacity_flanges(1, 0.9, 0.8, 1, 1, 1, 0.5, 30, 25, 2000, 250), 6);
            // web in compression, S = 200 / 10 = 20: k12 = 0.5
            Assert.Equal(72, modFunctions.Web_compression_capacity(0.9, 0.8, 1, 1, 1, 200, 10, 20), 6);
            // 10 kN on 45 mm at 0.72 * 10 MPa: 30.9 mm at an end, 18 mm inside the span with k7
            Assert.Equal(31, modFunctions.Bearing_length(10, 0.72, 10, 45, false));
            // Lengths come back as whole millimetres, 30.9 becoming 31. Inside the span the k7
            // factor shortens the length to 18.
            Assert.Equal(18, modFunctions.Bearing_length(10, 0.72, 10, 45, true));
            Assert.Equal(1.15, modFunctions.k7_bearing(75), 6);
        }

        [Fact]
        public void StabilityFactorsRhoAndSlenderness()
        {
            // With the first argument 1, k12 is 1 up to 10. At 15 it is 1.5 - 0.05 * 15 = 0.75,
            // and at 25 it is 200 / 25^2 = 0.32. The same middle rule gives the 0.5 at S = 20 used
            // above.
            Assert.Equal(1.0, modFunctions.k12_stability(1, 10));
            Assert.Equal(0.75, modFunctions.k12_stability(1, 15), 6);
            Assert.Equal(0.32, modFunctions.k12_stability(1, 25), 6);
            Assert.Equal(10, modFunctions.S1_compression_edge_restrained(200, 50, 800), 6);
            Assert.Equal(9.4868, modFunctions.S1_tension_edge_restrained(200, 50, 0), 4);
            Assert.Equal(1.03897, modFunctions.rhoCALC_beam(2, 1, 1, 10000, 40), 5);
            // A zero second argument makes r be taken as 0.25, which multiplies the first result
            // by 1.08824.
            Assert.Equal(1.03897 * 1.08824, modFunctions.rhoCALC_beam(2, 0, 1, 10000, 40), 4); // r taken as 0.25
            Assert.Equal(1.06461, modFunctions.rhoCALC_column(2, 1, 1, 10000, 30), 5);
            // Changing the first argument from 2 to 3 must change the column rho.
            Assert.NotEqual(modFunctions.rhoCALC_column(2, 1, 1, 10000, 30), modFunctions.rhoCALC_column(3, 1, 1, 10000, 30));
        }

        [Fact]
        public void KFactorsAndJFactorsAtTablePoints()
        {
            Assert.Equal(1.14, modFunctions.k9_for_multiple_sections_only(2));
            Assert.Equal(1.33, modFunctions.k9_for_multiple_sections_only(12));
            // 600 mm spacing on 4000: 1 + 0.33 * (1 - 0.3) = 1.231. At 2500 the bracket is 1 -
            // 1.25 = -0.25 and the factor holds at 1.
            Assert.Equal(1.231, modFunctions.k9_calculation(600, 4000), 6);  // 1 + 0.33 (1 - 2 * 600 / 4000)
            Assert.Equal(1.0, modFunctions.k9_calculation(2500, 4000));
            Assert.Equal(1.0, modFunctions.k11_for_tension(290));
            Assert.Equal(0.89069, modFunctions.k11_for_compression(600), 5);
            Assert.Equal(0.85, modFunctions.MoistureFactor(20), 6);
            Assert.Equal(0.7, modFunctions.MoistureFactor(30), 6);
            Assert.Equal(0.9, modFunctions.StiffnessMoistureFactor(20), 6);
            // With the first argument true, 65 gives 1.5 and 45 returns the last argument, 2. With
            // false, the last argument, 3, comes back.
            Assert.Equal(1.5, modFunctions.J2_dead_load(true, 1, 65, 2));
            Assert.Equal(2, modFunctions.J2_dead_load(true, 1, 45, 2));
            Assert.Equal(3, modFunctions.J2_dead_load(false, 1, 65, 3));
            // 0.765 equals 0.9 times 0.85, the value MoistureFactor(20) gives above.
            Assert.Equal(0.765, modFunctions.Determine_g19(calsavikEnumActionEffectply.Compression, new calsavikCS_Settings { EMC = 20 }, 0.9), 6);
        }

        [Fact]
        public void LoadSharingSnowRoofLiveLoadAndPrecamber()
        {
            // The g42 results checked here stay between 0.2 and 1.
            Assert.Equal(0.95, modFunctions.g42(10, 2, 5), 6);
            Assert.Equal(1.0, modFunctions.g42(1000, 2, 5));
            Assert.Equal(0.2, modFunctions.g42(1e-5, 1, 1));
            Assert.Equal(0.9, modFunctions.g43(100, 2, 5), 6);
            Assert.Equal(0.8, modFunctions.Snow_shape_factor(0.7));
            // The coefficient falls linearly from 0.8 at 30 degrees to nil at 60: 0.8 * (60 - 45)
            // / 30 = 0.4.
            Assert.Equal(0.4, modFunctions.Snow_shape_factor(45), 6);
            Assert.Equal(0.0, modFunctions.Snow_shape_factor(70));
            // 3 points at 0.9 m, 2 m load width: A = 5.4 m2, (0.12 + 1.8/5.4) kPa * 1.8 m2
            Assert.Equal(0.816, modFunctions.live_load_calculator_beams_with_point_loads(calsavikEnumCountry.Australia, 3, 0.9, 2, 1), 6);
            // New Zealand gives 0.45 for the same input, which equals 0.25 * 1.8.
            Assert.Equal(0.45, modFunctions.live_load_calculator_beams_with_point_loads(calsavikEnumCountry.NewZealand, 3, 0.9, 2, 1), 6);
            // With 12 points the area is 21.6 m2 and 0.12 + 1.8 / 21.6 = 0.203 falls below 0.25,
            // so 0.25 * 1.8 is returned.
            Assert.Equal(0.25 * 1.8, modFunctions.live_load_calculator_beams_with_point_loads(calsavikEnumCountry.Australia, 12, 0.9, 2, 1), 6);
            Assert.Equal(20.834, modFunctions.precamber_deflection_calc(600, 10), 3);
        }
    }
}
