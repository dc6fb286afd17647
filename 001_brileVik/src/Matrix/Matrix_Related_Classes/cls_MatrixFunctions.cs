/*
 * Computes roof load intensities and stiffness-based factors, writing each result into fields of
 * the shared calsavikMatrixParameters object instead of returning it. Q_mainspan_ForRoofCalculator
 * sums a tributary area, converts it to qRoof, scales that by G43Calculator_Rafter for rafters,
 * then picks PHI and ApplicationCategory from a doubled supported area.
 * Q_OverHang_ForRoofCalculator does the same for each cantilever end, scaling by
 * G45Calculator_Rafter. Both factor methods read spacing, span lengths and EIEQ stiffness from
 * mparms. Exceptions are rethrown as calsavikCS_Exception with the method name added to the trace.
 */
using System;
using System.Data.Common;
using static solsaFen.Matrix.calsavikLoadCaseBase;

namespace solsaFen.Matrix.Matrix_Related_Classes
{
    internal static class calsavikMatrixFunctions
    {
        internal static void Q_mainspan_ForRoofCalculator(calsavikMatrixParameters mparms)
        {
            try
            {
                // Outputs are reset first so a repeated call on the same mparms does not
                // accumulate; with no area qRoof stays 0 until the 0.25 floor below raises it.
                mparms.qRoofArea = 0;
                mparms.qRoof = 0;

                if(mparms.MatrixRunType == eMatrixRunType.Rafter)
                {
                    // Only rafters add their own area: spacing times the total span length
                    // excluding cantilevers, each divided by 1000.
                    mparms.qRoofArea += (mparms.Spacing / 1000d ) * (mparms.SpanSupportModified.TotalLengthInSpans / 1000d);
                }

                // Every roof concentrated point load adds its Area, whatever the run type.
                foreach (calsavikLoads.calsavikPointLoad_RoofConcentrated loads in mparms.AllLoadsMinusSupports.PointLoadRoofConcentratedColl)
                {
                    mparms.qRoofArea += loads.Area;
                }


                // A zero area skips the division, leaving qRoof at 0.
                if (mparms.qRoofArea > 0)
                {
                        if (mparms.qRoofArea >= 14 )
                        {
                            mparms.qRoof = 0.25;
                        }
                        else
                        {
                            // Example: area 6 gives 1.8/6+0.12 = 0.42, and area 2 gives 1.02.
                            mparms.qRoof = 1.8 / mparms.qRoofArea + 0.12;
                        }
                }

                if (mparms.MatrixRunType == eMatrixRunType.Rafter)
                {
                    // G43 can be below 1, so the product may fall under 0.25; for example 0.42 ×
                    // 0.5 = 0.21, which the floor then raises.
                    mparms.qRoof = mparms.qRoof * G43Calculator_Rafter(mparms);
                }

                if (mparms.qRoof < 0.25)
                {
                    mparms.qRoof = 0.25;
                }

                mparms.SupportedArea = 0;
                if(mparms.MatrixRunType == eMatrixRunType.Rafter)
                {
                    // Unlike qRoofArea this includes cantilevers, and it divides by 1,000,000
                    // because both lengths are scaled in one step.
                    mparms.SupportedArea = (mparms.SpanSupportModified.TotalLengthInSpansAndCantilevers * mparms.Spacing) / 1000000.0;
                }
                else
                {
                    mparms.SupportedArea = 0;
                }
                foreach (calsavikLoads.calsavikPointLoad_RoofConcentrated loads in mparms.AllLoadsMinusSupports.PointLoadRoofConcentratedColl)
                {
                    mparms.SupportedArea += loads.Area;
                }
                // Example: spans plus cantilevers of 4000 at spacing 600 give 2.4, doubled to 4.8,
                // which is under 25, so PHI1 and category 1 are chosen.
                mparms.SupportedArea *= 2;

                if (mparms.SupportedArea < 25)
                {
                    // This sets PHI on the shared Product, so later code reading Product.PHI sees
                    // this choice.
                    mparms.Product.PHI = mparms.Product.PHI1;
                    mparms.ApplicationCategory = 1;
                }
                else
                {
                    mparms.Product.PHI = mparms.Product.PHI2;
                    mparms.ApplicationCategory = 2;
                }
            }
            catch (calsavikCS_Exception err)
            {
                // An existing calsavikCS_Exception only gains this method name; any other
                // exception is wrapped.
                throw err.AddTrace("Q_mainspan_ForRoofCalculator");
            }
            catch (Exception err)
            {
                throw new calsavikCS_Exception(err, "Q_mainspan_ForRoofCalculator");
            }
        }

        internal static void Q_OverHang_ForRoofCalculator(calsavikMatrixParameters mparms)
        {
            try
            {
                // All four overhang outputs are reset so the += sums below start from zero.
                mparms.qRoofOHA = 0;
                mparms.qRoofOHB = 0;
                mparms.qRoofAreaOHA = 0;
                mparms.qRoofAreaOHB = 0;

                if(mparms.MatrixRunType == eMatrixRunType.Rafter)
                {
                    // Overhang area uses the horizontal projection, cantilever length times the
                    // cosine of the pitch converted from degrees; for example spacing 900,
                    // cantilever 600 and pitch 60° give 0.9 × 0.6 × 0.5 = 0.27.
                    mparms.qRoofAreaOHA += (mparms.Spacing / 1000d) * ((mparms.SpanSupportModified.CantileverALength / 1000d) * Math.Cos((mparms.RoofPitch * Math.PI) / 180));
                    mparms.qRoofAreaOHB += (mparms.Spacing / 1000d) * ((mparms.SpanSupportModified.CantileverBLength / 1000d) * Math.Cos((mparms.RoofPitch * Math.PI) / 180));
                }
                else if(mparms.MatrixRunType == eMatrixRunType.RoofBeam)
                {
                    double CumulativeLength = 0;
                    double CumulativeLength2 = 0;

                    // Combined loads are walked as consecutive segments from the left end:
                    // CumulativeLength holds a segment's start and CumulativeLength2 its end.
                    foreach (calsavikCombinedLoads item in mparms.CombinedLoadsList)
                    {
                        CumulativeLength2 += item.Position.Length;
                        // Only segments starting inside cantilever A count; one crossing its end
                        // contributes just the part up to CantileverALength, weighted by RLW.
                        if (CumulativeLength <= mparms.SpanSupportModified.CantileverALength)
                        {
                            if (CumulativeLength2 > mparms.SpanSupportModified.CantileverALength)
                            {
                                mparms.qRoofAreaOHA += item.RLW * ((mparms.SpanSupportModified.CantileverALength - CumulativeLength) / 1000d * Math.Cos((mparms.RoofPitch * Math.PI) / 180));
                            }
                            else
                            {
                                mparms.qRoofAreaOHA += item.RLW * ((item.Position.Length / 1000d) * Math.Cos((mparms.RoofPitch * Math.PI) / 180));
                            }
                        }
                        // The start advances after the A test, so from here on both totals hold
                        // this segment's end.
                        CumulativeLength += item.Position.Length;

                        if (CumulativeLength2 >= mparms.SpanSupportModified.TotalLengthInSpansAndCantilevers - mparms.SpanSupportModified.CantileverBLength)
                        {
                            if (CumulativeLength <= mparms.SpanSupportModified.TotalLengthInSpansAndCantilevers)
                            {
                                // The overlap is the lesser of the segment length and how far its
                                // end passes the start of cantilever B; for example total 5000 and
                                // B 800 put B's start at 4200, so a 1000-long segment ending at
                                // 4500 adds 300.
                                mparms.qRoofAreaOHB += item.RLW * (Math.Min(item.Position.Length, CumulativeLength2 - (mparms.SpanSupportModified.TotalLengthInSpansAndCantilevers - mparms.SpanSupportModified.CantileverBLength)) / 1000d * Math.Cos((mparms.RoofPitch * Math.PI) / 180));
                            }
                            else
                            {
                                mparms.qRoofAreaOHB += item.RLW * ((mparms.SpanSupportModified.TotalLengthInSpansAndCantilevers - CumulativeLength) / 1000d * Math.Cos((mparms.RoofPitch * Math.PI) / 180));

                            }
                        }
                    }
                }
                // Point loads are assigned by start position alone: before the end of A goes to A,
                // at or after the start of B goes to B, and loads between go to neither.
                foreach (calsavikLoads.calsavikPointLoad_RoofConcentrated loads in mparms.AllLoadsMinusSupports.PointLoadRoofConcentratedColl)
                {
                    if (loads.Position.StartPos < mparms.SpanSupportModified.CantileverALength)
                    {
                        mparms.qRoofAreaOHA += loads.Area;
                    }
                    else if (loads.Position.StartPos >= mparms.SpanSupportModified.TotalLengthInSpansAndCantilevers - mparms.SpanSupportModified.CantileverBLength)
                    {
                        mparms.qRoofAreaOHB += loads.Area;
                    }
                }

                // Each end uses the same area-to-intensity rule as the main span.
                if (mparms.qRoofAreaOHA > 0)
                {
                    if (mparms.qRoofAreaOHA >= 14)
                    {
                        mparms.qRoofOHA = 0.25;
                    }
                    else
                    {
                        mparms.qRoofOHA = 1.8 / mparms.qRoofAreaOHA + 0.12;
                    }
                }
                // G45 returns 1 for non-rafters and for rafters not meeting the fascia, leaving
                // qRoofOHA unchanged before the floor.
                mparms.qRoofOHA = mparms.qRoofOHA * G45Calculator_Rafter(mparms, true);
                if (mparms.qRoofOHA < 0.25)
                {
                    mparms.qRoofOHA = 0.25;
                }
                // The B side mirrors A, using the right cantilever's area and factor.
                if (mparms.qRoofAreaOHB > 0) {
                        if (mparms.qRoofAreaOHB >= 14)
                        {
                            mparms.qRoofOHB = 0.25;
                        }
                        else
                        {
                            mparms.qRoofOHB = 1.8 / mparms.qRoofAreaOHB + 0.12;
                        }
                }
                mparms.qRoofOHB = mparms.qRoofOHB * G45Calculator_Rafter(mparms, false);
                if (mparms.qRoofOHB < 0.25)
                {
                    mparms.qRoofOHB = 0.25;
                }
            }
            catch (calsavikCS_Exception err)
            {
                throw err.AddTrace("Q_OverHang_ForRoofCalculator");
            }
            catch (Exception err)
            {
                throw new calsavikCS_Exception(err, "Q_OverHang_ForRoofCalculator");
            }
        }

        /// <summary>
        /// Returns the largest factor over all spans, each at least 0.2; with a SpanCount of 0 the
        /// loop never runs and 0 is returned.
        /// </summary>
        internal static double G43Calculator_Rafter(calsavikMatrixParameters mparms)
        {
            try
            {
                double G43 = 0;
                double G43Max = 0;
                double C1 = 0;
                double ITIL_divN = 0;
                double I = 0;
                double IForC3 = 0;
                double C3 = 0;
                double RHS = 0;
                double LHS = 0;

                // Spans are numbered from 1, and EIEQ is indexed with the same number.
                for (int I_G43 = 1; I_G43 <= mparms.SpanSupportModified.SpanCount; I_G43++)
                {
                    // C1 and IForC3 depend only on roof mass and spacing, so every span gets the
                    // same values.
                    if (mparms.MinimumRoofMass() > 40)
                    {
                        C1 = 3.8e8;
                        IForC3 = 330;
                    }
                    else
                    {
                        if (mparms.Spacing <= 450)
                        {
                            C1 = 1.2e9;
                        }
                        else if (mparms.Spacing <= 600)
                        {
                            C1 = 1.9e9;
                        }
                        else
                        {
                            C1 = 2.7e9;
                        }
                        IForC3 = 1200;
                    }
                    ITIL_divN = 2;
                    I = mparms.SpanSupportModified.ItemSpan(I_G43).Pos.Length;
                    // C3 is the whole number of times IForC3 fits in the span, plus 2; a 3000 span
                    // with IForC3 of 1200 gives 2 + 2 = 4.
                    C3 = (int)(I / IForC3) + ITIL_divN;
                    RHS = C1 / Math.Pow(mparms.Spacing, 3);
                    LHS = mparms.EIEQ[I_G43] / Math.Pow(I, 3);
                    // A ratio of 1 gives 0.75, 10 gives 0.9 and 0.001 gives 0.3; only a lower
                    // bound is applied.
                    G43 = 0.15 * (modFunctions.log10(LHS / (C3 * RHS))) + 0.75;
                    if (G43 < 0.2)
                    {
                        G43 = 0.2;
                    }
                    if (G43 > G43Max)
                    {
                        G43Max = G43;
                    }
                }
                return G43Max;
            }
            catch (calsavikCS_Exception err)
            {
                throw err.AddTrace("G43Calculator_Rafter");
            }
            catch (Exception err)
            {
                throw new calsavikCS_Exception(err, "G43Calculator_Rafter");
            }
        }

        /// <summary>
        /// LeftOH true selects cantilever A and EIEQOHA, false selects cantilever B and EIEQOHB;
        /// the result lies between 0.3 and 1.
        /// </summary>
        internal static double G45Calculator_Rafter(calsavikMatrixParameters mparms, bool LeftOH)
        {
           
          
            double G45 = 0;
            double LimitSpan = 0;
            double EIEQChosen = 0;
            double C2 = 0;
            double S = 0;
            double RHS = 0;
            double LHS = 0;
            double EI = 0;
            try {
                // A return of 1 leaves the caller's intensity unscaled.
                if (mparms.MatrixRunType != eMatrixRunType.Rafter) {
                    return 1;
                }
                if (mparms.RafterIntersectsFascia == false) {
                    return 1;
                }
                if (LeftOH) {
                    LimitSpan = mparms.SpanSupportModified.CantileverALength;
                    EIEQChosen = mparms.EIEQOHA;
                } else {
                    LimitSpan = mparms.SpanSupportModified.CantileverBLength;
                    EIEQChosen = mparms.EIEQOHB;
                }

                // An overhang whose length minus 30 does not exceed the effective depth, a
                // zero-length cantilever included, gets the neutral factor 1.
                if (LimitSpan - 30 <= mparms.Section.DepthEffective)
                {
                    G45 = 1;
                }
                else
                {
                    S = mparms.Spacing;
                    if (mparms.Product.CrossSection == calsavikEnumCrossSection.Solid)
                    {
                        // Solid sections compute stiffness as E.X × depth³ × breadth / 12 per
                        // section; other cross sections take the stored overhang EIEQ times the
                        // section count.
                        EI = mparms.ProductAndSection.NumSections * mparms.Product.E.X * Math.Pow(mparms.Section.DepthEffective, 3.0) * mparms.Section.BreadthEffective / 12.0;
                    } else
                    {
                        EI = EIEQChosen * mparms.ProductAndSection.NumSections;
                    }
                       
                    C2 = 8.6E10 / Math.Pow(S, 3);
                    RHS = (EI) / Math.Pow(LimitSpan, 3);
                    LHS = RHS / C2;
                    // LHS compares EI/L³ with 8.6e10/S³; LHS 1 gives 0.69 and LHS 10 gives 0.89,
                    // then the value is clamped to 0.3 through 1.
                    G45 = Convert.ToDouble((0.2 * (Math.Log10(LHS)) + 0.69));
                    if (G45 < 0.3)
                    {
                        G45 = 0.3;
                    }
                    if (G45 > 1)
                    {
                        G45 = 1;
                    }
                }

                return G45;
            }
            catch (calsavikCS_Exception err)
            {
                // As in the other methods, the method name is appended to an existing trace or the
                // error is wrapped.
                throw err.AddTrace("G45Calculator_Rafter");
            }
            catch (Exception err)
            {
                throw new calsavikCS_Exception(err, "G45Calculator_Rafter");
            }
        }
    }
}
