using solsaFen.Engineering_Simple;
using designIT_Mobile.Helpers;

namespace designIT_Mobile.ViewModels
{
  public class ResultsDetailViewModel : BaseViewModel
  {
    public chhCS_SimpleCalcResults Results { get; set; }

    public ResultsDetailViewModel(chhCS_SimpleCalcResults results) : base()
    {
      Results = results;
    }

  }//EoC
}//EoN
