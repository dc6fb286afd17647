/*
 * Holds everything one span-table design run needs: the screen being designed, its design inputs
 * keyed by field name, and the products to try. Country, region and settings come from the base
 * class. Wind, snow, wall and span type are not cached. Each read parses the design-input list
 * again through calsavikColl_DesignInputs.ExtractParameter, so it reflects the inputs present at
 * that moment. The screen-group tests sort mScreenName into member types so callers can branch on
 * them, and some groups fold in others: deck screens count as floor framing, and cantilever
 * lintels count as lintels.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using solsaFen.Parameters;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// The inputs of a span-table design: the screen, its design inputs and the products to design with.
    /// The screens build them as the string "SCREEN=...|ID=value=info|...|PROD=...|" that calsavikCS_SimpleDesign.AnalyseMember reads.
    /// </summary>
    public class calsavikDesignITParameters : calsavikParametersBase
    {
        /// <summary>
        /// Only the four-argument constructor sets this. The parameterless constructor used when
        /// reading JSON leaves it null, and ProductCollection is ignored by the serializer and has
        /// no setter, so it is never restored.
        /// </summary>
        private calsavikColl_Products mProductCollection;
        private List<calsavikCS_Product> mProductList = new List<calsavikCS_Product>();
        private calsavikColl_DesignInputs mDesignInputs = new calsavikColl_DesignInputs();
        private calsavikEnumScreenNames mScreenName;

        public calsavikDesignITParameters()
        {
            // JsonId names the concrete type in serialized data. The other constructor chains here
            // through this(), so every instance gets it.
            JsonId = "calsavikDesignITParameters";
        }

        public calsavikDesignITParameters(calsavikColl_Products inProducts, calsavikEnumCountry inCountry, calsavikCS_Region inRegion, calsavikCS_Settings inSettings) : this()
        {
            // mCountry, mRegion and mSettings are inherited from calsavikParametersBase. Wind
            // lookups read mCountry and mRegion, and snow lookups read mCountry.
            mProductCollection = inProducts;
            mCountry = inCountry;
            mRegion = inRegion;
            mSettings = inSettings;
        }

        public calsavikEnumScreenNames ScreenName
        {
            get { return mScreenName; }
            set { mScreenName = value; }
        }

        [JsonIgnore]
        public calsavikColl_Products ProductCollection
        {
            get { return mProductCollection; }
        }

        [JsonIgnore]
        public List<calsavikCS_Product> ProductList
        {
            get { return mProductList; }
            set { mProductList = value; }
        }

        public calsavikColl_DesignInputs DesignInputs
        {
            get { return mDesignInputs; }
            set { mDesignInputs = value; }
        }

        /// <summary>
        /// Write-only append: each assignment adds the value to DesignInputs, so repeated
        /// assignments build up. The serializer ignores it, so reading JSON never calls it.
        /// </summary>
        [JsonIgnore]
        public calsavikCS_DesignInput AddDesignInput
        {
            set { mDesignInputs.Add(value); }
        }

        public void AddProduct(calsavikCS_Product inProduct)
        {
            mProductList.Add(inProduct);
        }

        /// <summary>
        /// Single or continuous span, from the screen's SPANTYPE input.
        /// </summary>
        [JsonIgnore]
        public calsavikEnumSpanType Spantype
        {
            get
            {
                // Matches CONTINUOUS regardless of case. Any other text gives Single, and so does
                // the empty string returned for a missing input.
                return ExtractParameter("SPANTYPE", false).ToUpper() == "CONTINUOUS" ? calsavikEnumSpanType.Continuous : calsavikEnumSpanType.Single;
            }
        }

        public string ExtractParameter(string FieldName, bool NumericValue = false)
        {
            // Returns the first input whose FieldName matches exactly, as
            // calsavikColl_DesignInputs does.
            return mDesignInputs.ExtractParameter(FieldName, NumericValue);
        }

        [JsonIgnore]
        public calsavikCS_WindClass ExtractWindParameter
        {
            // Resolved again on every read, against the wind class list of the current country and
            // region.
            get { return mDesignInputs.ExtractWindParameter(mCountry, mRegion); }
        }

        [JsonIgnore]
        public calsavikCS_SnowLoad ExtractSnowParameter
        {
            get { return mDesignInputs.ExtractSnowParameter(mCountry); }
        }

        /// <summary>
        /// The wall a member carries, from the WALLLOAD group's cladding (WALLTYPE_NZ, or WALLLOAD_CMB_AUS: LIGHT, HEAVY or OTHER),
        /// WALLHEIGHT (m) and WALLMASS (kg/m2) inputs.
        /// </summary>
        [JsonIgnore]
        public calsavikCS_WallParameters ExtractWallParameter
        {
            get
            {
                calsavikCS_WallParameters.calsavikEnum_WallDescription description;
                // The NZ cladding input wins. WALLLOAD_CMB_AUS is read only when WALLTYPE_NZ is
                // missing or empty.
                string cladding = ExtractParameter("WALLTYPE_NZ", false);
                // Parsing ignores case, so "heavy" matches a member named Heavy. An empty or
                // unknown value falls back to Custom. Enum.TryParse also accepts a numeric string
                // as the underlying value.
                if (!Enum.TryParse(cladding != "" ? cladding : ExtractParameter("WALLLOAD_CMB_AUS", false), true, out description))
                {
                    description = calsavikCS_WallParameters.calsavikEnum_WallDescription.Custom;
                }
                double height, mass;
                // A missing or unparsable height or mass leaves TryParse's out value at 0, so the
                // wall is built with 0 instead of failing. Parsing follows the current culture.
                double.TryParse(ExtractParameter("WALLHEIGHT", false), out height);
                double.TryParse(ExtractParameter("WALLMASS", false), out mass);
                return new calsavikCS_WallParameters(description, height, mass);
            }
        }

        /// <summary>
        /// The largest number of members side by side a design tries: the special options' override where it is set.
        /// </summary>
        public int GetSectionCount(int DefaultCount)
        {
            // Only a positive override counts; zero or negative falls through to DefaultCount.
            // Example: an override of 3 with a default of 4 returns 3, and an override of 0
            // returns 4.
            if (CALSAVIKSpecialOptions != null && CALSAVIKSpecialOptions.CALSAVIKOption_MaxSectionOverride > 0)
            {
                return CALSAVIKSpecialOptions.CALSAVIKOption_MaxSectionOverride;
            }
            return DefaultCount;
        }

        public bool ScreenIsDeck()
        {
            return mScreenName == calsavikEnumScreenNames.DECKJOIST || mScreenName == calsavikEnumScreenNames.DECK_EDGE_JOISTS;
        }

        public bool ScreenIsFloorFraming()
        {
            // Lists the floor screens explicitly, then falls back to ScreenIsDeck, so DECKJOIST
            // and DECK_EDGE_JOISTS also count as floor framing.
            switch (mScreenName)
            {
                case calsavikEnumScreenNames.FLOORJOISTNOLOAD:
                case calsavikEnumScreenNames.FLOORJOISTNOLOAD_COMM:
                case calsavikEnumScreenNames.FLOORJOISTPARALLELLB:
                case calsavikEnumScreenNames.FLOORJOIST_HOLES:
                case calsavikEnumScreenNames.BEARERNOLOAD:
                case calsavikEnumScreenNames.BEARERNOLOAD_COMM:
                case calsavikEnumScreenNames.BEARERSINGLEUPPER:
                case calsavikEnumScreenNames.BEARERTWOSTOREY:
                case calsavikEnumScreenNames.BEARERTWOSTOREYINTERNAL:
                case calsavikEnumScreenNames.POLEBEARERNOLOAD:
                case calsavikEnumScreenNames.POLEBEARERSINGLEUPPER:
                case calsavikEnumScreenNames.TRIMMINGJOIST:
                case calsavikEnumScreenNames.TRIMMINGBEAM:
                case calsavikEnumScreenNames.IJOISTBLOCKING:
                case calsavikEnumScreenNames.PLYFLOOR:
                    return true;
                default:
                    return ScreenIsDeck();
            }
        }

        public bool ScreenIsLintel()
        {
            // Falls back to ScreenIsLintelCantilever, so the two cantilever lintel screens also
            // count as lintels.
            switch (mScreenName)
            {
                case calsavikEnumScreenNames.LINTEL:
                case calsavikEnumScreenNames.LINTELLOADBEARING:
                case calsavikEnumScreenNames.LINTELSTRUTTINGBEAM:
                case calsavikEnumScreenNames.LINTELGIRD:
                    return true;
                default:
                    return ScreenIsLintelCantilever();
            }
        }

        public bool ScreenIsLintelCantilever()
        {
            return mScreenName == calsavikEnumScreenNames.LINTELCANTGABLE || mScreenName == calsavikEnumScreenNames.LINTELCANTHIP;
        }

        public bool ScreenIsPost()
        {
            // Tests the same three screens as calsavikCS_MemberBase.IsPostmember does for a
            // designed member.
            return mScreenName == calsavikEnumScreenNames.ASTUDPOSTUPPER || mScreenName == calsavikEnumScreenNames.ASTUDPOSTLOWER || mScreenName == calsavikEnumScreenNames.Posts;
        }

        public bool ScreenIsStud()
        {
            // Post screens are not included here; ASTUDPOSTUPPER and ASTUDPOSTLOWER belong to
            // ScreenIsPost.
            switch (mScreenName)
            {
                case calsavikEnumScreenNames.STUD:
                case calsavikEnumScreenNames.STUDFLW:
                case calsavikEnumScreenNames.ASTUDJAMBSTUDUPPER:
                case calsavikEnumScreenNames.ASTUDJAMBSTUDLOWER:
                case calsavikEnumScreenNames.ASTUDPOINTLOADUPPER:
                case calsavikEnumScreenNames.ASTUDPOINTLOADLOWER:
                    return true;
                default:
                    return false;
            }
        }

        public bool ScreenIsWallPlate()
        {
            switch (mScreenName)
            {
                case calsavikEnumScreenNames.WP_TOP_SINGLE:
                case calsavikEnumScreenNames.WP_TOP_LOWER:
                case calsavikEnumScreenNames.WP_BOTTOM_SINGLE:
                case calsavikEnumScreenNames.WP_BOTTOM_LOWER:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// The design inputs of a member, by field name.
    /// </summary>
    public class calsavikColl_DesignInputs : List<calsavikCS_DesignInput>
    {
        /// <summary>
        /// The value of a design input; where the screen has no such input, "0" for a numeric value, else "".
        /// </summary>
        public string ExtractParameter(string FieldName, bool NumericValue = false)
        {
            // Scans in list order and compares case-sensitively, so when a field name appears
            // twice the earlier input wins.
            foreach (calsavikCS_DesignInput item in this)
            {
                if (item.FieldName == FieldName)
                {
                    // An input that is present but has a null value gives "" even when
                    // NumericValue is true. The "0" default applies only when the field is absent.
                    return item.FieldValue ?? "";
                }
            }
            return NumericValue ? "0" : "";
        }

        /// <summary>
        /// The wind class named by the WIND input, or the country's default where there is none.
        /// </summary>
        public calsavikCS_WindClass ExtractWindParameter(calsavikEnumCountry Country, calsavikCS_Region Region)
        {
            calsavikColl_WindClasses windClasses = designITLists.VARIOUSLISTS.GetWindClassList(Country, Region);
            string windId = ExtractParameter("WIND", false);
            // An absent or empty WIND input selects the default class for the country and region
            // instead of looking up "".
            if (windId == "")
            {
                return windClasses.GetDefaultWindClass(Country, Region);
            }
            // The WIND value is used directly as the key into the country and region's wind class
            // list.
            return windClasses.GetItem(windId);
        }

        /// <summary>
        /// The snow load of the SNOWZONE and SNOWALT inputs; no snow where there is no zone.
        /// </summary>
        public calsavikCS_SnowLoad ExtractSnowParameter(calsavikEnumCountry Country)
        {
            int altitude;
            // A missing or non-integer SNOWALT leaves altitude at 0.
            int.TryParse(ExtractParameter("SNOWALT", false), out altitude);
            // The zone is passed as read, so an absent SNOWZONE reaches the snow load as "".
            return new calsavikCS_SnowLoad(Country, ExtractParameter("SNOWZONE", false), altitude);
        }
    }
}
