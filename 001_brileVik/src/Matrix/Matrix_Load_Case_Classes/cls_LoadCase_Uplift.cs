/*
 * Builds the uplift load case: generic UDLs (supports excluded) become matrix loads, the kOne
 * value supplied by the caller is stored and passed to calsavikMatrix, and after the run
 * deflection and strength are checked. Any exception, including a calsavikCS_Exception, is wrapped
 * in a new calsavikCS_Exception.
 */
using solsaFen.Parameters;
using System;
using System.Collections.Generic;
using static solsaFen.Matrix.calsavikLoadCaseBase;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_Uplift : calsavikLoadCaseBase
    {
        #region NewMatrixMethodCode
        private double mkOneUplift;

        internal double kOneUplift { get => mkOneUplift; set => mkOneUplift = value; }

        internal calsavikLoadCase_Uplift(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, double inkOne)
            : base(MatrixParms, inTestOptions)
        {
            try
            {
                mkOneUplift = inkOne;

                mLoadCaseId = calsavikEnumLoadCases.Uplift;
                // mLoadCaseEquation is copied from the LoadCaseEquation property as it stands at
                // this point.
                mLoadCaseEquation = LoadCaseEquation;
                GetGenericLoadings();
                calsavikMatrix Mat = new calsavikMatrix(this);
                // kOneUplift goes on the matrix before RunMatrix is called.
                Mat.kOneUplift = mkOneUplift;
                Mat.RunMatrix(ref mMatrixResults);
                CheckDeflection(null);
                StrengthCalc(inTestOptions);
            }
            catch (Exception err)
            {
                throw new calsavikCS_Exception(err, "SourceNameRequired");
            }
        }

        private void GetGenericLoadings()
        {
            mMatrixLoads = new List<calsavikMatrixLoad>();
            calsavikMatrixLoad ldn = new calsavikMatrixLoad();

            // One segment per UDL in collection order; only LoadValue is set, so LoadValueAtEnd
            // keeps its default.
            foreach (calsavikLoads.calsavikGenericLoadUDL load in mMatrixParameters.AllLoadsMinusSupports.GenericLoadUDLColl)
            {
                ldn = new calsavikMatrixLoad();
                ldn.LoadLength = load.Position.Length;
                ldn.LoadValue = load.Value;
                mMatrixLoads.Add(ldn);
            }
        }
        #endregion
    }
}
