/*
 * Computes the K12 factor for an outrigger, a bearer, a rafter and restrained lay sub-sections.
 * Inputs are a moment lay (lay type, length value, zero-FLW segments, peak-at-support data), the
 * slenderness factor ro and the section and product held in mMatrixParameters. Each calculator
 * branches on lay type. A section wider than it is deep, or an attached ceiling, often shortcuts
 * the result to 1. When several restraint conditions apply, the calculator usually keeps the
 * larger candidate. Most branches turn a slenderness value into K12 with one three-step rule: 1 up
 * to 10, p_clLowestFloorLiveLoad minus 0.05 times the slenderness up to 20, and 200 over its
 * square beyond 20. Failures inside the try blocks are rethrown as calsavikCS_Exception tagged
 * with the method name.
 */
using System;
using System.Collections.Generic;

namespace solsaFen.Matrix {
    public abstract partial class calsavikLoadCaseBase {

        //K12 OUTRIGGER calculation
        private double K12CalculatorOUTRIGGER(calsavikCS_MomentLay SectionLay, double ro, double Depth, double Breadth, double no_sections, double E_for_analysis,
            double Gg) {
            // Returns K1 for the lay's type. Apart from the breadth-versus-depth shortcut, which
            // reads mMatrixParameters.Section, it works from the Depth, Breadth and no_sections
            // passed in. A lay type that matches none of the branches leaves the result at 0.
            double K12CalculatorOUTRIGGerRet = 0;

            double K1 = 0;
            double K2 = 0;
            double lamda = 0;
            double lambdaLN = 0;
            double CeilingLambdaLN = 0;
            double lateralBendingCoeff = 0;
            long l2 = 0;
            calsavikCS_MomentLay.calsavikEnumLayType calsavikCS_MomentLayType = default(calsavikCS_MomentLay.calsavikEnumLayType);

            double EIX = 0;
            double EIL2 = 0;
            // These stiffness terms are computed before the try block from plain doubles, so a
            // zero Depth or Breadth yields infinity or NaN rather than an exception. Example:
            // Depth 200 and Breadth 50 give EIX = 200 * 125000 / 12 ≈ 2,083,333 and EIL2 ≈
            // 8,333,333 * (1 - 0.1575) ≈ 7,020,833.
            EIX = Depth * Math.Pow(Breadth, 3) / 12;
            EIL2 = Depth * Math.Pow(Breadth, 3) / 3 * (1 - 0.63 * Breadth / Depth);
            double EIY = 0;
            // With no_sections 1, Depth 200 and Breadth 50, this gives 40000 * 125000 / 12 ≈
            // 416,666,667.
            EIY = no_sections * Math.Pow(Depth, 2) * Math.Pow(Breadth, 3) / 12;
            try {
                // l2 is a whole number taken from SectionLay.Value and is only used as the length
                // in the DOWN_Above_Line slenderness.
                l2 = Convert.ToInt64(SectionLay.Value);
                calsavikCS_MomentLayType = SectionLay.LayType;

                // This test comes first, so a section wider than it is deep gives 1 whatever the
                // lay type.
                if (mMatrixParameters.Section.BreadthEffective > mMatrixParameters.Section.DepthEffective) {
                    K1 = 1;
                } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line || calsavikCS_MomentLayType ==
                    calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line) {
                    K1 = 1;
                } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line) {

                    // 5.5 / l2 is evaluated in double arithmetic. For l2 = 0, lamda becomes
                    // infinite, so lambdaLN below becomes 0 and K1 ends at 1.
                    lamda = Convert.ToDouble(5.5 / l2 * Math.Pow(EIX * EIL2 * Gg, 0.5));
                    lambdaLN = ro * Math.Pow(2.2 * EIY / lamda / Depth, 0.5);

                    // The three tests run in sequence and each later one overrides the earlier
                    // ones. Example: lambdaLN 25 gives 200 / 625 = 0.32, lambdaLN 15 gives
                    // p_clLowestFloorLiveLoad - 0.75, and lambdaLN 8 first takes the middle
                    // formula and is then overwritten with 1.
                    if (lambdaLN > 20) {
                        K1 = 200 / Math.Pow(lambdaLN, 2);
                    }

                    if (lambdaLN <= 20) {
                        K1 = p_clLowestFloorLiveLoad - 0.05 * lambdaLN;
                    }

                    if (lambdaLN <= 10) {
                        K1 = 1;
                    }

                    // With no zero-FLW points, a second slenderness from the depth-to-breadth
                    // ratio is also rated, and K1 keeps the larger of the two. Example: Depth 200,
                    // Breadth 50 and ro 1.2 give a coefficient of 9 and CeilingLambdaLN of 10.8,
                    // so K2 = p_clLowestFloorLiveLoad - 0.54.
                    if (SectionLay.ZeroFLWCollection.Count == 0) {
                        lateralBendingCoeff = 2.25 * Depth / Breadth;
                        CeilingLambdaLN = ro * lateralBendingCoeff;
                        if (CeilingLambdaLN > 20) {
                            K2 = 200 / Math.Pow(CeilingLambdaLN, 2);
                        }
                        if (CeilingLambdaLN <= 20) {
                            K2 = p_clLowestFloorLiveLoad - 0.05 * CeilingLambdaLN;
                        }
                        if (CeilingLambdaLN <= 10) {
                            K2 = 1;
                        }

                        if (K1 < K2) {
                            K1 = K2;
                        }
                    }
                } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line) {
                    // This is the same depth-to-breadth slenderness as the ceiling check above,
                    // used here as the only candidate. Example: Depth 200, Breadth 50 and ro 1
                    // give 9, so K1 = 1.
                    lateralBendingCoeff = 2.25 * Depth / Breadth;
                    lambdaLN = ro * lateralBendingCoeff;
                    if (lambdaLN > 20) {
                        K1 = 200 / Math.Pow(lambdaLN, 2);
                    }
                    if (lambdaLN <= 20) {
                        K1 = p_clLowestFloorLiveLoad - 0.05 * lambdaLN;
                    }
                    if (lambdaLN <= 10) {
                        K1 = 1;
                    }
                } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line) {
                    // This uses the same rule as the DOWN_Double_Peak_Above_Line branch.
                    lateralBendingCoeff = 2.25 * Depth / Breadth;
                    lambdaLN = ro * lateralBendingCoeff;
                    if (lambdaLN > 20) {
                        K1 = 200 / Math.Pow(lambdaLN, 2);
                    }
                    if (lambdaLN <= 20) {
                        K1 = p_clLowestFloorLiveLoad - 0.05 * lambdaLN;
                    }
                    if (lambdaLN <= 10) {
                        K1 = 1;
                    }
                } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line) {
                    K1 = 1;
                }

                K12CalculatorOUTRIGGerRet = K1;
            } catch (Exception ex) {
                throw new calsavikCS_Exception(ex, "K12CalculatorOUTRIGGER");
            }

            return K12CalculatorOUTRIGGerRet;
        }

        //K12 Bearer calculation
        private double K12CalculatorBearer(calsavikCS_MomentLay SectionLay, double ro) {
            // Works against a fixed 600 restraint spacing held in l4. Most branches combine
            // several candidates and keep the larger. The lay type and SectionLay.Value are read
            // before the try block, so a failure there is not wrapped.
            double K12CalculatorBearerRet = 0;

            double K12_new = 0;
            double K12_bearer = 0;
            double l4 = 0;
            double l1 = 0;
            calsavikCS_MomentLay.calsavikEnumLayType calsavikCS_MomentLayType;

            l1 = SectionLay.Value;
            calsavikCS_MomentLayType = SectionLay.LayType;

            l4 = 600;
            try {
                if (mMatrixParameters.Section.BreadthEffective > mMatrixParameters.Section.DepthEffective) {
                    K12_bearer = 1;
                } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line || calsavikCS_MomentLayType ==
                        calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line) {
                    // If restraint is continuous over 600 and there are no zero-FLW points, the
                    // factor is 1 outright.
                    if (Is_restraint_continuous(l4, ro) && SectionLay.ZeroFLWCollection.Count == 0) {

                        K12_bearer = 1; //Restraint is continuous and there are no Zero flw then discretely restrained to tension
                                        //edge

                    } else if (SectionLay.ZeroFLWCollection.Count > 0 && SectionLay.MaxZeroFLWLength > l4) {
                        //incase there are discretly restrained members to compression edges at zero FLW points
                        K12_bearer = 1;
                        // This branch runs only when some zero-FLW segment is longer than 600, and
                        // it keeps the smallest value rather than the largest. Each segment is
                        // rated from its length and end moments, then the value is capped by the
                        // compression-edge value at 600. Example: segments giving 0.9 and 0.8 with
                        // a compression-edge value of 0.85 leave 0.8.
                        foreach (calsavikCS_MomentZeroFLW itemZeroFLW in SectionLay.ZeroFLWCollection) {
                            K12_new = k12_Between_two_points_of_known_moment(itemZeroFLW.ZeroFLWLength, ro, itemZeroFLW.SupportMStart,
                                itemZeroFLW.SupportMEnd);
                            if (K12_new < K12_bearer) {
                                K12_bearer = K12_new;
                            }
                        }

                        K12_new = k12_discrete_restraint_to_compression_edge(l4, ro);
                        if (K12_bearer > K12_new) {
                            K12_bearer = K12_new;
                        }
                    } else {
                        // Applies when restraint is not continuous with no zero-FLW points, or
                        // when no zero-FLW segment exceeds 600.
                        K12_bearer = k12_discrete_restraint_to_compression_edge(l4, ro);
                    }
                } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line) {
                    K12_new = 0;
                    // l1 here is still SectionLay.Value, the lay length read before the try block.
                    K12_bearer = k12_Between_point_of_contriflexure_and_support(l1, ro);
                    // The fully-restrained tension-edge value only competes when restraint is
                    // continuous and there are no zero-FLW points.
                    if (SectionLay.ZeroFLWCollection.Count == 0 && Is_restraint_continuous(l4, ro)) {
                        K12_new = k12_tension_edge_fully_restrained(ro);
                        if (K12_bearer < K12_new) {
                            K12_bearer = K12_new;
                        }
                    }
                } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line) {
                    K12_new = 0;
                    // PeakAtSupportsCollection needs at least two entries. Entry 1 supplies the
                    // distance, and entries 0 and 1 supply the two support moments.
                    K12_bearer = k12_Between_two_points_of_known_moment(SectionLay.PeakAtSupportsCollection[1].DistanceBetweenSupports, ro,
                        SectionLay.PeakAtSupportsCollection[0].SupportmMAtSupports, SectionLay.PeakAtSupportsCollection[1].SupportmMAtSupports);

                    if (SectionLay.ZeroFLWCollection.Count > 0) {
                        foreach (calsavikCS_MomentZeroFLW itemZeroFLW in SectionLay.ZeroFLWCollection) {
                            // Each pass overwrites l1, so the last zero-FLW segment's length is
                            // the one used. Without zero-FLW points, 600 is used instead.
                            l1 = itemZeroFLW.ZeroFLWLength;
                        }
                    } else {
                        l1 = l4;
                    }


                    K12_new = k12_Discrete_restraint_to_tension_edge(ro, l1);
                    if (K12_bearer < K12_new) {
                        K12_bearer = K12_new;
                    }

                    if (SectionLay.ZeroFLWCollection.Count == 0 && Is_restraint_continuous(l4, ro)) {
                        K12_new = k12_tension_edge_fully_restrained(ro);
                        if (K12_bearer < K12_new) {
                            K12_bearer = K12_new;
                        }
                    }
                } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line) {
                    K12_new = 0;

                    // K12_bearer is still 0 from its declaration, so the tension-edge value below
                    // always becomes the starting result here.
                    if (SectionLay.ZeroFLWCollection.Count > 0) {
                        foreach (calsavikCS_MomentZeroFLW itemZeroFLW in SectionLay.ZeroFLWCollection) {
                            l1 = itemZeroFLW.ZeroFLWLength;
                        }
                    } else {
                        l1 = l4;
                    }

                    K12_new = k12_Discrete_restraint_to_tension_edge(ro, l1);
                    if (K12_bearer < K12_new) {
                        K12_bearer = K12_new;
                    }

                    if (SectionLay.ZeroFLWCollection.Count == 0 && Is_restraint_continuous(l4, ro)) {
                        K12_new = k12_tension_edge_fully_restrained(ro);
                        if (K12_bearer < K12_new) {
                            K12_bearer = K12_new;
                        }
                    }
                } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line) {
                    K12_new = 0;
                    // The contraflexure-to-support value over the lay length is raised by
                    // whichever restraint candidate follows.
                    K12_bearer = k12_Between_point_of_contriflexure_and_support(l1, ro);
                    if (SectionLay.ZeroFLWCollection.Count == 0 && Is_restraint_continuous(l4, ro)) {
                        // With continuous restraint and no zero-FLW points, the candidate is 1, so
                        // the result is at least 1.
                        K12_new = 1;
                    } else {

                        if (SectionLay.ZeroFLWCollection.Count > 0) {
                            foreach (calsavikCS_MomentZeroFLW itemZeroFLW in SectionLay.ZeroFLWCollection) {
                                l1 = itemZeroFLW.ZeroFLWLength;
                            }
                        } else {
                            l1 = l4;
                        }
                        // Otherwise the compression-edge value is taken at the last zero-FLW
                        // segment length, or at 600 when there are none.
                        K12_new = k12_discrete_restraint_to_compression_edge(l1, ro);
                    }
                    if (K12_bearer < K12_new) {
                        K12_bearer = K12_new;
                    }
                }

                K12CalculatorBearerRet = K12_bearer;
            } catch (Exception ex) {
                throw new calsavikCS_Exception(ex, "K12CalculatorBearer");
            }


            return K12CalculatorBearerRet;
        }

        /// <summary>
        /// This function takes the ratio of the two known moments, a decimal ranging between -1 and 1, to calculate the k12 value
        /// </summary>
        private double k12_Between_two_points_of_known_moment(double lay, double ro, double moment1, double moment2) {
            try {
                double k12_Between_two_points_of_known_moment = 0;
                double lambdaLN = 0;
                double K12 = 0;
                double calc = 0;
                double H1 = 0;

                // Both moments are rounded to one decimal before any comparison. Math.Round rounds
                // midpoints to the even digit, so 2.25 becomes 2.2.
                moment1 = Math.Round(moment1, 1);
                moment2 = Math.Round(moment2, 1);

                //Checking if both moments are zero
                if (moment1 == 0 & moment2 == 0 || Math.Round(Math.Abs(moment1 - moment2), 1) < .1) {
                    H1 = 1;
                }
                //Checking if any one of the 2 moments is zero
                else if (moment1 == 0 | moment2 == 0) {
                    H1 = 0;
                }
                //If mm1 is greater than mm2 then Ho1=mm2/mm1
                else if (Math.Abs(moment1) > Math.Abs(moment2)) {
                    H1 = moment2 / moment1;
                } else {
                    H1 = moment1 / moment2;
                }


                // This is a piecewise curve in H1 that is continuous at the joins. H1 = 1 gives
                // 0.8 - 3.2 + 5.5 = 3.1, and H1 = -1 gives -2.2 + 4.7 + 5.5 = 8, matching the
                // bounding constants. H1 = -0.5 gives -0.55 + 2.35 + 5.5 = 7.3.
                if (H1 >= 1) {
                    K12 = 3.1;
                } else if (H1 >= 0) {
                    K12 = 0.8 * Math.Pow(H1, 2) - 3.2 * H1 + 5.5;
                } else if (H1 >= -1) {
                    K12 = -2.2 * Math.Pow(H1, 2) - 4.7 * H1 + 5.5;
                } else if (H1 < -1) {
                    K12 = 8;
                }

                // Timber uses the stored mEIY, mJJ and product G.X, while iJoist uses the I-beam
                // section's own EIY, GJ and EIX. Any other cross section leaves lambdaLN at 0, so
                // the method returns 1.
                if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.Timber) {
                    calc = K12 / lay * Math.Pow(mEIY * mJJ * mMatrixParameters.Product.G.X, 0.5);
                    lambdaLN = ro * Math.Pow(2.2 * mEIX2 / calc / mMatrixParameters.Section.DepthEffective, 0.5);
                } else if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.iJoist) {
                    // The cast needs Section to be a calsavikCS_IbeamSection. An
                    // InvalidCastException would be rewrapped by the catch below.
                    calsavikCS_IbeamSection crossSection =
                        (calsavikCS_IbeamSection)mMatrixParameters.Section;

                    calc = K12 / lay * Math.Pow(crossSection.EIY * crossSection.GJ, 0.5);
                    lambdaLN = ro * Math.Pow(2.2 * crossSection.EIX / calc / mMatrixParameters.Section.DepthEffective, 0.5);
                }

                // This is the same three-step rule as elsewhere, with each later test overriding
                // the earlier ones.
                if (lambdaLN > 20) {
                    k12_Between_two_points_of_known_moment = 200 / Math.Pow(lambdaLN, 2);
                }

                if (lambdaLN <= 20) {
                    k12_Between_two_points_of_known_moment = p_clLowestFloorLiveLoad - 0.05 * lambdaLN;
                }

                if (lambdaLN <= 10) {
                    k12_Between_two_points_of_known_moment = 1;
                }

                return k12_Between_two_points_of_known_moment;
            } catch (Exception ex) {
                throw new calsavikCS_Exception(ex, "k12_Between_two_points_of_known_moment");
            }
        }

        /// <summary>
        /// Rates a rafter whose restraint comes from roof purlins. Timber rejects the above-line
        /// lay types outright. iJoist handles every lay type, and above-line cases short-cut to 1
        /// when a ceiling is attached. A cross section that is neither, or an unmatched lay type,
        /// returns 0.
        /// </summary>
        private double K12Calculator_Rafter_BelowTheLine(calsavikCS_MomentLay SectionLay, double ro, double roofpurlinspacing) {
            double K12Calculator_Rafter_BelowTheLineRet = 0;

            double K12 = 0;
            double K2 = 0;
            double K12_For_rafter = 0;
            double lamda = 0;
            double l1 = 0;
            calsavikCS_MomentLay.calsavikEnumLayType calsavikCS_MomentLayType = default(calsavikCS_MomentLay.calsavikEnumLayType);

            try {
                l1 = Convert.ToDouble(SectionLay.Value);
                calsavikCS_MomentLayType = SectionLay.LayType;

                if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.Timber) {
                    if (mMatrixParameters.Section.BreadthEffective > mMatrixParameters.Section.DepthEffective) {
                        K12 = 1;
                    } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line || calsavikCS_MomentLayType ==
                        calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line) {
                        // The purlin spacing acts as the restrained length, with 3.1, the factor
                        // k12_Between_two_points_of_known_moment gives for H1 = 1.
                        K12_For_rafter = 3.1 / roofpurlinspacing * Math.Pow(mEIY * mJJ * mMatrixParameters.Product.G.X, 0.5);
                        lamda = ro * Math.Pow(2.2 * mEIX2 / K12_For_rafter / mMatrixParameters.Section.DepthEffective, 0.5);

                        if (lamda > 20) {
                            K12 = 200 / Math.Pow(lamda, 2);
                        }
                        if (lamda <= 20) {
                            K12 = p_clLowestFloorLiveLoad - 0.05 * lamda;
                        }
                        if (lamda <= 10) {
                            K12 = 1;
                        }
                    } else {
                        // These throws are caught by the calsavikCS_Exception handler below, which
                        // adds this method to the trace instead of wrapping the exception again.
                        if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line) {
                            throw (new calsavikCS_Exception("Value cannot be DOWN_Above_Line", "K12Calculator_Rafter_BelowTheLine"));
                        } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line) {
                            throw (new calsavikCS_Exception("Value cannot be DOWN_Double_Peak_Above_Line", "K12Calculator_Rafter_BelowTheLine"));
                        } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line) {
                            throw (new calsavikCS_Exception("Value cannot be UPLIFT_Above_Line", "K12Calculator_Rafter_BelowTheLine"));
                        } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line) {
                            // Only UPLIFT_Below_Line reaches a value here, from the
                            // compression-edge rule at the purlin spacing.
                            K12 = k12_discrete_restraint_to_compression_edge(roofpurlinspacing, ro);
                        }
                    }
                } else if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.iJoist) {
                    // The iJoist path has no breadth-greater-than-depth shortcut.
                    if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line || calsavikCS_MomentLayType ==
                        calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line) {
                        K12_For_rafter = 3.1 / roofpurlinspacing * Math.Pow(mEIY * ((calsavikCS_IbeamSection)mMatrixParameters.Section).GJ, 0.5);
                        lamda = ro * Math.Pow(2.2 * this.EIX / K12_For_rafter / mMatrixParameters.Section.DepthEffective, 0.5);

                        double lambdaC = 0;
                        // A second slenderness, purlin spacing over breadth, is compared, and the
                        // smaller one is kept, which gives the larger K12. Example: ro 1, spacing
                        // 600 and breadth 60 give lambdaC 10, so K12 = 1.
                        lambdaC = ro * roofpurlinspacing / mMatrixParameters.Section.BreadthEffective;
                        if (lambdaC < lamda) {
                            lamda = lambdaC;
                        }

                        if (lamda > 20) {
                            K12 = 200 / Math.Pow(lamda, 2);
                        }
                        if (lamda <= 20) {
                            K12 = p_clLowestFloorLiveLoad - 0.05 * lamda;
                        }
                        if (lamda <= 10) {
                            K12 = 1;
                        }
                    } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line) {
                        // An attached ceiling makes each above-line case 1 without computing
                        // slenderness.
                        if (mMatrixParameters.CeilingAttached) {
                            K12 = 1;
                        } else {
                            // The whole lay length l1 is the unrestrained length here, with 5.5,
                            // the factor the moment-ratio method gives for H1 = 0.
                            K12_For_rafter = 5.5 / l1 * Math.Pow(mEIY * ((calsavikCS_IbeamSection)mMatrixParameters.Section).GJ, 0.5);
                            lamda = ro * Math.Pow(2.2 * this.EIX / K12_For_rafter / mMatrixParameters.Section.DepthEffective, 0.5);

                            if (lamda > 20) {
                                K12 = 200 / Math.Pow(lamda, 2);
                            }
                            if (lamda <= 20) {
                                K12 = p_clLowestFloorLiveLoad - 0.05 * lamda;
                            }
                            if (lamda <= 10) {
                                K12 = 1;
                            }
                        }
                    } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line) {
                        if (mMatrixParameters.CeilingAttached) {
                            K12 = 1;
                        } else {
                            // The factor comes from H1_Between_two_points_of_known_moment using
                            // the two support peaks. It is then divided by the lay length l1, not
                            // by the peak distance passed into that call.
                            K12_For_rafter = H1_Between_two_points_of_known_moment(SectionLay.PeakAtSupportsCollection[1].DistanceBetweenSupports,
                                ro, SectionLay.PeakAtSupportsCollection[0].SupportmMAtSupports,
                                SectionLay.PeakAtSupportsCollection[1].SupportmMAtSupports
                               ) / l1 * Math.Pow(mEIY * ((calsavikCS_IbeamSection)mMatrixParameters.Section).GJ, 0.5);
                            lamda = ro * Math.Pow(2.2 * this.EIX / K12_For_rafter / mMatrixParameters.Section.DepthEffective, 0.5);

                            if (lamda > 20) {
                                K12 = 200 / Math.Pow(lamda, 2);
                            }
                            if (lamda <= 20) {
                                K12 = p_clLowestFloorLiveLoad - 0.05 * lamda;
                            }
                            if (lamda <= 10) {
                                K12 = 1;
                            }
                        }

                    } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line) {
                        if (mMatrixParameters.CeilingAttached) {
                            K12 = 1;
                        } else {
                            K12_For_rafter = Convert.ToDouble(3.1 / l1 * Math.Pow(mEIY * ((calsavikCS_IbeamSection)mMatrixParameters.Section).GJ, 0.5));
                            lamda = ro * Math.Pow(2.2 * this.EIX / K12_For_rafter / mMatrixParameters.Section.DepthEffective, 0.5);

                            if (lamda > 20) {
                                K12 = Convert.ToDouble(200 / Math.Pow(lamda, 2));
                            }
                            if (lamda <= 20) {
                                K12 = Convert.ToDouble(p_clLowestFloorLiveLoad - 0.05 * lamda);
                            }
                            if (lamda <= 10) {
                                K12 = 1;
                            }
                        }
                    } else if (calsavikCS_MomentLayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line) {
                        // Two candidates are rated, one over the purlin spacing and one over the
                        // full lay length, and K12 keeps the larger.
                        K12_For_rafter = 3.1 / roofpurlinspacing * Math.Pow(mEIY * ((calsavikCS_IbeamSection)mMatrixParameters.Section).GJ, 0.5);
                        lamda = ro * Math.Pow(2.2 * this.EIX / K12_For_rafter / mMatrixParameters.Section.DepthEffective, 0.5);

                        if (lamda > 20) {
                            K12 = Convert.ToDouble(200 / Math.Pow(lamda, 2));
                        }
                        if (lamda <= 20) {
                            K12 = Convert.ToDouble(p_clLowestFloorLiveLoad - 0.05 * lamda);
                        }
                        if (lamda <= 10) {
                            K12 = 1;
                        }

                        K12_For_rafter = 5.5 / l1 * Math.Pow(mEIY * ((calsavikCS_IbeamSection)mMatrixParameters.Section).GJ, 0.5);
                        lamda = ro * Math.Pow(2.2 * this.EIX / K12_For_rafter / mMatrixParameters.Section.DepthEffective, 0.5);

                        if (lamda > 20) {
                            K2 = Convert.ToDouble(200 / Math.Pow(lamda, 2));
                        }
                        if (lamda <= 20) {
                            K2 = Convert.ToDouble(p_clLowestFloorLiveLoad - 0.05 * lamda);
                        }
                        if (lamda <= 10) {
                            K2 = 1;
                        }
                        if (K2 > K12) {
                            K12 = K2;
                        }
                    }
                }

                // If no branch assigned K12, it stays 0.
                K12Calculator_Rafter_BelowTheLineRet = K12;
            } catch (calsavikCS_Exception ex) {
                throw (ex.AddTrace("K12Calculator_Rafter_BelowTheLine"));
            } catch (Exception ex) {
                throw new calsavikCS_Exception(ex, "K12Calculator_Rafter_BelowTheLine");
            }

            return K12Calculator_Rafter_BelowTheLineRet;
        }

        /// <summary>
        /// This is the main funciton that looks into restraints and determines K12
        /// </summary>
        private double K12CalculatorForLaySubSections(calsavikCS_MomentRestraints RestraintSectionLay, calsavikCS_MomentLay SectionLay, double ro,
            calsavikEnumRestraintOrientation RestraintOrientation, int roofpurlinspacing) {

            // Rates one restraint segment of a lay. For a restraint on the non-top edge, the lay
            // type is first mirrored so that the edge being assessed matches the branch logic.
            // Each branch then starts from a moment-based or contraflexure-based value and may
            // raise it with a restraint candidate, often only for timber.
            double K12CalculatorForLaySubSectionsRet = 0;

            try {
                double k12 = 0;
                double K12_new = 0;
                double L4 = 0; //this is the span that the beam is restrained
                calsavikCS_MomentLay.calsavikEnumLayType enumltemp = default(calsavikCS_MomentLay.calsavikEnumLayType);
                double mm1 = 0;
                double mm2 = 0;

                // By default, the segment's own end moments and length drive the moment-ratio
                // calls.
                mm1 = RestraintSectionLay.SupportMStart;
                mm2 = RestraintSectionLay.SupportMEnd;

                L4 = Convert.ToDouble(RestraintSectionLay.Length);

                // An attached ceiling fixes the length at 600 and uses the peak moment between the
                // segment's nodes for both ends. The rounded moments are then equal, so H1 = 1 in
                // k12_Between_two_points_of_known_moment.
                if (mMatrixParameters.CeilingAttached) {
                    L4 = 600;
                    mm1 = SectionLay.GetMaxMomentBetweenPoints(RestraintSectionLay.StartNodePoint, RestraintSectionLay.EndNodePoint);
                    mm2 = mm1;
                }

                // Non-top orientations swap DOWN with UPLIFT and Above with Below. Example:
                // DOWN_Below_Line is evaluated as UPLIFT_Above_Line, and
                // UPLIFT_Double_Peak_Below_Line as DOWN_Double_Peak_Above_Line.
                if (RestraintOrientation == calsavikEnumRestraintOrientation.Top) {
                    enumltemp = SectionLay.LayType;
                } else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line) {
                    enumltemp = calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line;
                } else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line) {
                    enumltemp = calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line;
                } else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line) {
                    enumltemp = calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line;
                } else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line) {
                    enumltemp = calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line;
                } else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line) {
                    enumltemp = calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line;
                } else if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line) {
                    enumltemp = calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line;
                }

                // True when the segment's restraint lies on the same edge as the orientation being
                // evaluated.
                bool mysamesideflag = RestraintSectionLay.RestraintOrientation == RestraintOrientation;

                // A section wider than it is deep is 1 regardless of type or restraint side.
                if (mMatrixParameters.Section.BreadthEffective > mMatrixParameters.Section.DepthEffective) {
                    k12 = 1;
                } else if (enumltemp == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Below_Line ||
                    enumltemp == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Double_Peak_Below_Line) {
                    // Restraint on the same side gives 1 here. Otherwise the moment-ratio value
                    // over the segment is used.
                    if (mysamesideflag) {
                        k12 = 1;
                    } else {
                        k12 = k12_Between_two_points_of_known_moment(L4, ro, mm1, mm2);
                        // The tension-edge candidate at the purlin spacing applies only to timber
                        // lays that were originally UPLIFT_Above_Line, which reach this branch
                        // through mirroring. Otherwise K12_new stays 0 and cannot raise k12.
                        if (SectionLay.LayType == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line && mMatrixParameters.Product.CrossSection ==
                            calsavikEnumCrossSection.Timber) {
                            K12_new = K12_discrete_lateral_restraint_tension_edge(ro, roofpurlinspacing);
                        }
                        if (K12_new > k12) {
                            k12 = K12_new;
                        }
                    }
                } else if (enumltemp == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Above_Line) {
                    K12_new = 0;
                    // The contraflexure-to-support value uses the segment length and moments. For
                    // timber with same-side restraint, it is raised to at least the
                    // fully-restrained tension-edge value.
                    k12 = k12_Between_point_of_contriflexure_and_support_computeIT(L4, ro, mm1, mm2);
                    if (mysamesideflag) {
                        if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.Timber) {
                            K12_new = k12_tension_edge_fully_restrained(ro);
                        }
                        if (k12 < K12_new) {
                            k12 = K12_new;
                        }
                    }
                } else if (enumltemp == calsavikCS_MomentLay.calsavikEnumLayType.DOWN_Double_Peak_Above_Line) {
                    K12_new = 0;
                    k12 = k12_Between_two_points_of_known_moment(L4, ro, mm1, mm2);
                    if (mysamesideflag) {
                        if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.Timber) {
                            K12_new = k12_tension_edge_fully_restrained(ro);
                        }
                        if (k12 < K12_new) {
                            k12 = K12_new;
                        }
                    }
                } else if (enumltemp == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Above_Line) {
                    K12_new = 0;
                    k12 = 0;

                    // For a non-timber cross section, k12 is 0 here. K12_new is only set on the
                    // timber path below, so that case returns 0.
                    if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.Timber) {
                        k12 = k12_Discrete_restraint_to_tension_edge(ro, L4);
                    } else {
                        k12 = 0;
                    }

                    if (mysamesideflag) {
                        if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.Timber) {
                            K12_new = Convert.ToDouble(k12_tension_edge_fully_restrained(ro));
                        } else {
                            List<double> bucket = new List<double>();
                            foreach (calsavikCS_Restraint restraintItem in mMatrixParameters.AllLoads.RestraintColl) {
                                if (restraintItem.RestraintType == calsavikEnumRestraintType.Tortional) {
                                    bucket.Add(restraintItem.Position.StartPos);
                                }
                            }
                            bucket.Add(SectionLay.XAtZeroCrossing);
                        }
                        if (k12 < K12_new) {
                            k12 = K12_new;
                        }
                    }
                } else if (enumltemp == calsavikCS_MomentLay.calsavikEnumLayType.UPLIFT_Below_Line) {
                    K12_new = 0;
                    // Same-side restraint lifts the result to at least 1. Otherwise timber adds
                    // the compression-edge value over the segment, and other sections add the
                    // moment-ratio value.
                    k12 = k12_Between_point_of_contriflexure_and_support_computeIT(L4, ro, mm1, mm2);
                    if (mysamesideflag) {
                        K12_new = 1;
                    } else {
                        if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.Timber) {
                            K12_new = k12_discrete_restraint_to_compression_edge(L4, ro);
                        } else {
                            K12_new = k12_Between_two_points_of_known_moment(L4, ro, mm1, mm2);
                        }
                    }
                    if (k12 < K12_new) {
                        k12 = K12_new;
                    }
                }

                K12CalculatorForLaySubSectionsRet = k12;
            } catch (calsavikCS_Exception ex) {
                throw ex.AddTrace("K12CalculatorForLaySubSections");
            } catch (Exception ex) {
                throw new calsavikCS_Exception(ex, "K12CalculatorForLaySubSections");
            }
            return K12CalculatorForLaySubSectionsRet;
        }

    }
}
