/*
 * Builds design-certificate output for one structural member whose product, section, results and
 * loads come from its ScenarioDesign. The certificate, the specification and the results and
 * product lookups all read ScenarioDesign, so it must be set before any of them is called.
 * GenerateCalculatorInputsTable copies chosen load collections from the scenario into fresh
 * calsavikAllLoads objects. It breaks those up by country and writes one six-column row per load
 * segment, point load and perpendicular wall. Web penetration cases are rendered one after another
 * under a numbered section heading, each with its image and hole list.
 */
using System.Collections.Generic;
using solsaFen.Engineering_Simple;
using Newtonsoft.Json;

namespace solsaFen.Members
{
    /// <summary>
    /// A member calculator built on calsavikCS_MemberBase. Its properties are JSON-serialised
    /// except those marked JsonIgnore, which are empty or null again after a load.
    /// </summary>
    public class calsavikCS_MemberCalculator : calsavikCS_MemberBase
    {
        /// <summary>
        /// Marked JsonIgnore, so this value does not survive a serialise and load round trip.
        /// </summary>
        [JsonIgnore] public string TransitoryData { get; set; }
        
        public bool PerpendicularWalls { get; set; }
        public string FlooringSpecification { get; set; }

        public calsavikCS_ScenarioDesign ScenarioDesign { get; set; }
        public calsavikCS_Settings Settings { get; set; }
        /// <summary>
        /// Marked JsonIgnore, so SpanColl is null after deserialisation unless it is set again;
        /// GenerateMemberSpecification checks for null before reading outriggers.
        /// </summary>
        [JsonIgnore] public calsavikCS_SpanSupportCollection SpanColl { get; set; }

        public calsavikEnumAppliedDeflectionCriteria AppliedDeflectionCriteria { get; set; }

        /// <summary>
        /// Reads through ProductAndSection(), so it needs ScenarioDesign to be set.
        /// </summary>
        public override string MemberSizeGrade => ProductAndSection().ToStringPretty();

        /// <summary>
        /// Both backing lists start empty, so a new instance has no sub-members or penetration
        /// cases rather than null lists.
        /// </summary>
        private List<calsavikCS_MemberCalculator> mTransitorySubMembers = new List<calsavikCS_MemberCalculator>();
        private List<calsavikColl_WebPenetrationCase> mWebPenetrations = new List<calsavikColl_WebPenetrationCase>();

        public List<calsavikColl_WebPenetrationCase> WebPenetrationCases
        {
            get { return mWebPenetrations; }
            set { mWebPenetrations = value; }
        }

        public List<calsavikCS_MemberCalculator> TransitorySubMembers
        {
            get { return mTransitorySubMembers; }
            set { mTransitorySubMembers = value; }
        }


        /// <summary>
        /// Sets only JsonId, which leaves ScenarioDesign, Settings and SpanColl null until they are
        /// assigned.
        /// </summary>
        public calsavikCS_MemberCalculator()
        {
            JsonId = "calsavikCS_MemberCalculator";
        }
        
        /// <summary>
        /// Builds a new calsavikCS_Settings from inSettings instead of keeping the caller's
        /// instance, and starts with an empty design-inputs collection that
        /// GenerateCalculatorInputsTable later queries for SPACING.
        /// </summary>
        public calsavikCS_MemberCalculator(calsavikEnumScreenNames InScreenName, calsavikEnumCountry inCountry, calsavikCS_Region InRegion, calsavikCS_ScenarioDesign inScenarioDesign,
            System.DateTime inDatePrepared, calsavikCS_Settings inSettings)
        {
            JsonId = "calsavikCS_MemberCalculator";
            Settings = new calsavikCS_Settings(inSettings);
            ScenarioDesign = inScenarioDesign;
            mScreenName = InScreenName;
            mDatePrepared = inDatePrepared;
            mCountry = inCountry;
            Region = InRegion;
            mDesignInputs = new calsavikColl_DesignInputs();
        }

       /// <summary>
       /// Takes product/section and results from ScenarioDesign and hands them to the base
       /// DoGenerateMemberDesignCert. Its out value is discarded, and the elements it returns are
       /// gathered into a new list.
       /// </summary>
       public override List<calsavikCS_DCElement> GenerateMemberDesignCert(int MemberIndex, calsavikCS_SnowLoad SnowClass, calsavikEnumSystem WhichSystem, bool PrintNotes, bool MemberOnly)
        {
            List<calsavikCS_DCElement> DCL_Collection = new List<calsavikCS_DCElement>();
            calsavikCS_ProductAndSection ProdSect;
            calsavikCS_Results Results;

            ProdSect = ScenarioDesign.ProductAndSection;
            Results = ScenarioDesign.Results;

            DCL_Collection.AddRange(DoGenerateMemberDesignCert(ProdSect, Results, MemberIndex, SnowClass, WhichSystem, out _, PrintNotes, MemberOnly));

           return DCL_Collection;
        }
       
        /// <summary>
        /// Emits a bold "N) Web penetrations" heading, then each case numbered from 1 in list
        /// order. For example, SectionNo 4 with two cases gives "4) Web penetrations", then Case 1
        /// and Case 2. An empty list still produces the heading and its blank lines.
        /// </summary>
        public List<calsavikCS_DCElement> GenerateWebPenetrationCases(int SectionNo)
        {
            List<calsavikCS_DCElement> OutputCollection = new List<calsavikCS_DCElement>();
            OutputCollection.Add(calsavikCS_DCElement.BlankLine);
            OutputCollection.Add(new calsavikCS_DCElementTitleValuePair("<b>" + SectionNo + ") Web penetrations</b>", 
                "",calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.None, 230));
            OutputCollection.Add(calsavikCS_DCElement.BlankLine);

            int Index = 1;
            foreach (calsavikColl_WebPenetrationCase PN in mWebPenetrations)
            {
                OutputCollection.AddRange(PN.GenerateWebCaseSpecification(Index));
                Index++;
            }
            return OutputCollection;
        }

        /// <summary>
        /// One web penetration case: a diagram image, an optional heading and the holes shown in
        /// that diagram.
        /// </summary>
        public class calsavikColl_WebPenetrationCase
        {
            public calsavikCS_Image Image { get; set; }
            public string Heading { get; set; }
            public List<calsavikMemberHole> Holes { get; set; } = new List<calsavikMemberHole>();

            /// <summary>
            /// Output order is: bold "Case N", blank line, the heading and two blank lines if the
            /// heading is not blank or whitespace, the image, a blank line, one row per hole and
            /// then a closing spacing note.
            /// </summary>
            public List<calsavikCS_DCElement> GenerateWebCaseSpecification(int CaseNo)
            {
                List<calsavikCS_DCElement> OutputCollection = new List<calsavikCS_DCElement>();

                OutputCollection.Add(new calsavikCS_DCElementText("Case " + CaseNo, CALSAVIKEnumDCFormat.Bold));
                OutputCollection.Add(calsavikCS_DCElement.BlankLine);

                if (!string.IsNullOrWhiteSpace(Heading))
                {
                    OutputCollection.Add(new calsavikCS_DCElementText(Heading));
                    OutputCollection.Add(calsavikCS_DCElement.BlankLine);
                    OutputCollection.Add(calsavikCS_DCElement.BlankLine);
                }

                // Image must be non-null here, since its ImageBytes are embedded directly as a
                // base64 image element.
                OutputCollection.Add(new calsavikCS_DCElementBase64Image(Image.ImageBytes));
                OutputCollection.Add(calsavikCS_DCElement.BlankLine);

                int Index = 1;
                foreach (calsavikMemberHole Hole in Holes)
                {
                    // Each row's title comes from the hole's own HoleLabel and its value from the
                    // hole's ToString(), indented normally with the same 230 width as the section
                    // heading.
                    OutputCollection.Add(new calsavikCS_DCElementTitleValuePair(
                        "Hole " +  Hole.HoleLabel,
                        Hole.ToString(), calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.Normal, 230));
                    Index++;
                }
                
                // The empty title makes this row read as a note under the hole list, applying the
                // minimum spacing shown in the diagram to every hole above it.
                OutputCollection.Add(new calsavikCS_DCElementTitleValuePair("" , "Hole/s not closer than shown in diagram above", calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.Normal, 230));

                return OutputCollection;
            }

        }

        /// <summary>
        /// Creates an empty training answer and lets it fill itself from this member and the job.
        /// </summary>
        public override calsavikCS_BCATraining GenerateTrainingAnswer(calsavikCS_Job Job)
        {
            calsavikCS_BCATraining ReturnedTrainingAnswer = new calsavikCS_BCATraining();
            ReturnedTrainingAnswer.GenerateBCATrainingAnswer(this, Job);

            return ReturnedTrainingAnswer;
        }

        /// <summary>
        /// Returns the scenario's results; the local alias has no other effect.
        /// </summary>
        public override calsavikCS_Results ResultsBase()
        {
            var _with1 = this;
            return _with1.ScenarioDesign.Results;
        }

        public override calsavikCS_ProductAndSection ProductAndSection()
        {
            return ScenarioDesign.ProductAndSection;
        }

        /// <summary>
        /// Excluded from JSON; yields the same text as MemberSizeGrade.
        /// </summary>
        [JsonIgnore] public override string OutputgridLine2 => ScenarioDesign.ProductAndSection.ToStringPretty();

        /// <summary>
        /// Builds an optional outrigger description and passes it to the base
        /// DoGenerateMemberSpecification, which receives SectionNo by reference.
        /// </summary>
        public override List<calsavikCS_DCElement> GenerateMemberSpecification(string MemberSpecText, calsavikColl_DesignInputs DesignOutputs, ref int SectionNo)
        {
            string OutrigType = "";
            if (SpanColl != null)
            {
                // Addition for outriggers into dimensions
                if (SpanColl.OHA.HasOutrigger)
                {
                    if (SpanColl.OHA.Outrigger.ProdSect != null)
                    {
                        OutrigType = "Outrigger cantilever " + SpanColl.OHA.Outrigger.ProdSect.ToStringPretty();
                    }
                    
                }
                else if (SpanColl.OHB.HasOutrigger)
                {
                    
                    if (SpanColl.OHB.Outrigger.ProdSect != null)
                    {
                        OutrigType = "Outrigger cantilever " + SpanColl.OHB.Outrigger.ProdSect.ToStringPretty();
                    }
                }
            }

            return DoGenerateMemberSpecification(ProductAndSection(), MemberSpecText, DesignOutputs, ref SectionNo, OutrigType);
            
            
        }

        /// <summary>
        /// Builds one six-column table. The columns are description, position, load source, load
        /// width or area, dead load and live load. Section rows (direct loading, parallel wall,
        /// perpendicular walls) fill only the first cell.
        /// </summary>
        public List<calsavikCS_DCElement> GenerateCalculatorInputsTable()
        {
            List<calsavikCS_DCElement> OutputCollection = new List<calsavikCS_DCElement>();
            int PointLodCount = 0;
            // The first column uses the wider cellnoborder25 style and is left aligned; the other
            // five are narrower and centred.
            string[] BreakUpCellsDisp = { "cellnoborder25", "cellnoborder15", "cellnoborder15", "cellnoborder15", "cellnoborder15", "cellnoborder15" };
            calsavikEnumAlignment[] BreakUpColumnAlign = { calsavikEnumAlignment.left, calsavikEnumAlignment.center, calsavikEnumAlignment.center, calsavikEnumAlignment.center, calsavikEnumAlignment.center, calsavikEnumAlignment.center };

            calsavikCS_DCElementTable LoadingTable = new calsavikCS_DCElementTable("table100", 6, BreakUpCellsDisp, BreakUpColumnAlign);

            calsavikCS_DCElement[] TableRow = new calsavikCS_DCElement[6];
            TableRow[0] = new calsavikCS_DCElementText("", CALSAVIKEnumDCFormat.Bold);
            TableRow[1] = new calsavikCS_DCElementText("", CALSAVIKEnumDCFormat.Bold);
            TableRow[2] = new calsavikCS_DCElementText("", CALSAVIKEnumDCFormat.Bold);
            TableRow[3] = new calsavikCS_DCElementText("Load width/area", CALSAVIKEnumDCFormat.Bold);
            TableRow[4] = new calsavikCS_DCElementText("Dead load", CALSAVIKEnumDCFormat.Bold);
            // On the rafter screen the sixth header cell stays null, matching rafter UDL rows,
            // which have no live-load value.
            if (mScreenName != calsavikEnumScreenNames.LAYITOUT_RAFTER) {TableRow[5] = new calsavikCS_DCElementText("Live load", CALSAVIKEnumDCFormat.Bold);}

            LoadingTable.AddRow(TableRow).IsHeader = true;
            int Spc;
            // SPACING is parsed as whole millimetres. If the value is missing or not an integer,
            // TryParse leaves Spc at 0, so every width built from Spc1 shows 0. For example, "450"
            // gives Spc1 = 0.45 m.
            int.TryParse(mDesignInputs.ExtractParameter("SPACING", false), out Spc);
            double Spc1 = Spc / 1000d;

            TableRow = new calsavikCS_DCElement[6];

            // A fresh collection holds only the dead, live, floor-load-width and RM UDLs, so the
            // first breakup covers direct loading. Roof, wall and RLW UDLs are broken up
            // separately below.
            solsaFen.calsavikLoads.calsavikAllLoads AllLoads = new solsaFen.calsavikLoads.calsavikAllLoads();

            // Combine distributed member loads to breakup
            AllLoads.DeadLoadUDLColl.AddRange(ScenarioDesign.AllLoads.DeadLoadUDLColl);
            AllLoads.LiveLoadUDLColl.AddRange(ScenarioDesign.AllLoads.LiveLoadUDLColl);
            AllLoads.FLWLoadUDLColl.AddRange(ScenarioDesign.AllLoads.FLWLoadUDLColl);
            AllLoads.RMLoadUDLColl.AddRange(ScenarioDesign.AllLoads.RMLoadUDLColl);

            // BreakUpLoads is called on AllLoads and also given AllLoads as its argument; the
            // result is one combined entry per position segment.
            List<solsaFen.Matrix.calsavikCombinedLoads> AllInputs = AllLoads.BreakUpLoads(mCountry, AllLoads);

            // A section title row; only the first cell is set and the rest stay null.
            TableRow[0] = new calsavikCS_DCElementText("Direct loading", CALSAVIKEnumDCFormat.Bold);
            LoadingTable.AddRow(TableRow);

            // Rafter screens list every segment as a roof UDL, with spacing as width and RM as the
            // dead load, and leave the live-load cell null.
            if (mScreenName == calsavikEnumScreenNames.LAYITOUT_RAFTER)
            {
                foreach (solsaFen.Matrix.calsavikCombinedLoads item in AllInputs)
                {
                    TableRow = new calsavikCS_DCElement[6];
                    TableRow[0] = new calsavikCS_DCElementText("UDL");
                    TableRow[1] = new calsavikCS_DCElementText(item.Position.FromTo());
                    TableRow[2] = new calsavikCS_DCElementText("Roof");
                    TableRow[3] = new calsavikCS_DCElementText(Spc1 + " m");
                    TableRow[4] = new calsavikCS_DCElementText(item.RM + " kg/m²");
                    LoadingTable.AddRow(TableRow);
                }
            }
            else
            {
                foreach (solsaFen.Matrix.calsavikCombinedLoads item in AllInputs)
                {
                    TableRow = new calsavikCS_DCElement[6];
                    TableRow[0] = new calsavikCS_DCElementText("UDL");
                    TableRow[1] = new calsavikCS_DCElementText(item.Position.FromTo());
                    TableRow[2] = new calsavikCS_DCElementText("Floor");
                    // The non-short-circuit | evaluates all three comparisons but gives the same
                    // result as ||. Joist screens use member spacing as the load width; other
                    // screens use the segment's floor load width to two decimals, so FLW 1.5 shows
                    // as "1.50 m".
                    if ((mScreenName == calsavikEnumScreenNames.ENG_JOIST |
                         mScreenName == calsavikEnumScreenNames.LAYITOUT_JOIST | mScreenName == calsavikEnumScreenNames.FLOORJOIST_HOLES))
                    {
                        TableRow[3] = new calsavikCS_DCElementText(Spc1 + " m");
                    }
                    else
                    {
                        TableRow[3] = new calsavikCS_DCElementText(item.FLW.ToString("####0.00") + " m");
                    }

                    TableRow[4] = new calsavikCS_DCElementText(item.DeadLoad + " kg/m²");
                    TableRow[5] = new calsavikCS_DCElementText(item.LiveLoadId);
                    LoadingTable.AddRow(TableRow);
                }
            }

            // Floor concentrated point loads are listed after the UDLs, labelled "P" plus their
            // Text, with area to one decimal place.
            foreach (solsaFen.calsavikLoads.calsavikPointLoad_FloorConcentrated Item in ScenarioDesign.AllLoads
                .PointLoadFloorConcentratedColl)
            {
                PointLodCount += 1;
                TableRow = new calsavikCS_DCElement[6];
                TableRow[0] = new calsavikCS_DCElementText("P" + Item.Text + " at");
                TableRow[1] = new calsavikCS_DCElementText(Item.Position.FromTo());
                TableRow[2] = new calsavikCS_DCElementText("Floor");
                TableRow[3] = new calsavikCS_DCElementText(Item.Area.ToString("####0.0") + " m²");
                TableRow[4] = new calsavikCS_DCElementText(Item.FloorMass + " kg/m²");
                TableRow[5] = new calsavikCS_DCElementText(Item.LiveLoad.ToString());
                LoadingTable.AddRow(TableRow);
            }

            // Roof UDLs get a second, separate breakup from RLW, RM and wall UDLs, and AllInputs
            // is reassigned to its result.
            if (ScenarioDesign.AllLoads.IncludesRoofUDL())
            {
                solsaFen.calsavikLoads.calsavikAllLoads AllLdsRRW = new solsaFen.calsavikLoads.calsavikAllLoads();
                AllLdsRRW.RLWLoadUDLColl.AddRange(ScenarioDesign.AllLoads.RLWLoadUDLColl);
                AllLdsRRW.RMLoadUDLColl.AddRange(ScenarioDesign.AllLoads.RMLoadUDLColl);
                AllLdsRRW.WallLoadUDLColl.AddRange(ScenarioDesign.AllLoads.WallLoadUDLColl);

                AllInputs = AllLdsRRW.BreakUpLoads(mCountry, AllLdsRRW);
                
                TableRow = new calsavikCS_DCElement[6];
                TableRow[0] = new calsavikCS_DCElementText("From parallel wall", CALSAVIKEnumDCFormat.Bold);
                // The parallel-wall title row is added before any check on the segments, so it
                // appears even if no segment has wall or RLW load.
                LoadingTable.AddRow(TableRow);
                
                foreach (solsaFen.Matrix.calsavikCombinedLoads item in AllInputs)
                {
                    // A segment can produce a wall row, a roof row, both or neither, depending on
                    // which of WallLoad and RLW is positive.
                    if (item.WallLoad > 0)
                    {
                        TableRow = new calsavikCS_DCElement[6];
                        TableRow[0] = new calsavikCS_DCElementText("UDL");
                        TableRow[1] = new calsavikCS_DCElementText(item.Position.FromTo());
                        TableRow[2] = new calsavikCS_DCElementText("Wall");
                        TableRow[3] = new calsavikCS_DCElementText("-");
                        TableRow[4] = new calsavikCS_DCElementText(item.WallLoad.ToString("####0.0") + " kN/m");
                        LoadingTable.AddRow(TableRow);
                    }
                    if (item.RLW > 0)
                    {
                        TableRow = new calsavikCS_DCElement[6];
                        TableRow[0] = new calsavikCS_DCElementText("UDL");
                        TableRow[1] = new calsavikCS_DCElementText(item.Position.FromTo());
                        TableRow[2] = new calsavikCS_DCElementText("Roof");
                        // The unit sits inside the numeric format string and is copied as literal
                        // text, so RLW 3 shows as "3.0 m".
                        TableRow[3] = new calsavikCS_DCElementText(item.RLW.ToString("####0.0 m"));
                        TableRow[4] = new calsavikCS_DCElementText(item.RM + " kg/m²");
                        // The live-load column for roof rows shows the scenario's qRoof pressure
                        // to two decimals rather than a per-load value.
                        TableRow[5] = new calsavikCS_DCElementText(ScenarioDesign.qRoof.ToString("####0.00") + " kPa");
                        LoadingTable.AddRow(TableRow);
                    }
                }
            }

            // Roof concentrated point loads follow the UDLs and, like roof UDL rows, show qRoof as
            // their live load.
            foreach (solsaFen.calsavikLoads.calsavikPointLoad_RoofConcentrated itmRP in ScenarioDesign.AllLoads.PointLoadRoofConcentratedColl)
            {
                PointLodCount += 1;

                TableRow = new calsavikCS_DCElement[6];
                TableRow[0] = new calsavikCS_DCElementText("P" + itmRP.Text + " at");
                TableRow[1] = new calsavikCS_DCElementText(itmRP.Position.FromTo());
                TableRow[2] = new calsavikCS_DCElementText("Roof");
                TableRow[3] = new calsavikCS_DCElementText(itmRP.Area.ToString("####0.0") + " m²");
                TableRow[4] = new calsavikCS_DCElementText(itmRP.RoofMass + " kg/m²");
                TableRow[5] = new calsavikCS_DCElementText(ScenarioDesign.qRoof.ToString("####0.00") + " kPa");
                LoadingTable.AddRow(TableRow);
            }

            // The perpendicular-walls block, including its title row, appears only when at least
            // one wall point load exists.
            if (ScenarioDesign.AllLoads.PointLoadWallColl.Count > 0)
            {
                TableRow = new calsavikCS_DCElement[6];
                TableRow[0] = new calsavikCS_DCElementText("From perpendicular walls", CALSAVIKEnumDCFormat.Bold);
                LoadingTable.AddRow(TableRow);
                
                foreach (var item in ScenarioDesign.AllLoads.PointLoadWallColl)
                {
                    
                    TableRow = new calsavikCS_DCElement[6];
                    TableRow[0] = new calsavikCS_DCElementText("Wall " + item.Text + " at");
                    TableRow[1] = new calsavikCS_DCElementText(item.Position.FromTo());
                    TableRow[2] = new calsavikCS_DCElementText("Wall");
                    
                    // On joist and rafter screens the width cell is the bare spacing with no unit.
                    // Other screens show the wall's floor load width to one decimal with " m".
                    if ((mScreenName == calsavikEnumScreenNames.ENG_JOIST |
                         mScreenName == calsavikEnumScreenNames.LAYITOUT_JOIST |
                         mScreenName == calsavikEnumScreenNames.LAYITOUT_RAFTER |
                         mScreenName == calsavikEnumScreenNames.FLOORJOIST_HOLES))
                    {
                        
                        TableRow[3] = new calsavikCS_DCElementText(Spc1.ToString());
                    }
                    else
                    {
                        TableRow[3] = new calsavikCS_DCElementText(item.FLW.ToString("####0.0") + " m");
                    }
                    TableRow[4] = new calsavikCS_DCElementText(item.TheWall.WallLoad + " kN/m");
                    
                    LoadingTable.AddRow(TableRow);

                    // OpeningData holds one entry per opening, separated by 'þ'. Each entry's
                    // parts, separated by 'ý', fill cells from column 2 onward, so at most four
                    // parts fit in the six-column row.
                    if (!string.IsNullOrWhiteSpace(item.OpeningData))
                    {
                        var openingData = item.OpeningData.Split('þ');
                      
                        foreach (var heightWidth in openingData)
                        {
                            TableRow = new calsavikCS_DCElement[6];
                            TableRow[0] = new calsavikCS_DCElementText("");
                            TableRow[1] = new calsavikCS_DCElementText("");
                            var hw = heightWidth.Split('ý');
                            int index = 2;
                            foreach (var dim in hw)
                            {
                                TableRow[index] = new calsavikCS_DCElementText(dim);
                                index++;
                            }
                            LoadingTable.AddRow(TableRow);
                        }
                    }
                    else
                    {
                        TableRow = new calsavikCS_DCElement[6];
                        TableRow[0] = new calsavikCS_DCElementText("");
                        TableRow[1] = new calsavikCS_DCElementText("");
                        // With no opening data, a second row describes what the wall carries. It
                        // is a roof row when RLW or RoofMass is positive, otherwise a floor row
                        // using UpperFloorLiveLoad.
                        if (item.RLW > 0 | item.RoofMass > 0)
                        {

                            TableRow[2] = new calsavikCS_DCElementText("Roof");
                            // Joist screens show the area as spacing × RLW; for example, Spc1 0.6
                            // and RLW 3.2 give "0.6 x 3.2 m²". Rafter and other screens use FLW ×
                            // RLW instead.
                            if ((mScreenName == calsavikEnumScreenNames.ENG_JOIST |
                                 mScreenName == calsavikEnumScreenNames.LAYITOUT_JOIST |
                                 mScreenName == calsavikEnumScreenNames.FLOORJOIST_HOLES))
                            {
                                TableRow[3] = new calsavikCS_DCElementText(Spc1 + " x " + item.RLW.ToString("####0.0") + " m²");
                            }
                            else
                            {
                                TableRow[3] = new calsavikCS_DCElementText(item.FLW + " x " + item.RLW.ToString("####0.0") + " m²");
                            }

                            TableRow[4] = new calsavikCS_DCElementText(item.RoofMass + " kg/m²");
                            TableRow[5] = new calsavikCS_DCElementText(ScenarioDesign.qRoof.ToString("####0.00") + " kPa");
                        }
                        else
                        {
                            TableRow[2] = new calsavikCS_DCElementText("Floor");
                            // The floor branch always uses spacing × FLW, whatever the screen.
                            TableRow[3] = new calsavikCS_DCElementText(Spc1 + " x " + item.FLW.ToString("####0.0") + " m²");
                            TableRow[4] = new calsavikCS_DCElementText(item.FloorMass + " kg/m²");
                            TableRow[5] = new calsavikCS_DCElementText(item.UpperFloorLiveLoad.ToString());
                        }

                        LoadingTable.AddRow(TableRow);

                    }
 
                    // A positive Opening adds a separate row with only columns 2 and 3 filled; the
                    // other cells stay null.
                    if (item.Opening > 0)
                    {
                        TableRow = new calsavikCS_DCElement[6];
                        TableRow[2] = new calsavikCS_DCElementText("Max opening width");
                        TableRow[3] = new calsavikCS_DCElementText(item.Opening +" mm");
                        LoadingTable.AddRow(TableRow);
                    }


                }
                
            }


            // The finished table is the only element in the returned list.
            OutputCollection.Add(LoadingTable);

            return OutputCollection;

        }
    }
}
