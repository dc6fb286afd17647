/*
 * Builds the list of snow loads offered for the settings' country and default region. Each zone
 * returned by GetSnowZones is replaced by the settings' own DefaultSnowClass object when their
 * SnowZone text matches, so that exact instance sits in the list. For Australia only a blank or
 * "-" zone and zones tied to the region's state code are kept, while every other country keeps all
 * zones.
 */
using solsaFen;
using designIT_Mobile.Helpers;

namespace designIT_Mobile.ViewModels
{
    public class SnowSettingsViewModel : BaseViewModel
    {
        #region " ### CLASS MEMBERS ### "
        private DITEnvironmentSettings mSettings;
        public ObservableRangeCollection<calsavikCS_SnowLoad> SnowLoads { get; set; }
        #endregion

        #region " ### CONSTRUCTORS ### "
        public SnowSettingsViewModel(DITEnvironmentSettings inSettings)
        {
            mSettings = inSettings;
            SnowLoads = new ObservableRangeCollection<calsavikCS_SnowLoad>();
            foreach (calsavikCS_SnowLoad snowload in calsavikColl_Lists.GetSnowZones(mSettings.CountryEnum, mSettings.DefaultRegion))
            {
                calsavikCS_SnowLoad selectedsnowload;
                // The match is on SnowZone text, not reference: with region zones "AS" and "AT"
                // and a default whose zone is "AT", the list holds the default object in the "AT"
                // position.
                if (mSettings.DefaultSnowClass.SnowZone == snowload.SnowZone)
                {
                    selectedsnowload = mSettings.DefaultSnowClass;
                }
                else
                {
                    selectedsnowload = snowload;
                }
                if (mSettings.CountryEnum == calsavikEnumCountry.Australia)
                {
                    //Only add to list if its an allowable one
                    bool addit = false;
                    // Allowed pairs are any region with a "-" or empty zone, VIC or ACT with AS,
                    // TAS with AT, and NSW with AN, AC or AS. The state is found as a substring of
                    // the region Id, so an Id containing NSW drops an AT zone.
                    if (selectedsnowload.SnowZone == "-" | selectedsnowload.SnowZone == "")
                    {
                        addit = true;
                    }
                    else if (mSettings.DefaultRegion.Id.Contains("VIC") & selectedsnowload.SnowZone == "AS")
                    {
                        addit = true;
                    }
                    else if (mSettings.DefaultRegion.Id.Contains("TAS") & selectedsnowload.SnowZone == "AT")
                    {
                        addit = true;
                    }
                    else if (mSettings.DefaultRegion.Id.Contains("ACT") & selectedsnowload.SnowZone == "AS")
                    {
                        addit = true;
                    }
                    else if (mSettings.DefaultRegion.Id.Contains("NSW") & selectedsnowload.SnowZone == "AN")
                    {
                        addit = true;
                    }
                    else if (mSettings.DefaultRegion.Id.Contains("NSW") & selectedsnowload.SnowZone == "AC")
                    {
                        addit = true;
                    }
                    else if (mSettings.DefaultRegion.Id.Contains("NSW") & selectedsnowload.SnowZone == "AS")
                    {
                        addit = true;
                    }
                    if (addit)
                    {
                        SnowLoads.Add(selectedsnowload);
                    }
                }
                else
                {
                    SnowLoads.Add(selectedsnowload);
                }
            }
        }
        #endregion
    }
}
