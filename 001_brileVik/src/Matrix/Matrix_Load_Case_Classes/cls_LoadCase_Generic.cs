/*
 * Builds the generic load case from the generic UDL loads (supports excluded), solves it with
 * calsavikMatrix and runs the strength calculation on the results, with no deflection check. When
 * TCCProperties exists, it is then given the matrix KOne and mEIX.
 */
using solsaFen.Parameters;
using System.Collections.Generic;
using static solsaFen.Matrix.calsavikLoadCaseBase;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_Generic : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_Generic(calsavikEnumLoadCasetype inLoadCaseType, calsavikMatrixParameters MatrixParms)
            : base(MatrixParms)
        {
            try
            {
                LoadCaseId = solsaFen.calsavikEnumLoadCases.Generic;
                LoadCase_Type = inLoadCaseType;

                GetGenericLoadings();
                // mMatrixLoads must be filled before the matrix is built from this case.
                calsavikMatrix Mat = new calsavikMatrix(this);
                Mat.RunMatrix(ref mMatrixResults);
                StrengthCalc(calsavikEnumTestOptions.DoingStrength);

                if (TCCProperties != null)
                {
                    TCCProperties.Setk1_private = mMatrixResults.KOne;
                    TCCProperties.SetEI_effective = mEIX;
                }
            }
            catch (calsavikCS_Exception err)
            {
                throw err.AddTrace("calsavikLoadCase_Generic");
            }
        }

        private void GetGenericLoadings()
        {
            mMatrixLoads = new List<calsavikMatrixLoad>();
            calsavikMatrixLoad ldn;

            // Each UDL becomes one uniform segment with the same value at start and end; only a
            // length is passed, so collection order sets where each segment lies along the member.
            foreach (calsavikLoads.calsavikGenericLoadUDL load in mMatrixParameters.AllLoadsMinusSupports.GenericLoadUDLColl)
            {
                ldn = new calsavikMatrixLoad();
                ldn.LoadLength = load.Position.Length;
                ldn.LoadValue = load.Value;
                ldn.LoadValueAtEnd = load.Value;

                mMatrixLoads.Add(ldn);
            }
        }

        private void CreateTraceFiles(calsavikLoadCaseBase LC)
        {
        }
    }
}
