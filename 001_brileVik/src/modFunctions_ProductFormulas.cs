using System;
using solsaFen.Engineering_Simple;
using solsaFen.Parameters;

namespace solsaFen
{
    // The formulas whose callers pass products and sections (calsavikCS_Product, calsavikCS_Section and its
    // subclasses, calsavikDesignITParameters). They read the values from those objects and use the rules in
    // modFunctions_Formulas.cs.
    internal static partial class modFunctions
    {
        #region Product factors
        /// <summary>
        /// Material constant: rho b from f'b for solid sections, rho c from the flange f'c for I-beams;
        /// temporary / total is the ratio r of the temporary to the total action effect
        /// </summary>
        internal static double rhoCALC(calsavikCS_Product MG, calsavikCS_Section Section, double temporary, double total)
        {
            // The as-cast gives null for any section that is not an I-beam, so such sections take
            // the beam path with f'b. A null Section also reaches the line below and throws at
            // Section.AlternateProperties.
            calsavikCS_IbeamSection IBeam = Section as calsavikCS_IbeamSection;
            if (IBeam != null)
            {
                return rhoCALC_column(MG.J2.DeadLoad, temporary, total, MG.E.X, IBeam.AlternateProperties.FC);
            }
            return rhoCALC_beam(MG.J2.DeadLoad, temporary, total, MG.E.X, Section.AlternateProperties.FB.X);
        }

        /// <summary>
        /// k11 for bending at depth D (mm); plywood and OSB have no size factor
        /// </summary>
        internal static double k11_for_bending(calsavikCS_Product MG, double D)
        {
            // Only plywood and OSB skip the size factor. Glulam and every other category get
            // SizeFactor(D).
            if (MG.MaterialCategory == calsavikEnumMaterialCategory.Plywood || MG.MaterialCategory == calsavikEnumMaterialCategory.OSB)
            {
                return 1.0;
            }
            return SizeFactor(D);
        }

        /// <summary>
        /// k4 for the average EMC; unseasoned timber (J2 of 3) has its properties for the wet state already
        /// </summary>
        internal static double Determinek4(calsavikCS_Product MG, calsavikEnumActionEffect ActionEffect, int EMC)
        {
            // A J2 dead-load value of 3 or more returns 1 whatever the EMC. DetermineJ6 uses the
            // same threshold, and the two need to stay in step.
            if (MG.J2.DeadLoad >= 3)
            {
                return 1.0;
            }
            return MoistureFactor(EMC);
        }

        /// <summary>
        /// J6 - factor on E for the average EMC (1 for unseasoned timber)
        /// </summary>
        internal static double DetermineJ6(calsavikCS_Product MG, int EMC)
        {
            if (MG.J2.DeadLoad >= 3)
            {
                return 1.0;
            }
            return StiffnessMoistureFactor(EMC);
        }

        /// <summary>
        /// J6 for the shear rigidity (GA) of plywood / OSB webs
        /// </summary>
        internal static double DetermineJ6ForGPly(calsavikCS_Product MG, calsavikCS_Settings Settings)
        {
            // Unlike DetermineJ6, this has no threshold on J2, so the factor follows the EMC for
            // every product.
            return ShearStiffnessMoistureFactor(Settings.EMC);
        }

        /// <summary>
        /// J2 including J6: deflections grow by j2 and by 1 / J6 for the reduced E
        /// </summary>
        internal static double DetermineJ2incJ6(calsavikCS_Product MG, double j2, calsavikCS_Settings Settings)
        {
            // Example: j2 = 2 and J6 = 0.8 give 2.5. Unseasoned timber has J6 = 1, which leaves j2
            // as it is.
            return j2 / DetermineJ6(MG, Settings.EMC);
        }

        /// <summary>
        /// J2 for dead load of the product at its breadth (mm), GLTAA criteria for glulam
        /// </summary>
        internal static double DetermineJ2DeadLoad(calsavikDesignITParameters designITParameters, calsavikCS_Product MG, double Breadth, calsavikCS_Settings Settings)
        {
            // The GLTAA rule applies only when the product is glulam and GLTAA mode is on.
            // Otherwise the usual rule for the product's J2 value is used.
            return J2_dead_load(MG.IsGlulam() && Settings.GLTAAMode, Settings.GLTAAServiceClass, Breadth, MG.J2.DeadLoad);
        }
        #endregion

        #region Moment capacity
        // phi k1 k4 k6 k9 k11 k12 f'b Z of NO_SECTIONS solid sections (kNm)
        private static double Mcapacity_solid(int NO_SECTIONS, calsavikCS_Section Section, double Z, double k1, double k9, double k12, calsavikCS_Product MG, calsavikCS_Settings Settings)
        {
            double k4 = Determinek4(MG, calsavikEnumActionEffect.BendingAndCompression, Settings.EMC);
            double k11 = k11_for_bending(MG, Section.DepthEffective);
            // Dividing by 1,000,000 takes N·mm to kN·m. k11 always comes from the effective depth
            // of the section.
            return NO_SECTIONS * MG.PHI * k1 * k4 * Settings.K6HighTempFactor * k9 * k11 * k12 * Section.AlternateProperties.FB.X * Z / 1000000;
        }

        // the flange capacity of NO_SECTIONS I-beams with stability factor k12 (kNm)
        private static double Mcapacity_ibeam(int NO_SECTIONS, calsavikCS_IbeamSection IBeam, double k1, double k12, calsavikCS_Product MG, calsavikCS_Settings Settings)
        {
            // The flange routine needs two k4 values, one for the compression flange and one for
            // the tension flange.
            double k4c = Determinek4(MG, calsavikEnumActionEffect.BendingAndCompression, Settings.EMC);
            double k4t = Determinek4(MG, calsavikEnumActionEffect.TensionAndShear, Settings.EMC);
            return Mcapacity_flanges(NO_SECTIONS, MG.PHI, k1, k4c, k4t, Settings.K6HighTempFactor, k12, IBeam.AlternateProperties.FC, IBeam.AlternateProperties.FT, IBeam.AF, IBeam.D1);
        }

        /// <summary>
        /// Moment capacity with the compression edge continuously restrained (S1 = 0)
        /// </summary>
        internal static double Mcapacity_compression_edge_fully_restrained(int NO_SECTIONS, double rho, double k1, calsavikCS_Section Section, double Z, calsavikCS_Product MG, double k9, calsavikCS_Settings Settings)
        {
            // An S1 of 0 stands for full restraint of the compression edge.
            return Mcapacity_solid(NO_SECTIONS, Section, Z, k1, k9, k12_stability(rho, 0), MG, Settings);
        }

        /// <summary>
        /// Moment capacity with the tension edge continuously restrained and no intermediate torsional restraint
        /// </summary>
        internal static double Mcapacity_tension_edge_fully_restrained(int NO_SECTIONS, calsavikCS_Section Section, double rho, double k1, double Z, calsavikCS_Product MG, double k9, calsavikCS_Settings Settings)
        {
            // double.PositiveInfinity is how "no intermediate torsional restraint" is passed to
            // the S1 formula.
            double S1 = S1_tension_edge_restrained(Section.DepthEffective, Section.BreadthEffective, double.PositiveInfinity);
            return Mcapacity_solid(NO_SECTIONS, Section, Z, k1, k9, k12_stability(rho, S1), MG, Settings);
        }

        /// <summary>
        /// Moment capacity between buckling restraints at lay (mm), S1 from the elastic buckling moment with coefficient q
        /// </summary>
        internal static double Mcapacity_intermediate_buckling_restraints(int NO_SECTIONS, calsavikCS_SolidSection Solid, double lay, double rho, double k1, calsavikCS_Product MG, double q, double k9, calsavikCS_Settings Settings)
        {
            // EIx, EIy and GJ are built from the product's E.X, E.Y and G.X with the section's
            // Ixx, Iyy and J. The capacity then uses Zxx.
            double S1 = S1_elastic_buckling(MG.E.X * Solid.Ixx, MG.E.Y * Solid.Iyy, MG.G.X * Solid.J, Solid.DepthEffective, lay, q);
            return Mcapacity_solid(NO_SECTIONS, Solid, Solid.Zxx, k1, k9, k12_stability(rho, S1), MG, Settings);
        }

        /// <summary>
        /// Moment capacity with discrete lateral restraints to the compression edge at lay (mm)
        /// </summary>
        internal static double Mcapacity_singlespan_discrete_lateral_restraint(int NO_SECTIONS, calsavikCS_SolidSection Solid, double rho, double k1, double lay, calsavikCS_Product MG, double k9, calsavikCS_Settings Settings)
        {
            double S1 = S1_compression_edge_restrained(Solid.DepthEffective, Solid.BreadthEffective, lay);
            return Mcapacity_solid(NO_SECTIONS, Solid, Solid.Zxx, k1, k9, k12_stability(rho, S1), MG, Settings);
        }

        /// <summary>
        /// Moment capacity with the tension edge restrained and torsional restraints at lphi (mm)
        /// </summary>
        internal static double Mcapacity_singlespan_discrete_lateral_restraint_tension_edge(int NO_SECTIONS, calsavikCS_SolidSection Solid, double rho, double k1, double lphi, calsavikCS_Product MG, double k9, calsavikCS_Settings Settings)
        {
            double S1 = S1_tension_edge_restrained(Solid.DepthEffective, Solid.BreadthEffective, lphi);
            return Mcapacity_solid(NO_SECTIONS, Solid, Solid.Zxx, k1, k9, k12_stability(rho, S1), MG, Settings);
        }

        /// <summary>
        /// I-beam moment capacity with the compression flange continuously restrained
        /// </summary>
        internal static double Mcapacity_compression_edge_fully_restrained_ibeam(int NO_SECTIONS, double rho, double k1, calsavikCS_IbeamSection IBeam, calsavikCS_Product MG, calsavikCS_Settings Settings)
        {
            return Mcapacity_ibeam(NO_SECTIONS, IBeam, k1, k12_stability(rho, 0), MG, Settings);
        }

        /// <summary>
        /// I-beam moment capacity between buckling restraints at lay (mm), S1 from the elastic buckling moment with coefficient q
        /// </summary>
        internal static double Mcapacity_singlespan_discrete_lateral_restraint_ibeam(int NO_SECTIONS, calsavikCS_IbeamSection IBeam, calsavikCS_Product MG, double rho, double k1, double lay, double q, double FlangeWidth, calsavikCS_Settings Settings)
        {
            // The I-beam buckling inputs are the section's own EIX, EIY and GJ, not product moduli
            // times section properties.
            double S1 = S1_elastic_buckling(IBeam.EIX, IBeam.EIY, IBeam.GJ, IBeam.DepthEffective, lay, q);
            return Mcapacity_ibeam(NO_SECTIONS, IBeam, k1, k12_stability(rho, S1), MG, Settings);
        }

        /// <summary>
        /// I-beam moment capacity with the tension flange continuously restrained and torsional restraints at lphi (mm)
        /// </summary>
        internal static double Mcapacity_continuous_restraint_ibeam_tension_edge(int NO_SECTIONS, calsavikCS_IbeamSection IBeam, calsavikCS_Product MG, double rho, double k1, double lphi, calsavikCS_Settings Settings)
        {
            // The flange width serves as the breadth in S1.
            double S1 = S1_tension_edge_restrained(IBeam.DepthEffective, IBeam.FlangeWidth, lphi);
            return Mcapacity_ibeam(NO_SECTIONS, IBeam, k1, k12_stability(rho, S1), MG, Settings);
        }

        /// <summary>
        /// Plywood moment capacity per mm width: phi k1 f'b Z (Z per mm width)
        /// </summary>
        internal static double Mcapacity_plywood(int NO_SECTIONS, double k1, double Z, calsavikCS_Product MG, calsavikCS_PlywoodSection PlySection)
        {
            // Unlike the solid formula, this applies no k4 or k6 and no unit division. The result
            // is in the units of f'b times the per-width Z.
            return NO_SECTIONS * MG.PHI * k1 * PlySection.AlternateProperties.FB.X * Z;
        }
        #endregion

        #region Shear and bearing
        /// <summary>
        /// Shear capacity (kN): phi k1 k4 k6 f's (2/3) b d
        /// </summary>
        internal static double Shear_strength_Solid_Section(double k1, calsavikCS_Product MG, int NO_SECTIONS, calsavikCS_Section Section, calsavikCS_Settings Settings)
        {
            double k4 = Determinek4(MG, calsavikEnumActionEffect.TensionAndShear, Settings.EMC);
            // Evaluation runs left to right, so 2 / 3 stays in floating point because the product
            // before it is already a double. Moving 2 / 3 to the front would make it integer
            // division and give 0. Example: one section, phi 0.8, all k factors 1, f's 3.8, d 190
            // and b 45 give 17.33 kN.
            return NO_SECTIONS * MG.PHI * k1 * k4 * Settings.K6HighTempFactor * Section.AlternateProperties.FS.X * Section.DepthEffective * Section.BreadthEffective * 2 / 3 / 1000;
        }

        /// <summary>
        /// I-beam shear capacity (kN) from the joint shear capacity VCapJoint: phi k1 g19 k6 VCapJoint
        /// </summary>
        internal static double Shear_strength_ibeam(double k1, double VCapJoint, int NO_SECTIONS, double phi, calsavikCS_Settings Settings, calsavikCS_IbeamSection IBeam)
        {
            // phi is a parameter here rather than MG.PHI, and g19 takes the place of k4.
            double g19 = Determine_g19(calsavikEnumActionEffectply.BendingAndshear, Settings, IBeam.G19);
            return NO_SECTIONS * phi * k1 * g19 * Settings.K6HighTempFactor * VCapJoint;
        }

        // phi k1 k4 k6 for bearing of NO_SECTIONS members
        private static double Bearing_factors(int NO_SECTIONS, double k1, calsavikCS_Product MG, calsavikCS_Settings Settings)
        {
            // Bearing uses the bending-and-compression k4.
            return NO_SECTIONS * MG.PHI * k1 * Determinek4(MG, calsavikEnumActionEffect.BendingAndCompression, Settings.EMC) * Settings.K6HighTempFactor;
        }

        /// <summary>
        /// Bearing length (mm) at an end support for a reaction (kN); apply_minimum adds the product's minimum end bearing
        /// </summary>
        internal static int Bearing_singlespan(double reaction, int NO_SECTIONS, double Breadth, double k1, calsavikCS_Product MG, bool apply_minimum, calsavikCS_Settings Settings)
        {
            // The false flag leaves out k7, which only internal supports get. The minimum can only
            // raise the length, never lower it.
            int length = Bearing_length(reaction, Bearing_factors(NO_SECTIONS, k1, MG, Settings), MG.FP.X, Breadth, false);
            if (apply_minimum && length < MG.MinimumEndBearing)
            {
                length = MG.MinimumEndBearing;
            }
            return length;
        }

        /// <summary>
        /// Bearing length (mm) at an internal support (k7 applies) for a reaction (kN); apply_minimum adds the product's minimum
        /// </summary>
        internal static int Bearing_continuousspan(double reaction, int NO_SECTIONS, double Breadth, double k1, calsavikCS_Product MG, bool apply_minimum, calsavikCS_Settings Settings)
        {
            int length = Bearing_length(reaction, Bearing_factors(NO_SECTIONS, k1, MG, Settings), MG.FP.X, Breadth, true);
            if (apply_minimum && length < MG.MinimumIntBearing)
            {
                length = MG.MinimumIntBearing;
            }
            return length;
        }

        // bearing length (mm) for the web of an I-beam without stiffeners: the web (f'c of its ply, g19) takes the
        // reaction over the bearing plus the spread through the flange depth on each free side
        private static int Bearing_ibeam_web_crushing(int NO_SECTIONS, double k1, double reaction, calsavikCS_IbeamSection IBeam, calsavikCS_Product MG, calsavikCS_Settings Settings, int spread_sides)
        {
            double g19 = Determine_g19(calsavikEnumActionEffectply.Compression, Settings, IBeam.G19);
            // Dividing by 1000 makes this kN per mm of bearing, matching a reaction in kN.
            double capacity_per_mm = NO_SECTIONS * MG.PHI * k1 * g19 * Settings.K6HighTempFactor * MG.FCPly * IBeam.WebThickness / 1000;
            // Abs treats an uplift reaction like a downward one, and the flange depth on each free
            // side is credited as spread. Example: 10 kN at 0.2 kN/mm needs 50 mm. One side with a
            // 38 mm flange leaves 12 mm, while two sides go below 0 and clamp to 0. Ceiling rounds
            // any fraction up.
            double length = Math.Abs(reaction) / capacity_per_mm - spread_sides * IBeam.FlangeDepth;
            return (int)Math.Ceiling(Math.Max(0, length));
        }

        /// <summary>
        /// I-beam bearing length (mm) at an end support: flange bearing or web crushing, whichever needs more
        /// </summary>
        internal static int bearing_ibeam_single_span(int NO_SECTIONS, double k1, double reaction, calsavikCS_IbeamSection IBeam, calsavikCS_Product MG, calsavikCS_Settings Settings)
        {
            // flange holds the flange-bearing length from the _web method. An end support spreads
            // to one side only.
            int flange = bearing_ibeam_single_span_web(NO_SECTIONS, k1, reaction, IBeam, MG, Settings);
            return Math.Max(flange, Bearing_ibeam_web_crushing(NO_SECTIONS, k1, reaction, IBeam, MG, Settings, 1));
        }

        /// <summary>
        /// I-beam bearing length (mm) at an end support with web stiffeners: flange bearing only
        /// </summary>
        internal static int bearing_ibeam_single_span_web(int NO_SECTIONS, double k1, double reaction, calsavikCS_IbeamSection IBeam, calsavikCS_Product MG, calsavikCS_Settings Settings)
        {
            // The flange width is the bearing breadth.
            return Bearing_length(reaction, Bearing_factors(NO_SECTIONS, k1, MG, Settings), MG.FP.X, IBeam.FlangeWidth, false);
        }

        /// <summary>
        /// I-beam bearing length (mm) at an internal support: flange bearing (with k7) or web crushing, whichever needs more
        /// </summary>
        internal static int bearing_ibeam_continuous_span(int NO_SECTIONS, double k1, double reaction, calsavikCS_IbeamSection IBeam, calsavikCS_Product MG, calsavikCS_Settings Settings)
        {
            int flange = bearing_ibeam_continuous_span_web(NO_SECTIONS, k1, reaction, IBeam, MG, Settings);
            // An internal support spreads the web load to both sides.
            return Math.Max(flange, Bearing_ibeam_web_crushing(NO_SECTIONS, k1, reaction, IBeam, MG, Settings, 2));
        }

        /// <summary>
        /// I-beam bearing length (mm) at an internal support with web stiffeners: flange bearing (with k7) only
        /// </summary>
        internal static int bearing_ibeam_continuous_span_web(int NO_SECTIONS, double k1, double reaction, calsavikCS_IbeamSection IBeam, calsavikCS_Product MG, calsavikCS_Settings Settings)
        {
            return Bearing_length(reaction, Bearing_factors(NO_SECTIONS, k1, MG, Settings), MG.FP.X, IBeam.FlangeWidth, true);
        }

        /// <summary>
        /// Capacity (kN/m) of I-beam blocking carrying a wall line load: its web of thickness t (mm) in compression over
        /// the effective height lef (mm), rho c for the load ratio
        /// </summary>
        internal static double Web_buckling_continuous_ibeam_blocking(double k1, double wLoad, calsavikCS_Product MG, double lef, double t, calsavikCS_IbeamSection IBeam, double rho, calsavikCS_Settings Settings)
        {
            // Only G19 is read from IBeam.
            double g19 = Determine_g19(calsavikEnumActionEffectply.Compression, Settings, IBeam.G19);
            return Web_compression_capacity(MG.PHI, k1, g19, Settings.K6HighTempFactor, rho, lef, t, MG.FCPly);
        }
        #endregion

        #region Deflection
        /// <summary>
        /// Single span UDL (kN/m): largest span and, for one column, limit, deflection and rigidity at lrequired (m);
        /// apply_definite_limit caps the limit at definiteLIMIT
        /// </summary>
        internal static void UDL_single_SPAN_deflection(bool apply_definite_limit, double wUDL, calsavikCS_Product MG, int NO_SECTIONS, double Ixx, double j2, double spanONlimit, double definiteLIMIT, out double LUDL, int no_columns, double lrequired, out double ridgidity_ratio, out double limit, out double deflection)
        {
            double EI = NO_SECTIONS * MG.E.X * Ixx;
            // Deflection_check calls the lambda with trial spans L. When apply_definite_limit is
            // false, 0 is passed in place of definiteLIMIT. Solid members pass GA as 0.
            Deflection_check(L => j2 * SingleSpan_deflection(wUDL, 0, L, EI, 0), spanONlimit, apply_definite_limit ? definiteLIMIT : 0, no_columns, lrequired, out LUDL, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Single span I-beam UDL, shear deformation included
        /// </summary>
        internal static void UDL_single_SPAN_deflection_ibeam(double wUDL, int NO_SECTIONS, calsavikCS_IbeamSection IBeam, double j2, double spanONlimit, double definiteLIMIT, out double LUDL, int no_columns, double lrequired, out double ridgidity_ratio, out double limit, out double deflection)
        {
            double EI = NO_SECTIONS * IBeam.EIX;
            double GA = NO_SECTIONS * IBeam.GAW;
            // GA of all the sections is included. Unlike the solid UDL routine, definiteLIMIT
            // always applies.
            Deflection_check(L => j2 * SingleSpan_deflection(wUDL, 0, L, EI, GA), spanONlimit, definiteLIMIT, no_columns, lrequired, out LUDL, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Single span point load (N) at midspan
        /// </summary>
        internal static void Point_single_SPAN_deflection(calsavikCS_Product MG, int NO_SECTIONS, double Ixx, double j2, double spanONlimit, double definiteLIMIT, double pointload, out double LPOINT, int no_columns, double lrequired, out double ridgidity_ratio, out double limit, out double deflection)
        {
            double EI = NO_SECTIONS * MG.E.X * Ixx;
            Deflection_check(L => j2 * SingleSpan_deflection(0, pointload, L, EI, 0), spanONlimit, definiteLIMIT, no_columns, lrequired, out LPOINT, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Single span UDL plus a point load at midspan: limit, deflection and rigidity ratio at lrequired (m)
        /// </summary>
        internal static void UDL_and_point_single_SPAN_rigidity(bool apply_definite_limit, double wUDL, double pointload, calsavikCS_Product MG, int NO_SECTIONS, double Ixx, double j2, double spanONlimit, double definiteLIMIT, double lrequired, out double ridgidity_ratio, out double limit, out double deflection)
        {
            // lrequired is in metres and the deflection formula takes millimetres, so 3.6 becomes
            // 3600. No search for the longest span is done here, and a zero deflection gives an
            // infinite ratio.
            double span = lrequired * 1000;
            deflection = j2 * SingleSpan_deflection(wUDL, pointload, span, NO_SECTIONS * MG.E.X * Ixx, 0);
            limit = Deflection_limit(span, spanONlimit, apply_definite_limit ? definiteLIMIT : 0);
            ridgidity_ratio = limit / deflection;
        }

        /// <summary>
        /// Two continuous spans with the same UDL (kN/m): wL^4/185EI
        /// </summary>
        internal static void UDL_continuous_SPAN_deflection(double wUDL, calsavikCS_Product MG, int NO_SECTIONS, double Ixx, double j2, double spanONlimit, double definiteLIMIT, out double LUDL, int no_columns, double lrequired, out double ridgidity_ratio, out double limit, out double deflection)
        {
            double EI = NO_SECTIONS * MG.E.X * Ixx;
            Deflection_check(L => j2 * TwoSpan_deflection(wUDL, wUDL, 0, L, EI, 0), spanONlimit, definiteLIMIT, no_columns, lrequired, out LUDL, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Two continuous spans, wUDL1 on the first span and wUDL2 on the second
        /// </summary>
        internal static void UDL_continuous_SPAN_deflection_different_load_on_each_span(double wUDL1, ref double wUDL2, calsavikCS_Product MG, int NO_SECTIONS, double Ixx, double j2, double spanONlimit, double definiteLIMIT, out double LUDL, int no_columns, double lrequired, out double ridgidity_ratio, out double limit, out double deflection)
        {
            double EI = NO_SECTIONS * MG.E.X * Ixx;
            // A lambda cannot capture a ref parameter, so wUDL2 is copied into w2 first.
            double w2 = wUDL2;
            Deflection_check(L => j2 * TwoSpan_deflection(wUDL1, w2, 0, L, EI, 0), spanONlimit, definiteLIMIT, no_columns, lrequired, out LUDL, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Two continuous spans, wUDL on the first span and half of it on the second
        /// </summary>
        internal static void UDL_continuous_SPAN_deflection_half_load_on_second_span(double wUDL, calsavikCS_Product MG, int NO_SECTIONS, double Ixx, double j2, double spanONlimit, double definiteLIMIT, out double LUDL, int no_columns, double lrequired, out double ridgidity_ratio, out double limit, out double deflection)
        {
            double EI = NO_SECTIONS * MG.E.X * Ixx;
            Deflection_check(L => j2 * TwoSpan_deflection(wUDL, wUDL / 2, 0, L, EI, 0), spanONlimit, definiteLIMIT, no_columns, lrequired, out LUDL, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Plywood continuous over joists, the same load (N/mm per mm width) on both spans; E of the plywood
        /// </summary>
        internal static void UDL_continuous_SPAN_deflection_plywood(double wUDL, calsavikCS_Product MG, int NO_SECTIONS, double IX, double j2, double spanONlimit, double definiteLIMIT, ref double LUDL, int no_columns, double lrequired, ref double ridgidity_ratio, ref double limit, ref double deflection)
        {
            double EI = NO_SECTIONS * MG.EPly * IX;
            // These ref parameters are passed as out, so Deflection_check overwrites whatever the
            // caller put in them.
            Deflection_check(L => j2 * TwoSpan_deflection(wUDL, wUDL, 0, L, EI, 0), spanONlimit, definiteLIMIT, no_columns, lrequired, out LUDL, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Plywood continuous over joists, wUDL1 on the first span and wUDL2 on the second
        /// </summary>
        internal static void UDL_continuous_SPAN_deflection_different_load_on_each_span_plywood(double wUDL1, ref double wUDL2, calsavikCS_Product MG, int NO_SECTIONS, double IX, double j2, double spanONlimit, double definiteLIMIT, ref double LUDL, int no_columns, double lrequired, ref double ridgidity_ratio, ref double limit, ref double deflection)
        {
            double EI = NO_SECTIONS * MG.EPly * IX;
            // Copied for the same reason as in the solid version: a lambda cannot capture a ref
            // parameter.
            double w2 = wUDL2;
            Deflection_check(L => j2 * TwoSpan_deflection(wUDL1, w2, 0, L, EI, 0), spanONlimit, definiteLIMIT, no_columns, lrequired, out LUDL, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Plywood continuous over joists, wUDL on the first span and half of it on the second; lrequired is the joist spacing in mm
        /// </summary>
        internal static void UDL_continuous_SPAN_deflection_half_load_on_second_span_plywood(double wUDL, calsavikCS_Product MG, int NO_SECTIONS, double IX, double j2, double spanONlimit, double definiteLIMIT, ref double LUDL, int no_columns, double lrequired, ref double ridgidity_ratio, ref double limit, ref double deflection)
        {
            double EI = NO_SECTIONS * MG.EPly * IX;
            // lrequired arrives in mm here and is converted to metres, so 600 becomes 0.6. The
            // other plywood routines pass lrequired unchanged.
            Deflection_check(L => j2 * TwoSpan_deflection(wUDL, wUDL / 2, 0, L, EI, 0), spanONlimit, definiteLIMIT, no_columns, lrequired / 1000, out LUDL, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Plywood continuous over joists with a point load (N per mm width) at the middle of one span; span is the
        /// joist spacing checked (mm), initialL the span the panel was sized for (the same in the floor routines)
        /// </summary>
        internal static void point_load_Deflection_plywood(calsavikCS_Product MG, double IX, double spanONlimit, double definiteLIMIT, double pointload, double span, double initialL, ref double ridgidity_ratio, ref double LPOINT, int no_columns, double j2, int NO_SECTIONS, ref double limit, ref double deflection)
        {
            double EI = NO_SECTIONS * MG.EPly * IX;
            // The point load acts with no UDL. span goes from mm to metres, as lrequired does in
            // the half-load case.
            Deflection_check(L => j2 * TwoSpan_deflection(0, 0, pointload, L, EI, 0), spanONlimit, definiteLIMIT, no_columns, span / 1000, out LPOINT, out ridgidity_ratio, out limit, out deflection);
        }

        /// <summary>
        /// Floor dynamic check of continuous solid joists (see Dynamic_Deflection_Ibeam_continuous_span)
        /// </summary>
        internal static void Dynamic_Deflection_SOLID_continuous(calsavikCS_Product MG, double Ixx, double DynamicLimit, double DynamicPointLoad, double memberSpacing, double lrequired, out double ridgidity_ratio, out double LDYNAMIC, int no_columns, out double deflection, calsavikCS_LiveLoad LiveLoad)
        {
            // Solid joists reuse the I-beam routine, with EI = E·Ixx of one section and GA = 0.
            Dynamic_Deflection_Ibeam_continuous_span(MG.E.X * Ixx, 0, DynamicLimit, DynamicPointLoad, memberSpacing, lrequired, out ridgidity_ratio, out LDYNAMIC, no_columns, out deflection, LiveLoad);
        }

        /// <summary>
        /// Concentrated floor live load on continuous solid joists (see point_load_Deflection_Ibeam_continuous_span_including_g41)
        /// </summary>
        internal static void point_load_Deflection_SOLID_including_g41_continuous(calsavikCS_Product MG, double Ixx, double spanONlimit, double definiteLIMIT, double pointload, double memberSpacing, double lrequired, out double ridgidity_ratio, out double LPOINT, int no_columns, double j2, int NO_SECTIONS, out double limit, out double deflection, out double PointLoadShare, calsavikCS_LiveLoad LiveLoad)
        {
            // EI here is for one section, and NO_SECTIONS goes to the routine separately.
            point_load_Deflection_Ibeam_continuous_span_including_g41(MG.E.X * Ixx, 0, spanONlimit, definiteLIMIT, pointload, memberSpacing, lrequired, out ridgidity_ratio, out LPOINT, no_columns, j2, NO_SECTIONS, out limit, out deflection, out PointLoadShare, LiveLoad);
        }
        #endregion
    }
}
