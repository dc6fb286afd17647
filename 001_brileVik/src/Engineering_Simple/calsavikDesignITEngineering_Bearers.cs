/*
 * Designs bearers, pole bearers and trimming joists. Each entry point turns the floor inputs into
 * one calsavikCS_SimpleBeamLoads set and runs every size of the product, at each allowed member
 * count, through calsavikDesignITEngineering_SimpleBeam.DesignSection, adding one result per size
 * and count to AllCalcResults. The five bearer entry points differ only in the flags they pass to
 * SubABearer: load-bearing wall, two storeys, and the minimum member count (2 for pole bearers).
 * The floor dead and live loads come from the commercial or the residential inputs, depending on
 * the calling system. Errors raised inside the design are rethrown with the method's name added as
 * a trace.
 */
using System;
using System.Collections.Generic;
using solsaFen.Parameters;
using solsaFen.Results;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// Bearers, pole bearers and trimming joists: beams under the floor joists, designed on the floor load width (FLW),
    /// with the walls, upper floor (FIRST_FLW) and roof (RLW) they carry.
    /// </summary>
    internal static partial class calsavikDesignITEngineering_Flooring
    {
        #region Bearers

        /// <summary>
        /// Bearer (or trimming beam) carrying a floor only: SPAN_M, FLW, JOIST_SPACING, FLOORDL and FLOORLL (COMM_DEAD_LOAD, COMM_LIVE_LOAD for commercial floors).
        /// </summary>
        internal static void BearerNoLoad(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            SubABearer(designITParameters, Product, AllCalcResults, false, false, 1);
        }

        /// <summary>
        /// Bearer carrying a floor and a single storey load-bearing wall with its roof: adds RLW, OPT_ROOF_MASS_CEILING, the wall (WALLLOAD, WALLHEIGHT, WALLMASS), wind and snow.
        /// </summary>
        internal static void BearerLoadBearing(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            SubABearer(designITParameters, Product, AllCalcResults, true, false, 1);
        }

        /// <summary>
        /// Bearer under two storeys: adds the upper floor (FIRST_FLW) and the wall of each storey.
        /// </summary>
        internal static void BearerLoadBearingTwoStorey(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            SubABearer(designITParameters, Product, AllCalcResults, true, true, 1);
        }

        /// <summary>
        /// Pole bearer: a pair of members bolted either side of the poles, carrying a floor only.
        /// </summary>
        internal static void PoleBearerNoLoad(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            SubABearer(designITParameters, Product, AllCalcResults, false, false, 2);
        }

        /// <summary>
        /// Pole bearer carrying a floor and a single storey load-bearing wall with its roof.
        /// </summary>
        internal static void PoleBearerLoadBearing(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            SubABearer(designITParameters, Product, AllCalcResults, true, false, 2);
        }

        private static void SubABearer(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults, bool LoadBearing, bool TwoStorey, int MinimumSections)
        {
            // The span-table check sits before the try, so its exception leaves without the trace
            // that the catch blocks add.
            if (designITParameters.CALSAVIKSpecialOptions != null && designITParameters.CALSAVIKSpecialOptions.CALSAVIKOption_RunSpanTables)
            {
                throw new calsavikCS_ExceptionMessageOnly("Tables not implemented for this screen");
            }
            try
            {
                double Span;
                double FLW;
                double FirstFLW = 0;
                double JoistSpacing;
                // A missing or unreadable span leaves Span at 0, which the check below rejects. A
                // missing FLW gives no error; it leaves every floor term at zero.
                double.TryParse(designITParameters.ExtractParameter("SPAN_M"), out Span);
                double.TryParse(designITParameters.ExtractParameter("FLW"), out FLW);
                // The joist spacing falls back to 600 mm when it is absent, unreadable, zero or
                // negative.
                if (!double.TryParse(designITParameters.ExtractParameter("JOIST_SPACING", false), out JoistSpacing) || JoistSpacing <= 0)
                {
                    JoistSpacing = DEFAULT_JOIST_SPACING;
                }
                // Both floor loads are read before the span check, so a failure in either surfaces
                // before the span message.
                double FloorDeadLoad = GetFloorDeadLoad(designITParameters);
                calsavikCS_LiveLoad FloorLiveLoad = GetFloorLiveLoad(designITParameters);
                if (Span <= 0)
                {
                    throw new calsavikCS_ExceptionMessageOnly("Please enter a span greater than zero");
                }

                calsavikCS_SimpleBeamLoads Loads = new calsavikCS_SimpleBeamLoads();
                Loads.ShiS = FloorLiveLoad.ShiS;
                Loads.ShiL = FloorLiveLoad.ShiL;
                // The top restraint is the joist spacing in mm, including the 600 default.
                Loads.TopRestraint = JoistSpacing;
                // The floor dead load is scaled by /100 and taken over the load width, plus a
                // joist self-weight allowance that grows with the square of FLW. Example: FLOORDL
                // 40 and FLW 3 give 40/100*3 + 0.025*9 = 1.2 + 0.225 = 1.425.
                Loads.G = FloorDeadLoad / 100 * FLW + JOIST_WEIGHT_ALLOWANCE * Math.Pow(FLW, 2);
                // The live UDL is taken over the same width. Example: 1.5 × FLW 3 = 4.5.
                Loads.QFloor = FloorLiveLoad.UDL * FLW;
                Loads.QFloorPoint = FloorLiveLoad.PointLoad;
                // Example: FLW 3 m over a span of 2.4 m gives a loaded area of 7.2.
                Loads.LoadedArea = FLW * Span;
                if (TwoStorey)
                {
                    // The upper floor uses the same dead and live loads as the lower one, with its
                    // own load width. If FIRST_FLW is missing, it adds nothing.
                    double.TryParse(designITParameters.ExtractParameter("FIRST_FLW"), out FirstFLW);
                    Loads.G += FloorDeadLoad / 100 * FirstFLW + JOIST_WEIGHT_ALLOWANCE * Math.Pow(FirstFLW, 2);
                    Loads.QFloor += FloorLiveLoad.UDL * FirstFLW;
                    Loads.LoadedArea += FirstFLW * Span;
                }
                if (LoadBearing)
                {
                    double RLW;
                    double RoofMass;
                    double.TryParse(designITParameters.ExtractParameter("RLW"), out RLW);
                    double.TryParse(designITParameters.ExtractParameter("OPT_ROOF_MASS_CEILING"), out RoofMass);
                    double WallLoad = designITParameters.ExtractWallParameter.WallLoad;
                    // One wall per storey, so a two-storey bearer carries WallLoad twice.
                    Loads.G += TwoStorey ? 2 * WallLoad : WallLoad;
                    // The roof, wind and snow terms are added by the shared beam routine to the
                    // same Loads object that the floor terms went into.
                    calsavikDesignITEngineering_SimpleBeam.AddRoofLoads(Loads, RLW, RoofMass, Span, designITParameters.ExtractWindParameter, designITParameters.ExtractSnowParameter);
                }

                calsavikLimit Limits;
                // Commercial screens design against the BearerCommercial limits and residential
                // screens against the Bearer limits. The same test picks the installation note
                // below.
                if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                {
                    Limits = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.BearerCommercial, Product);
                }
                else
                {
                    Limits = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Bearer, Product);
                }
                bool Continuous = designITParameters.Spantype == calsavikEnumSpanType.Continuous;
                // The upper bound is raised to MinimumSections, so a pole bearer is always tried
                // with 2 members. Example: if GetSectionCount returns 1 and the minimum is 2, the
                // loop runs once, with 2 members.
                int MaximumSections = Math.Max(MinimumSections, designITParameters.GetSectionCount(Limits.SectionsCount));
                foreach (calsavikCS_Section Section in Product.SizeList())
                {
                    // Each size gets one result per member count. Example: 5 sizes with counts
                    // 1..3 give 15 results.
                    for (int NoSections = MinimumSections; NoSections <= MaximumSections; NoSections++)
                    {
                        calsavikCS_SimpleCalcResults CalcResult = calsavikDesignITEngineering_SimpleBeam.DesignSection(designITParameters, Product, Section, NoSections, Continuous, Span, Loads, Limits);
                        // For pole bearers the bolting note replaces the nail-laminating note. The
                        // commercial installation note is added on top of either.
                        if (MinimumSections == 2)
                        {
                            CalcResult.StoreNote("Bolt one member of the pole bearer to each side of the poles");
                        }
                        else if (NoSections > 1)
                        {
                            CalcResult.StoreNote("Nail laminate the " + NoSections.ToString() + " members together");
                        }
                        if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                        {
                            CalcResult.StoreNote("ID=INSTALLATION_COMMERCIAL");
                        }
                        AllCalcResults.Add(CalcResult);
                    }
                }
            }
            catch (calsavikCS_Exception ex)
            {
                // Exceptions of the program's own type keep their object and gain the method name.
                // Any other exception is wrapped with it.
                throw ex.AddTrace("SubABearer");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SubABearer");
            }
        }

        #endregion

        #region Trimming joist

        /// <summary>
        /// Trimming joist: the joist beside a floor opening that carries the trimmer. Inputs SPAN_M (trimming joist span), FLW (m, the width
        /// of floor it carries, the trimmer's share included), FLOORDL and FLOORLL.
        /// </summary>
        internal static void SubATRJOIST(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            // As in SubABearer, the span-table exception is thrown outside the try, so it carries
            // no trace.
            if (designITParameters.CALSAVIKSpecialOptions != null && designITParameters.CALSAVIKSpecialOptions.CALSAVIKOption_RunSpanTables)
            {
                throw new calsavikCS_ExceptionMessageOnly("Tables not implemented for this screen");
            }
            try
            {
                double Span;
                double LoadWidth;
                double.TryParse(designITParameters.ExtractParameter("SPAN_M"), out Span);
                // FLW here is the whole floor width the trimming joist carries. A missing value
                // leaves all the floor loads at zero.
                double.TryParse(designITParameters.ExtractParameter("FLW"), out LoadWidth);
                double FloorDeadLoad = GetFloorDeadLoad(designITParameters);
                calsavikCS_LiveLoad FloorLiveLoad = GetFloorLiveLoad(designITParameters);
                if (Span <= 0)
                {
                    throw new calsavikCS_ExceptionMessageOnly("Please enter a span greater than zero");
                }

                calsavikCS_SimpleBeamLoads Loads = new calsavikCS_SimpleBeamLoads();
                Loads.ShiS = FloorLiveLoad.ShiS;
                Loads.ShiL = FloorLiveLoad.ShiL;
                // Unlike a bearer, the trimming joist is designed with no top restraint spacing.
                Loads.TopRestraint = 0;
                // No joist self-weight allowance is added here, unlike in SubABearer.
                Loads.G = FloorDeadLoad / 100 * LoadWidth;
                Loads.QFloor = FloorLiveLoad.UDL * LoadWidth;
                Loads.QFloorPoint = FloorLiveLoad.PointLoad;
                Loads.LoadedArea = LoadWidth * Span;

                // The joist is checked against the Floor limits whatever the calling system, and
                // no commercial note is added.
                calsavikLimit Limits = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Floor, Product);
                // This count is not raised to a minimum, so if GetSectionCount returns less than 1
                // the loop adds no results.
                int MaximumSections = designITParameters.GetSectionCount(Limits.SectionsCount);
                foreach (calsavikCS_Section Section in Product.SizeList())
                {
                    for (int NoSections = 1; NoSections <= MaximumSections; NoSections++)
                    {
                        // The joist is always designed as a single span (Continuous is false).
                        calsavikCS_SimpleCalcResults CalcResult = calsavikDesignITEngineering_SimpleBeam.DesignSection(designITParameters, Product, Section, NoSections, false, Span, Loads, Limits);
                        if (NoSections > 1)
                        {
                            CalcResult.StoreNote("Nail laminate the " + NoSections.ToString() + " members together");
                        }
                        AllCalcResults.Add(CalcResult);
                    }
                }
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("SubATRJOIST");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SubATRJOIST");
            }
        }

        #endregion

        /// <summary>
        /// Shared by SubABearer and SubAFJLBW as the spacing in mm when JOIST_SPACING is not a
        /// positive number.
        /// </summary>
        private const double DEFAULT_JOIST_SPACING = 600;
        /// <summary>kN/m per m2 of load width: the floor joists' own weight, growing with their span</summary>
        private const double JOIST_WEIGHT_ALLOWANCE = 0.025;

        /// <summary>
        /// Commercial screens read COMM_DEAD_LOAD and others read FLOORDL. A missing or unreadable
        /// value gives 0.
        /// </summary>
        private static double GetFloorDeadLoad(calsavikDesignITParameters designITParameters)
        {
            double FloorDeadLoad;
            if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
            {
                double.TryParse(designITParameters.ExtractParameter("COMM_DEAD_LOAD"), out FloorDeadLoad);
            }
            else
            {
                double.TryParse(designITParameters.ExtractParameter("FLOORDL"), out FloorDeadLoad);
            }
            return FloorDeadLoad;
        }

        /// <summary>
        /// The live load input holds a key into the live load list of the design's country. That
        /// list entry supplies the UDL, the point load and the ShiS/ShiL factors.
        /// </summary>
        private static calsavikCS_LiveLoad GetFloorLiveLoad(calsavikDesignITParameters designITParameters)
        {
            string key;
            if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
            {
                key = designITParameters.ExtractParameter("COMM_LIVE_LOAD");
            }
            else
            {
                key = designITParameters.ExtractParameter("FLOORLL");
            }
            // The selected text is used directly as the lookup key.
            return designITLists.VARIOUSLISTS.GetLiveLoadList(designITParameters.Country)[key];
        }
    }
}
