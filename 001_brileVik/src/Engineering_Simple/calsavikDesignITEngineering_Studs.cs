using System;
using System.Collections.Generic;
using solsaFen.Parameters;
using solsaFen.Results;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// Wall studs, jamb studs, studs under point loads and posts: compression with column stability (k12, AS 1720.1 3.3 / NZS 3603),
    /// bending under the wind on the wall, combined bending and compression (AS 1720.1 3.5.1), tension under roof uplift, wind deflection.
    /// </summary>
    internal static class calsavikDesignITEngineering_Studs
    {
        /// <summary>
        /// Net pressure coefficient of a wall under wind (windward wall with internal suction).
        /// </summary>
        internal const double WALL_PRESSURE_COEFFICIENT = 0.9;
        /// <summary>
        /// Domestic floor live load, kPa (AS/NZS 1170.1 Table 3.1), where the screen gives no FLOORLL.
        /// </summary>
        private const double FLOOR_LIVE_LOAD = 1.5;
        /// <summary>
        /// Length of wall (mm) whose floor a post in a lower storey wall carries: it stands in for a stud at the common spacing.
        /// </summary>
        private const double POST_STUD_SPACING = 600;
        /// <summary>
        /// Spacing of the noggings that restrain the studs about their minor axis, mm, where the screen gives none.
        /// </summary>
        private const double DEFAULT_NOGGING_SPACING = 1350;

        /// <summary>
        /// Common and jamb studs: STUD_HEIGHT or STUD_HEIGHT_US (m), STUD_SPACING (mm), RLW (m), OPT_ROOF_MASS_CEILING; beside an opening
        /// OPENING_WIDTH (m) adds half the opening to the width the stud carries; FLW (m) and FLOORDL add a floor (lower storey).
        /// </summary>
        internal static void SubAstud(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                double OpeningWidth = calsavikDesignITEngineering_Lintels.Input(designITParameters, "OPENING_WIDTH");
                SubAStudDesign(designITParameters, Product, AllResults, OpeningWidth * 1000 / 2, 0, true);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("SubAstud");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SubAstud");
            }
        }

        /// <summary>
        /// Jamb stud of the upper (or only) storey beside an opening of OPENING_WIDTH (m): it carries the wall and wind of half the opening, and
        /// the lintel's end reaction, the roof load width of what the lintel supports over half the opening and the 0.3 m beside it (as
        /// modFunctions.RoofAreaCalculator takes it).
        /// </summary>
        internal static void ASTUDJAMBSTUDUPPER(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                double OpeningWidth = calsavikDesignITEngineering_Lintels.Input(designITParameters, "OPENING_WIDTH");
                double RoofArea = calsavikDesignITEngineering_Lintels.GirderRoofLoadWidth(designITParameters, Product, OpeningWidth) * (OpeningWidth / 2 + 0.3);
                SubAStudDesign(designITParameters, Product, AllResults, OpeningWidth * 1000 / 2, RoofArea, true);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("ASTUDJAMBSTUDUPPER");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "ASTUDJAMBSTUDUPPER");
            }
        }

        /// <summary>
        /// Stud of the upper (or only) storey under a girder truss or strut carrying ROOF_AREA (m2) or the RA_TYPE diagram's roof.
        /// </summary>
        internal static void ASTUDPOINTLOADUPPER(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            SubAPointLoadDesign(designITParameters, Product, AllResults, true, "ASTUDPOINTLOADUPPER");
        }

        /// <summary>
        /// Stud of the lower storey under a point load: ROOF_AREA (m2) or the RA_TYPE diagram's roof, FLOOR_AREA (m2) of floor and the wall above.
        /// </summary>
        internal static void ASTUDPOINTLOADLOWER(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            SubAPointLoadDesign(designITParameters, Product, AllResults, true, "ASTUDPOINTLOADLOWER");
        }

        /// <summary>
        /// Post of the upper (or only) storey: POST_HEIGHT (mm), ROOF_AREA (m2) or the RA_TYPE diagram's roof.
        /// </summary>
        internal static void ASTUDPOSTUPPER(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            SubAPointLoadDesign(designITParameters, Product, AllResults, false, "ASTUDPOSTUPPER");
        }

        /// <summary>
        /// Post of the lower storey: POST_HEIGHT (mm), ROOF_AREA (m2) or the RA_TYPE diagram's roof, FLOOR_AREA (m2) and the wall above.
        /// </summary>
        internal static void ASTUDPOSTLOWER(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            SubAPointLoadDesign(designITParameters, Product, AllResults, false, "ASTUDPOSTLOWER");
        }

        /// <summary>
        /// A stud (InWall) or post under the roof area of calsavikCS_Validations.RoofArea; Trace names the routine in an exception.
        /// </summary>
        private static void SubAPointLoadDesign(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults, bool InWall, string Trace)
        {
            try
            {
                SubAStudDesign(designITParameters, Product, AllResults, 0, calsavikCS_Validations.RoofArea(designITParameters), InWall);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace(Trace);
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, Trace);
            }
        }

        /// <summary>
        /// Designs studs (in a wall, under the wind on it) or posts (free standing, axial only) of each size and number side by side.
        /// ExtraWidth (mm) is added to the stud spacing as width of roof and wall carried; PointRoofArea (m2) is roof brought by a point load.
        /// </summary>
        private static void SubAStudDesign(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults, double ExtraWidth, double PointRoofArea, bool InWall)
        {
            calsavikCS_Factors factors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
            calsavikLimit Limit = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Lintel, Product);
            calsavikCS_WindClass Wind = designITParameters.ExtractWindParameter;
            calsavikCS_SnowLoad Snow = designITParameters.ExtractSnowParameter;
            Snow.IsExternalMember = true;
            bool LowerStorey = designITParameters.ScreenName == calsavikEnumScreenNames.ASTUDPOINTLOADLOWER || designITParameters.ScreenName == calsavikEnumScreenNames.ASTUDPOSTLOWER || designITParameters.ScreenName == calsavikEnumScreenNames.ASTUDJAMBSTUDLOWER || designITParameters.ScreenName == calsavikEnumScreenNames.STUDFLW;

            double Height;
            double Spacing = 0;
            double RLW;
            double RoofMass;
            double FLW = 0;
            double FloorDeadLoad = 0;
            double FloorLiveLoad = FLOOR_LIVE_LOAD;
            double FloorArea = 0;
            double NoggingSpacing = DEFAULT_NOGGING_SPACING;
            double.TryParse(designITParameters.ExtractParameter(InWall ? "STUD_HEIGHT_US" : "POST_HEIGHT", true), out Height);
            if (InWall)
            {
                // the screens give stud heights in metres
                string studHeight = designITParameters.ExtractParameter("STUD_HEIGHT");
                if (studHeight != "")
                    double.TryParse(studHeight, out Height);
                Height *= 1000;
                double.TryParse(designITParameters.ExtractParameter("STUD_SPACING", true), out Spacing);
                double Nogging;
                if (double.TryParse(designITParameters.ExtractParameter("NOGGING_SPACING", false), out Nogging) && Nogging > 0)
                {
                    NoggingSpacing = Nogging;
                }
            }
            double.TryParse(designITParameters.ExtractParameter("RLW", InWall), out RLW);
            RoofMass = calsavikDesignITEngineering_Lintels.GetRoofMass(designITParameters);
            if (LowerStorey)
            {
                double.TryParse(designITParameters.ExtractParameter("FLW", false), out FLW);
                double.TryParse(designITParameters.ExtractParameter("FLOORDL", false), out FloorDeadLoad);
                double.TryParse(designITParameters.ExtractParameter("FLOOR_AREA", false), out FloorArea);
                calsavikCS_LiveLoad LiveLoad = designITLists.VARIOUSLISTS.GetLiveLoadList(designITParameters.Country)[designITParameters.ExtractParameter("FLOORLL")];
                if (LiveLoad != null)
                {
                    FloorLiveLoad = LiveLoad.UDL;
                }
            }

            // width of wall (m) carried by the stud, and the roof and floor areas (m2) it supports
            double Width = (Spacing + ExtraWidth) / 1000;
            double RoofArea = RLW * Width + PointRoofArea;
            FloorArea += FLW * (InWall ? Width : POST_STUD_SPACING / 1000);
            double WallAbove = LowerStorey ? designITParameters.ExtractWallParameter.WallLoad * Width : 0;

            double G = RoofMass / 100 * RoofArea + FloorDeadLoad / 100 * FloorArea + WallAbove;
            double QRoof = calsavikDesignITEngineering_Lintels.RoofLiveLoadPressure(RoofArea) * RoofArea;
            double QFloor = FloorLiveLoad * FloorArea;
            double WindUplift = Wind.CalcWindPressureU(calsavikDesignITEngineering_Lintels.ROOF_UPLIFT_COEFFICIENT) * RoofArea;
            double WindLateral = InWall ? Wind.CalcWindPressureU(WALL_PRESSURE_COEFFICIENT) * Width : 0;
            double WindLateralService = InWall ? Wind.CalcWindPressureS(WALL_PRESSURE_COEFFICIENT) * Width : 0;
            double SnowServ, SnowStr, SnowOHServ, SnowOHStr;
            modFunctions.GetSnowValues(Snow, out SnowServ, out SnowStr, out SnowOHServ, out SnowOHStr);
            double SnowLoad = SnowStr * RoofArea + SnowOHStr * modFunctions.GetRoofEdgeWidthForStuds(RoofMass, Snow) * Width;
            double lrequired = Height / 1000;

            int intFactorUsed;
            if ((RoofArea + FloorArea) * 2 < 25)
            {
                Product.PHI = Product.PHI1;
                intFactorUsed = 1;
            }
            else
            {
                Product.PHI = Product.PHI2;
                intFactorUsed = 2;
            }
            double k4 = modFunctions.Determinek4(Product, calsavikEnumActionEffect.BendingAndCompression, designITParameters.Settings.EMC);
            double k4Tension = modFunctions.Determinek4(Product, calsavikEnumActionEffect.TensionAndShear, designITParameters.Settings.EMC);
            double k1Live = QFloor > 0 ? factors.DLANDLL_FLOOR_DURATION_FACTOR : factors.DLANDLL_ROOF_DURATION_FACTOR;
            double k1Snow = Snow.SubAlpine ? factors.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE : factors.DL_AND_SNOW_DURATION_FACTOR_ALPINE;

            // combinations: axial compression, its temporary part, lateral wind (kN/m), k1, name, reaction case
            List<double[]> Combinations = new List<double[]>();
            List<string> Names = new List<string>();
            List<calsavikEnumReactionLoadCase> Cases = new List<calsavikEnumReactionLoadCase>();
            Combinations.Add(new double[] { factors.DL_ONLY_FACTOR * G, 0, 0, factors.DL_DURATIONFACTOR });
            Names.Add("Dead load");
            Cases.Add(calsavikEnumReactionLoadCase.DeadLoadOnly1);
            Combinations.Add(new double[] { factors.DL_COMBINED_DOWN_FACTOR * G + factors.Q_LOAD_FACTOR * (QRoof + QFloor), factors.Q_LOAD_FACTOR * (QRoof + QFloor), 0, k1Live });
            Names.Add("Dead and live load");
            Cases.Add(QFloor > 0 ? calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2 : calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3);
            if (WindLateral > 0)
            {
                Combinations.Add(new double[] { factors.DL_COMBINED_DOWN_FACTOR * G + 0.4 * QFloor, 0.4 * QFloor, WindLateral, factors.WIND_DURATION_FACTOR });
                Names.Add("Dead and wind load");
                Cases.Add(calsavikEnumReactionLoadCase.DeadAndWindDown5);
            }
            Combinations.Add(new double[] { factors.DL_WIND_UPLIFT_FACTOR * G - WindUplift, -WindUplift, WindLateral, factors.WIND_DURATION_FACTOR });
            Names.Add("Dead and wind load uplift");
            Cases.Add(calsavikEnumReactionLoadCase.DeadAndWindUp6);
            if (SnowLoad > 0)
            {
                Combinations.Add(new double[] { factors.DL_COMBINED_DOWN_FACTOR * G + SnowLoad + 0.4 * QFloor, SnowLoad + 0.4 * QFloor, 0, k1Snow });
                Names.Add("Dead and snow load");
                Cases.Add(calsavikEnumReactionLoadCase.DeadAndSnowLoad4);
            }

            calsavikColl_Sections Sizes = InWall ? Product.SizeList() : Product.PostSizeList;
            foreach (calsavikCS_Section Section in Sizes)
            {
                if (!(Section is calsavikCS_SolidSection))
                {
                    continue;
                }
                calsavikCS_SolidSection Solid = (calsavikCS_SolidSection)Section;
                for (int intSpan = 1; intSpan <= designITParameters.GetSectionCount(Limit.SectionsCount); intSpan++)
                {
                    calsavikCS_SimpleCalcResults SectionCalcResult = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, calsavikEnumSpanType.Single, intSpan, Product, Section);
                    double k9 = Product.K9Type == calsavikCS_Product.calsavikK9Type.Timber ? modFunctions.k9_for_multiple_sections_only(intSpan) : 1;
                    double fc = Section.AlternateProperties.FC;
                    double dblCapacity_Ratio = 100;
                    string strngStrengthIndicator = "";
                    double MaxCompression = 0;
                    double MaxUplift = 0;

                    for (int i = 0; i < Combinations.Count; i++)
                    {
                        double[] C = Combinations[i];
                        double N = C[0];
                        double k1 = C[3];
                        double M = C[2] * lrequired * lrequired / 8;
                        double Md = 0;
                        if (M > 0)
                        {
                            // the wind is all of the bending action
                            double rhoB = modFunctions.rhoCALC(Product, Section, M, M);
                            Md = modFunctions.Mcapacity_singlespan_discrete_lateral_restraint(intSpan, Solid, rhoB, k1, NoggingSpacing, Product, k9, designITParameters.Settings);
                        }
                        if (N > 0)
                        {
                            double rhoC = RhoCompression(Product, Section, Math.Max(C[1], 0), N);
                            double Ncx;
                            double Ncy;
                            if (InWall && designITParameters.ScreenName != calsavikEnumScreenNames.ASTUDPOINTLOADUPPER && designITParameters.ScreenName != calsavikEnumScreenNames.ASTUDPOINTLOADLOWER)
                            {
                                // buckling out of the wall over the stud height
                                Ncx = StudCompressionCapacity(intSpan, Solid.DepthEffective, Solid.BreadthEffective, Height, rhoC, k1, k4, fc, Product, designITParameters.Settings);
                            }
                            else
                            {
                                Ncx = modFunctions.Ncapacity_major_POST_Comp(designITParameters, intSpan, Solid.DepthEffective, Solid.BreadthEffective, rhoC, k1, k4, lrequired, Product.PHI, fc);
                            }
                            if (InWall)
                            {
                                // buckling in the plane of the wall between noggings: the members side by side act together
                                Ncy = StudCompressionCapacity(1, intSpan * Solid.BreadthEffective, Solid.DepthEffective, NoggingSpacing, rhoC, k1, k4, fc, Product, designITParameters.Settings);
                            }
                            else
                            {
                                Ncy = modFunctions.Ncapacity_major_POST_Comp(designITParameters, 1, intSpan * Solid.BreadthEffective, Solid.DepthEffective, rhoC, k1, k4, lrequired, Product.PHI, fc);
                            }
                            double Ratio;
                            if (M > 0)
                            {
                                // (M*/Md)2 + N*/Ncx <= 1 and M*/Md + N*/Ncy <= 1: the factor on the actions that reaches them
                                double a = M / Md;
                                double b = N / Ncx;
                                double RatioX = (-b + Math.Sqrt(b * b + 4 * a * a)) / (2 * a * a);
                                double RatioY = 1 / (a + N / Ncy);
                                Ratio = Math.Min(RatioX, RatioY);
                                calsavikDesignITEngineering_Lintels.UpdateRatio(Ratio, Names[i] + " combined bending and compression", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                            }
                            else
                            {
                                Ratio = Math.Min(Ncx, Ncy) / N;
                                calsavikDesignITEngineering_Lintels.UpdateRatio(Ratio, Names[i] + " compression", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                            }
                            MaxCompression = Math.Max(MaxCompression, N / k1);
                        }
                        else
                        {
                            // net uplift: the stud in tension (with the wind bending where it is in a wall)
                            double Nt = modFunctions.Ncapacity_STUD_TENSION(false, intSpan, Solid.DepthEffective, Solid.BreadthEffective, k1, k4Tension, Product.PHI, Section.AlternateProperties.FT);
                            double Ratio = 1 / (-N / Nt + (M > 0 ? M / Md : 0));
                            calsavikDesignITEngineering_Lintels.UpdateRatio(Ratio, Names[i] + " tension", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                            MaxUplift = Math.Max(MaxUplift, -N);
                        }
                        if (C[2] > 0)
                        {
                            double Vcap = modFunctions.Shear_strength_Solid_Section(k1, Product, intSpan, Section, designITParameters.Settings);
                            calsavikDesignITEngineering_Lintels.UpdateRatio(Vcap / (C[2] * lrequired / 2), Names[i] + " shear", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                        }
                        SectionCalcResult.AddReactionInformation(k1, -N, Cases[i], 0, calsavikEnumSupportType.EndSupport, 0);
                    }

                    // stiffness under the wind on the wall
                    bool bolRigidity_Ok = true;
                    string strngLeastLimitState = "";
                    if (WindLateralService > 0 && Limit.Span_On_WL > 0)
                    {
                        double Lallow, rr, limit, defl;
                        double j2 = modFunctions.DetermineJ2incJ6(Product, 1, designITParameters.Settings);
                        modFunctions.UDL_single_SPAN_deflection(true, WindLateralService, Product, intSpan, Solid.Ixx, j2, Limit.Span_On_WL, Limit.Definite_Limit_WL, out Lallow, 1, lrequired, out rr, out limit, out defl);
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.WindLoadDeflection6, calsavikEnumLoadCaseEquation.Wind6, limit, defl, rr));
                        double LeastRigidity = 100;
                        calsavikDesignITEngineering_Lintels.UpdateRigidity(rr, "Wind deflection", ref LeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
                    }

                    SectionCalcResult.Addreactionbearings(0, 0, intFactorUsed);
                    if (MaxUplift > 0)
                    {
                        SectionCalcResult.StoreNote("Tie down the " + (InWall ? "stud" : "post") + " for a net uplift of " + MaxUplift.ToString("####0.0") + " kN");
                    }
                    if (InWall)
                    {
                        SectionCalcResult.StoreNote("Noggings at not more than " + NoggingSpacing.ToString("####0") + " mm centres");
                    }
                    if (intSpan > 1)
                    {
                        SectionCalcResult.StoreNote("Nail laminate the " + intSpan.ToString() + " members together");
                    }

                    SectionCalcResult.CapacityRatio = dblCapacity_Ratio;
                    SectionCalcResult.Rigidity_Ok = bolRigidity_Ok;
                    SectionCalcResult.StrengthIndicator = strngStrengthIndicator;
                    SectionCalcResult.StiffnessIndicator = strngLeastLimitState;
                    AllCalcResults.Add(SectionCalcResult);
                }
            }
        }

        /// <summary>
        /// Material constant for columns, rho_c = 11.39 (E / fc)^-0.408 r^-0.074 (AS 1720.1 Appendix E),
        /// r the temporary part of the action over the total, not less than 0.25.
        /// </summary>
        private static double RhoCompression(calsavikCS_Product Product, calsavikCS_Section Section, double TemporaryAction, double TotalAction)
        {
            double r = TotalAction > 0 ? TemporaryAction / TotalAction : 0;
            r = Math.Min(Math.Max(r, 0.25), 1);
            return 11.39 * Math.Pow(Product.E.X / Section.AlternateProperties.FC, -0.408) * Math.Pow(r, -0.074);
        }

        /// <summary>
        /// Compression capacity (kN) of NoSections members of depth D in the buckling direction and breadth B, restrained
        /// every Length mm: phi k1 k4 k6 k11 k12 fc A, with k12 from the slenderness S = L / D (AS 1720.1 3.3.2.2, 3.3.3).
        /// </summary>
        private static double StudCompressionCapacity(int NoSections, double D, double B, double Length, double rho, double k1, double k4, double fc, calsavikCS_Product Product, calsavikCS_Settings Settings)
        {
            double S = Length / D;
            double rhoS = rho * S;
            double k12;
            if (rhoS <= 10)
            {
                k12 = 1;
            }
            else if (rhoS <= 20)
            {
                k12 = 1.5 - 0.05 * rhoS;
            }
            else
            {
                k12 = 200 / Math.Pow(rhoS, 2);
            }
            double k11 = modFunctions.k11_for_compression(Math.Max(D, B));
            return NoSections * Product.PHI * k1 * k4 * Settings.K6HighTempFactor * k11 * k12 * fc * D * B / 1000;
        }
    }
}
