using System;
using solsaFen.Parameters;

namespace solsaFen
{
    // Design formulas shared by the simple engineering routines (AS 1720.1 / NZS 3603 rules).
    // Units follow the other modFunctions parts: spans and deflections in mm (lrequired in m),
    // line loads in kN/m (= N/mm), point loads in N, E and G in MPa, I in mm^4, EI in N.mm^2,
    // GA in N, capacities in kN and kNm.
    internal static partial class modFunctions
    {
        // AS 1720.1 Table 2.7: g31 / g32 for 1 to 10 (and more) members acting together
        private static readonly double[] mLoadSharingFactors = { 1.00, 1.14, 1.20, 1.24, 1.26, 1.28, 1.30, 1.31, 1.32, 1.33 };

        // AS 1720.1 Table 2.6: k7 for bearing lengths of 12, 25, 50, 75, 125 and 150 mm and more
        private static readonly double[] mBearingLengths = { 12, 25, 50, 75, 125, 150 };
        /// <summary>
        /// This array is paired entry by entry with mBearingLengths. Both must keep the same
        /// length, and the lengths must stay ascending for the interpolation in k7_bearing.
        /// </summary>
        private static readonly double[] mBearingK7 = { 1.85, 1.60, 1.30, 1.15, 1.05, 1.00 };

        // Load-height factor e of the elastic lateral buckling moment (load on the top edge, d/2 above the shear centre)
        private const double CONST_LoadHeightFactor = 1.7;

        #region Min and Max
        /// <summary>
        /// The smallest of the first n values (n from 1 to 10)
        /// </summary>
        internal static double Min(int n, double v1, double v2, double v3, double v4, double v5, double v6, double v7, double v8, double v9, double v10)
        {
            double[] values = { v1, v2, v3, v4, v5, v6, v7, v8, v9, v10 };
            // n of zero or below counts as 1 and returns v1. n over 10 uses all ten values, and
            // values past n are ignored.
            int count = Math.Max(1, Math.Min(n, values.Length));
            double result = values[0];
            for (int i = 1; i < count; i++)
            {
                if (values[i] < result)
                {
                    result = values[i];
                }
            }
            return result;
        }

        /// <summary>
        /// The largest of the first n values (n from 1 to 10)
        /// </summary>
        internal static double Max(int n, double v1, double v2, double v3, double v4, double v5, double v6, double v7, double v8, double v9, double v10)
        {
            double[] values = { v1, v2, v3, v4, v5, v6, v7, v8, v9, v10 };
            // n is clamped the same way as in Min.
            int count = Math.Max(1, Math.Min(n, values.Length));
            double result = values[0];
            for (int i = 1; i < count; i++)
            {
                if (values[i] > result)
                {
                    result = values[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Common logarithm
        /// </summary>
        internal static double log10(double value)
        {
            return Math.Log10(value);
        }
        #endregion

        #region k factors
        /// <summary>
        /// g31 / g32 of AS 1720.1 Table 2.7 for a number of members acting together
        /// </summary>
        internal static double LoadSharingFactor(int members)
        {
            // Zero or negative members give 1.00 and 10 or more give 1.33. Otherwise the index is
            // members - 1, e.g. 3 members give 1.20.
            if (members <= 1)
            {
                return mLoadSharingFactors[0];
            }
            if (members >= mLoadSharingFactors.Length)
            {
                return mLoadSharingFactors[mLoadSharingFactors.Length - 1];
            }
            return mLoadSharingFactors[members - 1];
        }

        /// <summary>
        /// k9 of a combined member made of NO_SECTIONS pieces that is not part of a load sharing system (k9 = g31)
        /// </summary>
        internal static double k9_for_multiple_sections_only(int NO_SECTIONS)
        {
            return LoadSharingFactor(NO_SECTIONS);
        }

        /// <summary>
        /// k9 for parallel members (AS 1720.1 cl 2.4.5.3): k9 = g31 + (g32 - g31)(1 - 2s/L) >= 1
        /// </summary>
        internal static double k9_parallel_system(int n_com, int n_mem, double spacing, double span)
        {
            double g31 = LoadSharingFactor(n_com);
            // g32 counts every member of the system, n_com * n_mem, and is capped at 10 by the
            // table.
            double g32 = LoadSharingFactor(n_com * n_mem);
            // For spacing 450 over span 4500, with g31 1.00 and g32 1.33, the result is k9 = 1 +
            // 0.33 * (1 - 0.2) = 1.264. Spacing beyond half the span makes the bracket negative.
            double k9 = g31 + (g32 - g31) * (1 - 2 * spacing / span);
            if (k9 < 1)
            {
                k9 = 1;
            }
            return k9;
        }

        /// <summary>
        /// k9 of a single joist in a floor or ceiling system of many joists (10 or more) at spacing (mm) over span (mm)
        /// </summary>
        internal static double k9_calculation(double spacing, double span)
        {
            // With one piece and the table length as n_mem, g31 is 1.00 and g32 is the table end,
            // 1.33.
            return k9_parallel_system(1, mLoadSharingFactors.Length, spacing, span);
        }

        /// <summary>
        /// Size factor k11 (AS 1720.1 cl 2.4.6): 1.0 up to 300 mm, (300/d)^0.167 above
        /// </summary>
        internal static double SizeFactor(double D)
        {
            if (D <= 300)
            {
                return 1.0;
            }
            // For D 600 mm, k11 = 0.5^0.167, about 0.891.
            return Math.Pow(300 / D, 0.167);
        }

        /// <summary>
        /// k11 for tension, D is the largest cross section dimension (mm)
        /// </summary>
        internal static double k11_for_tension(double D)
        {
            return SizeFactor(D);
        }

        /// <summary>
        /// k11 for compression, D is the largest cross section dimension (mm)
        /// </summary>
        internal static double k11_for_compression(double D)
        {
            return SizeFactor(D);
        }

        /// <summary>
        /// Moisture condition factor k4 for seasoned products (AS 1720.1 cl 2.4.2.2):
        /// 1.0 up to 15 % EMC, above that 1 - 0.3 (EMC - 15) / 10 but not less than 0.7
        /// </summary>
        internal static double MoistureFactor(int EMC)
        {
            if (EMC <= 15)
            {
                return 1.0;
            }
            // EMC 20 gives 0.85, and the 0.7 floor is reached at EMC 25.
            return Math.Max(0.7, 1 - 0.3 * (EMC - 15) / 10.0);
        }

        /// <summary>
        /// J6 - stiffness factor for E in service above 15 % EMC: 1 - 0.2 (EMC - 15) / 10 but not less than 0.8
        /// </summary>
        internal static double StiffnessMoistureFactor(int EMC)
        {
            if (EMC <= 15)
            {
                return 1.0;
            }
            // EMC 20 gives 0.9, and the 0.8 floor is reached at EMC 25.
            return Math.Max(0.8, 1 - 0.2 * (EMC - 15) / 10.0);
        }

        /// <summary>
        /// J6 for the shear rigidity of plywood / OSB webs above 15 % EMC: 1 - 0.3 (EMC - 15) / 10 but not less than 0.7
        /// </summary>
        internal static double ShearStiffnessMoistureFactor(int EMC)
        {
            if (EMC <= 15)
            {
                return 1.0;
            }
            return Math.Max(0.7, 1 - 0.3 * (EMC - 15) / 10.0);
        }

        /// <summary>
        /// J2 for dead load: glulam under the GLTAA criteria takes 1.5 (service class 1 and 2, breadth over 45 mm)
        /// or 2, all other products their own J2
        /// </summary>
        internal static double J2_dead_load(bool GLTAAGlulam, int GLTAAServiceClass, double Breadth, double ProductJ2)
        {
            // Non-GLTAA products take their own J2 whatever the class and breadth.
            if (!GLTAAGlulam)
            {
                return ProductJ2;
            }
            // Only class 1 with breadth over 45 mm takes 1.5. Any other class, or a breadth of 45
            // or less, takes 2.
            if (GLTAAServiceClass == 1 && Breadth > 45)
            {
                return 1.5;
            }
            return 2;
        }

        /// <summary>
        /// g19 of a plywood / OSB web: the section's g19 reduced for moisture above 15 % EMC like k4
        /// </summary>
        internal static double Determine_g19(calsavikEnumActionEffectply ActionEffect, calsavikCS_Settings Settings, double G19)
        {
            // the same moisture reduction applies to bending / shear and to compression of the web
            return G19 * MoistureFactor(Settings.EMC);
        }

        /// <summary>
        /// Bearing factor k7 (AS 1720.1 Table 2.6) for a bearing of length Lb (mm) away from the member end
        /// </summary>
        internal static double k7_bearing(double Lb)
        {
            if (Lb <= mBearingLengths[0])
            {
                return mBearingK7[0];
            }
            for (int i = 1; i < mBearingLengths.Length; i++)
            {
                if (Lb <= mBearingLengths[i])
                {
                    // Linear interpolation between table rows: Lb 100 gives t 0.5 and k7 = 1.15 -
                    // 0.5 * 0.10 = 1.10.
                    double t = (Lb - mBearingLengths[i - 1]) / (mBearingLengths[i] - mBearingLengths[i - 1]);
                    return mBearingK7[i - 1] + t * (mBearingK7[i] - mBearingK7[i - 1]);
                }
            }
            // Bearings over 150 mm take 1.00.
            return mBearingK7[mBearingK7.Length - 1];
        }

        /// <summary>
        /// Bearing length (whole mm) for a reaction (kN) on a bearing of the given width (mm):
        /// R = phi k1 k4 k6 k7 f'p b Lb, with k7 for an internal support found by iteration (k7 = 1 at an end support)
        /// </summary>
        internal static int Bearing_length(double reaction, double phi_k1_k4_k6, double fp, double width, bool internal_support)
        {
            // f'p (MPa) times width (mm) gives N per mm of bearing, and /1000 turns it into kN per
            // mm, matching the reaction in kN.
            double capacity_per_mm = phi_k1_k4_k6 * fp * width / 1000;
            // This is the length with k7 = 1. Abs lets an uplift reaction need the same bearing as
            // a downward one.
            double Lb = Math.Abs(reaction) / capacity_per_mm;
            if (Lb <= 0)
            {
                return 0;
            }
            if (internal_support)
            {
                int length;
                // Since k7 is at least 1, the internal-support length never exceeds the k7 = 1
                // length Lb. The 1 mm steps stop at the first whole length that carries the
                // reaction, or at the first whole mm at or above Lb.
                for (length = 1; length < Lb; length++)
                {
                    if (capacity_per_mm * k7_bearing(length) * length >= Math.Abs(reaction))
                    {
                        break;
                    }
                }
                return length;
            }
            // An end support rounds up to the next whole mm, e.g. Lb 37.2 gives 38.
            return (int)Math.Ceiling(Lb);
        }
        #endregion

        #region Load sharing g41, g42, g43
        /// <summary>
        /// g42 - share of a concentrated load taken by one member of a grid: 0.2 log10(hb / (nc hc)) + 0.95, from 0.2 to 1
        /// </summary>
        /// <param name="hb">member stiffness EI / L^3</param>
        /// <param name="nc">number of crossing members</param>
        /// <param name="hc">crossing member stiffness EI / s^3</param>
        internal static double g42(double hb, double nc, double hc)
        {
            // A stiffness ratio of 1 gives 0.95 and a ratio of 0.1 gives 0.75. A ratio of about 2
            // or more reaches the cap of 1.
            double g = 0.2 * log10(hb / (nc * hc)) + 0.95;
            return Math.Min(1, Math.Max(0.2, g));
        }

        /// <summary>
        /// g43 - factor on a distributed roof live load for a member of a grid: 0.15 log10(hb / (nc hc)) + 0.75, not less than 0.2
        /// </summary>
        internal static double g43(double hb, double nc, double hc)
        {
            double g = 0.15 * log10(hb / (nc * hc)) + 0.75;
            // A ratio of 1 gives 0.75. Unlike g42, there is no upper cap.
            return Math.Max(0.2, g);
        }

        /// <summary>
        /// g41 - share of a floor concentrated load taken by the loaded joist; the flooring (EI 1.72e6 N.mm^2/mm
        /// up to 450 mm spacing, else 2.66e6) spreads the load to the joists beside it
        /// </summary>
        internal static double g41(double EI, double span, double spacing)
        {
            // Exactly 450 mm spacing takes the lower flooring EI.
            double flooringEI = spacing <= 450 ? 1.72e6 : 2.66e6;
            double hb = EI / Math.Pow(span, 3);
            // The flooring is taken as a strip one span wide spanning between joists at the given
            // spacing, and g42 is called with a single crossing member.
            double hc = flooringEI * span / Math.Pow(spacing, 3);
            return g42(hb, 1, hc);
        }
        #endregion

        #region Snow and roof live load
        /// <summary>
        /// Roof shape coefficient (AS/NZS 1170.3): 0.8 up to 30 degrees pitch, falling linearly to 0 at 60 degrees
        /// </summary>
        internal static double Snow_shape_factor(double RoofPitch)
        {
            if (RoofPitch <= 30)
            {
                return 0.8;
            }
            if (RoofPitch >= 60)
            {
                return 0;
            }
            return 0.8 * (60 - RoofPitch) / 30;
        }

        /// <summary>
        /// Roof live load (kN) at each of NumberofPoints point loads at spacing (m) with roof load width (m):
        /// Australia (0.12 + 1.8 / A) kPa but not less than 0.25 kPa, New Zealand 0.25 kPa; A is the area supported
        /// </summary>
        internal static double live_load_calculator_beams_with_point_loads(calsavikEnumCountry Country, int NumberofPoints, double spacing, double roofLoadWidth, double shis)
        {
            // Fewer than one point counts as one for the area. The area covers all points, but the
            // returned load is for one point only. For example, 2 points at 3 m by 2 m give area
            // 12 and 0.27 kPa, so each point gets 1.62 shis kN.
            double area = Math.Max(1, NumberofPoints) * spacing * roofLoadWidth;
            double pressure = 0.25;
            // A zero area keeps 0.25 kPa rather than dividing by zero.
            if (Country == calsavikEnumCountry.Australia && area > 0)
            {
                pressure = Math.Max(0.25, 0.12 + 1.8 / area);
            }
            return shis * pressure * spacing * roofLoadWidth;
        }

        /// <summary>
        /// Precamber (mm) at midspan of a span (m) curved to a radius (m): R - (R^2 - (L/2)^2)^0.5
        /// </summary>
        internal static double precamber_deflection_calc(int precamber_radius, double span)
        {
            // A radius of zero or below means no precamber. A half span reaching the radius has no
            // arc, so it also gives 0.
            if (precamber_radius <= 0 || span / 2 >= precamber_radius)
            {
                return 0;
            }
            // For R 300 m and L 12 m, 300 - 89964^0.5 = 0.06 m, which converts to 60 mm.
            return (precamber_radius - Math.Sqrt(Math.Pow(precamber_radius, 2) - Math.Pow(span / 2, 2))) * 1000;
        }
        #endregion

        #region Stability
        /// <summary>
        /// Material constant for beams (AS 1720.1 App E): seasoned 14.71 (E/f'b)^-0.480 r^-0.061,
        /// unseasoned (j2 of 3 or more) 11.63 (E/f'b)^-0.435 r^-0.110
        /// </summary>
        internal static double rhoCALC_beam(double j2, double temporary, double total, double E, double fb)
        {
            double r = TemporaryRatio(temporary, total);
            // j2 of 3 or more switches to the unseasoned coefficients.
            if (j2 >= 3)
            {
                return 11.63 * Math.Pow(E / fb, -0.435) * Math.Pow(r, -0.110);
            }
            return 14.71 * Math.Pow(E / fb, -0.480) * Math.Pow(r, -0.061);
        }

        /// <summary>
        /// Material constant for columns (AS 1720.1 App E): seasoned 11.39 (E/f'c)^-0.408 r^-0.074,
        /// unseasoned (j2 of 3 or more) 9.29 (E/f'c)^-0.367 r^-0.146
        /// </summary>
        internal static double rhoCALC_column(double j2, double temporary, double total, double E, double fc)
        {
            double r = TemporaryRatio(temporary, total);
            if (j2 >= 3)
            {
                return 9.29 * Math.Pow(E / fc, -0.367) * Math.Pow(r, -0.146);
            }
            return 11.39 * Math.Pow(E / fc, -0.408) * Math.Pow(r, -0.074);
        }

        // r = temporary / total action effect, kept between 0.25 and 1
        private static double TemporaryRatio(double temporary, double total)
        {
            if (total == 0)
            {
                // A zero total takes the lower bound 0.25.
                return 0.25;
            }
            // Abs makes the sign of the actions irrelevant. The ratio is bounded to 0.25 to 1.
            return Math.Min(1, Math.Max(0.25, Math.Abs(temporary / total)));
        }

        /// <summary>
        /// Stability factor k12 (AS 1720.1 cl 3.2.4, 3.3.3) for rho * S: 1 up to 10, 1.5 - 0.05 rho S up to 20, 200 / (rho S)^2 above
        /// </summary>
        internal static double k12_stability(double rho, double S)
        {
            // For rhoS 15, k12 = 1.5 - 0.75 = 0.75. The pieces meet at 10 (1.0) and at 20 (0.5
            // from both), so k12 has no jump.
            double rhoS = rho * S;
            if (rhoS <= 10)
            {
                return 1.0;
            }
            if (rhoS <= 20)
            {
                return 1.5 - 0.05 * rhoS;
            }
            return 200 / Math.Pow(rhoS, 2);
        }

        /// <summary>
        /// S1 with discrete lateral restraints to the compression edge at Lay (AS 1720.1 eq 3.2(4)): 1.25 (d/b) (Lay/d)^0.5
        /// </summary>
        internal static double S1_compression_edge_restrained(double d, double b, double Lay)
        {
            // No restraint spacing gives S1 0, and k12 is then 1.
            if (Lay <= 0)
            {
                return 0;
            }
            return 1.25 * d / b * Math.Sqrt(Lay / d);
        }

        /// <summary>
        /// S1 with the tension edge continuously restrained and torsional restraints at Lphi (AS 1720.1 eq 3.2(5)):
        /// 1.5 (d/b) / ((pi d / Lphi)^2 + 0.4)^0.5; no torsional restraint given (Lphi 0 or infinite) gives 1.5 (d/b) / 0.4^0.5
        /// </summary>
        internal static double S1_tension_edge_restrained(double d, double b, double Lphi)
        {
            double term = 0;
            // Lphi of zero or below counts as no torsional restraint. With d/b 4 the result is 1.5
            // * 4 / 0.632 = 9.49.
            if (Lphi > 0 && !double.IsInfinity(Lphi))
            {
                term = Math.Pow(Math.PI * d / Lphi, 2);
            }
            return 1.5 * d / b / Math.Sqrt(term + 0.4);
        }

        /// <summary>
        /// S1 from the elastic buckling moment of a beam loaded on its top edge between restraints at lay (mm):
        /// Mcr = q / lay (EIy GJ)^0.5 (1 - 1.7 (d/2) / lay (EIy / GJ)^0.5), S1 = (1.1 EIx / (Mcr d / 2))^0.5
        /// </summary>
        internal static double S1_elastic_buckling(double EIx, double EIy, double GJ, double Depth, double lay, double q)
        {
            // s is the load height above the shear centre, half the depth.
            double s = Depth / 2;
            // The bracket reduces Mcr for a load on the top edge. It drops to zero or below when
            // (d/2)/lay times (EIy/GJ)^0.5 reaches 1/1.7.
            double Mcr = q / lay * Math.Sqrt(EIy * GJ) * (1 - CONST_LoadHeightFactor * (s / lay) * Math.Sqrt(EIy / GJ));
            if (Mcr <= 0)
            {
                // A Mcr of zero or below gives an infinite S1, so k12_stability gives 0 for a
                // positive rho.
                return double.PositiveInfinity;
            }
            return Math.Sqrt(1.1 * EIx / (Mcr * s));
        }

        /// <summary>
        /// Moment capacity (kNm) of I-beam flanges D1 apart: the compression flange with k12 governs while
        /// k12 &lt; f't / f'c, else the tension flange
        /// </summary>
        internal static double Mcapacity_flanges(int NO_SECTIONS, double phi, double k1, double k4_compression, double k4_tension, double k6, double k12, double FC, double FT, double Area_flange, double D1)
        {
            // The compression flange governs only while its k12-reduced strength is below the
            // tension strength. The tension branch carries no k12.
            if (k12 * k4_compression * FC < k4_tension * FT)
            {
                // Area (mm^2) times stress (MPa) times D1 (mm) gives N.mm, and 1e-6 converts that
                // to kNm.
                return NO_SECTIONS * phi * k1 * k4_compression * k6 * k12 * FC * Area_flange * D1 * 1e-6;
            }
            return NO_SECTIONS * phi * k1 * k4_tension * k6 * FT * Area_flange * D1 * 1e-6;
        }

        /// <summary>
        /// Capacity (kN per m length) of a web or panel of thickness t (mm) in compression over an effective height lef (mm):
        /// phi k1 g k6 k12 f'c t with S = lef / t
        /// </summary>
        internal static double Web_compression_capacity(double phi, double k1, double g, double k6, double rho, double lef, double t, double fc)
        {
            double k12 = k12_stability(rho, lef / t);
            // f'c (MPa) times t (mm) gives N/mm, the same as kN per m.
            return phi * k1 * g * k6 * k12 * fc * t;
        }
        #endregion

        #region Deflection
        /// <summary>
        /// Midspan deflection (mm) of a single span L: 5wL^4/384EI + PL^3/48EI (P at midspan), plus wL^2/8GA + PL/4GA
        /// for shear deformation when GA is given
        /// </summary>
        internal static double SingleSpan_deflection(double w, double P, double L, double EI, double GA)
        {
            double deflection = 5 * w * Math.Pow(L, 4) / (384 * EI) + P * Math.Pow(L, 3) / (48 * EI);
            // A GA of zero or below leaves out shear deformation.
            if (GA > 0)
            {
                deflection += w * Math.Pow(L, 2) / (8 * GA) + P * L / (4 * GA);
            }
            return deflection;
        }

        /// <summary>
        /// Largest deflection (mm) in the first of two equal continuous spans L with w1 on span 1, w2 on span 2 and P at
        /// the middle of span 1 (wL^4/185EI for equal loads); the shear term uses the simple span moment over GA
        /// </summary>
        internal static double TwoSpan_deflection(double w1, double w2, double P, double L, double EI, double GA)
        {
            // Only without a point load is the heavier UDL moved to span 1, because the search
            // below covers span 1 only. A point load always sits on span 1, so the spans must then
            // keep their order.
            if (w2 > w1 && P == 0)
            {
                double w = w1;
                w1 = w2;
                w2 = w;
            }
            // This is the hogging moment at the central support of two equal spans. Each span's
            // UDL adds wL^2/16, so equal loads give wL^2/8, and the midspan point load adds
            // 3PL/32.
            double MB = (w1 + w2) * L * L / 16 + 3 * P * L / 32;
            double low = 0;
            double high = L;
            // This ternary search assumes span 1 has a single deflection peak. Eighty steps shrink
            // the interval to about (2/3)^80 of L, far below a millimetre.
            for (int i = 0; i < 80; i++)
            {
                double x1 = low + (high - low) / 3;
                double x2 = high - (high - low) / 3;
                if (TwoSpan_deflection_at(x1, w1, P, MB, L, EI, GA) < TwoSpan_deflection_at(x2, w1, P, MB, L, EI, GA))
                {
                    low = x1;
                }
                else
                {
                    high = x2;
                }
            }
            return TwoSpan_deflection_at((low + high) / 2, w1, P, MB, L, EI, GA);
        }

        private static double TwoSpan_deflection_at(double x, double w1, double P, double MB, double L, double EI, double GA)
        {
            // The midspan point load term is symmetric, so it is taken with the distance to the
            // nearer support.
            double a = Math.Min(x, L - x);
            // The span 1 deflection at x from the outer support is built by superposition: a
            // simple-span UDL, plus the midspan point load, minus the support moment MB acting at
            // x = L.
            double deflection = w1 * x * (Math.Pow(L, 3) - 2 * L * x * x + Math.Pow(x, 3)) / (24 * EI)
                + P * a * (3 * L * L - 4 * a * a) / (48 * EI)
                - MB * x * (L * L - x * x) / (6 * EI * L);
            if (GA > 0)
            {
                deflection += (w1 * x * (L - x) / 2 + P * a / 2) / GA;
            }
            return deflection;
        }

        /// <summary>
        /// Deflection limit (mm) for a span (mm): span / spanONlimit, capped at definiteLIMIT when one is given
        /// (with no span ratio, spanONlimit 0, the limit is definiteLIMIT)
        /// </summary>
        internal static double Deflection_limit(double span, double spanONlimit, double definiteLIMIT)
        {
            if (spanONlimit <= 0)
            {
                return definiteLIMIT;
            }
            double limit = span / spanONlimit;
            // A definiteLIMIT of zero or below means no cap. For span 6000, ratio 300 and definite
            // 15, the limit is 15.
            if (definiteLIMIT > 0 && limit > definiteLIMIT)
            {
                limit = definiteLIMIT;
            }
            return limit;
        }

        /// <summary>
        /// Largest span (mm, to 10 mm) from 500 to 100000 mm whose deflection stays within its limit
        /// </summary>
        internal static double Max_span_for_deflection(Func<double, double> deflection, double spanONlimit, double definiteLIMIT)
        {
            double low = 500;
            double high = 100000;
            // A member failing even at 500 mm gets 0.
            if (deflection(low) > Deflection_limit(low, spanONlimit, definiteLIMIT))
            {
                return 0;
            }
            // A member passing at 100000 mm returns that span without a search.
            if (deflection(high) <= Deflection_limit(high, spanONlimit, definiteLIMIT))
            {
                return high;
            }
            // The bisection assumes the span either meets its limit or does not, with a single
            // change between 500 and 100000 mm.
            while (high - low > 10)
            {
                // The midpoint is rounded to a multiple of 10 mm, e.g. 500 and 100000 give 50250.
                // The loop ends when the bracket is 10 mm or less.
                double mid = Math.Round((low + high) / 20) * 10;
                if (deflection(mid) <= Deflection_limit(mid, spanONlimit, definiteLIMIT))
                {
                    low = mid;
                }
                else
                {
                    high = mid;
                }
            }
            // low is always a span that passed.
            return low;
        }

        /// <summary>
        /// Sets the largest span (mm) meeting the deflection limits and, for one column, the limit, the deflection at
        /// lrequired (m) and the rigidity ratio limit / deflection
        /// </summary>
        internal static void Deflection_check(Func<double, double> deflection, double spanONlimit, double definiteLIMIT, int no_columns, double lrequired, out double LSPAN, out double ridgidity_ratio, out double limit, out double calculated_deflection)
        {
            // LSPAN is always set, but the other outputs stay 0 unless there is one column.
            LSPAN = Max_span_for_deflection(deflection, spanONlimit, definiteLIMIT);
            ridgidity_ratio = 0;
            limit = 0;
            calculated_deflection = 0;
            if (no_columns == 1)
            {
                // lrequired is in m and the deflection functions take mm.
                limit = Deflection_limit(lrequired * 1000, spanONlimit, definiteLIMIT);
                calculated_deflection = deflection(lrequired * 1000);
                // A ratio above 1 means the deflection is within the limit.
                ridgidity_ratio = limit / calculated_deflection;
            }
        }

        /// <summary>
        /// Deflection (mm) of two continuous I-beam spans (mm) with udl1, udl2 and a point load at the middle of span 1,
        /// shear deformation included
        /// </summary>
        internal static void udl_deflection_Ibeam(double span, double udl1, double udl2, double pointload, double EIx, double GAw, double spanONlimit, double definiteLIMIT, out double deflection)
        {
            deflection = TwoSpan_deflection(udl1, udl2, pointload, span, EIx, GAw);
        }

        /// <summary>
        /// Continuous I-beam, the same UDL on both spans (and a point load at the middle of one span)
        /// </summary>
        internal static void UDL_continuous_span_Ibeam_same_loading(double wUDL, double pointload, double EIx, double GAw, int NO_SECTIONS, double j2, double spanONlimit, double definiteLIMIT, out double LUDL, int no_columns, double lrequired, out double ridgidity_ratio, out double limit, out double deflection)
        {
            // j2 scales the whole deflection, shear term included, and EI and GA are multiplied by
            // the number of pieces.
            Deflection_check(L => j2 * TwoSpan_deflection(wUDL, wUDL, pointload, L, NO_SECTIONS * EIx, NO_SECTIONS * GAw), spanONlimit, definiteLIMIT, no_columns, lrequired, out LUDL, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Continuous I-beam, wUDL1 on the first span and wUDL2 on the second (and a point load at the middle of the first)
        /// </summary>
        internal static void UDL_continuous_span_Ibeam_DIFFERENT_loading_PER_SPAN(double wUDL1, double wUDL2, double pointload, double EIx, double GAw, int NO_SECTIONS, double j2, double spanONlimit, double definiteLIMIT, out double LUDL, int no_columns, double lrequired, out double ridgidity_ratio, out double limit, out double deflection)
        {
            Deflection_check(L => j2 * TwoSpan_deflection(wUDL1, wUDL2, pointload, L, NO_SECTIONS * EIx, NO_SECTIONS * GAw), spanONlimit, definiteLIMIT, no_columns, lrequired, out LUDL, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Floor dynamic check of continuous I-beams: the deflection under the dynamic point load (N) at midspan, shared by
        /// g41 with the joists beside, kept within DynamicLimit (mm)
        /// </summary>
        internal static void Dynamic_Deflection_Ibeam_continuous_span(double EIx, double GAw, double DynamicLimit, double DynamicPointLoad, double memberSpacing, double lrequired, out double ridgidity_ratio, out double LDYNAMIC, int no_columns, out double deflection, calsavikCS_LiveLoad LiveLoad)
        {
            double limit;
            // A span ratio of 0 makes DynamicLimit the only limit. Here there is no j2 and no
            // multiplying by pieces, and g41 is recomputed at each trial span.
            Deflection_check(L => g41(EIx, L, memberSpacing) * TwoSpan_deflection(0, 0, DynamicPointLoad, L, EIx, GAw), 0, DynamicLimit, no_columns, lrequired, out LDYNAMIC, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Concentrated floor live load (N) at the middle of one of two continuous I-beam spans, reduced by psi s (concentrated)
        /// and shared by g41 with the joists beside; g41 at lrequired is returned in PointLoadShare
        /// </summary>
        internal static void point_load_Deflection_Ibeam_continuous_span_including_g41(double EIx, double GAw, double spanONlimit, double definiteLIMIT, double pointload, double memberSpacing, double lrequired, out double ridgidity_ratio, out double LPOINT, int no_columns, double j2, int NO_SECTIONS, out double limit, out double deflection, out double PointLoadShare, calsavikCS_LiveLoad LiveLoad)
        {
            double P = LiveLoad.ShiSConcentrated * pointload;
            double EI = NO_SECTIONS * EIx;
            double GA = NO_SECTIONS * GAw;
            // g41 depends on span, so it is evaluated at each trial span.
            Deflection_check(L => j2 * g41(EI, L, memberSpacing) * TwoSpan_deflection(0, 0, P, L, EI, GA), spanONlimit, definiteLIMIT, no_columns, lrequired, out LPOINT, out ridgidity_ratio, out limit, out deflection);
            // lrequired is converted from m to mm for g41.
            PointLoadShare = g41(EI, lrequired * 1000, memberSpacing);
        }
        #endregion
    }
}
