using System;
using System.Collections.Generic;
using solsaFen.Parameters;
using solsaFen.Results;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// Top and bottom wall plates, laid flat: bending about the minor axis under the concentrated loads of trusses, rafters or studs
    /// between their supports (studs, floor joists), bending under roof uplift between tie-downs, shear and bearing perpendicular to grain.
    /// </summary>
    internal static class calsavikDesignITEngineering_Wallplates
    {
        /// <summary>
        /// Thickness (mm) of the truss, rafter or stud bearing on the plate where the screen gives none.
        /// </summary>
        private const double DEFAULT_BEARING_WIDTH = 35;
        /// <summary>
        /// Spacing (mm) of the floor joists under a single or upper storey bottom plate where the screen gives none.
        /// </summary>
        private const double DEFAULT_JOIST_SPACING = 450;
        /// <summary>
        /// Thickness (mm) of the wall the plate sits in where the screen gives none: the WALL_THICKNESS field's default.
        /// </summary>
        private const double DEFAULT_WALL_THICKNESS = 90;

        /// <summary>
        /// Top plate of a single or upper storey wall: trusses or rafters at SPACING (mm; where the screen gives none, the spacing of OPT_ROOF_MASS_CEILING) over the roof load width RLW
        /// bear between studs at STUD_SPACING (mm); the plate is held down every TIE_DOWN_SPACING (mm).
        /// </summary>
        internal static void WallPlates_Top_Single(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                SubATopPlate(designITParameters, Product, AllResults, false);
            }
            catch (calsavikCS_Exception ex)
            {
                // A calsavikCS_Exception already carries a trace, so only this method's name is
                // added; any other exception is wrapped so callers only ever see
                // calsavikCS_Exception.
                throw ex.AddTrace("WallPlates_Top_Single");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "WallPlates_Top_Single");
            }
        }

        /// <summary>
        /// Top plate of a lower storey wall: the floor joists (JOIST_SPACING; over the studs where the screen gives none) bring the floor load width FLW
        /// (FLOORDL, FLOORLL) and the wall above as well.
        /// </summary>
        internal static void WallPlates_Top_Lower(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                SubATopPlate(designITParameters, Product, AllResults, true);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("WallPlates_Top_Lower");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "WallPlates_Top_Lower");
            }
        }

        /// <summary>
        /// Bottom plate of a single or upper storey wall on floor joists at JOIST_SPACING (mm): each stud (STUD_SPACING) brings the roof load width RLW.
        /// </summary>
        internal static void WallPlates_Bottom_Single(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                SubABottomPlate(designITParameters, Product, AllResults, false);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("WallPlates_Bottom_Single");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "WallPlates_Bottom_Single");
            }
        }

        /// <summary>
        /// Bottom plate of a lower storey wall: each stud brings the roof, the upper floor (FLW, FLOORDL, FLOORLL) and the wall above; the storey
        /// above carries straight down, so the joists under the plate are over the studs where the screen gives no JOIST_SPACING.
        /// </summary>
        internal static void WallPlates_Bottom_Lower(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                SubABottomPlate(designITParameters, Product, AllResults, true);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("WallPlates_Bottom_Lower");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "WallPlates_Bottom_Lower");
            }
        }

        private static void SubATopPlate(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults, bool LowerStorey)
        {
            double RoofMass;
            // An unparsable or missing value leaves RoofMass at 0.
            double.TryParse(designITParameters.ExtractParameter("OPT_ROOF_MASS_CEILING", true), out RoofMass);
            double StudSpacing = ReadOrDefault(designITParameters, "STUD_SPACING", 0);
            // the members bearing on the plate: floor joists for a lower storey, trusses or rafters otherwise
            double MemberSpacing = ReadOrDefault(designITParameters, "SPACING", modFunctions.CalculateTrussSpacingFromRoofMass(RoofMass) * 1000);
            if (LowerStorey)
            {
                // A lower storey top plate carries floor joists, not roof members, so SPACING is
                // replaced; without JOIST_SPACING the joists sit over the studs.
                MemberSpacing = ReadOrDefault(designITParameters, "JOIST_SPACING", StudSpacing);
            }
            // The plate spans between studs, so a missing STUD_SPACING gives a span of 0, and
            // every combination is then skipped.
            SubAPlate(designITParameters, Product, AllResults, LowerStorey, MemberSpacing, StudSpacing, !LowerStorey);
        }

        private static void SubABottomPlate(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults, bool LowerStorey)
        {
            // the studs bear on the plate, which spans between floor joists
            double StudSpacing = ReadOrDefault(designITParameters, "STUD_SPACING", 0);
            // The stud spacing becomes the member spacing and the joist spacing the plate span; a
            // STUD_SPACING of 0 gives zero loads, so no combination is checked.
            SubAPlate(designITParameters, Product, AllResults, LowerStorey, StudSpacing, ReadOrDefault(designITParameters, "JOIST_SPACING", LowerStorey ? StudSpacing : DEFAULT_JOIST_SPACING), false);
        }

        private static double ReadOrDefault(calsavikDesignITParameters designITParameters, string FieldName, double DefaultValue)
        {
            double Value;
            // A value that fails to parse, or is 0 or negative, falls back to the default; the
            // flag asks ExtractParameter for the field only when there is no positive default to
            // fall back on.
            if (double.TryParse(designITParameters.ExtractParameter(FieldName, DefaultValue <= 0), out Value) && Value > 0)
            {
                return Value;
            }
            return DefaultValue;
        }

        /// <summary>
        /// The distance (mm) from its nearer support of the member that bears nearest midspan, the members at MemberSpacing and the supports
        /// at Span (mm) set out from the same end: the members land at the multiples of their greatest common divisor along each span,
        /// and 0 where every member lands on a support and carries straight down.
        /// </summary>
        private static double LoadOffset(double MemberSpacing, double Span)
        {
            // Both lengths are rounded to whole mm so that Euclid's algorithm works on integers.
            long Divisor = (long)Math.Round(MemberSpacing);
            long Rest = (long)Math.Round(Span);
            while (Rest > 0)
            {
                long Next = Divisor % Rest;
                Divisor = Rest;
                Rest = Next;
            }
            // Worked example: members at 600 on supports at 900 give a divisor of 300 and 900 / 2
            // / 300 = 1.5, which rounds to even, so 2 * 300 = 600; the result is Min(600, 300) =
            // 300. When the divisor is 0 or reaches the span (members at 900 on 450, a spacing of
            // 0, a span of 0), every member lands on a support and the result is 0.
            return Divisor <= 0 || Divisor >= Span ? 0 : Math.Min(Math.Round(Span / 2 / Divisor) * Divisor, Span - Math.Round(Span / 2 / Divisor) * Divisor);
        }

        /// <summary>
        /// Designs a plate of each size that fits its wall (WALL_THICKNESS; 1 to 2 plates on top of each other): concentrated loads from members
        /// at MemberSpacing (mm) between the plate's supports at PlateSpan (mm), where the layout puts them (LoadOffset); under uplift the plate
        /// spans between tie-downs.
        /// </summary>
        private static void SubAPlate(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults, bool LowerStorey, double MemberSpacing, double PlateSpan, bool TopPlateUnderRoof)
        {
            calsavikCS_Factors factors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
            calsavikLimit Limit = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Lintel, Product);
            calsavikCS_WindClass Wind = designITParameters.ExtractWindParameter;
            calsavikCS_SnowLoad Snow = designITParameters.ExtractSnowParameter;
            // This is set on the snow object before GetSnowValues reads it.
            Snow.IsExternalMember = true;
            double RLW;
            double RoofMass;
            double FLW = 0;
            double FloorDeadLoad = 0;
            double FloorLiveLoad = 0;
            double.TryParse(designITParameters.ExtractParameter("RLW", true), out RLW);
            double.TryParse(designITParameters.ExtractParameter("OPT_ROOF_MASS_CEILING", true), out RoofMass);
            if (LowerStorey)
            {
                double.TryParse(designITParameters.ExtractParameter("FLW", true), out FLW);
                double.TryParse(designITParameters.ExtractParameter("FLOORDL", false), out FloorDeadLoad);
                FloorLiveLoad = designITLists.VARIOUSLISTS.GetLiveLoadList(designITParameters.Country)[designITParameters.ExtractParameter("FLOORLL", true)].UDL;
            }
            // Without TIE_DOWN_SPACING the uplift span is the plate span itself.
            double TieDownSpacing = ReadOrDefault(designITParameters, "TIE_DOWN_SPACING", PlateSpan);
            double BearingWidth = ReadOrDefault(designITParameters, "BEARING_WIDTH", DEFAULT_BEARING_WIDTH);
            double WallThickness = ReadOrDefault(designITParameters, "WALL_THICKNESS", DEFAULT_WALL_THICKNESS);

            // the load of one bearing member (kN): roof over RLW, and for a lower storey the floor over FLW and the wall above
            double Width = MemberSpacing / 1000;
            double RoofArea = RLW * Width;
            double FloorArea = FLW * Width;
            // For a lower storey, the wall above adds its WallLoad per metre over the member's
            // width.
            double G = RoofMass / 100 * RoofArea + FloorDeadLoad / 100 * FloorArea + (LowerStorey ? designITParameters.ExtractWallParameter.WallLoad * Width : 0);
            double Q = calsavikDesignITEngineering_Lintels.RoofLiveLoadPressure(RoofArea) * RoofArea + FloorLiveLoad * FloorArea;
            double WindUp = Wind.CalcWindPressureU(calsavikDesignITEngineering_Lintels.ROOF_UPLIFT_COEFFICIENT) * RoofArea;
            double SnowServ, SnowStr, SnowOHServ, SnowOHStr;
            modFunctions.GetSnowValues(Snow, out SnowServ, out SnowStr, out SnowOHServ, out SnowOHStr);
            // Overhang snow is taken per metre of member width, not per unit of roof area.
            double S = SnowStr * RoofArea + SnowOHStr * Width;
            // The floor duration factor applies whenever any floor area is carried.
            double k1Live = FloorArea > 0 ? factors.DLANDLL_FLOOR_DURATION_FACTOR : factors.DLANDLL_ROOF_DURATION_FACTOR;
            double k1Snow = Snow.SubAlpine ? factors.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE : factors.DL_AND_SNOW_DURATION_FACTOR_ALPINE;
            // Worked example: RLW 4 with members at 600 gives 2.4, and 2 * 2.4 = 4.8 is below 25,
            // so PHI1 is used. PHI is stored on Product before Determinek4, the bearing check and
            // Addreactionbearings read it.
            if ((RoofArea + FloorArea) * 2 < 25)
            {
                Product.PHI = Product.PHI1;
            }
            else
            {
                Product.PHI = Product.PHI2;
            }
            double k4 = modFunctions.Determinek4(Product, calsavikEnumActionEffect.BendingAndCompression, designITParameters.Settings.EMC);

            // combinations: point load, its temporary part, k1, span (mm), name, reaction case
            List<double[]> Combinations = new List<double[]>();
            List<string> Names = new List<string>();
            List<calsavikEnumReactionLoadCase> Cases = new List<calsavikEnumReactionLoadCase>();
            Combinations.Add(new double[] { factors.DL_ONLY_FACTOR * G, 0, factors.DL_DURATIONFACTOR, PlateSpan });
            Names.Add("Dead load");
            Cases.Add(calsavikEnumReactionLoadCase.DeadLoadOnly1);
            Combinations.Add(new double[] { factors.DL_COMBINED_DOWN_FACTOR * G + factors.Q_LOAD_FACTOR * Q, factors.Q_LOAD_FACTOR * Q, k1Live, PlateSpan });
            Names.Add("Dead and live load");
            Cases.Add(FloorArea > 0 ? calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2 : calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3);
            if (S > 0)
            {
                Combinations.Add(new double[] { factors.DL_COMBINED_DOWN_FACTOR * G + S, S, k1Snow, PlateSpan });
                Names.Add("Dead and snow load");
                Cases.Add(calsavikEnumReactionLoadCase.DeadAndSnowLoad4);
            }
            // net uplift, the plate spanning between tie-downs
            double Uplift = WindUp - factors.DL_WIND_UPLIFT_FACTOR * G;
            if (Uplift > 0)
            {
                // The temporary part of an uplift combination is the whole wind load.
                Combinations.Add(new double[] { Uplift, WindUp, factors.WIND_DURATION_FACTOR, TieDownSpacing });
                Names.Add("Dead and wind load uplift");
                Cases.Add(calsavikEnumReactionLoadCase.DeadAndWindUp6);
            }

            foreach (calsavikCS_Section Section in Product.SizeList())
            {
                if (!(Section is calsavikCS_SolidSection))
                {
                    continue;
                }
                calsavikCS_SolidSection Solid = (calsavikCS_SolidSection)Section;
                // a plate sits in its wall: laid flat, its depth is its width across the wall
                if (Solid.DepthDisplay > WallThickness)
                {
                    continue;
                }
                // laid flat: the breadth is the depth in bending
                double Zflat = Solid.DepthEffective * Math.Pow(Solid.BreadthEffective, 2) / 6;
                // There are never more than two plates stacked, and never more than the section
                // count allows; intSpan is passed on as the number of plates.
                for (int intSpan = 1; intSpan <= Math.Min(2, designITParameters.GetSectionCount(Limit.SectionsCount)); intSpan++)
                {
                    calsavikCS_SimpleCalcResults SectionCalcResult = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, calsavikEnumSpanType.Single, intSpan, Product, Section);
                    double dblCapacity_Ratio = 100;
                    string strngStrengthIndicator = "";
                    for (int i = 0; i < Combinations.Count; i++)
                    {
                        double[] C = Combinations[i];
                        double P = C[0];
                        double k1 = C[2];
                        double L = C[3] / 1000;
                        // A combination skipped here also records no reaction.
                        if (P <= 0 || L <= 0)
                        {
                            continue;
                        }
                        // the point load where the layout puts it, or the members spread along a longer span (uplift between tie-downs)
                        double a = LoadOffset(MemberSpacing, C[3]) / 1000;
                        // This is the simple-span moment for a point load at a from a support.
                        // Worked example: P 5 kN, L 0.45 m, a 0.15 m gives 5 * 0.15 * 0.3 / 0.45 =
                        // 0.5 kNm.
                        double M = P * a * (L - a) / L;
                        // A load at a support (a = 0) gives no shear in the span.
                        double V = a > 0 ? P * (L - a) / L : 0;
                        // When members are closer than the span, the load is also treated as a
                        // uniform P / Width kN/m, and the larger effect governs.
                        if (Width < L)
                        {
                            M = Math.Max(M, P / Width * L * L / 8);
                            V = Math.Max(V, P / Width * L / 2);
                        }
                        // With no moment, V is 0 too, so the moment and shear checks are skipped,
                        // which keeps them from dividing by zero; bearing is still checked.
                        if (M > 0)
                        {
                            // The temporary and total loads are passed as P L / 4 moments.
                            double rho = modFunctions.rhoCALC(Product, Section, C[1] * L / 4, P * L / 4);
                            double Mcap = modFunctions.Mcapacity_compression_edge_fully_restrained(intSpan, rho, k1, Section, Zflat, Product, 1, designITParameters.Settings);
                            calsavikDesignITEngineering_Lintels.UpdateRatio(Mcap / M, Names[i] + " moment", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                            double Vcap = modFunctions.Shear_strength_Solid_Section_minoraxis(k1, Product, intSpan, Solid, designITParameters.Settings);
                            calsavikDesignITEngineering_Lintels.UpdateRatio(Vcap / V, Names[i] + " shear", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                        }
                        // Uplift pulls the plate away from the member, so bearing is not checked
                        // for that case.
                        if (Cases[i] != calsavikEnumReactionLoadCase.DeadAndWindUp6)
                        {
                            // bearing perpendicular to grain under the member: phi k1 k4 k6 k7 fp Ab, k7 = 1
                            double Ncap = Product.PHI * k1 * k4 * designITParameters.Settings.K6HighTempFactor * Product.FP.X * BearingWidth * Solid.DepthEffective / 1000;
                            calsavikDesignITEngineering_Lintels.UpdateRatio(Ncap / P, Names[i] + " bearing", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                        }
                        // Every combination that is checked, uplift included, is recorded with the
                        // load negated.
                        SectionCalcResult.AddReactionInformation(k1, -P, Cases[i], 0, calsavikEnumSupportType.EndSupport, 0);
                    }

                    // stiffness: the point load between supports, where the layout puts one
                    bool bolRigidity_Ok = true;
                    string strngLeastLimitState = "";
                    double LeastRigidity = 100;
                    double rr, limit, defl;
                    double j2 = modFunctions.DetermineJ2DeadLoad(designITParameters, Product, Solid.BreadthEffective, designITParameters.Settings);
                    j2 = modFunctions.DetermineJ2incJ6(Product, j2, designITParameters.Settings);
                    // Deflection is only checked when a load lands between supports on the plate
                    // span, or when members are closer than that span.
                    bool Bending = LoadOffset(MemberSpacing, PlateSpan) > 0 || MemberSpacing < PlateSpan;
                    if (G > 0 && Bending)
                    {
                        // The loads are turned from kN into N, and the span from mm into m.
                        modFunctions.point_single_SPAN_rigidity(G * 1000, Product, intSpan, Solid.Iyy, j2, Limit.Span_On_DL, Limit.Definite_Limit_DL, PlateSpan / 1000, out rr, out limit, out defl);
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.PointLoadDeadLoadDeflection, calsavikEnumLoadCaseEquation.DeadLoad2, limit, defl, rr, Product.J2.DeadLoad / j2));
                        calsavikDesignITEngineering_Lintels.UpdateRigidity(rr, "D_L_Deflection", ref LeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
                    }
                    if (Q > 0 && Bending)
                    {
                        // The live load deflection starts from a j2 of 1, not the dead load j2.
                        double j2Live = modFunctions.DetermineJ2incJ6(Product, 1, designITParameters.Settings);
                        modFunctions.point_single_SPAN_rigidity(Q * 1000, Product, intSpan, Solid.Iyy, j2Live, Limit.Span_On_LL, Limit.Definite_Limit_LL, PlateSpan / 1000, out rr, out limit, out defl);
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.PointLoadRoofLiveLoad, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, limit, defl, rr));
                        calsavikDesignITEngineering_Lintels.UpdateRigidity(rr, "LL_Deflection - point", ref LeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
                    }

                    // The bearing indicator follows the PHI chosen above: 1 for PHI1, 2 otherwise.
                    SectionCalcResult.Addreactionbearings(BearingWidth, BearingWidth, Product.PHI == Product.PHI1 ? 1 : 2);
                    // A top plate under the roof always gets the tie-down note; any other plate
                    // gets it only with net uplift.
                    if (TopPlateUnderRoof || Uplift > 0)
                    {
                        SectionCalcResult.StoreNote("Tie down the plate at not more than " + TieDownSpacing.ToString("####0") + " mm centres");
                    }
                    if (intSpan > 1)
                    {
                        SectionCalcResult.StoreNote("Nail the " + intSpan.ToString() + " plates together");
                    }
                    SectionCalcResult.CapacityRatio = dblCapacity_Ratio;
                    SectionCalcResult.Rigidity_Ok = bolRigidity_Ok;
                    SectionCalcResult.StrengthIndicator = strngStrengthIndicator;
                    SectionCalcResult.StiffnessIndicator = strngLeastLimitState;
                    AllCalcResults.Add(SectionCalcResult);
                }
            }
        }
    }
}
