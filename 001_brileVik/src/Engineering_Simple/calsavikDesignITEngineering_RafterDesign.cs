using solsaFen.Parameters;
using solsaFen.Results;
using System;
using System.Collections.Generic;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// Rafters and hips: roof members under the roof cladding and battens, for dead, roof live (UDL and 1.1 kN), wind and snow loads.
    /// Inputs: SPAN_M (m, along the member), RAFTER_SPACING (mm), ROOF_MASS (kg/m2 of roof), ROOF_PITCH (degrees, 0 where not given),
    /// CEILING_ATTACHED, SPANTYPE, SECTION_OVERRIDE, WIND, SNOWZONE/SNOWALT; rafters also INCLUDE_OH with OVERHANG_MM and STRUCT_FASCIA.
    /// </summary>
    internal static partial class calsavikDesignITEngineering_Rafters
    {
        /// <summary>
        /// Default top-edge restraint spacing (mm), used where BATTEN_SPACING is missing, not a
        /// number or not positive. The overhang checks always use this value, whatever
        /// BATTEN_SPACING says.
        /// </summary>
        private const double SHEET_BATTEN_SPACING = 1200;
        /// <summary>Concentrated roof live load, AS/NZS 1170.1 (kN)</summary>
        private const double ROOF_POINT_LOAD = 1.1;

        /// <summary>
        /// Common rafter (also carport purlins): single or continuous span, with the overhang where INCLUDE_OH is set.
        /// </summary>
        internal static void Rafter(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            // Library exceptions get "Rafter" added to their trace. Any other exception is
            // wrapped, so callers only ever see calsavikCS_Exception.
            try
            {
                calsavikCS_RoofMemberInputs Inputs = new calsavikCS_RoofMemberInputs(designITParameters);
                bool Continuous = designITParameters.Spantype == calsavikEnumSpanType.Continuous;
                // Flags go through IsTrue: only "1", "TRUE" or "YES" count, in any case. A missing
                // parameter reads as false.
                bool IncludeOverhang = IsTrue(designITParameters.ExtractParameter("INCLUDE_OH", false));
                // Stays 0 when INCLUDE_OH is off or the entry does not parse, because TryParse
                // leaves 0. A zero overhang skips the overhang check below.
                int Overhang = 0;
                bool StructuralFascia = IsTrue(designITParameters.ExtractParameter("STRUCTFASCIA", false));
                if (IncludeOverhang)
                {
                    int.TryParse(designITParameters.ExtractParameter("RAFTER_OH_SOLID_ENTRY"), out Overhang);
                }
                calsavikLimit Limits = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Rafter, Product);
                // One result per section size and per count of sections, from MinimumSections to
                // MaximumSections. With SECTION_OVERRIDE above 1, only that count is tried.
                foreach (calsavikCS_Section Section in Product.SizeList())
                {
                    for (int NoSections = Inputs.MinimumSections; NoSections <= Inputs.MaximumSections(Limits); NoSections++)
                    {
                        // A rafter carries a strip of roof as wide as its spacing (mm turned into
                        // m). Its top edge is held at the batten spacing.
                        calsavikCS_SimpleBeamLoads Loads = Inputs.MemberLoads(Product, Section, NoSections, Inputs.Spacing / 1000, Inputs.BattenSpacing);
                        // DesignSection writes CalcResult.CapacityRatio outright and sets
                        // Product.PHI from this member's loaded area. Anything that adjusts the
                        // result has to come after this call.
                        calsavikCS_SimpleCalcResults CalcResult = calsavikDesignITEngineering_SimpleBeam.DesignSection(designITParameters, Product, Section, NoSections, Continuous, Inputs.Span, Loads, Limits);
                        if (Overhang > 0)
                        {
                            int OverhangBearing = 0;
                            string Message = "";
                            calsavikCS_ProductAndSection PS = new calsavikCS_ProductAndSection(designITParameters.Country, designITParameters.Region, NoSections, Product, Section);
                            // A new empty list on each call. OverhangBearing and Message come back
                            // through ref.
                            if (!CheckOHNoNotch(designITParameters, PS, CalcResult, Overhang, Inputs.RoofMass, Inputs.Span, Inputs.Spacing, Continuous, Inputs.CeilingAttached, Inputs.Snow, Inputs.Wind, new List<string>(), ref OverhangBearing, ref Message, StructuralFascia))
                            {
                                // The reason is appended only when the check set one.
                                CalcResult.StoreNote("Rafter overhang of " + Overhang.ToString() + " mm is not adequate" + (Message == "" ? "" : ": " + Message));
                            }
                            else
                            {
                                CalcResult.StoreNote("Rafter overhang - " + Overhang.ToString() + " mm ok with minimum bearing at overhang support, " + OverhangBearing.ToString() + " mm");
                            }
                        }
                        AddRoofNotes(Inputs, CalcResult);
                        AllResults.Add(CalcResult);
                    }
                }
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("Rafter");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "Rafter");
            }
        }

        /// <summary>
        /// Hip (or valley) rafter between wall plate and ridge. The jack rafters of both sides put a load on it that grows from nothing at
        /// the wall plate to (roof load x hip plan span / 2) at the ridge; it is designed for the uniform load of two thirds of that
        /// peak (the exact end shear, and more than the exact moment and deflection). The jacks restrain its top edge at RAFTER_SPACING x sqrt 2.
        /// </summary>
        internal static void Hip(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            // Example: Span 4 m gives a peak width of 2 m and a uniform load width of 2/3 x 2 =
            // 1.33 m of roof. Jacks at 600 mm hold the top edge at about 849 mm along the hip.
            SubAHip(designITParameters, Product, AllResults, false, 2.0 / 3.0);
        }

        /// <summary>
        /// Hip propped by a strut under its middle: continuous over two equal spans of SPAN_M. The upper span carries from half to all of
        /// the peak jack load; both spans are designed for the uniform load of five sixths of the peak.
        /// </summary>
        internal static void SubAHIPUP(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            // Example: Span 3 m gives a hip length of 6 m, a peak width of 3 m and a uniform load
            // width of 5/6 x 3 = 2.5 m of roof.
            SubAHip(designITParameters, Product, AllResults, true, 5.0 / 6.0);
        }

        private static void SubAHip(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults, bool Propped, double LoadShare)
        {
            try
            {
                calsavikCS_RoofMemberInputs Inputs = new calsavikCS_RoofMemberInputs(designITParameters);
                // plan length of the hip carried by the jacks: its whole length, or both spans where it is propped
                double HipLength = Propped ? 2 * Inputs.Span : Inputs.Span;
                // Width of roof feeding the hip at the ridge: half its plan length.
                double PeakLoadWidth = HipLength / 2;
                calsavikLimit Limits = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Rafter, Product);
                foreach (calsavikCS_Section Section in Product.SizeList())
                {
                    for (int NoSections = Inputs.MinimumSections; NoSections <= Inputs.MaximumSections(Limits); NoSections++)
                    {
                        // The load width (m) is the chosen share of the peak width. The top
                        // restraint is the jack spacing measured along the hip at 45 degrees in
                        // plan, which is why it is multiplied by sqrt 2.
                        calsavikCS_SimpleBeamLoads Loads = Inputs.MemberLoads(Product, Section, NoSections, LoadShare * PeakLoadWidth, Inputs.Spacing * Math.Sqrt(2));
                        // roof live load on the area of both roof faces the hip supports (AS/NZS 1170.1)
                        double RoofArea = Math.Pow(HipLength, 2) / 2;
                        // Replaces the rafter live load that MemberLoads worked out. Example: hip
                        // length 4 m gives an area of 8 m2 and 0.12 + 1.8/8 = 0.345 kPa. Above
                        // about 13.85 m2 the 0.25 kPa floor governs.
                        Loads.QRoof = Math.Max(0.25, 0.12 + 1.8 / RoofArea) * LoadShare * PeakLoadWidth * Inputs.CosPitch;
                        Loads.QRoofPoint = ROOF_POINT_LOAD;
                        // LoadedArea is replaced too, so DesignSection picks PHI from this roof
                        // area.
                        Loads.LoadedArea = RoofArea;
                        // Propped is passed as Continuous: two equal spans of Span each.
                        calsavikCS_SimpleCalcResults CalcResult = calsavikDesignITEngineering_SimpleBeam.DesignSection(designITParameters, Product, Section, NoSections, Propped, Inputs.Span, Loads, Limits);
                        if (Propped)
                        {
                            // 1.25 G L is the internal reaction of two equal continuous spans
                            // (5wL/4). Loads.G excludes the hip's self weight, so this figure does
                            // too. Example: G 1.2 kN/m and Span 3 m give 4.5 kN.
                            CalcResult.StoreNote("Prop the hip at mid-length with a strut carrying " + (1.25 * Loads.G * Inputs.Span).ToString("####0.0") + " kN dead load");
                        }
                        CalcResult.StoreNote("Fix the jack rafters to both sides of the hip at " + Inputs.Spacing.ToString() + " mm centres or closer");
                        AllResults.Add(CalcResult);
                    }
                }
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("Hip");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "Hip");
            }
        }

        #region no notch at overhang support

        /// <summary>
        /// Rafter overhang of OverHangRequested mm past its support, without a notch at the support: the cantilever for 1.35G,
        /// 1.2G + 1.5 x 1.1 kN at its end, 1.2G + snow (with the snow overhanging the eaves) and 0.9G - Wu (eaves uplift, Cpt 1.6 or 2.1);
        /// its end deflection under dead load (with the back span unloaded) and the 1.1 kN; bearing at the overhang support.
        /// Lowers CalcResult's capacity ratio and stores the overhang load cases; true when the overhang passes.
        /// A ceiling stops at the wall, so CeilingAttached does not restrain the overhang.
        /// </summary>
        internal static bool SubRafterOverhang_no_notch(calsavikDesignITParameters Parms, calsavikCS_ProductAndSection PS, calsavikCS_SimpleCalcResults CalcResult, double RoofMass, double Span,
            bool ContSpan, int OverHangRequested, double RafterSpacing, bool CeilingAttached, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass WindClass, ref int OverhangBearing, ref string Message, bool StructuralFasciaApplied)
        {
            calsavikCS_Factors factors = designITLists.VARIOUSLISTS.GetFactors(Parms.Country);
            calsavikCS_Product Product = PS.Product;
            calsavikCS_Section Section = PS.Section;
            int NoSections = PS.NumSections;
            calsavikCS_IbeamSection Ibeam = Section as calsavikCS_IbeamSection;
            calsavikCS_SolidSection Solid = Section as calsavikCS_SolidSection;
            double a = OverHangRequested / 1000.0;
            double s = RafterSpacing / 1000;
            // A zero or negative overhang passes with no checks, notes or load cases, and leaves
            // OverhangBearing and Message unchanged.
            if (a <= 0)
            {
                return true;
            }
            // Dead load per metre of rafter (kN/m). RoofMass/100 takes kg/m2 to kN/m2; it is
            // multiplied by the spacing, then the self weight of every section is added. Unlike
            // MemberLoads, no pitch factor is applied.
            double G = RoofMass / 100 * s + NoSections * Section.SelfWeight;
            double dblK9 = 1;
            if (Product.K9Type == calsavikCS_Product.calsavikK9Type.Timber)
            {
                dblK9 = modFunctions.k9_for_multiple_sections_only(NoSections);
            }
            double BattenSpacing = SHEET_BATTEN_SPACING;
            double dblVcap;
            // Any section that is not an I-beam is handled as solid, here and in the deflection
            // and bearing steps below.
            if (Ibeam == null)
            {
                dblVcap = modFunctions.Shear_strength_Solid_Section(1, Product, NoSections, Section, Parms.Settings);
            }
            else
            {
                dblVcap = modFunctions.Shear_strength_ibeam(1, Ibeam.VCapJoint, NoSections, Product.PHI, Parms.Settings, Ibeam);
            }

            // 999 is a sentinel. Each CheckOverhang only lowers it and records which case
            // governed.
            double dblRatio = 999;
            string strIndicator = "";
            double dblReaction = 0;
            // cantilever moment and shear of w (kN/m) along it and P (kN) at its end; the support reaction includes the back span half
            CheckOverhang(Parms, PS, a, Span, ContSpan, factors.DL_ONLY_FACTOR * G, 0, 0, factors.DL_DURATIONFACTOR, false, BattenSpacing, dblK9, dblVcap, "Overhang dead load", ref dblRatio, ref strIndicator, ref dblReaction);
            // The live moment passed for rhoCALC is that of the factored 1.1 kN at the overhang
            // end, P x a.
            CheckOverhang(Parms, PS, a, Span, ContSpan, factors.DL_COMBINED_DOWN_FACTOR * G, factors.Q_LOAD_FACTOR * ROOF_POINT_LOAD, factors.Q_LOAD_FACTOR * ROOF_POINT_LOAD * a, factors.DLANDLL_ROOF_DURATION_FACTOR, false, BattenSpacing, dblK9, dblVcap, "Overhang dead and live load", ref dblRatio, ref strIndicator, ref dblReaction);
            // Snow is checked only where the ground snow load for strength is positive.
            if (SnowLoad != null && SnowLoad.Ground_SnowLoad_Strength > 0)
            {
                double kSnow = SnowLoad.SubAlpine ? factors.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE : factors.DL_AND_SNOW_DURATION_FACTOR_ALPINE;
                // Su is the snow on the rafter (shape factor 0.8 over the spacing). Pu is the snow
                // overhanging the eaves, taken as a point load at the end. Both go into the live
                // moment.
                double Su = 0.8 * SnowLoad.Ground_SnowLoad_Strength * s;
                double Pu = SnowLoad.Ground_SnowLoad_Overhang_Strength * s;
                CheckOverhang(Parms, PS, a, Span, ContSpan, factors.DL_COMBINED_DOWN_FACTOR * G + Su, Pu, Su * Math.Pow(a, 2) / 2 + Pu * a, kSnow, false, BattenSpacing, dblK9, dblVcap, "Overhang dead and snow load", ref dblRatio, ref strIndicator, ref dblReaction);
            }
            if (WindClass != null)
            {
                // Wind class character 'N' uses Cpt 1.6; every other class uses 2.1.
                double Cpt = WindClass.WindClassChar == 'N' ? 1.6 : 2.1;
                // Net uplift after 0.9G holds the rafter down. When it is not positive, there is
                // no uplift check.
                double Wup = WindClass.CalcWindPressureU(Cpt) * s - factors.DL_WIND_UPLIFT_FACTOR * G;
                if (Wup > 0)
                {
                    CheckOverhang(Parms, PS, a, Span, ContSpan, Wup, 0, Wup * Math.Pow(a, 2) / 2, factors.WIND_DURATION_FACTOR, true, BattenSpacing, dblK9, dblVcap, "Overhang wind uplift", ref dblRatio, ref strIndicator, ref dblReaction);
                }
            }
            // Only ever lowers the main span's ratio, so the overhang cannot improve a result.
            if (dblRatio < CalcResult.CapacityRatio)
            {
                CalcResult.CapacityRatio = dblRatio;
                CalcResult.StrengthIndicator = strIndicator;
            }

            // deflection at the end of the overhang
            double dblEI;
            if (Ibeam == null)
            {
                dblEI = NoSections * Product.E.X * Solid.Ixx;
            }
            else
            {
                dblEI = NoSections * Ibeam.EIX;
            }
            // J2 (duration factor for dead load deflection) comes from the solid breadth where
            // there is one. For both dead and short term loads it is then adjusted by
            // DetermineJ2incJ6.
            double dblJ2 = Product.J2.DeadLoad;
            if (Solid != null)
            {
                dblJ2 = modFunctions.DetermineJ2DeadLoad(Parms, Product, Solid.BreadthEffective, Parms.Settings);
            }
            dblJ2 = modFunctions.DetermineJ2incJ6(Product, dblJ2, Parms.Settings);
            double dblJ2Short = modFunctions.DetermineJ2incJ6(Product, 1, Parms.Settings);
            calsavikLimit Limits = calsavikLimitCollection.GetLimitObject(Parms, calsavikLimitCollection.calsavikEnum_LimitName.Rafter, Product);
            double aMM = a * 1000;
            double LMM = Span * 1000;
            // the overhang loaded and the back span not (its load would lift the end): w a^3 (4L + 3a) / 24EI
            double dblDead = dblJ2 * G * Math.Pow(aMM, 3) * (4 * LMM + 3 * aMM) / (24 * dblEI);
            // 1.1 kN (in N) at the end, including the rotation of the back span at the support: P
            // a^2 (L + a) / 3EI, in N and mm.
            double dblLive = dblJ2Short * ROOF_POINT_LOAD * 1000 * Math.Pow(aMM, 2) * (LMM + aMM) / (3 * dblEI);
            // The limit is the smaller of the definite limit and the overhang length over the
            // span-on ratio.
            double dblDeadLimit = Math.Min(Limits.DL_DL_C, aMM / Limits.SO_DL_C);
            double dblLiveLimit = Math.Min(Limits.DL_LL_C, aMM / Limits.SO_LL_C);
            // 999 where nothing deflects, so the check passes.
            double dblDeadRR = dblDead > 0 ? dblDeadLimit / dblDead : 999;
            double dblLiveRR = dblLive > 0 ? dblLiveLimit / dblLive : 999;
            CalcResult.OverhangLoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.DeadLoadDeflection_ForRoof, calsavikEnumLoadCaseEquation.DeadLoad2, dblDeadLimit, dblDead, dblDeadRR, Product.J2.DeadLoad / dblJ2));
            CalcResult.OverhangLoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.PointLoadOHDefl_ForRoof, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, dblLiveLimit, dblLive, dblLiveRR));
            // This only ever sets Rigidity_Ok to false. A failed main span is never reset to true.
            if (dblDeadRR < 1 || dblLiveRR < 1)
            {
                CalcResult.Rigidity_Ok = false;
                CalcResult.StiffnessIndicator = "Overhang deflection";
            }
            if (StructuralFasciaApplied)
            {
                CalcResult.StoreNote("Structural fascia fixed to the rafter ends");
            }

            // bearing at the overhang support
            if (Ibeam == null)
            {
                // dblReaction is already divided by its duration factor, so bearing is worked out
                // with k1 = 1.
                OverhangBearing = modFunctions.Bearing_singlespan(dblReaction, NoSections, Solid.BreadthEffective, 1, Product, false, Parms.Settings);
            }
            else
            {
                OverhangBearing = modFunctions.bearing_ibeam_single_span(NoSections, 1, dblReaction, Ibeam, Product, Parms.Settings);
            }
            // Bearing never drops below the product's minimum end bearing.
            if (OverhangBearing < Product.MinimumEndBearing)
            {
                OverhangBearing = Product.MinimumEndBearing;
            }
            // A strength failure is reported ahead of a deflection failure.
            if (dblRatio < 1)
            {
                Message = strIndicator;
            }
            else if (dblDeadRR < 1 || dblLiveRR < 1)
            {
                Message = "Overhang deflection";
            }
            // Passes only when strength and both deflections all reach a ratio of 1.
            return dblRatio >= 1 && dblDeadRR >= 1 && dblLiveRR >= 1;
        }

        /// <summary>
        /// One load case on the cantilever. Lowers Ratio with the moment and shear ratios and
        /// raises Reaction to this case's support reaction. Uplift cases leave Reaction alone.
        /// </summary>
        private static void CheckOverhang(calsavikDesignITParameters Parms, calsavikCS_ProductAndSection PS, double a, double Span, bool ContSpan, double w, double P, double MExtraLive, double k1, bool Uplift,
            double BattenSpacing, double dblK9, double dblVcap, string Indicator, ref double Ratio, ref string StrengthIndicator, ref double Reaction)
        {
            // Moment and shear at the support of the cantilever of length a (m).
            double dblM = w * Math.Pow(a, 2) / 2 + P * a;
            double dblV = w * a + P;
            double dblPHI1 = modFunctions.rhoCALC(PS.Product, PS.Section, MExtraLive, dblM);
            double dblMCapacity;
            if (Uplift)
            {
                // uplift bends the overhang the other way: the top edge, held by the battens, is in compression
                dblMCapacity = calsavikDesignITEngineering_SimpleBeam.MomentCapacityTopEdge(Parms, PS.Product, PS.Section, PS.NumSections, dblPHI1, k1, BattenSpacing, dblK9);
            }
            else
            {
                // hogging: the free bottom edge is in compression over the overhang
                dblMCapacity = calsavikDesignITEngineering_SimpleBeam.MomentCapacityBottomEdge(Parms, PS.Product, PS.Section, PS.NumSections, dblPHI1, k1, a * 1000, false, dblK9);
            }
            double dblRatio = dblMCapacity / dblM;
            if (dblRatio < Ratio)
            {
                Ratio = dblRatio;
                StrengthIndicator = Indicator + " moment";
            }
            // dblVcap is the shear capacity at k1 = 1, scaled here by this case's duration factor.
            dblRatio = dblVcap * k1 / dblV;
            if (dblRatio < Ratio)
            {
                Ratio = dblRatio;
                StrengthIndicator = Indicator + " shear";
            }
            if (!Uplift)
            {
                // support reaction: the overhang and the end share of the back span (half, or 3/8 when continuous), plus the end load turning about the next support
                double dblR = w * (a + (ContSpan ? 3 * Span / 8 : Span / 2)) + P * (Span + a) / Span;
                // Divided by k1, so the bearing found at k1 = 1 covers the case with the worst
                // load-to-duration ratio.
                Reaction = Math.Max(Reaction, dblR / k1);
            }
        }

        #endregion

        private static bool IsTrue(string Value)
        {
            // Null reads as false. Trimmed and upper-cased before the compare.
            string v = (Value ?? "").Trim().ToUpper();
            return v == "1" || v == "TRUE" || v == "YES";
        }

        private static void AddRoofNotes(calsavikCS_RoofMemberInputs Inputs, calsavikCS_SimpleCalcResults CalcResult)
        {
            CalcResult.StoreNote("Fix battens to the top edge at " + Inputs.BattenSpacing.ToString() + " mm centres or closer");
            if (Inputs.CeilingAttached)
            {
                CalcResult.StoreNote("Ceiling fixed to the bottom edge restrains it against uplift");
            }
        }

        /// <summary>
        /// The inputs shared by the roof member screens, and the loads they put on one member.
        /// </summary>
        private class calsavikCS_RoofMemberInputs
        {
            /// <summary>
            /// Kept for MaximumSections, which asks the parameters for the section count.
            /// </summary>
            private calsavikDesignITParameters mParameters;

            internal calsavikCS_RoofMemberInputs(calsavikDesignITParameters designITParameters)
            {
                mParameters = designITParameters;
                // TryParse sets value to 0 when it fails, so a missing or non-numeric entry reads
                // as 0.
                double value;
                double.TryParse(designITParameters.ExtractParameter("SPAN_M"), out value);
                Span = value;
                double.TryParse(designITParameters.ExtractParameter("RAFTER_SPACING"), out value);
                Spacing = value;
                double.TryParse(designITParameters.ExtractParameter("ROOF_MASS"), out value);
                RoofMass = value;
                double.TryParse(designITParameters.ExtractParameter("ROOF_PITCH", false), out value);
                // Pitch held between 0 and 75 degrees.
                Pitch = Math.Max(0, Math.Min(75, value));
                CeilingAttached = IsTrue(designITParameters.ExtractParameter("CEILING_ATTACHED", false));
                if (!double.TryParse(designITParameters.ExtractParameter("BATTEN_SPACING", false), out value) || value <= 0)
                {
                    value = SHEET_BATTEN_SPACING;
                }
                BattenSpacing = value;
                int sections;
                // 0 or 1 means no override.
                int.TryParse(designITParameters.ExtractParameter("SECTION_OVERRIDE", false), out sections);
                SectionOverride = sections;
                Wind = designITParameters.ExtractWindParameter;
                Snow = designITParameters.ExtractSnowParameter;
                // Checked after all entries are read. RoofMass and Pitch may still be 0.
                if (Span <= 0 || Spacing <= 0)
                {
                    throw new calsavikCS_ExceptionMessageOnly("Please enter a span and spacing greater than zero");
                }
            }

            internal double Span { get; private set; }
            internal double Spacing { get; private set; }
            internal double RoofMass { get; private set; }
            internal double Pitch { get; private set; }
            internal bool CeilingAttached { get; private set; }
            internal int SectionOverride { get; private set; }
            internal calsavikCS_WindClass Wind { get; private set; }
            internal calsavikCS_SnowLoad Snow { get; private set; }

            internal double CosPitch
            {
                get { return Math.Cos(Pitch * Math.PI / 180); }
            }

            /// <summary>
            /// Spacing (mm) of the battens restraining the top edge: BATTEN_SPACING, or that of sheet roofs where it is not given
            /// (tile battens are closer, so this never overstates the restraint).
            /// </summary>
            internal double BattenSpacing { get; private set; }

            internal int MinimumSections
            {
                // An override above 1 fixes both ends of the section count range to that number.
                get { return SectionOverride > 1 ? SectionOverride : 1; }
            }

            internal int MaximumSections(calsavikLimit Limits)
            {
                return SectionOverride > 1 ? SectionOverride : mParameters.GetSectionCount(Limits.SectionsCount);
            }

            /// <summary>
            /// Loads normal to a roof member carrying LoadWidth (m) of roof, with its top edge held at TopRestraint (mm).
            /// Roof mass and wind act on the roof surface, snow on plan (shape factor 0.8 to 30 degrees, falling to nothing at 60).
            /// The roof live load of rafters is that of the battens and cladding spreading it over the rafters (Determine_Q_rafters).
            /// </summary>
            internal calsavikCS_SimpleBeamLoads MemberLoads(calsavikCS_Product Product, calsavikCS_Section Section, int NoSections, double LoadWidth, double TopRestraint)
            {
                calsavikCS_SimpleBeamLoads Loads = new calsavikCS_SimpleBeamLoads();
                Loads.IsRoof = true;
                Loads.TopRestraint = TopRestraint;
                Loads.BottomRestrained = CeilingAttached;
                // Example: 40 kg/m2, 0.6 m and 20 degrees give 0.4 x 0.6 x 0.94 = 0.226 kN/m.
                Loads.G = RoofMass / 100 * LoadWidth * CosPitch;
                Loads.LoadedArea = LoadWidth * Span;
                double wllu;
                double PQ;
                if (Section is calsavikCS_IbeamSection)
                {
                    calsavikCS_IbeamSection Ibeam = (calsavikCS_IbeamSection)Section;
                    // Gives the rafter's live line load and point load at its own Spacing.
                    modFunctions.Determine_Q_rafters_ibeam(NoSections * Ibeam.EIX, NoSections * Ibeam.GAW, Span, Spacing, RoofMass, out wllu, out PQ);
                }
                else
                {
                    modFunctions.Determine_Q_rafters(Product, NoSections * ((calsavikCS_SolidSection)Section).Ixx, Span, Spacing, RoofMass, out wllu, out PQ);
                }
                // Scaled from one rafter's spacing to LoadWidth. For a rafter, LoadWidth x 1000 /
                // Spacing is 1.
                Loads.QRoof = wllu * (LoadWidth * 1000 / Spacing) * CosPitch;
                // A negative point load from Determine_Q_rafters is treated as none.
                Loads.QRoofPoint = Math.Max(PQ, 0);
                if (Snow != null && Snow.Ground_SnowLoad_Strength > 0)
                {
                    // Example: 45 degrees gives 0.8 x 15 / 30 = 0.4. From 60 degrees up, mu is 0.
                    double mu = Pitch <= 30 ? 0.8 : Math.Max(0, 0.8 * (60 - Pitch) / 30);
                    // cos^2: once because snow is on plan, and once for its component normal to
                    // the member.
                    Loads.SnowStrength = mu * Snow.Ground_SnowLoad_Strength * LoadWidth * Math.Pow(CosPitch, 2);
                    Loads.SnowServiceability = mu * Snow.Ground_SnowLoad_Serviceability * LoadWidth * Math.Pow(CosPitch, 2);
                    Loads.SubAlpine = Snow.SubAlpine;
                }
                if (Wind != null)
                {
                    // Class 'N' uses the lintel uplift coefficient; every other class uses 1.6.
                    // The serviceability wind uses the same coefficient.
                    double Cpt = Wind.WindClassChar == 'N' ? calsavikDesignITEngineering_Lintels.ROOF_UPLIFT_COEFFICIENT : 1.6;
                    Loads.WindUp = Wind.CalcWindPressureU(Cpt) * LoadWidth;
                    Loads.WindDown = Wind.CalcWindPressureU(calsavikDesignITEngineering_Lintels.ROOF_DOWN_COEFFICIENT) * LoadWidth;
                    Loads.WindServiceability = Wind.CalcWindPressureS(Cpt) * LoadWidth;
                }
                return Loads;
            }
        }
    }
}
