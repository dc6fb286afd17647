/*
 * Models a designed member and writes its section of the design certificate. The abstract base
 * holds the state every member shares: country, region, screen, date and design inputs. It also
 * supplies DoGenerateMemberDesignCert and DoGenerateMemberSpecification, which derived classes
 * call with their own product-and-section and results. calsavikCS_Member fills that state from a
 * calsavikDesignITParameters and a calsavikCS_SimpleCalcResults, and answers every abstract member
 * from the stored result. calsavikCS_BCATraining reads a member only through base-class members,
 * so it works with any derived member.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using solsaFen.Engineering_Simple;

namespace solsaFen.Members
{
    /// <summary>
    /// A member of a project: a designed member with its design inputs, able to write its part of the design certificate.
    /// </summary>
    public abstract class calsavikCS_MemberBase
    {
        protected calsavikEnumCountry mCountry;
        protected calsavikColl_DesignInputs mDesignInputs = new calsavikColl_DesignInputs();
        protected calsavikEnumScreenNames mScreenName;
        protected DateTime mDatePrepared;

        /// <summary>
        /// Each derived constructor sets this to its own type name so serialized members can be
        /// told apart.
        /// </summary>
        public string JsonId { get; set; }

        public string MemberCode { get; set; } = "";

        public string MemberDescription { get; set; } = "";

        public calsavikEnumCountry Country
        {
            get { return mCountry; }
            set { mCountry = value; }
        }

        public calsavikCS_Region Region { get; set; }

        public calsavikEnumScreenNames ScreenId
        {
            get { return mScreenName; }
            set { mScreenName = value; }
        }

        public DateTime DatePrepared
        {
            get { return mDatePrepared; }
            set { mDatePrepared = value; }
        }

        public calsavikColl_DesignInputs DesignInputs
        {
            get { return mDesignInputs; }
            set { mDesignInputs = value; }
        }

        [JsonIgnore] public abstract string MemberSizeGrade { get; }

        [JsonIgnore] public abstract string OutputgridLine2 { get; }

        /// <summary>
        /// MemberOnly wraps the elements as a standalone HTML document, and PrintNotes is passed on
        /// to the results tables.
        /// </summary>
        public abstract List<calsavikCS_DCElement> GenerateMemberDesignCert(int MemberIndex, calsavikCS_SnowLoad SnowClass, calsavikEnumSystem WhichSystem, bool PrintNotes, bool MemberOnly);

        public abstract calsavikCS_BCATraining GenerateTrainingAnswer(calsavikCS_Job Job);

        public abstract calsavikCS_Results ResultsBase();

        public abstract calsavikCS_ProductAndSection ProductAndSection();

        public abstract List<calsavikCS_DCElement> GenerateMemberSpecification(string MemberSpecText, calsavikColl_DesignInputs DesignOutputs, ref int SectionNo);

        /// <summary>
        /// The design certificate of this member alone, with its notes.
        /// </summary>
        public List<calsavikCS_DCElement> GenerateMemberOnlyDesignCert(int MemberIndex, calsavikCS_SnowLoad SnowClass, calsavikEnumSystem WhichSystem)
        {
            // Fixes PrintNotes and MemberOnly to true, so a single member's certificate always
            // carries its notes and its own HTML start and end.
            return GenerateMemberDesignCert(MemberIndex, SnowClass, WhichSystem, true, true);
        }

        public bool IsPostmember()
        {
            // Tests the same three post screens as calsavikDesignITParameters.ScreenIsPost, using
            // the member's stored screen.
            return mScreenName == calsavikEnumScreenNames.ASTUDPOSTUPPER || mScreenName == calsavikEnumScreenNames.ASTUDPOSTLOWER || mScreenName == calsavikEnumScreenNames.Posts;
        }

        /// <summary>
        /// Writes a member's part of the design certificate: its heading, its specification and design inputs,
        /// its serviceability and reaction tables and its installation requirements. SectionCount gives back
        /// the number of numbered sections written.
        /// </summary>
        protected List<calsavikCS_DCElement> DoGenerateMemberDesignCert(calsavikCS_ProductAndSection ProdSect, calsavikCS_Results Results, int MemberIndex, calsavikCS_SnowLoad SnowClass, calsavikEnumSystem WhichSystem, out int SectionCount, bool PrintNotes, bool MemberOnly)
        {
            List<calsavikCS_DCElement> elements = new List<calsavikCS_DCElement>();
            // The HTML start and end are added only when MemberOnly is true, and always as a
            // matching pair around the member's elements.
            if (MemberOnly)
            {
                elements.AddRange(calsavikCS_GlobalProcedures.HTMLStart());
            }
            // The heading is the index, then the code if set, then the description or, when that
            // is empty, the screen enum name. Example: index 3, code "B1", no description and
            // screen LINTEL give "3. B1 LINTEL".
            string heading = MemberIndex.ToString() + ". " + (MemberCode != "" ? MemberCode + " " : "") + (MemberDescription != "" ? MemberDescription : mScreenName.ToString());
            elements.Add(new calsavikCS_DCElementHeader2(heading));
            elements.Add(calsavikCS_DCElement.BlankLine);

            // Section numbers start at 1 and are passed by ref, so each block takes the next
            // number: specification 1, serviceability 2, then reactions and notes if present.
            int sectionNo = 1;
            elements.AddRange(DoGenerateMemberSpecification(ProdSect, "Member specification", mDesignInputs, ref sectionNo, ""));
            // The snow row needs both a snow class and a non-empty SNOWZONE input. It follows the
            // specification rows and has no section number.
            if (SnowClass != null && mDesignInputs.ExtractParameter("SNOWZONE", false) != "")
            {
                elements.Add(new calsavikCS_DCElementTitleValuePair("Snow", SnowClass.CertificateString(), calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.Normal, 230));
            }
            // Without results only the specification is written, and SectionCount ends at 1.
            if (Results != null)
            {
                elements.Add(calsavikCS_DCElement.BlankLine);
                elements.Add(new calsavikCS_DCElementText("<b>" + sectionNo.ToString() + ") Serviceability</b>"));
                sectionNo++;
                elements.AddRange(Results.GenerateServiceabilityTable(PrintNotes, WhichSystem));
                // The reactions block and its number are used only when there is at least one
                // support; otherwise the notes take that number.
                if (Results.Reactions.SupportCount > 0)
                {
                    elements.Add(calsavikCS_DCElement.BlankLine);
                    elements.Add(new calsavikCS_DCElementText("<b>" + sectionNo.ToString() + ") Reactions</b>"));
                    sectionNo++;
                    elements.AddRange(Results.GenerateReactionTable(mScreenName, PrintNotes));
                }
                if (Results.Notes.Count > 0)
                {
                    elements.Add(calsavikCS_DCElement.BlankLine);
                    // The notes get the current number and write their own heading, whereas the
                    // other blocks' headings are written here.
                    elements.AddRange(Results.GenerateNotes(sectionNo));
                    sectionNo++;
                }
            }
            if (MemberOnly)
            {
                elements.AddRange(calsavikCS_GlobalProcedures.HTMLEnd());
            }
            // sectionNo is always one past the last number used, so subtracting one gives the
            // count. Example: specification, serviceability and reactions leave sectionNo at 4 and
            // SectionCount at 3.
            SectionCount = sectionNo - 1;
            return elements;
        }

        /// <summary>
        /// Writes the numbered specification section: the product and section, then each design input that
        /// the certificate shows, with its certificate caption.
        /// </summary>
        protected List<calsavikCS_DCElement> DoGenerateMemberSpecification(calsavikCS_ProductAndSection ProdSect, string MemberSpecText, calsavikColl_DesignInputs DesignOutputs, ref int SectionNo, string OutrigType)
        {
            List<calsavikCS_DCElement> elements = new List<calsavikCS_DCElement>();
            // Writes the heading with the incoming number, then advances SectionNo by one for the
            // caller.
            elements.Add(new calsavikCS_DCElementText("<b>" + SectionNo.ToString() + ") " + MemberSpecText + "</b>"));
            SectionNo++;
            foreach (string line in ProdSect.GetDesignCertDescription(mCountry))
            {
                // Each description line is "title|value". A line without '|' gets an empty value,
                // and text after a second '|' is dropped.
                string[] pair = line.Split('|');
                elements.Add(new calsavikCS_DCElementTitleValuePair(pair[0], pair.Length > 1 ? pair[1] : "", calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.Normal, 230));
            }
            // The outrigger row appears only for a non-blank OutrigType; calsavikCS_Member always
            // passes "".
            if (!string.IsNullOrWhiteSpace(OutrigType))
            {
                elements.Add(new calsavikCS_DCElementTitleValuePair("Outrigger", OutrigType, calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.Normal, 230));
            }
            if (DesignOutputs != null)
            {
                foreach (calsavikCS_DesignInput input in DesignOutputs)
                {
                    // Inputs with no DCData, or not flagged for the certificate, are skipped. Rows
                    // follow the order of DesignOutputs.
                    if (input.DCData != null && input.DCData.ShowInDesignCertificate)
                    {
                        // A non-empty AlternateValue takes the place of the raw FieldValue in the
                        // certificate.
                        string value = input.DCData.AlternateValue != "" ? input.DCData.AlternateValue : input.FieldValue;
                        if (input.DCData.DesignCertFormat != "")
                        {
                            // Every "#" in the format is replaced by the value. Example: format "#
                            // mm" with value "90" gives "90 mm".
                            value = input.DCData.DesignCertFormat.Replace("#", value);
                        }
                        elements.Add(new calsavikCS_DCElementTitleValuePair(input.DCData.DesignCertText, value, calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.Normal, 230));
                    }
                }
            }
            return elements;
        }
    }

    /// <summary>
    /// A member designed from the span tables (calsavikCS_SimpleDesign.CreateMember).
    /// </summary>
    public class calsavikCS_Member : calsavikCS_MemberBase
    {
        public calsavikCS_SimpleCalcResults CalcResult { get; set; }

        public calsavikCS_Member()
        {
            JsonId = "calsavikCS_Member";
        }

        /// <summary>
        /// Builds a member from a finished span-table design. The region comes from the calculation
        /// result, not from the parameters.
        /// </summary>
        public calsavikCS_Member(calsavikEnumCountry inCountry, calsavikDesignITParameters inDITParams, calsavikCS_SimpleCalcResults inCalcResult, DateTime inDatePrepared) : this()
        {
            mCountry = inCountry;
            Region = inCalcResult.Region;
            mScreenName = inDITParams.ScreenName;
            // Builds a fresh collection so the member's list is separate from the parameters'
            // list. Screen inputs go first, so ExtractParameter finds them before any calculated
            // input with the same field name.
            mDesignInputs = new calsavikColl_DesignInputs();
            mDesignInputs.AddRange(inDITParams.DesignInputs);
            mDesignInputs.AddRange(inCalcResult.AdditionalDesignInputs);
            CalcResult = inCalcResult;
            mDatePrepared = inDatePrepared;
        }

        /// <summary>
        /// Both grid texts are the same pretty-printed product and section of CalcResult.
        /// </summary>
        [JsonIgnore] public override string MemberSizeGrade => ProductAndSection().ToStringPretty();

        [JsonIgnore] public override string OutputgridLine2 => ProductAndSection().ToStringPretty();

        public override calsavikCS_Results ResultsBase()
        {
            return CalcResult;
        }

        public override calsavikCS_ProductAndSection ProductAndSection()
        {
            return CalcResult.ProductAndSection;
        }

        public override List<calsavikCS_DCElement> GenerateMemberDesignCert(int MemberIndex, calsavikCS_SnowLoad SnowClass, calsavikEnumSystem WhichSystem, bool PrintNotes, bool MemberOnly)
        {
            // The section count is discarded; only the element list is returned.
            return DoGenerateMemberDesignCert(ProductAndSection(), CalcResult, MemberIndex, SnowClass, WhichSystem, out _, PrintNotes, MemberOnly);
        }

        public override List<calsavikCS_DCElement> GenerateMemberSpecification(string MemberSpecText, calsavikColl_DesignInputs DesignOutputs, ref int SectionNo)
        {
            return DoGenerateMemberSpecification(ProductAndSection(), MemberSpecText, DesignOutputs, ref SectionNo, "");
        }

        public override calsavikCS_BCATraining GenerateTrainingAnswer(calsavikCS_Job Job)
        {
            calsavikCS_BCATraining answer = new calsavikCS_BCATraining();
            // Fills the answer from this member's base-class members and the job.
            answer.GenerateBCATrainingAnswer(this, Job);
            return answer;
        }
    }
}

namespace solsaFen
{
    /// <summary>
    /// The answer a designed member gives to a training exercise: the member chosen and how well it works.
    /// </summary>
    public class calsavikCS_BCATraining
    {
        public string ProjectName { get; set; } = "";
        public string MemberCode { get; set; } = "";
        public string MemberSizeGrade { get; set; } = "";
        public double CapacityRatio { get; set; }
        public double RigidityRatio { get; set; }

        public void GenerateBCATrainingAnswer(solsaFen.Members.calsavikCS_MemberBase Member, solsaFen.Members.calsavikCS_Job Job)
        {
            // A null job gives an empty project name.
            ProjectName = Job != null ? Job.ProjectName : "";
            MemberCode = Member.MemberCode;
            MemberSizeGrade = Member.MemberSizeGrade;
            calsavikCS_Results results = Member.ResultsBase();
            // Without results both ratios keep their default of 0.
            if (results != null)
            {
                CapacityRatio = results.CapacityRatioRound();
                // Math.Round's default midpoint rule rounds to even, so 1.25 gives 1.2.
                RigidityRatio = Math.Round(results.RigidityRatioSpansAndOH(), 1);
            }
        }
    }
}
