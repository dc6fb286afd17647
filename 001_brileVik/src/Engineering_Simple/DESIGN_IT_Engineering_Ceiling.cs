/*
 * Checks ceiling joist sections for deflection, bending, shear and bearing, and adds one
 * calsavikCS_SimpleCalcResults per section, or per section and member count, to the collection
 * passed in. CeilingJoists and HangCeilingJoists read span, lining mass, wind and spacing or CLW
 * from the design parameters. They pass these to SubAceilngs or SubACeilingC (single or two-span
 * joists) or to SubAHANGCJ, while SubACOUNTER reads its own inputs. Each check turns its load
 * cases into capacity-over-action ratios, keeps the smallest one with a label, and writes
 * Product.PHI on the shared product. In span-table mode both entry points move the span in 0.1
 * steps to find the largest passing span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solsaFen.Results;
using mainFunctions = solsaFen.modFunctions;
namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// Holds only static methods and no fields. All state between steps lives in locals and in the
    /// Product and result objects passed in.
    /// </summary>
    internal static class calsavikDesignITEngineering_Ceiling
    {
        /// <summary>
        /// Runs the single-span joist checks for every section in SizeList and appends one result
        /// per section to AllCalcResults, in list order. lrequired is used as is in moments and
        /// shear spans, and times 1000 as a length for the capacity routines. CeilJoistSpacing is
        /// divided by 1000 wherever it forms a line load. Each result holds the dead and point-live
        /// deflection cases, the smallest strength ratio with its label, a rigidity flag, and four
        /// end reactions with bearing values.
        /// </summary>
        internal static void SubAceilngs(double lrequired, double CeilingMass, double CeilJoistSpacing, solsaFen.Parameters.calsavikLimit Limit, calsavikCS_WindClass Wind, calsavikDesignITParameters designITParameters, calsavikCS_Product Product, List<calsavikCS_Section> SizeList, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            calsavikCS_SimpleCalcResults NormalCalcResults;
            // Only one of these is assigned on each pass, by the type test below. Every later
            // branch tests thisCS_Solid for null: if it is set, the solid-section routine runs;
            // otherwise the I-beam one does.
            calsavikCS_IbeamSection thisCS_Ibeam = null;
            calsavikCS_SolidSection thisCS_Solid = null;
            // The per-country factor set supplies the load factors, duration factors and ceiling
            // point load that every case below is built from.
            solsaFen.Parameters.calsavikCS_Factors DesignFactors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
            double phiADJ = 0d;
            int loadcase;
            int instances = 0;
            double DLRProject_mm = 0d;
            double DLProject_mm = 0d;
            string DeflectionModeProject = "";
            double CeilingDeflectionMax = 0d;
            double RigidityMax = 0d;
            double WindUDLMin = 0d, WindUDLMax = 0d;
            double xWin = 0d, xWinMax = 0d;
            double intW = 0d;
            double CeilingPointLoad = 0d;
            double LoadDesign = 0d, MomentCapacity = 0d, actFCj = 0d;
            double LoadDesign2 = 0d, MomentCapacity1 = 0d, MomentCapacity2 = 0d, FCj1 = 0d, Restraint1 = 0d;
            double FCcap1 = 0d, Or2 = 0d;
            int IntCount = 0;
            bool rigidity_OK = false;
            double LoadDesign1 = 0d;
            double UDL10A = 0d;
            string CriticalCapacityMode = "";
            double Restraint = 0d;
            double Moment1 = 0d;
            double Loaddesign3 = 0d, Vcap = 0d;
            double VcDead = 0d, VcWind = 0d;
            double DeflectionMax = 0d;
            double PNull = 0d, PMid = 0d, P3 = 0d;
            int kTotal, ErrorBlock;
            int Bvalue = 0, Bvalue2 = 0;
            try
            {
                var CS = Product.CrossSection;
                // These values stay fixed for this routine: one member per joist, a capacity
                // adjustment of 1, and load case 1 for the deflection routines.
                phiADJ = 1d;
                instances = 1;
                RigidityMax = 100d;
                loadcase = 1;
                IntCount = Limit.SectionsCount;
                foreach (calsavikCS_Section _currentCS_Section in SizeList)
                {
                    if (_currentCS_Section is calsavikCS_IbeamSection)
                    {
                        thisCS_Ibeam = (calsavikCS_IbeamSection)_currentCS_Section;
                    }
                    else
                    {
                        thisCS_Solid = (calsavikCS_SolidSection)_currentCS_Section;
                    }

                    // A fresh result object per section, marked as a single span, collects the
                    // load cases, notes and reactions below. It is appended to AllCalcResults at
                    // the end of the pass.
                    NormalCalcResults = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, calsavikEnumSpanType.Single, instances, Product, _currentCS_Section);
                    // Dead line load for deflection is the lining mass over 100, times the spacing
                    // over 1000, plus self weight. For example, mass 12 at spacing 600 gives 12 /
                    // 100 × 600 / 1000 = 0.072, plus SelfWeight.
                    DLRProject_mm = CeilingMass / 100d * CeilJoistSpacing / 1000d + instances * _currentCS_Section.SelfWeight;
                    // DLProject_mm first holds the dead-load deflection factor. It starts as the
                    // product's J2 dead load, is recomputed from effective breadth for solid
                    // sections, and then passes through DetermineJ2incJ6. j2Factor is the plain J2
                    // dead load divided by that final value, and it is stored with the dead-load
                    // case.
                    DLProject_mm = Product.J2.DeadLoad;
                    if (null != thisCS_Solid)
                        DLProject_mm = mainFunctions.DetermineJ2DeadLoad(designITParameters, Product, thisCS_Solid.BreadthEffective, designITParameters.Settings);
                    DLProject_mm = mainFunctions.DetermineJ2incJ6(Product, DLProject_mm, designITParameters.Settings);
                    var j2Factor = Product.J2.DeadLoad / DLProject_mm;
                    // =========================================================================================
                    // SINGLE SPAN
                    // =========================================================================================
                    if (null != thisCS_Solid)
                    {
                        // The out argument reuses DLProject_mm, so after this call it holds the
                        // dead-load deflection instead of the input factor. PNull, PMid and P3
                        // come back for the load case record, and PNull is the value tested
                        // against 1 for rigidity.
                        mainFunctions.UDL_single_SPAN_deflection(true, DLRProject_mm, Product, instances, thisCS_Solid.Ixx, DLProject_mm, Limit.Span_On_DL, Limit.Definite_Limit_DL, out DLProject_mm, loadcase, lrequired, out PNull, out PMid, out P3);       //Calculate deflection for UDL dead load.
                    }
                    else
                    {
                        mainFunctions.UDL_single_SPAN_deflection_ibeam(DLRProject_mm, instances, thisCS_Ibeam, DLProject_mm, Limit.Span_On_DL, Limit.Definite_Limit_DL, out DLProject_mm, loadcase, lrequired, out PNull, out PMid, out P3);
                    }
                    // =========================================================================================
                    CeilingDeflectionMax = DLProject_mm;
                    DeflectionModeProject = "D_L_Deflection";
                    NormalCalcResults.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.DeadLoadDeflection2, calsavikEnumLoadCaseEquation.DeadLoad2, PMid, P3, PNull, j2Factor));
                    // RigidityMax starts at the dead-load PNull and later takes the lower of the
                    // two PNull values.
                    RigidityMax = PNull;
                    if (1d <= PNull) rigidity_OK = true;
                    else rigidity_OK = false;
                    // =============================     live load  =====================================================
                    WindUDLMin = DesignFactors.CeilingPointLoad * 1000d;
                    // Live-load deflection applies DetermineJ2incJ6 to a base of 1, not to the
                    // dead-load J2 value. WindUDLMin is reused just above to carry the point load,
                    // CeilingPointLoad × 1000, into the point-load deflection routine.
                    DLProject_mm = 1d;
                    DLProject_mm = mainFunctions.DetermineJ2incJ6(Product, DLProject_mm, designITParameters.Settings);
                    if (null != thisCS_Solid)
                    {
                        // The point-load deflection comes back in DLRProject_mm, which held the
                        // dead line load until now. The dead load is rebuilt later as WindUDLMax
                        // for the strength checks.
                        mainFunctions.Point_single_SPAN_deflection_Ceiling_Joist(Product, instances, thisCS_Solid.Ixx, DLProject_mm, Limit.Span_On_LL, WindUDLMin, out DLRProject_mm, loadcase, lrequired, out PNull, out PMid, out P3);
                    }
                    else
                    {
                        mainFunctions.Point_single_SPAN_deflection_ibeam_Ceiling_Joist(instances, thisCS_Ibeam.EIX, thisCS_Ibeam.GAW, DLProject_mm, Limit.Span_On_LL, WindUDLMin, out DLRProject_mm, loadcase, lrequired, out PNull, out PMid, out P3);
                    }
                    // The smaller of the dead and point-live deflections is kept together with its
                    // label. Because the dead result seeds CeilingDeflectionMax, a tie keeps the
                    // dead-load label.
                    if (DLRProject_mm < CeilingDeflectionMax)
                    {
                        CeilingDeflectionMax = DLRProject_mm;
                        DeflectionModeProject = "LL_Deflection - point";
                    }

                    // The live-load record is stored without j2Factor, unlike the dead-load one.
                    NormalCalcResults.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection4, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, PMid, P3, PNull));
                    if (PNull < RigidityMax)
                    {
                        RigidityMax = PNull;
                    }

                    // The non-short-circuit & keeps rigidity true only if the dead case already
                    // passed and this PNull is at least 1. For example, a PNull of 0.95 here sets
                    // it false whatever the dead case gave.
                    if (1d <= PNull & rigidity_OK != false)
                    {
                        rigidity_OK = true;
                    }
                    else
                    {
                        rigidity_OK = false;
                    }

                    // The governing deflection is scaled by 1/1000 only after both cases have been
                    // compared.
                    CeilingDeflectionMax = CeilingDeflectionMax / 1000d;
                    //====================================================== Bending strength
                    DLProject_mm = 1d;
                    // Chooses the product capacity factor from lrequired × spacing / 1000 × 2. For
                    // lrequired 4 at spacing 600 that is 4 × 0.6 × 2 = 4.8, below 25, so PHI1 and
                    // ErrorBlock 1 apply; 25 or more picks PHI2 and ErrorBlock 2. This writes
                    // Product.PHI on the shared product, which the I-beam shear call reads later,
                    // and ErrorBlock is stored through Addreactionbearings.
                    if (lrequired * CeilJoistSpacing / 1000d * 2d < 25d)
                    {
                        Product.PHI = Product.PHI1;
                        ErrorBlock = 1;
                    }
                    else
                    {
                        Product.PHI = Product.PHI2;
                        ErrorBlock = 2;
                    }
                    // Dead line load for strength, without the instances multiplier. The same
                    // value drives every moment, shear and reaction case below.
                    WindUDLMax = CeilingMass / 100d * CeilJoistSpacing / 1000d + _currentCS_Section.SelfWeight;
                    // The wind class letter picks the two arguments passed to CalcWindPressureU:
                    // 0.35 and 0.5 for class 'N', and 1 and 0.85 otherwise. "N"[0] is the char
                    // 'N'.
                    if ("N"[0] == Wind.WindClassChar)
                    {
                        xWinMax = 0.35d;
                        xWin = 0.5d;
                    }
                    else
                    {
                        xWinMax = 1d;
                        xWin = 0.85d;
                    }

                    // Both wind loads are pressure × spacing / 1000. intW, from xWin, is the
                    // downward wind added in the dead-and-wind-down case. WindUDLMin, from
                    // xWinMax, is subtracted from the factored dead load in the uplift case.
                    intW = Wind.CalcWindPressureU(xWin) * CeilJoistSpacing / 1000d;
                    WindUDLMin = Wind.CalcWindPressureU(xWinMax) * CeilJoistSpacing / 1000d;
                    // Dead-only action is the factored line load × lrequired² / 8, the midspan
                    // moment of a simply supported uniform load. For example, w 0.3 on span 4
                    // gives 0.3 × 16 / 8 = 0.6 before the factor.
                    UDL10A = DesignFactors.DL_ONLY_FACTOR * WindUDLMax * Math.Pow(lrequired, 2d) / 8d;
                    DLProject_mm = DesignFactors.DL_DURATIONFACTOR;
                    Restraint = 0d;
                    LoadDesign = UDL10A;
                    // Restraint carries the wind or live part of the action (zero for dead only)
                    // and LoadDesign the total. rhoCALC turns the pair into actFCj, which each
                    // capacity routine takes together with the duration factor held in
                    // DLProject_mm.
                    actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, Restraint, LoadDesign);

                    if (null != thisCS_Solid)
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_tension_edge_fully_restrained(instances, _currentCS_Section, actFCj, DLProject_mm, thisCS_Solid.Zxx, Product, phiADJ, designITParameters.Settings);
                    }
                    else
                    {
                        // For I-beams, the span in millimetres is passed as the length for the
                        // tension-edge capacity.
                        Moment1 = lrequired * 1000d;
                        MomentCapacity2 = mainFunctions.Mcapacity_continuous_restraint_ibeam_tension_edge(instances, thisCS_Ibeam, Product, actFCj, DLProject_mm, Moment1, designITParameters.Settings);
                    }
                    // MomentCapacity1 is the running minimum of capacity over action. This
                    // dead-only ratio seeds it, and a later case replaces it only if lower. The
                    // span search treats a ratio of 1 or less as failing.
                    MomentCapacity1 = MomentCapacity2 / UDL10A;
                    // Dead plus downward wind uses the combined-down factor on the dead line load
                    // plus intW, times lrequired² / 8, with the wind duration factor.
                    UDL10A = DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax + intW;
                    UDL10A = UDL10A * Math.Pow(lrequired, 2d) / 8d;

                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    Restraint = intW;
                    LoadDesign = DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax + intW;
                    actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, Restraint, LoadDesign);

                    if (null != thisCS_Solid)
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_tension_edge_fully_restrained(instances, _currentCS_Section, actFCj, DLProject_mm, thisCS_Solid.Zxx, Product, phiADJ, designITParameters.Settings);
                    }
                    else
                    {
                        Moment1 = lrequired * 1000d;
                        MomentCapacity2 = mainFunctions.Mcapacity_continuous_restraint_ibeam_tension_edge(instances, thisCS_Ibeam, Product, actFCj, DLProject_mm, Moment1, designITParameters.Settings);
                    }

                    MomentCapacity = MomentCapacity2 / UDL10A;
                    // If this case governs, it takes over both the ratio and the strength label;
                    // otherwise the earlier label stays.
                    if (MomentCapacity < MomentCapacity1)
                    {
                        CriticalCapacityMode = "Dead and wind load moment";
                        MomentCapacity1 = MomentCapacity;
                    }

                    // Uplift is the factored dead load minus WindUDLMin, taken through Math.Abs so
                    // the moment is positive whichever way the net load acts. It is checked with
                    // the compression-edge capacity routines instead of the tension-edge ones.
                    UDL10A = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin);
                    UDL10A = UDL10A * Math.Pow(lrequired, 2d) / 8d;

                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    Restraint = WindUDLMin;
                    LoadDesign = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin);
                    actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, Restraint, LoadDesign);

                    if (null != thisCS_Solid)
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_compression_edge_fully_restrained(instances, actFCj, DLProject_mm, _currentCS_Section, thisCS_Solid.Zxx, Product, phiADJ, designITParameters.Settings);
                    }
                    else
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(instances, actFCj, DLProject_mm, thisCS_Ibeam, Product, designITParameters.Settings);
                    }
                    MomentCapacity = MomentCapacity2 / UDL10A;
                    if (MomentCapacity < MomentCapacity1)
                    {
                        CriticalCapacityMode = "Dead and wind load uplift moment";
                        MomentCapacity1 = MomentCapacity;
                    }

                    // The dead plus point live check runs at most twice. Pass 0 uses the full
                    // point load and the end-restraint capacity. If that capacity is below the
                    // action Or2, kTotal becomes 1 and pass 1 repeats with a point load scaled by
                    // g42 and an intermediate-restraint capacity. The loop then ends either way,
                    // and the pass 1 result is used without a further retry.
                    kTotal = 0;
                    var tmpLoop = false;
                    while (!tmpLoop)
                    {
                        tmpLoop = true;
                        if (kTotal == 0)
                        {
                            CeilingPointLoad = DesignFactors.CeilingPointLoad * 1000d;
                        }
                        else
                        {
                            if (null != thisCS_Solid)
                            {
                                // On pass 1, FCj1 is the midspan point-load stiffness divided by
                                // 48. For solid sections that is Product.E.X × Ixx / L³, with L in
                                // millimetres.
                                FCj1 = Product.E.X * thisCS_Solid.Ixx / Math.Pow(lrequired * 1000d, 3d);
                            }
                            else
                            {
                                // This is the same quantity for I-beams, with an added shear term.
                                // The expression reduces to 1 / (48 × (L³ / (48 × EIX) + L / (4 ×
                                // GAW))), so as GAW grows it tends to EIX / L³, the solid form.
                                FCj1 = Math.Pow(lrequired * 1000d, 2d) / 48d / (Math.Pow(lrequired * 1000d, 2d) / (48d * thisCS_Ibeam.EIX) + 1d / (4d * thisCS_Ibeam.GAW)) / Math.Pow(lrequired * 1000d, 3d);
                            }

                            // Restraint1 falls with the cube of the spacing. At 600 it is 1.73E+09
                            // / 2.16E+08 ≈ 8.0, and at 450 about 19.0.
                            Restraint1 = 1.73E+09d / Math.Pow(CeilJoistSpacing, 3d);
                            FCcap1 = 1d;
                            // g42 combines FCj1, a fixed 1 and Restraint1 into a multiplier on the
                            // full point load, CeilingPointLoad × 1000.
                            CeilingPointLoad = mainFunctions.g42(FCj1, FCcap1, Restraint1) * (DesignFactors.CeilingPointLoad * 1000d);
                        }
                        // Or2 is the factored dead moment wL²/8 plus the point moment PL/4, with
                        // the point load divided back by 1000. Restraint holds just the point part
                        // for rhoCALC. For example, CeilingPointLoad 1100 at lrequired 4 gives 1.1
                        // × 4 / 4 = 1.1 before Q_LOAD_FACTOR.
                        Or2 = DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax * Math.Pow(lrequired, 2d) / 8d + DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad / 1000d * lrequired / 4d;   // point Live
                        Restraint = DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad / 1000d * lrequired / 4d;
                        LoadDesign = Or2;
                        actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, Restraint, LoadDesign);
                        if (kTotal == 0)
                        {
                            // Pass 0 capacity assumes torsional restraint at the ends only, over
                            // the full span in millimetres, with the dead-and-live roof duration
                            // factor.
                            Moment1 = lrequired * 1000d;
                            DLProject_mm = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                            if (null != thisCS_Solid)
                            {
                                MomentCapacity = mainFunctions.Mcapacity_tortional_restraints_at_ends_point_load(instances, thisCS_Solid, Moment1, actFCj, DLProject_mm, Product, phiADJ, designITParameters.Settings);
                            }
                            else
                            {
                                MomentCapacity = mainFunctions.Mcapacity_tortional_restraints_at_ends_point_load_ibeam(instances, _currentCS_Section.DepthEffective, thisCS_Ibeam.EIX, thisCS_Ibeam.EIY, thisCS_Ibeam.GJ, thisCS_Ibeam.D1, thisCS_Ibeam.AF, Product, actFCj, DLProject_mm, Moment1, thisCS_Ibeam, designITParameters.Settings);
                            }
                        }
                        else
                        {
                            // Pass 1 capacity uses an intermediate restraint, with the half span
                            // in millimetres and the fixed 5.5 passed in DeflectionMax.
                            DeflectionMax = 5.5d;
                            Moment1 = lrequired * 1000d / 2d;
                            DLProject_mm = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                            if (null != thisCS_Solid)
                            {
                                MomentCapacity = mainFunctions.Mcapacity_intermediate_buckling_restraints(instances, thisCS_Solid, Moment1, actFCj, DLProject_mm, Product, DeflectionMax, phiADJ, designITParameters.Settings);
                            }
                            else
                            {
                                MomentCapacity = mainFunctions.Mcapacity_singlespan_discrete_lateral_restraint_ibeam(instances, thisCS_Ibeam, Product, actFCj, DLProject_mm, Moment1, DeflectionMax, thisCS_Ibeam.FlangeWidth, designITParameters.Settings);
                            }
                        }

                        // A retry happens only from pass 0 and only when capacity is below the
                        // action. A first pass that succeeds keeps the full point load.
                        if (MomentCapacity < Or2 & kTotal == 0)
                        {
                            kTotal = 1;
                            tmpLoop = false;
                        }
                        else if (kTotal == 1)
                        {
                            //add detail 6!
                            if (null != thisCS_Solid)
                            {
                                // After a retry a note is stored: the DETAILH6 reference for solid
                                // sections and the overbatten text for I-beams.
                                NormalCalcResults.StoreNote("ID=DETAILH6");
                            }
                            else
                            {
                                NormalCalcResults.StoreNote("ID=ceil%Install ceiling joists in accordance with 'Ceiling joist installation layout', provide overbatten at midspan.");
                            }
                        }
                        else if (null != thisCS_Ibeam)
                        {
                            // This branch is reached only when pass 0 succeeded. I-beams then get
                            // the plain installation note, and solid sections get none.
                            NormalCalcResults.StoreNote("ID=ceil%Install ceiling joists in accordance with 'Ceiling joist installation layout'.");
                        }
                    }

                    // The division uses the Or2 of the last pass. After a retry, the ratio
                    // therefore compares the restrained capacity with the reduced point-load
                    // moment.
                    MomentCapacity = MomentCapacity / Or2;
                    if (MomentCapacity < MomentCapacity1)
                    {
                        CriticalCapacityMode = "Dead and live load moment";
                        MomentCapacity1 = MomentCapacity;
                    }

                    //===============================  Shear  ========================================================
                    CeilingPointLoad = DesignFactors.CeilingPointLoad;
                    // Shear capacity is taken at a duration factor of 1, and the dead-only span
                    // below then multiplies it by DL_DURATIONFACTOR. CeilingPointLoad was just
                    // reset to the unscaled factor value for the reactions.
                    DLProject_mm = 1d;
                    if (null != thisCS_Solid)
                    {
                        Vcap = mainFunctions.Shear_strength_Solid_Section(DLProject_mm, Product, instances, _currentCS_Section, designITParameters.Settings);
                    }
                    else
                    {
                        Vcap = mainFunctions.Shear_strength_ibeam(DLProject_mm, thisCS_Ibeam.VCapJoint, instances, Product.PHI, designITParameters.Settings, thisCS_Ibeam);
                    }

                    // Each value is the span at which end shear wL/2 reaches capacity, 2 × Vcap /
                    // w; for example, Vcap 5 with a factored load of 0.5 gives 20. The dead-only
                    // span uses DL_DURATIONFACTOR, while the uplift span uses the absolute net
                    // line load with no duration factor.
                    VcDead = 2d * Vcap * DesignFactors.DL_DURATIONFACTOR / (DesignFactors.DL_ONLY_FACTOR * WindUDLMax);
                    VcWind = 2d * Vcap / Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin);
                    // The smaller of VcDead and VcWind, divided by lrequired, gives a ratio
                    // comparable with the moment ratios. For example, 20 over a span of 4 gives 5.
                    MomentCapacity = mainFunctions.Min(2, VcDead, VcWind, 0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d) / lrequired;
                    if (MomentCapacity < MomentCapacity1)
                    {
                        CriticalCapacityMode = "Shear";
                        MomentCapacity1 = MomentCapacity;
                    }

                    // Reactions
                    Loaddesign3 = Math.Abs((DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin) * (lrequired / 2d));
                    // End reactions are half the line load times lrequired. The uplift reaction
                    // stays positive through Math.Abs, and the three downward ones are negative.
                    // The dead-and-live reaction adds the full factored point load at the support.
                    LoadDesign1 = -(DesignFactors.DL_ONLY_FACTOR * WindUDLMax * (lrequired / 2d));
                    LoadDesign = -((DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax + intW) * (lrequired / 2d));
                    LoadDesign2 = -(DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax * (lrequired / 2d) + DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad);
                    // The largest downward reaction size drives the bearing calculation.
                    var UDL = mainFunctions.Max(3, Math.Abs(LoadDesign1), Math.Abs(LoadDesign), Math.Abs(LoadDesign2), 0d, 0d, 0d, 0d, 0d, 0d, 0d);
                    // dead: combined: live all are downwards
                    if (null != thisCS_Ibeam)
                    {
                        // I-beams get two bearing values, from the flange and web routines. Solid
                        // sections get one bearing length raised to at least 45, and Bvalue2 is
                        // left as it was. kTotal is reused here as a scratch int.
                        Bvalue = mainFunctions.bearing_ibeam_single_span(instances, DLProject_mm, UDL, thisCS_Ibeam, Product, designITParameters.Settings);
                        Bvalue2 = mainFunctions.bearing_ibeam_single_span_web(instances, DLProject_mm, UDL, thisCS_Ibeam, Product, designITParameters.Settings);
                    }
                    else
                    {
                        kTotal = mainFunctions.Bearing_singlespan(UDL, instances, thisCS_Solid.BreadthEffective, DLProject_mm, Product, false, designITParameters.Settings);
                        Bvalue = Math.Max(45, kTotal);
                    }
                    // Each reaction is stored with its own load case duration factor, all at the
                    // end support, with the same bearing values.
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, Loaddesign3, calsavikEnumReactionLoadCase.DeadAndWindUp6, Bvalue, calsavikEnumSupportType.EndSupport, Bvalue2);
                    DLProject_mm = DesignFactors.DL_DURATIONFACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign1, calsavikEnumReactionLoadCase.DeadLoadOnly1, Bvalue, calsavikEnumSupportType.EndSupport, Bvalue2);
                    DLProject_mm = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign2, calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, Bvalue, calsavikEnumSupportType.EndSupport, Bvalue2);
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign, calsavikEnumReactionLoadCase.DeadAndWindDown5, Bvalue, calsavikEnumSupportType.EndSupport, Bvalue2);
                    // ErrorBlock records which of PHI1 or PHI2 was chosen for this section.
                    NormalCalcResults.Addreactionbearings(Bvalue, 0, ErrorBlock);
                    // Solid sections deeper than four times their breadth get a blocking note. For
                    // example, 240 by 45 gives 5.33.
                    if (thisCS_Solid is object && _currentCS_Section.DepthEffective / thisCS_Solid.BreadthEffective > 4d)
                    {
                        NormalCalcResults.StoreNote("Ceiling joists not fixed to rafters should be blocked at supports to prevent rollover");
                    }

                    // Stores the smallest strength ratio, the combined rigidity flag, and the
                    // labels of the governing strength and deflection cases.
                    NormalCalcResults.CapacityRatio = MomentCapacity1;
                    NormalCalcResults.Rigidity_Ok = rigidity_OK;
                    NormalCalcResults.StrengthIndicator = CriticalCapacityMode;
                    NormalCalcResults.StiffnessIndicator = DeflectionModeProject;
                    AllCalcResults.Add(NormalCalcResults);
                }
            }

            catch (calsavikCS_Exception ex)
            {
                // The program's own exceptions are rethrown through AddTrace with the source
                // label. Anything else is wrapped in a new calsavikCS_Exception, including an
                // InvalidCastException from a section that is neither type. Results added for
                // earlier sections remain in AllCalcResults.
                throw ex.AddTrace("SourceNameRequired");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }

        /// <summary>
        /// The two-span continuous version takes the same inputs and produces the same result
        /// layout as SubAceilngs. Support checks use wL²/8 and span checks use 9wL²/128, the
        /// moments of two equal continuous spans under uniform load. Internal shear uses 5wL/8.
        /// Reactions are recorded at both end and intermediate supports.
        /// </summary>
        internal static void SubACeilingC(double lrequired, double CeilingMass, double CeilJoistSpacing, solsaFen.Parameters.calsavikLimit Limit, calsavikCS_WindClass Wind, calsavikDesignITParameters designITParameters, calsavikCS_Product Product, List<calsavikCS_Section> SizeList, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            calsavikCS_SimpleCalcResults NormalCalcResults;
            calsavikCS_IbeamSection thisCS_Ibeam = null;
            calsavikCS_SolidSection thisCS_Solid = null;
            solsaFen.Parameters.calsavikCS_Factors DesignFactors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
            double phiADJ = 0d;
            int loadcase;
            int instances = 0;
            double DLRProject_mm = 0d;
            double DLProject_mm = 0d;
            string DeflectionModeProject = "";
            double CeilingDeflectionMax = 0d;
            double RigidityMax = 0d;
            double WindUDLMin = 0d, WindUDLMax = 0d, intW = 0d;
            double xWin = 0d, xWinMax = 0d;
            double CeilingPointLoad = 0d;
            double LoadDesign1 = 0d;
            double LoadDesign3 = 0d;
            double LoadDesign2 = 0d;
            double LoadDesign4 = 0d;
            int Bvalue = 0;
            double MomentCapacity1 = 0d, MomentCapacity2 = 0d, FCj1 = 0d, Restraint1 = 0d, FCcap1 = 0d;
            double LL_DURATIONFACTOR = 0d;
            double actFCj = 0d;
            double DeflectionMax = 0d;
            double CapacityRatioMax = 0d;
            string CriticalCapacityMode = "";
            int IntCount;
            int kk = 0;
            double Moment1 = 0d, Moment2 = 0d;
            double Vc;
            double VcDead = 0d;
            int Bvalue2 = 0;
            bool rigidity_OK = false;
            double actDelfectCj = 0d;
            double phi2 = 0d;
            double PNull = 0d, PMid = 0d, P3 = 0d;
            try
            {
                var CS = Product.CrossSection;
                instances = 1;
                IntCount = Limit.SectionsCount;
                phiADJ = 1d;
                loadcase = 1;
                foreach (calsavikCS_Section _currentCS_Section in SizeList)
                {
                    if (_currentCS_Section is calsavikCS_IbeamSection)
                    {
                        thisCS_Ibeam = (calsavikCS_IbeamSection)_currentCS_Section;
                    }
                    else
                    {
                        thisCS_Solid = (calsavikCS_SolidSection)_currentCS_Section;
                    }

                    NormalCalcResults = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, calsavikEnumSpanType.Continuous, instances, Product, _currentCS_Section);
                    DLRProject_mm = CeilingMass / 100d * CeilJoistSpacing / 1000d + instances * _currentCS_Section.SelfWeight;
                    DLProject_mm = Product.J2.DeadLoad;
                    if (null != thisCS_Solid)
                        DLProject_mm = mainFunctions.DetermineJ2DeadLoad(designITParameters, Product, thisCS_Solid.BreadthEffective, designITParameters.Settings);
                    DLProject_mm = mainFunctions.DetermineJ2incJ6(Product, DLProject_mm, designITParameters.Settings);
                    var j2Factor = Product.J2.DeadLoad / DLProject_mm;
                    // =========================================================================================
                    // CONTINUOUS SPAN
                    // =========================================================================================
                    if (null != thisCS_Solid)
                    {
                        // Continuous-span dead deflection; the I-beam routine takes EIX and GAW
                        // directly, with 0 as its second load argument. As before, the out
                        // argument overwrites DLProject_mm with the deflection.
                        mainFunctions.UDL_continuous_SPAN_deflection(DLRProject_mm, Product, instances, thisCS_Solid.Ixx, DLProject_mm, Limit.Span_On_DL, Limit.Definite_Limit_DL, out DLProject_mm, loadcase, lrequired, out PNull, out PMid, out P3);       //Calculate deflection for UDL dead load.
                    }
                    else
                    {
                        mainFunctions.UDL_continuous_span_Ibeam_same_loading(DLRProject_mm, 0d, thisCS_Ibeam.EIX, thisCS_Ibeam.GAW, instances, DLProject_mm, Limit.Span_On_DL, Limit.Definite_Limit_DL, out DLProject_mm, loadcase, lrequired, out PNull, out PMid, out P3);
                    }
                    // =========================================================================================
                    CeilingDeflectionMax = DLProject_mm;
                    DeflectionModeProject = "D_L_Deflection";
                    RigidityMax = PNull;
                    // Unlike the single-span routine, the dead-load record is stored without
                    // j2Factor.
                    NormalCalcResults.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.DeadLoadDeflection2, calsavikEnumLoadCaseEquation.DeadLoad2, PMid, P3, PNull));
                    if (1d <= PNull) rigidity_OK = true;
                    else rigidity_OK = false;
                    // =============================     live load  =====================================================
                    WindUDLMin = DesignFactors.CeilingPointLoad * 1000d;
                    DLProject_mm = 1d;
                    DLProject_mm = mainFunctions.DetermineJ2incJ6(Product, DLProject_mm, designITParameters.Settings);
                    if (null != thisCS_Solid)
                    {
                        mainFunctions.Point_continuous_SPAN_deflection_one_side_Ceiling_Joist(Product, instances, thisCS_Solid.Ixx, DLProject_mm, Limit.Span_On_LL, WindUDLMin, out DLRProject_mm, loadcase, lrequired, out PNull, out PMid, out P3);
                    }
                    else
                    {
                        // The I-beam point-load routine returns PNull and the deflection in the
                        // opposite out order to the solid routine. It also receives the spacing
                        // and the current dead-load deflection.
                        mainFunctions.Point_load_only_Deflection_Ibeam_continuous_span_Ceiling_Joist(thisCS_Ibeam.EIX, thisCS_Ibeam.GAW, WindUDLMin, Limit.Span_On_LL, CeilJoistSpacing, lrequired, out PNull, out DLRProject_mm, loadcase, CeilingDeflectionMax, out PMid, out P3);
                    }
                    if (DLRProject_mm < CeilingDeflectionMax)
                    {
                        CeilingDeflectionMax = DLRProject_mm;
                        DeflectionModeProject = "LL_Deflection - point";
                    }

                    NormalCalcResults.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection4, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, PMid, P3, PNull));
                    if (PNull < RigidityMax)
                    {
                        RigidityMax = PNull;
                    }

                    if (1d <= PNull & rigidity_OK != false)
                    {
                        rigidity_OK = true;
                    }
                    else
                    {
                        rigidity_OK = false;
                    }

                    // Scaled by 1/1000 here; the shear-span comparison further down reads this
                    // value.
                    CeilingDeflectionMax = CeilingDeflectionMax / 1000d;
                    //======================================================'Bending strength.
                    //======================================================
                    DLProject_mm = 1d;
                    // This strength line load keeps the instances multiplier, but instances is 1,
                    // so it equals the single-span value.
                    WindUDLMax = CeilingMass / 100d * CeilJoistSpacing / 1000d + instances * _currentCS_Section.SelfWeight;
                    if ("N"[0] == Wind.WindClassChar)
                    {
                        xWinMax = 0.35d;
                        xWin = 0.5d;
                    }
                    else
                    {
                        xWinMax = 1d;
                        xWin = 0.85d;
                    }

                    intW = Wind.CalcWindPressureU(xWin) * CeilJoistSpacing / 1000d;
                    WindUDLMin = Wind.CalcWindPressureU(xWinMax) * CeilJoistSpacing / 1000d;
                    // The PHI threshold doubles the single-span product to cover both spans. For
                    // lrequired 4 at spacing 600 that is 2 × 4 × 0.6 × 2 = 9.6, under 25, so PHI1
                    // applies. ErrorBlock is not set in this routine.
                    if (2d * lrequired * CeilJoistSpacing / 1000d * 2d < 25d)
                    {
                        Product.PHI = Product.PHI1;
                    }
                    else
                    {
                        Product.PHI = Product.PHI2;
                    }

                    // LL_DURATIONFACTOR is reused as the design moment. MomentCapacity2 first
                    // holds the short-term part passed to rhoCALC and then the capacity, and
                    // MomentCapacity1 holds the total action. CapacityRatioMax keeps the running
                    // minimum ratio.
                    LL_DURATIONFACTOR = DesignFactors.DL_ONLY_FACTOR * WindUDLMax * Math.Pow(lrequired, 2d) / 8d;
                    DLProject_mm = DesignFactors.DL_DURATIONFACTOR;
                    MomentCapacity2 = 0d;
                    MomentCapacity1 = LL_DURATIONFACTOR;
                    actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, MomentCapacity2, MomentCapacity1);
                    if (null != thisCS_Solid)
                    {
                        // The support moment wL²/8 is checked with the compression-edge routine.
                        MomentCapacity2 = mainFunctions.Mcapacity_compression_edge_fully_restrained(instances, actFCj, DLProject_mm, _currentCS_Section, thisCS_Solid.Zxx, Product, phiADJ, designITParameters.Settings);
                    }
                    else
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(instances, actFCj, DLProject_mm, thisCS_Ibeam, Product, designITParameters.Settings);
                    }

                    CapacityRatioMax = MomentCapacity2 / LL_DURATIONFACTOR;
                    // The span moment uses 9/128, which is 0.5625 of the 1/8 support moment. For
                    // example, w 0.3 on span 4 gives 0.3 × 16 × 9 / 128 ≈ 0.34, against 0.6 at the
                    // support. It is checked on the tension edge.
                    LL_DURATIONFACTOR = DesignFactors.DL_ONLY_FACTOR * WindUDLMax * Math.Pow(lrequired, 2d) * 9d / 128d;
                    DLProject_mm = DesignFactors.DL_DURATIONFACTOR;
                    MomentCapacity2 = 0d;
                    MomentCapacity1 = LL_DURATIONFACTOR;
                    actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, MomentCapacity2, MomentCapacity1);
                    if (null != thisCS_Solid)
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_tension_edge_fully_restrained(instances, _currentCS_Section, actFCj, DLProject_mm, thisCS_Solid.Zxx, Product, phiADJ, designITParameters.Settings);
                    }
                    else
                    {
                        // I-beam tension-edge capacity uses three quarters of the span in
                        // millimetres as its length.
                        Restraint1 = lrequired * 3d / 4d * 1000d;
                        MomentCapacity2 = mainFunctions.Mcapacity_continuous_restraint_ibeam_tension_edge(instances, thisCS_Ibeam, Product, actFCj, DLProject_mm, Restraint1, designITParameters.Settings);
                    }

                    Moment2 = MomentCapacity2 / LL_DURATIONFACTOR;
                    if (Moment2 < CapacityRatioMax)
                    {
                        CapacityRatioMax = Moment2;
                        CriticalCapacityMode = "Dead moment along span";
                    }
                    // Dead plus downward wind is checked first at the support (compression edge),
                    // then along the span (tension edge). Both use the wind duration factor, with
                    // intW as the wind part.
                    LL_DURATIONFACTOR = DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax + intW;
                    LL_DURATIONFACTOR = LL_DURATIONFACTOR * Math.Pow(lrequired, 2d) / 8d;
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    MomentCapacity2 = intW;
                    MomentCapacity1 = DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax + intW;
                    actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, MomentCapacity2, MomentCapacity1);
                    if (null != thisCS_Solid)
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_compression_edge_fully_restrained(instances, actFCj, DLProject_mm, _currentCS_Section, thisCS_Solid.Zxx, Product, phiADJ, designITParameters.Settings);
                    }
                    else
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(instances, actFCj, DLProject_mm, thisCS_Ibeam, Product, designITParameters.Settings);
                    }

                    Moment2 = MomentCapacity2 / LL_DURATIONFACTOR;
                    if (Moment2 < CapacityRatioMax)
                    {
                        CriticalCapacityMode = "Dead and wind load moment at support";
                        CapacityRatioMax = Moment2;
                    }

                    LL_DURATIONFACTOR = DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax + intW;
                    LL_DURATIONFACTOR = LL_DURATIONFACTOR * Math.Pow(lrequired, 2d) * 9d / 128d;
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    MomentCapacity2 = intW;
                    MomentCapacity1 = DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax + intW;
                    actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, MomentCapacity2, MomentCapacity1);
                    if (null != thisCS_Solid)
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_tension_edge_fully_restrained(instances, _currentCS_Section, actFCj, DLProject_mm, thisCS_Solid.Zxx, Product, phiADJ, designITParameters.Settings);
                    }
                    else
                    {
                        // 0.75 × L × 1000, the same length as in the dead-load span check.
                        Restraint1 = 0.75d * lrequired * 1000d;
                        MomentCapacity2 = mainFunctions.Mcapacity_continuous_restraint_ibeam_tension_edge(instances, thisCS_Ibeam, Product, actFCj, DLProject_mm, Restraint1, designITParameters.Settings);
                    }

                    Moment2 = MomentCapacity2 / LL_DURATIONFACTOR;
                    if (Moment2 < CapacityRatioMax)
                    {
                        CriticalCapacityMode = "Dead and wind load moment along span";
                        CapacityRatioMax = Moment2;
                    }
                    // UPLIFT DIRECTION ===========================================================================
                    // 'Dead and Wind
                    LL_DURATIONFACTOR = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin);
                    // Uplift reverses the edge pairing: the support moment goes on the tension
                    // edge, with a quarter-span length for I-beams, and the 9/128 span moment goes
                    // on the compression edge. Both uplift cases carry the same label.
                    LL_DURATIONFACTOR = LL_DURATIONFACTOR * Math.Pow(lrequired, 2d) / 8d;
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    MomentCapacity2 = WindUDLMin;
                    MomentCapacity1 = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin);
                    actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, MomentCapacity2, MomentCapacity1);
                    if (null != thisCS_Solid)
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_tension_edge_fully_restrained(instances, _currentCS_Section, actFCj, DLProject_mm, thisCS_Solid.Zxx, Product, phiADJ, designITParameters.Settings);
                    }
                    else
                    {
                        Restraint1 = lrequired / 4d * 1000d;
                        MomentCapacity2 = mainFunctions.Mcapacity_continuous_restraint_ibeam_tension_edge(instances, thisCS_Ibeam, Product, actFCj, DLProject_mm, Restraint1, designITParameters.Settings);
                    }

                    Moment2 = MomentCapacity2 / LL_DURATIONFACTOR;
                    if (Moment2 < CapacityRatioMax)
                    {
                        CriticalCapacityMode = "Dead and wind load uplift moment at internal support";
                        CapacityRatioMax = Moment2;
                    }
                    LL_DURATIONFACTOR = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin);
                    LL_DURATIONFACTOR = LL_DURATIONFACTOR * Math.Pow(lrequired, 2d) * 9d / 128d;
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    MomentCapacity2 = WindUDLMin;
                    MomentCapacity1 = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin);
                    actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, MomentCapacity2, MomentCapacity1);
                    if (null != thisCS_Solid)
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_compression_edge_fully_restrained(instances, actFCj, DLProject_mm, _currentCS_Section, thisCS_Solid.Zxx, Product, phiADJ, designITParameters.Settings);
                    }
                    else
                    {
                        MomentCapacity2 = mainFunctions.Mcapacity_compression_edge_fully_restrained_ibeam(instances, actFCj, DLProject_mm, thisCS_Ibeam, Product, designITParameters.Settings);
                    }

                    Moment2 = MomentCapacity2 / LL_DURATIONFACTOR;
                    if (Moment2 < CapacityRatioMax)
                    {
                        CriticalCapacityMode = "Dead and wind load uplift moment at internal support";
                        CapacityRatioMax = Moment2;
                    }
                    // 'Dead and Live Load actions only
                    kk = 0;
                    // Same two-pass dead plus point live check as in the single-span routine. Pass
                    // 1 runs only if the pass 0 end-restraint capacity is below the action.
                    bool xTemp = false;
                    while (!xTemp)
                    {
                        xTemp = true;
                        if (kk == 0)
                        {
                            CeilingPointLoad = DesignFactors.CeilingPointLoad * 1000d;
                        }
                        else
                        {
                            if (null != thisCS_Solid)
                            {
                                FCj1 = Product.E.X * thisCS_Solid.Ixx / Math.Pow(lrequired * 1000d, 3d);
                            }
                            else
                            {
                                // The stiffness terms are identical to the single-span routine.
                                // Restraint1 is then reused, first for the spacing term and after
                                // the branch for the point part of the action.
                                FCj1 = Math.Pow(lrequired * 1000d, 2d) / 48d / (Math.Pow(lrequired * 1000d, 2d) / (48d * thisCS_Ibeam.EIX) + 1d / (4d * thisCS_Ibeam.GAW)) / Math.Pow(lrequired * 1000d, 3d);
                            }
                            Restraint1 = 1.73E+09d / Math.Pow(CeilJoistSpacing, 3d);
                            FCcap1 = 1;
                            CeilingPointLoad = mainFunctions.g42(FCj1, FCcap1, Restraint1) * DesignFactors.CeilingPointLoad * 1000d;
                        }

                        // The continuous case combines the factored dead load × L² / 16 with the
                        // point load × 13/64 of PL, and only the point part goes to rhoCALC. For P
                        // 1100 at lrequired 4, the point term is 1.1 × 4 × 13 / 64 ≈ 0.89 before
                        // Q_LOAD_FACTOR.
                        LL_DURATIONFACTOR = DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax * Math.Pow(lrequired, 2d) * 1 / 16d + DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad / 1000d * lrequired * 13 / 64;
                        Restraint1 = DesignFactors.Q_LOAD_FACTOR * (CeilingPointLoad / 1000d) * lrequired * 13 / 64;
                        MomentCapacity1 = LL_DURATIONFACTOR;
                        actFCj = mainFunctions.rhoCALC(Product, _currentCS_Section, Restraint1, MomentCapacity1);
                        if (kk == 0)
                        {
                            Moment1 = lrequired * 1000d;
                            DLProject_mm = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                            if (null != thisCS_Solid)
                            {
                                MomentCapacity2 = mainFunctions.Mcapacity_tortional_restraints_at_ends_point_load(instances, thisCS_Solid, Moment1, actFCj, DLProject_mm, Product, phiADJ, designITParameters.Settings);
                            }
                            else
                            {
                                MomentCapacity2 = mainFunctions.Mcapacity_tortional_restraints_at_ends_point_load_ibeam(instances, _currentCS_Section.DepthEffective, thisCS_Ibeam.EIX, thisCS_Ibeam.EIY, thisCS_Ibeam.GJ, thisCS_Ibeam.D1, thisCS_Ibeam.AF, Product, actFCj, DLProject_mm, Moment1, thisCS_Ibeam, designITParameters.Settings);
                            }
                        }
                        else
                        {
                            DeflectionMax = 5.5d;
                            Moment1 = lrequired * 1000d / 2d;
                            DLProject_mm = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                            if (null != thisCS_Solid)
                            {
                                MomentCapacity2 = mainFunctions.Mcapacity_intermediate_buckling_restraints(instances, thisCS_Solid, Moment1, actFCj, DLProject_mm, Product, DeflectionMax, phiADJ, designITParameters.Settings);
                            }
                            else
                            {
                                MomentCapacity2 = mainFunctions.Mcapacity_singlespan_discrete_lateral_restraint_ibeam(instances, thisCS_Ibeam, Product, actFCj, DLProject_mm, Moment1, DeflectionMax, thisCS_Ibeam.FlangeWidth, designITParameters.Settings);
                            }
                        }

                        // A retry happens only from pass 0 when capacity falls short; pass 1 then
                        // stores the detail note below.
                        if (MomentCapacity2 < LL_DURATIONFACTOR & kk == 0)
                        {
                            kk = 1;
                            xTemp = false;
                        }
                        else if (kk == 1)
                        {
                            // 'add detail 6!
                            if (null != thisCS_Solid)
                            {
                                NormalCalcResults.StoreNote("ID=DETAILH6");
                            }
                            else
                            {
                                NormalCalcResults.StoreNote("ID=ceil%Install ceiling joists in accordance with 'Ceiling joist installation layout', provide overbatten at midspan.");
                            }
                        }
                        else if (null == thisCS_Solid)
                        {
                            // When pass 0 succeeds, only I-beams (thisCS_Solid null) get the plain
                            // installation note.
                            NormalCalcResults.StoreNote("ID=ceil%Install ceiling joists in accordance with 'Ceiling joist installation layout'.");
                        }
                    }

                    // The ratio is taken against the action of the final pass.
                    Moment2 = MomentCapacity2 / LL_DURATIONFACTOR;
                    if (Moment2 < CapacityRatioMax)
                    {
                        CriticalCapacityMode = "Dead and point live load moment";
                        CapacityRatioMax = Moment2;
                    }

                    //===============================  Shear  ========================================================
                    CeilingPointLoad = DesignFactors.CeilingPointLoad;
                    // Shear capacity is taken at a duration factor of 1; each span below applies
                    // its own duration factor.
                    DLProject_mm = 1d;
                    if (null != thisCS_Solid)
                    {
                        Vc = mainFunctions.Shear_strength_Solid_Section(DLProject_mm, Product, instances, _currentCS_Section, designITParameters.Settings);
                    }
                    else
                    {
                        Vc = mainFunctions.Shear_strength_ibeam(DLProject_mm, thisCS_Ibeam.VCapJoint, instances, Product.PHI, designITParameters.Settings, thisCS_Ibeam);
                    }

                    // Each value is the span at which internal-support shear 5wL/8 reaches Vc,
                    // that is 8Vc / (5w). For example, Vc 5 and w 0.5 give 16. The dead-only,
                    // uplift and combined-down spans are compared.
                    VcDead = 8d * Vc * DesignFactors.DL_DURATIONFACTOR / (DesignFactors.DL_ONLY_FACTOR * 5d * WindUDLMax);
                    actDelfectCj = 8d * Vc * DesignFactors.WIND_DURATION_FACTOR / (5d * Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin));
                    phi2 = 8d * Vc * DesignFactors.WIND_DURATION_FACTOR / (5d * (DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax + intW));
                    MomentCapacity2 = mainFunctions.Min(3, VcDead, actDelfectCj, phi2, 0d, 0d, 0d, 0d, 0d, 0d, 0d);
                    // The shear-limited span also competes with the scaled governing deflection.
                    // If it is smaller, it replaces that value and the stiffness label becomes
                    // 'Shear dependant at internal support'. Only the label reaches the result.
                    if (MomentCapacity2 < CeilingDeflectionMax)
                    {
                        CeilingDeflectionMax = MomentCapacity2;
                        DeflectionModeProject = "Shear dependant at internal support";
                    }

                    // Dividing by lrequired gives the shear ratio; for example, 16 / 4 = 4.
                    MomentCapacity2 = MomentCapacity2 / lrequired;
                    if (MomentCapacity2 < CapacityRatioMax)
                    {
                        CriticalCapacityMode = "Shear";
                        CapacityRatioMax = MomentCapacity2;
                    }

                    // 'Reactions
                    // Dead and Wind
                    LoadDesign2 = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin) * (3d * lrequired / 8d);
                    // End reactions use 3wL/8. The dead-and-live case adds the full point load and
                    // applies DL_ONLY_FACTOR to the dead part. The uplift reaction is positive and
                    // the downward ones are negative.
                    LoadDesign3 = -(DesignFactors.DL_ONLY_FACTOR * WindUDLMax * (3d * lrequired / 8d));
                    LoadDesign4 = -((DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax + intW) * (3d * lrequired / 8d));
                    LoadDesign1 = -(DesignFactors.DL_ONLY_FACTOR * WindUDLMax * (3d * lrequired / 8d) + DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad);
                    // The largest downward end reaction goes to the I-beam bearing routines. Solid
                    // sections get a fixed bearing of 45 instead.
                    var UDL = mainFunctions.Max(3, Math.Abs(LoadDesign3), Math.Abs(LoadDesign4), Math.Abs(LoadDesign1), 0d, 0d, 0d, 0d, 0d, 0d, 0d);
                    // 'dead: combined: live all are downwards
                    if (null == thisCS_Solid)
                    {
                        Bvalue = mainFunctions.bearing_ibeam_single_span(instances, DLProject_mm, UDL, thisCS_Ibeam, Product, designITParameters.Settings);
                        Bvalue2 = mainFunctions.bearing_ibeam_single_span_web(instances, DLProject_mm, UDL, thisCS_Ibeam, Product, designITParameters.Settings);
                    }
                    else
                    {
                        Bvalue = 45;
                    }
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign2, calsavikEnumReactionLoadCase.DeadAndWindUp6, Bvalue, calsavikEnumSupportType.EndSupport, Bvalue2);
                    DLProject_mm = DesignFactors.DL_DURATIONFACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign3, calsavikEnumReactionLoadCase.DeadLoadOnly1, Bvalue, calsavikEnumSupportType.EndSupport, Bvalue2);
                    DLProject_mm = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign1, calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, Bvalue, calsavikEnumSupportType.EndSupport, Bvalue2);
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign4, calsavikEnumReactionLoadCase.DeadAndWindDown5, Bvalue, calsavikEnumSupportType.EndSupport, Bvalue2);
                    // Internal-support reactions are 5wL/4, twice the 5wL/8 shear, with the same
                    // point term. For example, w 0.5 on span 4 gives 0.75 at the end and 2.5
                    // inside. They reuse the end Bvalue and pass 0 as the second bearing value.
                    LoadDesign2 = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * WindUDLMax - WindUDLMin) * (5d * lrequired / 4d);
                    LoadDesign3 = -(DesignFactors.DL_ONLY_FACTOR * WindUDLMax * (5d * lrequired / 4d));
                    LoadDesign4 = -((DesignFactors.DL_COMBINED_DOWN_FACTOR * WindUDLMax + intW) * (5d * lrequired / 4d));
                    LoadDesign1 = -(DesignFactors.DL_ONLY_FACTOR * WindUDLMax * (5d * lrequired / 4d) + DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad);
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign2, calsavikEnumReactionLoadCase.DeadAndWindUp6, Bvalue, calsavikEnumSupportType.IntermediateSupport, 0);
                    DLProject_mm = DesignFactors.DL_DURATIONFACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign3, calsavikEnumReactionLoadCase.DeadLoadOnly1, Bvalue, calsavikEnumSupportType.IntermediateSupport, 0);
                    DLProject_mm = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign1, calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, Bvalue, calsavikEnumSupportType.IntermediateSupport, 0);
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(DLProject_mm, LoadDesign4, calsavikEnumReactionLoadCase.DeadAndWindDown5, Bvalue, calsavikEnumSupportType.IntermediateSupport, 0);
                    if (thisCS_Solid is object && _currentCS_Section.DepthEffective / thisCS_Solid.BreadthEffective > 4d)
                    {
                        NormalCalcResults.StoreNote("Ceiling joists not fixed to rafters should be blocked at supports to prevent rollover");
                    }

                    // This routine makes no Addreactionbearings call; the bearing values travel
                    // only with each reaction.
                    NormalCalcResults.CapacityRatio = CapacityRatioMax;
                    NormalCalcResults.Rigidity_Ok = rigidity_OK;
                    NormalCalcResults.StrengthIndicator = CriticalCapacityMode;
                    NormalCalcResults.StiffnessIndicator = DeflectionModeProject;
                    AllCalcResults.Add(NormalCalcResults);
                }
            }

            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("SourceNameRequired");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }

        /// <summary>
        /// Single-span check for solid sections carried as ProductAndSection pairs, where
        /// NumSections gives the member count. Loads scale with CLW instead of joist spacing. Each
        /// result gets a bearing note, detail notes by member count, and for glulam products the
        /// GLTAA mode and service class from the settings.
        /// </summary>
        internal static void SubAHANGCJ(double lrequired, double CLW, double CeilingMass, solsaFen.Parameters.calsavikLimit Limits, calsavikCS_WindClass Wind, calsavikDesignITParameters designITParameters, calsavikCS_Product Product, List<calsavikCS_ProductAndSection> SectionList, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            calsavikCS_SimpleCalcResults NormalCalcResults;
            calsavikCS_SolidSection thisCS_Solid;
            double PHI_K9_K11 = 0d;
            int loadcase = 0;
            int instances = 0;
            double DLRProject_mm = 0d;
            double DLProject_mm = 0d;
            double DeflectionDL = 0d;
            double DeflectionL = 0d;
            double DeflectionCj = 0d;
            string DeflectionMode = "";
            double DeflectionCompare = 0d;
            double TotalDeflection = 0d;
            double DeflectionCapMax = 0d;
            double Rigidity_Max = 0d;
            double WindUDLMin = 0d, WindUDLMax = 0d, xWin = 0d, xWinMax = 0d;
            double CeilingPointLoad = 0d;
            double LL_DURATIONFACTOR = 0d;
            double MomentCapacity = 0d, MomentCapacity1 = 0d, MomentCapacity2 = 0d;
            double Restraint1 = 0d;
            double actFCj = 0d;
            double phiADJ = 0d;
            double CRatio = 0d;
            string CriticalCapacity = "";
            int ErrorBlock = 0;
            int BearingValue = 0;
            double Vc = 0d, VcallX = 0d, xDelCappy = 0d;
            double LoadCaseValue = 0d, LLFactor = 0d;
            double PNull = 0d, PMid = 0d, P3 = 0d;
            bool rigidity_OK = false;
            try
            {
                solsaFen.Parameters.calsavikCS_Factors DesignFactors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
                loadcase = 1;
                // =============================Dead load deflection====================================
                // ------------------------START OF COUNT LOOP-----------------------------------------
                foreach (calsavikCS_ProductAndSection _loopProductAndSection in SectionList)
                {
                    // Every entry must hold a solid section. Any other type fails this cast, and
                    // the catch below wraps the error.
                    thisCS_Solid = (calsavikCS_SolidSection)_loopProductAndSection.Section;
                    instances = _loopProductAndSection.NumSections;
                    NormalCalcResults = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, calsavikEnumSpanType.Single, instances, Product, thisCS_Solid);
                    // For the timber K9 type, the multiple-member factor is passed where the other
                    // routines pass phiADJ; other types use 1.
                    if (Product.K9Type == calsavikCS_Product.calsavikK9Type.Timber)
                    {
                        PHI_K9_K11 = mainFunctions.k9_for_multiple_sections_only(instances);
                    }
                    else
                    {
                        PHI_K9_K11 = 1d;
                    }

                    DLProject_mm = mainFunctions.DetermineJ2DeadLoad(designITParameters, Product, thisCS_Solid.BreadthEffective, designITParameters.Settings);
                    DLProject_mm = mainFunctions.DetermineJ2incJ6(Product, DLProject_mm, designITParameters.Settings);
                    var j2Factor = Product.J2.DeadLoad / DLProject_mm;
                    // Dead line load is mass / 100 × CLW, plus 0.02 × CLW², plus the self weight
                    // of all members. For example, CLW 2.4 and mass 12 give 0.288 + 0.1152 =
                    // 0.4032, plus self weight.
                    DLRProject_mm = CeilingMass / 100d * CLW + 0.02d * Math.Pow(CLW, 2d) + instances * thisCS_Solid.SelfWeight;
                    mainFunctions.UDL_single_SPAN_deflection(true, DLRProject_mm, Product, instances, thisCS_Solid.Ixx, DLProject_mm, Limits.Span_On_DL, Limits.Definite_Limit_DL, out DeflectionDL, loadcase, lrequired, out PNull, out PMid, out P3);
                    DeflectionCompare = DeflectionDL;
                    DeflectionMode = "D_L_Deflection";
                    NormalCalcResults.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.DeadLoadDeflection2, calsavikEnumLoadCaseEquation.DeadLoad2, PMid, P3, PNull, j2Factor));
                    DeflectionCapMax = PNull;
                    if (1d <= PNull)
                        rigidity_OK = true;
                    else
                        rigidity_OK = false;
                    // =============================end of dead load deflections============================
                    // =============================live load deflections===================================
                    DLProject_mm = 1d;
                    DLProject_mm = mainFunctions.DetermineJ2incJ6(Product, DLProject_mm, designITParameters.Settings);
                    WindUDLMin = DesignFactors.CeilingPointLoad * 1000d;
                    // Point live deflection uses the definite live-load limit, with the load
                    // CeilingPointLoad × 1000 carried in WindUDLMin.
                    mainFunctions.Point_single_SPAN_deflection(Product, instances, thisCS_Solid.Ixx, DLProject_mm, Limits.Span_On_LL, Limits.Definite_Limit_LL, WindUDLMin, out DeflectionL, loadcase, lrequired, out PNull, out PMid, out P3);
                    DeflectionCj = DeflectionL;
                    NormalCalcResults.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection4, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, PMid, P3, PNull));
                    if (DeflectionCj < DeflectionCompare)
                    {
                        DeflectionCompare = DeflectionCj;
                        DeflectionMode = "LL_Deflection";
                    }

                    if (PNull < DeflectionCapMax)
                        DeflectionCapMax = PNull;                    // store smallest value
                    if (1d <= PNull & rigidity_OK != false)
                    {
                        rigidity_OK = true;
                    }
                    else
                        rigidity_OK = false;
                    // Scaled by 1/1000 after the comparison; it is not read again in this routine.
                    DeflectionCompare /= 1000d;
                    // =============================end of live load deflections===================================
                    // =============================Strength working===================================
                    DLProject_mm = 1d;
                    // CeilingPointLoad, and after it TotalDeflection, hold the dead line load for
                    // all strength and reaction cases. The formula repeats the deflection load
                    // above.
                    CeilingPointLoad = CeilingMass / 100d * CLW + 0.02d * Math.Pow(CLW, 2d) + instances * thisCS_Solid.SelfWeight;
                    // Arguments passed to CalcWindPressureU: 0.3 and 0.2 for class 'N', and 0.65
                    // and 0.7 otherwise. WindUDLMin (from xWinMax) is the downward wind added to
                    // dead load, and WindUDLMax (from xWin) is the uplift subtracted from it.
                    if ("N"[0] == Wind.WindClassChar)
                    {
                        xWin = 0.3d;
                        xWinMax = 0.2d;
                    }
                    else
                    {
                        xWin = 0.65d;
                        xWinMax = 0.7d;
                    }

                    WindUDLMin = Wind.CalcWindPressureU(xWinMax) * CLW;
                    WindUDLMax = Wind.CalcWindPressureU(xWin) * CLW;
                    // CLW enters without a /1000 here. For example, span 4 and CLW 2.4 give 4 ×
                    // 2.4 × 2 = 19.2, under 25, so PHI1 and ErrorBlock 1 apply.
                    if (lrequired * CLW * 2d < 25d)
                    {
                        Product.PHI = Product.PHI1;
                        ErrorBlock = 1;
                    }
                    else
                    {
                        Product.PHI = Product.PHI2;
                        ErrorBlock = 2;
                    }

                    TotalDeflection = CeilingPointLoad;
                    LL_DURATIONFACTOR = DesignFactors.DL_ONLY_FACTOR * TotalDeflection * Math.Pow(lrequired, 2d) / 8d;
                    DLProject_mm = DesignFactors.DL_DURATIONFACTOR;
                    MomentCapacity2 = 0d;
                    MomentCapacity1 = LL_DURATIONFACTOR;
                    actFCj = mainFunctions.rhoCALC(Product, thisCS_Solid, MomentCapacity2, MomentCapacity1);
                    // phiADJ is reused as the running minimum strength ratio, seeded by dead load
                    // only on the tension edge. PHI_K9_K11 goes to each capacity routine in the
                    // adjustment position.
                    phiADJ = mainFunctions.Mcapacity_tension_edge_fully_restrained(instances, thisCS_Solid, actFCj, DLProject_mm, thisCS_Solid.Zxx, Product, PHI_K9_K11, designITParameters.Settings) / LL_DURATIONFACTOR;
                    // ==========================
                    LL_DURATIONFACTOR = (DesignFactors.DL_COMBINED_DOWN_FACTOR * TotalDeflection + WindUDLMin) * Math.Pow(lrequired, 2d) / 8d;
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    MomentCapacity2 = WindUDLMin;
                    MomentCapacity1 = DesignFactors.DL_COMBINED_DOWN_FACTOR * TotalDeflection + WindUDLMin;
                    actFCj = mainFunctions.rhoCALC(Product, thisCS_Solid, MomentCapacity2, MomentCapacity1);
                    MomentCapacity = mainFunctions.Mcapacity_tension_edge_fully_restrained(instances, thisCS_Solid, actFCj, DLProject_mm, thisCS_Solid.Zxx, Product, PHI_K9_K11, designITParameters.Settings) / LL_DURATIONFACTOR;
                    if (MomentCapacity < phiADJ)
                    {
                        CriticalCapacity = "Dead and wind load moment";
                        phiADJ = MomentCapacity;
                    }
                    // ==========================
                    LL_DURATIONFACTOR = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * TotalDeflection - WindUDLMax) * Math.Pow(lrequired, 2d) / 8d;
                    DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                    MomentCapacity2 = WindUDLMax;
                    MomentCapacity1 = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * TotalDeflection - WindUDLMax);
                    actFCj = mainFunctions.rhoCALC(Product, thisCS_Solid, MomentCapacity2, MomentCapacity1);
                    MomentCapacity = mainFunctions.Mcapacity_compression_edge_fully_restrained(instances, actFCj, DLProject_mm, thisCS_Solid, thisCS_Solid.Zxx, Product, PHI_K9_K11, designITParameters.Settings) / LL_DURATIONFACTOR;
                    if (MomentCapacity < phiADJ)
                    {
                        CriticalCapacity = "Dead and wind load uplift moment";
                        phiADJ = MomentCapacity;
                    }
                    // ======================== Dead and Point Live
                    CeilingPointLoad = DesignFactors.CeilingPointLoad;
                    // Dead plus point live uses the unscaled CeilingPointLoad × lrequired / 4 with
                    // the roof duration factor, on the tension edge only. There is no two-pass
                    // retry here, unlike the joist routines.
                    DLProject_mm = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                    LL_DURATIONFACTOR = DesignFactors.DL_COMBINED_DOWN_FACTOR * TotalDeflection * Math.Pow(lrequired, 2d) / 8d + DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad * lrequired / 4d;
                    Restraint1 = DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad * lrequired / 4d;
                    MomentCapacity1 = LL_DURATIONFACTOR;
                    actFCj = mainFunctions.rhoCALC(Product, thisCS_Solid, Restraint1, MomentCapacity1);
                    MomentCapacity = mainFunctions.Mcapacity_tension_edge_fully_restrained(instances, thisCS_Solid, actFCj, DLProject_mm, thisCS_Solid.Zxx, Product, PHI_K9_K11, designITParameters.Settings) / LL_DURATIONFACTOR;
                    if (MomentCapacity < phiADJ)
                    {
                        CriticalCapacity = "Dead and point live load";
                        phiADJ = MomentCapacity;
                    }

                    // '================================ Shear ==========================
                    CeilingPointLoad = DesignFactors.CeilingPointLoad;
                    DLProject_mm = 1d;
                    Vc = mainFunctions.Shear_strength_Solid_Section(DLProject_mm, Product, instances, thisCS_Solid, designITParameters.Settings);
                    // DLProject_mm is reused for the dead-only shear-limited span, 2Vc × duration
                    // / w; the uplift span has no duration factor. The smaller span over lrequired
                    // is the shear ratio.
                    DLProject_mm = 2d * Vc * DesignFactors.DL_DURATIONFACTOR / (DesignFactors.DL_ONLY_FACTOR * TotalDeflection);
                    VcallX = 2d * Vc / Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * TotalDeflection - WindUDLMax);
                    MomentCapacity = mainFunctions.Min(2, DLProject_mm, VcallX, 0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d) / lrequired;
                    if (MomentCapacity < phiADJ)
                    {
                        CriticalCapacity = "Shear";
                        phiADJ = MomentCapacity;
                    }
                    // '------------------'Bearing and reactions
                    // '----------------------------------------------------
                    LoadCaseValue = DesignFactors.DL_ONLY_FACTOR * TotalDeflection * lrequired / 2d;
                    // Each reaction is recorded negated, with its duration factor and no bearing
                    // values. The three downward ones are also divided by their duration factor,
                    // and xDelCappy keeps the largest quotient to size the bearing. Rigidity_Max
                    // and CRatio serve only as temporaries here.
                    LLFactor = DesignFactors.DL_DURATIONFACTOR;
                    NormalCalcResults.AddReactionInformation(LLFactor, -LoadCaseValue, calsavikEnumReactionLoadCase.DeadLoadOnly1, 0, calsavikEnumSupportType.EndSupport, 0);
                    xDelCappy = LoadCaseValue / LLFactor;
                    LoadCaseValue = (DesignFactors.DL_COMBINED_DOWN_FACTOR * TotalDeflection + WindUDLMin) * lrequired / 2d;
                    LLFactor = DesignFactors.WIND_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(LLFactor, -LoadCaseValue, calsavikEnumReactionLoadCase.DeadAndWindDown5, 0, calsavikEnumSupportType.EndSupport, 0);
                    Rigidity_Max = LoadCaseValue / LLFactor;
                    LoadCaseValue = DesignFactors.DL_COMBINED_DOWN_FACTOR * TotalDeflection * lrequired / 2d + DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad;
                    LLFactor = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(LLFactor, -LoadCaseValue, calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, 0, calsavikEnumSupportType.EndSupport, 0);
                    CRatio = LoadCaseValue / LLFactor;
                    xDelCappy = mainFunctions.Max(3, xDelCappy, Rigidity_Max, CRatio, 0d, 0d, 0d, 0d, 0d, 0d, 0d);
                    // The uplift reaction has no Math.Abs before negation. For example, a factored
                    // dead load of 0.45 and WindUDLMax 1.2 over lrequired 4 give (0.45 − 1.2) × 2
                    // = −1.5, which is stored as +1.5.
                    LoadCaseValue = (DesignFactors.DL_WIND_UPLIFT_FACTOR * TotalDeflection - WindUDLMax) * lrequired / 2d;
                    LLFactor = DesignFactors.WIND_DURATION_FACTOR;
                    NormalCalcResults.AddReactionInformation(LLFactor, -LoadCaseValue, calsavikEnumReactionLoadCase.DeadAndWindUp6, 0, calsavikEnumSupportType.EndSupport, 0);
                    DLProject_mm = 1d;
                    // Bearing uses a duration factor of 1 because xDelCappy already has the
                    // factors divided out. The length goes into a note and into the bearing record
                    // together with ErrorBlock.
                    BearingValue = mainFunctions.Bearing_singlespan(xDelCappy, instances, thisCS_Solid.BreadthEffective, DLProject_mm, Product, false, designITParameters.Settings);
                    NormalCalcResults.StoreNote("Provide at least " + Convert.ToString(BearingValue) + " mm bearing at end supports");
                    NormalCalcResults.Addreactionbearings(BearingValue, 0, ErrorBlock);
                    // ======================================
                    if (instances == 3)
                    {
                        // Two or three members add a detail reference, and DETAILH7 is stored for
                        // every section.
                        NormalCalcResults.StoreNote("ID=DETAILH2");
                    }
                    else if (instances == 2)
                    {
                        NormalCalcResults.StoreNote("ID=DETAILH1");
                    }

                    NormalCalcResults.StoreNote("ID=DETAILH7");
                    NormalCalcResults.CapacityRatio = phiADJ;
                    NormalCalcResults.Rigidity_Ok = rigidity_OK;
                    NormalCalcResults.StrengthIndicator = CriticalCapacity;
                    NormalCalcResults.StiffnessIndicator = DeflectionMode;
                    AllCalcResults.Add(NormalCalcResults);
                    // Glulam products also carry the GLTAA mode and service class taken from the
                    // settings.
                    if (Product.IsGlulam())
                    {
                        NormalCalcResults.GLTAAMode = designITParameters.Settings.GLTAAMode;
                        NormalCalcResults.GLTAAServiceClass = designITParameters.Settings.GLTAAServiceClass;
                    }
                }
            }

            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("SourceNameRequired");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }

        /// <summary>
        /// Checks single-span solid sections carrying a midspan point load from a tributary ceiling
        /// area. It runs for every size and for 1 up to GetSectionCount members, and reads its own
        /// span, CLW and mass.
        /// </summary>
        internal static void SubACOUNTER(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            double spanC;
            double CLW;
            double CeilingMass;
            calsavikCS_WindClass WindC;
            solsaFen.Parameters.calsavikCS_Factors DesignFactors;
            calsavikCS_SimpleCalcResults NormalCalcResults;
            solsaFen.Parameters.calsavikLimit Limit3;
            // Span-table mode is refused with a message-only exception before any input is read.
            if (designITParameters.CALSAVIKSpecialOptions.CALSAVIKOption_RunSpanTables)
            {
                throw new calsavikCS_ExceptionMessageOnly("Tables not implemented for this screen");
            }
            else
            {
                double K31 = 0d;
                double DLRProject_mm = 0d;
                double DLProject_mm = 0d;
                string DeflectionModeProject = "";
                double RigidityMax = 0d;
                double xWin = 0d;
                double xMax = 0d;
                double WindUDLMin = 0d, WindUDLMax = 0d, DefPoint = 0d, CeilingPointLoad = 0d;
                double SelfWeightUDL = 0d;
                double beta_K31 = 0d;
                double MomentCapacity = 0d, actFCj = 0d;
                double MomentCapacity1 = 0d, MomentCapacity2 = 0d, Restraint1 = 0d;
                double LL_DURATIONFACTOR = 0d, DeflectionMax = 0d, phiADJ = 0d;
                string CriticalCapacity = "";
                int ErrorBlock, SectionCount, BearingValue;
                double UDL_Area;
                double deflectOhgive = 0d;
                bool rigidity_OK = false;
                double Vc = 0d;
                double DeflectionMid = 0d, PMid = 0d, P3 = 0d;
                int instances;
                // double.TryParse leaves 0 on failure, so a missing span, CLW or mass gives a zero
                // value instead of an error.
                double.TryParse(designITParameters.ExtractParameter("SPAN_M", true), out spanC);
                double.TryParse(designITParameters.ExtractParameter("CLW", true), out CLW);
                double.TryParse(designITParameters.ExtractParameter("CEILING_MASS_COUNTER", true), out CeilingMass);
                WindC = designITParameters.ExtractWindParameter;
                DesignFactors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
                try
                {
                    // The Counter limit set supplies the deflection limits and the section count
                    // ceiling.
                    Limit3 = solsaFen.Parameters.calsavikLimitCollection.GetLimitObject(designITParameters, solsaFen.Parameters.calsavikLimitCollection.calsavikEnum_LimitName.Counter, Product);
                    int Q_Limit_SectionCount_Count = Limit3.SectionsCount;
                    instances = 1;
                    // The foreach casts each size to calsavikCS_SolidSection, so a non-solid size
                    // throws before its results are built.
                    foreach (calsavikCS_SolidSection sq in Product.SizeList())
                    {
                        SectionCount = instances;
                        // SectionCount runs from 1 to GetSectionCount inclusive, giving one result
                        // per size and member count.
                        for (; SectionCount <= designITParameters.GetSectionCount(Q_Limit_SectionCount_Count); SectionCount++)
                        {
                            NormalCalcResults = new calsavikCS_SimpleCalcResults(designITParameters.Country, designITParameters.Region, calsavikEnumSpanType.Single, SectionCount, Product, sq);
                            if (Product.K9Type == calsavikCS_Product.calsavikK9Type.Timber)
                                beta_K31 = mainFunctions.k9_for_multiple_sections_only(SectionCount);
                            else
                                beta_K31 = 1d;
                            SelfWeightUDL = SectionCount * sq.SelfWeight;
                            // Deflection point load is mass / 100 × CLW × half span, times 1000
                            // for the deflection routine. For example, mass 12, CLW 2.4 and span 4
                            // give 0.12 × 2.4 × 2 × 1000 = 576.
                            DLRProject_mm = CeilingMass / 100d * CLW * spanC / 2d * 1000d;
                            DLProject_mm = mainFunctions.DetermineJ2DeadLoad(designITParameters, Product, sq.BreadthEffective, designITParameters.Settings);
                            DLProject_mm = mainFunctions.DetermineJ2incJ6(Product, DLProject_mm, designITParameters.Settings);
                            var j2Factor = Product.J2.DeadLoad / DLProject_mm;
                            // Deflection combines the self weight of all members with that point
                            // load. DeflectionMid receives the value tested against 1 for
                            // rigidity.
                            mainFunctions.UDL_and_point_single_SPAN_rigidity(true, SelfWeightUDL, DLRProject_mm, Product, SectionCount, sq.Ixx, DLProject_mm, Limit3.Span_On_DL, Limit3.Definite_Limit_DL, spanC, out DeflectionMid, out PMid, out P3);
                            DeflectionModeProject = "Dead Load Deflection";
                            NormalCalcResults.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.DeadLoadDeflection2, calsavikEnumLoadCaseEquation.DeadLoad2, PMid, P3, DeflectionMid, j2Factor));
                            RigidityMax = DeflectionMid;
                            if (1d <= DeflectionMid)
                                rigidity_OK = true;
                            else
                                rigidity_OK = false;
                            DLProject_mm = 1d;
                            DLProject_mm = mainFunctions.DetermineJ2incJ6(Product, DLProject_mm, designITParameters.Settings);
                            DefPoint = DesignFactors.CeilingPointLoad * 1000d;
                            mainFunctions.point_single_SPAN_rigidity(DefPoint, Product, SectionCount, sq.Ixx, DLProject_mm, Limit3.Span_On_LL, Limit3.Definite_Limit_LL, spanC, out DeflectionMid, out PMid, out P3);
                            // The live label is set before the comparison, so the stiffness
                            // indicator always ends as one of the two live-load texts.
                            DeflectionModeProject = "LL_Deflection";
                            NormalCalcResults.LoadCaseCollection.Add(new calsavikCS_LoadCase(calsavikEnumLoadCases.LiveLoadDeflection4, calsavikEnumLoadCaseEquation.LiveLoadConcentrated4, PMid, P3, DeflectionMid));
                            if (DeflectionMid < RigidityMax)
                            {
                                RigidityMax = DeflectionMid;
                                DeflectionModeProject = "Live load Deflection";
                            }
                            // ------------------point live load ------------------------------------------------
                            if (1d <= DeflectionMid & rigidity_OK)
                                rigidity_OK = true;
                            else
                                rigidity_OK = false;
                            DLProject_mm = 1d;
                            // Strength cases use a single member's self weight and the point load
                            // without the 1000 factor, which is 0.576 in the example above.
                            SelfWeightUDL = sq.SelfWeight;
                            DLRProject_mm = CeilingMass / 100d * CLW * spanC / 2d;
                            CeilingPointLoad = DesignFactors.CeilingPointLoad;
                            if ("N"[0] == WindC.WindClassChar)
                            {
                                xWin = 0.3d;
                                xMax = 0.2d;
                            }
                            else
                            {
                                xWin = 0.65d;
                                xMax = 0.7d;
                            }

                            // Wind pressures become midspan point loads on the same tributary
                            // width: pressure × CLW × span / 2. The arguments match SubAHANGCJ.
                            WindUDLMin = WindC.CalcWindPressureU(xMax) * CLW * spanC / 2d;
                            WindUDLMax = WindC.CalcWindPressureU(xWin) * CLW * spanC / 2d;
                            // The PHI threshold uses span × CLW × 2, the same as SubAHANGCJ.
                            if (spanC * CLW * 2d < 25d)
                            {
                                Product.PHI = Product.PHI1;
                                ErrorBlock = 1;
                            }
                            else
                            {
                                Product.PHI = Product.PHI2;
                                ErrorBlock = 2;
                            }

                            // Dead-only action is wL²/8 for self weight plus PL/4 for the point
                            // load. For example, self weight 0.1, P 0.576 and span 4 give 0.2 +
                            // 0.576 = 0.776 before the factor.
                            LL_DURATIONFACTOR = DesignFactors.DL_ONLY_FACTOR * SelfWeightUDL * Math.Pow(spanC, 2) / 8 + DesignFactors.DL_ONLY_FACTOR * DLRProject_mm * spanC / 4;
                            DLProject_mm = DesignFactors.DL_DURATIONFACTOR;
                            Restraint1 = 0d;
                            MomentCapacity1 = LL_DURATIONFACTOR;
                            actFCj = mainFunctions.rhoCALC(Product, sq, Restraint1, MomentCapacity1);
                            // Every moment case uses the intermediate-restraint capacity, with the
                            // half span in millimetres and K31 fixed at 5.5. beta_K31 takes the
                            // adjustment position, and MomentCapacity2 keeps the running minimum
                            // ratio.
                            K31 = 5.5d;
                            DeflectionMax = K31;
                            phiADJ = spanC * 1000 / 2d;
                            MomentCapacity2 = mainFunctions.Mcapacity_intermediate_buckling_restraints(SectionCount, sq, phiADJ, actFCj, DLProject_mm, Product, DeflectionMax, beta_K31, designITParameters.Settings) / LL_DURATIONFACTOR;
                            // Dead plus live adds the factored point live load to the midspan
                            // ceiling load. Its moment, Q × P × L / 4, is the short-term part.
                            LL_DURATIONFACTOR = DesignFactors.DL_COMBINED_DOWN_FACTOR * SelfWeightUDL * Math.Pow(spanC, 2) / 8 + (DesignFactors.DL_COMBINED_DOWN_FACTOR * DLRProject_mm + DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad) * spanC / 4;
                            DLProject_mm = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                            Restraint1 = DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad * spanC / 4;
                            MomentCapacity1 = LL_DURATIONFACTOR;
                            actFCj = mainFunctions.rhoCALC(Product, sq, Restraint1, MomentCapacity1);
                            K31 = 5.5d;
                            DeflectionMax = K31;
                            phiADJ = spanC * 1000 / 2d;
                            MomentCapacity = mainFunctions.Mcapacity_intermediate_buckling_restraints(SectionCount, sq, phiADJ, actFCj, DLProject_mm, Product, DeflectionMax, beta_K31, designITParameters.Settings) / LL_DURATIONFACTOR;
                            if (MomentCapacity < MomentCapacity2)
                            {
                                CriticalCapacity = "Dead and live load moment";
                                MomentCapacity2 = MomentCapacity;
                            }
                            // Lift  ==============================================
                            LL_DURATIONFACTOR = DesignFactors.DL_COMBINED_DOWN_FACTOR * SelfWeightUDL * Math.Pow(spanC, 2) / 8 + (DesignFactors.DL_COMBINED_DOWN_FACTOR * DLRProject_mm + WindUDLMin) * spanC / 4;
                            // Both wind directions carry the same strength label. The uplift
                            // action takes the absolute value of the whole net moment.
                            DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                            Restraint1 = WindUDLMin * spanC / 4;
                            MomentCapacity1 = LL_DURATIONFACTOR;
                            actFCj = mainFunctions.rhoCALC(Product, sq, Restraint1, MomentCapacity1);
                            K31 = 5.5d;
                            DeflectionMax = K31;
                            phiADJ = spanC * 1000 / 2d;
                            MomentCapacity = mainFunctions.Mcapacity_intermediate_buckling_restraints(SectionCount, sq, phiADJ, actFCj, DLProject_mm, Product, DeflectionMax, beta_K31, designITParameters.Settings) / LL_DURATIONFACTOR;
                            if (MomentCapacity < MomentCapacity2)
                            {
                                CriticalCapacity = "Dead and wind load moment";
                                MomentCapacity2 = MomentCapacity;
                            }
                            // Uplift ==============================================
                            LL_DURATIONFACTOR = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * SelfWeightUDL * Math.Pow(spanC, 2) / 8 + (DesignFactors.DL_WIND_UPLIFT_FACTOR * DLRProject_mm - WindUDLMax) * spanC / 4);
                            DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                            Restraint1 = WindUDLMax * spanC / 4;
                            MomentCapacity1 = LL_DURATIONFACTOR;
                            actFCj = mainFunctions.rhoCALC(Product, sq, Restraint1, MomentCapacity1);
                            K31 = 5.5d;
                            DeflectionMax = K31;
                            phiADJ = spanC * 1000 / 2d;
                            MomentCapacity = mainFunctions.Mcapacity_intermediate_buckling_restraints(SectionCount, sq, phiADJ, actFCj, DLProject_mm, Product, DeflectionMax, beta_K31, designITParameters.Settings) / LL_DURATIONFACTOR;
                            if (MomentCapacity < MomentCapacity2)
                            {
                                CriticalCapacity = "Dead and wind load moment";
                                MomentCapacity2 = MomentCapacity;
                            }
                            // '================================ Shear ==========================
                            CeilingPointLoad = DesignFactors.CeilingPointLoad;
                            DLProject_mm = DesignFactors.DL_DURATIONFACTOR;
                            // Shear is checked for each load case, with capacity recomputed for
                            // each duration factor, and every case carries the label 'Dead load
                            // shear'. From here on, beta_K31 is overwritten with the shear action.
                            Vc = mainFunctions.Shear_strength_Solid_Section(DLProject_mm, Product, SectionCount, sq, designITParameters.Settings);
                            // Shear action is half the self-weight load times span, plus the point
                            // load × (L − 1.5 × depth / 1000) / L. For example, span 4, depth 240
                            // and P 0.576 give 0.576 × 3.64 / 4 ≈ 0.524, plus 0.2 for self weight
                            // 0.1, before factors.
                            beta_K31 = DesignFactors.DL_ONLY_FACTOR * SelfWeightUDL * spanC / 2 + DesignFactors.DL_ONLY_FACTOR * DLRProject_mm * (spanC - 1.5 * sq.DepthEffective / 1000) / spanC;
                            // Capacity over action gives a shear ratio that competes with the
                            // moment ratios.
                            deflectOhgive = Vc / beta_K31;
                            if (deflectOhgive < MomentCapacity2)
                            {
                                CriticalCapacity = "Dead load shear";
                                MomentCapacity2 = deflectOhgive;
                            }

                            NormalCalcResults.AddReactionInformation(DLProject_mm, -beta_K31, calsavikEnumReactionLoadCase.DeadLoadOnly1, 0, calsavikEnumSupportType.EndSupport, 0);
                            // UDL_Area keeps the largest downward shear action divided by its
                            // duration factor and later sizes the bearing. The uplift case never
                            // enters it.
                            UDL_Area = beta_K31 / DLProject_mm;
                            DLProject_mm = DesignFactors.DLANDLL_ROOF_DURATION_FACTOR;
                            deflectOhgive = mainFunctions.Shear_strength_Solid_Section(DLProject_mm, Product, SectionCount, sq, designITParameters.Settings);
                            beta_K31 = DesignFactors.DL_COMBINED_DOWN_FACTOR * SelfWeightUDL * spanC / 2 + (DesignFactors.DL_COMBINED_DOWN_FACTOR * DLRProject_mm + DesignFactors.Q_LOAD_FACTOR * CeilingPointLoad) * (spanC - 1.5 * sq.DepthEffective / 1000) / spanC;
                            deflectOhgive /= beta_K31;
                            if (deflectOhgive < MomentCapacity2)
                            {
                                CriticalCapacity = "Dead load shear";
                                MomentCapacity2 = deflectOhgive;
                            }

                            NormalCalcResults.AddReactionInformation(DLProject_mm, -beta_K31, calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3, 0, calsavikEnumSupportType.EndSupport, 0);
                            beta_K31 /= DLProject_mm;
                            if (beta_K31 > UDL_Area)
                                UDL_Area = beta_K31;
                            DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                            deflectOhgive = mainFunctions.Shear_strength_Solid_Section(DLProject_mm, Product, SectionCount, sq, designITParameters.Settings);
                            beta_K31 = DesignFactors.DL_COMBINED_DOWN_FACTOR * SelfWeightUDL * spanC / 2 + (DesignFactors.DL_COMBINED_DOWN_FACTOR * DLRProject_mm + WindUDLMin) * (spanC - 1.5 * sq.DepthEffective / 1000) / spanC;
                            deflectOhgive /= beta_K31;
                            if (deflectOhgive < MomentCapacity2)
                            {
                                CriticalCapacity = "Dead load shear";
                                MomentCapacity2 = deflectOhgive;
                            }

                            NormalCalcResults.AddReactionInformation(DLProject_mm, -beta_K31, calsavikEnumReactionLoadCase.DeadAndWindDown5, 0, calsavikEnumSupportType.EndSupport, 0);
                            // The wind-down value is scaled by (VP / VU)² before it competes for
                            // UDL_Area. The reaction recorded just above stays unscaled.
                            beta_K31 = Math.Pow(WindC.VP / WindC.VU, 2) * beta_K31 / DLProject_mm;
                            if (beta_K31 > UDL_Area)
                                UDL_Area = beta_K31;
                            DLProject_mm = DesignFactors.WIND_DURATION_FACTOR;
                            deflectOhgive = mainFunctions.Shear_strength_Solid_Section(DLProject_mm, Product, SectionCount, sq, designITParameters.Settings);
                            beta_K31 = Math.Abs(DesignFactors.DL_WIND_UPLIFT_FACTOR * SelfWeightUDL * spanC / 2 + (DesignFactors.DL_WIND_UPLIFT_FACTOR * DLRProject_mm - WindUDLMax) * (spanC - 1.5 * sq.DepthEffective / 1000) / spanC);
                            deflectOhgive /= beta_K31;
                            if (deflectOhgive < MomentCapacity2)
                            {
                                CriticalCapacity = "Dead load shear";
                                MomentCapacity2 = deflectOhgive;
                            }

                            NormalCalcResults.AddReactionInformation(DLProject_mm, -beta_K31, calsavikEnumReactionLoadCase.DeadAndWindUp6, 0, calsavikEnumSupportType.EndSupport, 0);
                            // '------------------'Bearing and reactions
                            // '----------------------------------------------------
                            DLProject_mm = 1d;
                            // Bearing uses a duration factor of 1, since UDL_Area has the factors
                            // divided out.
                            BearingValue = mainFunctions.Bearing_singlespan(UDL_Area, SectionCount, sq.BreadthEffective, DLProject_mm, Product, false, designITParameters.Settings);
                            NormalCalcResults.Addreactionbearings(BearingValue, 0, ErrorBlock);
                            NormalCalcResults.StoreNote("Provide at least " + Convert.ToString(BearingValue) + " mm bearing at end supports");
                            if (SectionCount == 3)
                            {
                                NormalCalcResults.StoreNote("ID=DETAILH2");
                            }
                            else if (SectionCount == 2)
                            {
                                NormalCalcResults.StoreNote("ID=DETAILH1");
                            }

                            NormalCalcResults.StoreNote("ID=DETAILH7");
                            // Stores the smallest ratio, the rigidity flag and both labels, as the
                            // other routines do.
                            NormalCalcResults.CapacityRatio = MomentCapacity2;
                            NormalCalcResults.Rigidity_Ok = rigidity_OK;
                            NormalCalcResults.StrengthIndicator = CriticalCapacity;
                            NormalCalcResults.StiffnessIndicator = DeflectionModeProject;
                            AllCalcResults.Add(NormalCalcResults);
                            if (Product.IsGlulam())
                            {
                                NormalCalcResults.GLTAAMode = designITParameters.Settings.GLTAAMode;
                                NormalCalcResults.GLTAAServiceClass = designITParameters.Settings.GLTAAServiceClass;
                            }
                        }
                    }
                }
                catch (calsavikCS_Exception ex)
                {
                    throw ex.AddTrace("SourceNameRequired");
                }
                catch (Exception ex)
                {
                    throw new calsavikCS_Exception(ex, "SourceNameRequired");
                }
            }
        }

        /// <summary>
        /// Entry point for ceiling joists. It reads span, lining mass, wind and the Ceiling limit
        /// set. It then either checks all sizes once, or in span-table mode searches for the
        /// largest passing span for each size and spacing. designITParameters.Spantype chooses the
        /// single or continuous routine.
        /// </summary>
        internal static void CeilingJoists(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            double spanc;
            double tempspan;
            // tempspan keeps the entered span, so the search can restart from it if the running
            // span goes below zero.
            double.TryParse(designITParameters.ExtractParameter("SPAN_M", true), out tempspan);
            spanc = tempspan;
            double CeilingMass;
            double.TryParse(designITParameters.ExtractParameter("CEILING_LINING_MASS", true), out CeilingMass);
            calsavikCS_WindClass WindC = designITParameters.ExtractWindParameter;
            var Limit = solsaFen.Parameters.calsavikLimitCollection.GetLimitObject(designITParameters, solsaFen.Parameters.calsavikLimitCollection.calsavikEnum_LimitName.Ceiling, Product);
            var SectionList = new List<calsavikCS_Section>();
            if (designITParameters.CALSAVIKSpecialOptions.CALSAVIKOption_RunSpanTables)
            {
                double rigc, CRatio;
                double cForJoistsSave, heightSave;
                cForJoistsSave = 0d;
                heightSave = 0d;
                var CandResults = new calsavikCS_SimpleCalcResults();
                string SearchForSP = designITParameters.ExtractParameter("CEILING_JOIST_SPACING", true);
                // The first result added is a header row built from the spacing string. After it,
                // each size adds one row of found spans.
                CandResults.TempStore = calsavikCS_GlobalProcedures.CreateTableColumnHeaders("Sp", SearchForSP, "", "");
                AllCalcResults.Add(CandResults);
                // There is one column per spacing value parsed from that same string.
                var LiistOfSp = calsavikCS_GlobalProcedures.GetListFromString(SearchForSP);

                foreach (calsavikCS_Section sq in Product.SizeList())
                {
                    // Store the results
                    CandResults = new calsavikCS_SimpleCalcResults();
                    foreach (double CFj60 in LiistOfSp)
                    {
                        SectionList = new List<calsavikCS_Section>();
                        SectionList.Add(sq);

                        // search for the minimum section strength and rigitity.
                        calsavikColl_CalcResults_AllSimple AllCalcResult1, AllCalcResult2 = null;
                        var tmpCircuit = false;
                        // Span search: a failing result steps spanc down by 0.1, and a passing one
                        // is saved in AllCalcResult2 and steps spanc up by 0.1. When a failure
                        // follows a pass, the loop restores the last passing result and stops with
                        // spanc back at that span. For example, starting at 4.0: 4.0 and 4.1 pass,
                        // 4.2 fails, so 4.1 and its results are kept.
                        do
                        {
                            AllCalcResult1 = new calsavikColl_CalcResults_AllSimple();
                            if (designITParameters.Spantype == calsavikEnumSpanType.Single)
                            {
                                SubAceilngs(spanc, CeilingMass, CFj60, Limit, WindC, designITParameters, Product, SectionList, AllCalcResult1);
                            }
                            else
                            {
                                SubACeilingC(spanc, CeilingMass, CFj60, Limit, WindC, designITParameters, Product, SectionList, AllCalcResult1);
                            }

                            rigc = AllCalcResult1[0].RigidityRatioSpansAndOH();
                            CRatio = AllCalcResult1[0].CapacityRatio;
                            // The non-short-circuit | treats either ratio at or below 1 as
                            // failing.
                            if (rigc <= 1 | CRatio <= 1)
                            {
                                spanc -= 0.1d;

                                // Reaching zero or below ends the search with no passing span.
                                if (spanc <= 0d)
                                {
                                    break;
                                }
                                else if (cForJoistsSave > 1d & heightSave > 1d)
                                {
                                    // cForJoistsSave and heightSave hold the previous run's
                                    // ratios, so this branch fires only on the first failure after
                                    // a pass.
                                    AllCalcResult1 = AllCalcResult2;
                                    tmpCircuit = true;
                                }
                            }
                            else
                            {
                                AllCalcResult2 = AllCalcResult1;
                                spanc += 0.1d;
                            }

                            // The ratios are saved after every run and also carry into the next
                            // spacing's search.
                            cForJoistsSave = rigc;
                            heightSave = CRatio;
                        }
                        while (!tmpCircuit);

                        // When the search ran below zero, the entered span is restored and no
                        // entry is added. Otherwise spanc carries on as the starting span for the
                        // next spacing.
                        if (spanc < 0d)
                        {
                            spanc = tempspan;
                        }
                        else
                        {
                            // The row takes a clone of the passing result's ProductAndSection and
                            // one table entry for the found span.
                            CandResults.ProductAndSection = AllCalcResult1[0].ProductAndSection.Clone();
                            CandResults.AddToTempStore(AllCalcResult1[0].TableString(spanc));
                        }
                    }
                    AllCalcResults.Add(CandResults);
                }
            }
            else
            {
                double CeilJoistSpacing;
                // In normal mode, all sizes go into one list and are checked in a single call at
                // the entered span and spacing.
                double.TryParse(designITParameters.ExtractParameter("CEILING_JOIST_SPACING", true), out CeilJoistSpacing);

                // -------------------------------------------------
                foreach (calsavikCS_Section _currentCS_Section in Product.SizeList())
                {
                    SectionList.Add(_currentCS_Section);
                }

                if (designITParameters.Spantype == calsavikEnumSpanType.Single)
                {
                    SubAceilngs(spanc, CeilingMass, CeilJoistSpacing, Limit, WindC, designITParameters, Product, SectionList, AllCalcResults);
                }
                else
                {
                    SubACeilingC(spanc, CeilingMass, CeilJoistSpacing, Limit, WindC, designITParameters, Product, SectionList, AllCalcResults);
                }
            }
        }

        /// <summary>
        /// Entry point for the CLW-based check. It builds one ProductAndSection per size and per
        /// member count, from 1 to GetSectionCount of the Hanging limit set. It then either runs
        /// SubAHANGCJ on all of them at the entered span and CLW, or in span-table mode searches
        /// spans for each pair and CLW value.
        /// </summary>
        internal static void HangCeilingJoists(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllCalcResults)
        {
            double spanC;
            double tempSpanC;
            double.TryParse(designITParameters.ExtractParameter("SPAN_M", true), out tempSpanC);
            spanC = tempSpanC;
            double CeilingMass;
            double.TryParse(designITParameters.ExtractParameter("CEILING_LINING_MASS", true), out CeilingMass);
            calsavikCS_WindClass WindC = designITParameters.ExtractWindParameter;
            solsaFen.Parameters.calsavikCS_Factors DesignFactors = designITLists.VARIOUSLISTS.GetFactors(designITParameters.Country);
            var Limit = solsaFen.Parameters.calsavikLimitCollection.GetLimitObject(designITParameters, solsaFen.Parameters.calsavikLimitCollection.calsavikEnum_LimitName.Hanging, Product);
            var SectionCount = Limit.SectionsCount;
            var SectionList = new List<calsavikCS_ProductAndSection>();
            foreach (calsavikCS_Section _currentCS_Section in Product.SizeList())
            {
                // Counts start at 1, so each size appears once for every member count up to the
                // limit.
                for (int i = 1, loopTo = designITParameters.GetSectionCount(SectionCount); i <= loopTo; i++)
                    SectionList.Add(new calsavikCS_ProductAndSection(designITParameters.Country, designITParameters.Region, i, Product, _currentCS_Section));
            }

            // Outside span-table mode, CLW is parsed as one number, and a failed parse leaves 0.
            if (designITParameters.CALSAVIKSpecialOptions.CALSAVIKOption_RunSpanTables == false)
            {
                double CLW;
                double.TryParse(designITParameters.ExtractParameter("CLW", true), out CLW);
                SubAHANGCJ(spanC, CLW, CeilingMass, Limit, WindC, designITParameters, Product, SectionList, AllCalcResults);
            }
            else
            {
                double rigc, CRatio;
                double cForJoistsSave, heightSave;
                cForJoistsSave = 0d;
                heightSave = 0d;
                string SearchForCLW = designITParameters.ExtractParameter("CLW", true);
                var ListOfCLW = calsavikCS_GlobalProcedures.GetListFromString(SearchForCLW);
                var CandResults = new calsavikCS_SimpleCalcResults();
                CandResults.TempStore = calsavikCS_GlobalProcedures.CreateTableColumnHeaders("CLW", SearchForCLW, "", "");
                AllCalcResults.Add(CandResults);
                var TempSectionList = new List<calsavikCS_ProductAndSection>();
                // Each size-and-count pair gets its own row and is checked alone through
                // TempSectionList.
                foreach (calsavikCS_ProductAndSection _currentSP in SectionList)
                {
                    CandResults = new calsavikCS_SimpleCalcResults();
                    foreach (double CLW in ListOfCLW)
                    {
                        TempSectionList = new List<calsavikCS_ProductAndSection>();
                        TempSectionList.Add(_currentSP);

                        // search for the minimum section strength and rigitity.
                        calsavikColl_CalcResults_AllSimple AllCalcResult1, AllCalcResult2 = null;
                        var tmpCircuit = false;
                        do
                        {
                            AllCalcResult1 = new calsavikColl_CalcResults_AllSimple();
                            SubAHANGCJ(spanC, CLW, CeilingMass, Limit, WindC, designITParameters, Product, TempSectionList, AllCalcResult1);
                            // An empty result set ends the search for this CLW with nothing
                            // recorded.
                            if (AllCalcResult1.Count == 0)
                            {
                                break;
                            }

                            rigc = AllCalcResult1[0].RigidityRatioSpansAndOH();
                            CRatio = AllCalcResult1[0].CapacityRatio;
                            // This is the same 0.1-step search as in CeilingJoists, with spanC
                            // carried between CLW values and pairs.
                            if (rigc <= 1d | CRatio <= 1d)
                            {
                                spanC -= 0.1d;
                                if (spanC <= 0d)
                                {
                                    break;
                                }
                                else if (cForJoistsSave > 1d & heightSave > 1d)
                                {
                                    AllCalcResult1 = AllCalcResult2;
                                    tmpCircuit = true;
                                }
                            }
                            else
                            {
                                AllCalcResult2 = AllCalcResult1;
                                spanC += 0.1d;
                            }

                            cForJoistsSave = rigc;
                            heightSave = CRatio;
                        }
                        while (!tmpCircuit);
                        // A span at or below zero restores the entered span, and a result is read
                        // only from a non-empty set.
                        if (spanC <= 0d)
                        {
                            spanC = tempSpanC;
                        }
                        else if (AllCalcResult1.Count > 0)
                        {
                            CandResults.ProductAndSection = AllCalcResult1[0].ProductAndSection.Clone();
                            CandResults.AddToTempStore(AllCalcResult1[0].TableString(spanC));
                        }
                    }
                    // Rows whose TempStore is still empty are not added.
                    if (CandResults.TempStore != "")
                    {
                        AllCalcResults.Add(CandResults);
                    }
                }
            }
        }
    }
}
