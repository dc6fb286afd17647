using System;
using System.Collections.Generic;
using solsaFen.Parameters;

namespace solsaFen.Matrix
{
    public abstract partial class calsavikLoadCaseBase
    {
        #region " Member nodes "

        /// <summary>
        /// Rebuilds the member nodes of the parameters passed in (after their point loads or spans changed),
        /// and uses them for this load case when they are its own parameters.
        /// </summary>
        public void ResetMemberNodes(calsavikMatrixParameters inParms)
        {
            try
            {
                // Rebuilt from inParms as they are now, so this must run after their point loads
                // or spans change; a new nodes object replaces the old one.
                inParms.MemberNodes = new calsavikMemberNodes(inParms);
                // Only the load case's own parameters switch mMemberNodes. Rebuilding another
                // parameter set leaves this load case on its current nodes until SyncMemberNodes
                // is called.
                if (ReferenceEquals(inParms, mMatrixParameters))
                {
                    mMemberNodes = inParms.MemberNodes;
                }
            }
            catch (calsavikCS_Exception ex)
            {
                // Exceptions already of the program's type get this method added to their trace;
                // any other is wrapped, so both leave as calsavikCS_Exception.
                throw ex.AddTrace("ResetMemberNodes");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "ResetMemberNodes");
            }
        }

        /// <summary>
        /// The member nodes the matrix runs on: those of the load case parameters, which may have been
        /// replaced by a working clone after the load case was created.
        /// </summary>
        internal calsavikMemberNodes SyncMemberNodes()
        {
            // Re-read on every call because mMatrixParameters.MemberNodes may have been replaced
            // since the load case was built. Reading mMemberNodes without this can give the nodes
            // of the parameters as they were then.
            mMemberNodes = mMatrixParameters.MemberNodes;
            return mMemberNodes;
        }

        #endregion

        #region " Deflection checks "

        /// <summary>
        /// Checks the span and cantilever deflections of the load case against the limits that belong to it
        /// (span / ratio, capped by the definite limit). Sets the rigidity ratios (allowed / actual).
        /// </summary>
        public bool CheckBasicDeflection(calsavikEnumLoadCases inLoadCase, calsavikLimit inLimit = null)
        {
            try
            {
                // An explicit limit overrides the parameters' own. With neither, the check passes
                // rather than fails.
                calsavikLimit Limit = inLimit ?? mMatrixParameters.Limits;
                if (Limit == null)
                {
                    return true;
                }

                // Every branch must set all four values. Cantilever values feed
                // CheckCantileverDeflection, span values feed CheckSpanDeflections.
                double Ratio, Definite, CantRatio, CantDefinite;
                // Factor multiplies the computed deflection, not the limit, and stays 1 (short
                // term) unless a branch sets a creep factor. Example: span 4000 with ratio 300
                // allows 13.33; an actual 5.0 at factor 2 counts as 10.0, ratio 1.33, passes.
                double Factor = 1;
                switch (inLoadCase)
                {
                    case calsavikEnumLoadCases.DeadLoadDeflection:
                    case calsavikEnumLoadCases.PointLoadDeadLoadDeflection:
                    case calsavikEnumLoadCases.DeadLoadDeflection_ForRoof:
                    case calsavikEnumLoadCases.PointLoadDeadLoadDeflection_ForRoofBeams:
                    case calsavikEnumLoadCases.Fascia:
                    case calsavikEnumLoadCases.ActionCombination:
                        Ratio = Limit.DeadLoadDeflectionRatio;
                        Definite = Limit.DeadLoadDeflectionLimit;
                        CantRatio = Limit.CantDeadLoadDeflectionRatio;
                        CantDefinite = Limit.CantDeadLoadDeflectionLimit;
                        // long term (creep) deflection of the permanent load
                        if (inLoadCase != calsavikEnumLoadCases.ActionCombination)
                        {
                            // ActionCombination shares the dead load limits but keeps factor 1.
                            Factor = calsavikMatrixStaticMethods.DetermineJ2DeadLoad(mMatrixParameters, mMatrixParameters.Section.BreadthEffective);
                        }
                        break;
                    case calsavikEnumLoadCases.SnowServiceability:
                    case calsavikEnumLoadCases.SnowServiceability_ForRoof:
                    case calsavikEnumLoadCases.SnowServiceability_ForRoofBeams:
                        // alpine snow: the load case scaled G + S to the dead load creep factor; sub-alpine snow is short term
                        Ratio = Limit.LiveLoadRoofDeflectionRatio;
                        Definite = Limit.LiveLoadRoofDeflectionLimit;
                        CantRatio = Limit.CantLiveLoadRoofDeflectionRatio;
                        CantDefinite = Limit.CantLiveLoadRoofDeflectionLimit;
                        // This factor must match the J2 division in SnowServiceabilityLoad: the
                        // load was divided by J2 dead load, and multiplying back here restores J2
                        // G + J2snow S.
                        if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd != calsavikCS_SnowLoad.calsavikEnumAlpineType.SubAlpine)
                        {
                            Factor = calsavikMatrixStaticMethods.DetermineJ2DeadLoad(mMatrixParameters, mMatrixParameters.Section.BreadthEffective);
                        }
                        break;
                    case calsavikEnumLoadCases.PointLoadRoofLiveLoad:
                    case calsavikEnumLoadCases.PointLoadRoofLiveLoad_ForRoof:
                    case calsavikEnumLoadCases.LiveLoadDeflection_ForRoof:
                    case calsavikEnumLoadCases.PointLoadRoofLiveLoad_ForRoofBeams:
                        Ratio = Limit.LiveLoadRoofDeflectionRatio;
                        Definite = Limit.LiveLoadRoofDeflectionLimit;
                        CantRatio = Limit.CantLiveLoadRoofDeflectionRatio;
                        CantDefinite = Limit.CantLiveLoadRoofDeflectionLimit;
                        break;
                    case calsavikEnumLoadCases.DeadLoadWindDeflection_ForRoof:
                        Ratio = Limit.WindLoadDeflectionRatio;
                        Definite = Limit.WindLoadDeflectionLimit;
                        // Cantilevers are checked against the same wind ratio and limit as the
                        // spans.
                        CantRatio = Limit.WindLoadDeflectionRatio;
                        CantDefinite = Limit.WindLoadDeflectionLimit;
                        break;
                    default:
                        // Any load case not listed falls to the floor live load limits at factor
                        // 1.
                        Ratio = Limit.LiveLoadDeflectionRatio;
                        Definite = Limit.LiveLoadDeflectionLimit;
                        CantRatio = Limit.CantLiveLoadDeflectionRatio;
                        CantDefinite = Limit.CantLiveLoadDeflectionLimit;
                        break;
                }

                // All checks run even after a failure, so every span and cantilever ratio in the
                // results is updated for this load case.
                bool Ok = CheckSpanDeflections(Ratio, Definite, Factor);
                // Only OH1 == 1 brings in cantilever A; any other value skips it.
                if (mMemberNodes.OH1 == 1 && !CheckCantileverDeflection(true, CantRatio, CantDefinite, Factor))
                {
                    Ok = false;
                }
                if (mMemberNodes.OH2 == 1 && !CheckCantileverDeflection(false, CantRatio, CantDefinite, Factor))
                {
                    Ok = false;
                }
                return Ok;
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("CheckBasicDeflection");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "CheckBasicDeflection");
            }
        }

        /// <summary>
        /// Checks the live load deflection of cantilever A (true) or B (false).
        /// </summary>
        public bool CheckCantLiveLoadDefl(bool inCantileverA)
        {
            try
            {
                calsavikLimit Limit = mMatrixParameters.Limits;
                if (Limit == null)
                {
                    return true;
                }
                // Asking for a cantilever that does not exist counts as passing.
                if ((inCantileverA && mMemberNodes.OH1 != 1) || (!inCantileverA && mMemberNodes.OH2 != 1))
                {
                    return true;
                }
                // Factor 1: short term, no creep multiplier.
                return CheckCantileverDeflection(inCantileverA, Limit.CantLiveLoadDeflectionRatio, Limit.CantLiveLoadDeflectionLimit, 1);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("CheckCantLiveLoadDefl");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "CheckCantLiveLoadDefl");
            }
        }

        /// <summary>
        /// New Zealand serviceability combination (G + psi_s Q): short term deflection against the live load limits.
        /// </summary>
        public bool CheckDeflectionNZServiceability()
        {
            try
            {
                calsavikLimit Limit = mMatrixParameters.Limits;
                if (Limit == null)
                {
                    return true;
                }
                // Factor 1 on spans and cantilevers: this combination is checked short term
                // against the live load limits.
                bool Ok = CheckSpanDeflections(Limit.LiveLoadDeflectionRatio, Limit.LiveLoadDeflectionLimit, 1);
                if (mMemberNodes.OH1 == 1 && !CheckCantileverDeflection(true, Limit.CantLiveLoadDeflectionRatio, Limit.CantLiveLoadDeflectionLimit, 1))
                {
                    Ok = false;
                }
                if (mMemberNodes.OH2 == 1 && !CheckCantileverDeflection(false, Limit.CantLiveLoadDeflectionRatio, Limit.CantLiveLoadDeflectionLimit, 1))
                {
                    Ok = false;
                }
                return Ok;
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("CheckDeflectionNZServiceability");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "CheckDeflectionNZServiceability");
            }
        }

        /// <summary>
        /// Checks the tip deflection of the cantilevers under the concentrated load at the overhang end.
        /// Roof members use the roof live load limits, the others the floor ones.
        /// </summary>
        public bool CheckPointLoadOHDeflection()
        {
            try
            {
                calsavikLimit Limit = mMatrixParameters.Limits;
                if (Limit == null)
                {
                    return true;
                }
                double CantRatio = Limit.CantLiveLoadDeflectionRatio;
                double CantDefinite = Limit.CantLiveLoadDeflectionLimit;
                // Rafters and roof beams switch to the roof live load cantilever limits; every
                // other run type keeps the floor ones.
                if (mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter || mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
                {
                    CantRatio = Limit.CantLiveLoadRoofDeflectionRatio;
                    CantDefinite = Limit.CantLiveLoadRoofDeflectionLimit;
                }
                // No span check here; with no cantilevers the result stays true.
                bool Ok = true;
                if (mMemberNodes.OH1 == 1 && !CheckCantileverDeflection(true, CantRatio, CantDefinite, 1))
                {
                    Ok = false;
                }
                if (mMemberNodes.OH2 == 1 && !CheckCantileverDeflection(false, CantRatio, CantDefinite, 1))
                {
                    Ok = false;
                }
                return Ok;
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("CheckPointLoadOHDeflection");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "CheckPointLoadOHDeflection");
            }
        }

        /// <summary>
        /// The allowed deflection: length / ratio, capped by the definite limit (either may be 0 = not set).
        /// </summary>
        private static double AllowedDeflection(double inLength, double inRatio, double inDefinite)
        {
            // A ratio of 0 leaves only the definite limit. With both 0 the result is LARGE_NUMBER,
            // in effect no limit.
            double Allowed = calsavikCS_GlobalConstants.LARGE_NUMBER;
            if (inRatio > 0)
            {
                Allowed = inLength / inRatio;
            }
            // Example: length 4000, ratio 300 gives 13.33; a definite limit of 12 caps it to 12; a
            // definite limit of 20 leaves 13.33.
            if (inDefinite > 0 && inDefinite < Allowed)
            {
                Allowed = inDefinite;
            }
            return Allowed;
        }

        /// <summary>
        /// Largest deflection (absolute, mm) between two 1-based nodes, times the creep factor.
        /// </summary>
        private double MaxDeflectionBetween(int inFirstNode, int inLastNode, double inFactor)
        {
            double Max = 0;
            // Stops at the last index of DD, so a node range past the results cannot throw. Index
            // 0 is never read. If the first node is past the last, the result is 0.
            for (int Node = inFirstNode; Node <= inLastNode && Node <= mMatrixResults.DD.Length - 1; Node++)
            {
                if (Math.Abs(mMatrixResults.DD[Node]) > Max)
                {
                    Max = Math.Abs(mMatrixResults.DD[Node]);
                }
            }
            // The factor is applied to the peak only, e.g. 4.2 × 2.0 = 8.4.
            return Max * inFactor;
        }

        /// <summary>
        /// Checks each span between reaction nodes React[Span] and React[Span + 1], so React must
        /// hold entries 1 to SpanCount + 1.
        /// </summary>
        private bool CheckSpanDeflections(double inRatio, double inDefinite, double inFactor)
        {
            bool Ok = true;
            for (int Span = 1; Span <= mMatrixParameters.SpanSupportModified.SpanCount; Span++)
            {
                double Length = mMatrixParameters.SpanSupportModified.ItemSpan(Span).Pos.Length;
                double Actual = MaxDeflectionBetween(mMemberNodes.React[Span], mMemberNodes.React[Span + 1], inFactor);
                double Allowed = AllowedDeflection(Length, inRatio, inDefinite);
                // Below 1e-6 the ratio is taken as LARGE_NUMBER instead of dividing by about zero.
                // Example: allowed 13.33 / actual 10.0 = 1.33.
                double Rigidity = Actual > 1e-6 ? Allowed / Actual : calsavikCS_GlobalConstants.LARGE_NUMBER;
                // mMatrixResults is not reset here. Only a smaller ratio replaces the stored one,
                // so the results keep the worst span of all load cases checked, with its own limit
                // and deflection.
                if (Rigidity < mMatrixResults.RigidityRatio)
                {
                    mMatrixResults.RigidityRatio = Rigidity;
                    mMatrixResults.LoadCaseLimitOnAvgDeflection = Allowed;
                    mMatrixResults.LoadCaseEstimatedAvgDeflection = Actual;
                }
                mMatrixParameters.DebugResults.AddRow("     Span " + Span.ToString() + " deflection / allowed", Actual.ToString("##0.00") + " / " + Allowed.ToString("##0.00"));
                // A ratio of exactly 1 passes.
                if (Rigidity < 1)
                {
                    Ok = false;
                }
            }
            return Ok;
        }

        /// <summary>
        /// Cantilever A runs from node 1 to the first reaction. Cantilever B runs from the last
        /// reaction to the last result node.
        /// </summary>
        private bool CheckCantileverDeflection(bool inCantileverA, double inRatio, double inDefinite, double inFactor)
        {
            double Length;
            double Actual;
            if (inCantileverA)
            {
                Length = mMatrixParameters.SpanSupportModified.CantileverALength;
                Actual = MaxDeflectionBetween(1, mMemberNodes.React[1], inFactor);
            }
            else
            {
                Length = mMatrixParameters.SpanSupportModified.OHB.Length;
                // React.Length - 1 is the last reaction, the same one CheckSpanDeflections reaches
                // as React[SpanCount + 1].
                Actual = MaxDeflectionBetween(mMemberNodes.React[mMemberNodes.React.Length - 1], mMatrixResults.DD.Length - 1, inFactor);
            }
            double Allowed = AllowedDeflection(Length, inRatio, inDefinite);
            double Rigidity = Actual > 1e-6 ? Allowed / Actual : calsavikCS_GlobalConstants.LARGE_NUMBER;
            if (inCantileverA)
            {
                // Kept apart from the span ratio, and again only the worst value across calls
                // survives.
                if (Rigidity < mMatrixResults.OHARigRatio)
                {
                    mMatrixResults.OHARigRatio = Rigidity;
                    mMatrixResults.LoadCaseLimitOnAvgDeflection_OH1 = Allowed;
                    mMatrixResults.LoadCaseEstimatedAvgDeflection_OH1 = Actual;
                }
            }
            else if (Rigidity < mMatrixResults.OHBRigRatio)
            {
                mMatrixResults.OHBRigRatio = Rigidity;
                mMatrixResults.LoadCaseLimitOnAvgDeflection_OH2 = Allowed;
                mMatrixResults.LoadCaseEstimatedAvgDeflection_OH2 = Actual;
            }
            mMatrixParameters.DebugResults.AddRow("     Cantilever " + (inCantileverA ? "A" : "B") + " deflection / allowed", Actual.ToString("##0.00") + " / " + Allowed.ToString("##0.00"));
            // Same pass rule as the spans: allowed / actual >= 1.
            return Rigidity >= 1;
        }

        #endregion

        #region " Stability factor k12 (AS 1720.1 cl 3.2.3 / 3.2.4, NZS 3603 cl 2.9) "

        /// <summary>
        /// k12 from the slenderness: 1 for rho.S up to 10, 1.5 - 0.05 rho.S up to 20, 200 / (rho.S)^2 above.
        /// </summary>
        private static double k12FromSlenderness(double inRhoS)
        {
            // The pieces meet at the breakpoints: 10 gives 1.5 - 0.5 = 1, and 20 gives 0.5 = 200 /
            // 400. Example: rho.S 15 gives 0.75; 25 gives 0.32.
            if (inRhoS <= 10)
            {
                return 1;
            }
            if (inRhoS <= 20)
            {
                return 1.5 - 0.05 * inRhoS;
            }
            return 200 / Math.Pow(inRhoS, 2);
        }

        /// <summary>
        /// Depth and breadth of the member used for the beam slenderness (flange width for an I-joist).
        /// </summary>
        private void SlendernessSection(out double Depth, out double Breadth)
        {
            Depth = mMatrixParameters.Section.DepthEffective;
            // I-joists use the flange width whatever the number of sections. Other sections
            // multiply the breadth by the section count, floored at 1 so a count of 0 still gives
            // one breadth.
            if (mMatrixParameters.Section is calsavikCS_IbeamSection)
            {
                Breadth = ((calsavikCS_IbeamSection)mMatrixParameters.Section).FlangeWidth;
            }
            else
            {
                Breadth = mMatrixParameters.Section.BreadthEffective * Math.Max(1, mMatrixParameters.ProductAndSection.NumSections);
            }
        }

        /// <summary>
        /// Discrete lateral restraints at the compression edge at spacing Lay: S1 = 1.25 d/b (Lay/d)^0.5.
        /// </summary>
        private double k12_discrete_restraint_to_compression_edge(double Lay, double ro)
        {
            SlendernessSection(out double d, out double b);
            // Example: d 240, b 45, Lay 600: 1.25 × 240 / 45 = 6.67, × (2.5)^0.5 = 10.54.
            double S1 = 1.25 * d / b * Math.Pow(Lay / d, 0.5);
            return k12FromSlenderness(ro * S1);
        }

        /// <summary>
        /// Continuous lateral restraint along the tension edge only: S1 = 2.25 d/b.
        /// </summary>
        private double k12_tension_edge_fully_restrained(double ro)
        {
            SlendernessSection(out double d, out double b);
            // Independent of the restraint spacing. Example: d 240, b 45: S1 = 12.
            double S1 = 2.25 * d / b;
            return k12FromSlenderness(ro * S1);
        }

        /// <summary>
        /// Restraint to the tension edge with torsional restraint at spacing Lay:
        /// S1 = 1.5 d/b / ((pi d / Lay)^2 + 0.4)^0.5.
        /// </summary>
        private double k12_Discrete_restraint_to_tension_edge(double ro, double Lay)
        {
            SlendernessSection(out double d, out double b);
            // Lay 0 makes the denominator infinite, S1 becomes 0 and k12 becomes 1.
            double S1 = 1.5 * d / b / Math.Pow(Math.Pow(Math.PI * d / Lay, 2) + 0.4, 0.5);
            return k12FromSlenderness(ro * S1);
        }

        /// <summary>
        /// Discrete lateral restraints (purlins, battens) to the tension edge at the given spacing.
        /// </summary>
        private double K12_discrete_lateral_restraint_tension_edge(double ro, double RestraintSpacing)
        {
            return k12_Discrete_restraint_to_tension_edge(ro, RestraintSpacing);
        }

        /// <summary>
        /// Compression edge restraints at spacing Lay count as continuous when Lay/d &lt;= 64 (b / (rho d))^2.
        /// </summary>
        private bool Is_restraint_continuous(double Lay, double ro)
        {
            SlendernessSection(out double d, out double b);
            // Example: b 45, d 240, rho 1: 64 × (0.1875)^2 = 2.25, while Lay 600 gives Lay/d =
            // 2.5, so not continuous.
            return Lay / d <= 64 * Math.Pow(b / (ro * d), 2);
        }

        /// <summary>
        /// The moment-gradient coefficient g between two points of known moment: from the ratio H of the smaller
        /// to the larger end moment, 3.1 for uniform moment up to 8 for full reversal.
        /// </summary>
        private double H1_Between_two_points_of_known_moment(double Lay, double ro, double Moment1, double Moment2)
        {
            double H = 0;
            // Rounded to 0.1 first, so moments within 0.1 of each other count as uniform (H = 1).
            Moment1 = Math.Round(Moment1, 1);
            Moment2 = Math.Round(Moment2, 1);
            if ((Moment1 == 0 && Moment2 == 0) || Math.Abs(Moment1 - Moment2) < 0.1)
            {
                H = 1;
            }
            else if (Moment1 == 0 || Moment2 == 0)
            {
                // One zero end moment gives H = 0, so g = 5.5.
                H = 0;
            }
            else if (Math.Abs(Moment1) > Math.Abs(Moment2))
            {
                // Dividing the smaller by the larger keeps |H| <= 1. H is negative when the end
                // moments have opposite signs.
                H = Moment2 / Moment1;
            }
            else
            {
                H = Moment1 / Moment2;
            }

            if (H >= 1)
            {
                return 3.1;
            }
            if (H >= 0)
            {
                // Example: H 0.5 gives 0.2 - 1.6 + 5.5 = 4.1. The pieces meet: H 1 gives 3.1, H 0
                // gives 5.5, H -1 gives 8.
                return 0.8 * Math.Pow(H, 2) - 3.2 * H + 5.5;
            }
            if (H >= -1)
            {
                return -2.2 * Math.Pow(H, 2) - 4.7 * H + 5.5;
            }
            return 8;
        }

        /// <summary>
        /// k12 of an unrestrained compression edge over Lay with end moments M1, M2, from the elastic buckling
        /// moment g / Lay (EIy GJ)^0.5: S1 = (2.2 EIx / (g/Lay (EIy GJ)^0.5 d))^0.5.
        /// Falls back to the discrete compression edge formula when the torsional properties are not known.
        /// </summary>
        private double k12_Between_point_of_contriflexure_and_support_computeIT(double Lay, double ro, double Moment1, double Moment2)
        {
            double g = H1_Between_two_points_of_known_moment(Lay, ro, Moment1, Moment2);
            double EIx, EIy, GJ;
            if (mMatrixParameters.Section is calsavikCS_IbeamSection)
            {
                calsavikCS_IbeamSection Ibeam = (calsavikCS_IbeamSection)mMatrixParameters.Section;
                EIx = Ibeam.EIX;
                EIy = Ibeam.EIY;
                GJ = Ibeam.GJ;
            }
            else
            {
                EIx = mEIX2;
                EIy = mEIY;
                GJ = mJJ * mMatrixParameters.Product.G.X;
            }
            // Any non-positive property or Lay would divide by zero or take the root of a
            // negative, so the closed-form compression edge formula is used instead.
            if (EIx <= 0 || EIy <= 0 || GJ <= 0 || Lay <= 0)
            {
                return k12_discrete_restraint_to_compression_edge(Lay, ro);
            }
            double BucklingStiffness = g / Lay * Math.Pow(EIy * GJ, 0.5);
            // Example: g 5.5 over Lay 2000 scales the buckling stiffness by 0.00275.
            double S1 = Math.Pow(2.2 * EIx / BucklingStiffness / mMatrixParameters.Section.DepthEffective, 0.5);
            return k12FromSlenderness(ro * S1);
        }

        /// <summary>
        /// Between a point of contraflexure (zero moment) and the support: moment gradient from 0 to the support moment.
        /// </summary>
        private double k12_Between_point_of_contriflexure_and_support(double Lay, double ro)
        {
            // One end moment 0 forces H = 0 and g = 5.5; the other value only has to be non-zero
            // after rounding to 0.1.
            return k12_Between_point_of_contriflexure_and_support_computeIT(Lay, ro, 0, 1);
        }

        /// <summary>
        /// k12 of a joist or beam length (lay) with the flooring or sheeting continuously restraining its top edge.
        /// </summary>
        private double K12Calculator(calsavikCS_MomentLay SectionLay, double ro)
        {
            try
            {
                double Lay = SectionLay.Value;
                double K12 = 1;
                // A member wider than deep is taken as k12 = 1 with no slenderness check.
                if (mMatrixParameters.Section.BreadthEffective > mMatrixParameters.Section.DepthEffective)
                {
                    return 1;
                }
                // A lay type not listed keeps K12 = 1.
                switch (SectionLay.LayType)
                {
                    case calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line:
                    case calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line:
                    case calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line:
                        // sagging: the restrained top edge is in compression
                        K12 = 1;
                        break;
                    case calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line:
                        // hogging over a support: bottom edge in compression, top (tension) edge restrained
                        K12 = Math.Max(k12_Between_point_of_contriflexure_and_support(Lay, ro), k12_tension_edge_fully_restrained(ro));
                        break;
                    case calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line:
                        // Needs at least two entries in PeakAtSupportsCollection.
                        K12 = k12_Between_point_of_contriflexure_and_support_computeIT(Lay, ro,
                            SectionLay.PeakAtSupportsCollection[0].SupportmMAtSupports, SectionLay.PeakAtSupportsCollection[1].SupportmMAtSupports);
                        K12 = Math.Max(K12, k12_tension_edge_fully_restrained(ro));
                        break;
                    case calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line:
                        K12 = Math.Max(k12_Discrete_restraint_to_tension_edge(ro, Lay), k12_tension_edge_fully_restrained(ro));
                        break;
                }
                return K12;
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "K12Calculator");
            }
        }

        #endregion

        #region " Load components (kN/m) "

        /// <summary>
        /// Permanent load on a length of the member: floor dead load over the spacing (joists) or over the floor
        /// load width with the 0.025 FLW^2 allowance (bearers), walls, roof mass over the roof load width and
        /// self weight; for roof members the roof mass and self weight (roof beams with 0.02 RLW^2).
        /// </summary>
        internal double PermanentLoad(calsavikCombinedLoads inItem, double inSW)
        {
            switch (mMatrixParameters.MatrixRunType)
            {
                case eMatrixRunType.RoofBeam:
                    // Example: RM 40, RLW 2, inSW 10: 0.8 + 0.02 × 4 + 0.1 = 0.98.
                    return inItem.RM / 100 * inItem.RLW + 0.02 * Math.Pow(inItem.RLW, 2) + inSW / 100;
                case eMatrixRunType.Rafter:
                    // Spacing is divided by 1000, so 600 gives a width of 0.6.
                    return inItem.RM / 100 * mMatrixParameters.Spacing / 1000 + inSW / 100;
                case eMatrixRunType.Bearer:
                    // Example: DeadLoad 50, FLW 2, inSW 20, no wall or roof: 1.0 + 0.1 + 0.2 =
                    // 1.3.
                    return inItem.DeadLoad / 100 * inItem.FLW + 0.025 * Math.Pow(inItem.FLW, 2) + inSW / 100 + inItem.WallLoad + inItem.RM / 100 * inItem.RLW;
                default:
                    return inItem.DeadLoad / 100 * mMatrixParameters.Spacing / 1000 + inSW / 100 + inItem.WallLoad + inItem.RM / 100 * inItem.RLW;
            }
        }

        /// <summary>
        /// Floor live load on a length of the member (none on roof members).
        /// </summary>
        internal double FloorLiveLoad(calsavikCombinedLoads inItem)
        {
            // No live load id also gives 0, so the lookup is never reached with an empty key.
            if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam || mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter ||
                string.IsNullOrEmpty(inItem.LiveLoadId))
            {
                return 0;
            }
            // The list is taken for the country of the parameters, so the same id can give
            // different UDLs.
            double LL = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[inItem.LiveLoadId].UDL;
            if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
            {
                return LL * inItem.FLW;
            }
            return LL * mMatrixParameters.Spacing / 1000;
        }

        /// <summary>
        /// Width of roof carried by a length of the member (m): the spacing for rafters, the roof load width otherwise.
        /// </summary>
        internal double RoofWidth(calsavikCombinedLoads inItem)
        {
            if (mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
            {
                return mMatrixParameters.Spacing / 1000.0;
            }
            return inItem.RLW;
        }

        /// <summary>
        /// Ultimate wind pressure on the roof width (0.6 Vu^2 / 1000 kPa times the pressure coefficient).
        /// </summary>
        internal double WindLoad(calsavikCombinedLoads inItem, double inPressureCoefficient)
        {
            // Example: VU 40: 0.6 × 1600 / 1000 = 0.96, × coefficient 0.9 × width 1.2 = 1.04.
            return 0.6 * Math.Pow(mMatrixParameters.WindClass.VU, 2) / 1000 * inPressureCoefficient * RoofWidth(inItem);
        }

        /// <summary>
        /// Snow serviceability load on a length of the member: S sub-alpine; (J2 G + J2snow S) / J2 alpine,
        /// the deflection check multiplies back by J2.
        /// </summary>
        internal double SnowServiceabilityLoad(calsavikCombinedLoads inItem, double inSW)
        {
            calsavikMatrixSnowLoad Snow = mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad;
            double SnowLoad = Snow.SnowLoadServiceability * RoofWidth(inItem);
            if (Snow.AlpineInd == calsavikCS_SnowLoad.calsavikEnumAlpineType.SubAlpine)
            {
                return SnowLoad;
            }
            // Example: J2 dead 2, J2 snow 1.5, G 1.0, S 2.0: (2 + 3) / 2 = 2.5; the check's factor
            // 2 brings it back to 5.0.
            return (mMatrixParameters.Product.J2.DeadLoad * PermanentLoad(inItem, inSW) + mMatrixParameters.Product.J2.SnowLoad * SnowLoad) / mMatrixParameters.Product.J2.DeadLoad;
        }

        /// <summary>
        /// The load case's matrix loads: one for each combined load, of the value (kN/m) that the load case gives it.
        /// </summary>
        internal void SetMatrixLoads(Func<calsavikCombinedLoads, double> inLoadValue)
        {
            // Replaced, not appended to. One load per combined load, in list order; an empty list
            // gives no loads.
            mMatrixLoads = new List<calsavikMatrixLoad>();
            foreach (calsavikCombinedLoads Item in mMatrixParameters.CombinedLoadsList)
            {
                calsavikMatrixLoad Load = new calsavikMatrixLoad();
                Load.LoadLength = Item.Position.Length;
                Load.LoadValue = inLoadValue(Item);
                mMatrixLoads.Add(Load);
            }
        }

        #endregion
    }
}
