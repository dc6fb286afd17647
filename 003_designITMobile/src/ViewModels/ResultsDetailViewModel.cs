/*
 * Holds one result set from a simple design calculation so that a detail page can bind to it.
 */
using solsaFen.Engineering_Simple;
using designIT_Mobile.Helpers;

namespace designIT_Mobile.ViewModels
{
  public class ResultsDetailViewModel : BaseViewModel
  {
    public calsavikCS_SimpleCalcResults Results { get; set; }

    public ResultsDetailViewModel(calsavikCS_SimpleCalcResults results) : base()
    {
      Results = results;
    }

  }//EoC
}//EoN
