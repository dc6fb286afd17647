/*
 * Designs one timber section, solid or I-beam, as a single span or two equal continuous spans.
 * DesignSection adds the section's self weight to the permanent load and sets the capacity factor
 * from the loaded area. It then runs every serviceability deflection case through Deflection, and
 * every strength combination through CheckCombination. Finally it sizes the bearings from the
 * governing reactions. Track and CheckCombination each keep the least ratio seen and its label
 * through ref arguments, and those become the result's stiffness and strength indicators.
 * AddRoofLoads must run before DesignSection, because it only accumulates roof loads into the same
 * calsavikCS_SimpleBeamLoads object.
 */
using System;
using System.Collections.Generic;
using solsaFen.Parameters;
using solsaFen.Results;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// The loads on a simply supported (or two-span continuous) beam, in kN/m along the member and kN for the concentrated loads.
    /// Permanent loads exclude the self weight of the member, which the design adds for each section.
    /// </summary>
    internal class calsavikCS_SimpleBeamLoads
    {
        /// <summary>Permanent (dead) line load, kN/m</summary>
        internal double G { get; set; }
        /// <summary>Floor live (imposed) line load, kN/m</summary>
        internal double QFloor { get; set; }
        /// <summary>Roof live (imposed) line load, kN/m</summary>
        internal double QRoof { get; set; }
        /// <summary>Concentrated floor live load at midspan, kN (checked on its own, with 1.2G)</summary>
        internal double QFloorPoint { get; set; }
        /// <summary>Concentrated roof live load at midspan, kN (checked on its own, with 1.2G)</summary>
        internal double QRoofPoint { get; set; }
        /// <summary>Short and long term factors of the floor live load</summary>
        internal double ShiS { get; set; } = 0.7;
        internal double ShiL { get; set; } = 0.4;
        /// <summary>Snow line load for strength and for serviceability, kN/m</summary>
        internal double SnowStrength { get; set; }
        internal double SnowServiceability { get; set; }
        internal bool SubAlpine { get; set; } = true;
        /// <summary>Ultimate wind line loads, downwards and upwards (uplift), kN/m</summary>
        internal double WindDown { get; set; }
        internal double WindUp { get; set; }
        /// <summary>Serviceability wind line load, kN/m (0: no wind deflection check)</summary>
        internal double WindServiceability { get; set; }
        /// <summary>Concentrated permanent and live loads at PointPosition (m from the left support), kN</summary>
        internal double PointG { get; set; }
        internal double PointQ { get; set; }
        internal double PointPosition { get; set; }
        /// <summary>Roof or floor member: picks the live load duration factor</summary>
        internal bool IsRoof { get; set; }
        /// <summary>Plan area the member supports (m2), for the capacity factor</summary>
        internal double LoadedArea { get; set; }
        /// <summary>Lateral restraint spacing of the top edge, mm (0 = fully restrained)</summary>
        internal double TopRestraint { get; set; }
        /// <summary>The bottom edge is fully restrained (ceiling fixed to it)</summary>
        internal bool BottomRestrained { get; set; }
    }

    /// <summary>
    /// Limit state design of a timber beam of one section, simply supported or continuous over two equal spans,
    /// for the AS/NZS 1170.0 combinations: 1.35G; 1.2G+1.5Q; 1.2G+Wu+psic Q; 0.9G-Wu; 1.2G+Su+psic Q.
    /// Capacities and deflections come from modFunctions (AS 1720.1 / NZS 3603).
    /// </summary>
    internal static class calsavikDesignITEngineering_SimpleBeam
    {
        private const double PSI_C_FLOOR = 0.4;
        private const double SF_INTERMEDIATE_RESTRAINT = 5.5;
        private const double ROOF_LIVE_MIN = 0.25;
        private const double SNOW_SHAPE_FACTOR = 0.8;
        private const double PSI_S_ROOF = 0.7;

        internal static calsavikCS_SimpleCalcResults DesignSection(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikCS_Section Section, int NoSections, bool Continuous, double lrequired, calsavikCS_SimpleBeamLoads Loads, calsavikLimit Limit)
        {
            // The country's factor set supplies every load factor and duration factor (k1) used in
            // the combinations below.
            calsavikCS_Factors factors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
            // Only one of these casts is expected to succeed. Solid-section code paths dereference
            // Solid, and I-beam paths dereference Ibeam.
            calsavikCS_IbeamSection Ibeam = Section as calsavikCS_IbeamSection;
            calsavikCS_SolidSection Solid = Section as calsavikCS_SolidSection;
            calsavikEnumSpanType spanType = Continuous ? calsavikEnumSpanType.Continuous : calsavikEnumSpanType.Single;
            calsavikCS_SimpleCalcResults CalcResult = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, spanType, NoSections, Product, Section);

            // Self weight scales with the number of sections. For example, two sections of 0.1
            // kN/m add 0.2 kN/m to G, which then feeds every deflection case and strength
            // combination.
            double selfWeight = NoSections * Section.SelfWeight;
            double G = Loads.G + selfWeight;
            int intFactorUsed;
            // The area is doubled before the comparison. For example, LoadedArea 10 m2 gives 20 <
            // 25 and selects PHI1, while 15 m2 gives 30 and selects PHI2. intFactorUsed records
            // the choice for the result.
            if (Loads.LoadedArea * 2 < 25)
            {
                // This writes to the Product passed in, so PHI stays set after the call. It is the
                // value the I-beam shear capacity below reads.
                Product.PHI = Product.PHI1;
                intFactorUsed = 1;
            }
            else
            {
                Product.PHI = Product.PHI2;
                intFactorUsed = 2;
            }
            // The factor stays 1 unless the product is flagged as timber for the multiple-section
            // factor.
            double dblK9 = 1;
            if (Product.K9Type == calsavikCS_Product.calsavikK9Type.Timber)
            {
                dblK9 = modFunctions.k9_for_multiple_sections_only(NoSections);
            }

            //============================= serviceability =============================
            string strngLeastLimitState = "";
            // 999 acts as "nothing checked yet", so the first deflection case always replaces it.
            // If no case lowers it, it stays 999 and the indicator stays empty.
            double dblLeastRigidity = 999;
            bool bolRigidity_Ok = true;
            // Long-term duration factor for dead-load deflection. Solid sections recompute it from
            // their effective breadth, and I-beams keep the product value.
            double dblJ2 = Product.J2.DeadLoad;
            if (Solid != null)
            {
                dblJ2 = modFunctions.DetermineJ2DeadLoad(designITParameters, Product, Solid.BreadthEffective, designITParameters.Settings);
            }
            dblJ2 = modFunctions.DetermineJ2incJ6(Product, dblJ2, designITParameters.Settings);
            // The ratio of the product's own dead-load factor to the adjusted one. It is stored
            // only with the dead-load case; every other case passes 0.
            double dblJ2Ratio = Product.J2.DeadLoad / dblJ2;
            // Short-term factor: a base of 1 passed through the same adjustment. It is used by
            // every live, snow and wind deflection case.
            double dblJ2Short = modFunctions.DetermineJ2incJ6(Product, 1, designITParameters.Settings);

            // dead load (and long term live load) deflection
            double dblRigidity = Deflection(designITParameters, Product, Section, NoSections, Continuous, lrequired, (G + Loads.ShiL * Loads.QFloor), Loads.PointG + Loads.ShiL * Loads.PointQ, Loads.PointPosition, dblJ2, Limit.Span_On_DL, Limit.Definite_Limit_DL, CalcResult, calsavikEnumLoadCases.DeadLoadDeflection1, calsavikEnumLoadCaseEquation.DeadLoadInclFloor1, dblJ2Ratio);
            // Dead-load case: G plus the long-term share ShiL of the floor live load, and the
            // point loads combined the same way, with the long-term factor.
            Track(dblRigidity, "D_L_Deflection", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);

            // short term live load deflection
            if (Loads.QFloor > 0 || Loads.PointQ > 0)
            {
                // Short-term floor live case: only the ShiS share of the live loads, without G.
                // The limits are the live-load ones.
                dblRigidity = Deflection(designITParameters, Product, Section, NoSections, Continuous, lrequired, Loads.ShiS * Loads.QFloor, Loads.ShiS * Loads.PointQ, Loads.PointPosition, dblJ2Short, Limit.Span_On_LL, Limit.Definite_Limit_LL, CalcResult, calsavikEnumLoadCases.LiveLoadDeflection3, calsavikEnumLoadCaseEquation.LiveLoadUniform3, 0);
                Track(dblRigidity, "LL_Deflection - UDL", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
            }

            // distributed roof live load deflection (short term)
            if (Loads.IsRoof && Loads.QRoof > 0)
            {
                // Roof live deflection uses PSI_S_ROOF times QRoof as a uniform load only. It
                // records the same load case as the floor live check, so both entries appear when
                // both apply.
                dblRigidity = Deflection(designITParameters, Product, Section, NoSections, Continuous, lrequired, PSI_S_ROOF * Loads.QRoof, 0, 0, dblJ2Short, Limit.Span_On_LL, Limit.Definite_Limit_LL, CalcResult, calsavikEnumLoadCases.LiveLoadDeflection3, calsavikEnumLoadCaseEquation.LiveLoadUniform3, 0);
                Track(dblRigidity, "LL_Deflection - UDL", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
            }

            // concentrated roof live load deflection (1.1 kN, short term)
            if (Loads.QRoofPoint > 0)
            {
                // Roof-specific limits replace the general live-load ones only when they are
                // positive.
                double spanOn = Limit.SO_LL_R > 0 ? Limit.SO_LL_R : Limit.Span_On_LL;
                double definite = Limit.DL_LL_R > 0 ? Limit.DL_LL_R : Limit.Definite_Limit_LL;
                // The concentrated roof load sits at midspan with no uniform load, so only
                // PointDeflection contributes.
                dblRigidity = Deflection(designITParameters, Product, Section, NoSections, Continuous, lrequired, 0, Loads.QRoofPoint, lrequired / 2, dblJ2Short, spanOn, definite, CalcResult, calsavikEnumLoadCases.LiveLoadDeflection4, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, 0);
                Track(dblRigidity, "LL_Deflection - point", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
            }

            // snow
            if (Loads.SnowServiceability > 0)
            {
                // The SubAlpine flag only picks which snow load case and equation the entry is
                // recorded under. The load is the serviceability snow value as given.
                dblRigidity = Deflection(designITParameters, Product, Section, NoSections, Continuous, lrequired, Loads.SnowServiceability, 0, 0, dblJ2Short, Limit.Span_On_LL, Limit.Definite_Limit_LL, CalcResult,
                    Loads.SubAlpine ? calsavikEnumLoadCases.SnowLoadDeflectionSubAlpine7 : calsavikEnumLoadCases.SnowLoadDeflectionAlpine8,
                    Loads.SubAlpine ? calsavikEnumLoadCaseEquation.SubAlpineSnow7 : calsavikEnumLoadCaseEquation.AlpineSnow8, 0);
                Track(dblRigidity, "Snow deflection", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
            }

            // wind: serviceability uplift less the dead load
            if (Loads.WindServiceability - G > 0 && Limit.Span_On_WL > 0)
            {
                // Only net uplift is checked. For example, WindServiceability 1.5 and G 0.9 leave
                // 0.6 kN/m upwards. The check is skipped when the dead load outweighs the wind or
                // no span ratio is set for wind.
                dblRigidity = Deflection(designITParameters, Product, Section, NoSections, Continuous, lrequired, Loads.WindServiceability - G, 0, 0, dblJ2Short, Limit.Span_On_WL, Limit.Definite_Limit_WL, CalcResult, calsavikEnumLoadCases.WindLoadDeflection6, calsavikEnumLoadCaseEquation.Wind6, 0);
                Track(dblRigidity, "Wind deflection", ref dblLeastRigidity, ref strngLeastLimitState, ref bolRigidity_Ok);
            }

            //============================= strength =============================
            double dblCapacity_Ratio = 999;
            // The label of the governing combination plus " moment" or " shear". It is empty if no
            // combination produced a positive moment.
            string strngStrengthIndicator = "";
            double dblVcap;
            // The shear capacity is computed once with k1 = 1. CheckCombination multiplies it by
            // each combination's own duration factor.
            if (Ibeam == null)
            {
                dblVcap = modFunctions.Shear_strength_Solid_Section(1, Product, NoSections, Section, designITParameters.Settings);
            }
            else
            {
                dblVcap = modFunctions.Shear_strength_ibeam(1, Ibeam.VCapJoint, NoSections, Product.PHI, designITParameters.Settings, Ibeam);
            }
            // Running maxima of the end and internal reactions, expressed as k1 = 1 equivalents,
            // from the downward combinations. They size the bearings below.
            double dblEndReaction = 0;
            double dblIntReaction = 0;
            // A member is either roof or floor. Its live load and matching duration factor drive
            // the 1.2G + 1.5Q check.
            double qLive = Loads.IsRoof ? Loads.QRoof : Loads.QFloor;
            double kLive = Loads.IsRoof ? factors.DLANDLL_ROOF_DURATION_FACTOR : factors.DLANDLL_FLOOR_DURATION_FACTOR;

            // 1.35G
            CheckCombination(designITParameters, Product, Section, NoSections, Continuous, lrequired, factors.DL_ONLY_FACTOR * G, 0, factors.DL_ONLY_FACTOR * Loads.PointG, Loads.PointPosition, factors.DL_DURATIONFACTOR, false, Loads, dblK9, dblVcap, "Dead load", calsavikEnumReactionLoadCase.DeadLoadOnly1, CalcResult, ref dblCapacity_Ratio, ref strngStrengthIndicator, ref dblEndReaction, ref dblIntReaction);
            // 1.2G + 1.5Q
            if (qLive > 0 || Loads.PointQ > 0)
            {
                // The factored live part is passed separately so the capacity factor can depend on
                // the live share of the moment.
                CheckCombination(designITParameters, Product, Section, NoSections, Continuous, lrequired, factors.DL_COMBINED_DOWN_FACTOR * G + factors.Q_LOAD_FACTOR * qLive, factors.Q_LOAD_FACTOR * qLive, factors.DL_COMBINED_DOWN_FACTOR * Loads.PointG + factors.Q_LOAD_FACTOR * Loads.PointQ, Loads.PointPosition, kLive, false, Loads, dblK9, dblVcap, "Dead and live load", Loads.IsRoof ? calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3 : calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2, CalcResult, ref dblCapacity_Ratio, ref strngStrengthIndicator, ref dblEndReaction, ref dblIntReaction);
            }
            // roof live load on a floor member (bearer carrying a roof): 1.2G + 1.5Qr + psic Qf
            if (!Loads.IsRoof && Loads.QRoof > 0)
            {
                // A floor member carrying a roof: the roof live load is the principal action with
                // the floor live load at PSI_C_FLOOR. Only the dead point load is included here.
                CheckCombination(designITParameters, Product, Section, NoSections, Continuous, lrequired, factors.DL_COMBINED_DOWN_FACTOR * G + factors.Q_LOAD_FACTOR * Loads.QRoof + PSI_C_FLOOR * Loads.QFloor, factors.Q_LOAD_FACTOR * Loads.QRoof, factors.DL_COMBINED_DOWN_FACTOR * Loads.PointG, Loads.PointPosition, factors.DLANDLL_ROOF_DURATION_FACTOR, false, Loads, dblK9, dblVcap, "Dead and roof live load", calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, CalcResult, ref dblCapacity_Ratio, ref strngStrengthIndicator, ref dblEndReaction, ref dblIntReaction);
            }
            // concentrated live loads at midspan
            if (Loads.QFloorPoint > 0)
            {
                // The floor point load is checked at midspan on its own, over 1.2G, with no live
                // share in the uniform load.
                CheckCombination(designITParameters, Product, Section, NoSections, Continuous, lrequired, factors.DL_COMBINED_DOWN_FACTOR * G, 0, factors.Q_LOAD_FACTOR * Loads.QFloorPoint, lrequired / 2, factors.DLANDLL_FLOOR_POINT_DURATION_FACTOR, false, Loads, dblK9, dblVcap, "Dead and live load -point load", calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, CalcResult, ref dblCapacity_Ratio, ref strngStrengthIndicator, ref dblEndReaction, ref dblIntReaction);
            }
            if (Loads.QRoofPoint > 0)
            {
                // Same as the floor point check, but with the roof point load and the roof
                // live-load duration factor.
                CheckCombination(designITParameters, Product, Section, NoSections, Continuous, lrequired, factors.DL_COMBINED_DOWN_FACTOR * G, 0, factors.Q_LOAD_FACTOR * Loads.QRoofPoint, lrequired / 2, factors.DLANDLL_ROOF_DURATION_FACTOR, false, Loads, dblK9, dblVcap, "Dead and roof point live load", calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, CalcResult, ref dblCapacity_Ratio, ref strngStrengthIndicator, ref dblEndReaction, ref dblIntReaction);
            }
            // 1.2G + Wu + psic Q
            if (Loads.WindDown > 0)
            {
                // Downward wind adds to 1.2G, with the floor live loads at PSI_C_FLOOR. The wind
                // is passed as the variable share for the capacity factor.
                CheckCombination(designITParameters, Product, Section, NoSections, Continuous, lrequired, factors.DL_COMBINED_DOWN_FACTOR * G + Loads.WindDown + PSI_C_FLOOR * Loads.QFloor, Loads.WindDown, factors.DL_COMBINED_DOWN_FACTOR * Loads.PointG + PSI_C_FLOOR * Loads.PointQ, Loads.PointPosition, factors.WIND_DURATION_FACTOR, false, Loads, dblK9, dblVcap, "Dead and wind load", calsavikEnumReactionLoadCase.DeadAndWindDown5, CalcResult, ref dblCapacity_Ratio, ref strngStrengthIndicator, ref dblEndReaction, ref dblIntReaction);
            }
            // 0.9G - Wu (net uplift bends the member the other way)
            double dblUplift = Loads.WindUp - factors.DL_WIND_UPLIFT_FACTOR * G;
            // Runs only when the uplift beats the factored dead load. For example, WindUp 1.5
            // against a factored dead load of 0.9 leaves 0.6 kN/m acting upwards.
            if (Loads.WindUp > 0 && dblUplift > 0)
            {
                // a concentrated dead load holds the member down
                CheckCombination(designITParameters, Product, Section, NoSections, Continuous, lrequired, dblUplift, Loads.WindUp, -factors.DL_WIND_UPLIFT_FACTOR * Loads.PointG, Loads.PointPosition, factors.WIND_DURATION_FACTOR, true, Loads, dblK9, dblVcap, "Dead and wind load uplift", calsavikEnumReactionLoadCase.DeadAndWindUp6, CalcResult, ref dblCapacity_Ratio, ref strngStrengthIndicator, ref dblEndReaction, ref dblIntReaction);
            }
            // 1.2G + Su + psic Q
            if (Loads.SnowStrength > 0)
            {
                // The snow duration factor depends on the sub-alpine flag. The floor live loads
                // join at Q_LOAD_FACTOR_SNOW.
                double kSnow = Loads.SubAlpine ? factors.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE : factors.DL_AND_SNOW_DURATION_FACTOR_ALPINE;
                CheckCombination(designITParameters, Product, Section, NoSections, Continuous, lrequired, factors.DL_COMBINED_DOWN_FACTOR * G + Loads.SnowStrength + factors.Q_LOAD_FACTOR_SNOW * Loads.QFloor, Loads.SnowStrength, factors.DL_COMBINED_DOWN_FACTOR * Loads.PointG + factors.Q_LOAD_FACTOR_SNOW * Loads.PointQ, Loads.PointPosition, kSnow, false, Loads, dblK9, dblVcap, "Dead and snow load", calsavikEnumReactionLoadCase.DeadAndSnowLoad4, CalcResult, ref dblCapacity_Ratio, ref strngStrengthIndicator, ref dblEndReaction, ref dblIntReaction);
            }

            //============================= bearing =============================
            int intEndBearing;
            // It stays 0 for single spans. This is also the value reported when there is no
            // internal support.
            int intIntBearing = 0;
            if (Ibeam == null)
            {
                // The reactions were divided by k1, so the bearing functions are called with k1 =
                // 1 and the largest equivalent reaction governs.
                intEndBearing = modFunctions.Bearing_singlespan(dblEndReaction, NoSections, Solid.BreadthEffective, 1, Product, false, designITParameters.Settings);
                if (Continuous)
                {
                    intIntBearing = modFunctions.Bearing_continuousspan(dblIntReaction, NoSections, Solid.BreadthEffective, 1, Product, false, designITParameters.Settings);
                }
            }
            else
            {
                intEndBearing = modFunctions.bearing_ibeam_single_span(NoSections, 1, dblEndReaction, Ibeam, Product, designITParameters.Settings);
                if (Continuous)
                {
                    intIntBearing = modFunctions.bearing_ibeam_continuous_span(NoSections, 1, dblIntReaction, Ibeam, Product, designITParameters.Settings);
                }
            }
            // Computed bearings are raised to the product's minimum lengths. The internal minimum
            // applies only to continuous beams.
            if (intEndBearing < Product.MinimumEndBearing)
            {
                intEndBearing = Product.MinimumEndBearing;
            }
            if (Continuous && intIntBearing < Product.MinimumIntBearing)
            {
                intIntBearing = Product.MinimumIntBearing;
            }
            CalcResult.Addreactionbearings(intEndBearing, intIntBearing, intFactorUsed);
            // One note per support type when the lengths differ. Otherwise a single note covers
            // all supports, which includes every single-span case.
            if (Continuous && intEndBearing != intIntBearing)
            {
                CalcResult.StoreNote("Provide at least " + intEndBearing.ToString() + " mm bearing at end supports");
                CalcResult.StoreNote("Provide at least " + intIntBearing.ToString() + " mm bearing at internal supports");
            }
            else
            {
                CalcResult.StoreNote("Provide at least " + intEndBearing.ToString() + " mm bearing at all supports");
            }

            // The least strength ratio over all combinations. A value below 1 means the section is
            // overstressed.
            CalcResult.CapacityRatio = dblCapacity_Ratio;
            CalcResult.Rigidity_Ok = bolRigidity_Ok;
            CalcResult.StrengthIndicator = strngStrengthIndicator;
            CalcResult.StiffnessIndicator = strngLeastLimitState;
            // The glulam settings are copied into the result only for glulam products.
            if (Product.IsGlulam())
            {
                CalcResult.GLTAAMode = designITParameters.Settings.GLTAAMode;
                CalcResult.GLTAAServiceClass = designITParameters.Settings.GLTAAServiceClass;
            }
            return CalcResult;
        }

        /// <summary>
        /// Adds the loads of a roof of RoofLoadWidth (m) to Loads: its mass (kg/m2, roof and ceiling), the roof live load of
        /// AS/NZS 1170.1 for non-trafficable roofs (0.12 + 1.8/A kPa, at least 0.25 kPa, A the plan area supported), snow
        /// (shape factor 0.8 for roofs up to 30 degrees) and wind (net uplift Cpt 1.1, or 1.6 for cyclonic regions with a dominant opening;
        /// downwards 0.5).
        /// </summary>
        internal static void AddRoofLoads(calsavikCS_SimpleBeamLoads Loads, double RoofLoadWidth, double RoofMass, double lrequired, calsavikCS_WindClass Wind, calsavikCS_SnowLoad Snow)
        {
            // A zero or negative width adds nothing, not even loaded area.
            if (RoofLoadWidth <= 0)
            {
                return;
            }
            // Dividing kg/m2 by 100 converts mass to kPa with g taken as 10 m/s2. For example, 40
            // kg/m2 over 3 m gives 1.2 kN/m.
            Loads.G += RoofMass / 100 * RoofLoadWidth;
            // The plan area is used both for the live-load pressure and for the loaded area that
            // selects the capacity factor.
            double dblArea = RoofLoadWidth * lrequired;
            double dblRoofLive = ROOF_LIVE_MIN;
            if (dblArea > 0)
            {
                // For example, 3 m by 4 m gives 12 m2 and 0.12 + 0.15 = 0.27 kPa. At 30 m2, 0.12 +
                // 0.06 = 0.18 kPa is raised to the 0.25 minimum.
                dblRoofLive = Math.Max(ROOF_LIVE_MIN, 0.12 + 1.8 / dblArea);
            }
            // All of these loads use +=, so repeated calls add roofs together rather than
            // replacing earlier values.
            Loads.QRoof += dblRoofLive * RoofLoadWidth;
            // Snow is added only when the strength value is positive. The serviceability value is
            // then added even if it is zero, and SubAlpine is overwritten by the snow setting.
            if (Snow != null && Snow.Ground_SnowLoad_Strength > 0)
            {
                Loads.SnowStrength += SNOW_SHAPE_FACTOR * Snow.Ground_SnowLoad_Strength * RoofLoadWidth;
                Loads.SnowServiceability += SNOW_SHAPE_FACTOR * Snow.Ground_SnowLoad_Serviceability * RoofLoadWidth;
                Loads.SubAlpine = Snow.SubAlpine;
            }
            if (Wind != null)
            {
                // Class 'N' uses the lintel roof uplift coefficient, and any other class uses 1.6.
                // Downward wind always uses the lintel downward coefficient.
                double dblCpt = Wind.WindClassChar == 'N' ? calsavikDesignITEngineering_Lintels.ROOF_UPLIFT_COEFFICIENT : 1.6;
                Loads.WindUp += Wind.CalcWindPressureU(dblCpt) * RoofLoadWidth;
                Loads.WindDown += Wind.CalcWindPressureU(calsavikDesignITEngineering_Lintels.ROOF_DOWN_COEFFICIENT) * RoofLoadWidth;
            }
            Loads.LoadedArea += dblArea;
        }

        /// <summary>
        /// Keeps the smallest rigidity ratio and its label. Any ratio under 1 fails stiffness, even
        /// if it is not the smallest one seen.
        /// </summary>
        private static void Track(double Rigidity, string LimitState, ref double LeastRigidity, ref string LeastLimitState, ref bool Rigidity_Ok)
        {
            if (Rigidity < LeastRigidity)
            {
                LeastRigidity = Rigidity;
                LeastLimitState = LimitState;
            }
            if (Rigidity < 1)
            {
                Rigidity_Ok = false;
            }
        }

        /// <summary>
        /// One strength combination: design moment, shear and reactions of the UDL w (kN/m) and the point load P (kN at a m from the
        /// left support) against the capacities with the duration factor k1. Reverse: the net load acts upwards (uplift).
        /// Two continuous spans are taken with both spans loaded (moment wL^2/8 over the internal support, shear 5wL/8).
        /// </summary>
        private static void CheckCombination(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikCS_Section Section, int NoSections, bool Continuous, double lrequired,
            double w, double wLive, double P, double a, double k1, bool Reverse, calsavikCS_SimpleBeamLoads Loads, double dblK9, double dblVcap, string Indicator, calsavikEnumReactionLoadCase ReactionCase,
            calsavikCS_SimpleCalcResults CalcResult, ref double Capacity_Ratio, ref string StrengthIndicator, ref double EndReaction, ref double IntReaction)
        {
            // The point load position is clamped to the span, so a position outside it is treated
            // as sitting over a support.
            a = Math.Max(0, Math.Min(lrequired, a));
            // For example, L 4 m with P 6 kN at a = 1 m gives 6 × 1 × 3 / 4 = 4.5 kNm. A negative
            // P, from held-down uplift, reduces the total.
            double dblMPoint = P * a * (lrequired - a) / lrequired;
            // With w 2 kN/m, the uniform part is 2 × 16 / 8 = 4 kNm, so the total moment is 8.5
            // kNm.
            double dblM = w * Math.Pow(lrequired, 2) / 8 + dblMPoint;
            // The variable-load share of the moment excludes any point load. rhoCALC reads it
            // against the total moment.
            double dblMLive = wLive * Math.Pow(lrequired, 2) / 8;
            double dblV;
            double dblREnd;
            double dblRInt = 0;
            if (Continuous)
            {
                // Both spans are loaded, and the point load is added whole. For example, L 4 m and
                // w 2 kN/m give V 5 kN, REnd 3 kN and RInt 10 kN before P.
                dblV = 5 * w * lrequired / 8 + P;
                dblREnd = 3 * w * lrequired / 8 + P;
                dblRInt = 5 * w * lrequired / 4 + P;
            }
            else
            {
                // The point load goes mostly to the nearer support. With the example above, V = 4
                // + 6 × 3 / 4 = 8.5 kN, and the end reaction equals it.
                dblV = w * lrequired / 2 + P * Math.Max(a, lrequired - a) / lrequired;
                dblREnd = dblV;
            }
            // A zero or net-negative moment exits before any ratio or reaction is recorded.
            if (dblM <= 0)
            {
                return;
            }

            double dblPHI1 = modFunctions.rhoCALC(Product, Section, dblMLive, dblM);
            double dblMCapacity;
            if (Reverse)
            {
                // Under uplift the bottom edge is in compression over the whole span, which is
                // passed in mm.
                dblMCapacity = MomentCapacityBottomEdge(designITParameters, Product, Section, NoSections, dblPHI1, k1, lrequired * 1000, Loads.BottomRestrained, dblK9);
            }
            else
            {
                dblMCapacity = MomentCapacityTopEdge(designITParameters, Product, Section, NoSections, dblPHI1, k1, Loads.TopRestraint, dblK9);
                if (Continuous)
                {
                    // hogging over the internal support: the bottom edge is in compression up to the point of contraflexure (L/4)
                    dblMCapacity = Math.Min(dblMCapacity, MomentCapacityBottomEdge(designITParameters, Product, Section, NoSections, dblPHI1, k1, lrequired * 1000 / 4, Loads.BottomRestrained, dblK9));
                }
            }

            // Moment ratios from all combinations compete with the shear ratios in the same
            // running minimum.
            double dblStrRatio = dblMCapacity / dblM;
            if (dblStrRatio < Capacity_Ratio)
            {
                Capacity_Ratio = dblStrRatio;
                StrengthIndicator = Indicator + " moment";
            }
            // The k1 = 1 shear capacity is scaled by this combination's duration factor. For
            // example, Vcap 20 kN, k1 0.8 and V 10 kN give 1.6. A non-positive shear gives 999.
            dblStrRatio = dblV > 0 ? dblVcap * k1 / dblV : 999;
            if (dblStrRatio < Capacity_Ratio)
            {
                Capacity_Ratio = dblStrRatio;
                StrengthIndicator = Indicator + " shear";
            }

            // Downward combinations record reactions as negative values and uplift combinations as
            // positive ones.
            double dblSign = Reverse ? 1 : -1;
            CalcResult.AddReactionInformation(k1, dblSign * dblREnd, ReactionCase, 0, calsavikEnumSupportType.EndSupport, 0);
            if (Continuous)
            {
                CalcResult.AddReactionInformation(k1, dblSign * dblRInt, ReactionCase, 0, calsavikEnumSupportType.IntermediateSupport, 0);
            }
            // Uplift only adds a hold-down note. It never feeds the bearing reactions.
            if (Reverse && dblREnd > 0)
            {
                CalcResult.StoreNote("Fix member to resist an uplift reaction of " + dblREnd.ToString("####0.0") + " kN at end supports");
            }
            else if (!Reverse)
            {
                // The reaction is divided by k1 to compare combinations at a common duration. For
                // example, 12 kN at k1 0.8 counts as 15 kN.
                EndReaction = Math.Max(EndReaction, dblREnd / k1);
                IntReaction = Math.Max(IntReaction, dblRInt / k1);
            }
        }

        /// <summary>
        /// Restraint is in mm, with zero or less meaning continuous restraint. Otherwise buckling
        /// between restraints is checked with SF_INTERMEDIATE_RESTRAINT, using the solid or I-beam
        /// routine.
        /// </summary>
        internal static double MomentCapacityTopEdge(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikCS_Section Section, int NoSections, double dblPHI1, double k1, double Restraint, double dblK9)
        {
            calsavikCS_IbeamSection Ibeam = Section as calsavikCS_IbeamSection;
            calsavikCS_SolidSection Solid = Section as calsavikCS_SolidSection;
            if (Restraint <= 0)
            {
                if (Ibeam == null)
                {
                    return modFunctions.Mcapacity_compression_edge_fully_restrained(NoSections, dblPHI1, k1, Section, Solid.Zxx, Product, dblK9, designITParameters.Settings);
                }
                return modFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(NoSections, dblPHI1, k1, Ibeam, Product, designITParameters.Settings);
            }
            if (Ibeam == null)
            {
                return modFunctions.Mcapacity_intermediate_buckling_restraints(NoSections, Solid, Restraint, dblPHI1, k1, Product, SF_INTERMEDIATE_RESTRAINT, dblK9, designITParameters.Settings);
            }
            return modFunctions.Mcapacity_singlespan_discrete_lateral_restraint_ibeam(NoSections, Ibeam, Product, dblPHI1, k1, Restraint, SF_INTERMEDIATE_RESTRAINT, Ibeam.FlangeWidth, designITParameters.Settings);
        }

        /// <summary>
        /// Capacity with the bottom edge in compression over the length Restraint: the better of buckling between restraints and
        /// the top (tension) edge being held by the joists or battens fixed to it.
        /// </summary>
        internal static double MomentCapacityBottomEdge(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikCS_Section Section, int NoSections, double dblPHI1, double k1, double Restraint, bool BottomRestrained, double dblK9)
        {
            // Restraint is the compressed length of the bottom edge in mm.
            calsavikCS_IbeamSection Ibeam = Section as calsavikCS_IbeamSection;
            calsavikCS_SolidSection Solid = Section as calsavikCS_SolidSection;
            // A fixed ceiling is taken as continuous restraint, so the fully restrained top-edge
            // capacity is returned.
            if (BottomRestrained)
            {
                return MomentCapacityTopEdge(designITParameters, Product, Section, NoSections, dblPHI1, k1, 0, dblK9);
            }
            // The buckling capacity reuses the top-edge routines with the bottom edge's compressed
            // length.
            double dblMCapacity = MomentCapacityTopEdge(designITParameters, Product, Section, NoSections, dblPHI1, k1, Restraint, dblK9);
            double dblTension;
            if (Ibeam == null)
            {
                dblTension = modFunctions.Mcapacity_tension_edge_fully_restrained(NoSections, Section, dblPHI1, k1, Solid.Zxx, Product, dblK9, designITParameters.Settings);
            }
            else
            {
                dblTension = modFunctions.Mcapacity_continuous_restraint_ibeam_tension_edge(NoSections, Ibeam, Product, dblPHI1, k1, Restraint, designITParameters.Settings);
            }
            // The larger of the two capacities is returned, because either restraint mechanism is
            // enough.
            return Math.Max(dblMCapacity, dblTension);
        }

        /// <summary>
        /// Deflection of the UDL w (kN/m, with modFunctions) plus the point load P (kN at a m), against the limit
        /// span/SpanOnLimit capped at DefiniteLimit (mm). Stores the load case and returns the rigidity ratio.
        /// </summary>
        private static double Deflection(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikCS_Section Section, int NoSections, bool Continuous, double lrequired,
            double w, double P, double a, double J2, double SpanOnLimit, double DefiniteLimit, calsavikCS_SimpleCalcResults CalcResult, calsavikEnumLoadCases LoadCase, calsavikEnumLoadCaseEquation Equation, double J2Ratio)
        {
            // Returns the rigidity ratio, the limit divided by the deflection, and appends one
            // load case to the result for every call.
            calsavikCS_IbeamSection Ibeam = Section as calsavikCS_IbeamSection;
            calsavikCS_SolidSection Solid = Section as calsavikCS_SolidSection;
            int intLimitState = 1;
            double dblResult;
            // With no load at all, 999 and zero deflection are stored, so such a case never
            // governs.
            double dblRigidity = 999;
            // This limit stands only when w is zero. When w is positive, the modFunctions routines
            // overwrite it through their out parameters.
            double dblLimit = DeflectionLimit(lrequired, SpanOnLimit, DefiniteLimit);
            double dblDeflection = 0;
            if (w > 0)
            {
                if (Ibeam == null)
                {
                    if (Continuous)
                    {
                        modFunctions.UDL_continuous_SPAN_deflection(w, Product, NoSections, Solid.Ixx, J2, SpanOnLimit, DefiniteLimit, out dblResult, intLimitState, lrequired, out dblRigidity, out dblLimit, out dblDeflection);
                    }
                    else
                    {
                        modFunctions.UDL_single_SPAN_deflection(true, w, Product, NoSections, Solid.Ixx, J2, SpanOnLimit, DefiniteLimit, out dblResult, intLimitState, lrequired, out dblRigidity, out dblLimit, out dblDeflection);
                    }
                }
                else if (Continuous)
                {
                    modFunctions.UDL_continuous_span_Ibeam_same_loading(w, 0, Ibeam.EIX, Ibeam.GAW, NoSections, J2, SpanOnLimit, DefiniteLimit, out dblResult, intLimitState, lrequired, out dblRigidity, out dblLimit, out dblDeflection);
                }
                else
                {
                    modFunctions.UDL_single_SPAN_deflection_ibeam(w, NoSections, Ibeam, J2, SpanOnLimit, DefiniteLimit, out dblResult, intLimitState, lrequired, out dblRigidity, out dblLimit, out dblDeflection);
                }
            }
            if (P > 0)
            {
                // The point-load deflection is scaled by the same J2 and added to any uniform-load
                // deflection. The ratio is then recomputed against the current limit.
                dblDeflection += J2 * PointDeflection(Product, Section, NoSections, lrequired, P, a);
                dblRigidity = dblDeflection > 0 ? dblLimit / dblDeflection : 999;
            }
            CalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(LoadCase, Equation, dblLimit, dblDeflection, dblRigidity, J2Ratio));
            return dblRigidity;
        }

        /// <summary>
        /// Deflection limit (mm): span / SpanOnLimit, but no more than DefiniteLimit.
        /// </summary>
        internal static double DeflectionLimit(double lrequired, double SpanOnLimit, double DefiniteLimit)
        {
            // A zero or negative span ratio switches off the span-based limit, leaving only the
            // fixed one.
            if (SpanOnLimit <= 0)
            {
                return DefiniteLimit;
            }
            // For example, 4.5 m at span/300 gives 15 mm. Against a DefiniteLimit of 20 mm, the
            // result is 15 mm.
            return Math.Min(DefiniteLimit, lrequired * 1000 / SpanOnLimit);
        }

        /// <summary>
        /// Largest deflection (mm) of a simply supported member under P kN at a m from a support: bending
        /// P b (L^2 - b^2)^1.5 / (9 sqrt3 L EI) with b the shorter end distance, plus shear P a b / (L GA) for I-beams.
        /// </summary>
        internal static double PointDeflection(calsavikCS_Product Product, calsavikCS_Section Section, int NoSections, double lrequired, double P, double a)
        {
            // Lengths are converted to mm and loads to N, so the result is in mm when EI is in
            // N·mm2 and GA in N.
            double dblL = lrequired * 1000;
            double dblA = Math.Max(0, Math.Min(dblL, a * 1000));
            // b is the shorter end distance, so a load at either mirror position gives the same
            // deflection.
            double dblB = Math.Min(dblA, dblL - dblA);
            double dblP = P * 1000;
            double dblEI;
            double dblShear = 0;
            if (Section is calsavikCS_IbeamSection)
            {
                calsavikCS_IbeamSection Ibeam = (calsavikCS_IbeamSection)Section;
                dblEI = NoSections * Ibeam.EIX;
                // Shear deflection applies to I-beams only. For P 1 kN at midspan of 4 m, it is
                // 1000 × 2000 × 2000 / (4000 GA) = 1e6 / GA.
                dblShear = dblP * dblA * (dblL - dblA) / (dblL * NoSections * Ibeam.GAW);
            }
            else
            {
                dblEI = NoSections * Product.E.X * ((calsavikCS_SolidSection)Section).Ixx;
            }
            // Midspan check: L 4000 and b 2000 give 1000 × 2000 × (12e6)^1.5 / (9√3 × 4000 EI) ≈
            // 1.33e12 / EI. This equals PL^3/48EI.
            return dblP * dblB * Math.Pow(dblL * dblL - dblB * dblB, 1.5) / (9 * Math.Sqrt(3) * dblL * dblEI) + dblShear;
        }
    }
}
