/*
 * Models loads placed along a member. A generic base pairs a position with a value of type T, and
 * its subclasses hold single distributed values, live-load or wall parameter objects, start and
 * end values, or point loads with extra fields. calsavikActions sorts generic distributed loads
 * and point loads into one list per action type (dead, live, wind, snow).
 * calsavikActionCombination takes one type's loads from it, copies them and scales each copy to
 * (value + addition) × factor inside a new element. Copy constructors give each copy its own
 * position object, and the collection Clone methods are built on them, while
 * calsavikPointLoad.Clone is a shallow copy that subclasses deepen through HandleCloned.
 * PrettyValue turns a value into rounded text and places it into a design-cert format string when
 * one is set.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace solsaFen.calsavikLoads
{
    /// <summary>
    /// Base for a load that sits at a position and carries a value of type T; subclasses assign
    /// mPosition and mT directly in their constructors. Position stays null after a parameterless
    /// constructor, and the position-based properties below then throw NullReferenceException.
    /// </summary>
    public class calsavikLoad<T>
    {
        protected calsavikCS_Position mPosition;
        protected T mT;

        /// <summary>
        /// Backing field that the PrettyValue overrides read directly, so formatting never creates
        /// design-cert data as a side effect; only the public getter below creates it on demand.
        /// </summary>
        protected Members.calsavikCS_DesignCertFieldData mDCData;

        public Members.calsavikCS_DesignCertFieldData DesignCertFieldData
        {
            // Creates the data from an empty string argument on first read, so callers always get
            // a non-null object; assigning null resets it, and the next read creates a new one.
            get
            {
                if (mDCData == null)
                {
                    mDCData = new Members.calsavikCS_DesignCertFieldData("");
                }
                return mDCData;
            }
            set
            {
                mDCData = value;
            }
        }

        public T Value { get { return mT; } set { mT = value; } }
        public calsavikCS_Position Position { get { return mPosition; } set { mPosition = value; } }

        /// <summary>
        /// Falls back to the value's own ToString; for a reference-type T with no value set this
        /// throws NullReferenceException.
        /// </summary>
        public virtual string PrettyValue()
        {
            return mT.ToString();
        }

        /// <summary>
        /// Newtonsoft.Json skips this when serializing and deserializing because it only forwards
        /// to Position, which is handled itself; the getter reads StartPos and the setter writes
        /// StartPosition on the same position object.
        /// </summary>
        [JsonIgnore]
        public int StartPosition
        {
            get
            {
                return this.Position.StartPos;
            }
            set
            {
                this.Position.StartPosition = value;
            }
        }

        /// <summary>
        /// Also skipped by JSON. Setting it stores a length measured from the current start rather
        /// than a right end: with StartPos 1000, assigning 3500 sets Length to 2500. Set the start
        /// first, since moving the start afterwards does not recompute the length here.
        /// </summary>
        [JsonIgnore]
        public int RightPosition
        {
            get
            {
                return this.Position.RightPosition;
            }
            set
            {
                this.Position.Length = value - this.Position.StartPos;
            }
        }
    }

    /// <summary>
    /// Distributed dead load holding a single double.
    /// </summary>
    public class calsavikDeadLoadUDL : calsavikLoad<double>
    {
        public calsavikDeadLoadUDL()
        { }

        public calsavikDeadLoadUDL(calsavikCS_Position inPosition, double inValue)
        {
            mPosition = inPosition;
            mT = inValue;
        }

        /// <summary>
        /// Gives the copy its own position object. The design-cert data is not copied, so the
        /// copy's PrettyValue prints the plain number until new data is assigned.
        /// </summary>
        public calsavikDeadLoadUDL(calsavikDeadLoadUDL origDL)
        {
            mPosition = new calsavikCS_Position(origDL.Position);
            mT = origDL.Value;
        }

        /// <summary>
        /// Length and value joined by a dash, e.g. length 2400 and value 1.5 give "2400-1.5";
        /// number text follows the current culture.
        /// </summary>
        public string DebugToString()
        {
            return mPosition.Length.ToString() + "-" + Value.ToString();
        }

        [JsonIgnore]
        public double DeadLoad
        {
            get
            {
                return this.Value;
            }
        }

        /// <summary>
        /// Rounds to a whole number with the custom format, e.g. 2.6 becomes "3". When design-cert
        /// data exists with a non-empty format, every '#' in that format is replaced by the number,
        /// so "# kg" gives "3 kg".
        /// </summary>
        public override string PrettyValue()
        {
            string newstr = Value.ToString("####0");

            if (mDCData != null && mDCData.DesignCertFormat != "")
            {
                return mDCData.DesignCertFormat.Replace("#", newstr);
            }

            return newstr;
        }

    }

    /// <summary>
    /// Distributed load whose value is a live-load parameter object rather than a number.
    /// </summary>
    public class calsavikLiveLoadUDL : calsavikLoad<Parameters.calsavikCS_LiveLoad>
    {
        public calsavikLiveLoadUDL()
        { }

        /// <summary>
        /// Stores the given object by reference, so later changes the caller makes to it show up in
        /// this load.
        /// </summary>
        public calsavikLiveLoadUDL(calsavikCS_Position inPosition, Parameters.calsavikCS_LiveLoad inValue)
        {
            mPosition = inPosition;
            this.Value = inValue;
        }

        /// <summary>
        /// Unlike the constructor above, copies the live-load object as well as the position, so
        /// the two loads share neither.
        /// </summary>
        public calsavikLiveLoadUDL(calsavikLiveLoadUDL origLL)
        {
            mPosition = new calsavikCS_Position(origLL.Position);
            mT = new Parameters.calsavikCS_LiveLoad(origLL.Value);
        }

        public string DebugToString()
        {
            return mPosition.Length.ToString() + "-" + Value.Id();
        }

        /// <summary>
        /// Ignores any design-cert format and returns the live-load object's own text.
        /// </summary>
        public override string PrettyValue()
        {
            return ToStringPretty;
        }

        [JsonIgnore]
        public string ToStringPretty
        {
            get
            {
                return mT.ToString();
            }
        }
    }

    /// <summary>
    /// Distributed load with a start value in Value and an end value in ValueAtEnd. It is tagged
    /// with an action type that calsavikActions uses to pick its list.
    /// </summary>
    public class calsavikGenericLoadUDL : calsavikLoad<double>
    {
        private double mValueAtEnd;
        public double ValueAtEnd
        {
            get { return mValueAtEnd; }
            set { mValueAtEnd = value; }
        }
        private calsavikEnumActionTypes mActionType;
        public calsavikEnumActionTypes ActionType
        {
            get { return mActionType; }
            set { mActionType = value; }
        }

        public calsavikGenericLoadUDL()
        { }

        /// <summary>
        /// Leaves ValueAtEnd at 0 and ActionType at the enum's default.
        /// </summary>
        public calsavikGenericLoadUDL(calsavikCS_Position inPosition, double inValue)
        {
            mPosition = inPosition;
            this.Value = inValue;
        }

        public calsavikGenericLoadUDL(calsavikCS_Position inPosition, double inStartValue, double inEndValue)
        {
            mPosition = inPosition;
            this.Value = inStartValue;
            this.mValueAtEnd = inEndValue;
        }

        /// <summary>
        /// Copies only the position (as a new object) and both values; ActionType returns to the
        /// enum default and design-cert data to null. Callers that copy into typed lists, as
        /// calsavikActions.Clone does, keep the grouping through the list rather than through this
        /// field.
        /// </summary>
        public calsavikGenericLoadUDL(calsavikGenericLoadUDL origLoad)
        {
            mPosition = new calsavikCS_Position(origLoad.Position);
            this.mT = origLoad.Value;
            this.mValueAtEnd = origLoad.ValueAtEnd;
        }

        /// <summary>
        /// Both values are printed with five decimals, e.g. "3000-1.25000-2.00000".
        /// </summary>
        public string DebugToString()
        {
            return mPosition.Length.ToString() + "-" + this.Value.ToString("##0.00000") + "-" + this.mValueAtEnd.ToString("##0.00000");
        }

        /// <summary>
        /// Formats only the start value; ValueAtEnd never appears in this text.
        /// </summary>
        public override string PrettyValue()
        {
            string newstr = Value.ToString("####0");

            if (mDCData != null && mDCData.DesignCertFormat != "")
            {
                return mDCData.DesignCertFormat.Replace("#", newstr);
            }

            return newstr;
        }

    }

    /// <summary>
    /// Collection of generic distributed loads and point loads, with one UDL list and one
    /// point-load list for each of the dead, live, wind and snow action types.
    /// </summary>
    public class calsavikActions
    {
        public calsavikActions()
        { }

        /// <summary>
        /// MemberwiseClone alone would leave both objects sharing the same eight lists, so each
        /// list is replaced by a new one holding copies made with the copy constructors. Those copy
        /// constructors drop ActionType (and Text for point loads), so the copies' grouping comes
        /// from the list they are put in.
        /// </summary>
        public calsavikActions Clone()
        {
            calsavikActions newActions = (calsavikActions)MemberwiseClone();

            List<calsavikGenericLoadUDL> newDead = new List<calsavikGenericLoadUDL>();
            foreach (calsavikGenericLoadUDL UDL in this.mDeadUDLActions)
            {
                newDead.Add(new calsavikGenericLoadUDL(UDL));
            }
            newActions.DeadUDLActions = newDead;
            List<calsavikPointLoad_Generic> newDeadPL = new List<calsavikPointLoad_Generic>();
            foreach (calsavikPointLoad_Generic PL in this.mDeadPointLoadActions)
            {
                newDeadPL.Add(new calsavikPointLoad_Generic(PL));
            }
            newActions.DeadPointLoadActions = newDeadPL;

            List<calsavikGenericLoadUDL> newLive = new List<calsavikGenericLoadUDL>();
            foreach (calsavikGenericLoadUDL UDL in this.mLiveUDLActions)
            {
                newLive.Add(new calsavikGenericLoadUDL(UDL));
            }
            newActions.LiveUDLActions = newLive;
            List<calsavikPointLoad_Generic> newLivePL = new List<calsavikPointLoad_Generic>();
            foreach (calsavikPointLoad_Generic PL in this.mLivePointLoadActions)
            {
                newLivePL.Add(new calsavikPointLoad_Generic(PL));
            }
            newActions.LivePointLoadActions = newLivePL;

            List<calsavikGenericLoadUDL> newWind = new List<calsavikGenericLoadUDL>();
            foreach (calsavikGenericLoadUDL UDL in this.mWindUDLActions)
            {
                newWind.Add(new calsavikGenericLoadUDL(UDL));
            }
            newActions.WindUDLActions = newWind;
            List<calsavikPointLoad_Generic> newWindPL = new List<calsavikPointLoad_Generic>();
            foreach (calsavikPointLoad_Generic PL in this.mWindPointLoadActions)
            {
                newWindPL.Add(new calsavikPointLoad_Generic(PL));
            }
            newActions.WindPointLoadActions = newWindPL;

            List<calsavikGenericLoadUDL> newSnow = new List<calsavikGenericLoadUDL>();
            foreach (calsavikGenericLoadUDL UDL in this.mSnowUDLActions)
            {
                newSnow.Add(new calsavikGenericLoadUDL(UDL));
            }
            newActions.SnowUDLActions = newSnow;
            List<calsavikPointLoad_Generic> newSnowPL = new List<calsavikPointLoad_Generic>();
            foreach (calsavikPointLoad_Generic PL in this.mSnowPointLoadActions)
            {
                newSnowPL.Add(new calsavikPointLoad_Generic(PL));
            }
            newActions.SnowPointLoadActions = newSnowPL;

            return newActions;
        }

        /// <summary>
        /// Returns the instance's own list, not a copy, so adding to it or clearing it changes this
        /// collection; any action type other than the four handled returns null.
        /// </summary>
        public List<calsavikGenericLoadUDL> UDLActionsForType(calsavikEnumActionTypes ActionType)
        {
            if (ActionType == calsavikEnumActionTypes.DeadLoad)
            {
                return mDeadUDLActions;
            }
            if (ActionType == calsavikEnumActionTypes.LiveLoad)
            {
                return mLiveUDLActions;
            }
            if (ActionType == calsavikEnumActionTypes.WindLoad)
            {
                return mWindUDLActions;
            }
            if (ActionType == calsavikEnumActionTypes.SnowLoad)
            {
                return mSnowUDLActions;
            }
            return null;
        }

        /// <summary>
        /// Same lookup for point loads, with the same live-list and null rules.
        /// </summary>
        public List<calsavikPointLoad_Generic> PointLoadActionsForType(calsavikEnumActionTypes ActionType)
        {
            if (ActionType == calsavikEnumActionTypes.DeadLoad)
            {
                return mDeadPointLoadActions;
            }
            if (ActionType == calsavikEnumActionTypes.LiveLoad)
            {
                return mLivePointLoadActions;
            }
            if (ActionType == calsavikEnumActionTypes.WindLoad)
            {
                return mWindPointLoadActions;
            }
            if (ActionType == calsavikEnumActionTypes.SnowLoad)
            {
                return mSnowPointLoadActions;
            }
            return null;
        }

        /// <summary>
        /// Setters replace the list reference outright; Clone and the lookups then work on whatever
        /// list was assigned.
        /// </summary>
        public List<calsavikGenericLoadUDL> SnowUDLActions { get => mSnowUDLActions; set => mSnowUDLActions = value; }
        public List<calsavikGenericLoadUDL> WindUDLActions { get => mWindUDLActions; set => mWindUDLActions = value; }
        public List<calsavikGenericLoadUDL> LiveUDLActions { get => mLiveUDLActions; set => mLiveUDLActions = value; }
        public List<calsavikGenericLoadUDL> DeadUDLActions { get => mDeadUDLActions; set => mDeadUDLActions = value; }
        public List<calsavikPointLoad_Generic> SnowPointLoadActions { get => mSnowPointLoadActions; set => mSnowPointLoadActions = value; }
        public List<calsavikPointLoad_Generic> WindPointLoadActions { get => mWindPointLoadActions; set => mWindPointLoadActions = value; }
        public List<calsavikPointLoad_Generic> LivePointLoadActions { get => mLivePointLoadActions; set => mLivePointLoadActions = value; }
        public List<calsavikPointLoad_Generic> DeadPointLoadActions { get => mDeadPointLoadActions; set => mDeadPointLoadActions = value; }

        /// <summary>
        /// Initialised empty so an instance made by the parameterless constructor can be added to
        /// and cloned at once.
        /// </summary>
        private List<calsavikGenericLoadUDL> mDeadUDLActions = new List<calsavikGenericLoadUDL>();
        private List<calsavikGenericLoadUDL> mLiveUDLActions = new List<calsavikGenericLoadUDL>();
        private List<calsavikGenericLoadUDL> mWindUDLActions = new List<calsavikGenericLoadUDL>();
        private List<calsavikGenericLoadUDL> mSnowUDLActions = new List<calsavikGenericLoadUDL>();

        private List<calsavikPointLoad_Generic> mDeadPointLoadActions = new List<calsavikPointLoad_Generic>();
        private List<calsavikPointLoad_Generic> mLivePointLoadActions = new List<calsavikPointLoad_Generic>();
        private List<calsavikPointLoad_Generic> mWindPointLoadActions = new List<calsavikPointLoad_Generic>();
        private List<calsavikPointLoad_Generic> mSnowPointLoadActions = new List<calsavikPointLoad_Generic>();

        /// <summary>
        /// Routes by the load's ActionType and stores the object itself, so later edits to it reach
        /// this collection. A load whose type is none of the four is not stored and raises no
        /// error; a null argument throws NullReferenceException.
        /// </summary>
        public void AddUDLAction(calsavikGenericLoadUDL inAction)
        {
            if (inAction.ActionType == calsavikEnumActionTypes.DeadLoad)
            {
                mDeadUDLActions.Add(inAction);
                return;
            }
            if (inAction.ActionType == calsavikEnumActionTypes.LiveLoad)
            {
                mLiveUDLActions.Add(inAction);
                return;
            }
            if (inAction.ActionType == calsavikEnumActionTypes.WindLoad)
            {
                mWindUDLActions.Add(inAction);
                return;
            }
            if (inAction.ActionType == calsavikEnumActionTypes.SnowLoad)
            {
                mSnowUDLActions.Add(inAction);
                return;
            }
        }

        /// <summary>
        /// Point-load counterpart of AddUDLAction, with the same routing and the same no-match
        /// behaviour.
        /// </summary>
        public void AddPointLoadAction(calsavikPointLoad_Generic inAction)
        {
            if (inAction.ActionType == calsavikEnumActionTypes.DeadLoad)
            {
                mDeadPointLoadActions.Add(inAction);
                return;
            }
            if (inAction.ActionType == calsavikEnumActionTypes.LiveLoad)
            {
                mLivePointLoadActions.Add(inAction);
                return;
            }
            if (inAction.ActionType == calsavikEnumActionTypes.WindLoad)
            {
                mWindPointLoadActions.Add(inAction);
                return;
            }
            if (inAction.ActionType == calsavikEnumActionTypes.SnowLoad)
            {
                mSnowPointLoadActions.Add(inAction);
                return;
            }
        }

        /// <summary>
        /// Empties both lists of one action type and leaves the other three types alone; an
        /// unmatched type changes nothing.
        /// </summary>
        public void ClearActions(calsavikEnumActionTypes inAction)
        {
            if (inAction == calsavikEnumActionTypes.DeadLoad)
            {
                mDeadUDLActions.Clear();
                mDeadPointLoadActions.Clear();
                return;
            }
            if (inAction == calsavikEnumActionTypes.LiveLoad)
            {
                mLiveUDLActions.Clear();
                mLivePointLoadActions.Clear();
                return;
            }
            if (inAction == calsavikEnumActionTypes.WindLoad)
            {
                mWindUDLActions.Clear();
                mWindPointLoadActions.Clear();
                return;
            }
            if (inAction == calsavikEnumActionTypes.SnowLoad)
            {
                mSnowUDLActions.Clear();
                mSnowPointLoadActions.Clear();
                return;
            }
        }
    }

    /// <summary>
    /// A combination is a list of elements, each holding already-scaled copies of one action type's
    /// loads.
    /// </summary>
    public class calsavikActionCombination
    {
        /// <summary>
        /// Elements are cloned one by one, so the copy shares no element or load with this
        /// combination.
        /// </summary>
        public calsavikActionCombination Clone()
        {
            calsavikActionCombination newAction = (calsavikActionCombination)MemberwiseClone();

            List<calsavikActionCombinationElement> newACEs = new List<calsavikActionCombinationElement>();
            foreach (calsavikActionCombinationElement ACE in this.mActionCombinationElements)
            {
                newACEs.Add(ACE.Clone());
            }
            newAction.ActionCombinationElements = newACEs;
            return newAction;
        }

        public List<calsavikActionCombinationElement> ActionCombinationElements { get => mActionCombinationElements; set => mActionCombinationElements = value; }

        private List<calsavikActionCombinationElement> mActionCombinationElements = new List<calsavikActionCombinationElement>();

        public calsavikActionCombination()
        { }

        /// <summary>
        /// Copies the chosen type's loads before handing them to the element constructor, which
        /// scales the lists it receives in place; without the copies, the loads inside inActions
        /// would be multiplied. A factor of exactly 0 is treated as 1.0, so a zero factor yields
        /// unscaled loads rather than zeros.
        /// </summary>
        public void CreateActionCombinationElement(calsavikEnumActionTypes inActionType, double inFactor, calsavikActions inActions, double Addition = 0)
        {
            if (inFactor == 0)
            {
                inFactor = 1.0;
            }
            List<calsavikGenericLoadUDL> UDLs = null;
            List<calsavikPointLoad_Generic> PLs = null;

            // An action type outside the four leaves UDLs and PLs null, and the loops below then
            // throw NullReferenceException.
            if (inActionType == calsavikEnumActionTypes.DeadLoad)
            {
                UDLs = inActions.DeadUDLActions;
                PLs = inActions.DeadPointLoadActions;
            }
            else if (inActionType == calsavikEnumActionTypes.LiveLoad)
            {
                UDLs = inActions.LiveUDLActions;
                PLs = inActions.LivePointLoadActions;
            }
            else if (inActionType == calsavikEnumActionTypes.WindLoad)
            {
                UDLs = inActions.WindUDLActions;
                PLs = inActions.WindPointLoadActions;
            }
            else if (inActionType == calsavikEnumActionTypes.SnowLoad)
            {
                UDLs = inActions.SnowUDLActions;
                PLs = inActions.SnowPointLoadActions;
            }

            List<calsavikGenericLoadUDL> newUDL = new List<calsavikGenericLoadUDL>();
            foreach (calsavikGenericLoadUDL UDL in UDLs)
            {
                newUDL.Add(new calsavikGenericLoadUDL(UDL));
            }
            List<calsavikPointLoad_Generic> newPL = new List<calsavikPointLoad_Generic>();
            foreach (calsavikPointLoad_Generic PL in PLs)
            {
                newPL.Add(new calsavikPointLoad_Generic(PL));
            }

            // Example: factor 1.35 and Addition 0.5 turn a UDL running from 2.0 to 3.0 into one
            // from 3.375 to 4.725, and a point load of 10 into 14.175.
            calsavikActionCombinationElement newACE = new calsavikActionCombinationElement(inActionType, inFactor, newUDL, newPL, Addition);
            mActionCombinationElements.Add(newACE);
        }
    }

    /// <summary>
    /// One factored action type within a combination, holding its own scaled UDLs and point loads.
    /// </summary>
    public class calsavikActionCombinationElement
    {
        private List<calsavikGenericLoadUDL> mUDLs = new List<calsavikGenericLoadUDL>();
        private List<calsavikPointLoad_Generic> mPointLoads = new List<calsavikPointLoad_Generic>();

        private calsavikEnumActionTypes mActionType;
        private double mFactor;

        /// <summary>
        /// MemberwiseClone carries over ActionType and Factor, and the two lists are rebuilt from
        /// copies so the clone's loads can change separately. Values are copied as already scaled
        /// and are not factored again.
        /// </summary>
        public calsavikActionCombinationElement Clone()
        {
            calsavikActionCombinationElement newElem = (calsavikActionCombinationElement)MemberwiseClone();
            List<calsavikGenericLoadUDL> newUDL = new List<calsavikGenericLoadUDL>();
            foreach (calsavikGenericLoadUDL udl in this.mUDLs)
            {
                newUDL.Add(new calsavikGenericLoadUDL(udl));
            }
            newElem.UDLs = newUDL;
            List<calsavikPointLoad_Generic> newPL = new List<calsavikPointLoad_Generic>();
            foreach (calsavikPointLoad_Generic PL in this.mPointLoads)
            {
                newPL.Add(new calsavikPointLoad_Generic(PL));
            }
            newElem.PointLoads = newPL;

            return newElem;
        }

        public List<calsavikGenericLoadUDL> UDLs
        {
            get { return mUDLs; }
            set { mUDLs = value; }
        }

        public List<calsavikPointLoad_Generic> PointLoads
        {
            get { return mPointLoads; }
            set { mPointLoads = value; }
        }

        public double Factor
        {
            get { return mFactor; }
            set { mFactor = value; }
        }

        public calsavikEnumActionTypes ActionType
        {
            get { return mActionType; }
            set { mActionType = value; }
        }

        public calsavikActionCombinationElement()
        { }

        /// <summary>
        /// Takes ownership of the given lists and rewrites every load in them: each start, end and
        /// point value becomes (value + inAddition) × inFactor, so the addition is factored too.
        /// Lists used elsewhere would have those loads changed as well, which is why
        /// CreateActionCombinationElement passes fresh copies.
        /// </summary>
        public calsavikActionCombinationElement(calsavikEnumActionTypes inActionType, double inFactor, List<calsavikGenericLoadUDL> inUDLs, List<calsavikPointLoad_Generic> inPointLoads, double inAddition)
        {
            this.mActionType = inActionType;
            this.mFactor = inFactor;
            this.mUDLs = inUDLs;
            this.mPointLoads = inPointLoads;
            foreach (calsavikGenericLoadUDL udl in this.UDLs)
            {
                udl.Value = (udl.Value + inAddition) * inFactor;
                udl.ValueAtEnd = (inAddition + udl.ValueAtEnd) * inFactor;
            }
            foreach (calsavikPointLoad_Generic PL in this.PointLoads)
            {
                PL.SetPointLoad = (PL.SetPointLoad + inAddition) * inFactor;
            }
        }

        /// <summary>
        /// Appends copies to the empty lists from the field initialisers. Unlike the constructor
        /// above, it applies no factor or addition, since the source values are already scaled.
        /// </summary>
        public calsavikActionCombinationElement(calsavikActionCombinationElement inActionCombinationElement)
        {
            this.mActionType = inActionCombinationElement.ActionType;
            this.mFactor = inActionCombinationElement.Factor;
            foreach (calsavikGenericLoadUDL udl in inActionCombinationElement.UDLs)
            {
                this.mUDLs.Add(new calsavikGenericLoadUDL(udl));
            }
            foreach (calsavikPointLoad_Generic pl in inActionCombinationElement.PointLoads)
            {
                this.mPointLoads.Add(new calsavikPointLoad_Generic(pl));
            }
        }
    }

    /// <summary>
    /// Distributed double-valued load whose text uses two decimals.
    /// </summary>
    public class calsavikFLWLoadUDL : calsavikLoad<double>
    {
        public calsavikFLWLoadUDL()
        { }

        public calsavikFLWLoadUDL(calsavikCS_Position inPosition, double inValue)
        {
            mPosition = inPosition;
            this.Value = inValue;
        }

        /// <summary>
        /// Copies the value and makes a new position object; design-cert data is not copied.
        /// </summary>
        public calsavikFLWLoadUDL(calsavikFLWLoadUDL origLoad)
        {
            mPosition = new calsavikCS_Position(origLoad.Position);
            this.mT = origLoad.Value;
        }

        public string DebugToString()
        {
            return mPosition.Length.ToString() + "-" + this.Value.ToString("####0.00");
        }

        /// <summary>
        /// Two decimals, e.g. 1.236 gives "1.24", which then replaces each '#' in a non-empty
        /// design-cert format.
        /// </summary>
        public override string PrettyValue()
        {
            string newstr = Value.ToString("####0.00");

            if (mDCData != null && mDCData.DesignCertFormat != "")
            {
                return mDCData.DesignCertFormat.Replace("#", newstr);
            }

            return newstr;
        }
    }

    /// <summary>
    /// Distributed double-valued load printed with one decimal.
    /// </summary>
    public class calsavikRLWLoadUDL : calsavikLoad<double>
    {
        public calsavikRLWLoadUDL()
        { }

        public calsavikRLWLoadUDL(calsavikCS_Position inPosition, double inValue)
        {
            mPosition = inPosition;
            this.Value = inValue;
        }

        public calsavikRLWLoadUDL(calsavikRLWLoadUDL origLoad)
        {
            mPosition = new calsavikCS_Position(origLoad.Position);
            this.mT = origLoad.Value;
        }

        /// <summary>
        /// At least one integer digit and one decimal, e.g. 0.27 gives "0.3".
        /// </summary>
        public string DebugToString()
        {
            return mPosition.Length.ToString() + "-" + this.Value.ToString("##0.0");
        }

        /// <summary>
        /// Same one-decimal rounding as DebugToString, followed by design-cert substitution when a
        /// non-empty format is set.
        /// </summary>
        public override string PrettyValue()
        {
            string newstr = Value.ToString("####0.0");

            if (mDCData != null && mDCData.DesignCertFormat != "")
            {
                return mDCData.DesignCertFormat.Replace("#", newstr);
            }

            return newstr;
        }
    }

    /// <summary>
    /// Distributed double-valued load printed as a whole number.
    /// </summary>
    public class calsavikRMLoadUDL : calsavikLoad<double>
    {
        public calsavikRMLoadUDL()
        { }

        public calsavikRMLoadUDL(calsavikCS_Position inPosition, double inValue)
        {
            mPosition = inPosition;
            this.Value = inValue;
        }

        public calsavikRMLoadUDL(calsavikRMLoadUDL origLoad)
        {
            mPosition = new calsavikCS_Position(origLoad.Position);
            this.mT = origLoad.Value;
        }

        /// <summary>
        /// Uses the value's default text, so unlike PrettyValue it is not rounded.
        /// </summary>
        public string DebugToString()
        {
            return mPosition.Length.ToString() + "-" + this.Value.ToString();
        }

        public override string PrettyValue()
        {
            string newstr = Value.ToString("####0");

            if (mDCData != null && mDCData.DesignCertFormat != "")
            {
                return mDCData.DesignCertFormat.Replace("#", newstr);
            }

            return newstr;
        }
    }

    /// <summary>
    /// Distributed load whose value is taken from a wall-parameter object.
    /// </summary>
    public class calsavikWallLoadUDL : calsavikLoad<double>
    {
        private Parameters.calsavikCS_WallParameters mTheWall;
        /// <summary>
        /// Setting the wall also copies its WallLoad into Value at that moment; later changes to
        /// the wall object do not update Value. Assigning null throws NullReferenceException when
        /// WallLoad is read.
        /// </summary>
        public Parameters.calsavikCS_WallParameters TheWall
        {
            get { return mTheWall; }
            set { mTheWall = value; this.Value = mTheWall.WallLoad; }
        }

        public calsavikWallLoadUDL()
        { }

        /// <summary>
        /// A null wall leaves Value at 0 and creates a default parameter object, so TheWall is not
        /// null after this constructor.
        /// </summary>
        public calsavikWallLoadUDL(calsavikCS_Position inPosition, Parameters.calsavikCS_WallParameters inTheWall)
        {
            mPosition = inPosition;
            if (inTheWall != null)
            {
                mTheWall = inTheWall;
                this.Value = inTheWall.WallLoad;
                return;
            }
            mTheWall = new Parameters.calsavikCS_WallParameters();
        }

        /// <summary>
        /// Copies the wall object too, so the copy and the original do not share it; Value is
        /// copied directly rather than re-read from the wall.
        /// </summary>
        public calsavikWallLoadUDL(calsavikWallLoadUDL origLoad)
        {
            mPosition = new calsavikCS_Position(origLoad.Position);
            this.mT = origLoad.Value;
            this.mTheWall = new Parameters.calsavikCS_WallParameters(origLoad.TheWall);
        }

        public string DebugToString()
        {
            return mPosition.Length.ToString() + "-" + this.Value.ToString("##0.0");
        }

        public override string PrettyValue()
        {
            string newstr = Value.ToString("####0.0");

            if (mDCData != null && mDCData.DesignCertFormat != "")
            {
                return mDCData.DesignCertFormat.Replace("#", newstr);
            }

            return newstr;
        }
    }

    /// <summary>
    /// Distributed double-valued load; DebugToString prints the raw value while PrettyValue rounds
    /// to one decimal.
    /// </summary>
    public class calsavikUpperFloorMassLoadUDL : calsavikLoad<double>
    {
        public calsavikUpperFloorMassLoadUDL()
        { }

        public calsavikUpperFloorMassLoadUDL(calsavikCS_Position inPosition, double inValue)
        {
            mPosition = inPosition;
            this.Value = inValue;
        }

        public calsavikUpperFloorMassLoadUDL(calsavikUpperFloorMassLoadUDL origLoad)
        {
            mPosition = new calsavikCS_Position(origLoad.Position);
            this.mT = origLoad.Value;
        }

        public string DebugToString()
        {
            return mPosition.Length.ToString() + "-" + this.Value.ToString();
        }

        public override string PrettyValue()
        {
            string newstr = Value.ToString("####0.0");

            if (mDCData != null && mDCData.DesignCertFormat != "")
            {
                return mDCData.DesignCertFormat.Replace("#", newstr);
            }

            return newstr;
        }
    }

    /// <summary>
    /// Base point load made of a position, a load value, optional text and an action type.
    /// </summary>
    public class calsavikPointLoad
    {
        protected calsavikCS_Position mPosition;
        protected double mSetPointLoad;
        protected string mText;

        private calsavikEnumActionTypes mActionType;
        public calsavikEnumActionTypes ActionType
        {
            get { return mActionType; }
            set { mActionType = value; }
        }

        /// <summary>
        /// Builds a new position from the given int and 0; ActionType stays at the enum default and
        /// Text at null.
        /// </summary>
        public calsavikPointLoad(int Position, double load)
        {
            mSetPointLoad = load;
            this.Position = new calsavikCS_Position(Position, 0);
        }

        /// <summary>
        /// Copies only the load value and a new position; ActionType and Text are not carried over.
        /// Compare Clone, which keeps them but shares the position.
        /// </summary>
        public calsavikPointLoad(calsavikPointLoad OldPL)
        {
            this.mSetPointLoad = OldPL.SetPointLoad;
            this.Position = new calsavikCS_Position(OldPL.Position);
        }

        /// <summary>
        /// Leaves Position null; DebugToString and anything else that reads Position throw
        /// NullReferenceException until a position is assigned.
        /// </summary>
        public calsavikPointLoad()
        {
        }

        public string DebugToString()
        {
            return mPosition.Length.ToString() + "-" + mSetPointLoad.ToString();
        }

        /// <summary>
        /// MemberwiseClone copies every field, so the clone shares the Position object and any
        /// other reference fields with the original. Subclasses use HandleCloned to give the clone
        /// its own copies of the references they need.
        /// </summary>
        public calsavikPointLoad Clone()
        {
            calsavikPointLoad newHR = (calsavikPointLoad)MemberwiseClone();
            HandleCloned(newHR);
            return newHR;
        }

        /// <summary>
        /// Hook called after the shallow copy, with the clone as argument; empty here.
        /// </summary>
        protected virtual void HandleCloned(calsavikPointLoad clone)
        { }

        public calsavikCS_Position Position { get { return mPosition; } set { mPosition = value; } }
        public double SetPointLoad { get { return mSetPointLoad; } set { mSetPointLoad = value; } }
        public string Text { get { return mText; } set { mText = value; } }
    }

    /// <summary>
    /// Point load with an area, a floor mass and a live-load parameter object.
    /// </summary>
    public class calsavikPointLoad_FloorConcentrated : calsavikPointLoad
    {
        private double mArea;
        private double mFloorMass;
        private Parameters.calsavikCS_LiveLoad mLiveLoad;

        public Parameters.calsavikCS_LiveLoad LiveLoad
        {
            get { return mLiveLoad; }
            set { mLiveLoad = value; }
        }
        public double FloorMass
        {
            get { return mFloorMass; }
            set { mFloorMass = value; }
        }
        public double Area
        {
            get { return mArea; }
            set { mArea = value; }
        }

        /// <summary>
        /// Prints the start position rather than the length the base uses; mLiveLoad must be set,
        /// or this throws NullReferenceException.
        /// </summary>
        public string DebugToString()
        {
            return mPosition.StartPos.ToString() + "-" + mSetPointLoad.ToString("####0.00") + "-" + mArea.ToString("#0.00") + "-" + mFloorMass.ToString() + "-" + mLiveLoad.UDL.ToString("#0.0") + "-" + mLiveLoad.PointLoad.ToString("#0.0");
        }

        /// <summary>
        /// Gives the clone its own live-load object so edits to one do not reach the other; the
        /// double fields were already copied by MemberwiseClone.
        /// </summary>
        protected override void HandleCloned(calsavikPointLoad clone)
        {
            base.HandleCloned(clone);
            calsavikPointLoad_FloorConcentrated cast = (calsavikPointLoad_FloorConcentrated)clone;
            cast.LiveLoad = new Parameters.calsavikCS_LiveLoad(this.mLiveLoad);
        }
    }

    /// <summary>
    /// Point load with an area and a roof mass.
    /// </summary>
    public class calsavikPointLoad_RoofConcentrated : calsavikPointLoad
    {
        private double mArea;
        private double mRoofMass;

        public double RoofMass
        {
            get { return mRoofMass; }
            set { mRoofMass = value; }
        }
        public double Area
        {
            get { return mArea; }
            set { mArea = value; }
        }

        public string DebugToString()
        {
            return mPosition.StartPos.ToString() + "-" + mSetPointLoad.ToString("####0.00") + "-" + mArea.ToString("#0.00") + "-" + mRoofMass.ToString();
        }

        /// <summary>
        /// Adds no copying, because each field here is a double already copied by MemberwiseClone;
        /// the clone still shares the base Position.
        /// </summary>
        protected override void HandleCloned(calsavikPointLoad clone)
        {
            base.HandleCloned(clone);
            calsavikPointLoad_RoofConcentrated cast = (calsavikPointLoad_RoofConcentrated)clone;
        }
    }

    /// <summary>
    /// Point load with no extra fields; it is the type stored in calsavikActions and in combination
    /// elements.
    /// </summary>
    public class calsavikPointLoad_Generic : calsavikPointLoad
    {
        public calsavikPointLoad_Generic()
        { }

        /// <summary>
        /// Delegates to the base copy constructor, so ActionType and Text are not copied.
        /// </summary>
        public calsavikPointLoad_Generic(calsavikPointLoad_Generic OldPL) : base(OldPL)
        {
        }

        protected override void HandleCloned(calsavikPointLoad clone)
        {
            base.HandleCloned(clone);
            calsavikPointLoad_Generic cast = (calsavikPointLoad_Generic)clone;
        }
    }

    /// <summary>
    /// Point load holding many wall-related values. Only the live-load object and the wall object
    /// are mutable references, and only the live-load object is copied on Clone.
    /// </summary>
    public class calsavikPointLoad_Wall : calsavikPointLoad
    {
        private int mSpanNo;
        private double mDistToSupp;
        private double mFLW;
        private double mRLW;
        private double mRoofMass;
        private double mFloorMass;
        private Parameters.calsavikCS_LiveLoad mUpperFloorLiveLoad;
        private int mOpening;
        private bool mTestThisOpening;
        private double mG42Adjacent;
        private double mG45Adjacent;
        private double mOpening_Equiv_RLW;
        private Parameters.calsavikCS_WallParameters mWallObject;
        /// <summary>
        /// Defaults to 1 rather than 0.
        /// </summary>
        private double mNoStoreysWalls = 1;

        public double Opening_Equiv_TG { get; set; }
        public double Opening_Equiv_LintelSupportingTG { get; set; }
        public double Opening_Equiv_SupportingGTSetback { get; set; }
        public string OpeningData { get; set; }
        public double Opening_Equiv_GTSetback { get; set; }

        public calsavikPointLoad_Wall()
        { }

        /// <summary>
        /// Copies the upper-floor live load when one is present. The wall object and Position stay
        /// shared with the original, and the auto-property values are already copied by
        /// MemberwiseClone.
        /// </summary>
        protected override void HandleCloned(calsavikPointLoad clone)
        {
            base.HandleCloned(clone);
            calsavikPointLoad_Wall cast = (calsavikPointLoad_Wall)clone;
            if (mUpperFloorLiveLoad != null)
            {
                cast.UpperFloorLiveLoad = new Parameters.calsavikCS_LiveLoad(mUpperFloorLiveLoad);
            }
        }

        /// <summary>
        /// Both branches print the same fields in the same order; without an upper-floor live load,
        /// the UDL slot reads "0.0". WallLoad is called in either branch, so TheWall must be set
        /// first.
        /// </summary>
        public string DebugToString()
        {
            if (mUpperFloorLiveLoad != null)
            {
                return mPosition.StartPos.ToString() + "-" + mSetPointLoad.ToString("####0") + "-" + mFLW.ToString("#0.00") + "-" + mFloorMass.ToString() + "-" + mUpperFloorLiveLoad.UDL.ToString("#0.0") + "-" + WallLoad().ToString("#0.00") + "-" + mRLW.ToString("#0.00") + "-" + mRoofMass.ToString("#0.00") + "-" + mG42Adjacent.ToString("#0.00000") + "-" + mG45Adjacent.ToString("#0.00000");
            }
            else
            {
                return mPosition.StartPos.ToString() + "-" + mSetPointLoad.ToString("####0") + "-" + mFLW.ToString("#0.00") + "-" + mFloorMass.ToString() + "-0.0-" + WallLoad().ToString("#0.00") + "-" + mRLW.ToString("#0.00") + "-" + mRoofMass.ToString("#0.00") + "-" + mG42Adjacent.ToString("#0.00000") + "-" + mG45Adjacent.ToString("#0.00000");
            }
        }

        /// <summary>
        /// Reads the current load from the wall object on each call, so it follows later changes to
        /// that object; throws NullReferenceException when TheWall is null.
        /// </summary>
        public double WallLoad() // from WallParamObejct
        {
            return mWallObject.WallLoad;
        }

        public double DistToSupp { get { return mDistToSupp; } set { mDistToSupp = value; } }
        public double FLW { get { return mFLW; } set { mFLW = value; } }
        public double RLW { get { return mRLW; } set { mRLW = value; } }
        public double RoofMass { get { return mRoofMass; } set { mRoofMass = value; } }
        public double FloorMass { get { return mFloorMass; } set { mFloorMass = value; } }
        public Parameters.calsavikCS_LiveLoad UpperFloorLiveLoad { get { return mUpperFloorLiveLoad; } set { mUpperFloorLiveLoad = value; } }
        public int Opening { get { return mOpening; } set { mOpening = value; } }
        public bool TestThisOpening { get { return mTestThisOpening; } set { mTestThisOpening = value; } }
        public double NoStoreysWalls { get => mNoStoreysWalls; set => mNoStoreysWalls = value; }
        public double G42Adjacent { get { return mG42Adjacent; } set { mG42Adjacent = value; } }
        public double G45Adjacent { get { return mG45Adjacent; } set { mG45Adjacent = value; } }
        public double Opening_Equiv_RLW { get { return mOpening_Equiv_RLW; } set { mOpening_Equiv_RLW = value; } }
        public Parameters.calsavikCS_WallParameters TheWall { get { return mWallObject; } set { mWallObject = value; } }
        public int SpanNo { get => mSpanNo; set => mSpanNo = value; }

    }

}
