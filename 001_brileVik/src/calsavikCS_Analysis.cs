/*
 * Sets up a design session for a country and region, then builds design objects for that location.
 * Each constructor first stores the log writer, calling system and custom file data as static
 * members of designITLists. It then calls ChangeLocation, which rebuilds the settings, product
 * collection, installation notes and resource managers, and loads any client products. The Create
 * methods check the length, spacing and section count they are given and pass the current
 * mCountry, mRegion and mProductCollection to the design they construct, so ChangeLocation has to
 * run first. Errors are logged where the code logs them and rethrown as calsavikCS_Exception
 * carrying the name of the method they passed through.
 */
using System;
using solsaFen.Members;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using solsaFen.Parameters;

namespace solsaFen

{

	public class calsavikCS_Analysis
	{
		/// <summary>
		/// Last design returned by CreateScenarioMember or CreateBeamMember; each call replaces it,
		/// and it stays null until one of them runs, while CloneScenarioMember leaves it unchanged.
		/// </summary>
		private calsavikCS_ScenarioDesign mScenarioMember;
		/// <summary>
		/// Last design returned by either CreateSimpleDesign overload; null until one of them runs.
		/// </summary>
		private Engineering_Simple.calsavikCS_SimpleDesign mSimpleDesign;
		/// <summary>
		/// Rebuilt by every ChangeLocation, so values set through Settings or the GLTAA properties
		/// are replaced when the location changes.
		/// </summary>
		private calsavikCS_Settings mSettings;

		private calsavikEnumCountry mCountry;
		private calsavikCS_Region mRegion;
		/// <summary>
		/// Rebuilt by every ChangeLocation and then, when a client folder path is given, extended
		/// with client products by DoSetClientResourcesPath.
		/// </summary>
		private calsavikColl_Products mProductCollection;

		/// <summary>
		/// Looked up on each read by key for the current country; the JsonIgnore attribute keeps
		/// the value out of Json.NET serialization.
		/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public string CompanyName { get { return calsavikCS_GlobalProcedures.GetString(Country, this, "COMPANY_NAME"); } }
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public string TradingName { get { return calsavikCS_GlobalProcedures.GetString(Country, this, "TRADING_NAME"); } }

		[Newtonsoft.Json.JsonIgnoreAttribute]
		public calsavikEnumCountry Country {get { return mCountry; } }
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public calsavikCS_Region Region {get { return mRegion; } }
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public string UIWindDescription {get { return calsavikCS_GlobalProcedures.GetString(mCountry, this, "WINDDESC"); } }
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public string UISnowDescription {get { return calsavikCS_GlobalProcedures.GetString(mCountry, this, "SNOWDESC"); } }
		/// <summary>
		/// Each list property asks VARIOUSLISTS again on every read with the current country and
		/// region, so after ChangeLocation the lists follow the new location.
		/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public calsavikColl_WindClasses WindClassCollection {get { return designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion);}}
		/// <summary>
		/// These three lists carry no JsonIgnore, so Json.NET includes them when the analysis is
		/// serialized.
		/// </summary>
		public calsavikColl_Brackets BracketCollection {get { return designITLists.VARIOUSLISTS.GetBracketList(mCountry); }}
		public calsavikColl_Sections PlywoodCollection {get { return designITLists.VARIOUSLISTS.GetPlyWoodSections(mCountry, mRegion); }}
		public calsavikColl_SnowZones SnowZoneCollection {get { return designITLists.VARIOUSLISTS.GetSnowZoneList(mCountry, mRegion); }}
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public calsavikColl_LiveLoads LiveLoadCollection { get { return designITLists.VARIOUSLISTS.GetLiveLoadList(mCountry); } }

		[Newtonsoft.Json.JsonIgnoreAttribute]
		public calsavikColl_Products ProductCollection {
			get { return mProductCollection; }
			set { mProductCollection = value; }
		}
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public calsavikCS_ScenarioDesign ScenarioMember { get { return this.mScenarioMember; } }
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public Engineering_Simple.calsavikCS_SimpleDesign SimpleDesign {get { return this.mSimpleDesign; } }
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public calsavikColl_InstallNotes AllInstallationNotes { get { return designITLists.ALLINSTALLATIONNOTES; } }


		/// <summary>
		/// A serviceability Criteria enumeration. Available options:
		/// "150" (1/150),
		/// "180" (1/180),
		/// "250" (1/250),
		/// "300" (1/300)
		/// "500" (1/500)
		/// "Custom"
		/// </summary>
		public calsavikEnum_GLTAAServiceabilityCriteria GLTAAServiceabilityCriteria {
			// Reads and writes go straight to mSettings, so the value lasts only until the next
			// ChangeLocation creates new settings.
			get { return mSettings.GLTAAServiceabilityCriteriaEnum; }
			set { mSettings.GLTAAServiceabilityCriteriaEnum = value; }
		}

		/// <summary>
		/// A serviceability Class enumeration. Available options:
		/// "I" (Life Style)",
		/// "II" (Residential)"
		/// </summary>
		public calsavikEnum_GLTAAServiceClass GLTAAServiceClass {
			get { return mSettings.GLTAAServiceClassEnum; }
			set { mSettings.GLTAAServiceClassEnum = value; }
		}
		/// <summary>
		/// Gets the Settings used in this Analysis Instance
		/// </summary>
		public calsavikCS_Settings Settings {
			get { return mSettings; }
			set { mSettings = value; }
		}

		[Newtonsoft.Json.JsonIgnoreAttribute]
		public calsavikEnumSystem CallingSystem => designITLists.CallingSystem;



		/// <summary>
		/// The log writer is set first so the "Start" entry can be written. CallingSystem and
		/// CustomFileData are set before ChangeLocation because ChangeLocation reads CustomFileData
		/// and, through SetClientResourcesPath, its path.
		/// </summary>
		public calsavikCS_Analysis(calsavikCS_Job job, calsavikEnumSystem CallingSystem , calsavikCS_CustomFileData customfiledata = null, StreamWriter LogWriter = null)
		{
			try
			{
				designITLists.LOGWRITER = LogWriter;
				calsavikCS_GlobalProcedures.AddToLog("ctor","Start","");

				designITLists.CallingSystem = CallingSystem;
				designITLists.CustomFileData = customfiledata;
				this.ChangeLocation(job.ProjectCountry, job.ProjectRegion);
			}
			catch (calsavikCS_Exception exc) {
				calsavikCS_GlobalProcedures.AddToLog("ctor", "CALSAVIK Error",exc.Message);
				throw exc.AddTrace("calsavikCS_Analysis");
			}
			catch (Exception e) {
				calsavikCS_GlobalProcedures.AddToLog("ctor", "Error",e.Message);
				throw new calsavikCS_Exception(e, "calsavikCS_Analysis");
			}
		}
		public calsavikCS_Analysis(calsavikEnumCountry Country, calsavikEnumSystem CallingSystem, calsavikCS_CustomFileData customfiledata = null, StreamWriter LogWriter = null)
		{
			try
			{
				designITLists.LOGWRITER = LogWriter;
				calsavikCS_GlobalProcedures.AddToLog("ctor", "Start","");
				designITLists.CallingSystem = CallingSystem;
				designITLists.CustomFileData = customfiledata;
				this.ChangeLocation(Country, null);
			}
			catch (calsavikCS_Exception exc)
			{
				calsavikCS_GlobalProcedures.AddToLog("ctor", "CALSAVIK Error",exc.Message);
				throw exc.AddTrace("calsavikCS_Analysis");
			}
			catch (Exception e)
			{
				calsavikCS_GlobalProcedures.AddToLog("ctor", "Error",e.Message);
				throw new calsavikCS_Exception(e, "calsavikCS_Analysis");
			}
		}
		public calsavikCS_Analysis(string Country, calsavikEnumSystem CallingSystem, calsavikCS_CustomFileData customfiledata = null, StreamWriter LogWriter = null)
		{
			try
			{

				designITLists.LOGWRITER = LogWriter;
				calsavikCS_GlobalProcedures.AddToLog("ctor", "Start","");
				// Any text whose upper-case form starts with "AUS" picks Australia, and every
				// other text picks NewZealand. For example, "australia" becomes "AUSTRALIA" and so
				// Australia, while "NZ" or "Fiji" become NewZealand. A null Country fails at
				// ToUpper and is rethrown wrapped.
				calsavikEnumCountry enumcountry = calsavikEnumCountry.NewZealand;
				if (Country.ToUpper().StartsWith("AUS")) { enumcountry = calsavikEnumCountry.Australia; }
				designITLists.CallingSystem = CallingSystem;
				designITLists.CustomFileData = customfiledata;
				this.ChangeLocation(enumcountry, null);
			}
			catch (calsavikCS_Exception exc)
			{
				calsavikCS_GlobalProcedures.AddToLog("ctor", "CALSAVIK Error",exc.Message);
				throw exc.AddTrace("calsavikCS_Analysis");
			}
			catch (Exception e)
			{
				calsavikCS_GlobalProcedures.AddToLog("ctor", "Error",e.Message);
				throw new calsavikCS_Exception(e, "calsavikCS_Analysis");
			}
		}
		public calsavikCS_Analysis(calsavikEnumCountry Country, calsavikCS_Region Region, calsavikEnumSystem CallingSystem, calsavikCS_CustomFileData customfiledata = null, StreamWriter LogWriter = null)
		{
			try
			{
				designITLists.LOGWRITER = LogWriter;
				calsavikCS_GlobalProcedures.AddToLog("ctor", "Start","");
				designITLists.CallingSystem = CallingSystem;
				designITLists.CustomFileData = customfiledata;
				this.ChangeLocation(Country, Region);
			}
			catch (calsavikCS_Exception exc)
			{
				calsavikCS_GlobalProcedures.AddToLog("ctor", "CALSAVIK Error",exc.Message);
				throw exc.AddTrace("calsavikCS_Analysis");
			}
			catch (Exception e)
			{
				calsavikCS_GlobalProcedures.AddToLog("ctor", "Error",e.Message);
				throw new calsavikCS_Exception(e, "calsavikCS_Analysis");
			}
		}

		public void ChangeLocation(calsavikEnumCountry NewCountry)
		{
			// With no region given, the two-argument overload falls back to the country's "All"
			// region.
			this.ChangeLocation(NewCountry, null);
		}
		
		public void ChangeLocation(calsavikEnumCountry NewCountry, calsavikCS_Region newRegion)
		{
			try
			{
				// An empty CustomFileData is created when none was supplied, so the null check in
				// SetClientResourcesPath passes after this point.
				if (designITLists.CustomFileData==null)
				{
					designITLists.CustomFileData = new calsavikCS_CustomFileData();
				}
				calsavikCS_GlobalProcedures.AddToLog("ChangeLocation", "Start","");
				mCountry = NewCountry;
				if (newRegion == null)
				{
					// No region was given, so the item named "All" is taken from the country's
					// region list.
					calsavikColl_Regions regions = new calsavikColl_Regions(NewCountry);
					newRegion = regions.GetItem("All");
				}
				mRegion = newRegion;
				mSettings = new calsavikCS_Settings(mCountry, mRegion);
				calsavikCS_GlobalProcedures.AddToLog("ChangeLocation", "mSettings assigned", "");
				
				// The product collection must exist before SetClientResourcesPath, because client
				// products are added into this collection.
				mProductCollection = new calsavikColl_Products(NewCountry, newRegion);
				calsavikCS_GlobalProcedures.AddToLog("ChangeLocation", "ProductCollection", mProductCollection.Count.ToString() + " products");
				// The static notes list is replaced on each location change and shared by every
				// instance through AllInstallationNotes.
				designITLists.ALLINSTALLATIONNOTES = new calsavikColl_InstallNotes(true);
				calsavikCS_GlobalProcedures.AddToLog("ChangeLocation", "ALLINSTALLATIONNOTES", designITLists.ALLINSTALLATIONNOTES.Count.ToString() + " notes");
				// This step waits until client loading has finished, and a failure inside it does
				// not stop the rest of the location change.
				SetClientResourcesPath();
				// Both resource managers read embedded resources from the assembly that defines
				// this class. They are recreated on every ChangeLocation.
				designITLists.STRINGSFORDCERT = new ResourceManager("brileVik.Resources.DesignCert", GetType().GetTypeInfo().Assembly);
				designITLists.STRINGSFORALL = new ResourceManager("brileVik.Resources.StringsForAll", GetType().GetTypeInfo().Assembly);
			}
			catch (calsavikCS_Exception nse)
			{
				calsavikCS_GlobalProcedures.AddToLog("ChangeLocation", "CALSAVIK Error",nse.Message);
				throw nse.AddTrace("ChangeLocation");
			}
			catch (Exception e)
			{
				calsavikCS_GlobalProcedures.AddToLog("ChangeLocation", "Error",e.Message);
				throw new calsavikCS_Exception(e, "ChangeLocation");
			}
		}

		private void SetClientResourcesPath()
		{
			if (designITLists.CustomFileData != null)
			{
				try
				{
					// The work runs on a separate Task that is waited on at once.
					// DoSetClientResourcesPath contains no await, so its body runs to the end
					// inside the task before Wait returns. Any exception is dropped.
					Task t = new Task(() => { DoSetClientResourcesPath(); });
					t.Start();
					t.Wait();
				}
				catch (Exception)
				{
					
				}
			}
		}

		private async void DoSetClientResourcesPath()
		{
			try
			{
				// A null or blank path leaves CLIENTRESOURCEFOLDER as it was and adds no client
				// products. A failure in DirectoryInfo or GetClientProducts is caught and ignored.
				if (!string.IsNullOrWhiteSpace(designITLists.CustomFileData.CustomFilesPath))
				{
					designITLists.CLIENTRESOURCEFOLDER = new DirectoryInfo(designITLists.CustomFileData.CustomFilesPath);
					this.mProductCollection.GetClientProducts();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Spacing must be 0 to 50000 and TotalLength 50 to 15000, both inclusive. The new design
		/// uses the current location and products, is stored in mScenarioMember, and is returned.
		/// ProductAndSection is passed on without a null check.
		/// </summary>
		public calsavikCS_ScenarioDesign CreateScenarioMember(int TotalLength, calsavikCS_ProductAndSection ProductAndSection, int Spacing,
			calsavikCS_WindClass WindClass, calsavikCS_SnowLoad Snow, calsavikCS_Settings Settings)
		{
			try
			{
				ValidateSpacing(Spacing);
				ValidateTotalLength(TotalLength);
				mScenarioMember = new calsavikCS_ScenarioDesign(mCountry, mRegion, mProductCollection, TotalLength, ProductAndSection, Spacing,
					WindClass, Snow, Settings);
				return mScenarioMember;
			}
			catch (calsavikCS_Exception exc)
			{
				throw exc.AddTrace("CreateScenarioMember");
			}
			catch (Exception e)
			{
				throw new calsavikCS_Exception(e, "CreateScenarioMember");
			}
		}

		/// <summary>
		/// Spacing, TotalLength and NumSections (1 to 5) are checked before the ProductAndSection
		/// is built. Errors from these checks propagate without a trace from this overload. After
		/// that the other overload does the construction and tracing.
		/// </summary>
		public calsavikCS_ScenarioDesign CreateScenarioMember(int TotalLength, int NumSections, calsavikCS_Product Product, calsavikCS_Section Section, int Spacing,
			calsavikCS_WindClass WindClass, calsavikCS_SnowLoad Snow, calsavikCS_Settings Settings)
		{
			ValidateSpacing(Spacing);
			ValidateTotalLength(TotalLength);
			ValidateNumSections(NumSections);
			calsavikCS_ProductAndSection ProductAndSection = new calsavikCS_ProductAndSection(mCountry, mRegion, NumSections, Product, Section);
			return this.CreateScenarioMember(TotalLength, ProductAndSection, Spacing, WindClass, Snow, Settings);
		}

		/// <summary>
		/// The copy takes length, spacing, wind and snow from OrigDesign, but location, products
		/// and Settings come from this analysis. Its product and section, loads and supports come
		/// from the Clone methods. Errors are traced as "CreateScenarioMember", and mScenarioMember
		/// is not changed.
		/// </summary>
		public calsavikCS_ScenarioDesign CloneScenarioMember(calsavikCS_ScenarioDesign OrigDesign, calsavikCS_ProductAndSection inProductAndSection)
		{
			try
			{
				calsavikCS_ScenarioDesign retVal = new calsavikCS_ScenarioDesign(mCountry, mRegion,
					mProductCollection, OrigDesign.TotalLength, inProductAndSection.Clone(),
					OrigDesign.Spacing, OrigDesign.WindClass, OrigDesign.SnowLoad, this.Settings);
				// These properties are copied after construction because the constructor takes
				// only the length, section, spacing, wind, snow and settings.
				retVal.CeilingAttached = OrigDesign.CeilingAttached;
				retVal.AllLoads = OrigDesign.AllLoads.Clone();
				retVal.SpanSupportList = OrigDesign.SpanSupportList.Clone();
				return retVal;
			}
			catch (calsavikCS_Exception exc)
			{
				throw exc.AddTrace("CreateScenarioMember");
			}
			catch (Exception e)
			{
				throw new calsavikCS_Exception(e, "CreateScenarioMember");
			}
		}

		/// <summary>
		/// A beam design is a scenario design built with spacing 0, so only the length is checked.
		/// It replaces mScenarioMember as well.
		/// </summary>
		public calsavikCS_ScenarioDesign CreateBeamMember(int TotalLength, calsavikCS_ProductAndSection ProductAndSection,
			calsavikCS_WindClass WindClass, calsavikCS_SnowLoad Snow, calsavikCS_Settings Settings)
		{
			try
			{
				ValidateTotalLength(TotalLength);
				mScenarioMember = new calsavikCS_ScenarioDesign(mCountry, mRegion, mProductCollection, TotalLength, 
					ProductAndSection, 0, WindClass, Snow, Settings);
				return mScenarioMember;
			}
			catch (calsavikCS_Exception exc)
			{
				throw exc.AddTrace("CreateScenarioMember");
			}
			catch (Exception e)
			{
				throw new calsavikCS_Exception(e, "CreateScenarioMember");
			}
		}

		/// <summary>
		/// Only the length is checked. The engineered design is returned without being kept in a
		/// field, so repeated calls build independent objects.
		/// </summary>
		public calsavikCS_EngineeredDesign CreateEngineeredMember(int TotalLength, calsavikCS_ProductAndSection ProductAndSection,
			calsavikCS_WindClass WindClass, calsavikCS_SnowLoad Snow, calsavikCS_Settings Settings)
		{
			try
			{
				ValidateTotalLength(TotalLength);
				return new calsavikCS_EngineeredDesign(mProductCollection, mCountry, TotalLength,
					ProductAndSection, WindClass, Snow, Settings);
			}
			catch (calsavikCS_Exception exc)
			{
				throw exc.AddTrace("CreateEngineeredMember");
			}
			catch (Exception e)
			{
				throw new calsavikCS_Exception(e, "CreateEngineeredMember");
			}
		}

		/// <summary>
		/// NumSections is checked here before the ProductAndSection is built. The constructor used
		/// takes no wind or snow arguments.
		/// </summary>
		public calsavikCS_EngineeredDesign CreateEngineeredMember(int TotalLength, int NumSections, calsavikCS_Product Product, calsavikCS_Section Section, calsavikCS_Settings Settings)
		{
			try
			{
				ValidateTotalLength(TotalLength);
				ValidateNumSections(NumSections);
				calsavikCS_ProductAndSection ProductAndSection = new calsavikCS_ProductAndSection(mCountry, mRegion, NumSections, Product, Section);
				return new calsavikCS_EngineeredDesign(ProductCollection, mCountry, TotalLength,ProductAndSection, Settings);
			}
			catch (calsavikCS_Exception exc)
			{
				throw exc.AddTrace("CreateEngineeredMember");
			}
			catch (Exception e)
			{
				throw new calsavikCS_Exception(e, "CreateEngineeredMember");
			}
		}

		/// <summary>
		/// Use when you want to explicitly calculate the action combinations from Chapter 3 rather 
		/// maximum speed ordinarily, the result is the same, and one or the other calculation is used dependant on 
		/// the chosen span
		/// </summary>
		public calsavikCS_EngineeredDesign CreateActionCombinationMember(int TotalLength, calsavikCS_ProductAndSection ProductAndSection,
			calsavikCS_Settings Settings)
		{
			try
			{
				ValidateTotalLength(TotalLength);
				// Uses the same five-argument engineered constructor as the four-argument
				// CreateEngineeredMember, with no wind or snow.
				return new calsavikCS_EngineeredDesign(ProductCollection, mCountry, TotalLength,
					ProductAndSection, Settings);
			}
			catch (calsavikCS_Exception exc)
			{
				throw exc.AddTrace("CreateActionCombinationMember");
			}
			catch (Exception e)
			{
				throw new calsavikCS_Exception(e, "CreateActionCombinationMember");
			}
		}

		/// <summary>
		/// Use when you want to explicitly calculate the action combinations from Chapter 3 rather 
		/// maximum speed ordinarily, the result is the same, and one or the other calculation is used dependant on 
		/// the chosen span
		/// </summary>
		public calsavikCS_EngineeredDesign CreateActionCombinationMember(int TotalLength, int NumSections, calsavikCS_Product Product, calsavikCS_Section Section, calsavikCS_Settings Settings)
		{
			try
			{
				// The ProductAndSection is built before the length check, and NumSections goes to
				// its constructor without ValidateNumSections.
				calsavikCS_ProductAndSection ProductAndSection = new calsavikCS_ProductAndSection(mCountry, mRegion, NumSections, Product, Section);
				ValidateTotalLength(TotalLength);
				return new calsavikCS_EngineeredDesign(mProductCollection, mCountry, TotalLength, ProductAndSection, Settings);
			}
			catch (calsavikCS_Exception exc)
			{
				throw exc.AddTrace("CreateActionCombinationMember");
			}
			catch (Exception e)
			{
				throw new calsavikCS_Exception(e, "CreateActionCombinationMember");
			}
		}

		public Engineering_Simple.calsavikCS_SimpleDesign CreateSimpleDesign(calsavikCS_Job Job)
		{
			try
			{
				// The wind and snow classes come from the job, and the settings come from
				// mSettings rather than from an argument. The result replaces mSimpleDesign.
				mSimpleDesign = new Engineering_Simple.calsavikCS_SimpleDesign(mProductCollection, mCountry, mRegion, mSettings, Job.ProjectWindClass, Job.ProjectSnowClass);
				return mSimpleDesign;
			}
			catch (calsavikCS_Exception exc)
			{
				throw exc.AddTrace("CreateSimpleDesign");
			}
			catch (Exception e)
			{
				throw new calsavikCS_Exception(e, "CreateSimpleDesign");
			}
		}
		public Engineering_Simple.calsavikCS_SimpleDesign CreateSimpleDesign(calsavikCS_WindClass inWind, calsavikCS_SnowLoad inSnow)
		{
			try
			{
				mSimpleDesign = new Engineering_Simple.calsavikCS_SimpleDesign(mProductCollection, mCountry, mRegion, mSettings, inWind, inSnow);
				return mSimpleDesign;
			}
			catch (calsavikCS_Exception exc)
			{
				throw exc.AddTrace("CreateSimpleDesign");
			}
			catch (Exception e)
			{
				throw new calsavikCS_Exception(e, "CreateSimpleDesign");
			}
		}

		public Engineering_Simple.calsavikCS_hyJOISTHoles CreatehyJOISTHoleDesign()
		{
			// Built from the current location, settings and products, and not kept in a field.
			return new Engineering_Simple.calsavikCS_hyJOISTHoles(mCountry, mRegion, mSettings, ProductCollection);
		}

		/// <summary>
		/// Returns two candidate names: the preferred one at index 0 and the fallback at index 1.
		/// The path is split on backslashes by swapping them for a placeholder character and
		/// splitting on it. The part before the first dot of the last segment is the base name.
		/// </summary>
		public string[] ResolveImageName(string ImageName)
		{
			char separator = '\u00FD';
			char backslash = '\\';

			string[] ImgFolders = ImageName.Replace(backslash, separator).Split(separator);
			string[] ImgFile = ImgFolders[ImgFolders.Length-1].Split('.');
			string[] retVal = new string[2];
			switch (mCountry)
			{
				case calsavikEnumCountry.NewZealand:
					// For example, "img\beam.png" has base name "beam" and gives "img\beam_nz.png"
					// then "img\beam.png". Replace acts on every occurrence of the base name in
					// the whole path, so "beam\beam.png" gives "beam_nz\beam_nz.png".
					retVal[0] = ImageName.Replace(ImgFile[0], ImgFile[0] + "_nz");// if it exists resolves the NZ Specific image.
					retVal[1] = ImageName;  //-- the original always worked if all else failed.
					break;
				// For countries other than NewZealand, both entries are the unchanged name.
				default:
					retVal[0] = ImageName;
					retVal[1] = ImageName;
					break;
			}
			return retVal;
		}


		public string GetString(string StrName)
		{
			try
			{
				// Looks up the named string for the current country, with this analysis passed as
				// context.
				return calsavikCS_GlobalProcedures.GetString(mCountry, this, StrName);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		[Newtonsoft.Json.JsonIgnoreAttribute]
		public int CountryNumber {
			get {
				// Gives 1 for NewZealand and 0 for every other country.
				if (mCountry == calsavikEnumCountry.NewZealand) { return 1; }
				else { return 0; }
			}
		}

		//Validation methods.
		private void ValidateSpacing(int inSpacing)
		{
			// Bounds are inclusive: 0 and 50000 pass, while -1 and 50001 throw.
			if (inSpacing < 0 | inSpacing > 50000) {
				throw new calsavikCS_Exception("An invalid Spacing value was entered", "ValidateSpacing");
			}
		}

		private void ValidateTotalLength(int inLength)
		{
			// Lengths are in millimetres, per the message. 50 and 15000 pass, while 49 or 15001
			// throw.
			if (inLength < 50 | inLength > 15000) {
				throw new calsavikCS_Exception("An unlikely length was entered. Lengths are entered in Millimetres.", "ValidateTotalLength");
			}

		}

		private void ValidateNumSections(int inNumSections)
		{
			// Allows 1 to 5 sections inclusive, so 0 or 6 throws.
			if (inNumSections < 1 | inNumSections > 5) {
				throw new calsavikCS_Exception("An invalid number of sections was entered. Between 1 and 5 sections are allowed.", "ValidateNumSections");
			}

		}

		private void ValidateProductAndSection(calsavikCS_ProductAndSection PaS)
		{
			// Throws a calsavikCS_Exception when the combined product and section is null.
			if (PaS == null) {
				throw new calsavikCS_Exception("Product and Section cannot be empty", "ValidateProductAndSection");
			}
		}

		private void ValidateProduct(calsavikCS_Product Prod)
		{
			// Throws a calsavikCS_Exception when the product is null.
			if (Prod == null) {
				throw new calsavikCS_Exception("Product cannot be empty", "ValidateProduct");
			}
		}

		private void ValidateSection(calsavikCS_ProductAndSection Sect)
		{
			// Takes a calsavikCS_ProductAndSection and throws when it is null, reporting "Section
			// cannot be empty".
			if (Sect == null) {
				throw new calsavikCS_Exception("Section cannot be empty", "ValidateSection");
			}
		}


	}
}
