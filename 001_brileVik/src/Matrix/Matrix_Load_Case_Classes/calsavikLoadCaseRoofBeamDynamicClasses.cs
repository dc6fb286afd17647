/*
 * Defines roof beam load cases and dynamic point-load runs of the member matrix. Each roof beam
 * case sets its load case id and equation, places the roof concentrated load, builds one matrix
 * load per combined load through SetMatrixLoads, runs the matrix into mMatrixResults, and then
 * checks deflection and strength, which read the results of that run. The dynamic cases put one
 * zero-valued load over the whole member, so only the point loads already on the parameters act.
 * They run the matrix and pass the deflection back through ref arguments. A calsavikCS_Exception
 * gets the class name added to its trace and is rethrown.
 */
using System;
using System.Collections.Generic;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    #region "Roof beams"

    /// <summary>
    /// Dead load deflection case for a roof beam: the roof concentrated load together with the
    /// permanent load G.
    /// </summary>
    internal class calsavikLoadCase_RoofBeam_PointLoadDLDeflection : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_RoofBeam_PointLoadDLDeflection(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLoadDeflection_ForRoofBeams;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.DeadLoadInclFloor1;
                // The point load and the distributed loads are both set before the matrix is
                // created and run from this load case.
                LoadingPoint_RoofConcentrated();
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                // Only calsavikCS_Exception is caught here, so any other exception passes up
                // without the added trace.
                throw ex.AddTrace("calsavikLoadCase_RoofBeam_PointLoadDLDeflection");
            }
        }

        // G: roof mass over the roof load width, 0.02 RLW^2 and self weight
        private void Loadings()
        {
            // For a roof beam run, PermanentLoad gives RM/100 × RLW + 0.02 RLW² + SW/100. For
            // example, RM 50, RLW 2 and SW 20 give 1.0 + 0.08 + 0.2 = 1.28 kN/m.
            double SW = mMatrixParameters.CalculateSW();
            SetMatrixLoads(Item => PermanentLoad(Item, SW));
        }
    }

    internal class calsavikLoadCase_RoofBeam_PointLoadRoofLiveLoad : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_RoofBeam_PointLoadRoofLiveLoad(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadRoofLiveLoad_ForRoofBeams;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadUniform3;
                LoadingPoint_RoofConcentrated();
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_RoofBeam_PointLoadRoofLiveLoad");
            }
        }

        // Q roof over the roof load width
        private void Loadings()
        {
            // RoofWidth is the spacing in metres for rafters and the item's RLW otherwise. For
            // example, qRoof 0.25 with RLW 3 gives 0.75 kN/m.
            SetMatrixLoads(Item => mMatrixParameters.qRoof * RoofWidth(Item));
        }
    }

    internal class calsavikLoadCase_RoofBeam_SnowServiceability : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_RoofBeam_SnowServiceability(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.SnowServiceability_ForRoofBeams;
                // Alpine selects equation 8, and every other alpine type selects the sub-alpine
                // equation 7.
                if (MatrixParms.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd == calsavikCS_SnowLoad.calsavikEnumAlpineType.Alpine)
                {
                    mLoadCaseEquation = calsavikEnumLoadCaseEquation.AlpineSnow8;
                }
                else
                {
                    mLoadCaseEquation = calsavikEnumLoadCaseEquation.SubAlpineSnow7;
                }
                LoadingPoint_RoofConcentrated();
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_RoofBeam_SnowServiceability");
            }
        }

        // sub-alpine: S; alpine: (J2 G + J2snow S) / J2
        private void Loadings()
        {
            double SW = mMatrixParameters.CalculateSW();
            // For any type other than sub-alpine, the load is (J2dead G + J2snow S) / J2dead. The
            // deflection check multiplies the result by J2dead. For example, J2dead 2, J2snow 1, G
            // 1.28 and S 0.5 give (2.56 + 0.5) / 2 = 1.53, and 1.53 × 2 = 3.06.
            SetMatrixLoads(Item => SnowServiceabilityLoad(Item, SW));
        }
    }

    internal class calsavikLoadCase_RoofBeam_SnowStrength : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_RoofBeam_SnowStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.SnowStrength_ForRoofBeams;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndSnowLoad4;
                LoadingPoint_RoofConcentrated();
                Loadings();
                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_RoofBeam_SnowStrength");
            }
        }

        // DL_COMBINED_DOWN_FACTOR * G + Su
        private void Loadings()
        {
            double SW = mMatrixParameters.CalculateSW();
            // The strength snow load Su is spread over the roof width, and only G is scaled by the
            // factor.
            SetMatrixLoads(Item => Factors.DL_COMBINED_DOWN_FACTOR * PermanentLoad(Item, SW)
                + mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength * RoofWidth(Item));
            // Records on the shared parameters the factor that was applied to G in this case.
            mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;
        }
    }

    #endregion

    #region "Dynamic (floor flexibility) point loads"

    /// <summary>
    /// The member under the point loads already placed on its parameters (no distributed load): stores the
    /// largest deflection of span SpanNo (or, for the uplift re-run, of the whole member in DD[1]) and,
    /// when asked, the support reactions (kN, positive = uplift) in Reactions[SpanNo, support].
    /// </summary>
    internal class calsavikLoadCase_DynamicMidSpan : calsavikLoadCaseBase
    {
        /// <summary>
        /// SpanNo is 1-based. DD and Reactions belong to the caller and are filled across repeated
        /// runs, one span per run.
        /// </summary>
        internal calsavikLoadCase_DynamicMidSpan(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, int SpanNo, ref double[] DD,
            bool StoreReactions, ref double[,] Reactions, bool IsUplift = false) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.DynamicPointLoadMidSpan;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.FloorFlexibility5;
                // A single zero-valued load over TotalLengthInSpansAndCantilevers gives the matrix
                // a load list with no distributed load.
                mMatrixLoads = new List<calsavikMatrixLoad>();
                calsavikMatrixLoad Load = new calsavikMatrixLoad();
                Load.LoadLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers;
                Load.LoadValue = 0;
                mMatrixLoads.Add(Load);

                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);

                // In an uplift run the search covers every node from 1 to the last, and the result
                // goes to DD[1]. Otherwise it covers the nodes from reaction node React[SpanNo] to
                // React[SpanNo + 1], and the result goes to DD[SpanNo].
                int FirstNode = 1;
                int LastNode = mMatrixResults.DD.Length - 1;
                int Index = 1;
                if (!IsUplift)
                {
                    FirstNode = mMemberNodes.React[SpanNo];
                    LastNode = mMemberNodes.React[SpanNo + 1];
                    Index = SpanNo;
                }
                // Signed values are compared from a start of 0, with no absolute value taken. A
                // range whose deflections are all negative therefore records 0.
                double MaxDeflection = 0;
                for (int Node = FirstNode; Node <= LastNode; Node++)
                {
                    if (mMatrixResults.DD[Node] > MaxDeflection)
                    {
                        MaxDeflection = mMatrixResults.DD[Node];
                    }
                }
                // The array is created when null, or grown to Index + 1 with existing entries
                // kept. For example, a length of 2 with SpanNo 3 becomes a length of 4, and the
                // new DD[2] is 0.
                if (DD == null || DD.Length <= Index)
                {
                    Array.Resize(ref DD, Index + 1);
                }
                DD[Index] = MaxDeflection;
                mMatrixParameters.DebugResults.AddRow("     Deflection span " + Index.ToString(), MaxDeflection.ToString("##0.00"));

                // Reactions are copied only when asked for and when the row for SpanNo exists.
                // Columns start at support 1 and stop at the shorter of the two arrays, so column
                // 0 is never written.
                if (StoreReactions && Reactions != null && SpanNo < Reactions.GetLength(0))
                {
                    for (int Support = 1; Support < mMatrixResults.Reactions.Length && Support < Reactions.GetLength(1); Support++)
                    {
                        Reactions[SpanNo, Support] = mMatrixResults.Reactions[Support];
                    }
                }
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_DynamicMidSpan");
            }
        }
    }

    /// <summary>
    /// The member under the point load placed at the end of overhang A (DoLeft) or B: returns the tip deflection (mm).
    /// </summary>
    internal class calsavikLoadCase_DynamicOH : calsavikLoadCaseBase
    {
        /// <summary>
        /// Sets the ref argument DD to the absolute tip deflection of overhang A when DoLeft is
        /// true, otherwise of overhang B.
        /// </summary>
        internal calsavikLoadCase_DynamicOH(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, bool DoLeft, ref double DD) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.DynamicPointLoad;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.FloorFlexibility5;
                mMatrixLoads = new List<calsavikMatrixLoad>();
                calsavikMatrixLoad Load = new calsavikMatrixLoad();
                Load.LoadLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers;
                Load.LoadValue = 0;
                mMatrixLoads.Add(Load);

                calsavikMatrix Matrix = new calsavikMatrix(this);
                Matrix.RunMatrix(ref mMatrixResults);

                // The tip of overhang A is node 1 and the tip of overhang B is the last node. The
                // absolute value makes the reported tip deflection independent of its sign.
                DD = Math.Abs(DoLeft ? mMatrixResults.DD[1] : mMatrixResults.DD[mMatrixResults.DD.Length - 1]);
                mMatrixParameters.DebugResults.AddRow("     Overhang " + (DoLeft ? "A" : "B") + " tip deflection", DD.ToString("##0.00"));
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikLoadCase_DynamicOH");
            }
        }
    }

    #endregion
}
