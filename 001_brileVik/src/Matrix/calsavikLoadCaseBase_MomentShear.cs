/*
 * Checks a member's moment and shear results against their capacities, and computes the per-lay
 * moment capacities those checks read. Shared state lives in mMatrixParameters and mMatrixResults.
 * MomentCalculation sets per-lay buckling inputs and hands each lay to a rafter above-line routine
 * or a general routine. MomentCalculationForComputeIT instead stores a rho value on each lay,
 * fills moment infos from continuous and discrete restraints, and then raises them where torsional
 * restraint intervals give more. CheckMomentShear compares each lay's SupportMEnd with its Moment,
 * and the support reactions with the shear capacities, as capacity-to-demand ratios, keeps running
 * minimums in mMatrixResults and returns false only on a shear ratio below 1. Every method wraps
 * failures in calsavikCS_Exception under its own name.
 */
using System;
using System.Collections.Generic;

namespace solsaFen.Matrix
{
    public abstract partial class calsavikLoadCaseBase
    {
        //moment
        private bool CheckMomentShear(bool StoreOHRatios, List<calsavikCS_MomentLay> SectionLayColl)
        {
             // Returns true unless a shear ratio fell below 1 in the tests further down. Moment
             // results only write debug rows, update ratios and set CheckExceeded, which switches
             // those shear tests off. Every ratio is capacity over demand, so 1.0 is exactly at
             // capacity and lower fails. DesignStrengthRatio, OHAStrengthRatio and
             // OHBStrengthRatio on mMatrixResults are only ever lowered here, so they hold the
             // minimum over all calls on the same results object.
             bool CheckLoadCase = false;
            bool CapacityExceeded = false;
            bool CheckExceeded = false;

            double maxUpliftSupportAV = 0;
            double maxDownSupportBV = 0;
            int counter = 0;

            // The minimums start at LARGE_NUMBER so the first real ratio always replaces them. A
            // value still equal to LARGE_NUMBER later means that no lay supplied a ratio for it.
            double minMomentPositive = calsavikCS_GlobalConstants.LARGE_NUMBER;
            double minOHARatioForMomentAndCantilever = calsavikCS_GlobalConstants.LARGE_NUMBER;
            double minOHBRatioForMomentAndCantilever = calsavikCS_GlobalConstants.LARGE_NUMBER;

            double ShearOHRatioA = 0;
            double ShearOHRatioB = 0;
            double OHBRatioForMomentAndCantilever = 0;
            double OHARatioForMomentAndCantilever = 0;
            double MomentOHRatioA = 0;
            double MomentOHRatioB = 0;
            // Holds the Moment paired with the largest SupportMEnd found. It is not reset between
            // lays, so a lay whose SupportMEnd values are all 0 leaves the previous lay's value
            // here; its ratio is then skipped by the nonzero guards below.
            double RestraintLayerModified = 0;
            // Running sum of Lay.Value, so inside the lay loop it is the distance from the member
            // start to the far end of the current lay.
            double CurrentRestraintLayDistance = 0;
            double MomentRatiosOnPositive = 0;
            double Supp_AV_OHRatioA = 0, Shear_OHRatioBoth = 0;


            try
            {


                calsavikCS_SpanSupportCollection myMatrixSpanSupportModified = mMatrixParameters.SpanSupportModified;
                calsavikMemberNodes mNodesObj = mMatrixParameters.MemberNodes;

                mMatrixParameters.DebugResults.AddRow("Check moment/shear", "");


                #region "ONE"

                //BackSpan for ONE

                //get max support AV and BV for shear design checking
                maxUpliftSupportAV = 0;
                maxDownSupportBV = 0;
                // Scans reaction indices from React[1]-1 up to React[last]-2, the range logged
                // below as back span. Example: React = {x, 4, 9} scans indices 3 through 7.
                for (counter = mNodesObj.React[1] - 1; counter <= mNodesObj.React[mNodesObj.React.Length - 1] - 2; counter++)
                {
                    if (Math.Abs(mMatrixResults.SuppAV[counter]) > maxUpliftSupportAV)
                    {
                        maxUpliftSupportAV = System.Convert.ToDouble(Math.Abs(mMatrixResults.SuppAV[counter]));
                    }
                }
                // Uses the same index range as the uplift scan, this time taking the largest
                // absolute downward reaction.
                for (counter = mNodesObj.React[1] - 1; counter <= mNodesObj.React[mNodesObj.React.Length - 1] - 2; counter++)
                {
                    if (Math.Abs(mMatrixResults.SuppBV[counter]) > maxDownSupportBV)
                    {
                        maxDownSupportBV = System.Convert.ToDouble(Math.Abs(mMatrixResults.SuppBV[counter]));
                    }
                }

                double Shear_MaxUplift = 0.0;
                double Shear_MaxDown = 0.0;
                double Shear_Max = 0.0;

                // The back-span shear demand is the larger magnitude of the two directions. The
                // overhang demands below each read one reaction just outside the scanned range:
                // index React[1]-2 for OHA and React[last]-1 for OHB.
                Shear_Max = Math.Max(maxUpliftSupportAV, maxDownSupportBV);

                //get oh support values for shear checking 
                //SuppBV for oha
                //SuppAV for ohb
                if (mNodesObj.OH1 > 0)
                    Shear_MaxDown = Math.Abs(mMatrixResults.SuppBV[mNodesObj.React[1] - 2]);

                if (mNodesObj.OH2 > 0)
                    Shear_MaxUplift = Math.Abs(mMatrixResults.SuppAV[mNodesObj.React[mNodesObj.React.Length - 1] - 1]);

                // Rounding to 5 places lets tiny numerical residue in Shear_MaxDown and
                // Shear_MaxUplift compare equal to zero in the != 0 guards below, so a cantilever
                // with a negligible reaction gets no shear ratio.
                maxUpliftSupportAV = Math.Round(maxUpliftSupportAV, 5);
                maxDownSupportBV = Math.Round(maxDownSupportBV, 5);
                Shear_MaxDown = Math.Round(Shear_MaxDown, 5);
                Shear_MaxUplift = Math.Round(Shear_MaxUplift, 5);

                minMomentPositive = calsavikCS_GlobalConstants.LARGE_NUMBER;
                minOHARatioForMomentAndCantilever = calsavikCS_GlobalConstants.LARGE_NUMBER;
                minOHBRatioForMomentAndCantilever = calsavikCS_GlobalConstants.LARGE_NUMBER;

                #region " CHECK SECTIONS FOR MOMENTS"

                // Each lay contributes one demand/capacity pair: the SupportMEnd of largest
                // magnitude and the Moment stored with it, giving the ratio |Moment| /
                // |SupportMEnd|.
                foreach (calsavikCS_MomentLay Lay in SectionLayColl)
                {
                    // Added before the tests so the overhang checks compare the far end of this
                    // lay with the cantilever lengths. Example: lays of 1200 and 3000 give 1200,
                    // then 4200.
                    CurrentRestraintLayDistance += Lay.Value;
                    // Rafter lays of the three above-line types are checked one restraint segment
                    // at a time. All other lays, including every lay on a non-rafter run, are
                    // checked as a whole.
                    if ((Lay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line || Lay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line || Lay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line) && mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
                    {
                        foreach (calsavikCS_MomentRestraints momr in Lay.RestraintInfoCollection)
                        {
                            // Reset for each restraint segment, so each segment reports its own
                            // peak demand.
                            MomentRatiosOnPositive = 0;
                            foreach (calsavikCS_MomentInfo MointInfos in Lay.MomentInfoCollection)
                            {
                                // An info counts only when both its start and its end lie inside
                                // the restraint's node range. An info that crosses a segment
                                // boundary is skipped for that segment.
                                if (MointInfos.NodePointStart >= momr.StartNodePoint && MointInfos.NodePointEnd <= momr.EndNodePoint)
                                {
                                    if (Math.Abs(MointInfos.SupportMEnd) > Math.Abs(MomentRatiosOnPositive))
                                    {
                                        MomentRatiosOnPositive = MointInfos.SupportMEnd;
                                        RestraintLayerModified = MointInfos.Moment;
                                    }
                                }
                            }

                            // An exceedance here only writes debug rows; unlike the whole-lay
                            // branch it does not set CheckExceeded. After this loop the ratio
                            // variables hold the last segment's pair, and that pair is what the
                            // ratio steps below use.
                            if (Math.Abs(MomentRatiosOnPositive) > Math.Abs(RestraintLayerModified))
                            {
                                mMatrixParameters.DebugResults.AddRow("     Capacity exceeded : SupportM / Moment / RestraintLay", "", true);
                                mMatrixParameters.DebugResults.AddRow("", MomentRatiosOnPositive.ToString("###0.000") + "  /  " + RestraintLayerModified.ToString("###0.000") + " (" + Lay.LayType.ToString() + ")  /  " + momr.Length.ToString("####0.0"), true);
                            }
                            else
                            {
                                mMatrixParameters.DebugResults.AddRow("     SupportM /  Moment / RestraintLay", MomentRatiosOnPositive.ToString("###0.000") + "   /   " + RestraintLayerModified.ToString("###0.000") + " (" + Lay.LayType.ToString() + ")  /  " + momr.Length.ToString("####0.0"));
                            }
                        }
                    }
                    else
                    {
                        // The whole-lay pick keeps the first info with the largest |SupportMEnd|,
                        // since a tie does not replace it. Example: SupportMEnd values -5, 8 and
                        // -8 with Moments 10, 12 and 9 keep 8 and 12.
                        MomentRatiosOnPositive = 0;
                        foreach (calsavikCS_MomentInfo Info in Lay.MomentInfoCollection)
                        {
                            if (Math.Abs(Info.SupportMEnd) > Math.Abs(MomentRatiosOnPositive))
                            {
                                MomentRatiosOnPositive = System.Convert.ToDouble(Info.SupportMEnd);
                                RestraintLayerModified = System.Convert.ToDouble(Info.Moment);
                            }
                        }

                        // Demand above capacity sets CheckExceeded, which later switches off all
                        // three shear failure tests. The CheckLoadCase value set here is
                        // overwritten at the end of the method.
                        if (Math.Abs(MomentRatiosOnPositive) > Math.Abs(RestraintLayerModified))
                        {
                            CheckExceeded = true;
                            CheckLoadCase = true;
                            mMatrixParameters.DebugResults.AddRow("     Capacity exceeded : SupportM / Moment / Lay", "", true);
                            mMatrixParameters.DebugResults.AddRow("", MomentRatiosOnPositive.ToString("###0.000") + "  /  " + RestraintLayerModified.ToString("###0.000") + " (" + Lay.LayType.ToString() + ")  /  " + Lay.Value.ToString("####0.0"), true);
                        }
                        else
                        {
                            mMatrixParameters.DebugResults.AddRow("     SupportM /  Moment / Lay", MomentRatiosOnPositive.ToString("###0.000") + "   /   " + RestraintLayerModified.ToString("###0.000") + " (" + Lay.LayType.ToString() + ")  /  " + Lay.Value.ToString("####0.0"));
                        }
                    }

                    // Overhang ratios are collected only when requested. A lay counts for OHA when
                    // its far end is within CantileverALength of the start. Otherwise it counts
                    // for OHB when its far end reaches the last OHB.Length of the total length. No
                    // lay is counted for both.
                    if (StoreOHRatios == true)
                    {
                        // The ratio is taken only when the demand, rounded to 5 places, is
                        // nonzero, so a near-zero demand never produces a division by zero.
                        if (mNodesObj.OH1 > 0 && CurrentRestraintLayDistance <= mMatrixParameters.SpanSupportModified.CantileverALength && Math.Round(MomentRatiosOnPositive, 5) != 0)
                        {
                            MomentOHRatioA = System.Convert.ToDouble(Math.Abs(RestraintLayerModified) / Math.Abs(MomentRatiosOnPositive));
                            if (MomentOHRatioA < minOHARatioForMomentAndCantilever)
                            {
                                minOHARatioForMomentAndCantilever = MomentOHRatioA;
                            }
                        }
                        else if (mNodesObj.OH2 > 0 && CurrentRestraintLayDistance >= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.OHB.Length && Math.Round(MomentRatiosOnPositive, 5) != 0)
                        {
                            MomentOHRatioB = Math.Abs(RestraintLayerModified) / Math.Abs(MomentRatiosOnPositive);
                            if (MomentOHRatioB < minOHBRatioForMomentAndCantilever)
                            {
                                minOHBRatioForMomentAndCantilever = MomentOHRatioB;
                            }
                        }
                    }

                    // Every lay with nonzero demand also feeds the member-wide minimum.
                    // MomentOHRatioB is reused as scratch here. Example: Moment 12 and SupportMEnd
                    // -8 give 12 / 8 = 1.5.
                    if (Math.Round(MomentRatiosOnPositive, 5) != 0)
                    {
                        MomentOHRatioB = System.Convert.ToDouble(Math.Abs(RestraintLayerModified) / Math.Abs(MomentRatiosOnPositive));
                        if (MomentOHRatioB < minMomentPositive)
                        {
                            minMomentPositive = MomentOHRatioB;
                        }
                    }
                }



                #endregion


                mMatrixParameters.DebugResults.AddRow("     Shear capacity BACKSPAN ", mMatrixResults.MinShear.ToString("###0.000"));
                mMatrixParameters.DebugResults.AddRow("     Maximum shear - BACKSPAN ", Shear_Max.ToString("###0.000"));
                // Back-span shear ratio. With Shear_Max at zero the double division gives
                // infinity, or NaN when MinShear is also zero. Neither value fails the < 1 test or
                // wins the minimum selection at the end.
                Shear_OHRatioBoth = mMatrixResults.MinShear / Shear_Max;

                // The OHA shear ratio is formed only when the overhang exists and its reaction is
                // nonzero. Otherwise ShearOHRatioA stays 0, which the tests below read as no
                // ratio.
                if (mNodesObj.OH1 > 0 && Shear_MaxDown != 0)
                {
                    // With reinforcement, MinShearReinforcementA is divided by ShearOh1 from the
                    // results. Without it, the general MinShear is divided by the reaction read
                    // above.
                    if (myMatrixSpanSupportModified.OHA.ReinforcementCounter > 0)
                    {
                        mMatrixParameters.DebugResults.AddRow("     Shear capacity oha ", mMatrixResults.MinShearReinforcementA.ToString("###0.000"));
                        mMatrixParameters.DebugResults.AddRow("     Maximum shear - oha ", mMatrixResults.ShearOh1.ToString("###0.000"));
                        ShearOHRatioA = System.Convert.ToDouble(mMatrixResults.MinShearReinforcementA / mMatrixResults.ShearOh1);
                    }
                    else
                    {
                        mMatrixParameters.DebugResults.AddRow("     Shear capacity oha ", mMatrixResults.MinShear.ToString("###0.000"));
                        mMatrixParameters.DebugResults.AddRow("     Maximum shear - oha ", Shear_MaxDown.ToString("###0.000"));
                        ShearOHRatioA = System.Convert.ToDouble(mMatrixResults.MinShear / Shear_MaxDown);
                    }
                }

                if (mNodesObj.OH2 > 0 && Shear_MaxUplift != 0)
                {
                    // OHB uses Shear_MaxUplift as its demand in both branches. Only the capacity
                    // changes, to MinShearReinforcementB when the overhang is reinforced.
                    if (myMatrixSpanSupportModified.OHB.ReinforcementCounter > 0)
                    {
                        mMatrixParameters.DebugResults.AddRow("     Shear capacity ohb ", mMatrixResults.MinShearReinforcementB.ToString("###0.000"));
                        mMatrixParameters.DebugResults.AddRow("     Maximum shear - ohB ", Shear_MaxUplift.ToString("###0.000"));
                        ShearOHRatioB = System.Convert.ToDouble(mMatrixResults.MinShearReinforcementB / Shear_MaxUplift);
                    }
                    else
                    {
                        mMatrixParameters.DebugResults.AddRow("     Shear capacity ohb ", mMatrixResults.MinShear.ToString("###0.000"));
                        mMatrixParameters.DebugResults.AddRow("     Maximum shear - ohB ", Shear_MaxUplift.ToString("###0.000"));
                        ShearOHRatioB = System.Convert.ToDouble(mMatrixResults.MinShear / Shear_MaxUplift);
                    }
                }


                // Shear failures are reported only when no whole-lay moment check exceeded
                // capacity. An overhang ratio of 0 means none was computed and is ignored.
                if (CheckExceeded == false)
                {
                    if (Shear_OHRatioBoth < 1)
                    {
                        mMatrixParameters.DebugResults.AddRow("     Capacity exceeded on Shear", "");
                        CapacityExceeded = true;
                    }

                    if (ShearOHRatioA != 0 && ShearOHRatioA < 1 & mNodesObj.OH1 > 0)
                    {
                        mMatrixParameters.DebugResults.AddRow("     Capacity exceeded on Shear ON CANTILEVER", "");
                        CapacityExceeded = true;
                    }

                    if (ShearOHRatioB != 0 && ShearOHRatioB < 1 & mNodesObj.OH2 > 0)
                    {
                        mMatrixParameters.DebugResults.AddRow("     Capacity exceeded on Shear ON CANTILEVER", "");
                        CapacityExceeded = true;
                    }
                }
                //Store OH Values
                if (StoreOHRatios == true)
                {
                    // Takes the smaller of the OHA shear ratio and the OHA moment minimum,
                    // ignoring a shear ratio of 0. Example: shear 0.9 and moment 1.3 give 0.9;
                    // shear 0 and moment 1.3 give 1.3. The stored result can only move down.
                    if (mNodesObj.OH1 > 0)
                    {
                        if (ShearOHRatioA < minOHARatioForMomentAndCantilever && ShearOHRatioA > 0)
                        {
                            OHARatioForMomentAndCantilever = ShearOHRatioA;
                        }
                        else
                        {
                            OHARatioForMomentAndCantilever = minOHARatioForMomentAndCantilever;
                        }
                        if (OHARatioForMomentAndCantilever < mMatrixResults.OHAStrengthRatio)
                        {
                            mMatrixResults.OHAStrengthRatio = OHARatioForMomentAndCantilever;
                        }
                        mMatrixParameters.DebugResults.AddRow("     Strength ratio - OHA", mMatrixResults.OHAStrengthRatio.ToString("###0.000"));
                    }

                    // Same selection for OHB as for OHA above.
                    if (mNodesObj.OH2 > 0)
                    {
                        if (ShearOHRatioB < minOHBRatioForMomentAndCantilever && ShearOHRatioB > 0)
                        {
                            OHBRatioForMomentAndCantilever = ShearOHRatioB;
                        }
                        else
                        {
                            OHBRatioForMomentAndCantilever = minOHBRatioForMomentAndCantilever;
                        }
                        if (OHBRatioForMomentAndCantilever < mMatrixResults.OHBStrengthRatio)
                        {
                            mMatrixResults.OHBStrengthRatio = OHBRatioForMomentAndCantilever;
                        }
                        mMatrixParameters.DebugResults.AddRow("     Strength ratio - OHB", mMatrixResults.OHBStrengthRatio.ToString("###0.000"));
                    }
                }

                // The member-wide ratio is the smaller of back-span shear and the moment minimum.
                // A shear ratio that is not positive, or is infinite or NaN, falls back to the
                // moment minimum.
                if (Shear_OHRatioBoth < minMomentPositive && Shear_OHRatioBoth > 0)
                {
                    Supp_AV_OHRatioA = Shear_OHRatioBoth;
                }
                else
                {
                    Supp_AV_OHRatioA = minMomentPositive;
                }

                // When neither source gave a value, Supp_AV_OHRatioA is LARGE_NUMBER, and the
                // stored ratio changes only if it was larger still.
                if (Supp_AV_OHRatioA < mMatrixResults.DesignStrengthRatio)
                {
                    mMatrixResults.DesignStrengthRatio = Supp_AV_OHRatioA;
                }

                // The result depends only on CapacityExceeded. When CheckExceeded was set the
                // shear tests did not run, so the method returns true.
                if (CapacityExceeded == true)
                {
                    CheckLoadCase = false;
                }
                else
                {
                    CheckLoadCase = true;
                }
                #endregion
            }
            catch (Exception exp)
            {
                // Every failure, including index errors on React or the support arrays, is wrapped
                // under this method's name. An existing calsavikCS_Exception is wrapped again
                // rather than having a trace added.
                throw new calsavikCS_Exception(exp, "CheckMomentShear");
            }

            return CheckLoadCase;

        }

        /// <summary>
        /// Sets the per-lay buckling inputs and passes each lay to the rafter above-line routine or
        /// the general routine. The loop walks mMatrixResults.SectionLay; SectionLayColl is used
        /// only by AddInFLWforK12Calc on bearer and generic runs. DeadLoadOnlyFactor is cleared at
        /// the end, so a caller must set it again before the next strength call that has
        /// dead-load-only support moments, or that call throws.
        /// </summary>
        private void MomentCalculation(List<calsavikCS_MomentLay> SectionLayColl, bool DoingStrength)
        {
            try
            {
                // Bearer and generic runs add FLW restraints from SectionLayColl, and rafter runs
                // add generic bottom restraints; other run types add none. This happens before the
                // loop so the per-lay routines see the added restraints.
                if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer || mMatrixParameters.MatrixRunType == eMatrixRunType.Generic)
                {
                    AddInFLWforK12Calc(SectionLayColl);
                }
                else if (mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
                {
                    AddGenericRestraintsForK12Calc(calsavikEnumRestraintOrientation.Bottom);
                }


                double hvAHF = 0;
                double hvAHF2 = 0;
                double hvGL = 0;

                // iML is chosen once per call from the minimum roof mass: 1200 at or below 40, 330
                // above. The same value is passed to every lay.
                double MinRoofMass = mMatrixParameters.GetMinimumRoofMass();
                int iML = 0;

                if (MinRoofMass <= 40)
                {
                    iML = 1200;
                }
                else
                {
                    iML = 330;
                }
                foreach (calsavikCS_MomentLay Lay in mMatrixResults.SectionLay)
                {
                    // Sets the default hvAHF from KOne by exact double equality: 0.57 or 0.6 give
                    // 0.25, 1 gives 1, and any other value gives 0.8. A computed KOne of 0.6000001
                    // therefore falls into the 0.8 case.
                    if (mMatrixResults.KOne == 0.57 || mMatrixResults.KOne == 0.6)
                    {
                        hvAHF = 0.25;
                    }
                    else if (mMatrixResults.KOne == 1)
                    {
                        hvAHF = 1;
                    }
                    else
                    {
                        hvAHF = 0.8;
                    }

                    double dblMAX = 0;

                    // In strength runs that have dead-load-only support moments, the default is
                    // replaced by a value taken from this lay's own moments. The null test is
                    // inside the && group, so Length is only read on a non-null array.
                    if ((mMatrixParameters.DeadLoadOnlySupportM != null && mMatrixParameters.DeadLoadOnlySupportM.Length != 0) & DoingStrength)
                    {
                        // The factor is cleared at the end of every call, so a second strength
                        // call that does not set it again stops here.
                        if (mMatrixParameters.DeadLoadOnlyFactor == 0)
                        {
                            throw new calsavikCS_Exception("DeadLoadOnly factor is zero, please contact CALSAVIK", "MomentCalculation");
                        }

                        double dblMomentAtMinMom = 0, dblSuppAtLength = 0, dblSupportM = 0;
                        // GetMaxMoment returns, through ref, the lay's maximum moment and the
                        // position where it occurs.
                        Lay.GetMaxMoment(ref dblMomentAtMinMom, ref dblSuppAtLength);

                        // Takes the dead-load support moment at the first node at or past that
                        // position. If no node reaches it, dblSupportM stays 0 and hvAHF becomes
                        // 1.
                        for (int i = 0; i <= mMatrixParameters.MemberNodes.NodePointPos.Length - 1; i++)
                        {
                            if (mMatrixParameters.MemberNodes.NodePointPos[i] >= dblSuppAtLength)
                            {
                                dblSupportM = mMatrixParameters.DeadLoadOnlySupportM[i];
                                break;
                            }
                        }

                        dblMAX = dblMomentAtMinMom;
                        // hvAHF is the share of the maximum moment not taken by factored dead
                        // load, clamped to 0.25..1. Example: a maximum moment of 10, a dead
                        // support moment of 4 and a factor of 1.5 give (10 - 6) / 10 = 0.4.
                        hvAHF = (dblMAX - (dblSupportM * mMatrixParameters.DeadLoadOnlyFactor)) / dblMAX;
                        if (hvAHF > 1)
                        {
                            hvAHF = 1;
                        }
                        else if (hvAHF < 0.25)
                        {
                            hvAHF = 0.25;
                        }
                    }


                    // hvAHF2 scales FB.X down for deep sections: EWP other than I-joists above
                    // depth 95, and glulam or F-grade above depth 300. Example: depth 190 gives
                    // (95/190)^0.1538 ≈ 0.899, and a glulam depth of 600 gives 0.5^0.167 ≈ 0.891.
                    if (mMatrixParameters.Product.IsEWP() && mMatrixParameters.Product.CrossSection != calsavikEnumCrossSection.iJoist)
                    {
                        if (mMatrixParameters.Section.DepthEffective > 95)
                        {
                            hvAHF2 = Math.Pow(95 / mMatrixParameters.Section.DepthEffective, 0.1538);
                        }
                        else
                        {
                            hvAHF2 = 1;
                        }
                    }
                    else if (mMatrixParameters.Product.MaterialCategory == calsavikEnumMaterialCategory.Glulam || mMatrixParameters.Product.IsFGrade())
                    {
                        if (mMatrixParameters.Section.DepthEffective > 300)
                        {
                            hvAHF2 = Math.Pow(300 / mMatrixParameters.Section.DepthEffective, 0.167);
                        }
                        else
                        {
                            hvAHF2 = 1;
                        }
                    }
                    else
                    {
                        hvAHF2 = 1;
                    }

                    // hvGL = 14.71·(E/FB)^-0.48·hvAHF^-0.061. On-flat members and I-joists use
                    // Y-axis values without hvAHF2; all others use X-axis values with the scaled
                    // FB. A lower hvAHF raises hvGL slightly: 0.25 multiplies it by about 1.088.
                    if (mMatrixParameters.OnFlat || mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.iJoist)
                    {
                        hvGL = 14.71 * Math.Pow(mMatrixParameters.Product.E.Y / mMatrixParameters.Section.AlternateProperties.FB.Y, -0.48) * Math.Pow(hvAHF, -0.061);
                    }
                    else
                    {
                        hvGL = 14.71 * Math.Pow(mMatrixParameters.Product.E.X / (mMatrixParameters.Section.AlternateProperties.FB.X * hvAHF2), -0.48) * Math.Pow(hvAHF, -0.061);
                    }

                    // Uses the same above-line rafter test as CheckMomentShear, so both methods
                    // split lays the same way.
                    if ((Lay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line || Lay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line || Lay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line) && mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
                    {
                        MomentCalculation_RafterAboveTheLine(Lay, mMatrixResults.KOne, hvAHF, hvAHF2, hvGL, iML);
                    }
                    else
                    {
                        MomentCalculation_ForRest(Lay, mMatrixResults.KOne, hvAHF, hvAHF2, hvGL, iML);
                    }
                }
                // This line is not reached when an exception is thrown, so the factor survives a
                // failed call.
                mMatrixParameters.DeadLoadOnlyFactor = 0;

            }
            catch (calsavikCS_Exception exp)
            {
                // An exception already of type calsavikCS_Exception gets this method added to its
                // trace; any other exception is wrapped once.
                throw exp.AddTrace("MomentCalculation");
            }
            catch (Exception exp)
            {
                throw new calsavikCS_Exception(exp, "MomentCalculation");
            }
        }

        /// <summary>
        /// Stores each lay's rho value for the ComputeIT path, then fills capacities in two passes
        /// that must run in this order. MomentCalculationForContinuousAndDiscreteRestraints sets
        /// the Moment and k12 of every moment info. MomentCalculationForTortionalRestraints then
        /// only raises Moment values where a torsional interval gives more.
        /// </summary>
        private void MomentCalculationForComputeIT(List<calsavikCS_MomentLay> SectionLayColl, double KOne)
        {
            double hvAHF = 0;
            double hvAHF2 = 0;
            double dblMomentAtMinMom = 0, dblSuppAtLength = 0;


            try
            {
                // pass 2 : To calculate rho values for Site constants and discrete restraints
                //          For ComputeIT_K12.5
                foreach (calsavikCS_MomentLay Lay in SectionLayColl)
                {
                    // Unlike MomentCalculation, a KOne of 1 gives hvAHF 1 only when GFactor is not
                    // 1.2. Otherwise hvAHF comes from material-constant support moments. Example:
                    // a maximum moment of 20 and a support moment of 5 give (20 - 5) / 20 = 0.75.
                    hvAHF = 0;
                    if (KOne == 0.57 || KOne == 0.6)
                    {
                        hvAHF = 0.25;
                    }
                    else if (KOne == 1 && mMatrixParameters.GFactor != 1.2)
                    {
                        hvAHF = 1;
                    }
                    else
                    {
                        // With no MaterialConstants, hvAHF stays 0 and the clamp below lifts it to
                        // 0.25.
                        if (mMatrixParameters.MaterialConstants != null)
                        {
                            Lay.GetMaxMoment(ref dblMomentAtMinMom, ref dblSuppAtLength);
                            hvAHF = System.Convert.ToDouble((dblMomentAtMinMom - mMatrixParameters.MaterialConstants.GetMaterialConstSupportM(dblSuppAtLength)) / dblMomentAtMinMom);
                        }
                        if (hvAHF < 0.25)
                        {
                            hvAHF = 0.25;
                        }


                        if (hvAHF > 1)
                        {
                            hvAHF = 1;
                        }
                    }

                    // Same depth factor as MomentCalculation, with three differences: here every
                    // EWP, I-joists included, uses the 95 rule; EWP is read from
                    // ProductAndSection; and F-grade does not get the glulam rule.
                    if (mMatrixParameters.ProductAndSection.Product.IsEWP())
                    {
                        if (mMatrixParameters.ProductAndSection.Section.DepthEffective > 95)
                        {
                            hvAHF2 = Math.Pow(95 / mMatrixParameters.ProductAndSection.Section.DepthEffective, 0.1538);
                        }
                        else
                        {
                            hvAHF2 = 1;
                        }
                    }
                    else if (mMatrixParameters.Product.MaterialCategory == calsavikEnumMaterialCategory.Glulam)
                    {
                        if (mMatrixParameters.Section.DepthEffective > 300)
                        {
                            hvAHF2 = Math.Pow(300 / mMatrixParameters.Section.DepthEffective, 0.167);
                        }
                        else
                        {
                            hvAHF2 = 1;
                        }
                    }
                    else
                    {
                        hvAHF2 = 1;
                    }
                    // The rho value is stored on the lay for the K12 calculators of both later
                    // passes. On-flat members use Y-axis values without hvAHF2.
                    if (mMatrixParameters.OnFlat)
                    {
                        Lay.SetRho_MaterialConstant = 14.71 * Math.Pow(mMatrixParameters.Product.E.Y / mMatrixParameters.Section.AlternateProperties.FB.Y, -0.48) * Math.Pow(hvAHF, -0.061);
                    }
                    else
                    {
                        Lay.SetRho_MaterialConstant = 14.71 * Math.Pow(mMatrixParameters.Product.E.X / (mMatrixParameters.Section.AlternateProperties.FB.X * hvAHF2), -0.48) * Math.Pow(hvAHF, -0.061);
                    }
                }

                MomentCalculationForContinuousAndDiscreteRestraints(SectionLayColl, KOne);
                MomentCalculationForTortionalRestraints(SectionLayColl, KOne);
            }
            catch (calsavikCS_Exception exp)
            {
                throw exp.AddTrace("MomentCalculationForComputeIT");
            }
            catch (Exception exp)
            {
                throw new calsavikCS_Exception(exp, "MomentCalculationForComputeIT");
            }
        }

        /// <summary>
        /// Raises moment capacities across intervals between consecutive torsional restraints that
        /// a continuous top or bottom restraint covers. It works on copies of
        /// AllLoadsMinusSupports.RestraintColl made with the copy constructor, so inserted
        /// restraints stay out of that collection. For girts and purlins, extra zero-length
        /// torsional restraints are added at bottom restraints of type None before the scan.
        /// </summary>
        private void MomentCalculationForTortionalRestraints(List<calsavikCS_MomentLay> SectionLayColl, double KOne)
        {
            // Start position of the current lay, accumulated as a whole number. Convert.ToInt64
            // rounds Lay.Value to the nearest integer, with halves going to even.
            long dblRestraintPos = 0;
            long cntMATH = 0;

            double hvLocationOfLastRes = 0;
            double hvLocationOfCurrRes = 0;
            double hvk12 = 0;
            double hvk12Top = 0;
            double hvk12bottom = 0;

            //Create deep copy of Restraints

            List<calsavikCS_Restraint> RestraintColl = null;
            RestraintColl = new List<calsavikCS_Restraint>();
            foreach (calsavikCS_Restraint res in mMatrixParameters.AllLoadsMinusSupports.RestraintColl)
            {
                RestraintColl.Add(new calsavikCS_Restraint(res));
            }

            if (mMatrixParameters.MemberCategory == calsavikEnumMemberCategory.Girt || mMatrixParameters.MemberCategory == calsavikEnumMemberCategory.Purlin)
            {
                calsavikCS_Restraint NewtortRes = null;
                calsavikCS_Restraint curRes = null;
                List<calsavikCS_Restraint> RestraintAGColl = new List<calsavikCS_Restraint>();
                for (int i = 0; i < RestraintColl.Count; i++)
                {
                    curRes = RestraintColl[i];
                    // Restraints starting at position 0 are skipped. Each new torsional restraint
                    // copies the position, is set to Both orientations, and then has its length
                    // set to 0.
                    if (curRes.Position.StartPos != 0 && curRes.RestraintType == calsavikEnumRestraintType.None && curRes.RestraintOrientation == calsavikEnumRestraintOrientation.Bottom)
                    {
                        NewtortRes = new calsavikCS_Restraint(new calsavikCS_Position(curRes.Position), calsavikEnumRestraintType.Tortional, calsavikEnumRestraintOrientation.Both);
                        NewtortRes.Position.Length = 0;
                        RestraintAGColl.Add(NewtortRes);
                    }
                }
                // Each new restraint is inserted just after the last torsional restraint,
                // searching from the end, whose start lies before its own; if there is none, it is
                // not inserted. Example: with torsional restraints at 0 and 6000, a new one at
                // 3000 goes right after the one at 0.
                foreach (calsavikCS_Restraint resAG in RestraintAGColl)
                {
                    for (int i = RestraintColl.Count - 1; i >= 0; i--)
                    {
                        curRes = RestraintColl[i];

                        if (curRes.RestraintType == calsavikEnumRestraintType.Tortional && resAG.Position.StartPos > curRes.Position.StartPos)
                        {
                            RestraintColl.Insert(i + 1, resAG);
                            break;
                        }
                    }
                }
            }

            // Torsional capacities use hvAHF 1 for every lay.
            double hvAHF = 1;
            double hvM = 0;

            foreach (calsavikCS_MomentLay Lay in SectionLayColl)
            {
                // The counters reset for each lay. The first torsional restraint only starts the
                // count, so the first interval runs from 0 to the second restraint's right
                // position.
                cntMATH = 0;
                hvLocationOfCurrRes = 0;
                foreach (calsavikCS_Restraint resCur in RestraintColl)
                {
                    if (resCur.RestraintType == calsavikEnumRestraintType.Tortional)
                    {
                        cntMATH += 1;
                        if (cntMATH > 1)
                        {
                            hvLocationOfLastRes = hvLocationOfCurrRes;
                            hvLocationOfCurrRes = resCur.Position.RightPosition;
                            // An interval is used when it contains the lay start, or when it
                            // begins inside the lay. Example: right positions 3000 and 6000 with a
                            // lay from 2000 of length 4000: [0,3000] contains 2000 and [3000,6000]
                            // begins inside, so both intervals apply.
                            if ((hvLocationOfLastRes <= dblRestraintPos && hvLocationOfCurrRes >= dblRestraintPos) || (hvLocationOfLastRes >= dblRestraintPos && hvLocationOfLastRes <= dblRestraintPos + Lay.Value))
                            {
                                hvk12Top = 0;
                                hvk12bottom = 0;
                                // For each face, k12 comes from a continuous restraint on that
                                // face that covers the whole interval, and values found earlier in
                                // the scan are kept; the larger face wins. If neither face has
                                // such a restraint, hvk12 is 0 for the moment call.
                                foreach (calsavikCS_Restraint resTmp in RestraintColl)
                                {
                                    if (resTmp.RestraintType == calsavikEnumRestraintType.Continuous && resTmp.RestraintOrientation == calsavikEnumRestraintOrientation.Top && resTmp.Position.StartPos <= hvLocationOfLastRes && resTmp.Position.RightPosition >= hvLocationOfCurrRes)
                                    {
                                        hvk12Top = K12CalculatorForTortionalRestraints(Lay, Lay.Rho_MaterialConstant, hvLocationOfCurrRes - hvLocationOfLastRes);
                                    }
                                    if (resTmp.RestraintType == calsavikEnumRestraintType.Continuous && resTmp.RestraintOrientation == calsavikEnumRestraintOrientation.Bottom && resTmp.Position.StartPos <= hvLocationOfLastRes && resTmp.Position.RightPosition >= hvLocationOfCurrRes)
                                    {
                                        hvk12bottom = K12CalculatorForTortionalRestraints(Lay, Lay.Rho_MaterialConstant, hvLocationOfCurrRes - hvLocationOfLastRes);
                                    }
                                    if (hvk12Top > hvk12bottom)
                                    {
                                        hvk12 = hvk12Top;
                                    }
                                    else
                                    {
                                        hvk12 = hvk12bottom;
                                    }
                                    // This is computed inside the restraint scan, so it repeats
                                    // once per restraint. The update below only raises Moment, so
                                    // a repeat with the same k12 changes nothing.
                                    hvM = CalculateMoment_ComputeIT(hvk12, KOne, hvAHF);

                                    foreach (calsavikCS_MomentInfo MomentInfos in Lay.MomentInfoCollection)
                                    {
                                        // Moment infos that straddle the interval start, or begin
                                        // inside the interval, are raised to hvM when it is
                                        // larger.
                                        if ((MomentInfos.NodePointStart <= (hvLocationOfLastRes) && MomentInfos.NodePointEnd >= (hvLocationOfLastRes)) || (MomentInfos.NodePointStart >= (hvLocationOfLastRes) && MomentInfos.NodePointStart <= (hvLocationOfCurrRes)))
                                        {
                                            if (hvM > MomentInfos.Moment)
                                            {
                                                MomentInfos.SetMoment = hvM;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                dblRestraintPos += System.Convert.ToInt64(Lay.Value);
            }


        }

        /// <summary>
        /// Builds two cloned layouts of the lays, one with generic top restraints and one with
        /// generic bottom restraints, and computes Moment and k12 for every restraint segment in
        /// both. It then gives each moment info of the original lays the larger of its matching top
        /// and bottom values. The largest chosen value per lay is written to mMatrixResults.Moment
        /// at index lay + 1.
        /// </summary>
        private void MomentCalculationForContinuousAndDiscreteRestraints(List<calsavikCS_MomentLay> SectionLayColl, double KOne)
        {
            try
            {

                // two moment layouts
                // 1) consider deep copy of restraints including top and bottom of Section Restratins
                // 2) consider only bottom portion of Section Restraints on which moments will be calculated.

                List<calsavikCS_MomentLay> SectionLayTopColl = new List<calsavikCS_MomentLay>();

                foreach (calsavikCS_MomentLay Lay in SectionLayColl)
                {
                    // Separate clones are needed because AddGenericRestraintsForK12Calc adds
                    // restraints of a different orientation to each layout, and the clones keep
                    // those restraints out of SectionLayColl.
                    SectionLayTopColl.Add(Lay.clone());
                }


                List<calsavikCS_MomentLay> SectionLayBottomColl = new List<calsavikCS_MomentLay>();
                foreach (calsavikCS_MomentLay Lay in SectionLayColl)
                {
                    SectionLayBottomColl.Add(Lay.clone());
                }

                AddGenericRestraintsForK12Calc(SectionLayTopColl, calsavikEnumRestraintOrientation.Top);

                double hvk12 = 0;
                double hvM = 0;
                double hvAHF = 0;

                // Every segment capacity in this method uses hvAHF 1, and on-flat members take k12
                // = 1.
                hvAHF = 1;


                // For Continuous and Discrete Restraints: Top And Bottom
                foreach (calsavikCS_MomentLay Lay in SectionLayTopColl)
                {
                    foreach (calsavikCS_MomentRestraints Info in Lay.RestraintInfoCollection)
                    {
                        if (mMatrixParameters.OnFlat)
                        {
                            hvk12 = 1;
                        }
                        else
                        {
                            hvk12 = K12CalculatorCalcIT(Info, Lay, Lay.Rho_MaterialConstant, calsavikEnumRestraintOrientation.Top);
                        }
                        hvM = CalculateMoment_ComputeIT(hvk12, KOne, hvAHF);
                        Info.Moment = hvM;
                        Info.k12 = hvk12;
                    }
                }
                AddGenericRestraintsForK12Calc(SectionLayBottomColl, calsavikEnumRestraintOrientation.Bottom);

                foreach (calsavikCS_MomentLay Lay in SectionLayBottomColl)
                {
                    // A bottom layout whose only restraint info has orientation none is treated as
                    // having no intermediate restraint. Its k12 then comes from the
                    // no-intermediate formula over the whole lay length.
                    if (Lay.RestraintInfoCollection.Count == 1 && Lay.RestraintInfoCollection[0].RestraintOrientation == calsavikEnumRestraintOrientation.none)
                    {
                        if (mMatrixParameters.OnFlat)
                        {
                            hvk12 = 1;
                        }
                        else
                        {
                            hvk12 = K12CalculatorForTortionalRestraints_nointermediatebuckilingrestratints(Lay, Lay.Rho_MaterialConstant);
                        }
                        hvM = CalculateMoment_ComputeIT(hvk12, KOne, hvAHF);
                        Lay.RestraintInfoCollection[0].Moment = hvM;
                        Lay.RestraintInfoCollection[0].k12 = hvk12;
                    }
                    else
                    {
                        foreach (calsavikCS_MomentRestraints Info in Lay.RestraintInfoCollection)
                        {
                            if (mMatrixParameters.OnFlat)
                            {
                                hvk12 = 1;
                            }
                            else
                            {
                                hvk12 = System.Convert.ToDouble(K12CalculatorCalcIT(Info, Lay, Lay.Rho_MaterialConstant, calsavikEnumRestraintOrientation.Bottom));
                            }
                            hvM = CalculateMoment_ComputeIT(hvk12, KOne, hvAHF);
                            Info.Moment = hvM;
                            Info.k12 = hvk12;
                        }
                    }
                }


                // Sized Count + 1 because SetMomentElement is called with Tcounter + 1, which
                // leaves index 0 at 0.
                mMatrixResults.Moment = new double[SectionLayColl.Count + 1];
                int cntOutRes = 0;
                int Tcounter = 0;
                calsavikCS_MomentLay CurrentLay = null;
                double dblmoment = 0;
                double hvMOmentTortional = 0;
                double dblEndRest = 0;
                double dblStartRest = 0;
                double dblEndRestBack = 0, dblEndRestBottom = 0, dblStartRestback = 0, dblStartRestbottom = 0;
                double dblk12back = 0, dblk12bottom = 0;
                double hvMAX = 0, dblMAX = 0, dblk12 = hvk12;

                Tcounter = 0;
                for (Tcounter = 0; Tcounter <= SectionLayColl.Count - 1; Tcounter += 1)
                {
                    hvMAX = 0;
                    CurrentLay = SectionLayColl[Tcounter];
                    dblStartRestback = 0;
                    // dblStartRestbottom holds the start of the current lay, so each restraint
                    // window is shifted into member coordinates.
                    foreach (calsavikCS_MomentInfo MomentInfos in CurrentLay.MomentInfoCollection)
                    {
                        dblEndRestBack = 0;
                        dblmoment = 0;
                        cntOutRes = 0;
                        // Walks the top layout's restraint segments for the same lay index as
                        // windows [dblEndRest, dblStartRest], which despite their names are start
                        // then end. Any overlap counts, and a later matching segment overwrites an
                        // earlier one. Example: lay start 5000 with segment lengths 1000 and 2000
                        // gives windows 5000–6000 and 6000–8000; an info from 5500 to 6500 matches
                        // both and takes the second.
                        while (cntOutRes <= SectionLayTopColl[Tcounter].RestraintInfoCollection.Count - 1)
                        {
                            dblEndRest = dblEndRestBack + dblStartRestbottom;
                            dblStartRest = dblEndRestBack + SectionLayTopColl[Tcounter].RestraintInfoCollection[cntOutRes].Length + dblStartRestbottom;
                            if (MomentInfos.NodePointStart >= dblEndRest && MomentInfos.NodePointEnd <= dblStartRest)
                            {
                                dblmoment = System.Convert.ToDouble(SectionLayTopColl[Tcounter].RestraintInfoCollection[cntOutRes].Moment);
                                dblk12back = System.Convert.ToDouble(SectionLayTopColl[Tcounter].RestraintInfoCollection[cntOutRes].k12);
                            }
                            else if (MomentInfos.NodePointStart >= dblEndRest && MomentInfos.NodePointStart <= dblStartRest && MomentInfos.NodePointEnd >= dblStartRest)
                            {
                                dblmoment = System.Convert.ToDouble(SectionLayTopColl[Tcounter].RestraintInfoCollection[cntOutRes].Moment);
                                dblk12back = System.Convert.ToDouble(SectionLayTopColl[Tcounter].RestraintInfoCollection[cntOutRes].k12);
                            }
                            else if (MomentInfos.NodePointStart <= dblEndRest && MomentInfos.NodePointEnd >= dblStartRest)
                            {
                                dblmoment = System.Convert.ToDouble(SectionLayTopColl[Tcounter].RestraintInfoCollection[cntOutRes].Moment);
                                dblk12back = System.Convert.ToDouble(SectionLayTopColl[Tcounter].RestraintInfoCollection[cntOutRes].k12);
                            }
                            else if (MomentInfos.NodePointStart <= dblEndRest && MomentInfos.NodePointEnd >= dblEndRest && MomentInfos.NodePointEnd <= dblStartRest)
                            {
                                dblmoment = System.Convert.ToDouble(SectionLayTopColl[Tcounter].RestraintInfoCollection[cntOutRes].Moment);
                                dblk12back = System.Convert.ToDouble(SectionLayTopColl[Tcounter].RestraintInfoCollection[cntOutRes].k12);
                            }
                            dblEndRestBack += System.Convert.ToDouble(SectionLayTopColl[Tcounter].RestraintInfoCollection[cntOutRes].Length);
                            cntOutRes++;
                        }
                        dblEndRestBottom = 0;
                        // dblmoment and hvMOmentTortional restart at 0 for each info, but
                        // dblk12back and dblk12bottom do not. An info that no segment matches
                        // keeps the k12 of the previous match.
                        hvMOmentTortional = 0;
                        cntOutRes = 0;

                        // The bottom layout uses the same four overlap tests, written as separate
                        // ifs; again the last matching segment wins.
                        while (cntOutRes <= SectionLayBottomColl[Tcounter].RestraintInfoCollection.Count - 1)
                        {
                            dblEndRest = dblEndRestBottom + dblStartRestbottom;
                            dblStartRest = dblEndRestBottom + SectionLayBottomColl[Tcounter].RestraintInfoCollection[cntOutRes].Length + dblStartRestbottom;

                            if (MomentInfos.NodePointStart >= dblEndRest && MomentInfos.NodePointEnd <= dblStartRest)
                            {
                                hvMOmentTortional = System.Convert.ToDouble(SectionLayBottomColl[Tcounter].RestraintInfoCollection[cntOutRes].Moment);
                                dblk12bottom = System.Convert.ToDouble(SectionLayBottomColl[Tcounter].RestraintInfoCollection[cntOutRes].k12);
                            }
                            if (MomentInfos.NodePointStart >= dblEndRest && MomentInfos.NodePointStart <= dblStartRest && MomentInfos.NodePointEnd >= dblStartRest)
                            {
                                hvMOmentTortional = System.Convert.ToDouble(SectionLayBottomColl[Tcounter].RestraintInfoCollection[cntOutRes].Moment);
                                dblk12bottom = System.Convert.ToDouble(SectionLayBottomColl[Tcounter].RestraintInfoCollection[cntOutRes].k12);
                            }
                            if (MomentInfos.NodePointStart <= dblEndRest && MomentInfos.NodePointEnd >= dblStartRest)
                            {
                                hvMOmentTortional = System.Convert.ToDouble(SectionLayBottomColl[Tcounter].RestraintInfoCollection[cntOutRes].Moment);
                                dblk12bottom = System.Convert.ToDouble(SectionLayBottomColl[Tcounter].RestraintInfoCollection[cntOutRes].k12);
                            }
                            if (MomentInfos.NodePointStart <= dblEndRest && MomentInfos.NodePointEnd >= dblEndRest && MomentInfos.NodePointEnd <= dblStartRest)
                            {
                                hvMOmentTortional = System.Convert.ToDouble(SectionLayBottomColl[Tcounter].RestraintInfoCollection[cntOutRes].Moment);
                                dblk12bottom = System.Convert.ToDouble(SectionLayBottomColl[Tcounter].RestraintInfoCollection[cntOutRes].k12);
                            }
                            dblEndRestBottom += System.Convert.ToDouble(SectionLayBottomColl[Tcounter].RestraintInfoCollection[cntOutRes].Length);
                            cntOutRes++;
                        }


                        // The info takes the larger of its top and bottom moments together with
                        // that side's k12; on a tie the bottom side is used.
                        if (dblmoment > hvMOmentTortional)
                        {
                            dblMAX = dblmoment;
                            dblk12 = dblk12back;
                        }
                        else
                        {
                            dblMAX = hvMOmentTortional;
                            dblk12 = dblk12bottom;
                        }

                        if (dblMAX > hvMAX)
                        {
                            hvMAX = dblMAX;
                        }
                        MomentInfos.SetMoment = dblMAX;
                        MomentInfos.Setk12 = dblk12;
                        dblStartRestback += mMatrixResults.Moment.Length;

                    }

                    // MaxK12 only ever increases. The value compared is dblk12 as it was left by
                    // the lay's last moment info.
                    if (dblk12 > CurrentLay.MaxK12)
                    {
                        CurrentLay.SetMaxK12 = dblk12;
                    }
                    // The (int) cast truncates toward zero, so 12.9 is stored as 12.
                    mMatrixResults.SetMomentElement(Tcounter + 1, (int)hvMAX);
                    // Moves the lay start offset forward for the next lay's windows.
                    dblStartRestbottom += CurrentLay.Value;
                }
            }
            catch (calsavikCS_Exception exp)
            {
                throw exp.AddTrace("MomentCalculationForContinuousAndDiscreteRestraints");
            }
            catch (Exception exp)
            {
                throw new calsavikCS_Exception(exp, "MomentCalculationForContinuousAndDiscreteRestraints");
            }
        }


        /// <summary>
        /// Returns k12 for a lay with no intermediate buckling restraint over its full length
        /// Lay.Value. It first forms hvEfDepth from the torsional stiffness st, the y-axis
        /// stiffness iy and a load height of half the effective depth. It then turns that into hvRo
        /// = ro·sqrt(1.1·EIX / (hvEfDepth·depth/2)) and maps hvRo to k12 in three ranges.
        /// </summary>
        private double K12CalculatorForTortionalRestraints_nointermediatebuckilingrestratints(calsavikCS_MomentLay SectionLay, double ro)
        {
            double hvk12;

            double hvMaxDepth = 1.4;
            double hvMaxDepth2 = 3.6;
            double hvEfDepth;
            double hvCritElasticModulus;
            double hvRo;

            double hvS;
            double st = 0.0;
            double iy = 0.0;

            // Because section_side is set to TOP, hvS is +DepthEffective/2 in the formula below.
            string section_side = "TOP";

            if (section_side == "TOP")
                hvS = (mMatrixParameters.Section.DepthEffective / 2);
            else
                hvS = -(mMatrixParameters.Section.DepthEffective / 2);

            // Solid sections take st from mGJ_Solid and iy as Iyy·E.Y. Every other cross-section
            // is cast to calsavikCS_IbeamSection, which throws InvalidCastException for any other
            // section type; the calling method wraps that in calsavikCS_Exception.
            switch (mMatrixParameters.Product.CrossSection)
            {
                case calsavikEnumCrossSection.Solid:
                    st = mGJ_Solid;
                    iy = ((calsavikCS_SolidSection)(mMatrixParameters.ProductAndSection.Section)).Iyy * mMatrixParameters.Product.E.Y;
                    break;
                default:
                    calsavikCS_IbeamSection section = (calsavikCS_IbeamSection)mMatrixParameters.ProductAndSection.Section;
                    st = section.GJ;
                    iy = section.EIY;
                    break;
            }

            // hvEfDepth = (3.6/L)·sqrt(mEIY·st)·(1 − 1.4·(hvS/L)·sqrt(iy/st)), with L = Lay.Value;
            // the bracket shrinks as the lay gets shorter compared with hvS. A non-positive result
            // makes the square root below NaN, every comparison with NaN is false, and k12 stays
            // 1.
            hvEfDepth = (hvMaxDepth2 / SectionLay.Value) * Math.Pow((mEIY * st), 0.5) * (1 - (hvMaxDepth * (hvS / SectionLay.Value) * Math.Pow((iy / st), 0.5)));

            hvCritElasticModulus = Math.Pow((1.1 * EIX) / (hvEfDepth * (mMatrixParameters.Section.DepthEffective / 2)), 0.5);

            hvRo = ro * hvCritElasticModulus;

            // k12 is 1 below hvRo 10, p_clLowestFloorLiveLoad − 0.05·hvRo from 10 up to 20, and
            // 200/hvRo² at 20 and above; the second test overrides the first. Example: hvRo 25
            // gives 200/625 = 0.32, and hvRo 20 gives 0.5.
            hvk12 = 1;
            if ((hvRo >= 10))
            {
                hvk12 = (p_clLowestFloorLiveLoad - (0.05 * hvRo));
            }

            if ((hvRo >= 20))
            {
                hvk12 = (200 / (Math.Pow(hvRo, 2)));
            }
            return hvk12;
        }

    }

}
