/*
 * Turns each roof concentrated point load into a load value for the active load case, picks the
 * duration factors that go with a load case, and runs the deflection check that the load case
 * selects. LoadingPoint_RoofConcentrated switches on LoadCaseId and writes SetPointLoad on every
 * load in PointLoadRoofConcentratedColl, taking its wind, roof live and snow inputs from
 * mMatrixParameters. GetK1andFactors switches on mLoadCaseId and hands its factors back through
 * ref parameters instead of a return value. CheckDeflection also switches on mLoadCaseId and
 * passes the work to separate check methods. It then reads rigidity ratios from mMatrixResults,
 * which nothing here computes, and logs them to DebugResults.
 */
using solsaFen.Matrix;
using solsaFen.Parameters;
using solsaFen.calsavikLoads;
using System;


namespace solsaFen.Matrix
{
    public abstract partial class calsavikLoadCaseBase
    {
        #region " Loading "

        /// <summary>
        /// Every branch scales its result by 1000 at the end. A load case that is missing from the
        /// switch leaves the value at zero, so such a case adds nothing from these loads. SpanNo is
        /// read only by the Strength1 branch; for every other case its value has no effect.
        /// </summary>
        public void LoadingPoint_RoofConcentrated(int SpanNo = 0)
        {
            double roofload = 0;
            double WindSpeed = 0;
            double Val = 0;
            double multiplier = 0;

            // Any failure inside the loop is wrapped with this method's name. Loads already
            // visited keep their new values, and the load being processed is left at zero because
            // it is cleared before its value is worked out.
            try
            {
                // WindSpeed is read once for all loads and is used only by the two wind branches,
                // where it is squared.
                WindSpeed = mMatrixParameters.WindClass.VU;
                var _with107 = mMatrixParameters.WindClass.VS;

                // Each load is handled on its own, with no value carried from one load to the
                // next. An empty collection changes nothing.
                foreach (calsavikPointLoad_RoofConcentrated s in mMatrixParameters.AllLoadsMinusSupports.PointLoadRoofConcentratedColl)
                {
                    // Clearing the load first means that if a later step throws, this load does
                    // not keep the figure from a previous load case.
                    s.SetPointLoad = 0;
                    Val = 0;

                    // roofload depends only on the load itself, not on the load case. Example with
                    // a floating-point RoofMass of 40 and Area 2: 40 / 100 * 2 = 0.8, so the dead
                    // load deflection branch stores 0.8 * 1000 = 800.
                    roofload = s.RoofMass / 100 * s.Area;

                    // Several case labels share one body, so a roof or roof-beam variant gets the
                    // same formula as its base case. A new load case must be added to the matching
                    // group, or it falls through and stores zero.
                    switch (LoadCaseId)
                    {
                        case calsavikEnumLoadCases.PointLoadDeadLoadDeflection:
                        case calsavikEnumLoadCases.PointLoadDeadLoadDeflection_ForRoofBeams:
                            // Dead load deflection uses roofload with no factor applied.
                            Val = roofload * 1000;
                            break;

                        case calsavikEnumLoadCases.PointLoadFloorLiveLoad:
                            // This case puts nothing on roof point loads, so it stores zero just
                            // as an unlisted case would.
                            Val = 0;
                            break;

                        case calsavikEnumLoadCases.PointLoadRoofLiveLoad:
                        case calsavikEnumLoadCases.PointLoadRoofLiveLoad_ForRoof:
                        case calsavikEnumLoadCases.LiveLoadDeflection_ForRoof:
                        case calsavikEnumLoadCases.PointLoadRoofLiveLoad_ForRoofBeams:
                            // Roof live load ignores RoofMass and uses only qRoof times Area.
                            // Example: qRoof 0.25 and Area 2 give 0.25 * 2 * 1000 = 500.
                            Val = mMatrixParameters.qRoof * s.Area * 1000;
                            break;
                        case calsavikEnumLoadCases.PointLoadDeadLoadStrength:
                        case calsavikEnumLoadCases.PointLoadDeadLoadStrength_ForRoofBeams:
                            // Same base as the deflection branch, but scaled by DL_ONLY_FACTOR,
                            // which comes from Factors and is not fixed here.
                            Val = Factors.DL_ONLY_FACTOR * roofload * 1000;
                            break;

                        case calsavikEnumLoadCases.PointLoadOHStrength:
                        case calsavikEnumLoadCases.Strength2 :
                        case calsavikEnumLoadCases.CantileverAStrength:
                        case calsavikEnumLoadCases.CantileverBStrength:
                        case calsavikEnumLoadCases.PointLoadDeadLiveLoadFloorStrength:
                        case calsavikEnumLoadCases.PointLoadLiveLoadHole:
                        case calsavikEnumLoadCases.PointLoadOHStrength_ForRoof:
                        case calsavikEnumLoadCases.Strength2_ForRoof:
                            // This whole group takes only the dead part, scaled by
                            // DL_COMBINED_DOWN_FACTOR.
                            Val = Factors.DL_COMBINED_DOWN_FACTOR * roofload * 1000;
                            break;

                        case calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength:
                        case calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength_ForRoofBeams:
                            // The dead part and the roof live part are factored separately and
                            // summed before the 1000 scale. Example with roofload 0.8, qRoof 0.25,
                            // Area 2, and factors d and q: (d * 0.8 + q * 0.5) * 1000.
                            Val = (Factors.DL_COMBINED_DOWN_FACTOR * roofload + Factors.Q_LOAD_FACTOR * mMatrixParameters.qRoof * s.Area) * 1000;
                            break;

                        case calsavikEnumLoadCases.PointLoadDeadLoadWindUp:
                        case calsavikEnumLoadCases.PointLoadDeadLoadWindUp_ForRoofBeams:

                            // The multiplier depends only on isCyclonic: 1.6 when it is set, 1.1
                            // otherwise.
                            if (mMatrixParameters.WindClass.isCyclonic)
                            {
                                multiplier = 1.6;
                            }
                            else
                            {
                                multiplier = 1.1;
                            }
                            // The wind term and the factored dead load are subtracted and the
                            // difference is negated, so the result is negative whenever the wind
                            // term is larger. Example: WindSpeed 50, non-cyclonic, Area 2 gives
                            // 0.6 * 2500 / 1000 = 1.5, then 1.5 * 1.1 * 2 = 3.3, so Val = -(3.3 -
                            // f * 0.8) * 1000, where f is DL_WIND_UPLIFT_FACTOR and roofload is
                            // 0.8.
                            Val = -(0.6 * Math.Pow(WindSpeed, 2) / 1000 * multiplier * s.Area - Factors.DL_WIND_UPLIFT_FACTOR * roofload) * 1000;
                            break;

                        case calsavikEnumLoadCases.PointLoadDeadLoadWindDown:
                        case calsavikEnumLoadCases.PointLoadDeadLoadWindDown_ForRoofBeams:

                            // The downward case uses its own multipliers, 0.72 when cyclonic and
                            // 0.56 otherwise, separate from the uplift ones above.
                            if (mMatrixParameters.WindClass.isCyclonic)
                            {
                                multiplier = 0.72;
                            }
                            else
                            {
                                multiplier = 0.56; 
                            }
                            // Here the wind and dead terms add, so the result stays positive for
                            // positive inputs. Example: WindSpeed 50, non-cyclonic, Area 2 gives
                            // 1.5 * 0.56 * 2 = 1.68, so Val = (1.68 + d * 0.8) * 1000, where d is
                            // DL_COMBINED_DOWN_FACTOR.
                            Val = (0.6 * Math.Pow(WindSpeed, 2) / 1000 * multiplier * s.Area + Factors.DL_COMBINED_DOWN_FACTOR * roofload) * 1000;
                            break;

                        case calsavikEnumLoadCases.Strength1:
                            // Strength1 is the only case that varies by span. A load for which
                            // PointLoadIsInSpan returns true for its StartPos and SpanNo gets
                            // DL_COMBINED_DOWN_FACTOR; every other load gets DL_LOW_LOAD_FACTOR.
                            // Calling again with another SpanNo can therefore give a different
                            // pattern of loads.
                            if (PointLoadIsInSpan(s.Position.StartPos, SpanNo)) {
                                Val = Factors.DL_COMBINED_DOWN_FACTOR * roofload * 1000;
                            } else {
                                Val = Factors.DL_LOW_LOAD_FACTOR * roofload * 1000;
                            }


                            break;

                        case calsavikEnumLoadCases.SnowServiceability:
                        case calsavikEnumLoadCases.SnowServiceability_ForRoof:
                            // SnowLoadServiceability times Area is the snow part on its own. It
                            // stays as the whole value only when AlpineInd is SubAlpine.
                            Val = mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadServiceability * s.Area * 1000;
                            if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd != calsavikCS_SnowLoad.calsavikEnumAlpineType.SubAlpine) {
                                // For any other AlpineInd, the dead part and the snow part are
                                // each weighted by a J2 property, summed, and divided by
                                // J2.DeadLoad. Example: roofload 0.8, snow part 1000, DeadLoad 2
                                // and SnowLoad 1 give (2 * 800 + 1 * 1000) / 2 = 1300.
                                Val = (mMatrixParameters.Product.J2.DeadLoad * roofload * 1000 + mMatrixParameters.Product.J2.SnowLoad * Val) / mMatrixParameters.Product.J2.DeadLoad;
                            }
                            break;

                        case calsavikEnumLoadCases.SnowStrength:
                        case calsavikEnumLoadCases.SnowStrength_ForRoofBeams:
                            // Snow strength adds SnowLoadStrength times Area to the dead part
                            // scaled by the combined factor. Unlike serviceability, it does not
                            // branch on AlpineInd.
                            Val = (Factors.DL_COMBINED_DOWN_FACTOR * roofload + mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength * s.Area) * 1000;
                            break;
                    }

                    // The value is written back even when no case matched, and in that case it
                    // stores zero.
                    s.SetPointLoad = Val;
                }
            }
            catch (Exception e)
            {
                // The caught exception is passed into calsavikCS_Exception together with this
                // method's name.
                throw new calsavikCS_Exception(e,"LoadingPoint_RoofConcentrated");
            }
        }
        /// <summary>
        /// Results come back only through the ref parameters, and KOne_f is never reset here, so
        /// the caller's earlier value of KOne_f matters. ThisLoadFactor always ends as 1. KOne
        /// starts at 1, so any case or text that matches nothing leaves it at 1. UpliftKone is read
        /// only for the Uplift case.
        /// </summary>
        public void GetK1andFactors(double UpliftKone, ref double KOne, ref double ThisLoadFactor, ref double KOne_f)
        {
            ThisLoadFactor = 1;
            KOne = 1;
            // Every assignment below reads a property from the factor set returned for
            // mMatrixParameters.Country.
            calsavikCS_Factors DurationFactorL = mVariousLists.GetFactors(mMatrixParameters.Country);

            // Some cases set only KOne and leave KOne_f as the caller passed it. These are the
            // point load strength cases, the wind cases and SnowStrength without a roof suffix,
            // plus Uplift and the live load hole case.
            switch (mLoadCaseId)
            {
                // For these two cases the factors come from the k1_CombinationOfActions text
                // rather than from the case itself.
                case calsavikEnumLoadCases.Generic:
                case calsavikEnumLoadCases.ActionCombination:
                    // A null or empty k1_CombinationOfActions skips every test below and leaves
                    // KOne at 1. Each test upper-cases the text first, so matching ignores case,
                    // but only the snow test also removes spaces.
                    if (mMatrixParameters.k1_CombinationOfActions != null && mMatrixParameters.k1_CombinationOfActions != "")
                    {
                        if (mMatrixParameters.k1_CombinationOfActions.ToUpper() == "1.35G")
                        {
                            KOne = DurationFactorL.DL_DURATIONFACTOR;
                            KOne_f = DurationFactorL.DL_DURATIONFACTOR_FASTENER;
                        }
                        else if (mMatrixParameters.k1_CombinationOfActions.ToUpper() == "1.2G+1.5Q")
                        {
                            // For the 1.2G+1.5Q text, the factors depend on k1_SourceOfActionsQ.
                            // Any value other than FLOOR or ROOF, in any case, sets neither
                            // factor.
                            if (mMatrixParameters.k1_SourceOfActionsQ.ToUpper()=="FLOOR")
                            {
                                KOne = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR;
                                KOne_f = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR_FASTENER;
                            }
                            else if (mMatrixParameters.k1_SourceOfActionsQ.ToUpper() == "ROOF")
                            {
                                KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                                KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                            }
                        }
                        else if (mMatrixParameters.k1_CombinationOfActions.ToUpper() == "G+YLQ")
                        {
                            // G+YLQ uses the same roof pair as the ROOF source above, while
                            // 1.2G+1.5YLQ below takes the dead load pair.
                            KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                            KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                        }
                        else if  (mMatrixParameters.k1_CombinationOfActions.ToUpper() =="1.2G+1.5YLQ")
                        {
                            KOne = DurationFactorL.DL_DURATIONFACTOR;
                            KOne_f = DurationFactorL.DL_DURATIONFACTOR_FASTENER;
                            
                        }
                        else if (mMatrixParameters.k1_CombinationOfActions.ToUpper().Contains("1.2G+WU") )
                        {
                            // Because this test uses Contains, text with extra characters around
                            // 1.2G+WU still matches. Spaces inside 1.2G+WU break the match, since
                            // they are not removed here. The exact 0.9G+WU and WU tests that
                            // follow give the same wind pair.
                            KOne = DurationFactorL.WIND_DURATION_FACTOR;
                            KOne_f = DurationFactorL.WIND_DURATION_FACTOR_FASTENER;
                        }
                        else if (mMatrixParameters.k1_CombinationOfActions.ToUpper() == "0.9G+WU" || mMatrixParameters.k1_CombinationOfActions.ToUpper()=="WU")
                        {
                            KOne = DurationFactorL.WIND_DURATION_FACTOR;
                            KOne_f = DurationFactorL.WIND_DURATION_FACTOR_FASTENER;
                        }
                        else if (mMatrixParameters.k1_CombinationOfActions.ToUpper().Replace(" ", "").Contains("1.2G+SU"))
                        {
                            // Only the exact NONALPINE source selects the SUBALPINE pair; any
                            // other value, including an empty one, takes the ALPINE pair. Because
                            // spaces are removed first, text such as 1.2G + SU also reaches this
                            // branch.
                            if (mMatrixParameters.k1_SourceOfActionsSnow.ToUpper() == "NONALPINE")
                            {
                                KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE;
                                KOne_f = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE_FASTENER;
                            }
                            else
                            {
                                KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE;
                                KOne_f = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE_FASTENER;
                            }

                        }

                    }
                    break;

                // From here on, each fixed case maps straight to one pair of DurationFactorL
                // properties, and several neighbouring cases repeat the same pair.
                case calsavikEnumLoadCases.DeadLoadDeflection:
                    KOne = DurationFactorL.DL_DURATIONFACTOR;
                    KOne_f = DurationFactorL.DL_DURATIONFACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.DeadLoadStrength:
                    KOne = DurationFactorL.DL_DURATIONFACTOR;
                    KOne_f = DurationFactorL.DL_DURATIONFACTOR_FASTENER;
                    break;

                // LiveLoadMax_End_Spans, Strength1 and Strength2 use the floor dead-plus-live
                // pair, as do the cantilever cases that follow.
                case calsavikEnumLoadCases.LiveLoadMax_End_Spans:
                case calsavikEnumLoadCases.Strength1:
                    KOne = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.Strength2:
                    KOne = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.CantileverALiveLoad:
                case calsavikEnumLoadCases.CantileverBLiveLoad:
                    KOne = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.CantileverAStrength:
                case calsavikEnumLoadCases.CantileverBStrength:
                    KOne = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadOHStrength:
                    // Overhang strength uses the separate floor point pair. PointLoadLiveLoadHole
                    // below reads the same KOne property but leaves KOne_f untouched.
                    KOne = DurationFactorL.DLANDLL_FLOOR_POINT_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_FLOOR_POINT_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLoadStrength:
                    KOne = DurationFactorL.DL_DURATIONFACTOR;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLiveLoadFloorStrength:
                    KOne = DurationFactorL.DLANDLL_FLOOR_DURATION_FACTOR;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength:
                    KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                    break;


                case calsavikEnumLoadCases.PointLoadDeadLoadWindUp:
                    KOne = DurationFactorL.WIND_DURATION_FACTOR;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLoadWindDown:
                    KOne = DurationFactorL.WIND_DURATION_FACTOR;
                    break;

                case calsavikEnumLoadCases.Uplift:

                    // Uplift is the only case that takes KOne from the caller, through UpliftKone,
                    // instead of from DurationFactorL.
                    KOne = UpliftKone;
                    break;

                case calsavikEnumLoadCases.PointLoadLiveLoadHole:
                    KOne = DurationFactorL.DLANDLL_FLOOR_POINT_DURATION_FACTOR;
                    break;

                case calsavikEnumLoadCases.SnowStrength:
                    // SnowStrength reads AlpineInd like the roof and roof-beam snow cases, but
                    // sets only KOne.
                    if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd == calsavikCS_SnowLoad.calsavikEnumAlpineType.SubAlpine)
                    {
                        KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE;
                    }
                    else
                    {
                        KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE;
                    }
                    break;

                case calsavikEnumLoadCases.PointLoadOHDefl_ForRoof:
                    KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadOHStrength_ForRoof:
                    KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.DeadLoadDeflection_ForRoof:
                    KOne = DurationFactorL.DL_DURATIONFACTOR;
                    KOne_f = DurationFactorL.DL_DURATIONFACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.DeadLoadStrength_ForRoof:
                    KOne = DurationFactorL.DL_DURATIONFACTOR;
                    KOne_f = DurationFactorL.DL_DURATIONFACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadRoofLiveLoad_ForRoof:
                    KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.SnowServiceability_ForRoof:
                    // The snow cases read AlpineInd from the snow load data, not the
                    // k1_SourceOfActionsSnow text used for 1.2G+SU above. Changing one of these
                    // inputs therefore has no effect on the other route.
                    if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd == calsavikCS_SnowLoad.calsavikEnumAlpineType.SubAlpine )
                    {
                        KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE;
                        KOne_f = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE_FASTENER;
                    }
                    else
                    {
                        KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE;
                        KOne_f = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE_FASTENER;
                    }

                    break;

                case calsavikEnumLoadCases.SnowStrength_ForRoof:
                    if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd == calsavikCS_SnowLoad.calsavikEnumAlpineType.SubAlpine)
                    {
                        KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE;
                        KOne_f = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE_FASTENER;
                    }
                    else
                    {
                        KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE;
                        KOne_f = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE_FASTENER;
                    }


                    break;

                case calsavikEnumLoadCases.LiveLoadDeflection_ForRoof:
                    KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.Strength2_ForRoof:

                    KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLoadWindUp_ForRoof:
                    KOne = DurationFactorL.WIND_DURATION_FACTOR;
                    KOne_f = DurationFactorL.WIND_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLoadWindDown_ForRoof:
                    KOne = DurationFactorL.WIND_DURATION_FACTOR;
                    KOne_f = DurationFactorL.WIND_DURATION_FACTOR_FASTENER;
                    break;			


                case calsavikEnumLoadCases.DeadLoadWindDeflection_ForRoof:
                    KOne = DurationFactorL.WIND_DURATION_FACTOR;
                    KOne_f = DurationFactorL.WIND_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.Fascia:
                    KOne = DurationFactorL.DL_DURATIONFACTOR;
                    KOne_f = DurationFactorL.DL_DURATIONFACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLoadDeflection_ForRoofBeams:
                    KOne = DurationFactorL.DL_DURATIONFACTOR;
                    KOne_f = DurationFactorL.DL_DURATIONFACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadRoofLiveLoad_ForRoofBeams:
                    KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLoadStrength_ForRoofBeams:
                    KOne = DurationFactorL.DL_DURATIONFACTOR;
                    KOne_f = DurationFactorL.DL_DURATIONFACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength_ForRoofBeams:
                    KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLoadWindUp_ForRoofBeams:
                    KOne = DurationFactorL.WIND_DURATION_FACTOR;
                    KOne_f = DurationFactorL.WIND_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.PointLoadDeadLoadWindDown_ForRoofBeams:
                    KOne = DurationFactorL.WIND_DURATION_FACTOR;
                    KOne_f = DurationFactorL.WIND_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.StrengthPointLoad_ForRoof:
                    KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                    break;

                case calsavikEnumLoadCases.SnowServiceability_ForRoofBeams:
                    if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd == calsavikCS_SnowLoad.calsavikEnumAlpineType.SubAlpine)
                    {
                        KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE;
                        KOne_f = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE_FASTENER;
                    }
                    else
                    {
                        KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE;
                        KOne_f = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE_FASTENER;
                    }

                    break;

                case calsavikEnumLoadCases.SnowStrength_ForRoofBeams:
                    if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd == calsavikCS_SnowLoad.calsavikEnumAlpineType.SubAlpine)
                    {
                        KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE;
                        KOne_f = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE_FASTENER;
                    }
                    else
                    {
                        KOne = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE;
                        KOne_f = DurationFactorL.DL_AND_SNOW_DURATION_FACTOR_ALPINE_FASTENER;
                    }

                    break;

                case calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength_ForRoof:
                    KOne = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR;
                    KOne_f = DurationFactorL.DLANDLL_ROOF_DURATION_FACTOR_FASTENER;
                    break;

                // These cases keep the defaults: KOne 1, ThisLoadFactor 1 and KOne_f unchanged. A
                // case not listed anywhere in the switch gets the same result, because there is no
                // default branch.
                case calsavikEnumLoadCases.DynamicPointLoadMidSpan:
                case calsavikEnumLoadCases.PointLoadOHDefl:
                case calsavikEnumLoadCases.LiveLoadDeflection:
                case calsavikEnumLoadCases.PointLoadDeadLoadDeflection:
                case calsavikEnumLoadCases.PointLoadFloorLiveLoad:
                case calsavikEnumLoadCases.PointLoadRoofLiveLoad:
                case calsavikEnumLoadCases.NewZealandServiceability:
                case calsavikEnumLoadCases.SnowServiceability:
                case calsavikEnumLoadCases.StrengthPointLoad:
                case calsavikEnumLoadCases.ShearPointLoad:
                case calsavikEnumLoadCases.DeadLoadDeflection1:
                case calsavikEnumLoadCases.DeadLoadDeflection2:
                case calsavikEnumLoadCases.LiveLoadDeflection3:
                case calsavikEnumLoadCases.LiveLoadDeflection4:
                case calsavikEnumLoadCases.DynamicDeflection5:
                case calsavikEnumLoadCases.WindLoadDeflection6:
                case calsavikEnumLoadCases.SnowLoadDeflectionSubAlpine7:
                case calsavikEnumLoadCases.SnowLoadDeflectionAlpine8:
                    break;
            }

        }

        /// <summary>
        /// Returns true when the check for the current case passes, or when DoingDeflection is
        /// false; in that case nothing is checked or logged. inLimit reaches CheckBasicDeflection
        /// only for ActionCombination. Rigidity ratios are logged after the check, whatever its
        /// result.
        /// </summary>
        public bool CheckDeflection(calsavikLimit inLimit =null)
        {
            try
            { 
                bool rtn = true;

                if (DoingDeflection == true)
                {

                    switch (mLoadCaseId)
                    {
                        case calsavikEnumLoadCases.ActionCombination:
                            // ActionCombination is the only case that forwards inLimit; the group
                            // below calls the same check without it, passing LoadCaseId.
                            rtn = CheckBasicDeflection(LoadCaseId, inLimit);
                            break;
                        case calsavikEnumLoadCases.DeadLoadDeflection: 
                        case calsavikEnumLoadCases.LiveLoadDeflection:
                        case calsavikEnumLoadCases.LiveLoadMax_End_Spans:
                        case calsavikEnumLoadCases.PointLoadDeadLoadDeflection:
                        case calsavikEnumLoadCases.PointLoadFloorLiveLoad:
                        case calsavikEnumLoadCases.PointLoadRoofLiveLoad:
                        case calsavikEnumLoadCases.SnowServiceability:
                        case calsavikEnumLoadCases.DeadLoadDeflection_ForRoof:
                        case calsavikEnumLoadCases.PointLoadRoofLiveLoad_ForRoof:
                        case calsavikEnumLoadCases.SnowServiceability_ForRoof:
                        case calsavikEnumLoadCases.LiveLoadDeflection_ForRoof:
                        case calsavikEnumLoadCases.DeadLoadWindDeflection_ForRoof:
                        case calsavikEnumLoadCases.Fascia:
                        case calsavikEnumLoadCases.PointLoadDeadLoadDeflection_ForRoofBeams:
                        case calsavikEnumLoadCases.PointLoadRoofLiveLoad_ForRoofBeams:
                        case calsavikEnumLoadCases.SnowServiceability_ForRoofBeams: 
                            rtn = CheckBasicDeflection(LoadCaseId);
                            break;
                        case calsavikEnumLoadCases.PointLoadOHDefl:
                        case calsavikEnumLoadCases.PointLoadOHDefl_ForRoof:
                            // Both overhang point load cases share CheckPointLoadOHDeflection,
                            // which is called with no arguments.
                            rtn = CheckPointLoadOHDeflection();
                            break;
                        case calsavikEnumLoadCases.CantileverALiveLoad:
                            // Cantilever live load checks run only when DoingStrength is false;
                            // otherwise rtn stays true for these cases. The argument is true for
                            // the A case and false for the B case.
                            if (DoingStrength == false)
                            {
                                if (CheckCantLiveLoadDefl(true) == false) rtn = false;
                            }
                            break;
                        case calsavikEnumLoadCases.CantileverBLiveLoad:
                            if (DoingStrength == false)
                            {
                                if (CheckCantLiveLoadDefl(false) == false) rtn = false;
                            }
                            break;
                        case calsavikEnumLoadCases.NewZealandServiceability:
                            // The NZ serviceability case has its own check method and takes no
                            // inputs from here.
                            if (CheckDeflectionNZServiceability() == false) rtn = false;
                            break;
                        case calsavikEnumLoadCases.Uplift:
                            // Uplift borrows another case's check: DeadLoadDeflection when
                            // DoingLiveLoad is false, and LiveLoadMax_End_Spans when it is true.
                            if ((DoingDeflection == true) && (DoingLiveLoad == false))
                            {
                                if (CheckBasicDeflection(calsavikEnumLoadCases.DeadLoadDeflection) == false) rtn = false;
                            }
                            else if ((DoingDeflection == true) && (DoingLiveLoad == true))
                            {
                                if (CheckBasicDeflection(calsavikEnumLoadCases.LiveLoadMax_End_Spans) == false) rtn = false;
                            }
                            break;
                        default:
                            // Any case not listed here throws. Because this is a plain Exception,
                            // the second catch below wraps it with this method's name.
                            throw new Exception("A deflection load case was encoutered without a corresponding check");
                    }
                    // A ratio at or above LARGE_NUMBER is not logged, and each overhang ratio
                    // below uses the same threshold.
                    if (mMatrixResults.RigidityRatio < calsavikCS_GlobalConstants.LARGE_NUMBER)
                    {
                        mMatrixParameters.DebugResults.AddRow("Rigidity ratio", mMatrixResults.RigidityRatio.ToString(),true);
                    }
                    // Overhang ratios are logged only when that overhang has a positive length.
                    // Side A reads CantileverALength, while side B reads OHB.Length.
                    if (mMatrixParameters.SpanSupportModified.CantileverALength > 0)
                    {
                        if (mMatrixResults.OHARigRatio < calsavikCS_GlobalConstants.LARGE_NUMBER)
                        {
                            mMatrixParameters.DebugResults.AddRow("OH1 Rigidity ratio", mMatrixResults.OHARigRatio.ToString(),true);
                        }
                    }
                    if (mMatrixParameters.SpanSupportModified.OHB.Length > 0)
                    {
                        if (mMatrixResults.OHBRigRatio < calsavikCS_GlobalConstants.LARGE_NUMBER)
                        {
                            mMatrixParameters.DebugResults.AddRow("OH2 Rigidity ratio", mMatrixResults.OHBRigRatio.ToString(),true);
                        }
                    }
                }
                return rtn;

            }
            catch (calsavikCS_Exception ex)
            {
                // Exceptions that are already calsavikCS_Exception are not wrapped again; AddTrace
                // is given this method's name and its result is rethrown. This catch must come
                // before the general one, because C# rejects a catch clause that an earlier clause
                // already covers.
                throw ex.AddTrace("CheckDeflection");
            }

            catch (Exception ex)
            {
                // Any other exception, including the one thrown for an unlisted case, is wrapped
                // once with this method's name.
                throw new calsavikCS_Exception(ex, "CheckDeflection");
            }



        }

        #endregion


    }
}
