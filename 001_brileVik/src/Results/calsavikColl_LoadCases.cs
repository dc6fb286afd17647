/*
 * Holds a design's serviceability and reaction results in the forms the certificate and the JSON
 * store use. calsavikColl_LoadCases lists the load cases, finds the critical one by lowest
 * rigidity ratio, and writes one certificate row per case with the critical one starred. The
 * reaction types nest a list of supports, each holding one reaction per reaction load case. On a
 * repeat, AddReaction keeps the reaction with the larger magnitude, and GetBearing takes the
 * largest bearing needs at a support. Short JsonProperty names set the stored keys, and the copy
 * constructors clone each element so a copy holds its own element objects.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using solsaFen.Members;

namespace solsaFen.Results
{
    /// <summary>
    /// One serviceability load case of a design: its deflection limit, the estimated deflection and the rigidity ratio.
    /// </summary>
    public class calsavikCS_LoadCase
    {
        /// <summary>
        /// The short names are the JSON keys, so renaming them stops data written with the old keys
        /// from being read. RR has no attribute and is stored under its own name.
        /// </summary>
        [JsonProperty(PropertyName = "LCI")]
        public calsavikEnumLoadCases LoadCaseId { get; set; }
        [JsonProperty(PropertyName = "LCE")]
        public calsavikEnumLoadCaseEquation LoadCaseEquation { get; set; }
        [JsonProperty(PropertyName = "LIM")]
        public double LimitOnAvgDeflection { get; set; }
        [JsonProperty(PropertyName = "EST")]
        public double EstimatedAvgDeflection { get; set; }
        public double RR { get; set; }
        [JsonProperty(PropertyName = "J2F")]
        public double J2Factor { get; set; }

        public calsavikCS_LoadCase()
        {
        }

        /// <summary>
        /// J2Factor is 0 when not given.
        /// </summary>
        public calsavikCS_LoadCase(calsavikEnumLoadCases inLoadCaseId, calsavikEnumLoadCaseEquation inEquation, double inLimitOnAvgDeflection, double inEstimatedAvgDeflection, double inRR, double inJ2Factor = 0)
        {
            LoadCaseId = inLoadCaseId;
            LoadCaseEquation = inEquation;
            LimitOnAvgDeflection = inLimitOnAvgDeflection;
            EstimatedAvgDeflection = inEstimatedAvgDeflection;
            RR = inRR;
            J2Factor = inJ2Factor;
        }

        public calsavikCS_LoadCase Clone()
        {
            // A shallow copy is enough here because every field holds a number or an enum value.
            return (calsavikCS_LoadCase)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// The serviceability load cases of a design; the critical one has the lowest rigidity ratio.
    /// </summary>
    public class calsavikColl_LoadCases : List<calsavikCS_LoadCase>
    {
        public calsavikColl_LoadCases()
        {
        }

        public calsavikColl_LoadCases(calsavikColl_LoadCases Orig)
        {
            // A null source leaves the collection empty.
            if (Orig != null)
            {
                foreach (calsavikCS_LoadCase item in Orig)
                {
                    this.Add(item.Clone());
                }
            }
        }

        [JsonIgnore]
        public calsavikCS_LoadCase CriticalLoadCase
        {
            get
            {
                calsavikCS_LoadCase critical = null;
                foreach (calsavikCS_LoadCase item in this)
                {
                    // The comparison is strictly less-than, so ties keep the earlier case.
                    // Example: RR 1.8, 1.2, 1.2 picks the first 1.2. An empty collection returns
                    // null.
                    if (critical == null || item.RR < critical.RR)
                    {
                        critical = item;
                    }
                }
                return critical;
            }
        }

        /// <summary>
        /// Adds a row for each load case to the serviceability table of the design certificate.
        /// Returns true when the critical load case was marked.
        /// </summary>
        public bool PopulateCertificateGrid(calsavikCS_Product Product, ref calsavikCS_DCElementTable Table)
        {
            bool marked = false;
            calsavikCS_LoadCase critical = CriticalLoadCase;
            foreach (calsavikCS_LoadCase item in this)
            {
                string caseText = LoadCaseEquationText(item.LoadCaseEquation);
                // The star appears only when there are two or more cases. It compares by reference
                // with the instance CriticalLoadCase returned, so exactly one row is marked.
                if (this.Count > 1 && item == critical)
                {
                    caseText += "<sup>*</sup>";
                    marked = true;
                }
                calsavikCS_DCElement[] row = new calsavikCS_DCElement[4];
                row[0] = new calsavikCS_DCElementText(caseText);
                // "####0.0" gives one decimal with at least one integer digit: 12.345 gives "12.3"
                // and 0.04 gives "0.0". The RR uses two decimals, so 1.234 gives "1.23".
                row[1] = new calsavikCS_DCElementText(item.LimitOnAvgDeflection.ToString("####0.0") + " mm");
                row[2] = new calsavikCS_DCElementText(item.EstimatedAvgDeflection.ToString("####0.0") + " mm");
                row[3] = new calsavikCS_DCElementText(item.RR.ToString("####0.00"));
                // Table is passed by ref but only has rows added; the reference itself is never
                // replaced.
                Table.AddRow(row);
            }
            return marked;
        }

        // The serviceability action of each load case equation, as the certificate shows it.
        private static string LoadCaseEquationText(calsavikEnumLoadCaseEquation Equation)
        {
            // Returns HTML fragments with entities and sub/sup tags. Any equation without a case
            // of its own prints "S (alpine)", not just alpine snow.
            switch (Equation)
            {
                case calsavikEnumLoadCaseEquation.DeadLoadInclFloor1:
                    return "G (incl. floor)";
                case calsavikEnumLoadCaseEquation.DeadLoad2:
                    return "G";
                case calsavikEnumLoadCaseEquation.LiveLoadUniform3:
                    return "&psi;<sub>s</sub>Q";
                case calsavikEnumLoadCaseEquation.LiveLoadConcentrated4:
                    return "Q (concentrated)";
                case calsavikEnumLoadCaseEquation.FloorFlexibility5:
                    return "1 kN (floor flexibility)";
                case calsavikEnumLoadCaseEquation.Wind6:
                    return "W<sub>s</sub>";
                case calsavikEnumLoadCaseEquation.SubAlpineSnow7:
                    return "&psi;<sub>s</sub>S (sub-alpine)";
                default:
                    return "S (alpine)";
            }
        }
    }

    /// <summary>
    /// The reaction at one support under one reaction load case, with the bearing it needs.
    /// </summary>
    public class calsavikCS_LoadCaseReaction
    {
        /// <summary>
        /// The fields hold the stored values under short JSON keys. The JsonIgnore properties below
        /// expose the same storage under readable names, so each value is written only once.
        /// </summary>
        [JsonProperty(PropertyName = "Rn")]
        public double Rn;
        [JsonProperty(PropertyName = "K1")]
        public double K1 { get; set; }
        [JsonProperty(PropertyName = "K1F")]
        public double K1Fastener { get; set; }
        [JsonProperty(PropertyName = "SupTp")]
        public calsavikEnumSupportType SupTp;
        [JsonProperty(PropertyName = "SuNo")]
        public int SuNo;
        [JsonProperty(PropertyName = "RLCNo")]
        public calsavikEnumReactionLoadCase RLCNo;
        [JsonProperty(PropertyName = "LC")]
        public calsavikEnumLoadCases LC;
        [JsonProperty(PropertyName = "CBL")]
        public double CapacityAtBearingLength { get; set; }
        [JsonProperty(PropertyName = "Br")]
        public int Br;
        [JsonProperty(PropertyName = "WCBL")]
        public double WebCapacityAtBearingLength { get; set; }
        [JsonProperty(PropertyName = "WB")]
        public int WB;

        [JsonIgnore] public double Reaction { get => Rn; set => Rn = value; }
        [JsonIgnore] public calsavikEnumSupportType SupportType { get => SupTp; set => SupTp = value; }
        [JsonIgnore] public int SupportNo { get => SuNo; set => SuNo = value; }
        [JsonIgnore] public calsavikEnumReactionLoadCase ReactionLoadCaseNo { get => RLCNo; set => RLCNo = value; }
        [JsonIgnore] public calsavikEnumLoadCases LoadCase { get => LC; set => LC = value; }
        [JsonIgnore] public int Bearing { get => Br; set => Br = value; }
        [JsonIgnore] public int WebBearing { get => WB; set => WB = value; }

        public calsavikCS_LoadCaseReaction Clone()
        {
            // A shallow copy is enough here because every field is a number or an enum value.
            return (calsavikCS_LoadCaseReaction)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// The reactions at one support, one for each reaction load case.
    /// </summary>
    public class calsavikCS_LoadCaseSupportReactions : List<calsavikCS_LoadCaseReaction>
    {
    }

    /// <summary>
    /// The reactions of a design, one list for each support (support 1 is index 0).
    /// </summary>
    public class calsavikCS_LoadCaseReactions : List<calsavikCS_LoadCaseSupportReactions>
    {
        public calsavikCS_LoadCaseReactions()
        {
        }

        public calsavikCS_LoadCaseReactions(int inSupportCount)
        {
            // Pre-creates empty support lists; a zero or negative count leaves the collection
            // empty.
            for (int i = 0; i < inSupportCount; i++)
            {
                this.Add(new calsavikCS_LoadCaseSupportReactions());
            }
        }

        public calsavikCS_LoadCaseReactions(calsavikCS_LoadCaseReactions Orig)
        {
            // Deep copy: each support gets a new list of cloned reactions, so editing the copy
            // leaves Orig unchanged.
            foreach (calsavikCS_LoadCaseSupportReactions support in Orig)
            {
                calsavikCS_LoadCaseSupportReactions copy = new calsavikCS_LoadCaseSupportReactions();
                foreach (calsavikCS_LoadCaseReaction item in support)
                {
                    copy.Add(item.Clone());
                }
                this.Add(copy);
            }
        }

        [JsonIgnore]
        public int SupportCount
        {
            // The count includes supports that AddReaction created empty as padding.
            get { return this.Count; }
        }

        /// <summary>
        /// Stores a reaction at a support (1 based). Where the support already holds a reaction of the same
        /// reaction load case, the larger downward (more negative) one is kept.
        /// </summary>
        public void AddReaction(int SupportNo, calsavikCS_LoadCaseReaction Reaction)
        {
            // SupportNo must be at least 1, and any missing supports up to it are created empty.
            // Example: SupportNo 3 on an empty collection adds three supports and stores the
            // reaction at index 2.
            while (this.Count < SupportNo)
            {
                this.Add(new calsavikCS_LoadCaseSupportReactions());
            }
            calsavikCS_LoadCaseSupportReactions support = this[SupportNo - 1];
            for (int i = 0; i < support.Count; i++)
            {
                if (support[i].RLCNo == Reaction.RLCNo)
                {
                    // The comparison uses absolute values, so sign does not matter: an existing
                    // -4.0 is replaced by +6.0. When the magnitudes are equal, the existing
                    // reaction stays.
                    if (System.Math.Abs(Reaction.Rn) > System.Math.Abs(support[i].Rn))
                    {
                        // The passed object itself is stored, not a clone.
                        support[i] = Reaction;
                    }
                    return;
                }
            }
            support.Add(Reaction);
        }

        /// <summary>
        /// The largest bearing and web bearing (mm) any reaction load case needs at a support (1 based).
        /// </summary>
        public void GetBearing(int SupportNo, ref int Bearing, ref int WebBearing)
        {
            // The ref values are reset first, so whatever the caller passed in is ignored. An
            // unknown support leaves both at 0.
            Bearing = 0;
            WebBearing = 0;
            foreach (calsavikCS_LoadCaseReaction reaction in GetLoadCaseSupportReactions(SupportNo))
            {
                Bearing = System.Math.Max(Bearing, reaction.Br);
                WebBearing = System.Math.Max(WebBearing, reaction.WB);
            }
        }

        public calsavikCS_LoadCaseSupportReactions GetLoadCaseSupportReactions(int SupportNo)
        {
            // An out-of-range support gets a new empty list that is not part of the collection, so
            // adding to it changes nothing here.
            if (SupportNo < 1 || SupportNo > this.Count)
            {
                return new calsavikCS_LoadCaseSupportReactions();
            }
            return this[SupportNo - 1];
        }
    }
}
