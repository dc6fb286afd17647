/*
 * Holds a country, an id, a caption, a list of input fields, the default and post-calculation
 * actions, buttons and a member code, and answers queries over the field tree. The lookups walk
 * the top-level list in order and pass each field's children to that field's own recursive
 * methods, so nested fields are reached depth first. GetInputs looks only under active top-level
 * fields, while InputFieldsRecursive returns every field whatever its state. The copy constructor
 * clones each field so that a copy can hold its own values.
 */
using System;
using System.Collections.Generic;
using solsaFen;

namespace galriTia
{
    /// <summary>
    /// A set of input fields with its caption and buttons: the base of a screen, and on its own an input field calculator.
    /// </summary>
    public class calsavikSCR_InputFieldCollection
    {
        #region "Private variables"
        private calsavikEnumCountry mCountry;
        protected string mID;
        protected calsavikEnumScreenNames mScreenID;
        protected string mCaption;
        protected List<calsavikSCR_InputField> mInputFields;
        protected string mDefaultAction;
        protected string mPostCalcAction;
        protected string[] mButtons; // "ID|Caption"
        protected string mMemberCode;
        protected calsavikCS_Analysis mAnalysis;
        protected calsavikCS_SnowLoad mSnowLoad;
        #endregion

        #region "Constructors"
        internal calsavikSCR_InputFieldCollection(calsavikEnumCountry Country, string sID, string sCaption, List<calsavikSCR_InputField> lsInputFields,
                                                 string sDefaultAction, string sPostCalcAction, string[] arButtons, string sMemberCode)
        {
            mCountry = Country;
            mID = sID;
            // screens carry a screen name as id; calculators (CALC_...) do not
            Enum.TryParse(sID, out mScreenID);
            mCaption = sCaption;
            // A null field list becomes an empty one, so the loops below never meet null.
            mInputFields = lsInputFields ?? new List<calsavikSCR_InputField>();
            mDefaultAction = sDefaultAction;
            mPostCalcAction = sPostCalcAction;
            mButtons = arButtons;
            mMemberCode = sMemberCode;
        }

        // copy constructor: the fields are cloned, so the copy can be changed on its own
        internal calsavikSCR_InputFieldCollection(calsavikSCR_InputFieldCollection Orig)
        {
            mCountry = Orig.mCountry;
            mID = Orig.mID;
            mScreenID = Orig.mScreenID;
            mCaption = Orig.mCaption;
            mDefaultAction = Orig.mDefaultAction;
            mPostCalcAction = Orig.mPostCalcAction;
            // mButtons is an array, so the copy shares the same array with the original rather
            // than getting its own.
            mButtons = Orig.mButtons;
            mMemberCode = Orig.mMemberCode;
            mAnalysis = Orig.mAnalysis;
            mSnowLoad = Orig.mSnowLoad;
            // A fresh list is built, so adding or removing fields on the copy leaves the
            // original's list untouched.
            mInputFields = new List<calsavikSCR_InputField>();
            foreach (calsavikSCR_InputField fld in Orig.mInputFields)
            {
                mInputFields.Add(calsavikSCR_General.CloneInputField(fld));
            }
        }
        #endregion

        #region "Properties"
        public string ID
        {
            get { return mID; }
        }

        public calsavikEnumScreenNames ScreenID
        {
            get { return mScreenID; }
        }

        public string Caption
        {
            get { return mCaption; }
        }

        public string DefaultAction
        {
            get { return mDefaultAction; }
        }

        public string PostCalcAction
        {
            get { return mPostCalcAction; }
            set { mPostCalcAction = value; }
        }

        public string[] Buttons
        {
            get { return mButtons; }
        }

        public List<calsavikSCR_InputField> InputFields
        {
            get { return mInputFields; }
        }

        // every field of the collection, children included, parents before their children
        public List<calsavikSCR_InputField> InputFieldsRecursive
        {
            get
            {
                // A new list is built on each get. Adding to it changes nothing in the collection,
                // and it includes inactive fields because no Active check is made.
                List<calsavikSCR_InputField> ret = new List<calsavikSCR_InputField>();
                foreach (calsavikSCR_InputField fld in mInputFields)
                {
                    ret.Add(fld);
                    ret.AddRange(fld.ChildInputFieldsRecursive);
                }
                return ret;
            }
        }
        #endregion

        #region "Functions"
        // the active fields that carry a value (groups give their children)
        public List<calsavikSCR_InputField> GetInputs()
        {
            List<calsavikSCR_InputField> ret = new List<calsavikSCR_InputField>();
            foreach (calsavikSCR_InputField fld in mInputFields)
            {
                // Only top-level fields are tested here. Each active field appends its own value
                // fields into ret through the ref parameter.
                if (fld.Active)
                {
                    fld.GetInputs(ref ret);
                }
            }
            return ret;
        }

        public calsavikSCR_InputField FindInputField(string sID, bool OnlyIfActive)
        {
            calsavikSCR_InputField ret;
            foreach (calsavikSCR_InputField fld in mInputFields)
            {
                // Each top-level field is tested first, and then its children are searched before
                // the next sibling. The first match in this depth-first order wins. Children are
                // searched even when their parent does not match because it is inactive.
                if (fld.ID == sID && (fld.Active || !OnlyIfActive))
                {
                    return fld;
                }
                ret = fld.FindChildInputField(sID, OnlyIfActive);
                if (ret != null)
                {
                    return ret;
                }
            }
            return null;
        }

        public calsavikSCR_InputField FindInputFieldByToken(string sToken, bool OnlyIfActive)
        {
            calsavikSCR_InputField ret;
            foreach (calsavikSCR_InputField fld in mInputFields)
            {
                // This is the same walk as FindInputField but matches Token. With OnlyIfActive
                // false, an inactive field can also match.
                if (fld.Token == sToken && (fld.Active || !OnlyIfActive))
                {
                    return fld;
                }
                ret = fld.FindChildInputFieldByToken(sToken, OnlyIfActive);
                if (ret != null)
                {
                    return ret;
                }
            }
            return null;
        }
        #endregion
    }
}
