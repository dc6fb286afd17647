/*
 * Describes one structural product: its material category, cross-section, strength values held as
 * X/Y pairs, load values, density and strength-group options, and its section lists. Section lists
 * are built lazily from the product collection and region given to the constructor, and SizeList
 * narrows them by context and by the user's size selection. Setting TDSelected or SDGroupSelected
 * pushes derived values into density, section self weights, FP and FSJ, so sections should exist
 * before TDSelected is set if their weights are to follow. Size display strings are built and
 * parsed in matching formats, and Clone and CloneAndSwapDandB give deep copies of sections and X/Y
 * pairs that can be changed independently.
 */
using static solsaFen.designITLists;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace solsaFen
{
    /// <summary>
    ///     Holds details about a structural original Product
    /// </summary>
    public class calsavikCS_Product
    {
        /// <summary>
        /// Where a product may be used in decks; a new product starts as NotAllowed through the
        /// AllowInDecks initialiser.
        /// </summary>
        public enum calsavikAllowInDecks
        {
            /// <summary>
            ///     Never to be used in decks
            /// </summary>
            NotAllowed = 1,

            /// <summary>
            ///     To be used in decks only when waterproofed
            /// </summary>
            WaterproofedOnly,

            /// <summary>
            ///     To be used in decks normally
            /// </summary>
            Always,
        }

        public enum calsavikK9Type
        {
            LVL,

            Timber,

            Glulam,
        }

        /// <summary>
        /// Holds three load values for a product; Clone is enough for a full copy because every
        /// field is a double.
        /// </summary>
        public class calsavikJ2
        {
            private double mDeadLoad;

            private double mLiveLoad;

            private double mSnowLoad;

            public double LiveLoad
            {
                get
                {
                    return mLiveLoad;
                }
                set
                {
                    mLiveLoad = value;
                }
            }

            public double DeadLoad
            {
                get
                {
                    return mDeadLoad;
                }
                set
                {
                    mDeadLoad = value;
                }
            }

            public double SnowLoad
            {
                get
                {
                    return mSnowLoad;
                }
                set
                {
                    mSnowLoad = value;
                }
            }

            public calsavikJ2()
            {
            }

            public calsavikJ2(double Dead, double Live, double Snow)
            {
                mDeadLoad = Dead;
                mLiveLoad = Live;
                mSnowLoad = Snow;
            }

            internal calsavikJ2 Clone()
            {
                return (calsavikJ2)MemberwiseClone();
            }
        }

        /// <summary>
        /// A pair of values for two directions; CloneAndSwapDandB swaps them when depth and breadth
        /// trade places, and ToString gives "X,Y", e.g. "26,26".
        /// </summary>
        public class calsavikPropertyPlane
        {
            public double X;
            public double Y;

            public calsavikPropertyPlane()
            {
            }

            internal calsavikPropertyPlane(double inX, double inY)
            {
                X = inX;
                Y = inY;
            }

            internal void SwapXandY()
            {
                var dblTemp = X;
                X = Y;
                Y = dblTemp;
            }

            internal calsavikPropertyPlane Clone()
            {
                return new calsavikPropertyPlane(X, Y);
            }

            public override string ToString()
            {
                return X + "," + Y;
            }
        }

        /// <summary>
        /// Region and product collection are passed to each lazily built section list and stay null
        /// with the parameterless constructor.
        /// </summary>
        private calsavikCS_Region mRegion;
        private int mNoSectionsOverride = 0;
        private string mstrProductId;
        private string mstrProductDescription;
        private string mstrProductLongDescription;
        private calsavikEnumCrossSection mCrossSection;
        private calsavikEnumMaterialCategory mMaterialCategory;
        private string mMaterialTypeDescription;
        private string mstrSizeListName;
        private string mstrPostSizeListName;
        private double mdecTimberDensity;
        private double mPHI1;
        private double mPHI2;
        private double mFSJ;
        private double mFCPly;
        private double mFSPly;
        private double mEPly;
        private double mELB;
        private calsavikK9Type mK9Type;
        private double mPHI;
        private int mPreCamberRadius;
        private calsavikEnumUseAs mUseAs;

        private string mLayIToutContext;

        private string mOutRiggerExclude;

        private string mSDGroupSelected;
        private string mSDGroupDefault;
        private int mTDSelected;

        private int mTDDefault;
        private bool mUserSelectsTD;
        private int mConfig2Thickness;
        private string mDITContext;

        private calsavikCS_ConcreteCompProduct mConcreteCompProduct;

        private calsavikColl_Sections mlstSectionList;

        private calsavikColl_Sections mlstPostSectionList;

        private calsavikPropertyPlane mE;

        private calsavikPropertyPlane mFP;

        private calsavikPropertyPlane mG;

        private calsavikJ2 mJ2;

        private List<string> mSDGroupList;

        private List<int> mTDList;

        private bool mUseForCalculations;
        private bool mUserSelectsSizes;
        private bool mVisible;

        private int mMinEndBear;
        private int mMinIntBear;

        private calsavikColl_Products mProductCollection;

        /// <summary>
        /// A public field rather than a property, so it is serialised and copied like the other
        /// fields.
        /// </summary>
        public bool AllowSpecification;

        /// <value> Flag whether we can use for LayITOut calculations </value>
        public bool UseForLayITOutDeckJoists { get; set; }

        /// <value> Flag whether setting for use on / off Items</value>
        public bool DefaultAvailable { get; set; }

        /// <value> Flag whether used in LayItOut decking</value>
        public int layIToutEndIncrement { get; set; }

        public bool layIToutPriceIncreEntry { get; set; }

        /// <value> Flag to say whether we're a calc6itproduct (LayItOut decking)</value>
        public bool IsCalcITProduct { get; set; }

        public bool IsCALSAVIKProduct { get; set; }

        /// <value> Flag to say whether we're allowed to be shown in some menus</value>
        public bool DisplayInMenu { get; set; }

        public calsavikAllowInDecks AllowInDecks { get; set; } = calsavikAllowInDecks.NotAllowed;

        public bool UserSelectsSD { get; set; }

        public List<string> Durabilities { get; set; }

        public bool UseForLayITOutJoists { get; set; }

        public bool UseForLayITOutBeams { get; set; }

        public bool UseForFJCalc { get; set; }

        public bool UseForBearerCalc { get; set; }

        public int PriceUOM { get; set; }

        public bool Use_as_Outrigger { get; set; }

        public string MenuName { get; set; }

        public string MenuGroup { get; set; }

        /// <summary>
        /// Is the product an LVL Fascia  -  Used by Lay-It-Out
        /// </summary>
        public bool IsLayIToutFascia { get; set; }
        #region Original Dll Properties - MOVED UP

        /// <summary>
        /// Shares its backing field with ProductId, so setting either changes both.
        /// </summary>
        public string GroupId
        {
            get { return mstrProductId; }
            set { mstrProductId = value; }
        }

        public string ProductDescription
        {
            get { return mstrProductDescription; }
            set { mstrProductDescription = value; }
        }

        public double TimberDensity
        {
            get { return mdecTimberDensity; }
            set { mdecTimberDensity = value; }
        }

        public calsavikPropertyPlane E
        {
            get { return mE; }
            set { mE = value; }
        }

        public double PHI
        {
            get { return mPHI; }
            set { mPHI = value; }
        }

        public double PHI1
        {
            get { return mPHI1; }
            set { mPHI1 = value; }
        }

        public double PHI2
        {
            get { return mPHI2; }
            set { mPHI2 = value; }
        }

        public double FSJ
        {
            get { return mFSJ; }
            set { mFSJ = value; }
        }

        public calsavikPropertyPlane FP
        {
            get { return mFP; }
            set { mFP = value; }
        }

        public calsavikPropertyPlane G
        {
            get { return mG; }
            set { mG = value; }
        }

        public calsavikK9Type K9Type
        {
            get { return mK9Type; }
            set { mK9Type = value; }
        }

        public double FCPly
        {
            get { return mFCPly; }
            set { mFCPly = value; }
        }

        public double FSPly
        {
            get { return mFSPly; }
            set { mFSPly = value; }
        }

        public double EPly
        {
            get { return mEPly; }
            set { mEPly = value; }
        }

        internal double ELB
        {
            get { return mELB; }
            set { mELB = value; }
        }

        public int TDDefault
        {
            get { return mTDDefault; }
            set { mTDDefault = value; }
        }

        /// <summary>
        /// Values of zero or below are ignored and leave density unchanged; for 550 the density
        /// becomes 5.5, and each existing section then recomputes its self weight from this
        /// product.
        /// </summary>
        public int TDSelected
        {
            get { return mTDSelected; }
            set
            {
                if (value > 0)
                {
                    mTDSelected = value;
                    TimberDensity = (double)((double)mTDSelected / (double)100);

                    // With no section list yet, only the density changes; sections built later are
                    // not recalculated here.
                    if (mlstSectionList != null)
                    {
                        foreach (calsavikCS_Section S in mlstSectionList)
                        {
                            S.RecalculateSelfWeight(this);
                        }
                    }
                }
            }
        }

        /// <value> Flag whether we're allowed to be visible </value>
        public bool Visible { get; set; }

        /// <summary>
        /// Used by LayITOut only
        /// </summary>
        public bool UserSelectsSizes
        {
            get { return mUserSelectsSizes; }
            set { mUserSelectsSizes = value; }
        }

        public calsavikCS_Region Region
        {
            get { return mRegion; }
            set { mRegion = value; }
        }

        public bool UseForCalculation
        {
            get { return mUseForCalculations; }
            set { mUseForCalculations = value; }
        }

        public string LayIToutContext
        {
            get { return mLayIToutContext; }
            set { mLayIToutContext = value; }
        }

        public string OutRiggerExclude
        {
            get { return mOutRiggerExclude; }
            set { mOutRiggerExclude = value; }
        }

        /// <summary>
        /// The value is stored before loading, so an unknown code is kept in the field even though
        /// LoadProductSubGroup throws; null or blank values are stored without loading anything.
        /// </summary>
        public string SDGroupSelected
        {
            get { return mSDGroupSelected; }
            set
            {
                mSDGroupSelected = value;
                if (!String.IsNullOrWhiteSpace(value))
                    LoadProductSubGroup(value);
            }
        }


        public string SDGroupDefault
        {
            get { return mSDGroupDefault; }
            set { mSDGroupDefault = value; }
        }

        public bool UserSelectsTD
        {
            get { return mUserSelectsTD; }
            set { mUserSelectsTD = value; }
        }

        /// <summary>
        /// Never returns null: a missing list is replaced by an empty one that is kept.
        /// </summary>
        public List<int> TDList
        {
            get
            {
                if (mTDList == null)
                {
                    mTDList = new List<int>();
                }
                return mTDList;
            }
            set { mTDList = value; }
        }

        /// <summary>
        /// Joins the densities with commas and no spaces, e.g. [500, 550] gives "500,550"; a null
        /// list gives "" without creating one.
        /// </summary>
        public string TDListString
        {
            get
            {
                var strResult = "";
                if (mTDList != null)
                {
                    foreach (var item in mTDList)
                    {
                        if (strResult != "")
                        {
                            strResult += ",";
                        }

                        strResult += item.ToString();
                    }
                }
                return strResult;
            }
        }

        public List<string> SDGroupList
        {
            get
            {
                if (mSDGroupList == null)
                {
                    mSDGroupList = new List<string>();
                }
                return mSDGroupList;
            }
            set { mSDGroupList = value; }
        }

        /// <summary>
        /// Same joining rule as TDListString, e.g. ["SD3","SD4"] gives "SD3,SD4".
        /// </summary>
        public string SDGroupListString
        {
            get
            {
                var strResult = "";
                if (mSDGroupList != null)
                {
                    foreach (var item in mSDGroupList)
                    {
                        if (strResult != "")
                        {
                            strResult += ",";
                        }

                        strResult += item;
                    }
                }
                return strResult;
            }
        }

        /// <summary>
        /// Kept out of JSON because it points back to the same object.
        /// </summary>
        [JsonIgnore]
        public calsavikCS_Product Self
        {
            get { return this; }
        }


        /// <summary>
        /// The joist weight load values (J2) matrix for TimberLAB - all product with SD and TD sub-product groups.
        /// </summary>
        public calsavikJ2 J2
        {
            get
            {
                return mJ2;
            }
            set
            {
                mJ2 = value;
            }
        }

        public calsavikCS_ConcreteCompProduct ConcreteCompProduct
        {
            get { return mConcreteCompProduct; }
            set { mConcreteCompProduct = value; }
        }

        public int Config2Thickness
        {
            get { return mConfig2Thickness; }
            set { mConfig2Thickness = value; }
        }

        #endregion Original Dll Properties - MOVED UP

        public string ProductId
        {
            get
            {
                return mstrProductId;
            }
            set
            {
                mstrProductId = value;
            }
        }

        /// <summary>
        /// The long description - if not provided then it defaults to the product name
        /// </summary>
        public string ProductLongDescription
        {
            // Only an empty string falls back to the short description; null is returned as it is.
            get
            {
                if (mstrProductLongDescription == "")
                    return mstrProductDescription;
                else
                    return mstrProductLongDescription;
            }
            set
            {
                mstrProductLongDescription = value;
            }
        }

        public calsavikEnumCrossSection CrossSection
        {
            get
            {
                return mCrossSection;
            }
            set
            {
                mCrossSection = value;
            }
        }

        public calsavikEnumMaterialCategory MaterialCategory
        {
            get
            {
                return mMaterialCategory;
            }
            set
            {
                mMaterialCategory = value;
            }
        }

        [JsonIgnore]
        public calsavikEnumMaterialSubCategory MaterialPreferenceCategory
        {
            // Timber is split by product id, compared in upper case, so "f17sh" also counts as
            // hardwood; every other timber id is softwood, and categories other than EWP, Glulam
            // and Timber have no subcategory.
            get
            {
                switch (mMaterialCategory)
                {
                    case calsavikEnumMaterialCategory.EWP:
                        return calsavikEnumMaterialSubCategory.EWP;

                    case calsavikEnumMaterialCategory.Glulam:
                        return calsavikEnumMaterialSubCategory.Glulam;

                    case calsavikEnumMaterialCategory.Timber:
                        {
                            // Needs a non-null product id when the category is Timber.
                            var UCCode = mstrProductId.ToUpper();
                            switch (UCCode)
                            {
                                case "A17":
                                case "F17SH":
                                case "F27SH":
                                    return calsavikEnumMaterialSubCategory.SeasonedHardwood;

                                default:
                                    return calsavikEnumMaterialSubCategory.SeasonedSoftwood;
                            }
                        }

                    default:
                        return calsavikEnumMaterialSubCategory.NoSubCategory;
                }
            }
        }

        public string MaterialTypeDescription
        {
            get
            {
                return mMaterialTypeDescription;
            }
            set
            {
                mMaterialTypeDescription = value;
            }
        }

        /// <summary>
        /// This function is used when stepping throug the sizes in calculations and to
        /// only step the ones used for calculation if the user selects the sizes.
        /// </summary>
        public calsavikColl_Sections SizeList()
        {
            // Builds the full list on first use so later calls share it.
            if (mlstSectionList == null)
                mlstSectionList = new calsavikColl_Sections(mProductCollection, mRegion, this);

            var tempCalsavikCollSections = new calsavikColl_Sections();
            // In the "PREF" context (any case) a new filtered collection is returned; in any other
            // context the caller gets the stored collection itself, so changes to it change the
            // product's sizes.
            if ((DITContext.ToUpper() == "PREF"))
            {
                foreach (calsavikCS_Section S in mlstSectionList)
                {
                    // When the user picks sizes, only sections flagged for calculation pass;
                    // otherwise every section is copied.
                    if (mUserSelectsSizes)
                    {
                        if (S.UseForCalculation)
                            tempCalsavikCollSections.Add(S);
                    }
                    else
                    {
                        tempCalsavikCollSections.Add(S);
                    }
                }
            }
            else
            {
                tempCalsavikCollSections = mlstSectionList;
            }

            return tempCalsavikCollSections;
        }

        /// <summary>
        /// Set the property values to the strength group based on the code
        /// </summary>
        public void LoadProductSubGroup(string SubGroup)
        {
            // Matching is case-sensitive and sets both X and Y of FP to the same value, e.g. "SD3"
            // gives FP (19, 19) and FSJ 7.3; any other code throws and leaves FP and FSJ
            // unchanged.
            switch (SubGroup)
            {
                case "SD1":
                    {
                        FP = new calsavikPropertyPlane(26, 26);
                        FSJ = 10;
                        return;
                    }
                case "SD2":
                    {
                        FP = new calsavikPropertyPlane(23, 23);
                        FSJ = 8.4;
                        return;
                    }
                case "SD3":
                    {
                        FP = new calsavikPropertyPlane(19, 19);
                        FSJ = 7.3;
                        return;
                    }
                case "SD4":
                    {
                        FP = new calsavikPropertyPlane(17, 17);
                        FSJ = 6.1;
                        return;
                    }
                case "SD5":
                    {
                        FP = new calsavikPropertyPlane(13, 13);
                        FSJ = 5.4;
                        return;
                    }
                case "SD6":
                    {
                        FP = new calsavikPropertyPlane(10, 10);
                        FSJ = 4.2;
                        return;
                    }
                case "SD7":
                    {
                        FP = new calsavikPropertyPlane(8.6, 8.6);
                        FSJ = 3.8;
                        return;
                    }
                case "SD8":
                    {
                        FP = new calsavikPropertyPlane(6.8, 6.8);
                        FSJ = 3.3;
                        return;
                    }
                default:
                    throw new calsavikCS_Exception("Invalid Strength Group %1", SubGroup, "LoadProductSubgroup");
            }
        }

        /// <summary>
        /// The size list is a collection of all sizes for the product, if not present then it is created
        /// </summary>
        public calsavikColl_Sections FullSizeList
        {
            // Unlike SizeList, always returns every section regardless of context or selection.
            get
            {
                if (mlstSectionList == null)
                {
                    mlstSectionList = new calsavikColl_Sections(mProductCollection, mRegion, this);
                }
                return mlstSectionList;
            }
            set
            {
                mlstSectionList = value;
            }
        }

        public calsavikColl_Sections PostSizeList
        {
            get
            {
                if (mlstPostSectionList == null)
                {
                    // Built separately from the main sizes with the post flag, so posts and
                    // members keep distinct collections.
                    mlstPostSectionList = new calsavikColl_Sections(mProductCollection, mRegion, this, Posts: true);
                }
                return mlstPostSectionList;
            }
            set
            {
                mlstPostSectionList = value;
            }
        }

        internal calsavikEnumUseAs UseAs
        {
            get
            {
                return mUseAs;
            }
            set
            {
                mUseAs = value;
            }
        }

        internal bool UseAsFloorJoist()
        {
            var boolResult = default(bool);
            boolResult = false;
            // Bit-flag test: true whenever FloorJoist is among the combined UseAs values, whatever
            // else is set.
            if ((UseAs & calsavikEnumUseAs.FloorJoist) == calsavikEnumUseAs.FloorJoist)
            {
                boolResult = true;
            }
            return boolResult;
        }

        public int NoSectionsOverride
        {
            get { return mNoSectionsOverride; }
            set { mNoSectionsOverride = value; }
        }

        public string DITContext
        {
            get
            {
                return mDITContext;
            }
            set
            {
                mDITContext = value;
            }
        }

        public string SizeListName
        {
            get
            {
                return mstrSizeListName;
            }
            set
            {
                mstrSizeListName = value;
            }
        }

        public int PrecamberRadius
        {
            get { return mPreCamberRadius; }
            set { mPreCamberRadius = value; }
        }

        public int MinimumEndBearing
        {
            get { return mMinEndBear; }
            set { mMinEndBear = value; }
        }

        public int MinimumIntBearing
        {
            get { return mMinIntBear; }
            set { mMinIntBear = value; }
        }

        private calsavikCS_AlternateProductProperties mDefaultProperties = new calsavikCS_AlternateProductProperties();

        public calsavikCS_AlternateProductProperties DefaultProperties
        {
            get
            {
                return mDefaultProperties;
            }
            set
            {
                mDefaultProperties = value;
            }
        }

        /// <summary>
        /// Checks whether the product us an Australian F Grade Timber
        /// </summary>
        public bool IsFGrade()
        {
            // Needs a non-empty product id; the first-letter test is case-sensitive and only
            // Timber products qualify.
            if ((mstrProductId.Substring(0, 1) == "F") & (MaterialCategory == calsavikEnumMaterialCategory.Timber))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks whether the product us an Australian F/JD/MGP/A Grade Timber
        /// </summary>
        public bool IsTimber()
        {
            // The non-short-circuit | runs all three checks, so each needs a non-empty id.
            if (IsFGrade() | IsMGP() | IsAgrade())
            {
                return true;
            }
            return false;
        }

        public bool IsGlulam()
        {
            return MaterialCategory == calsavikEnumMaterialCategory.Glulam;
        }

        /// <summary>
        /// Checks whether the product us an Australian A Grade Timber
        /// </summary>
        public bool IsAgrade()
        {
            if ((mstrProductId.Substring(0, 1) == "A") & (MaterialCategory == calsavikEnumMaterialCategory.Timber))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks whether the product is MGP timber and therefore automatically F7
        /// </summary>
        public bool IsMGP()
        {
            // Prefix match plus Timber category.
            if (ProductId.StartsWith("MGP") && (MaterialCategory == calsavikEnumMaterialCategory.Timber))
                return true;
            else
                return false;
        }

        public bool IsHyspanRange()
        {
            // Case-insensitive search anywhere in the product id.
            return ProductId.ToUpper().Contains("HYSPAN");
        }

        /// <summary>
        /// Checks whether the product is an EWP
        /// </summary>
        public bool IsEWP()
        {
            return MaterialCategory == calsavikEnumMaterialCategory.EWP;
        }

        /// <summary>
        /// The size list to use for post calculations
        /// </summary>
        public string PostSizeListName
        {
            get
            {
                return mstrPostSizeListName;
            }
            set
            {
                mstrPostSizeListName = value;
            }
        }

        /// <summary>
        /// Write-only; an empty string leaves the list unchanged, otherwise the list is replaced,
        /// e.g. "SD3,SD4" gives two entries; spaces are not trimmed, so "SD3, SD4" keeps " SD4".
        /// </summary>
        internal string SetSDGroupList
        {
            set
            {
                if (value != "")
                {
                    string[] strArray;
                    if (value.Contains(",") == false)
                    {
                        strArray = new string[1];
                        strArray[0] = value;
                    }
                    else
                    {
                        strArray = value.Split(',');
                    }

                    mSDGroupList = new List<string>();
                    foreach (var item in strArray)
                    {
                        mSDGroupList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Write-only; an empty string leaves the list unchanged, e.g. "500,550" gives [500, 550].
        /// </summary>
        internal string SetTDList
        {
            set
            {
                if (value != "")
                {
                    string[] strArray;
                    if (value.Contains(",") == false)
                    {
                        strArray = new string[1];
                        strArray[0] = value;
                    }
                    else
                    {
                        strArray = value.Split(',');
                    }

                    // The old list is replaced before parsing, so a non-numeric item throws and
                    // leaves only the items before it.
                    mTDList = new List<int>();
                    int intValue;
                    foreach (var item in strArray)
                    {
                        intValue = int.Parse(item);
                        mTDList.Add(intValue);
                    }
                }
            }
        }

        public calsavikCS_Product()
        {
        }

        public calsavikCS_Product(calsavikColl_Products ProdColl, calsavikCS_Region Region)
        {
            mProductCollection = ProdColl;
            mRegion = Region;
        }

        /// <summary>
        /// Swaps the two directions of E, G and FP and of each section on a copy, leaving this
        /// product untouched; every item in the copy's SizeList must be a solid section or the
        /// foreach cast throws.
        /// </summary>
        internal calsavikCS_Product CloneAndSwapDandB()
        {
            var p = Clone();
            p.E.SwapXandY();
            p.G.SwapXandY();
            p.FP.SwapXandY();

            foreach (calsavikCS_SolidSection S in p.SizeList())
            {
                S.AlternateProperties.SwapDandB();
                S.SwapDandB();
            }

            return p;
        }

        /// <summary>
        /// Returns a one-item list holding the first section whose ToString matches exactly; no
        /// match throws.
        /// </summary>
        internal List<calsavikCS_Section> GetSizeAsList(string SectionName)
        {
            List<calsavikCS_Section> resultList = new List<calsavikCS_Section>();
            foreach (calsavikCS_Section section in this.SizeList())
            {
                if (section.ToString() == SectionName)
                {
                    resultList.Add(section);
                    return resultList;
                }
            }

            throw new calsavikCS_Exception("Cannot find section size " + SectionName, "GetSizeAsList");
        }

        /// <summary>
        /// Clears every section's flag: in the filtered case SizeList holds just the flagged
        /// sections, and in the others it holds them all.
        /// </summary>
        public void DeSelectAllSizes()
        {
            foreach (calsavikCS_Section S in SizeList())
            {
                S.UseForCalculation = false;
            }
        }

        public override string ToString()
        {
            return ProductId;
        }

        /// <summary>
        /// MemberwiseClone copies fields by reference, so the steps below replace shared sections,
        /// X/Y pairs, load values and the concrete product with copies; TDList, SDGroupList and
        /// Durabilities stay shared with the clone.
        /// </summary>
        internal calsavikCS_Product Clone()
        {
            var result = (calsavikCS_Product)MemberwiseClone();
            result.Region = mRegion;

            if (ConcreteCompProduct != null)
            {
                result.ConcreteCompProduct = ConcreteCompProduct.Clone();
            }
            // The getters build missing section lists on this product first, so both lists exist
            // before copying; E, FP, G and J2 must be non-null.
            result.FullSizeList = FullSizeList.Clone();
            if (PostSizeList != null)
            {
                result.PostSizeList = PostSizeList.Clone();
            }
            result.E = E.Clone();
            result.FP = FP.Clone();
            result.G = G.Clone();
            result.J2 = J2.Clone();

            return result;
        }

        public string CreateDisplayStringFromDandB(int iD, int ib)
        {
            // Only i-joist EWPs use named sizes; every other product uses "depth x breadth", e.g.
            // (240, 45) gives "240 x 45".
            if ((CrossSection == calsavikEnumCrossSection.iJoist) && IsEWP())
            {
                // Own products build a name from a group-dependent prefix, depth, a space and
                // breadth, e.g. (240, 45) gives "HJ240 45"; BreakUpDisplayString reads this layout
                // back.
                if (IsCALSAVIKProduct)
                {
                    if (GroupId == ".HYJOIST")
                        return "IB" + Convert.ToString(iD) + " " + Convert.ToString(ib);
                    else
                        return "HJ" + Convert.ToString(iD) + " " + Convert.ToString(ib);
                }
                else
                {
                    // Other i-joists take the display name of the first section with matching
                    // display depth and breadth, or "" when none matches; every item must be an
                    // i-beam section for the cast.
                    foreach (calsavikCS_IbeamSection S in this.SizeList())
                    {
                        if (S.DepthDisplay == iD && S.BreadthDisplay == ib)
                            return S.DisplayName;
                    }
                    return "";
                }
            }
            else
            {
                return iD.ToString() + " x " + ib.ToString();
            }
        }

        public void BreakUpDisplayString(string DisplayName, ref int D, ref int B)
        {
            try
            {
                // Reads fixed positions, so a three-digit depth is assumed: "HJ240 45" gives D=240
                // from characters 2-4 and B=45 from characters 6-7.
                if ((CrossSection == calsavikEnumCrossSection.iJoist) && IsEWP() && IsCALSAVIKProduct)
                {
                    D = int.Parse(DisplayName.Substring(2, 3));
                    B = int.Parse(DisplayName.Substring(6, 2));
                }
                else if ((CrossSection == calsavikEnumCrossSection.iJoist) && DisplayName.Contains("x"))
                {
                    // Splits on lower-case 'x' and trims, e.g. "240 x 45" gives D=240 and B=45.
                    var s = DisplayName.Split('x');
                    D = int.Parse(s[0].Trim());
                    B = int.Parse(s[1].Trim());
                }
                else
                {
                    // The same split is used for all other products; a name without 'x' fails on
                    // the second part.
                    var strArray = DisplayName.Split('x');
                    D = int.Parse(strArray[0].Trim());
                    B = int.Parse(strArray[1].Trim());
                }
            }
            catch (Exception)
            {
            }
        }

        public bool SizeExists(int inD, int inB)
        {
            string displayNameForSearch;

            if ((CrossSection == calsavikEnumCrossSection.iJoist) && IsEWP())
            {
                // Compares upper-cased display names, so case differences in stored names do not
                // matter.
                displayNameForSearch = CreateDisplayStringFromDandB(inD, inB).ToUpper();

                foreach (calsavikCS_IbeamSection S in this.SizeList())
                {
                    var foundObject = S;
                    if (foundObject.DisplayName.ToUpper() == displayNameForSearch)
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                // Matches on display depth and breadth; every item must be a solid section for the
                // foreach cast.
                foreach (calsavikCS_SolidSection S in this.SizeList())
                {
                    var foundObject = S;
                    if (foundObject.DepthDisplay == inD && foundObject.BreadthDisplay == inB)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool SizeExists(string DisplayName)
        {
            int D = 0, B = 0;
            // A string that cannot be parsed leaves D and B at zero, so the search is for a 0 by 0
            // size.
            this.BreakUpDisplayString(DisplayName, ref D, ref B);
            return this.SizeExists(D, B);
        }

        /// <summary>
        /// Returns the first section in SizeList order whose display depth matches, or null when
        /// none does.
        /// </summary>
        public calsavikCS_Section GetSmallestSizeForDepth(int inDepth)
        {
            var result = default(calsavikCS_Section);

            foreach (calsavikCS_Section item in SizeList())
            {
                if (item.DepthDisplay == inDepth)
                {
                    result = item;
                    break;
                }
            }

            return result;
        }
    }
}
