/*
 * Internal class holding references to collated results, matrix parameters, country lists, a limit
 * and a load-case list; neither shown method reads them, CollateResults returns null and
 * TrafficableRoof returns false.
 */
using System.Collections.Generic;
using solsaFen.Parameters;

namespace solsaFen.Matrix
{
    internal class calsavikConversion
    {
        calsavikCS_MatrixCollatedScenarioResults mColatedMatrixResults;
        calsavikMatrixParameters mMatrixParameters;
        calsavikColl_CountrySpecificLists mVariousLists;
        calsavikLimit mLimit;
        List<calsavikLoadCaseBase> mLoadCaseList;
        private calsavikCS_MatrixCollatedScenarioResults CollateResults()
        {
            calsavikCS_MatrixCollatedScenarioResults retValue = null;




            return retValue;

        }

        private bool TrafficableRoof()
        {
            bool retValue = false;






            return retValue;

        }



    }
}
