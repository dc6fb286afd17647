/*
 * Holds the inputs for one matrix run of a member: spans and supports, loads, product and section,
 * holes and roof and floor figures. Callers fill the properties, then call Finalise, which builds
 * the support-adjusted span and load collections, splits loads into combined segments, moves hole
 * positions to be relative to their span, and builds member nodes. CalculateRoofStuff then derives
 * roof and supported areas and picks the product's PHI and application category. The roof-mass
 * queries read the combined segments, so they need Finalise or BreakUpLoads to have run first.
 * CloneParameters gives a copy whose arrays, loads, spans and holes are separate objects.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using solsaFen.Parameters;
using solsaFen.calsavikLoads;
namespace solsaFen.Matrix
{
	/// <summary>
	/// Country, region, settings and JsonId are inherited from calsavikParametersBase and are
	/// filled by the constructor or setter, not here.
	/// </summary>
	public class calsavikMatrixParameters : calsavikParametersBase
	{
		/// <summary>
		/// While true, Finalise rebuilds the modified supports and the loads-minus-supports from
		/// SpanSupport and AllLoads; when false it reuses whatever those properties already hold.
		/// </summary>
		bool mResetLoadsMinusSupports = true;
		private double mG45Left, mG45Right;
		private double mCommercialFloorEIX;
		private bool mForCommercialFloor;
		int mApplicationCategory;

		private double mDeadLoadOnlyFactor;
		private double mRoofPitch;
		private bool mOnFlat = false, mRafterIntersectsFascia = false;
		private double mSelectedPHI;
		private bool mTableRun;
		/// <summary>
		/// Defaults to 25 unless NumRatio is set.
		/// </summary>
		private int mNumratio = 25;
		private double mG45LeftRafter;
		private double mG45RightRafter;
		private bool mCompareRunRLW = false;
		private bool mCompareRunNoRLW = false;
		private double mEIEQOHA, mEIEQOHB, mECIC;
		private double mqRoof, mqRoofOHA, mqRoofOHB;
		private double mqRoofAreaOHA, mqRoofAreaOHB;
		private double mqRoofArea;
		private int mSpacing;
		/// <summary>
		/// Set by Finalise; nothing in this class clears it again.
		/// </summary>
		private bool mIsFinalised = false;
		private bool mCeilingAttached;
		private double mSupportedArea;
		private double mGFactor;
		private string mk1_CombinationOfActions;
		private string mk1_SourceOfActionsQ;
		private string mk1_SourceOfActionsSnow;
		private calsavikEnumMemberCategory mMemberCategory;
		private calsavikLoadCaseBase.eMatrixRunType mMatrixRunType;
		private double[] mEIEQ;
		private double[] mG41;
		private double[] mG42;
		private double[] mDeadLoadOnlySupportM;
		private calsavikCS_MaterialConstants mMaterialConstants;
		private calsavikCS_ProductAndSection mTrimmerProductSection;
		private calsavikCS_ProductAndSection mProductSection;
		private List<calsavikCombinedLoads> mCombinedLoadsList;
		private calsavikCS_SpanSupportCollection mSpanSupport;
		private calsavikCS_SpanSupportCollection mSpanSupportModified;
		private calsavikAllLoads mAllLoads;
		private calsavikAllLoads mAllLoadsMinusSupport;
		private List<calsavikMemberHole> mHoles = new List<calsavikMemberHole>();
		private calsavikMemberNodes mMemberNodes;
		private calsavikCS_WindClass mWindClass;
		private calsavikLimit mLimits;
		private calsavikDebugResults mDebugResults = new calsavikDebugResults(false);
		/// <summary>
		/// Not serialised, so an object read back from JSON has no product collection until one is
		/// assigned.
		/// </summary>
		[JsonIgnore]
		public calsavikColl_Products ProductCollection;

		public bool CALSAVIKOptions_Override { get; set; } = false;

		/// <summary>
		/// The setter stores the reference as given; only CloneParameters makes a separate copy,
		/// through calsavikCS_MaterialConstants.Clone.
		/// </summary>
		public calsavikCS_MaterialConstants MaterialConstants { get=> mMaterialConstants; set => mMaterialConstants = value; }

		public string k1_SourceOfActionsSnow { get => mk1_SourceOfActionsSnow; set => mk1_SourceOfActionsSnow = value; }
		public string k1_SourceOfActionsQ { get => mk1_SourceOfActionsQ; set => mk1_SourceOfActionsQ = value; }
		public string k1_CombinationOfActions { get => mk1_CombinationOfActions; set => mk1_CombinationOfActions = value; }
		public double GFactor { get => mGFactor; set => mGFactor = value; }
		public calsavikEnumMemberCategory MemberCategory { get => mMemberCategory; set => mMemberCategory = value; }
		public double G45LeftRafter { get => mG45LeftRafter; set => mG45LeftRafter = value; }
		public double G45RightRafter { get => mG45RightRafter; set => mG45RightRafter = value; }
		public bool RafterIntersectsFascia { get => mRafterIntersectsFascia; set => mRafterIntersectsFascia = value; }
		public double RoofPitch { get => mRoofPitch; set => mRoofPitch = value; }

		public double qRoofAreaOHA { get => mqRoofAreaOHA; set => mqRoofAreaOHA = value; }
		public double qRoofAreaOHB { get => mqRoofAreaOHB; set => mqRoofAreaOHB = value; }
		public double qRoofOHA { get => mqRoofOHA; set => mqRoofOHA = value; }
		public double qRoofOHB { get => mqRoofOHB; set => mqRoofOHB = value; }
		public int ApplicationCategory { get => mApplicationCategory; set => mApplicationCategory = value; }
		public double SupportedArea { get => mSupportedArea; set => mSupportedArea = value; }
		public double ECIC { get => mECIC; set => mECIC = value; }
		public calsavikLoadCaseBase.eMatrixRunType MatrixRunType { get => mMatrixRunType; set => mMatrixRunType = value; }
		public double G45Right
		{
			get
			{
				return mG45Right;
			}
			set
			{
				mG45Right = value;
			}
		}
		public double G45Left
		{
			get
			{
				return mG45Left;
			}
			set
			{
				mG45Left = value;
			}
		}
		public double CommercialFloorEIX
		{
			get
			{
				return mCommercialFloorEIX;
			}
			set
			{
				mCommercialFloorEIX = value;
			}
		}
		/// <summary>
		/// Array setters such as this one store the caller's array itself, so edits to it
		/// afterwards show through here; CloneParameters copies G41, G42, EIEQ and
		/// DeadLoadOnlySupportM when they are not null.
		/// </summary>
		public double[] G41
		{
			get
			{
				return mG41;
			}
			set
			{
				mG41 = value;
			}
		}
		public double[] G42
		{
			get
			{
				return mG42;
			}
			set
			{
				mG42 = value;
			}
		}
		public bool ForCommercialFloor
		{
			get
			{
				return mForCommercialFloor;
			}
			set
			{
				mForCommercialFloor = value;
			}
		}
		public bool ResetLoadsMinusSupports
		{
			get
			{
				return mResetLoadsMinusSupports;
			}
			set
			{
				mResetLoadsMinusSupports = value;
			}
		}

		public bool CeilingAttached { get => mCeilingAttached; set => mCeilingAttached = value; }

		public double[] DeadLoadOnlySupportM
		{
			get
			{
				return mDeadLoadOnlySupportM;
			}
			set
			{
				mDeadLoadOnlySupportM = value;
			}
		}
		public double DeadLoadOnlyFactor
		{
			get
			{
				return mDeadLoadOnlyFactor;
			}
			set
			{
				mDeadLoadOnlyFactor = value;
			}
		}
		public bool OnFlat
		{
			get
			{
				return mOnFlat;
			}
			set
			{
				mOnFlat = value;
			}
		}
		public double SelectedPHI
		{
			get
			{
				return mSelectedPHI;
			}
			set
			{
				mSelectedPHI = value;
			}
		}
		public bool TableRun
		{
			get
			{
				return mTableRun;
			}
			set
			{
				mTableRun = value;
			}
		}
		public calsavikLimit Limits { get => mLimits; set => mLimits = value; }
		public calsavikMemberNodes MemberNodes { get => mMemberNodes; set => mMemberNodes = value; }
		public bool IsFinalised { get => mIsFinalised; set => mIsFinalised = value; }
		/// <summary>
		/// Product and Section read through ProductAndSection and throw NullReferenceException if
		/// it has not been set.
		/// </summary>
		public calsavikCS_Product Product
		{
			get
			{
				return mProductSection.Product;
			}

		}
		public calsavikCS_Section Section
		{
			get
			{
				return mProductSection.Section;
			}

		}
		public calsavikCS_ProductAndSection ProductAndSection { get => mProductSection; set => mProductSection = value; }
		public calsavikCS_ProductAndSection TrimmerProductAndSection { get => mTrimmerProductSection; set => mTrimmerProductSection = value; }
		public calsavikDebugResults DebugResults { get => mDebugResults; set => mDebugResults = value; }
		public calsavikCS_SpanSupportCollection SpanSupport
		{
			get
			{
				return mSpanSupport;
			}
			set
			{
				mSpanSupport = value;
			}
		}
		public calsavikCS_SpanSupportCollection SpanSupportModified
		{
			get
			{
				return mSpanSupportModified;
			}
			set
			{
				mSpanSupportModified = value;
			}
		}
		public calsavikAllLoads AllLoads
		{
			get
			{
				return mAllLoads;
			}
			set
			{
				mAllLoads = value;
			}
		}
		public calsavikAllLoads AllLoadsMinusSupports
		{
			get
			{
				return mAllLoadsMinusSupport;
			}
			set
			{
				mAllLoadsMinusSupport = value;
			}
		}
		public int NumRatio
		{
			get
			{
				return mNumratio;
			}
			set
			{
				mNumratio = value;
			}
		}
		public bool CompareRunRLW
		{
			get
			{
				return mCompareRunRLW;
			}
			set
			{
				mCompareRunRLW = value;
			}
		}
		public bool CompareRunNoRLW
		{
			get
			{
				return mCompareRunNoRLW;
			}
			set
			{
				mCompareRunNoRLW = value;
			}
		}
		public double EIEQOHA
		{
			get
			{
				return mEIEQOHA;
			}
			set
			{
				mEIEQOHA = value;
			}
		}
		public double EIEQOHB
		{
			get
			{
				return mEIEQOHB;
			}
			set
			{
				mEIEQOHB = value;
			}
		}
		public double qRoof
		{
			set { mqRoof = value; }
			get { return mqRoof; }
		}

		public double qRoofArea
		{
			set { mqRoofArea = value; }
			get { return mqRoofArea; }
		}
		public calsavikCS_WindClass WindClass { get => mWindClass; set => mWindClass = value; }
		public int Spacing
		{
			get
			{
				return mSpacing;
			}
			set
			{
				mSpacing = value;
			}
		}
		public List<calsavikCombinedLoads> CombinedLoadsList { get=> mCombinedLoadsList; set => mCombinedLoadsList = value; }
		public List<calsavikMemberHole> MemberHoles { get => mHoles; set => mHoles = value; }

		/// <summary>
		/// Stores the product collection, country, region and settings; the parameterless
		/// constructor leaves these at their defaults.
		/// </summary>
		public calsavikMatrixParameters(calsavikColl_Products ProdColl,
			calsavikEnumCountry Country, calsavikCS_Region Region, calsavikCS_Settings Settings)
		{

			JsonId = "calsavikMatrixParameters";
			ProductCollection = ProdColl;
			mCountry = Country;
			mRegion = Region;
			mSettings = Settings;
		}
		public calsavikMatrixParameters()
		{
			JsonId = "calsavikMatrixParameters";
		}
		public calsavikMatrixParameters CloneParameters()
		{
			// MemberwiseClone first copies every field by reference; the steps below replace the
			// mutable members so the copy and the original do not share them.
			calsavikMatrixParameters NewClone = (calsavikMatrixParameters)MemberwiseClone();
			if (mEIEQ != null)
			{
				NewClone.mEIEQ = new double[mEIEQ.Length];
				Array.Copy(mEIEQ, NewClone.mEIEQ, mEIEQ.Length);
			}
			if (mG41 != null)
			{
				NewClone.mG41 = new double[mG41.Length];
				Array.Copy(mG41, NewClone.mG41, mG41.Length);
			}
			if (mG42 != null)
			{
				NewClone.mG42 = new double[mG42.Length];
				Array.Copy(mG42, NewClone.mG42, mG42.Length);
			}
			if (mDeadLoadOnlySupportM != null)
			{
				NewClone.mDeadLoadOnlySupportM = new double[mDeadLoadOnlySupportM.Length];
				Array.Copy(mDeadLoadOnlySupportM, NewClone.mDeadLoadOnlySupportM, mDeadLoadOnlySupportM.Length);
			}
			if (mMaterialConstants != null)
			{
				NewClone.mMaterialConstants = mMaterialConstants.Clone();
			}
			// The new ProductAndSection wraps the same Product and Section objects with this
			// object's Country, Region and NumSections.
			if (this.ProductAndSection != null)
			{
				//Clone the product and section if not null
				NewClone.ProductAndSection = new calsavikCS_ProductAndSection(Country, Region,
				this.ProductAndSection.NumSections, this.ProductAndSection.Product, this.ProductAndSection.Section);

			}
			if (this.TrimmerProductAndSection != null)
			{
				//Clone the product and section if not null
				NewClone.TrimmerProductAndSection = new calsavikCS_ProductAndSection(Country, Region,
				this.TrimmerProductAndSection.NumSections, this.TrimmerProductAndSection.Product, this.TrimmerProductAndSection.Section);
			}


			List<calsavikMemberHole> ClonedHoles = new List<calsavikMemberHole>();

			// Each hole goes through the calsavikMemberHole copy constructor, so moving a hole in
			// the clone leaves the original's list unchanged.
			foreach (calsavikMemberHole MemberHole in mHoles)
			{
				ClonedHoles.Add(new calsavikMemberHole(MemberHole));
			}
			NewClone.MemberHoles = ClonedHoles;



			if (this.mCombinedLoadsList != null)
			{
				List<calsavikCombinedLoads> ClonedCombinedLoadsList = new List<calsavikCombinedLoads>();
				foreach(calsavikCombinedLoads CombinedLoads in mCombinedLoadsList)
				{
					ClonedCombinedLoadsList.Add(CombinedLoads.Clone());

				}
				NewClone.mCombinedLoadsList = ClonedCombinedLoadsList;
			}

			if (this.mSpanSupport != null)
			{
				NewClone.SpanSupport = mSpanSupport.Clone();
			}
			if (this.mSpanSupportModified != null)
			{
				NewClone.SpanSupportModified = mSpanSupportModified.Clone();
			}
			if (this.mAllLoads != null)
			{
				NewClone.AllLoads = mAllLoads.Clone();
			}
			if (this.mAllLoadsMinusSupport != null)
			{
				NewClone.AllLoadsMinusSupports = mAllLoadsMinusSupport.Clone();
			}

			// MemberNodes is cloned without a null check, so cloning before MemberNodes exists
			// throws; WindClass, Limits and Settings stay as shared references, as do
			// ProductCollection and DebugResults from the memberwise copy.
			NewClone.MemberNodes = this.mMemberNodes.Clone();
			NewClone.WindClass = this.mWindClass;
			NewClone.Limits = this.mLimits;
			NewClone.Settings = this.mSettings;

			return NewClone;
		}

		#region Main matrix functions
		public double[] EIEQ
		{
			get
			{
				return mEIEQ;
			}
			set
			{
				mEIEQ = value;
			}
		}

		/// <summary>
		/// Returns 0 for cross sections other than Regular and iJoist.
		/// </summary>
		public double CalculateSW()
		{
			double retValue = 0.0;
			if (mProductSection.Product.CrossSection == calsavikEnumCrossSection.Regular)
			{
				// The casts keep the millimetre-to-metre division in floating point; e.g. density
				// 600, depth 240, breadth 45, one section gives 600 × 100 × 0.24 × 0.045 = 648.
				retValue = mProductSection.Product.TimberDensity * 100.0 *
				((double)mProductSection.Section.DepthEffective / 1000.0) *
				((double)mProductSection.Section.BreadthEffective / 1000.0) *
				(double)mProductSection.NumSections;
			}
			else if (mProductSection.Product.CrossSection == calsavikEnumCrossSection.iJoist)
			{
				// An iJoist takes its weight per length from the section's SelfWeight instead of
				// density times area.
				retValue = ((calsavikCS_IbeamSection)mProductSection.Section).SelfWeight * 100.0 *
					(double)mProductSection.NumSections;
			}
			return retValue;
		}

		public void BreakUpLoads()
		{
			try
			{
				// Needs AllLoadsMinusSupports, AllLoads and SpanSupportModified set, which
				// Finalise does before calling this.
				mCombinedLoadsList = mAllLoadsMinusSupport.BreakUpLoads(mCountry, mAllLoads);
			
				int LastSpanCount = 0;
				mHoles = new List<calsavikMemberHole>();
				calsavikSpanItem SpanItem;
				calsavikMemberHole TempHole = null;
				// The hole list is rebuilt from SpanSupportModified.Member_Holes, so holes added
				// to MemberHoles directly are replaced here.
				foreach (calsavikMemberHole MemberHoleItem in this.SpanSupportModified.Member_Holes)
				{
					LastSpanCount = 0;
					// Supports are indexed from 1 to SupportCount; the lengths of every item that
					// ends before the hole's centre are summed.
					for (int SpanPos = 1; SpanPos <= this.SpanSupportModified.SupportCount; SpanPos++)
					{
						SpanItem = SpanSupportModified.Supports[SpanPos];
						// E.g. a first item of length 3000 ending at 3000 and a hole centred at
						// 5000: 5000 > 3000 adds 3000, the next item ends past 5000 and stops the
						// loop, and the hole's centre becomes 2000, relative to its own item.
						if (MemberHoleItem.CentrePosition <= SpanItem.Pos.RightPosition) break;
						LastSpanCount = LastSpanCount + SpanItem.Pos.Length;
					}
					TempHole = new calsavikMemberHole(MemberHoleItem);
					TempHole.CentrePosition = TempHole.CentrePosition - LastSpanCount;
					mHoles.Add(TempHole);
				}

			}
			catch (calsavikCS_Exception ex)
			{
				// A calsavikCS_Exception gets this method's name added to its trace and is
				// rethrown; any other exception is wrapped in a new calsavikCS_Exception with the
				// same name.
				throw ex.AddTrace("BreakUpLoads");
			}

			catch (Exception ex)
			{
				calsavikCS_Exception ce = new calsavikCS_Exception(ex, "BreakUpLoads");
				throw ce;
			}

		}

		public double GetMinimumRoofMass()
		{
			// Returns LARGE_NUMBER when the combined load list is empty, and throws if
			// BreakUpLoads has not built it.
			double retValue = calsavikCS_GlobalConstants.LARGE_NUMBER;
			foreach (calsavikCombinedLoads CombinedLoads in mCombinedLoadsList)
			{
				if (CombinedLoads.RM < retValue)
				{
					retValue = Convert.ToDouble(CombinedLoads.RM);
				}
			}

			return retValue;
		}

		public void Finalise()
		{
			// The order matters: the modified supports are chosen first, loads are adjusted
			// against both support sets, support loads are removed against the modified set, and
			// only then are loads split by BreakUpLoads, which reads both results.
			if (ResetLoadsMinusSupports)
			{
				// RoofBeam runs, and CalcIT runs for a Girt or Purlin, keep the supports unchanged
				// as a copy; every other run uses GetModifiedSpanCollection.
				if (mMatrixRunType == calsavikLoadCaseBase.eMatrixRunType.RoofBeam)
				{
					mSpanSupportModified = this.mSpanSupport.Clone();
				}
				else if (mMatrixRunType == calsavikLoadCaseBase.eMatrixRunType.CalcIT &
					(mMemberCategory == calsavikEnumMemberCategory.Girt | mMemberCategory == calsavikEnumMemberCategory.Purlin))
				{
					mSpanSupportModified = mSpanSupport.Clone();
				}
				else
				{
					mSpanSupportModified =
						mSpanSupport.GetModifiedSpanCollection();
				}
				calsavikAllLoads TempLoadCls;

				// Bearer runs pass true so the bearing-load adjustment can treat them differently.
				bool IsBearer = MatrixRunType == calsavikLoadCaseBase.eMatrixRunType.Bearer;
				TempLoadCls = this.mAllLoads.GetModifiedBearingLoadCollection(
					mSpanSupport, mSpanSupportModified, IsBearer);
				mAllLoadsMinusSupport = TempLoadCls.GetNoSupportsLoadCollection(
				this.SpanSupportModified);

				BreakUpLoads();
				
			}
			else
			{
				// With no reset, loads are split only when AllLoads has Actions, using the
				// existing AllLoadsMinusSupports and SpanSupportModified.
				if (mAllLoads.Actions != null)
				{
					BreakUpLoads();
				}
			}
			mIsFinalised = true;


			// Member nodes are built last, after the flag is set and the span and load collections
			// are in place, and replace any earlier MemberNodes.
			this.MemberNodes = new calsavikMemberNodes(this);
		}
		/// <param name="RunType">Type of run eMatrixRunType from documentation</param>
		public void CalculateRoofStuff(calsavikLoadCaseBase.eMatrixRunType RunType)
		{
			//Roof Mass
			mqRoofArea = 0;
			// Sums roof-loaded area from wall point loads, RLW UDLs and roof concentrated loads,
			// then sets qRoof to ROOFLIVELOADLIMITER only when that area is positive; RunType 0
			// uses member spacing in mm, Bearer uses RLW × FLW.
			mqRoof = 0;
			foreach (calsavikPointLoad_Wall Loads in this.AllLoadsMinusSupports.PointLoadWallColl)
			{

				if (RunType == 0)
				{
					mqRoofArea += (Loads.RLW * this.mSpacing) / 1000;
				}
				else if (RunType == calsavikLoadCaseBase.eMatrixRunType.Bearer)
				{
					mqRoofArea += Loads.RLW * Loads.FLW;
				}

			}
			foreach (calsavikRLWLoadUDL Loads in this.AllLoadsMinusSupports.RLWLoadUDLColl)
			{
				mqRoofArea += (Loads.Position.Length / 1000.0) * Loads.Value;
			}
			foreach (calsavikPointLoad_RoofConcentrated Loads in
				this.AllLoadsMinusSupports.PointLoadRoofConcentratedColl)
			{
				mqRoofArea += Loads.Area;
			}

			if (mqRoofArea > 0)
			{
				mqRoof = designITLists.ROOFLIVELOADLIMITER;
			}

			//Supported Area
			mSupportedArea = 0;
			// RunType 0 starts from span length × spacing in mm² divided by 1,000,000; e.g. 4000 ×
			// 450 gives 1.8. Other run types start from the FLW UDLs instead.
			if (RunType == 0)
			{
				mSupportedArea = (this.mSpanSupportModified.TotalLengthInSpans * this.mSpacing) / 1000000.0;
			}
			else
			{
				foreach (calsavikFLWLoadUDL TempLoad in this.mAllLoadsMinusSupport.FLWLoadUDLColl)
				{
					mSupportedArea += TempLoad.Value * TempLoad.Position.Length / 1000.0;
				}
			}

			foreach (calsavikPointLoad_FloorConcentrated TempLoad in this.mAllLoadsMinusSupport.PointLoadFloorConcentratedColl)
			{
				mSupportedArea += TempLoad.Area;
			}

			foreach (calsavikRLWLoadUDL TempLoad in this.AllLoadsMinusSupports.RLWLoadUDLColl)
			{
				mSupportedArea += ((TempLoad.Position.Length) / 1000) * TempLoad.Value;
			}
			foreach (calsavikPointLoad_RoofConcentrated TempLoad in
				this.AllLoadsMinusSupports.PointLoadRoofConcentratedColl)
			{
				mSupportedArea += TempLoad.Area;
			}
			foreach (calsavikPointLoad_Wall Loads in this.AllLoadsMinusSupports.PointLoadWallColl)
			{
				if (RunType == calsavikLoadCaseBase.eMatrixRunType.Bearer)
				{
					mSupportedArea += Loads.RLW * Loads.FLW;
				}
				else if (RunType == 0)
				{
					mSupportedArea += Loads.RLW * this.mSpacing / 1000;
					mSupportedArea += Loads.FLW * this.mSpacing / 1000;
				}
			}
			//in 000000 m2 double up for A B
			mSupportedArea *= 2.0;

			// A commercial floor bearer always takes PHI2 and category 2, whatever the area.
			if (mForCommercialFloor & RunType == calsavikLoadCaseBase.eMatrixRunType.Bearer)
			{
				// PHI is written onto the Product object reached through ProductAndSection, so
				// every holder of that same object sees the new value.
				this.Product.PHI = this.Product.PHI2;
				mApplicationCategory = 2;
			}
			else if (mSupportedArea < 25.0)
			{
				this.Product.PHI = this.Product.PHI1;
				mApplicationCategory = 1;
			}
			else
			{
				this.Product.PHI = this.Product.PHI2;
				mApplicationCategory = 2;
			}
		}
		public void ResetPointLoads()
		{
			// Only the point loads in AllLoadsMinusSupports are zeroed, across its wall,
			// roof-concentrated and floor-concentrated collections.
			foreach (calsavikPointLoad_Wall Load in AllLoadsMinusSupports.PointLoadWallColl)
			{
				Load.SetPointLoad = 0.0;
			}
			foreach (calsavikPointLoad_RoofConcentrated Load in
				AllLoadsMinusSupports.PointLoadRoofConcentratedColl)
			{
				Load.SetPointLoad = 0.0;
			}
			foreach (calsavikPointLoad_FloorConcentrated Load in
				AllLoadsMinusSupports.PointLoadFloorConcentratedColl)
			{
				Load.SetPointLoad = 0.0;
			}
		}
		/// <summary>
		/// Returns the lowest RM among the combined segments that overlap span SpanNo, or
		/// LARGE_NUMBER when none overlap or SpanNo is outside 1 to SpanCount.
		/// </summary>
		public double MinimumRoofMassOnSpan(int SpanNo)
		{
			double retValue = 0.0;
			double OverallPos1 = 0.0;
			double min = calsavikCS_GlobalConstants.LARGE_NUMBER;
			// The left edge of span SpanNo is cantilever A plus the lengths of the spans before
			// it; e.g. cantilever 600 and a first span of 3000 put span 2 at 3600, and with length
			// 4000 it ends at 7600.
			double LeftCantilever = mSpanSupportModified.CantileverALength;
			double RightCantilever = 0.0;
			for (int Support = 1; Support <= this.mSpanSupportModified.SpanCount; Support++)
			{
				if (Support == SpanNo)
				{
					retValue = 0.0;
					OverallPos1 = 0.0;
					RightCantilever = LeftCantilever + this.mSpanSupportModified.ItemSpan(Support).Pos.Length;
					// retValue serves as the running start of each segment, which are laid end to
					// end from 0; a segment counts if it starts before the span's end and ends
					// after its start, so 2000–4000 overlaps 3600–7600.
					foreach (calsavikCombinedLoads CombinedLoads in this.CombinedLoadsList)
					{
						OverallPos1 = retValue + CombinedLoads.Position.Length;
						if (retValue < RightCantilever & OverallPos1 > LeftCantilever)
						{
							if (CombinedLoads.RM < min)
							{
								min = CombinedLoads.RM;
							}
						}
						retValue = OverallPos1;
					}
					break;
				}
				LeftCantilever += this.mSpanSupportModified.ItemSpan(Support).Pos.Length;
			}
			return min;

		}
		/// <summary>
		/// Same span walk and overlap test as MinimumRoofMassOnSpan, but Max starts at 0, so the
		/// result is 0 when no segment overlaps or none has a positive RM.
		/// </summary>
		public double MaximumRoofMassOnSpan(int SpanNo)
		{
			double retValue = 0.0;
			double OverallPos1 = 0.0;
			double Max = 0.0;
			double LeftCantilever = mSpanSupportModified.CantileverALength;
			double RightCantilever = 0.0;

			for (int Support = 1; Support <= this.mSpanSupportModified.SpanCount; Support++)
			{
				if (Support == SpanNo)
				{

					retValue = 0.0;
					OverallPos1 = 0.0;
					RightCantilever = LeftCantilever + this.mSpanSupportModified.ItemSpan(Support).Pos.Length;
					foreach (calsavikCombinedLoads CombinedLoads in this.CombinedLoadsList)
					{
						OverallPos1 = retValue + CombinedLoads.Position.Length;
						if (retValue < RightCantilever & OverallPos1 > LeftCantilever)
						{
							if (CombinedLoads.RM > Max)
							{
								Max = CombinedLoads.RM;
							}
						}
						retValue = OverallPos1;
					}
					break;
				}
				LeftCantilever += this.mSpanSupportModified.ItemSpan(Support).Pos.Length;
			}
			return Max;

		}
		/// <summary>
		/// Same result as GetMinimumRoofMass: LARGE_NUMBER for an empty combined load list.
		/// </summary>
		public double MinimumRoofMass()
		{
			double retValue = calsavikCS_GlobalConstants.LARGE_NUMBER;
			foreach (calsavikCombinedLoads CombinedLoads in mCombinedLoadsList)
			{
				if (CombinedLoads.RM < retValue)
				{
					retValue = CombinedLoads.RM;
				}
			}

			return retValue;
		}
		public double MaximumRoofMass()
		{
			// Starting at 0 means an empty list, or one with no positive RM, returns 0.
			double retValue = 0.0;
			foreach (calsavikCombinedLoads CombinedLoads in mCombinedLoadsList)
			{
				if (CombinedLoads.RM > retValue)
				{
					retValue = CombinedLoads.RM;
				}
			}

			return retValue;
		}

		#endregion

	}

}
