/*
 * Builds the lists that a project defaults screen binds to: the regions for the settings' country,
 * and the wind classes for the chosen default region. The constructor fills Regions, leaving out
 * any entry whose Id is "ALL" in any letter case. It then makes sure the settings hold a default
 * region before RePopulate runs, because the wind class lookup takes that region. RePopulate
 * rebuilds WindClasses and points the settings' default wind class at an item of the new list. The
 * settings object passed in is changed in place.
 */
using solsaFen;

using designIT_Mobile.Helpers;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace designIT_Mobile.ViewModels
{
  public class ProjectDefaultsViewModel : BaseViewModel
  {
    DITEnvironmentSettings mSettings;
    string mSnowHeader;
    string mWindHeader;

    public ObservableRangeCollection<calsavikCS_Region> Regions { get; set; }
    public ObservableRangeCollection<calsavikCS_WindClass> WindClasses { get; set; }

    public ProjectDefaultsViewModel(DITEnvironmentSettings inSettings) : base()
    {
      mSettings = inSettings;

      Regions = new ObservableRangeCollection<calsavikCS_Region>();
      calsavikColl_Regions regionList = calsavikColl_Lists.GetRegions(inSettings.CountryEnum);
      foreach (calsavikCS_Region reg in regionList)
      {
        if (reg.Id.ToUpper() != "ALL")
        {
          Regions.Add(reg);
        }
      }
      // For Australia the default is the first filtered region. Otherwise it is the first entry of
      // the unfiltered list, so the "ALL" exclusion does not apply there.
      if (mSettings.DefaultRegion == null)
      {
        if (mSettings.CountryEnum == calsavikEnumCountry.Australia)
        {
          mSettings.DefaultRegion = Regions[0];
        }
        else
        {
          mSettings.DefaultRegion = regionList[0];
        }
      }//end null

      mSnowHeader = Globals.CurrentJobElement.CurrentAnalysis.UISnowDescription;
      mWindHeader = Globals.CurrentJobElement.CurrentAnalysis.UIWindDescription;
      RePopulate();
    }

    public void RePopulate()
    {
      bool isCurrentWindClass = false;
      WindClasses = new ObservableRangeCollection<calsavikCS_WindClass>();
      calsavikColl_WindClasses windList = calsavikColl_Lists.GetWindClasses(mSettings.CountryEnum, mSettings.DefaultRegion);
      foreach (calsavikCS_WindClass wind in windList)
      {
        WindClasses.Add(wind);
        // A match by Id replaces the stored default with the list's own instance, so the default
        // is the same object as an item in WindClasses.
        if (mSettings.DefaultWindClass != null && wind.Id == mSettings.DefaultWindClass.Id)
        {
          mSettings.DefaultWindClass = wind;
          isCurrentWindClass = true;
        }
      }
      // With no match, for example after the region changed, the first wind class becomes the
      // default. An empty list keeps the old default.
      if (!isCurrentWindClass & windList.Count > 0)
      {
        mSettings.DefaultWindClass = windList[0];
      }
    }

    public string WindHeader
    {
      get { return mWindHeader; }
      set
      {
        SetProperty(ref mWindHeader, value);
      }
    }



  }//EoC
}//EoN
