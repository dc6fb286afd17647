// Helpers/DITSettings.cs

using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace designIT_Mobile.Helpers
{
  /// <summary>
  /// This is the Settings static class that can be used in your Core solution or in any
  /// of your client applications. All settings are laid out the same exact way with getters
  /// and setters. 
  /// </summary>
  public static class DITSettings
  {
    #region Setting Keys

    //Setting keys. Sometimes useful not to make these visible to help encapsulation.

    private const string CountryKey = "Country";
    /// <summary>
    /// Each key names the stored entry on the device; renaming one makes existing installs read the
    /// default instead of the saved value.
    /// </summary>
    private const string SpecifierNameKey = "SpecifierName";
    private const string SpecifierBusinessNameKey = "SpecifierBusinessName";
    private const string SpecifierEmailKey = "SpecifierEmail";
    private const string SpecifierAddress1Key = "SpecifierAddress1";
    private const string SpecifierAddress2Key = "SpecifierAddress2";
    private const string SpecifierCityKey = "SpecifierCity";
    private const string SpecifierPostCodeKey = "SpecifierPostCode";
    private const string SpecifierPhoneKey = "SpecifierPhone";
    private const string SpecifierMobileKey = "SpecifierMobile";
    private const string ProjectNameKey = "ProjectName";
    private const string ProjectAddress1Key = "ProjectAddress1";
    private const string ProjectAddress2Key = "ProjectAddress2";
    private const string ProjectCityKey = "ProjectCity";
    private const string ProjectRegionKey = "ProjectRegion";
    private const string ProjectPostCodeKey = "ProjectPostCode";
    private const string ProjectForKey = "ProjectFor";
    private const string ProjectReferenceKey = "ProjectReference";
    //Set default wind class on project database creation, on restore it is updated from that database
    private const string ProjectWindClassKey = "ProjectWindClass";
    private const string ProjectSnowDetailsKey = "ProjectSnowDetails";
    //new glam info
    private const string ProjectGlulamCriteriaKey = "ProjectGlulamCriteria";
    private const string ProjectGlulamClassKey = "ProjectGlulamClass";
    //New Keys
    private const string LitVersionKey = "LitVersion"; //Used to pop-up changes
    private const string RegisteredKey = "Registered"; //Set after first email is done
    private const string AdvertVersionKey = "AdvertVersion"; //Set on first install 
    private const string ShowAdvertKey = "ShowAdvert"; //Set on first install


    #endregion
    /// <summary>
    /// Gets or sets the Application Settings using the CrossSetting plugin so we don't need to implement per each platform.
    /// </summary>
    
    private static ISettings AppSettings
    {
      get
      {
                
        // CrossSettings.Current is fetched on every access, so each property read or write goes
        // straight to the platform store with no cache in this class.
        return CrossSettings.Current;
      }
    }


    #region Setting Constants

    //Set defaults (used at constructor only)

    private static readonly string CountryDefault = string.Empty;
    /// <summary>
    /// Each default is what the matching getter returns while its key has never been written.
    /// </summary>
    private static readonly string SpecifierNameDefault = string.Empty;
    private static readonly string SpecifierBusinessNameDefault = string.Empty;
    private static readonly string SpecifierEmailDefault = string.Empty;
    private static readonly string SpecifierAddress1Default = string.Empty;
    private static readonly string SpecifierAddress2Default = string.Empty;
    private static readonly string SpecifierCityDefault = string.Empty;
    private static readonly string SpecifierPostCodeDefault = string.Empty;
    private static readonly string SpecifierPhoneDefault = string.Empty;
    private static readonly string SpecifierMobileDefault = string.Empty;
    private static readonly string ProjectNameDefault = string.Empty;
    private static readonly string ProjectAddress1Default = string.Empty;
    private static readonly string ProjectAddress2Default = string.Empty;
    private static readonly string ProjectCityDefault = string.Empty;
    private static readonly string ProjectRegionDefault = string.Empty;
    private static readonly string ProjectPostCodeDefault = string.Empty;
    private static readonly string ProjectForDefault = string.Empty;
    private static readonly string ProjectReferenceDefault = string.Empty;
    //Set default wind levels on project creation
    private static readonly string ProjectWindClassDefault = string.Empty;
    private static readonly string ProjectSnowDetailsDefault = string.Empty;
    private static readonly string ProjectGlulamCriteriaDefault = string.Empty;
    private static readonly string ProjectGlulamClassDefault = string.Empty;
    //New Keys
    private static readonly string LitVersionDefault = "-1"; //Used to pop-up changes
    /// <summary>
    /// All values are stored as strings, so flags and version numbers are kept as text such as
    /// "false", "yes" and "-1".
    /// </summary>
    private static readonly string RegisteredDefault = "false"; //Set after first email is done
    private static readonly string AdvertVersionDefault = "-1"; //Set on first install 
    private static readonly string ShowAdvertDefault = "yes"; //Set on first install


    #endregion

    /// <summary>
    /// Clears all the environment settings so they are not preset.
    /// </summary>
    public static void ClearSettings()
    {
      // Writes the same values the defaults hold, so afterwards the getters read as on a fresh
      // install; the keys are overwritten rather than removed. Project name, address, city, post
      // code, For, Reference and LitVersion are left as they are.
      Country = "";
      SpecifierName = "";
      SpecifierBusinessName = "";
      SpecifierEmail = "";
      SpecifierAddress1 = "";
      SpecifierAddress2 = "";
      SpecifierCity = "";
      SpecifierPostCode = "";
      SpecifierPhone = "";
      SpecifierMobile = "";

      ProjectRegion = "";
      ProjectWindClass = "";
      ProjectSnowDetails = "";
      ProjectGlulamClass = "";
      ProjectGlulamCriteria = "";

      // Registration and advert values go back to their defaults along with the specifier details.
      Registered = "false";
      ShowAdvert = "yes";
      AdvertVersion = "-1";
}

        /// <summary>
        /// Saves the version of the language file into the settings.
        /// </summary>
        /// <param name="Ver">Ver.</param>
        public static void SaveLitVersion(string Ver)
        {
            LitVersion = Ver;
        }



        /// <summary>
        /// Takes the project settings that are edited on the app and copies them to DITSettings. The underlying DB is updated on exit,
        /// so any unnecessary DB writes are avoided. Used when starting an app job and before the job is written to the database.
        /// </summary>
        /// <param name="TheProject">The current job project information.</param>
        public static void SaveProjectAndSpecifierSettings(solsaFen.Members.calsavikCS_Job TheProject)
    {
      //Now save the settings back to DITSettings
      if (TheProject.ProjectCountry == solsaFen.calsavikEnumCountry.Australia)
      {
        // Country is stored as display text. Every country other than Australia is written as "New
        // Zealand", and LoadProjectAndSpecifierSettings compares against the exact text
        // "Australia".
        Country = "Australia";
      }
      else
      {
        Country = "New Zealand";
      }
      //save specifier info
      SpecifierName = TheProject.SpecifierName;
      // The job's SpecifierBusiness maps to the SpecifierBusinessName key.
      SpecifierBusinessName = TheProject.SpecifierBusiness;
      SpecifierEmail = TheProject.SpecifierEmail;
      SpecifierAddress1 = TheProject.SpecifierAddress1;
      SpecifierAddress2 = TheProject.SpecifierAddress2;
      SpecifierCity = TheProject.SpecifierCity;
      SpecifierPostCode = TheProject.SpecifierPostCode;
      SpecifierPhone = TheProject.SpecifierPhone;
      SpecifierMobile = TheProject.SpecifierMobile;
      //save project environment info (project name and address are not saved)
      ProjectRegion = TheProject.ProjectRegion.Id;
      ProjectWindClass = TheProject.ProjectWindClass.Id;
      ProjectSnowDetails = TheProject.ProjectSnowClass.SnowString;
      // Glulam values are stored as enum member names for Enum.Parse to turn back on load, so
      // renaming an enum member stops older saved names from loading. A value with no named member
      // gives null from Enum.GetName.
      ProjectGlulamClass = Enum.GetName(typeof(solsaFen.calsavikEnum_GLTAAServiceClass), TheProject.GLTAAServiceClass);
      ProjectGlulamCriteria = Enum.GetName(typeof(solsaFen.calsavikEnum_GLTAAServiceabilityCriteria), TheProject.GLTAAServiceabilityCriteria);
        }

        /// <summary>
        /// Loads the project and specifier settings from the DITSettings into a project. The project should be populated
        /// with the country, region and other items before the method is called. The DITSettings are then used to populate
        /// other items into the project.
        /// </summary>
        /// <param name="TheProject">The project where specifier and project details are to be loaded.</param>
    public static void LoadProjectAndSpecifierSettings( solsaFen.Members.calsavikCS_Job TheProject)
    {
      //Get the right country enum
      solsaFen.calsavikEnumCountry myEnumCountry;
      // Only Australia and NewZealand are produced; every other project country is treated as
      // NewZealand for the snow load.
      if (TheProject.ProjectCountry == solsaFen.calsavikEnumCountry.Australia)
      {
        myEnumCountry = solsaFen.calsavikEnumCountry.Australia;
      }
      else
      {
        myEnumCountry = solsaFen.calsavikEnumCountry.NewZealand;
      }
      //Do specifier Stuff
      TheProject.SpecifierName = SpecifierName;
      TheProject.SpecifierBusiness = SpecifierBusinessName;
      TheProject.SpecifierEmail = SpecifierEmail;
      TheProject.SpecifierAddress1 = SpecifierAddress1;
      TheProject.SpecifierAddress2 = SpecifierAddress2;
      TheProject.SpecifierCity = SpecifierCity;
      TheProject.SpecifierPostCode = SpecifierPostCode;
      TheProject.SpecifierPhone = SpecifierPhone;
      TheProject.SpecifierMobile = SpecifierMobile;

      //Now do project wind class
      TheProject.ProjectRegion.Id = ProjectRegion;
      TheProject.ProjectWindClass.Id = ProjectWindClass;

      //Snow levels  - solsaFen.chhCS_SnowLoads is dodgy, do not use collection methods
      TheProject.ProjectSnowClass = new solsaFen.calsavikCS_SnowLoad(myEnumCountry, ProjectSnowDetails);

      //Glulam class and criteria are only loaded for Australia
      if (Country == "Australia")
      {
        // The test reads the stored Country setting, not the job's country. Enum.Parse is
        // case-sensitive and throws ArgumentException on an empty or unknown name, so both glulam
        // keys must hold member names whenever Country is "Australia".
        TheProject.GLTAAServiceClass = (solsaFen.calsavikEnum_GLTAAServiceClass)Enum.Parse(
        typeof(solsaFen.calsavikEnum_GLTAAServiceClass), ProjectGlulamClass);
        TheProject.GLTAAServiceabilityCriteria = (solsaFen.calsavikEnum_GLTAAServiceabilityCriteria)Enum.Parse(
            typeof(solsaFen.calsavikEnum_GLTAAServiceabilityCriteria), ProjectGlulamCriteria);
      }

    }

    /// <summary>
    /// Holds "Australia" or "New Zealand" when written by SaveProjectAndSpecifierSettings, and ""
    /// before any save or after ClearSettings.
    /// </summary>
    public static string Country
    {
      get
      {

        return AppSettings.GetValueOrDefault(CountryKey, CountryDefault);
      }
      set
      {
        
        AppSettings.AddOrUpdateValue(CountryKey, value);
      }
    }

    public static string SpecifierName
    {
      get
      {
        return AppSettings.GetValueOrDefault(SpecifierNameKey, SpecifierNameDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SpecifierNameKey, value);
      }
    }

    public static string SpecifierBusinessName
    {
      get
      {
        return AppSettings.GetValueOrDefault(SpecifierBusinessNameKey, SpecifierBusinessNameDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SpecifierBusinessNameKey, value);
      }
    }

    public static string SpecifierEmail
    {
      get
      {
        return AppSettings.GetValueOrDefault(SpecifierEmailKey, SpecifierEmailDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SpecifierEmailKey, value);
      }
    }

    public static string SpecifierAddress1
    {
      get
      {
        return AppSettings.GetValueOrDefault(SpecifierAddress1Key, SpecifierAddress1Default);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SpecifierAddress1Key, value);
      }
    }

    public static string SpecifierAddress2
    {
      get
      {
        return AppSettings.GetValueOrDefault(SpecifierAddress2Key, SpecifierAddress2Default);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SpecifierAddress2Key, value);
      }
    }
    public static string SpecifierCity
    {
      get
      {
        return AppSettings.GetValueOrDefault(SpecifierCityKey, SpecifierCityDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SpecifierCityKey, value);
      }
    }

    public static string SpecifierPostCode
    {
      get
      {
        return AppSettings.GetValueOrDefault(SpecifierPostCodeKey, SpecifierPostCodeDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SpecifierPostCodeKey, value);
      }
    }

    public static string SpecifierPhone
    {
      get
      {
        return AppSettings.GetValueOrDefault(SpecifierPhoneKey, SpecifierPhoneDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SpecifierPhoneKey, value);
      }
    }

    public static string SpecifierMobile
    {
      get
      {
        return AppSettings.GetValueOrDefault(SpecifierMobileKey, SpecifierMobileDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SpecifierMobileKey, value);
      }
    }

    /// <summary>
    /// Neither the save method nor ClearSettings in this class touches the project name, address,
    /// city, post code, For or Reference keys.
    /// </summary>
    public static string ProjectName
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectNameKey, ProjectNameDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectNameKey, value);
      }
    }

    public static string ProjectAddress1
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectAddress1Key, ProjectAddress1Default);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectAddress1Key, value);
      }
    }

    public static string ProjectAddress2
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectAddress2Key, ProjectAddress2Default);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectAddress2Key, value);
      }
    }
    public static string ProjectCity
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectCityKey, ProjectCityDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectCityKey, value);
      }
    }

    /// <summary>
    /// Holds the job region's Id, which ProjectRegionObject uses as its lookup key.
    /// </summary>
    public static string ProjectRegion
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectRegionKey, ProjectRegionDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectRegionKey, value);
      }
    }

        /// <summary>
        /// Gets an object that represents the project region from the list of regions
        /// for the country. Assumes globals are already set from items in Dit Settings
        /// </summary>
        /// <value>The project region object.</value>
    public static solsaFen.calsavikCS_Region ProjectRegionObject
    {
      get 
      {
        // The region list comes from Globals.COUNTRY, not the Country setting, so the two must
        // agree for the stored Id to be found.
        return solsaFen.calsavikColl_Lists.GetRegions(Globals.COUNTRY).GetItem(ProjectRegion);
      }
    }

    public static string ProjectPostCode
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectPostCodeKey, ProjectPostCodeDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectPostCodeKey, value);
      }
    }

    public static string ProjectFor
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectForKey, ProjectForDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectForKey, value);
      }
    }

    public static string ProjectReference
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectReferenceKey, ProjectReferenceDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectReferenceKey, value);
      }
    }

    /// <summary>
    /// Holds the job wind class Id.
    /// </summary>
    public static string ProjectWindClass
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectWindClassKey, ProjectWindClassDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectWindClassKey, value);
      }
    }

    /// <summary>
    /// Holds calsavikCS_SnowLoad.SnowString, read back together with the country in
    /// LoadProjectAndSpecifierSettings.
    /// </summary>
    public static string ProjectSnowDetails
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectSnowDetailsKey, ProjectSnowDetailsDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectSnowDetailsKey, value);
      }
    }

    /// <summary>
    /// Holds a calsavikEnum_GLTAAServiceabilityCriteria member name, or "" by default.
    /// </summary>
    public static string ProjectGlulamCriteria
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectGlulamCriteriaKey, ProjectGlulamCriteriaDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectGlulamCriteriaKey, value);
      }
    }

    /// <summary>
    /// Holds a calsavikEnum_GLTAAServiceClass member name, or "" by default.
    /// </summary>
    public static string ProjectGlulamClass
    {
      get
      {
        return AppSettings.GetValueOrDefault(ProjectGlulamClassKey, ProjectGlulamClassDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ProjectGlulamClassKey, value);
      }
    }

        /// <summary>
        /// Reads "-1" until SaveLitVersion or this setter stores a version; ClearSettings does not
        /// reset it.
        /// </summary>
        public static string LitVersion
    {
      get
      {
        return AppSettings.GetValueOrDefault(LitVersionKey, LitVersionDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(LitVersionKey, value);
      }
    }
    /// <summary>
    /// Reads "false" until set, and ClearSettings puts it back to "false".
    /// </summary>
    public static string Registered
    {
      get
      {
        return AppSettings.GetValueOrDefault(RegisteredKey, RegisteredDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(RegisteredKey, value);
      }
    }

    /// <summary>
    /// Reads "-1" until set, and ClearSettings restores "-1".
    /// </summary>
    public static string AdvertVersion
    {
      get
      {
        return AppSettings.GetValueOrDefault(AdvertVersionKey, AdvertVersionDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(AdvertVersionKey, value);
      }
    }

    /// <summary>
    /// Reads "yes" by default and again after ClearSettings.
    /// </summary>
    public static string ShowAdvert
    {
      get
      {
        return AppSettings.GetValueOrDefault(ShowAdvertKey, ShowAdvertDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ShowAdvertKey, value);
      }
    }
  }

}
