/*
 * Works out the lateral-stability factor K12 and the resulting bending-moment capacity for each
 * moment lay of a member, as part of the partial class calsavikLoadCaseBase. The
 * AddGenericRestraintsForK12Calc overloads and AddInFLWforK12Calc first clip restraints and
 * zero-valued FLW loads onto each lay. They fill each lay's RestraintInfoCollection and
 * ZeroFLWCollection with sub-ranges and with end support moments from GetSupportMatPoint. The
 * moment methods then pick a K12 routine by cross-section, run type, lay type and restraint side,
 * pass K12 into CalculateMoment, and write the capacity back onto the lay's MomentInfo entries.
 * The rafter moment method walks RestraintInfoCollection, so those entries must exist before it
 * runs, and every method reads the shared mMatrixParameters.
 */
using solsaFen.calsavikLoads;
using System;
using System.Collections.Generic;
namespace solsaFen.Matrix
{
    public abstract partial class calsavikLoadCaseBase
    {
        #region PRIVATE

        /// <summary>
        /// Returns K12 for one restraint sub-range of a lay on a calc run, given the slenderness
        /// input ro and the restraint side being checked. It first maps the lay type onto that
        /// side's view, then chooses a K12 formula per lay type. In most branches a restraint on
        /// the checked side can only raise K12, because the larger of the computed value and the
        /// restrained value is kept. Helper errors are rethrown as calsavikCS_Exception with this
        /// method's name in the trace.
        /// </summary>
        private double K12CalculatorCalcIT(calsavikCS_MomentRestraints RestraintSectionLay, calsavikCS_MomentLay SectionLay, double ro, calsavikEnumRestraintOrientation RestraintOrientation)
        {
            try
            {
                double K12 = 0;
                double k12Calc = 0;
                double La = 0;
                calsavikCS_MomentLay.calsavikEnumLayType layType = default;
                // La holds the sub-range length as a double for the length-based helpers below.
                La = Convert.ToDouble(RestraintSectionLay.Length);

                // Checking the Top side uses the lay type as is. For any other side the chain
                // below swaps DOWN with UPLIFT and Above with Below, so DOWN_Below_Line seen from
                // the other side is handled as UPLIFT_Above_Line. A lay type outside the six
                // listed ones leaves layType at its default value.
                if (RestraintOrientation is calsavikEnumRestraintOrientation.Top)
                {
                    layType = SectionLay.LayType;
                }
                else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line)
                {
                    layType = calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line;
                }
                else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line)
                {
                    layType = calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line;
                }
                else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line)
                {
                    layType = calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line;
                }
                else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line)
                {
                    layType = calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line;
                }
                else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line)
                {
                    layType = calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line;
                }
                else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line)
                {
                    layType = calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line;
                }

                // True only when the sub-range's own stored orientation equals the side being
                // checked. Sub-ranges stored with orientation none therefore count as unrestrained
                // for a Top or Bottom check.
                bool RestraintApplies = (RestraintSectionLay.RestraintOrientation == RestraintOrientation);
                // A section wider than it is deep gets K12 = 1 whatever its lay type or
                // restraints, so none of the lay-type branches runs for it.
                if (mMatrixParameters.Section.BreadthEffective > mMatrixParameters.Section.DepthEffective)
                {
                    K12 = 1;
                }


                else if (layType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line | layType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line)
                {
                    // For DOWN_Below_Line and UPLIFT_Double_Peak_Below_Line, a restraint on the
                    // checked side gives the full value 1. Otherwise K12 comes from the moments at
                    // the sub-range's two ends through the two-known-moments helper.
                    if (RestraintApplies)
                    {
                        K12 = 1;
                    }
                    else
                    {
                        K12 = k12_Between_two_points_of_known_moment(La, ro, RestraintSectionLay.SupportMStart, RestraintSectionLay.SupportMEnd);
                    }
                }
                else if (layType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line)
                {
                    // Resetting k12Calc means a non-MasterDFL section keeps the
                    // contraflexure-based K12 unchanged even when the restraint applies.
                    k12Calc = 0;

                    // The contraflexure-and-support helper takes the sub-range length, ro and the
                    // support moments at both ends of the sub-range.
                    K12 = k12_Between_point_of_contriflexure_and_support_computeIT(La, ro, RestraintSectionLay.SupportMStart, RestraintSectionLay.SupportMEnd);

                    if (RestraintApplies)
                    {
                        if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.MasterDFL)
                        {
                            k12Calc = k12_tension_edge_fully_restrained(ro);
                        }
                        // Larger value wins. For example, a helper result of 0.6 and a
                        // tension-edge value of 0.85 give K12 = 0.85, while a helper result of 0.9
                        // stays 0.9.
                        if (K12 < k12Calc)
                        {
                            K12 = k12Calc;
                        }
                    }
                }
                else if (layType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line)
                {
                    k12Calc = 0;
                    // Starts from the two-known-moments helper, then applies the same MasterDFL
                    // tension-edge maximum when the restraint applies.
                    K12 = k12_Between_two_points_of_known_moment(La, ro, RestraintSectionLay.SupportMStart, RestraintSectionLay.SupportMEnd);

                    if (RestraintApplies)
                    {
                        if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.MasterDFL)
                        {
                            k12Calc = k12_tension_edge_fully_restrained(ro);
                        }
                        if (K12 < k12Calc)
                        {
                            K12 = k12Calc;
                        }
                    }
                }



                else if (layType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line)
                {
                    // For MasterDFL, more than one restraint entry on the lay selects the
                    // discrete-restraint-to-tension-edge formula. A single entry uses the
                    // torsional routine named for having no intermediate buckling restraints.
                    bool isMultiKbracing = SectionLay.RestraintInfoCollection.Count > 1;

                    k12Calc = 0;
                    K12 = 0;

                    if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.MasterDFL)
                    {
                        if (isMultiKbracing)
                        {
                            K12 = k12_Discrete_restraint_to_tension_edge(ro, La);
                        }
                        else
                        {
                            K12 = K12CalculatorForTortionalRestraints_nointermediatebuckilingrestratints(SectionLay, ro);
                        }
                    }
                    else
                    {
                        // Other cross sections start from zero. K12 in this case stays 0 unless
                        // the restraint applies and both sub-range ends sit at torsional restraint
                        // points.
                        K12 = 0;
                    }

                    if (RestraintApplies)
                    {

                        if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.MasterDFL)
                        {
                            k12Calc = k12_tension_edge_fully_restrained(ro);
                        }
                        else
                        {
                            // For non-MasterDFL sections the sub-range counts as torsionally held
                            // only when its start and its end each lie within 5 of a candidate
                            // point. The candidates are the torsional restraint start positions
                            // plus the lay's zero crossing, which is appended as one more
                            // candidate.
                            bool StartNodePointInFLW = false;
                            bool EndNodePointInFLW = false;
                            List<double> tortionalRestraintPositions = new List<double>();
                            foreach (calsavikCS_Restraint restraint in mMatrixParameters.AllLoadsMinusSupports.RestraintColl)
                            {
                                if (restraint.RestraintType == calsavikEnumRestraintType.Tortional)
                                {
                                    tortionalRestraintPositions.Add(restraint.Position.StartPos);
                                }
                            }
                            tortionalRestraintPositions.Add(SectionLay.XAtZeroCrossing);

                            foreach (var xinFLW in tortionalRestraintPositions)
                            {
                                // For example, a torsional restraint at 2400 and a sub-range start
                                // at 2403 give a gap of 3, so the start is matched. A gap of 6 is
                                // not matched. Start and end are tested independently against
                                // every candidate.
                                if (Math.Abs(xinFLW - RestraintSectionLay.StartNodePoint) <= 5)
                                {
                                    StartNodePointInFLW = true;
                                }
                                if (Math.Abs(xinFLW - RestraintSectionLay.EndNodePoint) <= 5)
                                {
                                    EndNodePointInFLW = true;
                                }
                            }

                            if (StartNodePointInFLW & EndNodePointInFLW)
                            {
                                // Uses the sub-range length as the torsional length. Which of the
                                // two K12CalculatorForTortionalRestraints overloads runs depends
                                // on the static type of Length.
                                k12Calc = K12CalculatorForTortionalRestraints(SectionLay, ro, RestraintSectionLay.Length);
                            }


                        }
                        // The torsional or tension-edge value replaces the base K12 only when it
                        // is larger.
                        if (K12 < k12Calc)
                        {
                            K12 = k12Calc;
                        }
                    }
                }


                else if (layType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line)
                {
                    k12Calc = 0;
                    // Starts from the contraflexure helper. The alternative value is 1 when the
                    // restraint applies, the compression-edge discrete formula for MasterDFL, and
                    // the two-known-moments helper otherwise. The larger of the two is kept.
                    K12 = k12_Between_point_of_contriflexure_and_support_computeIT(La, ro, RestraintSectionLay.SupportMStart, RestraintSectionLay.SupportMEnd);

                    if (RestraintApplies)
                    {
                        k12Calc = 1;
                    }
                    else if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.MasterDFL)
                    {
                        k12Calc = k12_discrete_restraint_to_compression_edge(La, ro);
                    }
                    else
                    {
                        k12Calc = k12_Between_two_points_of_known_moment(La, ro, RestraintSectionLay.SupportMStart, RestraintSectionLay.SupportMEnd);
                    }

                    if (K12 < k12Calc)
                    {
                        K12 = k12Calc;
                    }
                }
                return K12;
            }
            catch (calsavikCS_Exception exp)
            {
                // A calsavikCS_Exception already raised below keeps its own data and only gains
                // this method's name in its trace. Any other exception is wrapped instead.
                throw exp.AddTrace("K12CalculatorCalcIT");
            }
            catch (Exception exp)
            {
                throw new calsavikCS_Exception(exp, "K12CalculatorCalcIT");
            }
        }

        /// <summary>
        /// Computes K12 for a sub-range bounded by torsional restraints, with laTheta as the length
        /// between them. It builds a stiffness kth from the mEIY term scaled by (π/laTheta)² plus
        /// Gjs, divided by a lever 2·ymax + y0. It then turns kth into an effective slenderness lay
        /// = ro·ex and reads K12 from three bands of lay.
        /// </summary>
        private double K12CalculatorForTortionalRestraints(calsavikCS_MomentLay SectionLay, double ro, double laTheta)
        {
            double K12 = 0;
            double ymax = 0;
            double y0 = 0;
            double kth = 0;
            double ex = 0;
            double lay = 0;
            string restraintLoc = "TOP";
            double Gjs = 0;

            // Girts and purlins take the restraint at the bottom, which makes y0 = −D/2. Every
            // other member category keeps the top position, y0 = +D/2.
            if (mMatrixParameters.MemberCategory == calsavikEnumMemberCategory.Girt | mMatrixParameters.MemberCategory == calsavikEnumMemberCategory.Purlin)
            {
                restraintLoc = "BOTTOM";
            }
            if (restraintLoc == "TOP")
            {
                y0 = mMatrixParameters.Section.DepthEffective / 2;
            }
            else
            {
                y0 = -mMatrixParameters.Section.DepthEffective / 2;
            }
            // With D = 300, ymax = 150. The divisor 2·ymax + y0 is then 450 for a top restraint
            // and 150 for a bottom one, so a bottom restraint triples kth for the same numerator.
            ymax = mMatrixParameters.Section.DepthEffective / 2;

            // MasterDFL uses the stored solid-section GJ. Other products cast the section to
            // calsavikCS_IbeamSection and take its GJ, so a section of any other type throws
            // InvalidCastException here.
            if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.MasterDFL)
            {
                Gjs = mGJ_Solid;
            }
            else
            {
                Gjs = ((calsavikCS_IbeamSection)mMatrixParameters.ProductAndSection.Section).GJ;
            }

            // With positive stiffnesses, a zero laTheta makes π/laTheta infinite, so kth becomes
            // infinite, ex and lay become 0, and K12 stays 1.
            kth = (Math.Pow(Math.PI / laTheta, 2) * mEIY * (Math.Pow(mMatrixParameters.Section.DepthEffective, 2) / 4 + Math.Pow(ymax, 2)) + Gjs) / (2 * ymax + y0);
            // ex = √(1.1·EIX / (kth·D/2)), so ex rises as kth falls. A longer laTheta shrinks the
            // first term of kth and so raises lay.
            ex = Math.Pow(1.1 * EIX / (kth * mMatrixParameters.Section.DepthEffective / 2), 0.5);
            lay = ro * ex;
            K12 = 1;

            // A lay below 10 keeps K12 = 1. From 10 up to 20, K12 is p_clLowestFloorLiveLoad minus
            // 0.05·lay. Both ifs run in order, so for 20 and above the second replaces the first
            // with 200/lay². For example, lay = 25 gives 200/625 = 0.32.
            if (lay >= 10)
            {
                K12 = Convert.ToDouble(p_clLowestFloorLiveLoad - 0.05 * lay);
            }
            if (lay >= 20)
            {
                K12 = 200 / Math.Pow(lay, 2);
            }
            return K12;
        }

        /// <summary>
        /// Overload taking laTheta as a long. It builds kth, ex and lay in the same sequence as the
        /// double overload and applies the same three bands of lay.
        /// </summary>
        private double K12CalculatorForTortionalRestraints(calsavikCS_MomentLay SectionLay, double ro, long laTheta)
        {
            double K12 = 0;
            double ymax = 0;
            double y0 = 0;
            double kth = 0;
            double ex = 0;
            double lay = 0;
            String restraintLoc = "TOP";
            double Gjs = 0;

            if (mMatrixParameters.MemberCategory == calsavikEnumMemberCategory.Girt | mMatrixParameters.MemberCategory == calsavikEnumMemberCategory.Purlin)
            {
                restraintLoc = "BOTTOM";
            }
            if (restraintLoc == "TOP")
            {
                y0 = Convert.ToDouble((double)mMatrixParameters.Section.DepthEffective / 2);
            }
            else
            {
                y0 = -mMatrixParameters.Section.DepthEffective / 2;
            }
            ymax = mMatrixParameters.Section.DepthEffective / (double)2;

            if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.MasterDFL)
            {
                Gjs = mGJ_Solid;
            }
            else
            {
                Gjs = Convert.ToDouble(((calsavikCS_IbeamSection)mMatrixParameters.ProductAndSection.Section).GJ);
            }

            // laTheta is a long, but the numerator is a double, so the division runs in double
            // arithmetic. A zero laTheta therefore yields infinity rather than a
            // DivideByZeroException.
            kth = (Math.Pow((22.0 / 7) / laTheta, 2) * mEIY * (Math.Pow(mMatrixParameters.Section.DepthEffective, 2) / 4 + Math.Pow(ymax, 2)) + Gjs) / (2 * ymax + y0);
            ex = Math.Pow(1.1 * EIX / (kth * mMatrixParameters.Section.DepthEffective / (double)2), 0.5);
            lay = ro * ex;
            K12 = 1;

            if (lay >= 10)
            {
                K12 = p_clLowestFloorLiveLoad - 0.05 * lay;
            }
            if (lay >= 20)
            {
                K12 = 200 / Math.Pow(lay, 2);
            }
            return K12;
        }

        /// <summary>
        /// Clips every non-torsional restraint on the requested side onto each lay in
        /// SectionLayColl. For the covered part it appends a calsavikCS_MomentRestraints with end
        /// support moments from GetSupportMatPoint. Restraints on other sides and torsional
        /// restraints add nothing, and a lay touched by no matching restraint gets no entry from
        /// this overload.
        /// </summary>
        private void AddGenericRestraintsForK12Calc(List<calsavikCS_MomentLay> SectionLayColl, calsavikEnumRestraintOrientation RestraintOrientation)
        {
            try
            {
                double L1Start = 0;
                double L1End = 0;
                double L2Start = 0;
                double L2End = 0;
                calsavikCS_MomentRestraints csMomentRestraints = null;
                bool AddRestraint = false;


                foreach (calsavikCS_Restraint restraint in mMatrixParameters.AllLoadsMinusSupports.RestraintColl)
                {
                    if (restraint.RestraintType != calsavikEnumRestraintType.Tortional)
                    {
                        foreach (calsavikCS_MomentLay momentLay in SectionLayColl)
                        {
                            // A lay is stored as its end position and its length Value, so its
                            // start is derived. For example, XForLayEnd 4000 and Value 1500 give a
                            // lay from 2500 to 4000.
                            L1End = Convert.ToDouble(momentLay.XForLayEnd);
                            L1Start = L1End - momentLay.Value;
                            // Full cover: the restraint starts at or before the lay start and ends
                            // at or after the lay end, so the entry spans the whole lay.
                            if (restraint.Position.StartPos <= L1Start && restraint.Position.RightPosition >= L1End)
                            {
                                AddRestraint = false;
                                if (restraint.RestraintOrientation == RestraintOrientation)
                                {
                                    AddRestraint = true;
                                }
                                if (AddRestraint)
                                {
                                    csMomentRestraints = new calsavikCS_MomentRestraints();
                                    csMomentRestraints.StartNodePoint = L1Start;
                                    csMomentRestraints.EndNodePoint = L1End;
                                    csMomentRestraints.SupportMStart = GetSupportMatPoint(L1Start);
                                    csMomentRestraints.SupportMEnd = GetSupportMatPoint(L1End);
                                    // A restraint of type None is stored with orientation none,
                                    // which K12CalculatorCalcIT treats as not applying. Any other
                                    // type keeps the requested side, since only matching sides get
                                    // this far.
                                    if (restraint.RestraintType == calsavikEnumRestraintType.None)
                                    {
                                        csMomentRestraints.RestraintOrientation = calsavikEnumRestraintOrientation.none;
                                    }
                                    else
                                    {
                                        if (RestraintOrientation == restraint.RestraintOrientation)
                                        {
                                            csMomentRestraints.RestraintOrientation = RestraintOrientation;
                                        }
                                        else
                                        {
                                            csMomentRestraints.RestraintOrientation = calsavikEnumRestraintOrientation.none;
                                        }
                                    }
                                    // Entries are appended in restraint order, so one lay can hold
                                    // several sub-ranges, and these may overlap.
                                    momentLay.RestraintInfoCollection.Add(csMomentRestraints);
                                }
                            }
                            else if (restraint.Position.StartPos >= L1Start && restraint.Position.StartPos <= L1End || restraint.Position.RightPosition >= L1Start && restraint.Position.RightPosition <= L1End)
                            {
                                // Partial overlap: at least one end of the restraint falls inside
                                // the lay. The entry is clipped to the shared part. For example, a
                                // lay from 1000 to 3000 and a restraint from 1500 to 4000 give a
                                // sub-range from 1500 to 3000.
                                AddRestraint = false;
                                if (restraint.RestraintOrientation == RestraintOrientation)
                                {
                                    AddRestraint = true;
                                }
                                if (AddRestraint)
                                {
                                    if (restraint.Position.StartPos >= L1Start)
                                    {
                                        L2Start = restraint.Position.StartPos;
                                    }
                                    else
                                    {
                                        L2Start = L1Start;
                                    }
                                    if (restraint.Position.RightPosition <= L1End)
                                    {
                                        L2End = Convert.ToDouble(restraint.Position.RightPosition);
                                    }
                                    else
                                    {
                                        L2End = L1End;
                                    }
                                    calsavikEnumRestraintOrientation RestraintOrientation_loc;
                                    // On a partial overlap only a Continuous restraint keeps its
                                    // side. Every other type is stored as none even though its
                                    // side matched.
                                    if (restraint.RestraintType == calsavikEnumRestraintType.Continuous)
                                    {
                                        RestraintOrientation_loc = restraint.RestraintOrientation;
                                    }
                                    else
                                    {
                                        RestraintOrientation_loc = calsavikEnumRestraintOrientation.none;
                                    }
                                    csMomentRestraints = new calsavikCS_MomentRestraints();
                                    // A zero-length overlap adds no entry. This happens when the
                                    // restraint only touches a lay end, for example a restraint
                                    // ending exactly at the lay start.
                                    if (L2End - L2Start > 0)
                                    {
                                        csMomentRestraints.StartNodePoint = L2Start;
                                        csMomentRestraints.EndNodePoint = L2End;
                                        csMomentRestraints.SupportMStart = GetSupportMatPoint(L2Start);
                                        csMomentRestraints.SupportMEnd = GetSupportMatPoint(L2End);
                                        csMomentRestraints.RestraintOrientation = RestraintOrientation_loc;
                                        momentLay.RestraintInfoCollection.Add(csMomentRestraints);
                                    }
                                }
                            }
                        }  // next
                    }
                } // next
            } //end try
            catch (calsavikCS_Exception exp)
            {
                throw exp.AddTrace("AddGenericRestraintsForK12Calc");
            }
            catch (Exception exp)
            {
                throw new calsavikCS_Exception(exp, "AddGenericRestraintsForK12Calc");
            }
        }

        #region CalculationForMoment
        /// <summary>
        /// This calculates the moment for calcIT.
        /// </summary>
        private double CalculateMoment_ComputeIT(double k12, double kone, double k9)
        {
            // A CalcIT run uses the user-selected PHI. Any other run uses the product's PHI, which
            // is the value CalculateMoment_Rest always passes.
            if (mMatrixParameters.MatrixRunType == eMatrixRunType.CalcIT)
                return CalculateMoment(k12, kone, k9, mMatrixParameters.SelectedPHI);
            else
                return CalculateMoment(k12, kone, k9, mMatrixParameters.Product.PHI);
        }
        private double CalculateMoment_Rest(double k12, double kone, double k9)
        {
            return CalculateMoment(k12, kone, k9, mMatrixParameters.Product.PHI);
        }

        /// <summary>
        /// Returns the bending capacity as the product of Phi, kone, k9, k12, a
        /// bending-and-compression k4, the settings' k6in, a depth factor K6, a strength and a
        /// section modulus, divided by 1,000,000. Only the MasterDFL and iJoist cross sections are
        /// handled. Any other cross section returns 0.
        /// </summary>
        private double CalculateMoment(double k12, double kone, double k9, double Phi)
        {
            double K6 = 0;
            double Moment = 0;
            // k4 and k6in are read before the try block, so a failure in Determinek4 is not
            // wrapped with this method's name.
            double k4 = modFunctions.Determinek4(mMatrixParameters.Product, calsavikEnumActionEffect.BendingAndCompression, mMatrixParameters.Settings.EMC);
            double k6in = mMatrixParameters.Settings.K6HighTempFactor;
            calsavikCS_Section section = mMatrixParameters.Section;
            try
            {
                if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.MasterDFL)
                {
                    //AS1720 2.4
                    if (mMatrixParameters.Product.IsEWP())
                    {
                        // For EWP products, a depth over 95 shrinks K6. For example, D = 190 gives
                        // 0.5^0.1538 ≈ 0.899.
                        if (section.DepthEffective > 95)
                        {
                            K6 = Math.Pow(95 / section.DepthEffective, 0.1538);
                        }
                        else
                        {
                            K6 = 1;
                        }
                    }
                    else if (section.DepthEffective > 300)
                    {
                        // For other products, K6 shrinks only above a depth of 300. For example, D
                        // = 600 gives 0.5^0.167 ≈ 0.891. At or below 300, K6 is 1.
                        K6 = Math.Pow(300 / section.DepthEffective, 0.167);
                    }
                    else
                    {
                        K6 = 1;
                    }
                    double fb = 0;
                    // An on-flat member takes its bending strength from FB.Y rather than FB.X.
                    if (mMatrixParameters.OnFlat)
                    {
                        fb = section.AlternateProperties.FB.Y;
                    }
                    else
                    {
                        fb = section.AlternateProperties.FB.X;
                    }
                    //AS1720-2.3.2.3
                    if (mMatrixParameters.Product.ConcreteCompProduct != null)
                    {
                        // With a concrete composite product, the section modulus comes from
                        // Z_LVL_TCC, and NumSections is not applied.
                        Moment = Phi * kone * k4 * k6in * k9 * K6 * k12 * fb * Z_LVL_TCC / 1000000;
                    }
                    else
                    {
                        // Rectangular modulus D²·B/6, scaled by NumSections. For example, D = 300,
                        // B = 45 and one section give 675,000 before the other factors and the
                        // division.
                        Moment = Phi * kone * k4 * k6in * k9 * K6 * k12 * fb * Math.Pow(section.DepthEffective, 2) * section.BreadthEffective * mMatrixParameters.ProductAndSection.NumSections / 6 / 1000000;
                    }
                }
                else if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.iJoist) //'Moment For iJoist
                {
                    calsavikCS_IbeamSection ibeamsection = (calsavikCS_IbeamSection)section;
                    // For an I-joist, k12 is compared with FT/FC. Above that ratio the flange
                    // tension strength governs: k4 is recomputed for tension and shear, and k12
                    // drops out. Otherwise FC scaled by k12 governs. For example, FT = 20 and FC =
                    // 25 give a ratio of 0.8, so k12 = 0.9 takes the tension path. Both paths
                    // multiply by AF·D1, and k9 and K6 do not enter.
                    if (k12 > section.AlternateProperties.FT / section.AlternateProperties.FC)
                    {
                        k4 = modFunctions.Determinek4(mMatrixParameters.Product, calsavikEnumActionEffect.TensionAndShear, mMatrixParameters.Settings.EMC);
                        Moment = mMatrixParameters.ProductAndSection.NumSections * Phi * kone * k4 * k6in * section.AlternateProperties.FT * ibeamsection.AF * ibeamsection.D1 / 1000000;
                    }
                    else
                    {
                        Moment = mMatrixParameters.ProductAndSection.NumSections * Phi * kone * k4 * k6in * k12 * section.AlternateProperties.FC * ibeamsection.AF * ibeamsection.D1 / 1000000;
                    }
                }
                return Moment;
            }
            catch (Exception exp)
            {
                throw new calsavikCS_Exception(exp, "CalculateMoment");
            }
        }
        #endregion

        #region MomentCalculatorForComputeMatrix
        /// <summary>
        /// For a rafter lay above the line, computes one moment per restraint sub-range, checking
        /// the Bottom side. It stores the moment on the sub-range and on every MomentInfo lying
        /// wholly inside it. A lay with an empty RestraintInfoCollection gets nothing computed or
        /// stored here.
        /// </summary>
        private void MomentCalculation_RafterAboveTheLine(calsavikCS_MomentLay SectionLay, double KOne, double r, double K11, double rho, int roofpurlinspacing)
        {
            double Moment = 0;
            double k12 = 0;
            double K9 = 0;
            bool LayInOutrigger = false;
            calsavikOutrigger Outrigger = null;
            double k4 = modFunctions.Determinek4(mMatrixParameters.Product, calsavikEnumActionEffect.BendingAndCompression, mMatrixParameters.Settings.EMC);
            double k6in = mMatrixParameters.Settings.K6HighTempFactor;
            try
            {
                K9 = 1;
                calsavikCS_SpanSupportCollection ss = mMatrixParameters.SpanSupportModified;
                LayInOutrigger = false;
                // A lay counts as an outrigger lay only when it is exactly the whole A cantilever,
                // with a length equal to the cantilever length and ending there. It also counts
                // when it is exactly the whole B overhang, with the overhang length and ending at
                // the member's total length. Both tests compare values exactly.
                if (ss.CantileverALength > 0 && ss.OHA.HasOutrigger)
                {
                    if (SectionLay.Value == ss.CantileverALength && SectionLay.XForLayEnd == ss.CantileverALength)
                    {
                        LayInOutrigger = true;
                    }
                }
                if (ss.OHB.Length > 0 && ss.OHB.HasOutrigger)
                {
                    if (SectionLay.Value == ss.OHB.Length && SectionLay.XForLayEnd == ss.TotalLengthInSpansAndCantilevers)
                    {
                        LayInOutrigger = true;
                    }
                }
                foreach (calsavikCS_MomentRestraints RestraintSectionLay in SectionLay.RestraintInfoCollection)
                {
                    if (LayInOutrigger)
                    {
                        // A lay ending at the A cantilever length takes the A outrigger. Otherwise
                        // the B outrigger is used.
                        if (ss.CantileverALength > 0 && ss.OHA.HasOutrigger && SectionLay.XForLayEnd == ss.CantileverALength)
                        {
                            Outrigger = ss.OHA.Outrigger;
                        }
                        else if (ss.OHB.Length > 0 && ss.OHB.HasOutrigger)
                        {
                            Outrigger = ss.OHB.Outrigger;
                        }
                        // K11 becomes the outrigger section's depth factor, using the same 95 and
                        // 300 thresholds and exponents as K6 in CalculateMoment. This replaces the
                        // K11 passed in.
                        if (Outrigger.ProdSect.Product.IsEWP() && Outrigger.ProdSect.Section.DepthEffective > 95)
                        {
                            K11 = Math.Pow(95 / Outrigger.ProdSect.Section.DepthEffective, 0.1538);
                        }
                        else if (Outrigger.ProdSect.Section.DepthEffective > 300 && !Outrigger.ProdSect.Product.IsEWP())
                        {
                            K11 = Math.Pow(300 / Outrigger.ProdSect.Section.DepthEffective, 0.167);
                        }
                        else
                        {
                            K11 = 1;
                        }

                        k12 = K12CalculatorForLaySubSections(RestraintSectionLay, SectionLay, rho, calsavikEnumRestraintOrientation.Bottom, roofpurlinspacing);
                        k4 = modFunctions.Determinek4(Outrigger.ProdSect.Product, calsavikEnumActionEffect.BendingAndCompression, mMatrixParameters.Settings.EMC);
                        // The outrigger's own PHI, k4, FB.X, depth, breadth and section count
                        // replace the member's, so CalculateMoment is not used. This path always
                        // takes FB.X.
                        Moment = Outrigger.ProdSect.Product.PHI * KOne * k4 * k6in * K9 * K11 * k12 * (double)Outrigger.ProdSect.Section.AlternateProperties.FB.X * Math.Pow(Outrigger.ProdSect.Section.DepthEffective, 2) * Outrigger.ProdSect.Section.BreadthEffective * Outrigger.ProdSect.NumSections / 6 / 1000000;
                    }
                    else
                    {
                        // An on-flat member gets k12 = 1 with no restraint calculation.
                        if (mMatrixParameters.OnFlat)
                        {
                            k12 = 1;
                        }
                        else
                        {
                            k12 = K12CalculatorForLaySubSections(RestraintSectionLay, SectionLay, rho, calsavikEnumRestraintOrientation.Bottom, roofpurlinspacing);
                        }
                        Moment = CalculateMoment_ComputeIT(k12, KOne, K9);
                    }

                    foreach (calsavikCS_MomentInfo MomentInfoSectionLay in SectionLay.MomentInfoCollection)
                    {
                        // Only MomentInfo entries lying entirely inside the sub-range are written.
                        // When sub-ranges overlap, a later one in the collection overwrites
                        // moments set by an earlier one.
                        if (MomentInfoSectionLay.NodePointStart >= RestraintSectionLay.StartNodePoint && MomentInfoSectionLay.NodePointEnd <= RestraintSectionLay.EndNodePoint)
                        {
                            MomentInfoSectionLay.SetMoment = Moment;
                        }
                    }
                    // The sub-range keeps its own moment and k12.
                    RestraintSectionLay.Moment = Moment;
                    RestraintSectionLay.k12 = k12;
                }
            }
            catch (Exception exp)
            {
                throw new calsavikCS_Exception(exp, "MomentCalculation_RafterAboveTheLine");
            }
        }

        /// <summary>
        /// Computes a single moment for the whole lay rather than one per restraint sub-range, and
        /// writes it to every MomentInfo of the lay.
        /// </summary>
        private void MomentCalculation_ForRest(calsavikCS_MomentLay SectionLay, double KOne, double r, double K11, double rho, int roofpurlinspacing)
        {
            double Moment = 0;
            double K9 = 0;
            bool LayInOutrigger = false;
            double zv = 0;
            calsavikOutrigger Outrigger = null;
            double K12 = 0;
            double k4 = modFunctions.Determinek4(mMatrixParameters.Product, calsavikEnumActionEffect.BendingAndCompression, mMatrixParameters.Settings.EMC);
            double k6in = mMatrixParameters.Settings.K6HighTempFactor;
            try
            {

                K9 = 1;
                LayInOutrigger = false;
                calsavikCS_SpanSupportCollection ss = mMatrixParameters.SpanSupportModified;
                if (ss.CantileverALength > 0 && ss.OHA.HasOutrigger)
                {
                    if (SectionLay.Value == ss.CantileverALength && SectionLay.XForLayEnd == ss.CantileverALength)
                    {
                        LayInOutrigger = true;
                    }
                }
                if (ss.OHB.Length > 0 && ss.OHB.HasOutrigger)
                {
                    if (SectionLay.Value == ss.OHB.Length && SectionLay.XForLayEnd == ss.TotalLengthInSpansAndCantilevers)
                    {
                        LayInOutrigger = true;
                    }
                }
                // Uses the same exact-match outrigger test and outrigger choice as the rafter
                // method.
                if (LayInOutrigger)
                {
                    if (ss.CantileverALength > 0 && ss.OHA.HasOutrigger && SectionLay.XForLayEnd == ss.CantileverALength)
                    {
                        Outrigger = ss.OHA.Outrigger;
                    }
                    else if (ss.OHB.Length > 0 && ss.OHB.HasOutrigger)
                    {
                        Outrigger = ss.OHB.Outrigger;
                    }
                    if (Outrigger.ProdSect.Product.IsEWP() && Outrigger.ProdSect.Section.DepthEffective > 95)
                    {
                        K11 = Math.Pow(95 / Outrigger.ProdSect.Section.DepthEffective, 0.1538);
                    }
                    else if (Outrigger.ProdSect.Section.DepthEffective > 300 && !Outrigger.ProdSect.Product.IsEWP())
                    {
                        K11 = Math.Pow(300 / Outrigger.ProdSect.Section.DepthEffective, 0.167);
                    }
                    else
                    {
                        K11 = 1;
                    }
                    // zv is a power law in the outrigger's stiffness-to-strength ratio and in r.
                    // On flat it uses the Y values. Otherwise it uses the X values, with FB.X
                    // scaled by K11.
                    if (mMatrixParameters.OnFlat)
                    {
                        zv = 14.71 * Math.Pow(Outrigger.ProdSect.Product.E.Y / Outrigger.ProdSect.Section.AlternateProperties.FB.Y, -0.48) * Math.Pow(r, -0.061);
                    }
                    else
                    {
                        zv = 14.71 * Math.Pow(Outrigger.ProdSect.Product.E.X / (Outrigger.ProdSect.Section.AlternateProperties.FB.X * K11), -0.48) * Math.Pow(r, -0.061);
                    }
                    // K12CalculatorOUTRIGGER receives zv together with the outrigger's depth,
                    // breadth, section count, E.X and G.X, not the member's values.
                    K12 = K12CalculatorOUTRIGGER(SectionLay, zv, Outrigger.ProdSect.Section.DepthEffective, Outrigger.ProdSect.Section.BreadthEffective, Outrigger.ProdSect.NumSections, Outrigger.ProdSect.Product.E.X, Outrigger.ProdSect.Product.G.X);
                    k4 = modFunctions.Determinek4(Outrigger.ProdSect.Product, calsavikEnumActionEffect.BendingAndCompression, mMatrixParameters.Settings.EMC);
                    Moment = Outrigger.ProdSect.Product.PHI * KOne * k4 * k6in * K9 * K11 * K12 * (double)Outrigger.ProdSect.Section.AlternateProperties.FB.X * Math.Pow(Outrigger.ProdSect.Section.DepthEffective, 2) * Outrigger.ProdSect.Section.BreadthEffective * Outrigger.ProdSect.NumSections / 6 / 1000000;
                }
                else
                {
                    if (mMatrixParameters.OnFlat)
                    {
                        K12 = 1;
                    }
                    else
                    {
                        // Bearer and Generic runs share K12CalculatorBearer, and Rafter runs use
                        // the below-the-line rafter routine. Every other run type uses
                        // K12Calculator.
                        if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
                        {
                            K12 = K12CalculatorBearer(SectionLay, rho);
                        }
                        else if (mMatrixParameters.MatrixRunType == eMatrixRunType.Generic)
                        {
                            K12 = K12CalculatorBearer(SectionLay, rho);
                        }
                        else if (mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
                        {
                            K12 = K12Calculator_Rafter_BelowTheLine(SectionLay, rho, roofpurlinspacing);
                        }
                        else
                        {
                            K12 = K12Calculator(SectionLay, rho);
                        }
                    }
                    // CalculateMoment_Rest always uses the product's PHI, including on a CalcIT
                    // run.
                    Moment = CalculateMoment_Rest(K12, KOne, K9);
                }

                foreach (calsavikCS_MomentInfo MomentInfoSectionLay in SectionLay.MomentInfoCollection)
                {
                    MomentInfoSectionLay.SetMoment = Moment;
                }
            }
            catch (calsavikCS_Exception exp)
            {
                throw exp.AddTrace("MomentCalculation_ForRest");
            }
            catch (Exception exp)
            {
                throw new calsavikCS_Exception(exp, "MomentCalculation_ForRest");
            }
        }
        #endregion

        #region OtherStuff
        /// <summary>
        /// Treats the FLW UDL loads as consecutive segments along the member, each starting where
        /// the previous one ended. For every segment whose Value is 0, it records the overlap with
        /// each lay in ZeroFLWCollection, with end support moments. Through SetMaxZeroFLWLength it
        /// also tracks the longest such overlap per lay.
        /// </summary>
        private void AddInFLWforK12Calc(List<calsavikCS_MomentLay> SectionLayCollection)
        {
            // L1Start is a running whole-number position, because each load length is rounded by
            // Convert.ToInt64 before being added. For example, lengths 1200.4 and 800.6 place the
            // third segment at 1200 + 801 = 2001.
            long L1Start = 0;
            double L1End = 0;
            double L2Start = 0;
            double L2End = 0;
            double x = 0;
            double xminus = 0;
            calsavikCS_MomentZeroFLW MomentZeroFLW = null;
            try
            {
                foreach (solsaFen.calsavikLoads.calsavikFLWLoadUDL FLWLoad in mMatrixParameters.AllLoads.FLWLoadUDLColl)
                {
                    // Only zero-valued loads are recorded, but every load advances L1Start at the
                    // end of the loop. For example, lengths 2000 with Value 5 and then 1500 with
                    // Value 0 give a zero segment from 2000 to 3500. A lay from 3000 to 4000 then
                    // records a length of 500.
                    if (FLWLoad.Value == 0)
                    {
                        L2Start = L1Start;
                        L2End = L1Start + FLWLoad.Position.Length;
                        foreach (calsavikCS_MomentLay momentLay in SectionLayCollection)
                        {
                            L1End = Convert.ToDouble(momentLay.XForLayEnd);
                            xminus = L1End - momentLay.Value;
                            // Full cover records the whole lay length and sets the maximum to it
                            // directly.
                            if (L2Start <= xminus && L2End >= L1End)
                            {
                                MomentZeroFLW = new calsavikCS_MomentZeroFLW();
                                MomentZeroFLW.ZeroFLWLength = momentLay.Value;
                                MomentZeroFLW.SupportMStart = GetSupportMatPoint(xminus);
                                MomentZeroFLW.SupportMEnd = GetSupportMatPoint(L1End);
                                momentLay.ZeroFLWCollection.Add(MomentZeroFLW);
                                momentLay.SetMaxZeroFLWLength = momentLay.Value;
                            }
                            else if (L2Start >= xminus && L2Start <= L1End || L2End >= xminus && L2End <= L1End)
                            {
                                // x and xminus are reused as the clipped start and end. xminus is
                                // recomputed from the lay at the top of each iteration, so the
                                // reuse does not carry over to the next lay.
                                if (L2Start >= xminus)
                                {
                                    x = L2Start;
                                }
                                else
                                {
                                    x = xminus;
                                }
                                if (L2End <= L1End)
                                {
                                    xminus = L2End;
                                }
                                else
                                {
                                    xminus = L1End;
                                }
                                if (xminus - x > 0)
                                {
                                    MomentZeroFLW = new calsavikCS_MomentZeroFLW();
                                    MomentZeroFLW.ZeroFLWLength = xminus - x;
                                    MomentZeroFLW.SupportMStart = GetSupportMatPoint(x);
                                    MomentZeroFLW.SupportMEnd = GetSupportMatPoint(xminus);
                                    momentLay.ZeroFLWCollection.Add(MomentZeroFLW);
                                    // The maximum is only ever raised by a partial overlap.
                                    if (xminus - x > momentLay.MaxZeroFLWLength)
                                    {
                                        momentLay.SetMaxZeroFLWLength = xminus - x;
                                    }
                                }

                            }
                        }
                    }
                    L1Start = L1Start + Convert.ToInt64(FLWLoad.Position.Length);
                }
            }
            catch (Exception exp)
            {
                throw new calsavikCS_Exception(exp, "AddInFLWforK12Calc");
            }
        }

        /// <summary>
        /// Works on mMatrixResults.SectionLay instead of a passed list, with the same clipping
        /// rules as the list overload. It first handles a member that has no restraints at all.
        /// </summary>
        private void AddGenericRestraintsForK12Calc(calsavikEnumRestraintOrientation RestraintOrientation)
        {
            try
            {
                double L1Start = 0;
                double L1End = 0;
                double L2Start = 0;
                double L2End = 0;
                calsavikCS_MomentRestraints csMomentRestraints = null;
                bool AddRestraint = false;

                // Its default value is stored by the no-restraint shortcut. In the loop it is
                // reassigned before each use.
                calsavikEnumRestraintOrientation RestraintOrientation_loc = default;

                // When AllLoads holds no restraints, every lay gets one entry spanning the whole
                // lay with the default orientation, and the method returns. This leaves every lay
                // with a sub-range for the moment methods to walk. The loop below reads
                // AllLoadsMinusSupports instead.
                if (mMatrixParameters.AllLoads.RestraintColl.Count == 0)
                {
                    foreach (calsavikCS_MomentLay momentLay in mMatrixResults.SectionLay)
                    {
                        L1End = momentLay.XForLayEnd;
                        L1Start = L1End - momentLay.Value;
                        csMomentRestraints = new calsavikCS_MomentRestraints();
                        csMomentRestraints.StartNodePoint = L1Start;
                        csMomentRestraints.EndNodePoint = L1End;
                        csMomentRestraints.SupportMStart = GetSupportMatPoint(L1Start);
                        csMomentRestraints.SupportMEnd = GetSupportMatPoint(L1End);
                        csMomentRestraints.RestraintOrientation = RestraintOrientation_loc;
                        momentLay.RestraintInfoCollection.Add(csMomentRestraints);
                    }
                    return;
                }

                foreach (calsavikCS_Restraint restraint in mMatrixParameters.AllLoadsMinusSupports.RestraintColl)
                {
                    if (restraint.RestraintType != calsavikEnumRestraintType.Tortional)
                    {
                        foreach (calsavikCS_MomentLay momentLay in mMatrixResults.SectionLay)
                        {

                            L1End = Convert.ToDouble(momentLay.XForLayEnd);
                            L1Start = L1End - momentLay.Value;
                            // Full cover: one entry spans the whole lay. A restraint of type None
                            // is stored as none, and any other type keeps the requested side.
                            if (restraint.Position.StartPos <= L1Start && restraint.Position.RightPosition >= L1End)
                            {
                                AddRestraint = false;
                                if (restraint.RestraintOrientation == RestraintOrientation)
                                {
                                    AddRestraint = true;
                                }
                                if (AddRestraint)
                                {
                                    csMomentRestraints = new calsavikCS_MomentRestraints();
                                    csMomentRestraints.StartNodePoint = L1Start;
                                    csMomentRestraints.EndNodePoint = L1End;
                                    csMomentRestraints.SupportMStart = GetSupportMatPoint(L1Start);
                                    csMomentRestraints.SupportMEnd = GetSupportMatPoint(L1End);
                                    if (restraint.RestraintType == calsavikEnumRestraintType.None)
                                    {
                                        csMomentRestraints.RestraintOrientation = calsavikEnumRestraintOrientation.none;
                                    }
                                    else
                                    {
                                        if (RestraintOrientation == restraint.RestraintOrientation)
                                        {
                                            csMomentRestraints.RestraintOrientation = RestraintOrientation;
                                        }
                                        else
                                        {
                                            csMomentRestraints.RestraintOrientation = calsavikEnumRestraintOrientation.none;
                                        }
                                    }
                                    momentLay.RestraintInfoCollection.Add(csMomentRestraints);
                                }
                            }
                            else if (restraint.Position.StartPos >= L1Start && restraint.Position.StartPos <= L1End || restraint.Position.RightPosition >= L1Start && restraint.Position.RightPosition <= L1End)
                            {
                                // Partial overlap: the entry is clipped to the shared part. Only a
                                // Continuous restraint keeps its side, and a zero-length overlap
                                // adds nothing.
                                AddRestraint = false;
                                if (restraint.RestraintOrientation == RestraintOrientation)
                                {
                                    AddRestraint = true;
                                }
                                if (AddRestraint)
                                {
                                    if (restraint.Position.StartPos >= L1Start)
                                    {
                                        L2Start = restraint.Position.StartPos;
                                    }
                                    else
                                    {
                                        L2Start = L1Start;
                                    }

                                    if (restraint.Position.RightPosition <= L1End)
                                    {
                                        L2End = restraint.Position.RightPosition;
                                    }
                                    else
                                    {
                                        L2End = L1End;
                                    }
                                    if (restraint.RestraintType == calsavikEnumRestraintType.Continuous)
                                    {
                                        RestraintOrientation_loc = restraint.RestraintOrientation;
                                    }
                                    else
                                    {
                                        RestraintOrientation_loc = calsavikEnumRestraintOrientation.none;
                                    }
                                    csMomentRestraints = new calsavikCS_MomentRestraints();
                                    if (L2End - L2Start > 0)
                                    {
                                        csMomentRestraints.StartNodePoint = L2Start;
                                        csMomentRestraints.EndNodePoint = L2End;
                                        csMomentRestraints.SupportMStart = GetSupportMatPoint(L2Start);
                                        csMomentRestraints.SupportMEnd = GetSupportMatPoint(L2End);
                                        csMomentRestraints.RestraintOrientation = RestraintOrientation_loc;
                                        momentLay.RestraintInfoCollection.Add(csMomentRestraints);
                                    }
                                }
                            }
                        }   // next
                    }
                }  // next
            }
            catch (Exception exp)
            {
                // This overload catches every exception in one handler. A calsavikCS_Exception
                // from a helper is therefore wrapped in a new calsavikCS_Exception rather than
                // having this name added to its trace.
                throw new calsavikCS_Exception(exp, "AddGenericRestraintsForK12Calc");
            }
        }

        #endregion
        #endregion

    }
}
