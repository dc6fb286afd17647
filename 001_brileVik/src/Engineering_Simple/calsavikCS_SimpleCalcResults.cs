using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using solsaFen.Results;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// The results of one span-table design: a product and section with its capacity and rigidity ratios,
    /// its serviceability load cases, its reactions and its installation notes.
    /// </summary>
    public class calsavikCS_SimpleCalcResults : calsavikCS_Results
    {
        private string mTempStore = "";
        private List<calsavikCS_DesignInput> mAdditionalDesignInputs = new List<calsavikCS_DesignInput>();

        public calsavikCS_SimpleCalcResults() : base()
        {
            JsonId = "calsavikCS_SimpleCalcResults";
            Rigidity_Ok = true;
        }

        /// <summary>
        /// This chains to the default constructor so JsonId and Rigidity_Ok are set here too.
        /// </summary>
        public calsavikCS_SimpleCalcResults(calsavikEnumCountry inCountry, calsavikCS_Region inRegion, calsavikEnumSpanType inSpanType, int inNumSections, calsavikCS_Product inProduct, calsavikCS_Section inSection) : this()
        {
            Country = inCountry;
            Region = inRegion;
            SpanType = inSpanType;
            ProductAndSection = new calsavikCS_ProductAndSection(inCountry, inRegion, inNumSections, inProduct, inSection);
        }

        public calsavikEnumSpanType SpanType { get; set; }

        public bool Rigidity_Ok { get; set; }

        public string StrengthIndicator { get; set; } = "";

        public string StiffnessIndicator { get; set; } = "";

        public bool GLTAAMode { get; set; }

        public int GLTAAServiceClass { get; set; }

        public List<calsavikCS_DesignInput> AdditionalDesignInputs
        {
            get { return mAdditionalDesignInputs; }
            set { mAdditionalDesignInputs = value; }
        }

        /// <summary>
        /// Holds the columns of a span table, comma separated.
        /// </summary>
        public string TempStore
        {
            get { return mTempStore; }
            set { mTempStore = value; }
        }

        public void AddToTempStore(string Value)
        {
            // No comma goes before the first value, so "a" then "b" gives "a,b". Adding "" to an
            // empty store leaves it empty, and the next value then gets no comma either.
            if (mTempStore != "")
            {
                mTempStore += ",";
            }
            mTempStore += Value;
        }

        /// <summary>
        /// The span-table cell of this result: the span in metres, or "-" where the section does not reach it.
        /// </summary>
        public string TableString(double Span)
        {
            // A span of zero or less, or either ratio below 1, gives "-". A ratio of exactly 1
            // still counts as reaching the span.
            if (Span <= 0 || CapacityRatio < 1 || RigidityRatioSpansAndOH() < 1)
            {
                return "-";
            }
            // The format gives one decimal and keeps a leading zero, so 4 gives "4.0" and 0.5
            // gives "0.5".
            return Span.ToString("####0.0");
        }

        public void StoreNote(string Note)
        {
            // A duplicate note is skipped, so each note keeps the place where it was first added.
            if (!RawNotes.Contains(Note))
            {
                RawNotes.Add(Note);
            }
        }

        /// <summary>
        /// Stores the reaction of a reaction load case: end supports are support 1, intermediate (or horizontal) supports support 2.
        /// </summary>
        public void AddReactionInformation(double K1, double Reaction, calsavikEnumReactionLoadCase ReactionLoadCase, double Bearing, calsavikEnumSupportType SupportType, double WebBearing)
        {
            calsavikCS_LoadCaseReaction reaction = new calsavikCS_LoadCaseReaction();
            reaction.K1 = K1;
            reaction.Reaction = Reaction;
            reaction.ReactionLoadCaseNo = ReactionLoadCase;
            // Math.Round rounds halves to even by default, so 2.5 gives 2 and 3.5 gives 4.
            reaction.Bearing = (int)Math.Round(Bearing);
            reaction.WebBearing = (int)Math.Round(WebBearing);
            reaction.SupportType = SupportType;
            // Every support type other than EndSupport is stored as support 2.
            reaction.SupportNo = SupportType == calsavikEnumSupportType.EndSupport ? 1 : 2;
            Reactions.AddReaction(reaction.SupportNo, reaction);
        }

        /// <summary>
        /// Sets the bearing lengths found by the design on the reactions already stored.
        /// </summary>
        public void Addreactionbearings(double EndBearing, double IntermediateBearing, int FactorUsed)
        {
            BearingFactorUsed = FactorUsed;
            // This overwrites the bearing of every reaction stored so far. Reactions added after
            // this call keep the bearing they were given.
            foreach (calsavikCS_LoadCaseSupportReactions support in Reactions)
            {
                foreach (calsavikCS_LoadCaseReaction reaction in support)
                {
                    reaction.Bearing = (int)Math.Round(reaction.SupportType == calsavikEnumSupportType.EndSupport ? EndBearing : IntermediateBearing);
                }
            }
        }

        public int BearingFactorUsed { get; set; }
    }

    /// <summary>
    /// All the results of a span-table design.
    /// </summary>
    public class calsavikColl_CalcResults_AllSimple : List<calsavikCS_SimpleCalcResults>
    {
        /// <summary>
        /// Puts the results in the order they are offered: the most economical first, that is the smallest
        /// section (depth, then breadth, then number of members), then the lowest ratios.
        /// </summary>
        public void DoSort()
        {
            this.Sort(delegate (calsavikCS_SimpleCalcResults a, calsavikCS_SimpleCalcResults b)
            {
                int result = a.ProductAndSection.Section.DepthDisplay.CompareTo(b.ProductAndSection.Section.DepthDisplay);
                if (result == 0)
                {
                    // This compares total breadth, breadth times number of members, so two 45 wide
                    // members tie with one 90 wide member and the tie falls to SortValue.
                    result = (a.ProductAndSection.Section.BreadthDisplay * a.ProductAndSection.NumSections).CompareTo(b.ProductAndSection.Section.BreadthDisplay * b.ProductAndSection.NumSections);
                }
                if (result == 0)
                {
                    result = a.SortValue().CompareTo(b.SortValue());
                }
                return result;
            });
        }
    }
}
