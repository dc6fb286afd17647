/*
 * Runs the uniform live-load deflection case. It sets up point loads, builds one uniform matrix
 * load per combined-load segment, solves the matrix into mMatrixResults, then checks deflection
 * and strength. The loads must exist before the matrix is built from this load case, and both
 * checks follow the solve.
 */
using System;
using System.Collections.Generic;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_LiveLoadDeflection : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_LiveLoadDeflection(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions)
            : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.LiveLoadDeflection;

                mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadUniform3;

                EstablishPointLoads(0);

                LiveLoadDeflectionLoading();

                calsavikMatrix thisMatrix = new solsaFen.calsavikMatrix(this);
                thisMatrix.RunMatrix(ref mMatrixResults);

                CheckDeflection(null);

                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception calsavikEx)
            {
                throw calsavikEx.AddTrace("SourceNameRequired");
            }
        }

        /// <summary>
        /// Each segment's load length is the segment length. Its value is the larger of UDL x ShiS
        /// and p_clLowestFloorLiveLoad, times FLW for bearers or spacing / 1000 for joists. For
        /// example, UDL 1.5 with ShiS 0.7 gives 1.05; if p_clLowestFloorLiveLoad is 1.5 it is used
        /// instead, and a 450 spacing gives 0.675.
        /// </summary>
        private void LiveLoadDeflectionLoading()
        {
            try
            {
                double UDL = 0.0;
                double ShiS = 0.0;
                calsavikMatrixLoad tempMatrixLoad;

                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (var thisCombinedLoads in mMatrixParameters.CombinedLoadsList)
                {
                    tempMatrixLoad = new calsavikMatrixLoad();

                    ShiS = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[thisCombinedLoads.LiveLoadId].ShiS;

                    tempMatrixLoad.LoadLength = thisCombinedLoads.Position.Length;

                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
                    {
                        UDL = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[thisCombinedLoads.LiveLoadId].UDL;

                        // The comparison is strict, but a tie gives the same value on either
                        // branch.
                        if (UDL * ShiS > p_clLowestFloorLiveLoad)
                            tempMatrixLoad.LoadValue = UDL * ShiS * thisCombinedLoads.FLW;
                        else
                            tempMatrixLoad.LoadValue = p_clLowestFloorLiveLoad * thisCombinedLoads.FLW;
                    }
                    else
                    {
                        UDL = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[thisCombinedLoads.LiveLoadId].UDL;

                        if (UDL * ShiS > p_clLowestFloorLiveLoad)
                            tempMatrixLoad.LoadValue = UDL * ShiS * mMatrixParameters.Spacing / 1000;
                        else
                            tempMatrixLoad.LoadValue = p_clLowestFloorLiveLoad * mMatrixParameters.Spacing / 1000d;
                    }

                    mMatrixLoads.Add(tempMatrixLoad);
                }
            }
            catch (Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "SourceNameRequired");
            }
        }
    }
}
