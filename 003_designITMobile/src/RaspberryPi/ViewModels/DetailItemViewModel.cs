using solsaFen.Results;
using designIT_Mobile.Helpers;

namespace designIT_Mobile.ViewModels
{
    public class DetailItemViewModel : ObservableObject
    {
        private chhCS_InstallationNote mTheDetail;
        public chhCS_InstallationNote TheDetail { get => mTheDetail; set { mTheDetail = value; } }

        public DetailItemViewModel()
        {

        }

        ObservableRangeCollection<chhCS_InstallationNote> mDetailsList = new ObservableRangeCollection<chhCS_InstallationNote>();

        public ObservableRangeCollection<chhCS_InstallationNote> DetailsList
        { get => mDetailsList; set => SetProperty(ref mDetailsList, value); }
    }
}
