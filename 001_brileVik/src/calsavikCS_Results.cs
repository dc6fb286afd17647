/*
 * Holds the calculated results for one member design and turns them into report elements, note
 * text and bracket selections. The abstract results class keeps the product and section, capacity
 * ratio, load-case collections for the main spans and two overhangs, per-support reactions and a
 * list of installation notes. Its constructor creates these so the formatting members can run on a
 * fresh result. Rigidity-ratio members read each collection's critical load case and return raw
 * numbers, values rounded to one decimal for sorting, or display strings. The table builders
 * produce report elements, and their WithStyle variants wrap them in the HTMLStart and HTMLEnd
 * elements. VerifyBracket checks a bracket against the reactions at chosen supports, replaces
 * earlier bracket notes with a new one and records the choice in a nested bracket object that can
 * describe itself as text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using solsaFen.Members;
using solsaFen.Results;

namespace solsaFen
{
    /// <summary>
    /// Abstract base for a member's results. CapacityRatioPretty is its one virtual member, so a
    /// derived type can change the capacity ratio text while CapacityRatioDisplay keeps the fixed
    /// format.
    /// </summary>
    public abstract class calsavikCS_Results
    {
        /// <summary>
        /// Records which bracket was chosen at a support and how it is fixed. When VerifyBracket
        /// succeeds it creates a fresh one and fills the id, maker, fastener type and both fastener
        /// counts; the bracket count and the user-entered values stay at their defaults in that
        /// path.
        /// </summary>
        public class calsavikCS_DesignedBracket
        {
            /// <summary>
            /// Text values compared with the bracket id. Of the three, only TEXT_MULTIGRIP is read
            /// in this class: it doubles the count in NumberOff and selects the per-side wording in
            /// UniqueString.
            /// </summary>
            public static String TEXT_MULTIGRIP = "Multigrip";
            public static String TEXT_MINIGRIP = "Minigrip";
            public static String TEXT_PRYDA = "Pryda";

            /// <summary>
            /// Single backing field read and written by both Id and BracketCode, so either name
            /// sees the same value. A null id makes UniqueString report that no bracket is
            /// assigned.
            /// </summary>
            private string mId;
            /// <summary>
            /// The JSON keys in this class are short codes given by JsonProperty. Changing one
            /// changes the key written out and also the key looked for when JSON is read back, so
            /// data already stored would no longer map onto the member.
            /// </summary>
            [JsonProperty(PropertyName = "MK")]
            public string Maker;
            [JsonProperty(PropertyName = "FT")]
            public calsavikEnumFastenerType Fastener;
            [JsonProperty(PropertyName = "NF")]
            public int NoFasteners;
            [JsonProperty(PropertyName = "NFU")]
            public int NoUpliftFasteners;
            /// <summary>
            /// Has no JsonProperty attribute, so it is serialized under its own property name
            /// rather than a short code.
            /// </summary>
            public calsavikEnumBracketState BracketState { get; set; }
            [JsonProperty(PropertyName = "NB")]
            public int NoOfBrackets { get; set; }
            [JsonProperty(PropertyName = "UNB")]
            public int UserNoOfBrackets { get; set; }
            /// <summary>
            /// UniqueString prints this user-entered count, not NoFasteners, which is the count
            /// VerifyBracket computes.
            /// </summary>
            [JsonProperty(PropertyName = "UNF")]
            public int UserNoFasteners { get; set; }
            [JsonProperty(PropertyName = "MT")]
            public calsavikEnumMountType MountingType { get; set; }
            [JsonProperty(PropertyName = "UF")]
            public calsavikEnumFastenerType UserFastener { get; set; }


            /// <summary>
            /// MemberwiseClone gives a shallow copy. Every member here is a string, int or enum, so
            /// changing the copy never affects the original.
            /// </summary>
            public calsavikCS_Results.calsavikCS_DesignedBracket Clone()
            {
                return (calsavikCS_Results.calsavikCS_DesignedBracket)this.MemberwiseClone();
            }

            /// <summary>
            /// Ignored for JSON because Id exposes the same field and is already written out. Both
            /// read and write mId.
            /// </summary>
            [JsonIgnore]
            public String BracketCode
            {
                get => mId;
                set => mId = value;

            }

            /// <summary>
            /// Chooses the mount type by case-insensitive substring. "Full depth" gives FullDepth,
            /// "partial" gives PartialDepth, and any other text, including an empty string, falls
            /// back to TopMount. FULL is tested first, so a value containing both words maps to
            /// FullDepth. A null value throws on ToUpper.
            /// </summary>
            public void MountTypeText(String value)
            {
                if (value.ToUpper().Contains("FULL"))
                    MountingType = calsavikEnumMountType.FullDepth;

                else if (value.ToUpper().Contains("PARTIAL"))
                    MountingType = calsavikEnumMountType.PartialDepth;
                else
                    MountingType = calsavikEnumMountType.TopMount;

            }

            /// <summary>
            /// Counts the physical brackets to supply. The TEXT_MULTIGRIP id is doubled, matching
            /// the each-side wording in UniqueString, so 3 brackets give 6. Any other id, including
            /// null, returns NoOfBrackets unchanged. The comparison is exact and case-sensitive.
            /// </summary>
            public int NumberOff()
            {
                if (this.mId == TEXT_MULTIGRIP)
                {
                    return NoOfBrackets * 2;
                }
                else
                {
                    return NoOfBrackets;
                }
            }



            /// <summary>
            /// Write-only aliases for the fields and properties above. Values set through them are
            /// read back only through the original members.
            /// </summary>
            public int NumberOfBrackets { set => NoOfBrackets = value; }
            public int UserNumberOfBrackets { set => UserNoOfBrackets = value; }
            public int UserNumberFasteners { set => UserNoFasteners = value; }
            public calsavikEnumMountType MountType { set => MountingType = value; }
            public calsavikEnumFastenerType UserFastenerType { set => UserFastener = value; }
            public int No_Fasteners_Uplift { set => NoUpliftFasteners = value; }
            public int No_Fasteners { set => NoFasteners = value; }
            public calsavikEnumFastenerType FastenerType { set => Fastener = value; }
            /// <summary>
            /// The only alias here with a getter; VerifyBracket sets the bracket id through it.
            /// </summary>
            public string Id { get => mId; set => mId = value; }
            public string Manufacturer { set => Maker = value; }

            /// <summary>
            /// Builds a one-line description of the bracket and its fixing. For the TEXT_MULTIGRIP
            /// id the text gives bracket count, maker, id with plural, and fasteners per tab. For
            /// any other non-null id it gives maker, id and fasteners, and a null id yields the
            /// unassigned message. Nails get fixed nail wording, and every fastener type other than
            /// Nails is described as screws.
            /// </summary>
            public String UniqueString()
            {
                if (this.mId == TEXT_MULTIGRIP)
                {
                    String retValue = "";
                    String Plural = "";
                    // The plural is added only above one. So 1 bracket reads "<id> each side" and
                    // 2 read "<id>s each side"; a count of 0 also stays singular.
                    if (NoOfBrackets > 1)
                    {
                        Plural = "s";
                    }
                    if (Fastener == calsavikEnumFastenerType.Nails)
                    {
                        // For example 2 brackets with nails and UserNoFasteners of 4 give "2
                        // <maker> <id>s each side using 4/35x3.15 FH nails" followed by the
                        // per-tab wording.
                        retValue = NoOfBrackets.ToString() + " " + Maker + " " + this.mId + Plural + " each side using " + this.UserNoFasteners.ToString() + "/35x3.15 FH nails/multigrip tab";
                    }
                    else
                    {
                        retValue = NoOfBrackets.ToString() + " " + Maker + " " + this.mId + Plural + " each side using " + this.UserNoFasteners.ToString() + " screws/multigrip tab";
                    }
                    return retValue;
                }
                else if (this.mId != null)
                {
                    if (Fastener == calsavikEnumFastenerType.Nails)
                    {
                        return Maker + " " + this.mId + " using " + this.UserNoFasteners.ToString() + "/35x3.15 FH nails to member";
                    }
                    else
                    {
                        return Maker + " " + this.mId + " using " + this.UserNoFasteners.ToString() + " screws";
                    }
                }
                else
                {
                    // Reached only when mId is null. An empty-string id still takes the branch
                    // above and prints with a blank id.
                    return "Bracket not assigned";
                }
            }
        }

        #region "Constructor"
        /// <summary>
        /// Creates every collection the formatting and notes members read, so they work on a new
        /// result. The two designed brackets and Region are not created here and stay null until
        /// assigned.
        /// </summary>
        public calsavikCS_Results()
        {
            ProductAndSection = new calsavikCS_ProductAndSection();
            LoadCaseCollection = new Results.calsavikColl_LoadCases(); ;
            OverhangLoadCaseCollection = new Results.calsavikColl_LoadCases(); ;
            OverhangBLoadCaseCollection = new Results.calsavikColl_LoadCases(); ;
            Reactions = new Results.calsavikCS_LoadCaseReactions();
            RawNotes = new List<string>();
            Notes = new List<Results.calsavikCS_InstallationNote>();
        }
        #endregion

        public string JsonId { get; set; }

        /// <summary>
        /// Passed through to the fastener count calculations in VerifyBracketSupport_Fastener.
        /// </summary>
        public int ApplicationCategory { get; set; }

        /// <summary>
        /// Read unrounded by SortValue and rounded to one decimal by the display members.
        /// </summary>
        public double CapacityRatio { get; set; }

        /// <summary>
        /// Set only when VerifyBracket succeeds: A for support numbers 1 or 3, B for 2 or 3.
        /// </summary>
        public solsaFen.calsavikCS_Results.calsavikCS_DesignedBracket DesignedBracketA { get; set; }
        public solsaFen.calsavikCS_Results.calsavikCS_DesignedBracket DesignedBracketB { get; set; }
        /// <summary>
        /// Main-span load cases. Several members read its CriticalLoadCase without first checking
        /// the collection for null, unlike the two overhang collections, so it must stay non-null.
        /// </summary>
        public Results.calsavikColl_LoadCases LoadCaseCollection { get; set; }
        public Results.calsavikColl_LoadCases OverhangLoadCaseCollection { get; set; }
        public Results.calsavikColl_LoadCases OverhangBLoadCaseCollection { get; set; }
        /// <summary>
        /// Per-support reaction lists. They are indexed from zero in the calculator table and
        /// fetched by one-based support number through GetLoadCaseSupportReactions elsewhere.
        /// </summary>
        public Results.calsavikCS_LoadCaseReactions Reactions { get; set; }
        public List<String> RawNotes { get; set; }
        /// <summary>
        /// Installation notes listed by the notes members. VerifyBracket removes and adds entries
        /// whose UniqueID starts with "Bracket".
        /// </summary>
        public List<Results.calsavikCS_InstallationNote> Notes { get; set; }


        /// <summary>
        /// Backs Country. The reaction and serviceability note generators and the fastener
        /// calculations receive this field directly.
        /// </summary>
        private calsavikEnumCountry mCountry;

        public calsavikEnumCountry Country
        {
            get
            {
                return this.mCountry;
            }
            set
            {
                this.mCountry = value;
            }
        }

        public solsaFen.calsavikCS_Region Region { get; set; }
        public solsaFen.calsavikCS_ProductAndSection ProductAndSection { get; set; }

        /// <summary>
        /// Computed text, excluded from JSON.
        /// </summary>
        [JsonIgnore]
        public string ProductAndSectionPretty { get => ProductAndSection.ToStringPretty(); }


        // Required so that we can uniquely identify results.
        [JsonIgnore]
        public int UniqueId { get; set; }


        /// <summary>
        /// Math.Round with one digit uses its default midpoint rule, which rounds halves to the
        /// even digit. The result feeds both text members below.
        /// </summary>
        public double CapacityRatioRound()
        {
            return Math.Round(this.CapacityRatio, 1);
        }
        /// <summary>
        /// Formats the rounded ratio with at least one integer digit and exactly one decimal. For
        /// example 0.84 gives "0.8" and 12.34 gives "12.3".
        /// </summary>
        public virtual String CapacityRatioPretty()
        {
            return CapacityRatioRound().ToString("####0.0"); ;
        }

        /// <summary>
        /// Gives the same text as the base CapacityRatioPretty but is not routed through it, so an
        /// override of CapacityRatioPretty does not change this value.
        /// </summary>
        public string CapacityRatioDisplay
        {
            get
            {
                return CapacityRatioRound().ToString("####0.0");
            }
        }


        /// <summary>
        /// Builds "count/section description", where the count prefix appears only for more than
        /// one section. Two sections give "2/&lt;section&gt; &lt;description&gt;", and a single
        /// section gives "&lt;section&gt; &lt;description&gt;".
        /// </summary>
        public String ResultMember()
        {
            String result = "";
            if (this.ProductAndSection.NumSections > 1)
            {
                result = this.ProductAndSection.NumSections.ToString() + "/";
            }
            result += this.ProductAndSection.Section.ToString() + " ";

            result += this.ProductAndSection.Product.ProductDescription;

            return result;
        }

        /// <summary>
        /// Puts the product description first, then a tab, then the optional count and the section,
        /// for example "&lt;description&gt;", tab, "2/&lt;section&gt; ". The trailing space after
        /// the section is kept.
        /// </summary>
        public String ResultMemberForTables()
        {
            String result = this.ProductAndSection.Product.ProductDescription;
            result += "\t";
            if (this.ProductAndSection.NumSections > 1)
            {
                result = result + this.ProductAndSection.NumSections.ToString() + "/";
            }
            result += this.ProductAndSection.Section.ToString() + " ";
            return result;
        }

        /// <summary>
        /// Returns the raw main-span critical rigidity ratio, or double.MaxValue when there is no
        /// critical load case. That is the same value the overhang methods use to sort a missing
        /// result to the bottom.
        /// </summary>
        public double RigidityRatioMainSpans()
        {
            if (this.LoadCaseCollection.CriticalLoadCase!=null)
            {
                return this.LoadCaseCollection.CriticalLoadCase.RR;
            } else
            {
                return double.MaxValue;
            }
        }

        /// <summary>
        /// Returns the smaller unrounded ratio of the overhang and main-span critical load cases.
        /// The overhang starts at double.MaxValue so a missing overhang never wins, while the main
        /// span starts at 0. Only OverhangLoadCaseCollection is considered; Overhang B is not read
        /// here.
        /// </summary>
        public double RigidityRatioSpansAndOH()
        {
            double dblRR1 = double.MaxValue;
            double dblRR2 = 0;


            if (this.OverhangLoadCaseCollection != null && this.OverhangLoadCaseCollection.CriticalLoadCase != null)
            {
                dblRR1 = this.OverhangLoadCaseCollection.CriticalLoadCase.RR;
            }

            if (this.LoadCaseCollection.CriticalLoadCase != null)
            {
                dblRR2 = this.LoadCaseCollection.CriticalLoadCase.RR;
            }


            // For example overhang 1.4 and main span 2.1 return 1.4. When the two values are
            // equal, the main-span value is returned.
            if (dblRR1 < dblRR2)
            {
                return dblRR1;
            }
            else
            {
                return dblRR2;
            }
        }

        

        /// <summary>
        /// Not marked JsonIgnore, so this read-only text is serialized along with the data.
        /// </summary>
        public string RigidityRatioSpansAndOHDisplay
        {
            get
            {
                return RigidityRatioSpansAndOHPretty();
            }
        }
        

        /// <summary>
        /// Makes the same choice as RigidityRatioSpansAndOH, but rounds each ratio to one decimal
        /// first and returns text, with "-" when the chosen value is about zero. With no critical
        /// load case in either collection, the overhang stays at double.MaxValue and the main span
        /// at 0, so 0 is chosen and "-" is shown.
        /// </summary>
        public String RigidityRatioSpansAndOHPretty()
        {

            double dblRR = 0;

            double dblRR1 = double.MaxValue;
            string result = "";
            double dblRR2 = 0;


            if (this.OverhangLoadCaseCollection != null && this.OverhangLoadCaseCollection.CriticalLoadCase != null)
            {
                dblRR1 = Math.Round(this.OverhangLoadCaseCollection.CriticalLoadCase.RR, 1);
            }

            if (this.LoadCaseCollection.CriticalLoadCase != null)
            {
                dblRR2 = Math.Round(this.LoadCaseCollection.CriticalLoadCase.RR, 1);
            }


            if (dblRR1 < dblRR2)
            {
                dblRR = dblRR1;
            }
            else
            {
                dblRR = dblRR2;
            }
            // IsAlmostEqual tests the rounded value, so any ratio that rounds to 0.0 also prints
            // as "-".
            if (calsavikCS_GlobalProcedures.IsAlmostEqual(dblRR, 0))
            {
                result = "-";
            }
            else
            {
                result = dblRR.ToString("####0.0");
            }
            return result;
        }



        /// <summary>
        /// Excluded from JSON, unlike RigidityRatioSpansAndOHDisplay and CapacityRatioDisplay,
        /// which have no JsonIgnore.
        /// </summary>
        [JsonIgnore]
        public string RigidityRatioMainSpansDisplay
        {
            get
            {
                return RigidityRatioMainSpansPretty();
            }
        }

        /// <summary>
        /// Returns an empty string when there is no main-span critical load case and "-" when its
        /// ratio rounds to 0.0. Otherwise it returns the ratio rounded to one decimal, e.g. 2.46
        /// gives "2.5".
        /// </summary>
        public String RigidityRatioMainSpansPretty()
        {
            String result = "";

            double dblRR = 0;


            if (this.LoadCaseCollection.CriticalLoadCase != null)
            {
                dblRR = Math.Round(this.LoadCaseCollection.CriticalLoadCase.RR, 1);

                if (calsavikCS_GlobalProcedures.IsAlmostEqual(dblRR, 0))
                {
                    result = "-";
                }
                else
                {
                    result = dblRR.ToString("####0.0");
                }
            }

            return result;
        }



        /// <summary>
        /// Gives the first overhang's critical ratio rounded to one decimal for sorting. A missing
        /// overhang and a ratio that rounds to zero both return double.MaxValue, so they sort after
        /// any real value.
        /// </summary>
        public double RigidityRatioOH1()
        {
            if (this.OverhangLoadCaseCollection != null && this.OverhangLoadCaseCollection.CriticalLoadCase != null)
            {
                double dblRR = Math.Round(this.OverhangLoadCaseCollection.CriticalLoadCase.RR, 1);
                if (calsavikCS_GlobalProcedures.IsAlmostEqual(dblRR, 0))
                {
                    return double.MaxValue; // Value to force to sort to the bottom.
                }
                else
                {
                    return dblRR;
                }
            }
            else
            {
                return double.MaxValue;
            }

        }

        /// <summary>
        /// Same rule as RigidityRatioOH1, but read from OverhangBLoadCaseCollection.
        /// </summary>
        public double RigidityRatioOH2()
        {
            if (this.OverhangBLoadCaseCollection != null && this.OverhangBLoadCaseCollection.CriticalLoadCase != null)
            {
                double dblRR = Math.Round(this.OverhangBLoadCaseCollection.CriticalLoadCase.RR, 1);
                if (calsavikCS_GlobalProcedures.IsAlmostEqual(dblRR, 0))
                {
                    return double.MaxValue; // Value to force to sort to the bottom.
                }
                else
                {
                    return dblRR;
                }
            }
            else
            {
                return double.MaxValue;
            }

        }

        /// <summary>
        /// Text form of the first overhang ratio: empty when there is no overhang result, "-" when
        /// it rounds to 0.0, otherwise one decimal. Unlike RigidityRatioOH1, a missing result gives
        /// empty text rather than a large number.
        /// </summary>
        public String RigidityRatioOH1Pretty()
        {
            double dblRR = 0;

            String strRR = "";



            if (this.OverhangLoadCaseCollection != null && this.OverhangLoadCaseCollection.CriticalLoadCase != null)
            {
                dblRR = Math.Round(this.OverhangLoadCaseCollection.CriticalLoadCase.RR, 1);

                if (calsavikCS_GlobalProcedures.IsAlmostEqual(dblRR, 0))
                {
                    strRR = "-";
                }
                else
                {
                    strRR = dblRR.ToString("####0.0");
                }
            }
            return strRR;

        }
        /// <summary>
        /// Same as RigidityRatioOH1Pretty, reading OverhangBLoadCaseCollection.
        /// </summary>
        public String RigidityRatioOH2Pretty()
        {
            double dblRR = 0;

            String strRR = "";



            if (this.OverhangBLoadCaseCollection != null && this.OverhangBLoadCaseCollection.CriticalLoadCase != null)
            {
                dblRR = Math.Round(this.OverhangBLoadCaseCollection.CriticalLoadCase.RR, 1);

                if (calsavikCS_GlobalProcedures.IsAlmostEqual(dblRR, 0))
                {
                    strRR = "-";
                }
                else
                {
                    strRR = dblRR.ToString("####0.0");
                }
            }
            return strRR;
        }


        /// <summary>
        /// Builds the installation requirements section: a bold heading numbered by SectionNo, a
        /// blank line, then one bulleted title-value pair per note. For example SectionNo 3 gives
        /// "3) Installation requirements". Only this result's top-level Notes are listed; the
        /// nested notes that NotesRecursive returns are not expanded here.
        /// </summary>
        public List<Members.calsavikCS_DCElement> GenerateNotes(int SectionNo)
        {
            List<calsavikCS_DCElement> element = new List<calsavikCS_DCElement>();
            element.Add(new calsavikCS_DCElementText("<b>" + SectionNo.ToString() + ") Installation requirements</b>"));

            // Needed so the spacing appears consistent.
            element.Add(calsavikCS_DCElement.BlankLine);


            foreach (Results.calsavikCS_InstallationNote note in this.Notes)
            {
                // Null notes and notes with empty ShortText are skipped, so they add no empty
                // bullet.
                if (note != null && note.ShortText != "")
                {
                    // &#8226; is a bullet point.
                    element.Add(new calsavikCS_DCElementTitleValuePair("&#8226; ", note.ShortText, calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.BulletedList, 230));


                }
            }
            return element;

        }


        /// <summary>
        /// Combines the two ratios with equal weight, each scaled by 1000. For example a rigidity
        /// ratio of 1.2 and a capacity ratio of 0.8 give 1200 + 800 = 2000. The rigidity part is
        /// the unrounded minimum from RigidityRatioSpansAndOH.
        /// </summary>
        public double SortValue()
        {
            return this.RigidityRatioSpansAndOH() * 1000 + this.CapacityRatio * 1000;
        }

        /// <summary>
        /// Unrounded main-span critical ratio, or 0 when there is none. This missing-case value
        /// differs from RigidityRatioMainSpans, which returns double.MaxValue.
        /// </summary>
        [JsonIgnore]
        public double RigidityRatioRaw
        {
            get
            {
                if (this.LoadCaseCollection.CriticalLoadCase != null)
                {
                    return this.LoadCaseCollection.CriticalLoadCase.RR;
                } else
                {
                    return 0;
                }
            }

        }

        #region "Notes"
        /// <summary>
        /// Expands each top-level note through ALLINSTALLATIONNOTES.GetNotesRecursive, the same
        /// expansion NotesRecursive returns. It then returns true as soon as one expanded note has
        /// a non-empty ImageName. With no notes it returns false.
        /// </summary>
        public bool InstallationNotesHasAnImage()
        {
            List<solsaFen.Results.calsavikCS_InstallationNote> notes = new List<solsaFen.Results.calsavikCS_InstallationNote>();
            foreach (solsaFen.Results.calsavikCS_InstallationNote item in this.Notes)
            {
                notes.AddRange(designITLists.ALLINSTALLATIONNOTES.GetNotesRecursive(item));
            }

            foreach (solsaFen.Results.calsavikCS_InstallationNote item in notes)
            {
                if (item.ImageName != "")
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Flattens the top-level notes by appending, in order, whatever GetNotesRecursive returns
        /// for each one.
        /// </summary>
        public List<solsaFen.Results.calsavikCS_InstallationNote> NotesRecursive()
        {
            List<solsaFen.Results.calsavikCS_InstallationNote> retValue = new List<solsaFen.Results.calsavikCS_InstallationNote>();
            foreach (solsaFen.Results.calsavikCS_InstallationNote item in this.Notes)
            {
                retValue.AddRange(designITLists.ALLINSTALLATIONNOTES.GetNotesRecursive(item));
            }
            return retValue;
        }
        /// <summary>
        /// Joins the top-level notes' ShortText with "|". A separator is added only once text
        /// exists, so a leading empty note adds nothing, but an empty note later in the list still
        /// adds one: "A", "", "B" give "A||B".
        /// </summary>
        public string AllNotesDelimited()
        {
            String retValue = "";
            foreach (Results.calsavikCS_InstallationNote note in this.Notes)
            {
                if (retValue != "")
                {
                    retValue += "|";
                }
                retValue += note.ShortText;
            }

            return retValue;
        }

        /// <summary>
        /// Same join as AllNotesDelimited, but with a tab between notes.
        /// </summary>
        [JsonIgnore]
        public String NotesAsString
        {
            get
            {
                String retValue = "";
                foreach (solsaFen.Results.calsavikCS_InstallationNote note in this.Notes)
                {
                    if (retValue != "")
                    {
                        retValue += "\t";
                    }
                    retValue += note.ShortText;
                }

                return retValue;
            }
        }

        /// <summary>
        /// Same join, with a single line feed character between notes.
        /// </summary>
        [JsonIgnore]
        public String NotesAsStringCRLF
        {
            get
            {
                String retValue = "";
                foreach (solsaFen.Results.calsavikCS_InstallationNote note in this.Notes)
                {
                    if (retValue != "")
                    {
                        retValue += "\n";
                    }
                    retValue += note.ShortText;
                }

                return retValue;
            }

        }

        /// <summary>
        /// Tab-joins the ImageName of each top-level note that has both a non-empty NoteID and a
        /// non-empty ImageName. Unlike InstallationNotesHasAnImage, nested notes are not searched.
        /// </summary>
        public String NoteImagesAsString()
        {
            String retValue = "";
            foreach (solsaFen.Results.calsavikCS_InstallationNote note in this.Notes)
            {
                if (note.NoteID != "" & note.ImageName != "")
                {
                    if (retValue != "")
                    {
                        retValue += "\t";
                    }
                    retValue += note.ImageName;
                }
            }

            return retValue;
        }
        /// <summary>
        /// Returns the distinct values of NoteCaptionsAndImages in the dictionary's enumeration
        /// order. List.Contains drops repeats, so two keys sharing one value give a single entry.
        /// </summary>
        public List<string> NoteImages()
        {
            var noteCaptions = this.NoteCaptionsAndImages();
            List<string> retValue = new List<string>();

            foreach (var item in noteCaptions)
            {
                if (retValue.Contains(item.Value) == false)
                {
                    retValue.Add(item.Value);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Comma-joins NoteImages, so two images give "a,b" with no trailing comma, and an empty
        /// list gives an empty string.
        /// </summary>
        public String NoteImagesCSV()
        {
            String retValue = "";
            foreach (var item in this.NoteImages())
            {
                if (retValue != "")
                {
                    retValue += ",";
                }
                retValue += item;
            }

            return retValue;


        }

        /// <summary>
        /// Passes one dictionary by ref to GetImageNames for each note with a non-empty NoteID, so
        /// entries accumulate across notes. Notes without a NoteID contribute nothing.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> NoteCaptionsAndImages()
        {
            System.Collections.Generic.Dictionary<string, string> retValue = new Dictionary<string, string>();

            foreach (Results.calsavikCS_InstallationNote note in this.Notes)
            {

                if (note.NoteID != "")
                {
                    designITLists.ALLINSTALLATIONNOTES.GetImageNames(note.NoteID, ref retValue);
                }
            }

            return retValue;
        }

        #endregion

        /// <summary>
        /// Wraps the reaction table between the HTMLStart and HTMLEnd elements. When PrintNotes is
        /// set, a bold "For &lt;product and section&gt;" line comes first, and the notes that
        /// GenerateReactionTable appends also fall inside the wrapper.
        /// </summary>
        public List<Members.calsavikCS_DCElement> GenerateReactionTableWithStyle(calsavikEnumScreenNames ScreenId, bool PrintNotes)
        {
            List<calsavikCS_DCElement> element = new List<calsavikCS_DCElement>();

            element.AddRange(calsavikCS_GlobalProcedures.HTMLStart());
            if (PrintNotes)
            {
                element.Add(new calsavikCS_DCElementText("For " + this.ProductAndSection.ToString(), CALSAVIKEnumDCFormat.Bold));
            }
            element.AddRange(this.GenerateReactionTable(ScreenId, PrintNotes));


            element.AddRange(calsavikCS_GlobalProcedures.HTMLEnd());


            return element;
        }

        /// <summary>
        /// Selects the table layout by screen. The six listed screens get one block per support
        /// from DoGenerateReactionTableCalculator; all other screens get the single-table layout
        /// from DoGenerateReactionTableSimple.
        /// </summary>
        public List<Members.calsavikCS_DCElement> GenerateReactionTable(calsavikEnumScreenNames ScreenId, bool PrintNotes)
        {
            List<calsavikCS_DCElement> retValue = new List<calsavikCS_DCElement>();

            if (ScreenId == calsavikEnumScreenNames.ENG_JOIST | ScreenId == calsavikEnumScreenNames.ENG_BEARER | ScreenId == calsavikEnumScreenNames.LAYITOUT_BEAM | ScreenId == calsavikEnumScreenNames.LAYITOUT_JOIST | ScreenId == calsavikEnumScreenNames.LAYITOUT_RAFTER | ScreenId == calsavikEnumScreenNames.FLOORJOIST_HOLES)
            {
                retValue.AddRange(this.DoGenerateReactionTableCalculator(PrintNotes));
            }
            else
            {
                retValue.AddRange(this.DoGenerateReactionTableSimple(PrintNotes));
            }
            return retValue;
        }


        /// <summary>
        /// Builds one table with a row per reaction load case. Each row shows k1 and the support 1
        /// reaction in the End column and, when there is more than one support, support 2's
        /// reaction in a fourth column. Values are keyed by load case number, sorted, then emitted
        /// in that order, followed by the country's reaction notes when PrintNotes is set.
        /// </summary>
        private List<calsavikCS_DCElement> DoGenerateReactionTableSimple(bool PrintNotes)
        {
            List<calsavikCS_DCElement> retValue = new List<calsavikCS_DCElement>();

            String strValue = "";


            int numCols;

            String style;
            String[] thEle, tdEle;

            calsavikCS_DCElementTable result;

            calsavikCS_DCElement[] rowElement2 = null;

            // With two or more supports the table is four columns wide, and a top banner row puts
            // the design reaction heading over the two reaction columns via colspan. With one
            // support it is three columns, and the heading sits over the single reaction column.
            if (this.Reactions.SupportCount > 1)
            {
                numCols = 4;
                style = "table100";
                thEle = new String[] { "cellborder25", "cellborder25", "cellborder25", "cellborder25" };
                result = new calsavikCS_DCElementTable(style, numCols, thEle, calsavikEnumAlignment.left, calsavikEnumAlignment.center, calsavikEnumAlignment.center, calsavikEnumAlignment.center);

                tdEle = new string[3];
                tdEle[0] = "class=\"cellnoborder25\"";
                tdEle[1] = "class=\"cellnoborder25\"";
                tdEle[2] = "width=\"50%\" colspan=\"2\"";

                rowElement2 = new calsavikCS_DCElement[numCols];
                rowElement2[2] = new calsavikCS_DCElementText("Limit States Design Reaction<sup>2,3</sup>", CALSAVIKEnumDCFormat.Bold);
                // AddRow returns the row, so its third cell can be switched to a header cell. The
                // first two cells of this banner row stay empty.
                result.AddRow(rowElement2, tdEle).Alternate_td_or_th[2] = "th ";
            }
            else
            {
                style = "table80";
                numCols = 3;
                thEle = new String[] { "cellborder33", "cellborder33", "cellborder33" };
                result = new calsavikCS_DCElementTable(style, numCols, thEle, calsavikEnumAlignment.left, calsavikEnumAlignment.center, calsavikEnumAlignment.center);



                tdEle = new string[3];
                tdEle[0] = "class=\"cellnoborder33\"";
                tdEle[1] = "class=\"cellnoborder33\"";
                tdEle[2] = "width=\"33%\"";

                rowElement2 = new calsavikCS_DCElement[numCols];
                rowElement2[2] = new calsavikCS_DCElementText("Limit States Design Reaction<sup>2,3</sup>", CALSAVIKEnumDCFormat.Bold);
                result.AddRow(rowElement2, tdEle).Alternate_td_or_th[2] = "th ";
            }


            // Default heading for the fourth column; it is replaced below when support 2 is
            // horizontal.
            strValue = "Intermediate kN";

            calsavikCS_DCElement[] rowElement = new calsavikCS_DCElement[numCols];
            rowElement[0] = new calsavikCS_DCElementText("Load case", CALSAVIKEnumDCFormat.Bold);
            rowElement[1] = new calsavikCS_DCElementText("k<sub>1</sub><sup>1</sup>", CALSAVIKEnumDCFormat.Bold);
            rowElement[2] = new calsavikCS_DCElementText("End kN<sup>4</sup>\n", CALSAVIKEnumDCFormat.Bold);

            if (this.Reactions.SupportCount > 1)
            {
                // The heading follows the support type of only the first support 2 reaction, so
                // that list must hold at least one entry whenever SupportCount is above one.
                if (Reactions.GetLoadCaseSupportReactions(2)[0].SupTp == calsavikEnumSupportType.Horizontal)
                {
                    strValue = "Horizontal kN";
                }
                rowElement[3] = new calsavikCS_DCElementText(strValue, CALSAVIKEnumDCFormat.Bold);
            }
            result.AddRow(rowElement).IsHeader = true;


            // Maps the load case number, as text, to "k1,Rn" from support 1, e.g. "0.57,12.3",
            // with k1 to two decimals and the reaction to one. Support 2 then appends "|Rn",
            // giving "0.57,12.3|20.1".
            Dictionary<string, string> sortedDic = new Dictionary<string, string>();
            string value = "";

            foreach (calsavikCS_LoadCaseReaction rct in Reactions.GetLoadCaseSupportReactions(1))
            {
                value = rct.K1.ToString("####0.00") + "," + rct.Rn.ToString("####0.0");
                // Dictionary.Add throws if support 1 lists the same load case number twice.
                sortedDic.Add(((int)(rct.RLCNo)).ToString(), value);
            }
            if (this.Reactions.SupportCount > 1)
            {

                // Only support 2 is read for the fourth column, whatever SupportCount is.
                foreach (calsavikCS_LoadCaseReaction rct in Reactions.GetLoadCaseSupportReactions(2))
                {
                    value = rct.Rn.ToString("####0.0");
                    if (sortedDic.ContainsKey(((int)(rct.RLCNo)).ToString()))
                    {
                        sortedDic[((int)(rct.RLCNo)).ToString()] += "|" + value;
                    }
                    else
                    {
                        value = rct.K1.ToString("####0.00") + "," + rct.Rn.ToString("####0.0");
                        sortedDic.Add(((int)(rct.RLCNo)).ToString(), value);
                    }
                }

            }



            // Copies keys and values into parallel arrays so BubbleSort2Arrays can reorder them
            // together. A new dictionary is then filled in the sorted order, and the row loop
            // below walks it.
            string[] keySorting = new string[sortedDic.Count];
            string[] valuesSorting;


            sortedDic.Keys.CopyTo(keySorting, 0);
            sortedDic.Values.CopyTo((valuesSorting = new string[sortedDic.Count]), 0);


            calsavikCS_GlobalProcedures.BubbleSort2Arrays<string>(keySorting, valuesSorting);

            sortedDic = new Dictionary<string, string>();


            for (int i = 0; i < keySorting.Length; i++)
            {
                sortedDic.Add(keySorting[i], valuesSorting[i]);
            }


            String[] bothValues2, vals2;

            String str = "";

            foreach (KeyValuePair<string, string> kvp in sortedDic)
            {
                // Splits the stored value into the support 1 part before "|" and, if present, the
                // support 2 reaction. The first part then splits on "," into k1 and reaction.
                bothValues2 = kvp.Value.Split('|');
                vals2 = bothValues2[0].Split(',');

                rowElement = new calsavikCS_DCElement[numCols];
                // Enum.Parse on the numeric key text gives the load case enum with that value, and
                // its equation text becomes the row label.
                rowElement[0] = new calsavikCS_DCElementText(calsavikCS_GlobalProcedures.GetReactionEquation((calsavikEnumReactionLoadCase)Enum.Parse(typeof(calsavikEnumReactionLoadCase), kvp.Key, false)));
                rowElement[1] = new calsavikCS_DCElementText(vals2[0]);
                rowElement[2] = new calsavikCS_DCElementText(vals2[1]);
                if (bothValues2.Length > 1)
                {
                    str = bothValues2[1];
                    rowElement[3] = new calsavikCS_DCElementText(str);
                }
                result.AddRow(rowElement);
            }



            retValue.Add(result);


            // Three blank lines separate the table from the country-specific reaction notes.
            if (PrintNotes)
            {
                retValue.Add(calsavikCS_DCElement.BlankLine);
                retValue.Add(calsavikCS_DCElement.BlankLine);
                retValue.Add(calsavikCS_DCElement.BlankLine);
                retValue.AddRange(calsavikCS_Job.GenerateReactionNotes(this.mCountry));
            }
            return retValue;
        }

        /// <summary>
        /// Builds one table that lists, for every support, a bold support row and then one row per
        /// load case with k1 and reaction. It runs only when Reactions holds at least two entries
        /// and returns an empty list otherwise. Any exception while building returns null instead
        /// of a list.
        /// </summary>
        private List<calsavikCS_DCElement> DoGenerateReactionTableCalculator(bool PrintNotes)
        {
            List<calsavikCS_DCElement> retValue = new List<calsavikCS_DCElement>();

            int numCols;
            String[] tdEle;
            String style;

            calsavikCS_DCElementTable result = null;

            calsavikCS_DCElement[] rowElement = null;
            calsavikCS_DCElement[] rowElement2 = null;


            try
            {
                if (this.Reactions.Count - 1 > 0)
                {
                    style = "table80";
                    numCols = 3;
                    tdEle = new String[] { "cellborder33", "cellborder33", "cellborder33" };
                    result = new calsavikCS_DCElementTable(style, numCols, tdEle, calsavikEnumAlignment.left, calsavikEnumAlignment.center, calsavikEnumAlignment.center);

                    rowElement = new calsavikCS_DCElement[3];
                    rowElement[0] = new calsavikCS_DCElementText("Load case", CALSAVIKEnumDCFormat.Bold);
                    rowElement[1] = new calsavikCS_DCElementText("k<sub>1</sub><sup>1</sup>", CALSAVIKEnumDCFormat.Bold);
                    rowElement[2] = new calsavikCS_DCElementText("Reaction kN<sup>4</sup>\n", CALSAVIKEnumDCFormat.Bold);



                    result.AddRow(rowElement).IsHeader = true;


                    string value = "";

                    Dictionary<decimal, string> sortedDic = new Dictionary<decimal, string>();

                    decimal keyValue = 0;
                    string[] vals;

                    decimal[] keySorting = new decimal[sortedDic.Count];
                    string[] valuesSorting;
                    keySorting = new decimal[sortedDic.Count];
                    valuesSorting = new string[sortedDic.Count];

                    // Supports are numbered from 1 for labels while Reactions is indexed from 0,
                    // hence Reactions[i - 1]. The dictionary is recreated per support, so rows
                    // never mix supports.
                    for (int i = 1; i <= this.Reactions.Count; i++)
                    {
                        sortedDic = new Dictionary<decimal, string>();
                        foreach (calsavikCS_LoadCaseReaction rct in this.Reactions[i - 1])
                        {

                            //Don't include blanks, that is if the record represents the user supplied reactions for a particular reaction
                            //and for the specific reaction it was not entered.
                            if ((int)rct.RLCNo > 0)
                            {
                                value = rct.K1.ToString("#0.00") + "," + rct.Rn.ToString("#0.0");
                                // A positive reaction keys on the load case number, and a zero or
                                // negative one on the number plus 0.1. So load case 3 with Rn -4.2
                                // keys as 3.1 and gets its own row beside a positive case 3.
                                if (rct.Rn > 0)
                                {
                                    keyValue = (int)(rct.RLCNo);
                                }
                                else
                                {
                                    keyValue = ((int)(rct.RLCNo)) + 0.1M;
                                }

                                // When the same key recurs, the entry with the larger absolute
                                // reaction is kept. The stored reaction is parsed back from its
                                // one-decimal text, so the comparison uses that rounded value.
                                if (sortedDic.ContainsKey(keyValue))
                                {
                                    vals = sortedDic[keyValue].Split(',');
                                    if (Math.Abs(rct.Rn) > Math.Abs(double.Parse(vals[1])))
                                    {
                                        sortedDic[keyValue] = value;
                                    }
                                }
                                else
                                {
                                    sortedDic.Add(keyValue, value);
                                }
                            }
                        }


                        keySorting = new decimal[sortedDic.Count];
                        valuesSorting = new string[sortedDic.Count];

                        sortedDic.Keys.CopyTo(keySorting, 0);
                        sortedDic.Values.CopyTo(valuesSorting, 0);

                        // Sorts the keys together with their values by ref, then rebuilds the
                        // dictionary in the order the sort leaves them.
                        calsavikCS_GlobalProcedures.BubbleSortDblStr(ref keySorting, ref valuesSorting);

                        sortedDic = new Dictionary<decimal, string>();
                        for (int j = 0; j < keySorting.Length; j++)
                        {
                            sortedDic.Add(keySorting[j], valuesSorting[j]);
                        }

                        rowElement2 = new calsavikCS_DCElement[3];
                        rowElement2[1] = new calsavikCS_DCElementText("");
                        rowElement2[2] = new calsavikCS_DCElementText("");

                        // The first support is labelled "Support A/End". Later supports use
                        // (char)(i + 64), so 2 gives B and 3 gives C; they are marked Internal
                        // before the last support and End at SupportCount.
                        if (i == 1)
                        {
                            rowElement2[0] = new calsavikCS_DCElementText("Support A/End", CALSAVIKEnumDCFormat.Bold);
                        }
                        else if (i < this.Reactions.SupportCount)
                        {
                            rowElement2[0] = new calsavikCS_DCElementText("Support " + ((char)(i + 64)).ToString() + "/Internal", CALSAVIKEnumDCFormat.Bold);
                        }
                        else if (i == this.Reactions.SupportCount)
                        {
                            rowElement2[0] = new calsavikCS_DCElementText("Support " + ((char)(i + 64)).ToString() + "/End", CALSAVIKEnumDCFormat.Bold);
                        }
                        result.AddRow(rowElement2);
                        foreach (KeyValuePair<decimal, string> kvp in sortedDic)
                        {

                            rowElement = new calsavikCS_DCElement[3];

                            rowElement = new calsavikCS_DCElement[numCols];
                            // Truncating drops the 0.1 offset, so a non-positive row keyed 3.1
                            // maps back to load case 3 for its equation label.
                            keyValue = decimal.Truncate(kvp.Key);


                            rowElement[0] = new calsavikCS_DCElementText(calsavikCS_GlobalProcedures.GetReactionEquation((calsavikEnumReactionLoadCase)(Enum.Parse(typeof(calsavikEnumReactionLoadCase), keyValue.ToString(), false))));


                            value = kvp.Value;


                            rowElement[1] = new calsavikCS_DCElementText(value.Split(',')[0]);
                            rowElement[2] = new calsavikCS_DCElementText(value.Split(',')[1]);

                            result.AddRow(rowElement);
                        }

                    }

                    retValue.Add(result);
                }

                return retValue;
            }
            catch (Exception)
            {
                return null;
            }

        }

        #region "Serviceability"

        /// <summary>
        /// Serviceability counterpart of GenerateReactionTableWithStyle: the same optional bold
        /// heading and HTMLStart and HTMLEnd wrapping, placed around GenerateServiceabilityTable.
        /// </summary>
        public List<Members.calsavikCS_DCElement> GenerateServiceabilityTableWithStyle(bool PrintNotes, calsavikEnumSystem WhichSystem)
        {

            List<calsavikCS_DCElement> element = new List<calsavikCS_DCElement>();
            element.AddRange(calsavikCS_GlobalProcedures.HTMLStart());
            if (PrintNotes)
            {
                element.Add(new calsavikCS_DCElementText("For " + this.ProductAndSection.ToString(), CALSAVIKEnumDCFormat.Bold));
            }
            element.AddRange(this.GenerateServiceabilityTable(PrintNotes, WhichSystem));


            element.AddRange(calsavikCS_GlobalProcedures.HTMLEnd());

            return element;
        }
        /// <summary>
        /// Builds a four-column deflection table: a header row, the main-span rows, then an
        /// Overhang and an Overhang B section for each non-empty overhang collection. Each
        /// collection's PopulateCertificateGrid adds its rows to the shared table by ref and
        /// returns a flag. If any call returns true, the critical load case footnote is appended
        /// below the table.
        /// </summary>
        public List<Members.calsavikCS_DCElement> GenerateServiceabilityTable(bool PrintNotes, calsavikEnumSystem WhichSystem)
        {
            List<calsavikCS_DCElement> retValue = new List<calsavikCS_DCElement>();


            bool displayFootnote = false;

            calsavikCS_DCElementTable result = new calsavikCS_DCElementTable("table100", 4, new string[] { "cellborder25", "cellborder25", "cellborder25", "cellborder25" }, calsavikEnumAlignment.left, calsavikEnumAlignment.center, calsavikEnumAlignment.center, calsavikEnumAlignment.center);


            calsavikCS_DCElement[] rowElement = new calsavikCS_DCElement[4];
            rowElement[0] = new calsavikCS_DCElementText("Load case", CALSAVIKEnumDCFormat.Bold);
            rowElement[1] = new calsavikCS_DCElementText("Limit<sup>3</sup> on average deflection<sup>2</sup>", CALSAVIKEnumDCFormat.Bold);
            rowElement[2] = new calsavikCS_DCElementText("Estimated average deflection<sup>2</sup>", CALSAVIKEnumDCFormat.Bold);
            rowElement[3] = new calsavikCS_DCElementText("Rigidity ratio<sup>4</sup>", CALSAVIKEnumDCFormat.Bold);
            // Main-span rows come first. Their PopulateCertificateGrid flag, like the overhang
            // ones, can only switch the footnote on, never off.
            result.AddRow(rowElement).IsHeader = true;

            //Spans
            if (this.LoadCaseCollection.PopulateCertificateGrid(this.ProductAndSection.Product, ref result))
            {
                displayFootnote = true;
            }

            //Overhangs 1
            if (this.OverhangLoadCaseCollection != null && this.OverhangLoadCaseCollection.Count > 0)
            {
                // A blank row and a bold label row, with the other three cells left empty,
                // separate each overhang section from the rows above.
                result.AddBlankRow();

                rowElement = new calsavikCS_DCElement[4];
                rowElement[0] = new calsavikCS_DCElementText("Overhang", CALSAVIKEnumDCFormat.Bold);
                result.AddRow(rowElement);
                if (OverhangLoadCaseCollection.PopulateCertificateGrid(this.ProductAndSection.Product, ref result))
                {
                    displayFootnote = true;
                }
            }

            if (this.OverhangBLoadCaseCollection != null && this.OverhangBLoadCaseCollection.Count > 0)
            {
                result.AddBlankRow();

                rowElement = new calsavikCS_DCElement[4];
                rowElement[0] = new calsavikCS_DCElementText("Overhang B", CALSAVIKEnumDCFormat.Bold);
                result.AddRow(rowElement);
                if (OverhangBLoadCaseCollection.PopulateCertificateGrid(this.ProductAndSection.Product, ref result))
                {
                    displayFootnote = true;
                }
            }

            //Add the table
            retValue.Add(result);


            // The footnote appears once, even if several collections marked a critical case.
            if (displayFootnote)
            {
                retValue.Add(new calsavikCS_DCElementText("<p id=\"smallfont\"><sup>*</sup>Critical serviceability load case</p>"));
            }

            // The notes depend on both the country and the chosen system.
            if (PrintNotes)
            {
                retValue.Add(calsavikCS_DCElement.BlankLine);
                retValue.Add(calsavikCS_DCElement.BlankLine);
                retValue.Add(calsavikCS_DCElement.BlankLine);
                retValue.AddRange(calsavikCS_Job.GenerateServiceabilityNotes(this.mCountry, WhichSystem));
            }

            return retValue;
        }
        #endregion


        #region "Bracketry"

        /// <summary>
        /// Forwards to VerifyBracketSupport_Fastener. FastenerType and NailType are passed on by
        /// value, so although they are declared ref they are never changed for the caller; the
        /// other ref values are updated as that method describes.
        /// </summary>
        public bool VerifyBracketSupport(calsavikEnumCountry Country, int SupportNo, int Section, calsavikEnumJointGroups StrengthGrp, ref calsavikEnumFastenerType FastenerType, ref calsavikEnumFastener NailType, ref int No_Fasteners, ref int MinBearing, ref int MinBearingWeb, int JoistHoles, bool SolidSection, ref bool WebStiffenerRequired, double BracketCapacity, ref int Max_no_fasteners_uplift)
        {
            return VerifyBracketSupport_Fastener(Country, SupportNo, Section, StrengthGrp, FastenerType, NailType, ref No_Fasteners, ref MinBearing, ref MinBearingWeb, JoistHoles, SolidSection, ref WebStiffenerRequired, BracketCapacity, ref Max_no_fasteners_uplift);
        }
        /// <summary>
        /// Checks every reaction at one support against the bracket and widens the caller's running
        /// totals. It returns false when any reaction exceeds the capacity or needs more uplift
        /// fasteners than the joist holes allow. MinBearing, MinBearingWeb, No_Fasteners and
        /// Max_no_fasteners_uplift are only raised, never reset, so two calls in a row leave the
        /// maximum over both supports. With no supports it returns true and leaves them untouched.
        /// </summary>
        public bool VerifyBracketSupport_Fastener(calsavikEnumCountry Country, int SupportNo, int Section, calsavikEnumJointGroups StrengthGrp, calsavikEnumFastenerType FastenerType, calsavikEnumFastener Fastener, ref int No_Fasteners, ref int MinBearing, ref int MinBearingWeb, int JoistHoles, bool SolidSection, ref bool WebStiffenerRequired, double BracketCapacity, ref int Max_no_fasteners_uplift)
        {
            bool retValue = false;

            int No_Uplift_Fasteners = 0;
            int No_Fasteners_attempt = 0;

            try
            {
                retValue = true;
                if (this.Reactions.SupportCount > 0)
                {
                    foreach (calsavikCS_LoadCaseReaction rct in this.Reactions.GetLoadCaseSupportReactions(SupportNo))
                    {
                        // The factored capacity must exceed the size of the reaction. Capacity 10
                        // with k1 0.57 allows 5.7, so a reaction of -6 fails, the result becomes
                        // false and the loop stops at once.
                        if (BracketCapacity * rct.K1 > Math.Abs(rct.Rn))
                        {
                            if (rct.Br > MinBearing)
                            {
                                MinBearing = rct.Br;
                            }
                            if (rct.WB > MinBearingWeb)
                            {
                                MinBearingWeb = rct.WB;
                            }
                            No_Fasteners_attempt = 0;


                            // Fasteners needed for this reaction with the chosen fastener type.
                            // The largest count over all passing reactions becomes No_Fasteners.
                            No_Fasteners_attempt = modFunctions.No_fasteners_for_brackets(Country, Section, rct.K1, rct.Rn, StrengthGrp, FastenerType, Fastener, this.ApplicationCategory);

                            // Positive reactions in any load case other than Strength1 also need
                            // uplift fasteners, counted according to the number of joist holes.
                            // JoistHoles 2 uses the standard calculation with 3.75 nails, 1 uses
                            // the multinail variant, and any other value reuses the ordinary
                            // count.
                            if (rct.Rn > 0 && rct.LC != calsavikEnumLoadCases.Strength1)
                            {
                                if (JoistHoles == 2)
                                {
                                    No_Uplift_Fasteners = modFunctions.No_fasteners_for_brackets(Country, Section, rct.K1, rct.Rn, StrengthGrp, calsavikEnumFastenerType.Nails, calsavikEnumFastener.dia3_75Nail, this.ApplicationCategory);
                                }
                                else if (JoistHoles == 1)
                                {
                                    No_Uplift_Fasteners = modFunctions.No_fasteners_for_brackets_multinail(Country, Section, rct.K1, rct.Rn, StrengthGrp, calsavikEnumFastenerType.Nails, calsavikEnumFastener.dia3_75Nail, this.ApplicationCategory);
                                }
                                else
                                {
                                    No_Uplift_Fasteners = No_Fasteners_attempt;
                                }

                                // Only counts above 2 are recorded as the uplift maximum, so
                                // VerifyBracket adds no uplift wording for 2 or fewer.
                                if (No_Uplift_Fasteners > 2 && No_Uplift_Fasteners > Max_no_fasteners_uplift)
                                {
                                    Max_no_fasteners_uplift = No_Uplift_Fasteners;
                                }

                                // Needing more uplift fasteners than joist holes fails the
                                // support, but the loop continues, so later reactions still raise
                                // the outputs; with JoistHoles 0, any uplift fastener fails.
                                // Otherwise, more than 2 uplift fasteners in a non-solid section
                                // requires web stiffeners.
                                if (No_Uplift_Fasteners > JoistHoles)
                                {
                                    retValue = false;
                                }
                                else if (No_Uplift_Fasteners > 2 && SolidSection == false)
                                {
                                    WebStiffenerRequired = true;
                                }
                            }

                            if (No_Fasteners_attempt > No_Fasteners)
                            {
                                No_Fasteners = No_Fasteners_attempt;
                            }
                        }
                        else
                        {
                            // Breaking here leaves the outputs reflecting only the reactions
                            // checked so far.
                            retValue = false;
                            break;
                        }
                    }
                }
                return retValue;

            }
            catch (calsavikCS_Exception ex)
            {
                // Known exceptions gain this method's name in their trace; any other exception is
                // wrapped together with it.
                throw ex.AddTrace("VerifyBracketSupport_Fastener");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "VerifyBracketSupport_Fastener");
            }
        }

        /// <summary>
        /// Designs the bracket fixing for SupportNo 1 (first support), 2 (last support) or 3
        /// (both), then writes the bracket installation note and DesignedBracketA or B. It fails
        /// when a reaction check fails, the required fastener count exceeds NumHoles, a nail type
        /// other than the three handled is given, or the bearing does not fit. On failure it throws
        /// for every screen except CARPORTPURLINS, which returns false. On success it returns true
        /// and, for screens other than carport purlins and ceiling joists, puts the bracket text in
        /// Message.
        /// </summary>
        public bool VerifyBracket(calsavikEnumScreenNames ScreenId, int SupportNo, String BracketId, String Manufacturer, calsavikEnumFastener NailType, int NumHoles, calsavikEnumFastener ScrewType, calsavikEnumJointGroups StrengthGrp, calsavikEnumFastenerType FastenerType, int BracketBearing, int JoistHoles, double BracketCapacity, ref String Message)
        {
            Message = "";
            Results.calsavikCS_InstallationNote noteToAdd, existNote;
            String retValue = "";
            String displayValue = "";
            String separator = "";
            String noteId = "";
            String productDescriptor = "";

            bool bFoundBracket = false;
            bool bOK = false;
            int numberFasteners = 0, numberBolts = 0, minBearing = 0, minBearingWeb = 0, maxUpliftFasteners = 0;
            bool bWebStiffener = false;
            String Text = "";
            int j = 0;
            int tmpInt;
            bool bRemoveIt = false;
            // Only solid cross sections avoid the web stiffener requirement that follows from more
            // than 2 uplift fasteners.
            bool bIsSolidSection = (ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.Solid);

            #region "Get Result Info"
            // Support 2 means the last support, at SupportCount, not literally support two. For 3,
            // the second check runs only if the first passed and reuses the same ref totals, so
            // fastener counts and bearings become the maximum over both ends.
            if (SupportNo == 1)
            {
                bOK = VerifyBracketSupport(this.mCountry, SupportNo, this.ProductAndSection.NumSections, StrengthGrp, ref FastenerType, ref NailType, ref numberFasteners, ref minBearing, ref minBearingWeb, JoistHoles, bIsSolidSection, ref bWebStiffener, BracketCapacity, ref maxUpliftFasteners);
                Text = "Support A:   ";
            }
            else if (SupportNo == 2)
            {
                bOK = VerifyBracketSupport(this.mCountry, this.Reactions.SupportCount, this.ProductAndSection.NumSections, StrengthGrp, ref FastenerType, ref NailType, ref numberFasteners, ref minBearing, ref minBearingWeb, JoistHoles, bIsSolidSection, ref bWebStiffener, BracketCapacity, ref maxUpliftFasteners);
                Text = "Support " + calsavikCS_GlobalProcedures.GetAscChar(this.Reactions.SupportCount) + ":   ";
            }
            else if (SupportNo == 3)
            {
                bOK = VerifyBracketSupport(this.mCountry, 1, this.ProductAndSection.NumSections, StrengthGrp, ref FastenerType, ref NailType, ref numberFasteners, ref minBearing, ref minBearingWeb, JoistHoles, bIsSolidSection, ref bWebStiffener, BracketCapacity, ref maxUpliftFasteners);

                if (bOK)
                {
                    bOK = VerifyBracketSupport(this.mCountry, this.Reactions.SupportCount, this.ProductAndSection.NumSections, StrengthGrp, ref FastenerType, ref NailType, ref numberFasteners, ref minBearing, ref minBearingWeb, JoistHoles, bIsSolidSection, ref bWebStiffener, BracketCapacity, ref maxUpliftFasteners);
                    Text = "Supports A & " + calsavikCS_GlobalProcedures.GetAscChar(this.Reactions.SupportCount) + ":   ";

                }

            }

            // Any other SupportNo leaves bOK false and goes straight to the failure branch.
            if (bOK)
            {
                bOK = false;

                // Each fastener branch passes only if the required count fits NumHoles, then
                // raises the count to at least 6. So 4 required gives 6, both in the note and in
                // NoFasteners.
                if (FastenerType == calsavikEnumFastenerType.Screws)
                {
                    if (numberFasteners <= NumHoles)
                    {
                        bOK = true;
                        if (numberFasteners < 6)
                        {
                            numberFasteners = 6;
                        }
                        retValue = numberFasteners.ToString() + "/ 45 mm x 12g hexagon head Type 17 screws";
                        // Uplift wording appears only above 2 fasteners, matching the threshold in
                        // VerifyBracketSupport_Fastener.
                        if (maxUpliftFasteners > 2)
                        {
                            displayValue = maxUpliftFasteners.ToString() + "/ 45 mm x 12g hexagon head Type 17 screws";
                        }
                    }
                }
                else
                {
                    // Nail types other than the three listed leave bOK false.
                    if (NailType == calsavikEnumFastener.dia2_8Nail)
                    {
                        if (numberFasteners <= NumHoles)
                        {
                            bOK = true;
                            if (numberFasteners < 6)
                            {
                                numberFasteners = 6;
                            }
                            retValue = numberFasteners.ToString() + "/35 mm x 2.8 FH nails";
                            if (maxUpliftFasteners > 2)
                            {
                                displayValue = maxUpliftFasteners.ToString() + "/35 mm x 2.8 FH nails";
                            }
                        }
                    }
                    else if (NailType == calsavikEnumFastener.dia3_15Nail)
                    {
                        if (numberFasteners <= NumHoles)
                        {
                            bOK = true;
                            if (numberFasteners < 6)
                            {
                                numberFasteners = 6;
                            }
                            retValue = numberFasteners.ToString() + "/35 mm x 3.15 FH nails";
                            if (maxUpliftFasteners > 2)
                            {
                                displayValue = maxUpliftFasteners.ToString() + "/35 mm x 3.15 FH nails";
                            }
                        }
                    }
                    else if (NailType == calsavikEnumFastener.dia3_75Nail)
                    {
                        if (numberFasteners <= NumHoles)
                        {
                            bOK = true;
                            if (numberFasteners < 6)
                            {
                                numberFasteners = 6;
                            }
                            retValue = numberFasteners.ToString() + "/40 mm x 3.75 FH nails";
                            if (maxUpliftFasteners > 2)
                            {
                                displayValue = maxUpliftFasteners.ToString() + "/40 mm x 3.75 FH nails";
                            }
                        }
                    }
                }

                //There is only one connection to the supporting member in carports.
                if (ScreenId == calsavikEnumScreenNames.CARPORTPURLINS || ScreenId == calsavikEnumScreenNames.CEILINGJOISTS)
                {
                    // These two screens use a full-sentence note with a fixed note id and detail
                    // number, and join any extra sentences with ". ".
                    separator = ". ";

                    if (ScreenId == calsavikEnumScreenNames.CEILINGJOISTS)
                    {
                        noteId = "DETAILR1";
                        productDescriptor = "1";
                    }
                    else
                    {
                        noteId = "CARPURLCONNECTION";
                        productDescriptor = "4";
                    }
                    retValue = "Fix with " + Manufacturer + " " + BracketId + " (or equivalent) using " + retValue + " to each member  - Detail R" + productDescriptor + ", supporting members " + StrengthGrp + " or better.";
                }
                else
                {
                    // Other screens prefix the support label, e.g. "Support A:   <manufacturer>
                    // <id> with 6/35 mm x 3.15 FH nails to supporting member (<group>)". The
                    // uplift fasteners to the supported member are added when present, and this
                    // text also becomes Message.
                    retValue = Text + Manufacturer + " " + BracketId + " with " + retValue + " to supporting member (" + StrengthGrp + ")";
                    if (displayValue != "")
                    {
                        retValue = retValue + " and " + displayValue + " to the supported member";
                    }
                    displayValue = retValue;
                    // A single-character marker replaces ". " as the joiner between the bracket
                    // text and the sentences appended to it in the note.
                    separator = Convert.ToString('þ');
                }


                // Bearing check: it passes when the largest required bearing fits the bracket.
                // Otherwise it passes only with a positive web bearing that fits, which forces web
                // stiffeners. With BracketBearing 35, bearing 45 and web bearing 30 it passes with
                // stiffeners; with web bearing 0 it fails.
                if (bOK)
                {
                    bOK = false;

                    if (minBearing > BracketBearing)
                    {
                        if (minBearingWeb > 0 && minBearingWeb <= BracketBearing)
                        {
                            bOK = true;
                            bWebStiffener = true;
                        }
                    }
                    else
                    {
                        bOK = true;
                    }
                }
            }
            #endregion
            if (bOK)
            {
                noteToAdd = new Results.calsavikCS_InstallationNote();
                // The removal loop below parses UniqueID "Bracket_<SupportNo>" to replace an
                // earlier note for the same support.
                noteToAdd.UniqueID = "Bracket_" + SupportNo.ToString();
                noteToAdd.Product = "";

                // The manufacturer's recommendation sentence is added only for screens other than
                // carport purlins and ceiling joists.
                if (ScreenId != calsavikEnumScreenNames.CARPORTPURLINS && ScreenId != calsavikEnumScreenNames.CEILINGJOISTS)
                {
                    noteToAdd.ShortText = retValue + separator + "Brackets to be installed strictly in accordance with bracket manufacturers' recommendation.";
                }
                else
                {
                    noteToAdd.ShortText = retValue;
                }
                noteToAdd.NoteID = noteId;
                // Ceiling joists still get the stiffener sentence; only carport purlins omit it.
                if (bWebStiffener && !(ScreenId == calsavikEnumScreenNames.CARPORTPURLINS))
                {
                    noteToAdd.ShortText = noteToAdd.ShortText + separator + "Web stiffeners required - Install as per Detail F6.";
                }

                // Walks backwards so RemoveAt never shifts an entry not yet visited. It removes
                // bracket notes for the same support and, for SupportNo 3, also those for 1 and 2,
                // since the new note covers both ends.
                j = this.Notes.Count - 1;

                while ((j >= 0))
                {
                    existNote = this.Notes[j];
                    bRemoveIt = false;
                    tmpInt = 0;

                    if (existNote.UniqueID.StartsWith("Bracket"))
                    {
                        // The number after the underscore is parsed. A non-numeric suffix leaves
                        // tmpInt at 0, which matches no support.
                        int.TryParse(existNote.UniqueID.Split('_')[1], out tmpInt);
                        if (tmpInt == SupportNo)
                        {
                            bRemoveIt = true;
                        }
                        if (SupportNo == 3 && (tmpInt == 1 | tmpInt == 2))
                        {
                            bRemoveIt = true;
                        }
                        if (bRemoveIt)
                        {
                            this.Notes.RemoveAt(j);
                        }

                    }
                    j += -1;
                }
                // Strips the recommendation sentence from the remaining bracket notes, so once the
                // new note is added, only it carries that sentence. The joiner in front of the
                // removed text stays.
                j = this.Notes.Count - 1;

                while ((j >= 0))
                {
                    existNote = this.Notes[j];
                    if (existNote.UniqueID.StartsWith("Bracket"))
                    {
                        existNote.ShortText = existNote.ShortText.Replace("Brackets to be installed strictly in accordance with bracket manufacturers' recommendation.", "");
                    }
                    j = j - 1;
                }

                // Appended last, after the two passes, so its own recommendation sentence is kept.
                this.Notes.Add(noteToAdd);

                // Message stays empty for ceiling joists and carport purlins.
                switch (ScreenId)
                {
                    case calsavikEnumScreenNames.CEILINGJOISTS:
                        break;
                    case calsavikEnumScreenNames.CARPORTPURLINS:
                        break;
                    default:
                        Message = displayValue;
                        break;
                }
                bFoundBracket = true;
            }
            else
            {
                //Otherwise in the floor joists nail size is disallowed.

                if (ScreenId != calsavikEnumScreenNames.CARPORTPURLINS)
                {
                    // The nails message offers screws as an alternative; both failure messages use
                    // the same exception type.
                    if (FastenerType == calsavikEnumFastenerType.Nails)
                    {
                        throw new calsavikCS_Exception("This bracket is not suitable for the design load using nails for connection. You could try using screws or select another bracket.", "designIT", "VerifyBracket");
                    }
                    else
                    {
                        throw new calsavikCS_Exception("This bracket is not suitable for the design load. Please select another bracket or seek engineering advice.", "VerifyBracket");
                    }
                }
                else
                {
                    // Carport purlins report failure by return value instead of an exception,
                    // which leaves the notes and designed brackets unchanged.
                    bFoundBracket = false;
                }


            }

            // A new bracket object replaces any earlier one for that end. Only the id, maker,
            // fastener type and the two computed counts are set.
            if (bFoundBracket)
            {
                // SupportNo 3 fills both A and B with the same values.
                if (SupportNo == 1 | SupportNo == 3)
                {
                    this.DesignedBracketA = new calsavikCS_DesignedBracket();
                    this.DesignedBracketA.Id = BracketId;
                    this.DesignedBracketA.Maker = Manufacturer;
                    this.DesignedBracketA.Fastener = FastenerType;
                    this.DesignedBracketA.NoFasteners = numberFasteners;
                    this.DesignedBracketA.NoUpliftFasteners = maxUpliftFasteners;
                }
                if (SupportNo == 2 | SupportNo == 3)
                {
                    this.DesignedBracketB = new calsavikCS_DesignedBracket();
                    this.DesignedBracketB.Id = BracketId;
                    this.DesignedBracketB.Maker = Manufacturer;
                    this.DesignedBracketB.Fastener = FastenerType;
                    this.DesignedBracketB.NoFasteners = numberFasteners;
                    this.DesignedBracketB.NoUpliftFasteners = maxUpliftFasteners;
                }
            }


            return bFoundBracket;
        }

        #endregion

    }
}
