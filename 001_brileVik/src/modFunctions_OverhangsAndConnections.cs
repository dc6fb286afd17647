/*
 * Engineering helpers for rafter overhangs, birdsmouth notches and connections. GET_QK and
 * k1_for_connections look up tabulated values by country and by joint group or k1. The cantilever
 * deflection routines either analyse a whole member through Cantilever_For_RafterOverhang_Solid or
 * use closed-form formulas, then compare the deflection with a limit equal to the smaller of
 * Overhang/spanONlimit and definiteLIMIT, reporting limit over deflection as ridgidity_ratio. The
 * notch functions compute moment capacity, a combined-stress fracture check and shear strength on
 * the depth above a birdsmouth, while rafter_hf_hr, rafter_hf_hr_ibeam and g45 derive hr, hf and a
 * factor from their ratio.
 */
using System;
using solsaFen.Results;

namespace solsaFen
{
    internal static partial class modFunctions
    {
        /// <summary>
        /// All four outputs start at 0 and stay 0 for any joint group without a case in the chosen
        /// table. New Zealand uses its own table covering JD1 to JD4 and J5, then returns; every
        /// other country falls through to a table of J1 to J6 and JD1 to JD6, where JD2 and JD3
        /// repeat the J1 and J2 values.
        /// </summary>
        internal static void GET_QK(calsavikEnumCountry Country, out double Q_12G, out double Q_28, out double Q_315, out double Q_375, calsavikEnumJointGroups JOINT_GROUP)
        {
            Q_12G = 0;
            Q_28 = 0;
            Q_315 = 0;
            Q_375 = 0;
            if (Country == calsavikEnumCountry.NewZealand)
            {
                switch (JOINT_GROUP)
                {
                    case calsavikEnumJointGroups.JD1:
                        {
                            Q_28 = 1350;
                            Q_315 = 1660;
                            Q_375 = 2260;
                            Q_12G = 5276;
                            break;
                        }

                    case calsavikEnumJointGroups.JD2:
                        {
                            Q_28 = 1200;
                            Q_315 = 1470;
                            Q_375 = 1980;
                            Q_12G = 4439;
                            break;
                        }

                    case calsavikEnumJointGroups.JD3:
                        {
                            Q_28 = 990;
                            Q_315 = 1220;
                            Q_375 = 1650;
                            Q_12G = 3786;
                            break;
                        }

                    case calsavikEnumJointGroups.JD4:
                        {
                            Q_28 = 703;
                            Q_315 = 863;
                            Q_375 = 1165;
                            Q_12G = 2692;
                            break;
                        }

                    case calsavikEnumJointGroups.J5:
                        {
                            Q_28 = 504;
                            Q_315 = 631;
                            Q_375 = 868;
                            Q_12G = 2140;
                            break;
                        }
                }
                return;
            }
            switch (JOINT_GROUP)
            {
                case calsavikEnumJointGroups.J1:
                    {
                        Q_28 = 1180;
                        Q_315 = 1445;
                        Q_375 = 1960;
                        Q_12G = 4520;
                        break;
                    }

                case calsavikEnumJointGroups.J2:
                    {
                        Q_28 = 930;
                        Q_315 = 1135;
                        Q_375 = 1550;
                        Q_12G = 3570;
                        break;
                    }

                case calsavikEnumJointGroups.J3:
                    {
                        Q_28 = 665;
                        Q_315 = 810;
                        Q_375 = 1105;
                        Q_12G = 2530;
                        break;
                    }

                case calsavikEnumJointGroups.J4:
                    {
                        Q_28 = 470;
                        Q_315 = 575;
                        Q_375 = 780;
                        Q_12G = 1790;
                        break;
                    }

                case calsavikEnumJointGroups.J5:
                    {
                        Q_28 = 355;
                        Q_315 = 445;
                        Q_375 = 590;
                        Q_12G = 1310;
                        break;
                    }

                case calsavikEnumJointGroups.J6:
                    {
                        Q_28 = 265;
                        Q_315 = 325;
                        Q_375 = 445;
                        Q_12G = 840;
                        break;
                    }

                case calsavikEnumJointGroups.JD1:
                    {
                        Q_28 = 1565;
                        Q_315 = 1920;
                        Q_375 = 2610;
                        Q_12G = 6000;
                        break;
                    }

                case calsavikEnumJointGroups.JD2:
                    {
                        Q_28 = 1180;
                        Q_315 = 1445;
                        Q_375 = 1960;
                        Q_12G = 4520;
                        break;
                    }

                case calsavikEnumJointGroups.JD3:
                    {
                        Q_28 = 930;
                        Q_315 = 1135;
                        Q_375 = 1550;
                        Q_12G = 3570;
                        break;
                    }

                case calsavikEnumJointGroups.JD4:
                    {
                        Q_28 = 665;
                        Q_315 = 810;
                        Q_375 = 1110;
                        Q_12G = 2530;
                        break;
                    }

                case calsavikEnumJointGroups.JD5:
                    {
                        Q_28 = 545;
                        Q_315 = 680;
                        Q_375 = 915;
                        Q_12G = 1790;
                        break;
                    }

                case calsavikEnumJointGroups.JD6:
                    {
                        Q_28 = 415;
                        Q_315 = 500;
                        Q_375 = 695;
                        Q_12G = 1310;
                        break;
                    }
            }

        }

        /// <summary>
        /// New Zealand passes k1 through unchanged. Elsewhere k1 is rounded to two decimals and
        /// matched against five values: 0.57 stays 0.57, 0.80 maps to 0.69, 0.94 to 0.77, 0.97 to
        /// 0.86 and 1.00 to 1.14; for example 0.804 rounds to 0.80 and returns 0.69. Any other k1
        /// returns 0, so any product taken with the result is 0.
        /// </summary>
        internal static double k1_for_connections(calsavikEnumCountry Country, double k1)
        {
            double k1_for_connections = 0;
            if (Country == calsavikEnumCountry.NewZealand)
            {
                k1_for_connections = k1;
                return k1_for_connections;
            }
            if (Math.Round(k1, 2) == Math.Round(0.57, 2))
            {
                k1_for_connections = 0.57;
            }
            if (Math.Round(k1, 2) == Math.Round(0.8, 2))
            {
                k1_for_connections = 0.69;
            }
            if (Math.Round(k1, 2) == Math.Round(0.94, 2))
            {
                k1_for_connections = 0.77;
            }
            if (Math.Round(k1, 2) == Math.Round(0.97, 2))
            {
                k1_for_connections = 0.86;
            }
            if (Math.Round(k1, 2) == Math.Round(1.0, 2))
            {
                k1_for_connections = 1.14;
            }
            return k1_for_connections;
        }


        internal static void Cantilever_deflection_single_span_uniform_load(solsaFen.Engineering_Simple.calsavikDesignITParameters Parms, bool ContinuousSpan, calsavikCS_ProductAndSection PS, double spanONlimit, double definiteLIMIT, double wUDL, int span, int Overhang, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass WindClass, ref double ridgidity_ratio, double J2, ref double deflection, ref double deflectionLIMIT, ref string Message)
        {
            deflectionLIMIT = 0;
            // Deflection is the member analysis result scaled by J2, with the same uniform load
            // passed for overhang and backspan.
            deflection = J2 * Cantilever_For_RafterOverhang_Solid(Parms, Parms.Country, Parms.Settings, ContinuousSpan, PS, wUDL, wUDL, span, Overhang, SnowLoad, WindClass, ref Message);
            // The limit is Overhang/spanONlimit capped at definiteLIMIT, or definiteLIMIT alone
            // when spanONlimit is not positive. Example: spanONlimit 250 and definiteLIMIT 10 give
            // 2.4 for Overhang 600, while Overhang 3000 exceeds 2500 and gives 10.
            if ((spanONlimit > 0))
            {
                if ((Overhang > spanONlimit * definiteLIMIT))
                {
                    deflectionLIMIT = definiteLIMIT;
                }
                else
                {
                    deflectionLIMIT = Overhang / spanONlimit;
                }
            }
            else
            {
                deflectionLIMIT = definiteLIMIT;
            }

            // A zero or negative deflection, including the 0 returned when analysis throws, gives
            // the fixed ratio 999 instead of dividing; a ratio of 1 or more means the deflection
            // is within the limit.
            if (deflection > 0)
            {
                ridgidity_ratio = (deflectionLIMIT / deflection);
            }
            else
            {
                ridgidity_ratio = 999.0;
            }

        }

        internal static double Cantilever_For_RafterOverhang_Solid(solsaFen.Engineering_Simple.calsavikDesignITParameters Parms, calsavikEnumCountry Country, calsavikCS_Settings Settings, bool ContinuousSpan, calsavikCS_ProductAndSection PS, double wUDL, double wUDLOH, int L, int Overhang, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass WindClass, ref string Message)
        {
            double Cantilever_For_RafterOverhang_Solid = 0;

            int span = L;
            // A continuous span adds a second backspan of the same length L. Example: L 3000,
            // Overhang 600, continuous: the member is 6600 long with supports at 600, 3600 and
            // 6600.
            if (ContinuousSpan)
            {
                span = span + L;
            }
            calsavikCS_EngineeredDesign D = new calsavikCS_EngineeredDesign(Parms.ProductCollection, Country, (span + Overhang), PS, WindClass, SnowLoad, Settings);
            try
            {
                D.AddSupport(span + Overhang, Overhang, 0);
                D.AddSupport(span + Overhang, Overhang + L, 0);
                if (ContinuousSpan)
                {
                    D.AddSupport(span + Overhang, Overhang + L + L, 0);
                }
                // The overhang load wUDLOH runs from the free end at 0 to Overhang, and the
                // backspan load wUDL starts at the first support.
                D.AddGenericLoad(0, Overhang, wUDLOH, wUDLOH);
                D.AddGenericLoad(Overhang, span, wUDL, wUDL);
                // A serviceability analysis is run, and the value at index 1 of the results' DD
                // array becomes the return value.
                D.AnalyseMember(calsavikEnumLoadCasetype.Serviceability, 16, true, ref Message);
                Cantilever_For_RafterOverhang_Solid = D.EngineeredResults.DD[1];
            }
            catch (Exception ex)
            {
                // Any failure while building or analysing the member is reported through Message
                // and returns 0.
                Message = ex.Message;
                Cantilever_For_RafterOverhang_Solid = 0;
            }
            return Cantilever_For_RafterOverhang_Solid;
        }

        internal static void rafter_hf_hr(double roofmass, calsavikCS_ProductAndSection PS, double Ixx, double L, double spacing, double overhang_span, double D_notch, double batten_spacing, ref double hr, ref double hf, double g47)
        {

            // hr is E.X times Ixx over the cube of overhang_span; hf depends only on spacing,
            // 8.6E+10 over spacing cubed, so spacing 600 gives about 398.
            hr = (PS.Product.E.X * Ixx) / (Math.Pow(overhang_span, 3));
            hf = 8.6E+10 / Math.Pow(spacing, 3);
            if ((roofmass > 40))
            {
                batten_spacing = 330;
            }
            else
            {
                batten_spacing = 1200;
            }

        }

        internal static double g45(double hr, double hf, bool StructFasciaApplied)
        {
            double g45 = 0;
            if (StructFasciaApplied)
            {
                // The log-ratio formula is used only with a structural fascia; results under 0.2
                // are set to 0.3 and results over 1 are set to 1, while exactly 0.2 is kept.
                // Without a fascia the factor is 1.
                g45 = (0.2 * log10(hr / hf) + 0.69); //NZS3604 Eqn 6.2(16)
                if ((g45 < 0.2))
                {
                    g45 = 0.3;
                }
                else if ((g45 > 1))
                {
                    g45 = 1;
                }

            }
            else
            {
                g45 = 1;
            }

            return g45;
        }

        /// <summary>
        /// Closed-form counterpart of the analysed routines for one point load, computed from E,
        /// Ixx and NO_SECTIONS without building a member.
        /// </summary>
        internal static void Cantilever_deflection_single_span_Point_load_at_distance_from_end(double E, long NO_SECTIONS, double Ixx, double j2, double spanONlimit, double definiteLIMIT, double Point_load_offset, double Point_load, double span, double Overhang, ref double ridgidity_ratio, ref double deflection, ref double deflectionLIMIT)
        {

            deflectionLIMIT = 0;
            double R1 = 0;
            double R2 = 0;
            // Reactions come from statics. With Point_load 1, span 3000, Overhang 600 and offset
            // 0, R1 = 3600/3000 = 1.2 and R2 = -0.2; R2 turns negative whenever Point_load_offset
            // is less than Overhang.
            R1 = Point_load * ((span + Overhang - Point_load_offset) / span);
            // Bending stiffness in the formula is NO_SECTIONS × E × Ixx, j2 scales the result, and
            // the absolute value removes the sign of the computed deflection.
            R2 = Point_load - R1;

            //1: Cantilever action
            deflection = Math.Abs((j2 / (NO_SECTIONS * E * Ixx)) * ((R2 / 6) * Math.Pow(span + Overhang, 3) + (R1 / 6) * Math.Pow(Overhang, 3) - (Point_load / 6) * Math.Pow(Point_load_offset, 3) - (R2 / 6) * Math.Pow(span, 2) * (span + Overhang))); //Cantilever deflection

            if ((spanONlimit > 0))
            {
                if ((Overhang > spanONlimit * definiteLIMIT))
                {
                    deflectionLIMIT = definiteLIMIT;
                }
                else
                {
                    deflectionLIMIT = Overhang / spanONlimit;
                }

            }
            else
            {
                deflectionLIMIT = definiteLIMIT;
            }

            ridgidity_ratio = deflectionLIMIT / deflection;
        }

        internal static void Cantilever_deflection_single_span_loads_differ_on_cantilever(solsaFen.Engineering_Simple.calsavikDesignITParameters Parms, bool ContinuousSpan, calsavikCS_ProductAndSection PS, double spanONlimit, double definiteLIMIT, double wUDL_overhang, double wUDL_backspan, int span, int Overhang, ref double ridgidity_ratio, ref double deflection, ref double deflectionLIMIT, double J2, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass WindClass, ref string Message)
        {
            deflection = 0;
            deflectionLIMIT = 0;
            // Backspan load goes before overhang load, matching the parameter order of the
            // analysis routine.
            deflection = J2 * Cantilever_For_RafterOverhang_Solid(Parms, Parms.Country, Parms.Settings, ContinuousSpan, PS, wUDL_backspan, wUDL_overhang, span, Overhang, SnowLoad, WindClass, ref Message);

            // Here the limit is set only for a positive deflection, so deflectionLIMIT stays 0
            // when the ratio falls back to 999.
            if (deflection > 0)
            {
                if ((spanONlimit > 0))
                {
                    if ((Overhang > spanONlimit * definiteLIMIT))
                    {
                        deflectionLIMIT = definiteLIMIT;
                    }
                    else
                    {
                        deflectionLIMIT = Overhang / spanONlimit;
                    }

                }
                else
                {
                    deflectionLIMIT = definiteLIMIT;
                }

                ridgidity_ratio = deflectionLIMIT / deflection;
            }
            else
            {
                ridgidity_ratio = 999.0;
            }

        }

        internal static double Mcapacity_AT_BIRDSMOUTH_NOTCH(calsavikCS_ProductAndSection PS, double D_above_notch, double k1, double rafter_spacing, double Overhang, calsavikCS_Settings Settings)
        {
            double Mcapacity_AT_BIRDSMOUTH_NOTCH = 0;
            // K4 comes from Determinek4 for bending with the settings' EMC and K6 from the
            // settings' high-temperature factor; K5 and K9 are fixed at 1.
            double K4, K5, K6, K7, K9 = 0;
            K4 = Determinek4(PS.Product, calsavikEnumActionEffect.BendingAndCompression, Settings.EMC);
            K6 = Settings.K6HighTempFactor;
            K5 = 1;
            // K7 grows as spacing shrinks relative to the overhang and never drops below 1:
            // spacing 600 with Overhang 900 gives 1.24 - 0.16 = 1.08, and any spacing at or above
            // the overhang gives 1. With positive spacing, an Overhang of 0 makes the ratio
            // infinite and K7 ends at 1.
            K7 = 1.24 - 0.24 * (rafter_spacing / Overhang);
            if ((K7 < 1))
            {
                K7 = 1;
            }

            //Refer NZS3604 sect 8.6.2 notes
            K9 = 1;

            // Capacity uses breadth × D_above_notch² over 6 as the section modulus of the reduced
            // depth; the 6.0E+06 divisor joins that 6 with the 1e6 factor between N·mm and kN·m.
            Mcapacity_AT_BIRDSMOUTH_NOTCH = PS.NumSections * PS.Product.PHI * k1 * K4 * K6 * K7 * K5 * K9 * PS.Section.AlternateProperties.FB.X * Math.Pow(D_above_notch, 2) * PS.Section.BreadthEffective / 6.0E+06; //in Kn.m

            return Mcapacity_AT_BIRDSMOUTH_NOTCH;
        }

        internal static bool Fracture_check_AT_BIRDSMOUTH_NOTCH(calsavikCS_ProductAndSection PS, double D_above_notch, double k1, double Applied_moment, double Applied_shear, calsavikCS_Settings Settings)
        {
            bool Fracture_check_AT_BIRDSMOUTH_NOTCH = false;
            double Applied = 0;
            double Fractured = 0;
            double K4 = Determinek4(PS.Product, calsavikEnumActionEffect.BendingAndCompression, Settings.EMC);
            double K6 = Settings.K6HighTempFactor;
            // Applied adds bending stress from Applied_moment, scaled by 1000 × 1000, to 6 ×
            // Applied_shear × 1000 over the notched area, both taken on the depth above the notch.
            Applied = 6 * Applied_moment * 1000 * 1000 / (Math.Pow(D_above_notch, 2) * PS.Section.BreadthEffective) + 6 * Applied_shear * 1000 / (D_above_notch * PS.Section.BreadthEffective);
            // Fractured uses the full DepthEffective, not the notched depth; depth 240 gives 18 /
            // 6.2 ≈ 2.9.
            Fractured = 18 / Math.Pow(PS.Section.DepthEffective, 0.333);
            // Passes only when the factored resistance strictly exceeds Applied; equality fails.
            if (PS.Product.PHI * Fractured * k1 * K4 * K6 * PS.Product.FSJ > Applied)
            {
                Fracture_check_AT_BIRDSMOUTH_NOTCH = true;
            }
            else
            {
                Fracture_check_AT_BIRDSMOUTH_NOTCH = false;
            }

            return Fracture_check_AT_BIRDSMOUTH_NOTCH;
        }

        internal static double Shear_strength_Solid_Section_at_birdsmouth_notch(calsavikCS_ProductAndSection PS, double k1, double fs, double D_above_notch, double phi, calsavikCS_Settings Settings)
        {
            double Shear_strength_Solid_Section_at_birdsmouth_notch = 0;
            double K4, K5, K6 = 0;
            K4 = Determinek4(PS.Product, calsavikEnumActionEffect.BendingAndCompression, Settings.EMC);
            K6 = Settings.K6HighTempFactor;
            K5 = 1;
            // Uses the phi argument rather than the product's PHI, and two-thirds of fs over the
            // notched area; dividing by 1000 gives kN from N when fs is in MPa and lengths in mm.
            Shear_strength_Solid_Section_at_birdsmouth_notch = PS.NumSections * phi * k1 * (K4 * K6) * K5 * fs * D_above_notch * PS.Section.BreadthEffective * (2.0 / 3) / 1000;
            return Shear_strength_Solid_Section_at_birdsmouth_notch;
        }


        /// <summary>
        /// Parameter order differs from the solid uniform-load routine: definiteLIMIT comes before
        /// spanONlimit and j2 before wUDL, so positional calls must follow this signature.
        /// </summary>
        internal static void Cantilever_deflection_single_span_uniform_load_ibeam(solsaFen.Engineering_Simple.calsavikDesignITParameters Parms, bool ContinuousSpan, calsavikCS_ProductAndSection PS, double definiteLIMIT, double spanONlimit, double span, double Overhang, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass WindClass, ref double ridgidity_ratio, double j2, double wUDL, ref double deflection, ref double deflectionLIMIT, ref string Message)
        {

            deflectionLIMIT = 0;
            // The int casts truncate span and Overhang before analysis, e.g. 599.9 becomes 599;
            // the scaled result is made positive.
            deflection = Math.Abs(Cantilever_For_RafterOverhang_Solid(Parms, Parms.Country, Parms.Settings, ContinuousSpan, PS, wUDL, wUDL, (int)span, (int)Overhang, SnowLoad, WindClass, ref Message) * j2);

            if ((spanONlimit > 0))
            {
                if ((Overhang > spanONlimit * definiteLIMIT))
                {
                    deflectionLIMIT = definiteLIMIT;

                }
                else
                {
                    deflectionLIMIT = Overhang / spanONlimit;

                }

            }
            else
            {
                deflectionLIMIT = definiteLIMIT;

            }

            ridgidity_ratio = deflectionLIMIT / deflection;

        }

        internal static void rafter_hf_hr_ibeam(double roofmass, double EIx, double GAw, double L, double spacing, double overhang_span, double batten_spacing, ref double hr, ref double hf)
        {
            double alpha = 0;
            double Skx = 0;

            // alpha is Overhang over backspan. Skx divides the bending term L²(α²+α³) by the sum
            // of that term over EIx and three times the shear term (α+α²) over GAw, so a larger
            // GAw moves Skx toward EIx.
            alpha = overhang_span / L;
            Skx = Math.Pow(L, 2) * (Math.Pow(alpha, 2) + Math.Pow(alpha, 3)) / (3 * (Math.Pow(L, 2) * (Math.Pow(alpha, 2) + Math.Pow(alpha, 3)) / (3 * EIx) + (alpha + Math.Pow(alpha, 2)) / GAw));
            hr = Skx / Math.Pow(overhang_span, 3);
            // hf matches the solid version and depends only on spacing.
            hf = System.Convert.ToDouble(8.6E+10 / Math.Pow(spacing, 3));
            if ((roofmass > 40))
            {
                batten_spacing = 330;
            }
            else
            {
                batten_spacing = 1200;
            }

        }


        internal static void Cantilever_deflection_single_span_Point_load_at_distance_from_end_ibeam(double EIx, double GAw, double definiteLIMIT, double spanONlimit, double span, double Overhang, ref double ridgidity_ratio, double j2, double Point_load, ref double deflection)
        {
            double Cu = 0;
            double Cs = 0;
            double alpha = 0;
            double deflectionLIMIT = 0;

            // Deflection splits into a bending part over EIx and a shear part over GAw, both
            // growing with alpha; alpha 0.2 gives a bending factor of 0.04 + 0.008 = 0.048 and a
            // shear factor of 0.24.
            alpha = Overhang / span;
            Cu = (Math.Pow(alpha, 2) + Math.Pow(alpha, 3)) * Point_load * Math.Pow(span, 3) / (3 * EIx);
            Cs = (alpha + Math.Pow(alpha, 2)) * Point_load * span / GAw;
            deflection = Math.Abs(j2 * (Cu + Cs));

            // deflectionLIMIT is local here, so callers receive only deflection and
            // ridgidity_ratio.
            if ((spanONlimit > 0))
            {
                if ((Overhang > spanONlimit * definiteLIMIT))
                {
                    deflectionLIMIT = definiteLIMIT;
                }
                else
                {
                    deflectionLIMIT = Overhang / spanONlimit;
                }

            }
            else
            {
                deflectionLIMIT = definiteLIMIT;
            }

            ridgidity_ratio = deflectionLIMIT / deflection;
        }

        internal static void Cantilever_deflection_single_span_loads_differ_on_cantilever_ibeam(solsaFen.Engineering_Simple.calsavikDesignITParameters Parms, bool ContinuousSpan, calsavikCS_ProductAndSection PS, double definiteLIMIT, double spanONlimit, double span, double Overhang, ref double ridgidity_ratio, double j2, double wUDLbackspan, double wUDLcantilever, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass WindClass, ref string Message)
        {
            double deflectionLIMIT = 0;
            double deflection = 0;
            // Deflection and its limit are both local, so ridgidity_ratio is the only result
            // returned; span and Overhang are truncated to int as in the uniform-load I-beam
            // routine.
            deflection = Math.Abs(Cantilever_For_RafterOverhang_Solid(Parms, Parms.Country, Parms.Settings, ContinuousSpan, PS, wUDLbackspan, wUDLcantilever, (int)span, (int)Overhang, SnowLoad, WindClass, ref Message) * j2);

            if ((spanONlimit > 0))
            {
                if ((Overhang > spanONlimit * definiteLIMIT))
                {
                    deflectionLIMIT = definiteLIMIT;
                }
                else
                {
                    deflectionLIMIT = Overhang / spanONlimit;
                }

            }
            else
            {
                deflectionLIMIT = definiteLIMIT;
            }

            ridgidity_ratio = deflectionLIMIT / deflection;


        }


    }
}
