/*
 * Carries the list of simple calculation results handed to it, so a results page can bind to
 * ResultsLst; it does no processing of its own.
 */
using System.Collections.Generic;
using solsaFen.Engineering_Simple;


namespace designIT_Mobile.ViewModels
{
    public class ResultsViewModel
    {
        public List<calsavikCS_SimpleCalcResults> ResultsLst { get; set; }
        public ResultsViewModel(List<calsavikCS_SimpleCalcResults> inResultsLst)
        {
            ResultsLst = inResultsLst;

        }
    }
}
