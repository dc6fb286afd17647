/*
 * Runs floor joist designs either as a single design over a product's sizes or as span tables. One
 * entry point serves the floor, deck and commercial screens; the other adds wall, ceiling, wind
 * and snow inputs. Each reads its inputs by key from designITParameters and selects limits and a
 * live load. It then hands the work to the single-span or continuous routine chosen by Spantype.
 * In table mode each section is searched in 0.1 span steps for the longest passing span, and the
 * floor path then searches overhangs in 100 mm steps through ProcessTableOverhang.
 */
using System;
using System.Collections.Generic;
using solsaFen.Members;
using solsaFen.Matrix;
using solsaFen.Parameters;

namespace solsaFen.Engineering_Simple
{
    internal static partial class calsavikDesignITEngineering_Flooring
    {

        #region Floor Joist

        /// <summary>
        /// Deck screens read span, dead load and the waterproofing flag from their own keys. The
        /// edge-joist screen ignores user spacing and live load: it uses a spacing of 500 and the
        /// entry at index 2 of the country's live load list.
        /// </summary>
        internal static void FloorJoistNoLoad(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            // `|` binds tighter than `&&`, so this throws in table mode when the screen is either
            // of the two deck screens.
            if (designITParameters.CALSAVIKSpecialOptions.CALSAVIKOption_RunSpanTables && designITParameters.ScreenName == calsavikEnumScreenNames.DECKJOIST | designITParameters.ScreenName == calsavikEnumScreenNames.DECK_EDGE_JOISTS)
            {
                throw new calsavikCS_ExceptionMessageOnly("Tables not implemented for this screen");
            }
            calsavikCS_LiveLoad selectedLiveLoad;
            double FloorDeadLoad = 0;
            double Span;
            double origSpan;
            string selectedLiveLoadkey = "";
            double Spacing;
            bool ceilingAttached = false;
            bool waterProof = false;

            if (designITParameters.ScreenIsDeck())
            {
                // double.TryParse leaves 0 in the out value when the text does not parse, so a
                // missing span or load becomes 0.
                double.TryParse(designITParameters.ExtractParameter("SPAN_M"), out Span);
                origSpan = Span;
                double.TryParse(designITParameters.ExtractParameter("FLOORDL"), out FloorDeadLoad);
                if (designITParameters.ScreenName == calsavikEnumScreenNames.DECKJOIST)
                {
                    double.TryParse(designITParameters.ExtractParameter("JOIST_SPACING"), out Spacing);
                    selectedLiveLoadkey = designITParameters.ExtractParameter("FLOORLL");
                    selectedLiveLoad = designITLists.VARIOUSLISTS.GetLiveLoadList(designITParameters.Country)[selectedLiveLoadkey];
                }
                else // DECK_EDGE_JOISTS
                {
                    selectedLiveLoad = designITLists.VARIOUSLISTS.GetLiveLoadList(designITParameters.Country)[2];

                    Spacing = 500;
                }
                bool.TryParse(designITParameters.ExtractParameter("WATERPROOF_DECK"), out waterProof);
            }
            else // Floor joists or Floor Joist Commercial
            {
                double.TryParse(designITParameters.ExtractParameter("SPAN_M"), out Span);
                origSpan = Span;
                double.TryParse(designITParameters.ExtractParameter("JOIST_SPACING"), out Spacing);
                // The commercial system uses its own load keys and never reads the ceiling flag,
                // so ceilingAttached stays false there.
                if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                {
                    double.TryParse(designITParameters.ExtractParameter("COMM_DEAD_LOAD"), out FloorDeadLoad);
                    selectedLiveLoadkey = designITParameters.ExtractParameter("COMM_LIVE_LOAD");
                }
                else
                {
                    // possible to calculate floor joists without a ceiling
                    bool.TryParse(designITParameters.ExtractParameter("CEILING_ATTACHED_CHK"), out ceilingAttached);
                    double.TryParse(designITParameters.ExtractParameter("FLOORDL"), out FloorDeadLoad);
                    selectedLiveLoadkey = designITParameters.ExtractParameter("FLOORLL");
                }
                selectedLiveLoad = designITLists.VARIOUSLISTS.GetLiveLoadList(designITParameters.Country)[selectedLiveLoadkey];
            }

            calsavikLimit Limits;
            if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
            {
                Limits = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.FloorCommercial, Product);
            }
            else
            {
                Limits = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Floor, Product);
            }
            List<calsavikCS_Section> thisProductSectionList = new List<calsavikCS_Section>();
            int sectionCount = 1;
            int.TryParse(designITParameters.ExtractParameter("SECTION_OVERRIDE", false), out sectionCount);
            if (!designITParameters.CALSAVIKSpecialOptions.CALSAVIKOption_RunSpanTables)
            {
                // Normal mode: the whole size list goes to SubAFloor (single span) or SubAFloorC
                // (continuous), which write straight into AllCalcResults.
                thisProductSectionList = Product.SizeList();
                if (designITParameters.Spantype == calsavikEnumSpanType.Single)
                {
                    SubAFloor(Span, Spacing, FloorDeadLoad, ceilingAttached, waterProof, selectedLiveLoad, Limits, designITParameters, Product, thisProductSectionList, AllCalcResults, sectionCount);
                }
                else
                {
                    SubAFloorC(Span, Spacing, FloorDeadLoad, ceilingAttached, waterProof, selectedLiveLoad, Limits, designITParameters, Product, thisProductSectionList, AllCalcResults, sectionCount);
                }
            }
            else
            {
                double absOldDeflectionX = 0;
                double absOldCapacity = 0;
                double absDeflectionX = 0;
                double absCapacity = 0;

                // The first row holds the six spacing column headers; every later row is one
                // section, with one entry appended per spacing in the order of tableSpacings.
                calsavikCS_SimpleCalcResults tableResults = new calsavikCS_SimpleCalcResults();
                tableResults.TempStore = "300 c/c,360 c/c,400 c/c,450 c/c,480 c/c,600 c/c";
                AllCalcResults.Add(tableResults);
                List<int> tableSpacings = new List<int>() { 300, 360, 400, 450, 480, 600 };
                foreach (calsavikCS_Section secSize in Product.SizeList())
                {
                    // A one-item list makes each routine design only this section, so
                    // goodResults[0] belongs to it.
                    thisProductSectionList = new List<calsavikCS_Section>();
                    //only run each secSize once;
                    thisProductSectionList.Add(secSize);
                    tableResults = new calsavikCS_SimpleCalcResults();
                    // Span is not reset between spacings or sections, so each search starts from
                    // the span found by the previous one.
                    foreach (int spac in tableSpacings)
                    {
                        calsavikColl_CalcResults_AllSimple goodResults = null;
                        calsavikColl_CalcResults_AllSimple oldResults = null;
                        bool jumpOutOfLoop = false;
                        // Searches for the longest span at which both ratios exceed 1. A pass
                        // saves the results and adds 0.1. A fail subtracts 0.1, and if the
                        // previous step passed, the saved results are restored and the loop ends.
                        // Example from 4.0: 4.0 and 4.1 pass, 4.2 fails, so Span returns to 4.1
                        // with the 4.1 results.
                        do
                        {
                            goodResults = new calsavikColl_CalcResults_AllSimple();
                            if (designITParameters.Spantype == calsavikEnumSpanType.Single)
                            {
                                SubAFloor(Span, spac, FloorDeadLoad, ceilingAttached, waterProof, selectedLiveLoad, Limits, designITParameters, Product, thisProductSectionList, goodResults, 1);
                            }
                            else
                            {
                                SubAFloorC(Span, spac, FloorDeadLoad, ceilingAttached, waterProof, selectedLiveLoad, Limits, designITParameters, Product, thisProductSectionList, goodResults, 1);
                            }

                            // The search treats values above 1 as a pass, and `|` fails the step
                            // when either ratio is 1 or below.
                            absDeflectionX = goodResults[0].RigidityRatioSpansAndOH();
                            absCapacity = goodResults[0].CapacityRatio;
                            if (absDeflectionX <= 1 | absCapacity <= 1)
                            {
                                // The absOld values are declared outside both loops and carry over
                                // from one search to the next.
                                if ((absOldDeflectionX > 1) & (absOldCapacity > 1))
                                {
                                    Span -= .1;
                                    // Reaching zero or below abandons the search; Span is then
                                    // reset to the input span and no entry is added for this
                                    // spacing.
                                    if (Span <= 0)
                                    {
                                        break;
                                    }

                                    goodResults = oldResults;
                                    jumpOutOfLoop = true;
                                }
                                else
                                {
                                    Span -= .1;
                                    if (Span <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                oldResults = goodResults;
                                Span += .1;
                            }
                            absOldDeflectionX = absDeflectionX;
                            absOldCapacity = absCapacity;
                        }
                        while (!jumpOutOfLoop);
                        if (Span <= 0)
                        {
                            Span = origSpan;
                        }
                        else
                        {
                            tableResults.ProductAndSection = goodResults[0].ProductAndSection.Clone();
                            // ProcessTableOverhang appends this spacing's entry as the found span
                            // followed by its best overhang.
                            ProcessTableOverhang(tableResults, Span, spac, ceilingAttached, FloorDeadLoad, selectedLiveLoad, Limits, designITParameters, Product, thisProductSectionList, goodResults);
                        }
                    }
                    AllCalcResults.Add(tableResults);
                }
            }
        }

        /// <summary>
        /// Finds the longest overhang that passes both overhang checks for a joist of span
        /// lrequired (m), stepping 100 mm from 700 mm. It appends "span (overhang)" to Columns,
        /// e.g. "4.1 (0.8)". It appends "span (-)" when no overhang of 100 mm or more passes.
        /// </summary>
        internal static void ProcessTableOverhang(calsavikCS_SimpleCalcResults Columns, double lrequired, double Spacing, bool Ceiling_Attached, double FloorDeadLoad, calsavikCS_LiveLoad FloorLiveLoad, calsavikLimit Limits, calsavikDesignITParameters designITParameters, calsavikCS_Product Product, List<calsavikCS_Section> SizeList, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            calsavikCS_MatrixCollatedScenarioResults result = null;
            bool jumpOut = false;
            int overhang = 700;
            bool fail = false;
            // Span in whole millimetres; the cast drops any fraction.
            int len = (int)(lrequired * 1000);
            do
            {
                fail = false;
                int joistlen = overhang + len + 180;  // aty minimum add 180 (90 either side) to span to get reactions at stump
                if (designITParameters.Spantype == calsavikEnumSpanType.Continuous)
                {
                    joistlen += (len + 90); // and if it is continuous add length of the span + 90 each side to get to next stump
                }
                // Uses the first section of SizeList with a member count of 1, the region's first
                // wind class and an empty snow load.
                calsavikCS_ProductAndSection productAndSection = new calsavikCS_ProductAndSection(designITParameters.Country, designITParameters.Region, 1, Product, SizeList[0]);// if 1 element in the sizelist use it
                calsavikCS_WindClass windClassLoad = designITLists.VARIOUSLISTS.GetWindClassList(designITParameters.Country, designITParameters.Region)[0];
                calsavikCS_SnowLoad snowClassLoad = new calsavikCS_SnowLoad();

                // Rebuilt on every step because joistlen and the support positions change with the
                // overhang.
                calsavikCS_ScenarioDesign Scenario = new calsavikCS_ScenarioDesign(designITParameters.Country, designITParameters.Region, designITParameters.ProductCollection, joistlen, productAndSection, (int)Spacing, windClassLoad, snowClassLoad);
                // The positions are overhang, overhang + 90 + len and, for continuous joists, a
                // further 90 + len along, matching the joist length built above.
                Scenario.AddSupport(joistlen, overhang, 90);
                Scenario.AddSupport(joistlen, overhang + 90 + len, 90);

                if (designITParameters.Spantype == calsavikEnumSpanType.Continuous)
                {
                    Scenario.AddSupport(joistlen, overhang + 90 + len + 90 + len, 90);
                }
                Scenario.AddDeadLoad(0, joistlen, (int)FloorDeadLoad);
                // For floor live loads with UDL of 1.5 or less, the overhang stretch takes the
                // live load at index 2 of the country's list instead of the floor load; heavier
                // floor loads cover the whole joist.
                if (FloorLiveLoad.UDL <= 1.5)
                {
                    calsavikCS_LiveLoad overHangLiveLoad = designITLists.VARIOUSLISTS.GetLiveLoadList(designITParameters.Country)[2];
                    Scenario.AddLiveLoad(0, overhang, overHangLiveLoad);
                    Scenario.AddLiveLoad(overhang, joistlen - overhang, FloorLiveLoad);
                }
                else
                {
                    Scenario.AddLiveLoad(0, joistlen, FloorLiveLoad);
                }
                Scenario.CeilingAttached = Ceiling_Attached;
                string warning = "";
                // calsavikCS_ExceptionMessageOnly is swallowed and the step is then judged on
                // Results, failing when Results is null; any other calsavikCS_Exception is
                // rethrown.
                try
                {
                    Scenario.AnalyseFloorJoist(ref warning);
                }
                catch (calsavikCS_Exception e)
                {
                    if (!(e is calsavikCS_ExceptionMessageOnly))
                    {
                        throw e;
                    }
                }
                // A pass keeps these results and tries 100 mm more. A fail steps back 100 mm; once
                // anything has passed, that lands on the last passing overhang and the search
                // stops, e.g. 700 and 800 pass, 900 fails, leaving 800. If 700 fails, the overhang
                // drops 100 mm each step and the search fails on reaching 0, which is never
                // analysed.
                if (Scenario.Results != null && Scenario.Results.RigidityRatioOH1() >= 1 & Scenario.Results.LowestOH1StrengthRatio >= 1)
                {
                    result = Scenario.Results;
                    overhang += 100;
                }
                else
                {
                    overhang -= 100;
                    if (result != null)
                    {
                        jumpOut = true;
                    }
                    else if (overhang <= 0)
                    {
                        fail = true;
                        break;
                    }
                }
            }
            while (!jumpOut);
            if (fail)
            {
                Columns.AddToTempStore(lrequired.ToString("####0.0") + " (-)");
                return;
            }
            // The overhang is printed in metres, so 800 becomes "0.8".
            Columns.AddToTempStore(lrequired.ToString("####0.0") + " (" + (overhang / 1000.0).ToString("####0.0") + ")");
        }

        /// <summary>
        /// Same two-mode flow as FloorJoistNoLoad, with RLW in place of spacing. Normal mode parses
        /// RLW as one number; table mode reads it as a list whose values become the table columns.
        /// </summary>
        internal static void FloorJoistParallelLB(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            double Span;
            double origSpan;
            double FloorDeadLoad = 0;
            double CeilingDeadLoad;
            calsavikCS_LiveLoad FloorLiveLoad;
            string FloorLiveLoadkey = "";
            double WallLoad;
            double.TryParse(designITParameters.ExtractParameter("SPAN_M"), out Span);
            origSpan = Span;
            double.TryParse(designITParameters.ExtractParameter("OPT_ROOF_MASS_CEILING"), out CeilingDeadLoad);
            double.TryParse(designITParameters.ExtractParameter("FLOORDL"), out FloorDeadLoad);
            WallLoad = designITParameters.ExtractWallParameter.WallLoad;
            FloorLiveLoadkey = designITParameters.ExtractParameter("FLOORLL");
            FloorLiveLoad = designITLists.VARIOUSLISTS.GetLiveLoadList(designITParameters.Country)[FloorLiveLoadkey];

            var Wind_Load = designITParameters.ExtractWindParameter;
            var Snow_Load = designITParameters.ExtractSnowParameter;
            var Limits = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Floor, Product);
            // Each section is paired with every member count from 1 up to GetSectionCount(2),
            // giving one table candidate per section and count.
            int Section_Count = 2;
            var designITProductList = new List<calsavikCS_ProductAndSection>();

            foreach (calsavikCS_Section ziSection in Product.SizeList())
            {
                for (int Section_Count_Step = 1, loopTo = designITParameters.GetSectionCount(Section_Count); Section_Count_Step <= loopTo; Section_Count_Step++)
                {
                    designITProductList.Add(new calsavikCS_ProductAndSection(designITParameters.Country, designITParameters.Region, Section_Count_Step, Product, ziSection));
                }
            }

            if (!designITParameters.CALSAVIKSpecialOptions.CALSAVIKOption_RunSpanTables)
            {
                double RLW;
                double.TryParse(designITParameters.ExtractParameter("RLW"), out RLW);
                if (designITParameters.Spantype == calsavikEnumSpanType.Single)
                {
                    SubAFJLBWS(Span, RLW, CeilingDeadLoad, FloorDeadLoad, FloorLiveLoad, WallLoad, Limits, Snow_Load, Wind_Load, designITParameters, Product, designITProductList, AllCalcResults);
                }
                else
                {
                    SubAFJLBWC(Span, RLW, CeilingDeadLoad, FloorDeadLoad, FloorLiveLoad, WallLoad, Limits, Snow_Load, Wind_Load, designITParameters, Product, designITProductList, AllCalcResults);
                }
            }
            else
            {
                double absOldDeflectionX = 0;
                double absOldCapacity = 0;
                double absDeflectionX = 0;
                double absCapacity = 0;

                var RLW = designITParameters.ExtractParameter("RLW");

                // The entries and the column headers both come from the same RLW text, so headers
                // and appended entries follow one order.
                var tableRunHeights = calsavikCS_GlobalProcedures.GetListFromString(RLW);
                var tableResults = new calsavikCS_SimpleCalcResults();
                tableResults.TempStore = calsavikCS_GlobalProcedures.CreateTableColumnHeaders("RLW", RLW);
                AllCalcResults.Add(tableResults);

                foreach (calsavikCS_ProductAndSection SizeSection in designITProductList)
                {
                    tableResults = new calsavikCS_SimpleCalcResults();
                    foreach (var entry in tableRunHeights)
                    {
                        List<calsavikCS_ProductAndSection> Product2 = new List<calsavikCS_ProductAndSection>();
                        Product2.Add(SizeSection);
                        calsavikColl_CalcResults_AllSimple goodResults = null;
                        calsavikColl_CalcResults_AllSimple oldResults = null;
                        bool jumpOutOfLoop = false;
                        // Same span search as the floor tables, with two differences: an empty
                        // result set ends it without an entry, and the 0.1 decrement comes before
                        // the previous-step check, which yields the same span.
                        do
                        {
                            goodResults = new calsavikColl_CalcResults_AllSimple();
                            if (designITParameters.Spantype == calsavikEnumSpanType.Single)
                            {
                                SubAFJLBWS(Span, entry, CeilingDeadLoad, FloorDeadLoad, FloorLiveLoad, WallLoad, Limits, Snow_Load, Wind_Load, designITParameters, Product, Product2, goodResults);
                            }
                            else
                            {
                                SubAFJLBWC(Span, entry, CeilingDeadLoad, FloorDeadLoad, FloorLiveLoad, WallLoad, Limits, Snow_Load, Wind_Load, designITParameters, Product, Product2, goodResults);
                            }
                            if (goodResults.Count == 0)
                            {
                                break;
                            }
                            absDeflectionX = goodResults[0].RigidityRatioSpansAndOH();

                            absCapacity = goodResults[0].CapacityRatio;
                            if (absDeflectionX <= 1 | absCapacity <= 1)
                            {
                                Span -= .1;
                                if (Span <= 0)
                                {
                                    break;
                                }
                                if (absOldDeflectionX > 1 & absOldCapacity > 1)
                                {
                                    goodResults = oldResults;
                                    jumpOutOfLoop = true;
                                }
                            }
                            else
                            {
                                oldResults = goodResults;
                                Span += .1;
                            }
                            absOldDeflectionX = absDeflectionX;
                            absOldCapacity = absCapacity;
                        }
                        while (!jumpOutOfLoop);
                        // As in the floor tables, a search that reaches zero span restores the
                        // input span and adds no entry.
                        if (Span <= 0)
                        {
                            Span = origSpan;
                        }
                        else if (goodResults.Count > 0)
                        {
                            tableResults.ProductAndSection = goodResults[0].ProductAndSection.Clone();
                            // Unlike the floor tables, the entry is the result's own TableString
                            // for the found span, with no overhang search.
                            tableResults.AddToTempStore(goodResults[0].TableString(Span));
                        }
                    }
                    if (tableResults.TempStore != "")
                    {
                        AllCalcResults.Add(tableResults);
                    }
                }
            }
        }

        #endregion Floor Joist
    }
}
