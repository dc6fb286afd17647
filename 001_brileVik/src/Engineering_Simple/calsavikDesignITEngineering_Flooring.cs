/*
 * Checks candidate floor member sections on continuous spans. SubAFloorC loops over every section
 * in SizeList and over a range of span counts taken from SectionOverride and
 * designITParameters.GetSectionCount. Each pass fills a new calsavikCS_SimpleCalcResults and adds
 * it to AllCalcResults. A pass runs the serviceability deflection checks first, then factored
 * bending and shear ratios, then support reactions that size end and internal bearing. It finishes
 * with bearing and installation notes, plus deck treatment notes from HandleDeckJoistNote. Solid
 * and I-beam sections take parallel branches that call matching modFunctions routines. The
 * strength steps read Product.PHI only after the pass has written it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solsaFen.Parameters;
using solsaFen.Results;

namespace solsaFen.Engineering_Simple
{
    internal static partial class calsavikDesignITEngineering_Flooring
    {
    /// <summary>
    /// Lengths and spacings enter at mixed scales. lrequired goes straight into the squared-span
    /// moment terms and is multiplied by 1000 where restraint spacing and k9 are worked out.
    /// reqSpacing is divided by 1000 wherever it turns an area load into a line load, and
    /// FloorDeadLoad is divided by 100 before use. Any exception from the body leaves as a
    /// calsavikCS_Exception through the two catch blocks at the end.
    /// </summary>
    internal static void SubAFloorC(double lrequired, double reqSpacing, double FloorDeadLoad, bool CeilingAttached, bool WaterProofDeck, calsavikCS_LiveLoad FloorLiveLoad, calsavikLimit Limit, calsavikDesignITParameters designITParameters, calsavikCS_Product Product, List<calsavikCS_Section> SizeList, calsavikColl_CalcResults_AllSimple AllCalcResults, int SectionOverride)
    {
        try
        {
            // Only one of these typed references is assigned per section, by the type test at the
            // top of the section loop. The Ibeam == null tests below then choose between the
            // I-beam and solid routines.
            calsavikCS_IbeamSection Ibeam = null;
            calsavikCS_SolidSection Solid = null;

            // The country's factor set supplies every load factor and duration factor used in the
            // strength, shear and reaction steps.
            var factors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
            calsavikCS_SimpleCalcResults SectionCalcResult;
            // These working values are declared once for the whole method rather than per pass.
            // Anything not reassigned in a pass keeps its value from the previous section or span
            // count. This matters most for dblPointLoadHalfSpacing and intVCheckComplete, which
            // are set only inside conditional branches.
            string strngStrengthIndicator = "";
            double dblPointLoadHalfSpacing = 0;
            double dblK9 = 0;
            int intSpan = 1;
            double dblLoad = 0;
            double dblResult = 0;
            string strngLeastLimitState = "";
            double dblDefinite_Limit = 0;
            double dblState = 0;
            double dblDynamic = 0.0;
            bool bolRigidity_Ok = false;
            double dblCheck_Value = 0;
            double dblRequiredSpacing = 0;
            double dblLateral_Restraint_Spacing = 0;
            double dblCapacity = 0;
            double dblDurationFactor = 0;
            double dblLR = 0;
            double dblMReq = 0;
            int intDBB_End_Bearing = 0;
            int intDBB_Int_Bearing = 0;
            double dblStrRatio = 0;
            double dblWeight = 0;
            double dblQ = 0;
            double dblDL = 0;
            double dblDLl = 0;
            double dblDL90 = 0;
            double dblSF = 0;
            double dblW = 0;
            double dblPHI1 = 0;
            int intLimitState = 1;
            double dblLL = 0;
            double dblW2 = 0;
            double dblActual = 0;
            double dblVu = 0;
            double dblCapacity_Ratio = 0;
            double dblStronger_medium_dead_load = 0;
            double dblStroDL = 0;
            double dblLoad_2 = 0;
            double dblPR1 = 0;
            double dblRigidity = 0;
            double dblLoadCapacity = 0;
            double dblVcapj = 0;
            double dblInternalSupportSlope = 0;
            double dblCombinedSpanSlope = 0;
            double dblCRLength = 0;
            double dblMCapacity = 0;
            double dblIShearBottom = 0;
            double dblIShearTop = 0;
            double dblIShearTopC = 0;
            double dblIShearLeft = 0;
            double dblOmega1 = 0;
            double dblEndReaction = 0;
            double dblMinSlabDepth = 0;
            double dblIReact1 = 0;
            double dblIReact2 = 0;
            double dblIReactTemp = 0;
            double dblMinFttSlabDepth = 0;
            int intVCheckComplete = 0;
            // bolCheckDynamic starts true and nothing in this method changes it, so the dynamic
            // deflection block runs on every pass.
            bool bolCheckDynamic = true;
            int intFactorUsed = 0;
            // The three Shi multipliers are read once from FloorLiveLoad. ShiL scales the live UDL
            // in the dead-load deflection loads, ShiS scales the uniform live-load case, and
            // ShiSConcentrated is used only in the gate on the point-load check.
            double dblShi_L = FloorLiveLoad.ShiL;
            double dblShi_S = FloorLiveLoad.ShiS;
            double dblShi_S_Concentrated = FloorLiveLoad.ShiSConcentrated;

            int intMinimunSpans;
            int intMaximumSpans;
            // An override above 1 fixes the span-count range to that single value. An override of
            // 0 or 1 falls back to a range that starts at 1 and whose top comes from
            // GetSectionCount(1).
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

            // Both branches pass the upper bound through GetSectionCount once more before looping.
            // With an override of 3 the loop runs from 3 to GetSectionCount(3); if that returned
            // 2, the body would not run and the section would add no results.
            intMaximumSpans = designITParameters.GetSectionCount(intMaximumSpans);

            foreach (calsavikCS_Section Section in SizeList)
            {
                // A section that is not an I-beam is cast to calsavikCS_SolidSection. Any other
                // section type makes the cast throw InvalidCastException, which the general catch
                // wraps.
                if (Section is calsavikCS_IbeamSection)
                {
                    Ibeam = (calsavikCS_IbeamSection)Section;
                }
                else
                {
                    Solid = (calsavikCS_SolidSection)Section;
                }

                // intSpan is passed to every modFunctions routine as the span count and also
                // multiplies Section.SelfWeight in the load sums. Each pass therefore yields one
                // result for this section at that count.
                for (intSpan = intMinimunSpans; intSpan <= intMaximumSpans; intSpan++)
                {
                    // A fresh result object per pass collects load cases, reactions, bearings and
                    // notes. It is added to AllCalcResults only at the very end of the pass.
                    SectionCalcResult = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, calsavikEnumSpanType.Continuous, intSpan, Product, Section);
                    bolRigidity_Ok = false;
                    // This starts at 100 but is overwritten unconditionally by the first rigidity
                    // at the dead-load check. After that it only moves down, so it ends the pass
                    // as the lowest rigidity of the checks that ran.
                    dblStronger_medium_dead_load = 100;
                    // The stiffness modifier starts from the product's J2 dead-load value, and
                    // solid sections replace it with one computed from their effective breadth.
                    // Both kinds then pass through DetermineJ2incJ6 before the dead-load
                    // deflection routines use the modifier.
                    dblInternalSupportSlope = Product.J2.DeadLoad;
                    if (Ibeam == null)
                    {
                        dblInternalSupportSlope = modFunctions.DetermineJ2DeadLoad(designITParameters, Product, Solid.BreadthEffective, designITParameters.Settings);
                    }

                    dblInternalSupportSlope = modFunctions.DetermineJ2incJ6(Product, dblInternalSupportSlope, designITParameters.Settings);
                    // dblRatio compares the raw J2 dead-load value with the adjusted modifier. It
                    // is stored with both uniform deflection load cases and is not recomputed when
                    // the modifier is reset for live load.
                    double dblRatio = Product.J2.DeadLoad / dblInternalSupportSlope;

                    // The dead-load deflection line load is floor dead load over 100 times spacing
                    // over 1000, plus Shi_L times live UDL times spacing over 1000, plus intSpan
                    // times self weight. With FloorDeadLoad 60, spacing 450, UDL 1.5, Shi_L 0.4,
                    // intSpan 1 and self weight 0.1, this gives 0.27 + 0.27 + 0.1 = 0.64.
                    dblLoad = FloorDeadLoad / 100 * reqSpacing / 1000 + dblShi_L * FloorLiveLoad.UDL * reqSpacing / 1000 + intSpan * Section.SelfWeight;
                    // The second-span load swaps the floor dead-load term for a fixed 0.4 times
                    // spacing over 1000. With the numbers above it is 0.18 + 0.27 + 0.1 = 0.55.
                    dblLoad_2 = 0.4 * reqSpacing / 1000 + dblShi_L * FloorLiveLoad.UDL * reqSpacing / 1000 + intSpan * Section.SelfWeight;
                    dblPR1 = 0;
                    if (Ibeam == null)
                    {
                        // The threshold of 40 matches the 0.4 in dblLoad_2, since 40 / 100 = 0.4.
                        // Only above 40 does the first span carry more than the second, and only
                        // then are the unequal-load routines called. At 40 or less both spans are
                        // analysed with dblLoad alone.
                        if (FloorDeadLoad > 40)
                        {
                            // dblLoad_2 is passed by reference here, so the routine may change it.
                            // It is reassigned before every later use.
                            modFunctions.UDL_continuous_SPAN_deflection_different_load_on_each_span(dblLoad, ref dblLoad_2, Product, intSpan, Solid.Ixx, dblInternalSupportSlope, Limit.Span_On_DL, Limit.Definite_Limit_DL, out dblResult, intLimitState, lrequired, out dblRigidity, out dblCheck_Value, out dblDefinite_Limit);
                        }
                        else
                        {
                            modFunctions.UDL_continuous_SPAN_deflection(dblLoad, Product, intSpan, Solid.Ixx, dblInternalSupportSlope, Limit.Span_On_DL, Limit.Definite_Limit_DL, out dblResult, intLimitState, lrequired, out dblRigidity, out dblCheck_Value, out dblDefinite_Limit);
                        }

                    }
                    else if (FloorDeadLoad > 40)
                    {
                        modFunctions.UDL_continuous_span_Ibeam_DIFFERENT_loading_PER_SPAN(dblLoad, dblLoad_2, dblPR1, Ibeam.EIX, Ibeam.GAW, intSpan, dblInternalSupportSlope, Limit.Span_On_DL, Limit.Definite_Limit_DL, out dblResult, intLimitState, lrequired, out dblRigidity, out dblCheck_Value, out dblDefinite_Limit);
                    }
                    else
                    {
                        modFunctions.UDL_continuous_span_Ibeam_same_loading(dblLoad, dblPR1, Ibeam.EIX, Ibeam.GAW, intSpan, dblInternalSupportSlope, Limit.Span_On_DL, Limit.Definite_Limit_DL, out dblResult, intLimitState, lrequired, out dblRigidity, out dblCheck_Value, out dblDefinite_Limit);
                    }

                    // dblState holds the smallest serviceability result so far, and
                    // strngLeastLimitState names the check that produced it. A later check
                    // replaces both only when its result is strictly lower.
                    dblState = dblResult;
                    strngLeastLimitState = "D_L_Deflection";
                    SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.DeadLoadDeflection1, calsavikEnumLoadCaseEquation.DeadLoadInclFloor1, dblCheck_Value, dblDefinite_Limit, dblRigidity, dblRatio));

                    dblStronger_medium_dead_load = dblRigidity;
                    // A rigidity of 1 or more counts as passing. Each later test also requires the
                    // flag to be true already, so bolRigidity_Ok ends true only if every check run
                    // in this pass reached at least 1.
                    if (1 <= dblRigidity)
                    {
                        bolRigidity_Ok = true;
                    }
                    else
                    {
                        bolRigidity_Ok = false;
                    }

                    // The live-load checks use a modifier built from 1 rather than from the J2
                    // dead-load value, still passed through DetermineJ2incJ6. The point-load check
                    // reuses this modifier.
                    dblInternalSupportSlope = 1;
                    dblInternalSupportSlope = modFunctions.DetermineJ2incJ6(Product, dblInternalSupportSlope, designITParameters.Settings);
                    // The uniform live line load has a floor of 1.5 times spacing over 1000. With
                    // Shi_S 0.7, UDL 1.5 and spacing 450, the product 0.4725 is below 0.675, so
                    // dblQ becomes 0.675.
                    dblQ = dblShi_S * FloorLiveLoad.UDL * reqSpacing / 1000;
                    if (dblQ < 1.5 * reqSpacing / 1000)
                    {
                        dblQ = 1.5 * reqSpacing / 1000;
                    }

                    dblPR1 = 0;
                    // The I-beam branch gives the second span half of dblQ through the per-span
                    // routine. The solid branch calls its own half-load routine with dblQ alone.
                    if (Ibeam == null)
                    {
                        modFunctions.UDL_continuous_SPAN_deflection_half_load_on_second_span(dblQ, Product, intSpan, Solid.Ixx, dblInternalSupportSlope, Limit.Span_On_LL, Limit.Definite_Limit_LL, out dblResult, intLimitState, lrequired, out dblRigidity, out dblCheck_Value, out dblDefinite_Limit);
                    }
                    else
                    {
                        dblLoad_2 = dblQ / 2;
                        modFunctions.UDL_continuous_span_Ibeam_DIFFERENT_loading_PER_SPAN(dblQ, dblLoad_2, dblPR1, Ibeam.EIX, Ibeam.GAW, intSpan, dblInternalSupportSlope, Limit.Span_On_LL, Limit.Definite_Limit_LL, out dblResult, intLimitState, lrequired, out dblRigidity, out dblCheck_Value, out dblDefinite_Limit);
                    }

                    SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection3, calsavikEnumLoadCaseEquation.LiveLoadUniform3, dblCheck_Value, dblDefinite_Limit, dblRigidity, dblRatio));

                    dblLL = dblResult;

                    if (dblLL < dblState)
                    {
                        dblState = dblLL;
                        strngLeastLimitState = "LL_Deflection - UDL";
                    }

                    if (dblRigidity < dblStronger_medium_dead_load)
                    {
                        dblStronger_medium_dead_load = dblRigidity;
                    }

                    if (1 <= dblRigidity && bolRigidity_Ok != false)
                    {
                        bolRigidity_Ok = true;
                    }
                    else
                    {
                        bolRigidity_Ok = false;
                    }

                    if (bolCheckDynamic)
                    {
                        // The dynamic check passes a fixed 1000 as dblRequiredSpacing alongside
                        // the actual reqSpacing, and it also receives FloorLiveLoad. Its
                        // dblDynamic result competes with dblState like the other serviceability
                        // results.
                        dblRequiredSpacing = 1000;
                        if (Ibeam == null)
                        {
                            modFunctions.Dynamic_Deflection_SOLID_continuous(Product, Solid.Ixx, Limit.DynamicDeflectionLimit, dblRequiredSpacing, reqSpacing, lrequired, out dblRigidity, out dblDynamic, intLimitState, out dblCheck_Value, FloorLiveLoad);
                        }
                        else
                        {
                            modFunctions.Dynamic_Deflection_Ibeam_continuous_span(Ibeam.EIX, Ibeam.GAW, Limit.DynamicDeflectionLimit, dblRequiredSpacing, reqSpacing, lrequired, out dblRigidity, out dblDynamic, intLimitState, out dblCheck_Value, FloorLiveLoad);
                        }

                        if (dblDynamic < dblState)
                        {
                            dblState = dblDynamic;
                            strngLeastLimitState = "Dynamic Deflection";
                        }

                        if (dblRigidity < dblStronger_medium_dead_load)
                        {
                            dblStronger_medium_dead_load = dblRigidity;
                        }

                        // This load case uses the overload without dblRatio and passes the dynamic
                        // limit ahead of the check value.
                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.DynamicDeflection5, calsavikEnumLoadCaseEquation.FloorFlexibility5, Limit.DynamicDeflectionLimit, dblCheck_Value, dblRigidity));
                        if (1 <= dblRigidity && bolRigidity_Ok != false)
                        {
                            bolRigidity_Ok = true;
                        }
                        else
                        {
                            bolRigidity_Ok = false;
                        }
                    }

                    // The point-load check runs only when Shi_S_Concentrated times PointLoad
                    // exceeds 1.8. With a factor of 1 and PointLoad 1.8 the product equals 1.8, so
                    // the check, its load case and the dblPointLoadHalfSpacing update are all
                    // skipped for this pass.
                    if ((dblShi_S_Concentrated * FloorLiveLoad.PointLoad > 1.8))
                    {
                        if (Ibeam == null)
                        {
                            // PointLoad is multiplied by 1000 on the way in. dblWeight comes back
                            // for comparison with dblState and is overwritten in the strength
                            // step. dblPointLoadHalfSpacing comes back for the commercial
                            // point-load capacity further down.
                            modFunctions.point_load_Deflection_SOLID_including_g41_continuous(Product, Solid.Ixx, Limit.Span_On_LLPoint, Limit.Definite_Limit_LLPoint, FloorLiveLoad.PointLoad * 1000, reqSpacing, lrequired, out dblRigidity, out dblWeight, intLimitState, dblInternalSupportSlope, intSpan, out dblCheck_Value, out dblDefinite_Limit, out dblPointLoadHalfSpacing, FloorLiveLoad);
                        }
                        else
                        {
                            modFunctions.point_load_Deflection_Ibeam_continuous_span_including_g41(Ibeam.EIX, Ibeam.GAW, Limit.Span_On_LLPoint, Limit.Definite_Limit_LLPoint, FloorLiveLoad.PointLoad * 1000, reqSpacing, lrequired, out dblRigidity, out dblWeight, intLimitState, dblInternalSupportSlope, intSpan, out dblCheck_Value, out dblDefinite_Limit, out dblPointLoadHalfSpacing, FloorLiveLoad);
                        }

                        if (dblWeight < dblState)
                        {
                            dblState = dblWeight;
                            strngLeastLimitState = "Concentrated point load serviceability";
                        }

                        SectionCalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection4, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, dblCheck_Value, dblDefinite_Limit, dblRigidity));

                        if (dblRigidity < dblStronger_medium_dead_load)
                        {
                            dblStronger_medium_dead_load = dblRigidity;
                        }

                        if (1 <= dblRigidity && bolRigidity_Ok != false)
                        {
                            bolRigidity_Ok = true;
                        }
                        else
                        {
                            bolRigidity_Ok = false;
                        }
                    }

                    // The lowest serviceability result is divided by 1000 here. No later line
                    // changes strngLeastLimitState, so the stiffness label is final from this
                    // point, and the modifier is reset to 1.
                    dblState /= 1000;
                    dblInternalSupportSlope = 1;

                    // The strength steps split unfactored line loads into a dead part, which
                    // includes intSpan self weight, and a live part. The live part is UDL times
                    // spacing with no Shi factor. Load factors are applied where each case is
                    // formed.
                    dblDL = FloorDeadLoad / 100 * reqSpacing / 1000 + intSpan * Section.SelfWeight;
                    dblDLl = FloorLiveLoad.UDL * reqSpacing / 1000;
                    // PHI is chosen by 2 × lrequired × spacing/1000 × 2. With lrequired 4 and
                    // spacing 450 this is 7.2, below 25, so PHI1 applies and intFactorUsed is 1.
                    // With lrequired 6 and spacing 1200 it is 28.8, giving PHI2 and 2.
                    if (System.Convert.ToDouble(2 * lrequired * (reqSpacing / 1000)) * 2 < 25)
                    {
                        // Writing Product.PHI changes the product object shared with the caller.
                        // It must happen before rhoCALC and the capacity routines below, and
                        // Shear_strength_ibeam reads Product.PHI directly.
                        Product.PHI = Product.PHI1;
                        intFactorUsed = 1;
                    }
                    else
                    {
                        Product.PHI = Product.PHI2;
                        intFactorUsed = 2;
                    }

                    // For the commercial calling system, the point load is scaled by the spread
                    // factor from the point-load check, and both it and dblVcapj are floored at
                    // 1.8. For example, a factor of 0.6 with PointLoad 2.7 gives 1.62, which is
                    // raised to 1.8. If the check was skipped this pass, the factor keeps the
                    // previous pass's value, or 0 on the first pass.
                    if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                    {
                        dblLoadCapacity = dblPointLoadHalfSpacing * FloorLiveLoad.PointLoad;
                        if (dblLoadCapacity < 1.8)
                        {
                            dblLoadCapacity = 1.8;
                        }

                        dblVcapj = FloorLiveLoad.PointLoad;
                        if (dblVcapj < 1.8)
                        {
                            dblVcapj = 1.8;
                        }
                    }
                    else
                    {
                        // Other calling systems use PointLoad unchanged, with no floor, for both
                        // the capacity load and dblVcapj.
                        dblLoadCapacity = FloorLiveLoad.PointLoad;
                        dblVcapj = dblLoadCapacity;
                    }

                    // Timber products get k9 from the spacing and lrequired × 1000. Every other
                    // K9Type passes 1 to the solid moment routines.
                    if (Product.K9Type == calsavikCS_Product.calsavikK9Type.Timber)
                    {
                        dblK9 = solsaFen.modFunctions.k9_calculation(reqSpacing, lrequired * 1000);
                    }
                    else
                    {
                        dblK9 = 1;
                    }

                    // dblWeight becomes the factored dead-only line load, which is the factor
                    // times dblLoad and so still includes the Shi_L live term. The shear ratio and
                    // the dead-only reactions reuse it.
                    dblWeight = factors.DL_ONLY_FACTOR * dblLoad;
                    // The first moment case is wL²/8. If the factor were 1.35 with dblLoad 0.64
                    // and lrequired 4, the line load would be 0.864 and the moment 0.864 × 16 / 8
                    // = 1.728.
                    dblMReq = dblWeight * System.Math.Pow(lrequired, 2) / 8;
                    dblDurationFactor = factors.DL_DURATIONFACTOR;
                    dblLR = 0;
                    dblW2 = dblMReq;
                    // rhoCALC receives the live-load share of the moment as dblLR and the total
                    // moment as dblW2. For this dead-only case the live share is 0.
                    dblPHI1 = modFunctions.rhoCALC(Product, Section, dblLR, dblW2);
                    // Restraints are spaced at a quarter of the span, so lrequired 4 gives 1000.
                    // The dblSF of 5.5 is handed to the buckling routines.
                    dblLateral_Restraint_Spacing = lrequired * 1000 / 4;
                    dblSF = 5.5;
                    // This capacity choice repeats in each bending case. With CeilingAttached, the
                    // compression-edge-restrained capacity is used. Otherwise the larger of the
                    // intermediate-restraint and tension-edge capacities is taken, with dblLR
                    // reused to hold the second one.
                    if (Ibeam == null)
                    {
                        if (CeilingAttached)
                        {
                            dblMCapacity = modFunctions.Mcapacity_compression_edge_fully_restrained(intSpan, dblPHI1, dblDurationFactor, Section, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                        }
                        else
                        {
                            dblMCapacity = modFunctions.Mcapacity_intermediate_buckling_restraints(intSpan, Solid, dblLateral_Restraint_Spacing, dblPHI1, dblDurationFactor, Product, dblSF, dblK9, designITParameters.Settings);
                            dblLR = modFunctions.Mcapacity_tension_edge_fully_restrained(intSpan, Section, dblPHI1, dblDurationFactor, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                            if (dblMCapacity < dblLR)
                            {
                                dblMCapacity = dblLR;
                            }

                        }
                    }
                    else
                    {
                        if (CeilingAttached)
                        {
                            dblMCapacity = modFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(intSpan, dblPHI1, dblDurationFactor, Ibeam, Product, designITParameters.Settings);
                        }
                        else
                        {
                            dblMCapacity = modFunctions.Mcapacity_singlespan_discrete_lateral_restraint_ibeam(intSpan, Ibeam, Product, dblPHI1, dblDurationFactor, dblLateral_Restraint_Spacing, dblSF, Ibeam.FlangeWidth, designITParameters.Settings);
                            dblLR = modFunctions.Mcapacity_continuous_restraint_ibeam_tension_edge(intSpan, Ibeam, Product, dblPHI1, dblDurationFactor, dblLateral_Restraint_Spacing, designITParameters.Settings);
                            if (dblMCapacity < dblLR)
                            {
                                dblMCapacity = dblLR;
                            }

                        }
                    }

                    // This first ratio is the baseline for dblCapacity_Ratio, and it carries the
                    // label set just below. Each later case replaces both ratio and label only
                    // when its ratio is strictly lower, so a tie keeps the earlier label.
                    dblCapacity_Ratio = dblMCapacity / dblMReq;
                    // --limit state moment at internal support 

                    strngStrengthIndicator = "Dead load moment at internal support";

                    dblWeight = factors.DL_ONLY_FACTOR * dblLoad;
                    // The second dead-only case uses 9wL²/128. With the 0.864 line load and
                    // lrequired 4 this is 9 × 0.864 × 16 / 128 = 0.972. It uses only the
                    // compression-edge-restrained capacity, whatever CeilingAttached is.
                    dblMReq = 9 * dblWeight * System.Math.Pow(lrequired, 2) / 128;
                    dblDurationFactor = factors.DL_DURATIONFACTOR;
                    dblLR = 0;
                    dblW2 = dblMReq;
                    dblPHI1 = modFunctions.rhoCALC(Product, Section, dblLR, dblW2);
                    if (Ibeam == null)
                    {
                        dblIShearBottom = modFunctions.Mcapacity_compression_edge_fully_restrained(intSpan, dblPHI1, dblDurationFactor, Section, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                    }
                    else
                    {
                        dblIShearBottom = modFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(intSpan, dblPHI1, dblDurationFactor, Ibeam, Product, designITParameters.Settings);
                    }

                    // dblIShearBottom is borrowed here to hold a moment capacity. The shear step
                    // later reassigns it to a shear ratio.
                    dblStrRatio = dblIShearBottom / dblMReq;
                    if (dblStrRatio < dblCapacity_Ratio)
                    {
                        strngStrengthIndicator = "Positive dead load bending moment";
                        dblCapacity_Ratio = dblStrRatio;
                    }

                    // The combined factored load is the dead factor times dblDL plus the Q factor
                    // times dblDLl. With factors 1.2 and 1.5, dblDL 0.28 and dblDLl 0.675, this is
                    // 0.336 + 1.0125 = 1.3485. dblLR carries the live share of the moment with the
                    // same L²/8 coefficient.
                    dblCombinedSpanSlope = factors.DL_COMBINED_DOWN_FACTOR * dblDL + factors.Q_LOAD_FACTOR * dblDLl;
                    dblMReq = dblCombinedSpanSlope * System.Math.Pow(lrequired, 2) / 8;
                    dblDurationFactor = factors.DLANDLL_FLOOR_DURATION_FACTOR;
                    dblLateral_Restraint_Spacing = lrequired * 1000 / 4;
                    dblLR = factors.Q_LOAD_FACTOR * dblDLl * System.Math.Pow(lrequired, 2) / 8;
                    dblW2 = dblMReq;
                    dblPHI1 = modFunctions.rhoCALC(Product, Section, dblLR, dblW2);
                    dblSF = 5.5;
                    if (Ibeam == null)
                    {
                        if (CeilingAttached)
                        {
                            dblMCapacity = modFunctions.Mcapacity_compression_edge_fully_restrained(intSpan, dblPHI1, dblDurationFactor, Section, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                        }
                        else
                        {
                            dblMCapacity = modFunctions.Mcapacity_intermediate_buckling_restraints(intSpan, Solid, dblLateral_Restraint_Spacing, dblPHI1, dblDurationFactor, Product, dblSF, dblK9, designITParameters.Settings);
                            // dblLR is overwritten here with the tension-edge capacity. Its
                            // live-moment meaning lasts only until rhoCALC has used it.
                            dblLR = modFunctions.Mcapacity_tension_edge_fully_restrained(intSpan, Section, dblPHI1, dblDurationFactor, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                            if (dblMCapacity < dblLR)
                            {
                                dblMCapacity = dblLR;
                            }
                        }
                    }
                    else
                    {
                        if (CeilingAttached)
                        {
                            dblMCapacity = modFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(intSpan, dblPHI1, dblDurationFactor, Ibeam, Product, designITParameters.Settings);
                        }
                        else
                        {
                            dblMCapacity = modFunctions.Mcapacity_singlespan_discrete_lateral_restraint_ibeam(intSpan, Ibeam, Product, dblPHI1, dblDurationFactor, dblLateral_Restraint_Spacing, dblSF, Ibeam.FlangeWidth, designITParameters.Settings);
                            dblLR = modFunctions.Mcapacity_continuous_restraint_ibeam_tension_edge(intSpan, Ibeam, Product, dblPHI1, dblDurationFactor, dblLateral_Restraint_Spacing, designITParameters.Settings);
                            if (dblMCapacity < dblLR)
                            {
                                dblMCapacity = dblLR;
                            }

                        }
                    }

                    dblStrRatio = dblMCapacity / dblMReq;
                    if (dblStrRatio < dblCapacity_Ratio)
                    {
                        strngStrengthIndicator = "Dead and live load moment at internal support";
                        dblCapacity_Ratio = dblStrRatio;
                    }

                    dblCombinedSpanSlope = factors.DL_COMBINED_DOWN_FACTOR * dblDL + factors.Q_LOAD_FACTOR * dblDLl;
                    // This is the combined-load counterpart of the 9/128 dead-only case. The live
                    // share given to rhoCALC uses the same 9/128 coefficient.
                    dblMReq = 9 * dblCombinedSpanSlope * System.Math.Pow(lrequired, 2) / 128;
                    dblDurationFactor = factors.DLANDLL_FLOOR_DURATION_FACTOR;
                    dblLR = 9 * factors.Q_LOAD_FACTOR * dblDLl * System.Math.Pow(lrequired, 2) / 128;
                    dblW2 = dblMReq;
                    dblPHI1 = modFunctions.rhoCALC(Product, Section, dblLR, dblW2);
                    if (Ibeam == null)
                    {
                        dblIShearBottom = modFunctions.Mcapacity_compression_edge_fully_restrained(intSpan, dblPHI1, dblDurationFactor, Section, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                    }
                    else
                    {
                        dblIShearBottom = modFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(intSpan, dblPHI1, dblDurationFactor, Ibeam, Product, designITParameters.Settings);
                    }

                    dblStrRatio = dblIShearBottom / dblMReq;
                    if (dblStrRatio < dblCapacity_Ratio)
                    {
                        strngStrengthIndicator = "Positive dead load bending moment";
                        dblCapacity_Ratio = dblStrRatio;
                    }

                    dblCombinedSpanSlope = factors.DL_COMBINED_DOWN_FACTOR * dblDL + factors.Q_LOAD_FACTOR * dblDLl;
                    // dblDL90 is the dead line load under the low dead-load factor. This case adds
                    // it to the combined load and uses a /16 coefficient for both the moment and
                    // its live share.
                    dblDL90 = factors.DL_LOW_LOAD_FACTOR * dblDL;
                    dblMReq = (dblCombinedSpanSlope + dblDL90) * System.Math.Pow(lrequired, 2) / 16;
                    dblDurationFactor = factors.DLANDLL_FLOOR_DURATION_FACTOR;
                    dblLR = factors.Q_LOAD_FACTOR * dblDLl * System.Math.Pow(lrequired, 2) / 16;
                    dblW2 = dblMReq;
                    dblPHI1 = modFunctions.rhoCALC(Product, Section, dblLR, dblW2);
                    // If (dblDL90/2 − (dblDL90 + combined)/16) × lrequired is negative, the full
                    // span × 1000 is used. Otherwise the spacing is lrequired minus
                    // 2·lrequired/dblDL90 times that bracket. With dblDL90 0.2, combined 1.0 and
                    // lrequired 4, the bracket is 0.025, giving 4 − 40 × 0.025 = 3, so 3000. A
                    // zero dblDL90 with a positive combined load takes the first branch.
                    if ((dblDL90 / 2 - (dblDL90 + dblCombinedSpanSlope) / 16) * lrequired < 0)
                    {
                        dblLateral_Restraint_Spacing = lrequired * 1000;
                    }
                    else
                    {
                        dblLateral_Restraint_Spacing = (lrequired - 2 * lrequired / dblDL90 * (dblDL90 / 2 - (dblDL90 + dblCombinedSpanSlope) / 16)) * 1000;
                    }

                    dblSF = 5.5;
                    if (Ibeam == null)
                    {
                        if (CeilingAttached)
                        {
                            dblMCapacity = modFunctions.Mcapacity_compression_edge_fully_restrained(intSpan, dblPHI1, dblDurationFactor, Section, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                        }
                        else
                        {
                            dblMCapacity = modFunctions.Mcapacity_intermediate_buckling_restraints(intSpan, Solid, dblLateral_Restraint_Spacing, dblPHI1, dblDurationFactor, Product, dblSF, dblK9, designITParameters.Settings);
                            dblLR = modFunctions.Mcapacity_tension_edge_fully_restrained(intSpan, Section, dblPHI1, dblDurationFactor, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                            if (dblMCapacity < dblLR)
                            {
                                dblMCapacity = dblLR;
                            }
                        }
                    }
                    else
                    {
                        if (CeilingAttached)
                        {
                            dblMCapacity = modFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(intSpan, dblPHI1, dblDurationFactor, Ibeam, Product, designITParameters.Settings);
                        }
                        else
                        {
                            dblMCapacity = modFunctions.Mcapacity_singlespan_discrete_lateral_restraint_ibeam(intSpan, Ibeam, Product, dblPHI1, dblDurationFactor, dblLateral_Restraint_Spacing, dblSF, Ibeam.FlangeWidth, designITParameters.Settings);
                            dblLR = modFunctions.Mcapacity_continuous_restraint_ibeam_tension_edge(intSpan, Ibeam, Product, dblPHI1, dblDurationFactor, dblLateral_Restraint_Spacing, designITParameters.Settings);
                            if (dblMCapacity < dblLR)
                            {
                                dblMCapacity = dblLR;
                            }

                        }
                    }


                    dblStrRatio = dblMCapacity / dblMReq;
                    if (dblStrRatio < dblCapacity_Ratio)
                    {
                        strngStrengthIndicator = "Dead and live load moment at internal support";
                        dblCapacity_Ratio = dblStrRatio;
                    }

                    // The moment demand squares (−(dblDL90 + combined) × lrequired/16 + combined ×
                    // lrequired/2) and divides by twice the combined load. With the numbers above,
                    // −0.3 + 2 = 1.7, squared is 2.89, and halved is 1.445. The same value goes to
                    // rhoCALC as the total moment.
                    dblStroDL = System.Math.Pow(-(dblDL90 + dblCombinedSpanSlope) * lrequired / 16 + dblCombinedSpanSlope * lrequired / 2, 2) / (2 * dblCombinedSpanSlope);
                    dblDurationFactor = factors.DLANDLL_FLOOR_DURATION_FACTOR;
                    // The live share for this case is 49/512 of Q × dblDLl × lrequired².
                    dblLR = 49 * factors.Q_LOAD_FACTOR * dblDLl * System.Math.Pow(lrequired, 2) / (16 * 32);
                    dblW2 = dblStroDL;
                    dblPHI1 = modFunctions.rhoCALC(Product, Section, dblLR, dblW2);
                    if (Ibeam == null)
                    {
                        dblIShearBottom = modFunctions.Mcapacity_compression_edge_fully_restrained(intSpan, dblPHI1, dblDurationFactor, Section, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                    }
                    else
                    {
                        dblIShearBottom = modFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(intSpan, dblPHI1, dblDurationFactor, Ibeam, Product, designITParameters.Settings);
                    }

                    dblStrRatio = dblIShearBottom / dblStroDL;
                    if (dblStrRatio < dblCapacity_Ratio)
                    {
                        strngStrengthIndicator = "Positive dead load bending moment";
                        dblCapacity_Ratio = dblStrRatio;
                    }

                    // dblLoadCapacity is reset to the plain point load here. The first point-load
                    // moment case therefore ignores the commercial spread factor.
                    dblLoadCapacity = FloorLiveLoad.PointLoad;
                    // The moment is the factored dead load × L²/8 plus Q × P × 3L/32. With a
                    // factored dead load of 0.5, Q × P of 2 and lrequired 4, this is 1 + 0.75 =
                    // 1.75.
                    dblW = factors.DL_COMBINED_DOWN_FACTOR * dblDL * System.Math.Pow(lrequired, 2) / 8 + factors.Q_LOAD_FACTOR * dblLoadCapacity * 3 * lrequired / 32;
                    dblDurationFactor = factors.DLANDLL_FLOOR_POINT_DURATION_FACTOR;
                    dblLR = factors.Q_LOAD_FACTOR * dblLoadCapacity * lrequired * 3d / 32d;
                    dblW2 = dblW;
                    dblPHI1 = modFunctions.rhoCALC(Product, Section, dblLR, dblW2);
                    // The restraint spacing is lrequired − 2/(factored dead) × (0.375 × factored
                    // dead × L − 0.09375 × Q × P), times 1000. With the same numbers the bracket
                    // is 0.75 − 0.1875 = 0.5625, times 4 gives 2.25, and 4 − 2.25 = 1.75 gives
                    // 1750.
                    dblLateral_Restraint_Spacing = (lrequired - 2 / (factors.DL_COMBINED_DOWN_FACTOR * dblDL) * (0.375 * (factors.DL_COMBINED_DOWN_FACTOR * dblDL) * lrequired - 0.09375 * factors.Q_LOAD_FACTOR * dblLoadCapacity)) * 1000;
                    dblSF = 5.5;
                    if (Ibeam == null)
                    {
                        if (CeilingAttached)
                        {
                            dblMCapacity = modFunctions.Mcapacity_compression_edge_fully_restrained(intSpan, dblPHI1, dblDurationFactor, Section, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                        }
                        else
                        {
                            dblMCapacity = modFunctions.Mcapacity_intermediate_buckling_restraints(intSpan, Solid, dblLateral_Restraint_Spacing, dblPHI1, dblDurationFactor, Product, dblSF, dblK9, designITParameters.Settings);
                            dblLR = modFunctions.Mcapacity_singlespan_discrete_lateral_restraint_tension_edge(intSpan, Solid, dblPHI1, dblDurationFactor, dblCRLength, Product, dblK9, designITParameters.Settings);
                            if (dblMCapacity < dblLR)
                            {
                                dblMCapacity = dblLR;
                            }
                        }
                    }
                    else
                    {
                        if (CeilingAttached)
                        {
                            dblMCapacity = modFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(intSpan, dblPHI1, dblDurationFactor, Ibeam, Product, designITParameters.Settings);
                        }
                        else
                        {
                            dblMCapacity = modFunctions.Mcapacity_singlespan_discrete_lateral_restraint_ibeam(intSpan, Ibeam, Product, dblPHI1, dblDurationFactor, dblLateral_Restraint_Spacing, dblSF, Ibeam.FlangeWidth, designITParameters.Settings);
                            dblLR = modFunctions.Mcapacity_continuous_restraint_ibeam_tension_edge(intSpan, Ibeam, Product, dblPHI1, dblDurationFactor, dblLateral_Restraint_Spacing, designITParameters.Settings);
                            if (dblMCapacity < dblLR)
                            {
                                dblMCapacity = dblLR;
                            }

                        }
                    }

                    dblStrRatio = dblMCapacity / dblW;
                    if (dblStrRatio < dblCapacity_Ratio)
                    {
                        strngStrengthIndicator = "Dead and live load moment -point load";
                        dblCapacity_Ratio = dblStrRatio;
                    }

                    // dblLoadCapacity was reset to the plain point load above. The commercial
                    // spread and the 1.8 floor are therefore applied again before the second
                    // point-load case.
                    if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                    {
                        dblLoadCapacity = dblPointLoadHalfSpacing * FloorLiveLoad.PointLoad;
                        if (dblLoadCapacity < 1.8)
                        {
                            dblLoadCapacity = 1.8;
                        }
                    }
                    else
                    {
                        dblLoadCapacity = FloorLiveLoad.PointLoad;
                    }

                    // The moment is the factored dead load × L² × 9/128 plus Q × P × 13L/64. With
                    // a factored dead load of 0.5, Q × P of 2 and L of 4, this is 0.5625 + 1.625 =
                    // 2.1875.
                    dblW = factors.DL_COMBINED_DOWN_FACTOR * dblDL * System.Math.Pow(lrequired, 2) * 9d / 128d + factors.Q_LOAD_FACTOR * dblLoadCapacity * 13d * lrequired / 64d;
                    dblDurationFactor = factors.DLANDLL_FLOOR_POINT_DURATION_FACTOR;
                    dblLR = factors.Q_LOAD_FACTOR * dblLoadCapacity * lrequired * 13d / 64d;
                    dblW2 = dblW;
                    dblPHI1 = modFunctions.rhoCALC(Product, Section, dblLR, dblW2);
                    dblLateral_Restraint_Spacing = dblCRLength;
                    if (Ibeam == null)
                    {
                        // In this case solid sections use the discrete-lateral-restraint routine
                        // and I-beams the compression-edge-restrained one. The CeilingAttached
                        // choice does not apply here.
                        dblIShearLeft = modFunctions.Mcapacity_singlespan_discrete_lateral_restraint(intSpan, Solid, dblPHI1, dblDurationFactor, dblLateral_Restraint_Spacing, Product, dblK9, designITParameters.Settings);
                    }
                    else
                    {
                        dblIShearLeft = modFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(intSpan, dblPHI1, dblDurationFactor, Ibeam, Product, designITParameters.Settings);
                    }

                    dblStrRatio = dblIShearLeft / dblW;
                    if (dblStrRatio < dblCapacity_Ratio)
                    {
                        strngStrengthIndicator = "Dead and live load moment -point load";
                        dblCapacity_Ratio = dblStrRatio;
                    }

                    // BENDING FINISHED
                    dblOmega1 = 1;
                    if (Ibeam == null)
                    {
                        // Shear capacity is computed once with dblOmega1 of 1 and then scaled by
                        // each case's duration factor.
                        dblIShearTop = modFunctions.Shear_strength_Solid_Section(dblOmega1, Product, intSpan, Section, designITParameters.Settings);
                    }
                    else
                    {
                        dblIShearTop = modFunctions.Shear_strength_ibeam(dblOmega1, Ibeam.VCapJoint, intSpan, Product.PHI, designITParameters.Settings, Ibeam);
                    }

                    // Each shear ratio is 1.6 × the duration-scaled capacity over a line load. The
                    // dead-only case divides by dblWeight and the combined case by the combined
                    // load. The point-load case first subtracts Q × dblVcapj from the capacity,
                    // then divides by the factored dead load.
                    dblIShearTopC = 1.6 * (dblIShearTop * factors.DL_DURATIONFACTOR) / dblWeight;
                    dblIShearBottom = 1.6 * (dblIShearTop * factors.DLANDLL_FLOOR_DURATION_FACTOR) / dblCombinedSpanSlope;
                    // dblDL is overwritten with its factored value here. The third shear ratio and
                    // the point-load reactions at both supports rely on this, so this line must
                    // stay ahead of them.
                    dblDL = factors.DL_COMBINED_DOWN_FACTOR * dblDL;
                    dblIShearTop = 1.6 * (dblIShearTop * factors.DLANDLL_FLOOR_POINT_DURATION_FACTOR - factors.Q_LOAD_FACTOR * dblVcapj) / dblDL;

                    // modFunctions.Min receives the count 3, the three ratios and zero padding,
                    // and the result is divided by lrequired. For example, ratios of 16, 12 and 20
                    // with lrequired 4 give 3. If that is below the current ratio, "Shear" becomes
                    // the strength label.
                    dblResult = modFunctions.Min(3, dblIShearTopC, dblIShearBottom, dblIShearTop, 0, 0, 0, 0, 0, 0, 0) / lrequired;
                    if (dblResult < dblCapacity_Ratio)
                    {
                        strngStrengthIndicator = "Shear";
                        dblCapacity_Ratio = dblResult;
                    }

                    // End-support reactions take 3L/8 of each line load, so dblWeight 0.864 with
                    // lrequired 4 gives 1.296. Each case is stored negated through
                    // AddReactionInformation. It is then divided by its duration factor so that
                    // cases with different factors can be compared.
                    dblVu = dblWeight * (3 * lrequired / 8);
                    dblDurationFactor = factors.DL_DURATIONFACTOR;
                    SectionCalcResult.AddReactionInformation(dblDurationFactor, -dblVu, calsavikEnumReactionLoadCase.DeadLoadOnly1, 0, calsavikEnumSupportType.EndSupport, 0);
                    dblActual = dblVu / dblDurationFactor;
                    // limit state reaction one (DL only) at end support
                    dblVu = dblCombinedSpanSlope * (3 * lrequired / 8);
                    dblDurationFactor = factors.DLANDLL_FLOOR_DURATION_FACTOR;
                    SectionCalcResult.AddReactionInformation(dblDurationFactor, -dblVu, calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2, 0, calsavikEnumSupportType.EndSupport, 0);
                    dblCapacity = dblVu / dblDurationFactor;
                    // limitstate  reaction with combined load at end support
                    dblVu = dblDL * (3 * lrequired / 8) + factors.Q_LOAD_FACTOR * dblVcapj;
                    // The point-load end reaction adds Q × dblVcapj to the factored dead share.
                    // The largest of the three duration-adjusted end reactions becomes
                    // dblMinSlabDepth, which sizes the end bearing.
                    dblDurationFactor = factors.DLANDLL_FLOOR_POINT_DURATION_FACTOR;
                    SectionCalcResult.AddReactionInformation(dblDurationFactor, -dblVu, calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, 0, calsavikEnumSupportType.EndSupport, 0);
                    dblEndReaction = dblVu / dblDurationFactor;
                    // limitstate  reaction with point at end support
                    dblMinSlabDepth = modFunctions.Max(3, dblActual, dblCapacity, dblEndReaction, 0, 0, 0, 0, 0, 0, 0);
                    // maximum reaction at end support
                    dblVu = dblWeight * (5 * lrequired / 4);
                    // Internal-support reactions take 5L/4 of each line load, so 0.864 × 5 × 4 / 4
                    // = 4.32 for the dead-only case. The largest of the three duration-adjusted
                    // values becomes dblMinFttSlabDepth, which sizes the internal bearing.
                    dblDurationFactor = factors.DL_DURATIONFACTOR;
                    SectionCalcResult.AddReactionInformation(dblDurationFactor, -dblVu, calsavikEnumReactionLoadCase.DeadLoadOnly1, 0, calsavikEnumSupportType.IntermediateSupport, 0);
                    dblIReact1 = dblVu / dblDurationFactor;
                    // reaction one (DL only) at second support
                    dblVu = dblCombinedSpanSlope * (5 * lrequired / 4);
                    dblDurationFactor = factors.DLANDLL_FLOOR_DURATION_FACTOR;
                    SectionCalcResult.AddReactionInformation(dblDurationFactor, -dblVu, calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2, 0, calsavikEnumSupportType.IntermediateSupport, 0);
                    dblIReact2 = dblVu / dblDurationFactor;
                    // limitstate  reaction with total load at second support
                    dblVu = dblDL * (5 * lrequired / 4) + factors.Q_LOAD_FACTOR * dblVcapj;
                    dblDurationFactor = factors.DLANDLL_FLOOR_POINT_DURATION_FACTOR;
                    SectionCalcResult.AddReactionInformation(dblDurationFactor, -dblVu, calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, 0, calsavikEnumSupportType.IntermediateSupport, 0);
                    dblIReactTemp = dblVu / dblDurationFactor;
                    // limitstate  reaction with point at second support
                    dblMinFttSlabDepth = modFunctions.Max(3, dblIReact1, dblIReact2, dblIReactTemp, 0, 0, 0, 0, 0, 0, 0);
                    // maximum reaction at second support
                    dblOmega1 = 1;
                    if (Ibeam == null)
                    {
                        // End bearing uses the single-span routine and internal bearing the
                        // continuous-span routine. Each receives the maximum reaction found for
                        // its support.
                        intDBB_End_Bearing = modFunctions.Bearing_singlespan(dblMinSlabDepth, intSpan, Solid.BreadthEffective, dblOmega1, Product, false, designITParameters.Settings);
                        intDBB_Int_Bearing = modFunctions.Bearing_continuousspan(dblMinFttSlabDepth, intSpan, Solid.BreadthEffective, dblOmega1, Product, false, designITParameters.Settings);
                        // bearing
                        if (intDBB_Int_Bearing < Product.MinimumIntBearing)
                        {
                            // Only internal bearing is raised to Product.MinimumIntBearing; end
                            // bearing keeps its computed value.
                            intDBB_Int_Bearing = Product.MinimumIntBearing;
                        }

                        // Equal end and internal bearings produce one note for all supports;
                        // otherwise separate end and internal notes are stored.
                        if (intDBB_End_Bearing == intDBB_Int_Bearing)
                        {
                            SectionCalcResult.StoreNote("Provide at least " + System.Convert.ToString(intDBB_End_Bearing) + " mm bearing at all supports");
                        }
                        else
                        {
                            SectionCalcResult.StoreNote("Provide at least " + System.Convert.ToString(intDBB_End_Bearing) + " mm bearing at end supports");
                            SectionCalcResult.StoreNote("Provide at least " + System.Convert.ToString(intDBB_Int_Bearing) + " mm bearing at internal supports");
                        }
                    }
                    else
                    {
                        intDBB_End_Bearing = modFunctions.bearing_ibeam_single_span(intSpan, dblOmega1, dblMinSlabDepth, Ibeam, Product, designITParameters.Settings);
                        intDBB_Int_Bearing = modFunctions.bearing_ibeam_continuous_span(intSpan, dblOmega1, dblMinFttSlabDepth, Ibeam, Product, designITParameters.Settings);
                        if (intDBB_Int_Bearing < Product.MinimumIntBearing)
                        {
                            intDBB_Int_Bearing = Product.MinimumIntBearing;
                        }

                        if (intDBB_End_Bearing == intDBB_Int_Bearing)
                        {
                            SectionCalcResult.StoreNote("Provide at least " + intDBB_End_Bearing.ToString() + " mm bearing at all supports");
                        }
                        else
                        {
                            SectionCalcResult.StoreNote("Provide at least " + intDBB_End_Bearing.ToString() + " mm bearing at end supports");
                            SectionCalcResult.StoreNote("Provide at least " + System.Convert.ToString(intDBB_Int_Bearing) + " mm bearing at internal supports");
                        }

                        // The web-stiffener check runs only for a bearing of 65 or more. The note
                        // test repeats that condition, so intVCheckComplete, which carries over
                        // between passes, is compared only after being set in this pass. A note
                        // appears only when the stiffened bearing is smaller.
                        if (intDBB_End_Bearing >= 65)
                        {
                            intVCheckComplete = modFunctions.bearing_ibeam_single_span_web(intSpan, dblOmega1, dblMinSlabDepth, Ibeam, Product, designITParameters.Settings);
                        }

                        if (intDBB_End_Bearing >= 65 && intVCheckComplete < intDBB_End_Bearing)
                        {
                            SectionCalcResult.StoreNote("If web stiffeners are installed bearing may be reduced to " + intVCheckComplete.ToString() + " mm at end supports");
                        }

                        if (intDBB_Int_Bearing >= 65)
                        {
                            intVCheckComplete = modFunctions.bearing_ibeam_continuous_span_web(intSpan, dblOmega1, dblMinFttSlabDepth, Ibeam, Product, designITParameters.Settings);
                        }

                        if (intDBB_Int_Bearing >= 65 && intVCheckComplete < intDBB_Int_Bearing)
                        {
                            SectionCalcResult.StoreNote("If web stiffeners are installed bearing may be reduced to " + System.Convert.ToString(intVCheckComplete) + " mm at internal supports");
                        }
                    }

                    // The bearings are stored with intFactorUsed, so the result records whether
                    // PHI1 or PHI2 was applied in this pass.
                    SectionCalcResult.Addreactionbearings(intDBB_End_Bearing, intDBB_Int_Bearing, intFactorUsed);

                    if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                    {
                        SectionCalcResult.StoreNote("ID=TEXT_FLOOR_JOIST_LB_BEARING_COMMERCIAL");
                    }
                    else
                    {
                        SectionCalcResult.StoreNote("ID=TEXT_FLOOR_JOIST_LB_BEARING");
                    }

                    if (Ibeam == null)
                    {
                        // Solid sections whose display depth exceeds four times their display
                        // breadth get a blocking note; 240 by 45, for example, is above 4. The
                        // note text depends on the calling system.
                        if (Section.DepthDisplay / Section.BreadthDisplay > 4)
                        {
                            if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                            {
                                SectionCalcResult.StoreNote("Provide intermittent blocking along lines of support - refer Commercial Floors Guide for Installation");
                            }
                            else
                            {
                                SectionCalcResult.StoreNote("ID=DETAILH21");
                            }
                        }

                        if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                        {
                            SectionCalcResult.StoreNote("ID=INSTALLATION_COMMERCIAL");
                        }
                    }
                    else
                    {
                        // For I-beams the installation note is picked by calling system first.
                        // Country is consulted only when the system is not commercial.
                        if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                        {
                            SectionCalcResult.StoreNote("ID=INSTALLATION_COMMERCIAL");
                        }
                        else if (designITParameters.Country == calsavikEnumCountry.NewZealand)
                        {
                            SectionCalcResult.StoreNote("ID=HYJOIST_INSTALLATIONNZ");
                        }
                        else
                        {
                            SectionCalcResult.StoreNote("ID=HYJOIST_INSTALLATION");
                        }
                    }

                    // Deck treatment notes are appended after the installation notes.
                    HandleDeckJoistNote(WaterProofDeck, designITParameters, SectionCalcResult);


                    // The stored capacity ratio is the lowest strength ratio found in this pass,
                    // and StrengthIndicator names the case that produced it. StiffnessIndicator
                    // names the governing serviceability check.
                    SectionCalcResult.CapacityRatio = dblCapacity_Ratio;
                    SectionCalcResult.Rigidity_Ok = bolRigidity_Ok;
                    SectionCalcResult.StrengthIndicator = strngStrengthIndicator;
                    SectionCalcResult.StiffnessIndicator = strngLeastLimitState;

                    AllCalcResults.Add(SectionCalcResult);
                }
            }
        }
        catch (calsavikCS_Exception ex)
        {
            // Exceptions already of the program's own type get a trace entry added and are
            // rethrown. Any other exception is wrapped.
            throw ex.AddTrace("SourceNameRequired");
        }
        catch (Exception ex)
        {
            throw new calsavikCS_Exception(ex, "SourceNameRequired");
        }
    }

    /// <summary>
    /// Adds at most one treatment note, and only for deck screens. In Australia, a waterproof deck
    /// gets a note whose product label and standard number follow the product type; otherwise a
    /// fixed note is stored. New Zealand gets a fixed note, and other countries get none.
    /// </summary>
    private static void HandleDeckJoistNote(bool WaterProofDeck, calsavikDesignITParameters designITParameters, calsavikCS_SimpleCalcResults SectionCalcResult)
    {
        if (designITParameters.ScreenIsDeck())
        {
            string joist = "";
            string product = "";

            if (designITParameters.Country == calsavikEnumCountry.Australia)
            {
                if (WaterProofDeck)
                {
                    // IsEWP is tested before IsGlulam, so a product for which both are true gets
                    // the first label. Anything that is neither falls to the timber label.
                    if (SectionCalcResult.ProductAndSection.Product.IsEWP())
                    {
                        product = "Daltenia LVL/hyJOIST";
                        joist = "1604.4";
                    }
                    else if (SectionCalcResult.ProductAndSection.Product.IsGlulam())
                    {
                        product = "Glulam";
                        joist = "1604.5";
                    }
                    else
                    {
                        product = "Timber";
                        joist = "1604.1";
                    }

                    SectionCalcResult.StoreNote(product + " members must be protected from becoming wet by a fully waterproofed deck and treated to H3 hazard class to the requirements of AS/NZS " + joist + ".");
                }
                else
                {
                    SectionCalcResult.StoreNote("Daltenia LVL members must be treated to H3 hazard class to the requirements of AS/NZS 1604.4");
                }
                // Returning here keeps Australian projects from reaching the New Zealand check.
                return;
            }

            if (designITParameters.Country == calsavikEnumCountry.NewZealand)
            {
                SectionCalcResult.StoreNote("Daltenia LVL/hyJOIST members must be protected from becoming wet by a fully waterproofed deck and treated to the requirements of B2/AS1");
            }
        }
    }
}
}
