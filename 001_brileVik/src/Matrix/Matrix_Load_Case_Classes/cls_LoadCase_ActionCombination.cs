/*
 * Builds a load case from the combined-load list and solves it: each combined load becomes one
 * matrix load, calsavikMatrix runs on this case and fills mMatrixResults, and then deflection
 * (serviceability types only) and strength are checked. The order in the constructor matters,
 * because the matrix reads mMatrixLoads when it is created and the checks read the results of
 * RunMatrix.
 */
using solsaFen.Parameters;
using System.Collections.Generic;
using static solsaFen.Matrix.calsavikLoadCaseBase;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_ActionCombination : calsavikLoadCaseBase
    {
        #region NewMatrixMethodCode


        internal calsavikLoadCase_ActionCombination(calsavikEnumLoadCasetype inLoadCaseType, solsaFen.Parameters.calsavikLimit inLimit, calsavikMatrixParameters MatrixParms)
            : base(MatrixParms)
        {
            try
            {
                this.LoadCaseId = solsaFen.calsavikEnumLoadCases.ActionCombination;
                this.LoadCase_Type = inLoadCaseType;
            
                GetActionCombinationLoadings();

                calsavikMatrix Mat = new calsavikMatrix(this);
                Mat.RunMatrix(ref mMatrixResults);

                // Both serviceability types run the deflection check against inLimit; any other
                // type goes straight to the strength calculation.
                if (inLoadCaseType == calsavikEnumLoadCasetype.Serviceability | inLoadCaseType == calsavikEnumLoadCasetype.Serviceability_LongTerm)
                {
                    mTestOptions = calsavikEnumTestOptions.DoingDeflection;
                    CheckDeflection(inLimit);
                }

                StrengthCalc(calsavikEnumTestOptions.DoingStrength);

                // Done last, so TCCProperties receives the KOne and mEIX of this run.
                if (TCCProperties != null)
            {
                TCCProperties.Setk1_private = mMatrixResults.KOne;
                TCCProperties.SetEI_effective = mEIX;
            }
            }
            catch( calsavikCS_Exception err)
            {
                throw err.AddTrace("SourceNameRequired");
            }
        }

        private void GetActionCombinationLoadings()
        {
            mMatrixLoads = new List<calsavikMatrixLoad>();
            calsavikMatrixLoad ldn;

            // Entries map one-to-one in list order; only LoadLength and LoadValue are set.
            foreach (calsavikCombinedLoads cl in mMatrixParameters.CombinedLoadsList)
            {
                ldn = new calsavikMatrixLoad();
                ldn.LoadLength = cl.Position.Length;
                ldn.LoadValue = cl.GenericLoad;

                mMatrixLoads.Add(ldn);
            }
        }

        private void CreateTraceFiles(calsavikLoadCaseBase LC)
        {
        }

        #endregion
    }
}
