using System.Collections.Generic;
using galriTia;

namespace calsavikDataTypes
{
    /// <summary>
    /// One Screen row of dsScreens.xml.
    /// </summary>
    public class calsavikCS_ScreensData
    {
        public string ScreenId { get; set; } = "";
        public string InputFieldCollection { get; set; } = "";
        public string Caption { get; set; } = "";
        public string MenuCaption { get; set; } = "";
        public string PhoneCaption { get; set; } = "";
        public string ParentMenu { get; set; } = "";
        /// <summary>
        /// Held as a number, unlike the string Sequence of collection rows, so no padding is needed
        /// here.
        /// </summary>
        public double Sequence { get; set; }
        public string DefaultActionID { get; set; } = "";
        public string PostCalcActionID { get; set; } = "";
        public bool EnableDeadLoad { get; set; }
        public bool EnableLiveload { get; set; }
        public bool EnableMaxSpan { get; set; }
        public bool EnableRigidityRatio { get; set; }
        public bool EnableCapacityRatio { get; set; }
        public bool EnableWind { get; set; }
        public bool EnableSnow { get; set; }
        public bool EnableWall { get; set; }
        public string OutputOptions { get; set; } = "";
        public string MemberCode { get; set; } = "";
        public string Links { get; set; } = "";
        public string TopMenu { get; set; } = "";
        public string ProdList { get; set; } = "";
        public string MemberSelectedOptions { get; set; } = "";
        public bool Config2 { get; set; }
        /// <summary>
        /// Get-only and created with the row, so it is never null. Callers fill it with Add rather
        /// than assigning a new list, and a row for no system keeps an empty list.
        /// </summary>
        public List<calsavikEnumSystems> ForSystem { get; } = new List<calsavikEnumSystems>();
        public string LimitId { get; set; } = "";
        public string AltCalcCaption { get; set; } = "";
    }

    /// <summary>
    /// One InputField row of dsInputFields.xml.
    /// </summary>
    public class calsavikCS_InputFieldsData
    {
        public string InputFieldID { get; set; } = "";
        public string AltId { get; set; } = "";
        public string Caption { get; set; } = "";
        public string ControlType { get; set; } = "";
        public string DefaultState { get; set; } = "";
        public string ControlOptions { get; set; } = "";
        public string AllowNull { get; set; } = "";
        public string SelectionOptions { get; set; } = "";
        public string SelectionValues { get; set; } = "";
        public string FocusActionID { get; set; } = "";
        public string ValueChangedActionId { get; set; } = "";
        public string ChildInputsCollectionID { get; set; } = "";
        public string Token { get; set; } = "";
        public bool VisibleOnReport { get; set; }
        public string ReportCaption { get; set; } = "";
        public string ValueFormatString { get; set; } = "";
        /// <summary>
        /// Defaults to 1 when the source row sets no value.
        /// </summary>
        public int WidthRatio { get; set; } = 1;
    }

    /// <summary>
    /// One InputFieldCollection row of dsInputFieldCollections.xml: a field placed in a collection, with its overrides.
    /// Sequence is compared as a string, so the data pads it to a fixed width.
    /// </summary>
    public class calsavikCS_InputFieldCollectionData
    {
        public string InputFieldCollectionID { get; set; } = "";
        public string InputFieldId { get; set; } = "";
        public string Sequence { get; set; } = "";
        public string ReportSequence { get; set; } = "";
        public string DefaultStateOverride { get; set; } = "";
        public string ControlOptionsOverride { get; set; } = "";
        public string SelectionOptionsOverride { get; set; } = "";
        public string SelectionValuesOverride { get; set; } = "";
        public string FocusActionIDOverride { get; set; } = "";
        public string ValueChangedActionIDOverride { get; set; } = "";
        public string AllowNullOverride { get; set; } = "";
        public string CaptionOverride { get; set; } = "";
        public string InputFieldNameOverride { get; set; } = "";
        public string ForCountry { get; set; } = "";
        public bool IsTableMultiOveride { get; set; }
    }

    /// <summary>
    /// One Action row of dsActions.xml: the help caption and images shown for a field.
    /// </summary>
    public class calsavikCS_Actions
    {
        public string ActionID { get; set; } = "";
        public string Caption { get; set; } = "";
        public string ImageFilePaths { get; set; } = "";
        public string ChildActionsID { get; set; } = "";
        public string InputFieldCalculatorID { get; set; } = "";
    }

    /// <summary>
    /// One InputFieldCalculator row of dsInputFieldCalc.xml.
    /// </summary>
    public class calsavikCS_InputFieldCalcData
    {
        public string InputFieldCalculatorID { get; set; } = "";
        public string Caption { get; set; } = "";
        public string InputFieldCollectionID { get; set; } = "";
        public string Buttons { get; set; } = "";
    }

    /// <summary>
    /// One Menu row of dsMenus.xml: a web link shown under a menu.
    /// </summary>
    public class calsavikCS_MenusData
    {
        public string Token { get; set; } = "";
        public string LinkText { get; set; } = "";
        public string menutext { get; set; } = "";
        public string weblink { get; set; } = "";
    }

    /// <summary>
    /// Orders actions by ActionID, for Sort and BinarySearch.
    /// </summary>
    public class CompareActions : IComparer<calsavikCS_Actions>
    {
        /// <summary>
        /// Ordinal, case-sensitive comparison that ignores culture. A list must be sorted with this
        /// same comparer before BinarySearch, or the search can miss rows that are present. A null
        /// row throws.
        /// </summary>
        public int Compare(calsavikCS_Actions x, calsavikCS_Actions y)
        {
            return string.CompareOrdinal(x.ActionID, y.ActionID);
        }
    }

    /// <summary>
    /// Orders input fields by InputFieldID, for Sort and BinarySearch.
    /// </summary>
    public class CompareInputFields : IComparer<calsavikCS_InputFieldsData>
    {
        public int Compare(calsavikCS_InputFieldsData x, calsavikCS_InputFieldsData y)
        {
            // Ordinal, so "abc" and "ABC" are different IDs. With duplicate IDs, BinarySearch may
            // return any one of them.
            return string.CompareOrdinal(x.InputFieldID, y.InputFieldID);
        }
    }

    /// <summary>
    /// Orders collection rows by InputFieldCollectionID, for Sort and BinarySearch.
    /// </summary>
    public class CompareInputFieldsCollection : IComparer<calsavikCS_InputFieldCollectionData>
    {
        public int Compare(calsavikCS_InputFieldCollectionData x, calsavikCS_InputFieldCollectionData y)
        {
            // Several rows share one collection ID, one per field placed in it, so BinarySearch
            // lands on any one of them. To read a whole collection, step backwards and forwards
            // from the hit while the ID still matches.
            return string.CompareOrdinal(x.InputFieldCollectionID, y.InputFieldCollectionID);
        }
    }
}
