/*
 * Model of screen input fields. An abstract base holds the id, caption, string value and report
 * format. A field class adds visibility, enablement, action lists and a tree of child fields; a
 * multi-option class holds caption-to-value choices; and a value-only field holds a fixed value.
 * Value applies a .NET number format written in brackets inside the report format, and GetDCInfo
 * and GetDCInfoString build tilde-separated report descriptors. Active propagates down the tree,
 * GetInputs and the Find methods walk it depth-first, and copy constructors clone children through
 * calsavikSCR_General.CloneInputField.
 */
using System;
using System.Collections.Generic;

namespace galriTia
{
    public abstract class calsavikSCR_Input
    {
        #region "Private variables"
        protected string mID = "";
        protected string mAltID = "";
        protected string mCaption = "";
        protected string mValue = "";
        protected bool mVisibleOnReport;
        /// <summary>
        /// Null until set. ReportCaption then falls back to mCaption.
        /// </summary>
        protected string mReportCaption;
        protected string mValueFormat = "";
        /// <summary>
        /// Stored as bool text ("False" by default) and converted on each AllowNull read.
        /// Convert.ToBoolean accepts only true or false text, in any case.
        /// </summary>
        protected string mAllowNull = System.Convert.ToString(false);
        /// <summary>
        /// Null until set, and FindChildInputFieldByToken compares against it as is.
        /// </summary>
        protected string mToken;
        protected string mTag = "";
        /// <summary>
        /// When the RunSpanTables option is on, this makes Value return the stored text without
        /// number formatting.
        /// </summary>
        public bool IsTableMulti { get; set; }
        #endregion

        #region "Constructors"
        /// <summary>
        /// Subclass constructors pass their parameter name here as sAltId.
        /// </summary>
        internal calsavikSCR_Input(string sID, string sAltId, string sCaption)
        {
            mID = sID;
            mAltID = sAltId;
            mCaption = sCaption;
        }
        // copy constructor
        internal calsavikSCR_Input(calsavikSCR_Input Orig)
        {
            // Copies go through the public getters. mValue therefore receives the formatted Value,
            // and reading it may also rewrite Orig's stored value. mReportCaption receives Orig's
            // caption whenever Orig had no report caption. Tag and IsTableMulti stay at their
            // defaults in the copy.
            mID = Orig.ID;
            mAltID = Orig.AltID;
            mCaption = Orig.Caption;
            mValue = Orig.Value;
            mVisibleOnReport = Orig.VisibleOnReport;
            mReportCaption = Orig.ReportCaption;
            mValueFormat = Orig.ReportValueFormat;
            mToken = Orig.Token;
            mAllowNull = System.Convert.ToString(Orig.AllowNull);
        }
        // for export only
        internal calsavikSCR_Input()
        {

        }


        #endregion

        #region "Readonly functions"
        /// <summary>
        /// The stored value is plain text. The getter optionally reformats it as a number, using a
        /// format string found in brackets inside ReportValueFormat.
        /// </summary>
        public string Value
        {
            get
            {
                string ret = mValue;
                if ((mValueFormat != "") && (mValueFormat.Contains("[") & mValueFormat.Contains("]")))
                {
                    // work out number type from value format
                    int index = mValueFormat.IndexOf('[');
                    int endIndex = mValueFormat.IndexOf(']');
                    // The text between the first '[' and the first ']' is the numeric format. With
                    // format "# [0.00] m" and stored "3.14159", numType is "0.00" and the result
                    // is "3.14".
                    string numType = mValueFormat.Substring((index + 1), (endIndex - index - 1));
                    try
                    {
                        double d = 0;
                        // If CHHOPTIONS is null, this check throws inside the try, and the empty
                        // catch leaves the raw value.
                        if (calsavikSCR_General.CHHOPTIONS.CALSAVIKOption_RunSpanTables && this.IsTableMulti)
                        {
                            ret = mValue;
                        }
                        else
                        {
                            // double.Parse throws on non-numeric or null text. The catch below
                            // swallows that, and ret stays the raw value.
                            d = double.Parse(mValue);
                            ret = d.ToString(numType);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    // The result is written back, so reading Value changes the stored state. A
                    // later read formats the already formatted text again.
                    mValue = ret;
                }

                // Null and whitespace-only values are returned as the empty string.
                if (string.IsNullOrWhiteSpace(ret))
                {
                    ret = "";
                }
                return ret;
            }
            // Stored exactly as given; formatting waits until the next read.
            set { mValue = value; }
        }

        public string Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        public string Token
        {
            get { return mToken; }
            set { mToken = value; }
        }

        public bool VisibleOnReport
        {
            get { return mVisibleOnReport; }
            set { mVisibleOnReport = value; }
        }

        public string ReportCaption
        {
            get
            {
                if (string.IsNullOrEmpty(mReportCaption))
                {
                    return mCaption;
                }
                else
                {
                    return mReportCaption;
                }
            }
            set { mReportCaption = value; }
        }

        public string ReportValueFormat
        {
            get { return mValueFormat; }
            set
            {
                mValueFormat = value;
            }
        }

        // specifies whether the value allows nulls
        public bool AllowNull
        {
            get
            {
                return System.Convert.ToBoolean(mAllowNull);
            }
            set
            {
                mAllowNull = System.Convert.ToString(value);
            }
        }

        /// <summary>
        /// With no format, returns the replacement text, or the raw mValue when the replacement is
        /// empty. With a format, every '#' is replaced: "# mm" with value "90" gives "90 mm".
        /// mValue is read directly rather than through Value. A null replacement is not "", so it
        /// is returned as is, or it removes each '#' from the format.
        /// </summary>
        public string GetReportValueString(string sReplacementValue)
        {
            if (string.IsNullOrEmpty(mValueFormat))
            {
                if (sReplacementValue != "")
                {
                    return sReplacementValue;
                }
                else
                {
                    return mValue;
                }
            }
            else
            {
                if (sReplacementValue != "")
                {
                    return mValueFormat.Replace("#", sReplacementValue);
                }
                else
                {
                    return mValueFormat.Replace("#", mValue);
                }
            }
        }

        public string ID
        {
            get { return mID; }
        }

        /// <summary>
        /// True in this class. A subclass overriding it to false becomes a container whose children
        /// GetInputs visits instead.
        /// </summary>
        public virtual bool HasValue
        {
            get { return true; }
        }

        public string AltID
        {
            get { return mAltID; }
            set { mAltID = value; }
        }

        public string Caption
        {
            get { return mCaption; }
            set { mCaption = value; }
        }

        #endregion

        // "Readwrite functions"
        internal string SetID
        {
            // The only write route to ID, which has no setter of its own.
            set { mID = value; }
        }
    }

    public class calsavikSCR_InputField : calsavikSCR_Input
    {
        #region "Private variables"

        protected const int CONTROL_ROW_HEIGHT = 25;
        /// <summary>
        /// Comes from the third part of the default options string, or from SetDefaultValue.
        /// </summary>
        protected string mDefaultValue;
        protected List<calsavikSCR_InputField> mChildInputFields;
        protected string mInputType;
        protected string mControlOptions;
        protected string[] mFocusActions;
        protected string[] mValueChangedActions; // the actions that should get executed one the on value changed event is triggered
        protected bool mGlobalSuppressEvents;
        protected bool mVisible; // when it gets set to visible=true;
        protected bool mEnabled;
        protected int mWidthRatio = 1;
        /// <summary>
        /// Starts true. The Active setter pushes later changes down to the children.
        /// </summary>
        protected bool mActive = true;
        protected bool mIsCalculatorField;
        protected calsavikSCR_InputFieldCollection mActionCalculator;
        /// <summary>
        /// Starts as an empty list and is not copied by the copy constructor.
        /// </summary>
        public List<string> ControlResourceId { get; set; } = new List<string>();
        public string ContainerResourceId { get; set; }

        protected bool mRefreshUIValue;

        #endregion

        #region "Public functions"
        public bool RefreshUIValue
        {
            get { return mRefreshUIValue; }
            set { mRefreshUIValue = value; }
        }

        /// <summary>
        /// Set-only. Applies the flag to this field and to every descendant from
        /// ChildInputFieldsRecursive, whether active or not.
        /// </summary>
        public bool RefreshAllUIValues
        {
            set
            {
                mRefreshUIValue = value;
                foreach (calsavikSCR_InputField child in ChildInputFieldsRecursive)
                {
                    child.RefreshUIValue = value;
                }
            }
        }

        public calsavikSCR_InputFieldCollection ActionCalculator
        {
            get { return mActionCalculator; }
            set { mActionCalculator = value; }
        }

        public bool IsCalculatorInputField
        {
            get { return mIsCalculatorField; }
            set { mIsCalculatorField = value; }
        }
        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }
        public string InputType
        {
            get { return mInputType; }
        }
        /// <summary>
        /// Returns only the first action, or null when there is no array. An empty array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public virtual string FocusAction
        {
            get
            {
                if (mFocusActions != null)
                {
                    return mFocusActions[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The getter, the setter and the copy constructor all share the same array instance; none
        /// of them copies it.
        /// </summary>
        public string[] FocusActionArray
        {
            get { return mFocusActions; }
            set {

                mFocusActions = value;

            }
        }

        public string[] ValueChangedActionsArray
        {
            get { return mValueChangedActions; }
            set
            {
                mValueChangedActions = value;
            }
        }

        /// <summary>
        /// First action or null. The multi-option subclass overrides this to pick the action by the
        /// selected value.
        /// </summary>
        public virtual string ValueChangedAction
        {
            get
            {
                if (mValueChangedActions != null)
                {
                    return mValueChangedActions[0];
                }
                else
                {
                    return null;
                }
            }
        }

        public int WidthRatio
        {
            get { return mWidthRatio; }
            set { mWidthRatio = value; }
        }
        #endregion
        #region "Internal functions"

        /// <summary>
        /// Raw pipe-separated text; GetControlOptions splits it.
        /// </summary>
        internal string ControlOptions
        {
            get { return mControlOptions; }
            set { mControlOptions = value; }
        }
        #endregion

        #region "Constructor"
        /// <summary>
        /// sParameterName becomes AltID. The child list is kept by reference, and the default
        /// options are parsed last.
        /// </summary>
        internal calsavikSCR_InputField(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption)
        {
            mInputType = sInputType;
            mControlOptions = sControlOptions;
            mFocusActions = arFocusActions;
            mValueChangedActions = arValueChangedActions;
            mChildInputFields = lsChildInputFields;
            SetDefaultOptions(sDefaultOptions);
        }

        /// <summary>
        /// Values come through the getters, so mDefaultValue is whatever a subclass's
        /// GetDefaultValue returns. The action arrays are shared with Orig, while ActionCalculator
        /// and each child are cloned, giving the copy its own child tree. mwidth,
        /// ControlResourceId, ContainerResourceId and RefreshUIValue keep their defaults.
        /// </summary>
        internal calsavikSCR_InputField(calsavikSCR_InputField Orig)
            : base(Orig)
        {
            mInputType = Orig.InputType;
            mControlOptions = Orig.ControlOptions;
            mFocusActions = Orig.FocusActionArray;
            mValueChangedActions = Orig.ValueChangedActionsArray;
            mVisible = Orig.Visible;
            mEnabled = Orig.Enabled;
            mDefaultValue = Orig.GetDefaultValue();
            mWidthRatio = Orig.WidthRatio;
            mActive = Orig.Active;
            mGlobalSuppressEvents = Orig.mGlobalSuppressEvents;
            mIsCalculatorField = Orig.IsCalculatorInputField;
            if (Orig.ActionCalculator != null)
            {
                mActionCalculator = new calsavikSCR_InputFieldCollection(Orig.ActionCalculator);
            }
            if (Orig.ChildInputFields != null)
            {
                mChildInputFields = new List<calsavikSCR_InputField>();
                foreach (calsavikSCR_InputField child in Orig.ChildInputFields)
                {
                    // Each child is cloned by its concrete type. A child of a type CloneInputField
                    // does not list makes the copy throw.
                    mChildInputFields.Add(calsavikSCR_General.CloneInputField(child));
                }
            }
        }
        // for internal use only
        internal calsavikSCR_InputField()
        {
        }

        #endregion

        #region "Private functions"
        /// <summary>
        /// Parses "visible|enabled|default": "true|false|10" gives visible true, enabled false and
        /// default "10". Only the word true, in any case, counts as true. Missing parts leave their
        /// fields unchanged, and null or whitespace input changes nothing, so visible and enabled
        /// stay false.
        /// </summary>
        private void SetDefaultOptions(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                string[] arOpt = value.Split(calsavikSCR_General.DELIM_PIPE);
                mVisible = (arOpt[0].ToLower() == "true");
                if (arOpt.Length > 1)
                {
                    mEnabled = (arOpt[1].ToLower() == "true");
                }
                if (arOpt.Length > 2)
                {
                    mDefaultValue = arOpt[2];
                }
            }
        }

        /// <summary>
        /// Returns the ID, not the caption or the value.
        /// </summary>
        public override string ToString()
        {
            return mID;
        }

        #endregion

        #region "Readonly functions"
        /// <summary>
        /// The setter replaces the list by reference without cloning it.
        /// </summary>
        public List<calsavikSCR_InputField> ChildInputFields
        {
            get { return mChildInputFields; }
            set { mChildInputFields = value; }
        }

        /// <summary>
        /// Pre-order list of descendants: A with children B (which has child C) and D gives B, C,
        /// D. The field itself is excluded, inactive fields are included, and a new list is built
        /// on every read.
        /// </summary>
        public List<calsavikSCR_InputField> ChildInputFieldsRecursive
        {
            get
            {
                List<calsavikSCR_InputField> ret = new List<calsavikSCR_InputField>();
                if (HasChildInputs)
                {
                    foreach (calsavikSCR_InputField child in mChildInputFields)
                    {
                        ret.Add(child);
                        if (child.HasChildInputs)
                        {
                            ret.AddRange(child.ChildInputFieldsRecursive);
                        }
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// False for a null or an empty child list.
        /// </summary>
        public bool HasChildInputs
        {
            get
            {
                if (ChildInputFields != null && ChildInputFields.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Builds "=1~text~format~" when shown on the report and "=0~~~" otherwise. For example,
        /// ("#mm", "Span", true) gives "=1~Span~#mm~". Unlike GetDCInfo, the result starts with '='
        /// and its last slot is always empty.
        /// </summary>
        public static string GetDCInfoString(string inFormat, string inText, bool inShowInReport)
        {
            string ret = "=";
            if (inShowInReport)
            {
                ret += "1~";
                ret += inText;
                ret += "~" + inFormat + "~";
            }
            else
            {
                ret += "0~~~";
            }
            return ret;
        }

        // produces all options for checkboxes and radios that need this formatting
        public string GetDCInfo()
        {
            // Produces "1~caption~format~extra" for fields shown on the report, or "0~~~"
            // otherwise. For OPT and CHK inputs, a pipe in the report format selects one part per
            // choice; other input types pass the format through with an empty extra slot.
            string ret = "";
            int index = 0;
            string strAddFormat = "";
            string sNewValueFormat = ReportValueFormat;

            if (VisibleOnReport)
            {
                string inputType = InputType;
                switch (inputType)
                {
                    case "OPT":
                        {
                            // The cast requires every OPT field to be a
                            // calsavikSCR_InputFieldMultiOption; any other class throws
                            // InvalidCastException.
                            calsavikSCR_InputFieldMultiOption opt = (calsavikSCR_InputFieldMultiOption)this;
                            // get format from selected OPT
                            if (opt.ReportValueFormat.Contains(calsavikSCR_General.DELIM_PIPE.ToString()))
                            {
                                sNewValueFormat = "";
                                // The pipe part at the position of the matching value is used.
                                // With choices {A:"1", B:"2"}, format "x|y" and Value "2", index
                                // is 1 and the format becomes "y". The format needs a part for
                                // each choice position, and when no value matches, the format is
                                // empty.
                                foreach (KeyValuePair<string, string> kvp in opt.CaptionsAndValues)
                                {
                                    if (Value == kvp.Value)
                                    {
                                        sNewValueFormat = opt.ReportValueFormat.Split(calsavikSCR_General.DELIM_PIPE)[index];
                                    }
                                    index++;
                                }
                            }
                            break;
                        }
                    case "CHK":
                        {
                            //this includes radiobuttons and group of radiobuttons
                            if (ReportValueFormat.Contains(calsavikSCR_General.DELIM_PIPE.ToString()))
                            {
                                // A true value takes the first part and any other value the
                                // second. That part goes into the extra slot and the main format
                                // is emptied, so "Yes|No" with Value "false" gives
                                // "1~caption~~No".
                                if (Value.ToUpper() == "TRUE")
                                {
                                    strAddFormat = ReportValueFormat.Split(calsavikSCR_General.DELIM_PIPE)[0];
                                }
                                else
                                {
                                    strAddFormat = ReportValueFormat.Split(calsavikSCR_General.DELIM_PIPE)[1];
                                }
                                sNewValueFormat = "";
                            }
                            break;
                        }
                }
                ret = "1~";
                if (ReportCaption != "")
                {
                    ret += ReportCaption;
                }
                else
                {
                    ret += Caption;
                }
                ret += "~" + sNewValueFormat;
                ret += "~" + strAddFormat;
            }
            else
            {
                ret = "0~~~";
            }
            return ret;
        }

        /// <summary>
        /// Replaces the array by reference, the same as the FocusActionArray setter.
        /// </summary>
        public void SetFocusAction(string[] NewActionIds)
        {
            mFocusActions = NewActionIds;
        }

        public void SetValueChangedAction(string[] NewActionIds)
        {
            mValueChangedActions = NewActionIds;
        }

        #endregion

        #region "Subs and Functions that call other Subs and Functions"

        /// <summary>
        /// Collects value-bearing fields. A field whose HasValue is true is added and its children
        /// are not visited; a container adds its active children recursively. The field it is
        /// called on is added even when inactive, because only children are filtered on Active.
        /// </summary>
        public void GetInputs(ref List<calsavikSCR_InputField> lsInputs)
        {
            if (HasValue)
            {
                lsInputs.Add(this);
            }
            else if (HasChildInputs)
            {
                foreach (calsavikSCR_InputField child in ChildInputFields)
                {
                    if (child.Active)
                    {
                        child.GetInputs(ref lsInputs);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search below this field, excluding the field itself. It returns the first
        /// match in child order, checking each child before that child's descendants. With
        /// OnlyIfActive, an inactive match is passed over but its subtree is still searched.
        /// Returns null when nothing matches.
        /// </summary>
        public calsavikSCR_InputField FindChildInputField(string sID, bool OnlyIfActive)
        {
            calsavikSCR_InputField ret = null;
            if (ChildInputFields != null)
            {
                foreach (calsavikSCR_InputField child in ChildInputFields)
                {
                    if (child.ID == sID)
                    {
                        if (child.Active || (!OnlyIfActive))
                        {
                            return child;
                        }
                    }
                    ret = child.FindChildInputField(sID, OnlyIfActive);
                    if (ret != null)
                    {
                        return ret;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same walk, comparing Token instead of ID. A null sToken matches any child whose Token
        /// was never set, since mToken starts as null.
        /// </summary>
        public calsavikSCR_InputField FindChildInputFieldByToken(string sToken, bool OnlyIfActive)
        {
            calsavikSCR_InputField ret = null;
            if (ChildInputFields != null)
            {
                foreach (calsavikSCR_InputField child in ChildInputFields)
                {
                    if (child.Token == sToken)
                    {
                        if (child.Active || (!OnlyIfActive))
                        {
                            return child;
                        }
                    }
                    ret = child.FindChildInputFieldByToken(sToken, OnlyIfActive);
                    if (ret != null)
                    {
                        return ret;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Setting a new value cascades to every child and overrides their own states. A child that
        /// already holds the new value does not change, so the cascade stops at that child and its
        /// descendants are left as they were.
        /// </summary>
        public bool Active
        {
            get { return mActive; }
            set
            {
                if (mActive != value)
                {
                    mActive = value;
                    if (ChildInputFields != null)
                    {
                        foreach (calsavikSCR_InputField child in ChildInputFields)
                        {
                            child.Active = value;
                        }
                    }
                }
            }
        }

        // this returns the default value, but it requires screen autoupdate to pass the current value first
        // so if there is an error with autoupdates, this function may not return the default value
        public virtual string GetDefaultValue()
        {
            // Holds the options-string default unless SetDefaultValue replaced it; subclasses can
            // override this.
            return mDefaultValue;
        }

        // this allows overriding the default value before passing to GetDefaultValue
        public void SetDefaultValue(string value)
        {
            mDefaultValue = value;
        }

        /// <summary>
        /// Returns the current mVisible, which the Visible setter also changes. After any
        /// assignment, the result is no longer the constructor default.
        /// </summary>
        public bool GetDefaultVisible()
        {
            return mVisible;
        }

        /// <summary>
        /// Likewise, this reflects the latest Enabled assignment.
        /// </summary>
        public bool GetDefaultEnabled()
        {
            return mEnabled;
        }
        /// <summary>
        /// mwidth starts at -1, and no code in these classes assigns it.
        /// </summary>
        public int width
        {
            get
            {
                return mwidth;
            }
        }

        protected int mwidth = -1;

        /// <summary>
        /// Returns null when there are no control options. An empty string yields one empty
        /// element.
        /// </summary>
        internal string[] GetControlOptions()
        {
            if (mControlOptions == null)
            {
                return null;
            }
            else
            {
                return mControlOptions.Split(calsavikSCR_General.DELIM_PIPE);
            }
        }

        #endregion

    }

    public abstract class calsavikSCR_InputFieldMultiOption : calsavikSCR_InputField
    {
        #region Field
        /// <summary>
        /// Caption-keyed choices. Captions must be unique, because Dictionary.Add throws on a
        /// duplicate, while values may repeat.
        /// </summary>
        protected Dictionary<string, string> mCaptionsAndValues = new Dictionary<string, string>();
        /// <summary>
        /// Snapshot of the choices taken at construction and used by RestoreOriginalValues.
        /// </summary>
        protected Dictionary<string, string> mOrigCaptionsAndValues = new Dictionary<string, string>();
        #endregion

        #region Default

        internal calsavikSCR_InputFieldMultiOption(
                string sID
                , string sParameterName
                , string sCaption
                , string sInputType
                , string sDefaultOptions
                , string sControlOptions
                , string[] arFocusActions
                , string[] arValueChangedActions
                , List<calsavikSCR_InputField> lsChildInputFields
                , Dictionary<string, string> sSelectionOptionsAndValues
            )
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        {
            // The passed dictionary is kept by reference, so the caller's later edits show in
            // CaptionsAndValues but not in the snapshot copied below. A null dictionary throws in
            // the loop.
            mCaptionsAndValues = sSelectionOptionsAndValues;
            foreach (KeyValuePair<string, string> child in mCaptionsAndValues)
            {
                mOrigCaptionsAndValues.Add(child.Key, child.Value);
            }
        }

        internal calsavikSCR_InputFieldMultiOption(calsavikSCR_InputFieldMultiOption Orig)
            : base(Orig)
        {
            // Both dictionaries are copied, so edits on the copy never reach Orig.
            mCaptionsAndValues = new Dictionary<string, string>(Orig.CaptionsAndValues);
            mOrigCaptionsAndValues = new Dictionary<string, string>(Orig.OrigCaptionsAndValues);
        }

        /// <summary>
        /// Adds to the current choices only, not to the snapshot. A duplicate caption throws
        /// ArgumentException.
        /// </summary>
        public void AddCaptionAndValue(string caption, string value)
        {
            mCaptionsAndValues.Add(caption, value);
        }
        #endregion


        #region protected functions and Property
        /// <summary>
        /// Returns the live dictionary, so callers that change it change the choices directly.
        /// </summary>
        public Dictionary<string, string> CaptionsAndValues
        {
            get { return mCaptionsAndValues; }
        }

        public Dictionary<string, string> OrigCaptionsAndValues
        {
            get { return mOrigCaptionsAndValues; }
        }

        public void RestoreOriginalValues()
        {
            // A fresh dictionary drops added choices and detaches any dictionary passed in through
            // the constructor or SetCaptionsAndValues.
            mCaptionsAndValues = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> child in mOrigCaptionsAndValues)
            {
                mCaptionsAndValues.Add(child.Key, child.Value);
            }
        }

        public string[] GetSelectionCaptions()
        {
            // Positions follow the dictionary's enumeration order. FocusAction and
            // ValueChangedAction use the same positions to index their action arrays.
            string[] ret = new string[mCaptionsAndValues.Keys.Count];
            int i = 0;
            foreach (KeyValuePair<string, string> child in mCaptionsAndValues)
            {
                string strValue = child.Key;
                ret[i] = strValue;
                i++;
            }
            return ret;
        }

        public string[] GetSelectionValues()
        {
            string[] ret = new string[mCaptionsAndValues.Keys.Count];
            int i = 0;
            foreach (KeyValuePair<string, string> child in mCaptionsAndValues)
            {
                string strValue = child.Value;
                ret[i] = strValue;
                i++;
            }
            return ret;
        }

        // only updates the value
        public void OptionChanged(string NewCaption)
        {
            // Sets Value to the value paired with NewCaption. Captions are unique, so at most one
            // pair matches, and an unknown caption leaves Value unchanged.
            foreach (KeyValuePair<string, string> child in mCaptionsAndValues)
            {
                if (child.Key == NewCaption)
                {
                    Value = child.Value;
                }
            }
        }

        /// <summary>
        /// A single action applies to every choice. Otherwise, the action at the position of the
        /// current Value among the selection values is returned: values ["A","B","C"] with Value
        /// "B" gives the action at index 1. No match gives null, and the array needs an entry at
        /// each matched position.
        /// </summary>
        public override string FocusAction
        {
            get
            {
                string[] arValues = GetSelectionValues();
                if (mFocusActions != null)
                {
                    if ((mFocusActions.Length - 1) == 0)
                    {
                        return mFocusActions[0];
                    }
                    else
                    {
                        for (int i = 0; i <= arValues.Length - 1; i++)
                        {
                            if (Value == arValues[i])
                            {
                                return mFocusActions[i];
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Same selection rule as FocusAction, applied to the value-changed actions.
        /// </summary>
        public override string ValueChangedAction
        {
            get
            {
                string[] arValues = GetSelectionValues();
                if (mValueChangedActions != null)
                {
                    if ((mValueChangedActions.Length - 1) == 0)
                    {
                        return mValueChangedActions[0];
                    }
                    else
                    {
                        for (int i = 0; i <= arValues.Length - 1; i++)
                        {
                            if (Value == arValues[i])
                            {
                                return mValueChangedActions[i];
                            }
                        }
                    }
                }
                return null;
            }
        }

        #endregion


        #region Set Property
        /// <summary>
        /// Replaces the choices by reference without copying and without touching the snapshot.
        /// </summary>
        internal Dictionary<string, string> SetCaptionsAndValues
        {
            set { mCaptionsAndValues = value; }
        }

        internal Dictionary<string, string> SetOrigCaptionsAndValues
        {
            set { mOrigCaptionsAndValues = value; }
        }

        #endregion
    }

    /// <summary>
    /// Fixed-value field: the ID doubles as the caption, and there is no input type, no actions and
    /// no children.
    /// </summary>
    public class calsavikSCR_InputFieldValueOnly : calsavikSCR_InputField
    {
        internal calsavikSCR_InputFieldValueOnly(
                                string sID
                                , string sParameterName
                                , string sValue
                                )
            : base(sID, sParameterName, sID, null, "||", null, null, null, null)
        {
            // The "||" options left visible false, enabled false and the default empty. Here the
            // value and the default both become sValue, and the field is made active and enabled.
            mValue = sValue;
            SetDefaultValue(sValue);
            mActive = true;
            mEnabled = true;
        }

        /// <summary>
        /// Everything is copied by the base copy constructors; no state is added here.
        /// </summary>
        internal calsavikSCR_InputFieldValueOnly(calsavikSCR_InputFieldValueOnly Orig)
            : base(Orig)
        { }

    }

}
