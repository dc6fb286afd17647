/*
 * Reads screen, input-field, input-field-collection, action, calculator and menu definitions from
 * XML resource streams into in-memory lists, then builds screen, input-field, calculator, action
 * and menu objects from those records on request. LoadData must run first: it fills every list,
 * and it sorts the input-field, collection and action lists so the binary-search lookups can find
 * records. The country and target device given to the constructor shape what is loaded and built.
 * Country filters menus and collection rows and selects localized strings through
 * ConvertForCountry, and the phone target prefers phone variants of actions. Builders recurse,
 * since an input field may name a child collection and an action may name a calculator that builds
 * its own fields. Failures surface as calsavikSCR_Exception, either traced with a method name or
 * wrapping the original exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using calsavikDataTypes;
using solsaFen;

namespace galriTia
{
    /// <summary>
    /// Holds the parsed definition records for one country and target device. The lists start empty
    /// and are filled only by LoadData, and CreateScreenObject also keeps the last ancillary
    /// product map it was given.
    /// </summary>
    public class calsavikColl_AllScreenData
    {
        /// <summary>
        /// Set at construction. It is compared against each menu's Country, used to pick AUS or NZ
        /// collection rows, passed to calsavikSCR_General.GetString for placeholder lookup, and
        /// handed to every screen and calculator object built here.
        /// </summary>
        private calsavikEnumCountry mCountry;
        private List<calsavikCS_MenusData> mMenuData = new List<calsavikCS_MenusData>();
        private List<calsavikCS_ScreensData> mScreensData = new List<calsavikCS_ScreensData>();
        private List<calsavikCS_InputFieldsData> mInputFieldsData = new List<calsavikCS_InputFieldsData>();
        private List<calsavikCS_InputFieldCollectionData> mInputFieldCollectionData = new List<calsavikCS_InputFieldCollectionData>();
        private List<calsavikCS_InputFieldCalcData> mInputFieldCalcData = new List<calsavikCS_InputFieldCalcData>();
        private List<calsavikCS_Actions> mActionsData = new List<calsavikCS_Actions>();
        /// <summary>
        /// Replaced by each CreateScreenObject call and read by GetAncillaryProductsForSpec. Keys
        /// are product ids or descriptions, and the map starts empty.
        /// </summary>
        private Dictionary<string, string> mAncillaryProducts = new Dictionary<string, string>();
        /// <summary>
        /// Read only by FindActionData, where the phone value makes it look for an id ending in
        /// _PHONE before the plain id.
        /// </summary>
        private eTargetDevice TargetDevice;

        public calsavikColl_AllScreenData(calsavikEnumCountry Country, eTargetDevice targetdevice)
        {
            mCountry = Country;
            TargetDevice = targetdevice;
        }

        #region "Properties"
        /// <summary>
        /// The setter replaces the list outright. A list assigned here must already be sorted with
        /// CompareInputFieldsCollection for FindInputFieldCollectionData's binary search, and
        /// CreateInputFields filters it by collection id.
        /// </summary>
        public List<calsavikCS_InputFieldCollectionData> InputFieldCollectionData
        {
            get { return mInputFieldCollectionData; }
            set { mInputFieldCollectionData = value; }
        }

        /// <summary>
        /// A list assigned here must be sorted with CompareActions, because FindActionData
        /// binary-searches it with that comparer.
        /// </summary>
        public List<calsavikCS_Actions> ActionsData
        {
            get { return mActionsData; }
            set { mActionsData = value; }
        }


        public List<calsavikCS_InputFieldCalcData> InputFieldCalcData
        {
            get { return mInputFieldCalcData; }
            set { mInputFieldCalcData = value; }
        }

        /// <summary>
        /// A replacement list must be sorted with CompareInputFields, since FindInputFieldData
        /// binary-searches it and every field build goes through that lookup.
        /// </summary>
        public List<calsavikCS_InputFieldsData> InputFieldsData
        {
            get { return mInputFieldsData; }
            set { mInputFieldsData = value; }
        }

        public List<calsavikCS_MenusData> MenuData
        {
            get { return mMenuData; }
            set { mMenuData = value; }
        }

        /// <summary>
        /// Holds only screens that passed the system and Windows filter in PopulateScreens.
        /// FindScreenData and GetMenuData read this list.
        /// </summary>
        public List<calsavikCS_ScreensData> ScreensData
        {
            get { return mScreensData; }
            set { mScreensData = value; }
        }
        #endregion

        /// <summary>
        /// Fills the lists in a fixed order and stops at the first step that reports false. Every
        /// Populate method here returns true or throws, so the result is true or an exception. The
        /// lists are not cleared first, so a second call appends a second copy of every record,
        /// with screens filtered by the ForSystem passed to that call.
        /// </summary>
        public bool LoadData(calsavikEnumSystems ForSystem)
        {
            try
            {
                if (PopulateScreens(ForSystem) == false)
                {
                    return false;
                }

                if (PopulateInputFieldsCollection() == false)
                {
                    return false;
                }

                if (PupulateInputFields() == false)
                {
                    return false;
                }

                if (PopulateActions() == false)
                {
                    return false;
                }

                if (PopulateInputFieldCalc() == false)
                {
                    return false;
                }

                if (PopulateMenus() == false)
                {
                    return false;
                }
                return true;
            }
            catch (calsavikSCR_Exception skr)
            {
                // A calsavikSCR_Exception from any step is rethrown with this method's name added
                // to its trace. Any other exception is wrapped in a new calsavikSCR_Exception, so
                // callers see only that type.
                throw skr.AddTrace("ReadData");
            }
            catch (System.Exception ex)
            {
                calsavikSCR_Exception ze = new calsavikSCR_Exception(ex, "ReadData");
                throw ze;
            }
        }

        /// <summary>
        /// Streams dsMenus.xml and keeps only Menu records whose Country names mCountry. Country is
        /// parsed with Enum.Parse ignoring case, so "australia" matches Australia, while a value
        /// that is not an enum name throws and aborts the load.
        /// </summary>
        private bool PopulateMenus()
        {
            try
            {
                calsavikCS_MenusData drMenus = null;
                System.IO.Stream s = calsavikSCR_General.GetResourceStream(this, "dsMenus.xml");

                System.Xml.XmlReader reader;

                // Not reset when a new Menu starts, so a Menu without its own Country element is
                // judged by the last Country read. An empty value at the first Menu end makes
                // Enum.Parse throw.
                string inCountry = "";


                reader = XmlReader.Create(s);
                // Each record follows the same pattern as the other Populate methods. The Menu
                // start tag creates a fresh record, and the matching end tag (Name still Menu,
                // IsStartElement false) closes it. Any child element in between is read by
                // ReadInnerXML into the current record, which also moves the reader past that
                // child.
                while (reader.Read())
                {
                    if (reader.Name == "Menu" && reader.IsStartElement())
                    {
                        drMenus = new calsavikCS_MenusData();
                    }
                    // The record is added at the end tag rather than the start tag, so all child
                    // values are set before the country test runs.
                    if ((reader.Name == "Menu" && reader.IsStartElement() == false))
                    {
                        if (((calsavikEnumCountry)System.Enum.Parse(typeof(calsavikEnumCountry), inCountry, true)) == mCountry)
                        {
                            mMenuData.Add(drMenus);
                        }
                    }
                    // Child elements not listed here are skipped, and Menu itself falls through
                    // the switch.
                    switch (reader.Name)
                    {
                        case "Country":
                            inCountry = ReadInnerXML(reader);
                            break;
                        case "token":
                            drMenus.Token = ReadInnerXML(reader);
                            break;
                        case "LinkTxt":
                            drMenus.LinkText = ReadInnerXML(reader);
                            break;
                        case "menutext":
                            drMenus.menutext = ReadInnerXML(reader);
                            break;
                        case "weblink":
                            drMenus.weblink = ReadInnerXML(reader);
                            break;
                    }
                }
            }
            catch (calsavikSCR_Exception skr)
            {
                throw skr.AddTrace("PopulateMenus");
            }
            catch (System.Exception ex)
            {
                calsavikSCR_Exception ze = new calsavikSCR_Exception(ex, "PopulateMenus");
                throw ze;
            }

            return true;


        }

        /// <summary>
        /// Loads every InputFieldCalculator record from dsInputFieldCalc.xml with no country or
        /// system filter. FindCalcData searches this list linearly, so it is left in file order.
        /// </summary>
        private bool PopulateInputFieldCalc()
        {
            try
            {
                calsavikCS_InputFieldCalcData drInputFieldCalc = null;
                System.Xml.XmlReader reader = XmlReader.Create(calsavikSCR_General.GetResourceStream(this, "dsInputFieldCalc.xml"));
                while (reader.Read())
                {
                    if (reader.Name == "InputFieldCalculator" && reader.IsStartElement())
                    {
                        drInputFieldCalc = new calsavikCS_InputFieldCalcData();
                    }
                    if ((reader.Name == "InputFieldCalculator" && reader.IsStartElement() == false))
                    {
                        mInputFieldCalcData.Add(drInputFieldCalc);
                    }
                    switch (reader.Name)
                    {
                        case "InputFieldCalculatorID":
                            drInputFieldCalc.InputFieldCalculatorID = ReadInnerXML(reader);
                            break;
                        case "Caption":
                            drInputFieldCalc.Caption = ReadInnerXML(reader);
                            break;
                        case "InputFieldCollectionID":
                            drInputFieldCalc.InputFieldCollectionID = ReadInnerXML(reader);
                            break;
                        case "Buttons":
                            // Buttons stays a single string here; CreateInputFieldCalculator
                            // splits it on DELIM_OPT.
                            drInputFieldCalc.Buttons = ReadInnerXML(reader);
                            break;
                    }
                }
            }
            catch (calsavikSCR_Exception skr)
            {
                throw skr.AddTrace("PopulateInputFieldCalc");
            }
            catch (System.Exception ex)
            {
                calsavikSCR_Exception ze = new calsavikSCR_Exception(ex, "PopulateInputFieldCalc");
                throw ze;
            }

            return true;
        }

        /// <summary>
        /// Loads Action records from dsActions.xml, then sorts them for the binary search in
        /// FindActionData.
        /// </summary>
        private bool PopulateActions()
        {
            try
            {
                calsavikCS_Actions drActions = null;
                System.Xml.XmlReader reader = XmlReader.Create(calsavikSCR_General.GetResourceStream(this, "dsActions.xml"));
                while (reader.Read())
                {
                    if (reader.Name == "Action" && reader.IsStartElement())
                    {
                        drActions = new calsavikCS_Actions();
                    }
                    if (reader.Name == "Action" && reader.IsStartElement() == false)
                    {
                        mActionsData.Add(drActions);
                    }
                    switch (reader.Name)
                    {
                        case "ActionID":
                            drActions.ActionID = ReadInnerXML(reader);
                            break;
                        case "Caption":
                            drActions.Caption = ReadInnerXML(reader);
                            break;
                        case "ImageFilePaths":
                            // Paths are lower-cased at load, so every image path handed to
                            // calsavikSCR_DisplayAction is lower case. For example, "Img/Save.PNG"
                            // becomes "img/save.png".
                            drActions.ImageFilePaths = ReadInnerXML(reader).ToLower();
                            break;
                        case "ChildActionsID":
                            drActions.ChildActionsID = ReadInnerXML(reader);
                            break;
                        case "InputFieldCalculatorID":
                            drActions.InputFieldCalculatorID = ReadInnerXML(reader);
                            break;
                    }
                }


                // The sort must come after loading and must use the same CompareActions comparer
                // that FindActionData passes to BinarySearch. Without it the search can miss ids
                // that exist.
                mActionsData.Sort(new CompareActions());
            }
            catch (calsavikSCR_Exception skr)
            {
                throw skr.AddTrace("PopulateActions");
            }
            catch (System.Exception ex)
            {
                calsavikSCR_Exception ze = new calsavikSCR_Exception(ex, "PopulateActions");
                throw ze;
            }

            return true;
        }

        /// <summary>
        /// Loads InputField records from dsInputFields.xml. String fields keep their raw text,
        /// including @(...)@ placeholders, which are resolved only when a field object is built.
        /// </summary>
        private bool PupulateInputFields()
        {
            try
            {
                calsavikCS_InputFieldsData drInputField = null;
                System.Xml.XmlReader reader = XmlReader.Create(calsavikSCR_General.GetResourceStream(this, "dsInputFields.xml"));
                while (reader.Read())
                {
                    if (reader.Name == "InputField" && reader.IsStartElement())
                    {
                        drInputField = new calsavikCS_InputFieldsData();
                    }
                    if ((reader.Name == "InputField" && reader.IsStartElement() == false))
                    {
                        mInputFieldsData.Add(drInputField);
                    }
                    // Declared inside the loop and reused by the typed cases below.
                    string readvalue;
                    int inrv;
                    bool boolrv;

                    switch (reader.Name)
                    {
                        case "InputFieldID":
                            drInputField.InputFieldID = ReadInnerXML(reader);
                            break;
                        case "Caption":
                            drInputField.Caption = ReadInnerXML(reader);
                            break;
                        case "ControlType":
                            drInputField.ControlType = ReadInnerXML(reader);
                            break;
                        case "DefaultState":
                            drInputField.DefaultState = ReadInnerXML(reader);
                            break;
                        case "ControlOptions":
                            drInputField.ControlOptions = ReadInnerXML(reader);
                            break;
                        case "AllowNull":
                            drInputField.AllowNull = ReadInnerXML(reader);
                            break;
                        case "SelectionOptions":
                            drInputField.SelectionOptions = ReadInnerXML(reader);
                            break;
                        case "SelectionValues":
                            drInputField.SelectionValues = ReadInnerXML(reader);
                            break;
                        case "FocusActionID":
                            drInputField.FocusActionID = ReadInnerXML(reader);
                            break;
                        case "ValueChangedActionID":
                            drInputField.ValueChangedActionId = ReadInnerXML(reader);
                            break;
                        case "ChildInputsCollectionID":
                            drInputField.ChildInputsCollectionID = ReadInnerXML(reader);
                            break;
                        case "Token":
                            drInputField.Token = ReadInnerXML(reader);
                            break;
                        case "VisibleOnReport":
                            readvalue = ReadInnerXML(reader);
                            // TryParse gives false for any text other than true or false in any
                            // case. A missing or malformed VisibleOnReport therefore means not
                            // visible, rather than an error.
                            bool.TryParse(readvalue, out boolrv);
                            drInputField.VisibleOnReport = boolrv;
                            break;
                        case "ReportCaption":
                            drInputField.ReportCaption = ReadInnerXML(reader);
                            break;
                        case "ValueFormatString":
                            drInputField.ValueFormatString = ReadInnerXML(reader);
                            break;
                        case "WidthRatio":
                            readvalue = ReadInnerXML(reader);
                            // A non-numeric or empty WidthRatio becomes 0 without an error: "3"
                            // gives 3, "wide" gives 0.
                            int.TryParse(readvalue, out inrv);
                            drInputField.WidthRatio = inrv;
                            break;
                        case "ALTID":
                            readvalue = ReadInnerXML(reader);                     
                            drInputField.AltId = readvalue;
                            break;
                    }
                }

                // Sorted with CompareInputFields so FindInputFieldData's binary search works;
                // CreateInputFields depends on that lookup for every field.
                mInputFieldsData.Sort(new CompareInputFields());

                return true;
            }
            catch (calsavikSCR_Exception skr)
            {
                throw skr.AddTrace("PupulateInputFields");
            }
            catch (System.Exception ex)
            {
                calsavikSCR_Exception ze = new calsavikSCR_Exception(ex, "PupulateInputFields");
                throw ze;
            }
        }

        /// <summary>
        /// Loads Screen records from dsScreens.xml. A screen is kept only if its ForSystem list
        /// contains the requested system and the last ForOS value read contained WIN. Unlike the
        /// menu and field loaders, the boolean and Sequence values use Parse, so bad text throws
        /// and stops the whole load.
        /// </summary>
        private bool PopulateScreens(calsavikEnumSystems ForSystem)
        {
            calsavikCS_ScreensData drScreens = null;
            try
            {
                string readvalue;
                // Set only by ForOS elements and never reset when a new Screen begins. A screen
                // without its own ForOS inherits the previous screen's result, and screens read
                // before any ForOS are dropped.
                bool OSIsWindows = false;

                System.Xml.XmlReader reader = XmlReader.Create(calsavikSCR_General.GetResourceStream(this, "dsScreens.xml"));
                while (reader.Read())
                {

                    if (reader.Name == "Screen" && reader.IsStartElement())
                    {
                        drScreens = new calsavikCS_ScreensData();
                    }
                    // Example: with ForSystem DESIGNIT_MOBILE, a screen whose ForSystem text is
                    // "DIT,PHN" and whose ForOS is "WIN,IOS" is kept. The same screen with ForOS
                    // "IOS" is not.
                    if ((reader.Name == "Screen" && reader.IsStartElement() == false && drScreens.ForSystem.Contains(ForSystem) && OSIsWindows))
                    {
                        mScreensData.Add(drScreens);
                    }
                    switch (reader.Name)
                    {
                        case "ScreenID":
                            drScreens.ScreenId = ReadInnerXML(reader);
                            break;
                        case "InputFieldCollectionID":
                            drScreens.InputFieldCollection = ReadInnerXML(reader);
                            break;
                        case "Caption":
                            drScreens.Caption = ReadInnerXML(reader);
                            break;
                        case "MenuCaption":
                            drScreens.MenuCaption = ReadInnerXML(reader);
                            break;
                        case "PhoneCaption":
                            drScreens.PhoneCaption = ReadInnerXML(reader);
                            break;
                        case "ParentMenu":
                            drScreens.ParentMenu = ReadInnerXML(reader);
                            break;
                        case "Sequence":
                            readvalue = ReadInnerXML(reader);
                            // double.Parse uses the current culture, so the text must match its
                            // decimal separator. GetMenuData orders screens by this value.
                            drScreens.Sequence = double.Parse(readvalue);
                            break;
                        case "DefaultActionID":
                            drScreens.DefaultActionID = ReadInnerXML(reader);
                            break;
                        case "PostCalcActionID":
                            drScreens.PostCalcActionID = ReadInnerXML(reader);
                            break;
                        case "EnableDeadLoad":
                            readvalue = ReadInnerXML(reader);
                            // bool.Parse accepts only true or false in any case and throws on an
                            // empty element. Each Enable flag, like Config2 below, must be filled
                            // in whenever it appears.
                            drScreens.EnableDeadLoad = bool.Parse(readvalue);
                            break;
                        case "EnableLiveload":
                            readvalue = ReadInnerXML(reader);
                            drScreens.EnableLiveload = bool.Parse(readvalue);
                            break;
                        case "EnableMaxSpan":
                            readvalue = ReadInnerXML(reader);
                            drScreens.EnableMaxSpan = bool.Parse(readvalue);
                            break;
                        case "EnableRigidityRatio":
                            readvalue = ReadInnerXML(reader);
                            drScreens.EnableRigidityRatio = bool.Parse(readvalue);
                            break;
                        case "EnableCapacityRatio":
                            readvalue = ReadInnerXML(reader);
                            drScreens.EnableCapacityRatio = bool.Parse(readvalue);
                            break;
                        case "EnableWind":
                            readvalue = ReadInnerXML(reader);
                            drScreens.EnableWind = bool.Parse(readvalue);
                            break;
                        case "EnableSnow":
                            readvalue = ReadInnerXML(reader);
                            drScreens.EnableSnow = bool.Parse(readvalue);
                            break;
                        case "OutputOptions":
                            drScreens.OutputOptions = ReadInnerXML(reader);
                            break;
                        case "MemberCode":
                            drScreens.MemberCode = ReadInnerXML(reader);
                            break;
                        case "Links":
                            drScreens.Links = ReadInnerXML(reader);
                            break;
                        case "EnableWall":
                            readvalue = ReadInnerXML(reader);
                            drScreens.EnableWall = bool.Parse(readvalue);
                            break;
                        case "TopMenu":
                            drScreens.TopMenu = ReadInnerXML(reader);
                            break;
                        case "ProductList":
                            drScreens.ProdList = ReadInnerXML(reader);
                            break;
                        case "SelectedMemberOptions":
                            drScreens.MemberSelectedOptions = ReadInnerXML(reader);
                            break;
                        case "Config2":
                            readvalue = ReadInnerXML(reader);
                            drScreens.Config2 = bool.Parse(readvalue);
                            break;
                        case "ForSystem":
                            readvalue = ReadInnerXML(reader);
                            // Codes are matched exactly after splitting on commas. "DIT,TAB" adds
                            // DESIGNIT and DESIGNIT_TABLET, while "DIT, TAB" fails on " TAB" and
                            // throws.
                            string[] systems = readvalue.Split(',');
                            for (int i = 0; i < systems.Length; i++)
                            {
                                switch (systems[i])
                                {
                                    case "DIT":
                                        drScreens.ForSystem.Add(calsavikEnumSystems.DESIGNIT);
                                        break;
                                    case "DCF":
                                        drScreens.ForSystem.Add(calsavikEnumSystems.DESIGNIT_COMMERCIAL);
                                        break;
                                    case "PHN":
                                        drScreens.ForSystem.Add(calsavikEnumSystems.DESIGNIT_MOBILE);
                                        break;
                                    case "TAB":
                                        drScreens.ForSystem.Add(calsavikEnumSystems.DESIGNIT_TABLET);
                                        break;
                                    default :
                                        // An unknown code throws rather than being ignored, which
                                        // aborts LoadData.
                                        throw new calsavikSCR_Exception("System does not exist!" + systems[i], "PopulateScreens");
                                }
                            }
                            break;
                        case "LimitId":
                            drScreens.LimitId = ReadInnerXML(reader);
                            break;
                        case "AlternateCalcCaption":
                            drScreens.AltCalcCaption = ReadInnerXML(reader);
                            break;
                        case "ForOS":
                            readvalue = ReadInnerXML(reader);
                            // Any ForOS text containing the substring WIN counts, so "WIN" and
                            // "WINDOWS" both pass; the test is case-sensitive.
                            OSIsWindows = false;
                            if (readvalue.Contains("WIN"))
                            {
                                OSIsWindows = true;
                            }
                            break;
                    }
                }

                return true;

            }
            catch (calsavikSCR_Exception skr)
            {
                throw skr.AddTrace("PopulateMenus");
            }
            catch (System.Exception ex)
            {
                calsavikSCR_Exception ze = new calsavikSCR_Exception(ex, "PopulateMenus");
                throw ze;
            }
        }

        /// <summary>
        /// Loads InputFieldCollection rows from dsInputFieldCollections.xml. Each row ties one
        /// input field to a collection, with optional per-collection overrides, so one collection
        /// id can appear on several rows.
        /// </summary>
        private bool PopulateInputFieldsCollection()
        {
            try
            {
                string readvalue;

                calsavikCS_InputFieldCollectionData drInputFieldCollection = null;
                System.Xml.XmlReader reader = XmlReader.Create(calsavikSCR_General.GetResourceStream(this, "dsInputFieldCollections.xml"));
                while (reader.Read())
                {
                    if (reader.Name == "InputFieldCollection" && reader.IsStartElement())
                    {
                        drInputFieldCollection = new calsavikCS_InputFieldCollectionData();
                    }
                    if ((reader.Name == "InputFieldCollection" && reader.IsStartElement() == false))
                    {
                        mInputFieldCollectionData.Add(drInputFieldCollection);
                    }

                    switch (reader.Name)
                    {
                        case "InputFieldCollectionID":
                            drInputFieldCollection.InputFieldCollectionID = ReadInnerXML(reader);
                            break;
                        case "InputFieldID":
                            drInputFieldCollection.InputFieldId = ReadInnerXML(reader);
                            break;
                        case "Sequence":
                            // Sequence is kept as a string, so CreateInputFields orders rows by
                            // string comparison: "10" sorts before "2".
                            drInputFieldCollection.Sequence = ReadInnerXML(reader);
                            break;
                        case "ReportSequence":
                            drInputFieldCollection.ReportSequence = ReadInnerXML(reader);
                            break;
                        case "DefaultStateOverride":
                            drInputFieldCollection.DefaultStateOverride = ReadInnerXML(reader);
                            break;
                        case "ControlOptionsOverride":
                            drInputFieldCollection.ControlOptionsOverride = ReadInnerXML(reader);
                            break;
                        case "SelectionOptionsOverride":
                            drInputFieldCollection.SelectionOptionsOverride = ReadInnerXML(reader);
                            break;
                        case "SelectionValuesOverride":
                            drInputFieldCollection.SelectionValuesOverride = ReadInnerXML(reader);
                            break;
                        case "FocusActionIDOverride":
                            drInputFieldCollection.FocusActionIDOverride = ReadInnerXML(reader);
                            break;
                        case "ValueChangedActionIDOverride":
                            drInputFieldCollection.ValueChangedActionIDOverride = ReadInnerXML(reader);
                            break;
                        case "AllowNullOverride":
                            drInputFieldCollection.AllowNullOverride = ReadInnerXML(reader);
                            break;
                        case "CaptionOverride":
                            drInputFieldCollection.CaptionOverride = ReadInnerXML(reader);
                            break;
                        case "InputFieldNameOverride":
                            drInputFieldCollection.InputFieldNameOverride = ReadInnerXML(reader);
                            break;
                        case "ForCountry":
                            drInputFieldCollection.ForCountry = ReadInnerXML(reader);
                            break;
                        case "TblMulti":
                            readvalue = ReadInnerXML(reader);
                            // bool.Parse throws on anything but true or false, so an empty
                            // TblMulti aborts the load.
                            drInputFieldCollection.IsTableMultiOveride = bool.Parse(readvalue);
                            break;
                    }
                }

                // Sorted with CompareInputFieldsCollection for FindInputFieldCollectionData's
                // binary search. CreateInputFields does its own filter and Sequence sort instead.
                mInputFieldCollectionData.Sort(new CompareInputFieldsCollection());

                return true;

            }
            catch (calsavikSCR_Exception skr)
            {
                throw skr.AddTrace("PopulateMenus");
            }
            catch (System.Exception ex)
            {
                calsavikSCR_Exception ze = new calsavikSCR_Exception(ex, "PopulateMenus");
                throw ze;
            }
        }

        /// <summary>
        /// ReadInnerXml returns the element's content as markup, so an ampersand arrives escaped as
        /// &amp;amp; and is turned into a doubled ampersand: "Nuts &amp;amp; Bolts" becomes "Nuts
        /// &amp;&amp; Bolts". Other entities stay escaped. The call also advances the reader past
        /// the element's end tag, so the callers' loops do not meet the end tags of the child
        /// elements they read.
        /// </summary>
        string ReadInnerXML(System.Xml.XmlReader reader)
        {
            return reader.ReadInnerXml().Trim().Replace("&amp;","&&");
        }


        /// <summary>
        /// Builds a three-level tree from the loaded screens: an unnamed root, top menus named by
        /// TopMenu, parent menus named by ParentMenu, and under each parent a menu item holding the
        /// screen's menu caption and id. Web links from the menu records are then attached to the
        /// root or to matching top menus.
        /// </summary>
        public calsavikSCRColl_Menu GetMenuData()
        {
            try
            {
                calsavikSCRColl_Menu Menus = new calsavikSCRColl_Menu("");

                calsavikSCRColl_Menu topmenu=null;
                // A copy is sorted so mScreensData keeps its file order. Ordering by the numeric
                // Sequence makes the items within each menu, and the order in which menus are
                // first created, follow Sequence (1.5 comes before 2).
                var temp = mScreensData.ToList();
                temp.Sort((x, y) => x.Sequence.CompareTo(y.Sequence));
                foreach (calsavikCS_ScreensData row in temp)
                {
                    string tMenuName = row.TopMenu;
                    string sMenuName = row.ParentMenu;
                    string sScreenID = row.ScreenId;
                    string sMenuCaption = row.MenuCaption;                    
                    // Screens lacking a menu caption, top menu or parent menu are left out of the
                    // tree but can still be created by id.
                    if (sMenuCaption != "" & tMenuName != "" & sMenuName != "")
                    {
                        // Reuses an existing top menu with this name so several screens share one
                        // branch. When MenuByName returns null, a new menu is created and
                        // appended.
                        topmenu = Menus.MenuByName(tMenuName);
                        if (topmenu == null)
                        {
                            topmenu = new calsavikSCRColl_Menu(tMenuName);
                            Menus.SubMenu.Add(topmenu);
                        }
                        calsavikSCRColl_Menu sm = topmenu.MenuByName(sMenuName);
                        if (sm == null)
                        {
                            sm = new calsavikSCRColl_Menu(sMenuName);
                            topmenu.SubMenu.Add(sm);
                        }

                        calsavikSCR_MenuItem Mnu = new calsavikSCR_MenuItem(sMenuCaption, sScreenID);
                        sm.MenuItems.Add(Mnu);
                    }
                }
                foreach (calsavikCS_MenusData mrow in mMenuData)
                {
                    string mfMenuName = mrow.menutext;
                    // Tokens COMMON or CALSAVIK, in any case, put the link on the root menu. Any
                    // other token, including null, goes to each top menu whose text matches
                    // menutext ignoring case.
                    if (mrow.Token != null && (mrow.Token.ToUpper() == "COMMON" | mrow.Token.ToUpper() == "CALSAVIK"))
                    {
                        Menus.WebLinks.Add(new galriTia.calsavikSCRColl_Menu.calsavikSCR_WebLinks(mrow.LinkText, mrow.weblink, mrow.Token));
                    }
                    else
                    {
                        foreach (calsavikSCRColl_Menu mtrow in Menus.SubMenu)
                        {
                            if (mtrow.MenuText.ToUpper() == mfMenuName.ToUpper())
                            {
                                // An empty weblink still adds an entry to each matching top menu,
                                // with empty text, link and token.
                                if (mrow.weblink == "")
                                {
                                    mtrow.WebLinks.Add(new calsavikSCRColl_Menu.calsavikSCR_WebLinks("", "", ""));
                                }
                                else
                                {
                                    mtrow.WebLinks.Add(new calsavikSCRColl_Menu.calsavikSCR_WebLinks(mrow.LinkText, mrow.weblink, mrow.Token));
                                }
                            }

                        }
                    }
                }

                return Menus;
            }
            catch (System.Exception skr)
            {
                // Every exception, including calsavikSCR_Exception, is wrapped in a new one naming
                // GetMenuData; the Create methods below follow the same pattern.
                throw new calsavikSCR_Exception(skr, "GetMenuData");
            }
        }


        /// <summary>
        /// Builds a full screen for a loaded screen id. Its input fields come from the screen's
        /// InputFieldCollection, and its flags and captions are copied from the screen record. An
        /// id not in mScreensData leaves drScreen null, and the resulting exception comes back
        /// wrapped in calsavikSCR_Exception.
        /// </summary>
        public calsavikSCR_Screen CreateScreenObject(string sScreenID, Dictionary<string, string> AncillaryProducts, calsavikCS_Analysis inAnalysis, calsavikCS_SnowLoad inSnowLoad)
        {
            try
            {
                // Stored in the field first because GetAncillaryProductsForSpec reads it from
                // there. It stays in place after this call returns.
                mAncillaryProducts = AncillaryProducts;                                   
                calsavikCS_ScreensData drScreen = FindScreenData(sScreenID);

                List<calsavikSCR_InputField> col = CreateInputFields(Convert.ToString(drScreen.InputFieldCollection),false);
                string DefAction = drScreen.DefaultActionID;
                string PostCalcActionID = drScreen.PostCalcActionID;

                calsavikSCR_Screen o = new calsavikSCR_Screen(mCountry,sScreenID, drScreen.Caption, col, drScreen.MenuCaption, drScreen.ParentMenu, DefAction, PostCalcActionID, drScreen.EnableDeadLoad, drScreen.EnableLiveload, drScreen.EnableMaxSpan, drScreen.EnableRigidityRatio, drScreen.EnableCapacityRatio, drScreen.EnableWind, drScreen.EnableSnow, drScreen.EnableWall, drScreen.OutputOptions, drScreen.MemberCode, drScreen.Links, drScreen.TopMenu, drScreen.ProdList, drScreen.MemberSelectedOptions, drScreen.Config2,drScreen.LimitId,drScreen.AltCalcCaption,drScreen.PhoneCaption);
                // Analysis and SnowLoad are assigned before ChangeProductCombo and
                // IndividualScreenInitialise are called, and AncillaryProducts is set between
                // those two calls.
                o.Analysis = inAnalysis;
                o.SnowLoad = inSnowLoad;
                o.ChangeProductCombo();
                o.AncillaryProducts = GetAncillaryProductsForSpec(inAnalysis);
                o.IndividualScreenInitialise();
                
                return o;
            }
            catch (System.Exception skr)
            {
                throw new calsavikSCR_Exception(skr, "CreateScreenObject");
            }
        }

        /// <summary>
        /// Keeps only the stored products whose key resolves in the analysis product collection, by
        /// id or description, to a product with AllowSpecification set. For example, from {P1, P2}
        /// where only P1 is found and allows specification, the result holds P1 alone. inAnalysis
        /// must not be null here.
        /// </summary>
        private Dictionary<string, string> GetAncillaryProductsForSpec(calsavikCS_Analysis inAnalysis)
        {
            var result = new Dictionary<string, string>();

            foreach (var prod in mAncillaryProducts)
            {
                var found = inAnalysis.ProductCollection.ItemByIDorDescription(prod.Key, true);
                if (found != null && found.AllowSpecification)
                    result.Add(prod.Key, prod.Value);              
            }

            return result;
        }

        /// <summary>
        /// A lighter variant of CreateScreenObject. It uses the short constructor with caption,
        /// fields and default action only, sets Analysis and calls ChangeProductCombo. It sets no
        /// snow load or ancillary products and does not call IndividualScreenInitialise.
        /// </summary>
        public calsavikSCR_Screen CreateScreenNoCalcObject(string sScreenID, calsavikCS_Analysis inAnalysis)
        {
            try
            {
                calsavikCS_ScreensData drScreen = FindScreenData(sScreenID);

                List<calsavikSCR_InputField> col = CreateInputFields(Convert.ToString(drScreen.InputFieldCollection), false);
                string DefAction = drScreen.DefaultActionID;

                calsavikSCR_Screen o = new calsavikSCR_Screen(mCountry,sScreenID, drScreen.Caption, col, DefAction);
                o.Analysis = inAnalysis;
                o.ChangeProductCombo();
                return o;
            }
            catch (System.Exception skr)
            {
                throw new calsavikSCR_Exception(skr, "CreateScreenNoCalcObject");
            }
        }

        /// <summary>
        /// Builds a calculator from its InputFieldCalculator record. Its fields come from the
        /// record's collection built in calculator mode, and its buttons are the Buttons text split
        /// on DELIM_OPT. An unknown id gives a null record from FindCalcData and a wrapped
        /// exception.
        /// </summary>
        public calsavikSCR_InputFieldCollection CreateInputFieldCalculator(string sCalcID)
        {
            try
            {
                calsavikCS_InputFieldCalcData drInputFieldCalc = FindCalcData(sCalcID);
                List<calsavikSCR_InputField> col = CreateInputFields(drInputFieldCalc.InputFieldCollectionID,true);
                foreach (calsavikSCR_InputField inrow in col)
                {
                    inrow.IsCalculatorInputField = true;
                }
                string[] Buttons = null;
                Buttons = drInputFieldCalc.Buttons.Split(calsavikSCR_General.DELIM_OPT);

                return new calsavikSCR_InputFieldCollection(mCountry,drInputFieldCalc.InputFieldCollectionID, drInputFieldCalc.Caption, col, null, null, Buttons,"");
            }
            catch (System.Exception skr)
            {
                throw new calsavikSCR_Exception(skr, "CreateInputFieldCalculator");
            }
        }

        /// <summary>
        /// Looks up the action through FindActionData, which applies the phone preference and
        /// throws when the id is missing, then builds the display object.
        /// </summary>
        public calsavikSCR_DisplayAction CreateActionObject(string sActionID, string ImageModifier)
        {
            calsavikCS_Actions drAction = FindActionData(sActionID);
            if (drAction == null)
            {
                throw new calsavikSCR_Exception("Cannot find action " + sActionID, "CreateActionObject");
            }
            return CreateDisplayActionObject(drAction,ImageModifier);
        }

        /// <summary>
        /// Linear search by exact InputFieldID. The first match is built outside calculator mode,
        /// with a freshly constructed collection record as the override source; no match returns
        /// null.
        /// </summary>
        public calsavikSCR_InputField FindInputField(string InputFieldID)
        {
            calsavikSCR_InputField field = null;
            foreach (calsavikCS_InputFieldsData inrow in mInputFieldsData)
            {
                if (inrow.InputFieldID == InputFieldID)
                {
                    calsavikCS_InputFieldCollectionData over = new calsavikCS_InputFieldCollectionData();
                    return CreateInputFieldObject(inrow,over,false);
                }
            }
            return field;
        }

        /// <summary>
        /// Builds the fields of a collection outside calculator mode. See CreateInputFields for the
        /// single-field fallback when the id is not a collection.
        /// </summary>
        public List<calsavikSCR_InputField> FindInputFieldCollection(string InputFldCollId)
        {
            return CreateInputFields(InputFldCollId,false);
        }

        /// <summary>
        /// Turns one input field record into a typed input field object. Every text value first
        /// passes through ConvertForCountry, and then each non-empty override from the collection
        /// row replaces the field's own value. Action id lists are split on DELIM_PIPE, a child
        /// collection is built recursively, and selection options and values are paired into a
        /// dictionary.
        /// </summary>
        calsavikSCR_InputField CreateInputFieldObject(calsavikCS_InputFieldsData drInputField, calsavikCS_InputFieldCollectionData drInputFieldOverride1, bool ForCalulator)
        {
            try
            {
                calsavikSCR_InputField obj = null;

                string[] focusActionIdOverride = null;
                string[] valueChangedActionIDOveride = null;
                List<calsavikSCR_InputField> lstChildInputs = null;

                string inputFldID = drInputField.InputFieldID;
                string altId = drInputField.AltId;
                string inputfldcaption = "";
                string inputfldcontroltype = Convert.ToString(drInputField.ControlType);
                // The child collection id may itself hold a placeholder, so it is resolved before
                // the recursive build below.
                string childinputcollectionid = ConvertForCountry(drInputField.ChildInputsCollectionID, calsavikSCR_General.DELIM_PIPE);

                string rawdefvalue = "";
                string rawcontrolopt = "";
                string rawselectVal = "";
                string rawselectVals = "";
                string rawfocusactionid = "";
                string rawvaluechnaged = "";
                bool AllowNull = false;
                bool IsTableMulti = false;

                // An empty AllowNull keeps false. Other text goes through Convert.ToBoolean, which
                // throws on anything but true or false.
                if (drInputField.AllowNull != "")
                {
                    AllowNull = Convert.ToBoolean(drInputField.AllowNull);
                }

                rawdefvalue = ConvertForCountry(drInputField.DefaultState, calsavikSCR_General.DELIM_PIPE);

                rawcontrolopt = ConvertForCountry(drInputField.ControlOptions, calsavikSCR_General.DELIM_PIPE);


                rawfocusactionid = ConvertForCountry(drInputField.FocusActionID, calsavikSCR_General.DELIM_PIPE);

                rawvaluechnaged = ConvertForCountry(drInputField.ValueChangedActionId, calsavikSCR_General.DELIM_PIPE);

                inputfldcaption = ConvertForCountry(drInputField.Caption, calsavikSCR_General.DELIM_PIPE);

                rawselectVal = ConvertForCountry(drInputField.SelectionOptions, calsavikSCR_General.DELIM_PIPE);

                rawselectVals = ConvertForCountry(drInputField.SelectionValues, calsavikSCR_General.DELIM_PIPE);


                // A null override row, as passed by the single-field fallback in
                // CreateInputFields, skips all overrides and leaves IsTableMulti false.
                if (drInputFieldOverride1 != null)
                {
                    if (drInputFieldOverride1.DefaultStateOverride != "")
                    {
                        rawdefvalue = ConvertForCountry(drInputFieldOverride1.DefaultStateOverride, calsavikSCR_General.DELIM_PIPE);
                    }

                    if (drInputFieldOverride1.ControlOptionsOverride != "")
                    {
                        rawcontrolopt = ConvertForCountry(drInputFieldOverride1.ControlOptionsOverride, calsavikSCR_General.DELIM_PIPE);
                    }


                    if (drInputFieldOverride1.SelectionOptionsOverride != "")
                    {
                        rawselectVal = ConvertForCountry(drInputFieldOverride1.SelectionOptionsOverride, calsavikSCR_General.DELIM_PIPE);
                    }

                    if (drInputFieldOverride1.SelectionValuesOverride != "")
                    {
                        rawselectVals = ConvertForCountry(drInputFieldOverride1.SelectionValuesOverride, calsavikSCR_General.DELIM_PIPE);
                    }

                    if (drInputFieldOverride1.FocusActionIDOverride != "")
                    {
                        rawfocusactionid = ConvertForCountry(drInputFieldOverride1.FocusActionIDOverride, calsavikSCR_General.DELIM_PIPE);
                    }

                    if (drInputFieldOverride1.ValueChangedActionIDOverride != "")
                    {
                        rawvaluechnaged = ConvertForCountry(drInputFieldOverride1.ValueChangedActionIDOverride.ToString(), calsavikSCR_General.DELIM_PIPE);
                    }


                    if (drInputFieldOverride1.AllowNullOverride != "")
                    {
                        AllowNull = Convert.ToBoolean(drInputFieldOverride1.AllowNullOverride);
                    }


                    if (drInputFieldOverride1.CaptionOverride != "")
                    {
                        inputfldcaption = ConvertForCountry(drInputFieldOverride1.CaptionOverride, calsavikSCR_General.DELIM_PIPE);
                    }
                    // IsTableMulti comes only from the override row, and only when the global
                    // options exist and CALSAVIKOption_RunSpanTables is on; otherwise it stays
                    // false.
                    if ((calsavikSCR_General.CHHOPTIONS != null) && (calsavikSCR_General.CHHOPTIONS.CALSAVIKOption_RunSpanTables))
                    {
                        IsTableMulti = drInputFieldOverride1.IsTableMultiOveride;
                    }
                }

                // Empty action text leaves the array null rather than a one-element array holding
                // an empty string.
                if (rawfocusactionid != "")
                {
                    focusActionIdOverride = rawfocusactionid.Split(calsavikSCR_General.DELIM_PIPE);
                }

                if (rawvaluechnaged != "")
                {
                    valueChangedActionIDOveride = rawvaluechnaged.Split(calsavikSCR_General.DELIM_PIPE);
                }

                // Children are built through CreateInputFields with the same ForCalulator value,
                // so nested fields share calculator mode.
                if (childinputcollectionid != "")
                {
                    lstChildInputs = CreateInputFields(childinputcollectionid,ForCalulator);
                }

                // Tilde is accepted as a second separator, so "Yes~No" and the
                // DELIM_PIPE-separated form give the same two options.
                rawselectVal = rawselectVal.Replace('~', calsavikSCR_General.DELIM_PIPE);
                rawselectVals = rawselectVals.Replace('~', calsavikSCR_General.DELIM_PIPE);

                Dictionary<string, string> d = new Dictionary<string, string>();
                string[] subVals = rawselectVal.Split(calsavikSCR_General.DELIM_PIPE);
                // With no values, each option maps to itself: options "A~B" give {A:A, B:B}. With
                // values, the counts must match and option i maps to value i, so options "A~B"
                // with values "1~2" give {A:1, B:2}, while values "1" throws. Empty options
                // produce a single empty key, and a repeated option makes Dictionary.Add throw.
                if (rawselectVals=="")
                {
                    for (int i = 0; i <= subVals.Length - 1; i++)
                    {
                        d.Add(subVals[i], subVals[i]);
                    }
                }
                else
                {
                    string[] subVals1 = rawselectVals.Split(calsavikSCR_General.DELIM_PIPE);
                    if (subVals.Length != subVals1.Length)
                    {
                        throw new calsavikSCR_Exception("Options and Values mismatch in InputField " + drInputField.Caption, "CreateInputFieldObject");
                    }

                    for (int i = 0; i <= subVals.Length - 1; i++)
                    {
                        d.Add(subVals[i], subVals1[i]);
                    }
                }

                // ControlType picks the class. Only OPT, CMB and CBG receive the options
                // dictionary, and VAL gets just the id, alternate id and default. Any other type
                // leaves obj null, so the WidthRatio assignment throws and the caller sees a
                // wrapped exception.
                if (drInputField.ControlType == "OPT")
                {
                    obj = new calsavikSCR_InputFieldRadioButton(inputFldID, altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs, d);
                }
                else if (drInputField.ControlType == "CMB")
                {
                    obj = new calsavikSCR_InputFieldCombo(inputFldID, altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs, d);
                }
                else if (drInputField.ControlType == "TXT")
                {
                    obj = new calsavikSCR_InputFieldTextBox(inputFldID,altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs);
                }
                else if (drInputField.ControlType == "NTXT")
                {
                    obj = new calsavikSCR_InputFieldNumericTextBox(inputFldID, altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs);
                }
                else if (drInputField.ControlType == "LBL")
                {
                    obj = new calsavikSCR_InputFieldLabel(inputFldID, altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs);
                }
                else if (drInputField.ControlType == "LBLBTN")
                {
                    obj = new calsavikSCR_InputFieldLabelAndCommand(inputFldID, altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs);
                }
                else if (drInputField.ControlType == "BTN")
                {
                    obj = new calsavikSCR_InputFieldButton(inputFldID, altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs);
                }
                else if (drInputField.ControlType == "GB")
                {
                    obj = new calsavikSCR_InputFieldGroupBox(inputFldID, altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs);
                }
                else if (drInputField.ControlType == "COLGB")
                {
                    obj = new calsavikSCR_InputFieldColumnGroup(inputFldID, altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride,valueChangedActionIDOveride, lstChildInputs);
                }
                else if (drInputField.ControlType == "CHK")
                {
                    obj = new calsavikSCR_InputFieldCheckBox(inputFldID,altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs);
                }
                else if (drInputField.ControlType == "CBG")
                {
                    obj = new calsavikSCR_InputFieldCheckBoxGroup(inputFldID, altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs, d);
                }
                else if (drInputField.ControlType == "VAL")
                {
                    obj = new calsavikSCR_InputFieldValueOnly(inputFldID, altId, rawdefvalue);
                }
                else if (drInputField.ControlType == "TBL")
                {
                    obj = new calsavikSCR_InputFieldTable(inputFldID, altId, inputfldcaption, inputfldcontroltype, rawdefvalue, rawcontrolopt, focusActionIdOverride, valueChangedActionIDOveride, lstChildInputs);
                }
                obj.WidthRatio = drInputField.WidthRatio;
                // VisibleOnReport is only ever set to true here. When the record says false, the
                // object keeps the value its constructor gave it.
                if (drInputField.VisibleOnReport)
                {
                    obj.VisibleOnReport = Convert.ToBoolean(drInputField.VisibleOnReport);
                }
                // Value is seeded from GetDefaultValue right after construction, before the
                // report, token and null settings below are applied.
                obj.Value = obj.GetDefaultValue();

                obj.ReportCaption = drInputField.ReportCaption;
                obj.ReportValueFormat = ConvertForCountry(drInputField.ValueFormatString, calsavikSCR_General.DELIM_PIPE);
                obj.Token = drInputField.Token;
                obj.AllowNull = AllowNull;
                obj.IsCalculatorInputField = ForCalulator;
                obj.IsTableMulti = IsTableMulti;

                return obj;
            }
            catch (System.Exception skr)
            {
                throw new calsavikSCR_Exception(skr, "CreateInputFieldCalculator");
            }
        }

        /// <summary>
        /// Resolves @(key)@ placeholders in a delimited string, and returns text without "@("
        /// untouched. Otherwise the text is split on chdelim, and each part holding both markers
        /// gets its key from ExtractStringKey. That key is looked up with GetString for mCountry
        /// and substituted, then the parts are rejoined with the same delimiter. inStr must not be
        /// null.
        /// </summary>
        string ConvertForCountry(string inStr, char chdelim)
        {           
            string results = "";
            
            if (inStr.Contains("@("))
            {
                string rawstr = chdelim.ToString();
                
                string[] instrs;
                if (rawstr!="" && inStr.Contains(rawstr))
                {
                    instrs = inStr.Split(chdelim);
                }
                else
                {
                    instrs = new string[1];
                    instrs[0] = inStr;
                }

                int idx = 0;
                string kystr;
                string insstr;
                string[] splittrsc;
                string[] splittrsc2;
                string custinstr;
                foreach (string instr in instrs)
                {
                    if (instr.Contains("@(") && instr.Contains(")@"))
                    {
                        kystr = calsavikSCR_General.ExtractStringKey(instr);
                        custinstr = calsavikSCR_General.GetString(mCountry,this, kystr);

                        // A looked-up value may hold a default and one alternative as
                        // default^user=alternative. The alternative is used only when the user
                        // part equals CHHOPTIONS.CALSAVIKOption_CustomUser. For example, if key K1
                        // gives "Steel^X=Timber", then "@(K1)@" becomes "Timber" when CustomUser
                        // is X and "Steel" otherwise.
                        if (custinstr.Contains("^"))
                        {
                            splittrsc = custinstr.Split('^');
                            custinstr = splittrsc[0];
                            if (splittrsc[1].Contains("="))
                            {
                                splittrsc2 = splittrsc[1].Split('=');
                                if (calsavikSCR_General.CHHOPTIONS!=null && splittrsc2[0] == calsavikSCR_General.CHHOPTIONS.CALSAVIKOption_CustomUser)
                                {
                                    custinstr = splittrsc2[1];
                                }
                            }
                        }
                        
                        // Only the exact "@(" + key + ")@" text is replaced, so the rest of the
                        // part is kept: "Size @(K1)@" becomes "Size Steel".
                        insstr = instr.Replace("@(" + kystr + ")@", custinstr);
                    }
                    else
                    {
                        insstr = instr;
                    }
                                        
                    // The delimiter is written before every part after the first. A placeholder
                    // part, the delimiter and "Fixed" therefore come back as the resolved value,
                    // the delimiter, then "Fixed".
                    if (idx>0)
                    {
                        results = results + rawstr;
                    }

                    results = results + insstr;

                    idx ++;
                }
                return results;
            }
            return inStr;
        }

        /// <summary>
        /// Converts an action record into a display action. Child action ids are split on
        /// DELIM_PIPE, or left null when empty. An InputFieldCalculatorID of NO_ACTION sets the
        /// NoAction flag instead of building anything, and any other non-empty id builds a
        /// calculator through CreateInputFieldCalculator. The lower-cased image paths are also
        /// split on DELIM_PIPE.
        /// </summary>
        calsavikSCR_DisplayAction CreateDisplayActionObject(calsavikCS_Actions dr, string ImageModifier)
        {

            string[] childActions = null;
            calsavikSCR_InputFieldCollection calculator = null;
            bool NoAction = false;

            if (dr.ChildActionsID != "")
            {
                childActions = dr.ChildActionsID.Split(calsavikSCR_General.DELIM_PIPE);
            }
            if (dr.InputFieldCalculatorID != "")
            {
                if (dr.InputFieldCalculatorID == "NO_ACTION")
                {
                    NoAction = true;
                }
                else
                {
                    calculator = CreateInputFieldCalculator(dr.InputFieldCalculatorID);
                }
                
            }

            return new calsavikSCR_DisplayAction(dr.ActionID, dr.Caption, dr.ImageFilePaths.Split(calsavikSCR_General.DELIM_PIPE), childActions, calculator, NoAction,ImageModifier);
        }

        /// <summary>
        /// Builds the fields of one collection. Rows with this collection id are taken in Sequence
        /// order (string comparison), and each row's InputFieldId is resolved for country and
        /// looked up. Rows marked for another country are skipped. When no field results, the id is
        /// treated as a single input field id instead.
        /// </summary>
        List<calsavikSCR_InputField> CreateInputFields(string sInputFieldCollectionID, bool ForCalculator)
        {
            try
            {
                calsavikCS_InputFieldsData drInputField = null;
                List<calsavikSCR_InputField> Cols = new List<calsavikSCR_InputField>();
                calsavikSCR_InputField col1 = null;
                List<calsavikCS_InputFieldCollectionData> temp;
                // The filter copies the rows, so the Sequence sort leaves the comparer order of
                // mInputFieldCollectionData intact for FindInputFieldCollectionData's binary
                // search.
                temp = mInputFieldCollectionData.Where(g => g.InputFieldCollectionID == sInputFieldCollectionID).ToList();
                temp.Sort((x, y) => x.Sequence.CompareTo(y.Sequence));
                string sdsinputfieldid;
                bool ForThis;

                foreach (calsavikCS_InputFieldCollectionData dsrow in temp)
                {
                    sdsinputfieldid = ConvertForCountry(dsrow.InputFieldId, calsavikSCR_General.DELIM_PIPE);
                    // FindInputFieldData throws when the id is unknown, so a row naming a missing
                    // field aborts the whole build rather than being skipped.
                    drInputField = FindInputFieldData(sdsinputfieldid);

                    ForThis = true;
                    // An empty ForCountry means every country. "AUS" keeps the row only for
                    // Australia and "NZ" only for NewZealand, and any other value drops it for all
                    // countries.
                    if (dsrow.ForCountry != "")
                    {
                        ForThis = false;
                        if (dsrow.ForCountry == "AUS" && mCountry==calsavikEnumCountry.Australia)
                        {
                            ForThis = true;
                        }
                        else if (dsrow.ForCountry == "NZ" && mCountry == calsavikEnumCountry.NewZealand)
                        {
                            ForThis = true;
                        }
                    }

                    if (drInputField != null & ForThis)
                    {
                        col1 = CreateInputFieldObject(drInputField, dsrow, ForCalculator);                        
                        Cols.Add(col1);
                    }
                }

                // The fallback also runs when every row was filtered out by country. Since
                // FindInputFieldData throws on a miss, an id that is neither a collection yielding
                // fields nor an input field ends in a calsavikSCR_Exception.
                if (Cols.Count == 0)
                {
                    //-- Just single control
                    drInputField = FindInputFieldData(sInputFieldCollectionID);
                    if (drInputField != null)
                    {
                        col1 = CreateInputFieldObject(drInputField,null, ForCalculator);
                        Cols.Add(col1);
                    }
                }

                return Cols;
            }
            catch (System.Exception skr)
            {
                throw new calsavikSCR_Exception(skr, "CreateInputFields");
            }
        }

        /// <summary>
        /// Linear search in load order; returns the first screen with this id, or null.
        /// </summary>
        calsavikCS_ScreensData FindScreenData(string ScreenID)
        {
            foreach (calsavikCS_ScreensData dr in mScreensData)
            {
                if (dr.ScreenId == ScreenID)
                {
                    return dr;
                }
            }
            return null;
        }

        /// <summary>
        /// For the phone target, an id without _PHONE is first tried as its phone variant: SAVE is
        /// tried as SAVE_PHONE and then as SAVE. Both tries binary-search mActionsData with
        /// CompareActions, so PopulateActions must already have sorted the list. If neither try
        /// hits, the method throws instead of returning null.
        /// </summary>
        calsavikCS_Actions FindActionData(string ActionID)
        {
            calsavikCS_Actions t = new calsavikCS_Actions();
            if (TargetDevice == eTargetDevice.phone)
            {
                if (!ActionID.Contains("_PHONE"))
                {
                    t.ActionID = ActionID + "_PHONE";
                }
                int found = mActionsData.BinarySearch(t, new CompareActions());
                if (found >= 0)
                {
                    return mActionsData[found];
                }
            }

            t = new calsavikCS_Actions();
            t.ActionID = ActionID;
            int indx = mActionsData.BinarySearch(t, new CompareActions());
            if (indx >= 0)
            {
                return mActionsData[indx];
            }            
  
            throw new calsavikSCR_Exception("Cannot find Action " + ActionID, "FindActionData");
        }

        /// <summary>
        /// Linear search in file order; returns the first record with this calculator id, or null.
        /// </summary>
        calsavikCS_InputFieldCalcData FindCalcData(string CalcID)
        {
            foreach (calsavikCS_InputFieldCalcData dr in mInputFieldCalcData)
            {
                if (dr.InputFieldCalculatorID == CalcID)
                {
                    return dr;
                }
            }
            return null;
        }

        /// <summary>
        /// Binary search with a probe record carrying only the collection id, over the list sorted
        /// in PopulateInputFieldsCollection. Throws when the search finds nothing.
        /// </summary>
        calsavikCS_InputFieldCollectionData FindInputFieldCollectionData(string InpId)
        {
            calsavikCS_InputFieldCollectionData t = new calsavikCS_InputFieldCollectionData();
            t.InputFieldCollectionID = InpId;
            int indx = mInputFieldCollectionData.BinarySearch(t,new CompareInputFieldsCollection());
            if (indx >= 0)
            {
                return mInputFieldCollectionData[indx];
            }
            
            throw new calsavikSCR_Exception("Cannot find InputFieldCollectionData " + InpId, "FindInputFieldCollectionData");
        }

        /// <summary>
        /// Binary search with a probe carrying only InputFieldID, over the list sorted by
        /// CompareInputFields in PupulateInputFields. Throws rather than returning null when
        /// nothing matches.
        /// </summary>
        calsavikCS_InputFieldsData FindInputFieldData(string InpId)
        {
            calsavikCS_InputFieldsData t = new calsavikCS_InputFieldsData();
            t.InputFieldID = InpId;
            int indx = mInputFieldsData.BinarySearch(t, new CompareInputFields());
            if (indx >= 0)
            {
                return mInputFieldsData[indx];
            }

            throw new calsavikSCR_Exception("Cannot find mInputFieldsData " + InpId, "FindInputFieldData");
        }
    }
}
