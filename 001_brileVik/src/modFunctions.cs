/*
 * Structural timber calculations for studs, posts, lintels and roof members. The capacity
 * functions multiply modification factors, strengths and section sizes into one value.
 * GetSnowValues and the two continuous-span routines turn ground snow loads into member loads.
 * RoofAreaCalculator places truss point loads for a named support case, sums their roof areas to
 * pick the product's PHI, and runs a lintel matrix analysis to get a reaction per unit width. The
 * continuous-span routines lay out point loads with PositionPointLoads, size each load, then
 * analyse through Matrix_Run_For_Point_Load_Cont; every wrapped routine rethrows failures as
 * calsavikCS_Exception with a trace added.
 */
using System;
using solsaFen.Engineering_Simple;
using solsaFen.Matrix;
using solsaFen;
using solsaFen.Parameters;

namespace solsaFen
{
    internal static partial class modFunctions
    {
        /// <summary>
        /// Tension capacity is NO_SECTIONS × phi × k1 × k4 × k11 × Ft × D1 × B, divided by 1000,
        /// where D1 is the net depth after any notch.
        /// </summary>
        internal static  double Ncapacity_STUD_TENSION(bool notch, int NO_SECTIONS, double D, double B, double k1, double k4, double phi, double Ft)
        {
            double k11 = 0;
            double D1 = 0;
            // k11 is taken from the full depth D, before any notch deduction, so the size factor
            // does not change when the member is notched.
            k11 = k11_for_tension(D);
            if (notch)
            {
                // A notch takes a fixed 20 off the depth used in the capacity, so D = 90 gives D1
                // = 70.
                D1 = D - 20;
            }
            else
            {
                D1 = D;
            }
            // Worked example: 2 sections, phi 0.9, k1 = k4 = k11 = 1, Ft 10, D1 70, B 45 gives 2 ×
            // 0.9 × 10 × 70 × 45 / 1000 = 56.7.
            return ((NO_SECTIONS * phi * k1 * k4 * k11 * Ft * D1 * B) / 1000);
        }

        /// <summary>
        /// Fills four snow loads from the ground values in Snow. Each is scaled by the shape factor
        /// for 0.7 and a windward factor of 1. The overhang values use the squares of both factors
        /// and are set only for external members.
        /// </summary>
        internal static void GetSnowValues(calsavikCS_SnowLoad Snow, out double Serviceability_Snowload, out double Strength_Snowload, out double Snow_Overhang_Serviceability, out double Snow_Overhang_Strength)
        {
            double Snow_shape_Factor = 0;
            double Windward_Loading_factor = 0;
            // Every out value starts at zero, so callers get zeros for all four when the guard
            // below fails.
            Strength_Snowload = 0;
            Serviceability_Snowload = 0;
            Snow_Overhang_Serviceability = 0;
            Snow_Overhang_Strength = 0;
            // Only the serviceability ground load is tested, so a case with a positive strength
            // load but zero serviceability load still returns all zeros.
            if (Snow.Ground_SnowLoad_Serviceability > 0)
            {
                Snow_shape_Factor = Snow_shape_factor(0.7);
                Windward_Loading_factor = 1;
                Strength_Snowload = Snow.Ground_SnowLoad_Strength * Snow_shape_Factor * Windward_Loading_factor;
                Serviceability_Snowload = Snow.Ground_SnowLoad_Serviceability * Snow_shape_Factor * Windward_Loading_factor;
                if (Snow.IsExternalMember)
                {
                    // The overhang terms square both factors; with the windward factor fixed at 1,
                    // only the squared shape factor changes the result.
                    Snow_Overhang_Serviceability = Snow.Ground_SnowLoad_Overhang_Serviceability * Math.Pow(Snow_shape_Factor, 2) * Math.Pow(Windward_Loading_factor, 2);
                    Snow_Overhang_Strength = Snow.Ground_SnowLoad_Overhang_Strength * Math.Pow(Snow_shape_Factor, 2) * Math.Pow(Windward_Loading_factor, 2);
                }
                else
                {
                    Snow_Overhang_Serviceability = 0;
                    Snow_Overhang_Strength = 0;
                }
            }
        }

        /// <summary>
        /// Returns a load per unit width for a lintel. Truss point-load positions are set from the
        /// case name, roof areas are found for each zone, and the total area selects Product.PHI.
        /// The matrix analysis then gives the larger end reaction, which is divided by a tributary
        /// width.
        /// </summary>
        internal static double RoofAreaCalculator(calsavikDesignITParameters designITParameters, string sCaseName, double RoofMass, double RoofPitch, double OH, double Common_Truss_Spacing, double OpeningWidth, double TGTSpan, double TGTSetback, double TGT1Span, double TGT1Setback, double TGT2Span, double TGT2Setback, double JambStudASetBack, double JambStudBSetBack, double GTOffset, double GTSpan, double CommonTrussSpan, calsavikCS_Product Product)
        {
            try
            {
                // One set of country factors is shared by all five load zones.
                calsavikCS_Factors F = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
                calsavikPointLoadZones TP0 = new calsavikPointLoadZones(F);
                calsavikPointLoadZones TP1 = new calsavikPointLoadZones(F);
                calsavikPointLoadZones TP1B = new calsavikPointLoadZones(F);
                calsavikPointLoadZones TP2 = new calsavikPointLoadZones(F);
                calsavikPointLoadZones TP2B = new calsavikPointLoadZones(F);

                // Each case name and its JS_ twin share one branch. An unmatched name leaves TP0
                // empty, so the later TP0.TrussPositions[0] read throws and the catch below wraps
                // the error.
                switch (sCaseName)
                {
                    case "TGT_SUPPORT_HIP_JACK_TYPE1":
                    case "JS_TGT_SUPPORT_HIP_JACK_TYPE1":
                        // Positions are still in the caller's units here, before the division by
                        // 1000 further down.
                        TP0.TrussPositions.Add(TGTSetback - JambStudASetBack);
                        break;
                    case "TG_TWO_IDENTICAL_TGTS":
                    case "JS_TG_TWO_IDENTICAL_TGTS":
                        TP0.TrussPositions.Add(TGTSetback - JambStudASetBack);
                        // The second girder is measured back from the far end of the opening:
                        // width 4000, setback 1500 and jamb setback 200 give 4000 − 1300 = 2700.
                        TP1B.TrussPositions.Add(OpeningWidth - (TGTSetback - JambStudBSetBack));
                        break;
                    case "TGT_SUPPORT_HIP_JACK_TYPE2":
                    case "JS_TGT_SUPPORT_HIP_JACK_TYPE2":
                        TP0.TrussPositions.Add(TGT2Setback - JambStudASetBack);
                        break;
                    case "TG_TWO_DIFFERENT_TGTS":
                    case "JS_TG_TWO_DIFFERENT_TGTS":
                        TP0.TrussPositions.Add(TGT2Setback - JambStudASetBack);
                        // This position is relative to TP0's first entry, so TP0 must be filled
                        // first: 3000 − 200 = 2800 for TP0, plus a TGT1Setback of 1500, gives
                        // 4300.
                        TP1B.TrussPositions.Add(TP0.TrussPositions[0] + TGT1Setback);
                        break;
                    case "TG_SUPPORT_HIP_JACK_COMMON":
                    case "JS_TG_SUPPORT_HIP_JACK_COMMON":
                        TP0.TrussPositions.Add(TGTSetback - JambStudASetBack);
                        break;
                    case "TG_SUPPORT_TGT":
                    case "JS_TG_SUPPORT_TGT":
                        TP0.TrussPositions.Add(TGT2Setback - JambStudASetBack);
                        break;
                    case "GT_SUPPORT_JACK":
                    case "JS_GT_SUPPORT_JACK":
                        TP0.TrussPositions.Add(GTOffset);
                        break;
                    case "GT_SUPPORT_GT_TGT":
                    case "JS_GT_SUPPORT_GT_TGT":
                        TP0.TrussPositions.Add(GTOffset);
                        TP1B.TrussPositions.Add(TP0.TrussPositions[0] + TGTSetback);
                        break;
                    case "GT_SUPPORT_COMMON":
                    case "JS_GT_SUPPORT_COMMON":
                        TP0.TrussPositions.Add(GTOffset);
                        break;
                    case "GT_SUPPORT_TGT":
                    case "JS_GT_SUPPORT_TGT":
                        TP0.TrussPositions.Add(GTOffset);
                        break;
                    default:
                        break;
                }

                // X stays zero when no second girder position was added, and that zero is passed
                // both to the position helper and to the matrix run.
                double X = 0;
                if (TP1B.TrussPositions.Count > 0)
                {
                    X = Convert.ToDouble(TP1B.TrussPositions[0]);
                }
                // The remaining zone positions are built by GetTrussPointLoad_Positions from the
                // first girder position, X and the spacing, and the out arguments replace the TP1,
                // TP2 and TP2B lists. It runs before the metre conversion, so the lists stay in
                // the input units.
                GetTrussPointLoad_Positions(OpeningWidth, TP0.TrussPositions[0], X, Common_Truss_Spacing, out TP1.TrussPositions, out TP2.TrussPositions, out TP2B.TrussPositions);

                //Convert to metres
                OpeningWidth = OpeningWidth / 1000;
                // From here on the overhang, setbacks, offset and spacing are in metres. The spans
                // and JambStudBSetBack are not divided and reach the area formulas as received.
                OH = OH / 1000;
                TGTSetback = TGTSetback / 1000;
                TGT1Setback = TGT1Setback / 1000;
                TGT2Setback = TGT2Setback / 1000;
                JambStudASetBack = JambStudASetBack / 1000;
                GTOffset = GTOffset / 1000;

                Common_Truss_Spacing = Common_Truss_Spacing / 1000;

                switch (sCaseName)
                {
                    case "TGT_SUPPORT_HIP_JACK_TYPE1":
                    case "JS_TGT_SUPPORT_HIP_JACK_TYPE1":
                        // The helper gets the overhang and setback multiplied back by 1000, while
                        // the spacing stays in metres.
                        TP0.RoofArea = GetEquROOF_AREA_TG_SUP_HIP_JACK_TYP1_A(Common_Truss_Spacing, RoofPitch, OH * 1000, TGTSpan, TGTSetback * 1000);

                        // Sloped area of one jack zone: spacing × (half the setback + overhang) ÷
                        // cos(pitch in radians). With spacing 0.6, setback 2.4 and overhang 0.6
                        // this is 1.08 at pitch 0 and 2.16 at pitch 60°.
                        TP1.RoofArea = (Common_Truss_Spacing * (TGTSetback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        TP2.RoofArea = (Common_Truss_Spacing * (TGTSpan / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        break;
                    case "TG_TWO_IDENTICAL_TGTS":
                    case "JS_TG_TWO_IDENTICAL_TGTS":
                        TP0.RoofArea = GetEquROOF_AREA_TG_SUP_HIP_JACK_TYP1_A(Common_Truss_Spacing, RoofPitch, OH * 1000, TGTSpan, TGTSetback * 1000);

                        TP1.RoofArea = (Common_Truss_Spacing * (TGTSetback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        TP2.RoofArea = (Common_Truss_Spacing * (TGTSpan / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);

                        // With identical girders, the second girder and its zone reuse the first
                        // girder's areas.
                        TP1B.RoofArea = TP0.RoofArea;
                        TP2B.RoofArea = TP1.RoofArea;
                        break;
                    case "TGT_SUPPORT_HIP_JACK_TYPE2":
                    case "JS_TGT_SUPPORT_HIP_JACK_TYPE2":
                        TP0.RoofArea = GetEquROOF_AREA_TG_SUP_HIP_JACK_TYP2_A(Common_Truss_Spacing, RoofPitch, OH * 1000, TGT1Setback * 1000, TGT2Span, TGT2Setback * 1000, true);

                        TP1.RoofArea = (Common_Truss_Spacing * (TGT2Setback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        TP2.RoofArea = (Common_Truss_Spacing * (TGT1Setback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        break;
                    case "TG_TWO_DIFFERENT_TGTS":
                    case "JS_TG_TWO_DIFFERENT_TGTS":
                        TP0.RoofArea = GetEquROOF_AREA_TG_SUP_HIP_JACK_TYP2_A(Common_Truss_Spacing, RoofPitch, OH * 1000, TGT1Setback * 1000, TGT2Span, TGT2Setback * 1000, true);

                        TP1.RoofArea = (Common_Truss_Spacing * (TGT2Setback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        TP2.RoofArea = (Common_Truss_Spacing * (TGT1Setback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);

                        // Here the second girder's area uses the TGT1 span and setback, while its
                        // zone uses half the TGT2 span.
                        TP1B.RoofArea = GetEquROOF_AREA_TG_SUP_HIP_JACK_TYP1_A(Common_Truss_Spacing, RoofPitch, OH * 1000, TGT1Span, TGT1Setback * 1000);
                        TP2B.RoofArea = (Common_Truss_Spacing * (TGT2Span / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        break;
                    case "TG_SUPPORT_HIP_JACK_COMMON":
                    case "JS_TG_SUPPORT_HIP_JACK_COMMON":
                        TP0.RoofArea = GetEquROOF_AREA_TG_SUP_HIP_JACK_COMMON_A(Common_Truss_Spacing, RoofPitch, OH * 1000, CommonTrussSpan, TGTSpan, TGTSetback * 1000);

                        TP1.RoofArea = (Common_Truss_Spacing * (TGTSetback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        // Cases that support common trusses give the second zone no area.
                        TP2.RoofArea = 0;
                        break;
                    case "TG_SUPPORT_TGT":
                    case "JS_TG_SUPPORT_TGT":
                        TP0.RoofArea = GetEquROOF_AREA_TGT_SUP_ANOTHER_TGT_A(Common_Truss_Spacing, RoofPitch, OH * 1000, TGT1Span, TGT1Setback * 1000, TGT2Span, TGT2Setback * 1000, true);

                        TP1.RoofArea = (Common_Truss_Spacing * (TGT2Setback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        TP2.RoofArea = (Common_Truss_Spacing * (TGT1Setback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        break;
                    case "GT_SUPPORT_JACK":
                    case "JS_GT_SUPPORT_JACK":
                        TP0.RoofArea = GetEquROOF_AREA_GT_SUP_CommonTruss_JackTruss_A(Common_Truss_Spacing, RoofPitch, OH * 1000, TGTSetback * 1000, GTSpan, true);

                        TP1.RoofArea = (Common_Truss_Spacing * (GTSpan / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        TP2.RoofArea = (Common_Truss_Spacing * (TGTSetback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        break;
                    case "GT_SUPPORT_GT_TGT":
                    case "JS_GT_SUPPORT_GT_TGT":
                        TP0.RoofArea = GetEquROOF_AREA_GT_SUP_CommonTruss_JackTruss_A(Common_Truss_Spacing, RoofPitch, OH * 1000, TGTSetback * 1000, GTSpan, true);

                        TP1.RoofArea = (Common_Truss_Spacing * (GTSpan / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        TP2.RoofArea = (Common_Truss_Spacing * (TGTSetback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);

                        TP1B.RoofArea = GetEquROOF_AREA_TG_SUP_HIP_JACK_TYP1_A(Common_Truss_Spacing, RoofPitch, OH * 1000, TGTSpan, TGTSetback * 1000);
                        TP2B.RoofArea = (Common_Truss_Spacing * (TGTSpan / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        break;
                    case "GT_SUPPORT_COMMON":
                    case "JS_GT_SUPPORT_COMMON":
                        TP0.RoofArea = GetEquROOF_AREA_GT_SUP_CommonTrusses_A(Common_Truss_Spacing, RoofPitch, OH * 1000, CommonTrussSpan, GTSpan);

                        TP1.RoofArea = (Common_Truss_Spacing * (GTSpan / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        TP2.RoofArea = 0;
                        break;
                    case "GT_SUPPORT_TGT":
                    case "JS_GT_SUPPORT_TGT":
                        TP0.RoofArea = GetEquROOF_AREA_GT_SUP_TGT_A(Common_Truss_Spacing, RoofPitch, OH * 1000, TGTSpan, TGTSetback * 1000, GTSpan, true);

                        TP1.RoofArea = (Common_Truss_Spacing * (GTSpan / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        TP2.RoofArea = (Common_Truss_Spacing * (TGTSetback / 2 + OH)) / Math.Cos(RoofPitch * Math.PI / 180);
                        break;
                }

                // Each zone's workings are cleared before its areas are summed.
                TP0.ClearWorkings();
                TP1.ClearWorkings();
                TP2.ClearWorkings();
                TP1B.ClearWorkings();
                TP2B.ClearWorkings();

                // TP0 and TP1B count once, while each zone area is multiplied by its number of
                // positions, and the sum is doubled. For example, (3 + 2 × 1.08) × 2 = 10.32,
                // which is below 25 and selects PHI1. The choice is written into the caller's
                // Product.
                if ((TP0.RoofArea + (TP1.TrussPositions.Count * TP1.RoofArea) + (TP2.TrussPositions.Count * TP2.RoofArea) + TP1B.RoofArea + (TP2B.TrussPositions.Count * TP2B.RoofArea)) * 2 < 25)
                {
                    Product.PHI = Product.PHI1;
                }
                else
                {
                    Product.PHI = Product.PHI2;
                }

                // The loop takes the first listed size with depth ≥ 200 and breadth ≥ 45 and stops
                // there. If none matches, a 200 × 45 section of the product's density is built
                // instead.
                double maxSizeWidth = 200;
                double maxSizeHeight = 45;
                calsavikCS_SolidSection sectionSel = null;
                foreach (calsavikCS_SolidSection S in Product.SizeList())
                {
                    if (S.DepthDisplay >= maxSizeWidth && S.BreadthDisplay >= maxSizeHeight)
                    {
                        maxSizeWidth = S.DepthDisplay;
                        maxSizeHeight = S.BreadthDisplay;
                        sectionSel = S;
                        break;
                    }
                }
                if (sectionSel == null)
                {
                    sectionSel = new calsavikCS_SolidSection(200, 45, 200, 45, Product.TimberDensity, Product);
                }

                // Lengths go back to the input units and areas are multiplied by 1000 for the
                // matrix run. The opening width is cast to int, which truncates it.
                calsavikCS_MatrixEngineeredResults R = RunMatrixForLintel_Single(designITParameters, 0, sectionSel, Product, 1, (int)(OpeningWidth * 1000), TP1.TrussPositions, TP2.TrussPositions, TP0.TrussPositions[0], TP1.RoofArea * 1000, TP2.RoofArea * 1000, TP0.RoofArea * 1000, X, TP1B.RoofArea * 1000, TP2B.TrussPositions, TP2B.RoofArea * 1000);

                double R1 = 0;
                double R2 = 0;
                // Reactions 1 and 2 are read as magnitudes, and the larger one is divided by half
                // the opening plus 0.3. For example, an opening of 2.4 m and a reaction of 6 give
                // 6 / 1.5 = 4.
                R1 = Math.Abs(R.Reactions[1]);
                R2 = Math.Abs(R.Reactions[2]);

                //Convert to tributary width
                return Math.Max(R1, R2) / ((OpeningWidth / 2) + 0.3);
            }
            catch (solsaFen.calsavikCS_Exception E)
            {
                // A calsavikCS_Exception is rethrown with a trace entry added; any other exception
                // is wrapped into one in the next handler.
                throw E.AddTrace("SourceNameRequired");
            }
            catch (Exception E)
            {
                throw new calsavikCS_Exception(E, "SourceNameRequired");
            }
        }

        /// <summary>
        /// Returns 0 unless there is a strength snow load on an external member. Otherwise it
        /// returns 0.6 for a roof mass above 40 and 1.2 for 40 or less.
        /// </summary>
        internal static double GetRoofEdgeWidthForStuds(double RoofMass, calsavikCS_SnowLoad Snow)
        {
            if (Snow.Ground_SnowLoad_Strength > 0 && Snow.IsExternalMember)
            {
                if (RoofMass > 40)
                {
                    return 0.6;
                }
                else
                {
                    return 1.2;
                }
            }
            else
            {
                return 0;
            }
        }

        //Capacity under axial compression
        internal  static double Ncapacity_major_POST_Comp(calsavikDesignITParameters designITParameters, int NO_SECTIONS, double D, double B, double rho, double k1, double k4, double stud_height, double phi, double fc)
        {
            double k11 = 0;
            double F = 0;
            double L1x = 0;
            double L1xbyD = 0;
            double RhobyD = 0;
            double Cx = 0;

            // k11 comes from the compression table for the member depth.
            k11 = k11_for_compression(D);
            F = 0;
            
            // The length factor depends on the screen: 1 for point-load screens and 0.85 for post
            // screens. Any other screen leaves F at 0, which makes the slenderness 0 and Cx 1.
            if (designITParameters.ScreenName == calsavikEnumScreenNames.ASTUDPOINTLOADUPPER || designITParameters.ScreenName == calsavikEnumScreenNames.ASTUDPOINTLOADLOWER)
            {
                F = 1;
            }
            else if (designITParameters.ScreenName == calsavikEnumScreenNames.ASTUDPOSTUPPER || designITParameters.ScreenName == calsavikEnumScreenNames.ASTUDPOSTLOWER)
            {
                F = 0.85;
            }

            // Stud height is multiplied by 1000 to match the depth D. For example, 2.4 × 0.85 →
            // 2040, and 2040 / 90 ≈ 22.67.
            L1x = F * stud_height * 1000;

            L1xbyD = L1x / D;

            // Slenderness is rho times the length-to-depth ratio, and it selects the stability
            // factor Cx below.
            RhobyD = rho * L1xbyD;

            // The three bands meet without a jump: S = 20 gives 0.5 from either formula, and S =
            // 10 gives 1.0. S = 25 gives 200 / 625 = 0.32.
            if (RhobyD > 20)
            {
                Cx = 200 / Math.Pow(RhobyD, 2);
            }
            else if (RhobyD > 10)
            {
                Cx = 1.5 - 0.05 * RhobyD;
            }
            else
            {
                Cx = 1.0;
            }

            // Same structure as the tension capacity, with the stability factor Cx reducing the
            // compression strength fc.
            return NO_SECTIONS * phi * k1 * k4 * k11 * Cx * fc * D * B / 1000;
        }

        /// <summary>
        /// Fills PointLoadPos with load positions starting at index 1, leaving slot 0 unused. The
        /// positions below SP are appended in descending order, then SP itself, then the positions
        /// above SP up to SC in ascending order.
        /// </summary>
        internal static void PositionPointLoads(int MidSpan, int NumSpans, double Span, double Spacing, double D, ref double[] PointLoadPos)
        {
            double SP = 0;
            double sp1 = 0;
            double SAF = 0;
            double SC = 0;
            PointLoadPos = new double[1];
            // SAF is the length of all spans together. Modes 1 and 2 let loads run to that length,
            // while any other mode limits them to the first span.
            SAF = Span;
            SAF *= NumSpans;
            if (MidSpan == 1)
            {
                SP = Span / 2;
                SC = SAF;
            }
            else if (MidSpan == 2)
            {
                // Mode 2 starts the pattern 1.5 depths short of the first span's end, rather than
                // at mid-span.
                SP = Span - D * 1.5;
                SC = SAF;
            }
            else
            {
                SP = Span / 2;
                SC = Span;
            }
            sp1 = SP;

            // Example: span 3000, one span, mode 1, spacing 600 gives SP 1500. The array becomes
            // [0, 900, 300, 1500, 2100, 2700], so there are 5 loads. A position exactly at 0 is
            // allowed.
            while ((sp1 - Spacing) >= 0)
            {
                sp1 -= Spacing;
                // Each resize adds exactly one slot, so the array length is always the number of
                // loads plus one.
                Array.Resize(ref PointLoadPos, (PointLoadPos.Length - 1) + 2);
                PointLoadPos[PointLoadPos.Length - 1] = sp1;
            }

            Array.Resize(ref PointLoadPos, (PointLoadPos.Length - 1) + 2);
            PointLoadPos[PointLoadPos.Length - 1] = SP;

            sp1 = SP;
            // Loads may sit exactly at SC, because the test is "less than or equal".
            while ((sp1 + Spacing) <= SC)
            {
                sp1 += Spacing;
                Array.Resize(ref PointLoadPos, (PointLoadPos.Length - 1) + 2);
                PointLoadPos[PointLoadPos.Length - 1] = sp1;
            }

        }

        /// <summary>
        /// Builds a continuous member with supports every ludl over NumSpans spans and a uniform
        /// load along its whole length. It adds a concentrated load at each position, runs a
        /// serviceability analysis, and copies deflection, moments, shears and reactions to the
        /// outputs.
        /// </summary>
        internal static void Matrix_Run_For_Point_Load_Cont(double[] PointLoadPos, int NoSections, calsavikCS_SolidSection Solid, calsavikCS_Product Product, double ludl, double lSpacing, double PointDLS, double pointwDLS, out double max_deflection, out double max_moment_Pos, out double Max_moment_Neg, out double Max_shear_Pos, out double max_shear_Neg, out double[] Reactions, int NumSpans, calsavikDesignITParameters DITParams)
        {
            try
            {
               calsavikCS_ProductAndSection ProductAndSolid = new calsavikCS_ProductAndSection(DITParams.Country, DITParams.Region, NoSections, Product, Solid);
               // The design length is ludl × NumSpans cast to int.
               calsavikCS_EngineeredDesign Design = new calsavikCS_EngineeredDesign(DITParams.ProductCollection, DITParams.Country, (int)((ludl * NumSpans) + 0), ProductAndSolid, DITParams.DesignInputs.ExtractWindParameter(DITParams.Country, DITParams.Region), DITParams.DesignInputs.ExtractSnowParameter(DITParams.Country), DITParams.Settings);

               Reactions = new double[1];
               max_deflection = 0;
               max_moment_Pos = 0;
               Max_shear_Pos = 0;

               Max_moment_Neg = 0;
               max_shear_Neg = 0;

               // The 15000 limit is checked after the design is built, and an overlong span throws
               // instead of returning results.
               if (ludl > 15000)
               {
                   throw new calsavikCS_Exception("Span is too large", "SourceNameRequired");
               }

               // The first support is at 0; the loop adds one at the end of each span, so ludl
               // 3000 over 2 spans gives supports at 0, 3000 and 6000.
               Design.AddSupport(Design.TotalLength, 0, 0);

               double SP1 = 0;
               for (int Grp = 1; Grp <= NumSpans; Grp++)
               {
                   SP1 = SP1 + ludl;
                   Design.AddSupport(Design.TotalLength, (int)SP1, 0);
               }




               Design.AddGenericLoad(0, Design.TotalLength, pointwDLS, pointwDLS);

               int MatrixIndex;

               MatrixIndex = 10;

               // Starts at index 1, matching the unused slot 0 left by PositionPointLoads.
               for (int WN = 1; WN <= PointLoadPos.Length - 1; WN++)
               {
                   Design.AddGenericConcentratedLoad(PointLoadPos[WN], PointDLS);
               }

               string TempErrorWarning;
               TempErrorWarning = "";
               Design.AnalyseMember(calsavikEnumLoadCasetype.Serviceability, MatrixIndex, true, ref TempErrorWarning);

               max_deflection = Design.EngineeredResults.MaxDD();
               Design.EngineeredResults.MaxMoment(ref max_moment_Pos, ref Max_moment_Neg);
               Design.EngineeredResults.MaxSuppAV(ref Max_shear_Pos, ref max_shear_Neg);

               // The output array has the same length as the results array, but only indices from
               // 1 are copied, so index 0 stays 0.
               Reactions = new double[(Design.EngineeredResults.Reactions.Length)];

               for (int ii = 1; ii <= Design.EngineeredResults.Reactions.Length - 1; ii++)
               {
                   Reactions[ii] = (Design.EngineeredResults.Reactions[ii]);
               }
            }
            catch (solsaFen.calsavikCS_Exception E)
            {
                throw E.AddTrace("SourceNameRequired");
            }
            catch (Exception E)
            {
                throw new calsavikCS_Exception(E, "SourceNameRequired");
            }
        }

        /// <summary>
        /// Runs one analysis at InitalSpan and reports ratios instead of adjusting the span. With
        /// the live-load flag, a deflection run uses only the live point load, while a strength run
        /// adds factored live and snow load to PointDLS and reports the temporary-to-total load
        /// ratio.
        /// </summary>
        internal static void Continuous_Span_point_loaded_roof_ratios(bool SnowStrength, int MidSpan, int No_Sections, double Rafter_Spacing, double PointDLS, double SpanONRatio, double DefiniteLIMIT, calsavikCS_SolidSection Solid, double J2, double wDLS, calsavikCS_Product Product, out double Max_Deflection, out double Max_Moment_Pos, out double Max_Moment_Neg, out double Max_Shear_Pos, out double Max_Shear_Neg, out double[] Reactions, double InitalSpan, bool liveload_indicator, bool Deflection_Indicator, double RoofLoadWidth, bool optimum_span_run, ref double ratio_of_tempory_to_total, out double ridgidity_ratio, out double deflection_limit, out double calculated_average_deflection, int NumSpans, calsavikDesignITParameters designITParameters)

        {
            double[] PointLoadPos = null;
            short Cnt = 0;
            double DONe = 0;
            double LIVEload = 0;
            double perManent = 0;
            double dLSTS = 0;
            double dLSwS = 0;
            double dLSJS = 0;
            double dLSCS = 0;
            double dLSHS = 0;
            double SNOad = 0;
            calsavikCS_SnowLoad Snow = designITParameters.ExtractSnowParameter;
            calsavikCS_Factors F = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
            deflection_limit = 0;
            calculated_average_deflection = 0;
            // Stays 100 when no deflection check is requested, so callers see a passing ratio.
            ridgidity_ratio = 100;
            //Assume that the Loading Width is the same as the rafter spacing to maintain max Point Load
            try
            {
                PositionPointLoads(MidSpan, NumSpans, InitalSpan, Rafter_Spacing, Solid.DepthEffective, ref PointLoadPos);

                // The load count excludes the unused slot 0.
                Cnt = (short)(PointLoadPos.Length - 1);


                if (liveload_indicator == true)
                {

                    DONe = designITLists.ROOFLIVELOADLIMITER;
                    if (Deflection_Indicator == true)
                    {
                        // For deflection, the incoming PointDLS is replaced, not added to: only
                        // the live point load is analysed.
                        PointDLS = DONe * (RoofLoadWidth) * Rafter_Spacing / 1000;
                    }
                    else
                    {
                        if (SnowStrength == true)
                        {
                            dLSTS = Snow_shape_factor(0.7);
                            dLSwS = 1.0;
                            dLSJS = Snow.Ground_SnowLoad_Strength * dLSTS * dLSwS;
                            dLSCS = Snow.Ground_SnowLoad_Serviceability;
                            if (designITParameters.ScreenName != calsavikEnumScreenNames.UNDERPURLINS)
                            {
                                // The overhang snow is scaled by the squared factors, as in
                                // GetSnowValues.
                                dLSHS = Snow.Ground_SnowLoad_Overhang_Strength * Math.Pow(dLSTS, 2) * Math.Pow(dLSwS, 2);
                            }
                            else
                            {
                                dLSHS = 0;
                            }
                            // The roof snow is multiplied by both RoofLoadWidth and spacing, but
                            // the overhang snow only by spacing.
                            SNOad = (dLSJS * RoofLoadWidth) * Rafter_Spacing / 1000 + (dLSHS) * Rafter_Spacing / 1000;
                            LIVEload = F.Q_LOAD_FACTOR_SNOW * (DONe * RoofLoadWidth) * Rafter_Spacing / 1000 + SNOad;
                            PointDLS = F.Q_LOAD_FACTOR_SNOW * (DONe * RoofLoadWidth) * Rafter_Spacing / 1000 + SNOad + PointDLS;
                        }
                        else
                        {
                            LIVEload = F.Q_LOAD_FACTOR * (DONe * RoofLoadWidth) * Rafter_Spacing / 1000;
                            PointDLS = F.Q_LOAD_FACTOR * (DONe * RoofLoadWidth) * Rafter_Spacing / 1000 + PointDLS;
                        }
                        // The denominator is the total load: all point loads plus wDLS over the
                        // span divided by 1000. For example, 5 loads of 2 with wDLS 0.1 over 3000
                        // give 10.3, and a live load of 1.2 gives a ratio of 6 / 10.3 ≈ 0.58.
                        perManent = ((PointDLS) * Cnt + wDLS * InitalSpan / 1000);
                        ratio_of_tempory_to_total = (LIVEload * Cnt) / perManent;

                    }
                }


                // The point load is multiplied by 1000 before analysis, while wDLS is passed
                // unchanged.
                Matrix_Run_For_Point_Load_Cont(PointLoadPos, No_Sections, Solid, Product, InitalSpan, Rafter_Spacing, PointDLS * 1000, wDLS, out Max_Deflection, out Max_Moment_Pos, out Max_Moment_Neg, out Max_Shear_Pos, out Max_Shear_Neg, out Reactions, NumSpans, designITParameters);

                if (Deflection_Indicator == true)
                {

                    // The limit is the smaller of span/SpanONRatio and DefiniteLIMIT. For example,
                    // 3000 / 300 = 10 is kept under a DefiniteLIMIT of 15.
                    if (InitalSpan / SpanONRatio > DefiniteLIMIT)
                    {

                        deflection_limit = DefiniteLIMIT;
                    }
                    else
                    {

                        deflection_limit = InitalSpan / SpanONRatio;
                    }

                    // A ratio of 1 or more means the J2-scaled deflection is within the limit. A
                    // zero deflection gives an infinite or NaN ratio under double division.
                    ridgidity_ratio = deflection_limit / (J2 * Max_Deflection);
                }
                calculated_average_deflection = J2 * Max_Deflection;
            }
            catch (solsaFen.calsavikCS_Exception E)
            {
                throw E.AddTrace("SourceNameRequired");
            }
            catch (Exception E)
            {
                throw new calsavikCS_Exception(E, "SourceNameRequired");
            }
        }

        /// <summary>
        /// Repeats the analysis, changing the span in steps of 100 until the deflection check
        /// settles. InitalSpan is passed by value, so only the ref results of the last run reach
        /// the caller.
        /// </summary>
        internal static void Continuous_Span_point_loaded_roof(calsavikCS_SolidSection Solid, calsavikCS_Product Product, solsaFen.Engineering_Simple.calsavikDesignITParameters designITParameters, ref bool SnowStrength, int MidSpan, int No_Sections, double Rafter_Spacing, double PointDLS, double SpanONRatio, double DefiniteLIMIT, double J2, double wDLS, ref double Max_Deflection, ref double Max_Moment_Pos, ref double Max_Moment_Neg, ref double Max_Shear_Pos, ref double Max_Shear_Neg, ref double[] Reactions, double InitalSpan, bool liveload_indicator, bool Deflection_Indicator, double RoofLoadWidth, bool optimum_span_run, ref double ratio_of_tempory_to_total, int NumSpans, double shiS = 1)

        {
            bool abort = false;
            double DONe = 0;
            double req_deflection = 0;
            double[] PointLoadPos = null;
            short Cnt = 0;
            double chingL = 0;
            double scr1 = 0;
            double LIVEload = 0;
            double perManent = 0;
            double dLSTS = 0;
            double dLSwS = 0;
            double dLSJS = 0;
            double dLSCS = 0;
            double dLSHS = 0;
            double SNOad = 0;
            calsavikCS_Factors F = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);

            //Assume that the Loading Width is the same as the rafter spacing to maintain max Point Load
            try
            {
                calsavikCS_SnowLoad Snow = designITParameters.ExtractSnowParameter;
                while (abort == false)
                {
                    // The ratio is reset on every pass and stays 1 unless the live-load strength
                    // branch recalculates it.
                    ratio_of_tempory_to_total = 1;
                    PositionPointLoads(MidSpan, NumSpans, InitalSpan, Rafter_Spacing, Solid.DepthEffective, ref PointLoadPos);

                    Cnt = (short)(PointLoadPos.Length - 1);


                    if (liveload_indicator == true)
                    {
                        // The live load falls as the loaded area (count × width × spacing / 1000)
                        // grows. For example, 5 loads × 1 × 600 / 1000 = 3 gives 1.8 / 3 + 0.12 =
                        // 0.72 before shiS. DONe takes the larger of this and ROOFLIVELOADLIMITER,
                        // and the load count changes as the span changes.
                        chingL = Convert.ToDouble(((1.8 / (Cnt * RoofLoadWidth * Rafter_Spacing / 1000)) + 0.12) * shiS);


                        if (chingL < designITLists.ROOFLIVELOADLIMITER)
                        {

                            DONe = Convert.ToDouble(designITLists.ROOFLIVELOADLIMITER);
                        }
                        else
                        {

                            DONe = Convert.ToDouble(((1.8 / (Cnt * RoofLoadWidth * Rafter_Spacing / 1000)) + 0.12) * shiS);
                        }
                        // This check comes after the limiter, so it overrides both the computed
                        // value and the limiter.
                        if (designITParameters.ScreenName.ToString().StartsWith("SCR_WP"))
                        {
                            //Wall panels have a default load
                            DONe = 0.25;
                        }


                        if (Deflection_Indicator == true)
                        {
                            PointDLS = DONe * (RoofLoadWidth) * Rafter_Spacing / 1000;
                        }
                        else
                        {
                            if (SnowStrength == true)
                            {
                                dLSTS = Snow_shape_factor(0.7);
                                dLSwS = 1.0;
                                dLSJS = Snow.Ground_SnowLoad_Strength * dLSTS * dLSwS;
                                dLSCS = Snow.Ground_SnowLoad_Serviceability;
                                if (designITParameters.ScreenName != calsavikEnumScreenNames.UNDERPURLINS)
                                {
                                    // Overhang load doesn't apply to underpurlin load
                                    dLSHS = Snow.Ground_SnowLoad_Overhang_Strength * Math.Pow(dLSTS, 2) * Math.Pow(dLSwS, 2);
                                }
                                else
                                {
                                    //No need to change any distributed load as there are no external members in an underpurlin
                                    dLSHS = 0;
                                }
                                SNOad = (dLSJS * RoofLoadWidth) * Rafter_Spacing / 1000 + (dLSHS) * Rafter_Spacing / 1000;
                                LIVEload = F.Q_LOAD_FACTOR_SNOW_ROOF * (DONe * RoofLoadWidth) * Rafter_Spacing / 1000 + SNOad;

                                // PointDLS builds on its previous value. That happens only on
                                // non-deflection passes, which end after the first analysis, so
                                // the load is never added twice.
                                PointDLS = F.Q_LOAD_FACTOR_SNOW_ROOF * (DONe * RoofLoadWidth) * Rafter_Spacing / 1000 + SNOad + PointDLS;
                            }
                            else
                            {
                                LIVEload = F.Q_LOAD_FACTOR * (DONe * RoofLoadWidth) * Rafter_Spacing / 1000;
                                PointDLS = F.Q_LOAD_FACTOR * (DONe * RoofLoadWidth) * Rafter_Spacing / 1000 + PointDLS;
                            }

                            perManent = ((PointDLS) * Cnt + wDLS * InitalSpan / 1000);
                            ratio_of_tempory_to_total = (LIVEload * Cnt) / perManent;
                        }
                    }


                    Matrix_Run_For_Point_Load_Cont(PointLoadPos, No_Sections, Solid, Product, InitalSpan, Rafter_Spacing, PointDLS * 1000, wDLS, out Max_Deflection, out Max_Moment_Pos, out Max_Moment_Neg, out Max_Shear_Pos, out Max_Shear_Neg, out Reactions, NumSpans, designITParameters);

                    if (Deflection_Indicator == true)
                    {

                        if (InitalSpan / SpanONRatio > DefiniteLIMIT)
                        {

                            req_deflection = DefiniteLIMIT;
                        }
                        else
                        {

                            req_deflection = InitalSpan / SpanONRatio;
                        }


                        // A fail shortens the span by 100 and sets scr1 to 1. On a pass, an
                        // optimum run lengthens the span and stops once a fail has been seen;
                        // otherwise it marks scr1 = 2 and keeps growing. A non-optimum pass stops
                        // at once.
                        if (J2 * Max_Deflection > req_deflection)
                        {

                            InitalSpan = InitalSpan - 100;
                            if (scr1 == 2)
                            {
                                scr1 = 1;
                            }
                            else
                            {
                                scr1 = 1;
                            }
                        }
                        else if (optimum_span_run == true)
                        {

                            // When the loop stops here, InitalSpan has already moved up by 100,
                            // but the outputs still come from the passing span just analysed.
                            InitalSpan = InitalSpan + 100;
                            if (scr1 == 1)
                            {
                                abort = true;
                            }
                            else
                            {
                                scr1 = 2;
                            }
                        }
                        else
                        {

                            abort = true;
                        }
                    }
                    else
                    {

                        // Without a deflection check the member is analysed once.
                        abort = true;
                    }
                }
            }
            catch (solsaFen.calsavikCS_Exception E)
            {
                throw E.AddTrace("SourceNameRequired");
            }
            catch (Exception E)
            {
                throw new calsavikCS_Exception(E, "SourceNameRequired");
            }
        }

        //Calcualtes the Shear Capacity - Section perpendicular to Bending Direction
        internal static double Shear_strength_Solid_Section_minoraxis(double k1, calsavikCS_Product MG, int NO_SECTIONS, calsavikCS_SolidSection Solid, calsavikCS_Settings Settings)
        {
            // The high-temperature factor K6 from Settings multiplies k4 in the capacity.
            double K6 = Settings.K6HighTempFactor;
            double k4 = Determinek4(MG, calsavikEnumActionEffect.TensionAndShear, Settings.EMC);
            // Capacity is sections × PHI × k1 × k4 × K6 × FS.Y × D × B × 2/3, divided by 1000; the
            // 2/3 factor reduces the full section area in the shear calculation.
            return ((NO_SECTIONS * MG.PHI * k1 * (k4 * K6) * Solid.AlternateProperties.FS.Y * Solid.DepthEffective * Solid.BreadthEffective * (double)2 / 3) / 1000);
        }

       /// <summary>
       /// Plywood shear uses fixed factors k20 = 1, k13 = 0.4 and k17 = 1, and an effective area of
       /// two-thirds of ID. For example, ID 100, 1 section, PHI 0.8, k1 1 and FS.X 5 give 0.8 × 0.4
       /// × 5 × 66.67 ≈ 106.7, returned with no further scaling.
       /// </summary>
       internal static double Shear_strength_plywood(double k1, calsavikCS_Product MG, int NO_SECTIONS, double ID, calsavikCS_Section PlySection)
        {


            double k20 = 0;
            double k13 = 0;
            double k17 = 0;
            double bd_av = 0;
            k20 = 1;
            k13 = 0.4;
            k17 = 1;
            bd_av =Convert.ToDouble((double)2 / 3 * ID * k17);
            return NO_SECTIONS * MG.PHI * k1 * k20 * k13 * PlySection.AlternateProperties.FS.X * bd_av;
        }

        /// <summary>
        /// LPOINT solves the centre point-load deflection PL³/(48EI) = L/spanONlimit for L, giving
        /// √(48 E n I / (P j2 spanONlimit)). The limit, the calculated deflection and their ratio
        /// are filled only for a single column; otherwise they stay 0.
        /// </summary>
        internal static void Point_single_SPAN_deflection_Ceiling_Joist(calsavikCS_Product MG, int NO_SECTIONS, double Ixx, double j2, double spanONlimit, double pointload, out double LPOINT, int no_columns, double lrequired, out double ridgidity_ratio, out double Deflection_Limit, out double Calculated_Average_Deflection)
        {
            ridgidity_ratio = 0;
            Deflection_Limit = 0;
            Calculated_Average_Deflection = 0;
            LPOINT = Math.Pow((48 * MG.E.X * NO_SECTIONS * Ixx / (pointload * j2 * spanONlimit)), 0.5);

            if (no_columns == 1)
            {
                // The required length is multiplied by 1000 before use, both in the limit and in
                // the cubed deflection term.
                Deflection_Limit = lrequired * 1000 / spanONlimit;
                Calculated_Average_Deflection = pointload * j2 * Math.Pow(lrequired * 1000, 3) / (48 * MG.E.X * NO_SECTIONS * Ixx);
                ridgidity_ratio = Deflection_Limit / Calculated_Average_Deflection;
            }
        }
    }

}
