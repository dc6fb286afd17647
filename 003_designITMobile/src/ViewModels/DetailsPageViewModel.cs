/*
 * Lists the current analysis's installation notes for one product, either all of them or only
 * those tagged with a chosen usage group. Setting TheApplication normalises the product name,
 * rebuilds the usage group list and reloads the notes. Setting SelectBy to InstallNumber, or
 * setting UsageSelected, reloads the notes under the current mode. Both lists are built in a
 * scratch collection and swapped in with ReplaceRange, and any exception goes to
 * Globals.HandleException.
 */
using System;
using designIT_Mobile.Helpers;
using solsaFen.Results;


namespace designIT_Mobile.ViewModels
{
	public class DetailsPageViewModel : ObservableObject
    {
        public enum calsavikApplication { hyJOISTFloor, hyJOISTRafters, hySPAN }

        public enum calsavikSelectBy { InstallNumber, Usage}
        private string mUsageSelected ;
        private calsavikSelectBy mSelectBy;
        private string mTheApplication;

        public ObservableRangeCollection<calsavikCS_InstallationNote> Items { get; set; }
        public ObservableRangeCollection<string> InstallGroups { get; set; }

        public DetailsPageViewModel()
        {
            Items = new ObservableRangeCollection<calsavikCS_InstallationNote>();
            InstallGroups = new ObservableRangeCollection<string>();
        }

        public calsavikSelectBy SelectBy
        {
            get { return mSelectBy; }
            set
            {
                SetProperty(ref mSelectBy, value);
                // Switching to Usage does not reload here; the list follows when UsageSelected is
                // set.
                if(value == calsavikSelectBy.InstallNumber)
                    LoadItems();
            }
        }
        
        public string TheApplication
        {
            get { return mTheApplication; }
            set {
                // Spaces are removed and the text upper-cased so it can be compared with
                // upper-cased product names; for example, "hy JOIST Floor" becomes "HYJOISTFLOOR".
                // The value must not be null.
                value = value.Replace(" ", "").ToUpper();
                SetProperty(ref mTheApplication, value);
                this.LoadGroups();
                LoadItems();
            }
        }
        public string UsageSelected
        {
            get { return mUsageSelected; }
            set
            {
                // Stored without a change notification; this setter only triggers the reload.
                mUsageSelected = value;
                LoadItems();
            }
        }
        public void LoadGroups()
        {
            try
            {
                ObservableRangeCollection<string> mList = new ObservableRangeCollection<string>();
                // Items is emptied here as well, so if building the groups fails, the notes list
                // stays empty until LoadItems runs.
                Items.Clear();
                foreach (calsavikCS_InstallationNote oInstallNote in Globals.CurrentJobElement.CurrentAnalysis.AllInstallationNotes)
                {
                    if (oInstallNote.Product.ToUpper() == mTheApplication & !string.IsNullOrEmpty(oInstallNote.Group))
                    {
                        // Group holds comma-separated names: "Walls,,Floors" yields Walls and
                        // Floors. Blank pieces are dropped, and a name already collected is not
                        // added again (that check is case-sensitive).
                        foreach (string Item in oInstallNote.Group.Split(','))
                        {
                            if (!string.IsNullOrWhiteSpace(Item) && mList.IndexOf(Item) == -1)
                                mList.Add(Item);
                        }
                    }

                }
                InstallGroups.ReplaceRange(mList);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        public void LoadItems()
        {
            try
            {
                ObservableRangeCollection<calsavikCS_InstallationNote> mList = new ObservableRangeCollection<calsavikCS_InstallationNote>();
                // Cleared first, so after an exception the list is left empty rather than stale.
                Items.Clear();
                foreach (calsavikCS_InstallationNote oInstallNote in Globals.CurrentJobElement.CurrentAnalysis.AllInstallationNotes)
                {
                    // In either mode, only notes that have an image and are flagged for the menu
                    // are candidates.
                    if (!string.IsNullOrEmpty(oInstallNote.ImageName) & oInstallNote.InMenu)
                    {
                        if (this.SelectBy == calsavikSelectBy.InstallNumber)
                        {
                            if (oInstallNote.Product.ToUpper() == mTheApplication)
                            {
                                mList.Add(oInstallNote);
                            }
                        }
                        else
                        {
                            ///searching by Group
                            if (this.SelectBy == calsavikSelectBy.Usage)
                            {
                                if (oInstallNote.Product.ToUpper() == this.TheApplication && !string.IsNullOrEmpty(oInstallNote.Group))
                                {
                                    foreach (string Item in oInstallNote.Group.Split(','))
                                    {
                                        // The usage match ignores case, so a group entry "floors"
                                        // matches a selected "Floors".
                                        if (!string.IsNullOrWhiteSpace(Item) && Item.ToUpper() == UsageSelected.ToUpper())
                                        {
                                            mList.Add(oInstallNote);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                Items.ReplaceRange(mList);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
    }
}
