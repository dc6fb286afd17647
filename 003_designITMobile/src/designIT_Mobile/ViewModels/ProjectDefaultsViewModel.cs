using solsaFen;
using solsaFen.Hardware;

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

    public ObservableRangeCollection<chhCS_Region> Regions { get; set; }
    public ObservableRangeCollection<chhCS_WindClass> WindClasses { get; set; }

    public ProjectDefaultsViewModel(DITEnvironmentSettings inSettings) : base()
    {
      mSettings = inSettings;

      Regions = new ObservableRangeCollection<chhCS_Region>();
      chhColl_Regions regionList = chhColl_Lists.GetRegions(inSettings.CountryEnum);
      foreach (chhCS_Region reg in regionList)
      {
        if (reg.Id.ToUpper() != "ALL")
        {
          Regions.Add(reg);
        }
      }
      if (mSettings.DefaultRegion == null)
      {
        if (mSettings.CountryEnum == chhEnumCountry.Common)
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
      WindClasses = new ObservableRangeCollection<chhCS_WindClass>();
      chhColl_WindClasses windList = chhColl_Lists.GetWindClasses(mSettings.CountryEnum, mSettings.DefaultRegion);
      foreach (chhCS_WindClass wind in windList)
      {
        WindClasses.Add(wind);
        if (mSettings.DefaultWindClass != null && wind.Id == mSettings.DefaultWindClass.Id)
        {
          mSettings.DefaultWindClass = wind;
          isCurrentWindClass = true;
        }
      }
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
