/*
 * Holds one project's settings, its specifier and site details and an ordered list of members, and
 * turns them into lists of report elements for a design certificate and a PS1 producer statement.
 * Members enter through AddMember, which gives each one a code not yet used in the list, or
 * through AddMemberWithKnownPrefix, which keeps whatever code the member already carries. The move
 * methods reorder that same list, and that order is the numbering the certificate prints.
 * DesignCertificate joins GenerateIntro, GenerateDetailsTable, each member's own certificate
 * lines, footnote blocks and optional note images, reading fixed text by key through
 * calsavikCS_GlobalProcedures.
 */
using System;
using System.Collections.Generic;

namespace solsaFen.Members
{
    public class calsavikCS_Job
    {
        /// <summary>
        /// Selects which text keys and rows the reports use: designITCommercial adds a
        /// "_COMMERCIAL" suffix to keys, layITout picks the "_LIO" variants and adds a version row,
        /// and designIT alone gets the extra references block.
        /// </summary>
        private calsavikEnumSystem mWhichSystem;
        /// <summary>
        /// Only NewZealand switches the certificate text to the NZ keys, and every other value
        /// takes the Australian branch. ValidSnowZones works the other way round: only Australia
        /// gets the region-based list, and every other value gets the NZ list.
        /// </summary>
        private calsavikEnumCountry mProjectCountry;
        /// <summary>
        /// Kept apart from the project country. It drives the report header and the company name
        /// lookup, while the project country drives the design text, wind label and snow rows.
        /// </summary>
        private calsavikEnumCountry mSpecifierCountry;
        /// <summary>
        /// Printed as a "Ver:" row in the project table, but only for layITout jobs.
        /// </summary>
        private int mProjectVersion;
        private calsavikCS_Region mProjectRegion;
        private calsavikCS_WindClass mProjectWindClass;
        private calsavikCS_SnowLoad mProjectSnowClass;
        private calsavikEnum_GLTAAServiceabilityCriteria mGLTAAServiceabilityCriteria;

        /// <summary>
        /// Scratch cells that GenerateDetailsTable reassigns for every row it builds. Reassigning
        /// the field does not change rows already added, and after a call the fields still hold the
        /// last row's cells.
        /// </summary>
        private calsavikCS_DCElementText mCell1 = new calsavikCS_DCElementText("");
        private calsavikCS_DCElementText mCell2 = new calsavikCS_DCElementText("");
        /// <summary>
        /// List order is the order shown to the user and the numbering used in DesignCertificate,
        /// starting at 1.
        /// </summary>
        private List<calsavikCS_MemberBase> mMembers = new List<calsavikCS_MemberBase>();
        private string mSpecifierName = "";
        private string mSpecifierBusiness = "";
        private string mSpecifierAddress1 = "";
        private string mSpecifierAddress2 = "";
        private string mSpecifierCity = "";
        private string mSpecifierPostCode = "";
        private string mSpecifierEmail = "";
        private string mSpecifierPhone = "";
        private string mSpecifierMobile = "";
        private string mProjectRef = "";
        private string mProjectName = "";
        public string ProjectAddress1 { get; set; } = "";
        public string ProjectAddress2 { get; set; } = "";
        public string UnitLotDetails { get; set; } = "";

        private string mProjectCity = "";
        private string mProjectPostCode = "";
        private string mProjectFor = "";
        private string mBuildingAuthority = "";
        /// <summary>
        /// Starts as service class 1 and 2. The criteria field has no initializer, so it starts at
        /// its enum's default value.
        /// </summary>
        private calsavikEnum_GLTAAServiceClass mGLTAAServiceClass = calsavikEnum_GLTAAServiceClass.ServiceClass12;

        /// <summary>
        /// Newtonsoft.Json skips this flag, so a job read back from JSON starts with it false. It
        /// is raised by AddMember, AddMemberWithKnownPrefix, MoveMemberUp and MoveMemberDown, but
        /// not by the property setters or by a direct MoveMember call.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool Changed { get; set; }

        public int ProjectVersion
        {
            get
            {
                return mProjectVersion;
            }
            set
            {
                mProjectVersion = value;
            }
        }
        public calsavikEnumSystem WhichSystem
        {
            get
            {
                return mWhichSystem;
            }
            set
            {
                mWhichSystem = value;
            }
        }

        public calsavikCS_Region ProjectRegion
        {
            get
            {
                return mProjectRegion;
            }
            set
            {
                mProjectRegion = value;
            }
        }
        public calsavikEnumCountry ProjectCountry
        {
            get
            {
                return mProjectCountry;
            }
            set
            {
                mProjectCountry = value;
            }
        }
        public calsavikEnumCountry SpecifierCountry
        {
            get
            {
                return mSpecifierCountry;
            }
            set
            {
                mSpecifierCountry = value;
            }
        }
        /// <summary>
        /// When this is AS1720, GLTAA_ToString returns the standards wording and ignores the
        /// service class. Any other value gives the GLTAA wording followed by the service class.
        /// </summary>
        public calsavikEnum_GLTAAServiceabilityCriteria GLTAAServiceabilityCriteria
        {
            get
            {
                return mGLTAAServiceabilityCriteria;
            }
            set
            {
                mGLTAAServiceabilityCriteria = value;
            }
        }
        public calsavikEnum_GLTAAServiceClass GLTAAServiceClass
        {
            get
            {
                return mGLTAAServiceClass;
            }
            set
            {
                mGLTAAServiceClass = value;
            }
        }

        /// <summary>
        /// Printed on the PS1 as the "To be supplied to:" value.
        /// </summary>
        public string BuildingAuthority
        {
            get
            {
                return mBuildingAuthority;
            }
            set
            {
                mBuildingAuthority = value;
            }
        }
        public string ProjectName
        {
            get
            {
                return mProjectName;
            }
            set
            {
                mProjectName = value;
            }
        }
        /// <summary>
        /// Used for the PS1 "To:" line. It also gives the "For (owner/s):" row in the site table,
        /// but only when it is not blank.
        /// </summary>
        public string ProjectFor
        {
            get
            {
                return mProjectFor;
            }
            set
            {
                mProjectFor = value;
            }
        }
        public string ProjectCity
        {
            get
            {
                return mProjectCity;
            }
            set
            {
                mProjectCity = value;
            }
        }
        public string ProjectPostCode
        {
            get
            {
                return mProjectPostCode;
            }
            set
            {
                mProjectPostCode = value;
            }
        }
        /// <summary>
        /// Shown in the site table through its ToString result, under a label looked up by country
        /// with the key "WINDDESC".
        /// </summary>
        public calsavikCS_WindClass ProjectWindClass
        {
            get
            {
                return mProjectWindClass;
            }
            set
            {
                mProjectWindClass = value;
            }
        }
        /// <summary>
        /// Drives the snow rows and notes in GenerateDetailsTable, and is passed to each member
        /// when that member builds its certificate lines.
        /// </summary>
        public calsavikCS_SnowLoad ProjectSnowClass
        {
            get
            {
                return mProjectSnowClass;
            }
            set
            {
                mProjectSnowClass = value;
            }
        }

        /// <summary>
        /// Builds the snow zones that can be offered for this project. An Australian project needs
        /// a region: with no region the result is an empty list. Any other country gets the NZ list
        /// with no region.
        /// </summary>
        public List<calsavikCS_SnowLoad> ValidSnowZones()
        {
            List<calsavikCS_SnowLoad> sl = new List<calsavikCS_SnowLoad>();
            if (this.ProjectCountry == calsavikEnumCountry.Australia)
            {
                if (this.ProjectRegion != null)
                {
                    // Wrapping the lookup result in a new list means that callers who add or
                    // remove entries change only their own copy.
                    sl = new List<calsavikCS_SnowLoad>(designITLists.VARIOUSLISTS.GetSnowZoneList(calsavikEnumCountry.Australia, this.ProjectRegion));
                }
            }
            else
            {
                sl = new List<calsavikCS_SnowLoad>(designITLists.VARIOUSLISTS.GetSnowZoneList(calsavikEnumCountry.NewZealand, null));
            }
            return sl;
        }
        /// <summary>
        /// Returns false as soon as any member has a WIND or SNOWZONE design parameter, or uses a
        /// glulam product. This locks the job-level wind and snow settings once members depend on
        /// them. A null or empty member list returns true.
        /// </summary>
        public bool CanChangeEnvironmentSettings()
        {
            if (mMembers != null)
            {
                foreach (calsavikCS_MemberBase tm in mMembers)
                {
                    // ExtractParameter returns "" when the member has no such value, so any
                    // non-empty text counts as the member depending on the setting.
                    if (tm.DesignInputs.ExtractParameter("WIND", false) != "")
                    {
                        return false;
                    }
                    if ((tm.DesignInputs.ExtractParameter("SNOWZONE", false) != ""))
                    {
                        return false;
                    }
                    if (tm.ProductAndSection().Product.IsGlulam())
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Describes the job's own criteria and service class through the static overload.
        /// </summary>
        public string GLTAA_ToString()
        {
            return GLTAA_ToString(mGLTAAServiceabilityCriteria, mGLTAAServiceClass);
        }
        /// <summary>
        /// Pure text mapping. For example, GLTAA criteria with ServiceClass12 gives "To GLTAA
        /// uniform design criteria, Service class 1 and 2", and AS1720 with any class gives "To AS
        /// 1720.1 and AS 1720.3".
        /// </summary>
        public static string GLTAA_ToString(calsavikEnum_GLTAAServiceabilityCriteria criteria, calsavikEnum_GLTAAServiceClass SrvClass)
        {
            string returnString = "";
            if (criteria == calsavikEnum_GLTAAServiceabilityCriteria.AS1720)
            {
                returnString = "To AS 1720.1 and AS 1720.3";
            }
            else
            {
                returnString = "To GLTAA uniform design criteria, ";
                if (SrvClass == calsavikEnum_GLTAAServiceClass.ServiceClass12)
                {
                    returnString += "Service class 1 and 2";
                }
                else
                {
                    returnString += "Service class 3";
                }
            }
            return returnString;
        }
        /// <summary>
        /// Copies only the five environment settings from another job: wind, snow, region, GLTAA
        /// criteria and service class. Country, system, members and all name and address details
        /// stay as they are. The snow, wind and region objects are shared by reference, not cloned.
        /// </summary>
        public void ResetProjectSettings(calsavikCS_Job fromJob)
        {
            this.ProjectWindClass = fromJob.ProjectWindClass;
            this.ProjectSnowClass = fromJob.ProjectSnowClass;
            this.ProjectRegion = fromJob.ProjectRegion;
            this.GLTAAServiceabilityCriteria = fromJob.GLTAAServiceabilityCriteria;
            this.GLTAAServiceClass = fromJob.GLTAAServiceClass;
        }

        /// <summary>
        /// The setter replaces the whole list object, so code holding the old list no longer sees
        /// this job's changes.
        /// </summary>
        public List<calsavikCS_MemberBase> Members
        {
            get
            {
                return mMembers;
            }
            set
            {
                mMembers = value;
            }
        }

        //  Specifier details.
        public string SpecifierMobile
        {
            get
            {
                return mSpecifierMobile;
            }
            set
            {
                mSpecifierMobile = value;
            }
        }
        public string SpecifierPhone
        {
            get
            {
                return mSpecifierPhone;
            }
            set
            {
                mSpecifierPhone = value;
            }
        }
        public string SpecifierEmail
        {
            get
            {
                return mSpecifierEmail;
            }
            set
            {
                mSpecifierEmail = value;
            }
        }
        public string SpecifierAddress1
        {
            get
            {
                return mSpecifierAddress1;
            }
            set
            {
                mSpecifierAddress1 = value;
            }
        }
        public string SpecifierAddress2
        {
            get
            {
                return mSpecifierAddress2;
            }
            set
            {
                mSpecifierAddress2 = value;
            }
        }
        public string SpecifierCity
        {
            get
            {
                return mSpecifierCity;
            }
            set
            {
                mSpecifierCity = value;
            }
        }
        public string SpecifierPostCode
        {
            get
            {
                return mSpecifierPostCode;
            }
            set
            {
                mSpecifierPostCode = value;
            }
        }
        public string SpecifierBusiness
        {
            get
            {
                return mSpecifierBusiness;
            }
            set
            {
                mSpecifierBusiness = value;
            }
        }
        public string SpecifierName
        {
            get
            {
                return mSpecifierName;
            }
            set
            {
                mSpecifierName = value;
            }
        }
        public string ProjectReference
        {
            get
            {
                return mProjectRef;
            }
            set
            {
                mProjectRef = value;
            }
        }

        /// <summary>
        /// Leaves every setting at its field default, with empty strings and an empty member list.
        /// </summary>
        public calsavikCS_Job()
        {
        }
        /// <summary>
        /// Sets the specifier country but not the project country, which keeps its enum default
        /// until ProjectCountry is assigned.
        /// </summary>
        public calsavikCS_Job(calsavikEnumCountry SpecifierCountry, calsavikCS_Region ProjectRegion, calsavikCS_WindClass ProjectWind, calsavikCS_SnowLoad ProjectSnow, calsavikEnumSystem Whichsystem)
        {
            this.mWhichSystem = Whichsystem;
            this.mProjectRegion = ProjectRegion;
            this.mProjectWindClass = ProjectWind;
            this.mProjectSnowClass = ProjectSnow;
            this.mSpecifierCountry = SpecifierCountry;
        }

        /// <summary>
        /// Overwrites any code the member already has with the first free code for its SUFFIX
        /// prefix. The code is worked out before Add, so the member's own old code never counts as
        /// taken. The result is always true.
        /// </summary>
        public bool AddMember(calsavikCS_MemberBase inMember)
        {
            inMember.MemberCode = ResolveMemberCode(inMember);
            mMembers.Add(inMember);
            this.Changed = true;
            return true;
        }

        /// <summary>
        /// Finds the member with == and moves it one place toward the start. A member already at
        /// index 0 is reinserted at 0, so it stays first, but Changed is still raised.
        /// </summary>
        public bool MoveMemberUp(calsavikCS_MemberBase inMember)
        {
            for (int i = 0; i <= mMembers.Count; i++)
            {
                if (inMember == mMembers[i])
                {
                    MoveMember(inMember, Math.Max(i - 1, 0));
                    break;
                }
            }
            this.Changed = true;
            return true;
        }
        /// <summary>
        /// Moves the member one place toward the end. For the last member of [A,B,C], C is at index
        /// 2 and the target is 3. After removal Count is 2, so MoveMember clamps the target to 2
        /// and C stays last.
        /// </summary>
        public bool MoveMemberDown(calsavikCS_MemberBase inMember)
        {
            for (int i = 0; i <= mMembers.Count; i++)
            {
                if (inMember == mMembers[i])
                {
                    MoveMember(inMember, i + 1);
                    break;
                }
            }
            this.Changed = true;
            return true;
        }

        /// <summary>
        /// ToPosn is an index into the list after the member has been removed. For example, moving
        /// A to 2 in [A,B,C] gives [B,C] and then [B,C,A]. This method does not set Changed;
        /// callers that need the flag set it themselves.
        /// </summary>
        public bool MoveMember(calsavikCS_MemberBase inMember, int ToPosn)
        {
            for (int i = 0; i <= mMembers.Count; i++)
            {
                if (inMember == mMembers[i])
                {
                    mMembers.RemoveAt(i);
                    break;
                }
            }
            // A target past the end is clamped to Count, which turns the insert into an append.
            if (ToPosn > mMembers.Count) { ToPosn = mMembers.Count; }
            mMembers.Insert(ToPosn, inMember);
            return true;
        }

        /// <summary>
        /// Adds the member with its existing MemberCode untouched, so no free-code search runs and
        /// uniqueness rests on the caller.
        /// </summary>
        public bool AddMemberWithKnownPrefix(calsavikCS_MemberBase inMember)
        {
            mMembers.Add(inMember);
            this.Changed = true;
            return true;
        }

        /// <summary>
        /// True as soon as any member is not a post member. An empty list gives false, so no
        /// reaction notes are printed.
        /// </summary>
        private bool PrintReactionFootNotes()
        {
            foreach (calsavikCS_MemberBase tm in mMembers)
            {
                if (!tm.IsPostmember()) { return true; }
            }
            return false;
        }
        /// <summary>
        /// Uses the same rule as PrintReactionFootNotes: at least one non-post member is needed
        /// before the serviceability notes appear.
        /// </summary>
        private bool PrintServiceabilityFootNotes()
        {
            foreach (calsavikCS_MemberBase tm in mMembers)
            {
                if (!tm.IsPostmember()) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Keeps list order and includes only members whose results report at least one note image.
        /// </summary>
        public List<calsavikCS_MemberBase> GetMembersWithInstallationNotes()
        {
            List<calsavikCS_MemberBase> returnList = new List<calsavikCS_MemberBase>();
            foreach (calsavikCS_MemberBase tm in mMembers)
            {
                if (tm.ResultsBase().NoteImages().Count > 0)
                {
                    returnList.Add(tm);
                }
            }
            return returnList;
        }
        /// <summary>
        /// Merges the caption-to-image pairs from all members. When two members share a caption
        /// key, the first member in list order wins and later values are dropped.
        /// </summary>
        public Dictionary<string, string> NoteCaptionsAndImages()
        {
            Dictionary<string, string> returnList = new Dictionary<string, string>();
            foreach (calsavikCS_MemberBase tm in mMembers)
            {
                foreach (var kvp in tm.ResultsBase().NoteCaptionsAndImages())
                {
                    if (!returnList.ContainsKey(kvp.Key)) { returnList.Add(kvp.Key, kvp.Value); }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Counts up from 1 after the SUFFIX prefix until GetMemberByCode finds no match. For
        /// example, with members B1 and B2 and prefix "B", the tests are "B1", "B2" and then "B3",
        /// which is returned.
        /// </summary>
        private string ResolveMemberCode(calsavikCS_MemberBase inMember)
        {
            string returnCode = "";
            string Test = "";
            bool Found = false;
            int count = 1;
            string prefix = inMember.DesignInputs.ExtractParameter("SUFFIX", false);
            // With no SUFFIX parameter, the prefix "n/a" is used, giving codes such as "n/a1".
            if (prefix == "") { prefix = "n/a"; }
            // The loop always ends: a list of n members holds at most n codes, so one of the first
            // n+1 candidates is free.
            do
            {
                Test = prefix + count.ToString();
                if (GetMemberByCode(Test) == null)
                {
                    returnCode = prefix + count.ToString();
                    Found = true;
                }
                count += 1;
            } while (!Found);
            return returnCode;
        }

        public string FullProjectAddress()
        {
            string returnString = this.ProjectAddress1;
            if (!string.IsNullOrWhiteSpace(this.ProjectAddress2))
            {
                returnString += " " + this.ProjectAddress2;
            }
            if (!string.IsNullOrWhiteSpace(this.mProjectCity))
            {
                returnString += " " + this.mProjectCity;
            }
            if (!string.IsNullOrWhiteSpace(this.mProjectPostCode))
            {
                returnString += " " + this.mProjectPostCode;
            }
            return returnString;
        }

        /// <summary>
        /// Upper-cases only the requested code before comparing, so stored codes are matched
        /// exactly as they are held. Returns the first match in list order, or null when none
        /// matches.
        /// </summary>
        public calsavikCS_MemberBase GetMemberByCode(string code)
        {
            foreach (calsavikCS_MemberBase member in this.mMembers)
            {
                if (code.ToUpper() == member.MemberCode)
                {
                    return member;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the PS1 producer statement as a flat list of report elements: the header, then
        /// title/value lines for issuer, recipient, authority, site and scope. Paragraphs come from
        /// stored text keys, and a signature image follows. The list ends with the closing elements
        /// from HTMLEnd.
        /// </summary>
        public List<calsavikCS_DCElement> Producerstatement(string Major_Rev_Version)
        {
            List<calsavikCS_DCElement> ReportLines = new List<calsavikCS_DCElement>();
            ReportLines.Add(new calsavikCS_DCElementHeader(mSpecifierCountry));
            ReportLines.Add(new calsavikCS_DCElementBlankLine(calsavikCS_DCElementBlankLine.enumType.Full));
            ReportLines.Add(new calsavikCS_DCElementHeader2("Producer Statement - PS1 - Design"));
            ReportLines.Add(new calsavikCS_DCElementBlankLine(calsavikCS_DCElementBlankLine.enumType.Half));
            ReportLines.Add(new calsavikCS_DCElementTitleValuePair("<b>Issued by:</b>", calsavikCS_GlobalProcedures.CompanyName(this, mSpecifierCountry), calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.None, 230));
            ReportLines.Add(new calsavikCS_DCElementBlankLine(calsavikCS_DCElementBlankLine.enumType.Half));
            ReportLines.Add(new calsavikCS_DCElementTitleValuePair("<b>To:</b>", this.mProjectFor, calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.None, 230));
            ReportLines.Add(new calsavikCS_DCElementBlankLine(calsavikCS_DCElementBlankLine.enumType.Half));
            ReportLines.Add(new calsavikCS_DCElementTitleValuePair("<b>To be supplied to:</b>", this.mBuildingAuthority, calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.None, 230));
            ReportLines.Add(new calsavikCS_DCElementBlankLine(calsavikCS_DCElementBlankLine.enumType.Half));
            ReportLines.Add(new calsavikCS_DCElementTitleValuePair("<b>Site address:</b>", this.FullProjectAddress(), calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.None, 230));
            ReportLines.Add(new calsavikCS_DCElementBlankLine(calsavikCS_DCElementBlankLine.enumType.Half));
            // Major_Rev_Version is appended as it is to the series text, with no formatting or
            // checking.
            ReportLines.Add(new calsavikCS_DCElementTitleValuePair("<b>In respect of</b>", "Member structural design using designIT for houses – Series " + Major_Rev_Version, calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.None, 230));
            ReportLines.Add(new calsavikCS_DCElementBlankLine(calsavikCS_DCElementBlankLine.enumType.Full));
            string TempString = calsavikCS_GlobalProcedures.GetDCertString("PS1_1");
            ReportLines.Add(new calsavikCS_DCElementParagraph(TempString));
            ReportLines.Add(new calsavikCS_DCElementParagraph("<b>On behalf of " + calsavikCS_GlobalProcedures.CompanyName(this, mSpecifierCountry) + ",</b> and subject to:", "", "psmallmargin"));
            TempString = calsavikCS_GlobalProcedures.GetDCertString("PS1_2");
            // The stored PS1_2 text holds its clauses separated by '~'. Each part becomes one
            // bulleted line labelled with the entry at the same index in this five-label array, so
            // the first part is "i.", the second "ii.", and so on.
            string[] SevenPoints = new string[] { "i.", "ii.", "iii.", "iv.", "v." };
            string[] Points = TempString.Split(new char[] { '~' });
            for (int i = 0; i <= Points.Length - 1; i++)
            {
                ReportLines.Add(new calsavikCS_DCElementTitleValuePair("<b>" + SevenPoints[i] + "</b>", Points[i], calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.BulletedList, 5));
            }
            ReportLines.Add(new calsavikCS_DCElementBlankLine(calsavikCS_DCElementBlankLine.enumType.Full));
            ReportLines.Add(new calsavikCS_DCElementBlankLine(calsavikCS_DCElementBlankLine.enumType.Full));
            TempString = calsavikCS_GlobalProcedures.GetDCertString("PS1_3");
            ReportLines.Add(new calsavikCS_DCElementParagraph(TempString));
            // The date shown comes from the stored PSDATE text, not from the current clock.
            ReportLines.Add(new calsavikCS_DCElementParagraph("<b>For and on behalf of " + calsavikCS_GlobalProcedures.CompanyName(this, mSpecifierCountry) + "                                 Date: " + calsavikCS_GlobalProcedures.GetDCertString("PSDATE") + "</b>"));
            ReportLines.Add(new calsavikCS_DCElementImage("ps1.png", calsavikCS_DCElementImage.enumOrientation.left));
            ReportLines.Add(new calsavikCS_DCElementBlankLine(calsavikCS_DCElementBlankLine.enumType.Full));
            TempString = calsavikCS_GlobalProcedures.GetDCertString("PS1_SIGNED");
            ReportLines.Add(new calsavikCS_DCElementParagraph(TempString));
            // Every report list is closed with the elements from HTMLEnd, so callers get a
            // finished document.
            ReportLines.AddRange(calsavikCS_GlobalProcedures.HTMLEnd());
            return ReportLines;
        }

        /// <summary>
        /// Builds the full certificate in this order: header, intro, specifier and site tables,
        /// member sections, footnotes, then optional note images. With no members, the member
        /// heading and the footnotes are left out entirely.
        /// </summary>
        public List<calsavikCS_DCElement> DesignCertificate(bool PrintNotes = false)
        {
            List<calsavikCS_DCElement> ReportLines = new List<calsavikCS_DCElement>();
            ReportLines.Add(new calsavikCS_DCElementHeader(mSpecifierCountry));
            ReportLines.AddRange(GenerateIntro());
            ReportLines.AddRange(GenerateDetailsTable());
            //  Design details
            if (mMembers.Count > 0)
            {
                ReportLines.Add(calsavikCS_DCElement.BlankLine);
                ReportLines.Add(new calsavikCS_DCElementHeader1("MEMBER DESIGN DETAILS"));
                // Members are numbered 1, 2, 3… in list order, and each member receives its number
                // along with the job's snow class and system.
                int screenlistnum = 0;
                if (mMembers.Count > 0)
                {
                    foreach (calsavikCS_MemberBase member in mMembers)
                    {
                        screenlistnum += 1;
                        ReportLines.AddRange(member.GenerateMemberDesignCert(screenlistnum, ProjectSnowClass, mWhichSystem, false, false));
                    }
                    ReportLines.Add(calsavikCS_DCElement.BlankLine);
                    ReportLines.Add(calsavikCS_DCElement.BlankLine);
                    // Serviceability notes are printed before reaction notes. Each block appears
                    // only when at least one member is not a post member.
                    if (this.PrintServiceabilityFootNotes())
                    {
                        ReportLines.AddRange(GenerateServiceabilityNotes(this.mProjectCountry, this.mWhichSystem));
                    }
                    if (this.PrintReactionFootNotes())
                    {
                        ReportLines.AddRange(GenerateReactionNotes(this.mProjectCountry));
                    }
                }
            }
            // When requested, gathers every member's note images, drops duplicates, sorts them by
            // name and prints each one centred with a rule after it.
            if (PrintNotes)
            {
                ReportLines.Add(calsavikCS_DCElement.BlankLine);
                ReportLines.Add(new calsavikCS_DCElementLine());
                List<string> outList = new List<string>();
                foreach (calsavikCS_MemberBase member in mMembers)
                {
                    foreach (string note in member.ResultsBase().NoteImages())
                    {
                        if (!outList.Contains(note)) { outList.Add(note); }
                    }
                }
                // Sorting by name makes the image order independent of which member first
                // referenced each note.
                outList.Sort();
                foreach (string note in outList)
                {
                    calsavikCS_DCElementImage img = new calsavikCS_DCElementImage(note, calsavikCS_DCElementImage.enumOrientation.centre);
                    img.SetWidth = 700;
                    ReportLines.Add(img);
                    ReportLines.Add(new calsavikCS_DCElementLine());
                }
            }
            ReportLines.AddRange(calsavikCS_GlobalProcedures.HTMLEnd());
            return ReportLines;
        }

        /// <summary>
        /// Builds the "Notes for interpretation of serviceability data" block. It has an intro
        /// paragraph, a three-column table of points and a closing paragraph, all taken from three
        /// stored text keys chosen by country and system.
        /// </summary>
        internal static List<calsavikCS_DCElement> GenerateServiceabilityNotes(calsavikEnumCountry Country, calsavikEnumSystem WhichSystem)
        {
            string Section1 = "SERVICEABILITY1";
            string Section2 = "SERVICEABILITY2";
            string Section3 = "SERVICEABILITY3";
            // The key suffixes stack: a New Zealand commercial job reads
            // "SERVICEABILITY2NZ_COMMERCIAL", while an Australian designIT job reads plain
            // "SERVICEABILITY2".
            if (Country == calsavikEnumCountry.NewZealand)
            {
                Section1 = Section1 + "NZ";
                Section2 = Section2 + "NZ";
                Section3 = Section3 + "NZ";
            }
            if (WhichSystem == calsavikEnumSystem.designITCommercial)
            {
                Section1 = Section1 + "_COMMERCIAL";
                Section2 = Section2 + "_COMMERCIAL";
                Section3 = Section3 + "_COMMERCIAL";
            }
            List<calsavikCS_DCElement> returnList = new List<calsavikCS_DCElement>();
            // The block is wrapped in a raw opening and closing div text element, so it stays
            // together as one container in the output markup.
            returnList.Add(new calsavikCS_DCElementText("<div id=\"avoidpage\">"));
            returnList.Add(new calsavikCS_DCElementParagraph("Notes for interpretation of serviceability data", CALSAVIKEnumDCFormat.Bold));
            string Para = calsavikCS_GlobalProcedures.GetDCertString(Section1);
            returnList.Add(new calsavikCS_DCElementParagraph(Para, "", "marginsmall hangingindent"));
            // Turns every CR and LF into '|' and collapses one level of "||" into "|", so a CRLF
            // line break becomes a single separator. The text is then split into one string per
            // table row.
            string[] Points = calsavikCS_GlobalProcedures.GetDCertString(Section2).Replace(calsavikCS_GlobalConstants.CR, '|').Replace(calsavikCS_GlobalConstants.LF, '|').Replace("||", "|").Split(new char[] { '|' });
            calsavikCS_DCElementTable tb = new calsavikCS_DCElementTable("tablenoborder100", 3, new string[] { "cellnoborder10", "cellnoborder75", "cellnoborder15" }, new calsavikEnumAlignment[3]);
            tb.Borders = CALSAVIKEnumDCBorders.none;
            foreach (string p1 in Points)
            {
                calsavikCS_DCElementText ct1 = new calsavikCS_DCElementText("");
                // Each row is written as text before a '~' and text after it. The first goes to
                // the wide middle column and the second to the narrow right column, and the left
                // column is left blank.
                calsavikCS_DCElementText ct2 = new calsavikCS_DCElementText(p1.Split(new char[] { '~' })[0]);
                calsavikCS_DCElementText ct3 = new calsavikCS_DCElementText(p1.Split(new char[] { '~' })[1]);
                tb.AddRow(ct1, ct2, ct3);
            }
            returnList.Add(tb);
            Para = calsavikCS_GlobalProcedures.GetDCertString(Section3);
            returnList.Add(new calsavikCS_DCElementParagraph(Para, "", "marginsmall hangingindent"));
            returnList.Add(new calsavikCS_DCElementText("</div>"));
            returnList.Add(calsavikCS_DCElement.BlankLine);
            return returnList;
        }
        /// <summary>
        /// Builds the reaction-notes block from the "REACTION" text, or from "REACTIONNZ" for a New
        /// Zealand project, inside the same kind of div wrapper.
        /// </summary>
        internal static List<calsavikCS_DCElement> GenerateReactionNotes(calsavikEnumCountry Country)
        {
            string Section = "REACTION";
            if (Country == calsavikEnumCountry.NewZealand) { Section = Section + "NZ"; }
            List<calsavikCS_DCElement> returnList = new List<calsavikCS_DCElement>
            {
                new calsavikCS_DCElementText("<div id=\"avoidpage\">"),
                new calsavikCS_DCElementParagraph("Notes for interpretation of reaction data", CALSAVIKEnumDCFormat.Bold),
                calsavikCS_DCElement.BlankLine
            };
            string Para = calsavikCS_GlobalProcedures.GetDCertString(Section);
            returnList.Add(new calsavikCS_DCElementParagraph(Para, "", "psmallmargin hangingindent"));
            returnList.Add(new calsavikCS_DCElementText("</div>"));
            return returnList;
        }

        /// <summary>
        /// Builds two two-column tables: one for the specifier and one for the project and site.
        /// Most specifier rows appear only when their value is not blank. The project, site address
        /// and wind rows are always present, and the snow rows depend on country and zone.
        /// </summary>
        private List<calsavikCS_DCElement> GenerateDetailsTable()
        {
            List<calsavikCS_DCElement> ReportLines = new List<calsavikCS_DCElement>();
            calsavikCS_DCElementTable tb = new calsavikCS_DCElementTable("table100", 2, new string[] { "cellborder25", "cellborder75" }, new calsavikEnumAlignment[2]);
            // Collects the specifier address with a space around each part. For example, address 1
            // "A", city "C" and post code "P" give " A C P ". Blank parts are skipped, and when
            // all parts are blank no Address row is added.
            string prodaddress1 = "";
            if (!string.IsNullOrWhiteSpace(this.mSpecifierAddress1)) { prodaddress1 = prodaddress1 + " " + this.mSpecifierAddress1 + " "; }
            if (!string.IsNullOrWhiteSpace(this.mSpecifierAddress2)) { prodaddress1 = prodaddress1 + this.mSpecifierAddress2 + " "; }
            if (!string.IsNullOrWhiteSpace(this.mSpecifierCity)) { prodaddress1 = prodaddress1 + this.mSpecifierCity + " "; }
            if (!string.IsNullOrWhiteSpace(this.mSpecifierPostCode)) { prodaddress1 = prodaddress1 + this.mSpecifierPostCode + " "; }

            ReportLines.Add(new calsavikCS_DCElementParagraph("<b>Specifier details:</b>", "", "psmallmargin"));
            if (!string.IsNullOrWhiteSpace(mSpecifierName))
            {
                mCell1 = new calsavikCS_DCElementText("Specifier:", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(mSpecifierName);
                tb.AddRow(mCell1, mCell2);
            }
            if (!string.IsNullOrWhiteSpace(mSpecifierBusiness))
            {
                mCell1 = new calsavikCS_DCElementText("Business name:", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(mSpecifierBusiness);
                tb.AddRow(mCell1, mCell2);
            }
            if (!string.IsNullOrWhiteSpace(prodaddress1))
            {
                mCell1 = new calsavikCS_DCElementText("Address:", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(prodaddress1);
                tb.AddRow(mCell1, mCell2);
            }
            if (!string.IsNullOrWhiteSpace(mSpecifierEmail))
            {
                mCell1 = new calsavikCS_DCElementText("Email:", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(mSpecifierEmail);
                tb.AddRow(mCell1, mCell2);
            }
            // One Contact row covers both numbers: phone only gives "Phone: …", mobile only gives
            // "Mobile: …", and both give the phone first and then the mobile, separated by a
            // comma.
            if (!string.IsNullOrWhiteSpace(mSpecifierPhone) | !string.IsNullOrWhiteSpace(mSpecifierMobile))
            {
                mCell1 = new calsavikCS_DCElementText("Contact:", CALSAVIKEnumDCFormat.Bold);
                if (string.IsNullOrWhiteSpace(mSpecifierPhone))
                {
                    mCell2 = new calsavikCS_DCElementText("<b>Mobile:</b> " + mSpecifierMobile);
                }
                else
                {
                    string tempstr = "<b>Phone:</b> " + mSpecifierPhone;
                    if (!string.IsNullOrWhiteSpace(mSpecifierMobile))
                    {
                        tempstr = tempstr + ",  <b>Mobile:</b> " + mSpecifierMobile;
                    }
                    mCell2 = new calsavikCS_DCElementText(tempstr);
                }
                tb.AddRow(mCell1, mCell2);
            }

            ReportLines.Add(tb);
            ReportLines.Add(calsavikCS_DCElement.BlankLine);
            ReportLines.Add(new calsavikCS_DCElementParagraph("<b>Project & site details:</b>", "", "psmallmargin"));
            tb = new calsavikCS_DCElementTable("table100", 2, new string[] { "cellborder25", "cellborder75" }, new calsavikEnumAlignment[2]);

            // The Project row is always added, even when the name is empty.
            mCell1 = new calsavikCS_DCElementText("Project:", CALSAVIKEnumDCFormat.Bold);
            mCell2 = new calsavikCS_DCElementText(mProjectName);
            tb.AddRow(mCell1, mCell2);

            if (!string.IsNullOrWhiteSpace(mProjectRef))
            {
                mCell1 = new calsavikCS_DCElementText("Reference:", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(mProjectRef);
                tb.AddRow(mCell1, mCell2);
            }
            if (this.mWhichSystem == calsavikEnumSystem.layITout)
            {
                mCell1 = new calsavikCS_DCElementText("Ver:", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(this.mProjectVersion.ToString());
                tb.AddRow(mCell1, mCell2);
            }
            // IsNullOrEmpty is used here, so a whitespace-only lot detail still produces the
            // two-row form: the lot detail first, then the full address under a blank label.
            if (!string.IsNullOrEmpty(this.UnitLotDetails))
            {
                mCell1 = new calsavikCS_DCElementText("Site address:", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(this.UnitLotDetails);
                tb.AddRow(mCell1, mCell2);
                mCell1 = new calsavikCS_DCElementText("", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(FullProjectAddress());
                tb.AddRow(mCell1, mCell2);
            }
            else
            {
                mCell1 = new calsavikCS_DCElementText("Site address:", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(FullProjectAddress());
                tb.AddRow(mCell1, mCell2);
            }
            if (!string.IsNullOrWhiteSpace(mProjectFor))
            {
                mCell1 = new calsavikCS_DCElementText("For (owner/s):", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(mProjectFor);
                tb.AddRow(mCell1, mCell2);
            }
            // The wind label text is looked up per project country with the key "WINDDESC", while
            // the value is the wind class's own ToString output.
            mCell1 = new calsavikCS_DCElementText(calsavikCS_GlobalProcedures.GetString(mProjectCountry, this, "WINDDESC"), CALSAVIKEnumDCFormat.Bold);
            mCell2 = new calsavikCS_DCElementText(mProjectWindClass.ToString());
            tb.AddRow(mCell1, mCell2);
            bool EnterSnow = false;
            // For New Zealand, a missing snow class or a zone of "N0" or "-" is shown as a fixed
            // "…: N0" row. Any other NZ zone takes the general snow row below.
            if (mProjectCountry == calsavikEnumCountry.NewZealand)
            {
                // Because | binds tighter than &&, the right side reads "not null and (zone is N0
                // or zone is -)". When the class is null, && stops before the zone is read.
                if (mProjectSnowClass == null | (mProjectSnowClass != null && mProjectSnowClass.SnowZone == "N0" | mProjectSnowClass.SnowZone == "-"))
                {
                    mCell1 = new calsavikCS_DCElementText("Snow loading", CALSAVIKEnumDCFormat.Bold);
                    mCell2 = new calsavikCS_DCElementText(calsavikCS_GlobalProcedures.GetString(mProjectCountry, this, "SNOWDESC") + ": N0");
                    tb.AddRow(mCell1, mCell2);
                }
                else
                {
                    EnterSnow = true;
                }
            }
            else
            {
                // Outside New Zealand, a snow row is printed for any snow class except zone "-"; a
                // missing snow class prints no snow row.
                EnterSnow = (mProjectSnowClass != null && mProjectSnowClass.SnowZone != "-");
            }
            if (EnterSnow)
            {
                mCell1 = new calsavikCS_DCElementText("Snow loading", CALSAVIKEnumDCFormat.Bold);
                mCell2 = new calsavikCS_DCElementText(mProjectSnowClass.CertificateString());
                tb.AddRow(mCell1, mCell2);
            }
            ReportLines.Add(tb);
            // The snow class's notes follow the table only when a snow row was printed and the
            // zone is neither "N0" nor "-". Each note is a separate indented paragraph.
            if (EnterSnow && mProjectSnowClass != null && !(mProjectSnowClass.SnowZone == "N0" | mProjectSnowClass.SnowZone == "-"))
            {
                foreach (string tempstr in mProjectSnowClass.Notes)
                { ReportLines.Add(new calsavikCS_DCElementParagraph(tempstr, "", "psmallmargin hangingindent")); }
            }
            ReportLines.Add(calsavikCS_DCElement.BlankLine);
            return ReportLines;
        }
        /// <summary>
        /// Builds the certificate's opening: title, intro paragraph, standards and references, the
        /// void notice, the version date and a contact block. The intro, standards and contact
        /// texts are chosen by project country and system.
        /// </summary>
        private List<calsavikCS_DCElement> GenerateIntro()
        {
            List<calsavikCS_DCElement> returnList = new List<calsavikCS_DCElement>();
            string IntroTxt = "";
            string Standards = "";
            string Contact = "";
            returnList.Add(new calsavikCS_DCElementHeader1("DESIGN CERTIFICATE"));
            // The suffix is "_COMMERCIAL" only for commercial jobs. It is added to the NZ intro
            // and standards keys and to the Australian standards key.
            string sys = "";
            if (mWhichSystem == calsavikEnumSystem.designITCommercial)
            {
                sys = "_COMMERCIAL";
            }
            // In the New Zealand branch, layITout takes the "_LIO" intro and contact email. The
            // contact block is built here but printed only at the end, after the void notice and
            // version date.
            if (mProjectCountry == calsavikEnumCountry.NewZealand)
            {
                if (mWhichSystem == calsavikEnumSystem.layITout)
                { IntroTxt = calsavikCS_GlobalProcedures.GetDCertString("INTRONZ_LIO"); }
                else
                { IntroTxt = calsavikCS_GlobalProcedures.GetDCertString("INTRONZ" + sys); }
                // The contact text joins name, email and web with "\n", so the printed block has
                // three lines.
                Contact = calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.NewZealand, this, "CONTACT");
                if (mWhichSystem == calsavikEnumSystem.layITout)
                { Contact = Contact + "\nEmail: " + calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.NewZealand, this, "CONTACT_EMAIL_LIO"); }
                else
                { Contact = Contact + "\nEmail: " + calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.NewZealand, this, "CONTACT_EMAIL"); }
                Contact = Contact + "\nWeb: " + calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.NewZealand, this, "CONTACT_WEB");
                returnList.Add(new calsavikCS_DCElementParagraph(IntroTxt));
                returnList.Add(new calsavikCS_DCElementParagraph("References:", "", "psmallmargin"));
                Standards = calsavikCS_GlobalProcedures.GetDCertString("STANDARDSNZ" + sys);
                returnList.Add(new calsavikCS_DCElementParagraph(Standards, "indentsmall", "psmallmargin"));
            }
            else
            {
                // The checks run in a set order, so a layITout or commercial job never gets the
                // glulam intro, even when its members use glulam.
                if (mWhichSystem == calsavikEnumSystem.layITout)
                { IntroTxt = calsavikCS_GlobalProcedures.GetDCertString("INTRO_LIO"); }
                else if (mWhichSystem == calsavikEnumSystem.designITCommercial)
                {
                    IntroTxt = calsavikCS_GlobalProcedures.GetDCertString("INTRO_COMMERCIAL");
                }
                else if (MembersHaveGL())
                { IntroTxt = calsavikCS_GlobalProcedures.GetDCertString("INTROGL"); }
                else
                { IntroTxt = calsavikCS_GlobalProcedures.GetDCertString("INTRO"); }

                Standards = calsavikCS_GlobalProcedures.GetDCertString("STANDARDS" + sys);
                returnList.Add(new calsavikCS_DCElementParagraph(IntroTxt));
                returnList.Add(new calsavikCS_DCElementParagraph(Standards, "indentsmall", "psmallmargin"));
                returnList.Add(calsavikCS_DCElement.BlankLine);
                returnList.Add(new calsavikCS_DCElementParagraph("References for design", "", "psmallmargin"));
                Standards = calsavikCS_GlobalProcedures.GetDCertString("REFERENCES1");
                returnList.Add(new calsavikCS_DCElementParagraph(Standards, "indentsmall", "psmallmargin"));
                // Only designIT jobs get the "Other references" block. The GLTAA paragraph is
                // added inside it, and only when a calculator member uses glulam.
                if (mWhichSystem == calsavikEnumSystem.designIT)
                {
                    returnList.Add(calsavikCS_DCElement.BlankLine);
                    returnList.Add(new calsavikCS_DCElementParagraph("Other references", "", "psmallmargin"));
                    Standards = calsavikCS_GlobalProcedures.GetDCertString("REFERENCES2");
                    returnList.Add(new calsavikCS_DCElementParagraph(Standards, "indentsmall", "psmallmargin"));

                    if (MembersHaveGL())
                    {
                        returnList.Add(new calsavikCS_DCElementParagraph(calsavikCS_GlobalProcedures.GetDCertString("GLTAATEXT"))); 
                    }
                }
                // Contact details here are always read with Australia, whatever the exact project
                // country, because every country other than New Zealand lands in this branch.
                Contact = calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.Australia, this, "CONTACT");
                if (mWhichSystem == calsavikEnumSystem.layITout)
                { Contact = Contact + "\nEmail: " + calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.Australia, this, "CONTACT_EMAIL_LIO"); }
                else
                { Contact = Contact + "\nEmail: " + calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.Australia, this, "CONTACT_EMAIL"); }
                Contact = Contact + "\nWeb: " + calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.Australia, this, "CONTACT_WEB");
            }
            // These closing lines are added for both branches, after the country-specific text.
            returnList.Add(new calsavikCS_DCElementParagraph(calsavikCS_GlobalProcedures.GetDCertString("CERTVOID")));

            returnList.Add(new calsavikCS_DCElementParagraph("Version date: " + calsavikCS_GlobalProcedures.GetDCertString("CERTIFICATEDATE")));
            returnList.Add(new calsavikCS_DCElementParagraph("For further information or advice contact:", "", "psmallmargin"));
            returnList.Add(new calsavikCS_DCElementParagraph(Contact, "indentlarge", "psmallspace"));
            returnList.Add(calsavikCS_DCElement.BlankLine);
            return returnList;
        }
        /// <summary>
        /// True only when at least one member is a calsavikCS_MemberCalculator whose product is
        /// glulam. Other member types never count, even if their product is glulam.
        /// </summary>
        private bool MembersHaveGL()
        {
            foreach (calsavikCS_MemberBase member in mMembers)
            {
                // The "as" cast yields null for other types, and "is" is false for null, so this
                // test passes only for calculator members. Only after that is the product checked.
                if ((member as calsavikCS_MemberCalculator) is calsavikCS_MemberCalculator && member.ProductAndSection().Product.IsGlulam())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
