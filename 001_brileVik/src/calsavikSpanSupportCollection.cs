/*
 * Holds a member's layout as an ordered list of support and span items between two cantilevers,
 * all measured in millimetres from the member's start, and derives lengths, counts,
 * classifications and text summaries from that list. Most accessors use 1-based numbering:
 * Supports and Spans return fresh lists with a placeholder at index 0, and get_Item, ItemSpan and
 * get_ItemSupport count from 1. AddSupport rebuilds the list from sorted support positions, and
 * GetModifiedSpanCollection derives a pre-camber copy with adjusted bearing widths. The two hole
 * validators sort the candidate holes by centre and test them against regions from
 * GetInvalidRegions and per-span limits found through GetSpanAtPos, writing the failure text onto
 * each failing hole. The state is serialised with Newtonsoft.Json under short property names, and
 * derived values are excluded with JsonIgnore.
 */
using solsaFen;
using solsaFen.Members;
using solsaFen.Results;
using solsaFen.calsavikLoads;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace solsaFen
{
    // Collection of span objects
    public class calsavikCS_SpanSupportCollection
    {
        /// <summary>
        /// Stored in CollType; GetModifiedSpanCollection and GetSupportsOnlyCollection pass it on
        /// to the collections they build.
        /// </summary>
        public enum CALSAVIKEnumCollectiontype
        {
            Normal,
            TieDown
        }

        /// <summary>
        /// Value returned by the SpanType property, which classifies the layout from its longest
        /// span and the spans next to it.
        /// </summary>
        public enum enumSpanType
        {
            SingleSpan,
            ContinuousSpan
        }

        #region Hole messages
        /// <summary>
        /// Texts written to HoleErrorMessage by ValidateHoles and Validate75mmHoleMax3PerSpan. Each
        /// failing check overwrites the message, so a hole that breaks several rules shows only the
        /// last one that was set.
        /// </summary>
        private const string HOLE_ERR_STRING_HOLE_ON_CANTILEVER = "Circular holes with diameter greater than 40 mm cannot be located on a cantilever.";
        private const string HOLE_ERR_STRING_NONCIRCULAR_HOLE_ON_CANTILEVER = "Non circular holes cannot be located on a cantilever.";
        private const string HOLE_ERR_STRING_HOLE_ON_SUPPORT = "Circular holes greater than 40 mm diameter not permitted this close to a support.";
        private const string HOLE_ERR_STRING_NONCIRCULAR_HOLE_ON_SUPPORT = "Non circular holes not permitted this close to a support.";
        private const string HOLE_ERR_STRING_HOLE_ON_LBW = "Circular holes greater than 40 mm diameter not permitted this close to a load bearing wall.";
        private const string HOLE_ERR_STRING_NONCIRCULAR_HOLE_ON_LBW = "Non circular holes not permitted this close to a load bearing wall.";
        private const string HOLE_ERR_STRING_HOLE_ON_OH1BackSpan = "Hole location not permitted on or this close to the cantilever";
        private const string HOLE_ERR_STRING_HOLE_ON_OH2BackSpan = "Hole location not permitted on or this close to the cantilever";
        private const string HOLE_ERR_STRING_HOLE_ON_JOIST_EDGE = "Holes must be located at least half the hole width from the joist end.";
        private const string HOLE_ERR_STRING_INVALID_HOLE_LENGTH = "The hole length cannot be greater than 2 times the hole height.";
        private const string HOLE_ERR_STRING_INVALID_REL_POSITIONS = "Minimum spacing between holes must be greater than 2 timers the greatest dimension of either hole.";
        private const string HOLE_ERR_STRING_TOO_MANY_HOLES_ON_SPAN = "Maximum 3 holes greater than 75 mm height/diameter per span.";
        private const string HOLE_ERR_STRING_TOO_MANY_RECT_HOLES_ON_SPAN = "Maximum 1 rectangular hole per span.";
        #endregion

        /// <summary>
        /// Marked JsonIgnore, so after deserialisation it holds the bool default of false until set
        /// again.
        /// </summary>
        [JsonIgnore]
        public bool IsValidFordrawing { get; set; }

        // Control misc. stuff, currently this allows me to remove the shading of cantilevers on preview graphs where the member is a tie down
        public CALSAVIKEnumCollectiontype CollectionType { set => CollType = value; }
        /// <summary>
        /// Serialised under the short name "CLT"; CollectionType above is a write-only alias for
        /// it.
        /// </summary>
        [JsonProperty("CLT")]
        public CALSAVIKEnumCollectiontype CollType { get; set; }

        /// <summary>
        /// Largest amount an end support gives up to its neighbours in GetModifiedEndBearing, and
        /// the amount each end bearing adds to a span in GetModifiedSpanCollection.
        /// </summary>
        public const int MAX_HALF_ENDBEARING_ADDITION = 15;
        /// <summary>
        /// Largest amount taken from each side of an intermediate support in
        /// GetModifiedIntermediateBearing, so such a support can shrink by up to 60.
        /// </summary>
        public const int MAX_HALF_INTBEARING_ADDITION = 30;
        /// <summary>
        /// An instance field rather than a const, so each collection holds its own copy.
        /// CreateRelativeMatrixSupports treats spans shorter than this as too short to separate
        /// their two supports.
        /// </summary>
        public int CONST_MIN_MEMBER_SPAN = 180;
        /// <summary>
        /// Used as a width threshold for supports (FullySupported, LargeSupport, SpanType,
        /// SpansString) and also as the 300 mm minimum hole clearance in ValidateHoles.
        /// </summary>
        public const int CONST_MAX_SUPPORT_WIDTH = 300;
        /// <summary>
        /// Added to each cantilever and to span ends next to intermediate supports when
        /// GetModifiedSpanCollection builds its pre-camber layout.
        /// </summary>
        public const int MIN_END_BEARING = 30;
        public const int MIN_INT_BEARING = 45;

        /// <summary>
        /// Overwritten on every read of SpanType; it is not a cached value that other members rely
        /// on.
        /// </summary>
        private enumSpanType m_SpanType;

        /// <summary>
        /// Ordered layout of the member, normally support, span, support and so on, as
        /// RebuildSpanSupportList produces it. Each item's Pos holds its absolute start and length.
        /// </summary>
        private List<calsavikSpanItem> m_Spans = new List<calsavikSpanItem>();
        /// <summary>
        /// Reached through OHA and OHB, which create an empty cantilever on first read, so code
        /// using those properties never sees null.
        /// </summary>
        private calsavikCantilever mCantileverA;
        private calsavikCantilever mCantileverB;
        /// <summary>
        /// Both lists are created lazily by Restraints and Member_Holes, so the fields can stay
        /// null until one of those getters runs.
        /// </summary>
        private List<calsavikCS_Restraint> mRestraints;
        private List<calsavikMemberHole> mHoles;
        private bool mFloorLevel;

        /// <summary>
        /// Serialised as "DSFD"; DesignCertFieldData below is a write-only alias for it.
        /// </summary>
        [JsonProperty("DSFD")]
        public calsavikCS_DesignCertFieldData DesignCertificateFieldData;
        /// <summary>
        /// Public fields serialised as "SP" and "SPT"; Spacing and SpacingText only write to them.
        /// </summary>
        [JsonProperty("SP")]
        public int Sp;
        [JsonProperty("SPT")]
        public string SpText;

        #region Related to spacing
        /// <summary>
        /// Write-only aliases, so callers can set the spacing through either name while only the
        /// short fields are serialised.
        /// </summary>
        public int Spacing { set => Sp = value; }
        public string SpacingText { set => SpText = value; }
        #endregion

        /// <summary>
        /// Write-only alias for DesignCertificateFieldData.
        /// </summary>
        public calsavikCS_DesignCertFieldData DesignCertFieldData { set => DesignCertificateFieldData = value; }

        // True = Floor Level  False = Roof level - there is a control representing float/not and Roof needs to be false - if it's on a tie down.
        public bool FloorLevel { get => mFloorLevel; set => mFloorLevel = value; }

        #region Constructors & Destructors
        /// <summary>
        /// Parameterless constructor, used when a collection is created without a type; CollType
        /// then defaults to Normal.
        /// </summary>
        public calsavikCS_SpanSupportCollection() { }
        /// <summary>
        /// Sets only the collection type; spans, cantilevers, restraints and holes start empty or
        /// are created on first access.
        /// </summary>
        public calsavikCS_SpanSupportCollection(CALSAVIKEnumCollectiontype CollType)
        {
            this.CollType = CollType;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Fixed display name, excluded from JSON.
        /// </summary>
        [JsonIgnore]
        public string PrettyObjectName { get => "Span/support collection"; }
        [JsonIgnore]
        public List<calsavikSpanItem> Supports
        {
            get
            {
                // Builds a new list on every call, so edits to the list itself do not reach
                // m_Spans, but the support items are the same objects and changes to them do. The
                // placeholder at index 0 lets Supports[1] be the first support and Count - 1 the
                // support count.
                List<calsavikSpanItem> returnValue = new List<calsavikSpanItem>();
                // Need to put a dummy span in so item count works for index.
                returnValue.Add(new calsavikSpanItem());
                foreach (calsavikSpanItem calsavikSP in m_Spans)
                {
                    if (calsavikSP.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Support)
                    {
                        returnValue.Add(calsavikSP);
                    }
                }
                return returnValue;
            }
        }
        [JsonIgnore]
        public List<calsavikSpanItem> Spans
        {
            get
            {
                // Same pattern as Supports but for span items: Spans[1] is the first span and
                // Count - 1 equals SpanCount.
                List<calsavikSpanItem> returnValue = new List<calsavikSpanItem>();
                // Need to put a dummy span in so item count works for index.
                returnValue.Add(new calsavikSpanItem());
                foreach (calsavikSpanItem calsavikSP in m_Spans)
                {
                    if (calsavikSP.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                    {
                        returnValue.Add(calsavikSP);
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Exposes the backing list itself, so callers that add or remove through Items change this
        /// collection directly.
        /// </summary>
        public List<calsavikSpanItem> Items { get => m_Spans; set => m_Spans = value; }
        /// <summary>
        /// Created on first read, so it never returns null unless null was set explicitly.
        /// </summary>
        public List<calsavikCS_Restraint> Restraints
        {
            get
            {
                if (mRestraints == null)
                {
                    mRestraints = new List<calsavikCS_Restraint>();
                }
                return mRestraints;
            }
            set
            {
                mRestraints = value;
            }
        }

        /// <summary>
        /// Write-only alias for Member_Holes, which is the member that is serialised.
        /// </summary>
        public List<calsavikMemberHole> MemberHoles { set => mHoles = value; }
        /// <summary>
        /// Serialised as "MHLS" and created on first read, so GetModifiedSpanCollection can add to
        /// it without a null check.
        /// </summary>
        [JsonProperty("MHLS")]
        public List<calsavikMemberHole> Member_Holes
        {
            get
            {
                if (mHoles == null)
                {
                    mHoles = new List<calsavikMemberHole>();
                }
                return mHoles;
            }
            set
            {
                mHoles = value;
            }
        }

        /// <summary>
        /// Write-only aliases; OHA and OHB are the serialised members with lazy creation.
        /// </summary>
        public calsavikCantilever CantileverA { set => mCantileverA = value; }
        public calsavikCantilever CantileverB { set => mCantileverB = value; }

        /// <summary>
        /// Serialised as "OHA". The getter creates a default cantilever when none is stored, so
        /// every later read returns the same non-null object.
        /// </summary>
        [JsonProperty("OHA")]
        public calsavikCantilever OHA
        {
            get
            {
                if (mCantileverA == null)
                {
                    mCantileverA = new calsavikCantilever();
                }
                return mCantileverA;
            }
            set
            {
                mCantileverA = value;
            }
        }
        /// <summary>
        /// Mirror of OHA for the far end of the member, serialised as "OHB".
        /// </summary>
        [JsonProperty("OHB")]
        public calsavikCantilever OHB
        {
            get
            {
                if (mCantileverB == null)
                {
                    mCantileverB = new calsavikCantilever();
                }
                return mCantileverB;
            }
            set
            {
                mCantileverB = value;
            }
        }

        /// <summary>
        /// Because OHA never returns null, this is simply OHA's length; the null test is never
        /// taken.
        /// </summary>
        [JsonIgnore]
        public int CantileverALength
        {
            get
            {
                if (OHA != null)
                {
                    return OHA.Length;
                }
                return 0;
            }
        }
        /// <summary>
        /// Whole metres by integer division, so a 1500 mm cantilever gives 1 and anything below
        /// 1000 gives 0.
        /// </summary>
        [JsonIgnore]
        public int CantileverALengthM { get => OHA == null ? 0 : OHA.Length / 1000; }
        /// <summary>
        /// Same integer-division conversion for cantilever B.
        /// </summary>
        [JsonIgnore]
        public int CantileverBLengthM { get => OHB == null ? 0 : OHB.Length / 1000; }
        /// <summary>
        /// Length of cantilever B in millimetres; as with cantilever A, the null branch is never
        /// reached.
        /// </summary>
        [JsonIgnore]
        public int CantileverBLength
        {
            get
            {
                if (OHB != null)
                {
                    return OHB.Length;
                }
                return 0;
            }
        }

        /// <summary>
        /// Longest span length in the layout, or 0 when there are no spans. SpanType compares each
        /// span against this value.
        /// </summary>
        [JsonIgnore]
        public double MaximumSpan
        {
            get
            {
                double maxSpan = 0;
                for (int cntr = 1; cntr <= SpanCount; cntr++)
                {
                    calsavikSpanItem spanItem = ItemSpan(cntr);
                    if (spanItem.Pos.Length > maxSpan)
                    {
                        maxSpan = spanItem.Pos.Length;
                    }
                }
                return maxSpan;
            }
        }
        /// <summary>
        /// Decides whether the member rests on supports along its whole length.
        /// </summary>
        [JsonIgnore]
        public bool FullySupported
        {
            get
            {
                // A single support with no spans counts as full support when it is at least 300
                // wide. The && stops Supports[1] from being read unless exactly one support
                // exists.
                if (SpanCount == 0 & SupportCount == 1 && Supports[1].Pos.Length >= CONST_MAX_SUPPORT_WIDTH)
                {
                    return true;
                }
                // A single narrow support carrying a cantilever is not full support, whereas with
                // no cantilever the next test returns true.
                if (SpanCount == 0 & SupportCount == 1 & (CantileverALength > 0 || CantileverBLength > 0))
                {
                    return false;
                }
                // Layouts with no spans and one or more supports are treated as fully supported
                // from here on.
                if (SpanCount == 0 & SupportCount >= 1)
                {
                    return true;
                }
                // Any span item means part of the member is unsupported, so the result becomes
                // false.
                bool returnValue = true;
                foreach (calsavikSpanItem calsavik_SP in m_Spans)
                {
                    if (calsavik_SP.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                    {
                        returnValue = false;
                        break;
                    }
                }
                // With at most one support, a cantilever on either end over a support narrower
                // than 300 also makes the result false. & binds tighter than &&, so both counts
                // are tested before the support is read.
                if (OHA.Length > 0 & SupportCount <= 1 && get_ItemSupport(1).Pos.Length < CONST_MAX_SUPPORT_WIDTH)
                {
                    returnValue = false;
                }

                if (OHB.Length > 0 & SupportCount <= 1 && get_ItemSupport(SupportCount).Pos.Length < CONST_MAX_SUPPORT_WIDTH)
                {
                    returnValue = false;
                }
                return returnValue;
            }
        }
        /// <summary>
        /// True when any support is wider than 300; a support of exactly 300 does not count here,
        /// unlike the &gt;= test in FullySupported.
        /// </summary>
        [JsonIgnore]
        public bool LargeSupport
        {
            get
            {
                for (int supCntr = 1; supCntr <= SupportCount; supCntr++)
                {
                    if (get_ItemSupport(supCntr).Pos.Length > CONST_MAX_SUPPORT_WIDTH)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// True as soon as one span item is found; this is the same test as SpanCount &gt; 0.
        /// </summary>
        [JsonIgnore]
        public bool HasAnUnsupportedSpan
        {
            get
            {
                foreach (calsavikSpanItem sp in m_Spans)
                {
                    if (sp.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Classifies the layout from its longest span. The first span equal to MaximumSpan is
        /// checked against its neighbours, and the loop stops there.
        /// </summary>
        [JsonIgnore]
        public enumSpanType SpanType
        {
            get
            {
                // With exactly one span the answer is SingleSpan; with no spans the loop below
                // never runs and the answer is also SingleSpan.
                int spanCntr = 0;
                if (SpanCount == 1)
                {
                    m_SpanType = enumSpanType.SingleSpan;
                }
                else
                {
                    bool R = false, L = false;
                    m_SpanType = enumSpanType.SingleSpan;
                    // Spans are numbered from 1, and span i lies between supports i and i+1 when
                    // the list starts with a support, as RebuildSpanSupportList builds it.
                    for (spanCntr = 1; spanCntr <= SpanCount; spanCntr++)
                    {
                        // MaximumSpan is recalculated on each pass, and the exact comparison picks
                        // the first span that has the greatest length.
                        if (ItemSpan(spanCntr).Pos.Length == MaximumSpan)
                        {
                            // Checks the following span across support spanCntr+1, but only if
                            // that support is at most 300 wide. For spans 4000 and 2500, 2500 × 2
                            // = 5000 is not below 4000, so L is true.
                            if ((spanCntr == 1 || spanCntr < SpanCount) && get_ItemSupport(Convert.ToInt32(spanCntr + 1)).Pos.Length <= CONST_MAX_SUPPORT_WIDTH)
                            {
                                // Determine if the joists to the left is at least half this joist length.
                                if (ItemSpan(spanCntr + 1).Pos.Length * 2 < ItemSpan(spanCntr).Pos.Length)
                                {
                                    L = false;
                                }
                                else
                                {
                                    L = true;
                                }
                            }
                            // Checks the preceding span across support spanCntr under the same
                            // width limit. For spans 1500 and 4000, 1500 × 2 = 3000 is below 4000,
                            // so R stays false.
                            if (spanCntr > 1 && get_ItemSupport(spanCntr).Pos.Length <= CONST_MAX_SUPPORT_WIDTH)
                            {
                                // Determine if the joist to the right is at least half this joist length.
                                if (ItemSpan(spanCntr - 1).Pos.Length * 2 < ItemSpan(spanCntr).Pos.Length)
                                {
                                    R = false;
                                }
                                else
                                {
                                    R = true;
                                }
                            }
                            // One qualifying neighbour is enough for ContinuousSpan; otherwise
                            // SingleSpan. In both cases the loop ends at the first longest span.
                            if (R || L)
                            {
                                // It's continuously supported if both joists to the left/right x 2 > this
                                m_SpanType = enumSpanType.ContinuousSpan;
                                break;
                            }
                            else
                            {
                                // It's a single span if neither the joist to left / right are not x2 > this joist.
                                m_SpanType = enumSpanType.SingleSpan;
                                break;
                            }
                        }
                    }
                }
                return m_SpanType;
            }
        }
        /// <summary>
        /// Comma-separated span lengths in layout order, for example "3000,2500"; supports are left
        /// out.
        /// </summary>
        [JsonIgnore]
        public string SpansConfig
        {
            get
            {
                string returnValue = "";
                calsavikSpanItem calsavikSpanItem;
                // starts counting at one because first item is a dummy item because
                // we are avoiding the use of index zero but still using .Count for
                // determining the number of elements in the array.
                for (int cntr = 1; cntr <= Spans.Count - 1; cntr++)
                {
                    // Spans is rebuilt on each read, so this loop builds a new list for every
                    // index.
                    calsavikSpanItem = Spans[cntr];
                    if (returnValue != "")
                    {
                        returnValue += ",";
                    }
                    returnValue += calsavikSpanItem.Pos.Length.ToString();
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Span lengths plus any support wider than 300, which is tagged "(s)", for example
        /// "3000,400(s),2500".
        /// </summary>
        [JsonIgnore]
        public string SpansString
        {
            get
            {
                string returnValue = "";
                calsavikSpanItem item = null;
                for (int secCntr = 1; secCntr <= ItemCount; secCntr++)
                {
                    item = get_Item(secCntr);
                    // Supports up to 300 wide are skipped completely, so they add no text and no
                    // separator.
                    if (item.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Support && item.Pos.Length > CONST_MAX_SUPPORT_WIDTH)
                    {
                        if (returnValue != "")
                        {
                            returnValue += ",";
                        }
                        returnValue = returnValue + item.Pos.Length + "(s)";
                    }
                    else if (item.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                    {
                        if (returnValue != "")
                        {
                            returnValue += ",";
                        }
                        returnValue = returnValue + item.Pos.Length;
                    }
                }

                return returnValue;
            }
        }
        /// <summary>
        /// Every item in order, with supports marked by a leading "^", for example
        /// "^100,3000,^90,2500,^100".
        /// </summary>
        [JsonIgnore]
        public string SpansAndSupportsString
        {
            get
            {
                string returnValue = "";
                calsavikSpanItem item = null;
                for (int cntr = 1; cntr <= ItemCount; cntr++)
                {
                    item = get_Item(cntr);
                    if (item.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Support)
                    {
                        if (returnValue != "")
                        {
                            returnValue += ",";
                        }
                        returnValue = returnValue + "^" + Convert.ToString(item.Pos.Length);
                    }
                    else if (item.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                    {
                        if (returnValue != "")
                        {
                            returnValue += ",";
                        }
                        returnValue = returnValue + item.Pos.Length;
                    }
                }
                return returnValue;
            }
        }
        /// <summary>
        /// Counts supports and spans together; it does not include the cantilevers.
        /// </summary>
        [JsonIgnore]
        public int ItemCount
        {
            get
            {
                return m_Spans.Count;
            }
        }
        /// <summary>
        /// Number of span items, counted fresh on each read.
        /// </summary>
        [JsonIgnore]
        public int SpanCount
        {
            get
            {
                int returnValue = 0;
                foreach (calsavikSpanItem sp in m_Spans)
                {
                    if (sp.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                    {
                        returnValue += 1;
                    }
                }
                return returnValue;
            }
        }
        /// <summary>
        /// Number of support items; loops over Supports run from 1 to this value.
        /// </summary>
        [JsonIgnore]
        public int SupportCount
        {
            get
            {
                int returnValue = 0;
                foreach (calsavikSpanItem sp in m_Spans)
                {
                    if (sp.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Support)
                    {
                        returnValue += 1;
                    }
                }
                return returnValue;
            }
        }
        /// <summary>
        /// Sum of all support and span lengths, excluding both cantilevers.
        /// </summary>
        [JsonIgnore]
        public int TotalLengthSpansAndSupportsNoOH
        {
            get
            {
                int returnValue = 0;
                foreach (calsavikSpanItem item in m_Spans)
                {
                    returnValue += item.Pos.Length;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Full member length. Positions built by Add and RebuildSpanSupportList run from 0 to this
        /// value, and hole and region checks clip against it.
        /// </summary>
        [JsonIgnore]
        public int TotalLengthSpansAndSupports
        {
            get
            {
                return TotalLengthSpansAndSupportsNoOH + (OHA.Length + OHB.Length);
            }
        }
        /// <summary>
        /// Spans only; supports and cantilevers are excluded.
        /// </summary>
        [JsonIgnore]
        public int TotalLengthInSpans
        {
            get
            {
                // If Spans = 0 then returns zero
                int returnValue = 0;
                foreach (calsavikSpanItem calsavik_SP in m_Spans)
                {
                    if (calsavik_SP.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                    {
                        returnValue += calsavik_SP.Pos.Length;
                    }
                }
                return returnValue;
            }
        }
        /// <summary>
        /// Span lengths plus both cantilevers, with support widths left out. It gives the same
        /// value as TotalLengthInSpansAndCantilevers.
        /// </summary>
        [JsonIgnore]
        public int TotalLengthWithoutSupports
        {
            // NOTE: Very similar to TotalLengthInSpans 
            get
            {
                int returnValue = 0;
                foreach (calsavikSpanItem calsavik_SP in m_Spans)
                {
                    if (calsavik_SP.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                    {
                        returnValue += calsavik_SP.Pos.Length;
                    }
                }
                returnValue += OHA.Length + OHB.Length;
                return returnValue;
            }
        }
        /// <summary>
        /// Span lengths plus both cantilevers, so with no spans it returns the cantilever lengths
        /// alone.
        /// </summary>
        [JsonIgnore]
        public int TotalLengthInSpansAndCantilevers
        {
            // If Spans = 0 then returns length of cantilevers only.
            get
            {
                int returnValue = 0;
                foreach (calsavikSpanItem calsavik_SP in m_Spans)
                {
                    if (calsavik_SP.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                    {
                        returnValue += calsavik_SP.Pos.Length;
                    }
                }

                // The OHA and OHB getters create the cantilevers if they are missing, so these
                // checks always pass and the fields read next are already non-null.
                if (OHA != null)
                {
                    returnValue += mCantileverA.Length;
                }
                if (OHB != null)
                {
                    returnValue += mCantileverB.Length;
                }
                return returnValue;
            }
        }
        #endregion


        /// <summary>
        /// Absolute start of an item, found by adding cantilever A to the lengths of all earlier
        /// items. Items are matched with ==, and -1 means the item is not in this collection.
        /// </summary>
        public int PositionFromStart(calsavikSpanItem sp)
        {
            int returnValue = CantileverALength;
            foreach (calsavikSpanItem spitem in Items)
            {
                // For cantilever A 500, a support of 100 and then a span, the span gives 500 + 100
                // = 600.
                if (sp == spitem)
                {
                    return returnValue;
                }
                returnValue += spitem.Length;
            }
            return -1;
        }

        /// <summary>
        /// Right edge of an item. If the item is not found, this returns -1 plus its length.
        /// </summary>
        public int RightPositionFromStart(calsavikSpanItem sp)
        {
            return PositionFromStart(sp) + sp.Length;
        }

        /// <summary>
        /// Per-span bucket for Validate75mmHoleMax3PerSpan, holding indexes into the sorted hole
        /// list that fall in one span.
        /// </summary>
        private class HolesPerSpan
        {
            public int SpanNo { get; set; }

            public int HoleCount
            {
                get => HoleNos.Count;
            }

            /// <summary>
            /// Indexes refer to positions in ValidateHoles' sorted list, not to the caller's
            /// CurrentHoles.
            /// </summary>
            public List<int> HoleNos { get; set; } = new List<int>();

            public HolesPerSpan() { }
        }

        #region Hole Methods
        /// <summary>
        /// (SORT) Bubble sort by position
        /// </summary>
        /// <param name="lstHoles"></param>
        public static void SortHoles(ref List<calsavikMemberHole> lstHoles)
        {
            // Sorts by CentrePosition, ascending. For each slot i, every later hole with a smaller
            // centre is swapped into i, so slot i ends up holding the smallest remaining centre.
            calsavikMemberHole x = null;
            calsavikMemberHole z = null;
            // The outer loop stops one short because the last slot is already in place once all
            // earlier slots are filled.
            for (int i = 0; i < lstHoles.Count - 1; i++)
            {
                x = lstHoles[i];
                // Starting j at i compares x with itself; the strict > means that comparison never
                // swaps.
                for (int j = i; j < lstHoles.Count; j++)
                {
                    z = lstHoles[j];
                    // If x is more than z swap them
                    if (x.CentrePosition > z.CentrePosition )
                    {
                        // x is re-read after the swap so later comparisons use the new, smaller
                        // candidate.
                        ShuffleHoles(ref lstHoles, i, j);
                        x = lstHoles[i];
                    }
                }
            }
        }

        /// <summary>
        /// Swaps two entries in place. The list is passed by ref, but the swap works on the
        /// caller's list object either way.
        /// </summary>
        private static void ShuffleHoles(ref List<calsavikMemberHole> lstHoles, int From, int To)
        {
            calsavikMemberHole temp = lstHoles[From];
            lstHoles[From] = lstHoles[To];
            lstHoles[To] = temp;
        }


        /// <summary>
        /// Checks a solid-section member's holes, with the new hole added, against depth-based
        /// rules and returns false if any hole fails. The failure text is written onto each failing
        /// hole. The rules used depend on hole size compared with the member depth D.
        /// </summary>
        public static bool ValidateSolidHoles(calsavikCS_SolidSection Solid, calsavikCS_SpanSupportCollection spancoll, List<calsavikMemberHole> CurrentHoles, calsavikMemberHole Newhole, List<calsavikPointLoad> PointLoads)
        {
            bool returnValue = true;
            try
            {
                // Depth is truncated to a whole number, and the D/8, D/4 and D/3 limits below use
                // integer division. For D = 180: D/8 = 22, D/4 = 45, D/3 = 60.
                int depthAtHole = (int)Solid.DepthDisplay;
                List<calsavikMemberHole> allholes = new List<calsavikMemberHole>();
                // The new hole is checked together with the existing ones, so existing holes can
                // pick up errors caused by it.
                allholes.AddRange(CurrentHoles);
                allholes.Add(Newhole);
                // sort holes in position order - VERY IMPORTANT
                // -- we pick up pairs of holes near the insertion point.
                SortHoles(ref allholes);
                // Once a hole larger than D/8 is seen while more than one hole exists, this flag
                // stays set for that hole and every hole after it in the sorted order.
                bool applyonlyonehole = false;
                foreach (calsavikMemberHole hole in allholes)
                {
                    if(hole.HeightDiameter > depthAtHole / 8 && allholes.Count > 1)
                    {
                        applyonlyonehole = true;
                    }

                    // Holes over supports or cantilevers all get -1, so they are grouped together
                    // in the same-span tests below. Members 200 deep or more, and holes after the
                    // flag is set, go through the 50 mm rules.
                    int span = spancoll.GetSpanAtPos(hole.CentrePosition);

                    // check if the given hole depth and hole height comply with span
                    if (depthAtHole >= 200 | applyonlyonehole)
                    {
                        //if member is 200+ then member holes to be restricted to max height/dia. of 50mm and  min 50 mm from edge
                        //if there are 2 holes then each hole is restricted to 50 mm (applyonlyonehole)
                        if (hole.HeightDiameter > 50)
                        {
                            // The "D >= 200" text is also used when the 50 mm limit applies only
                            // because of applyonlyonehole.
                            hole.HoleErrorMessage = "Dia. Cannot be > 50 mm when D >= 200 mm";
                            returnValue = false;
                        }
                        else
                        {
                            // Edge checks apply only to holes with StartPosition above 0, and
                            // measure from both ends of the full member, cantilevers included.
                            if (hole.StartPosition > 0 && (hole.StartPosition < 50 | (spancoll.TotalLengthSpansAndSupports - hole.RightPosition) < 50))
                            {
                                hole.HoleErrorMessage = "Holes cannot be < 50 mm from edges";
                                returnValue = false;
                            }
                            // Any two holes in the same span whose centres are less than 1800
                            // apart both fail this check when each is examined.
                            foreach (calsavikMemberHole otherholeinSpan in allholes)
                            {
                                // only flag up other holes IN THE SAME SPAN (IMPORTANT: Decide whether to count cantilevers as a span or just SpanColl).
                                if (otherholeinSpan != hole && spancoll.GetSpanAtPos(otherholeinSpan.CentrePosition) == span && Math.Abs(otherholeinSpan.CentrePosition - hole.CentrePosition) < 1800)
                                {
                                    hole.HoleErrorMessage = "Cannot be more than 1 hole per 1.8m per span";
                                    returnValue = false;
                                }
                            }
                        }
                    }
                    else if (hole.HeightDiameter > depthAtHole / 4)
                    {
                        // Holes larger than D/4 fail outright, and the message reports the limit:
                        // for D = 180 it reads 45 mm.
                        hole.HoleErrorMessage = string.Format("Dia. Cannot be > D/4, {0} mm", depthAtHole / 4);
                        returnValue = false;
                    }
                    else
                    {
                        // Small holes (at most D/8) need an end distance of at least D and an
                        // edge-to-edge gap of at least D, but up to three may sit within 1800 in a
                        // span.
                        if (hole.HeightDiameter <= depthAtHole / 8)
                        {

                            // Here the full DepthDisplay value is used rather than the truncated
                            // depthAtHole.
                            if (hole.StartPosition > 0 && (hole.StartPosition < Solid.DepthDisplay | spancoll.TotalLengthSpansAndSupports - hole.RightPosition < Solid.DepthDisplay))
                            {
                                hole.HoleErrorMessage = string.Format("Holes cannot be < {0} mm from edges", Solid.DepthDisplay);
                                returnValue = false;
                            }
                            // Measures from this hole's right edge to the other hole's left edge,
                            // so the gap is tested in both directions as each hole takes its turn.
                            foreach (calsavikMemberHole otherhole in allholes)
                            {
                                if (otherhole != hole)
                                {
                                    // For D = 180, holes ending at 1000 and starting at 1150 are
                                    // 150 apart, which is below 180 and fails.
                                    if (Math.Abs(hole.RightPosition - otherhole.StartPosition) < Solid.DepthDisplay)
                                    {
                                        hole.HoleErrorMessage = string.Format("Hole spacing must be at lease {0} mm edge to edge", Solid.DepthDisplay);
                                        returnValue = false;
                                    }
                                }
                            }
                            // no more than 3 holes within 1.8m in the same span
                            List<calsavikMemberHole> holesInSpan = new List<calsavikMemberHole>();
                            // Collects every hole whose centre lies in the same span as the
                            // current hole, the current hole included.
                            foreach (calsavikMemberHole spanhole in allholes)
                            {
                                if (spancoll.GetSpanAtPos(spanhole.CentrePosition) == span)
                                {
                                    holesInSpan.Add(spanhole);
                                }
                            }
                            // For each hole in the span, counts it and every later hole within
                            // 1800 of its centre. Four or more in such a group sets the error on
                            // the hole being validated.
                            for (int i = 0; i < holesInSpan.Count - 1; i++)
                            {
                                int holesNear = 1;
                                calsavikMemberHole firsthole = holesInSpan[i];
                                for (int j = i + 1; j < holesInSpan.Count; j++)
                                {
                                    if (Math.Abs(firsthole.CentrePosition - holesInSpan[j].CentrePosition) < 1800)
                                    {
                                        holesNear++;
                                    }
                                }
                                if (holesNear > 3)
                                {
                                    hole.HoleErrorMessage = "No more than 3 holes per 1.8m per span";
                                    returnValue = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Medium holes (over D/8, up to D/4) need D/3 from both member ends
                            // and at most one hole per 1800 in the same span.
                            if (hole.StartPosition > 0 && (hole.StartPosition < depthAtHole / 3 | (spancoll.TotalLengthSpansAndSupports - hole.RightPosition) < depthAtHole / 3))
                            {
                                hole.HoleErrorMessage = string.Format("Holes cannot be < D/3, {0} mm from edges", depthAtHole / 3);
                                returnValue = false;
                            }
                            // Same span-and-1800 test as the 50 mm rule above.
                            foreach (calsavikMemberHole otherhole in allholes)
                            {
                                // only flag up other holes IN THE SAME SPAN (IMPORTANT: Decide whether to count cantilevers as a span or just SpanColl).
                                if (otherhole != hole && spancoll.GetSpanAtPos(otherhole.CentrePosition) == span && Math.Abs(otherhole.CentrePosition - hole.CentrePosition) < 1800)
                                {
                                    hole.HoleErrorMessage = "Cannot be more than 1 hole per 1.8m per span";
                                    returnValue = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return returnValue;
        }

        /// <summary>
        /// Checks the new hole with all existing holes against the general member rules and returns
        /// false if any fail, writing messages onto the failing holes. It runs per-hole shape,
        /// edge, region and size-count checks, then clearance checks between neighbours in position
        /// order.
        /// </summary>
        public static bool ValidateHoles(calsavikCS_SpanSupportCollection spancoll, List<calsavikMemberHole> CurrentHoles, calsavikMemberHole Newhole, List<calsavikPointLoad> PointLoads)
        {
            // Check that all holes, including the new one, comply with the hole design rules
            List<calsavikCS_Position> supportRegions = new List<calsavikCS_Position>();
            List<calsavikCS_Position> wallRegions = new List<calsavikCS_Position>();
            List<calsavikCS_Position> backspanRegions = new List<calsavikCS_Position>();
            bool returnValue = true;
            List<calsavikMemberHole> allholes = new List<calsavikMemberHole>();
            List<HolesPerSpan> holesPerSpan = new List<HolesPerSpan>();
            // Support regions include whole cantilevers, and wall regions come from the point
            // loads, each widened by 299 on both sides.
            spancoll.GetInvalidRegions(PointLoads, out supportRegions, out wallRegions, out backspanRegions);
            allholes.AddRange(CurrentHoles);
            allholes.Add(Newhole);
            // Sorting matters because both the per-span counting indexes and the neighbour
            // clearance loop rely on position order.
            SortHoles(ref allholes);
            // Starts at -1 so the increment at the top of the loop makes it the 0-based index of
            // hole in allholes.
            int holeCntr = -1;
            foreach (calsavikMemberHole hole in allholes)
            {
                holeCntr++;
                // The length of a rectangular hole cannot exceed 2 x its height.
                if (hole.HoleShape == calsavikEnumHoleShape.Rectangular)
                {
                    // A rectangular hole 200 high may be at most 400 wide.
                    if (hole.Width > 2 * hole.HeightDiameter)
                    {
                        hole.HoleErrorMessage = HOLE_ERR_STRING_INVALID_HOLE_LENGTH;
                        returnValue = false;
                    }
                }
                // The hole edges cannot be located in the cantilever backspans.
                foreach (calsavikCS_Position region in backspanRegions)
                {
                    // Overlap test with inclusive ends: a hole touching a region edge counts as
                    // inside it.
                    if (hole.RightPosition >= region.StartPos & hole.StartPosition <= region.RightPosition)
                    {
                        returnValue = false;
                        hole.HoleErrorMessage = HOLE_ERR_STRING_HOLE_ON_OH1BackSpan;
                    }
                }
                // The hole edges cannot be located outside the member.
                if (hole.Width <= 75)
                {
                    // Only holes up to 75 wide are checked for starting before 0 or beyond the
                    // full member length.
                    if (hole.StartPosition < 0)
                    {
                        returnValue = false;
                        hole.HoleErrorMessage = HOLE_ERR_STRING_HOLE_ON_JOIST_EDGE;
                    }
                    if (hole.StartPosition > spancoll.TotalLengthSpansAndSupports)
                    {
                        returnValue = false;
                        hole.HoleErrorMessage = HOLE_ERR_STRING_HOLE_ON_JOIST_EDGE;
                    }
                }

                // Circular holes up to 40 wide are exempt from the support and wall region checks;
                // every rectangular or square hole is checked.
                if (hole.Width > 40 | hole.HoleShape == calsavikEnumHoleShape.Rectangular | hole.HoleShape == calsavikEnumHoleShape.Square)
                {
                    // The hole edges cannot be located on or this close to the supports or cantilevers
                    foreach (calsavikCS_Position region in supportRegions)
                    {
                        if (hole.RightPosition >= region.StartPos & hole.StartPosition <= region.RightPosition)
                        {
                            // Inside a support region, the message says cantilever if the hole
                            // starts within cantilever A or ends beyond the
                            // spans-plus-cantilever-A total, which is
                            // TotalLengthInSpansAndCantilevers minus cantilever B. Otherwise it
                            // says support.
                            if ((spancoll.CantileverALength > 0 & hole.StartPosition <= spancoll.CantileverALength) | (spancoll.CantileverBLength > 0 & hole.RightPosition > spancoll.TotalLengthInSpansAndCantilevers - spancoll.CantileverBLength))
                            {
                                if (hole.HoleShape == calsavikEnumHoleShape.Circular)
                                {
                                    hole.HoleErrorMessage = HOLE_ERR_STRING_HOLE_ON_CANTILEVER;
                                }
                                else
                                {
                                    hole.HoleErrorMessage = HOLE_ERR_STRING_NONCIRCULAR_HOLE_ON_CANTILEVER;
                                }
                            }
                            else
                            {
                                if (hole.HoleShape == calsavikEnumHoleShape.Circular)
                                {
                                    hole.HoleErrorMessage = HOLE_ERR_STRING_HOLE_ON_SUPPORT;
                                }
                                else
                                {
                                    hole.HoleErrorMessage = HOLE_ERR_STRING_NONCIRCULAR_HOLE_ON_SUPPORT;
                                }
                            }
                            returnValue = false;
                        }
                    }
                    // The hole edges cannot be located on or this close to the load bearing walls
                    foreach (calsavikCS_Position region in wallRegions)
                    {
                        // Wall regions come from point loads, so holes near a load position get
                        // the load-bearing-wall message.
                        if (hole.RightPosition >= region.StartPos & hole.StartPosition <= region.RightPosition)
                        {
                            if (hole.HoleShape == calsavikEnumHoleShape.Circular)
                            {
                                hole.HoleErrorMessage = HOLE_ERR_STRING_HOLE_ON_LBW;
                            }
                            else
                            {
                                hole.HoleErrorMessage = HOLE_ERR_STRING_NONCIRCULAR_HOLE_ON_LBW;
                            }
                            returnValue = false;
                        }
                    }
                }

                // Each hole is also added to its span's bucket of holes over 75, and the check
                // fails once a span holds a fourth.
                if (!Validate75mmHoleMax3PerSpan(spancoll, allholes, hole, holeCntr, ref holesPerSpan))
                {
                    returnValue = false;
                }
            }

            // Minimum clearance between neighbouring holes
            int maxDimension = -1;
            int minDimension = -1;
            int clearance;
            string errmsg, holeLabels;
            // Compares each hole only with the one just before it in centre order, so holes
            // further apart in the list are not compared directly.
            for (int cntr = 1; cntr < allholes.Count; cntr++)
            {
                calsavikMemberHole itemHole = allholes[cntr];
                calsavikMemberHole previousHole = allholes[cntr - 1];

                // The larger MaxDimension of the pair sets the clearance rule for holes over 40.
                if (itemHole.MaxDimension > previousHole.MaxDimension)
                {
                    maxDimension = itemHole.MaxDimension;
                }
                else
                {
                    maxDimension = previousHole.MaxDimension;
                }
                // The clearance must be at least twice that dimension and at least 300. For 100
                // and 60 holes 300 is needed; for a 200 hole 400 is needed.
                if (maxDimension > 40)
                {
                    // The gap is measured edge to edge, from the earlier hole's right edge to the
                    // later hole's left edge.
                    clearance = Math.Abs((int)itemHole.StartPosition - (int)previousHole.RightPosition);
                    if (clearance < 2 * maxDimension | clearance < CONST_MAX_SUPPORT_WIDTH)
                    {
                        errmsg = "Minimum clearance between holes {0}must be at least 2 times the greatest dimension of either hole or 300 mm.";
                        // When the later hole is the new one, the labels are empty and the message
                        // reads "holes must be…". Otherwise both labels are inserted with a
                        // trailing space. Both holes receive the same text.
                        if (itemHole == Newhole)
                        {
                            holeLabels = "";
                        }
                        else
                        {
                            holeLabels = previousHole.HoleLabel + " and " + itemHole.HoleLabel + " ";
                        }
                        itemHole.HoleErrorMessage = string.Format(errmsg, holeLabels);
                        previousHole.HoleErrorMessage = itemHole.HoleErrorMessage;
                        returnValue = false;
                    }
                }

                // If either hole of the pair is 40 or less in its smaller dimension, a separate
                // centre-to-centre rule of 300 applies as well.
                if (itemHole.MinDimension < previousHole.MinDimension)
                {
                    minDimension = itemHole.MinDimension;
                }
                else
                {
                    minDimension = previousHole.MinDimension;
                }
                if (minDimension <= 40)
                {
                    // Unlike the check above, this distance is taken between centres.
                    clearance = Math.Abs(itemHole.CentrePosition - previousHole.CentrePosition);
                    if (clearance < CONST_MAX_SUPPORT_WIDTH)
                    {
                        errmsg = "Minimum clearance between holes {0}must be at least 300 mm.";
                        if (itemHole == Newhole)
                        {
                            holeLabels = "";
                        }
                        else
                        {
                            holeLabels = previousHole.HoleLabel + " and " + itemHole.HoleLabel + " ";
                        }
                        itemHole.HoleErrorMessage = string.Format(errmsg, holeLabels);
                        previousHole.HoleErrorMessage = itemHole.HoleErrorMessage;
                        returnValue = false;
                    }
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Records TestHole's index in the bucket for its span and fails when the span has more
        /// than three holes taller than 75. Every hole in that bucket then gets the too-many
        /// message. Holes of 75 or less pass straight away without being recorded.
        /// </summary>
        private static bool Validate75mmHoleMax3PerSpan(calsavikCS_SpanSupportCollection spancoll, List<calsavikMemberHole> lstHoles, calsavikMemberHole TestHole, int HoleCntr, ref List<HolesPerSpan> Holes75mmPerSpan)
        {
            bool returnValue = true;
            bool alreadyinspan = false;
            // The ref list builds up across calls from ValidateHoles' loop, so each call sees the
            // holes recorded before it.
            if (TestHole.HeightDiameter <= 75)
            {
                return returnValue;
            }
            // Holes not over a span share bucket -1.
            int spno = spancoll.GetSpanAtPos(TestHole.CentrePosition);
            foreach (HolesPerSpan holesinspan in Holes75mmPerSpan)
            {
                if (holesinspan.SpanNo == spno)
                {
                    holesinspan.HoleNos.Add(HoleCntr);
                    alreadyinspan = true;
                    // The fourth hole in a span makes the count 4 and marks all four; a fifth
                    // marks all five again.
                    if (holesinspan.HoleCount > 3)
                    {
                        foreach (int hole in holesinspan.HoleNos)
                        {
                            lstHoles[hole].HoleErrorMessage = HOLE_ERR_STRING_TOO_MANY_HOLES_ON_SPAN;
                        }
                        returnValue = false;
                    }

                }
            }
            // The first qualifying hole in a span starts a new bucket and cannot fail by itself.
            if (!alreadyinspan)
            {
                HolesPerSpan holesinspan = new HolesPerSpan();
                holesinspan.SpanNo = spno;
                holesinspan.HoleNos.Add(HoleCntr);
                Holes75mmPerSpan.Add(holesinspan);
            }
            return returnValue;
        }
        #endregion


        #region span support collection methods
        /// <summary>
        /// GetInvalidRegions:
        /// Derives an array of exclusion positions: consists of position of support & a further 1/2 length of support in either direction 
        /// restricting the area in which point loads and holes are allowed.
        /// </summary>
        /// <param name="InvalidSupportRegions"></param>
        /// <param name="InvalidWallRegions"></param>
        /// <param name="InvalidOHBackspan"></param>
        public void GetInvalidRegions(List<calsavikPointLoad> PointLoads, out List<calsavikCS_Position> InvalidSupportRegions, out List<calsavikCS_Position> InvalidWallRegions, out List<calsavikCS_Position> InvalidOHBackspan)
        {
            // Function that defines where you can and can't place SP objects
            // Could be applied to LBW objects too
            InvalidSupportRegions = new List<calsavikCS_Position>();
            InvalidWallRegions = new List<calsavikCS_Position>();
            InvalidOHBackspan = new List<calsavikCS_Position>();

            calsavikCS_Position invp;
            // Margin added on each side of every support and point load. A support at 3000 that is
            // 100 wide gives the region 2701 to 3399.
            int mm = 299;
            try
            {
                // Supports
                // cntr skips the dummy item at the start of Supports.
                int cntr = 0;
                // Supports yields a placeholder first, which cntr skips.
                foreach (calsavikSpanItem spi in Supports)
                {
                    if (cntr > 0)
                    {
                        // Get support area plus one extra bearing length in either direction
                        invp = new calsavikCS_Position(spi.Pos.StartPos - mm, spi.Length + (mm * 2));
                        // When the widened start would be negative, it is moved to 0 and the
                        // length becomes the support width plus 299.
                        if (invp.StartPos < 0)
                        {
                            invp.StartPos = 0;
                            invp.Length = spi.Length + mm;
                        }
                        // Regions are cut at the member's full length so callers that index by
                        // millimetre stay within it.
                        if (invp.RightPosition > TotalLengthSpansAndSupports)
                        {
                            invp = new calsavikCS_Position(invp.StartPos, TotalLengthSpansAndSupports - invp.StartPos);
                        }
                        InvalidSupportRegions.Add(invp);
                    }
                    cntr++;
                }

                // Cantilevers
                if (CantileverALength > 0)
                {
                    // The whole of cantilever A, from 0 to its length, is a support region.
                    InvalidSupportRegions.Add(new calsavikCS_Position(0, CantileverALength));
                }
                if (CantileverBLength > 0)
                {
                    // Cantilever B is covered from its start to the member end.
                    InvalidSupportRegions.Add(new calsavikCS_Position(TotalLengthSpansAndSupports - CantileverBLength, CantileverBLength));
                }


                // Setting regions up to prevent a hole going through LBWs, unaccompanied by a spike. 
                foreach (calsavikPointLoad pl in PointLoads)
                {
                    // Get support area plus one extra bearing length in either direction
                    invp = new calsavikCS_Position(pl.Position.StartPos - mm, pl.Position.Length + (mm * 2));
                    // Point loads are widened like supports and go into the wall list.
                    if (invp.StartPos < 0)
                    {
                        invp.StartPos = 0;
                        // Here the length is set to the load's right edge plus 299, which keeps
                        // the region's right end where it would have been.
                        invp.Length = pl.Position.RightPosition + mm;
                    }
                    if (invp.RightPosition > TotalLengthSpansAndSupports)
                    {
                        invp = new calsavikCS_Position(invp.StartPos, TotalLengthSpansAndSupports - invp.StartPos);
                    }
                    InvalidWallRegions.Add(invp);
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Merges all regions from GetInvalidRegions into a list of separate, non-overlapping
        /// ranges. It marks a bool per millimetre of the member, then reads back each run of marked
        /// positions.
        /// </summary>
        public List<calsavikCS_Position> GetConsolidatedInvalidRegions(List<calsavikPointLoad> PointLoadColl)
        {
            //        Function for collating the total overall regions the hole can't be <- once the
            //        representative areas have been collated into an array representative
            //        of the entire member.
            List<calsavikCS_Position> returnValue = new List<calsavikCS_Position>();
            List<calsavikCS_Position> backspan = new List<calsavikCS_Position>();
            List<calsavikCS_Position> wall = new List<calsavikCS_Position>();
            List<calsavikCS_Position> OHBackSpan = new List<calsavikCS_Position>();
            // The out lists arrive in a different order from the local names, but all three are
            // merged the same way, so the naming has no effect.
            GetInvalidRegions(PointLoadColl, out wall, out OHBackSpan, out backspan);

            // One entry per millimetre; AddRegion's indexes stay inside it because
            // GetInvalidRegions clips every region to this length.
            bool[] regionArray = new bool[TotalLengthSpansAndSupports];
            foreach (calsavikCS_Position x in wall)
            {
                AddRegion(x, ref regionArray);
            }
            foreach (calsavikCS_Position x in backspan)
            {
                AddRegion(x, ref regionArray);
            }
            foreach (calsavikCS_Position x in OHBackSpan)
            {
                AddRegion(x, ref regionArray);
            }

            // Calculate regions in array (true) then the transistion (true > false) is detected
            // to get the largest consecutive region.
            bool previousPosArea = regionArray[1];
            // Start of the run being read.
            int lastPosBoxStart = 0;
            // A run ends where the value changes from true to false. Regions 2 to 5 and 4 to 7 on
            // a 10-long member mark 2 to 6, giving the single range start 2, length 5.
            for (int cntr = 1; cntr < regionArray.Length; cntr++)
            {
                // If the two areas are different...
                if (previousPosArea != regionArray[cntr])
                {
                    // If the previous area was true, a transition to false has taken place:
                    // This marks the end of a region: Take the known starting point and the current cursor to get the region length:
                    if (previousPosArea == true)
                    {
                        // The range covers lastPosBoxStart up to but not including cntr.
                        returnValue.Add(new calsavikCS_Position(lastPosBoxStart, cntr - lastPosBoxStart));
                    }
                    // Reset the status of the previous area and the indicated cusor position of the start ofg the region.
                    previousPosArea = regionArray[cntr];
                    // The start of the consolidated region..
                    lastPosBoxStart = cntr;
                }
            }

            // A sign that the last point wasn't covered.
            if (previousPosArea == true && lastPosBoxStart != TotalLengthSpansAndSupports)
            {
                // A run still open at the last element continues to the member end.
                returnValue.Add(new calsavikCS_Position(lastPosBoxStart, TotalLengthSpansAndSupports - lastPosBoxStart));
            }
            return returnValue;
        }
        // FUNCTION: What is true is an invalid zone and marked accordingly in the array.
        private void AddRegion(calsavikCS_Position region, ref bool[] AllInvalidRegions)
        {
            // Marks positions from StartPos up to, but not including, RightPosition.
            for (int cntr = region.StartPos; cntr < region.RightPosition; cntr++)
            {
                AllInvalidRegions[cntr] = true;
            }
        }
        #endregion

        /// <summary>
        /// Builds the reaction summary table. It has one header row, then for each support a title
        /// row followed by one row per reaction load case showing k1 and the reaction. Any
        /// exception returns null instead of a table.
        /// </summary>
        public List<calsavikCS_DCElement> GenerateReactionTableLayITout()
        {
            List<calsavikCS_DCElement> returnValue = new List<calsavikCS_DCElement>();
            try
            {
                //• Create Few Rows Of Reaction Summary Table -------------------------------
                String cls = "table80";
                int numcol = 3;
                // One CSS class and one alignment per column, matching numcol = 3.
                string[] classes = new string[] { "cellborder33", "cellborder33", "cellborder33" };
                calsavikCS_DCElementTable newTable = new calsavikCS_DCElementTable(cls, numcol, classes, new calsavikEnumAlignment[] { calsavikEnumAlignment.left, calsavikEnumAlignment.center, calsavikEnumAlignment.center });

                // The header cells contain HTML sub and sup tags, which are kept as text.
                calsavikCS_DCElement[] TableRows = new calsavikCS_DCElement[3];
                TableRows[0] = new calsavikCS_DCElementText("Load case", CALSAVIKEnumDCFormat.Bold);
                TableRows[1] = new calsavikCS_DCElementText("k<sub>1</sub><sup>1</sup>", CALSAVIKEnumDCFormat.Bold);
                TableRows[2] = new calsavikCS_DCElementText("Reaction kN<sup>4</sup>\n", CALSAVIKEnumDCFormat.Bold);
                newTable.AddRow(TableRows).IsHeader = true;

                decimal value;
                string K1 = "";
                Dictionary<string, string> LoadCases = new Dictionary<string, string>();
                string LoadCaseNo = "0";
                string[] arraycheck = null;

                // Supports run from 1 because Supports[0] is a placeholder.
                for (int cntr = 1; cntr <= SupportCount; cntr++)
                {
                    calsavikSpanItem ObjSpanItem = Supports[cntr];
                    // Retrieve the load case of each reaction
                    LoadCases = new Dictionary<string, string>();
                    foreach (calsavikCS_LoadCaseReaction rlc in ObjSpanItem.Reactions)
                    {
                        // Load case numbers of 0 or below are ignored.
                        if (rlc.RLCNo > 0)
                        {
                            // Each entry is stored as "k1,reaction", with k1 to two decimals and
                            // the reaction to one, and is split apart later.
                            K1 = rlc.K1.ToString("#0.00") + "," + rlc.Rn.ToString("#0.0");
                            if (rlc.Rn > 0)
                            {
                                // A positive reaction keys on the case number itself, for example
                                // "3".
                                LoadCaseNo = Convert.ToDouble(rlc.RLCNo).ToString();
                            }
                            else
                            {
                                // A zero or negative reaction keys on the number plus 0.1, for
                                // example "3.1", so both signs of one case stay as separate rows.
                                LoadCaseNo = (Convert.ToInt32(rlc.RLCNo) + 0.1).ToString();
                            }

                            // Within one key only the entry with the larger reaction magnitude is
                            // kept.
                            if (LoadCases.ContainsKey(LoadCaseNo))
                            {
                                arraycheck = LoadCases[LoadCaseNo].Split(',');
                                if (Math.Abs(rlc.Rn) > Math.Abs(double.Parse(arraycheck[1])))
                                {
                                    LoadCases[LoadCaseNo] = K1;
                                }
                            }
                            else
                            {
                                LoadCases.Add(LoadCaseNo, K1);
                            }
                        }
                    }
                    // The keys and values are copied out in matching order so they can be
                    // reordered as pairs.
                    string[] loadcases = new string[LoadCases.Count];
                    string[] entries = new string[LoadCases.Count];
                    LoadCases.Keys.CopyTo(loadcases, 0);
                    LoadCases.Values.CopyTo(entries, 0);

                    // The dictionary is rebuilt from the two arrays in the order they hold after
                    // this call, and the rows are written in that order.
                    calsavikCS_GlobalProcedures.BubbleSort2Arrays(loadcases, entries);

                    LoadCases = new Dictionary<string, string>();
                    for (int i = 0; i < loadcases.Length; i++)
                    {
                        LoadCases.Add(loadcases[i], entries[i]);
                    }

                    // START ADD ROWS

                    TableRows = new calsavikCS_DCElement[3];
                    TableRows[1] = new calsavikCS_DCElementText("");
                    TableRows[2] = new calsavikCS_DCElementText("");
                    // The first support is "Support A/End", internal supports take letters from B
                    // (cntr + 64 as a character), and the last is "/End". A single support gets
                    // only the first label.
                    if (cntr == 1)
                    {
                        TableRows[0] = new calsavikCS_DCElementText("Support A/End", CALSAVIKEnumDCFormat.Bold);
                    }
                    else if (cntr < SupportCount)
                    {
                        // Support 2 becomes 'B' and support 3 becomes 'C'.
                        TableRows[0] = new calsavikCS_DCElementText("Support " + ((char)(cntr + 64)).ToString() + "/Internal", CALSAVIKEnumDCFormat.Bold);
                    }
                    else if (cntr == SupportCount)
                    {
                        TableRows[0] = new calsavikCS_DCElementText("Support " + ((char)(cntr + 64)).ToString() + "/End", CALSAVIKEnumDCFormat.Bold);
                    }
                    newTable.AddRow(TableRows);

                    foreach (KeyValuePair<string, string> kvp in LoadCases)
                    {
                        TableRows = new calsavikCS_DCElement[numcol];
                        // A key of "3.1" parses to 3.1 and truncates to 3, so both sign variants
                        // of a case name the same load case.
                        decimal.TryParse(kvp.Key, out value);
                        value = Decimal.Truncate(value);
                        // The whole number is parsed as a numeric value of
                        // calsavikEnumReactionLoadCase and turned into its equation text for the
                        // first column.
                        TableRows[0] = new calsavikCS_DCElementText(calsavikCS_GlobalProcedures.GetReactionEquation((calsavikEnumReactionLoadCase)Enum.Parse(typeof(calsavikEnumReactionLoadCase), value.ToString())));
                        K1 = kvp.Value;
                        // The stored "k1,reaction" string is split back into the second and third
                        // columns.
                        TableRows[1] = new calsavikCS_DCElementText(K1.Split(',')[0]);
                        TableRows[2] = new calsavikCS_DCElementText(K1.Split(',')[1]);
                        newTable.AddRow(TableRows);
                    }
                }
                // END ADD ROWS

                returnValue.Add(newTable);
                return returnValue;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #region Add Adjust and Remove Methods
        /// <summary>
        /// Adds a support at StartPosition with the given Length, rebuilding the whole layout and
        /// both cantilevers from the sorted support positions. It then copies each old support's
        /// RelativeMatrixSupp onto the rebuilt support with the same start and length. Returns
        /// true, or the exception propagates.
        /// </summary>
        public bool AddSupport(int TotalLength, int StartPosition, int Length)
        {
            try
            {
                List<calsavikCS_Position> col = new List<calsavikCS_Position>();
                // Positions are copied so the rebuild does not share Pos objects with the old
                // items.
                List<calsavikSpanItem> SupportCheck = Supports;
                // add pos of supports to list.
                for (int cntr = 1; cntr <= SupportCount; cntr++)
                {
                    col.Add(new calsavikCS_Position(SupportCheck[cntr].Pos));
                }
                // The new support joins the list before sorting, so it can be placed anywhere
                // along the member.
                col.Add(new calsavikCS_Position(StartPosition, Length));
                // Sorting deferred to using a comparer.
                calsavikPositionComparer comp = new calsavikPositionComparer();
                // The order produced by calsavikPositionComparer is the order the rebuilt layout
                // uses.
                col.Sort(comp);

                // store list of member layouts
                List<calsavikSpanItem> SupportOrder1 = Supports;

                // Supports, read just above, is a separate list holding the old items, so it keeps
                // them after Items is replaced here.
                RebuildSpanSupportList(TotalLength, col);

                // add in member layouts to then sorted supports
                int cntr1 = 0;
                int cntr2 = 0;
                // Both loops skip index 0, the placeholder in each Supports list.
                foreach (calsavikSpanItem item1 in SupportOrder1)
                {
                    if (cntr1 > 0)
                    {
                        cntr2 = 0;
                        foreach (calsavikSpanItem item2 in Supports)
                        {
                            if (cntr2 > 0)
                            {
                                // Attach member layout mask to correct position...
                                if (item1.Pos.StartPos == item2.Pos.StartPos && item1.Pos.Length == item2.Pos.Length)
                                {
                                    // The new support and any moved item get no copied value
                                    // because no old support matches them exactly.
                                    item2.RelativeMatrixSupp = item1.RelativeMatrixSupp;
                                    break;
                                }
                            }
                            cntr2++;
                        }
                    }
                    cntr1++;
                }

                return true;
            }
            catch (calsavikCS_Exception exc1)
            {
                throw exc1;
            }
        }
        ///<summary>
        /// rebuildSpanSupportList
        /// add support positions (SupportPosList) to delt. 
        ///</summary>
        private void RebuildSpanSupportList(int TotalLength, List<calsavikCS_Position> SupportPosList)
        {

            try
            {
                // Replaces the whole layout, so any spans that existed before are rebuilt from
                // support positions alone.
                Items = new List<calsavikSpanItem>();
                // Cantilever A is built from the first support's start, so the list must be
                // non-empty and sorted. An empty list throws and the error is wrapped below.
                OHA = new calsavikCantilever(SupportPosList[0].StartPos);
                // Cantilever B is built from whatever remains after the last support. For a 5000
                // member with the last support 3000 to 3100, that is 1900.
                OHB = new calsavikCantilever(TotalLength - (SupportPosList[SupportPosList.Count - 1].StartPos + SupportPosList[SupportPosList.Count - 1].Length));
                int cnter = 0;
                int previousPos = 0;
                calsavikSpanItem supportItem, spanItem;
                // Each support after the first is preceded by a span that fills the gap from the
                // previous support's right edge. Supports at 200 to 300 and 3000 to 3100 give a
                // span starting at 300 with length 2700.
                foreach (calsavikCS_Position supportPos in SupportPosList)
                {
                    supportItem = new calsavikSpanItem();
                    supportItem.SpanOrSupport = calsavikSpanItem.enumSpanSupport.Support;
                    supportItem.Pos = new calsavikCS_Position(supportPos.StartPos, supportPos.Length);
                    // Touching supports give a zero-length span between them, and overlapping ones
                    // give a negative length.
                    if (cnter > 0)
                    {
                        spanItem = new calsavikSpanItem();
                        spanItem.SpanOrSupport = calsavikSpanItem.enumSpanSupport.Span;
                        spanItem.Pos = new calsavikCS_Position(previousPos, supportItem.Pos.StartPos - previousPos);
                        Items.Add(spanItem);
                    }
                    Items.Add(supportItem);
                    // Right edge of this support, used as the next span's start.
                    previousPos = supportPos.StartPos + supportPos.Length;
                    cnter++;
                }
            }
            catch (calsavikCS_Exception exc)
            {
                // Errors already in calsavikCS_Exception get a trace entry, and others are wrapped
                // in one.
                throw exc.AddTrace("SourceNameRequired");
            }
            catch (Exception exc)
            {
                throw new calsavikCS_Exception(exc, "SourceNameRequired");
            }
        }
        #endregion





        /// <summary>
        /// Numbers the supports for a matrix layout. Supports separated by a span shorter than
        /// CONST_MIN_MEMBER_SPAN share the same number. Spans 3000, 150, 2000 give supports 1, 2,
        /// 2, 3. Nothing is assigned when the member is fully supported or has no spans, apart from
        /// support 1.
        /// </summary>
        public void CreateRelativeMatrixSupports()
        {
            // Supports returns the stored items, so setting RelativeMatrixSupp here changes the
            // collection.
            if (SupportCount > 0)
            {
                Supports[1].RelativeMatrixSupp = 1;
                int MovedTo = 0;
                int Cnter = 0;
                if (!FullySupported)
                {
                    if (SpanCount > 0)
                    {
                        // A short first span merges support 2 into support 1 and starts the count
                        // of merged supports.
                        if (ItemSpan(1).Length < CONST_MIN_MEMBER_SPAN)
                        {
                            MovedTo = 1;
                            Supports[2].RelativeMatrixSupp = 1;
                        }
                        else
                        {
                            Supports[2].RelativeMatrixSupp = 2;
                        }
                        Cnter = 1;
                        if (SpanCount > 1)
                        {
                            Cnter = 2;
                            // For span Cnter, the support after it gets Cnter − MovedTo + 1. Each
                            // short span raises MovedTo first, so that support repeats the
                            // previous number.
                            for (; Cnter <= SpanCount; Cnter++)
                            {
                                if (ItemSpan(Cnter).Length < CONST_MIN_MEMBER_SPAN)
                                {
                                    MovedTo = MovedTo + 1;
                                    Supports[Cnter + 1].RelativeMatrixSupp = Cnter - MovedTo + 1;
                                }
                                else
                                {
                                    Supports[Cnter + 1].RelativeMatrixSupp = Cnter - MovedTo + 1;
                                }
                            }
                            // After the loop Cnter is SpanCount + 1, and stepping back makes it
                            // the last span's number.
                            Cnter -= 1;
                        }

                        // Sets the last support again. The formula gives the same value as the
                        // loop, or as the assignment above when there is one span.
                        Supports[SpanCount + 1].RelativeMatrixSupp = Cnter - MovedTo + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the 1-based number of the span containing Pos, and -1 for positions on a support
        /// or cantilever.
        /// </summary>
        public int GetSpanAtPos(int Pos)
        {
            // Returns the index of the span at Pos, or -1 if there is no span at that point
            calsavikSpanItem item;

            for (int i = 1; i <= SpanCount; i++)
            {
                item = Spans[i];
                int bound = item.Pos.StartPos + item.Pos.Length;
                // The test excludes the span's start and includes its end. For a span from 300 to
                // 3000, 300 gives -1 and 3000 gives the span.
                if (Pos > item.Pos.StartPos & Pos <= bound)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Joins each item's own MatchString with the single separator character shown, in layout
        /// order, with no separator before the first.
        /// </summary>
        public string MatchString()
        {
            string returnValue = "";

            foreach (calsavikSpanItem sp in Items)
            {
                if (returnValue != "")
                {
                    returnValue += "ý";
                }
                returnValue += sp.MatchString();
            }
            return returnValue;
        }

        public calsavikCS_SpanSupportCollection Clone()
        {
            // MemberwiseClone copies value fields and shares all reference fields, including
            // DesignCertificateFieldData. The fields copied below are then replaced with copies.
            calsavikCS_SpanSupportCollection returnValue = (calsavikCS_SpanSupportCollection)base.MemberwiseClone();
            List<calsavikSpanItem> lstCalsavik_SP = new List<calsavikSpanItem>();
            foreach (calsavikSpanItem itm in this.m_Spans)
            {
                lstCalsavik_SP.Add(itm.Clone());
            }
            // Items are cloned one by one so changes to the clone's layout do not reach this
            // collection.
            returnValue.Items = lstCalsavik_SP;
            // A missing cantilever stays null in the clone, and its OHA or OHB getter will create
            // a new one on first read.
            if (mCantileverA != null)
            {
                returnValue.OHA = this.mCantileverA.Clone();
            }
            if (mCantileverB != null)
            {
                returnValue.OHB = this.mCantileverB.Clone();
            }
            // Restraints and holes are copied through their copy constructors, and a null list
            // stays null.
            if (this.mRestraints != null)
            {
                List<calsavikCS_Restraint> lstCalsavik_Restraint = new List<calsavikCS_Restraint>();
                foreach (calsavikCS_Restraint itm in this.mRestraints)
                {
                    lstCalsavik_Restraint.Add(new calsavikCS_Restraint(itm));
                }
                returnValue.Restraints = lstCalsavik_Restraint;
            }
            if (this.mHoles != null)
            {
                List<calsavikMemberHole> lstCalsavik_Holes = new List<calsavikMemberHole>();
                foreach (calsavikMemberHole itm in this.mHoles)
                {
                    lstCalsavik_Holes.Add(new calsavikMemberHole(itm));
                }
                returnValue.Member_Holes = lstCalsavik_Holes;
            }
            return returnValue;
        }

        [JsonIgnore]
        public string SupportPositionAsTriangles
        {
            get
            {
                // Cumulative positions of each support's left edge, leaving support widths out:
                // cantilever A 500 with spans 3000 and 2500 gives "500,3500,6000".
                double cntrTotale = OHA.Length;
                string Returnvalue = OHA.Length.ToString();
                calsavikSpanItem spnitem;
                for (int cntr = 1; cntr <= SpanCount; cntr++)
                {
                    spnitem = ItemSpan(cntr);
                    cntrTotale += spnitem.Pos.Length;
                    Returnvalue = Returnvalue + "," + cntrTotale.ToString();
                }
                return Returnvalue;
            }
        }


        /// <summary>
        /// True for exactly one span with neither cantilever longer than 150.
        /// </summary>
        public bool SingleSpanForPreCamber()
        {
            if (SpanCount == 1 && CantileverALength <= 150 && CantileverBLength <= 150)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// A first or last support counts as intermediate only when the member continues past it as
        /// a cantilever. With one support, cantilever A and no cantilever B, support 1 is not
        /// intermediate.
        /// </summary>
        public bool IsIntermediateSupport(int SupportNo)
        {
            if (SupportNo == 1 & OHA.Length == 0)
            {
                return false;
            }
            if (SupportNo == SupportCount & OHB.Length == 0)
            {
                return false;
            }
            return true;
        }


        //   Pre-camber
        //   Create a new spCollection with modified support/span end distance values required for pC analysis
        public calsavikCS_SpanSupportCollection GetModifiedSpanCollection()
        {
            // Builds a pre-camber copy with narrower supports and longer spans while keeping the
            // member's total length. Items are appended in order, each starting at the copy's
            // running length. Three 100 supports with two 3000 spans become 85, 3045, 40, 3045,
            // 85, still 8300.
            try
            {
                calsavikSpanItem itm = null;

                // A new collection starts empty, and OHA is set first so later items begin after
                // the lengthened cantilever.
                calsavikCS_SpanSupportCollection retSupportSpanCol = new calsavikCS_SpanSupportCollection(CollType);

                int Cnter = 0;

                // A cantilever grows by 30, and the first intermediate support loses that amount
                // on its side.
                if (OHA.Length > 0)
                {
                    retSupportSpanCol.OHA.Length = OHA.Length + MIN_END_BEARING;
                    retSupportSpanCol.OHA.ReinforcementCounter = OHA.ReinforcementCounter;
                    if (OHA.Outrigger != null)
                    {
                        retSupportSpanCol.OHA.Outrigger = OHA.Outrigger.Clone();
                    }
                }

                // Now iterate through the spans and supports of the original collection to create the new collection
                Cnter = 0;
                // get_Item is 1-based, so spcCntr runs from 1 to ItemCount.
                for (int spcCntr = 1; spcCntr <= ItemCount; spcCntr++)
                {
                    calsavikSpanItem itmcntr = get_Item(spcCntr);
                    calsavikSpanItem item = itmcntr.Clone();

                    if (itmcntr.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Support)
                    {

                        // A first support with no cantilever A is an end bearing and loses up to
                        // 15.
                        if (spcCntr == 1 & OHA.Length == 0)
                        {
                            itm = GetModifiedEndBearing(item, retSupportSpanCol.TotalLengthSpansAndSupports);
                        }
                        else if (itmcntr.Pos.RightPosition == TotalLengthSpansAndSupports)
                        {
                            // A support whose right edge is the member end is treated as an end
                            // bearing; with cantilever B present that edge is not the end, so the
                            // support counts as intermediate.
                            itm = GetModifiedEndBearing(item, retSupportSpanCol.TotalLengthSpansAndSupports);
                        }
                        else
                        {
                            // Intermediate supports lose up to 30 on each side.
                            itm = GetModifiedIntermediateBearing(item, retSupportSpanCol.TotalLengthSpansAndSupports);
                        }
                    }
                    else
                    {
                        Cnter++;
                        itm = new calsavikSpanItem();
                        itm.SpanOrSupport = calsavikSpanItem.enumSpanSupport.Span;
                        // The span starts at the copy's current length, so it follows the previous
                        // item directly.
                        itm.Pos = new calsavikCS_Position(retSupportSpanCol.TotalLengthSpansAndSupports, 0);
                        // The first span gains 15 from its left support, or 30 when a cantilever A
                        // makes that support intermediate. It also gains an amount from its right
                        // support: 15 or 30 as a single span, 30 otherwise.
                        if (Cnter == 1)
                        {
                            itm.Pos.Length = itmcntr.Pos.Length + MAX_HALF_ENDBEARING_ADDITION;
                            if (OHA.Length > 0)
                            {
                                itm.Pos.Length += MAX_HALF_ENDBEARING_ADDITION;
                            }
                            // A single span gets its right-end addition here because the branch
                            // below only runs when there is more than one span.
                            if (SpanCount == 1)
                            {
                                itm.Pos.Length += MAX_HALF_ENDBEARING_ADDITION;
                                if (OHB.Length > 0)
                                {
                                    itm.Pos.Length += MAX_HALF_ENDBEARING_ADDITION;
                                }
                            }
                            else
                            {
                                // With more spans, the first span's right support is intermediate
                                // and gives 30.
                                itm.Pos.Length += MIN_END_BEARING;
                            }
                        }
                        else if (SpanCount > 1 & Cnter == SpanCount)
                        {
                            // The last span gains 30 from its intermediate left support, plus 15
                            // from an end bearing or 30 when cantilever B follows.
                            itm.Pos.Length = itmcntr.Pos.Length + MIN_END_BEARING;
                            if (OHB.Length == 0)
                            {
                                itm.Pos.Length += MAX_HALF_ENDBEARING_ADDITION;
                            }
                            else
                            {
                                itm.Pos.Length += MIN_END_BEARING;
                            }
                        }
                        else
                        {
                            // Middle spans sit between two intermediate supports and gain 30 from
                            // each.
                            itm.Pos.Length = itmcntr.Pos.Length + (2 * MIN_END_BEARING);
                        }
                    }
                    retSupportSpanCol.Add(itm);
                }

                // Cantilever B grows by 30, and its reinforcement counter and any cloned outrigger
                // are carried over.
                if (OHB.Length > 0)
                {
                    retSupportSpanCol.OHB.Length = OHB.Length + MIN_END_BEARING;
                    retSupportSpanCol.OHB.ReinforcementCounter = OHB.ReinforcementCounter;
                    if (OHB.Outrigger != null)
                    {
                        retSupportSpanCol.OHB.Outrigger = OHB.Outrigger.Clone();
                    }
                }
                // Holes are added as the same objects, not copies, so changes to them appear in
                // both collections.
                if (this.mHoles != null)
                {
                    foreach (calsavikMemberHole hole in this.mHoles)
                    {
                        retSupportSpanCol.Member_Holes.Add(hole);
                    }
                }
                return retSupportSpanCol;
            }
            catch (calsavikCS_Exception exc)
            {
                throw exc.AddTrace("GetModifiedSpanCollection");
            }
            catch (Exception exc)
            {
                throw new calsavikCS_Exception(exc, "getModifiedSpanCollection");
            }
        }

        /// <summary>
        /// Returns copies of the holes with each centre moved left by the widths of supports
        /// starting at or before the hole's start. This gives positions measured along the layout
        /// without support widths.
        /// </summary>
        public List<calsavikMemberHole> GetHolesMinusSupport()
        {
            List<calsavikMemberHole> returnValue = new List<calsavikMemberHole>();

            calsavikMemberHole itmtmp = null;
            int postest = 0;
            foreach (calsavikMemberHole holesrc in this.Member_Holes)
            {
                postest = 0;
                itmtmp = new calsavikMemberHole(holesrc);
                // Supports are visited in layout order, and the scan stops at the first support
                // beginning beyond the hole.
                for (int cntr = 1; cntr <= ItemCount; cntr++)
                {
                    calsavikSpanItem sp = get_Item(cntr);
                    if (sp.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Support)
                    {
                        // With supports 0 to 100 and 3100 to 3200, a hole starting at 1950 with
                        // centre 2000 has only the first counted and moves to 1900.
                        if (sp.Pos.StartPos > itmtmp.StartPosition)
                        {
                            break;
                        }
                        postest += sp.Pos.Length;
                    }
                }
                // Only CentrePosition is assigned here, on the copy.
                itmtmp.CentrePosition = itmtmp.CentrePosition - postest;
                returnValue.Add(itmtmp);
            }

            return returnValue;
        }

        /// <summary>
        /// If Pos lies on a support of the entered layout, returns the right edge of the support
        /// with the same number in the modified layout. Otherwise returns 0. Both collections must
        /// list their supports in the same order.
        /// </summary>
        public static double GetPointLoadMovedToSupportEdge(int Pos, calsavikCS_SpanSupportCollection SupportsModified, calsavikCS_SpanSupportCollection SupportsEntered)
        {
            double returnValue = 0;
            calsavikSpanItem sp = null;
            for (int supcntr = 1; supcntr <= SupportsEntered.Supports.Count - 1; supcntr++)
            {
                sp = SupportsEntered.Supports[supcntr];
                // Both edges are included, so a load exactly at a support edge counts as on it.
                if (Pos >= sp.Pos.StartPos && Pos <= sp.Pos.RightPosition)
                {
                    return SupportsModified.Supports[supcntr].Pos.RightPosition;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Converts a position in a layout to one with support widths taken out, so a point on a
        /// support maps to that support's left edge.
        /// </summary>
        public static double SubtractSupportLengthsFromPosition(calsavikCS_SpanSupportCollection SupportsModified, int position)
        {
            double newPosn = 0;
            calsavikSpanItem sp = null;

            newPosn = position;
            for (int supcntr = 1; supcntr <= SupportsModified.Supports.Count - 1; supcntr++)
            {
                sp = SupportsModified.Supports[supcntr];
                // A support wholly before the position removes its full width: with supports 0 to
                // 100 and 3000 to 3100, position 5000 becomes 4800.
                if (position >= sp.Pos.RightPosition)
                {
                    // Position is after the support.
                    newPosn -= sp.Pos.Length;
                }
                else
                {
                    // For a position inside a support, only the part before the position is
                    // removed: 3050 becomes 3050 − 100 − 50 = 2900. The next support then begins
                    // beyond it, so the loop stops.
                    if (position < sp.Pos.StartPos)
                    {
                        // Position is before the support.
                        break;
                    }
                    // position is over the support
                    newPosn -= position - sp.Pos.StartPos;
                }
            }
            return newPosn;
        }


        // Function used to create new support span collection with equal distrtibution of the extra units of length to precisely good support
        // bearing ends, e.g. 390, 390, 130 ->> 405, 405 ,140
        // Input parameters: origSupport: original support span item e.g. 80 mm, totalLen: total length of span items in new collection

        private calsavikSpanItem GetModifiedIntermediateBearing(calsavikSpanItem origSupport, int totalLen)
        {
            // The result starts at totalLen, the copy's current length, so it follows the previous
            // item.
            int splitMmForBearings = 0;

            calsavikSpanItem retSpanItem = new calsavikSpanItem();
            // Removes up to 30 from each side: an 80 support becomes 20, and a 40 support loses 20
            // each side and becomes 0.
            splitMmForBearings = Math.Min(origSupport.Pos.Length / 2, MAX_HALF_INTBEARING_ADDITION);
            retSpanItem.Pos = new calsavikCS_Position(totalLen, origSupport.Pos.Length - (2 * splitMmForBearings));
            retSpanItem.SpanOrSupport = origSupport.SpanOrSupport;
            return retSpanItem;
        }


        // Function used to create new support span collection with o good support bearing ends, e.g. 390 ->> 405
        // Input parameters: origSupport: original support span item e.g. 80 mm, totalLen: total length of span items in new collection

        private calsavikSpanItem GetModifiedEndBearing(calsavikSpanItem origSupport, int totalLen)
        {
            // Removes up to 15 from one side only: an 80 end support becomes 65, and a 20 one
            // loses 10 and becomes 10.
            int splitMmForBearings = Math.Min(origSupport.Pos.Length / 2, MAX_HALF_ENDBEARING_ADDITION);

            calsavikSpanItem retSpanItem = new calsavikSpanItem();
            retSpanItem.Pos = new calsavikCS_Position(totalLen, origSupport.Pos.Length - splitMmForBearings);
            retSpanItem.SpanOrSupport = origSupport.SpanOrSupport;
            return retSpanItem;
        }


        // returns copy of object with all spans removed EXCEPT supports
        private calsavikCS_SpanSupportCollection GetSupportsOnlyCollection()
        {
            // Builds a collection from supports only; retSpanLength is counted but not read.
            calsavikSpanItem processedItem = null;
            calsavikCS_SpanSupportCollection returnValue = new calsavikCS_SpanSupportCollection(CollType);
            int retSpanLength = 0;
            // The cantilever objects are shared with this collection rather than cloned, while
            // each entry from Supports is cloned and appended in order.
            returnValue.OHA = OHA;
            foreach (calsavikSpanItem itm in Supports)
            {
                retSpanLength++;
                processedItem = itm.Clone();
                returnValue.Add(processedItem);
            }
            returnValue.OHB = OHB;
            return returnValue;
        }

        #region longest span & support
        /// <summary>
        /// Returns the first span with the greatest length, and null if there are no spans or none
        /// is longer than 0.
        /// </summary>
        public calsavikSpanItem LargestSpan()
        {
            double maxlength = 0;
            calsavikSpanItem retSI = null;
            foreach (calsavikSpanItem calsavik_SP in this.m_Spans)
            {
                if (calsavik_SP.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span && calsavik_SP.Pos.Length > maxlength)
                {
                    maxlength = calsavik_SP.Pos.Length;
                    retSI = calsavik_SP;
                }
            }
            return retSI;
        }
        #endregion

        /// <summary>
        /// index is 1-based like get_Item. The item is removed by object match, and an index out of
        /// range throws.
        /// </summary>
        public void RemoveItem(int index)
        {
            Items.Remove(m_Spans[index - 1]);
        }

        /// <summary>
        /// 1-based access to the full support-and-span list; 0 or anything above ItemCount throws.
        /// </summary>
        public calsavikSpanItem get_Item(int index)
        {
            return this.m_Spans[index-1];
        }

        /// <summary>
        /// Returns the index-th span counted from 1, and null when there are fewer spans.
        /// </summary>
        public calsavikSpanItem ItemSpan(int index)
        {
            int cntr = 0;
            foreach (calsavikSpanItem sp in m_Spans)
            {
                if (sp.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                {
                    cntr++;
                    if (index == cntr)
                    {
                        return sp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the index-th support counted from 1, and null when there are fewer supports.
        /// </summary>
        public calsavikSpanItem get_ItemSupport(int index)
        {
            int cntr = 0;
            foreach (calsavikSpanItem sp in m_Spans)
            {
                if (sp.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Support)
                {
                    cntr++;
                    if (index == cntr)
                    {
                        return sp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the list object, so a list previously taken from Items keeps its old contents.
        /// Clear, by contrast, empties the shared list.
        /// </summary>
        public void ResetSpanSupportCollection()
        {
            m_Spans = new List<calsavikSpanItem>();
        }

        /// <summary>
        /// Appends an item placed right after the current end of the layout, so cantilever A must
        /// be set first.
        /// </summary>
        public void Add(int Length, calsavikSpanItem.enumSpanSupport type)
        {
            calsavikSpanItem sp = new calsavikSpanItem();
            // With cantilever A 500 and existing items 100 and 3000, the new item starts at 3600.
            int i = OHA.Length;
            foreach (calsavikSpanItem itm in this.m_Spans)
            {
                i += itm.Pos.Length;
            }
            sp.Pos = new calsavikCS_Position(i, Length);
            sp.SpanOrSupport = type;
            m_Spans.Add(sp);
        }
        /// <summary>
        /// Appends the item as given, without changing its position, so the caller must set Pos
        /// correctly.
        /// </summary>
        public void Add(calsavikSpanItem Input)
        {
            m_Spans.Add(Input);
        }

        /// <summary>
        /// Empties the same list object that Items returns.
        /// </summary>
        public void Clear()
        {
            m_Spans.Clear();
        }

        /// <summary>
        /// Writes only span lengths, but a comma is added before every item once any text exists.
        /// Supports after the first span therefore leave empty fields between the span lengths.
        /// </summary>
        public override string ToString()
        {
            string returnvalue = "";
            foreach (calsavikSpanItem sp in this.m_Spans)
            {
                if(returnvalue!="")
                {
                    returnvalue += ",";
                }
                        if(sp.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Span)
                {
                    returnvalue += sp.Pos.Length;
                }
            }
            return returnvalue;
        }
    }
}
