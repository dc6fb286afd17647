/*
 * Designs lintels, and the beams designed as lintels, from the screen inputs. Each entry point
 * reads its inputs through designITParameters. It builds one calsavikCS_BeamLoads, mostly through
 * RoofLoads, and fetches the Lintel limit object. It then runs SubABeam, or the cantilever checks
 * inline, over every solid section of the product and every number of members side by side. Each
 * trial becomes a calsavikCS_SimpleCalcResults with the lowest strength ratio, the least rigidity,
 * the reactions per load case and the bearing notes, and is appended to the caller's results list.
 * The design also sets Product.PHI from the load area before any capacity is computed. Errors are
 * rethrown as calsavikCS_Exception, carrying the method name as a trace.
 */
using System;
using System.Collections.Generic;
using solsaFen.Parameters;
using solsaFen.Results;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// Lintels over openings (and the single span verandah, underpurlin, pitching and carport beams that are designed as lintels):
    /// roof loads from the roof load width RLW, strut and girder truss point loads, and lintels cantilevering past a corner.
    /// The beam checks (AS/NZS 1170.0 combinations, AS 1720.1 / NZS 3603 strength, deflection limits) are shared with the roof and strutting beams.
    /// </summary>
    internal static class calsavikDesignITEngineering_Lintels
    {
        /// <summary>
        /// Net pressure coefficient of the roof under uplift (external suction with internal pressure), AS 4055 / AS/NZS 1170.2.
        /// </summary>
        internal const double ROOF_UPLIFT_COEFFICIENT = 1.1;
        /// <summary>
        /// Net pressure coefficient of the roof for downward wind.
        /// </summary>
        internal const double ROOF_DOWN_COEFFICIENT = 0.5;
        /// <summary>
        /// Concentrated roof live load, kN (AS/NZS 1170.1 Table 3.2).
        /// </summary>
        internal const double ROOF_POINT_LIVE_LOAD = 1.1;
        /// <summary>
        /// Allowance for the strut, underpurlin and fixings added to the roof mass of a strutted area, kg/m2.
        /// </summary>
        internal const double STRUT_MASS_ALLOWANCE = 10;

        /// <summary>
        /// The loads on a beam, as characteristic actions: uniform (kN/m) and at midspan (kN). The live load is a roof load.
        /// </summary>
        internal class calsavikCS_BeamLoads
        {
            /// <summary>
            /// Uniform dead load in kN/m from the roof mass and the wall above. SubABeam adds the
            /// members' self weight itself when IncludeSelfWeight is set. For example, 40 kg/m2
            /// over a 2 m width is 40 / 100 * 2 = 0.8 kN/m, plus the wall load.
            /// </summary>
            internal double DeadUDL;
            /// <summary>
            /// Dead point load at midspan in kN. Only SubALintelPointLoad sets it, from the strut's
            /// roof area.
            /// </summary>
            internal double DeadPoint;
            /// <summary>
            /// Roof live load in kN/m: the area-dependent pressure of RoofLiveLoadPressure times
            /// the load width.
            /// </summary>
            internal double LiveUDL;
            internal double LivePoint;
            /// <summary>
            /// When true, SubABeam adds a strength combination and a deflection check for the
            /// concentrated roof live load ROOF_POINT_LIVE_LOAD, kept apart from the uniform live
            /// load.
            /// </summary>
            internal bool RoofPointLiveLoad;
            /// <summary>
            /// Ultimate downward wind, uniform in kN/m and point in kN. It enters the combinations
            /// unfactored beside 1.2G.
            /// </summary>
            internal double WindDownUDL;
            internal double WindDownPoint;
            /// <summary>
            /// Ultimate uplift, held positive here. SubABeam negates it in the 0.9G combination, so
            /// the net load w can turn negative.
            /// </summary>
            internal double WindUpUDL;
            internal double WindUpPoint;
            /// <summary>
            /// Serviceability wind, used only for the wind deflection check.
            /// </summary>
            internal double WindServiceUDL;
            internal double WindServicePoint;
            /// <summary>
            /// Ultimate snow; when both snow values are 0 the snow combination is left out.
            /// </summary>
            internal double SnowUDL;
            internal double SnowPoint;
            /// <summary>
            /// Serviceability snow, used only for the snow deflection check with the product's snow
            /// J2.
            /// </summary>
            internal double SnowServiceUDL;
            internal double SnowServicePoint;
            /// <summary>
            /// Selects the sub-alpine or alpine snow duration factor k1 and the matching snow
            /// deflection load case.
            /// </summary>
            internal bool SubAlpineSnow;
            /// <summary>
            /// When false, SubABeam leaves the members' self weight out of G. The cantilever design
            /// always adds it.
            /// </summary>
            internal bool IncludeSelfWeight = true;
            /// <summary>
            /// Switches SubABeam to two equal continuous spans: its moment, shear and reaction
            /// coefficients change, and an internal support reaction and bearing are added.
            /// RoofLoads leaves it false.
            /// </summary>
            internal bool Continuous;
            /// <summary>
            /// Area in m2 that the capacity factor is chosen from. Twice this area under 25 m2
            /// takes PHI1, otherwise PHI2.
            /// </summary>
            internal double LoadArea;
            // the widest the members side by side may be together (mm), the wall thickness for a lintel; 0 where there is no limit
            internal double MaxBreadth;
            // the depth (mm) of the sections designed, the wind beam depth picked; 0 where every depth is designed
            internal double Depth;
            // spacing (mm) of the restraints of the top edge; 0 where the edge is restrained all along
            internal double TopRestraintSpacing;
            // spacing (mm) of the torsional restraints for bending under uplift (bottom edge in compression)
            internal double UpliftRestraintSpacing;
        }

        /// <summary>
        /// Plain lintel of span SPAN_M (m) under the uniform roof loads of RLW.
        /// </summary>
        internal static void Lintels(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            // calsavikCS_Exception gets this method added to its trace. Any other exception is
            // wrapped, so callers only ever see calsavikCS_Exception.
            try
            {
                double lrequired;
                // A span that cannot be parsed stays 0. RoofLiveLoadPressure then gives no live
                // load and LoadArea is 0.
                double.TryParse(designITParameters.ExtractParameter("SPAN_M", true), out lrequired);
                calsavikCS_BeamLoads Loads = RoofLoads(designITParameters, lrequired);
                // The Lintel limit object gives the most members side by side (SectionsCount) and
                // the deflection limits used by SubABeam.
                calsavikLimit Limit = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Lintel, Product);
                SubABeam(designITParameters, Product, AllResults, Limit, lrequired, Loads);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("Lintels");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "Lintels");
            }
        }

        /// <summary>
        /// Lintel that also carries a strut at midspan: the strut brings the roof area ROOF_AREA (m2) with the strut allowance.
        /// </summary>
        internal static void LintelsStrut(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                // All the work is in SubALintelPointLoad. This wrapper only adds the trace name
                // for errors.
                SubALintelPointLoad(designITParameters, Product, AllResults);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("LintelsStrut");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "LintelsStrut");
            }
        }

        /// <summary>
        /// Lintel over OPENING_WIDTH (m) supporting girder trusses, or a load bearing wall: it carries the roof load width of GirderRoofLoadWidth.
        /// </summary>
        internal static void LINTELGIRD(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                // The opening width (m) is the span. The roof load width comes from
                // GirderRoofLoadWidth, so the RLW input is not read on this screen.
                double lrequired = Input(designITParameters, "OPENING_WIDTH");
                calsavikCS_BeamLoads Loads = RoofLoads(designITParameters, lrequired, GirderRoofLoadWidth(designITParameters, Product, lrequired));
                calsavikLimit Limit = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Lintel, Product);
                SubABeam(designITParameters, Product, AllResults, Limit, lrequired, Loads);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("LINTELGIRD");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "LINTELGIRD");
            }
        }

        private static void SubALintelPointLoad(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            // The strut's load is a midspan point load on top of the uniform roof loads that
            // RoofLoads derives from RLW.
            double lrequired = Input(designITParameters, "SPAN_M");
            double RoofArea = Input(designITParameters, "ROOF_AREA");
            double RoofMass = GetRoofMass(designITParameters);
            calsavikCS_BeamLoads Loads = RoofLoads(designITParameters, lrequired);
            calsavikCS_WindClass Wind = designITParameters.ExtractWindParameter;
            double SnowServ, SnowStr, SnowOHServ, SnowOHStr;
            modFunctions.GetSnowValues(designITParameters.ExtractSnowParameter, out SnowServ, out SnowStr, out SnowOHServ, out SnowOHStr);

            // Strut dead load in kN. For example, a roof mass of 40 plus the allowance of 10 over
            // 4 m2 gives (40 + 10) / 100 * 4 = 2 kN.
            Loads.DeadPoint = (RoofMass + STRUT_MASS_ALLOWANCE) / 100 * RoofArea;
            // The live pressure comes from the strut's area alone. For 4 m2 that is 0.12 + 1.8 / 4
            // = 0.57 kPa, unless the limiter is higher, so 2.28 kN.
            Loads.LivePoint = RoofLiveLoadPressure(RoofArea) * RoofArea;
            // Wind uses the same net coefficients as the uniform load: 1.1 for uplift and 0.5 for
            // down. It takes the ultimate (U) pressure for strength and the service (S) pressure
            // for deflection.
            Loads.WindUpPoint = Wind.CalcWindPressureU(ROOF_UPLIFT_COEFFICIENT) * RoofArea;
            Loads.WindDownPoint = Wind.CalcWindPressureU(ROOF_DOWN_COEFFICIENT) * RoofArea;
            Loads.WindServicePoint = Wind.CalcWindPressureS(ROOF_DOWN_COEFFICIENT) * RoofArea;
            // Only the roof snow per m2 is applied to the strut area. The overhang snow values are
            // not used for the point load.
            Loads.SnowPoint = SnowStr * RoofArea;
            Loads.SnowServicePoint = SnowServ * RoofArea;
            // The strut area is added to the RLW area already in LoadArea, so both count when
            // SubABeam picks PHI1 or PHI2.
            Loads.LoadArea += RoofArea;
            calsavikLimit Limit = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Lintel, Product);
            SubABeam(designITParameters, Product, AllResults, Limit, lrequired, Loads);
        }

        /// <summary>
        /// The roof loads on a beam from its roof load width: RLW (m), OPT_ROOF_MASS_CEILING (kg/m2), the wall above (WALLLOAD),
        /// wind and snow. The rafters or trusses restrain the top edge at their spacing. A lintel is no wider than its wall (WALL_THICKNESS, mm).
        /// </summary>
        internal static calsavikCS_BeamLoads RoofLoads(calsavikDesignITParameters designITParameters, double lrequired)
        {
            double RLW;
            // A missing or unparsable RLW gives 0. Every roof term then vanishes, leaving only the
            // wall load and the overhang snow.
            double.TryParse(designITParameters.ExtractParameter("RLW", true), out RLW);
            return RoofLoads(designITParameters, lrequired, RLW);
        }

        internal static calsavikCS_BeamLoads RoofLoads(calsavikDesignITParameters designITParameters, double lrequired, double RLW)
        {
            double RoofMass = GetRoofMass(designITParameters);
            calsavikCS_WindClass Wind = designITParameters.ExtractWindParameter;
            calsavikCS_SnowLoad Snow = designITParameters.ExtractSnowParameter;
            // Must be set before GetSnowValues reads the snow object. It is false only on the
            // underpurlin, ridge beam and INTERBEAM screens, and true on all others.
            Snow.IsExternalMember = designITParameters.ScreenName != calsavikEnumScreenNames.UNDERPURLINS && designITParameters.ScreenName != calsavikEnumScreenNames.RIDGEBEAM && designITParameters.ScreenName != calsavikEnumScreenNames.INTERBEAM;
            double SnowServ, SnowStr, SnowOHServ, SnowOHStr;
            modFunctions.GetSnowValues(Snow, out SnowServ, out SnowStr, out SnowOHServ, out SnowOHStr);

            calsavikCS_BeamLoads Loads = new calsavikCS_BeamLoads();
            // Roof mass in kg/m2 divided by 100 gives the pressure in kPa, times the width in m.
            // The wall load is added per metre, unscaled.
            Loads.DeadUDL = RoofMass / 100 * RLW + designITParameters.ExtractWallParameter.WallLoad;
            // The pressure is taken on the member's whole tributary area. For a 3 m span and 2 m
            // RLW, the area is 6 m2, giving 0.12 + 1.8 / 6 = 0.42 kPa (if above the limiter) and
            // 0.84 kN/m.
            Loads.LiveUDL = RoofLiveLoadPressure(lrequired * RLW) * RLW;
            // Always set here, so every beam from RoofLoads is also checked for the concentrated
            // roof live load.
            Loads.RoofPointLiveLoad = true;
            Loads.WindUpUDL = Wind.CalcWindPressureU(ROOF_UPLIFT_COEFFICIENT) * RLW;
            Loads.WindDownUDL = Wind.CalcWindPressureU(ROOF_DOWN_COEFFICIENT) * RLW;
            Loads.WindServiceUDL = Wind.CalcWindPressureS(ROOF_DOWN_COEFFICIENT) * RLW;
            // The overhang snow is added as it stands and is not multiplied by RLW.
            Loads.SnowUDL = SnowStr * RLW + SnowOHStr;
            Loads.SnowServiceUDL = SnowServ * RLW + SnowOHServ;
            Loads.SubAlpineSnow = Snow.SubAlpine;
            // Tributary area in m2 used for the PHI choice in SubABeam. Callers may add to it.
            Loads.LoadArea = lrequired * RLW;
            // The rafters or trusses brace the top edge at their spacing. That spacing (m, found
            // from the roof mass) is converted to mm.
            Loads.TopRestraintSpacing = modFunctions.CalculateTrussSpacingFromRoofMass(RoofMass) * 1000;
            // Under uplift the bottom edge is taken as restrained only at the supports, so the
            // restraint spacing is the whole span in mm.
            Loads.UpliftRestraintSpacing = lrequired * 1000;
            // When WALL_THICKNESS is missing or unparsable, MaxBreadth is 0, and the design loops
            // then put no limit on the total breadth.
            double.TryParse(designITParameters.ExtractParameter("WALL_THICKNESS", false), out Loads.MaxBreadth);
            return Loads;
        }

        /// <summary>
        /// Roof live load (kPa) on the area A (m2) a member supports: 0.12 + 1.8 / A, not less than the roof limiter (AS/NZS 1170.1 Table 3.2).
        /// </summary>
        internal static double RoofLiveLoadPressure(double Area)
        {
            // A zero or negative area gives no live load. In SubABeam a zero LiveUDL also drops
            // the dead and live combination and the uniform live deflection check.
            if (Area <= 0)
            {
                return 0;
            }
            // The pressure falls with area. For example, 10 m2 gives 0.12 + 0.18 = 0.30 kPa, and
            // large areas tend to 0.12. It is raised to the roof limiter where that is larger.
            return Math.Max(designITLists.ROOFLIVELOADLIMITER, 0.12 + 1.8 / Area);
        }

        /// <summary>
        /// The roof load width (m) on a lintel over OpeningWidth (m), or on the jamb studs beside it, by what it supports (LINTEL_SUPPORT_TYPE):
        /// under a girder or truncated girder truss of the layout TGT_SUPPORT_TYPE or GT_SUPPORT_TYPE, the width that gives the lintel's larger
        /// end reaction (modFunctions.RoofAreaCalculator); under common rafters or trusses half their span TRUSS_SPAN with the overhang
        /// ROOF_OVERHANG (mm); under a load bearing wall half the clear span of the room LNTL_SINGLE_UPPER (m).
        /// </summary>
        internal static double GirderRoofLoadWidth(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, double OpeningWidth)
        {
            string Support = designITParameters.ExtractParameter("LINTEL_SUPPORT_TYPE", false);
            // Exact, case-sensitive text match. Any other text, including an empty one, falls
            // through to the common truss case at the end.
            if (Support == "Truncated girder truss" || Support == "Girder truss")
            {
                // A girder truss reads its layout from GT_SUPPORT_TYPE; a truncated girder truss
                // reads it from TGT_SUPPORT_TYPE.
                string Layout = designITParameters.ExtractParameter(Support == "Girder truss" ? "GT_SUPPORT_TYPE" : "TGT_SUPPORT_TYPE", true);
                // Only the opening width is converted, from m to mm. The other inputs pass in the
                // units they are entered in, and the result is used directly as the roof load
                // width in m.
                return modFunctions.RoofAreaCalculator(designITParameters, Layout, GetRoofMass(designITParameters), Input(designITParameters, "ROOF_PITCH"),
                    Input(designITParameters, "ROOF_OVERHANG"), Input(designITParameters, "TRUSS_SPACING"), OpeningWidth * 1000, Input(designITParameters, "TGT_SPAN"),
                    Input(designITParameters, "TGT_SETBACK"), Input(designITParameters, "TGT1_SPAN"), Input(designITParameters, "TGT1_SETBACK"), Input(designITParameters, "TGT2_SPAN"),
                    Input(designITParameters, "TGT2_SETBACK"), Input(designITParameters, "JAMB_SETBACK"), Input(designITParameters, "JAMB_B_SETBACK"), Input(designITParameters, "GT_OFFSET"),
                    Input(designITParameters, "GT_SPAN"), Input(designITParameters, "COMMON_TRUSS_SPAN"), Product);
            }
            if (Support == "Supporting single or upper storey load bearing walls")
            {
                // Half the room's clear span: a 4 m room gives a 2 m load width.
                return Input(designITParameters, "LNTL_SINGLE_UPPER") / 2;
            }
            // Half the truss span plus the overhang converted from mm to m. For example, an 8 m
            // span with a 600 mm overhang gives 4 + 0.6 = 4.6 m.
            return Input(designITParameters, "TRUSS_SPAN") / 2 + Input(designITParameters, "ROOF_OVERHANG") / 1000;
        }

        /// <summary>
        /// The roof mass (kg/m2): OPT_ROOF_MASS_CEILING, or the roof type ROOF_TYPE by its name, 40 for a sheet or light roof and 90 for
        /// another, as calsavikSCR_Screen.GetLinkDesignInputs takes it.
        /// </summary>
        internal static double GetRoofMass(calsavikDesignITParameters designITParameters)
        {
            string RoofType = designITParameters.ExtractParameter("ROOF_TYPE", false);
            // Without a ROOF_TYPE, the mass is entered directly. An unparsable entry gives 0
            // through Input.
            if (RoofType == "")
            {
                return Input(designITParameters, "OPT_ROOF_MASS_CEILING");
            }
            // Case-sensitive substring test: any name containing "Sheet" or "Light" gives 40, any
            // other name gives 90.
            return RoofType.Contains("Sheet") || RoofType.Contains("Light") ? 40 : 90;
        }

        /// <summary>
        /// The number the input FieldName holds; 0 where it has none.
        /// </summary>
        internal static double Input(calsavikDesignITParameters designITParameters, string FieldName)
        {
            double Value;
            // A failed parse leaves Value at 0, so missing inputs act as zero throughout this
            // class.
            double.TryParse(designITParameters.ExtractParameter(FieldName, false), out Value);
            return Value;
        }

        /// <summary>
        /// Lintel cantilevering past its support at a hip or gable corner: backspan OPENING_WIDTH (m), cantilever OH_MM (mm), roof load width RLW;
        /// the corner of the roof (a strip OH_MM wide and half of SUPPORTED_SPAN deep) bears on the end of the cantilever.
        /// </summary>
        internal static void SubALintelCantilever(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                double lrequired;
                double Overhang;
                double SupportedSpan;
                double RoofMass;
                // Failed parses leave 0. A zero overhang gives no corner load and zero cantilever
                // moments.
                double.TryParse(designITParameters.ExtractParameter("OPENING_WIDTH", true), out lrequired);
                double.TryParse(designITParameters.ExtractParameter("OH_MM", true), out Overhang);
                double.TryParse(designITParameters.ExtractParameter("SUPPORTED_SPAN", true), out SupportedSpan);
                RoofMass = GetRoofMass(designITParameters);
                // OH_MM is entered in mm; from here on the cantilever length a is in metres, like
                // the backspan.
                Overhang /= 1000;
                // Country-specific load and duration factors for the combinations below.
                calsavikCS_Factors factors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
                calsavikLimit Limit = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Lintel, Product);
                // The uniform loads cover the backspan and the cantilever together. LoadArea and
                // the uplift restraint spacing therefore use the full length L + a.
                calsavikCS_BeamLoads Loads = RoofLoads(designITParameters, lrequired + Overhang);
                calsavikCS_WindClass Wind = designITParameters.ExtractWindParameter;
                // Example: a 0.6 m overhang and a 6 m SUPPORTED_SPAN give 0.6 * 6 / 2 = 1.8 m2
                // bearing on the cantilever end.
                double CornerArea = Overhang * SupportedSpan / 2;
                // The corner dead load is the roof mass only. Unlike the strut case, it has no
                // strut allowance and no wall load.
                double PointDead = RoofMass / 100 * CornerArea;
                // The live pressure is taken on the corner and uniform areas together, then
                // applied to the corner area only.
                double PointLive = RoofLiveLoadPressure(CornerArea + Loads.LoadArea) * CornerArea;
                double PointWindUp = Wind.CalcWindPressureU(ROOF_UPLIFT_COEFFICIENT) * CornerArea;
                double PointWindDown = Wind.CalcWindPressureU(ROOF_DOWN_COEFFICIENT) * CornerArea;
                double SnowServ, SnowStr, SnowOHServ, SnowOHStr;
                modFunctions.GetSnowValues(designITParameters.ExtractSnowParameter, out SnowServ, out SnowStr, out SnowOHServ, out SnowOHStr);
                double PointSnow = SnowStr * CornerArea;
                // PHI is chosen as in SubABeam, but with the corner area included.
                if ((Loads.LoadArea + CornerArea) * 2 < 25)
                {
                    Product.PHI = Product.PHI1;
                }
                else
                {
                    Product.PHI = Product.PHI2;
                }

                // L is the backspan and a the cantilever, both in metres. The moments come out in
                // kNm because w is in kN/m and P in kN.
                double L = lrequired;
                double a = Overhang;
                foreach (calsavikCS_Section Section in Product.SizeList())
                {
                    // I-joists are not used as lintels
                    if (!(Section is calsavikCS_SolidSection))
                    {
                        continue;
                    }
                    calsavikCS_SolidSection Solid = (calsavikCS_SolidSection)Section;
                    // Breadth grows with the number of members, so once one count exceeds
                    // MaxBreadth every higher count does too, hence the break.
                    for (int intSpan = 1; intSpan <= designITParameters.GetSectionCount(Limit.SectionsCount); intSpan++)
                    {
                        if (Loads.MaxBreadth > 0 && intSpan * Section.BreadthDisplay > Loads.MaxBreadth)
                        {
                            break;
                        }
                        calsavikCS_SimpleCalcResults SectionCalcResult = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, calsavikEnumSpanType.Single, intSpan, Product, Section);
                        // The factor for several members side by side applies only to products
                        // whose K9Type is Timber; other products use 1.
                        double k9 = Product.K9Type == calsavikCS_Product.calsavikK9Type.Timber ? modFunctions.k9_for_multiple_sections_only(intSpan) : 1;
                        // Self weight is always added here, whatever IncludeSelfWeight says.
                        double G = Loads.DeadUDL + intSpan * Section.SelfWeight;
                        // Starts at 100 so that the first check always replaces it. The same holds
                        // for dblLeastRigidity.
                        double dblCapacity_Ratio = 100;
                        string strngStrengthIndicator = "";
                        double MaxReaction = 0;

                        // strength: (G factor, uniform temporary action, point temporary action, k1, uplift, name, reaction case)
                        double[] GFactor = { factors.DL_ONLY_FACTOR, factors.DL_COMBINED_DOWN_FACTOR, factors.DL_COMBINED_DOWN_FACTOR, factors.DL_WIND_UPLIFT_FACTOR, factors.DL_COMBINED_DOWN_FACTOR };
                        // The five cases in parallel arrays are dead only, dead plus live, wind
                        // down, wind uplift and snow. Live load is factored by Q_LOAD_FACTOR. Wind
                        // and snow enter unfactored, and uplift is negated.
                        double[] wTemp = { 0, factors.Q_LOAD_FACTOR * Loads.LiveUDL, Loads.WindDownUDL, -Loads.WindUpUDL, Loads.SnowUDL };
                        double[] pTemp = { 0, factors.Q_LOAD_FACTOR * PointLive, PointWindDown, -PointWindUp, PointSnow };
                        double[] k1 = { factors.DL_DURATIONFACTOR, factors.DLANDLL_ROOF_DURATION_FACTOR, factors.WIND_DURATION_FACTOR, factors.WIND_DURATION_FACTOR, Loads.SubAlpineSnow ? factors.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE : factors.DL_AND_SNOW_DURATION_FACTOR_ALPINE };
                        string[] Names = { "Dead load", "Dead and live load", "Dead and wind load", "Dead and wind load uplift", "Dead and snow load" };
                        calsavikEnumReactionLoadCase[] Cases = { calsavikEnumReactionLoadCase.DeadLoadOnly1, calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, calsavikEnumReactionLoadCase.DeadAndWindDown5, calsavikEnumReactionLoadCase.DeadAndWindUp6, calsavikEnumReactionLoadCase.DeadAndSnowLoad4 };
                        for (int i = 0; i < GFactor.Length; i++)
                        {
                            // The snow case, index 4, is skipped when there is no uniform snow,
                            // even if the corner point snow is not zero.
                            if (i == 4 && Loads.SnowUDL <= 0)
                            {
                                continue;
                            }
                            // Net factored uniform load and tip point load for this case; w is
                            // negative when uplift outweighs 0.9G.
                            double w = GFactor[i] * G + wTemp[i];
                            double P = GFactor[i] * PointDead + pTemp[i];
                            // hogging over the support: the cantilever fully loaded
                            double Mc = Math.Abs(w * a * a / 2 + P * a);
                            // Moment from the temporary action alone. rhoCALC takes it with the
                            // total moment.
                            double McTemp = Math.Abs(wTemp[i] * a * a / 2 + pTemp[i] * a);
                            // sagging in the backspan: the cantilever carrying only its dead load
                            double Ms = Math.Abs(w * L * L / 8 - GFactor[i] * (G * a * a / 2 + PointDead * a) / 2);
                            double MsTemp = Math.Abs(wTemp[i] * L * L / 8);
                            // Reaction at the support beside the cantilever, from moments about
                            // the far support. With L = 3, a = 0.6, w = 2 and P = 1: 2 * 12.96 / 6
                            // + 1 * 3.6 / 3 = 4.32 + 1.2 = 5.52 kN.
                            double RB = w * (L + a) * (L + a) / (2 * L) + P * (L + a) / L;
                            // The largest shear of three: just beside the support on the
                            // cantilever side (wa + P), just beside it on the backspan side (RB -
                            // wa - P), and the simple span value wL/2.
                            double V = Math.Max(Math.Abs(w * a + P), Math.Max(Math.Abs(RB - w * a - P), Math.Abs(w * L / 2)));
                            // Uplift is judged by the sign of the uniform load alone.
                            bool Uplift = w < 0;
                            if (Mc > 0)
                            {
                                double rho = modFunctions.rhoCALC(Product, Section, McTemp, Mc);
                                // over the support the bottom edge is in compression under gravity, the top edge under uplift
                                double Mcap = Uplift
                                    ? modFunctions.Mcapacity_singlespan_discrete_lateral_restraint(intSpan, Solid, rho, k1[i], Loads.TopRestraintSpacing, Product, k9, designITParameters.Settings)
                                    : modFunctions.Mcapacity_singlespan_discrete_lateral_restraint_tension_edge(intSpan, Solid, rho, k1[i], (L + a) * 1000, Product, k9, designITParameters.Settings);
                                // A ratio below 1 means the moment exceeds the capacity. Only the
                                // lowest ratio and its name are kept.
                                UpdateRatio(Mcap / Mc, Names[i] + " moment at cantilever support", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                            }
                            if (Ms > 0)
                            {
                                // In the backspan, gravity puts the top edge in compression,
                                // restrained at the truss spacing. Uplift puts the bottom edge in
                                // compression over the whole backspan L, in mm.
                                double rho = modFunctions.rhoCALC(Product, Section, MsTemp, Ms);
                                double Mcap = Uplift
                                    ? modFunctions.Mcapacity_singlespan_discrete_lateral_restraint_tension_edge(intSpan, Solid, rho, k1[i], L * 1000, Product, k9, designITParameters.Settings)
                                    : modFunctions.Mcapacity_singlespan_discrete_lateral_restraint(intSpan, Solid, rho, k1[i], Loads.TopRestraintSpacing, Product, k9, designITParameters.Settings);
                                UpdateRatio(Mcap / Ms, Names[i] + " moment in backspan", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                            }
                            if (V > 0)
                            {
                                // Shear capacity for this number of members at this case's k1.
                                double Vcap = modFunctions.Shear_strength_Solid_Section(k1[i], Product, intSpan, Section, designITParameters.Settings);
                                UpdateRatio(Vcap / V, Names[i] + " shear", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                            }
                            // The reaction is stored negated, under support 2. Its bearing is 0
                            // here and is filled in later by Addreactionbearings.
                            SectionCalcResult.AddReactionInformation(k1[i], -RB, Cases[i], 0, calsavikEnumSupportType.IntermediateSupport, 0);
                            // The bearing is sized from the largest reaction divided by its case's
                            // k1.
                            MaxReaction = Math.Max(MaxReaction, Math.Abs(RB) / k1[i]);
                        }

                        // stiffness: the end of the cantilever
                        bool bolRigidity_Ok = true;
                        string strngLeastLimitState = "";
                        double dblLeastRigidity = 100;
                        // Creep factor j2 for the dead load, with J6 added. j2Factor records its
                        // size against the product's plain dead load J2 and is stored with the
                        // dead load case.
                        double j2 = modFunctions.DetermineJ2DeadLoad(designITParameters, Product, Solid.BreadthEffective, designITParameters.Settings);
                        j2 = modFunctions.DetermineJ2incJ6(Product, j2, designITParameters.Settings);
                        double j2Factor = Product.J2.DeadLoad / j2;
                        // Combined stiffness of the members side by side, in the units the helpers
                        // use for E and Ixx. It is used only in the hand formulas below.
                        double EI = Product.E.X * intSpan * Solid.Ixx;
                        double amm = a * 1000;
                        double Lmm = L * 1000;
                        double rr = 0, defl = 0, limit = 0;
                        // Tip deflection under the corner dead load, converted from kN to N, with
                        // lengths in mm, against the cantilever dead load limits SO_DL_C and
                        // DL_DL_C.
                        modFunctions.Cantilever_deflection_single_span_Point_load_at_distance_from_end(Product.E.X, intSpan, Solid.Ixx, j2, Limit.SO_DL_C, Limit.DL_DL_C, 0, PointDead * 1000, Lmm, amm, ref rr, ref defl, ref limit);
                        // uniform load on both spans: the cantilever end deflects by w a (4 L a2 + 3 a3 - L3) / 24 EI
                        defl = Math.Abs(defl + j2 * G * amm * (4 * Lmm * amm * amm + 3 * Math.Pow(amm, 3) - Math.Pow(Lmm, 3)) / (24 * EI));
                        rr = limit / defl;
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.CantileverAStrength, calsavikEnumLoadCaseEquation.DeadLoad2, limit, defl, rr, j2Factor));
                        UpdateRigidity(rr, "Cantilever dead load deflection", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);

                        // A short-term live load: j2 of 1, with J6 applied.
                        double j2Live = modFunctions.DetermineJ2incJ6(Product, 1, designITParameters.Settings);
                        // The 1.1 kN concentrated roof load and the corner live load act together
                        // at the tip, against the cantilever live load limits.
                        modFunctions.Cantilever_deflection_single_span_Point_load_at_distance_from_end(Product.E.X, intSpan, Solid.Ixx, j2Live, Limit.SO_LL_C, Limit.DL_LL_C, 0, (ROOF_POINT_LIVE_LOAD + PointLive) * 1000, Lmm, amm, ref rr, ref defl, ref limit);
                        // the live load on the cantilever alone: w a3 (4 L + 3 a) / 24 EI
                        defl += j2Live * Loads.LiveUDL * Math.Pow(amm, 3) * (4 * Lmm + 3 * amm) / (24 * EI);
                        rr = limit / defl;
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.CantileverALiveLoad, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, limit, defl, rr));
                        UpdateRigidity(rr, "Cantilever live load deflection", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);

                        // the backspan under its dead load
                        double Lallow;
                        // Midspan deflection of the backspan as a simple span under the whole dead
                        // load G. Lallow is not used.
                        modFunctions.UDL_single_SPAN_deflection(true, G, Product, intSpan, Solid.Ixx, j2, Limit.Span_On_DL, Limit.Definite_Limit_DL, out Lallow, 1, L, out rr, out limit, out defl);
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.DeadLoadDeflection2, calsavikEnumLoadCaseEquation.DeadLoad2, limit, defl, rr, j2Factor));
                        UpdateRigidity(rr, "D_L_Deflection", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);

                        // Sized from the governing reaction. The same bearing is set on every
                        // stored reaction, and the factor used is 1 or 2 from the PHI picked
                        // above.
                        int Bearing = modFunctions.Bearing_singlespan(MaxReaction, intSpan, Solid.BreadthEffective, 1, Product, false, designITParameters.Settings);
                        SectionCalcResult.Addreactionbearings(Bearing, Bearing, Product.PHI == Product.PHI1 ? 1 : 2);
                        SectionCalcResult.StoreNote("Provide at least " + Bearing.ToString() + " mm bearing at the support of the cantilever");

                        // Copies the minima into the result. TableString later shows "-" when
                        // CapacityRatio is below 1.
                        SectionCalcResult.CapacityRatio = dblCapacity_Ratio;
                        SectionCalcResult.Rigidity_Ok = bolRigidity_Ok;
                        SectionCalcResult.StrengthIndicator = strngStrengthIndicator;
                        SectionCalcResult.StiffnessIndicator = strngLeastLimitState;
                        AllResults.Add(SectionCalcResult);
                    }
                }
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("SubALintelCantilever");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SubALintelCantilever");
            }
        }

        /// <summary>
        /// Designs each section of the product, 1 to the limit's number of members side by side, as a single span beam
        /// (or the first of two equal continuous spans) under the loads:
        /// strength under 1.35G, 1.2G + 1.5Q, 1.2G + Wd, 0.9G - Wu and 1.2G + Su (AS/NZS 1170.0; psi_c of roof live load is 0),
        /// deflection under G (with J2), Q, Ws and Ss, and the bearing at the supports.
        /// </summary>
        internal static void SubABeam(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults, calsavikLimit Limit, double lrequired, calsavikCS_BeamLoads Loads)
        {
            // The factors come from the country's list, as in the cantilever design.
            calsavikCS_Factors factors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
            int intFactorUsed;
            // Example: a load area of 10 m2 gives 20 < 25, so PHI1; 15 m2 gives 30, so PHI2. The
            // choice is written onto the shared Product, and intFactorUsed records it for the
            // bearings.
            if (Loads.LoadArea * 2 < 25)
            {
                Product.PHI = Product.PHI1;
                intFactorUsed = 1;
            }
            else
            {
                Product.PHI = Product.PHI2;
                intFactorUsed = 2;
            }
            // moment, end shear and reaction coefficients: single span, or two equal continuous spans (support moment wL2/8, shear 5wL/8)
            double MomentUDL = 1d / 8d;
            // A point at each midspan of two equal spans gives 3PL/16 at the internal support; a
            // single span gives PL/4 at midspan.
            double MomentPoint = Loads.Continuous ? 3d / 16d : 1d / 4d;
            double ShearUDL = Loads.Continuous ? 5d / 8d : 1d / 2d;
            double ShearPoint = Loads.Continuous ? 11d / 16d : 1d / 2d;
            // The duration factor for snow, fixed once for all sections.
            double k1Snow = Loads.SubAlpineSnow ? factors.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE : factors.DL_AND_SNOW_DURATION_FACTOR_ALPINE;

            foreach (calsavikCS_Section Section in Product.SizeList())
            {
                // I-joists are not used for lintels and beams carrying roofs and walls
                if (!(Section is calsavikCS_SolidSection) || (Loads.Depth > 0 && Section.DepthDisplay != Loads.Depth))
                {
                    continue;
                }
                calsavikCS_SolidSection Solid = (calsavikCS_SolidSection)Section;
                for (int intSpan = 1; intSpan <= designITParameters.GetSectionCount(Limit.SectionsCount); intSpan++)
                {
                    if (Loads.MaxBreadth > 0 && intSpan * Section.BreadthDisplay > Loads.MaxBreadth)
                    {
                        break;
                    }
                    // The span type records whether the two-span coefficients were used.
                    calsavikCS_SimpleCalcResults SectionCalcResult = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, Loads.Continuous ? calsavikEnumSpanType.Continuous : calsavikEnumSpanType.Single, intSpan, Product, Section);
                    double k9 = Product.K9Type == calsavikCS_Product.calsavikK9Type.Timber ? modFunctions.k9_for_multiple_sections_only(intSpan) : 1;
                    // With IncludeSelfWeight false, G is the applied dead load alone.
                    double G = Loads.DeadUDL + (Loads.IncludeSelfWeight ? intSpan * Section.SelfWeight : 0);
                    double dblCapacity_Ratio = 100;
                    string strngStrengthIndicator = "";
                    double MaxEndReaction = 0;
                    double MaxIntReaction = 0;

                    // the load combinations: G factor, temporary uniform and point actions, k1, name, reaction case
                    List<double[]> Combinations = new List<double[]>();
                    List<string> Names = new List<string>();
                    List<calsavikEnumReactionLoadCase> Cases = new List<calsavikEnumReactionLoadCase>();
                    // The dead load combination is always present, so every section has at least
                    // one strength check and one reaction.
                    Combinations.Add(new double[] { factors.DL_ONLY_FACTOR, 0, 0, factors.DL_DURATIONFACTOR });
                    Names.Add("Dead load");
                    Cases.Add(calsavikEnumReactionLoadCase.DeadLoadOnly1);
                    // Added only when some live load exists; a zero tributary area therefore skips
                    // it.
                    if (Loads.LiveUDL > 0 || Loads.LivePoint > 0)
                    {
                        Combinations.Add(new double[] { factors.DL_COMBINED_DOWN_FACTOR, factors.Q_LOAD_FACTOR * Loads.LiveUDL, factors.Q_LOAD_FACTOR * Loads.LivePoint, factors.DLANDLL_ROOF_DURATION_FACTOR });
                        Names.Add("Dead and live load");
                        Cases.Add(calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3);
                    }
                    if (Loads.RoofPointLiveLoad)
                    {
                        // The concentrated roof load acts alone, with no uniform live load, and
                        // with its own duration factor.
                        Combinations.Add(new double[] { factors.DL_COMBINED_DOWN_FACTOR, 0, factors.Q_LOAD_FACTOR * ROOF_POINT_LIVE_LOAD, factors.DLANDLL_FLOOR_POINT_DURATION_FACTOR });
                        Names.Add("Dead and live load - point load");
                        Cases.Add(calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3);
                    }
                    if (Loads.WindDownUDL > 0 || Loads.WindDownPoint > 0)
                    {
                        Combinations.Add(new double[] { factors.DL_COMBINED_DOWN_FACTOR, Loads.WindDownUDL, Loads.WindDownPoint, factors.WIND_DURATION_FACTOR });
                        Names.Add("Dead and wind load");
                        Cases.Add(calsavikEnumReactionLoadCase.DeadAndWindDown5);
                    }
                    if (Loads.WindUpUDL > 0 || Loads.WindUpPoint > 0)
                    {
                        // Uplift is negated, so w and P can be negative and the moment sign then
                        // marks uplift.
                        Combinations.Add(new double[] { factors.DL_WIND_UPLIFT_FACTOR, -Loads.WindUpUDL, -Loads.WindUpPoint, factors.WIND_DURATION_FACTOR });
                        Names.Add("Dead and wind load uplift");
                        Cases.Add(calsavikEnumReactionLoadCase.DeadAndWindUp6);
                    }
                    if (Loads.SnowUDL > 0 || Loads.SnowPoint > 0)
                    {
                        Combinations.Add(new double[] { factors.DL_COMBINED_DOWN_FACTOR, Loads.SnowUDL, Loads.SnowPoint, k1Snow });
                        Names.Add("Dead and snow load");
                        Cases.Add(calsavikEnumReactionLoadCase.DeadAndSnowLoad4);
                    }

                    // Each combination gives a moment and a shear check and one set of reactions.
                    for (int i = 0; i < Combinations.Count; i++)
                    {
                        double[] C = Combinations[i];
                        double k1 = C[3];
                        double w = C[0] * G + C[1];
                        double P = C[0] * Loads.DeadPoint + C[2];
                        // Example, single span: w = 3, P = 2, L = 4 gives 3 * 16 / 8 + 2 * 4 / 4 =
                        // 6 + 2 = 8 kNm.
                        double M = Math.Abs(MomentUDL * w * lrequired * lrequired + MomentPoint * P * lrequired);
                        double MTemp = Math.Abs(MomentUDL * C[1] * lrequired * lrequired + MomentPoint * C[2] * lrequired);
                        // For the same numbers, the single span shear is 0.5 * 3 * 4 + 0.5 * 2 = 7
                        // kN.
                        double V = Math.Abs(ShearUDL * w * lrequired + ShearPoint * P);
                        // Uses the signed moment, so the net direction decides whether the bottom
                        // edge is compressed.
                        bool Uplift = MomentUDL * w * lrequired * lrequired + MomentPoint * P * lrequired < 0;
                        if (M > 0)
                        {
                            double rho = modFunctions.rhoCALC(Product, Section, MTemp, M);
                            double Mcap;
                            // The bottom edge is in compression for a single span under uplift, or
                            // for continuous spans under gravity (hogging at the internal
                            // support). Either way the tension edge formula is used. Otherwise the
                            // top edge is the compressed one.
                            if (Uplift != Loads.Continuous)
                            {
                                // the bottom edge in compression: restrained only where the member is held against twisting
                                Mcap = modFunctions.Mcapacity_singlespan_discrete_lateral_restraint_tension_edge(intSpan, Solid, rho, k1, Loads.UpliftRestraintSpacing, Product, k9, designITParameters.Settings);
                            }
                            else if (Loads.TopRestraintSpacing > 0)
                            {
                                // The top edge is braced at TopRestraintSpacing in mm.
                                Mcap = modFunctions.Mcapacity_singlespan_discrete_lateral_restraint(intSpan, Solid, rho, k1, Loads.TopRestraintSpacing, Product, k9, designITParameters.Settings);
                            }
                            else
                            {
                                // A TopRestraintSpacing of 0 means the compression edge is held
                                // all along.
                                Mcap = modFunctions.Mcapacity_compression_edge_fully_restrained(intSpan, rho, k1, Section, Solid.Zxx, Product, k9, designITParameters.Settings);
                            }
                            UpdateRatio(Mcap / M, Names[i] + " moment", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                        }
                        if (V > 0)
                        {
                            double Vcap = modFunctions.Shear_strength_Solid_Section(k1, Product, intSpan, Section, designITParameters.Settings);
                            UpdateRatio(Vcap / V, Names[i] + " shear", ref dblCapacity_Ratio, ref strngStrengthIndicator);
                        }
                        // Example with w = 3, L = 4 and P = 2: a single span gives 6 + 1 = 7 kN;
                        // continuous spans give 4.5 + 0.625 = 5.125 kN at each end.
                        double REnd = Loads.Continuous ? 3d / 8d * w * lrequired + 5d / 16d * P : w * lrequired / 2 + P / 2;
                        // Stored negated as support 1. Bearings are filled in after the loop.
                        SectionCalcResult.AddReactionInformation(k1, -REnd, Cases[i], 0, calsavikEnumSupportType.EndSupport, 0);
                        MaxEndReaction = Math.Max(MaxEndReaction, Math.Abs(REnd) / k1);
                        if (Loads.Continuous)
                        {
                            // The same example gives an internal reaction of 5/4 * 3 * 4 + 11/8 *
                            // 2 = 15 + 2.75 = 17.75 kN.
                            double RInt = 5d / 4d * w * lrequired + 11d / 8d * P;
                            SectionCalcResult.AddReactionInformation(k1, -RInt, Cases[i], 0, calsavikEnumSupportType.IntermediateSupport, 0);
                            MaxIntReaction = Math.Max(MaxIntReaction, Math.Abs(RInt) / k1);
                        }
                    }

                    // stiffness
                    bool bolRigidity_Ok = true;
                    string strngLeastLimitState = "";
                    double dblLeastRigidity = 100;
                    // j2Factor is passed with the dead load case, as in the cantilever design.
                    double j2 = modFunctions.DetermineJ2DeadLoad(designITParameters, Product, Solid.BreadthEffective, designITParameters.Settings);
                    j2 = modFunctions.DetermineJ2incJ6(Product, j2, designITParameters.Settings);
                    double j2Factor = Product.J2.DeadLoad / j2;
                    double rr, limit, defl;
                    // The dead load deflection is skipped only when there is neither uniform nor
                    // point dead load.
                    if (G > 0 || Loads.DeadPoint > 0)
                    {
                        BeamDeflection(Product, Solid, intSpan, j2, Limit.Span_On_DL, Limit.Definite_Limit_DL, G, Loads.DeadPoint, Loads.Continuous, lrequired, out rr, out limit, out defl);
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.DeadLoadDeflection2, calsavikEnumLoadCaseEquation.DeadLoad2, limit, defl, rr, j2Factor));
                        UpdateRigidity(rr, "D_L_Deflection", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
                    }
                    // Live, wind and point loads are short-term, so j2 is 1 with J6.
                    double j2Short = modFunctions.DetermineJ2incJ6(Product, 1, designITParameters.Settings);
                    if (Loads.LiveUDL > 0 || Loads.LivePoint > 0)
                    {
                        // short term live load, psi_s = 0.7 (AS/NZS 1170.0 Table 4.1)
                        BeamDeflection(Product, Solid, intSpan, j2Short, Limit.Span_On_LL, Limit.Definite_Limit_LL, 0.7 * Loads.LiveUDL, 0.7 * Loads.LivePoint, Loads.Continuous, lrequired, out rr, out limit, out defl);
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection3, calsavikEnumLoadCaseEquation.LiveLoadUniform3, limit, defl, rr));
                        UpdateRigidity(rr, "LL_Deflection - UDL", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
                    }
                    if (Loads.RoofPointLiveLoad)
                    {
                        // The unfactored 1.1 kN concentrated load, checked on its own.
                        BeamDeflection(Product, Solid, intSpan, j2Short, Limit.Span_On_LL, Limit.Definite_Limit_LL, 0, ROOF_POINT_LIVE_LOAD, Loads.Continuous, lrequired, out rr, out limit, out defl);
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection4, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, limit, defl, rr));
                        UpdateRigidity(rr, "LL_Deflection - point", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
                    }
                    // When the limit sets no span ratio for wind, there is no wind deflection
                    // check.
                    if (Limit.Span_On_WL > 0 && (Loads.WindServiceUDL > 0 || Loads.WindServicePoint > 0))
                    {
                        BeamDeflection(Product, Solid, intSpan, j2Short, Limit.Span_On_WL, Limit.Definite_Limit_WL, Loads.WindServiceUDL, Loads.WindServicePoint, Loads.Continuous, lrequired, out rr, out limit, out defl);
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.WindLoadDeflection6, calsavikEnumLoadCaseEquation.Wind6, limit, defl, rr));
                        UpdateRigidity(rr, "Wind deflection", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
                    }
                    if (Loads.SnowServiceUDL > 0 || Loads.SnowServicePoint > 0)
                    {
                        // Snow deflection uses the product's own snow J2, with J6, instead of
                        // j2Short.
                        double j2Snow = modFunctions.DetermineJ2incJ6(Product, Product.J2.SnowLoad, designITParameters.Settings);
                        BeamDeflection(Product, Solid, intSpan, j2Snow, Limit.Span_On_LL, Limit.Definite_Limit_LL, Loads.SnowServiceUDL, Loads.SnowServicePoint, Loads.Continuous, lrequired, out rr, out limit, out defl);
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(Loads.SubAlpineSnow ? calsavikEnumLoadCases.SnowLoadDeflectionSubAlpine7 : calsavikEnumLoadCases.SnowLoadDeflectionAlpine8, Loads.SubAlpineSnow ? calsavikEnumLoadCaseEquation.SubAlpineSnow7 : calsavikEnumLoadCaseEquation.AlpineSnow8, limit, defl, rr));
                        UpdateRigidity(rr, "Snow deflection", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
                    }

                    // bearing
                    int intEndBearing = modFunctions.Bearing_singlespan(MaxEndReaction, intSpan, Solid.BreadthEffective, 1, Product, false, designITParameters.Settings);
                    int intIntBearing = 0;
                    if (Loads.Continuous)
                    {
                        intIntBearing = modFunctions.Bearing_continuousspan(MaxIntReaction, intSpan, Solid.BreadthEffective, 1, Product, false, designITParameters.Settings);
                        // Internal bearings are raised to the product's minimum, and end bearings
                        // likewise below.
                        if (intIntBearing < Product.MinimumIntBearing)
                        {
                            intIntBearing = Product.MinimumIntBearing;
                        }
                    }
                    if (intEndBearing < Product.MinimumEndBearing)
                    {
                        intEndBearing = Product.MinimumEndBearing;
                    }
                    // Overwrites the bearing on every reaction stored above: end bearing on
                    // support 1, internal bearing on support 2.
                    SectionCalcResult.Addreactionbearings(intEndBearing, intIntBearing, intFactorUsed);
                    // A single span gets one note for its end supports. Continuous spans get one
                    // "all supports" note when both bearings are equal, else two notes.
                    if (!Loads.Continuous || intEndBearing == intIntBearing)
                    {
                        SectionCalcResult.StoreNote("Provide at least " + intEndBearing.ToString() + " mm bearing at " + (Loads.Continuous ? "all" : "end") + " supports");
                    }
                    else
                    {
                        SectionCalcResult.StoreNote("Provide at least " + intEndBearing.ToString() + " mm bearing at end supports");
                        SectionCalcResult.StoreNote("Provide at least " + intIntBearing.ToString() + " mm bearing at internal supports");
                    }
                    // More than one member side by side adds the laminating note. StoreNote drops
                    // duplicate notes.
                    if (intSpan > 1)
                    {
                        SectionCalcResult.StoreNote("Nail laminate the " + intSpan.ToString() + " members together");
                    }

                    SectionCalcResult.CapacityRatio = dblCapacity_Ratio;
                    SectionCalcResult.Rigidity_Ok = bolRigidity_Ok;
                    SectionCalcResult.StrengthIndicator = strngStrengthIndicator;
                    SectionCalcResult.StiffnessIndicator = strngLeastLimitState;
                    // Glulam results also carry the GLTAA settings in force.
                    if (Product.IsGlulam())
                    {
                        SectionCalcResult.GLTAAMode = designITParameters.Settings.GLTAAMode;
                        SectionCalcResult.GLTAAServiceClass = designITParameters.Settings.GLTAAServiceClass;
                    }
                    AllCalcResults.Add(SectionCalcResult);
                }
            }
        }

        /// <summary>
        /// Deflection of a beam under a uniform load (kN/m) and a midspan point load (kN): the two add up against the one limit.
        /// </summary>
        private static void BeamDeflection(calsavikCS_Product Product, calsavikCS_SolidSection Solid, int NoSections, double j2, double SpanOnLimit, double DefiniteLimit, double wUDL, double Point, bool Continuous, double lrequired, out double Rigidity, out double DeflectionLimit, out double Deflection)
        {
            // Sums the uniform and point deflections. The helper called last sets DeflectionLimit,
            // and each helper is given the same span ratio and definite limit.
            double Lallow;
            double rr = 0;
            Deflection = 0;
            DeflectionLimit = 0;
            double defl;
            // A zero or negative load is skipped. Negative loads, such as uplift, are never passed
            // here.
            if (wUDL > 0)
            {
                if (Continuous)
                {
                    modFunctions.UDL_continuous_SPAN_deflection(wUDL, Product, NoSections, Solid.Ixx, j2, SpanOnLimit, DefiniteLimit, out Lallow, 1, lrequired, out rr, out DeflectionLimit, out defl);
                }
                else
                {
                    modFunctions.UDL_single_SPAN_deflection(true, wUDL, Product, NoSections, Solid.Ixx, j2, SpanOnLimit, DefiniteLimit, out Lallow, 1, lrequired, out rr, out DeflectionLimit, out defl);
                }
                Deflection += defl;
            }
            if (Point > 0)
            {
                // The point load is converted from kN to N, and the helper gives the simply
                // supported midspan deflection.
                modFunctions.point_single_SPAN_rigidity(Point * 1000, Product, NoSections, Solid.Ixx, j2, SpanOnLimit, DefiniteLimit, lrequired, out rr, out DeflectionLimit, out defl);
                // a midspan load on one of two continuous spans deflects 0.015 PL3/EI, 0.72 of the simply supported PL3/48EI
                Deflection += Continuous ? defl * 0.72 : defl;
            }
            // With no deflection at all, the rigidity is set to 100, so the check passes.
            Rigidity = Deflection > 0 ? DeflectionLimit / Deflection : 100;
        }

        /// <summary>
        /// Keeps the lowest ratio. On a tie the earlier indicator stays.
        /// </summary>
        internal static void UpdateRatio(double Ratio, string Indicator, ref double CapacityRatio, ref string StrengthIndicator)
        {
            if (Ratio < CapacityRatio)
            {
                CapacityRatio = Ratio;
                StrengthIndicator = Indicator;
            }
        }

        /// <summary>
        /// The least rigidity and its name are tracked as in UpdateRatio. Separately, any value
        /// below 1 clears RigidityOk, and nothing sets it back.
        /// </summary>
        internal static void UpdateRigidity(double Rigidity, string Indicator, ref double LeastRigidity, ref string StiffnessIndicator, ref bool RigidityOk)
        {
            if (Rigidity < LeastRigidity)
            {
                LeastRigidity = Rigidity;
                StiffnessIndicator = Indicator;
            }
            if (Rigidity < 1)
            {
                RigidityOk = false;
            }
        }
    }
}
