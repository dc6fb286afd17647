/*
 * Sizing helpers for rafters, ceiling joists and strutting beams, all static members of the
 * partial modFunctions class that share no state. Several search loops step a span up or down in
 * fixed increments until a deflection or moment check changes result, then report the last passing
 * value. Other members give moment capacities with a lateral-stability reduction, batten restraint
 * stiffnesses (hb, hc, nc) and the roof live loads built from them through g42 and g43,
 * strutting-beam dead loads chosen by screen, a bearing note, and a fastener count for brackets.
 * Results come back through out/ref parameters or return values.
 */
using System;
using solsaFen.Engineering_Simple;

namespace solsaFen {
	static partial class modFunctions {

        /// <summary>
        /// Finds the largest span (LPOINT) whose point load deflection stays within span / spanONlimit; for a single column also sets limit, deflection and rigidity ratio
        /// </summary>
        internal static void Point_single_SPAN_deflection_ibeam_Ceiling_Joist(int NO_SECTIONS, double EIx, double GAw, double j2, double spanONlimit, double pointload, out double LPOINT, int no_columns, double lrequired, out double ridgidity_ratio, out double limit, out double deflection) {
			// Searches in millimetres from 500 to 100000 in 10 mm steps. The deflection formula
			// adds midspan bending deflection (P·L³/48EIx) to shear deflection (P·L/4GAw), scaled
			// by j2. LPOINT is the step before the first failure, so a failure at 500 gives 490,
			// and if no span fails LPOINT stays 0.
			double span = 0;
			double load = 0;
			double limitL = 0;
			
			deflection = 0;
			ridgidity_ratio = 0;
			limit = 0;
			LPOINT = 0;

			for (span = 500; span <= 100000; span += 10) {
				// With spanONlimit 300, a 3000 mm span gets a limit of 10 mm.
				limitL = span / spanONlimit;
				load = pointload;
				deflection = j2 * ((((load * Math.Pow(span, 3)) / (48 * EIx)) + ((load * span) / (4 * GAw))));
                if (deflection > limitL) {
					LPOINT = span - 10;
					break;
				}
			}

			// lrequired is in metres, hence the ×1000. For a single column the deflection out
			// value is recomputed at that length; otherwise it keeps the value from the last loop
			// step. A ridgidity_ratio above 1 means the deflection is inside the limit.
			if (no_columns == 1) {
				limit = Convert.ToDouble((lrequired * 1000) / spanONlimit);
				deflection = j2 * (((pointload * Math.Pow(lrequired * 1000, 3)) / (48 * EIx)) + pointload * (lrequired * 1000) / (4 * GAw));
				ridgidity_ratio = limit / deflection;
			}
		}

		/// <summary>
		/// point_single_SPAN_rigidity - sets limit, deflection and rididity ratio using E.X, Ixx and pointload
		/// </summary>
		internal static void point_single_SPAN_rigidity(double pointload, calsavikCS_Product MG, int NO_SECTIONS, double Ixx, double j2, double spanONlimit, double definiteLIMIT, double lrequired, out double ridgidity_ratio, out double limit, out double deflection) {
			// Bending-only midspan deflection, taking the stiffness as E.X × NO_SECTIONS × Ixx.
			deflection = j2 * (((pointload * Math.Pow(lrequired * 1000, 3)) / 48)) / (MG.E.X * NO_SECTIONS * Ixx);

			// The test compares lrequired with the length at which span/spanONlimit reaches
			// definiteLIMIT. With spanONlimit 300 and definiteLIMIT 15 that length is 4.5 m, so at
			// 6 m the limit stays 15 instead of 20.
			if (lrequired > ((spanONlimit * definiteLIMIT) / 1000)) {
				ridgidity_ratio = definiteLIMIT / deflection;
				limit = definiteLIMIT;
			}
			else {
				ridgidity_ratio = (lrequired / (spanONlimit / 1000)) / deflection;
				limit = lrequired / (spanONlimit / 1000);
			}
		}

		/// <summary>
		/// Point_single_SPAN_deflection_ibeam - set LPOINT and deflection where required values <= max values.
		/// </summary>
		internal static void Point_single_SPAN_deflection_ibeam(int NO_SECTIONS, double EIx, double GAw, double j2, double spanONlimit, double definiteLIMIT, double pointload, out double LPOINT, long no_columns, double lrequired, out double ridgidity_ratio, out double limit, out double deflection) {
			LPOINT = 0;
			ridgidity_ratio = 0;
			limit = 0;
			deflection = 0;

			double span = 0;
			double load = 0;
			double LIMIT = 0;
			double span2 = 0;

			// The same step search as the ceiling joist version, except that the limit is capped
			// at definiteLIMIT and the deflection is shared across NO_SECTIONS.
			for (span = 500; span <= 100000; span += 10) {
				if (span / spanONlimit > definiteLIMIT)
					LIMIT = definiteLIMIT;
				else
					LIMIT = span / spanONlimit;

				load = pointload;
				deflection = j2 * ((((load * Math.Pow(span, (double)3)) / (48 * EIx)) + ((load * span) / (4 * GAw))) / NO_SECTIONS);

				if (deflection > LIMIT) {
					LPOINT = span - 10;
					break;
				}
			}
			// After the loop, span holds the failing value, or 100010 if nothing failed. When that
			// span is past the capped range but the required length is inside it, the search is
			// rerun from LPOINT against the uncapped span/spanONlimit limit. That limit is larger,
			// so a longer LPOINT can result. If the first loop never broke, LPOINT is still 0 and
			// the rerun starts from 0.
			if (span > spanONlimit * definiteLIMIT && lrequired * 1000 < spanONlimit * definiteLIMIT) {

				for (span2 = LPOINT; span2 <= 100000; span2 += 10) {
					LIMIT = span2 / spanONlimit;
					load = pointload;

					deflection = j2 * ((((load * Math.Pow(span2, (double)3)) / (48 * EIx)) + ((load * span2) / (4 * GAw))) / NO_SECTIONS);

					if (deflection > LIMIT) {
						LPOINT = span2 - 10;
						break;
					}
				}
			}
			if (no_columns == 1) {
				// This uses the same cap on the limit as in point_single_SPAN_rigidity, expressed
				// in millimetres.
				if (lrequired * 1000 < spanONlimit * definiteLIMIT) {
					limit = (lrequired * 1000) / spanONlimit;
				}
				else {
					limit = definiteLIMIT;
				}
				deflection = j2 * (((pointload * Math.Pow(lrequired * 1000, (double)3)) / (48 * EIx)) + pointload * (lrequired * 1000) / (4 * GAw)) / NO_SECTIONS;
				ridgidity_ratio = limit / deflection;
			}
		}


		/// <summary>
		/// The moment capacity for a single point load with torsional restraints at the ends
		/// </summary>
		internal static double Mcapacity_tortional_restraints_at_ends_point_load(int NO_SECTIONS, calsavikCS_SolidSection solid, double lay, double rho, double k1, calsavikCS_Product MG, double k9, calsavikCS_Settings Settings) {
			// Outputs a bending capacity reduced for lateral buckling. L3 combines the
			// flexural-torsional terms EIy and GJ over the restraint length lay, reduced by the
			// e·(s/lay) term, where s first stands for half the effective depth.
			double lay_stability_and_evaluate = 0;
			double B1 = 0, B11 = 0, s = 0, K11 = 0, k10 = 0, e = 0, K6 = 0, k4 = 0;
			double q = 0, L3 = 0;

			K6 = Settings.K6HighTempFactor;
			k4 = Determinek4(MG, calsavikEnumActionEffect.BendingAndCompression, Settings.EMC);

			// k11 is taken from the larger of effective depth and effective breadth.
			K11 = k11_for_bending(MG, Math.Max(solid.DepthEffective, solid.BreadthEffective));
			q = 4.2D;
			e = 1.7;
			s = solid.DepthEffective / 2;
			k10 = solid.DepthEffective / 2;

			L3 = q / lay * Math.Pow(MG.E.Y * solid.Iyy * (MG.G.X * solid.J), 0.5) * (1 - e * (s / lay)
				 * Math.Pow((MG.E.Y * solid.Iyy) / (MG.G.X * solid.J), 0.5));

			// B1 is the slenderness derived from L3. It is then scaled by rho into B11.
			B1 = Math.Pow(1.1 * MG.E.X * solid.Ixx / (L3 * k10), 0.5);

			B11 = rho * B1;

			// From here s is reused as the stability factor. It is 1 up to B11 = 10, falls
			// linearly to 0.5 at B11 = 20 (1.5 − 0.05·20), then follows 200/B11², which also gives
			// 0.5 at 20. The three pieces therefore join without jumps.
			if (B11 > 20) {
				s = 200 / Math.Pow(B11, 2);
			}
			else if (B11 > 10) {
				s = 1.5 - 0.05 * B11;
			}
			else {
				s = 1.0;
			}

			// The final product is scaled by 10⁻⁶, the same scaling used in the I-beam version.
			lay_stability_and_evaluate = NO_SECTIONS * MG.PHI * k1 * (k4 * K6) * k9 * K11 * s * solid.AlternateProperties.FB.X * solid.Zxx / 1000000;

			return lay_stability_and_evaluate;
		}

		#region Mcapacity_tortional_restraints_at_ends_point_load_ibeam
		/// <summary>
		/// Mcapacity_tortional_restraints_at_ends_point_load_ibeam - moment capacity for I beams
		/// </summary>
		internal static double Mcapacity_tortional_restraints_at_ends_point_load_ibeam(int NO_SECTIONS, double Depth, double EIx, double EIy, double gj, double D1, double Area_flange, calsavikCS_Product MG, double rho, double k1, double lay, calsavikCS_IbeamSection IBeam, calsavikCS_Settings Settings) {
			double lay_stability_and_evaluate = 0;
			double B1 = 0, B11 = 0, s = 0, k10 = 0, e = 0;
			double q = 0, M42 = 0;
			double K6 = Settings.K6HighTempFactor;

			q = (double)4.2;

			e = 1.7;
			s = Depth / 2;
			k10 = Depth / 2;

			// M42 plays the role of L3 in the solid-section method, built from the supplied EIy
			// and gj instead of section properties.
			M42 = (q / lay) * Math.Pow((EIy * gj), 0.5) * (1 - e * (s / lay) * Math.Pow((EIy / gj), 0.5));

			B1 = Math.Pow((1.1 * EIx / (M42 * k10)), 0.5);

			B11 = (rho * B1);

			if (B11 > 20) {
				s = 200 / Math.Pow(B11, 2);
			}
			else if (B11 > 10) {
				s = 1.5 - 0.05 * B11;
			}
			else {
				s = 1.0;
			}
			// When stability s drops below FT/FC, the compression flange governs: FC is used with
			// s and the bending-and-compression k4. Otherwise the tension flange governs with FT
			// and no s, using the tension-and-shear k4. For example, with FT/FC 0.8, B11 = 15
			// gives s = 0.75 and takes the compression branch. Either way the capacity is the
			// flange force times the lever arm D1.
			if (s < IBeam.AlternateProperties.FT / IBeam.AlternateProperties.FC) {
				double k4 = Determinek4(MG, calsavikEnumActionEffect.BendingAndCompression, Settings.EMC);

				lay_stability_and_evaluate = NO_SECTIONS * MG.PHI * k1 * (k4 * K6) * s * IBeam.AlternateProperties.FC * Area_flange * D1 * Math.Pow(10, -6);
			}
			else {
				double k4 = Determinek4(MG, calsavikEnumActionEffect.TensionAndShear, Settings.EMC);

				lay_stability_and_evaluate = NO_SECTIONS * MG.PHI * k1 * (k4 * K6) * IBeam.AlternateProperties.FT * Area_flange * D1 * Math.Pow(10, -6);
			}
			return lay_stability_and_evaluate;
		}
		#endregion

		#region Point_continuous_SPAN_deflection_one_side_Ceiling_Joist

		/// <summary>
		/// Point_continuous_SPAN_deflection_one_side_Ceiling_Joist ... sets LPOINT based on a bunch of calculations
		/// </summary>
		internal static void Point_continuous_SPAN_deflection_one_side_Ceiling_Joist(calsavikCS_Product MG, int NO_SECTIONS, double Ixx, double j2, double spanONlimit, double pointload, out double LPOINT, int no_columns, double lrequired, out double ridgidity_ratio, out double Deflection_Limit, out double Calculated_Average_Deflection) {
			// This is the closed form of the deflection check below. Setting 3·P·j2·L³/(200·EI)
			// equal to L/spanONlimit and solving gives L² = 200·EI/(3·P·j2·spanONlimit).
			LPOINT = Math.Pow((200 * MG.E.X * NO_SECTIONS * Ixx) / (3 * pointload * j2 * spanONlimit), 0.5);
			ridgidity_ratio = 0;
			Deflection_Limit = 0;
			Calculated_Average_Deflection = 0;

			if (no_columns == 1) {
				Deflection_Limit = (lrequired * 1000) / spanONlimit;
				Calculated_Average_Deflection = 3 * pointload * j2 * Math.Pow(lrequired * 1000, (double)3) / (200 * MG.E.X * NO_SECTIONS * Ixx);
				ridgidity_ratio = Deflection_Limit / Calculated_Average_Deflection;
			}
		}
		#endregion

		#region Point_load_only_Deflection_Ibeam_continuous_span_Ceiling_Joist
		/// <summary>
		/// Point_load_only_Deflection_Ibeam_continuous_span_Ceiling_Joist - sets ridgidity_ratio, LPOINT, limit and deflection
		/// </summary>
		internal static void Point_load_only_Deflection_Ibeam_continuous_span_Ceiling_Joist(double EIx, double GAw, double pointload, double spanONlimit, double memberSpacing, double lrequired, out double ridgidity_ratio, out double LPOINT, int no_columns, double initialL, out double limit, out double deflection) {
			double span = 0;
			double LIMIT = 0;
			double udl1 = 0;
			double udl2 = 0;
			double ridgidity_limit = 0;

			deflection = 0;
			ridgidity_ratio = 0;
			LPOINT = 0;
			limit = 0;

			// Searches downward from initialL + 200 in 50 mm steps and keeps the first span whose
			// deflection is under the limit. If no span down to 100 passes, LPOINT stays 0.
			for (span = (initialL + 200); span >= 100; span -= 50) {
				udl1 = 0;
				udl2 = 0;

				// Both udl arguments are reset to zero on each pass, so pointload is the only load
				// handed to udl_deflection_Ibeam. ridgidity_limit is passed as 0.
				udl_deflection_Ibeam(span, udl1, udl2, pointload, EIx, GAw, spanONlimit, ridgidity_limit, out deflection);
				LIMIT = span / spanONlimit;

				if (deflection < LIMIT) {
					LPOINT = span;
					break;
				}
			}
			if (no_columns == 1) {
				udl1 = 0;
				udl2 = 0;

				// The required length is converted to millimetres before the call. The returned
				// deflection replaces the one left over from the search.
				udl_deflection_Ibeam(lrequired * 1000, udl1, udl2, pointload, EIx, GAw, spanONlimit, ridgidity_limit, out deflection);
				limit = Convert.ToDouble((lrequired * 1000) / spanONlimit);
				ridgidity_ratio = limit / deflection;
			}
		}
		#endregion

		#region Point_load_only_Deflection_Ibeam_continuous_span
		/// <summary>
		/// Point_load_only_Deflection_Ibeam_continuous_span - sets ridgidity_ratio, LPOINT, limit and deflection
		/// </summary>
		internal static void Point_load_only_Deflection_Ibeam_continuous_span(double EIx, double GAw, double pointload, double definiteLIMIT, double spanONlimit, double memberSpacing, double lrequired, out double ridgidity_ratio, out double LPOINT, int no_columns, double initialL, out double limit, out double deflection) {
			ridgidity_ratio = 0;
			limit = 0;
			deflection = 0;
			LPOINT = 0;
			double span = 0;
			double LIMIT = 0;
			double udl1 = 0;
			double udl2 = 0;



			// Same downward search as the ceiling joist version, with the limit capped at
			// definiteLIMIT; definiteLIMIT is also passed to udl_deflection_Ibeam.
			for (span = initialL + 200; span >= 100; span -= 50) {
				udl1 = 0;
				udl2 = 0;

				udl_deflection_Ibeam(span, udl1, udl2, pointload, EIx, GAw, spanONlimit, definiteLIMIT, out deflection);
				LIMIT = span / spanONlimit;

				if (LIMIT > definiteLIMIT) {
					LIMIT = definiteLIMIT;
				}

				if (deflection < LIMIT) {
					LPOINT = span;
					break;
				}
			}
			if (no_columns == 1) {
				udl1 = 0;
				udl2 = 0;

				udl_deflection_Ibeam(lrequired * 1000, udl1, udl2, pointload, EIx, GAw, spanONlimit, definiteLIMIT, out deflection);

				if (lrequired * 1000 < spanONlimit * definiteLIMIT) {
					limit = (lrequired * 1000) / spanONlimit;
				}
				else {
					limit = definiteLIMIT;
				}

				ridgidity_ratio = limit / deflection;
			}
		}
		#endregion

		#region LOAD_CALCuLATION_STRUTTING_BEAM_New
		/// <summary>
		/// LOAD_CALCuLATION_STRUTTING_BEAM_New - sets pdls and wdls and (sometimes) CPTstrengthUPLIFT and CPTstrengthDOWN based on calsavikDesignITParameters.ScreenName
		/// </summary>
		internal static void LOAD_CALCuLATION_STRUTTING_BEAM_New(double roofmass, double no_sections, double Roof_area, double span, double selfweight, out double pdls, out double wdls, ref double CPTstrengthUPLIFT, ref double CPTstrengthDOWN, double clw, calsavikDesignITParameters designITParameters) {
			// Screens other than the three handled here leave pdls and wdls at 0. Only
			// STRUTTINGBEAM writes the CPT strength factors; for every other screen they keep the
			// caller's values.
			pdls = 0;
			wdls = 0;

			if (designITParameters.ScreenName == calsavikEnumScreenNames.STRUTTINGBEAM) {
				// With roofmass 40 and Roof_area 10, pdls = (50/100) × 10 = 5.
				pdls = ((roofmass + 10) / 100) * Roof_area;
				wdls = no_sections * selfweight;
				CPTstrengthUPLIFT = 1.1;
				CPTstrengthDOWN = 0.7;
			}
			else if (designITParameters.ScreenName == calsavikEnumScreenNames.STRUTTINGBEAMUB) {
				// The UB screen adds a term that is quadratic in span, multiplied by clw, to the
				// point load.
				pdls = ((roofmass + 10) / 100) * Roof_area + (0.06 * span + 0.005 * Math.Pow(span, 2)) * clw;
				wdls = no_sections * selfweight;
			}
			else if (designITParameters.ScreenName == calsavikEnumScreenNames.STRUTTINGBEAMUC) {
				pdls = ((roofmass + 10) / 100) * Roof_area;
				// The UC screen adds its clw term to the distributed load instead.
				wdls = 0.12 * clw + 0.02 * Math.Pow(clw, 2) + no_sections * selfweight;
			}
		}
		#endregion

		#region wQ_for_rafters_continuous

		/// <summary>
		/// wQ_for_rafters_continuous - sets nc, hb and hc and returns wllu
		/// </summary>
		internal static double wQ_for_rafters_continuous(calsavikEnumCountry Country, calsavikCS_Product MG, double Ixx, double L, double spacing, double roofmass, double batten_spacing, out double hb, out double hc, out double nc) {
			double wllu = 0;
			// hb is the rafter bending stiffness E·I/L³.
			hb = MG.E.X * Ixx / Math.Pow(L, 3);

			// hc depends on spacing and steps up with wider spacing when roofmass is 40 or less;
			// heavier roofs use one coefficient regardless of spacing. The local batten_spacing is
			// set in both branches and feeds nc; the caller's value is not changed because the
			// parameter is passed by value.
			if (roofmass > 40) {
				hc = 3.8e8 / Math.Pow(spacing, 3);
				batten_spacing = 330;
			}
			else {
				if (spacing <= 450) {
					hc = 1.2e9 / Math.Pow(spacing, 3); //'450
				}
				else if (spacing <= 600) {
					hc = 1.9e9 / Math.Pow(spacing, 3);
				}
				else {
					hc = 2.7e9 / Math.Pow(spacing, 3);
				}

				//kN/mm3
				batten_spacing = 1200;
			}
			// nc truncates. A 4800 mm rafter gives 4 with 1200 mm battens and 14 with 330 mm
			// battens (14.5 cut down).
			nc = (int)(L / batten_spacing);
			wllu = designITLists.ROOFLIVELOADLIMITER * spacing / 1000;
			return wllu;
		}
		#endregion

		#region wQ_for_rafters_continuous_ibeam

		/// <summary>
		/// wQ_for_rafters_continuous_ibeam - sets nc, hb and hc and returns wllu
		/// </summary>
		internal static double wQ_for_rafters_continuous_ibeam(calsavikEnumCountry Country, double EIx, double GAw, double L, double spacing, double roofmass, double batten_spacing, out double hb, out double hc, out double nc) {
			double b = 0;
			double wllu = 0;

			// b is the effective stiffness that gives the same midspan deflection under a uniform
			// load once shear is counted. Bending deflection is 5wL⁴/384EI and shear deflection is
			// wL²/8GA, and their ratio is 48EI/(5GA·L²), which leads to this expression.
			b = Math.Pow(L, 2) / ((Math.Pow(L, 2) / EIx) + (48 / (5 * GAw)));

			hb = b / Math.Pow(L, 3);

			if (roofmass > 40) {
				hc = 3.8e8 / Math.Pow(spacing, 3);
				batten_spacing = 330;
			}
			else {
				if (spacing <= 450) {
					hc = 1.2e9 / Math.Pow(spacing, 3); //'450
				}
				else if (spacing <= 600) {
					hc = 1.9e9 / Math.Pow(spacing, 3);
				}
				else {
					hc = 2.7e9 / Math.Pow(spacing, 3);
				}

				batten_spacing = 1200;
			}
			nc = (int)(L / batten_spacing);
			wllu = designITLists.ROOFLIVELOADLIMITER * spacing / 1000;

			return wllu;
		}
		#endregion

		#region rafter_hc_hb_nc

		/// <summary>
		/// rafter_hc_hb_nc - sets nc, hb, and hc
		/// </summary>
		internal static void rafter_hc_hb_nc(calsavikCS_Product MG, double Ixx, double L, double spacing, double roofmass, double batten_spacing, out double hb, out double hc, out double nc) {
			// Same rules as wQ_for_rafters_continuous, without the live load result.
			hb = MG.E.X * Ixx / Math.Pow(L, 3);

			if (roofmass > 40) {
				hc = 3.8e8 / Math.Pow(spacing, 3);
				batten_spacing = 330;
			}
			else {
				if (spacing <= 450) {
					hc = 1.2e9 / Math.Pow(spacing, 3); //'450
				}
				else if (spacing <= 600) {
					hc = 1.9e9 / Math.Pow(spacing, 3);
				}
				else {
					hc = 2.7e9 / Math.Pow(spacing, 3);
				}
				//kN/mm3
				batten_spacing = 1200;
			}

			nc = (int)(L / batten_spacing);
		}
		#endregion

		#region rafter_hc_hb_nc_ibeam_UDL
		/// <summary>
		/// rafter_hc_hb_nc_ibeam_UDL - sets nc, hb and hc
		/// </summary>
		internal static void rafter_hc_hb_nc_ibeam_UDL(double EIx, double GAw, double L, double spacing, double roofmass, double batten_spacing, out double hb, out double hc, out double nc) {
			double b = 0;
			// This uses the uniform-load effective stiffness, as in
			// wQ_for_rafters_continuous_ibeam.
			b = Math.Pow(L, 2) / ((Math.Pow(L, 2) / EIx) + (48 / (5 * GAw)));

			hb = b / Math.Pow(L, 3);

			if (roofmass > 40) {
				hc = 3.8e8 / Math.Pow(spacing, 3);
				batten_spacing = 330;
			}
			else {
				if (spacing <= 450) {
					hc = 1.2e9 / Math.Pow(spacing, 3); //'450
				}
				else if (spacing <= 600) {
					hc = 1.9e9 / Math.Pow(spacing, 3);
				}
				else {
					hc = 2.7e9 / Math.Pow(spacing, 3);
				}

				//kN/mm3
				batten_spacing = 1200;
			}
			nc = (int)(L / batten_spacing);
		}
		#endregion

		#region rafter_hc_hb_nc_ibeam
		/// <summary>
		/// rafter_hc_hb_nc_ibeam - sets nc, hb, and hc
		/// </summary>
		internal static void rafter_hc_hb_nc_ibeam(double EIx, double GAw, double L, double spacing, double roofmass, double batten_spacing, out double hb, out double hc, out double nc) {
			double b = 0;
			// This is the point-load form of the effective stiffness. Equating PL³/(48·EIeff) with
			// PL³/(48·EIx) + PL/(4·GAw) gives this expression.
			b = Math.Pow(L, 2) / 48 / ((Math.Pow(L, 2) / (48 * EIx)) + ((double)1 / (4 * GAw)));

			hb = b / Math.Pow(L, 3);

			if (roofmass > 40) {
				hc = 3.8e8 / Math.Pow(spacing, 3);
				batten_spacing = 330;
			}
			else {
				if (spacing <= 450) {
					hc = 1.2e9 / Math.Pow(spacing, 3); //'450
				}
				else if (spacing <= 600) {
					hc = 1.9e9 / Math.Pow(spacing, 3);
				}
				else {
					hc = 2.7e9 / Math.Pow(spacing, 3);
				}
				//kN/mm3
				batten_spacing = 1200;
			}

			// Unlike the three similar methods above, nc here adds 2 to the batten count.
			nc = ((int)(L / batten_spacing) + 2);
		}
		#endregion

		#region Determine_Q_rafters

		/// <summary>
		/// Determine_Q_rafters - sets wllu and PQ (nc is length/batten spacing + 2)
		/// </summary>
		internal static void Determine_Q_rafters(calsavikCS_Product MG, double Ixx, double L, double spacing, double roofmass, out double wllu, out double PQ) {
			double hb = 0, hc = 0, nc = 0, batten_spacing = 0;
			// L is in metres here, so it is converted to millimetres before cubing. nc below also
			// adds 2.
			hb = MG.E.X * Ixx / Math.Pow(L * 1000, 3);

			if (roofmass > 40) {
				hc = 3.8e8 / Math.Pow(spacing, 3);
				batten_spacing = 330;
			}
			else {
				if (spacing <= 450) {
					hc = 1.2e9 / Math.Pow(spacing, 3); //'450
				}
				else if (spacing <= 600) {
					hc = 1.9e9 / Math.Pow(spacing, 3);
				}
				else {
					hc = 2.7e9 / Math.Pow(spacing, 3);
				}
				//kN/mm3
				batten_spacing = 1200;
			}

			nc = ((int)(L * 1000 / batten_spacing) + 2);
			//kn/M
			wllu = (g43(hb, nc, hc) * (1.8 / L + 0.12 * spacing / 1000));
			//variable approximated between 1.8 and 1.2
			if (wllu < designITLists.ROOFLIVELOADLIMITER * spacing / 1000) {
				wllu = designITLists.ROOFLIVELOADLIMITER * spacing / 1000;
			}
			// The point live load is g42 of the same stiffnesses scaled by 1.1.
			PQ = g42(hb, nc, hc) * 1.1;
			//kN
		}
		#endregion

		#region Determine_Q_rafters_ibeam

		/// <summary>
		/// Determine_Q_rafters_ibeam - sets wllu, PQ
		/// </summary>
		internal static void Determine_Q_rafters_ibeam(double EIx, double GAw, double L, double spacing, double roofmass, out double wllu, out double PQ) {
			//spacing in mm
			double hc = 0, batten_spacing = 0, nc = 0;
			double len = 0;
			double Ixx2 = 0;

			len = L * 1000;

			// Ixx2 takes the place of hb, using the uniform-load effective stiffness for the g43
			// distributed live load.
			Ixx2 = Math.Pow(len, 2) / ((Math.Pow(len, 2) / EIx) + (48 / (5 * GAw))) / Math.Pow(len, 3);

			if (roofmass > 40) {
				hc = 3.8e8 / Math.Pow(spacing, 3);
				batten_spacing = 330;
			}
			else {
				if (spacing <= 450) {
					hc = 1.2e9 / Math.Pow(spacing, 3); //'450
				}
				else if (spacing <= 600) {
					hc = 1.9e9 / Math.Pow(spacing, 3);
				}
				else {
					hc = 2.7e9 / Math.Pow(spacing, 3);
				}
				//kN/mm3
				batten_spacing = 1200;
			}

			nc = (int)(len / batten_spacing) + 2;
			//kn/M
			wllu = g43(Ixx2, nc, hc) * (1.8 / L + 0.12 * spacing / 1000);
			//variable approximated between 1.8 and 1.2
			if (wllu < designITLists.ROOFLIVELOADLIMITER * spacing / 1000) {
				wllu = designITLists.ROOFLIVELOADLIMITER * spacing / 1000;
			}

			//calculate actual deflection of rafter with discrete restraints 
			Ixx2 = Math.Pow(len, 2) / 48 / ((Math.Pow(len, 2) / (48 * EIx)) + ((double)1 / (4 * GAw))) / Math.Pow(len, 3);
			PQ = g42(Ixx2, nc, hc) * 1.1;
			//kN
		}
		#endregion

		#region Span_and_battens_tension_edge_loaded_discrete_restraint_compression_edge_ibeam_continuous_span
		/// <summary>
		/// Span_and_battens_tension_edge_loaded_discrete_restraint_compression_edge_ibeam_continuous_span - sets Max_span, battens_required and returns Mcapacity_value for continuous spans
		/// </summary>
		internal static double Span_and_battens_tension_edge_loaded_discrete_restraint_compression_edge_ibeam_continuous_span(double wUDL, int NO_SECTIONS, calsavikCS_IbeamSection IBeam, double rho, double k1, calsavikCS_Product mg, double lequired, ref double Max_span, out int battens_required, double FlangeWidth, calsavikCS_Settings Settings) {
			// Max_span in metres is both the starting point and the result.
			int bmin = 0;
			double span = 0;
			double Mcapacity_value = 0;
			double K10 = 0;
			double length_section = Max_span * 1000;
			double Mactual = 0;
			bool flag = false;

			// Each span from the start value down in 100 mm steps is tried with 1 to 4 equal
			// segments, each capacity coming from
			// Mcapacity_singlespan_discrete_lateral_restraint_ibeam. Only two segments use K10
			// 5.5; the others use 3.1. The first span and segment count whose capacity exceeds the
			// demand ends both loops. For example, from 6 m, if two 3000 mm segments pass,
			// Max_span stays 6 and one batten is needed.
			for (span = length_section; span >= 100; span -= 100) {
				for (bmin = 1; bmin <= 4; bmin++) {
					double length_section2 = span / bmin;

					if (bmin == 1) {
						K10 = 3.1;
						Mcapacity_value = Mcapacity_singlespan_discrete_lateral_restraint_ibeam
							(NO_SECTIONS, IBeam, mg, rho, k1, length_section2, K10, FlangeWidth, Settings);
					}
					if (bmin == 2) {
						K10 = 5.5;
						Mcapacity_value = Mcapacity_singlespan_discrete_lateral_restraint_ibeam
							(NO_SECTIONS, IBeam, mg, rho, k1, length_section2, K10, FlangeWidth, Settings);
					}
					if (bmin == 3) {
						K10 = 3.1;
						Mcapacity_value = Mcapacity_singlespan_discrete_lateral_restraint_ibeam
							(NO_SECTIONS, IBeam, mg, rho, k1, length_section2, K10, FlangeWidth, Settings);
					}
					if (bmin == 4) {
						K10 = 3.1;
						Mcapacity_value = Mcapacity_singlespan_discrete_lateral_restraint_ibeam
							(NO_SECTIONS, IBeam, mg, rho, k1, length_section2, K10, FlangeWidth, Settings);
					}

					// The demand uses the 9/128·w·L² coefficient with span in metres, in place of
					// the single-span w·L²/8.
					Mactual = wUDL * Math.Pow(span / 1000, 2) * 9 / 128;

					if (Mcapacity_value > Mactual) {
						flag = true;

						break;
					}
				}

				if (flag) {
					break;
				}
			}

			// If nothing passes, span ends below 100 mm (starting from 4850 it ends at 50, so
			// Max_span is 0.05). bmin ends at 5 and is held to 4 below, giving 3 battens. The
			// returned capacity is then the last one evaluated.
			Max_span = span / 1000;
			if (bmin > 4) {
				bmin = 4;
			}

			battens_required = bmin - 1;

			return Mcapacity_value;
		}
		#endregion

		#region Span_and_battens_tension_edge_loaded_discrete_restraint_compression_edge_ibeam
		/// <summary>
		/// Span_and_battens_tension_edge_loaded_discrete_restraint_compression_edge_ibeam - sets Max_span, battens_required and returns Mcapacity_value for single spans
		/// </summary>
		internal static double Span_and_battens_tension_edge_loaded_discrete_restraint_compression_edge_ibeam(double wUDL, int NO_SECTIONS, double rho, double k1, calsavikCS_Product MG, calsavikCS_IbeamSection IBeam, double lequired, ref double Max_span, out int battens_required, double flangewidth, calsavikCS_Settings Settings) {
			// Same search as the continuous version above, except that the demand is w·L²/8.
			int bmin = 0;
			double span = 0;
			double Mcapacity_value = 0;
			double K10 = 0;
			double length_section = Max_span * 1000;
			double Mactual = 0;
			bool flag = false;

			for (span = length_section; span >= 100; span -= 100) {
				for (bmin = 1; bmin <= 4; bmin++) {
					double length_section2 = span / bmin;

					if (bmin == 1) {
						K10 = 3.1;
						Mcapacity_value = Mcapacity_singlespan_discrete_lateral_restraint_ibeam
							 (NO_SECTIONS, IBeam, MG, rho, k1, length_section2, K10, flangewidth, Settings);
					}
					if (bmin == 2) {
						K10 = 5.5;
						Mcapacity_value = Mcapacity_singlespan_discrete_lateral_restraint_ibeam
							(NO_SECTIONS, IBeam, MG, rho, k1, length_section2, K10, flangewidth, Settings);
					}
					if (bmin == 3) {
						K10 = 3.1;
						Mcapacity_value = Mcapacity_singlespan_discrete_lateral_restraint_ibeam
							 (NO_SECTIONS, IBeam, MG, rho, k1, length_section2, K10, flangewidth, Settings);
					}
					if (bmin == 4) {
						K10 = 3.1;
						Mcapacity_value = Mcapacity_singlespan_discrete_lateral_restraint_ibeam
							 (NO_SECTIONS, IBeam, MG, rho, k1, length_section2, K10, flangewidth, Settings);
					}

					Mactual = wUDL * Math.Pow(span / 1000, 2) / 8;

					if (Mcapacity_value > Mactual) {
						flag = true;

						break;
					}
				}

				if (flag) {
					break;
				}
			}

			Max_span = span / 1000;

			if (bmin > 4) {
				bmin = 4;
			}

			battens_required = bmin - 1;

			return Mcapacity_value;
		}
		#endregion

		#region AddRafterBearingNote


		/// <summary>
		/// AddRafterBearingNote - adds a bearing note based on EndBearing and IntermediateBearing
		/// </summary>
		internal static void AddRafterBearingNote(calsavikCS_SimpleCalcResults CalcResults, int EndBearing, int IntermediateBearing, calsavikCS_Product MG) {
			string strResult;
			strResult = "";

			// Both bearings are raised to the product minimums before being written into the note.
			if (EndBearing < MG.MinimumEndBearing) {
				EndBearing = MG.MinimumEndBearing;
			}

			strResult = "Minimum bearing - end supports, ";
			strResult = strResult + EndBearing + " mm";

			// An intermediate bearing of 0 or less leaves out the intermediate clause. For
			// example, end bearing 30 against a minimum of 45 gives "Minimum bearing - end
			// supports, 45 mm."
			if (IntermediateBearing > 0) {
				if (IntermediateBearing < MG.MinimumIntBearing) {
					IntermediateBearing = MG.MinimumIntBearing;
				}

				strResult = strResult + " - intermediate support/s, " + Convert.ToString(IntermediateBearing) + " mm.";
			}
			else {
				strResult += ".";
			}

			CalcResults.StoreNote(strResult);
		}
		#endregion

		#region No_fasteners_for_brackets_multinail
		/// <summary>
		/// No_fasteners_for_brackets_multinail - sets no_screws for various nail strengths related to the fastener type and joint groups
		/// </summary>
		internal static int No_fasteners_for_brackets_multinail(calsavikEnumCountry Country, int No_Sections, double k1, double CriticalReaction, calsavikEnumJointGroups JOINT_GROUP, calsavikEnumFastenerType Fastener_Type, calsavikEnumFastener Fastener, int ApplicationCategory) {
			double k15 = 0;
			double k7 = 0;
			double k11 = 0;
			double screw = 0;
			double no_screws = 0;
			double qk = 0;
			double K16 = 0;
			double K17 = 0;
			double k20 = 0;
			double k19 = 0;
			double F22seg = 0;
			double F22osb = 0;
			double F23seg = 0;
			double F23osb = 0;
			int no_screws_nz = 0;

			// The reduction factors k15 and k7 and the load factor k20 depend on country and,
			// outside New Zealand, on ApplicationCategory. GET_QK supplies the per-fastener values
			// for the joint group.
			if (Country == calsavikEnumCountry.NewZealand) {
				/////new zealand specific nail strengths
				k15 = 0.8;
				k7 = 0.8;

				GET_QK(Country, out F22seg, out F22osb, out F23seg, out F23osb, JOINT_GROUP);

				k20 = 1.25;

			}
			else {
				if (ApplicationCategory == 1) {
					k15 = 0.85;
					k7 = 0.85F;
				}
				else {
					k15 = 0.8F;
					k7 = 0.8F;
				}

				k20 = 1.2F;
				GET_QK(Country, out F22seg, out F22osb, out F23seg, out F23osb, JOINT_GROUP);
			}

			k11 = k1_for_connections(Country, k1);

			K16 = 1.0;
			K17 = 1;
			k19 = 1.0;
			no_screws_nz = 0;

			// The absolute value sizes uplift and downward reactions alike.
			CriticalReaction = Math.Abs(CriticalReaction);
			// Screws use F22seg with k7; 3.35 and 3.15 nails use F23seg with k15; 3.75 nails use
			// F23osb. A non-screw fastener matching none of these returns 0.
			if (Fastener_Type == calsavikEnumFastenerType.Screws) {
				no_screws_nz = 1;
				// A single fastener is tried first, then even counts from 2 to 50. With a
				// per-fastener value of 2.0 and a reaction of 5, counts 2 and 4 give 4 and 8, so
				// the result is 4.
				screw = k7 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F22seg / 1000;

				if (CriticalReaction < screw) {
					return no_screws_nz;
				}

				for (no_screws_nz = 2; no_screws_nz <= 50; no_screws_nz += 2) {
					screw = k7 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F22seg / 1000;
					if (CriticalReaction < screw) {
						break;
					}
				}

				// 999 signals that 50 fasteners were not enough.
				if (CriticalReaction > screw) {
					no_screws_nz = 999;
				}
			}
			else if (Fastener == calsavikEnumFastener.dia3_35Nail) {
				no_screws_nz = 1;
				qk = k15 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F23seg / 1000;
				if (CriticalReaction < qk) {
					return no_screws_nz;
				}

				for (no_screws_nz = 2; no_screws_nz <= 50; no_screws_nz += 2) {
					qk = k15 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F23seg / 1000;
					if (CriticalReaction < qk) {
						break;
					}
				}

				if (CriticalReaction > qk) {
					no_screws_nz = 999;
				}

			}
			else if (Fastener == calsavikEnumFastener.dia3_15Nail) {
				no_screws_nz = 1;
				no_screws = k15 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F23seg / 1000;

				if (CriticalReaction < no_screws) {
					return no_screws_nz;
				}

				for (no_screws_nz = 2; no_screws_nz <= 50; no_screws_nz += 2) {
					no_screws = k15 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F23seg / 1000;
					if (CriticalReaction < no_screws) {
						break;
					}
				}

				if (CriticalReaction > no_screws) {
					no_screws_nz = 999;
				}
			}
			else if (Fastener == calsavikEnumFastener.dia3_75Nail) {
				no_screws_nz = 1;

				no_screws = k15 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F23osb / 1000;

				if (CriticalReaction < no_screws) {
					return no_screws_nz;
				}

				for (no_screws_nz = 2; no_screws_nz <= 50; no_screws_nz += 2) {
					no_screws = k15 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F23osb / 1000;
					if (CriticalReaction < no_screws) {
						break;
					}
				}

				if (CriticalReaction > no_screws) {
					no_screws_nz = 999;
				}
			}
			return no_screws_nz;
		}
		#endregion

		#region No_fasteners_for_brackets
		/// <summary>
		/// No_fasteners_for_brackets - sets no_screws for various nail strengths according to fastener type
		/// </summary>
		internal static int No_fasteners_for_brackets(calsavikEnumCountry Country, int No_Sections, double k1, double CriticalReaction, calsavikEnumJointGroups JOINT_GROUP, calsavikEnumFastenerType Fastener_Type, calsavikEnumFastener Fastener, int ApplicationCategory) {
			double k15 = 0;
			double k7 = 0;
			double k11 = 0;
			double screw = 0;
			double no_screws = 0;
			double qk = 0;
			double K16 = 0;
			double K17 = 0;
			double k20 = 0;
			double k19 = 0;
			double F22seg = 0;
			double F22osb = 0;
			double F23seg = 0;
			double F23osb = 0;
			int no_screws_nz = 0;



			// Same factors as the multinail version; see the comments on k15 and the others below.
			if (Country == calsavikEnumCountry.NewZealand) {
				/////new zealand specific nail strengths
				k15 = 0.8;
				k7 = 0.8;

				GET_QK(Country, out F22seg, out F22osb, out F23seg, out F23osb, JOINT_GROUP);
			
				k20 = 1.25;
			}
			else {
				if (ApplicationCategory == 1) {
					k15 = 0.85;  // fasteners other strength reducition factor
					k7 = 0.85F;  // other strength reduction factor screws for trusses
				}
				else {
					k15 = 0.8F;  // fasteners other strength reducition factor
					k7 = 0.8F;   // other strength reduction factor screws for trusses
				}

				k20 = 1.2F;  // sustained load factor	
				GET_QK(Country, out F22seg, out F22osb, out F23seg, out F23osb, JOINT_GROUP);
			}

			k11 = k1_for_connections(Country, k1);

			K16 = 1.0;  // moisture factor
			K17 = 1;  // factor for thickness of material
			k19 = 1.0;   //creep factor
			no_screws_nz = 0;

			CriticalReaction = Math.Abs(CriticalReaction);
			if (Fastener_Type == calsavikEnumFastenerType.Screws) {
				// Unlike No_fasteners_for_brackets_multinail, there is no single-fastener step, so
				// the smallest count returned is 2. Otherwise the same even-count search and the
				// 999 result apply.
				for (no_screws_nz = 2; no_screws_nz <= 50; no_screws_nz += 2) {
					screw = k7 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F22seg / 1000;
					if (CriticalReaction < screw) {
						break;
					}
				}

				if (CriticalReaction > screw) {
					no_screws_nz = 999;
				}
			}
			else if (Fastener == calsavikEnumFastener.dia3_35Nail) {

				for (no_screws_nz = 2; no_screws_nz <= 50; no_screws_nz += 2) {
					qk = k15 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F23seg / 1000;
					if (CriticalReaction < qk) {
						break;
					}
				}

				if (CriticalReaction > qk) {
					no_screws_nz = 999;
				}
			}
			else if (Fastener == calsavikEnumFastener.dia3_15Nail) {
				for (no_screws_nz = 2; no_screws_nz <= 50; no_screws_nz += 2) {
					no_screws = k15 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F23seg / 1000;
					if (CriticalReaction < no_screws) {
						break;
					}
				}

				if (CriticalReaction > no_screws) {
					no_screws_nz = 999;
				}
			}
			else if (Fastener == calsavikEnumFastener.dia3_75Nail) {
				for (no_screws_nz = 2; no_screws_nz <= 50; no_screws_nz += 2) {

					no_screws = k15 * k11 * K16 * K17 * k20 * k19 * no_screws_nz * F23osb / 1000;
					if (CriticalReaction < no_screws) {
						break;
					}
				}

				if (CriticalReaction > no_screws) {
					no_screws_nz = 999;
				}
			}

			return no_screws_nz;
		}
		#endregion

    }
}
