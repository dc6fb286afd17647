/*
 * Defines six load cases that each fill mMatrixLoads with one distributed load per load run, taken
 * from CombinedLoadsList or, for joist floor live load, from LiveLoadUDLColl, and then solve the
 * frame and run the deflection and strength checks. Each constructor sets its case identifiers,
 * adds point loads through EstablishPointLoads(0) and builds the loads, and only then creates
 * calsavikMatrix from this object, so the load builder must run first. The cases differ in which
 * load parts they add and how they factor them: factored dead with floor live load, dead with
 * removed-roof live load, dead with a reduced floor live allowance, an unfactored deflection set,
 * and a floor-live-only set. The first class also replaces the point loads with one factored
 * mid-span concentrated load per span. Joist-type runs scale area loads by Spacing / 1000 and
 * bearer-type runs by each run's FLW.
 */
using solsaFen.Matrix.Matrix_Load_Case_Classes;
using System;
using solsaFen.calsavikLoads;
using System.Collections.Generic;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    /// <summary>
    /// This one is meant to represent the Ultimate Strength Conditions( for Ftb calcualtions. ) 
    ///  point load will be (q uls x CMB)/2 + floor live load 
    ///   G41 will be considered for liveload concentrated portion
    ///   CMB will be from excel sheet, not dependent on type of matrix 
    ///   for JOIST, DL and WLall will be spacing/1000(joist spacing in meters to cmb calcs}  , FLL will be based on uls of q( in case of LWL*0.5 governs) 
    ///   for BEARER, DL = 0, FLL = FLW
    /// </summary>
    internal class calsavikLoadCase_LoadCaseStrengthpointLoad : calsavikLoadCaseBase
    {

        /// <summary>
        /// Unlike the other cases here, this one sets no load case equation. It also swaps the
        /// working parameters for the object returned by CloneParameters before StrengthpointLoad
        /// reassigns their point load collection.
        /// </summary>
        internal calsavikLoadCase_LoadCaseStrengthpointLoad(calsavikMatrixParameters MatrixParms, eMatrixRunType runtype, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {

            try
            {
                mLoadCaseId = calsavikEnumLoadCases.StrengthPointLoad;

                var Clone = mMatrixParameters.CloneParameters();
                mMatrixParameters = Clone;

                EstablishPointLoads(0);
                StrengthpointLoad();

                // ResetMemberNodes is called after the per-span point loads have replaced the
                // earlier ones and before calsavikMatrix is built from this object.
                ResetMemberNodes(mMatrixParameters);

                var myMatrix = new calsavikMatrix(this);
                myMatrix.RunMatrix(ref mMatrixResults);
                CheckDeflection(null);
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception Ex)
            {
                // Only calsavikCS_Exception is caught; other exceptions pass out unwrapped.
                throw Ex.AddTrace("SourceNameRequired");
            }

        }

        /// <summary>
        /// Fills two sets. The first holds factored dead, wall and roof-mass distributed loads for
        /// each combined load run, with no floor live UDL. The second is a fresh list with one
        /// point load at the middle of each span, carrying the largest live-load point value among
        /// the runs touching that span.
        /// </summary>
        private void StrengthpointLoad()
        {
            int tmpCount = 0;
            double myDL = 0;
            double myliveload = 0;
            double tmpWallload = 0;
            double DL = 0;
            double myRoofLiveLoad = 0;

            // CalculateSW gives the self weight, and one hundredth of it is added to every run.
            DL = mMatrixParameters.CalculateSW();

            mMatrixLoads = new List<calsavikMatrixLoad>();

            foreach (var combo in mMatrixParameters.CombinedLoadsList)
            {
                tmpCount = tmpCount + 1;

                calsavikMatrixLoad myMatrixLoad = new calsavikMatrixLoad();

                myMatrixLoad.LoadLength = combo.Position.Length;

                myDL = combo.DeadLoad / 100;

                // Bearer runs scale the dead load by FLW and add 0.025 * FLW squared, while all
                // other run types use Spacing / 1000. For DeadLoad 100, FLW 2 and self weight 10:
                // 1 * 2 + 0.025 * 4 + 0.1 = 2.2.
                if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
                    myliveload = myDL * combo.FLW + 0.025 * Math.Pow(combo.FLW, 2) + DL / 100;
                else
                    myliveload = myDL * mMatrixParameters.Spacing / 1000 + DL / 100;

                // RM / 100 times RLW is added only where RLW is positive.
                if (combo.RLW > 0)
                    myRoofLiveLoad = combo.RM / 100 * combo.RLW;
                else
                    myRoofLiveLoad = 0;

                tmpWallload = combo.WallLoad;

                //strength - point load is needed
                myMatrixLoad.LoadValue = (myliveload + tmpWallload + myRoofLiveLoad) * Factors.DL_COMBINED_DOWN_FACTOR;

                mMatrixLoads.Add(myMatrixLoad);
            }

            // tmpNoLoadSpan starts at the end of cantilever A and grows by each span length, so it
            // holds the current span's start.
            int tmpNoLoadSpan = mMatrixParameters.SpanSupportModified.CantileverALength;
            double tmpStart = 0;
            double tmpEnd = 0;
            double tmpLocation = 0;
            double tmpHalfSpan = 0;
            double tmpPointLoad = 0;
            calsavikPointLoad_Generic StrongPointLoad = null;
            int tmpSpanCount = 0;



            // Assigning a new list drops whatever point loads were already in
            // PointLoadGenericColl, so only the per-span loads built below remain.
            mMatrixParameters.AllLoadsMinusSupports.PointLoadGenericColl = new List<calsavikPointLoad_Generic>();

            foreach (var span in mMatrixParameters.SpanSupportModified.Spans)
            {
                tmpSpanCount += 1;
                tmpStart = tmpNoLoadSpan;
                StrongPointLoad = new calsavikPointLoad_Generic();
                // Each point load sits at mid-span, with the half length cast to int, so a
                // 3001-long span starting at 0 places it at 1500.
                StrongPointLoad.Position = new calsavikCS_Position((tmpNoLoadSpan + (int)(span.Pos.Length / 2)), 0);
                tmpNoLoadSpan += span.Pos.Length;
                tmpEnd = tmpNoLoadSpan;
                // The run walk restarts for every span, with run starts counted from the end of
                // cantilever A.
                tmpLocation = mMatrixParameters.SpanSupportModified.CantileverALength;
                tmpPointLoad = 0;

                foreach (var combo in mMatrixParameters.CombinedLoadsList)
                {
                    tmpHalfSpan = combo.Position.Length;
                    // & binds tighter than ||, so this is three tests: the run starts inside the
                    // span, ends inside it, or covers the whole span. With a span from 0 to 3000
                    // and runs of 2000 from 0, runs 0-2000 and 2000-4000 qualify and 4000-6000
                    // does not.
                    if (tmpLocation >= tmpStart & tmpLocation <= tmpEnd || tmpLocation + tmpHalfSpan >= tmpStart & tmpLocation + tmpHalfSpan <= tmpEnd || tmpLocation <= tmpStart & tmpLocation + tmpHalfSpan >= tmpEnd)
                    {
                        // Keeps the largest PointLoad among the qualifying runs; if none
                        // qualifies, or all are zero or negative, the load stays 0.
                        if (mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].PointLoad > tmpPointLoad)
                        {
                            tmpPointLoad = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].PointLoad;
                        }
                    }
                    tmpLocation += combo.Position.Length;
                }

                // G41 is indexed by the one-based span count, and each span's value is logged to
                // the debug results.
                mMatrixParameters.DebugResults.AddRow("G41", mMatrixParameters.G41[tmpSpanCount].ToString());

                // The load is that maximum times 1000, times the span's G41 value, times
                // Q_LOAD_FACTOR. With a maximum of 1.5, G41 at 0.8 and a factor of 1.5, this gives
                // 1800.
                StrongPointLoad.SetPointLoad = tmpPointLoad * 1000 * mMatrixParameters.G41[tmpSpanCount] * Factors.Q_LOAD_FACTOR;
                mMatrixParameters.AllLoadsMinusSupports.PointLoadGenericColl.Add(StrongPointLoad);
            }




        }
    }

    /// <summary>
    /// This one is meant to represent the Ultimate Strength Conditions 
    /// Ok this is for the floors.  I need to put in the point loads
    ///   point load for strength = Maxs + DL 
    ///   For Joist, Mmax = ((DL  + 0.7 * Q )  x spacing/1000)  , DL will be from the spacing/and not from the stuff..... F
    ///   FOR BEARER, Mmax = (DL  + 0.7 * Q ) x Lwl + 0.025 * Lwl^2
    ///   work out the point loads using CMB_Calcs.
    /// </summary>
    internal class calsavikLoadCase_PointLoadDeadLiveLoadFloorStrength : calsavikLoadCaseBase
    {

        #region Constructors - Destructors

        /// <summary>
        /// Both exception kinds are handled: calsavikCS_Exception gets a trace added, and any other
        /// exception is wrapped.
        /// </summary>
        internal calsavikLoadCase_PointLoadDeadLiveLoadFloorStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLiveLoadFloorStrength;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2;

                EstablishPointLoads(0);
                Loadings();

                var myMatrix = new calsavikMatrix(this);
                myMatrix.RunMatrix(ref mMatrixResults);
                CheckDeflection(null);
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception Ex)
            {
                throw Ex.AddTrace("SourceNameRequired");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }

        #endregion //Constructors

        #region "Loadings"

        /// <summary>
        /// Each combined load run gets one load: the dead, self-weight, roof and wall parts times
        /// DL_COMBINED_DOWN_FACTOR, plus the run's floor live UDL times Q_LOAD_FACTOR and the width
        /// factor.
        /// </summary>
        private void Loadings()
        {
            try
            {
                double myliveload = 0;
                double tmpWallload = 0;
                double DL = 0;
                double myRoofLiveLoad = 0;

                DL = mMatrixParameters.CalculateSW();

                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (var combo in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad myMatrixLoad = new calsavikMatrixLoad();

                    myMatrixLoad.LoadLength = combo.Position.Length;
                    // Only Bearer runs use FLW and the 0.025 * FLW squared term; Joist and any
                    // other run type use Spacing / 1000.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
                        myliveload = combo.DeadLoad / 100 * combo.FLW + 0.025 * Math.Pow(combo.FLW, 2) + DL / 100;
                    else
                        myliveload = combo.DeadLoad / 100 * mMatrixParameters.Spacing / 1000 + DL / 100;
                    tmpWallload = combo.WallLoad;

                    if (combo.RLW > 0)
                        myRoofLiveLoad = combo.RM / 100 * combo.RLW;
                    else
                        myRoofLiveLoad = 0;

                    //strength - point load is needed
                    myMatrixLoad.LoadValue = Factors.DL_COMBINED_DOWN_FACTOR * (myliveload + myRoofLiveLoad + tmpWallload);

                    // The live UDL is looked up by the run's LiveLoadId for the parameters'
                    // Country. It is added after the dead factor has been applied, so it carries
                    // only Q_LOAD_FACTOR.
                    double Load = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].UDL;

                    // A Joist with UDL 2 and Spacing 600 adds Q_LOAD_FACTOR * 2 * 0.6, and a
                    // bearer with FLW 3 adds Q_LOAD_FACTOR * 6.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
                        myMatrixLoad.LoadValue += Factors.Q_LOAD_FACTOR * Load * combo.FLW;
                    else
                        myMatrixLoad.LoadValue += Factors.Q_LOAD_FACTOR * Load * mMatrixParameters.Spacing / 1000;

                    mMatrixLoads.Add(myMatrixLoad);
                }
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }
        #endregion 


    }


    /// <summary>
    /// This one is meant to represent the Ultimate Strength Conditions with roof removed
    /// Same as Page 7 of calsavik for point Load
    /// </summary>
    internal class calsavikLoadCase_PointLoadDeadLiveLoadRoofStrength : calsavikLoadCaseBase
    {

        #region Constructors - Destructors

        /// <summary>
        /// Only calsavikCS_Exception is caught here; other exceptions leave unwrapped, unlike in
        /// the floor strength case.
        /// </summary>
        internal calsavikLoadCase_PointLoadDeadLiveLoadRoofStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3;
                EstablishPointLoads(0);

                Loadings();

                var myMatrix = new calsavikMatrix(this);
                myMatrix.RunMatrix(ref mMatrixResults);
                CheckDeflection(null);
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception Ex)
            {
                throw Ex.AddTrace("SourceNameRequired");
            }
        }

        #endregion //Constructors

        #region "Loadings"

        /// <summary>
        /// No floor live UDL is added. Besides the factored dead, wall and roof-mass parts, each
        /// run with a positive RLW gets qRoof * RLW times Q_LOAD_FACTOR.
        /// </summary>
        private void Loadings()
        {
            try
            {
                double myDL = 0;
                double myliveload = 0;
                double tmpWallload = 0;
                double DL = 0;
                double intRoofRemoveLoad = 0;
                double intRoofRemoveRoofLoad = 0;

                DL = mMatrixParameters.CalculateSW();

                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (var combo in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad myMatrixLoad = new calsavikMatrixLoad();

                    myMatrixLoad.LoadLength = combo.Position.Length;

                    myDL = combo.DeadLoad / 100;

                    // Here the test is on Joist, so every other run type, not only Bearer, takes
                    // the FLW formula; the floor strength case tests Bearer instead.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.Joist)
                        myliveload = myDL * mMatrixParameters.Spacing / 1000 + DL / 100;
                    else
                        myliveload = myDL * combo.FLW + 0.025 * Math.Pow(combo.FLW, 2) + DL / 100;

                    tmpWallload = combo.WallLoad;
                    // Both roof parts use RLW: RLW * RM / 100 is grouped with the dead load and
                    // takes its factor, while qRoof * RLW takes Q_LOAD_FACTOR.
                    if (combo.RLW > 0)
                        intRoofRemoveLoad = combo.RLW * combo.RM / 100;
                    else
                        intRoofRemoveLoad = 0;

                    if (combo.RLW > 0)
                        intRoofRemoveRoofLoad = mMatrixParameters.qRoof * combo.RLW;
                    else
                        intRoofRemoveRoofLoad = 0;


                    //strength - point load is needed
                    myMatrixLoad.LoadValue = (myliveload + intRoofRemoveLoad + tmpWallload) * Factors.DL_COMBINED_DOWN_FACTOR + Factors.Q_LOAD_FACTOR * intRoofRemoveRoofLoad;

                    mMatrixLoads.Add(myMatrixLoad);
                }
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }
        #endregion //Loading

    }

    /// <summary>
    /// This one is meant to represent the Ultimate Strength Conditions with dead load only
    /// </summary>
    internal class calsavikLoadCase_PointLoadDeadLoadStrength : calsavikLoadCaseBase
    {

        #region Constructors - Destructors
        /// <summary>
        /// Both exception kinds are handled, as in the floor strength case.
        /// </summary>
        internal calsavikLoadCase_PointLoadDeadLoadStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLoadStrength;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadLoadOnly1;
                EstablishPointLoads(0);

                Loadings();

                var myMatrix = new calsavikMatrix(this);
                myMatrix.RunMatrix(ref mMatrixResults);
                CheckDeflection(null);
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception Ex)
            {
                throw Ex.AddTrace("SourceNameRequired");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }

        #endregion //Constructors



        #region "Loadings"

        /// <summary>
        /// Builds a dead-only set for each run: dead load, self weight, wall, roof mass and a
        /// reduced floor live allowance, all times DL_ONLY_FACTOR, with no Q_LOAD_FACTOR part.
        /// </summary>
        private void Loadings()
        {
            try
            {
                double myDL = 0;
                double myliveload = 0;
                double tmpLiveloadConc = 0;
                double tmpWallload = 0;
                double DL = 0;
                double myRoofLiveLoad = 0;

                DL = mMatrixParameters.CalculateSW();

                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (var combo in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad myMatrixLoad = new calsavikMatrixLoad();

                    myMatrixLoad.LoadLength = combo.Position.Length;
                    myDL = combo.DeadLoad / 100;
                    // Despite its name, tmpLiveloadConc holds the run's live UDL, not its point
                    // load.
                    tmpLiveloadConc = (mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].UDL);

                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
                    {
                        // The UDL itself is compared with p_clLowestFloorLiveLoad. Above it, the
                        // allowance is p_clLowestFloorMass * UDL; otherwise a fixed 0.5 is added
                        // to the dead load before scaling by FLW.
                        if (tmpLiveloadConc > p_clLowestFloorLiveLoad)
                            myliveload = (myDL + p_clLowestFloorMass * tmpLiveloadConc) * combo.FLW + 0.025 * Math.Pow(combo.FLW, 2) + DL / 100;
                        else
                            myliveload = (myDL + 0.5) * combo.FLW + 0.025 * Math.Pow(combo.FLW, 2) + DL / 100;
                    }
                    else
                    {
                        // Every run type except Bearer takes this branch, which applies the same
                        // choice scaled by Spacing / 1000. With dead 1, the 0.5 allowance, Spacing
                        // 400 and self weight 10, it gives 1.5 * 0.4 + 0.1 = 0.7.
                        if (tmpLiveloadConc > p_clLowestFloorLiveLoad)
                            myliveload = (myDL + p_clLowestFloorMass * tmpLiveloadConc) * mMatrixParameters.Spacing / 1000 + DL / 100;
                        else
                            myliveload = (myDL + 0.5) * mMatrixParameters.Spacing / 1000 + DL / 100;
                    }

                    tmpWallload = combo.WallLoad;

                    if (combo.RLW > 0)
                        myRoofLiveLoad = combo.RLW * combo.RM / 100;
                    else
                        myRoofLiveLoad = 0;

                    // strength - point load is needed
                    myMatrixLoad.LoadValue = (myliveload + myRoofLiveLoad + tmpWallload) * Factors.DL_ONLY_FACTOR;

                    mMatrixLoads.Add(myMatrixLoad);
                }
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }

        #endregion

    }


    /// <summary>
    /// This one is meant to represent point loads which are safe with deflection-
    /// </summary>
    internal class calsavikLoadCase_PointLoadDLDeflection : calsavikLoadCaseBase
    {


        /// <summary>
        /// This case sets mLoadCaseEquation rather than mLoadCaseStrengthEquation, yet it still
        /// runs StrengthCalc after CheckDeflection.
        /// </summary>
        internal calsavikLoadCase_PointLoadDLDeflection(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLoadDeflection;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.DeadLoadInclFloor1;
                EstablishPointLoads(0);
                Loadings();
                var myMatrix = new calsavikMatrix(this);
                myMatrix.RunMatrix(ref mMatrixResults);
                CheckDeflection(null);

                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception Ex)
            {
                throw Ex.AddTrace("SourceNameRequired");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }


        #region "Loadings"
        /// <summary>
        /// Has the same shape as the dead-only strength loads, but the reduced live allowance uses
        /// the live-load entry's ShiL in place of p_clLowestFloorMass, and the total is left
        /// unfactored.
        /// </summary>
        private void Loadings()
        {
            try
            {
                double myDL = 0;
                double myliveload = 0;
                double tmpLiveloadConc = 0;
                double tmpWallload = 0;
                double DL = 0;
                double intLiveRoofPointLoad = 0;

                DL = mMatrixParameters.CalculateSW();

                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (var combo in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad myMatrixLoad = new calsavikMatrixLoad();

                    myMatrixLoad.LoadLength = combo.Position.Length;
                    myDL = combo.DeadLoad / 100;

                    tmpLiveloadConc = (mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].UDL);

                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
                    {
                        // When the UDL exceeds p_clLowestFloorLiveLoad, the allowance is ShiL *
                        // UDL; for ShiL 0.4 and UDL 3, that adds 1.2 to the dead load before the
                        // FLW or spacing scale.
                        if (tmpLiveloadConc > p_clLowestFloorLiveLoad)
                            myliveload = (myDL + mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].ShiL * tmpLiveloadConc) * combo.FLW + 0.025 * Math.Pow(combo.FLW, 2) + DL / 100;
                        else
                            myliveload = (myDL + 0.5) * combo.FLW + 0.025 * Math.Pow(combo.FLW, 2) + DL / 100;
                    }
                    else
                    {
                        if (tmpLiveloadConc > p_clLowestFloorLiveLoad)
                            myliveload = (myDL + mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].ShiL * tmpLiveloadConc) * mMatrixParameters.Spacing / 1000 + DL / 100;
                        else
                            myliveload = (myDL + 0.5) * mMatrixParameters.Spacing / 1000 + DL / 100;
                    }

                    tmpWallload = combo.WallLoad;

                    if (combo.RLW > 0)
                        intLiveRoofPointLoad = combo.RM / 100 * combo.RLW;
                    else
                        intLiveRoofPointLoad = 0;

                    //deflection...
                    myMatrixLoad.LoadValue = myliveload + intLiveRoofPointLoad + tmpWallload;

                    // No load factor is applied to the sum.
                    mMatrixLoads.Add(myMatrixLoad);
                }
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }
        #endregion //Loading

    }

    /// <summary>
    /// Live load on the floor.  The Floor LIve load ( for floors,  uniform load should be Uniform load x 0.75 (or the angle parameter (
    /// For joist = UDL*Shi* k/5.2* 0.7 x k/5.2(this governs),  LWL*0 = 75(lowest floor live load)  )UDL x k/5.2 )
    /// for Bearer = UDL*Shi x k * 0.7 x k (this governs ) , LWL* 0.75   UDL x k )
    /// For joist this is all 
    /// The UDL on floors =UDL*q x spacing (for joist) =UDL x qBS6399 (for bearers)
    /// </summary>
    internal class calsavikLoadCase_PointLoadFloorLiveLoad : calsavikLoadCaseBase
    {




        #region Constructors - Destructors

        /// <summary>
        /// Loads come from Joist_Loadings or Bearer_Loadings according to run type. For any other
        /// type neither runs, so calsavikMatrix gets whatever mMatrixLoads already holds.
        /// </summary>
        internal calsavikLoadCase_PointLoadFloorLiveLoad(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                //Ok to use the member vairable ....

                mLoadCaseId = calsavikEnumLoadCases.PointLoadFloorLiveLoad;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadUniform3;
                EstablishPointLoads(0);

                if (MatrixParms.MatrixRunType == eMatrixRunType.Joist)
                {
                    Joist_Loadings();
                }
                else if (MatrixParms.MatrixRunType == eMatrixRunType.Bearer)
                {
                    Bearer_Loadings();
                }

                var myMatrix = new calsavikMatrix(this);
                myMatrix.RunMatrix(ref mMatrixResults);
                CheckDeflection(null);
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception Ex)
            {
                throw Ex.AddTrace("SourceNameRequired");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }

        #endregion //Constructors


        #region "Loadings"
        /// <summary>
        /// Joist runs take their segments from AllLoadsMinusSupports.LiveLoadUDLColl rather than
        /// CombinedLoadsList, and each segment carries its own live-load entry in Value.
        /// </summary>
        private void Joist_Loadings()
        {
            try
            {
                double myliveload = 0;
                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (var LiveLoad in mMatrixParameters.AllLoadsMinusSupports.LiveLoadUDLColl)
                {
                    calsavikMatrixLoad myMatrixLoad = new calsavikMatrixLoad();
                    myMatrixLoad.LoadLength = LiveLoad.Position.Length;
                    myliveload = LiveLoad.Value.ShiS;

                    // The test uses 0.7 * UDL but the load uses ShiS * UDL, and the test is
                    // against p_clLowestFloorLiveLoad. For UDL 2, ShiS 0.5 and Spacing 450, the
                    // load is 0.5 * 2 * 0.45 = 0.45 when 1.4 exceeds the minimum.
                    if (LiveLoad.Value.UDL * 0.7 > p_clLowestFloorLiveLoad)
                        myMatrixLoad.LoadValue = myliveload * LiveLoad.Value.UDL * mMatrixParameters.Spacing / 1000;
                    else
                        myMatrixLoad.LoadValue = p_clLowestFloorLiveLoad * mMatrixParameters.Spacing / 1000;      // because this equals to the gravity floor load which is  = 75kg/m2

                    mMatrixLoads.Add(myMatrixLoad);
                }
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }

        /// <summary>
        /// Bearer runs walk CombinedLoadsList, look up each run's live-load entry by LiveLoadId and
        /// Country, and scale by the run's FLW instead of the spacing.
        /// </summary>
        private void Bearer_Loadings()
        {
            try
            {
                double myliveload = 0;
                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (var combo in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad myMatrixLoad = new calsavikMatrixLoad();
                    myMatrixLoad.LoadLength = combo.Position.Length;
                    myliveload = (mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].ShiS);

                    // Uses the same threshold as the joist case: 0.7 * UDL decides, ShiS * UDL *
                    // FLW is used when it exceeds the minimum, and otherwise the minimum times
                    // FLW.
                    if (mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].UDL * 0.7 > p_clLowestFloorLiveLoad)
                        myMatrixLoad.LoadValue = myliveload * mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].UDL * combo.FLW;
                    else
                        myMatrixLoad.LoadValue = p_clLowestFloorLiveLoad * combo.FLW;        // because this equals to the gravity floor load which is  = 75kg/m2

                    mMatrixLoads.Add(myMatrixLoad);
                }
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }
        #endregion //Loadings

    }
}
