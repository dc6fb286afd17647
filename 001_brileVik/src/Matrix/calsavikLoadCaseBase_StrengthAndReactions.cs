/*
 * Runs the strength load case for a member whose matrix analysis results are already held in
 * mMatrixResults. It derives the member's base shear capacity, splits the support-moment diagram
 * into lays, and hands those lays to the moment routines. It then computes a reaction, an uplift
 * record and the minimum bearing lengths for every support. StrengthCalc drives the sequence:
 * CalculateLay walks SupportM node by node, closing each lay with GetZeroCrossingPoint and filling
 * it through StoreSuppMInSectionLay and GetSupportMatPoint. Reactions then turns SuppAV, SuppBV
 * and NodeReact into support reactions, stepping trial bearing lengths through the two capacity
 * methods and calling UpdateUpliftArray. All methods share state through mMatrixParameters,
 * mMemberNodes and mMatrixResults, so SupportM, the end-force arrays, NodeReact and KOne must be
 * filled before StrengthCalc or Reactions is called.
 */
using System;
using System.Collections.Generic;

namespace solsaFen
{
    namespace Matrix
    {
        /// <summary>
        /// Load Case base
        /// </summary>
        public abstract partial class calsavikLoadCaseBase
        {
            /// <summary>
            /// Performs the strength load case calculation
            /// </summary>
            /// <returns>
            /// True if the calculation succeeds
            /// </returns>
            public bool StrengthCalc(calsavikEnumTestOptions inTestOptions)
            {
                //   ################# COMPLETE CALCULATIONS FOR STRENGTH LOAD CASE ################################################

                try
                {
                    // Variables
                    bool lReturnStatus = false;
                    // vSuppTotal_OhA_K1_K15_K21 holds the unreinforced shear capacity of the whole
                    // member and ends up in MinShear; lShearCapacityStrength only ever holds the
                    // extra share added by reinforcement at one overhang.
                    double lShearCapacityStrength = 0d, vSuppTotal_OhA_K1_K15_K21 = 0d;
                    double lPHIToUse = 0d;
                    double lBeamBucklingStability = 0d;
                    // k6 is a plain multiplier in every capacity formula below, so a value of 1
                    // leaves the results unchanged.
                    double lImpactLoad = mMatrixParameters.Settings.K6HighTempFactor; // k6
                    double lSpecificGravity = 0d; // G19 - specific gravity - Affects I joist strengths 
                    calsavikCS_Product lProduct = mMatrixParameters.Product;
                    calsavikCS_Section lSection = mMatrixParameters.Section;
                    // k4 for tension and shear at the configured EMC; of the two branches below
                    // only the OpenWeb formula multiplies by it.
                    double vBasicCapacity = modFunctions.Determinek4(lProduct, calsavikEnumActionEffect.TensionAndShear, mMatrixParameters.Settings.EMC);

                    // Calculate shear capacity: Strength

                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.CalcIT)
                    {
                        // CalcIT runs take the phi chosen in the parameters, every other run type
                        // the product's own phi; Reactions makes the same choice again for bearing
                        // capacities.
                        lPHIToUse = mMatrixParameters.SelectedPHI;
                    }
                    else
                    {
                        lPHIToUse = lProduct.PHI;
                    }

                    // vSuppTotal based on LJ04/LJ05-063
                    if (lProduct.CrossSection == calsavikEnumCrossSection.OpenWeb)
                    {
                        // For open web sections the FS component depends on orientation: the Y
                        // value when the member lies on flat, the X value otherwise.
                        double lOH1_K1_K15_K21 = 0d;
                        if (mMatrixParameters.OnFlat)
                        {
                            lOH1_K1_K15_K21 = lSection.AlternateProperties.FS.Y;
                        }
                        else
                        {
                            lOH1_K1_K15_K21 = lSection.AlternateProperties.FS.X;
                        };
                        // Capacity = phi·K1·k4·k6·(2/3)·depth·breadth·fs·sections/1000. Example:
                        // phi 0.9, K1 1, k4 1, k6 1, depth 200, breadth 35, fs 5 and one section
                        // give 0.9·2·200·35·5/3/1000 = 21.
                        vSuppTotal_OhA_K1_K15_K21 = lPHIToUse * mMatrixResults.KOne * vBasicCapacity * lImpactLoad * 2 * lSection.DepthEffective * lSection.BreadthEffective * lOH1_K1_K15_K21 * mMatrixParameters.ProductAndSection.NumSections / 3 / 1000;
                    }
                    else if (lProduct.CrossSection == calsavikEnumCrossSection.iJoist)
                    {
                        // The cast requires an I-beam section object whenever the product is
                        // iJoist; any other section type throws here and the catch below rethrows
                        // it as a calsavikCS_Exception.
                        calsavikCS_IbeamSection l_pSection = (calsavikCS_IbeamSection)mMatrixParameters.Section;
                        // G19 for bending and shear, derived from the settings and the section's
                        // own G19 value.
                        lSpecificGravity = modFunctions.Determine_g19(calsavikEnumActionEffectply.BendingAndshear, mMatrixParameters.Settings, l_pSection.G19);
                        lBeamBucklingStability = l_pSection.VCapJoint;
                        // The joint shear capacity VCapJoint is scaled by the section count, phi,
                        // K1, G19 and k6 to give the unreinforced capacity.
                        vSuppTotal_OhA_K1_K15_K21 = mMatrixParameters.ProductAndSection.NumSections * lPHIToUse * mMatrixResults.KOne * lSpecificGravity * lImpactLoad * lBeamBucklingStability;
                        double red_TOTAL_FactoredJoistCapacity = 0d;
                        double clo_Plywood_Fastener_Strength_Reduction_Factor = 0d;
                        double clo_LVLRedFasteneringFactor = 0d;
                        // The three values are filled by reference; only
                        // red_TOTAL_FactoredJoistCapacity is read afterwards.
                        Reinforcement_Section_Properties(ref clo_Plywood_Fastener_Strength_Reduction_Factor, ref clo_LVLRedFasteneringFactor, ref red_TOTAL_FactoredJoistCapacity);
                        // Each reinforcement counted at overhang A adds factored joist
                        // capacity·D1·15/1000 with the same factors as the base capacity. Example:
                        // all factors 1, capacity 2, D1 300 and a counter of 2 add 2·300·15·2/1000
                        // = 18. With a counter of 0, MinShearReinforcementA is not written in this
                        // call.
                        if (mMatrixParameters.SpanSupportModified.OHA.ReinforcementCounter > 0)
                        {
                            lShearCapacityStrength = mMatrixParameters.ProductAndSection.NumSections * lPHIToUse * mMatrixResults.KOne * lSpecificGravity * lImpactLoad * red_TOTAL_FactoredJoistCapacity * l_pSection.D1 * 15 * mMatrixParameters.SpanSupportModified.OHA.ReinforcementCounter / 1000;
                            mMatrixResults.MinShearReinforcementA = vSuppTotal_OhA_K1_K15_K21 + lShearCapacityStrength;
                        }
                        // Overhang B repeats the overhang A formula with its own counter;
                        // lShearCapacityStrength is simply overwritten, so the A share survives
                        // only in MinShearReinforcementA.
                        if (mMatrixParameters.SpanSupportModified.OHB.ReinforcementCounter > 0)
                        {
                            lShearCapacityStrength = mMatrixParameters.ProductAndSection.NumSections * lPHIToUse * mMatrixResults.KOne * lSpecificGravity * lImpactLoad * red_TOTAL_FactoredJoistCapacity * l_pSection.D1 * 15 * mMatrixParameters.SpanSupportModified.OHB.ReinforcementCounter / 1000;
                            mMatrixResults.MinShearReinforcementB = vSuppTotal_OhA_K1_K15_K21 + lShearCapacityStrength;
                        }

                    }
                    // Cross sections other than OpenWeb and iJoist leave the capacity at its
                    // initial 0, so MinShear becomes 0 for them.
                    mMatrixResults.MinShear = vSuppTotal_OhA_K1_K15_K21;

                    // Moment lay
                    mMatrixResults.SectionLay = new List<calsavikCS_MomentLay>();
                    // CalculateLay builds a fresh list from the current SupportM, so any lays from
                    // an earlier call are replaced.
                    mMatrixResults.SectionLay = CalculateLay();
                    // CalcIT runs use their own moment routine driven by K1; all other runs tell
                    // MomentCalculation whether the DoingStrength flag is set.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.CalcIT)
                    {
                        this.MomentCalculationForComputeIT(mMatrixResults.SectionLay, mMatrixResults.KOne);
                    }
                    else
                    {
                        this.MomentCalculation(mMatrixResults.SectionLay, (inTestOptions & calsavikEnumTestOptions.DoingStrength) == calsavikEnumTestOptions.DoingStrength);
                    }

                    // Reactions runs for strength and non-strength options alike, after the
                    // moments; the bearing-length search inside it only happens when DoingStrength
                    // is set.
                    this.Reactions(inTestOptions);

                    // Check moment and shear
                    if ((inTestOptions & calsavikEnumTestOptions.DoingStrength) == calsavikEnumTestOptions.DoingStrength)
                    {
                        lReturnStatus = false;
                        // The flag handed to CheckMomentShear ends up true for every load case
                        // except Strength1, which has no unfactored load.
                        lReturnStatus = true;
                        // Moment because strength1 had no unfact load
                        if (this.LoadCaseId == calsavikEnumLoadCases.Strength1)
                        {
                            lReturnStatus = false;
                        };
                        // A failed moment or shear check returns false at once, so none of the
                        // ratio rows below are written for this load case.
                        if (!this.CheckMomentShear(lReturnStatus, mMatrixResults.SectionLay))
                        {
                            return false;
                        }
                    }

                    // display ratio
                    if (mMatrixResults.DesignStrengthRatio < calsavikCS_GlobalConstants.LARGE_NUMBER)
                        mMatrixParameters.DebugResults.AddRow("Strength ratio", mMatrixResults.DesignStrengthRatio.ToString(), true);
                    // Ratios at or above LARGE_NUMBER are not shown; each overhang ratio also
                    // needs that overhang to have a positive length, read from CantileverALength
                    // for A and OHB.Length for B.
                    if (mMatrixParameters.SpanSupportModified.CantileverALength > 0 && mMatrixResults.OHAStrengthRatio < calsavikCS_GlobalConstants.LARGE_NUMBER)
                        mMatrixParameters.DebugResults.AddRow("OH1 Strength ratio", mMatrixResults.OHAStrengthRatio.ToString(), true);
                    if (mMatrixParameters.SpanSupportModified.OHB.Length > 0 && mMatrixResults.OHBStrengthRatio < calsavikCS_GlobalConstants.LARGE_NUMBER)
                        mMatrixParameters.DebugResults.AddRow("OH2 Strength ratio", mMatrixResults.OHBStrengthRatio.ToString(), true);

                    // An empty row separates this load case from the next in the debug output.
                    mMatrixParameters.DebugResults.AddRow("", "");
                    return true;

                }
                catch (calsavikCS_Exception l_pException)
                {
                    // Exceptions already of the project's own type gain a trace entry naming this
                    // method; any other exception is wrapped with the method name, the same
                    // pattern Reactions follows.
                    throw l_pException.AddTrace("StrengthCalc");
                }
                catch (System.Exception l_pException)
                {
                    throw new calsavikCS_Exception(l_pException, "StrengthCalc");
                }


            }

            public void Reactions(calsavikEnumTestOptions inTestOptions)
            {
                // +++ Calculate reactions without uplift consideration for inner supports +++++++++
                try
                {
                    short lEndSupport;
                    int lSupportNo, lLengthOfSupports;
                    int lFactor;
                    // Reused for each capacity computed in the two bearing-length searches.
                    double lReaction = 0d;
                    int lBuckling;
                    int lBearingLength = 0;
                    solsaFen.Results.calsavikCS_LoadCaseReaction lLoadCaseReaction = null;
                    double lDoubleSpanLength;
                    string lDoubleSpanPositions;
                    short lSupportZeroPosition = 0;
                    // Despite its name, this local holds k4 for bending and compression and is
                    // passed as the k4 argument of both capacity methods.
                    double lBreadthEffGross = (double)modFunctions.Determinek4(mMatrixParameters.Product, calsavikEnumActionEffect.BendingAndCompression, mMatrixParameters.Settings.EMC); // K4 Basic Capacity
                    double lImpactLoad = mMatrixParameters.Settings.K6HighTempFactor; // K6 Strength Increase Factor
                    double lSpecificGravity = 0d;


                    // G19 is only set for I-beam sections; other sections pass 0 to the capacity
                    // methods.
                    if (mMatrixParameters.Section is calsavikCS_IbeamSection)
                        lSpecificGravity = modFunctions.Determine_g19(calsavikEnumActionEffectply.Compression, mMatrixParameters.Settings, ((calsavikCS_IbeamSection)mMatrixParameters.Section).G19);
                    // A new collection sized by SupportCount replaces the reactions of any earlier
                    // call.
                    mMatrixResults.LoadCaseReactions = new solsaFen.Results.calsavikCS_LoadCaseReactions(mMatrixParameters.SpanSupportModified.SupportCount);
                    // A comma-separated list of integer positions; each entry goes through
                    // int.Parse, so a non-integer entry throws and is rethrown as
                    // calsavikCS_Exception.
                    lDoubleSpanPositions = mMatrixParameters.SpanSupportModified.SupportPositionAsTriangles;
                    // The running distance along the member starts at the overhang A length, where
                    // support 1 sits, and grows by each span once its left support has been
                    // handled.
                    lDoubleSpanLength = mMatrixParameters.SpanSupportModified.CantileverALength;
                    double lPHIToUse = 0d;

                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.CalcIT)
                    {
                        lPHIToUse = (double)mMatrixParameters.SelectedPHI;
                    }
                    else
                    {
                        lPHIToUse = mMatrixParameters.Product.PHI;
                    }

                    // Supports are numbered from 1 to SupportCount inclusive, and Reactions is
                    // indexed the same way.
                    for (lSupportNo = 1; lSupportNo <= mMatrixParameters.SpanSupportModified.SupportCount; lSupportNo++)
                    {
                        mMatrixParameters.SpanSupportModified.get_ItemSupport(lSupportNo);
                        // Taken from SpanSupport rather than SpanSupportModified; its Pos.Length
                        // is the actual bearing length used for the CalcIT capacities.
                        calsavikSpanItem lItemSupport = (calsavikSpanItem)mMatrixParameters.SpanSupport.get_ItemSupport(lSupportNo);
                        lLoadCaseReaction = new solsaFen.Results.calsavikCS_LoadCaseReaction();

                        // Supports default to intermediate; only the first support without
                        // overhang 1 and the last support without overhang 2 become end supports,
                        // the same test the capacity methods repeat.
                        lEndSupport = 1;
                        // both overhangs must exist otherwise there are no end supports and ok stays 1d ***********************************
                        if (lSupportNo == 1 && mMemberNodes.OH1 == 0)
                        {
                            lEndSupport = 0;
                        }

                        // If the last support is not there then there is only one end support ****************************************

                        if (lSupportNo == mMatrixParameters.SpanSupportModified.SupportCount && mMemberNodes.OH2 == 0)
                        {
                            lEndSupport = 0;
                        }

                        // *** Calculate Reaction ***********************************************************************

                        if (lSupportNo == 1)
                        {
                            // With no overhang 1 at support 1, only SuppAV at index React-1
                            // contributes. In every other case SuppBV at index React-2 is added,
                            // which needs React to be at least 2. The node reaction is divided by
                            // 1000 before it is subtracted, and the result is divided by KOne.
                            if (mMemberNodes.OH1 == 0 && mMemberNodes.OH2 == 0 || mMemberNodes.OH1 == 0 && mMemberNodes.OH2 == 1)
                            {
                                mMatrixResults.Reactions[1] = (mMatrixResults.SuppAV[mMemberNodes.React[lSupportNo] - 1] - mMatrixResults.NodeReact[mMemberNodes.React[lSupportNo]] / 1000.0) / mMatrixResults.KOne;
                            }
                            else
                            {
                                mMatrixResults.Reactions[lSupportNo] = (mMatrixResults.SuppBV[mMemberNodes.React[lSupportNo] - 2] + mMatrixResults.SuppAV[mMemberNodes.React[lSupportNo] - 1] - mMatrixResults.NodeReact[mMemberNodes.React[lSupportNo]] / 1000.0) / mMatrixResults.KOne;
                            }
                        }
                        else
                        {
                            // Example: SuppBV 3.0, SuppAV 2.5, NodeReact 500 and KOne 0.8 give
                            // (3.0 + 2.5 - 0.5) / 0.8 = 6.25.
                            mMatrixResults.Reactions[lSupportNo] = (mMatrixResults.SuppBV[mMemberNodes.React[lSupportNo] - 2] + mMatrixResults.SuppAV[mMemberNodes.React[lSupportNo] - 1] - mMatrixResults.NodeReact[mMemberNodes.React[lSupportNo]] / 1000.0) / mMatrixResults.KOne;
                        }
                        // The stored reaction multiplies KOne back in, while Reactions keeps the
                        // value divided by KOne so it can be compared with capacities that carry
                        // no K1.
                        lLoadCaseReaction.Reaction = mMatrixResults.Reactions[lSupportNo] * mMatrixResults.KOne;
                        lLoadCaseReaction.K1 = mMatrixResults.KOne;
                        // Both K1 factors are stored alongside the reaction so later consumers can
                        // rescale it.
                        lLoadCaseReaction.K1Fastener = mMatrixResults.KOneFastener;
                        if (lEndSupport == 0)
                        {
                            lLoadCaseReaction.SupportType = calsavikEnumSupportType.EndSupport;
                        }
                        else
                        {
                            lLoadCaseReaction.SupportType = calsavikEnumSupportType.IntermediateSupport;
                        }

                        // Stays 0 when no listed position reaches the running distance.
                        lSupportZeroPosition = 0;

                        // '*** Determine support position ***
                        // ' By interpreting the position relative to the critical vertical deflection position

                        for (lFactor = 0; lFactor <= lDoubleSpanPositions.Split(',').Length - 1; lFactor++)
                        {
                            // Picks the first listed position at or beyond the running distance
                            // and stores its 1-based index. Example: the list "0,3000,6000" with a
                            // running distance of 3000 gives position 2.
                            if (int.Parse(lDoubleSpanPositions.Split(',')[lFactor]) >= lDoubleSpanLength)
                            {
                                lSupportZeroPosition = Convert.ToInt16(lFactor + 1);
                                break;
                            }
                        }
                        // The reported reaction has KOne multiplied back in and is formatted to
                        // two decimals.
                        mMatrixParameters.DebugResults.AddRow("     Support " + Convert.ToString(lSupportZeroPosition) + " reaction", (mMatrixResults.Reactions[lSupportNo] * mMatrixResults.KOne).ToString("###0.00"));
                        if (lSupportNo < mMatrixParameters.SpanSupportModified.SupportCount)
                        {
                            // The last support has no following span, so the distance only
                            // advances for the supports before it.
                            lDoubleSpanLength = lDoubleSpanLength + mMatrixParameters.SpanSupportModified.ItemSpan(lSupportNo).Pos.Length;
                        }

                        // The entry is keyed by the list position found above, not by the
                        // support's loop number.
                        lLoadCaseReaction.SupportNo = lSupportZeroPosition;
                        // Records which strength equation and load case produced this reaction.
                        lLoadCaseReaction.ReactionLoadCaseNo = this.mLoadCaseStrengthEquation;
                        lLoadCaseReaction.LoadCase = this.LoadCaseId;


                        // *** Calculate Bearing Length ***************************************************************"

                        // v2.0.09b: added uplift factors
                        // Store this load case for plate checking

                        double lUpliftFactorStrength = 0.0;
                        // Both factors stay 0 for run types not listed, and a zero factor disables
                        // uplift recording below.
                        double lUpliftFactorDeflection = 0.0;

                        if (mMatrixParameters.MatrixRunType == eMatrixRunType.Product)
                        {
                            // Product runs use the joist factors; Generic and Bearer runs both use
                            // the bearer factors.
                            lUpliftFactorStrength = this.Factors.Joist_Uplift_React_Strength;
                            lUpliftFactorDeflection = this.Factors.Joist_Uplift_React_Defl;
                        }
                        else if (mMatrixParameters.MatrixRunType == eMatrixRunType.Generic)
                        {
                            lUpliftFactorStrength = this.Factors.Bearer_Uplift_React_Strength;
                            lUpliftFactorDeflection = this.Factors.Bearer_Uplift_React_Defl;
                        }
                        else if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
                        {
                            lUpliftFactorStrength = this.Factors.Bearer_Uplift_React_Strength;
                            lUpliftFactorDeflection = this.Factors.Bearer_Uplift_React_Defl;
                        }
                        else if (mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
                        {
                            // Rafter runs use fixed thresholds: 4 for strength and 2 for
                            // deflection.
                            lUpliftFactorStrength = 4d;
                            lUpliftFactorDeflection = 2d;
                        }

                        // don't do this for CalcIT
                        if (mMatrixParameters.MatrixRunType != eMatrixRunType.CalcIT)
                        {
                            // Strength options compare against the strength factor and all other
                            // options against the deflection factor; CalcIT runs never record
                            // uplift.
                            if ((inTestOptions & calsavikEnumTestOptions.DoingStrength) == calsavikEnumTestOptions.DoingStrength)
                            {
                                // Only a reaction, already divided by KOne, that is above a
                                // positive factor is recorded, and the factor itself, not the
                                // reaction, becomes the uplift point load.
                                if (lUpliftFactorStrength > 0.0 && mMatrixResults.Reactions[lSupportNo] > lUpliftFactorStrength)
                                {
                                    this.UpdateUpliftArray(lSupportNo, lUpliftFactorStrength, inTestOptions, mMatrixResults.KOne);
                                }
                            }
                            else
                            {
                                if (lUpliftFactorDeflection > 0.0 && mMatrixResults.Reactions[lSupportNo] > lUpliftFactorDeflection)
                                {
                                    this.UpdateUpliftArray(lSupportNo, lUpliftFactorDeflection, inTestOptions, mMatrixResults.KOne);
                                }
                            }
                        }

                        // For strength check
                        if ((inTestOptions & calsavikEnumTestOptions.DoingStrength) == calsavikEnumTestOptions.DoingStrength)
                        {
                            // The 9999 is overwritten on the first pass, because the loop always
                            // runs at least once.
                            lBearingLength = 9999;
                            // Trial bearing lengths are 20, 20, 25, 30 and so on, up to 135 on the
                            // 25th pass, since the second pass repeats 20. The loop stops at the
                            // first length whose capacity exceeds the negated reaction, so bearing
                            // reactions are negative in this sign convention. If no length passes,
                            // 135 is kept.
                            for (lBuckling = 1; lBuckling <= 25; lBuckling++)
                            {
                                if (lBuckling == 1)
                                {
                                    lBearingLength = 20;
                                }
                                if (lBuckling > 2)
                                {
                                    lBearingLength += 5;
                                }
                                // The capacity carries no K1 factor, which matches Reactions after
                                // its division by KOne.
                                lReaction = Convert.ToDouble(this.CalculateCapacityAtBearingLength(lBearingLength, lSupportNo, lPHIToUse, lBreadthEffGross, lImpactLoad, lSpecificGravity));
                                if (lReaction > mMatrixResults.Reactions[lSupportNo] * -1)
                                    break;
                            }



                            // Store result
                            // Compute IT capacity at actual bearing length
                            if (mMatrixParameters.MatrixRunType == eMatrixRunType.CalcIT)
                            {
                                // CalcIT runs also report the capacity at the actual support
                                // length, scaled back up by KOne.
                                lReaction = this.CalculateCapacityAtBearingLength(lItemSupport.Pos.Length, lSupportNo, lPHIToUse, lBreadthEffGross, lImpactLoad, lSpecificGravity);
                                lLoadCaseReaction.CapacityAtBearingLength = lReaction * mMatrixResults.KOne;
                            }
                            // The searched length is stored for CalcIT runs as well.
                            lLoadCaseReaction.Bearing = (int)Math.Round(Convert.ToDouble(lBearingLength));


                            // *** Calculate Web Line Load For I joist Only***************************************************************"
                            // Calculate with variable phi

                            lLengthOfSupports = 0;

                            if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.iJoist)
                            {
                                // Unlike the bearing loop, the step starts on the second pass: 20,
                                // 25, 30 and so on, up to 140 on the 25th pass, which is kept if
                                // no length passes.
                                for (lBuckling = 1; lBuckling <= 25; lBuckling++)
                                {
                                    if (lBuckling == 1)
                                    {
                                        lLengthOfSupports = 20;
                                    }
                                    if (lBuckling > 1)
                                    {
                                        lLengthOfSupports += 5;
                                    }
                                    // Uses the same stopping rule as the bearing loop, against the
                                    // web capacity.
                                    lReaction = Convert.ToDouble(this.CalculateWebCapacityAtBearingLength(lLengthOfSupports, lSupportNo, lPHIToUse, lBreadthEffGross, lImpactLoad, lSpecificGravity));
                                    if (lReaction > mMatrixResults.Reactions[lSupportNo] * -1)
                                        break;
                                }



                                // Store result
                                // compute WebLoad at actual bearing
                                if (mMatrixParameters.MatrixRunType == eMatrixRunType.CalcIT)
                                {
                                    // For CalcIT runs, the web capacity at the actual support
                                    // length, scaled back by KOne.
                                    lReaction = this.CalculateWebCapacityAtBearingLength(lItemSupport.Pos.Length, lSupportNo, lPHIToUse, lBreadthEffGross, lImpactLoad, lSpecificGravity);
                                    lLoadCaseReaction.WebCapacityAtBearingLength = lReaction * mMatrixResults.KOne;
                                }
                                lLoadCaseReaction.WebBearing = (int)Math.Round(Convert.ToDouble(lLengthOfSupports));
                            }
                        }// End If sScreen = sSTRENGTH process i joist
                        // Added under the position found by the list search, which is 0 when no
                        // listed position reached the running distance.
                        mMatrixResults.LoadCaseReactions.AddReaction(lSupportZeroPosition, lLoadCaseReaction);
                    }
                    return;
                }
                catch (calsavikCS_Exception cE)
                {
                    // Same exception handling pattern as StrengthCalc.
                    throw cE.AddTrace("Reactions");
                }
                catch (Exception ex)
                {
                    throw new calsavikCS_Exception(ex, "Reactions");
                }
            }

            // -----------------------
            private void UpdateUpliftArray(int SupportNo, double UpliftReaction, calsavikEnumTestOptions inTestOptions, double kOne)
            {
                // ++++++++++++++++
                // Update array containing stuff for checking uplift in deflection
                //--------------------
                int lReactionNum = 0;
                // Keeps one uplift record per load case in UpliftList. The first call for a load
                // case creates the record with a copy of every matrix load's length and value;
                // each call then appends one support number and one point load.
                int lPointLoad;
                calsavikCS_Uplift lUpliftObj = null;

                // Searches by LoadCaseId; a match means an earlier support of this load case has
                // already recorded uplift.
                foreach (calsavikCS_Uplift lObj in mMatrixResults.UpliftList)
                {
                    if (lObj.LoadCase == LoadCaseId)
                    {
                        lUpliftObj = lObj;
                        break;
                    }
                }
                if (lUpliftObj == null)
                {
                    lUpliftObj = new calsavikCS_Uplift();
                    mMatrixResults.UpliftList.Add(lUpliftObj);
                    // The load arrays are filled 1-based, in the enumeration order of
                    // mMatrixLoads.
                    lReactionNum = 1;
                    foreach (calsavikMatrixLoad lMatrixLoad in mMatrixLoads)
                    {
                        lUpliftObj.set_LoadLengths(lReactionNum, lMatrixLoad.LoadLength);
                        lUpliftObj.set_LoadingArray(lReactionNum, lMatrixLoad.LoadValue);
                        lReactionNum++;
                    }

                    // new test options
                    lUpliftObj.LoadCase = mLoadCaseId;
                    // Test options and kOne are captured on the first call only; later calls for
                    // the same load case keep those values.
                    lUpliftObj.TestOptions = inTestOptions;
                    lUpliftObj.kOne = kOne;
                }
                lUpliftObj.AddSupportNo(SupportNo);
                // The point load is the passed value times 1000, truncated to int: 4.2567 becomes
                // 4256.
                lPointLoad = (int)(UpliftReaction * 1000.0);
                lUpliftObj.AddPointLoad(lPointLoad);
            }

            //---------------------------------------------------------------------------------------
            private double CalculateCapacityAtBearingLength(double BearLength, int SupportNo, double PHI_toUse, double k4, double k6, double G19)
            {
                // ********** Can be improved ***************************************************

                // Compute capacity at interior support
                // In Multiple/Cantilever systems bearing on interior supports can be greater than 100 mm

                double lWebBucklingParameter, lF1, lF2, lWebheight, lWebInstabilityCoefficient, lBearingStressCoeffient;
                // Returns the bearing capacity at a trial bearing length. OpenWeb sections use the
                // product's FP.X strength with a bearing-length factor; all other sections use an
                // I-beam web formula that differs between end and intermediate supports.
                short lSupportValidity;
                double lPrincipleBearingStrength, lSG;
                double lfp90DepthEffect;

                try
                {
                    lWebBucklingParameter = 0.0;
                    lF1 = 0.0;
                    lF2 = 0.0;
                    lWebheight = 0.0;
                    lWebInstabilityCoefficient = 0.0;
                    lBearingStressCoeffient = 0.0;
                    // Support kind starts as intermediate; the two tests below are the same
                    // end-support rule used in Reactions.
                    lSupportValidity = 1;
                    lPrincipleBearingStrength = 0.0;
                    lSG = 0.0;
                    lfp90DepthEffect = 0.0;


                    // If Not end support
                    if (SupportNo == 1 && mMemberNodes.OH1 == 0)
                    {
                        lSupportValidity = 0;
                    }

                    // If last support is not there then there is only one end support

                    if (SupportNo == mMatrixParameters.SpanSupportModified.SupportCount && mMemberNodes.OH2 == 0)
                    {
                        lSupportValidity = 0;
                    }



                    // The factor 3.5·L^-0.25 applies only at intermediate supports with 0 < L <=
                    // 150; end supports, longer bearings and zero or negative lengths use 1.
                    // Example: L = 20 gives 3.5/2.115 ≈ 1.655, while at L = 150 the formula gives
                    // ≈ 1.0, so the switch to 1 is nearly continuous.
                    if (lSupportValidity == 0)// End Support
                    {
                        lfp90DepthEffect = 1.0;
                    }
                    else if (BearLength > 150) //
                    {
                        lfp90DepthEffect = 1.0;
                    }
                    else if (BearLength > 0)
                    {
                        lfp90DepthEffect = (3.5 * Math.Pow((double)BearLength, (double)(-0.25)));
                    }
                    else // there is no bear length
                    {
                        lfp90DepthEffect = 1.0;
                    }


                    if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.OpenWeb)
                    {
                        // OpenWeb capacity = phi·FP.X·L·breadth·k4·k6·factor/1000·sections.
                        // Example: phi 0.9, FP.X 5, L 20, breadth 35, k4 = k6 = 1, factor 1.655
                        // and one section give about 5.21.
                        lPrincipleBearingStrength = PHI_toUse * mMatrixParameters.Product.FP.X * BearLength * mMatrixParameters.Section.BreadthEffective * k4 * k6 * lfp90DepthEffect / 1000.0 * mMatrixParameters.ProductAndSection.NumSections;
                        return (double)lPrincipleBearingStrength;

                    }

                    {
                        // Every cross section other than OpenWeb reaches this block and must be an
                        // I-beam section, or the cast throws.
                        var l_pSection = (calsavikCS_IbeamSection)(mMatrixParameters.Section);

                        // lSG is fixed at 1, so it leaves the formulas below unchanged.
                        lSG = 1.0;
                        // test for 3, 4 or more lyers
                        if (l_pSection.NoPlys == 3)
                        {
                            // F1 and F2 by ply count: 3 plies use 0.83 and 0.52, 4 plies use 0.75
                            // and 0.65, any other count uses 0.87 and 0.74.
                            lF1 = 0.83;
                            lF2 = 0.52;
                        }
                        else if (l_pSection.NoPlys == 4)
                        {
                            lF1 = 0.75;
                            lF2 = 0.65;
                        }
                        else
                        {
                            lF1 = 0.87;
                            lF2 = 0.74;
                        }
                        // End supports take a web height of bearing plus one flange depth;
                        // intermediate supports take bearing plus two flange depths.
                        if (lSupportValidity == 0) // End Supports
                        {
                            lWebheight = BearLength + l_pSection.FlangeDepth;
                            // The clear web depth is the effective depth minus both flanges.
                            lWebBucklingParameter = l_pSection.DepthEffective - 2.0 * l_pSection.FlangeDepth;
                            // Web slenderness (clear depth over web thickness, times F1) is
                            // combined with the square root of a bearing-length ratio; at end
                            // supports the flange term in the denominator is scaled by
                            // p_clLowestFloorLiveLoad.
                            lBearingStressCoeffient = lF1 * (lWebBucklingParameter / l_pSection.WebThickness) * Math.Pow((BearLength + 0.5 * l_pSection.FlangeDepth) / (0.5 * lF2 * lWebBucklingParameter + 3.0 * BearLength + p_clLowestFloorLiveLoad * l_pSection.FlangeDepth), 0.5);
                            // Instability coefficient = 1 - 0.3·coefficient·sqrt(SG·FCPly/EPly),
                            // so a more slender web lowers the capacity.
                            lWebInstabilityCoefficient = (1.0 - 0.3 * lBearingStressCoeffient * Math.Pow(lSG * mMatrixParameters.Product.FCPly / mMatrixParameters.Product.EPly, 0.5));
                            // Capacity = sections·phi·G19·k6·TweBeff·web
                            // height·FCPly·SG·instability/1000.
                            lPrincipleBearingStrength = mMatrixParameters.ProductAndSection.NumSections * PHI_toUse * G19 * k6 * l_pSection.TweBeff * lWebheight * mMatrixParameters.Product.FCPly * lSG * lWebInstabilityCoefficient / 1000;
                        }
                        else
                        {
                            lWebheight = BearLength + 2.0 * l_pSection.FlangeDepth;
                            lWebBucklingParameter = l_pSection.DepthEffective - 2.0 * l_pSection.FlangeDepth;
                            // Intermediate-support form: the numerator adds two flange depths to
                            // L, and the denominator uses 2.5·F2·clear depth + 2·L + 6 flange
                            // depths.
                            lBearingStressCoeffient = lF1 * (lWebBucklingParameter / l_pSection.WebThickness) * Math.Pow((BearLength + 2.0 * l_pSection.FlangeDepth) / (2.5 * lF2 * lWebBucklingParameter + 2.0 * BearLength + 6.0 * l_pSection.FlangeDepth), 0.5);
                            lWebInstabilityCoefficient = (1.0 - 0.3 * lBearingStressCoeffient * Math.Pow(lSG * mMatrixParameters.Product.FCPly / mMatrixParameters.Product.EPly, 0.5));
                            lPrincipleBearingStrength = mMatrixParameters.ProductAndSection.NumSections * PHI_toUse * G19 * k6 * l_pSection.TweBeff * lWebheight * mMatrixParameters.Product.FCPly * lSG * lWebInstabilityCoefficient / 1000;
                        }

                        return (double)lPrincipleBearingStrength;

                    }
                }
                catch (Exception exit)
                {
                    throw new calsavikCS_Exception(exit, "CalculateCapacityAtBearingLength");
                }

            }
            // -----------------------------
            private double CalculateWebCapacityAtBearingLength(double BearLengthWeb, int SupportNo, double PHI_toUse, double k4, double k6, double G19)
            {


                // For I-Joist only

                // Can be improved
                // In Multiple/Cantilever systems bearing on interior supports can be greater than 100 mm
                // ********** Can be improved ***************************************************
                try
                {
                    // Web bearing capacity for an I-beam section: sections·phi·6·web
                    // height·FCPly/1000, with the web height chosen by support kind as in
                    // CalculateCapacityAtBearingLength.
                    short lSupportValidity = 1;
                    double lWebheight = 0;
                    double lPrincipleWebBearingStrength = 0;
                    var l_pSection = (calsavikCS_IbeamSection)mMatrixParameters.Section;


                    // If Not end support


                    if (SupportNo == 1 && mMemberNodes.OH1 == 0)
                    {
                        lSupportValidity = 0;
                    }


                    // If last support is not there then there is only one end support


                    if (SupportNo == mMatrixParameters.SpanSupportModified.SupportCount && mMemberNodes.OH2 == 0)
                    {
                        lSupportValidity = 0;
                    }


                    if (lSupportValidity == 0) // End Support
                    {
                        // Example: L 20, flange depth 38, phi 0.9, FCPly 10 and one section give a
                        // height of 58 and 0.9·6·58·10/1000 ≈ 3.13 at an end support; an
                        // intermediate support has height 96 and gives ≈ 5.18.
                        lWebheight = BearLengthWeb + l_pSection.FlangeDepth;
                        lPrincipleWebBearingStrength = (mMatrixParameters.ProductAndSection.NumSections * PHI_toUse * 6.0 * lWebheight * mMatrixParameters.Product.FCPly / 1000);
                    }
                    else
                    {
                        lWebheight = BearLengthWeb + 2.0 * l_pSection.FlangeDepth;
                        lPrincipleWebBearingStrength = (mMatrixParameters.ProductAndSection.NumSections * PHI_toUse * 6.0 * lWebheight * mMatrixParameters.Product.FCPly / 1000);

                    }

                    return (double)lPrincipleWebBearingStrength;

                }
                catch (Exception exit)
                {
                    throw new calsavikCS_Exception(exit, "CalculateWebCapacityAtBearingLength");
                }

            }
            // ------------------
            private void StoreSuppMInSectionLay(calsavikCS_MomentLay sectionlay, double lStart, decimal lEnd)
            {

                // Splits the lay's x range into pieces between consecutive node points, clipped to
                // the lay. It appends one MomentInfo per piece, with the moment at both ends
                // interpolated by GetSupportMatPoint.
                double lLayStart;
                double lLayEnd;
                long lNoNodePoints;
                calsavikCS_MomentInfo lMomentInfo = null;

                try
                {
                    // The lay runs from XForLayEnd minus its Value (its length) up to XForLayEnd.
                    lLayStart = Convert.ToDouble(sectionlay.XForLayEnd - sectionlay.Value);
                    lLayEnd = Convert.ToDouble(sectionlay.XForLayEnd);
                    lNoNodePoints = 0L;
                    // Node i is paired with node i+1, so the last start index visited is the
                    // second-to-last node.
                    for (lNoNodePoints = 0; lNoNodePoints <= mMatrixParameters.MemberNodes.NodePointPos.Length - 1 - 1; lNoNodePoints++)
                    {

                        // Both node points in lay  def
                        if ((mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints] >= lLayStart) && (mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints + 1] <= lLayEnd))
                        {
                            // Both nodes lie inside the lay, so the piece is the whole node
                            // interval.
                            lMomentInfo = new calsavikCS_MomentInfo();
                            lMomentInfo.SetNodePointStart = mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints];
                            lMomentInfo.SetNodePointEnd = mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints + 1];
                            lMomentInfo.SetSupportMStart1 = GetSupportMatPoint(mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints]);
                            lMomentInfo.SetSupportMEnd = GetSupportMatPoint(mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints + 1]);
                            sectionlay.MomentInfoCollection.Add(lMomentInfo);

                            // At end moments are outside lay  def
                        }
                        else if ((mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints] >= lLayStart) && (mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints] <= lLayEnd) && (mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints + 1] >= lLayEnd))
                        {
                            // The interval starts inside the lay and ends past it, so the piece is
                            // clipped at the lay end; zero-length pieces are dropped.
                            lMomentInfo = new calsavikCS_MomentInfo();
                            lMomentInfo.SetNodePointStart = mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints];
                            lMomentInfo.SetNodePointEnd = lLayEnd;
                            lMomentInfo.SetSupportMStart1 = GetSupportMatPoint(mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints]);
                            lMomentInfo.SetSupportMEnd = GetSupportMatPoint(lLayEnd);
                            if (lMomentInfo.NodePointStart != lMomentInfo.NodePointEnd)
                            {
                                sectionlay.MomentInfoCollection.Add(lMomentInfo);
                            }
                            // Both points are outside lay  def
                        }
                        else if ((mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints] <= lLayStart) && (mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints + 1] >= lLayEnd))
                        {
                            // The interval covers the whole lay, so the piece is the lay itself.
                            lMomentInfo = new calsavikCS_MomentInfo();
                            lMomentInfo.SetNodePointStart = lLayStart;
                            lMomentInfo.SetNodePointEnd = lLayEnd;
                            lMomentInfo.SetSupportMStart1 = GetSupportMatPoint(lLayStart);
                            lMomentInfo.SetSupportMEnd = GetSupportMatPoint(lLayEnd);
                            if (lMomentInfo.NodePointStart != lMomentInfo.NodePointEnd)
                            {
                                sectionlay.MomentInfoCollection.Add(lMomentInfo);
                            }
                            // At start moments are outside lay  def
                        }
                        else if ((mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints] <= lLayStart) && (mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints + 1] >= lLayStart) && (mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints + 1] <= lLayEnd))
                        {
                            // The interval starts before the lay and ends inside it, so the piece
                            // is clipped at the lay start.
                            lMomentInfo = new calsavikCS_MomentInfo();
                            lMomentInfo.SetNodePointStart = lLayStart;
                            lMomentInfo.SetNodePointEnd = mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints + 1];
                            lMomentInfo.SetSupportMStart1 = GetSupportMatPoint(lLayStart);
                            lMomentInfo.SetSupportMEnd = GetSupportMatPoint(mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints + 1]);
                            if (lMomentInfo.NodePointStart != lMomentInfo.NodePointEnd)
                            {
                                sectionlay.MomentInfoCollection.Add(lMomentInfo);
                            }
                        }
                        else if (mMatrixParameters.MemberNodes.NodePointPos[lNoNodePoints + 1] > lLayEnd)
                        {
                            // Reached only when no case above matched and the next node lies past
                            // the lay end. Example: a lay from 1000 to 2500 with nodes at 0, 800,
                            // 1600, 2400 and 3200 gives the pieces 1000–1600, 1600–2400 and
                            // 2400–2500.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new calsavikCS_Exception(ex, "StoreSuppMInSectionLay");
                }

            }
            // -----------------------------
            private List<calsavikCS_MomentLay> CalculateLay()
            {

                // Cuts the support-moment diagram into lays. A lay closes where the moment changes
                // sign or at the last node, and the lays created depend on how many supports were
                // passed since the last closing: none, one, or two or more.
                int lSuppZeroCount;
                int lSuppOneCount;
                long lCount = 0;

                double b;
                double a;
                bool clOHNeg = false;
                bool clOHPos = false;
                long lZeroCounter = 0;

                calsavikCS_MomentLay.calsavikEnumLayType lOHLayType = default(calsavikCS_MomentLay.calsavikEnumLayType);
                double lOHA = 0.0;
                // Start position of the current lay
                double li_TriangularEndLength;
                double clSuppMBeforeOverhangs = 0.0;
                // Distance between the two supports in the current lay
                int lniSuppOne = 0;
                int lniSuppTwo = 0;
                long lStartingPoint = 0;

                // A CS_Matrix_Lay Object
                List<calsavikCS_MomentLay> lMomentLayCollection = new List<calsavikCS_MomentLay>();
                calsavikCS_MomentLay lMomentLay = null;
                calsavikCS_MomentPeakAtSupports lPeakAtSupports = null;
                // Despite its name this is the member count; the loop reads SupportM up to this
                // index inclusive, so SupportM needs MemberCount + 1 entries.
                int li_TotalSupports = mMatrixParameters.MemberNodes.MemberCount;
                double[] lMeters;

                try
                {
                    // lMeters refers to SupportM itself; the support peaks recorded in each lay
                    // are read from it.
                    lMeters = mMatrixResults.SupportM;

                    // Example: node positions 0, 1000, 2000, 3000, 4000, moments 0, 2, 3, -1, 0
                    // and a support at node 2. Node 2 counts the support. Node 3 closes an
                    // UPLIFT_Below_Line pair: 0 to 2000 with peak 3, then 2000 to the crossing at
                    // 2750. Node 4 closes UPLIFT_Above_Line from 2750 to 4000.
                    for (lSuppZeroCount = 0; lSuppZeroCount <= li_TotalSupports; lSuppZeroCount++)
                    {
                        // Node 1 is only ever used as the previous node, when node 2 is examined.
                        if (lSuppZeroCount > 1)
                        {
                            // Both moments are rounded to 5 decimals so tiny residues count as
                            // zero in the sign tests.
                            a = Convert.ToDouble(Math.Round(lMeters[lSuppZeroCount], 5));
                            b = Convert.ToDouble(Math.Round(lMeters[lSuppZeroCount - 1], 5));

                            //test if up or down
                            if (b > 0.0)
                            {
                                // Direction follows the previous moment: a positive value sets
                                // clOHPos, zero or negative sets clOHNeg.
                                clOHNeg = false;
                                clOHPos = true;
                            }
                            else
                            {
                                clOHNeg = true;
                                clOHPos = false;
                            }

                            // check if zero otherwise divide by zero
                            // added counter test on li_Total

                            if ((a != 0.0 || !((b == 0.0) && (lSuppZeroCount < li_TotalSupports))))
                            {
                                // zero crossing happened between pervious and now
                                if ((a <= 0.0 && b > 0.0) || (a >= 0 && b < 0.0) || lSuppZeroCount == li_TotalSupports)
                                {

                                    // Reached only on a sign change or at the last node; a pair of
                                    // zero moments before the last node is skipped. Negative
                                    // direction gives UPLIFT_Above_Line, DOWN_Above_Line or
                                    // DOWN_Double_Peak_Above_Line for none, one or more supports.
                                    // Positive gives DOWN_Below_Line, UPLIFT_Below_Line or
                                    // UPLIFT_Double_Peak_Below_Line.
                                    if (clOHNeg && lZeroCounter == 1)
                                    {
                                        lOHLayType = calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line;
                                    }
                                    else if (clOHPos && lZeroCounter == 0)
                                    {
                                        lOHLayType = calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line;
                                    }
                                    else if (clOHNeg && lZeroCounter > 1)
                                    {
                                        lOHLayType =
calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line;
                                    }
                                    else if (clOHNeg && lZeroCounter == 0)
                                    {
                                        lOHLayType = calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line;
                                    }
                                    else if (clOHPos && lZeroCounter == 1)
                                    {
                                        lOHLayType = calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line;
                                    }
                                    else if (clOHPos && lZeroCounter > 1)
                                    {
                                        lOHLayType =
calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line;
                                    }

                                    // lay without support
                                    if (lZeroCounter == 0)
                                    {
                                        // first lay

                                        li_TriangularEndLength = Convert.ToDouble(this.GetZeroCrossingPoint(lSuppZeroCount));
                                        // With no support passed, a single lay runs from the
                                        // previous closing point lOHA to the zero crossing, kept
                                        // only if its length is positive.
                                        if ((li_TriangularEndLength - lOHA) > 0)
                                        {
                                            lCount++;
                                            lMomentLay = new calsavikCS_MomentLay();
                                            lMomentLay.SetLayType = lOHLayType;
                                            lMomentLay.SetXAtZeroCrossing = li_TriangularEndLength;

                                            lMomentLay.SetValue = li_TriangularEndLength - lOHA;
                                            lMomentLay.SetXForLayEnd = GetZeroCrossingPoint(lSuppZeroCount);

                                            {
                                                StoreSuppMInSectionLay(lMomentLay, lStartingPoint, lSuppZeroCount);
                                            }

                                            lMomentLayCollection.Add(lMomentLay);
                                        }

                                    }
                                    // one support in the lay
                                    else if (lZeroCounter == 1)
                                    {
                                        // with overhang
                                        //**********************
                                        if (mMatrixParameters.MemberNodes.NodePointPos[lniSuppOne] - lOHA > 0)
                                        {
                                            // With one support passed, a lay runs from lOHA up to
                                            // the support and carries the support moment as its
                                            // peak; it is skipped if the support is not past lOHA.
                                            lCount++;
                                            lMomentLay = new calsavikCS_MomentLay();
                                            lMomentLay.SetLayType = lOHLayType;
                                            lMomentLay.SetXAtZeroCrossing = GetZeroCrossingPoint(lSuppZeroCount);

                                            lMomentLay.SetValue = mMatrixParameters.MemberNodes.NodePointPos[lniSuppOne] - lOHA;
                                            lMomentLay.SetXForLayEnd = mMatrixParameters.MemberNodes.NodePointPos[lniSuppOne];

                                            {
                                                StoreSuppMInSectionLay(lMomentLay, lStartingPoint, lniSuppOne);
                                            }

                                            lPeakAtSupports = new calsavikCS_MomentPeakAtSupports();
                                            lPeakAtSupports.SetSupportmMAtSupports = lMeters[lniSuppOne];
                                            lMomentLay.PeakAtSupportsCollection.Add(lPeakAtSupports);

                                            lMomentLayCollection.Add(lMomentLay);
                                        }



                                        // save the triangular bit
                                        li_TriangularEndLength = Convert.ToDouble(this.GetZeroCrossingPoint(lSuppZeroCount));
                                        // The second piece runs from the support to the zero
                                        // crossing and carries the same support peak.
                                        if ((li_TriangularEndLength - mMatrixParameters.MemberNodes.NodePointPos[lniSuppOne]) > 0)
                                        {
                                            //*******************

                                            lCount++;
                                            lMomentLay = new calsavikCS_MomentLay();
                                            lMomentLay.SetLayType = lOHLayType;
                                            lMomentLay.SetXAtZeroCrossing = li_TriangularEndLength;

                                            lMomentLay.SetValue = li_TriangularEndLength - mMatrixParameters.MemberNodes.NodePointPos[lniSuppOne];
                                            lMomentLay.SetXForLayEnd = lMomentLay.XAtZeroCrossing;

                                            {
                                                StoreSuppMInSectionLay(lMomentLay, lniSuppOne, lSuppZeroCount);
                                            }

                                            lPeakAtSupports = new calsavikCS_MomentPeakAtSupports();
                                            lPeakAtSupports.SetSupportmMAtSupports = lMeters[lniSuppOne];
                                            lMomentLay.PeakAtSupportsCollection.Add(lPeakAtSupports);
                                            lMomentLayCollection.Add(lMomentLay);
                                        }



                                        //**  A double peak positive
                                    }
                                    else if (lZeroCounter > 1)
                                    {
                                        // with overhang
                                        //**********************
                                        if (mMatrixParameters.MemberNodes.NodePointPos[lniSuppOne] - lOHA > 0)
                                        {
                                            // With two or more supports, the leading lay up to the
                                            // first support takes its type from the direction
                                            // alone, not from lOHLayType.
                                            lCount++;
                                            lMomentLay = new calsavikCS_MomentLay();
                                            if (clOHNeg)
                                            {
                                                lMomentLay.SetLayType = calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line;
                                            }
                                            else
                                            {
                                                lMomentLay.SetLayType = calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line;
                                            }
                                            lMomentLay.SetXAtZeroCrossing = GetZeroCrossingPoint(lSuppZeroCount);

                                            lMomentLay.SetValue = mMatrixParameters.MemberNodes.NodePointPos[lniSuppOne] - lOHA;
                                            lMomentLay.SetXForLayEnd = mMatrixParameters.MemberNodes.NodePointPos[lniSuppOne];

                                            {
                                                StoreSuppMInSectionLay(lMomentLay, lStartingPoint, lniSuppOne);
                                            }

                                            lPeakAtSupports = new calsavikCS_MomentPeakAtSupports();
                                            lPeakAtSupports.SetSupportmMAtSupports = lMeters[lniSuppOne];
                                            lMomentLay.PeakAtSupportsCollection.Add(lPeakAtSupports);

                                            lMomentLayCollection.Add(lMomentLay);
                                        }

                                        // np support middle
                                        if (clSuppMBeforeOverhangs > 0)
                                        {
                                            // The middle lay spans from the first counted support
                                            // to the last one, clSuppMBeforeOverhangs being their
                                            // distance. It carries both support moments, and the
                                            // distance is also stored on the second peak.
                                            lCount++;
                                            lMomentLay = new calsavikCS_MomentLay();
                                            lMomentLay.SetLayType = lOHLayType;

                                            lMomentLay.SetXAtZeroCrossing = GetZeroCrossingPoint(lSuppZeroCount);

                                            lMomentLay.SetValue = clSuppMBeforeOverhangs;
                                            lMomentLay.SetXForLayEnd = mMatrixParameters.MemberNodes.NodePointPos[lniSuppTwo];

                                            lPeakAtSupports = new calsavikCS_MomentPeakAtSupports();
                                            lPeakAtSupports.SetSupportmMAtSupports = lMeters[lniSuppOne];
                                            lMomentLay.PeakAtSupportsCollection.Add(lPeakAtSupports);

                                            lPeakAtSupports = new calsavikCS_MomentPeakAtSupports();
                                            lPeakAtSupports.SetSupportmMAtSupports = lMeters[lniSuppTwo];
                                            lPeakAtSupports.SetDistanceBetweenSupports = clSuppMBeforeOverhangs;
                                            lMomentLay.PeakAtSupportsCollection.Add(lPeakAtSupports);

                                            {
                                                StoreSuppMInSectionLay(lMomentLay, lniSuppOne, lniSuppTwo);
                                            }

                                            lMomentLayCollection.Add(lMomentLay);


                                        }



                                        // save the triangular bit
                                        li_TriangularEndLength = Convert.ToDouble(this.GetZeroCrossingPoint(lSuppZeroCount));
                                        // The trailing lay runs from the last counted support to
                                        // the zero crossing.
                                        if ((li_TriangularEndLength - mMatrixParameters.MemberNodes.NodePointPos[lniSuppTwo]) > 0)
                                        {
                                            //*******************

                                            lCount++;
                                            lMomentLay = new calsavikCS_MomentLay();
                                            if (clOHNeg)
                                            {
                                                lMomentLay.SetLayType = calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line;
                                            }
                                            else
                                            {
                                                lMomentLay.SetLayType = calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line;
                                            }
                                            lMomentLay.SetXAtZeroCrossing = li_TriangularEndLength;

                                            lMomentLay.SetValue = li_TriangularEndLength - mMatrixParameters.MemberNodes.NodePointPos[lniSuppTwo];
                                            lMomentLay.SetXForLayEnd = lMomentLay.XAtZeroCrossing;

                                            {
                                                StoreSuppMInSectionLay(lMomentLay, lniSuppTwo, lSuppZeroCount);
                                            }

                                            lPeakAtSupports = new calsavikCS_MomentPeakAtSupports();
                                            lPeakAtSupports.SetSupportmMAtSupports = lMeters[lniSuppTwo];
                                            lMomentLay.PeakAtSupportsCollection.Add(lPeakAtSupports);
                                            lMomentLayCollection.Add(lMomentLay);

                                        }

                                    }

                                    //=======================================================================

                                    //reset
                                    lOHA = Convert.ToDouble(lMomentLay.XAtZeroCrossing);
                                    // lOHA has moved to the crossing of the lay just added, and
                                    // the support tracking restarts so the next lay counts only
                                    // supports after this point.
                                    lZeroCounter = 0;
                                    lniSuppTwo = 0;
                                    lniSuppOne = 0;

                                    // remember here

                                    lStartingPoint = lSuppZeroCount;
                                }
                            }


                            //If value of current lay is above a support update the ranges

                            for (lSuppOneCount = 1; lSuppOneCount <= mMatrixParameters.MemberNodes.React.Length - 1; lSuppOneCount++)
                            {

                                // Support counting runs after the closing check, so a support at
                                // the closing node counts toward the next lay. A node counts only
                                // when it is a React node (entry minus 1) and its rounded moment
                                // is non-zero.
                                if (mMatrixParameters.MemberNodes.React[lSuppOneCount] - 1 == lSuppZeroCount && a != 0.0)
                                {
                                    lZeroCounter++;
                                    if (lZeroCounter == 1)
                                    {
                                        lniSuppOne = lSuppZeroCount;
                                    }
                                    else
                                    {
                                        // a support has been found
                                        clSuppMBeforeOverhangs = Convert.ToDouble(mMatrixParameters.MemberNodes.NodePointPos[lSuppZeroCount] - mMatrixParameters.MemberNodes.NodePointPos[lniSuppOne]);
                                        // Each further support becomes the second support, so with
                                        // three or more only the first and the last one found are
                                        // kept.
                                        lniSuppTwo = lSuppZeroCount;
                                    }
                                }
                            }
                        }
                    }
                    return lMomentLayCollection;

                }
                catch (Exception exit)
                {
                    throw new calsavikCS_Exception(exit, "CalculateLay");
                }

            }
            // --------------------
            private double GetZeroCrossingPoint(int NodePointNum)
            {

                // Returns where the moment crosses zero between nodes NodePointNum-1 and
                // NodePointNum by linear interpolation, or the node's own position when its moment
                // is zero or both moments share a sign.
                double bb;
                double gradient;
                try
                {
                    gradient = 0.0;


                    // was left as current m
                    bb = mMatrixResults.SupportM[NodePointNum];


                    // check to see if at a supporst

                    if (bb == 0.0)
                    {
                        // A zero moment makes the node its own crossing; this test also keeps the
                        // divisor below from being zero.
                        return mMatrixParameters.MemberNodes.NodePointPos[NodePointNum];
                    }
                    // if the current and previous M are BOTH negative or BOTH positive then no zero crossing

                    if (((mMatrixResults.SupportM[NodePointNum] < 0) && (mMatrixResults.SupportM[NodePointNum - 1] < 0)) || ((mMatrixResults.SupportM[NodePointNum] > 0) && (mMatrixResults.SupportM[NodePointNum - 1] > 0)))
                    {
                        return mMatrixParameters.MemberNodes.NodePointPos[NodePointNum];
                    }
                    // what fraction of span is zero
                    gradient = bb / (mMatrixResults.SupportM[NodePointNum] - mMatrixResults.SupportM[NodePointNum - 1]);
                    // Example: nodes at 1000 and 2000 with moments 3 and -1 give gradient = -1 /
                    // (-1 - 3) = 0.25 and a crossing at 2000 - 1000·0.25 = 1750.
                    return mMatrixParameters.MemberNodes.NodePointPos[NodePointNum] - (mMatrixParameters.MemberNodes.NodePointPos[NodePointNum] - mMatrixParameters.MemberNodes.NodePointPos[NodePointNum - 1]) * gradient;

                }
                catch (Exception exit)
                {
                    throw new calsavikCS_Exception(exit, "GetZeroCrossingPoint");
                }

            }
            // -------------------
            // ++++++++++++++++
            // Get Support M at point of moment value required
            // the xm & Ym at Nodepoint are stored in CS_Matrix_LoadCaseResult
            //--------------------
            private double GetSupportMatPoint(double lPoint)
            {
                // ++++++++++++++++
                long lNodeCnt;
                // SupportM is interpolated linearly at the requested x, using the first node at or
                // past that point.
                double lFractSpan;
                lNodeCnt = 0L;
                for (lNodeCnt = 0; lNodeCnt <= mMatrixParameters.MemberNodes.NodePointPos.Length - 1; lNodeCnt++)
                {
                    // comparing Node Zero  to point to locate
                    if (mMatrixParameters.MemberNodes.NodePointPos[lNodeCnt] >= lPoint)
                    {
                        // Points at or before node 0 take node 0's moment, exact matches take the
                        // node's own value, and others are interpolated. Example: nodes at 1000
                        // and 2000 with moments 4 and -2 and a point at 1250 give a fraction of
                        // 0.25 and 4 - 6·0.25 = 2.5.
                        if (lNodeCnt == 0L)
                        {
                            // first node
                            return mMatrixResults.SupportM[0];
                        }
                        else if (mMatrixParameters.MemberNodes.NodePointPos[lNodeCnt] == lPoint)
                        {
                            // point match with one on Memeber
                            return mMatrixResults.SupportM[lNodeCnt];
                        }
                        else
                        {
                            // calculates position of point in the  section
                            lFractSpan = (lPoint - mMatrixParameters.MemberNodes.NodePointPos[(lNodeCnt - 1L)]) / (mMatrixParameters.MemberNodes.NodePointPos[lNodeCnt] - mMatrixParameters.MemberNodes.NodePointPos[(lNodeCnt - 1L)]);
                            // calculate Y at lX
                            return mMatrixResults.SupportM[(lNodeCnt - 1L)] + (mMatrixResults.SupportM[lNodeCnt] - mMatrixResults.SupportM[(lNodeCnt - 1L)]) * lFractSpan;
                        }
                    }
                }
                // A point past the last node has no enclosing interval and throws.
                throw new calsavikCS_Exception("Could not ascertain SupportM", "GetSupportMatPoint");
            }

        }

    }

}
