/*
 * Defines the input field kinds built from ControlType, each a subclass of calsavikSCR_InputField.
 * Kinds with settings read them once from the control options in their constructor and keep them
 * in fields. Every kind has a copy constructor that runs the base copy and then copies its own
 * settings from the original's properties, without parsing the options again. The static GetOption
 * and GetOptionNumber on the text box are the option parsers that the other kinds call. A table
 * keeps rows of string cells, one cell per child column field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace galriTia
{
    // The input field kinds that calsavikColl_AllScreenData builds from the ControlType of dsInputFields.
    // ControlOptions is a '|' list of flags and KEY=value pairs:
    //   NUM, EDIT, MIN=x, MAX=y   numeric text boxes and combos
    //   BORDER, CANMIN, MINIMISED, HEADING=n   group boxes
    //   BUTTON=text   label and command

    public class calsavikSCR_InputFieldTextBox : calsavikSCR_InputField
    {
        /// <summary>
        /// The plain text box reads no options of its own. It also carries GetOption and
        /// GetOptionNumber, which the combo, label-and-command and group box kinds call by class
        /// name.
        /// </summary>
        internal calsavikSCR_InputFieldTextBox(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        { }

        /// <summary>
        /// There are no settings of its own to copy, so the base copy is all that runs.
        /// </summary>
        internal calsavikSCR_InputFieldTextBox(calsavikSCR_InputFieldTextBox Orig)
            : base(Orig)
        { }

        // the value of a KEY=value control option, or null when the option is not given
        internal static string GetOption(string[] arOptions, string sKey)
        {
            if (arOptions != null)
            {
                foreach (string opt in arOptions)
                {
                    string[] parts = opt.Split('=');
                    if (parts[0].Trim().ToUpper() == sKey)
                    {
                        return (parts.Length > 1) ? parts[1].Trim() : "";
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Falls back to dDefault when the option is missing, has no value, or is not an
        /// invariant-culture number. For example, "MAX=12.5" gives 12.5, but "MAX=12,5" or a bare
        /// "MAX" gives dDefault.
        /// </summary>
        internal static double GetOptionNumber(string[] arOptions, string sKey, double dDefault)
        {
            double ret;
            string s = GetOption(arOptions, sKey);
            if (s != null && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out ret))
            {
                return ret;
            }
            return dDefault;
        }
    }

    /// <summary>
    /// A text box that also keeps a numeric range read from MIN and MAX.
    /// </summary>
    public class calsavikSCR_InputFieldNumericTextBox : calsavikSCR_InputFieldTextBox
    {
        private double mMinValue;
        private double mMaxValue;

        internal calsavikSCR_InputFieldNumericTextBox(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        {
            // A missing or unreadable MIN gives 0, and MAX gives double.MaxValue. A field with
            // neither option therefore has the range 0 to double.MaxValue.
            string[] arOptions = GetControlOptions();
            mMinValue = GetOptionNumber(arOptions, "MIN", 0);
            mMaxValue = GetOptionNumber(arOptions, "MAX", double.MaxValue);
        }

        internal calsavikSCR_InputFieldNumericTextBox(calsavikSCR_InputFieldNumericTextBox Orig)
            : base(Orig)
        {
            mMinValue = Orig.MinValue;
            mMaxValue = Orig.MaxValue;
        }

        public double MinValue
        {
            get { return mMinValue; }
        }

        public double MaxValue
        {
            get { return mMaxValue; }
        }
    }

    /// <summary>
    /// A multi-option list that also reads EDIT, NUM, MIN and MAX from its control options.
    /// </summary>
    public class calsavikSCR_InputFieldCombo : calsavikSCR_InputFieldMultiOption
    {
        private bool mEditable;
        private bool mIsNumeric;
        private double mMinValue;
        private double mMaxValue;

        internal calsavikSCR_InputFieldCombo(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields, Dictionary<string, string> sSelectionOptionsAndValues)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields, sSelectionOptionsAndValues)
        {
            string[] arOptions = GetControlOptions();
            // EDIT and NUM are tested by presence only, so even "EDIT=0" turns the option on.
            mEditable = calsavikSCR_InputFieldTextBox.GetOption(arOptions, "EDIT") != null;
            mIsNumeric = calsavikSCR_InputFieldTextBox.GetOption(arOptions, "NUM") != null;
            // Uses the same range defaults as the numeric text box: 0 and double.MaxValue when MIN
            // or MAX is missing or unreadable.
            mMinValue = calsavikSCR_InputFieldTextBox.GetOptionNumber(arOptions, "MIN", 0);
            mMaxValue = calsavikSCR_InputFieldTextBox.GetOptionNumber(arOptions, "MAX", double.MaxValue);
        }

        internal calsavikSCR_InputFieldCombo(calsavikSCR_InputFieldCombo Orig)
            : base(Orig)
        {
            // Reads through the original's properties after the base copy, so the control options
            // are not parsed a second time.
            mEditable = Orig.Editable;
            mIsNumeric = Orig.IsNumeric;
            mMinValue = Orig.MinValue;
            mMaxValue = Orig.MaxValue;
        }

        // the user may type a value that is not in the list
        public bool Editable
        {
            get { return mEditable; }
        }

        // a typed value must be a number between MinValue and MaxValue
        public bool IsNumeric
        {
            get { return mIsNumeric; }
        }

        public double MinValue
        {
            get { return mMinValue; }
        }

        public double MaxValue
        {
            get { return mMaxValue; }
        }
    }

    public class calsavikSCR_InputFieldRadioButton : calsavikSCR_InputFieldMultiOption
    {
        /// <summary>
        /// Adds no settings of its own. Its options and values come from the selection dictionary
        /// passed to the multi-option base.
        /// </summary>
        internal calsavikSCR_InputFieldRadioButton(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields, Dictionary<string, string> sSelectionOptionsAndValues)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields, sSelectionOptionsAndValues)
        { }

        internal calsavikSCR_InputFieldRadioButton(calsavikSCR_InputFieldRadioButton Orig)
            : base(Orig)
        { }
    }

    // a group of check boxes; the value is the '~' list of the ticked values
    public class calsavikSCR_InputFieldCheckBoxGroup : calsavikSCR_InputFieldMultiOption
    {
        internal calsavikSCR_InputFieldCheckBoxGroup(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields, Dictionary<string, string> sSelectionOptionsAndValues)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields, sSelectionOptionsAndValues)
        { }

        internal calsavikSCR_InputFieldCheckBoxGroup(calsavikSCR_InputFieldCheckBoxGroup Orig)
            : base(Orig)
        { }
    }

    // value "true" or "false"
    public class calsavikSCR_InputFieldCheckBox : calsavikSCR_InputField
    {
        internal calsavikSCR_InputFieldCheckBox(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        { }

        internal calsavikSCR_InputFieldCheckBox(calsavikSCR_InputFieldCheckBox Orig)
            : base(Orig)
        { }
    }

    // text only: it carries no design input
    public class calsavikSCR_InputFieldLabel : calsavikSCR_InputField
    {
        internal calsavikSCR_InputFieldLabel(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        { }

        internal calsavikSCR_InputFieldLabel(calsavikSCR_InputFieldLabel Orig)
            : base(Orig)
        { }

        public override bool HasValue
        {
            get { return false; }
        }
    }

    // a caption with a button that opens an editor (spans and supports, dead loads, live loads)
    // (not derived from the label: CloneInputField tells the kinds apart with "is")
    public class calsavikSCR_InputFieldLabelAndCommand : calsavikSCR_InputField
    {
        private string mButtonText;

        internal calsavikSCR_InputFieldLabelAndCommand(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        {
            // Without a BUTTON option the button shows "...". A bare "BUTTON" with no '=' gives an
            // empty text instead, because GetOption then returns "" rather than null.
            mButtonText = calsavikSCR_InputFieldTextBox.GetOption(GetControlOptions(), "BUTTON") ?? "...";
        }

        internal calsavikSCR_InputFieldLabelAndCommand(calsavikSCR_InputFieldLabelAndCommand Orig)
            : base(Orig)
        {
            mButtonText = Orig.ButtonText;
        }

        public string ButtonText
        {
            get { return mButtonText; }
        }

        public override bool HasValue
        {
            get { return false; }
        }
    }

    /// <summary>
    /// A button field: it is shown on the screen but, like a label, reports no value.
    /// </summary>
    public class calsavikSCR_InputFieldButton : calsavikSCR_InputField
    {
        internal calsavikSCR_InputFieldButton(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        { }

        internal calsavikSCR_InputFieldButton(calsavikSCR_InputFieldButton Orig)
            : base(Orig)
        { }

        public override bool HasValue
        {
            get { return false; }
        }
    }

    // a field that holds other fields; its inputs are those of its children
    public abstract class calsavikSCR_InputFieldPanel : calsavikSCR_InputField
    {
        /// <summary>
        /// This is only stored here. No code in this file sets or clears it except through the
        /// property.
        /// </summary>
        protected bool mRebuildScreenElements;

        internal calsavikSCR_InputFieldPanel(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        { }

        internal calsavikSCR_InputFieldPanel(calsavikSCR_InputFieldPanel Orig)
            : base(Orig)
        { }

        public override bool HasValue
        {
            get { return false; }
        }

        // set when the children changed, so the screen redraws them
        public bool RebuildScreenElements
        {
            get { return mRebuildScreenElements; }
            set { mRebuildScreenElements = value; }
        }
    }

    /// <summary>
    /// A panel with drawing options read from BORDER, CANMIN, MINIMISED and HEADING.
    /// </summary>
    public class calsavikSCR_InputFieldGroupBox : calsavikSCR_InputFieldPanel
    {
        private bool mDrawBorder;
        private bool mCanMinimise;
        private bool mIsMinimised;
        private int mHeadingLevel;

        internal calsavikSCR_InputFieldGroupBox(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        {
            string[] arOptions = GetControlOptions();
            mDrawBorder = calsavikSCR_InputFieldTextBox.GetOption(arOptions, "BORDER") != null;
            mCanMinimise = calsavikSCR_InputFieldTextBox.GetOption(arOptions, "CANMIN") != null;
            // MINIMISED counts only when CANMIN is also given, so a group that cannot minimise
            // never starts minimised.
            mIsMinimised = mCanMinimise && calsavikSCR_InputFieldTextBox.GetOption(arOptions, "MINIMISED") != null;
            // The cast cuts the number toward zero, so HEADING=2.9 gives 2. A missing or
            // unreadable value gives 1.
            mHeadingLevel = (int)calsavikSCR_InputFieldTextBox.GetOptionNumber(arOptions, "HEADING", 1);
        }

        internal calsavikSCR_InputFieldGroupBox(calsavikSCR_InputFieldGroupBox Orig)
            : base(Orig)
        {
            mDrawBorder = Orig.DrawBorder;
            mCanMinimise = Orig.CanMinimise;
            mIsMinimised = Orig.IsMinimised;
            mHeadingLevel = Orig.HeadingLevel;
        }

        public bool DrawBorder
        {
            get { return mDrawBorder; }
        }

        public bool CanMinimise
        {
            get { return mCanMinimise; }
        }

        public bool IsMinimised
        {
            get { return mIsMinimised; }
            // The setter keeps the same rule: setting true on a group without CANMIN leaves it
            // false.
            set { mIsMinimised = mCanMinimise && value; }
        }

        public int HeadingLevel
        {
            get { return mHeadingLevel; }
        }
    }

    // a group drawn as one row of columns (e.g. a support and the span after it)
    public class calsavikSCR_InputFieldColumnGroup : calsavikSCR_InputFieldGroupBox
    {
        /// <summary>
        /// Takes every group box option from the base and adds none of its own.
        /// </summary>
        internal calsavikSCR_InputFieldColumnGroup(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        { }

        internal calsavikSCR_InputFieldColumnGroup(calsavikSCR_InputFieldColumnGroup Orig)
            : base(Orig)
        { }
    }

    // a table: the child fields give the columns, each row holds one value per column
    public class calsavikSCR_InputFieldTable : calsavikSCR_InputField
    {
        /// <summary>
        /// Rows start empty. They grow through AddRow, through the Rows list itself, or from the
        /// copy constructor when a table is cloned.
        /// </summary>
        private List<calsavikSCR_TableRow> mRows = new List<calsavikSCR_TableRow>();

        internal calsavikSCR_InputFieldTable(string sID, string sParameterName, string sCaption, string sInputType
                                    , string sDefaultOptions, string sControlOptions, string[] arFocusActions, string[] arValueChangedActions
                                    , List<calsavikSCR_InputField> lsChildInputFields)
            : base(sID, sParameterName, sCaption, sInputType, sDefaultOptions, sControlOptions, arFocusActions, arValueChangedActions, lsChildInputFields)
        { }

        internal calsavikSCR_InputFieldTable(calsavikSCR_InputFieldTable Orig)
            : base(Orig)
        {
            // Each row is rebuilt from its Values, and the row constructor clones that array. The
            // copy's cells can then change without touching the original's.
            foreach (calsavikSCR_TableRow row in Orig.Rows)
            {
                mRows.Add(new calsavikSCR_TableRow(row.Values));
            }
        }

        public List<calsavikSCR_TableRow> Rows
        {
            get { return mRows; }
        }

        /// <summary>
        /// A new array is made on each get, in child order, so cell i of a row belongs to child
        /// field i. With no children the table has zero columns.
        /// </summary>
        public calsavikSCR_InputField[] ColumnFieldTypes
        {
            get
            {
                if (mChildInputFields == null)
                {
                    return new calsavikSCR_InputField[0];
                }
                return mChildInputFields.ToArray();
            }
        }

        public void AddRow(string[] arValues)
        {
            // The value count must equal the column count exactly. With three child fields, a
            // two-value row throws calsavikSCR_Exception and nothing is added. With zero columns,
            // only an empty array passes.
            if (arValues.Length != ColumnFieldTypes.Length)
            {
                throw new calsavikSCR_Exception("Table " + mID + " has " + ColumnFieldTypes.Length + " columns, the row has " + arValues.Length, "AddRow");
            }
            mRows.Add(new calsavikSCR_TableRow(arValues));
        }

        public class calsavikSCR_TableRow
        {
            private string[] mValues;

            public calsavikSCR_TableRow(string[] arValues)
            {
                // The array is cloned, so later edits to arValues by the caller do not reach the
                // row. Values still hands out this inner array, so editing it does change the row.
                mValues = (string[])arValues.Clone();
            }

            public string[] Values
            {
                get { return mValues; }
            }

            // the row as one design input value: the cells joined by '~'
            public override string ToString()
            {
                // Example: cells "3.5", "" and "A" give "3.5~~A", so an empty cell leaves two
                // tildes side by side.
                return string.Join(calsavikSCR_General.DELIM_TILDE.ToString(), mValues);
            }
        }
    }
}
