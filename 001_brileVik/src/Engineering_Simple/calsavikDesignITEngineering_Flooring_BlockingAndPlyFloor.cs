/*
 * Checks timber floor members and writes one capacity result per section and count into the shared
 * AllCalcResults collection. SubABlockingLB2s works out the web buckling capacity of joist
 * blocking under dead, dead plus live and, when snow applies, dead plus snow loads. It tries a
 * first arrangement and then a second arrangement that uses the full effective depth. SubPLYfloor
 * filters the plywood section list down to the requested product and thickness, then runs
 * deflection checks and then bending and shear checks, keeping the lowest ratio as the governing
 * case. Both methods change Product.PHI on the product object they use, and both rethrow failures
 * as calsavikCS_Exception with a trace tag.
 */
using solsaFen.Parameters;
using solsaFen.Results;
using System;
using System.Linq;

namespace solsaFen.Engineering_Simple
{
    internal static partial class calsavikDesignITEngineering_Flooring
    {

        /// <summary>
        /// Builds one result per product section and per count j from 1 to GetSectionCount(I).
        /// CapacityRatio is the lowest capacity-to-load ratio of the arrangement checked last, and
        /// a ratio above 1 passes. Running in span-table mode is refused by throwing before any
        /// input is read.
        /// </summary>
        internal static void SubABlockingLB2s(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            if (designITParameters.CALSAVIKSpecialOptions.CALSAVIKOption_RunSpanTables)
            {
                // Thrown before the try block, so it reaches the caller as it is and is not
                // wrapped with a trace tag.
                throw new calsavikCS_ExceptionMessageOnly("Tables not implemented for this screen");
            }

            double JoistSpacing;
            double FirstFlw = 0;
            double Rlw;
            double WallLoad;
            double Ceiling;
            double FLerr;
            double Qlerr;

            double Uqlerr;

            double Wsh;
            double Wsv;
            double Wsr = 0;
            solsaFen.Parameters.calsavikCS_LiveLoad LL = null;
            string FloorLoad = "";

            // TryParse writes 0 into the out variable when the text is missing or not numeric, so
            // an absent parameter drops its load term instead of throwing.
            double.TryParse(designITParameters.ExtractParameter("JOIST_SPACING", true), out JoistSpacing);
            double.TryParse(designITParameters.ExtractParameter("FIRST_FLW", true), out FirstFlw);
            double.TryParse(designITParameters.ExtractParameter("RLW", true), out Rlw);
            WallLoad = designITParameters.ExtractWallParameter.WallLoad;
            double.TryParse(designITParameters.ExtractParameter("OPT_ROOF_MASS_CEILING", true), out Ceiling);
            double.TryParse(designITParameters.ExtractParameter("FLOORDL", true), out FLerr);
            FloorLoad = designITParameters.ExtractParameter("FLOORLL", true);
            // The live-load record named by FLOORLL supplies ShiL, ShiS and UDL for every load sum
            // below. This lookup runs outside the try block, so an exception here is not wrapped.
            LL = designITLists.VARIOUSLISTS.GetLiveLoadList(designITParameters.Country)[FloorLoad];

            calsavikCS_WindClass WindLoad = designITParameters.ExtractWindParameter;
            calsavikCS_SnowLoad SnowLoad = designITParameters.ExtractSnowParameter;
            calsavikCS_SimpleCalcResults CalcResult;
            // Country-specific load and duration factors shared by all three load combinations.
            solsaFen.Parameters.calsavikCS_Factors Factors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);

            double Deflection = 0;
            string DefledtionMessage = "";
            double Reaction = 0;
            bool Ridgidity_Ok = false;
            double ShiL = 0;
            double ShiS = 0;
            double load_above_joist = 0;
            double Ld = 0;
            double reactionLRIGHT_SNOW = 0;
            double reactionLRIGHT_SNOWOVERHANG = 0;
            string StrengthLower = "";
            double Strength = 0;
            double StrengthLoad = 0;

            double kc;
            double lbx;
            int I;
            double Q;
            bool first_Loop;
            bool first_Loop_OK;
            bool Strength_Ok;
            double[] lefs;

            double Kx;
            double Ky;
            double KbKt;
            double Wsg;
            double Wslg;
            double Wsvg;



            try
            {
                // Q is set to 0 here and not assigned again in this method, so each Q term in the
                // load sums below evaluates to 0.
                Q = 0;
                // One effective-length slot per product section; lefs_counter moves to the next
                // slot only after all counts of a section are done.
                lefs = new double[Product.SizeList().Count];
                first_Loop = true;


                double c;
                double d;
                I = 1;
                int lefs_counter = 0;

                foreach (calsavikCS_IbeamSection Beam in Product.SizeList())
                {
                    // j multiplies Beam.SelfWeight in both load sums, so j = 2 counts the member's
                    // self weight twice.
                    for(int j = 1; j <= designITParameters.GetSectionCount(I); j++)
                    {
                        // A fresh result per section and count; it is added to AllCalcResults
                        // after the two-pass loop below.
                        CalcResult = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, calsavikEnumSpanType.Single, j, Product, Beam);
                        // Reset for each count, so every count starts again from the first
                        // arrangement.
                        first_Loop = true;
                        first_Loop_OK = true;
                        Strength_Ok = false;
                        ShiL = LL.ShiL;
                        ShiS = LL.ShiS;
                        // Runs at most two passes: the first arrangement, then the second if the
                        // first fails. It exits on a pass or on a second failure.
                        while (true)
                        {
                            if (first_Loop)
                            {
                                // First arrangement: the effective length is the effective depth
                                // less 2 * 37. For DepthEffective 240 that gives lefs = 166, with
                                // c = 9.
                                d = 37;
                                c = 9;
                                lefs[lefs_counter] = Beam.DepthEffective - 2 * d;
                            }
                            else
                            {
                                // Second arrangement: the full effective depth is used, with c =
                                // 17 for Australia and 25 for every other country.
                                if (designITParameters.Country == calsavikEnumCountry.Australia)
                                {
                                    c = 17;
                                    lefs[lefs_counter] = Beam.DepthEffective;
                                }
                                else
                                {
                                    c = 25;
                                    lefs[lefs_counter] = Beam.DepthEffective;
                                }
                            }

                            // Set true on every pass and not cleared anywhere below, so the stored
                            // Rigidity_Ok is true and StiffnessIndicator stays empty.
                            Ridgidity_Ok = true;
                            // Picks the load sum by which inputs are present. If Rlw is 0 (even
                            // when FirstFlw is also 0), the first-floor load and one wall load are
                            // used. If only FirstFlw is 0, the ceiling term replaces it. If both
                            // are non-zero, both are used with two wall loads. Example with FLerr
                            // 50, FirstFlw 4, ShiL 0.4, UDL 1.5, WallLoad 2, j 1, SelfWeight 0.05:
                            // 2 + 0.4 + 2.4 + 2 + 0.05 = 6.85.
                            if (Rlw == 0)
                            {
                                Deflection = FLerr / 100 * Q + 0.025 * (Math.Pow(Q, 2)) + ShiL * LL.UDL * Q +
                                    (FLerr / 100 * FirstFlw + 0.025 * (Math.Pow(FirstFlw, 2)) + ShiL * LL.UDL * FirstFlw) + WallLoad +
                                     j * Beam.SelfWeight;
                            }
                            else if (FirstFlw == 0)
                            {
                                Deflection = FLerr / 100 * Q + 0.025 * (Math.Pow(Q, 2)) + ShiL * LL.UDL * Q + WallLoad + j * Beam.SelfWeight + Ceiling / 100 * Rlw;
                            }
                            else
                            {
                                Deflection = FLerr / 100 * Q + 0.025 * (Math.Pow(Q, 2)) + ShiL * LL.UDL * Q + (FLerr / 100 * FirstFlw + 0.025 * (Math.Pow(FirstFlw, 2)) + ShiL * LL.UDL * FirstFlw) + 2 * WallLoad + j * Beam.SelfWeight + Ceiling / 100 * Rlw;
                            }

                            // Same three cases as above but without the ShiL live terms. The same
                            // inputs give 2 + 0.4 + 2 + 0.05 = 4.45.
                            if (Rlw == 0)
                            {
                                Reaction = FLerr / 100 * Q + 0.025 * (Math.Pow(Q, 2)) + (FLerr / 100 * FirstFlw + 0.025 * (Math.Pow(FirstFlw, 2))) + WallLoad + j * Beam.SelfWeight;
                            }
                            else if (FirstFlw == 0)
                            {
                                Reaction = FLerr / 100 * Q + 0.025 * (Math.Pow(Q, 2)) + WallLoad + j * Beam.SelfWeight + Ceiling / 100 * Rlw;
                            }
                            else
                            {
                                Reaction = FLerr / 100 * Q + 0.025 * (Math.Pow(Q, 2)) + (FLerr / 100 * FirstFlw + 0.025 * (Math.Pow(FirstFlw, 2))) + 2 * WallLoad + j * Beam.SelfWeight + Ceiling / 100 * Rlw;
                            }




                            // With Q at 0 and FirstFlw 0 or more, the else branch is taken: Ld = 0
                            // and Uqlerr = UDL * FirstFlw. For UDL 1.5 and FirstFlw 4 that makes
                            // Qlerr = 6.
                            if (Q > FirstFlw)
                            {
                                Ld = LL.UDL * Q;
                                Uqlerr = 0.5 * LL.UDL * FirstFlw;
                            }
                            else
                            {
                                Ld = 0.5 * LL.UDL * Q;
                                Uqlerr = LL.UDL * FirstFlw;
                            }

                            Qlerr = Ld + Uqlerr;

                            // The first arrangement scales the load by spacing over clear gap.
                            // Spacing 450 with breadth 45 gives lbx = 450 / 405 ≈ 1.11. The second
                            // arrangement uses no scaling.
                            if (first_Loop)
                            {
                                load_above_joist = JoistSpacing - Beam.BreadthEffective;
                                lbx = JoistSpacing / load_above_joist;
                            }
                            else
                            {
                                lbx = 1;
                            }

                            double SnowLoadError = 0;
                            // Snow terms are set only when a serviceability ground snow load
                            // exists. Because Wsv is 1, the squared factors reduce to Wsh squared.
                            if (SnowLoad.Ground_SnowLoad_Serviceability > 0)
                            {
                                Wsh = modFunctions.Snow_shape_factor(0.7);
                                Wsv = 1;
                                Wsr = SnowLoad.Ground_SnowLoad_Strength * Wsh * Wsv;
                                SnowLoadError = SnowLoad.Ground_SnowLoad_Overhang_Strength * Math.Pow(Wsh, 2) * Math.Pow(Wsv, 2);
                            }

                            // Chooses the capacity factor from a size measure: spacing in metres
                            // times twice the summed widths. For 450 mm spacing, FirstFlw 4 and
                            // Rlw 6: 0.45 * 10 * 2 = 9, which is below 25, so PHI1 is used. This
                            // writes to the shared Product.
                            if (((JoistSpacing / 1000) * (Q + FirstFlw + Rlw) * 2) < 25)
                            {
                                Product.PHI = Product.PHI1;
                            }
                            else
                            {
                                Product.PHI = Product.PHI2;
                            }

                            // Dead-load-only case: the factored Deflection sum is the load, Ky is
                            // 0 and the column factor kc follows from it.
                            Wsg = Factors.DL_ONLY_FACTOR * Deflection;

                            Kx = Factors.DL_DURATIONFACTOR;

                            Ky = 0;
                            KbKt = Wsg;
                            kc = modFunctions.rhoCALC_column(2, Ky, KbKt, Product.EPly, Product.FCPly);

                            // Ratio of web buckling capacity to the scaled factored load; this
                            // first ratio is the starting value for the governing minimum.
                            Strength = modFunctions.Web_buckling_continuous_ibeam_blocking(Kx, Wsg, Product, lefs[lefs_counter], c, Beam, kc, designITParameters.Settings) / (lbx * Wsg);
                            StrengthLower = "Dead load";

                            // Combined case. With factors of 1.2 and 1.5 and the numbers above:
                            // 1.2 * 4.45 + 1.5 * 6 = 14.34.
                            Wslg = (Factors.DL_COMBINED_DOWN_FACTOR * Reaction) + (Factors.Q_LOAD_FACTOR * Qlerr);

                            // Each load case takes its own duration factor Kx and its own kc
                            // before the capacity call.
                            Kx = Factors.DLANDLL_FLOOR_DURATION_FACTOR;

                            Ky = Factors.Q_LOAD_FACTOR * Qlerr;
                            KbKt = Wslg;
                            kc = modFunctions.rhoCALC_column(2, Ky, KbKt, Product.EPly, Product.FCPly);

                            StrengthLoad = modFunctions.Web_buckling_continuous_ibeam_blocking(Kx, Wsg, Product, lefs[lefs_counter], c, Beam, kc, designITParameters.Settings) / (lbx * Wslg);

                            // The lower ratio governs, and StrengthLower records which combination
                            // produced it.
                            if (StrengthLoad < Strength)
                            {
                                StrengthLower = "Dead and live load";
                                Strength = StrengthLoad;
                            }

                            // The snow combination is checked only when a roof width and a
                            // positive snow load both exist. It adds the roof snow reaction Wsr *
                            // Rlw plus the overhang term, and this ratio is not divided by lbx.
                            if (Wsr > 0 && Rlw > 0)
                            {
                                reactionLRIGHT_SNOW = Wsr * Rlw;

                                reactionLRIGHT_SNOWOVERHANG = reactionLRIGHT_SNOW + SnowLoadError;

                                Wsvg = (Factors.DL_COMBINED_DOWN_FACTOR * Reaction) + reactionLRIGHT_SNOWOVERHANG + (Factors.Q_LOAD_FACTOR_SNOW * Qlerr);

                                // The duration factor for this case depends on whether the site is
                                // flagged sub-alpine.
                                if (SnowLoad.SubAlpine == true)
                                {
                                    Kx = Factors.DL_AND_SNOW_DURATION_FACTOR_SUBALPINE;
                                }
                                else
                                {
                                    Kx = Factors.DL_AND_SNOW_DURATION_FACTOR_ALPINE;
                                }

                                Ky = reactionLRIGHT_SNOWOVERHANG + Factors.Q_LOAD_FACTOR_SNOW * Qlerr;
                                KbKt = Wsvg;

                                // This kc call takes different material inputs from the two above
                                // (Product.J2.DeadLoad and Product.E.X).
                                kc = modFunctions.rhoCALC_column(Product.J2.DeadLoad, Ky, KbKt, Product.E.X, Product.FCPly);

                                StrengthLoad = modFunctions.Web_buckling_continuous_ibeam_blocking(Kx, Wsg, Product, lefs[lefs_counter], c, Beam, kc, designITParameters.Settings) / Wsvg;
                                if (StrengthLoad < Strength)
                                {
                                    StrengthLower = "Dead and snow load";
                                    Strength = StrengthLoad;
                                }
                            }

                            // Passes only when the ratio is strictly above 1; a ratio of exactly 1
                            // falls through to the second arrangement or to failure.
                            if (Strength > 1)
                            {
                                if (first_Loop)
                                {
                                    CalcResult.StoreNote("ID=DETAILF18");
                                }
                                else
                                {
                                    CalcResult.StoreNote("'Rimboard' or boundary joist to be same depth as joists.");
                                }
                                Strength_Ok = true;
                                break;
                            }
                            else
                            {
                                // A first failure switches to the second arrangement and loops
                                // again. A failure there ends the loop with Strength_Ok still
                                // false.
                                if (first_Loop && first_Loop_OK)
                                {
                                    first_Loop = false;
                                    first_Loop_OK = false;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }

                        // The failure note depends on first_Loop, which shows the arrangement that
                        // was checked last.
                        if (!Strength_Ok)
                        {
                            if (first_Loop)
                            {
                                if (designITParameters.Country == calsavikEnumCountry.NewZealand)
                                {
                                    CalcResult.StoreNote( "Continuous hyJOIST " + Beam.DisplayName + "blocking is not adequate to support the downwards loads.  Contact" + calsavikCS_GlobalProcedures.TradingName(designITParameters, designITParameters.Country) + " for further advice.");
                                }
                                else
                                {
                                    CalcResult.StoreNote( "Continuous hyJOIST " + Beam.DisplayName + "blocking is not adequate to support the downwards loads.  Contact" + calsavikCS_GlobalProcedures.TradingName(designITParameters, designITParameters.Country) + " for further advice.");
                                }
                            }
                            else if (designITParameters.Country == calsavikEnumCountry.NewZealand)
                            {
                                CalcResult.StoreNote("'Rimboard' is not adequate to support the downwards loads.  Contact" + calsavikCS_GlobalProcedures.TradingName(designITParameters, designITParameters.Country) + " for further advice.");
                            }
                            else
                            {
                                CalcResult.StoreNote( "'Rimboard' is not adequate to support the downwards loads.  Contact" + calsavikCS_GlobalProcedures.TradingName(designITParameters, designITParameters.Country) + " for further advice.");
                            }
                        }


                        //'--------recording results-----------------------------------------------
                        CalcResult.CapacityRatio = Strength;
                        // The result keeps the values of the last pass run, even when that pass
                        // failed.
                        CalcResult.Rigidity_Ok = Ridgidity_Ok;
                        CalcResult.StrengthIndicator = StrengthLower;
                        CalcResult.StiffnessIndicator = DefledtionMessage;
                        AllCalcResults.Add(CalcResult);

                        // Glulam settings are copied onto the result only for glulam products.
                        if (Product.IsGlulam() == true)
                        {
                            CalcResult.GLTAAMode = designITParameters.Settings.GLTAAMode;
                            CalcResult.GLTAAServiceClass = designITParameters.Settings.GLTAAServiceClass;
                        }
                    }
                    // Advanced once per section, outside the count loop, which keeps lefs aligned
                    // with Product.SizeList().
                    lefs_counter++;
                }
            }
            catch (calsavikCS_Exception ex)
            {
                // calsavik exceptions are rethrown with a trace tag added; any other exception is
                // wrapped in a new calsavikCS_Exception.
                throw ex.AddTrace("SourceNameRequired");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }


        /// <summary>
        /// Checks plywood flooring as a continuous span. For each matching plywood section and
        /// count, it runs three deflection checks and then eight strength checks, each producing a
        /// capacity-to-demand ratio. The lowest ratio becomes CapacityRatio, and Rigidity_Ok is
        /// true only if every deflection ratio is at least 1.
        /// </summary>
        internal static void SubPLYfloor(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {

            int Width;
            int Thickness;
            double DeadLoad;
            string LiveLoadName;
            solsaFen.Parameters.calsavikCS_LiveLoad LiveLoad;
            string PLYPRODUCT;
            string DefledtionMessage = "";

            // int.TryParse gives 0 for empty or non-integer text; a value such as "450.5" also
            // becomes 0.
            int.TryParse(designITParameters.ExtractParameter("SPACING", true), out Width);
            // A Thickness of 0 (also the result of a failed parse) accepts every plywood thickness
            // in the filter below.
            int.TryParse(designITParameters.ExtractParameter("PLYTHICK", true), out Thickness);
            double.TryParse(designITParameters.ExtractParameter("COMM_DEAD_LOAD", true), out DeadLoad);

            LiveLoadName = designITParameters.ExtractParameter("COMM_LIVE_LOAD", true);
            // Resolved outside the try block, so a failed lookup is not wrapped with the trace
            // tag.
            LiveLoad = designITLists.VARIOUSLISTS.GetLiveLoadList(designITParameters.Country)[LiveLoadName];

            PLYPRODUCT = designITParameters.ExtractParameter("PLYPRODUCT", true);

            //'---deflection-----------------------------------------
            double TotalDeflection = 0;
            double CalculatedDeflection = 0;
            double PointDeflection = 0;
            double defl_load;
            double ver_load;
            double Deflection;
            double runs;
            double Ridgidity = 0;
            double Ridgidity_round;
            bool Ridgidity_Ok;
            double Iy;
            double shiL;
            double ShiS;
            double ShiSConcentrated;
            double ShiLpoint;
            string StrengthLower = "";
            double definite_limit = 0;
            //'---end deflection--------------------------------------



            //'-----strength moment-------------------------------------
            //'dead load only
            double Wsg;
            double Kx;
            double Fb;
            double MFg;
            double MxPoint;

            //'dead and live load
            double Wslg;
            double MslgU;

            double MslrU;
            double Msp1;

            double Msp2;
            double Positive;
            double L_DLONLY_shear = 0;
            double WD;
            //'
            //'dead and live load on one span only
            double L_DLandLL_shear = 0;
            double reactionA;
            double Po;

            double L_DLandLL_point_shear = 0;
            double L_Shear_span = 0;
            double Strength2;
            long loop;
            //'----------------------------------------------------
            //'nested loop for divide thickness collection
            Iy = 0;
            ShiS = 0;
            ShiSConcentrated = 0;
            shiL = 0;
            int loop_current = 0;

            // Live-load combination factors are read once and reused for every section and count.
            shiL = LiveLoad.ShiL;
            ShiS = LiveLoad.ShiS;
            ShiSConcentrated = LiveLoad.ShiSConcentrated;

            try
            {
                // Builds a comma-separated trace of inputs and intermediate values, appended at
                // each step of every pass.
                string message = "Commercial flooring results";

                message += ",Flooring product=" + PLYPRODUCT;
                message += ",Ply thickness=" + Convert.ToString(Thickness);
                message += ",Live load=" + LiveLoad.ToString();
                message += ",Live load ShiSConcentrated=" + LiveLoad.ShiSConcentrated;
                message += ",Dead load=" + DeadLoad.ToString();

                // Supplies the span and limit values for the dead-load, live-load and point-load
                // deflection checks.
                solsaFen.Parameters.calsavikLimit obj_limit = solsaFen.Parameters.calsavikLimitCollection.GetLimitObject(designITParameters, solsaFen.Parameters.calsavikLimitCollection.calsavikEnum_LimitName.PlyFloor, Product);

                loop_current = 1;


                int loop_limit = 1;
                loop = 1;

                // The plywood section list for the country and region; only some of these pass the
                // filter below.
                calsavikColl_Sections PlyWoodSections = designITLists.VARIOUSLISTS.GetPlyWoodSections( designITParameters.Country,designITParameters.Region);
                solsaFen.Parameters.calsavikCS_Factors Factor = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);

                // the plywood of the product designed, in the stress grade picked (PLYPRODUCT)
                string ProductId = Product.ProductId;
                foreach (calsavikCS_PlywoodSection PlyInfo in PlyWoodSections)
                {
                    // Product now refers to the product looked up for this section, so the PHI
                    // assignment further down changes that object.
                    Product = designITParameters.ProductCollection.ItemByIDorDescription(PlyInfo.ProductId, true);

                    int kk = loop_current;
                    // A section is used only if its thickness matches (or Thickness is 0), its
                    // product id equals the original product id, and that id equals "PLY" +
                    // PLYPRODUCT. For example, PLYPRODUCT "F11" needs id "PLYF11".
                    if (((Thickness >0 && PlyInfo.Thickness == Thickness) || Thickness == 0) && PlyInfo.ProductId == ProductId && ProductId == "PLY" + PLYPRODUCT)
                    {


                        // With runs at 1, and loop reset to 1 for each count, the while body runs
                        // exactly once per count.
                        runs = 1;
                        for (var j = kk; j <= designITParameters.GetSectionCount(loop_current); j++)
                        {
                            // One result per count j; j multiplies the section self weight in
                            // every load sum below.
                            calsavikCS_SimpleCalcResults CalcResult = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, calsavikEnumSpanType.Single, j, Product, PlyInfo);




                            //'-------Deflection material group loops------------

                            Ridgidity_Ok = false;

                            // Tracks the lowest rigidity ratio across the three deflection checks,
                            // starting from 100.
                            Ridgidity_round = 100;
                            loop = 1;

                            while (loop <= runs)
                            {
                                message += ",Material group=" + Product.ProductDescription;

                                Iy = Product.J2.DeadLoad;

                                // Replaces the value just read with the J2 factor for this section
                                // thickness.
                                Iy = modFunctions.DetermineJ2DeadLoad( designITParameters, Product, PlyInfo.Thickness,designITParameters.Settings);

                                //'serviceability
                                //' dead and live load
                                message += ",Serviceability Dead and Live Load";
                                // Serviceability loads. With DeadLoad 50, shiL 0.4, UDL 3, j 1,
                                // SelfWeight 0.1: defl_load = 0.0005 + 0.0012 + 0.0001 = 0.0018,
                                // and ver_load = 0.0004 + 0.0012 + 0.0001 = 0.0017.
                                defl_load = DeadLoad / 100.0 / 1000 + shiL * LiveLoad.UDL / 1000 + j * PlyInfo.SelfWeight / 1000;
                                ver_load = 0.0004 + shiL * LiveLoad.UDL / 1000 + j * PlyInfo.SelfWeight / 1000;

                                message += ",   wDLS=" + defl_load.ToString();
                                message += ",   wDLS2=" + ver_load.ToString();
                                // DeadLoad above 41 switches to the routine that takes a different
                                // load on each span and can change ver_load by ref. A DeadLoad of
                                // 41 or less uses the uniform routine. Width is passed here in
                                // thousandths.
                                if (DeadLoad - 40 > 1)
                                {
                                    modFunctions.UDL_continuous_SPAN_deflection_different_load_on_each_span_plywood(defl_load, ref ver_load, Product, j, PlyInfo.IX, Iy, obj_limit.Span_On_DL, obj_limit.Definite_Limit_DL, ref TotalDeflection, loop_limit, Width / 1000.0, ref Ridgidity, ref definite_limit, ref CalculatedDeflection);
                                }
                                else
                                {
                                    modFunctions.UDL_continuous_SPAN_deflection_plywood(defl_load, Product, j, PlyInfo.IX, Iy, obj_limit.Span_On_DL, obj_limit.Definite_Limit_DL, ref TotalDeflection, loop_limit, Width / 1000.0, ref Ridgidity, ref definite_limit, ref CalculatedDeflection);

                                }
                                // The first deflection result is the starting point; the later
                                // checks replace Deflection and DefledtionMessage only when their
                                // value is smaller.
                                Deflection = TotalDeflection;
                                DefledtionMessage = "D_L_Deflection";
                                // Each check appends its own load case holding the limit, the
                                // calculated deflection and the ratio, so the result keeps every
                                // check and not just the governing one.
                                CalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.DeadLoadDeflection1, calsavikEnumLoadCaseEquation.DeadLoadInclFloor1, definite_limit, CalculatedDeflection, Ridgidity));
                                message += ",   Deflection_limit_for_calculation=" + Convert.ToString(definite_limit);
                                message += ",   Calculated_deflection=" + Convert.ToString(CalculatedDeflection);
                                message += ",   ridgidity_ratio=" + Convert.ToString(Ridgidity);
                                Ridgidity_round = Ridgidity;
                                // A ratio of 1 or more passes this first check.
                                if (1 <= Ridgidity)
                                {
                                    Ridgidity_Ok = true;
                                }
                                else
                                {
                                    Ridgidity_Ok = false;
                                }
                                Iy = 1;
                                // Iy is reset to 1 and then recomputed with the J2-and-J6 factor,
                                // which the live-load and point-load checks use.
                                Iy = modFunctions.DetermineJ2incJ6( Product, Iy,designITParameters.Settings);

                                // A minimum applies to the live serviceability load. ShiS 0.7 with
                                // UDL 1.5 gives 0.00105, which is raised to 0.0015.
                                ver_load = ShiS * LiveLoad.UDL / 1000;
                                if (ver_load < 0.0015)
                                {
                                    ver_load = 0.0015;
                                }
                                message += ",Serviceability (Q_UDL) both spans loaded, 1 span half loaded";
                                // This routine receives Width unscaled, unlike the two routines
                                // above.
                                modFunctions.UDL_continuous_SPAN_deflection_half_load_on_second_span_plywood(ver_load, Product, j, PlyInfo.IX, Iy, obj_limit.Span_On_LL, obj_limit.Definite_Limit_LL, ref TotalDeflection, loop_limit, Width, ref Ridgidity, ref definite_limit, ref CalculatedDeflection);
                                CalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection3, calsavikEnumLoadCaseEquation.LiveLoadUniform3, definite_limit, CalculatedDeflection, Ridgidity));
                                message += ",   Deflection_limit_for_calculation=" + Convert.ToString(definite_limit);
                                message += ",   Calculated_deflection=" + Convert.ToString(CalculatedDeflection);
                                message += ",   ridgidity_ratio=" + Convert.ToString(Ridgidity);

                                // MFg here only holds the live-load deflection for the comparison
                                // below.
                                MFg = TotalDeflection;
                                if (MFg < Deflection)
                                {
                                    Deflection = MFg;
                                    DefledtionMessage = "LL_Deflection - UDL";
                                }

                                if (Ridgidity < Ridgidity_round)
                                {
                                    Ridgidity_round = Ridgidity;
                                }
                                // Rigidity stays OK only while this ratio and every earlier one
                                // are at least 1.
                                if (1 <= Ridgidity && Ridgidity_Ok != false)
                                {
                                    Ridgidity_Ok = true;
                                }
                                else
                                {
                                    Ridgidity_Ok = false;
                                }

                                //'single point load check

                                message += ",Point load check continuous span (Q_conc), 1 span loaded";
                                // The point load is spread over the section load width.
                                // ShiSConcentrated 0.7, PointLoad 1.8 and LoadWidth 300 give 0.7 *
                                // 1.8 * 1000 / 300 = 4.2.
                                modFunctions.point_load_Deflection_plywood(Product, PlyInfo.IX, obj_limit.Span_On_LLPoint, obj_limit.Definite_Limit_LLPoint, ShiSConcentrated * LiveLoad.PointLoad * 1000 / PlyInfo.LoadWidth, Width, Width, ref Ridgidity, ref PointDeflection, loop_limit, Iy, j, ref definite_limit, ref CalculatedDeflection);

                                // Smaller deflection results here are used as the governing
                                // stiffness value, and the message is relabelled to match.
                                if (PointDeflection < Deflection)
                                {
                                    //take deflection at point load check
                                    Deflection = PointDeflection;
                                    DefledtionMessage = "Concentrated point load serviceability";
                                }
                                CalcResult.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection4, calsavikEnumLoadCaseEquation.LiveLoadUniform3, definite_limit, CalculatedDeflection, Ridgidity));
                                message += ",   Deflection_limit_for_calculation=" + Convert.ToString(definite_limit);
                                message += ",   Calculated_deflection=" + Convert.ToString(CalculatedDeflection);
                                message += ",   ridgidity_ratio=" + Convert.ToString(Ridgidity);
                                //'End Deflection==================
                                //'Strength
                                if (Ridgidity < Ridgidity_round)
                                {
                                    Ridgidity_round = Ridgidity;
                                }
                                // Same all-must-pass rule, now including the point-load ratio.
                                if (1 <= Ridgidity && Ridgidity_Ok != false)
                                {
                                    Ridgidity_Ok = true;
                                }
                                else
                                {
                                    Ridgidity_Ok = false;
                                }

                                //'==========STRENGTH BM========================
                                //'dead load moment capacity continous span
                                Deflection /= 1000;
                                Iy = 1;
                                // Strength loads are unfactored here and carry no shiL; the load
                                // factors are applied in each combination below.
                                defl_load = (DeadLoad / 100.0 / 1000.0 + j * PlyInfo.SelfWeight / 1000.0);
                                ver_load = LiveLoad.UDL / 1000.0;
                                ShiLpoint = LiveLoad.PointLoad * 1000 / PlyInfo.LoadWidth;
                                message += ",Strength";

                                message += ",   wDLU=" + Convert.ToString(defl_load);
                                message += ",   wllu=" + Convert.ToString(ver_load);
                                message += ",   PQ=" + Convert.ToString(ShiLpoint);

                                // The capacity factor switches to PHI2 when PointLoad exceeds 1.8
                                // or UDL exceeds 2.0, and to PHI1 otherwise.
                                if (LiveLoad.PointLoad > 1.8 || LiveLoad.UDL > 2.0)
                                {
                                    Product.PHI = Product.PHI2;
                                }
                                else
                                {
                                    Product.PHI = Product.PHI1;
                                }
                                message += ",Dead load moment - negative (1.35G) both spans fully loaded";
                                // Internal-support moment of a two-span beam under uniform load, w
                                // L² / 8.
                                Wsg = Factor.DL_ONLY_FACTOR * defl_load;
                                MxPoint = Wsg * Math.Pow(Width, 2) / 8.0;
                                Kx = Factor.DL_DURATIONFACTOR;

                                // Each moment check recomputes capacity with its own duration
                                // factor Kx, for count j and section modulus ZX.
                                Fb = modFunctions.Mcapacity_plywood(j, Kx, PlyInfo.ZX, Product, PlyInfo);
                                message += ",   wDLonlyU=" + Convert.ToString(Wsg);
                                message += ",   MDLonly=" + Convert.ToString(MxPoint);
                                message += ",   k1=" + Convert.ToString(Kx);
                                message += ",   Mcapacity_negative=" + Convert.ToString(Fb);

                                // The first ratio sets Strength2. Each later check replaces it,
                                // and its label, only when that check gives a lower ratio.
                                Strength2 = Fb / MxPoint;
                                //'lower strength?
                                StrengthLower = "Dead load moment at internal support";

                                //POSITIVE BM

                                message += ",Dead load moment - positive (1.35G) both spans fully loaded";
                                Wsg = Factor.DL_ONLY_FACTOR * defl_load;
                                // Largest span moment of a two-span beam under uniform load, 9 w
                                // L² / 128.
                                MxPoint = 9 * Wsg * Math.Pow(Width, 2) / 128;
                                Kx = Factor.DL_DURATIONFACTOR;

                                Fb = modFunctions.Mcapacity_plywood(j, Kx, PlyInfo.ZX, Product, PlyInfo);
                                message += ",   wDLonlyU=" + Convert.ToString(Wsg);
                                message += ",   MDLonly" + Convert.ToString(MxPoint);
                                message += ",   k1=" + Convert.ToString(Kx);
                                message += ",   Mcapacity_positive=" + Convert.ToString(Fb);

                                Positive = Fb / MxPoint;

                                if (Positive < Strength2)
                                {
                                    StrengthLower = "Positive dead load bending moment";
                                    //'lower strength?
                                    Strength2 = Positive;
                                }

                                //THE 1.2 plus 1.5 etc****************************

                                message += ",Dead and live load moment - both spans fully loaded (1.2G AND 1.5Q) both spans fully loaded";
                                // Both spans carry factored dead and live load; the moments use
                                // the same L² / 8 and 9 L² / 128 coefficients as the dead-load
                                // checks.
                                Wslg = Factor.DL_COMBINED_DOWN_FACTOR * defl_load + Factor.Q_LOAD_FACTOR * ver_load;
                                MslgU = Wslg * Math.Pow(Width, 2) / 8;
                                Kx = Factor.DLANDLL_FLOOR_DURATION_FACTOR;

                                Fb = modFunctions.Mcapacity_plywood(j, Kx, PlyInfo.ZX, Product, PlyInfo);
                                message += ",   wDLandLLU=" + Convert.ToString(Wslg);
                                message += ",   MDLandLL=" + Convert.ToString(MslgU);
                                message += ",   k1=" + Convert.ToString(Kx);
                                message += ",   Mcapacity_negative=" + Convert.ToString(Fb);

                                Positive = Fb / MslgU;

                                if (Positive < Strength2)
                                {
                                    //'lower strength?
                                    StrengthLower = "Dead and live load moment at internal support";
                                    Strength2 = Positive;
                                }

                                message += ",Dead and live load moment - both spans fully loaded (1.2G AND 1.5Q) both spans fully loaded";
                                Wslg = Factor.DL_COMBINED_DOWN_FACTOR * defl_load + Factor.Q_LOAD_FACTOR * ver_load;
                                MslgU = 9 * Wslg * Math.Pow(Width, 2) / 128;
                                Kx = Factor.DLANDLL_FLOOR_DURATION_FACTOR;

                                Fb = modFunctions.Mcapacity_plywood(j, Kx, PlyInfo.ZX, Product, PlyInfo);
                                message += ",   wDLandLLU=" + Convert.ToString(Wslg);
                                message += ",   MDLandLL=" + Convert.ToString(MslgU);
                                message += ",   k1=" + Convert.ToString(Kx);
                                message += ",   Mcapacity_positive=" + Convert.ToString(Fb);

                                Positive = Fb / MslgU;
                                if (Positive < Strength2)
                                {
                                    //lower strength?
                                    StrengthLower = "Positive dead load bending moment";
                                    Strength2 = Positive;
                                }

                                //DEAD AND LIVE REACTION *****************************

                                message += ",Dead and live load moment - both spans fully loaded (1.2G AND 1.5Q) one span fully loaded";
                                Wslg = Factor.DL_COMBINED_DOWN_FACTOR * defl_load + Factor.Q_LOAD_FACTOR * ver_load;

                                // Pattern loading: one span carries the full factored load and the
                                // other only the low-factor dead load WD. The internal-support
                                // moment is (Wslg + WD) L² / 16.
                                WD = Factor.DL_LOW_LOAD_FACTOR * defl_load;
                                MslrU = (Wslg + WD) * Math.Pow(Width, 2) / 16;
                                Kx = Factor.DLANDLL_FLOOR_DURATION_FACTOR;

                                Fb = modFunctions.Mcapacity_plywood(j, Kx, PlyInfo.ZX, Product, PlyInfo);
                                message += ",   wDLandLLU=" + Convert.ToString(Wslg);
                                message += ",   WDL=" + Convert.ToString(WD);
                                message += ",   MDLandLL=" + Convert.ToString(MslrU);
                                message += ",   k1=" + Convert.ToString(Kx);
                                message += ",   Mcapacity_negative=" + Convert.ToString(Fb);

                                Positive = Fb / MslrU;
                                if (Positive < Strength2)
                                {
                                    //lower strength?
                                    StrengthLower = "Dead and live load moment at internal support";
                                    Strength2 = Positive;
                                }
                                message += ",Dead and live load moment - both spans fully loaded (1.2G AND 1.5Q) one span fully loaded";
                                // End reaction of the fully loaded span: w L / 2 less the support
                                // moment divided by L. Its peak span moment is R² / (2 w). Example
                                // with Wslg 0.005, WD 0.0018, L 600: R = 1.5 − 0.255 = 1.245 and M
                                // = 1.550 / 0.01 ≈ 155.
                                reactionA = -(WD + Wslg) * Width / 16 + Wslg * Width / 2;

                                MslrU = Math.Pow(reactionA, 2) / (2 * Wslg);
                                Kx = Factor.DLANDLL_FLOOR_DURATION_FACTOR;

                                Fb = modFunctions.Mcapacity_plywood(j, Kx, PlyInfo.ZX, Product, PlyInfo);
                                message += ",   reactionA=" + Convert.ToString(reactionA);
                                message += ",   MDLandLL=" + Convert.ToString(MslrU);
                                message += ",   k1=" + Convert.ToString(Kx);
                                message += ",   Mcapacity_positive=" + Convert.ToString(Fb);
                                Positive = Fb / MslrU;

                                if (Positive < Strength2)
                                {
                                    //'lower strength?
                                    StrengthLower = "Positive dead load bending moment";
                                    Strength2 = Positive;
                                }

                                //POINT LOADS


                                message += ",Dead and live load Point load moment - negative (1.2G and 1.5Q) Point load one span only";

                                // The unfactored point load per unit width, used in both
                                // point-load moments and in the last shear check.
                                Po = LiveLoad.PointLoad * 1000 / PlyInfo.LoadWidth;
                                // Support moment: factored uniform dead load w L² / 8 plus 3 P L /
                                // 32 for a point load at the middle of one span.
                                Msp1 = (Factor.DL_COMBINED_DOWN_FACTOR * defl_load * Math.Pow(Width, 2)) / 8 + (Factor.Q_LOAD_FACTOR * Po) * 3.0 * Width / 32;
                                Kx = Factor.DLANDLL_FLOOR_POINT_DURATION_FACTOR;

                                Fb = modFunctions.Mcapacity_plywood(j, Kx, PlyInfo.ZX, Product, PlyInfo);
                                message += ",   PQ=" + Convert.ToString(Po);
                                message += ",   MDLandLLpoint=" + Convert.ToString(Msp1);
                                message += ",   MDLandLL=" + Convert.ToString(MslrU);
                                message += ",   k1=" + Convert.ToString(Kx);
                                message += ",   Mcapacity_negative=" + Convert.ToString(Fb);


                                Positive = Fb / Msp1;
                                if (Positive < Strength2)
                                {
                                    StrengthLower = "Dead and live load moment -point load";
                                    Strength2 = Positive;
                                }
                                message += ",Dead and live load Point load moment - positive (1.2G and 1.5Q) Point load one span only";

                                // Span moment: 9 w L² / 128 from the dead load plus 13 P L / 64
                                // from the point load.
                                Msp2 = (Factor.DL_COMBINED_DOWN_FACTOR * defl_load *
                                            Math.Pow(Width, 2)) * 9 / 128 +
                                            (Factor.Q_LOAD_FACTOR *
                                            Po) * 13.0 * Width / 64;
                                // Point-load checks use their own duration factor for both the
                                // moment and the point-load shear.
                                Kx = Factor.DLANDLL_FLOOR_POINT_DURATION_FACTOR;
                                Fb = modFunctions.Mcapacity_plywood(j, Kx, PlyInfo.ZX, Product, PlyInfo);
                                message += ",   MDLandLLpoint=" + Convert.ToString(Msp2);
                                message += ",   k1=" + Convert.ToString(Kx);
                                message += ",   mcapacity=" + Convert.ToString(Fb);


                                Positive = Fb / Msp2;
                                if (Positive < Strength2)
                                {
                                    StrengthLower = "Dead and live load moment -point load";
                                    Strength2 = Positive;
                                }

                                //'SHEAR STRENGTH===================
                                //'dead load
                                message += ",Shear Strength";

                                Kx = 1;
                                // Shear capacity is computed with Kx = 1, and each shear ratio
                                // below multiplies in its own duration factor.
                                Fb = modFunctions.Shear_strength_plywood(Kx, Product, j, PlyInfo.Thickness, PlyInfo);
                                double v_l = 0;
                                double v_r = 0;
                                double weighted_load = 0;

                                // Internal-support shear of a two-span uniform load, 0.625 w L.
                                // Wsg still holds the factored dead load set for the
                                // positive-moment check.
                                v_l = 0.625 * Wsg * Width;
                                Positive = Fb * Factor.DL_DURATIONFACTOR / v_l;
                                if (Positive < Strength2)
                                {
                                    StrengthLower = "Dead load Shear";
                                    //'lower strength?
                                    Strength2 = Positive;
                                }

                                //'dead and live load full loads both spans (1.2G AND 1.5Q)
                                v_r = 0.625 * Wslg * Width;
                                Positive = Fb * Factor.DLANDLL_FLOOR_DURATION_FACTOR / v_r;
                                if (Positive < Strength2)
                                {
                                    StrengthLower = "Dead and live load Shear";
                                    Strength2 = Positive;
                                }

                                //'dead and live first span (1.2G AND 1.5Q)
                                weighted_load = Factor.DL_COMBINED_DOWN_FACTOR * defl_load;
                                // Convert.ToInt32 rounds the factored point load to the nearest
                                // whole number, with ties going to even, before the 11/16 share is
                                // taken. For example, 1.5 * 4.2 = 6.3 becomes 6, giving 6 * 11 /
                                // 16 = 4.125.
                                v_r = 0.625 * weighted_load * Width + (Convert.ToInt32(Factor.Q_LOAD_FACTOR * Po) * 11.0) / 16;
                                Positive = Fb * Factor.DLANDLL_FLOOR_POINT_DURATION_FACTOR / v_r;
                                if (Positive < Strength2)
                                {
                                    StrengthLower = "Dead and point live load Shear";
                                    Strength2 = Positive;
                                }

                                message += ",   MDLandLLpoint=" + Convert.ToString(Msp2);
                                message += ",   V_capacity=" + Convert.ToString(Fb);
                                message += ",   L_DLONLY_shear=" + Convert.ToString(L_DLONLY_shear);
                                message += ",   L_DLandLL_shear=" + Convert.ToString(L_DLandLL_shear);
                                message += ",   wDLcombined=" + Convert.ToString(weighted_load);
                                message += ",   L_DLandLL_point_shear=" + Convert.ToString(L_DLandLL_point_shear);
                                message += ",   L_Shear_span=" + Convert.ToString(L_Shear_span);

                                // The stored ratio is the minimum over the moment and shear
                                // checks, and the stiffness label names the smallest deflection
                                // case.
                                CalcResult.CapacityRatio = Strength2;
                                CalcResult.Rigidity_Ok = Ridgidity_Ok;
                                CalcResult.StrengthIndicator = StrengthLower;
                                CalcResult.StiffnessIndicator = DefledtionMessage;
                                AllCalcResults.Add(CalcResult);

                                // Ends the single pass; with runs at 1 the while condition then
                                // fails.
                                loop++;
                            }
                        }
                    }
                }
            }
            catch (calsavikCS_Exception ex)
            {
                // calsavik exceptions get the trace tag added; any other exception is wrapped with
                // the same tag.
                throw ex.AddTrace("SubABearer");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SubABearer");
            }
        }
    }
}
