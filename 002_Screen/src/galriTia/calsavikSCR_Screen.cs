/*
 * Holds a calculator screen's input fields and per-screen settings, reacts to edits and turns the
 * inputs into strings for the engineering calculation. ScreenStateChanged is the central path. It
 * re-targets span focus actions and rebuilds the product combo once per arming of
 * mRebuildProductList. It then dispatches on the screen ID to a handler that shows, hides or
 * refills dependent fields, may warn through ScreenMessageEvent or throw a validation exception,
 * and finally updates wall-load fields and recomputes fields backed by an ActionCalculator. The
 * Analysis setter must run before any product lookup. LoadSavedDesignInputs replays a saved list
 * through ScreenStateChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using solsaFen;
using solsaFen.Engineering_Simple;

namespace galriTia
{
    /// <summary>
    /// Adds screen settings and state-change logic on top of the inherited field collection. The
    /// two constructors differ in the button set passed to the base (Calculate versus Apply) and in
    /// whether the settings fields are filled at all.
    /// </summary>
    public class calsavikSCR_Screen : calsavikSCR_InputFieldCollection
    {
        /// <summary>
        /// Selects Australian or New Zealand behaviour in the product combo rebuild, the wall
        /// thickness defaults, the roof-type wording in GetLinkDesignInputs, the deck product rules
        /// and CountryNumber.
        /// </summary>
        calsavikEnumCountry mCountry;
        protected string mMenuCaption;
        protected string mPhoneCaption;
        protected string mParentMenu;
        protected string mTopMenu;
        protected bool mEnableDeadload;
        protected bool mEnableWallload;
        protected bool mEnableLiveload;
        protected bool mEnableRigidityRatio;
        protected bool mEnableCapacityRatio;
        protected bool mEnableWind;
        protected bool mEnableSnow;
        /// <summary>
        /// Kept as the raw string given to the constructor and handed back unparsed by
        /// PostCalculateInputFieldCollection.
        /// </summary>
        protected string mOutputOptions;
        protected string mLinks;
        /// <summary>
        /// Filled by the main constructor from a comma-separated string. Its first entry can
        /// instead be a "@(" reference that ValidProducts resolves on every read.
        /// </summary>
        protected List<string> mValidProducts;
        protected string mSelectedMemberOptions;
        /// <summary>
        /// Written into the engineering input string as ALLOWCONFIG2 and exposed for change through
        /// Config2.
        /// </summary>
        protected bool mConfig2;

        public string AltCalcCaption { get; set; }
        public string LimitId { get; set; }

        //Allow the product list to be expanded when there are ancillary products such as the I-joist on the Single upper storey Stud Screen
        protected Dictionary<string, string> mAncillaryProducts = new Dictionary<string, string>();
        /// <summary>
        /// One-shot switch that starts true. ScreenStateChanged clears it the first time it
        /// rebuilds a product combo, and the RebuildProductList setter re-arms it.
        /// </summary>
        protected bool mRebuildProductList = true;
        /// <summary>
        /// Raised from ScreenStateChanged with a screen message when a user picks a precambered
        /// glulam product.
        /// </summary>
        public event MessageEvent ScreenMessageEvent;

        /// <summary>
        /// Main constructor. It passes CLOSE, CLEAR and CALC buttons, the default and
        /// post-calculation actions and the member code to the base, then copies each setting into
        /// its field.
        /// </summary>
        internal calsavikSCR_Screen(calsavikEnumCountry Country, string sID, string sCaption, List<calsavikSCR_InputField> lsInputFields,
                             string sMenuCaption, string sParentMenu, string sDefaultAction, string sPostCalcAction,
                             bool bEnableDeadload, bool bEnableLiveload, bool bEnableMaxSpan, bool bEnableRigidityRatio,
                             bool bEnableCapacityRatio, bool bEnableWind, bool bEnableSnow, bool bEnableWallLoad, string sOutputOptions,
                             string sMemberCode, string sLinks, string inTopMenu, string inValidProducts,
                             string sMemberSelectedOptions, bool bConfig2, string inLimitId,
                             string inAltCalcCaption, string PhoneCaption)
            : base(Country, sID, sCaption, lsInputFields, sDefaultAction, sPostCalcAction, new string[] { "CLOSE|Close", "CLEAR|Clear", "CALC|Calculate" }, sMemberCode)
        {
            AltCalcCaption = inAltCalcCaption;
            LimitId = inLimitId;
            mCountry = Country;
            mMenuCaption = sMenuCaption;
            mPhoneCaption = PhoneCaption;
            mParentMenu = sParentMenu;
            mEnableDeadload = bEnableDeadload;
            mEnableLiveload = bEnableLiveload;
            mEnableRigidityRatio = bEnableRigidityRatio;
            mEnableCapacityRatio = bEnableCapacityRatio;
            mEnableWind = bEnableWind;
            mEnableWallload = bEnableWallLoad;
            mEnableSnow = bEnableSnow;
            mOutputOptions = sOutputOptions;
            mSelectedMemberOptions = sMemberSelectedOptions;
            mLinks = sLinks;
            mTopMenu = inTopMenu;
            mConfig2 = bConfig2;
            // String.Split never returns an empty array, so mValidProducts gets at least one entry
            // and ValidProducts can read index 0. For example, "LVL,GL8" gives two entries, ""
            // gives one empty entry, and "a,,b" keeps an empty middle entry.
            mValidProducts = new List<string>();
            foreach (string s in inValidProducts.Split(new char[] { ',' }))
            {
                mValidProducts.Add(s);
            }
        }

        /// <summary>
        /// Short constructor with CLOSE, CLEAR and APPLY buttons, no post-calculation action and an
        /// empty member code. Its body is empty, so only the field initialisers apply:
        /// mValidProducts stays null, the enable flags stay false and mRebuildProductList starts
        /// true.
        /// </summary>
        internal calsavikSCR_Screen(calsavikEnumCountry Country, string sID, string sCaption, List<calsavikSCR_InputField> lsInputFields, string sDefaultAction) :
            base(Country, sID, sCaption, lsInputFields, sDefaultAction, "", new string[] { "CLOSE|Close", "CLEAR|Clear", "APPLY|Apply" }, "")
        {
        }

        public bool Config2
        {
            get { return mConfig2; }
            set { mConfig2 = value; }
        }

        /// <summary>
        /// Resolves the product list on each read. When the first stored entry starts with "@(", a
        /// key is taken from it and a country-specific list is fetched with '~' as separator, and
        /// the other stored entries are ignored. Otherwise the stored list object itself is
        /// returned, so a caller that changes it changes the screen's list.
        /// </summary>
        public List<string> ValidProducts
        {
            get
            {
                if (mValidProducts[0].StartsWith("@("))
                {
                    // The extracted key and the '~' separator go to GetStringList together with
                    // the screen and its country.
                    string sKey = calsavikSCR_General.ExtractStringKey(mValidProducts[0]);
                    return calsavikSCR_General.GetStringList(mCountry, this, sKey, '~');
                }
                else
                {
                    return mValidProducts;
                }
            }
        }
        /// <summary>
        /// Write-only switch. Setting it true makes the next ScreenStateChanged restore the product
        /// combo and add the ancillary products again, which then clears the flag.
        /// </summary>
        public bool RebuildProductList
        {
            set { mRebuildProductList = value; }
        }
        /// <summary>
        /// Keys are looked up in the product collection by ID or description and tested for
        /// cross-section and deck rules. Key and value are added to product combos as caption and
        /// value, and ProductIsOther matches the product field against both.
        /// </summary>
        public Dictionary<string, string> AncillaryProducts
        {
            get { return mAncillaryProducts; }
            set { mAncillaryProducts = value; }
        }

        /// <summary>
        /// Take the ValidProducts array. If the product list is loaded from a Builds file
        /// then any products with a Pre-existing span table will not work with this screen
        /// These are not parsed from the Builds file and will end with {0} in the Begin quote
        /// </summary>
        public void ChangeProductCombo()
        {
            // Only Australian screens are reworked; for any other country the method returns
            // without touching a field.
            if (mCountry == calsavikEnumCountry.Australia)
            {
                foreach (calsavikSCR_InputField fld in mInputFields)
                {
                    // C# evaluates && before |, so a field matches when it is a combo with ID
                    // PRODUCT_CMB or when its ID is PRODUCT, and the next line casts either one to
                    // a combo.
                    if (fld.GetType() == typeof(calsavikSCR_InputFieldCombo) && fld.ID == "PRODUCT_CMB" | fld.ID == "PRODUCT")
                    {
                        calsavikSCR_InputFieldCombo cmb = (calsavikSCR_InputFieldCombo)fld;
                        Dictionary<string, string> list = cmb.CaptionsAndValues;
                        // A FUTUREBUILDLVL value in the combo marks a range rather than real
                        // products. The list is therefore replaced by one entry per ValidProducts
                        // item that AddProduct accepts, with the product string as both caption
                        // and value.
                        if (list.ContainsValue("FUTUREBUILDLVL") == true)
                        {
                            list = new Dictionary<string, string>();
                            foreach (string rangeItem in ValidProducts)
                            {
                                if (AddProduct(rangeItem)) { list.Add(rangeItem, rangeItem); }
                            }
                            // Setting the original list as well means that RestoreOriginalValues
                            // in ScreenStateChanged, and the OrigCaptionsAndValues read in
                            // DeckJoist_StateChanged, start from this filtered list rather than
                            // from the placeholder.
                            cmb.SetCaptionsAndValues = list;
                            cmb.SetOrigCaptionsAndValues = list;

                            // hySPAN becomes the default only when it survived the filter.
                            if (cmb.CaptionsAndValues.ContainsKey("hySPAN") == true)
                                cmb.SetDefaultValue("hySPAN");
                        }
                        else
                        {
                            // Without the placeholder, the existing entries are kept with their
                            // captions and only those whose value AddProduct rejects are dropped.
                            // An empty combo stays empty.
                            Dictionary<string, string> D = new Dictionary<string, string>();
                            foreach (KeyValuePair<string, string> kvp in list)
                            {
                                if (AddProduct(kvp.Value))
                                {
                                    D.Add(kvp.Key, kvp.Value);
                                }
                            }
                            cmb.SetCaptionsAndValues = D;
                            cmb.SetOrigCaptionsAndValues = D;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Accepts a product string only when the product collection resolves it by ID or
        /// description and the product has at least one size, so products without sizes never reach
        /// the combo.
        /// </summary>
        private bool AddProduct(string Prod)
        {
            calsavikCS_Product prod = mAnalysis.ProductCollection.ItemByIDorDescription(Prod, false);
            if ((prod != null) && prod.SizeList().Count > 0)
            { return true; }
            return false;
        }
        /// <summary>
        /// New Zealand maps to 0; every other country, Australia included, maps to 1.
        /// </summary>
        public int CountryNumber
        {
            get
            {
                if (mCountry == calsavikEnumCountry.NewZealand)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
        }
        /// <summary>
        /// Builds ID, DELIM_PIPE, Value pairs for the top-level mInputFields, joined by DELIM_FM.
        /// The separator is added only once text exists, so fields A=1 and B=2 give "A", pipe, "1",
        /// DELIM_FM, "B", pipe, "2" with no trailing separator. No fields give an empty string.
        /// </summary>
        public string CreateRawInputs()
        {
            string sInfo = "";
            foreach (calsavikSCR_InputField Fld in mInputFields)
            {
                if (!string.IsNullOrWhiteSpace(sInfo))
                {
                    sInfo += calsavikSCR_General.DELIM_FM;
                }
                sInfo += Fld.ID + calsavikSCR_General.DELIM_PIPE + Fld.Value;
            }
            return sInfo;
        }
        public string PostCalculateInputFieldCollection
        {
            get
            {
                return mOutputOptions;
            }
        }

        public string SelectedMemberInputFieldCollection
        {
            get
            {
                return mSelectedMemberOptions;
            }
        }

        public string Links
        {
            get
            {
                return mLinks;
            }
        }

        /// <summary>
        /// Write-only. It supplies the product collection used by AddProduct,
        /// IndividualScreenInitialise, the product handling in ScreenStateChanged and its handlers,
        /// and CreateEngineeringInputs, so it has to be set before any of them runs.
        /// </summary>
        public calsavikCS_Analysis Analysis
        {
            set
            {
                mAnalysis = value;
            }
        }

        /// <summary>
        /// Optional. While it is null, CheckForSnow hides the snow overhang field and
        /// StudPointLoadInputFields_StateChanged treats the screen as having no snow.
        /// </summary>
        public calsavikCS_SnowLoad SnowLoad
        {
            set
            {
                mSnowLoad = value;
            }
        }

        public string MenuCaption
        {
            get
            {
                return mMenuCaption;
            }
        }
        public string PhoneCaption
        {
            get
            {
                return mPhoneCaption;
            }
        }
        public string ParentMenu
        {
            get
            {
                return mParentMenu;
            }
        }
        public string TopMenu
        {
            get
            {
                return mTopMenu;
            }
        }

        public bool EnableRigidityRatio
        {
            get
            {
                return mEnableRigidityRatio;
            }
        }

        public bool EnableCapacityRatio
        {
            get
            {
                return mEnableCapacityRatio;
            }
        }

        public bool EnableDeadload
        {
            get
            {
                return mEnableDeadload;
            }
        }

        public bool EnableLiveload
        {
            get
            {
                return mEnableLiveload;
            }
        }

        /// <summary>
        /// The getter names differ from the fields they read: EnableWindload reads mEnableWind and
        /// EnableSnowload reads mEnableSnow. CreateEngineeringInputs writes both into its header.
        /// </summary>
        public bool EnableWindload
        {
            get
            {
                return mEnableWind;
            }
        }

        public bool EnableWallload
        {
            get
            {
                return mEnableWallload;
            }
        }

        public bool EnableSnowload
        {
            get
            {
                return mEnableSnow;
            }
        }

        /// <summary>
        /// Returns the first field, in GetInputs order, that is both visible and enabled. Returns
        /// null when no field qualifies.
        /// </summary>
        public calsavikSCR_InputField GetFirstVisibleField()
        {
            foreach (calsavikSCR_InputField input in GetInputs())
            {
                if (input.Visible == true & input.Enabled == true)
                {
                    return input;
                }
            }
            return null;
        }
        /// <summary>
        /// Converts this screen's inputs into ID, pipe, value strings for another screen. It
        /// translates between the lintel girder screen's support and roof naming and the naming
        /// used elsewhere, so LoadSavedDesignInputs on the target finds IDs and values it
        /// recognises.
        /// </summary>
        public List<string> GetLinkDesignInputs()
        {
            List<string> lsLinkInputs = new List<string>();
            string id = "";
            string value = "";
            foreach (calsavikSCR_InputField input in GetInputs())
            {
                id = input.ID;
                value = input.Value;

                //Different Calc has different lintel type names
                if (ScreenID == calsavikEnumScreenNames.LINTELGIRD)
                {
                    // Leaving the lintel girder screen, support-type values gain the JS_ prefix
                    // that JambStudInputFields_StateChanged compares against. ROOF_TYPE is renamed
                    // to OPT_ROOF_MASS_CEILING with a numeric value.
                    switch (input.ID)
                    {
                        case "GT_SUPPORT_TYPE":
                        case "TGT_SUPPORT_TYPE":
                            value = "JS_" + value;
                            break;
                        case "ROOF_TYPE":
                            id = "OPT_ROOF_MASS_CEILING";
                            // Any roof text containing "Sheet" or "Light" (case-sensitive) becomes
                            // "40". Every other value, an empty one included, becomes "90". For
                            // example, "Tile roof and ceiling" gives "90".
                            if (value.Contains("Sheet") | value.Contains("Light"))
                            {
                                value = "40";
                            }
                            else
                            {
                                value = "90";
                            }
                            break;
                    }
                }
                else
                {
                    //if the rafter is being supported by an TGT, the products require different names
                    //JS_ stands for jack(rafter)
                    switch (input.ID)
                    {
                        // On every other screen the mapping runs the other way. Replace removes
                        // each JS_ occurrence, giving the unprefixed values that
                        // LintelInputFields_StateChanged compares against.
                        case "GT_SUPPORT_TYPE":
                        case "TGT_SUPPORT_TYPE":
                            value = value.Replace("JS_", "");
                            break;
                        case "OPT_ROOF_MASS_CEILING":
                            id = "ROOF_TYPE";
                            // Only the exact text "40" gives the sheet wording (Australia) or the
                            // light wording (elsewhere). "90", an empty value or anything else
                            // gives the tile or heavy wording.
                            if (value == "40")
                            {
                                if (mCountry == calsavikEnumCountry.Australia)
                                {
                                    value = "Sheet roof and ceiling";
                                }
                                else
                                {
                                    value = "Light roof and ceiling";
                                }
                            }
                            else
                            {
                                if (mCountry == calsavikEnumCountry.Australia)
                                {
                                    value = "Tile roof and ceiling";
                                }
                                else
                                {
                                    value = "Heavy roof and ceiling";
                                }
                            }
                            break;
                    }
                }

                // Every input yields one entry in GetInputs order, including inputs the switch
                // left untouched.
                lsLinkInputs.Add(id + calsavikSCR_General.DELIM_PIPE + value);
            }
            return lsLinkInputs;
        }
        /// <summary>
        /// Replays saved ID, pipe, value entries. Each entry must contain DELIM_PIPE: without it,
        /// Split returns one piece and the [1] index throws IndexOutOfRangeException. Text after a
        /// second pipe is dropped, and unknown IDs or inactive fields are skipped. Each assignment
        /// runs ScreenStateChanged for that field before the next entry, so an earlier entry can
        /// activate a field a later one fills, and list order matters. The result is true whenever
        /// no exception escapes.
        /// </summary>
        public bool LoadSavedDesignInputs(List<string> Inputs)
        {
            string id;
            string value;
            calsavikSCR_InputField fld;
            foreach (string s in Inputs)
            {
                id = s.Split(new char[] { calsavikSCR_General.DELIM_PIPE })[0];
                value = s.Split(new char[] { calsavikSCR_General.DELIM_PIPE })[1];
                fld = FindInputField(id, true);
                if (fld != null && fld.Active)
                {
                    fld.Value = value;
                    ScreenStateChanged(fld);
                }
            }
            return true;
        }

        /// <summary>
        /// Sets up the controls of individual screens that need to be initialised in a particular way.
        /// </summary>
        public void IndividualScreenInitialise()
        {
            // Only WINDBEAM needs set-up. Its WALL_THICKNESS combo gets the depths of MGP10 on
            // Australian screens or MGP8 elsewhere, or 70, 90 and 140 when that product is not in
            // the collection. Other screen IDs leave the dictionary unused.
            Dictionary<string, string> Wall_Thicknesses = new Dictionary<string, string>();
            switch (mScreenID)
            {
                case calsavikEnumScreenNames.WINDBEAM:
                    calsavikSCR_InputFieldCombo cmbWallThickness = (calsavikSCR_InputFieldCombo)FindInputField("WALL_THICKNESS", false);
                    string prodToUse;
                    if (mCountry == calsavikEnumCountry.Australia)
                    {
                        prodToUse = "MGP10";
                    }
                    else
                    {
                        prodToUse = "MGP8";
                    }
                    calsavikCS_Product Prod = mAnalysis.ProductCollection.Item(prodToUse, true);
                    if (Prod == null) //FH Features have been turned off
                    {
                        Wall_Thicknesses.Add("70", "70");
                        Wall_Thicknesses.Add("90", "90");
                        Wall_Thicknesses.Add("140", "140");
                    }
                    else
                    {
                        // Each depth string is both caption and value. Dictionary.Add throws
                        // ArgumentException if the depth list holds the same depth twice.
                        foreach (double Depth in Prod.FullSizeList.GetDepthList())
                        {
                            Wall_Thicknesses.Add(Depth.ToString(), Depth.ToString());
                        }
                    }

                    // Replacing the list and then setting RefreshUIValue is the pattern every
                    // combo rebuild in this class follows.
                    cmbWallThickness.SetCaptionsAndValues = Wall_Thicknesses;
                    cmbWallThickness.RefreshUIValue = true;
                    break;
            }
        }
    
        /// <summary>
        /// Chooses the focus action for the SPAN_M and SPANTYPE fields from the screen ID and span
        /// type; any other field keeps its own FocusAction. Rafter and hip screens keep the field's
        /// action while the span type is NotSet, whereas other screens fall back to SPAN_TYPE.
        /// Example: on a non-rafter, non-hip screen with a continuous span, product "GL8" gives
        /// SPAN_M_CONT_GL and "LVL11" gives SPAN_M_CONT.
        /// </summary>
        public string GetAltFocusAction(calsavikSCR_InputField inp, calsavikSpanType spantype)
        {
            string focusaction = inp.FocusAction;
            if (inp.ID == "SPAN_M" || inp.ID == "SPANTYPE")
            {
                switch (mScreenID)
                {
                    case calsavikEnumScreenNames.RAFTER:
                        if (spantype == calsavikSpanType.Continuous)
                        {
                            focusaction = "SPAN_M_CONT_RAFTER";
                        }
                        if (spantype == calsavikSpanType.Single)
                        {
                            focusaction = "SPAN_M_SINGLE_RAFTER";
                        }
                        break;
                    case calsavikEnumScreenNames.HIP:
                        if (spantype == calsavikSpanType.Continuous)
                        {
                            focusaction = "SPAN_M_CONT_HIP";
                        }
                        if (spantype == calsavikSpanType.Single)
                        {
                            focusaction = "SPAN_M_SINGLE_HIP";
                        }
                        break;
                    default:
                        if (spantype == calsavikSpanType.Continuous)
                        {
                            if (ProductIsGL())
                            {
                                focusaction = "SPAN_M_CONT_GL";
                            }
                            else
                            {
                                focusaction = "SPAN_M_CONT";
                            }
                        }
                        else if (spantype == calsavikSpanType.Single)
                        {
                            focusaction = "SPAN_M_SINGLE";
                        }
                        else
                        {
                            focusaction = "SPAN_TYPE";
                        }
                        break;
                }
            }
            return focusaction;
        }

        /// <summary>
        /// Overload for changes not tied to one field. With a null field, ScreenStateChanged runs
        /// only the deck handler in its dispatch, skips the precamber warning and does not throw
        /// the deck validation message.
        /// </summary>
        public void ScreenStateChanged(bool UserChange = false)
        {
            ScreenStateChanged(null, UserChange);
        }

        /// <summary>
        /// Recomputes dependent state after a change, in this order: span focus actions, one-shot
        /// product combo rebuild, per-screen handler, precamber warning, validation throw,
        /// wall-load fields, calculator fields. UserChange gates the precamber warning and is
        /// passed on to the wind beam handler.
        /// </summary>
        public void ScreenStateChanged(calsavikSCR_InputField ChangedInputField, bool UserChange = false)
        {
            // Only the exact values SINGLE and CONTINUOUS set a span type. An empty or other value
            // leaves NotSet, which GetAltFocusAction treats differently per screen.
            calsavikSpanType spantype = calsavikSpanType.NotSet;
            bool foundit = false;
            calsavikSCR_InputField fld = FindInputField("SPANTYPE", false);
            if (fld != null)
            {
                foundit = true;
                if (fld.Value == "SINGLE")
                {
                    spantype = calsavikSpanType.Single;
                }
                else if (fld.Value == "CONTINUOUS")
                {
                    spantype = calsavikSpanType.Continuous;
                }
            }
            if (foundit)
            {
                // Span actions are re-targeted only on screens with a SPANTYPE field. SPAN_M and
                // SPANTYPE each get the same single action as both focus action and value-changed
                // action.
                foreach (calsavikSCR_InputField fld2 in InputFields)
                {
                    if (fld2.ID == "SPAN_M" || fld2.ID == "SPANTYPE")
                    {
                        string focusaction = GetAltFocusAction(fld2, spantype);
                        fld2.SetFocusAction(new string[] { focusaction });
                        fld2.SetValueChangedAction(new string[] { focusaction });
                    }
                }
            }
            //Set the product list unless the calculator has been activated from the 
            //result screen to ensure the users selected products remain as is.
            calsavikSCR_InputField ProdFld = FindInputFieldByToken("PRODUCT", false);
            // ScreenIsPost tests the screen ID text for POST, so post screens never rebuild their
            // product combo here.
            if (ScreenIsPost() == false && ProdFld != null)
            {
                if (mRebuildProductList == true)
                {
                    // The flag is cleared before the rebuild, so later calls skip this block until
                    // RebuildProductList is set true again.
                    mRebuildProductList = false;
                    calsavikCS_Product prod;
                    bool isCombo = false;
                    // Deck screens are not treated as combos here, because DeckJoist_StateChanged
                    // builds their product list itself. Other screens qualify when the product
                    // field is a combo.
                    if (ScreenIsDeck()) { isCombo = false; }
                    else if (ProdFld != null && ProdFld is calsavikSCR_InputFieldCombo) { isCombo = true; }
                    if (isCombo)
                    {
                        calsavikSCR_InputFieldCombo ProductCombo = (calsavikSCR_InputFieldCombo)ProdFld;
                        // The combo first returns to its original list. Each ancillary product is
                        // then appended if it is timber, or an I-beam on a screen that
                        // ScreenAllowsIJoist accepts, and its key is not already listed. The key
                        // check keeps Add from throwing on a duplicate.
                        ProductCombo.RestoreOriginalValues();
                        foreach (KeyValuePair<string, string> kvp in mAncillaryProducts)
                        {
                            prod = mAnalysis.ProductCollection.ItemByIDorDescription(kvp.Key, true);
                            if (((prod.CrossSection == calsavikEnumCrossSection.IBeam && ScreenAllowsIJoist()) ||
                                 prod.CrossSection == calsavikEnumCrossSection.Timber) && (!(ProductCombo.CaptionsAndValues).ContainsKey(kvp.Key)))
                            {
                                ProductCombo.CaptionsAndValues.Add(kvp.Key, kvp.Value);
                                ProductCombo.RefreshUIValue = true;
                            }
                        }
                    }
                }
            }

            // Collects an error message from DeckJoist_StateChanged. It is thrown only on the
            // changed-field path below.
            string MDI_FormValueSelected = "";
            if (ChangedInputField == null)
            {
                switch (mScreenID)
                {
                    case calsavikEnumScreenNames.DECKJOIST:
                    case calsavikEnumScreenNames.DECK_EDGE_JOISTS:
                        DeckJoist_StateChanged(null, ref MDI_FormValueSelected);
                        break;
                }
            }
            else
            {
                // Each listed screen ID maps to one handler. Unlisted IDs get no per-screen
                // processing but still reach the warning, wall-load and calculator steps.
                switch (mScreenID)
                {
                    case calsavikEnumScreenNames.WINDBEAM:
                        WindBeamInputFields_StateChanged(ChangedInputField, UserChange);
                        break;
                    case calsavikEnumScreenNames.LINTELCANTHIP:
                    case calsavikEnumScreenNames.LINTELCANTGABLE:
                        LintelCant_InputFields_StateChanged(ChangedInputField);
                        break;
                    case calsavikEnumScreenNames.LINTELGIRD:
                        LintelInputFields_StateChanged(ChangedInputField);
                        break;
                    case calsavikEnumScreenNames.ASTUDJAMBSTUDUPPER:
                        JambStudInputFields_StateChanged(ChangedInputField);
                        break;
                    case calsavikEnumScreenNames.ASTUDPOINTLOADUPPER:
                        // Point-load and post screens share one handler. Its first flag marks a
                        // post screen (RA_POST field names and ROOFEDGEWIDTH), its second an upper
                        // storey.
                        StudPointLoadInputFields_StateChanged(ChangedInputField, false, true);
                        CheckForSnow(ChangedInputField);
                        break;
                    case calsavikEnumScreenNames.ASTUDPOINTLOADLOWER:
                        StudPointLoadInputFields_StateChanged(ChangedInputField, false, false);
                        break;
                    case calsavikEnumScreenNames.BEARERNOLOAD:
                    case calsavikEnumScreenNames.BEARERSINGLEUPPER:
                    case calsavikEnumScreenNames.BEARERTWOSTOREY:
                    case calsavikEnumScreenNames.BEARERTWOSTOREYINTERNAL:
                    case calsavikEnumScreenNames.POLEBEARERSINGLEUPPER:
                    case calsavikEnumScreenNames.STUD:
                        Bearer_StateChanged(ChangedInputField);
                        break;
                    case calsavikEnumScreenNames.FLOORJOISTPARALLELLB:
                        FHParallelLB_StateChanged(ChangedInputField);
                        break;
                    case calsavikEnumScreenNames.DECKJOIST:
                    case calsavikEnumScreenNames.DECK_EDGE_JOISTS:
                        DeckJoist_StateChanged(ChangedInputField, ref MDI_FormValueSelected);
                        break;
                    case calsavikEnumScreenNames.WP_TOP_SINGLE:
                    case calsavikEnumScreenNames.WP_BOTTOM_SINGLE:
                    case calsavikEnumScreenNames.WP_TOP_LOWER:
                    case calsavikEnumScreenNames.WP_BOTTOM_LOWER:
                        // All four wall plate screens use the same handler, which reacts only to a
                        // STUD_SPACING change.
                        WallPlateInputFields_StateChanged(ChangedInputField, true, false);
                        break;
                    case calsavikEnumScreenNames.STUDFLW:
                    case calsavikEnumScreenNames.ASTUDJAMBSTUDLOWER:
                        CheckForSnow(ChangedInputField);
                        break;
                    case calsavikEnumScreenNames.ASTUDPOSTUPPER:
                        StudPointLoadInputFields_StateChanged(ChangedInputField, true, true);
                        break;
                    case calsavikEnumScreenNames.ASTUDPOSTLOWER:
                        StudPointLoadInputFields_StateChanged(ChangedInputField, true, false);
                        break;
                    case calsavikEnumScreenNames.SCR_DLG_CONCENTRATED:
                        dlg_Concentrated_StateChanged(ChangedInputField);
                        break;
                    case calsavikEnumScreenNames.RAFTER:
                        RafterInputFields_StateChanged(ChangedInputField, true, false);
                        break;
                    case calsavikEnumScreenNames.RIDGEBEAM:
                    case calsavikEnumScreenNames.INTERBEAM:
                    case calsavikEnumScreenNames.ROOFBEAMBRESSUMER:
                        RidgeBeamInputFields_StateChanged(ChangedInputField, true, false);
                        break;
                    case calsavikEnumScreenNames.ENG_JOIST:
                        FJCalcInputFields_StateChanged(ChangedInputField);
                        break;
                    case calsavikEnumScreenNames.FLOORJOIST_HOLES:
                    case calsavikEnumScreenNames.SIMPLE_DECK4:
                        FJHolesInputFields_StateChanged(ChangedInputField);
                        break;
                }

                //Warn the user when a precambered GL product is selected
                if (UserChange && ChangedInputField.Token == "PRODUCT"
                    && ChangedInputField.Value != "")
                {
                    calsavikCS_Product prod = null;
                    prod = mAnalysis.ProductCollection.Item(ChangedInputField.Value, false);
                    if (prod != null)
                    {
                        // Only glulam products with a PrecamberRadius above zero trigger the
                        // message. The event carries the text found under GLPRECAMBER and changes
                        // no field.
                        if (prod.IsGlulam() & prod.PrecamberRadius > 0)
                        {
                            ScreenMessageEvent(this, new ScreenMesageEventArgs(calsavikSCR_General.GetStringForAll("GLPRECAMBER")));
                        }
                    }
                }

                //If there is an error in the UI an exception will be passed back with the error message displayed there
                if (!string.IsNullOrWhiteSpace(MDI_FormValueSelected))
                {
                    // The throw comes after the handler and the warning, so their field changes
                    // stand. ProcessWallLoadFields and the calculator refresh below are skipped
                    // for this call.
                    throw new calsavikSCR_Exception(MDI_FormValueSelected, "Validation");
                }
            }

            //If there are wallload buttons and fields - we need to process these
            //and check for a calculator on the wallheight group - which can be minimised
            ProcessWallLoadFields();
            // Each top-level field is searched depth-first for ActionCalculator fields, and every
            // one found gets its value recomputed from its calculator inputs.
            foreach (calsavikSCR_InputField inp in InputFields)
            {
                CheckForCalculator(inp);
            }
        }

        /// <summary>
        /// Post screens are recognised by the enum name text. ASTUDPOSTUPPER and ASTUDPOSTLOWER
        /// contain POST, ASTUDPOINTLOADUPPER does not, and any other name containing POST also
        /// counts.
        /// </summary>
        private bool ScreenIsPost()
        {
            if (mScreenID.ToString().Contains("POST"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Lists the eight screens on which an I-beam ancillary product may join the product combo.
        /// Timber ancillary products are added regardless of this list.
        /// </summary>
        private bool ScreenAllowsIJoist()
        {
            switch (mScreenID)
            {
                case calsavikEnumScreenNames.FLOORJOISTNOLOAD:
                case calsavikEnumScreenNames.FLOORJOISTPARALLELLB:
                case calsavikEnumScreenNames.CEILINGJOISTS:
                case calsavikEnumScreenNames.CARPORTPURLINS:
                case calsavikEnumScreenNames.RAFTER:
                case calsavikEnumScreenNames.ENG_JOIST:
                case calsavikEnumScreenNames.FLOORJOISTNOLOAD_COMM:
                case calsavikEnumScreenNames.FLOORJOIST_HOLES:
                    return true;
                default:
                    return false;

            }
        }

        /// <summary>
        /// A field with an ActionCalculator is processed, and its children are not searched.
        /// Otherwise its children, if any, are searched recursively, so calculators nested in group
        /// boxes are reached.
        /// </summary>
        private void CheckForCalculator(calsavikSCR_InputField inp)
        {
            if (inp.ActionCalculator != null)
            {
                ProcessCalculator(inp);
            }
            else
            {
                if (inp.ChildInputFields != null)
                {
                    if (inp.ChildInputFields.Count > 0)
                    {
                        foreach (calsavikSCR_InputField child in inp.ChildInputFields)
                        {
                            CheckForCalculator(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when a WALLLOAD-token field exists. If WALLLOAD_AUS is found, the Australian
        /// rules apply and the New Zealand field is ignored. The Australian branch does nothing
        /// without WALLLOAD_CMB_AUS.
        /// </summary>
        private void ProcessWallLoadFields()
        {
            if (FindInputFieldByToken("WALLLOAD", false) != null)
            {
                calsavikSCR_InputField wallloadAUS = FindInputField("WALLLOAD_AUS", false);
                calsavikSCR_InputField wallloadNZ = FindInputField("WALLLOAD_NZ", false);
                if (wallloadAUS != null)
                {
                    calsavikSCR_InputField wallloadcmb = FindInputField("WALLLOAD_CMB_AUS", false);
                    if (wallloadcmb != null)
                    {
                        calsavikSCR_InputField wallmass = FindInputField("WALLMASS", false);
                        calsavikSCR_InputField wallheight = FindInputField("WALLHEIGHT", false);
                        // OTHER, in any case, shows and enables the wall mass and height inputs.
                        // Any other combo value hides and disables both, leaving their values as
                        // they were.
                        if (wallloadcmb.Value.ToUpper() == "OTHER")
                        {
                            wallmass.Visible = true;
                            wallmass.Enabled = true;
                            wallheight.Visible = true;
                            wallheight.Enabled = true;
                        }
                        else
                        {
                            wallmass.Visible = false;
                            wallmass.Enabled = false;
                            wallheight.Visible = false;
                            wallheight.Enabled = false;

                        }
                    }
                }
                else if (wallloadNZ != null)
                {
                    calsavikSCR_InputField wallType = FindInputField("WALLTYPE_NZ", false);
                    calsavikSCR_InputField wallheight = FindInputField("WALLHEIGHT", false);
                    // A LIGHT wall type, in any case, disables the wall height and writes 2.7 into
                    // it on every state change. Other types enable it again but keep whatever
                    // value it holds.
                    if (wallType.Value.ToUpper() == "LIGHT")
                    {
                        wallheight.Enabled = false;
                        wallheight.Value = "2.7"; //hardcoded!!!
                    }
                    else
                    {
                        wallheight.Enabled = true;
                    }
                }
            }
        }


        /// <summary>
        /// Pass in the CalcInputField
        /// Get the ActionCalculator - a InputFieldCollection that holds all the inputs
        /// The ID of the collection should be the function to call!!
        /// 
        /// </summary>
        /// <param name="ParentInputField"></param>
        internal void ProcessCalculator(calsavikSCR_InputField ParentInputField)
        {
            // Flattens the calculator's inputs, nested ones included, into an ID-to-value map and
            // dispatches on the collection ID; unlisted IDs do nothing. Two inputs sharing an ID
            // make Dictionary.Add throw ArgumentException.
            calsavikSCR_InputFieldCollection inputCollection = ParentInputField.ActionCalculator;
            Dictionary<string, string> AllInputs = new Dictionary<string, string>();
            foreach (calsavikSCR_Input inp in inputCollection.InputFieldsRecursive)
            {
                AllInputs.Add(inp.ID, inp.Value);
            }
            //All the info needed to calculate values are now in the AllInputs Dictionary
            //This info is keyed on the inputfield.IDs and the value is the inputfield.value
            switch (inputCollection.ID)
            {
                #region RLWs and SLWs
                // The sixteen CALC_RLW strutted, unstrutted, cathedral and trussed IDs share the
                // skillion calculation, which also reads both roof types.
                case "CALC_RLW_LB_STRUTTED":
                case "CALC_RLW_LB_UNSTRUTTED":
                case "CALC_RLW_LB_CATHEDRAL":
                case "CALC_RLW_LB_TRUSSED":
                case "CALC_RLW_PLBW_STRUTTED":
                case "CALC_RLW_PLBW_UNSTRUTTED":
                case "CALC_RLW_PLBW_CATHEDRAL":
                case "CALC_RLW_PLBW_TRUSSED":
                case "CALC_RLW_LINTEL_STRUTTED":
                case "CALC_RLW_LINTEL_UNSTRUTTED":
                case "CALC_RLW_LINTEL_CATHEDRAL":
                case "CALC_RLW_LINTEL_TRUSSED":
                case "CALC_RLW_BRESSUMER_STRUTTED":
                case "CALC_RLW_BRESSUMER_UNSTRUTTED":
                case "CALC_RLW_BRESSUMER_CATHEDRAL":
                case "CALC_RLW_BRESSUMER_TRUSSED":
                    ProcessCalculator_Skillion(inputCollection.ID, AllInputs, ParentInputField);
                    break;
                // These eight IDs average L1 and L2 and add the overhang.
                case "CALC_RLW_LB_STRUTTED_POLE":
                case "CALC_RLW_LB_CATHEDRAL_POLE":
                case "CALC_HANG_BEAM_AVERAGE":
                case "CALC_CLW":
                case "CALC_CLW_COUNTER":
                case "CALC_RLW_UNDER":
                case "CALC_RLW_INTER":
                case "CALC_RLW_PITCH_BEAM_UNSTRUTTED":
                    ProcessCalculator_L1_L2_OH(inputCollection.ID, AllInputs, ParentInputField);
                    break;
                // These two pole IDs take half of L1 plus all of L2 and the overhang.
                case "CALC_RLW_LB_UNSTRUTTED_POLE":
                case "CALC_RLW_LB_TRUSSED_POLE":
                    ProcessCalculator_L1_HALFOH(inputCollection.ID, AllInputs, ParentInputField);
                    break;
                case "CALC_TRIM_BEAM_AREA":
                    ProcessCalculator_Trim_Beam_Area(inputCollection.ID, AllInputs, ParentInputField);
                    break;
                // These seventeen IDs share one formula over FLW_X, FLW_Y and FLW_Z.
                case "CALC_GROUND_FLW":
                case "CALC_GROUND_FLW_INT":
                case "CALC_FIRST_FLW":
                case "CALC_FIRST_FLW2":
                case "CALC_FIRST_FLW_INT":
                case "CALC_FLW_X_Y":
                case "CALC_FLW_POLE_X_Y":
                case "CALC_FLW_Y_Z":
                case "CALC_FLW_POLE_Y_Z":
                case "CALC_FLW_Z":
                case "CALC_FLW_POLE_Z":
                case "CALC_FLWLBW":
                case "CALC_FLW_LOWER_POLE":
                case "CALC_LINTEL_LB_FLW":
                case "CALC_FLW_STUD_X_Y":
                case "CALC_FLW_STUD_B":
                case "CALC_FLW_STUDC":
                    ProcessCalculator_FLW(AllInputs, ParentInputField);
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Span comes from this screen's top-level SPAN_M field, not from the calculator, while
        /// JOIST_AREA comes from the calculator. Both must be positive, and unparseable text counts
        /// as 0 and leaves the parent value unchanged. Example: Span 5 and JoistArea 3 give 5 × 3 /
        /// 4 = 3.75, written as "3.8".
        /// </summary>
        internal void ProcessCalculator_Trim_Beam_Area(string ActionID, Dictionary<string, string> AllInputs, calsavikSCR_InputField ParentInputField)
        {
            double Span = 0;
            double JoistArea = 0;
            double B = 0;

            foreach (calsavikSCR_InputField fld in InputFields)
            {
                if (fld.ID == "SPAN_M")
                {
                    double.TryParse(fld.Value, out Span);
                }
            }

            foreach (KeyValuePair<string, string> kvp in AllInputs)
            {
                if (kvp.Key == "JOIST_AREA")
                {
                    double.TryParse(kvp.Value, out JoistArea);
                }
            }

            if (Span > 0 & JoistArea > 0)
            {
                B = ((Span * JoistArea) / 4);
                ParentInputField.Value = Math.Round(B, 1).ToString();
            }
        }

        /// <summary>
        /// Computes L1 / 2 + L2 + OH_M from the calculator inputs, each 0 when missing or
        /// unparseable. Example: L1 4, L2 1 and OH 0.6 give 2 + 1 + 0.6 = 3.6. A zero result leaves
        /// the parent field untouched.
        /// </summary>
        internal void ProcessCalculator_L1_HALFOH(string ActionID, Dictionary<string, string> AllInputs, calsavikSCR_InputField ParentInputField)
        {
            double L1 = 0;
            double L2 = 0;
            double OH = 0;

            double B = 0;

            foreach (KeyValuePair<string, string> kvp in AllInputs)
            {
                switch (kvp.Key)
                {
                    case "L1":
                        double.TryParse(kvp.Value, out L1);
                        break;
                    case "L2":
                        double.TryParse(kvp.Value, out L2);
                        break;
                    case "OH_M":
                        double.TryParse(kvp.Value, out OH);
                        break;
                }
            }
            B = ((L1 / 2) + L2 + OH);
            if (B != 0)
            {
                ParentInputField.Value = (Math.Round(B, 1)).ToString();
            }
        }

        /// <summary>
        /// Computes (L1 + L2) / 2 + OH_M. Example: L1 4, L2 1 and OH 0.6 give 2.5 + 0.6 = 3.1. A
        /// zero result leaves the parent value unchanged.
        /// </summary>
        internal void ProcessCalculator_L1_L2_OH(string ActionID, Dictionary<string, string> AllInputs, calsavikSCR_InputField ParentInputField)
        {
            double L1 = 0;
            double L2 = 0;
            double OH = 0;

            double B = 0;

            foreach (KeyValuePair<string, string> kvp in AllInputs)
            {
                switch (kvp.Key)
                {
                    case "L1":
                        double.TryParse(kvp.Value, out L1);
                        break;
                    case "L2":
                        double.TryParse(kvp.Value, out L2);
                        break;
                    case "OH_M":
                        double.TryParse(kvp.Value, out OH);
                        break;
                }
            }
            B = (((L1 + L2) / 2) + OH);
            if (B != 0)
            {
                ParentInputField.Value = (Math.Round(B, 1)).ToString();
            }
        }

        /// <summary>
        /// Computes a roof load width from L1, L2, the overhang and the two roof types. When both
        /// types are set, it then updates the equation label and the roof mass fields to match.
        /// </summary>
        internal void ProcessCalculator_Skillion(string ActionID, Dictionary<string, string> AllInputs, calsavikSCR_InputField ParentInputField)
        {
            double L1 = 0;
            double L2 = 0;
            string RT1 = "";
            string RT2 = "";
            double OH = 0;
            double B=0;
            double t;
            double sheetandtile;
            string key;
            foreach (KeyValuePair<string, string> kvp in AllInputs)
            {
                key = kvp.Key;
                switch(key)
                {
                    case "L1":
                        double.TryParse(kvp.Value, out L1);
                        break;
                    case "L2":
                        double.TryParse(kvp.Value, out L2);
                        break;
                    case "ROOF_TYPE1":
                        RT1 = kvp.Value;
                        break;
                    case "ROOF_TYPE2":
                        RT2 = kvp.Value;
                        break;
                    case "OH_M":
                        double.TryParse(kvp.Value, out OH);
                        break;
                }
            }
            // Starting value. It is kept only when the first roof is sheet and the second is
            // neither sheet nor tile; every other combination overwrites it below.
            t = L1 / 2 + L2 + OH;
            // B depends on the action. Strutted and cathedral IDs take half of L2 plus the
            // overhang, while unstrutted and trussed IDs take all of L2 plus the overhang.
            // Example: L2 4 and OH 0.6 give 2.6 or 4.6.
            switch (ActionID)
            {
                case "CALC_RLW_LB_STRUTTED":
                case "CALC_RLW_LB_CATHEDRAL":
                case "CALC_RLW_PLBW_CATHEDRAL":
                case "CALC_RLW_PLBW_STRUTTED":
                case "CALC_RLW_LINTEL_CATHEDRAL":
                case "CALC_RLW_LINTEL_STRUTTED":
                case "CALC_RLW_BRESSUMER_STRUTTED":
                case "CALC_RLW_BRESSUMER_CATHEDRAL":
                    B = L2 / 2 + OH;
                    break;
                case "CALC_RLW_LB_UNSTRUTTED":
                case "CALC_RLW_LB_TRUSSED":
                case "CALC_RLW_PLBW_UNSTRUTTED":
                case "CALC_RLW_PLBW_TRUSSED":
                case "CALC_RLW_LINTEL_UNSTRUTTED":
                case "CALC_RLW_LINTEL_TRUSSED":
                case "CALC_RLW_BRESSUMER_UNSTRUTTED":
                case "CALC_RLW_BRESSUMER_TRUSSED":
                    B = L2 + OH;
                    break;
            }
            // The 40/90 ratio (about 0.444) scales one part when the roof types differ. With L1 6
            // and B 2.6, sheet/sheet gives 3 + 2.6 = 5.6. Sheet then tile gives 3 × 0.444 + 2.6 ≈
            // 3.93, written "3.9". Tile then sheet gives 2.6 × 0.444 + 3 ≈ 4.16, written "4.2".
            sheetandtile = (40.0 / 90.0);
            if (calsavikSCR_General.IsSheetRoof(RT1))
            {
                if (calsavikSCR_General.IsSheetRoof(RT2))
                {
                    t = L1 / 2 + B;
                }
                else if (calsavikSCR_General.IsTileRoof(RT2))
                {
                    t = ((L1 / 2) * sheetandtile) + B;
                }
            }
            else
            {
                if (calsavikSCR_General.IsSheetRoof(RT2))
                {
                    t = (B * sheetandtile) + L1 / 2;
                }
                else
                {
                    t = L1 / 2 + B;
                }
            }
            // A zero width leaves the parent field unchanged.
            if (t != 0)
            {
                ParentInputField.Value = (Math.Round(t,1)).ToString();
            }
            // Runs only when both roof types are chosen. It walks this screen's fields
            // recursively, not the calculator's.
            if (!(RT1 == "" | RT2 == ""))
            {
                bool sheetsheet = false;
                if (calsavikSCR_General.IsSheetRoof(RT1) && calsavikSCR_General.IsSheetRoof(RT2))
                {
                    sheetsheet = true;
                }
                foreach (calsavikSCR_InputField inp in InputFieldsRecursive)
                {
                    // LABEL_ONLY fields get the RLW equation text with the sheet suffix when both
                    // roofs are sheet and the tile suffix otherwise, and are made visible.
                    if (inp.ID == "LABEL_ONLY")
                    {
                        if (sheetsheet)
                            inp.Value = pelveNo.Resources.StringsForAll.EQU_RLW + pelveNo.Resources.StringsForAll.EQU_SHEET;
                        else
                            inp.Value = pelveNo.Resources.StringsForAll.EQU_RLW + pelveNo.Resources.StringsForAll.EQU_TILE;
                        inp.Visible = true;
                    }
                    key = inp.ID;
                    // Roof mass fields are set to "40" for a sheet/sheet pair and "90" for any
                    // other pair, and are hidden.
                    if (key == "OPT_ROOF_MASS_CEILING" || key == "ROOF_TYPE")
                    {
                            if (sheetsheet)
                            {
                                inp.Value = "40";
                            }
                            else
                            {
                                inp.Value = "90";
                            }
                            inp.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Computes FLW_X + FLW_Y / 2 + FLW_Z / 2 from the calculator inputs, each 0 when missing
        /// or unparseable, and rounds through RoundApproximate to one place. Example: 1.2, 3 and 2
        /// give 1.2 + 1.5 + 1 = 3.7. A zero total leaves the parent value unchanged.
        /// </summary>
        internal void ProcessCalculator_FLW(Dictionary<string, string> AllInputs, calsavikSCR_InputField ParentInputField)
        {
            double flx = 0;
            double fly = 0;
            double flz = 0;
            foreach (KeyValuePair<string, string> kvp in AllInputs)
            {
                switch (kvp.Key)
                {
                    case "FLW_X":
                        double.TryParse(kvp.Value, out flx);
                        break;
                    case "FLW_Y":
                        double.TryParse(kvp.Value, out fly);
                        break;
                    case "FLW_Z":
                        double.TryParse(kvp.Value, out flz);
                        break;
                }
            }
            double dCalcLoadWidth = 0;
            if (!(flx == 0 && fly == 0 && flz == 0))
            {
                dCalcLoadWidth = flx;
                dCalcLoadWidth += (fly / 2);
                dCalcLoadWidth += (flz / 2);
            }
            if (dCalcLoadWidth != 0)
            {
                ParentInputField.Value = (calsavikSCR_General.RoundApproximate(dCalcLoadWidth, 1).ToString());
            }
        }

        /// <summary>
        /// This Function creates a string similar to the Raw Inputs from the Design but for CBeAMs
        /// These inputs can be used as "overrides" for testing/bugfixing purposes - or by the Generic form
        /// where many options are not yet available.
        /// Add the Products required for this Screen. Either from the ValidProducts list as well
        /// as any AncillaryProducts.
        /// </summary>
        /// <returns></returns>
        public string CreateEngineeringInputs()
        {
            // Header entries come first, then one entry per raw input, then one PROD entry per
            // product, each ending with DELIM_PIPE. Any exception is wrapped in a
            // calsavikSCR_Exception tagged CALSAVIKException.
            try
            {
                // The same DC suffix follows SCREEN, SCREENTEXT, SUFFIX and every PROD value, but
                // not the ALLOWCONFIG2 or ENABLE entries.
                string DCString = calsavikSCR_InputField.GetDCInfoString("", "", false);
                string result = "SCREEN=" + ID + DCString + calsavikSCR_General.DELIM_PIPE;
                result += "SCREENTEXT=" + mCaption + DCString + calsavikSCR_General.DELIM_PIPE;
                result += "SUFFIX=" + mMemberCode + DCString + calsavikSCR_General.DELIM_PIPE;
                // Config2 goes through bool.ToString and gives "True" or "False". The snow and
                // wind flags are upper-cased, for example ENABLESNOW=FALSE.
                result += "ALLOWCONFIG2=" + Config2 + calsavikSCR_General.DELIM_PIPE;
                result += "ENABLESNOW=" + EnableSnowload.ToString().ToUpper() + calsavikSCR_General.DELIM_PIPE;
                result += "ENABLEWIND=" + EnableWindload.ToString().ToUpper() + calsavikSCR_General.DELIM_PIPE;
                // getRawInputsString leaves out PRODUCT-token fields, so products reach this
                // string only through the PROD entries built below.
                List<string> csInfo = getRawInputsString();
                List<string> AllProds = new List<string>();
                foreach (string rawInput in csInfo)
                {
                    result += rawInput + calsavikSCR_General.DELIM_PIPE;
                }
                calsavikSCR_InputField ProdFld = FindInputFieldByToken("PRODUCT", false);
                if (ProdFld != null)
                {
                    // The product value may hold several '~'-separated items. An item equal to
                    // FUTUREBUILDLVL or HYSPANRANGE once upper-cased with spaces removed, such as
                    // "hySPAN Range", expands into every ValidProducts entry. Any other item
                    // passes through unchanged, and duplicates are kept.
                    foreach (string rangeItem in (ProdFld.Value).Split(new char[] { '~' }))
                    {
                        if ((rangeItem.ToUpper()).Replace(" ", "") == "FUTUREBUILDLVL" || (rangeItem.ToUpper()).Replace(" ", "") == "HYSPANRANGE")
                        {
                            foreach (string rangeProd in ValidProducts)
                            {
                                AllProds.Add(rangeProd);
                            }
                        }
                        else
                        {
                            AllProds.Add(rangeItem);
                        }
                    }
                }
                else
                {
                    // Without a product field, the whole ValidProducts list is used.
                    foreach (string validProds in ValidProducts)
                    {
                        AllProds.Add(validProds);
                    }
                }
                foreach (string Prod in AllProds)
                {
                    result += "PROD=" + Prod + DCString + calsavikSCR_General.DELIM_PIPE;
                    // Wherever the HYSPAN product appears, hy70 is appended too, but only if it
                    // resolves to a product with at least one size.
                    if (Prod == calsavikSCR_General.HYSPAN)
                    {
                        calsavikCS_Product prod = mAnalysis.ProductCollection.ItemByIDorDescription("hy70", false);
                        if (prod != null && (prod.SizeList().Count) > 0)
                        {
                            result += "PROD=hy70" + DCString + calsavikSCR_General.DELIM_PIPE;
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new calsavikSCR_Exception(ex, "CALSAVIKException");
            }
        }

        /// <summary>
        /// Returns 0.9 when the region text contains NORTH or COASTAL, case-sensitively, and 1
        /// otherwise. For example, "NORTH_COASTAL" gives 0.9 and "north" gives 1.
        /// </summary>
        internal double GetK6FromRegion(string Region)
        {
            if (Region.Contains("NORTH") | Region.Contains("COASTAL"))
            {
                return 0.9;
            }
            else
            {
                return 1;
            }
        }

        #region ScreenValidators

        private bool POST_POINTLOAD_UPPER_ScreenValidation(string[] IDs, string[] Values, ref string ErrorMessage)
        {
            string strPH = Values[Array.IndexOf(IDs, "POST_HEIGHT")];
            int intPH = 0; //changed from decimal.Parse - was causing format exceptions with blank values
            int.TryParse(strPH, out intPH);
            if (intPH == 0)
            {
                ErrorMessage = "Please enter a value greater than zero for post height";
                return false;
            }
            if (Array.IndexOf(IDs, "ROOF_AREA") > -1 && Values[Array.IndexOf(IDs, "ROOF_AREA")] != "" && decimal.Parse(Values[Array.IndexOf(IDs, "ROOF_AREA")]) == decimal.Zero)
            {
                ErrorMessage = "Please enter a value greater than zero for Roof Area";
                return false;
            }
            if (string.IsNullOrEmpty(Values[Array.IndexOf(IDs, "RA_TYPE")]))
            {
                ErrorMessage = "Please enter select a roof load area";
                return false;
            }
            //Common Rafter - jack with Support		Girder Truss - jack	    Girder Truss – common	Truncated Girder Truss, Jack Rafter Types
            if (!calsavikCS_Validations.JS_RA_TGT_GT_Validation(IDs, Values, ref ErrorMessage))
                return false;
            return true;
        }
        #endregion
        /// <summary>
        /// Keeps the deck product list in line with the waterproofing choice and records any deck
        /// warning in ErrorMessage, which ScreenStateChanged throws on its changed-field path.
        /// WATERPROOF_DECK counts as waterproof only when its value is TRUE in any case.
        /// </summary>
        private void DeckJoist_StateChanged(calsavikSCR_InputField ChangedInputField, ref string ErrorMessage)
        {
            calsavikSCR_InputField fldWaterproofDeck = FindInputField("WATERPROOF_DECK", false);
            calsavikSCR_InputFieldMultiOption cmbCaptionsAndValues = (calsavikSCR_InputFieldMultiOption)FindInputField("PRODUCT_CMB", false);
            bool WaterproofDeck = (fldWaterproofDeck.Value.ToUpper() == "TRUE") ? true : false;
            // A floor live load starting with "1.5" records the DECKLIVELOAD message. The product
            // list is still processed afterwards, unless the New Zealand check below replaces the
            // message and returns.
            if (ChangedInputField != null && ChangedInputField.ID == "FLOORLL")
                if (ChangedInputField.Value.StartsWith("1.5"))
                    ErrorMessage = calsavikSCR_General.GetStringForAll("DECKLIVELOAD");

            if (fldWaterproofDeck != null)
            {
                //<CommentExport Condition="NZ" Function="GetDesignComment" param1="SID_COMMENT_22"/>
                if (mCountry == calsavikEnumCountry.NewZealand && fldWaterproofDeck.Value.ToUpper() == "FALSE")
                {
                    // A New Zealand deck whose waterproof value is FALSE overwrites any earlier
                    // message and leaves the product list as it is.
                    ErrorMessage = calsavikSCR_General.GetStringForAll("WATERPROOFDECK");
                    return;
                    //<CommentExport Condition="Aus" Function="GetDesignComment" param1="SID_COMMENT_23"/>
                }
                else
                {
                    //Use the original data to populate the values prior to working out
                    if (mCountry == calsavikEnumCountry.Australia)
                    {
                        calsavikCS_Product Prod;
                        // The filter starts from the combo's original list each time, so products
                        // removed on an earlier pass return when waterproofing is switched on.
                        Dictionary<string, string> Dict = new Dictionary<string, string>();
                        //catch the screens original values for the product list
                        //<CommentExport Condition="Aus" Function="GetDesignComment" param1="SID_COMMENT_24"/>
                        foreach (KeyValuePair<string, string> kvp in cmbCaptionsAndValues.OrigCaptionsAndValues)
                        {
                            // Original entries that do not resolve to a product are dropped.
                            Prod = mAnalysis.ProductCollection.ItemByIDorDescription(kvp.Value, true);
                            if (Prod != null)
                            {
                                // Edge joists need a timber cross-section as well as the deck
                                // rule; deck joists need only the deck rule. The rule passes for
                                // Always, or for WaterproofedOnly on a waterproof deck.
                                if (mScreenID == calsavikEnumScreenNames.DECK_EDGE_JOISTS)
                                {
                                    if (Prod.CrossSection == calsavikEnumCrossSection.Timber && (Prod.AllowInDecks == calsavikCS_Product.calsavikAllowInDecks.Always ||
                                        ((Prod.AllowInDecks == calsavikCS_Product.calsavikAllowInDecks.WaterproofedOnly) && WaterproofDeck)))
                                    {
                                        Dict.Add(kvp.Key, kvp.Value);
                                    }
                                }
                                else if (mScreenID == calsavikEnumScreenNames.DECKJOIST)
                                {
                                    if ((Prod.AllowInDecks == calsavikCS_Product.calsavikAllowInDecks.Always) ||
                                        ((Prod.AllowInDecks == calsavikCS_Product.calsavikAllowInDecks.WaterproofedOnly) && WaterproofDeck))
                                    {
                                        Dict.Add(kvp.Key, kvp.Value);
                                    }
                                }
                            }
                        }
                        //Add back in any anscillary product like an l-joist
                        foreach (KeyValuePair<string, string> kvp in mAncillaryProducts)
                        {
                            // Ancillary products follow the deck rule regardless of cross-section.
                            // On a non-waterproof deck only Always qualifies.
                            Prod = mAnalysis.ProductCollection.ItemByIDorDescription(kvp.Key, true);
                            if (WaterproofDeck)
                            {
                                if (Prod.AllowInDecks == calsavikCS_Product.calsavikAllowInDecks.Always ||
                                    ((Prod.AllowInDecks == calsavikCS_Product.calsavikAllowInDecks.WaterproofedOnly) && WaterproofDeck))
                                {
                                    Dict.Add(kvp.Key, kvp.Value);
                                }
                            }
                            else
                            {
                                if (Prod.AllowInDecks == calsavikCS_Product.calsavikAllowInDecks.Always)
                                {
                                    Dict.Add(kvp.Key, kvp.Value);
                                }
                            }
                        }
                        // The combo is replaced only when the filtered list differs, so an
                        // unchanged list does not set RefreshUIValue.
                        if (ListHasChanged(cmbCaptionsAndValues.CaptionsAndValues, Dict))
                        {
                            cmbCaptionsAndValues.SetCaptionsAndValues = Dict;
                            cmbCaptionsAndValues.RefreshUIValue = true;
                        }
                    }
                    else
                    {
                        // A New Zealand deck that passed the check above gets its original product
                        // list back.
                        cmbCaptionsAndValues.RestoreOriginalValues();
                    }
                }
            }
        }
        /// <summary>
        /// Reports a change when the counts differ or an old key/value pair is missing from the new
        /// list. Because dictionary keys are unique, equal counts plus every old pair found means
        /// the same pairs in any order. Example: {A:1,B:2} against {B:2,A:1} gives false, and
        /// against {A:1,B:3} gives true.
        /// </summary>
        private bool ListHasChanged(Dictionary<string, string> OldList, Dictionary<string, string> NewList)
        {
            bool noChange = false;
            if (OldList.Count != NewList.Count)
            {
                return true;
            }
            else
            {
                bool foundIt;
                foreach (KeyValuePair<string, string> kvp in OldList)
                {
                    foundIt = false;
                    foreach (KeyValuePair<string, string> kvp2 in NewList)
                    {
                        if (kvp.Key == kvp2.Key & kvp.Value == kvp2.Value)
                        {
                            foundIt = true;
                            break;
                        }
                    }
                    if (!foundIt)
                    {
                        return true;
                    }
                }
            }
            return noChange;
        }
        /// <summary>
        /// Runs the snow check. While the selected product is an ancillary product,
        /// FLOOR_LEVEL_BEARER is hidden, disabled and set to "false"; otherwise it is shown and
        /// enabled with its value kept.
        /// </summary>
        private void Bearer_StateChanged(calsavikSCR_InputField ChangedInputField)
        {
            CheckForSnow(ChangedInputField);
            calsavikSCR_InputField fld = FindInputField("FLOOR_LEVEL_BEARER", false);
            if (fld != null)
            {
                fld.Visible = (ProductIsOther() ? false : true);
                fld.Enabled = fld.Visible;
                if (fld.Visible == false)
                {
                    fld.Value = "false";
                }
            }
        }
        private void FHParallelLB_StateChanged(calsavikSCR_InputField ChangedInputField)
        {
            CheckForSnow(ChangedInputField);
        }
        /// <summary>
        /// Shows and activates the SUPPORT_SNOW_OVERHANG field only when a snow load is set with a
        /// ground snow load strength above zero; in every other case the field is hidden and
        /// deactivated.
        /// </summary>
        private void CheckForSnow(calsavikSCR_InputField ChangedInputField)
        {
            bool showField = false;
            if (mSnowLoad != null)
            {
                if (mSnowLoad.Ground_SnowLoad_Strength > 0)
                {
                    showField = true;
                }
            }
            calsavikSCR_InputField fld = FindInputFieldByToken("SUPPORT_SNOW_OVERHANG", false);
            if (fld != null)
            {
                if (showField)
                {
                    fld.Active = true;
                    fld.Visible = true;
                }
                else
                {
                    fld.Active = false;
                    fld.Visible = false;
                }
            }
        }

        /// <summary>
        /// True when the PRODUCT-token field's value equals an ancillary value, or equals an
        /// ancillary key once that key is upper-cased. A key "abc" matches "ABC" but not "abc"
        /// through the key test. The screen must have a product field.
        /// </summary>
        private bool ProductIsOther()
        {
            calsavikSCR_InputField ProdFld = FindInputFieldByToken("PRODUCT", false);

            foreach (KeyValuePair<string, string> kvp in mAncillaryProducts)
            {
                if (kvp.Key.ToUpper() == ProdFld.Value || kvp.Value == ProdFld.Value)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Case-sensitive prefix test on the PRODUCT-token field: "GL8" counts and "gl8" does not.
        /// The screen must have a product field.
        /// </summary>
        private bool ProductIsGL()
        {
            calsavikSCR_InputField ProdFld = FindInputFieldByToken("PRODUCT", false);
            return ProdFld.Value.StartsWith("GL");
        }
        /// <summary>
        /// Classifies exactly these four screen IDs as floor framing.
        /// </summary>
        public bool ScreenIsFloorFraming()
        {
            switch (ScreenID)
            {
                case calsavikEnumScreenNames.FLOORJOISTNOLOAD:
                case calsavikEnumScreenNames.FLOORJOISTPARALLELLB:
                case calsavikEnumScreenNames.CEILINGJOISTS:
                case calsavikEnumScreenNames.CARPORTPURLINS:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// ScreenStateChanged uses this test to keep deck screens out of the product combo rebuild.
        /// </summary>
        public bool ScreenIsDeck()
        {
            switch (ScreenID)
            {
                case calsavikEnumScreenNames.DECKJOIST:
                case calsavikEnumScreenNames.DECK_EDGE_JOISTS:
                    return true;
                default:
                    return false;
            }
        }
        public bool ScreenIsLintel()
        {
            switch (ScreenID)
            {
                case calsavikEnumScreenNames.LINTELCANTHIP:
                case calsavikEnumScreenNames.LINTELCANTGABLE:
                case calsavikEnumScreenNames.LINTELGIRD:
                case calsavikEnumScreenNames.BEARER_LINTEL_FLW:
                case calsavikEnumScreenNames.JAMBSTUD_LINTEL:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Shows and activates the jamb stud fields that match the support chosen in
        /// LINTEL_SUPPORT_TYPE. Every flag starts false, and each field's Active and Visible are
        /// set together from it, so a null changed field hides all of them.
        /// </summary>
        private void JambStudInputFields_StateChanged(calsavikSCR_InputField ChangedInputField, string sMaterialSelected = "")
        {
            calsavikSCR_InputField fldLintelOrStud = FindInputField("LINTEL_SUPPORT_TYPE", false);
            calsavikSCR_InputField fldBwh = FindInputField("STUD_HEIGHT_US", false);
            calsavikSCR_InputField fldBw = FindInputField("OPENING_WIDTH", false);
            calsavikSCR_InputField fldTgt = FindInputField("TGT_SUPPORT_TYPE", false);
            calsavikSCR_InputField fldGt = FindInputField("GT_SUPPORT_TYPE", false);
            calsavikSCR_InputField fldHipJack1 = FindInputField("ROOF_DETAILS_TGT1", false);
            calsavikSCR_InputField fldHipJack2 = FindInputField("ROOF_DETAILS_TGT2", false);
            calsavikSCR_InputField fldHipJack3 = FindInputField("ROOF_DETAILS_TGT3", false);
            calsavikSCR_InputField fldHipJack4 = FindInputField("ROOF_DETAILS_TGT4", false);
            calsavikSCR_InputField fldHipJack5 = FindInputField("ROOF_DETAILS_TGT5", false);
            calsavikSCR_InputField fldHipJack6 = FindInputField("ROOF_DETAILS_TGT6", false);
            calsavikSCR_InputField fldGirderJack1 = FindInputField("ROOF_DETAILS_GT1", false);
            calsavikSCR_InputField fldGirderJack2 = FindInputField("ROOF_DETAILS_GT2", false);
            calsavikSCR_InputField fldGirderJack3 = FindInputField("ROOF_DETAILS_GT3", false);
            calsavikSCR_InputField fldGirderJack4 = FindInputField("ROOF_DETAILS_GT4", false);
            calsavikSCR_InputField fldCommonRafter = FindInputField("ROOF_DETAILS_CR", false);
            calsavikSCR_InputField fldProduct = null;
            fldProduct = FindInputField("PRODUCT", false);

            string ValChanged = "";
            bool fldBwhA = false;
            bool fldBwA = false;
            bool fldTgtA = false;
            bool fldGtA = false;
            bool fldHipJack1A = false;
            bool fldHipJack2A = false;
            bool fldHipJack3A = false;
            bool fldHipJack4A = false;
            bool fldHipJack5A = false;
            bool fldHipJack6A = false;
            bool fldGirderJack1A = false;
            bool fldGirderJack2A = false;
            bool fldGirderJack3A = false;
            bool fldGirderJack4A = false;
            bool fldCommonRafterA = false;


            if (ChangedInputField != null)
            {
                ValChanged = ChangedInputField.ID;
                if (fldLintelOrStud.Value != "")
                {
                    // Both actions are cleared first. Only the two truss choices set TGT_MENU or
                    // GT_MENU again, so a common rafter choice leaves the actions empty.
                    fldLintelOrStud.SetFocusAction(new string[] { "" });
                    fldLintelOrStud.SetValueChangedAction(new string[] { "" });
                    // The comparisons are exact, including the double space in the common rafter
                    // text.
                    if (fldLintelOrStud.Value == "Common rafter /  truss") //Common rafter /  truss
                    {
                        fldBwhA = true;
                        fldBwA = true;
                        fldCommonRafterA = true;
                    }
                    else if (fldLintelOrStud.Value == "Truncated girder truss") //Truncated girder truss
                    {
                        fldTgtA = true;
                        fldLintelOrStud.SetFocusAction(new string[] { "TGT_MENU" });
                        fldLintelOrStud.SetValueChangedAction(new string[] { "TGT_MENU" });
                        // Stud height and opening width appear only once a truncated girder truss
                        // subtype is chosen. The subtype values carry the JS_ prefix that
                        // GetLinkDesignInputs adds, and an unknown non-empty subtype still shows
                        // them without any roof detail field.
                        if (fldTgt.Value != "")
                        {
                            if (fldTgt.Value == "JS_TGT_SUPPORT_HIP_JACK_TYPE1")
                            {
                                fldHipJack1A = true;
                            }
                            else  if (fldTgt.Value == "JS_TGT_SUPPORT_HIP_JACK_TYPE2")
                            {
                                fldHipJack2A = true;
                            }
                            else if (fldTgt.Value == "JS_TG_SUPPORT_HIP_JACK_COMMON")
                            {
                                fldHipJack3A = true;
                            }
                            else if (fldTgt.Value == "JS_TG_SUPPORT_TGT")
                            {
                                fldHipJack4A = true;
                            }
                            else if (fldTgt.Value == "JS_TG_TWO_IDENTICAL_TGTS")
                            {
                                fldHipJack5A = true;
                            }
                            else if (fldTgt.Value == "JS_TG_TWO_DIFFERENT_TGTS")
                            {
                                fldHipJack6A = true;
                            }
                            fldBwhA = true;
                            fldBwA = true;
                        }
                    }
                    else if (fldLintelOrStud.Value == "Girder truss") //Girder truss
                    {
                        fldGtA = true;
                        fldLintelOrStud.SetFocusAction(new string[] { "GT_MENU" });
                        fldLintelOrStud.SetValueChangedAction(new string[] { "GT_MENU" });
                        // Girder truss subtypes work the same way, with four roof detail fields.
                        if (fldGt.Value != "")
                        {
                            if (fldGt.Value == "JS_GT_SUPPORT_JACK")
                            {
                                fldGirderJack1A = true;
                            }
                            else if (fldGt.Value == "JS_GT_SUPPORT_COMMON")
                            {
                                fldGirderJack2A = true;
                            }
                            else  if (fldGt.Value == "JS_GT_SUPPORT_TGT")
                            {
                                fldGirderJack3A = true;
                            }
                            else if (fldGt.Value == "JS_GT_SUPPORT_GT_TGT")
                            {
                                fldGirderJack4A = true;
                            }
                            fldBwhA = true;
                            fldBwA = true;
                        }
                    }
                }
            }
            // Every field looked up above except the product must exist on the screen, because
            // these assignments dereference them directly.
            fldBwh.Active = fldBwhA;
            fldBw.Active = fldBwA;
            fldTgt.Active = fldTgtA;
            fldGt.Active = fldGtA;
            fldHipJack1.Active = fldHipJack1A;
            fldHipJack2.Active = fldHipJack2A;
            fldHipJack3.Active = fldHipJack3A;
            fldHipJack4.Active = fldHipJack4A;
            fldHipJack5.Active = fldHipJack5A;
            fldHipJack6.Active = fldHipJack6A;
            fldGirderJack1.Active = fldGirderJack1A;
            fldGirderJack2.Active = fldGirderJack2A;
            fldGirderJack3.Active = fldGirderJack3A;
            fldGirderJack4.Active = fldGirderJack4A;
            fldCommonRafter.Active = fldCommonRafterA;

            fldBwh.Visible = fldBwhA;
            fldBw.Visible = fldBwA;
            fldTgt.Visible = fldTgtA;
            fldGt.Visible = fldGtA;
            fldHipJack1.Visible = fldHipJack1A;
            fldHipJack2.Visible = fldHipJack2A;
            fldHipJack3.Visible = fldHipJack3A;
            fldHipJack4.Visible = fldHipJack4A;
            fldHipJack5.Visible = fldHipJack5A;
            fldHipJack6.Visible = fldHipJack6A;
            fldGirderJack1.Visible = fldGirderJack1A;
            fldGirderJack2.Visible = fldGirderJack2A;
            fldGirderJack3.Visible = fldGirderJack3A;
            fldGirderJack4.Visible = fldGirderJack4A;
            fldCommonRafter.Visible = fldCommonRafterA;

            if (fldProduct != null)
            {
                // sMaterialSelected defaults to empty and ScreenStateChanged passes no value, so a
                // MATERIAL change arriving from there deactivates the product field.
                if (ValChanged == "MATERIAL")
                {
                    if (sMaterialSelected.Contains("CALSAVIK"))
                    {
                        fldProduct.Active = true;
                    }
                    else
                    {
                        fldProduct.Active = false;
                    }
                }
                // An active product field is shown exactly when the opening width is.
                if (fldProduct.Active)
                {

                    fldProduct.Visible = fldBwA;
                }
            }

            // Enabled is only ever switched on here; hidden fields keep their previous Enabled
            // state.
            if (fldLintelOrStud.Value != "")
            {
                if (fldBwh.Active) { fldBwh.Enabled = true; }
                if (fldBw.Active) { fldBw.Enabled = true; }
                if (fldProduct != null && fldProduct.Active)
                {
                    fldProduct.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Reacts only when PRODUCT_CMB itself changed. A non-empty choice refills the FLOOR_DEPTH
        /// combo with that product's depths and enables it, or offers 70, 90 and 140 when the
        /// product is not in the collection. An empty choice disables the field without clearing
        /// its list.
        /// </summary>
        private void WindBeamInputFields_StateChanged(calsavikSCR_InputField ChangedInputField, bool UserChange)
        {
            calsavikSCR_InputField fldProductCmb = FindInputField("PRODUCT_CMB", false);
            calsavikSCR_InputField fldWallThickness = FindInputField("FLOOR_DEPTH", false);

            if (ChangedInputField != null && ChangedInputField.ID == fldProductCmb.ID)
            {
                if (fldProductCmb.Value.ToString() != "")
                {
                    calsavikCS_Product Prod = mAnalysis.ProductCollection.Item(ChangedInputField.Value, true);
                    calsavikSCR_InputFieldCombo cmbWallThickness = (calsavikSCR_InputFieldCombo)fldWallThickness;
                    Dictionary<string, string> Wall_Thicknesses = new Dictionary<string, string>();
                    if (Prod != null)
                    {
                        foreach (double Depth in Prod.SizeList().GetDepthList())
                        {
                            Wall_Thicknesses.Add(Depth.ToString(), Depth.ToString());
                        }
                    }
                    else //FH Features have been turned off
                    {
                        Wall_Thicknesses.Add("70", "70");
                        Wall_Thicknesses.Add("90", "90");
                        Wall_Thicknesses.Add("140", "140");
                    }

                    cmbWallThickness.SetCaptionsAndValues = Wall_Thicknesses;
                    cmbWallThickness.RefreshUIValue = true;
                    fldWallThickness.Enabled = true;
                }
                else
                {
                    fldWallThickness.Enabled = false;
                }
            }
        }
        /// <summary>
        /// When STUD_SPACING changes to a positive integer, a TIE_DOWN_SPACING combo is refilled
        /// with one to five times that spacing; for 600 the options are 600, 1200, 1800, 2400 and
        /// 3000. A zero or unparseable spacing, or a tie-down field that is not a combo, leaves the
        /// list as it is.
        /// </summary>
        private void WallPlateInputFields_StateChanged(calsavikSCR_InputField ChangedInputField, bool bIsPost, bool bIsupperStorey, string sMDIFormValueSelected = "")
        {
            calsavikSCR_InputField fldStudSpacing = FindInputField("STUD_SPACING", false);
            if (ChangedInputField != null && ChangedInputField.ID == fldStudSpacing.ID)
            {
                calsavikSCR_InputField Tie_Down_Spacing = (calsavikSCR_InputFieldMultiOption)FindInputField("TIE_DOWN_SPACING", false);
                int iStudSpacing = 0;
                int.TryParse(fldStudSpacing.Value, out iStudSpacing);
                if (Tie_Down_Spacing is calsavikSCR_InputFieldCombo)
                {
                    calsavikSCR_InputFieldCombo cmbTieDownSpacing = (calsavikSCR_InputFieldCombo)Tie_Down_Spacing;
                    Dictionary<string, string> TieDownSpacings = new Dictionary<string, string>();
                    if (iStudSpacing > 0)
                    {
                        TieDownSpacings.Add(fldStudSpacing.Value, fldStudSpacing.Value);
                        TieDownSpacings.Add((iStudSpacing * 2).ToString(), (iStudSpacing * 2).ToString());
                        TieDownSpacings.Add((iStudSpacing * 3).ToString(), (iStudSpacing * 3).ToString());
                        TieDownSpacings.Add((iStudSpacing * 4).ToString(), (iStudSpacing * 4).ToString());
                        TieDownSpacings.Add((iStudSpacing * 5).ToString(), (iStudSpacing * 5).ToString());

                        cmbTieDownSpacing.SetCaptionsAndValues = TieDownSpacings;
                        cmbTieDownSpacing.RefreshUIValue = true;
                    }
                }
            }
        }
        /// <summary>
        /// Runs on every change for the ridge, intermediate and bressumer beam screens.
        /// ROOF_OVERHANG is shown and enabled only while INCLUDE_OH is exactly "True"
        /// (case-sensitive), and is otherwise hidden and disabled with its value kept.
        /// </summary>
        private void RidgeBeamInputFields_StateChanged(calsavikSCR_InputField ChangedInputField, bool bIsPost, bool bIsupperStorey, string sMDIFormValueSelected = "")
        {
            calsavikSCR_InputField fldIncludeOverhang = FindInputField("INCLUDE_OH", true);
            calsavikSCR_InputField fldRoofOverhang = FindInputField("ROOF_OVERHANG", true);
            if (fldIncludeOverhang.Value == "True")
            {
                fldRoofOverhang.Visible = true;
                fldRoofOverhang.Enabled = true;
            }
            else
            {
                fldRoofOverhang.Visible = false;
                fldRoofOverhang.Enabled = false;
            }
        }
        private void FJCalcInputFields_Validated(calsavikSCR_InputField ChangedInputField)
        {
            int outval;
            int baseval = 0;
            List<calsavikSCR_InputField> lsToUpdate = new List<calsavikSCR_InputField>();
            foreach (calsavikSCR_InputField inp in InputFieldsRecursive)
            {
                if (inp.Token == "BEARING")
                {
                    int.TryParse(inp.Value, out outval);
                    if (baseval == 0)
                    {
                        baseval = outval;
                    }
                    lsToUpdate.Add(inp);
                }
            }
            foreach (calsavikSCR_InputField fld in lsToUpdate)
            {
                int.TryParse(fld.Value, out outval);
                if (baseval != 0 && fld.Value == "")
                {
                    fld.Value = baseval.ToString();
                    fld.RefreshUIValue = true;
                }
            }
            return;
        }
        /// <summary>
        /// A product choice refills SECTION_CMB. A spans-and-supports change flags the spans
        /// command and both load calculators for a full refresh, and each load calculator field
        /// flags only its own command. Other IDs do nothing.
        /// </summary>
        private void FJHolesInputFields_StateChanged(calsavikSCR_InputField ChangedInputField)
        {
            calsavikSCR_InputField calcDead = FindInputField("CALC_DEADLOAD_CMD", true);
            calsavikSCR_InputField calcLive = FindInputField("CALC_LIVELOAD_CMD", true);
            if (ChangedInputField != null)
            {
                switch (ChangedInputField.ID)
                {
                    case "PRODUCT_CMB":
                        FJCalcInputFields_Product_StateChanged(ChangedInputField);
                        break;
                    case "SPANSANDSUPPORTS":
                        FindInputField("SPANS_AND_SUPPORTS_CMD", true).RefreshAllUIValues = true;
                        calcDead.RefreshAllUIValues = true;
                        calcLive.RefreshAllUIValues = true;
                        break;
                    case "CALC_DEADLOAD":
                        calcDead.RefreshAllUIValues = true;
                        break;
                    case "CALC_LIVELOAD":
                        calcLive.RefreshAllUIValues = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Handles the engineered joist screen in three independent steps on the changed field: its
        /// ID, then its token, then whether it is a group box. One change can trigger more than one
        /// step.
        /// </summary>
        private void FJCalcInputFields_StateChanged(calsavikSCR_InputField ChangedInputField)
        {
            if (ChangedInputField != null)
            {
                switch (ChangedInputField.ID)
                {
                    // Changing the support count first rebuilds the spans-and-supports group, then
                    // resets the load tables to a single full-length row.
                    case "NUMSUPPORTS":
                        FJCalcInputFields_NumSupps_StateChanged(ChangedInputField);
                        FJCalcInputFields_Span_Support_Changed();
                        break;
                    case "TBL_DEAD_LOAD":
                    case "TBL_LIVE_LOAD":
                        ((calsavikSCR_InputFieldPanel)FindInputField("GB_DEAD_LOAD_TABLE", false)).RebuildScreenElements = true;
                        break;
                    case "PRODUCT_CMB":
                        FJCalcInputFields_Product_StateChanged(ChangedInputField);
                        break;
                    case "SPANSANDSUPPORTS":
                        FJCalcInputFields_SPANSUPPORT_StateChanged(ChangedInputField);
                        break;
                    default:
                        break;
                }
                //<CommentExport Condition = "Function" Function="GetDesignComment" param1="SID_COMMENT_66"/>
                switch(ChangedInputField.Token)
                {
                    // Any span or bearing edit resets the dead and live load tables and sets
                    // RebuildScreenElements on all three table panels.
                    case "SPAN":
                    case "BEARING":
                        FJCalcInputFields_Span_Support_Changed();
                        ((calsavikSCR_InputFieldPanel)FindInputField("GB_DEAD_LOAD_TABLE", false)).RebuildScreenElements = true;
                        ((calsavikSCR_InputFieldPanel)FindInputField("GB_LIVE_LOAD_TABLE", false)).RebuildScreenElements = true;
                        ((calsavikSCR_InputFieldPanel)FindInputField("GB_PERP_WALL", false)).RebuildScreenElements = true;
                        break;
                }
                //If the changed input field is a group box - and we have changed its state (from maximised to minimised
                //then show / hide child input fields.
                if (ChangedInputField is calsavikSCR_InputFieldGroupBox)
                {
                    calsavikSCR_InputFieldGroupBox GB = (calsavikSCR_InputFieldGroupBox)ChangedInputField;
                    FJCalcInputFields_MinimiseGroup_StateChanged(GB);
                }
            }
        }
        /// <summary>
        /// Resets the dead and live load tables to one row from 0 to the total beam length, using
        /// the default of each table's third-column combo, and empties the perpendicular wall
        /// table. This happens only when at least one span and one bearing are positive; otherwise
        /// nothing changes and false is returned. Example: bearings 90 and 90 with a 3000 span give
        /// one row 0 to 3180.
        /// </summary>
        private bool FJCalcInputFields_Span_Support_Changed() //call when the number of supports or spans changes
        {
            calsavikSCR_InputFieldTable DeadLoad_Table = (calsavikSCR_InputFieldTable)FindInputField("TBL_DEAD_LOAD", false);
            calsavikSCR_InputFieldTable LiveLoad_Table = (calsavikSCR_InputFieldTable)FindInputField("TBL_LIVE_LOAD", false);
            calsavikSCR_InputFieldTable Perp_Table = (calsavikSCR_InputFieldTable)FindInputField("TBL_PERP_WALLS", false);
            bool haveinputs;
            int BeamLength = GetBeamLength(out haveinputs);
            if (haveinputs == true)
            {
                DeadLoad_Table.Rows.Clear();
                LiveLoad_Table.Rows.Clear();
                // Column index 2 of each table must be a combo field type, because its default
                // fills the new row's third cell.
                DeadLoad_Table.AddRow(new string[] { "0", BeamLength.ToString(), ((calsavikSCR_InputFieldCombo)DeadLoad_Table.ColumnFieldTypes[2]).GetDefaultValue() });
                LiveLoad_Table.AddRow(new string[] { "0", BeamLength.ToString(), ((calsavikSCR_InputFieldCombo)LiveLoad_Table.ColumnFieldTypes[2]).GetDefaultValue() });
                Perp_Table.Rows.Clear();
                //the Perp_Table gets built from the user inputs in FJBWH.PreCalcFloor() - just prior to calling UpdateCalculator
                return (true);
            }
            return false;
        }
        /// <summary>
        /// Sums every SPAN and BEARING token value parsed as an integer across all nested fields;
        /// unparseable values add 0, and the continue skips other tokens. HasMostInputs is true
        /// once at least one positive span and one positive bearing exist. Example: 90 + 3000 + 90
        /// = 3180 with the flag true, while spans alone give their sum with the flag false.
        /// </summary>
        private int GetBeamLength(out bool HasMostInputs)
        {
            int Total = 0;
            HasMostInputs = false;
            int supp = 0; //support distance
            bool hasSpans = false;
            bool hasSupports = false;
            foreach (calsavikSCR_InputField fld in InputFieldsRecursive)
            {
                supp = 0;
                switch (fld.Token)
                {
                    case "SPAN":
                        int.TryParse(fld.Value, out supp);
                        if (supp > 0)
                        {
                            hasSpans = true;
                        }
                        break;
                    case "BEARING":
                        int.TryParse(fld.Value, out supp);
                        if (supp > 0)
                        {
                            hasSupports = true;
                        }
                        break;
                    default:
                        continue;
                }
                Total += supp;
            }
            if (hasSpans && hasSupports)
            {
                HasMostInputs = true;
            }
            return Total;
        }

        private void FJCalcInputFields_SPANSUPPORT_StateChanged(calsavikSCR_InputField ChangedInputField)
        {
        }
        /// <summary>
        /// Fills SECTION_CMB with one entry per section of the newly chosen product, keyed by the
        /// section's text, then shows and enables it. The product must resolve in the collection,
        /// and two sections with the same text would make Dictionary.Add throw.
        /// </summary>
        private void FJCalcInputFields_Product_StateChanged(calsavikSCR_InputField ChangedInputField)
        {
            try
            {
                calsavikSCR_InputFieldCombo cmbProductCmb = (calsavikSCR_InputFieldCombo)FindInputField("PRODUCT_CMB", false);
                Dictionary<string, string> cmbVals = new Dictionary<string, string>();
                calsavikCS_Product prod = mAnalysis.ProductCollection.Item(ChangedInputField.Value, true);
                foreach (calsavikCS_Section sect in prod.SizeList())
                {
                    cmbVals.Add(sect.ToString(), sect.ToString());
                }
                calsavikSCR_InputFieldCombo cmbSections = (calsavikSCR_InputFieldCombo)FindInputField("SECTION_CMB", false);
                cmbSections.SetCaptionsAndValues = cmbVals;
                cmbSections.RefreshUIValue = true;
                cmbSections.Visible = true;
                cmbSections.Enabled = true;
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Applies the group box's minimised state to its direct children's visibility, and only
        /// when the box can be minimised. Nested children and Enabled are left as they are.
        /// </summary>
        private void FJCalcInputFields_MinimiseGroup_StateChanged(calsavikSCR_InputFieldGroupBox GroupBox)
        {
            if (GroupBox.CanMinimise == true)
            {
                foreach (calsavikSCR_InputField fld in GroupBox.ChildInputFields)
                {
                    fld.Visible = !GroupBox.IsMinimised;
                }
            }
        }

        private void MinimiseRecursive(calsavikSCR_InputField Fld, calsavikSCR_InputField ChangedInputField, bool toggle)
        {
            if (Fld.ChildInputFields != null)
            {
                bool changedInChildren = true;
                foreach (calsavikSCR_InputField child in Fld.ChildInputFields)
                {
                    if (child == ChangedInputField)
                    {
                        changedInChildren = false;
                        foreach (calsavikSCR_InputField childToToggle in Fld.ChildInputFields)
                        {
                            //toggle value or opposite if calling recursively
                            if (childToToggle != ChangedInputField)
                            {
                                childToToggle.Visible = !toggle;
                                childToToggle.Enabled = !toggle;
                            }
                        }
                        break;
                    }
                }
                if (changedInChildren == true)
                {
                    foreach (calsavikSCR_InputField child in Fld.ChildInputFields)
                    {
                        if (child.ChildInputFields != null)
                        {
                            MinimiseRecursive(child, ChangedInputField, toggle);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For a support count above 1, rebuilds the spans-and-supports group. Children 0 to 3 are
        /// kept, child 3 is copied for each intermediate span 2 to num - 1, and the last existing
        /// child is appended with its bearing renumbered to num. The group needs at least four
        /// children, with child 3 a column group. Example: num 4 adds BEARING_2/SPAN_2 and
        /// BEARING_3/SPAN_3 copies and renames the last bearing BEARING_4. A count of 1 or less, or
        /// unparseable text, changes nothing.
        /// </summary>
        private void FJCalcInputFields_NumSupps_StateChanged(calsavikSCR_InputField ChangedInputField)
        {
            calsavikSCR_InputField fldNum = FindInputField("NUMSUPPORTS", false);
            calsavikSCR_InputFieldGroupBox fldSuppGrp = (calsavikSCR_InputFieldGroupBox)FindInputField("SPANSANDSUPPORTS", false);
            int num;
            Int32.TryParse(fldNum.Value, out num);
            if (num > 1)
            {
                calsavikSCR_InputFieldColumnGroup tempColGrp;
                List<calsavikSCR_InputField> CloneChildren = new List<calsavikSCR_InputField>();
                int origCount = fldSuppGrp.ChildInputFields.Count;
                // Children 0 to 3 are reused as the same objects; only the intermediate span
                // groups are new.
                CloneChildren.Add(fldSuppGrp.ChildInputFields[0]);
                CloneChildren.Add(fldSuppGrp.ChildInputFields[1]);
                CloneChildren.Add(fldSuppGrp.ChildInputFields[2]);
                CloneChildren.Add(fldSuppGrp.ChildInputFields[3]);
                for (int i = 2; i <= num - 1; i++)
                {
                    // Each copy comes from the column group's copy constructor applied to child 3.
                    // Its BEARING and SPAN fields get IDs and captions for position i, such as
                    // BEARING_2 and "Support 2 (mm)".
                    tempColGrp = new calsavikSCR_InputFieldColumnGroup((calsavikSCR_InputFieldColumnGroup)fldSuppGrp.ChildInputFields[3]);
                    calsavikSCR_InputField suppfld = tempColGrp.FindChildInputFieldByToken("BEARING", false);
                    suppfld.SetID = "BEARING_" + i.ToString();
                    suppfld.Caption = "Support " + i.ToString() + " (mm)";
                    calsavikSCR_InputField spanfld = tempColGrp.FindChildInputFieldByToken("SPAN", false);
                    spanfld.SetID = "SPAN_" + i.ToString();
                    spanfld.Caption = "Span " + i.ToString() + " (mm)";
                    CloneChildren.Add(tempColGrp);
                }
                //Add the last child which is the LastBearing
                CloneChildren.Add(fldSuppGrp.ChildInputFields[origCount - 1]);
                // The last child is the object that was already last, so its bearing ID is
                // rewritten each time the count changes.
                calsavikSCR_InputField suppfld2 = fldSuppGrp.ChildInputFields[origCount - 1].FindChildInputFieldByToken("BEARING", false);
                suppfld2.SetID = "BEARING_" + num.ToString();
                suppfld2.Caption = "Support " + num.ToString() + " (mm)";
                // The new child list replaces the old one wholesale, and the group's
                // RebuildScreenElements flag is set.
                fldSuppGrp.ChildInputFields = CloneChildren;
                fldSuppGrp.RebuildScreenElements = true;
            }
        }

        /// <summary>
        /// When INCLUDE_OH is exactly "True", shows the structural fascia and one overhang entry:
        /// the I-joist entry and overhang detail for an I-beam product, otherwise the solid entry.
        /// Without an overhang, all of these are hidden, disabled and left off the report. The
        /// product field must resolve to a product in the collection.
        /// </summary>
        private void RafterInputFields_StateChanged(calsavikSCR_InputField ChangedInputField, bool bIsPost, bool bIsupperStorey, string sMDIFormValueSelected = "")
        {
            calsavikSCR_InputField fldProduct = FindInputFieldByToken("PRODUCT", true);
            calsavikSCR_InputField fldIncOH = FindInputField("INCLUDE_OH", true);
            calsavikSCR_InputField fldRafterOHSolidEntry = FindInputField("RAFTER_OH_SOLID_ENTRY", true);
            calsavikSCR_InputField fldRafterOHIJoistEntry = FindInputField("RAFTER_OH_IJOIST_ENTRY", true);
            calsavikSCR_InputFieldMultiOption fldRafterOverhangDetail = (calsavikSCR_InputFieldMultiOption)FindInputField("RAFTER_OVERHANG_DETAIL", true);
            calsavikSCR_InputField fldStructFascia = FindInputField("STRUCTFASCIA", true);
            if (fldIncOH.Value == "True")
            {
                fldStructFascia.Visible = true;
                if (mAnalysis.ProductCollection.ItemByIDorDescription(fldProduct.Value, true).CrossSection == calsavikEnumCrossSection.IBeam)
                {
                    fldRafterOHIJoistEntry.Visible = true;
                    fldRafterOHIJoistEntry.Enabled = true;
                    fldRafterOHIJoistEntry.VisibleOnReport = true;

                    fldRafterOverhangDetail.Enabled = true;
                    fldRafterOverhangDetail.Visible = true;

                    fldRafterOHSolidEntry.Visible = false;
                    fldRafterOHSolidEntry.Enabled = false;
                    fldRafterOHSolidEntry.VisibleOnReport = false;
                }
                else
                {
                    fldRafterOHIJoistEntry.Visible = false;
                    fldRafterOHIJoistEntry.Enabled = false;
                    fldRafterOHIJoistEntry.VisibleOnReport = false;

                    fldRafterOverhangDetail.Enabled = false;
                    fldRafterOverhangDetail.Visible = false;

                    fldRafterOHSolidEntry.Visible = true;
                    fldRafterOHSolidEntry.Enabled = true;
                    fldRafterOHSolidEntry.VisibleOnReport = true;
                }
            }
            else
            {
                fldStructFascia.Visible = false;
                fldRafterOHIJoistEntry.Visible = false;
                fldRafterOHIJoistEntry.Enabled = false;
                fldRafterOHIJoistEntry.VisibleOnReport = false;
                fldRafterOverhangDetail.Enabled = false;
                fldRafterOverhangDetail.Visible = false;
                fldRafterOHSolidEntry.Visible = false;
                fldRafterOHSolidEntry.Enabled = false;
                fldRafterOHSolidEntry.VisibleOnReport = false;
            }
        }
        /// <summary>
        /// A roof type change resets the RA option fields for the current RA_TYPE choice and
        /// enables RA_TYPE. A change to RA_TYPE itself resets them and, when something is selected,
        /// copies its value-changed action into PostCalcAction. Unless the changed field is an
        /// RA_CALC_RESULT field, CalculateRA then runs for the selected type with non-post names.
        /// </summary>
        private void dlg_Concentrated_StateChanged(calsavikSCR_InputField ChangedInputField)
        {
            calsavikSCR_InputField fldGroup = FindInputField("RA_TYPE", true);
            if (ChangedInputField.ID == "ROOF_TYPE")
            {
                ResetRACalc(fldGroup.Value, false);
                fldGroup.Enabled = true;
            }
            else if (ChangedInputField.ID == fldGroup.ID)
            {
                ResetRACalc(fldGroup.Value, false);
                if (fldGroup.Value != "")
                {
                    PostCalcAction = fldGroup.ValueChangedAction;
                }
            }
            if (!ChangedInputField.ID.StartsWith("RA_CALC_RESULT") && fldGroup.Value != "")
            {
                calsavikSCR_Validations.CalculateRA(this, fldGroup.Value, false);
            }
        }
        /// <summary>
        /// Handles point-load and post screens for both storeys. Snow here means a snow load with
        /// altitude above zero, a different test from CheckForSnow's ground strength. CheckForSnow
        /// runs first, and the later steps can override the SUPPORT_SNOW_OVERHANG state it set.
        /// </summary>
        private void StudPointLoadInputFields_StateChanged(calsavikSCR_InputField ChangedInputField, bool bIsPost, bool bIsupperStorey, string sMDIFormValueSelected = "")
        {
            bool showIt = false;
            calsavikSCR_InputField fldOH = null;
            calsavikSCR_InputField fldProduct = null;

            bool haveSnow = false;
            if (mSnowLoad != null)
            {

                if (mSnowLoad.Altitude > 0)
                {
                    haveSnow = true;
                }
            }
            CheckForSnow(ChangedInputField);
            fldProduct = FindInputField("PRODUCT", false);
            double dRA_TGT_Result_C3 = 0;
            if (ChangedInputField != null)
            {
                // A positive roof area shows ROOF_TYPE, makes it required and puts it on the
                // report. A zero or unparseable area hides it, allows it to be empty and drops it
                // from the report.
                if (ChangedInputField.ID == "ROOF_AREA")
                {
                    double dRoofArea = 0;
                    double.TryParse(ChangedInputField.Value.ToString(), out dRoofArea);
                    calsavikSCR_InputField roofType = FindInputField("ROOF_TYPE", false);
                    if (dRoofArea > 0)
                    {
                        roofType.Visible = true;
                        roofType.Enabled = true;
                        roofType.AllowNull = false;
                        roofType.VisibleOnReport = true;
                    }
                    else
                    {
                        roofType.Visible = false;
                        roofType.Enabled = false;
                        roofType.AllowNull = true;
                        roofType.VisibleOnReport = false;
                    }
                }
                //<CommentExport Condition = "Function" Function="GetDesignComment" param1="SID_COMMENT_85"/>
                calsavikSCR_InputField fld2 = FindInputField("RA_TYPE", true);
                // Same RA handling as dlg_Concentrated_StateChanged, with bIsPost selecting the
                // RA_POST field names for both the reset and the calculation.
                if (ChangedInputField.ID == "ROOF_TYPE")
                {
                    ResetRACalc(fld2.Value, bIsPost);
                    fld2.Enabled = true;
                }
                else if (ChangedInputField.ID == fld2.ID)
                {
                    ResetRACalc(fld2.Value, bIsPost);
                    if (fld2.Value != "")
                    {
                        PostCalcAction = fld2.ValueChangedAction;
                    }
                }
                //<CommentExport Condition = "Function" Function="GetDesignComment" param1="SID_COMMENT_86"/>
                if (!ChangedInputField.ID.StartsWith("RA_CALC_RESULT") && fld2.Value != "")
                {
                    calsavikSCR_Validations.CalculateRA(this, fld2.Value, bIsPost);
                }
                //<CommentExport Condition = "Function" Function="GetDesignComment" param1="SID_COMMENT_87"/>
                if (!bIsupperStorey)
                {
                    // On lower-storey screens, the numeric Tag of RA_CALC_RESULTA (0 if
                    // unparseable) is kept for the snow decision. ROOF_TYPE is enabled only while
                    // one of the two result fields holds a value.
                    calsavikSCR_InputField fldRTypeA = FindInputField("RA_CALC_RESULTA", true);
                    calsavikSCR_InputField fldRTypeB = FindInputField("RA_CALC_RESULTB", true);
                    calsavikSCR_InputField fldRoofType = FindInputField("ROOF_TYPE", true);
                    if (fldRTypeA != null)
                    {
                        double.TryParse(fldRTypeA.Tag, out dRA_TGT_Result_C3);
                    }
                    if (fldRTypeA != null || fldRTypeB != null)
                    {
                        string sB = "";
                        if (fldRTypeB != null) { sB = fldRTypeB.Value; }
                        if (fldRTypeA.Value != "" || sB != "")
                        {
                            fldRoofType.Enabled = true;
                        }
                        else
                        {
                            fldRoofType.Enabled = false;
                        }
                    }
                    else
                    {
                        // With neither result field present, ROOF_TYPE stays disabled.
                        fldRoofType.Enabled = false;
                    }
                }
                if (fldProduct != null)
                {
                    // As in the jamb stud handler, the material text defaults to empty and
                    // ScreenStateChanged passes none, so a MATERIAL change deactivates the product
                    // field.
                    if (ChangedInputField.ID == "MATERIAL")
                    {
                        fldProduct.Active = sMDIFormValueSelected.Contains("CALSAVIK") ? true : false;
                    }
                    if (fldProduct.Active)
                    {
                        fldProduct.Visible = true;
                    }
                }
                // Only snow, roof-area-button or snow-overhang changes re-evaluate the overhang
                // field. Post screens use ROOFEDGEWIDTH; the others use SUPPORT_SNOW_OVERHANG.
                if (ChangedInputField.ID == "SNOW" | ChangedInputField.ID == "ROOF_AREA_BTN" | ChangedInputField.ID == "SUPPORT_SNOW_OVERHANG")
                {
                    if (bIsPost)
                    {
                        fldOH = FindInputField("ROOFEDGEWIDTH", false);
                    }
                    else
                    {
                        fldOH = FindInputField("SUPPORT_SNOW_OVERHANG", false);
                    }
                    if (fldOH != null)
                    {
                        // With snow, upper-storey screens show the field, and lower-storey screens
                        // show it only for a positive RA_CALC_RESULTA tag. Without snow, it is
                        // hidden and deactivated.
                        if (haveSnow)
                        {
                            //Snow has been selected - so need to see if we need to inform the user
                            //<CommentExport Condition = "Function" Function="GetDesignComment" param1="SID_COMMENT_88"/>
                            if (bIsupperStorey)
                            {
                                showIt = true;
                            }
                            else if (dRA_TGT_Result_C3 > 0)
                            {
                                showIt = true;
                            }
                        }
                        //<CommentExport Condition = "Function" Function="GetDesignComment" param1="SID_COMMENT_89"/>
                        if (showIt)
                        {
                            fldOH.Active = true;
                            fldOH.Visible = true;
                        }
                        else
                        {
                            fldOH.Active = false;
                            fldOH.Visible = false;
                        }
                    }
                }
            }
            else
            {
                // With no changed field, the overhang field is shown only when snow is present and
                // ROOF_TYPE is enabled. ROOF_TYPE must exist on this path.
                if (bIsPost)
                {
                    fldOH = FindInputField("ROOFEDGEWIDTH", false);
                }
                else
                {
                    fldOH = FindInputField("SUPPORT_SNOW_OVERHANG", false);
                }
                calsavikSCR_InputField fldRoofType = FindInputField("ROOF_TYPE", true);
                showIt = haveSnow && fldRoofType.Enabled && mSnowLoad.Altitude > 0;
                if (fldOH != null)
                {
                    fldOH.Active = showIt;
                    fldOH.Visible = showIt;
                }
            }
        }
        /// <summary>
        /// Shows and activates exactly one of the eight RA option fields for a recognised
        /// lower-case choice and hides and deactivates the rest. Example: "ra_gt2" on a post screen
        /// shows RA_POST_GT2, while "RA_GT2" matches nothing. All eight fields must exist for the
        /// chosen prefix.
        /// </summary>
        private void ResetRACalc(string sTGT_GTSelected, bool bIsPost)
        {
            string sPrefix = "";
            if (bIsPost)
            {
                sPrefix = "RA_POST";
            }
            else
            {
                sPrefix = "RA";
            }
            calsavikSCR_InputField fldTgt1 = FindInputField(sPrefix + "_TGT1", false);
            calsavikSCR_InputField fldTgt2 = FindInputField(sPrefix + "_TGT2", false);
            calsavikSCR_InputField fldTgt3 = FindInputField(sPrefix + "_TGT3", false);
            calsavikSCR_InputField fldTgt4 = FindInputField(sPrefix + "_TGT4", false);
            calsavikSCR_InputField fldGt1 = FindInputField(sPrefix + "_GT1", false);
            calsavikSCR_InputField fldGt2 = FindInputField(sPrefix + "_GT2", false);
            calsavikSCR_InputField fldGt3 = FindInputField(sPrefix + "_GT3", false);
            calsavikSCR_InputField fldOther = FindInputField(sPrefix + "_OTHER", false);
            bool bTGT1Display = false;
            bool bTGT2Display = false;
            bool bTGT3Display = false;
            bool bTGT4Display = false;
            bool bGT1 = false;
            bool bGT2 = false;
            bool bGT3 = false;
            bool bOther = false;
            // The empty check only skips the switch; an empty choice ends the same way as an
            // unrecognised one, with every field hidden.
            if (sTGT_GTSelected != "")
            {
                switch (sTGT_GTSelected)
                {
                    case "ra_tgt1":
                        bTGT1Display = true;
                        break;
                    case "ra_tgt2":
                        bTGT2Display = true;
                        break;
                    case "ra_tgt3":
                        bTGT3Display = true;
                        break;
                    case "ra_tgt4":
                        bTGT4Display = true;
                        break;
                    case "ra_gt1":
                        bGT1 = true;
                        break;
                    case "ra_gt2":
                        bGT2 = true;
                        break;
                    case "ra_gt3":
                        bGT3 = true;
                        break;
                    case "other":
                        bOther = true;
                        break;
                }
            }
            fldTgt1.Active = bTGT1Display;
            fldTgt1.Visible = bTGT1Display;
            fldTgt2.Active = bTGT2Display;
            fldTgt2.Visible = bTGT2Display;
            fldTgt3.Active = bTGT3Display;
            fldTgt3.Visible = bTGT3Display;
            fldTgt4.Active = bTGT4Display;
            fldTgt4.Visible = bTGT4Display;
            fldGt1.Active = bGT1;
            fldGt1.Visible = bGT1;
            fldGt2.Active = bGT2;
            fldGt2.Visible = bGT2;
            fldGt3.Active = bGT3;
            fldGt3.Visible = bGT3;
            fldOther.Active = bOther;
            fldOther.Visible = bOther;
        }

        /// <summary>
        /// Splits each getRawInputsString entry (ID=value=info) on '=' into parallel arrays of IDs
        /// and values, replacing the arrays passed in. A value containing '=' is cut at it, and
        /// table fields give one same-ID pair per row. An empty list gives two zero-length arrays,
        /// since Count - 1 + 1 is 0.
        /// </summary>
        internal void Get_ID_Value_Arrays(ref string[] arInputIDs, ref string[] arInputValues)
        {
            List<string> lsValidateUIInfo = getRawInputsString();
            int iNoOfElements = lsValidateUIInfo.Count - 1;

            arInputIDs = new string[iNoOfElements + 1];
            arInputValues = new string[iNoOfElements + 1];

            for (int i = 0; i <= iNoOfElements; i++)
            {
                arInputIDs[i] = lsValidateUIInfo[i].Split(new char[] { '=' })[0];
                arInputValues[i] = lsValidateUIInfo[i].Split(new char[] { '=' })[1];
            }
        }

        /// <summary>
        /// Reacts only to a LINTEL_CANT_IN change, with field names carrying GABLE on the gable
        /// screen and HIP otherwise. A value containing HIP or GABLE in any case shows the hip-end
        /// detail and sets END focus actions; any other value shows the side-wall detail with SIDE
        /// actions. Example: "Gable end" on the gable screen gives OPENING_WIDTH the action
        /// LNTL_CANT_GABLE_END_LINTEL_SPAN. The five main inputs are then enabled and activated
        /// either way.
        /// </summary>
        private void LintelCant_InputFields_StateChanged(calsavikSCR_InputField ChangedInputField, string sMaterialSelected = "")
        {

            string strLNTL_CANT_END_SIDE_TEXT = "";
            if (mScreenID == calsavikEnumScreenNames.LINTELCANTGABLE)
            {
                strLNTL_CANT_END_SIDE_TEXT = "GABLE";
            }
            else
            {
                strLNTL_CANT_END_SIDE_TEXT = "HIP";
            }
            calsavikSCR_InputField fldHipEnd = FindInputField("LNTL_RD_CANT_" + strLNTL_CANT_END_SIDE_TEXT + "_HIPEND", false);
            calsavikSCR_InputField fldSideWall = FindInputField("LNTL_RD_CANT_" + strLNTL_CANT_END_SIDE_TEXT + "_SIDEWALL", false);

            calsavikSCR_InputField fldOpenWidth = FindInputField("OPENING_WIDTH", false);
            calsavikSCR_InputField fldOverhang = FindInputField("OH_MM", false);
            calsavikSCR_InputField fldSuppSpan = FindInputField("SUPPORTED_SPAN", false);
            calsavikSCR_InputField fldSuppWidth = FindInputField("SUPPORT_WIDTH", false);
            calsavikSCR_InputField fldProduct = FindInputField("PRODUCT_CMB", false);

            if (ChangedInputField != null)
            {
                if (ChangedInputField.ID == "LINTEL_CANT_IN")
                {
                    if ((ChangedInputField.Value.ToUpper().Contains("HIP")) || (ChangedInputField.Value.ToUpper().Contains("GABLE")))
                    {
                        fldHipEnd.Active = true;
                        fldHipEnd.Visible = true;
                        fldHipEnd.Enabled = true;
                        fldSideWall.Active = false;
                        fldSideWall.Visible = false;
                        fldSideWall.Enabled = false;
                        fldOpenWidth.SetFocusAction(new string[] { "LNTL_CANT_" + strLNTL_CANT_END_SIDE_TEXT + "_END_LINTEL_SPAN" });
                        fldOverhang.SetFocusAction(new string[] { "LNTL_CANT_" + strLNTL_CANT_END_SIDE_TEXT + "_END_LINTEL_OH" });
                        fldSuppSpan.SetFocusAction(new string[] { "LNTL_CANT_" + strLNTL_CANT_END_SIDE_TEXT + "_END_SUPP_SPAN" });
                    }
                    else
                    {
                        fldHipEnd.Active = false;
                        fldHipEnd.Visible = false;
                        fldHipEnd.Enabled = false;
                        fldSideWall.Active = true;
                        fldSideWall.Visible = true;
                        fldSideWall.Enabled = true;
                        fldOpenWidth.SetFocusAction(new string[] { "LNTL_CANT_" + strLNTL_CANT_END_SIDE_TEXT + "_SIDE_LINTEL_SPAN" });
                        fldOverhang.SetFocusAction(new string[] { "LNTL_CANT_" + strLNTL_CANT_END_SIDE_TEXT + "_SIDE_LINTEL_OH" });
                        fldSuppSpan.SetFocusAction(new string[] { "LNTL_CANT_" + strLNTL_CANT_END_SIDE_TEXT + "_SIDE_SUPP_SPAN" });
                    }
                    fldOpenWidth.Enabled = true;
                    fldOpenWidth.Active = true;
                    fldOverhang.Enabled = true;
                    fldOverhang.Active = true;
                    fldSuppSpan.Enabled = true;
                    fldSuppSpan.Active = true;
                    fldSuppWidth.Enabled = true;
                    fldSuppWidth.Active = true;
                    fldProduct.Enabled = true;
                    fldProduct.Active = true;
                }
            }
        }
        /// <summary>
        /// Mirrors the jamb stud handler for the lintel girder screen, comparing subtypes without
        /// the JS_ prefix. It adds a single or upper storey choice that also activates the product
        /// and durability fields. Every flag starts false, so a null changed field hides all of
        /// them.
        /// </summary>
        private void LintelInputFields_StateChanged(calsavikSCR_InputField ChangedInputField, string sMaterialSelected = "")
        {
            calsavikSCR_InputField fldLintelOrStud = FindInputField("LINTEL_SUPPORT_TYPE", false);//Lintel supported by
            calsavikSCR_InputField fldBw = FindInputField("OPENING_WIDTH", false);//BW (previous screen)
            calsavikSCR_InputField fldTgt = FindInputField("TGT_SUPPORT_TYPE", false);//Truncated girder truss supported by
            calsavikSCR_InputField fldGt = FindInputField("GT_SUPPORT_TYPE", false);//Girder Truss supported by
            calsavikSCR_InputField fldSingle = FindInputField("LNTL_SINGLE_UPPER", false);//Clear span of supported room
            calsavikSCR_InputField fldHipJack1 = FindInputField("LNTL_RD_TGT1", false);
            calsavikSCR_InputField fldHipJack2 = FindInputField("LNTL_RD_TGT2", false);
            calsavikSCR_InputField fldHipJack3 = FindInputField("LNTL_RD_TGT3", false);
            calsavikSCR_InputField fldHipJack4 = FindInputField("LNTL_RD_TGT4", false);
            calsavikSCR_InputField fldHipJack5 = FindInputField("LNTL_RD_TGT5", false);
            calsavikSCR_InputField fldHipJack6 = FindInputField("LNTL_RD_TGT6", false);
            calsavikSCR_InputField fldGirderJack1 = FindInputField("LNTL_RD_GT1", false);
            calsavikSCR_InputField fldGirderJack2 = FindInputField("LNTL_RD_GT2", false);
            calsavikSCR_InputField fldGirderJack3 = FindInputField("LNTL_RD_GT3", false);
            calsavikSCR_InputField fldGirderJack4 = FindInputField("LNTL_RD_GT4", false);
            string ValChanged = "";
            calsavikSCR_InputField fldProduct = null;
            fldProduct = FindInputField("PRODUCT_CMB", false);
            calsavikSCR_InputField fldDurability = null; // If WindBeam Screen has Durability - this is saved here
            fldDurability = FindInputField("DURABILITY", false);

            bool fldBwA = false;
            bool fldTgtA = false;
            bool fldGtA = false;
            bool fldSingleA = false;
            bool fldHipJack1A = false;
            bool fldHipJack2A = false;
            bool fldHipJack3A = false;
            bool fldHipJack4A = false;
            bool fldHipJack5A = false;
            bool fldHipJack6A = false;
            bool fldGirderJack1A = false;
            bool fldGirderJack2A = false;
            bool fldGirderJack3A = false;
            bool fldGirderJack4A = false;


            if (ChangedInputField != null)
            {
                ValChanged = ChangedInputField.ID;
                if (fldLintelOrStud.Value != "")
                {
                    if (fldLintelOrStud.Value == "Truncated girder truss") //Truncated girder truss
                    {
                        fldLintelOrStud.SetFocusAction(new string[] { "TGT_MENU" });
                        fldLintelOrStud.SetValueChangedAction(new string[] { "TGT_MENU" });
                        fldTgtA = true;
                        // Changing the support type itself while no subtype is chosen shows only
                        // the subtype field. BW appears once a subtype is picked or a different
                        // field changes.
                        if (ValChanged != fldLintelOrStud.ID || fldTgt.Value != "")
                        {
                            if (fldTgt.Value != "")
                            {
                                if (fldTgt.Value == "TGT_SUPPORT_HIP_JACK_TYPE1")
                                {
                                    fldHipJack1A = true;
                                }
                                else if (fldTgt.Value == "TGT_SUPPORT_HIP_JACK_TYPE2")
                                {
                                    fldHipJack2A = true;
                                }
                                else if (fldTgt.Value == "TG_SUPPORT_HIP_JACK_COMMON")
                                {
                                    fldHipJack3A = true;
                                }
                                else if (fldTgt.Value == "TG_SUPPORT_TGT")
                                {
                                    fldHipJack4A = true;
                                }
                                else if (fldTgt.Value == "TG_TWO_IDENTICAL_TGTS")
                                {
                                    fldHipJack5A = true;
                                }
                                else if (fldTgt.Value == "TG_TWO_DIFFERENT_TGTS")
                                {
                                    fldHipJack6A = true;
                                }
                            }
                            fldBwA = true;
                        }
                    }
                    else if (fldLintelOrStud.Value == "Girder truss") //Girder truss
                    {
                        fldLintelOrStud.SetFocusAction(new string[] { "GT_MENU" });
                        fldLintelOrStud.SetValueChangedAction(new string[] { "GT_MENU" });
                        fldGtA = true;
                        if (ValChanged != fldLintelOrStud.ID || fldGt.Value != "")
                        {
                            if (fldGt.Value != "")
                            {
                                if (fldGt.Value == "GT_SUPPORT_JACK")
                                {
                                    fldGirderJack1A = true;
                                }
                                else if (fldGt.Value == "GT_SUPPORT_COMMON")
                                {
                                    fldGirderJack2A = true;
                                }
                                else if (fldGt.Value == "GT_SUPPORT_TGT")
                                {
                                    fldGirderJack3A = true;
                                }
                                else if (fldGt.Value == "GT_SUPPORT_GT_TGT")
                                {
                                    fldGirderJack4A = true;
                                }
                            }
                            fldBwA = true;
                        }
                    }
                    else if (fldLintelOrStud.Value == "Supporting single or upper storey load bearing walls" && fldSingle != null) //Supporting single or upper storey load bearing walls 
                    {
                        // This choice requires the clear span field to exist, and it sets
                        // PRODUCT_CMB and DURABILITY active directly, so both must be on the
                        // screen.
                        fldSingleA = true;
                        fldProduct.Active = true;
                        fldDurability.Active = true;
                        fldBwA = true;
                    }
                }
            }
            // BW and the clear span field are optional here; the truss and roof detail fields must
            // exist.
            if (fldBw != null) { fldBw.Active = fldBwA; }
            fldTgt.Active = fldTgtA;
            fldGt.Active = fldGtA;
            if (fldSingle != null) { fldSingle.Active = fldSingleA; }
            fldHipJack1.Active = fldHipJack1A;
            fldHipJack2.Active = fldHipJack2A;
            fldHipJack3.Active = fldHipJack3A;
            fldHipJack4.Active = fldHipJack4A;
            fldHipJack5.Active = fldHipJack5A;
            fldHipJack6.Active = fldHipJack6A;
            fldGirderJack1.Active = fldGirderJack1A;
            fldGirderJack2.Active = fldGirderJack2A;
            fldGirderJack3.Active = fldGirderJack3A;
            fldGirderJack4.Active = fldGirderJack4A;

            if (fldBw != null) { fldBw.Visible = fldBwA; } //BW (previous screen)
            fldTgt.Visible = fldTgtA;//Truncated girder truss supported by
            fldGt.Visible = fldGtA;//Girder Truss supported by
            if (fldSingle != null) { fldSingle.Visible = fldSingleA; }//Clear span of supported room
            fldHipJack1.Visible = fldHipJack1A;
            fldHipJack2.Visible = fldHipJack2A;
            fldHipJack3.Visible = fldHipJack3A;
            fldHipJack4.Visible = fldHipJack4A;
            fldHipJack5.Visible = fldHipJack5A;
            fldHipJack6.Visible = fldHipJack6A;
            fldGirderJack1.Visible = fldGirderJack1A;
            fldGirderJack2.Visible = fldGirderJack2A;
            fldGirderJack3.Visible = fldGirderJack3A;
            fldGirderJack4.Visible = fldGirderJack4A;

            if (fldProduct != null)
            {
                // The same empty-material rule as in the jamb stud handler applies to a MATERIAL
                // change.
                if (ValChanged == "MATERIAL")
                {
                    if (sMaterialSelected.Contains("CALSAVIK"))
                    {
                        fldProduct.Active = true;
                    }
                    else
                    {
                        fldProduct.Active = false;
                    }
                }
                if (fldProduct.Active)
                {
                    fldProduct.Visible = fldBwA;
                }
            }
            // An active durability field follows BW's visibility, as the product field does.
            if (fldDurability != null && fldDurability.Active)
            {
                fldDurability.Visible = fldBwA;
            }
            if (fldLintelOrStud.Value != "")
            {
                if (fldBw != null)
                    if (fldBw.Active) { fldBw.Enabled = true; }
                if (fldProduct != null && fldProduct.Active)
                {
                    fldProduct.Enabled = true;
                }
                if (fldDurability != null && fldDurability.Active)
                {
                    fldDurability.Enabled = true;
                }
            }
        }

        /// <summary>
        /// This method returns a List of RawInputs from the UI - in the same way as CreateRawInputsFromDesignCriteria
        /// does for Generic forms.  It is also used to Initialise the calsavikCF_BeamScreen to provide the mInitCS - from
        /// which the change of state functions are driven by.
        /// </summary>
        /// <returns></returns>
        internal List<string> getRawInputsString()
        {
            // Builds ID=value=info entries in GetInputs order, using AltID instead of ID when it
            // is set and the field's DC info as the third part. Tables give one entry per row,
            // with the row's text as the value, and PRODUCT-token fields are left out.
            // Get_ID_Value_Arrays splits these entries back apart.
            List<string> lsIUI = new List<string>();
            string sValAndDCInfo;
            string sValue;
            foreach (calsavikSCR_InputField fld in GetInputs())
            {
                sValAndDCInfo = fld.GetDCInfo();
                sValue = fld.ID;
                if (!string.IsNullOrWhiteSpace(fld.AltID))
                {
                    sValue = fld.AltID;
                }
                if (fld is calsavikSCR_InputFieldTable)
                {
                    foreach (calsavikSCR_InputFieldTable.calsavikSCR_TableRow row in ((calsavikSCR_InputFieldTable)fld).Rows)
                    {
                        lsIUI.Add(sValue + "=" + row.ToString() + "=" + sValAndDCInfo);
                    }
                }
                else if (fld.Token != "PRODUCT")
                {
                    lsIUI.Add(sValue + "=" + fld.Value + "=" + sValAndDCInfo);
                }
            }
            return lsIUI;
        }

        /// <summary>
        /// Handler signature for ScreenMessageEvent; the screen passes itself as sender.
        /// </summary>
        public delegate void MessageEvent(calsavikSCR_InputFieldCollection sender, ScreenMesageEventArgs e);
    }
}
