/*
 * Designs floor joists, for a single span and for a joist running under a load-bearing wall,
 * single span or continuous. Each path builds a calsavikCS_SimpleBeamLoads set for one joist's
 * strip of floor, with the spacing in mm divided by 1000, and runs each section through the shared
 * DesignSection. The single span path then appends its own dynamic and concentrated load
 * deflection cases through AddServiceability. That helper updates the result's stiffness indicator
 * and rigidity flag. Both paths add the installation or detail notes of AddFloorJoistNotes before
 * storing each result. This code shares DEFAULT_JOIST_SPACING with the bearer designs of the same
 * partial class.
 */
using System;
using System.Collections.Generic;
using solsaFen.Parameters;
using solsaFen.Results;

namespace solsaFen.Engineering_Simple
{
    internal static partial class calsavikDesignITEngineering_Flooring
    {
        #region Single span floor joist

        /// <summary>
        /// Single span floor joist: the single span twin of SubAFloorC. Strength for 1.35G, 1.2G+1.5Q and the concentrated live load;
        /// dead, live, dynamic (1 kN at midspan) and concentrated load deflections; bearing.
        /// </summary>
        internal static void SubAFloor(double lrequired, double reqSpacing, double FloorDeadLoad, bool CeilingAttached, bool WaterProofDeck, calsavikCS_LiveLoad FloorLiveLoad, calsavikLimit Limit, calsavikDesignITParameters designITParameters, calsavikCS_Product Product, List<calsavikCS_Section> SizeList, calsavikColl_CalcResults_AllSimple AllCalcResults, int SectionOverride)
        {
            try
            {
                int intMinimunSpans;
                int intMaximumSpans;
                // A SectionOverride above 1 fixes the member count to exactly that value.
                // Otherwise counts run from 1 to GetSectionCount(1). Despite its name, intSpan is
                // passed to DesignSection as the member count.
                if (SectionOverride > 1)
                {
                    intMinimunSpans = SectionOverride;
                    intMaximumSpans = SectionOverride;
                }
                else
                {
                    intMinimunSpans = 1;
                    intMaximumSpans = designITParameters.GetSectionCount(1);
                }

                calsavikCS_SimpleBeamLoads Loads = new calsavikCS_SimpleBeamLoads();
                Loads.ShiS = FloorLiveLoad.ShiS;
                Loads.ShiL = FloorLiveLoad.ShiL;
                // The dead load per joist is the floor load scaled by /100 times the spacing in
                // metres. Example: 40 at 450 mm gives 0.4 × 0.45 = 0.18.
                Loads.G = FloorDeadLoad / 100 * reqSpacing / 1000;
                Loads.QFloor = FloorLiveLoad.UDL * reqSpacing / 1000;
                Loads.QFloorPoint = FloorLiveLoad.PointLoad;
                Loads.TopRestraint = 0;
                // Only this path passes the ceiling option on as bottom restraint.
                Loads.BottomRestrained = CeilingAttached;
                // Example: a 4.2 m span at 450 mm spacing gives 4.2 × 0.45 = 1.89.
                Loads.LoadedArea = lrequired * reqSpacing / 1000;

                foreach (calsavikCS_Section Section in SizeList)
                {
                    for (int intSpan = intMinimunSpans; intSpan <= intMaximumSpans; intSpan++)
                    {
                        calsavikCS_SimpleCalcResults SectionCalcResult = calsavikDesignITEngineering_SimpleBeam.DesignSection(designITParameters, Product, Section, intSpan, false, lrequired, Loads, Limit);
                        // The J2 factor depends only on the product and the settings, so it is the
                        // same for every section and member count.
                        double dblJ2Short = modFunctions.DetermineJ2incJ6(Product, 1, designITParameters.Settings);

                        // floor vibration: 1 kN at midspan
                        double dblDynamic = dblJ2Short * calsavikDesignITEngineering_SimpleBeam.PointDeflection(Product, Section, intSpan, lrequired, 1, lrequired / 2);
                        // The ratio is limit divided by deflection. Example: a limit of 2 against
                        // a deflection of 1.6 gives 1.25, which passes. A value under 1 fails the
                        // rigidity check.
                        AddServiceability(SectionCalcResult, new calsavikCS_LoadCase(calsavikEnumLoadCases.DynamicDeflection5, calsavikEnumLoadCaseEquation.FloorFlexibility5, Limit.DynamicDeflectionLimit, dblDynamic, Limit.DynamicDeflectionLimit / dblDynamic), "Dynamic Deflection");

                        // The concentrated load case is added only when the factored point load
                        // exceeds 1.8. Example: 0.7 × 1.8 = 1.26 is skipped, while 1.0 × 2.7 = 2.7
                        // is checked at midspan.
                        if (FloorLiveLoad.ShiSConcentrated * FloorLiveLoad.PointLoad > 1.8)
                        {
                            double dblPoint = dblJ2Short * calsavikDesignITEngineering_SimpleBeam.PointDeflection(Product, Section, intSpan, lrequired, FloorLiveLoad.ShiSConcentrated * FloorLiveLoad.PointLoad, lrequired / 2);
                            // The limit is worked out from the span together with the Limit's span
                            // ratio and definite limit for the point live load.
                            double dblLimit = calsavikDesignITEngineering_SimpleBeam.DeflectionLimit(lrequired, Limit.Span_On_LLPoint, Limit.Definite_Limit_LLPoint);
                            AddServiceability(SectionCalcResult, new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection4, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, dblLimit, dblPoint, dblLimit / dblPoint), "Concentrated point load serviceability");
                        }

                        AddFloorJoistNotes(designITParameters, Section, SectionCalcResult);
                        // The deck note is handled after the installation notes and before the
                        // result is stored.
                        HandleDeckJoistNote(WaterProofDeck, designITParameters, SectionCalcResult);
                        AllCalcResults.Add(SectionCalcResult);
                    }
                }
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("SubAFloor");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SubAFloor");
            }
        }

        #endregion

        #region Floor joist parallel to a load-bearing wall

        /// <summary>
        /// Single span floor joist under (and parallel to) a load-bearing wall: its floor strip (JOIST_SPACING), the wall and the roof and ceiling of RLW.
        /// </summary>
        internal static void SubAFJLBWS(double lrequired, double RLW, double CeilingDeadLoad, double FloorDeadLoad, calsavikCS_LiveLoad FloorLiveLoad, double WallLoad, calsavikLimit Limit, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass WindLoad, calsavikDesignITParameters designITParameters, calsavikCS_Product Product, List<calsavikCS_ProductAndSection> SectionList, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            // The product travels in each SectionList entry, so every section can belong to a
            // different product.
            SubAFJLBW(false, lrequired, RLW, CeilingDeadLoad, FloorDeadLoad, FloorLiveLoad, WallLoad, Limit, SnowLoad, WindLoad, designITParameters, SectionList, AllCalcResults);
        }

        /// <summary>
        /// Floor joist continuous over two spans under (and parallel to) a load-bearing wall.
        /// </summary>
        internal static void SubAFJLBWC(double lrequired, double RLW, double CeilingDeadLoad, double FloorDeadLoad, calsavikCS_LiveLoad FloorLiveLoad, double WallLoad, calsavikLimit Limit, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass WindLoad, calsavikDesignITParameters designITParameters, calsavikCS_Product Product, List<calsavikCS_ProductAndSection> SectionList, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            SubAFJLBW(true, lrequired, RLW, CeilingDeadLoad, FloorDeadLoad, FloorLiveLoad, WallLoad, Limit, SnowLoad, WindLoad, designITParameters, SectionList, AllCalcResults);
        }

        private static void SubAFJLBW(bool Continuous, double lrequired, double RLW, double CeilingDeadLoad, double FloorDeadLoad, calsavikCS_LiveLoad FloorLiveLoad, double WallLoad, calsavikLimit Limit, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass WindLoad, calsavikDesignITParameters designITParameters, List<calsavikCS_ProductAndSection> SectionList, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            try
            {
                double JoistSpacing;
                // The wall joist's floor strip is one joist spacing wide, falling back to 600 mm
                // like the bearers.
                if (!double.TryParse(designITParameters.ExtractParameter("JOIST_SPACING", false), out JoistSpacing) || JoistSpacing <= 0)
                {
                    JoistSpacing = DEFAULT_JOIST_SPACING;
                }
                calsavikCS_SimpleBeamLoads Loads = new calsavikCS_SimpleBeamLoads();
                Loads.ShiS = FloorLiveLoad.ShiS;
                Loads.ShiL = FloorLiveLoad.ShiL;
                // The whole wall load sits on this joist on top of its floor strip. Example: 40 at
                // 600 mm gives 0.24 + WallLoad.
                Loads.G = FloorDeadLoad / 100 * JoistSpacing / 1000 + WallLoad;
                Loads.QFloor = FloorLiveLoad.UDL * JoistSpacing / 1000;
                Loads.QFloorPoint = FloorLiveLoad.PointLoad;
                Loads.TopRestraint = 0;
                Loads.LoadedArea = lrequired * JoistSpacing / 1000;
                // The ceiling dead load is passed where the bearers pass the roof mass, so the
                // roof terms follow this joist's span.
                calsavikDesignITEngineering_SimpleBeam.AddRoofLoads(Loads, RLW, CeilingDeadLoad, lrequired, WindLoad, SnowLoad);

                foreach (calsavikCS_ProductAndSection PS in SectionList)
                {
                    // The member count and the continuity come from each list entry and the
                    // wrapper's flag, not from a loop.
                    calsavikCS_SimpleCalcResults SectionCalcResult = calsavikDesignITEngineering_SimpleBeam.DesignSection(designITParameters, PS.Product, PS.Section, PS.NumSections, Continuous, lrequired, Loads, Limit);
                    AddFloorJoistNotes(designITParameters, PS.Section, SectionCalcResult);
                    if (PS.NumSections > 1)
                    {
                        SectionCalcResult.StoreNote("Nail laminate the " + PS.NumSections.ToString() + " joists together under the wall");
                    }
                    AllCalcResults.Add(SectionCalcResult);
                }
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("SubAFJLBW");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SubAFJLBW");
            }
        }

        #endregion

        /// <summary>
        /// Adds a serviceability load case checked outside the beam design, keeping the least rigidity as the stiffness indicator.
        /// </summary>
        private static void AddServiceability(calsavikCS_SimpleCalcResults CalcResult, calsavikCS_LoadCase LoadCase, string LimitState)
        {
            // The search starts at 999, so when the result has no load cases yet, any new case
            // below 999 becomes the stiffness indicator.
            double dblLeast = 999;
            foreach (calsavikCS_LoadCase item in CalcResult.LoadCaseCollection)
            {
                dblLeast = Math.Min(dblLeast, item.RR);
            }
            // The least ratio is taken before the new case is added, so the comparison below is
            // against the cases already present.
            CalcResult.LoadCaseCollection.Add(LoadCase);
            if (LoadCase.RR < dblLeast)
            {
                // Example: existing ratios 1.4 and 1.1 with a new 0.9 make this case the indicator
                // and fail rigidity. A new 1.2 changes neither.
                CalcResult.StiffnessIndicator = LimitState;
            }
            if (LoadCase.RR < 1)
            {
                // Rigidity_Ok is only cleared here, never set back to true.
                CalcResult.Rigidity_Ok = false;
            }
        }

        private static void AddFloorJoistNotes(calsavikDesignITParameters designITParameters, calsavikCS_Section Section, calsavikCS_SimpleCalcResults SectionCalcResult)
        {
            // Commercial results get only the commercial installation note. The return skips the
            // product-specific notes.
            if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
            {
                SectionCalcResult.StoreNote("ID=INSTALLATION_COMMERCIAL");
                return;
            }
            if (Section is calsavikCS_IbeamSection)
            {
                // I-beam sections get the installation note for their country, and no depth-ratio
                // note.
                SectionCalcResult.StoreNote(designITParameters.Country == calsavikEnumCountry.NewZealand ? "ID=HYJOIST_INSTALLATIONNZ" : "ID=HYJOIST_INSTALLATION");
            }
            else if (Section.DepthDisplay / Section.BreadthDisplay > 4)
            {
                SectionCalcResult.StoreNote("ID=DETAILH21");
            }
        }
    }
}
