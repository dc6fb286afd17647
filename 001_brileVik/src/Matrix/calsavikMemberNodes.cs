/*
 * Divides a beam of an optional left cantilever, one or more spans and an optional right overhang
 * into members and nodes for a matrix analysis. The constructor finishes the point loads, then
 * PopulateMembers sizes a regular mesh from NumRatio and, when point loads, holes or tapered UDLs
 * exist, sends their positions through ProcessPointLoadsAndHoles to InsertPoint_Hole_Points, which
 * splits members there. Concrete composite products also get nodes at span quarter points in
 * AddQuarterPoints. MemberCount, NodeCount, NoMembersPerSpan and the overhang member counts are
 * shared state that each step rewrites, so the order matters; member and node arrays are 1-based.
 */
namespace solsaFen.Matrix
{
    public class calsavikMemberNodes
    {
        /// <summary>
        /// Cumulative node positions, 0 at index 0 up to the full length at index MemberCount; the
        /// meshing methods resize this field to NodeCount + 1.
        /// </summary>
        private double[] mNodePointPos;
        /// <summary>
        /// Twice NodeCount, taken after all node insertion has finished.
        /// </summary>
        public int NodesX2 { get; set; }
        /// <summary>
        /// 1 when the left cantilever length is positive, else 0; OH2 is the same flag for the
        /// right overhang.
        /// </summary>
        public int OH1 { get; set; }
        public int OH2 { get; set; }
        public int NuReactions { get; set; }
        /// <summary>
        /// Member lengths indexed from 1 to MemberCount.
        /// </summary>
        public double[] MemberLength { get; set; }
        public int[] React { get; set; }
        /// <summary>
        /// Members per span, indexed from 1 to the span count with index 0 unused; an entry is
        /// incremented each time a member in that span is split.
        /// </summary>
        public int[] NoMembersPerSpan { get; set; }
        /// <summary>
        /// Span lengths in span order, indexed from 0, unlike the member arrays.
        /// </summary>
        public double[] Spans { get; set; }
        public int MemberCount { get; set; }
        /// <summary>
        /// Members in the left cantilever (OH2MemberCount is the right overhang); each is set only
        /// when its flag is 1 and grows when load or hole positions split its members.
        /// </summary>
        public int OH1MemberCount { get; set; }
        public int OH2MemberCount { get; set; }
        public int NodeCount { get; set; }
        public int SupportMCount { get; set; }
        public int SuppAVCount { get; set; }
        public int SuppBVCount { get; set; }
        /// <summary>
        /// Span count plus two, set at the end of PopulateMembers.
        /// </summary>
        private int ReactionsCount { get; set; }
        public int DDCount { get; set; }
        /// <summary>
        /// Merged point loads rebuilt by CreatePointLoadsArray; a clone shares this list with the
        /// original.
        /// </summary>
        public System.Collections.Generic.List<calsavikMatrixPointLoads> AllPointLoads { get; set; }
        public calsavikMatrixParameters Parms { get; set; }
        public double[] NodePointPos
        {
            get
            {
                return mNodePointPos;
            }
            set
            {
                mNodePointPos = value;
            }
        }
        /// <summary>
        /// FinishPointLoad runs before meshing, so the point-load collections PopulateMembers reads
        /// are the ones left after that call.
        /// </summary>
        internal calsavikMemberNodes(calsavikMatrixParameters inParms)
        {
            Parms = inParms;
            inParms.AllLoadsMinusSupports.FinishPointLoad(inParms.SpanSupportModified);
            PopulateMembers();
        }
        /// <summary>
        /// Builds the mesh in order: total and span lengths, member counts, regular or refined
        /// member lengths, optional quarter points, then cumulative node positions and the counts
        /// derived from MemberCount and NodeCount.
        /// </summary>
        internal void PopulateMembers()
        {
            try
            {
                double TotalLength = 0;
                int j = 0;
                int MemberPos = 0;
                int k = 0;
                int NoPointLoads = 0;
                int i = 0;
                double[] NodeDist = null;
                double oh1Total = 0;
                double oh2Total = 0;
                double[] SegmentEnd = new double[1];
                double[] MemberNodeDist = null;
                short NumDeadLoadRows = 0;
                // One reaction per support; React below is sized from this and indexed from 1.
                NuReactions = Parms.SpanSupportModified.SupportCount;
                for (j = 1; j <= Parms.SpanSupportModified.SpanCount; j++)
                {
                    TotalLength += Parms.SpanSupportModified.ItemSpan(j).Pos.Length;
                }
                // TotalLength includes both overhangs, so each member count below is a share of
                // NumRatio by length over the whole beam.
                TotalLength += Parms.SpanSupportModified.CantileverALength + Parms.SpanSupportModified.OHB.Length;
                // Spans
                Spans = new double[Parms.SpanSupportModified.SpanCount];
                int NumRatio = Parms.NumRatio;
                j = 0;
                for (int h = 0; h <= Parms.SpanSupportModified.SpanCount - 1; h++)
                {
                    j++;
                    Spans[j - 1] = Parms.SpanSupportModified.ItemSpan(h + 1).Pos.Length;
                }
                if (Parms.SpanSupportModified.CantileverALength > 0)
                {
                    oh1Total = Parms.SpanSupportModified.CantileverALength;
                }
                if (Parms.SpanSupportModified.OHB.Length > 0)
                {
                    oh2Total = Parms.SpanSupportModified.OHB.Length;
                }
                NoPointLoads = CreatePointLoadsArray();
                try
                {
                    // Counts UDLs with a positive end value; each of these later adds its start
                    // and end as forced node positions.
                    foreach (solsaFen.calsavikLoads.calsavikGenericLoadUDL udl in Parms.AllLoadsMinusSupports.GenericLoadUDLColl)
                    {
                        if (udl.ValueAtEnd > 0)
                        {
                            NumDeadLoadRows++;
                        }
                    }
                }
                catch
                {
                    // If the UDL collection cannot be enumerated, tapered UDLs are treated as
                    // absent instead of failing the mesh.
                    NumDeadLoadRows = 0;
                }
                // NodeDist here holds the regular member length of each span, indexed from 1 like
                // NoMembersPerSpan.
                NodeDist = new double[Spans.Length - 1 + 1 + 1];
                NoMembersPerSpan = new int[Spans.Length - 1 + 1 + 1];
                int NumSpans = Spans.Length - 1 + 1;
                React = new int[(NuReactions + 1)];
                NodeCount = 0;
                MemberCount = 0;
                OH1 = 0;
                if (Parms.SpanSupportModified.CantileverALength > 0)
                {
                    OH1 = 1;
                }
                OH2 = 0;
                if (Parms.SpanSupportModified.OHB.Length > 0)
                {
                    OH2 = 1;
                }
                if (OH1 == 1)
                {
                    // Example: a 500 cantilever on a 10000 beam with NumRatio 40 gives 1 + (int)2
                    // = 3 members.
                    OH1MemberCount = 1 + (int)(Parms.SpanSupportModified.CantileverALength / TotalLength * NumRatio);
                    MemberCount += OH1MemberCount;
                }
                if (OH2 == 1)
                {
                    // Example: a 100 overhang on a 10000 beam with NumRatio 40 gives 1 + (int)0.4
                    // = 1, raised to 2, so the right overhang always has at least two members.
                    OH2MemberCount = 1 + (int)(Parms.SpanSupportModified.OHB.Length / TotalLength * NumRatio);
                    if (OH2MemberCount <= 1)
                    {
                        OH2MemberCount = 2;
                    }
                    MemberCount += OH2MemberCount;
                }
                for (j = 1; j <= NumSpans; j++)
                {
                    // Span member counts are rounded up to even: with TotalLength 10000 and
                    // NumRatio 40, a 6000 span gives 24, a 3750 span gives 15 raised to 16, and a
                    // 200 span gives 0 and is set to 2.
                    if ((int)(Spans[j - 1] / TotalLength * NumRatio) == 0)
                    {
                        NoMembersPerSpan[j] = 2;
                    }
                    else if (System.Convert.ToInt32((int)(Spans[j - 1] / TotalLength * NumRatio)) % 2 == 0)
                    {
                        NoMembersPerSpan[j] = (int)(Spans[j - 1] / TotalLength * NumRatio);
                    }
                    else
                    {
                        NoMembersPerSpan[j] = (int)(Spans[j - 1] / TotalLength * NumRatio) + 1;
                    }
                    // Equal member length for the span, e.g. 6000 / 24 = 250.
                    NodeDist[j] = Spans[j - 1] / NoMembersPerSpan[j];
                    MemberCount += NoMembersPerSpan[j];
                }
                // Create point load on member searching array
                SegmentEnd = new double[OH1 + OH2 + NumSpans + 1];
                // Node distances for the refinement steps, sized for the regular mesh with 0 at
                // index 0.
                MemberNodeDist = new double[MemberCount + 1];
                MemberLength = new double[MemberCount + 1];
                int NoHoles = 0;
                if (Parms.MemberHoles != null)
                {
                    NoHoles = Parms.MemberHoles.Count;
                }
                // Refinement runs when there is at least one merged point load, hole or tapered
                // UDL; otherwise the regular mesh is laid out directly.
                if (NoPointLoads > 0 | NoHoles > 0 | NumDeadLoadRows > 0)
                {
                    // The per-span member lengths go in as the callee's ml argument and
                    // MemberNodeDist as its NodeDist argument.
                    ProcessPointLoadsAndHoles(NodeDist, MemberNodeDist, SegmentEnd, oh1Total, oh2Total);
                }
                else
                {
                    // Regular mesh: cantilever members, then each span's equal members, then the
                    // right overhang, numbered consecutively from 1.
                    NodeCount = MemberCount + 1;
                    System.Array.Resize(ref mNodePointPos, NodeCount + 1);
                    MemberPos = 0;
                    if (OH1 == 1)
                    {
                        // Adds one cantilever member per pass until MemberPos reaches
                        // OH1MemberCount, each oh1Total / OH1MemberCount long, e.g. 500 / 3 ≈
                        // 166.67.
                        do
                        {
                            MemberPos++;
                            MemberLength[MemberPos] = oh1Total / OH1MemberCount;
                        }
                        while (MemberPos != OH1MemberCount);
                    }
                    for (j = 1; j <= NumSpans; j++)
                    {
                        for (k = 1; k <= NoMembersPerSpan[j]; k++)
                        {
                            MemberPos++;
                            MemberLength[MemberPos] = NodeDist[j];
                        }
                    }
                    if (OH2 == 1)
                    {
                        // The right overhang is laid out last, so its loop can stop when MemberPos
                        // reaches MemberCount.
                        do
                        {
                            MemberPos++;
                            MemberLength[MemberPos] = oh2Total / OH2MemberCount;
                        }
                        while (MemberPos != MemberCount);
                    }
                }
                if (Parms.Product.ConcreteCompProduct != null)
                {
                    // MemberNodeDist becomes the callee's NodeDist argument and is passed by ref,
                    // so its resize there reaches this array.
                    AddQuarterPoints(ref MemberNodeDist, ref NodeDist);
                }
                NodesX2 = 2 * NodeCount;
                // Each node position is the previous one plus the member between them: members
                // 250, 250, 100 give 0, 250, 500, 600.
                for (i = 1; i <= MemberCount; i++)
                {
                    NodePointPos[0] = 0;
                    NodePointPos[i] = NodePointPos[i - 1] + MemberLength[i];
                }
                // These counts come from the final MemberCount and NodeCount, so they must follow
                // all node insertion; DDCount is MemberCount + 2.
                DDCount = MemberCount + 1 + 1;
                SuppAVCount = MemberCount + 1;
                SuppBVCount = MemberCount + 1;
                ReactionsCount = NoMembersPerSpan.Length - 1 + 1 + 1;
                SupportMCount = NodeCount + 1;
            }
            catch (calsavikCS_Exception e)
            {
                // A calsavikCS_Exception gets this method's name added to its trace; any other
                // exception is wrapped in a new one.
                throw e.AddTrace("PopulateMembers");
            }
            catch (System.Exception ex)
            {
                throw new calsavikCS_Exception(ex, "PopulateMembers");
            }
        }
        /// <summary>
        /// Splits members so each span has nodes at one quarter and three quarters of its length.
        /// MemberCount is first raised by two per span as an upper bound for sizing, then set to
        /// the real number once splits are known. The first argument is the node distance array,
        /// rebuilt from the member lengths.
        /// </summary>
        private void AddQuarterPoints(ref double[] NodeDist, ref double[] ml)
        {
            int j = 0;
            int i = 0;
            double spacing = 0;
            double spacing2 = 0;
            double[] CompPoints = new double[3];
            int OldMemberCount = MemberCount;
            MemberCount += 2 * Parms.SpanSupportModified.SpanCount;
            NodeCount = MemberCount + 1;
            System.Array.Resize(ref mNodePointPos, NodeCount + 1);
            System.Array.Resize(ref NodeDist, MemberCount + 1);
            // Old lengths stay in TempML and are read by index i, while j indexes the new arrays
            // and moves one further ahead of i with every split.
            double[] TempML = new double[MemberLength.Length - 1 + 1];
            System.Array.Copy(MemberLength, TempML, MemberLength.Length);
            MemberLength = new double[MemberCount + 1];
            int NoMemsInSpan = 0;
            try
            {
                if (OH1 == 1)
                {
                    // Cantilever members are copied unchanged; quarter points are measured only
                    // within spans.
                    for (int OHItr = 1; OHItr <= OH1MemberCount; OHItr++)
                    {
                        j++;
                        i++;
                        MemberLength[j] = TempML[i];
                        NodeDist[j] = NodeDist[j - 1] + TempML[i];
                    }
                }
                for (int SpanItr = 1; SpanItr <= Parms.SpanSupportModified.SpanCount; SpanItr++)
                {
                    // Quarter points are measured from the node at the start of the span: a 4000
                    // span starting at 500 gives 1500 and 3500. Index 0 of CompPoints is unused.
                    CompPoints[1] = NodeDist[j] + (double)Spans[SpanItr - 1] / 4;
                    CompPoints[2] = NodeDist[j] + (double)Spans[SpanItr - 1] * 3.0 / 4.0;
                    NoMemsInSpan = NoMembersPerSpan[SpanItr];
                    for (int MemInSpan = 1; MemInSpan <= NoMemsInSpan; MemInSpan++)
                    {
                        j++;
                        i++;
                        MemberLength[j] = TempML[i];
                        NodeDist[j] = NodeDist[j - 1] + TempML[i];
                        for (int qIndex = 1; qIndex <= CompPoints.Length - 1; qIndex++)
                        {
                            // A member is split only when the quarter point lies strictly inside
                            // it, using dConv on the member ends, and more than 0.01 from both
                            // ends, so a node already close enough is reused.
                            if (dConv(NodeDist[j - 1]) < CompPoints[qIndex] && dConv(NodeDist[j]) > CompPoints[qIndex]
                                && System.Math.Abs(CompPoints[qIndex] - NodeDist[j - 1]) > 0.01 && System.Math.Abs(CompPoints[qIndex] - NodeDist[j]) > 0.01)
                            {
                                // Example: a member from 1250 to 1500 with a quarter point at 1400
                                // becomes members of 150 and 100, and the span gains one member.
                                spacing = CompPoints[qIndex] - NodeDist[j - 1];
                                spacing2 = MemberLength[j] - spacing;
                                MemberLength[j] = spacing;
                                NodeDist[j] = NodeDist[j - 1] + spacing;
                                j++;
                                MemberLength[j] = spacing2;
                                NodeDist[j] = NodeDist[j - 1] + spacing2;
                                NoMembersPerSpan[SpanItr]++;
                            }
                        }

                    }
                }
                // Old members left after the spans belong to the right overhang and are copied
                // unchanged.
                while (i < OldMemberCount)
                {
                    j++;
                    i++;
                    MemberLength[j] = TempML[i];
                    NodeDist[j] = NodeDist[j - 1] + TempML[i];
                }
                // The real member count replaces the upper bound and the node array is resized to
                // match.
                MemberCount = j;
                NodeCount = MemberCount + 1;
                System.Array.Resize(ref mNodePointPos, NodeCount + 1);
            }
            catch (System.Exception ex)
            {
                // Rethrown as a plain exception carrying only the message; PopulateMembers then
                // wraps it.
                throw new System.Exception(ex.Message);
            }

        }

        /// <summary>
        /// Builds AllPointLoads from wall, floor, roof and generic point loads and the generic
        /// point loads of each action combination element, and returns the entry count. Non-wall
        /// loads are added onto the first entry with an exactly equal StartPos. Each entry takes
        /// the source load's own Position object, not a copy.
        /// </summary>
        internal int CreatePointLoadsArray()
        {
            int CreatePointLoadsArray;
            try
            {
                int NoPointLoadsInArray = 0;
                bool PointLoadAlreadyInList = false;
                calsavikMatrixPointLoads aMatrixPointLoad;
                AllPointLoads = new System.Collections.Generic.List<calsavikMatrixPointLoads>();
                // Wall loads are added first with no merging, so two wall loads at one position
                // stay separate, and only they carry an Opening.
                foreach (solsaFen.calsavikLoads.calsavikPointLoad_Wall pl in Parms.AllLoadsMinusSupports.PointLoadWallColl)
                {
                    aMatrixPointLoad = new calsavikMatrixPointLoads();
                    aMatrixPointLoad.Position = pl.Position;
                    aMatrixPointLoad.Opening = pl.Opening;
                    aMatrixPointLoad.PointLoad = pl.SetPointLoad;
                    aMatrixPointLoad.Text = pl.Text;
                    AllPointLoads.Add(aMatrixPointLoad);
                }
                // Example: a floor load of 3 at StartPos 1200 after a wall load of 5 there leaves
                // one entry of 8 at 1200.
                foreach (solsaFen.calsavikLoads.calsavikPointLoad_FloorConcentrated pl in Parms.AllLoadsMinusSupports.PointLoadFloorConcentratedColl)
                {
                    PointLoadAlreadyInList = false;
                    foreach (calsavikMatrixPointLoads apl in AllPointLoads)
                    {
                        if (apl.Position.StartPos == pl.Position.StartPos)
                        {
                            PointLoadAlreadyInList = true;
                            apl.PointLoad += pl.SetPointLoad;
                            break;
                        }
                    }
                    if (!PointLoadAlreadyInList)
                    {
                        aMatrixPointLoad = new calsavikMatrixPointLoads();
                        aMatrixPointLoad.Position = pl.Position;
                        aMatrixPointLoad.PointLoad = pl.SetPointLoad;
                        aMatrixPointLoad.Text = pl.Text;
                        AllPointLoads.Add(aMatrixPointLoad);
                    }
                }
                foreach (solsaFen.calsavikLoads.calsavikPointLoad_RoofConcentrated pl in Parms.AllLoadsMinusSupports.PointLoadRoofConcentratedColl)
                {
                    PointLoadAlreadyInList = false;
                    foreach (calsavikMatrixPointLoads apl in AllPointLoads)
                    {
                        if (apl.Position.StartPos == pl.Position.StartPos)
                        {
                            PointLoadAlreadyInList = true;
                            apl.PointLoad += pl.SetPointLoad;
                            break;
                        }
                    }
                    if (!PointLoadAlreadyInList)
                    {
                        aMatrixPointLoad = new calsavikMatrixPointLoads();
                        aMatrixPointLoad.Position = pl.Position;
                        aMatrixPointLoad.PointLoad = pl.SetPointLoad;
                        aMatrixPointLoad.Text = pl.Text;
                        AllPointLoads.Add(aMatrixPointLoad);
                    }
                }
                // Generic point loads merge the same way but set no Text, so their new entries
                // keep a null Text.
                foreach (solsaFen.calsavikLoads.calsavikPointLoad_Generic pl in Parms.AllLoadsMinusSupports.PointLoadGenericColl)
                {
                    PointLoadAlreadyInList = false;
                    foreach (calsavikMatrixPointLoads apl in AllPointLoads)
                    {
                        if (apl.Position.StartPos == pl.Position.StartPos)
                        {
                            PointLoadAlreadyInList = true;
                            apl.PointLoad += pl.SetPointLoad;
                            break;
                        }
                    }
                    if (!PointLoadAlreadyInList)
                    {
                        aMatrixPointLoad = new calsavikMatrixPointLoads();
                        aMatrixPointLoad.Position = pl.Position;
                        aMatrixPointLoad.PointLoad = pl.SetPointLoad;
                        AllPointLoads.Add(aMatrixPointLoad);
                    }
                }
                // Action combination loads are included only when a combination is present.
                if (Parms.AllLoadsMinusSupports.ActionComb != null)
                {
                    foreach (solsaFen.calsavikLoads.calsavikActionCombinationElement ace in Parms.AllLoadsMinusSupports.ActionComb.ActionCombinationElements)
                    {
                        foreach (solsaFen.calsavikLoads.calsavikPointLoad_Generic pl in ace.PointLoads)
                        {
                            PointLoadAlreadyInList = false;
                            foreach (calsavikMatrixPointLoads apl in AllPointLoads)
                            {
                                if (apl.Position.StartPos == pl.Position.StartPos)
                                {
                                    PointLoadAlreadyInList = true;
                                    apl.PointLoad += pl.SetPointLoad;
                                    break;
                                }
                            }
                            if (!PointLoadAlreadyInList)
                            {
                                aMatrixPointLoad = new calsavikMatrixPointLoads();
                                aMatrixPointLoad.Position = pl.Position;
                                aMatrixPointLoad.PointLoad = pl.SetPointLoad;
                                AllPointLoads.Add(aMatrixPointLoad);
                            }
                        }
                    }
                }
                NoPointLoadsInArray = AllPointLoads.Count;
                // One debug row per merged entry with its Opening; entries that are not walls show
                // 0.
                foreach (calsavikMatrixPointLoads pl in AllPointLoads)
                {
                    Parms.DebugResults.AddRow("Opening to check for wall ", pl.Opening.ToString());
                }
                CreatePointLoadsArray = NoPointLoadsInArray;
            }
            catch (System.Exception ex)
            {
                throw new calsavikCS_Exception(ex, "CreatePointLoadsArray");
            }
            return CreatePointLoadsArray;
        }
        /// <summary>
        /// Gathers every position needing a node (merged point loads, hole centres, and both ends
        /// of each UDL with a positive end value) into a 1-based OffsetDistance array, sorts it and
        /// passes it to InsertPoint_Hole_Points. Here ml is the per-span member length.
        /// </summary>
        private void ProcessPointLoadsAndHoles(double[] ml, double[] NodeDist, double[] SegmentEnd, double OHLeftmm, double OHRightmm)
        {
            try
            {
                double[] OffsetDistance = null;
                int NoPointLoadsInArray = 0;
                int j = 0;
                int newIndex = 0;
                bool PointFound = false;
                double accLength = 0;
                // Slot 0 is left at 0 so real positions start at index 1.
                OffsetDistance = new double[AllPointLoads.Count + 1];
                // Assign all the actual point loads to the array
                foreach (calsavikMatrixPointLoads PL in AllPointLoads)
                {
                    j++;
                    OffsetDistance[j] = PL.Position.StartPos;
                }
                NoPointLoadsInArray = AllPointLoads.Count;
                // Assign Holes
                PointFound = false;
                // A hole centre is added only when no position gathered so far, earlier holes
                // included, equals it exactly.
                if (Parms.MemberHoles != null)
                foreach (calsavikMemberHole hole in Parms.MemberHoles)
                {
                    PointFound = false;
                    for (newIndex = 1; newIndex <= OffsetDistance.Length - 1; newIndex++)
                    {
                        if (OffsetDistance[newIndex] == hole.CentrePosition)
                        {
                            PointFound = true;
                        }
                    }
                    if (!PointFound)
                    {
                        NoPointLoadsInArray++;
                        System.Array.Resize(ref OffsetDistance, NoPointLoadsInArray + 1);
                        OffsetDistance[NoPointLoadsInArray] = hole.CentrePosition;
                    }
                }
                // UDL positions are running sums of all UDL lengths in collection order, so each
                // UDL is taken to start where the previous one ended: UDLs of 2000 and 1500 with
                // only the second tapered add 2000 and 3500.
                foreach (solsaFen.calsavikLoads.calsavikGenericLoadUDL udl in Parms.AllLoadsMinusSupports.GenericLoadUDLColl)
                {
                    if (udl.ValueAtEnd > 0)
                    {
                        NoPointLoadsInArray++;
                        System.Array.Resize(ref OffsetDistance, NoPointLoadsInArray + 1);
                        OffsetDistance[NoPointLoadsInArray] = accLength;

                        NoPointLoadsInArray++;
                        System.Array.Resize(ref OffsetDistance, NoPointLoadsInArray + 1);
                        OffsetDistance[NoPointLoadsInArray] = accLength + udl.Position.Length;
                    }
                    accLength += udl.Position.Length;
                }
                // Sorting moves the slot-0 zero among the values; with non-negative positions it
                // stays first.
                System.Array.Sort(OffsetDistance);
                InsertPoint_Hole_Points(ref OffsetDistance, ml, ref NodeDist, ref SegmentEnd, OHLeftmm, OHRightmm);
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("ProcessPointLoadsAndHoles");
            }
            catch (System.Exception ex)
            {
                throw new calsavikCS_Exception(ex, "ProcessPointLoadsAndHoles");
            }

        }
        /// <summary>
        /// Inserts nodes at the given positions in two passes. The first counts, per segment, the
        /// positions inside it minus those already on a regular node; the second, only if any node
        /// is needed, rebuilds the mesh and splits each member containing a position. It updates
        /// MemberCount, NodeCount, NoMembersPerSpan and the overhang member counts and fills
        /// MemberLength.
        /// </summary>
        private void InsertPoint_Hole_Points(ref double[] OffsetDistance, double[] ml, ref double[] NodeDist, ref double[] SegmentEnd, double OHLeftmm, double OHRightmm)
        {
            try
            {
                short NumOffsetPoints = 0;
                long j = 0;
                long k = 0;
                long m = 0;
                long SpanNo = 0;
                long Mem = 0;
                long s = 0;
                int NumNewNodes = 0;
                double dist;
                short[] NumPointCheck = null;
                double NewAC;
                double NewCB;
                double[] TempPointDist = null;
                bool isDuplicate = false;
                TempPointDist = new double[1];
                // Copies distinct values into TempPointDist from index 1; scanning starts at slot
                // 0 and nothing is compared against TempPointDist[0], so the smallest value,
                // usually the slot-0 zero, becomes index 1.
                for (j = 0; j <= OffsetDistance.Length - 1; j++)
                {
                    isDuplicate = false;
                    for (k = 1; k <= TempPointDist.Length - 1; k++)
                    {
                        if (TempPointDist[k] == OffsetDistance[j])
                        {
                            isDuplicate = true;
                            break;
                        }
                    }
                    if (!isDuplicate)
                    {
                        System.Array.Resize(ref TempPointDist, TempPointDist.Length - 1 + 1 + 1);
                        TempPointDist[TempPointDist.Length - 1] = OffsetDistance[j];
                    }
                }
                OffsetDistance = TempPointDist;
                NumOffsetPoints = (short)(OffsetDistance.Length - 1);
                // Segment ends are cumulative: a 500 cantilever, spans of 4000 and 3000 and a 600
                // overhang give 0, 500, 4500, 7500, 8100, with s = 4.
                SegmentEnd[1] = 0;
                s = 0;
                if (OH1 == 1)
                {
                    SegmentEnd[1] = OHLeftmm;
                    s = 1;
                }
                for (j = 1; j <= Parms.SpanSupportModified.SpanCount; j++)
                {
                    s++;
                    SegmentEnd[s] = SegmentEnd[s - 1] + Spans[j - 1];
                }
                if (OH2 == 1)
                {
                    s++;
                    SegmentEnd[s] = SegmentEnd[s - 1] + OHRightmm;
                }
                NumPointCheck = new short[System.Convert.ToInt32(OH1 + OH2) + s + 1];
                for (j = 1; j <= s; j++)
                {
                    NumPointCheck[j] = 0;
                }
                // Counting pass: for every position in a segment the whole regular mesh is walked
                // again, and the count drops for each regular node within tolerance of it, leaving
                // the nodes still to add. The walk also writes regular MemberLength and NodeDist
                // values.
                for (j = 1; j <= s; j++)
                {
                    for (k = 1; k <= NumOffsetPoints; k++)
                    {
                        // A position counts for a segment when it lies after the segment start and
                        // at or before its end; a position of 0 also counts for any segment
                        // starting at 0.
                        if (SegmentEnd[j - 1] < OffsetDistance[k] && SegmentEnd[j] >= OffsetDistance[k] || OffsetDistance[k] == 0 && SegmentEnd[j - 1] == 0)
                        {
                            NumPointCheck[j] = (short)(NumPointCheck[j] + 1);
                            NodeDist[0] = 0;
                            Mem = 0;
                            if (OH1 == 1)
                            {
                                if (OffsetDistance[k] > 0)
                                {
                                    dist = OHLeftmm / OH1MemberCount;
                                    do
                                    {
                                        Mem++;
                                        NodeDist[Mem] = NodeDist[Mem - 1] + dist;
                                        MemberLength[Mem] = dist;
                                        if (System.Math.Abs(NodeDist[Mem] - OffsetDistance[k]) <= 0.01)
                                        {
                                            NumPointCheck[j] = (short)(NumPointCheck[j] - 1);
                                        }
                                    }
                                    while (Mem != OH1MemberCount);
                                }
                                else
                                {
                                    // A position at 0 sits on node 0, so it is discounted once.
                                    dist = OHLeftmm / OH1MemberCount;
                                    NumPointCheck[j] = (short)(NumPointCheck[j] - 1);
                                    do
                                    {
                                        Mem++;
                                        NodeDist[Mem] = NodeDist[Mem - 1] + dist;
                                        MemberLength[Mem] = dist;
                                    }
                                    while (Mem != OH1MemberCount);
                                }
                            }
                            else if (OffsetDistance[k] == 0)
                            {
                                NumPointCheck[j] = (short)(NumPointCheck[j] - 1);
                            }
                            for (SpanNo = 1; SpanNo <= Parms.SpanSupportModified.SpanCount; SpanNo++)
                            {
                                for (m = 1; m <= NoMembersPerSpan[SpanNo]; m++)
                                {
                                    Mem++;
                                    MemberLength[Mem] = ml[SpanNo];
                                    NodeDist[Mem] = NodeDist[Mem - 1] + MemberLength[Mem];
                                    if (System.Math.Abs(NodeDist[Mem] - OffsetDistance[k]) < 0.01)
                                    {
                                        NumPointCheck[j] = (short)(NumPointCheck[j] - 1);
                                    }
                                }
                            }
                            if (OH2 == 1)
                            {
                                // Overhang nodes match a position only when the node distance
                                // rounded to 5 decimals equals it exactly, not within 0.01 as
                                // elsewhere.
                                if (OffsetDistance[k] < Parms.SpanSupportModified.TotalLengthInSpansAndCantilevers)
                                {
                                    dist = OHRightmm / OH2MemberCount;
                                    do
                                    {
                                        Mem++;
                                        MemberLength[Mem] = dist;
                                        NodeDist[Mem] = NodeDist[Mem - 1] + dist;
                                        if (System.Math.Round(NodeDist[Mem], 5) == OffsetDistance[k])
                                        {
                                            NumPointCheck[j] = (short)(NumPointCheck[j] - 1);
                                        }
                                    }
                                    while (Mem != MemberCount);
                                }
                                else
                                {
                                    dist = OHRightmm / OH2MemberCount;
                                    do
                                    {
                                        Mem++;
                                        MemberLength[Mem] = dist;
                                        NodeDist[Mem] = NodeDist[Mem - 1] + dist;
                                        if (System.Math.Round(NodeDist[Mem], 5) == (double)OffsetDistance[k])
                                        {
                                            NumPointCheck[j] = (short)(NumPointCheck[j] - 1);
                                        }
                                    }
                                    while (Mem != MemberCount);
                                }
                            }
                        }
                    }
                }
                // Only positive segment counts add nodes.
                NumNewNodes = 0;
                k = 1;
                for (j = 1; j <= s; j++)
                {
                    if (NumPointCheck[j] > 0)
                    {
                        NumNewNodes += NumPointCheck[j];
                    }
                }
                MemberCount += NumNewNodes;
                NodeCount = MemberCount + 1;
                System.Array.Resize(ref mNodePointPos, NodeCount + 1);
                // Second pass: arrays are reallocated with room beyond MemberCount for every
                // position, and each regular member is split at any position strictly inside it
                // and more than 0.01 from both ends. Since positions are sorted, a later position
                // in the same member is tested against the remaining right-hand piece, so one
                // member can split several times.
                if (NumNewNodes > 0)
                {
                    System.Array.Resize(ref NodeDist, MemberCount + 2 + NumOffsetPoints + 1);
                    MemberLength = new double[MemberCount + 2 + NumOffsetPoints + 1];
                    NodeDist[0] = 0;
                    Mem = 0;
                    if (OH1 == 1)
                    {
                        double numOH = OHLeftmm / OH1MemberCount;
                        // The count grows by the new nodes of segment 1, so the loop stops after
                        // the original cantilever members plus their split pieces.
                        OH1MemberCount += NumPointCheck[1];
                        do
                        {
                            Mem++;
                            MemberLength[Mem] = numOH;
                            NodeDist[Mem] = NodeDist[Mem - 1] + MemberLength[Mem];
                            for (k = 1; k <= NumOffsetPoints; k++)
                            {
                                if (dConv(NodeDist[Mem - 1]) < dConv(OffsetDistance[k]) && dConv(NodeDist[Mem]) > OffsetDistance[k]
                                    && System.Math.Abs(OffsetDistance[k] - NodeDist[Mem - 1]) > 0.01
                                    && System.Math.Abs(OffsetDistance[k] - NodeDist[Mem]) > 0.01)
                                {
                                    // Example: a member from 1000 to 1250 holding a position at
                                    // 1100 becomes members of 100 and 150.
                                    NewAC = OffsetDistance[k] - NodeDist[Mem - 1];
                                    NewCB = MemberLength[Mem] - NewAC;
                                    MemberLength[Mem] = NewAC;
                                    NodeDist[Mem] = NodeDist[Mem - 1] + NewAC;
                                    Mem++;
                                    MemberLength[Mem] = NewCB;
                                    NodeDist[Mem] = NodeDist[Mem - 1] + NewCB;
                                }
                            }
                        }
                        while (Mem < OH1MemberCount);
                    }
                    for (j = 1; j <= Parms.SpanSupportModified.SpanCount; j++)
                    {
                        int NoMInSpan = NoMembersPerSpan[j];
                        for (k = 1; k <= NoMInSpan; k++)
                        {
                            Mem++;
                            MemberLength[Mem] = ml[j];
                            NodeDist[Mem] = NodeDist[Mem - 1] + MemberLength[Mem];
                            for (m = 1; m <= NumOffsetPoints; m++)
                            {
                                if (dConv(NodeDist[Mem - 1]) < OffsetDistance[m] && dConv(NodeDist[Mem]) > OffsetDistance[m]
                                    && System.Math.Abs(OffsetDistance[m] - NodeDist[Mem - 1]) > 0.01
                                    && System.Math.Abs(OffsetDistance[m] - NodeDist[Mem]) > 0.01)
                                {
                                    NewAC = OffsetDistance[m] - NodeDist[Mem - 1];
                                    NewCB = MemberLength[Mem] - NewAC;
                                    MemberLength[Mem] = NewAC;
                                    NodeDist[Mem] = NodeDist[Mem - 1] + NewAC;
                                    Mem++;
                                    MemberLength[Mem] = NewCB;
                                    NodeDist[Mem] = NodeDist[Mem - 1] + NewCB;
                                    // Span splits are recorded so later steps such as
                                    // AddQuarterPoints walk the right number of members per span.
                                    NoMembersPerSpan[j]++;
                                }
                            }
                        }
                    }
                    if (OH2 == 1)
                    {
                        double numOH = OHRightmm / OH2MemberCount;
                        // The right overhang count grows by the new nodes of the last segment, and
                        // its loop stops at MemberCount.
                        OH2MemberCount += NumPointCheck[s];
                        do
                        {
                            Mem++;
                            MemberLength[Mem] = numOH;
                            NodeDist[Mem] = NodeDist[Mem - 1] + MemberLength[Mem];
                            for (k = 1; k <= NumOffsetPoints; k++)
                            {
                                if (dConv(NodeDist[Mem - 1]) < OffsetDistance[k] && dConv(NodeDist[Mem]) > OffsetDistance[k]
                                   && System.Math.Abs(OffsetDistance[k] - NodeDist[Mem - 1]) > 0.01
                                   && System.Math.Abs(OffsetDistance[k] - NodeDist[Mem]) > 0.01)
                                {
                                    NewAC = OffsetDistance[k] - NodeDist[Mem - 1];
                                    NewCB = MemberLength[Mem] - NewAC;
                                    MemberLength[Mem] = NewAC;
                                    NodeDist[Mem] = NodeDist[Mem - 1] + NewAC;
                                    Mem++;
                                    MemberLength[Mem] = NewCB;
                                    NodeDist[Mem] = NodeDist[Mem - 1] + NewCB;
                                }
                            }
                        }
                        while (Mem != MemberCount);
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new calsavikCS_Exception(ex, "Insert_PointHole_Points");
            }

        }
        /// <summary>
        /// Truncates toward zero at four decimals, e.g. 1234.56789 gives 1234.5678 and -1.23456
        /// gives -1.2345; used on member ends before the strict comparisons with positions.
        /// </summary>
        private double dConv(double dVal)
        {
            return (double)(((long)(dVal * 10000)) / 10000.0);
        }
        /// <summary>
        /// Copies the node, member, reaction, per-span and span arrays so the clone can be edited
        /// alone, while Parms and the AllPointLoads list stay shared. All five arrays must be
        /// non-null.
        /// </summary>
        internal calsavikMemberNodes Clone()
        {
            var clone = (calsavikMemberNodes)this.MemberwiseClone();
            clone.Parms = this.Parms;
            clone.NodePointPos = new double[this.NodePointPos.Length];
            System.Array.Copy(this.NodePointPos, clone.NodePointPos, this.NodePointPos.Length);
            clone.MemberLength = new double[this.MemberLength.Length];
            System.Array.Copy(this.MemberLength, clone.MemberLength, this.MemberLength.Length);
            clone.React = new int[this.React.Length];
            System.Array.Copy(this.React, clone.React, this.React.Length);
            clone.NoMembersPerSpan = new int[this.NoMembersPerSpan.Length];
            System.Array.Copy(this.NoMembersPerSpan, clone.NoMembersPerSpan, this.NoMembersPerSpan.Length);
            clone.Spans = new double[this.Spans.Length];
            System.Array.Copy(this.Spans, clone.Spans, this.Spans.Length);

            return clone;
        }
    }
}
