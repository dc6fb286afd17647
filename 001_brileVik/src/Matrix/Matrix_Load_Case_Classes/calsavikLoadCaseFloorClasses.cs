/*
 * Builds one load case per class for a floor joist or bearer and runs it through the matrix
 * solver. Each constructor sets the load case id and equation, establishes point loads, then fills
 * the distributed loads along the member with its own Loadings. It then builds a calsavikMatrix
 * from the load case, runs it into mMatrixResults, and calls CheckDeflection and StrengthCalc in
 * that order. Strength cases also write their dead load factor to DeadLoadOnlyFactor on the matrix
 * parameters. The two overhang cases first replace the parameters with a clone and clear its point
 * loads. They then add a concentrated load at a member end through the shared AddOverhangPointLoad
 * and call ResetMemberNodes before solving.
 */
using System;
using System.Collections.Generic;
using solsaFen.calsavikLoads;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    // Load cases of floor joists and bearers (and the roof beam runs that share them).
    // Loads are kN/m along the member, point loads N; the factors come from calsavikCS_Factors of the country.

    #region "Dead load deflection"

    internal class calsavikLoadCase_DLDeflection : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_DLDeflection(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                // any point loads at their dead load values
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLoadDeflection;
                // Point loads are established while the id is still the point-load case, so they
                // are taken at their dead load values before the id switches to the distributed
                // case.
                EstablishPointLoads(0);
                // The id is switched only after the point loads exist, so the matrix run and the
                // checks that follow see the dead load deflection case.
                mLoadCaseId = calsavikEnumLoadCases.DeadLoadDeflection;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.DeadLoadInclFloor1;
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_DLDeflection");
            }
        }

        // G
        private void Loadings()
        {
            // The self weight is worked out once here and captured by the lambda, rather than
            // being recomputed for each combined load item.
            double SW = mMatrixParameters.CalculateSW();
            // The permanent load is left unfactored, which gives the serviceability value that
            // CheckDeflection tests against.
            SetMatrixLoads(Item => PermanentLoad(Item, SW));
        }
    }

    #endregion

    #region "Dead load strength"

    internal class calsavikLoadCase_DeadLoadStrength : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_DeadLoadStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                // any point loads at their factored dead load values
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLoadStrength;
                // As in the deflection case, point loads are set under the point-load id before
                // the id moves to DeadLoadStrength.
                EstablishPointLoads(0);
                mLoadCaseId = calsavikEnumLoadCases.DeadLoadStrength;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadLoadOnly1;
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_DeadLoadStrength");
            }
        }

        // DL_ONLY_FACTOR * G
        private void Loadings()
        {
            double SW = mMatrixParameters.CalculateSW();
            SetMatrixLoads(Item => Factors.DL_ONLY_FACTOR * PermanentLoad(Item, SW));
            // This runs after the loads are built and records on the parameters which dead load
            // factor this strength case used.
            mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_ONLY_FACTOR;
        }
    }

    #endregion

    #region "Roof live load (deflection)"

    internal class calsavikLoadCase_RoofLiveLoad : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_RoofLiveLoad(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                // This case keeps the point-load id for its whole run, and the equation is already
                // set when EstablishPointLoads is called.
                mLoadCaseId = calsavikEnumLoadCases.PointLoadRoofLiveLoad;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadUniform3;
                EstablishPointLoads(0);
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_RoofLiveLoad");
            }
        }

        // Q roof on the roof load width
        private void Loadings()
        {
            // Each item carries only qRoof times its roof load width, with no dead load. For
            // example, qRoof 0.25 on a width of 2 gives 0.5 along that item.
            SetMatrixLoads(Item => mMatrixParameters.qRoof * RoofWidth(Item));
        }
    }

    #endregion

    #region "Dead and roof live load strength"

    internal class calsavikLoadCase_DeadLiveLoadRoofStrength : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_DeadLiveLoadRoofStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3;
                EstablishPointLoads(0);
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_DeadLiveLoadRoofStrength");
            }
        }

        // DL_COMBINED_DOWN_FACTOR * G + Q_LOAD_FACTOR * Q roof
        private void Loadings()
        {
            double SW = mMatrixParameters.CalculateSW();
            // For each item, the factored permanent load and the factored roof live load on its
            // roof width are summed into one uniform value for that length.
            SetMatrixLoads(Item => Factors.DL_COMBINED_DOWN_FACTOR * PermanentLoad(Item, SW) + Factors.Q_LOAD_FACTOR * mMatrixParameters.qRoof * RoofWidth(Item));
            mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;
        }
    }

    #endregion

    #region "Dead and wind load, uplift"

    internal class calsavikLoadCase_DeadWindLoadUp : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_DeadWindLoadUp(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLoadWindUp;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndWindUp6;
                EstablishPointLoads(0);
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_DeadWindLoadUp");
            }
        }

        // DL_WIND_UPLIFT_FACTOR * G - Wu (net uplift is negative)
        private void Loadings()
        {
            double SW = mMatrixParameters.CalculateSW();
            // The pressure coefficient depends only on whether the wind class is cyclonic: 1.6 if
            // it is, 1.1 if not. It is passed into WindLoad for every item.
            double PressureCoefficient = mMatrixParameters.WindClass.isCyclonic ? 1.6 : 1.1;
            // Wind is subtracted, so an item whose wind exceeds its factored dead load ends up
            // negative. For example, 0.5 of factored dead load less 1.2 of wind gives -0.7.
            SetMatrixLoads(Item => Factors.DL_WIND_UPLIFT_FACTOR * PermanentLoad(Item, SW) - WindLoad(Item, PressureCoefficient));
            mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_WIND_UPLIFT_FACTOR;
        }
    }

    #endregion

    #region "Dead and wind load, down"

    internal class calsavikLoadCase_DeadWindLoadDown : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_DeadWindLoadDown(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLoadWindDown;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndWindDown5;
                EstablishPointLoads(0);
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_DeadWindLoadDown");
            }
        }

        // DL_COMBINED_DOWN_FACTOR * G + Wu (down)
        private void Loadings()
        {
            double SW = mMatrixParameters.CalculateSW();
            // The downward case uses smaller coefficients than uplift (0.72 or 0.56), again chosen
            // only by the cyclonic flag.
            double PressureCoefficient = mMatrixParameters.WindClass.isCyclonic ? 0.72 : 0.56;
            // Here wind is added to the factored dead load, and the WindLoad result is used as
            // returned, with no further factor.
            SetMatrixLoads(Item => Factors.DL_COMBINED_DOWN_FACTOR * PermanentLoad(Item, SW) + WindLoad(Item, PressureCoefficient));
            mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;
        }
    }

    #endregion

    #region "Snow"

    internal class calsavikLoadCase_SnowServiceability : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_SnowServiceability(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.SnowServiceability;
                // Alpine sites use the alpine snow equation, and every other alpine indicator
                // falls to the sub-alpine one.
                if (MatrixParms.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd == calsavikCS_SnowLoad.calsavikEnumAlpineType.Alpine)
                {
                    mLoadCaseEquation = calsavikEnumLoadCaseEquation.AlpineSnow8;
                }
                else
                {
                    mLoadCaseEquation = calsavikEnumLoadCaseEquation.SubAlpineSnow7;
                }
                EstablishPointLoads(0);
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_SnowServiceability");
            }
        }

        // sub-alpine: S; alpine: (J2 G + J2snow S) / J2
        private void Loadings()
        {
            double SW = mMatrixParameters.CalculateSW();
            // SW is passed in because the alpine form of the serviceability load includes the
            // permanent load.
            SetMatrixLoads(Item => SnowServiceabilityLoad(Item, SW));
        }
    }

    internal class calsavikLoadCase_SnowStrength : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_SnowStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.SnowStrength;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndSnowLoad4;
                EstablishPointLoads(0);
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_SnowStrength");
            }
        }

        // DL_COMBINED_DOWN_FACTOR * G + Su + Q_LOAD_FACTOR_SNOW * Q floor
        private void Loadings()
        {
            double SW = mMatrixParameters.CalculateSW();
            // The strength snow load is taken per roof width without a further factor here. Floor
            // live load is added with the snow-combination factor rather than Q_LOAD_FACTOR.
            SetMatrixLoads(Item => Factors.DL_COMBINED_DOWN_FACTOR * PermanentLoad(Item, SW)
                + mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength * RoofWidth(Item)
                + Factors.Q_LOAD_FACTOR_SNOW * FloorLiveLoad(Item));
            mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;
        }
    }

    #endregion

    #region "Cantilever strength"

    internal class calsavikLoadCase_CantileverStrength : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_CantileverStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, bool CantA, bool CantB) : base(MatrixParms, inTestOptions)
        {
            try
            {
                // A true CantA gives the A id, and any other call gives the B id, even when both
                // flags are true.
                mLoadCaseId = CantA ? calsavikEnumLoadCases.CantileverAStrength : calsavikEnumLoadCases.CantileverBStrength;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2;
                EstablishPointLoads(0);
                Loadings(CantA, CantB);
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_CantileverStrength");
            }
        }

        // the loaded cantilever carries DL_COMBINED_DOWN_FACTOR * G + Q_LOAD_FACTOR * Q, the back spans
        // DL_LOW_LOAD_FACTOR * G only: the pattern that gives the largest cantilever moment and back span uplift
        private void Loadings(bool CantA, bool CantB)
        {
            double SW = mMatrixParameters.CalculateSW();
            // CantAEnd is the distance from the member start to the inner end of cantilever A.
            double CantAEnd = mMatrixParameters.SpanSupportModified.CantileverALength;
            // CantBStart is measured from the same start: the total length less overhang B's
            // length.
            double CantBStart = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.OHB.Length;
            double Start = 0;
            // The list is built directly instead of through SetMatrixLoads, because one combined
            // load item can become several matrix loads.
            mMatrixLoads = new List<calsavikMatrixLoad>();
            foreach (calsavikCombinedLoads Item in mMatrixParameters.CombinedLoadsList)
            {
                // Start and End are the item's span along the member, built up by adding item
                // lengths in list order.
                double End = Start + Item.Position.Length;
                double Full = Factors.DL_COMBINED_DOWN_FACTOR * PermanentLoad(Item, SW) + Factors.Q_LOAD_FACTOR * FloorLiveLoad(Item);
                double Low = Factors.DL_LOW_LOAD_FACTOR * PermanentLoad(Item, SW);
                // split the length at the ends of the cantilevers
                List<double> Cuts = new List<double> { Start };
                // The strict comparisons add a cut only strictly inside the item. A cantilever end
                // that falls on an item boundary needs no split. For example, an item from 0 to
                // 3000 with CantAEnd 600 gets cuts 0, 600 and 3000.
                if (CantAEnd > Start && CantAEnd < End)
                {
                    Cuts.Add(CantAEnd);
                }
                if (CantBStart > Start && CantBStart < End)
                {
                    Cuts.Add(CantBStart);
                }
                Cuts.Add(End);
                // Each pair of neighbouring cuts becomes one matrix load. In the example above,
                // that gives loads of length 600 and 2400.
                for (int i = 1; i < Cuts.Count; i++)
                {
                    // Testing the midpoint places each piece wholly on one side of a cut, so a
                    // piece that touches the cantilever end is not misjudged at its boundary.
                    double Middle = (Cuts[i - 1] + Cuts[i]) / 2;
                    // Only a cantilever whose flag is set gets the full load, and with both flags
                    // true both cantilevers get it. Back spans always get the low dead load.
                    bool OnLoadedCantilever = (CantA && Middle < CantAEnd) || (CantB && Middle > CantBStart);
                    calsavikMatrixLoad Load = new calsavikMatrixLoad();
                    Load.LoadLength = Cuts[i] - Cuts[i - 1];
                    Load.LoadValue = OnLoadedCantilever ? Full : Low;
                    mMatrixLoads.Add(Load);
                }
                Start = End;
            }
            // The low factor is recorded because it is the dead load factor on the back spans.
            mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_LOW_LOAD_FACTOR;
        }
    }

    #endregion

    #region "Concentrated load at the overhang"

    internal class calsavikLoadCase_PointLoadOHDeflection : calsavikLoadCaseBase
    {
        /// <summary>
        /// This holds the G45 returned when the overhang load is added, and the G45 property
        /// exposes it.
        /// </summary>
        private double mG45;

        /// <summary>
        /// Share of the concentrated load carried by this member (G45), worked out for the overhang tested.
        /// </summary>
        internal double G45 { get => mG45; }

        internal calsavikLoadCase_PointLoadOHDeflection(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, bool DoLeft) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadOHDefl;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadConcentrated4;
                // The parameters are replaced by the result of CloneParameters before the point
                // loads are cleared, so the clearing and the added load below act on that object.
                mMatrixParameters = mMatrixParameters.CloneParameters();
                mMatrixParameters.AllLoadsMinusSupports.ClearPointLoads();
                // A single zero load covers the whole length, so the load list still spans the
                // member while the concentrated load is its only load.
                mMatrixLoads = new List<calsavikMatrixLoad>();
                calsavikMatrixLoad Load = new calsavikMatrixLoad();
                Load.LoadLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers;
                Load.LoadValue = 0;
                mMatrixLoads.Add(Load);
                // A factor of 1 leaves the concentrated load unfactored for this deflection case,
                // and the returned G45 is kept for the property.
                mG45 = AddOverhangPointLoad(this, DoLeft, 1);
                // Member nodes are reset after the point load is added, so the reset runs on
                // parameters that already include it.
                ResetMemberNodes(mMatrixParameters);
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_PointLoadOHDeflection");
            }
        }

        /// <summary>
        /// Adds the concentrated floor live load (kN of the live load at the overhang end, times G45 and the factor)
        /// at the end of overhang A or B; returns the G45 used.
        /// </summary>
        internal static double AddOverhangPointLoad(calsavikLoadCaseBase LoadCase, bool DoLeft, double Factor)
        {
            calsavikMatrixParameters Parms = LoadCase.Parms;
            int TotalLength = Parms.SpanSupportModified.TotalLengthInSpansAndCantilevers;
            calsavikPointLoad_Wall PointLoad = new calsavikPointLoad_Wall();
            // A left load sits at position 0 and a right load at the total length, which are the
            // two ends of the member.
            PointLoad.Position = new calsavikCS_Position(DoLeft ? 0 : TotalLength, 0);

            // Without a trimmer product and section, the member takes the whole concentrated load
            // (G45 of 1).
            double G45 = 1;
            if (Parms.TrimmerProductAndSection != null)
            {
                // The direction passed is -1 for the left end and +1 for the right end.
                G45 = LoadCase.G45Calculator(PointLoad, DoLeft ? -1 : 1);
            }

            // the concentrated live load of the floor at the overhang end
            double ConcentratedLoad = 0;
            // The largest point load of any item with a live load id is used, converted from kN to
            // N. For example, items with 1.8 and 2.7 give 2700. If no item has an id, the load
            // stays 0.
            foreach (calsavikCombinedLoads Item in Parms.CombinedLoadsList)
            {
                if (!string.IsNullOrEmpty(Item.LiveLoadId))
                {
                    ConcentratedLoad = Math.Max(ConcentratedLoad, mVariousLists.GetLiveLoadList(Parms.Country)[Item.LiveLoadId].PointLoad * 1000);
                }
            }
            // The applied value is Factor times the concentrated load times G45. For example, 1.5
            // × 2700 × 0.6 gives 2430.
            PointLoad.SetPointLoad = Factor * ConcentratedLoad * G45;
            // The load goes into the point-load wall collection of the load case's Parms.
            Parms.AllLoadsMinusSupports.PointLoadWallColl.Add(PointLoad);
            return G45;
        }
    }

    internal class calsavikLoadCase_PointLoadOverhangStrength : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_PointLoadOverhangStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, bool DoLeft, bool DoRight) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadOHStrength;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2;
                mMatrixParameters = mMatrixParameters.CloneParameters();
                mMatrixParameters.AllLoadsMinusSupports.ClearPointLoads();
                // The factored dead load along the member is set before any overhang point load is
                // added. If neither side is requested, the case carries dead load only.
                Loadings();
                if (DoLeft)
                {
                    // The G45 returned here is not kept, and each requested end gets its own call
                    // with its own G45.
                    calsavikLoadCase_PointLoadOHDeflection.AddOverhangPointLoad(this, true, Factors.Q_LOAD_FACTOR);
                }
                if (DoRight)
                {
                    calsavikLoadCase_PointLoadOHDeflection.AddOverhangPointLoad(this, false, Factors.Q_LOAD_FACTOR);
                }
                // Nodes are reset only after both possible overhang loads are in place, just
                // before the matrix is built.
                ResetMemberNodes(mMatrixParameters);
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_PointLoadOverhangStrength");
            }
        }

        // DL_COMBINED_DOWN_FACTOR * G along the member with Q_LOAD_FACTOR * the concentrated load at the overhang end
        private void Loadings()
        {
            double SW = mMatrixParameters.CalculateSW();
            SetMatrixLoads(Item => Factors.DL_COMBINED_DOWN_FACTOR * PermanentLoad(Item, SW));
            mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;
        }
    }

    #endregion
}
