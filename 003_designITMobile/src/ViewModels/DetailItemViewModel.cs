/*
 * Holds one installation note and a list of notes for binding; only the list setter raises change
 * notification, since TheDetail assigns its field directly.
 */
using solsaFen.Results;
using designIT_Mobile.Helpers;

namespace designIT_Mobile.ViewModels
{
    public class DetailItemViewModel : ObservableObject
    {
        private calsavikCS_InstallationNote mTheDetail;
        public calsavikCS_InstallationNote TheDetail { get => mTheDetail; set { mTheDetail = value; } }

        public DetailItemViewModel()
        {

        }

        ObservableRangeCollection<calsavikCS_InstallationNote> mDetailsList = new ObservableRangeCollection<calsavikCS_InstallationNote>();

        public ObservableRangeCollection<calsavikCS_InstallationNote> DetailsList
        { get => mDetailsList; set => SetProperty(ref mDetailsList, value); }
    }
}
