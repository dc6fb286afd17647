/*
 * Holds one design scenario for a member laid over spans and supports, with its loads, holes,
 * product section, spacing, wind, snow and settings, and runs analyses on it. Load and hole
 * methods check a position against TotalLength and, for distributed loads, against earlier loads
 * of the same kind, then add to AllLoads or SpanSupportList. Each analysis method copies the
 * current scenario state into a fresh calsavikMatrixParameters and runs one
 * calsavikRunScenarioAnalysis method. It forwards that runner's screen messages through
 * ScreenMessageEvent and copies outputs such as Results, the load cases and qRoof back onto this
 * object. Because each run reads the state as it stands, loads, holes and cantilever settings have
 * to be in place before the analysis is called. Most methods rethrow errors as
 * calsavikCS_Exception, with their own name added to its trace.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace solsaFen
{
    /// <summary>
    /// Extends calsavikCS_MatrixDesign. The inherited TotalLength, SpanSupportList, AllLoads,
    /// ProductAndSection, TrimmerProductAndSection, Settings and country, region, wind and snow
    /// fields are the state that the methods here read and change.
    /// </summary>
    public class calsavikCS_ScenarioDesign : calsavikCS_MatrixDesign
    {
        /// <summary>
        /// Collated output of the latest run that sets it. It is replaced wholesale by each Analyse
        /// method and by RunPointLoads, and RunPointLoads also reads it for its pass or fail return
        /// value. The deflection-difference runs and PointLoadDynamicForOpenings leave it
        /// unchanged.
        /// </summary>
        public solsaFen.Matrix.calsavikCS_MatrixCollatedScenarioResults Results { get; set; }
        /// <summary>
        /// Copied into the matrix parameters by every run except AnalyseBearer.
        /// </summary>
        public bool CeilingAttached { get; set; }
        /// <summary>
        /// Passed to every run as CALSAVIKOptions_Override.
        /// </summary>
        public bool CALSAVIKOverride { get; set; }
        /// <summary>
        /// Sets DebugOn on every run's parameters. The seven Analyse methods also append that run's
        /// debug elements to mDebugResults when this is true.
        /// </summary>
        public bool CALSAVIKDebug { get; set; }

        /// <summary>
        /// Null until one of the seven Analyse methods has run. Each of them replaces it with the
        /// runner's load cases, while RunPointLoads, the deflection-difference runs and
        /// PointLoadDynamicForOpenings leave it as it was.
        /// </summary>
        private List<solsaFen.Matrix.calsavikLoadCaseBase> mLoadCaseList;
        /// <summary>
        /// Read only by AnalyseRafter, which copies it into RoofPitch before the snow load is set.
        /// Every other run sets the snow load with the RoofPitch that the parameters object starts
        /// with.
        /// </summary>
        public double Pitch { get; set; }

        private int mSpacing;

        /// <summary>
        /// Passed on only by AnalyseRafter and AnalyseRoofBeam.
        /// </summary>
        public bool RafterIntersectsFascia;

        /// <summary>
        /// Read back from MatrixParameters.qRoof after each of the seven Analyse methods. The other
        /// runs leave it unchanged.
        /// </summary>
        private double mqRoof;

        /// <summary>
        /// Given to every calsavikMatrixParameters this class builds. The parameterless constructor
        /// leaves it null, and that null is what those runs then receive.
        /// </summary>
        private calsavikColl_Products mProductCollection;

        /// <summary>
        /// Copied back by the floor joist, hole, bearer, rafter and roof beam runs. AnalyseFascia
        /// and AnalyseRafterTieDown leave it as the previous run set it.
        /// </summary>
        public int ApplicationCategory { get; set; }
        /// <summary>
        /// Read only by RunPointLoads, which copies it element by element, so it must be non-null
        /// before that call. Nothing in this class assigns it, nor EIEQOH1 and EIEQOH2, which
        /// RunPointLoads passes on as EIEQOHA and EIEQOHB.
        /// </summary>
        public double[] EIEQ { get; set; }
        public double EIEQOH1 { get; set; }
        public double EIEQOH2 { get; set; }

        /// <summary>
        /// Passed only by AnalyseFloorJoist, and only when the global calling system is
        /// designITCommercial.
        /// </summary>
        public double CommercialFloorEIX { get; set; }

        /// <summary>
        /// Raised through HandleMessageEvent whenever the runner of the current analysis raises its
        /// own ScreenMessageEvent, with the runner's sender and arguments unchanged.
        /// </summary>
        public event MessageEvent ScreenMessageEvent;


        public delegate void MessageEvent(object sender, ScreenMesageEventArgs e);

        public double qRoof
        {
            get { return mqRoof; }
            set { mqRoof = value; }
        }
        /// <summary>
        /// Sent as Spacing to every run except AnalyseBearer.
        /// </summary>
        public int Spacing {
            get
            {
                return mSpacing;
            }
            set
            {		           
                mSpacing = value;
            }
        }


        public bool FullySupported()
        {
            return SpanSupportList.FullySupported;
        }


        /// <summary>
        /// Returns the list object from the last Analyse run itself, or null if none has run yet.
        /// </summary>
        public List<solsaFen.Matrix.calsavikLoadCaseBase> LoadCases()
        {
            return mLoadCaseList;
        }


        public List<calsavikSpanItem> Spans()
        {
            return SpanSupportList.Spans;
        }


        /// <summary>
        /// Builds a new list on every call by walking SpanSupportList.Items in order and keeping
        /// only the entries marked Support. An empty result means no supports are defined, and
        /// adding to or removing from the returned list does not change SpanSupportList.
        /// </summary>
        public List<calsavikSpanItem> Supports()
        {
            List<calsavikSpanItem> SupportColl = new List<calsavikSpanItem>();
            foreach (calsavikSpanItem item in SpanSupportList.Items)
            {
                if (item.SpanOrSupport == calsavikSpanItem.enumSpanSupport.Support)
                {
                    SupportColl.Add(item);
                }
            }
            return SupportColl;
        }

        public calsavikCantilever CantileverA()
        {
            return SpanSupportList.OHA;
        }
        public calsavikCantilever CantileverB()
        {
            return SpanSupportList.OHB;
        }


        /// <summary>
        /// Sets nothing beyond what the base class does, so the product collection stays null. The
        /// inherited span, load and product state has to be filled in by the caller before any
        /// analysis can read it.
        /// </summary>
        public calsavikCS_ScenarioDesign()
        {

        }

        /// <summary>
        /// Stores the given settings object as it is. base(TheTotalLength) sets the length that
        /// every later load position is tested against.
        /// </summary>
        public calsavikCS_ScenarioDesign(calsavikEnumCountry Country, calsavikCS_Region Region, calsavikColl_Products ProdColl, int TheTotalLength, calsavikCS_ProductAndSection TheProductAndSection, int inSpacing, calsavikCS_WindClass WindClass, calsavikCS_SnowLoad Snow, calsavikCS_Settings inSettings) : base(TheTotalLength)            
        {
            mProductCollection = ProdColl;
            mCountry = Country;
            mRegion = Region;
            ProductAndSection = TheProductAndSection;
            Spacing = inSpacing;
            mSpacing = inSpacing;
            mWindClass = WindClass;
            mSnowLoad = Snow;
            Settings = inSettings;
        }

        /// <summary>
        /// Works like the full constructor, except that it builds a default calsavikCS_Settings
        /// from the country and region.
        /// </summary>
        public calsavikCS_ScenarioDesign(calsavikEnumCountry Country, calsavikCS_Region Region, calsavikColl_Products ProdColl, int TheTotalLength, calsavikCS_ProductAndSection TheProductAndSection, int inSpacing, calsavikCS_WindClass WindClass, calsavikCS_SnowLoad Snow) : base(TheTotalLength)
        {
            mProductCollection = ProdColl;
            mCountry = Country;
            mRegion = Region;
            ProductAndSection = TheProductAndSection;
            Spacing = inSpacing;
            mSpacing = inSpacing;
            mWindClass = WindClass;
            mSnowLoad = Snow;
            Settings = new calsavikCS_Settings(Country, Region);            
        }

        /// <summary>
        /// MemberwiseClone gives a shallow copy. AllLoads, SpanSupportList, ProductAndSection and,
        /// when present, TrimmerProductAndSection are then replaced by the results of their Clone
        /// methods, so the copy works on those cloned collections rather than on this instance's.
        /// Other reference fields, such as mDebugResults, mLoadCaseList and the product collection,
        /// stay shared, and the copy starts with the same ScreenMessageEvent handlers.
        /// </summary>
        public calsavikCS_ScenarioDesign CloneWithoutResults()
        {
            calsavikCS_ScenarioDesign Rslt = (calsavikCS_ScenarioDesign)this.MemberwiseClone();
            Rslt.AllLoads = AllLoads.Clone();
            Rslt.SpanSupportList = SpanSupportList.Clone();
            Rslt.ProductAndSection = ProductAndSection.Clone();

            if (TrimmerProductAndSection != null)
            {
                Rslt.TrimmerProductAndSection = TrimmerProductAndSection.Clone();
            }

            // WindClass, Region, SnowLoad and Settings are set to the same references this
            // instance holds, so those objects stay shared between the copy and the original.
            Rslt.WindClass = this.WindClass;
            Rslt.Region = this.mRegion;
            Rslt.SnowLoad = this.SnowLoad;
            Rslt.Settings = Settings;
            return Rslt;
        }

        /// <summary>
        /// Adds a distributed dead load after two checks: the range against the member length, then
        /// the range against each existing dead load. Only dead loads take part in the overlap
        /// check, so loads of other kinds may cover the same range. If either check throws, nothing
        /// is added.
        /// </summary>
        public void AddDeadLoad(int StartPosition, int Length, int DeadLoad)
        {
            try
            {
                // The value TestStartAndLength returns replaces the requested Length, so the
                // overlap checks and the stored load both use that returned length.
                Length = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, StartPosition, Length);
                foreach (solsaFen.calsavikLoads.calsavikDeadLoadUDL MyDeadLoadUDL in AllLoads.DeadLoadUDLColl)
                {
                    TestOverlap(StartPosition, Length, MyDeadLoadUDL.Position);
                }
                AllLoads.AddDeadLoadUDL(StartPosition, Length, DeadLoad);
            }
            catch (calsavikCS_Exception e)
            {
                // Rethrows the same calsavikCS_Exception with this method's name added to its
                // trace. Any other exception is wrapped in a new calsavikCS_Exception carrying the
                // method name, so callers of these wrapped methods only ever see
                // calsavikCS_Exception.
                throw e.AddTrace("AddDeadLoad");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddDeadLoad");
            }
        }
        /// <summary>
        /// Checks the range the same way as AddDeadLoad, with the overlap test limited to existing
        /// live loads.
        /// </summary>
        public void AddLiveLoad(int StartPosition, int Length, solsaFen.Parameters.calsavikCS_LiveLoad LiveLoad)
        {
            try
            {
                Length = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, StartPosition, Length);
                foreach (solsaFen.calsavikLoads.calsavikLiveLoadUDL MyLiveLoadUDL in AllLoads.LiveLoadUDLColl)
                {
                    TestOverlap(StartPosition, Length, MyLiveLoadUDL.Position);
                }
                // The stored live load is the entry from this country's live load list, indexed by
                // the argument's UDL and PointLoad, not the argument itself. Any other values set
                // on LiveLoad therefore never reach AllLoads.
                var Punit = designITLists.VARIOUSLISTS.GetLiveLoadList(mCountry);
                solsaFen.Parameters.calsavikCS_LiveLoad MYLiveLoad = Punit[LiveLoad.UDL, LiveLoad.PointLoad];
                AllLoads.AddLiveLoadUDL(StartPosition, Length, MYLiveLoad);
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddLiveLoad");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddLiveLoad");
            }
        }
        /// <summary>
        /// Checks the range the same way as AddDeadLoad, with the overlap test limited to existing
        /// FLW loads.
        /// </summary>
        public void AddFLW(int StartPosition, int Length, double FLWValue)
        {
            try
            {
                Length = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, StartPosition, Length);
                foreach (solsaFen.calsavikLoads.calsavikFLWLoadUDL MyFLWLoadUDL in AllLoads.FLWLoadUDLColl)
                {
                    TestOverlap(StartPosition, Length, MyFLWLoadUDL.Position);
                }
                AllLoads.AddFLWLoadUDL(StartPosition, Length, FLWValue);
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddFLW");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddFLW");
            }
        }
        /// <summary>
        /// Checks the range the same way as AddDeadLoad, with the overlap test limited to existing
        /// RLW loads.
        /// </summary>
        public void AddRLW(int StartPosition, int Length, double RLWValue)
        {
            try
            {
                Length = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, StartPosition, Length);
                foreach (solsaFen.calsavikLoads.calsavikRLWLoadUDL MyRLWLoadUDL in AllLoads.RLWLoadUDLColl)
                {
                    TestOverlap(StartPosition, Length, MyRLWLoadUDL.Position);
                }
                AllLoads.AddRLWLoadUDL(StartPosition, Length, RLWValue);
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddRLW");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddRLW");
            }
        }
        /// <summary>
        /// Checks the range the same way as AddDeadLoad, with the overlap test limited to existing
        /// wall loads.
        /// </summary>
        public void AddWallLoad(int StartPosition, int Length, solsaFen.Parameters.calsavikCS_WallParameters TheWall)
        {
            try
            {
                Length = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, StartPosition, Length);
                foreach (solsaFen.calsavikLoads.calsavikWallLoadUDL MyWallLoadUDL in AllLoads.WallLoadUDLColl)
                {
                    TestOverlap(StartPosition, Length, MyWallLoadUDL.Position);
                }
                AllLoads.AddWallLoadUDL(StartPosition, Length, TheWall);
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddWallLoad");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddWallLoad");
            }
        }
        /// <summary>
        /// Checks the range the same way as AddDeadLoad, with the overlap test limited to existing
        /// roof mass loads.
        /// </summary>
        public void AddRoofMass(int StartPosition, int Length, double RMValue)
        {
            try
            {
                Length = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, StartPosition, Length);
                foreach (solsaFen.calsavikLoads.calsavikRMLoadUDL MyRMLoadUDL in AllLoads.RMLoadUDLColl)
                {
                    TestOverlap(StartPosition, Length, MyRMLoadUDL.Position);
                }
                AllLoads.AddRMLoadUDL(StartPosition, Length, RMValue);
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddRoofMass");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddRoofMass");
            }
        }
        /// <summary>
        /// Adds three loads one after another, and each call checks only against loads of its own
        /// kind. If the roof mass or the wall load is rejected, the loads already added by the
        /// earlier calls stay in AllLoads. RMValue is widened from int to double for AddRoofMass,
        /// and an exception from an inner call already carries that call's name before this method
        /// adds its own.
        /// </summary>
        public void AddRoofLoadFromParallelWall(int StartPosition, int Length, double RLWValue, solsaFen.Parameters.calsavikCS_WallParameters TheWall, int RMValue)
        {
            try
            {
                this.AddRLW(StartPosition, Length, RLWValue);
                this.AddRoofMass(StartPosition, Length, RMValue);
                this.AddWallLoad(StartPosition, Length, TheWall);
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddRoofLoadFromParallelWall");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddRoofLoadFromParallelWall");
            }
        }

        /// <summary>
        /// Keeps a point load at least 45 away from either end of the member, but only at an end
        /// whose cantilever is itself at least 45 long. For example, with cantilever A at 300,
        /// position 10 becomes 45; with cantilever A at 30, position 10 stays 10. The early return
        /// means a position moved at end A is never then checked against end B.
        /// </summary>
        public void AlterPointLoadsOnCantileverEnds(ref int Position)
        {
            if (Position < 45 && SpanSupportList.CantileverALength >= 45)
            {
                Position = 45;
                return;
            }
            // For example, with TotalLengthSpansAndSupports 5000 and cantilever B at 600, position
            // 4990 becomes 4955, and position 4950 stays 4950.
            if (Position > SpanSupportList.TotalLengthSpansAndSupports - 45 && SpanSupportList.CantileverBLength >= 45)
            {
                Position = SpanSupportList.TotalLengthSpansAndSupports - 45;
            }
        }
        /// <summary>
        /// Builds a wall point load from roof load width, roof mass and wall data, and stores
        /// LoadWidth as the load's FLW. Point loads skip TestOverlap, so several can share one
        /// position. The new load is returned so the caller can adjust it after it is already in
        /// PointLoadWallColl.
        /// </summary>
        public solsaFen.calsavikLoads.calsavikPointLoad_Wall AddRoofLoadFromPerpendicularWalls(string WallTitle, int StartPosition, double RLW, int RM, double LoadWidth, solsaFen.Parameters.calsavikCS_WallParameters TheWall)
        {
            try
            {
                AlterPointLoadsOnCantileverEnds(ref StartPosition);
                // Calling TestStartAndLength with length 0 checks only that the position lies
                // within the member. It runs after the cantilever adjustment, so the adjusted
                // position is the one that gets tested.
                int Length1 = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, StartPosition, 0);
                calsavikCS_Position Position = new calsavikCS_Position(StartPosition, 0);

                solsaFen.calsavikLoads.calsavikPointLoad_Wall MyPL = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();
                MyPL.Text = WallTitle;

                MyPL.RLW = RLW;
                MyPL.RoofMass = RM;
                MyPL.Position = Position;
                MyPL.FLW = LoadWidth;
                MyPL.TheWall = TheWall;


                AllLoads.PointLoadWallColl.Add(MyPL);

                return MyPL;
            }           
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddRoofLoadFromPerpendicularWalls");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddRoofLoadFromPerpendicularWalls");
            }
        }
        /// <summary>
        /// Adds the same load with an empty title.
        /// </summary>
        public solsaFen.calsavikLoads.calsavikPointLoad_Wall AddRoofLoadFromPerpendicularWalls(int StartPosition, double RLW, int RM, double LoadWidth, solsaFen.Parameters.calsavikCS_WallParameters TheWall)
        {
            return AddRoofLoadFromPerpendicularWalls("", StartPosition, RLW, RM, LoadWidth, TheWall);
        }

        /// <summary>
        /// Builds a wall point load from one value set through SetPointLoad, with no wall, mass or
        /// load widths. The cantilever-end adjustment and range check match the other overloads.
        /// </summary>
        public solsaFen.calsavikLoads.calsavikPointLoad_Wall AddRoofLoadFromPerpendicularWalls(int StartPosition, double LoadValue)
        {
            try
            {
                AlterPointLoadsOnCantileverEnds(ref StartPosition);
                int Length1 = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, StartPosition, 0);
                calsavikCS_Position Position = new calsavikCS_Position(StartPosition, 0);

                solsaFen.calsavikLoads.calsavikPointLoad_Wall MyPL = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();
                MyPL.SetPointLoad = LoadValue;
                MyPL.Position = Position;
                AllLoads.PointLoadWallColl.Add(MyPL);
                return MyPL;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddRoofLoadFromPerpendicularWalls");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddRoofLoadFromPerpendicularWalls");
            }
        }
        /// <summary>
        /// Unlike the roof and wall concentrated versions, this method does not move the position
        /// off the cantilever ends before the zero-length range check. The upper floor live load is
        /// stored as the object passed in.
        /// </summary>
        public solsaFen.calsavikLoads.calsavikPointLoad_Wall AddFloorLoadFromPerpendicularWalls(string WallTitle, int StartPosition, int FloorMass, double FLW, solsaFen.Parameters.calsavikCS_LiveLoad LiveLoad, solsaFen.Parameters.calsavikCS_WallParameters TheWall)
        {
            try
            {
                int Length1 = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, StartPosition, 0);
                calsavikCS_Position Position = new calsavikCS_Position(StartPosition, 0);

                solsaFen.calsavikLoads.calsavikPointLoad_Wall MyPL = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();
                MyPL.Text = WallTitle;

                MyPL.FloorMass = FloorMass;
                MyPL.FLW = FLW;
                MyPL.UpperFloorLiveLoad = LiveLoad;
                MyPL.Position = Position;
                MyPL.TheWall = TheWall;
                AllLoads.PointLoadWallColl.Add(MyPL);
                return MyPL;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddFloorLoadFromPerpendicularWalls");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddFloorLoadFromPerpendicularWalls");
            }
        }
        /// <summary>
        /// Adds the same load with an empty title.
        /// </summary>
        public solsaFen.calsavikLoads.calsavikPointLoad_Wall AddFloorLoadFromPerpendicularWalls(int StartPosition, int FloorMass, double FLW, solsaFen.Parameters.calsavikCS_LiveLoad LiveLoad, solsaFen.Parameters.calsavikCS_WallParameters TheWall)
        {
            return AddFloorLoadFromPerpendicularWalls("", StartPosition, FloorMass, FLW, LiveLoad, TheWall);
        }
        /// <summary>
        /// Adds to PointLoadFloorConcentratedColl without moving the position off the cantilever
        /// ends and without returning the new load.
        /// </summary>
        public void AddFloorConcentratedLoad(int Position, double FloorArea, int FloorMass, solsaFen.Parameters.calsavikCS_LiveLoad liveload, string label)
        {
            try
            {
                int Length1 = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, Position, 0);
                solsaFen.calsavikLoads.calsavikPointLoad_FloorConcentrated MyPL = new solsaFen.calsavikLoads.calsavikPointLoad_FloorConcentrated();
                MyPL.Text = label;
                MyPL.Position = new calsavikCS_Position(Position, 0);
                MyPL.Area = FloorArea;
                MyPL.FloorMass = FloorMass; ;
                MyPL.LiveLoad = liveload;
                AllLoads.PointLoadFloorConcentratedColl.Add(MyPL);
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddFloorConcentratedLoad");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddFloorConcentratedLoad");
            }
        }
        /// <summary>
        /// Puts roof and floor contributions into one wall point load, after moving the position
        /// off the cantilever ends. RoofMass is a double here, while the perpendicular-wall methods
        /// take it as an int.
        /// </summary>
        public solsaFen.calsavikLoads.calsavikPointLoad_Wall AddWallConcentratedLoad(int Position, double RLW, double FLW, int FloorMass, double RoofMass, solsaFen.Parameters.calsavikCS_LiveLoad UpperFloorLiveLoad, solsaFen.Parameters.calsavikCS_WallParameters TheWall)
        {
            try
            {
                AlterPointLoadsOnCantileverEnds(ref Position);
                int Length1 = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, Position, 0);

                solsaFen.calsavikLoads.calsavikPointLoad_Wall MyPL = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();
                MyPL.Position = new calsavikCS_Position(Position, 0);
                MyPL.FloorMass = FloorMass;
                MyPL.UpperFloorLiveLoad = UpperFloorLiveLoad;
                MyPL.RoofMass = RoofMass;
                MyPL.RLW = RLW;
                MyPL.FLW = FLW;
                MyPL.TheWall = TheWall;
                AllLoads.PointLoadWallColl.Add(MyPL);
                return MyPL;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("SourceNameRequired");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "SourceNameRequired");
            }
        }
        /// <summary>
        /// Adds to PointLoadRoofConcentratedColl with only the zero-length range check. The
        /// position is not moved off the cantilever ends.
        /// </summary>
        public void AddRoofConcentratedLoad(int Position, double RoofArea, int RoofMass, string label)
        {
            try
            {
                int Length1 = calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, Position, 0);
                solsaFen.calsavikLoads.calsavikPointLoad_RoofConcentrated MyPL = new solsaFen.calsavikLoads.calsavikPointLoad_RoofConcentrated();
                MyPL.Text = label;
                MyPL.Position = new calsavikCS_Position(Position, 0);
                MyPL.Area = RoofArea;
                MyPL.RoofMass = RoofMass; ;
                AllLoads.PointLoadRoofConcentratedColl.Add(MyPL);
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AddRoofConcentratedLoad");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AddRoofConcentratedLoad");
            }
        }


        /// <summary>
        /// Adds a hole to SpanSupportList.Member_Holes with no range check against TotalLength in
        /// this method. This overload supplies no width.
        /// </summary>
        public void AddHole(calsavikEnumHoleShape HoleShape, int HoleCentreOffset, int HeightDiameter)
        {
            SpanSupportList.Member_Holes.Add(new calsavikMemberHole(HoleCentreOffset, HoleShape, HeightDiameter));
        }

        /// <summary>
        /// Width is passed after HeightDiameter to the calsavikMemberHole constructor, which is the
        /// reverse of this method's parameter order.
        /// </summary>
        public void AddHole(calsavikEnumHoleShape HoleShape, int HoleCentreOffset, int Width, int HeightDiameter)
        {
            SpanSupportList.Member_Holes.Add(new calsavikMemberHole(HoleCentreOffset, HoleShape, HeightDiameter, Width));
        }

        /// <summary>
        /// Every analysis also calls a different SetSnowLoad overload on AllLoads, using mSnowLoad
        /// and that run's roof pitch.
        /// </summary>
        public void SetSnowLoad(double RoofPitch, int Altitude, string Zone)
        {
            try
            {
                AllLoads.SetSnowLoad(mCountry, RoofPitch, Zone, Altitude);
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("SetSnowLoad");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "SetSnowLoad");
            }
        }

        /// <summary>
        /// TestForCantilever and TestCantileverOutrigger both run before anything is changed, so a
        /// rejected request keeps the existing outrigger. On success, a new outrigger holding the
        /// product and section that TestCantileverOutrigger returned replaces any earlier one.
        /// </summary>
        public void SetCantileverAOutrigger(calsavikColl_Products ProdColl, int NumSections, string ORProduct, int ORD, int ORB)
        {
            try
            {
                TestForCantilever(true);
                calsavikCS_ProductAndSection CSOR;
                TestCantileverOutrigger(ProdColl, NumSections, ORProduct, ORD, ORB, out CSOR);
                SpanSupportList.OHA.Outrigger = new calsavikOutrigger();
                SpanSupportList.OHA.Outrigger.ProdSect = CSOR;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("SetCantileverAOutrigger");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "SetCantileverAOutrigger");
            }
        }

        /// <summary>
        /// Works like the A version, but checks and sets cantilever B.
        /// </summary>
        public void SetCantileverBOutrigger(calsavikColl_Products ProdColl, int NumSections, string ORProduct, int ORD, int ORB)
        {
            try
            {
                TestForCantilever(false);
                calsavikCS_ProductAndSection CSOR;
                TestCantileverOutrigger(ProdColl, NumSections, ORProduct, ORD, ORB, out CSOR);
                SpanSupportList.OHB.Outrigger = new calsavikOutrigger();
                SpanSupportList.OHB.Outrigger.ProdSect = CSOR;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("SetCantileverBOutrigger");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "SetCantileverBOutrigger");
            }
        }
        /// <summary>
        /// Sets the outrigger directly, with none of the checks made by the product-based overload;
        /// null is stored as given.
        /// </summary>
        public void SetCantileverAOutrigger(calsavikOutrigger OHOR)
        {
            SpanSupportList.OHA.Outrigger = OHOR;
        }

        public void SetCantileverBOutrigger(calsavikOutrigger OHOR)
        {
            SpanSupportList.OHB.Outrigger = OHOR;
        }

        /// <summary>
        /// The set methods map these values to cantilever ReinforcementCounter values 0, 1 and 2.
        /// </summary>
        public enum ePlyWoodReinforcement
        {
            None,
            OneSide,
            BothSides
        }

        /// <summary>
        /// After TestForCantilever, this method also throws when SpanSupportList is null or
        /// cantilever A has zero length. Only calsavikCS_Exception is caught and traced, so other
        /// exceptions pass out unwrapped. A value outside the three named members leaves the
        /// counter unchanged.
        /// </summary>
        public void SetCantileverAPlywoodReinforcement(ePlyWoodReinforcement ReinforcementChoice)
        {
            try
            {
                TestForCantilever(true);
                if (SpanSupportList == null)
                {
                    throw new calsavikCS_Exception("Span and support information is missing", "SourceNameRequired");
                }
                if (SpanSupportList.CantileverALength == 0)
                {
                    throw new calsavikCS_Exception("There is no cantilever A", "SourceNameRequired");
                }

                if (ReinforcementChoice == ePlyWoodReinforcement.None)
                {
                    SpanSupportList.OHA.ReinforcementCounter = 0;
                }
                else if (ReinforcementChoice == ePlyWoodReinforcement.OneSide)
                {
                    SpanSupportList.OHA.ReinforcementCounter = 1;
                }
                else if (ReinforcementChoice == ePlyWoodReinforcement.BothSides)
                {
                    SpanSupportList.OHA.ReinforcementCounter = 2;
                }
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("SourceNameRequired");
            }
        }

        /// <summary>
        /// Works like the A version, but its only precondition is the TestForCantilever check.
        /// </summary>
        public void SetCantileverBPlywoodReinforcement(ePlyWoodReinforcement ReinforcementChoice)
        {
            try
            {
                TestForCantilever(false);

                if (ReinforcementChoice == ePlyWoodReinforcement.None)
                {
                    SpanSupportList.OHB.ReinforcementCounter = 0;
                }
                else if (ReinforcementChoice == ePlyWoodReinforcement.OneSide)
                {
                    SpanSupportList.OHB.ReinforcementCounter = 1;
                }
                else if (ReinforcementChoice == ePlyWoodReinforcement.BothSides)
                {
                    SpanSupportList.OHB.ReinforcementCounter = 2;
                }
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("SourceNameRequired");
            }
        }

        /// <summary>
        /// With fewer than two supports, the method returns false and explains why in Message,
        /// rather than throwing. Otherwise it fills the parameters from the scenario, runs the
        /// analysis, copies back Results, load cases, qRoof and ApplicationCategory, and returns
        /// true with an empty Message. Failures inside the run come out as exceptions, not as
        /// false.
        /// </summary>
        public bool AnalyseFloorJoist(ref string Message)
        {
            try
            {
                if (SpanSupportList.SupportCount <= 1)
                {
                    Message = "There must be at least two supports";
                    return false;
                }

                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection,mCountry, mRegion, Settings);
                // The commercial flag comes from the global calling system rather than from this
                // scenario, and CommercialFloorEIX is passed only when that flag is set.
                MatrixParameters.ForCommercialFloor = designITLists.CallingSystem == calsavikEnumSystem.designITCommercial;
                if (MatrixParameters.ForCommercialFloor)
                {
                    MatrixParameters.CommercialFloorEIX = CommercialFloorEIX;
                }
                MatrixParameters.TrimmerProductAndSection = this.TrimmerProductAndSection;
                MatrixParameters.SpanSupport = SpanSupportList;

                // AllLoads is set on the parameters before SetSnowLoad is called through it.
                // RoofPitch has not been set in this run, so the snow load uses the parameters'
                // initial pitch.
                MatrixParameters.AllLoads = AllLoads;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                // The wind class is looked up again by Id in the list for this country and region,
                // so the run uses that list's entry rather than the stored mWindClass object.
                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);

                MatrixParameters.Spacing = mSpacing;
                MatrixParameters.CeilingAttached = CeilingAttached;

                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;
                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;
                MatrixParameters.Settings = Settings;
                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                // A new runner is made on each call, and subscribing HandleMessageEvent lets its
                // messages reach this object's ScreenMessageEvent while the run is in progress.
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.FloorJoist(MatrixParameters);

                Results = RunMatrixAnalysis.CollatedMatrixResults;
                mLoadCaseList = RunMatrixAnalysis.LoadCases;

                qRoof = MatrixParameters.qRoof;
                ApplicationCategory = MatrixParameters.ApplicationCategory;

                Message = "";

                // A blank line element goes in first as a separator, followed by the run's debug
                // elements. Nothing in this class clears mDebugResults, so each debug run adds to
                // what earlier runs left.
                if (CALSAVIKDebug)
                {
                    mDebugResults.Add(new solsaFen.Members.calsavikCS_DCElementLine()); 
                    mDebugResults.AddRange(MatrixParameters.DebugResults.DCElements());
                }
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AnalyseFloorJoist");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AnalyseFloorJoist");
            }
        }

        /// <summary>
        /// The null-conditional call does nothing when no handler is subscribed.
        /// </summary>
        private void HandleMessageEvent(object sender,ScreenMesageEventArgs e)
        {
            ScreenMessageEvent?.Invoke(sender, e);
        }
            /// <summary>
            /// Follows the same flow as AnalyseFloorJoist, but runs HoleMatrix, which gets
            /// HoleFailNo by reference for the caller. Neither the commercial floor flag nor
            /// CommercialFloorEIX is passed here.
            /// </summary>
            public bool AnalyseFloorJoistHole(ref int[] HoleFailNo, ref string Message)
        {
            try
            {
                if (SpanSupportList.SupportCount <= 1)
                {
                    Message = "There must be at least two supports";
                    return false;
                }

                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection, mCountry, mRegion, Settings);
                MatrixParameters.SpanSupport = SpanSupportList;

                MatrixParameters.AllLoads = AllLoads;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);

                MatrixParameters.Spacing = mSpacing;
                MatrixParameters.CeilingAttached = CeilingAttached;

                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;

                MatrixParameters.Settings = Settings;

                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;

                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.HoleMatrix(MatrixParameters, ref HoleFailNo);
                Results = RunMatrixAnalysis.CollatedMatrixResults;

                mLoadCaseList = RunMatrixAnalysis.LoadCases;
                qRoof = MatrixParameters.qRoof;
                ApplicationCategory = MatrixParameters.ApplicationCategory;

                Message = "";

                if (CALSAVIKDebug)
                {
                    mDebugResults.Add(new solsaFen.Members.calsavikCS_DCElementLine()); 
                    mDebugResults.AddRange(MatrixParameters.DebugResults.DCElements());

                }
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AnalyseFloorJoistHole");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AnalyseFloorJoistHole");
            }
        }
        /// <summary>
        /// DeflectionType is passed straight to the runner. Spacing and CeilingAttached are not set
        /// on the parameters for this run, so the runner sees their initial values.
        /// </summary>
        public bool AnalyseBearer(calsavikEnumUseAs DeflectionType, ref string Message)
        {
            try
            {
                if (SpanSupportList.SupportCount <= 1)
                {
                    Message = "There must be at least two supports";
                    return false;
                }

                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection,mCountry, mRegion, Settings);
                MatrixParameters.ForCommercialFloor = designITLists.CallingSystem == calsavikEnumSystem.designITCommercial;
                MatrixParameters.SpanSupport = SpanSupportList;

                MatrixParameters.AllLoads = AllLoads;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);
                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;
                MatrixParameters.Settings = Settings;
                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;

                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.Bearer(MatrixParameters, DeflectionType);

                qRoof = MatrixParameters.qRoof;
                Results = RunMatrixAnalysis.CollatedMatrixResults;
                mLoadCaseList = RunMatrixAnalysis.LoadCases;
                ApplicationCategory = MatrixParameters.ApplicationCategory;

                if (CALSAVIKDebug)
                {
                    mDebugResults.Add(new solsaFen.Members.calsavikCS_DCElementLine()); 
                    mDebugResults.AddRange(MatrixParameters.DebugResults.DCElements());
                }
                Message = "";
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AnalyseBearer");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AnalyseBearer");
            }
        }


        /// <summary>
        /// The only run that sets RoofPitch. It also passes RafterIntersectsFascia and copies the
        /// same outputs back as AnalyseFloorJoist.
        /// </summary>
        public bool AnalyseRafter(ref string Message)
        {
            try
            {
                if (SpanSupportList.SupportCount <= 1)
                {
                    Message = "There must be at least two supports";
                    return false;
                }

                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection, mCountry, mRegion, Settings);
                MatrixParameters.TrimmerProductAndSection = this.TrimmerProductAndSection;
                MatrixParameters.SpanSupport = SpanSupportList;
                MatrixParameters.AllLoads = AllLoads;
                // RoofPitch is set before SetSnowLoad so that the snow load uses this scenario's
                // Pitch. Swapping these two lines would make the snow load use the parameters'
                // initial pitch instead.
                MatrixParameters.RoofPitch = Pitch;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);

                MatrixParameters.Spacing = mSpacing;
                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;

                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;
                MatrixParameters.CeilingAttached = CeilingAttached;
                MatrixParameters.Settings = Settings;
                MatrixParameters.RafterIntersectsFascia = RafterIntersectsFascia;

                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.Rafter(MatrixParameters);

                Results = RunMatrixAnalysis.CollatedMatrixResults;
                mLoadCaseList = RunMatrixAnalysis.LoadCases;
                qRoof = MatrixParameters.qRoof;
                ApplicationCategory = MatrixParameters.ApplicationCategory;

                if (CALSAVIKDebug)
                {
                    mDebugResults.Add(new solsaFen.Members.calsavikCS_DCElementLine()); 
                    mDebugResults.AddRange(MatrixParameters.DebugResults.DCElements());
                }
                Message = "";
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AnalyseRafter");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AnalyseRafter");
            }
        }



        /// <summary>
        /// Uses the same inputs as AnalyseRafter except RoofPitch, which is still at the
        /// parameters' initial value when the snow load is set.
        /// </summary>
        public bool AnalyseRoofBeam(ref string Message)
        {
            try
            {
                if (SpanSupportList.SupportCount <= 1)
                {
                    Message = "There must be at least two supports";
                    return false;
                }

                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection, mCountry, mRegion, Settings);
                MatrixParameters.SpanSupport = SpanSupportList;

                MatrixParameters.AllLoads = AllLoads;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);

                MatrixParameters.Spacing = mSpacing;
                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;

                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;
                MatrixParameters.CeilingAttached = CeilingAttached;
                MatrixParameters.Settings = Settings;
                MatrixParameters.RafterIntersectsFascia = RafterIntersectsFascia;
                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.RoofBeam(MatrixParameters);

                Results = RunMatrixAnalysis.CollatedMatrixResults;
                mLoadCaseList = RunMatrixAnalysis.LoadCases;
                qRoof = MatrixParameters.qRoof;
                ApplicationCategory = MatrixParameters.ApplicationCategory;

                if (CALSAVIKDebug)
                {
                    mDebugResults.Add(new solsaFen.Members.calsavikCS_DCElementLine()); 
                    mDebugResults.AddRange(MatrixParameters.DebugResults.DCElements());
                }
                Message = "";
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AnalyseRoofBeam");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AnalyseRoofBeam");
            }
        }
        /// <summary>
        /// Updates Results, the load cases and qRoof, but leaves ApplicationCategory as the
        /// previous run set it.
        /// </summary>
        public bool AnalyseFascia(ref string Message)
        {
            try
            {
                if (SpanSupportList.SupportCount <= 1)
                {
                    Message = "There must be at least two supports";
                    return false;
                }

                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection, mCountry, mRegion, Settings);
                MatrixParameters.SpanSupport = SpanSupportList;

                MatrixParameters.AllLoads = AllLoads;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);

                MatrixParameters.Spacing = mSpacing;
                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;
                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;
                MatrixParameters.CeilingAttached = CeilingAttached;
                MatrixParameters.Settings = Settings;

                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.FasciaDesign(MatrixParameters);

                mLoadCaseList = RunMatrixAnalysis.LoadCases;
                qRoof = MatrixParameters.qRoof;
                Results = RunMatrixAnalysis.CollatedMatrixResults;

                Message = "";

                if (CALSAVIKDebug)
                {
                    mDebugResults.Add(new solsaFen.Members.calsavikCS_DCElementLine()); 
                    mDebugResults.AddRange(MatrixParameters.DebugResults.DCElements());
                }
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AnalyseFascia");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AnalyseFascia");
            }
        }



        /// <summary>
        /// Runs only the runner's RafterTieDownOnly step. Like AnalyseFascia, it updates Results,
        /// the load cases and qRoof, but not ApplicationCategory.
        /// </summary>
        public bool AnalyseRafterTieDown(ref string Message)
        {
            try
            {
                if (SpanSupportList.SupportCount <= 1)
                {
                    Message = "There must be at least two supports";
                    return false;
                }

                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection,mCountry, mRegion,Settings);
                MatrixParameters.SpanSupport = SpanSupportList;

                MatrixParameters.AllLoads = AllLoads;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);

                MatrixParameters.Spacing = mSpacing;
                MatrixParameters.CeilingAttached = CeilingAttached;

                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;

                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;
                MatrixParameters.Settings = Settings;

                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.RafterTieDownOnly(MatrixParameters);

                mLoadCaseList = RunMatrixAnalysis.LoadCases;
                qRoof = MatrixParameters.qRoof;
                Results = RunMatrixAnalysis.CollatedMatrixResults;

                Message = "";

                if (CALSAVIKDebug)
                {
                    mDebugResults.Add(new solsaFen.Members.calsavikCS_DCElementLine()); 
                    mDebugResults.AddRange(MatrixParameters.DebugResults.DCElements());
                }
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("AnalyseRafterTieDown");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AnalyseRafterTieDown");
            }
        }


        /// <summary>
        /// Unlike the Analyse methods, this one has no support-count check. It returns
        /// Results.Passed() rather than a fixed true, and leaves the load cases, qRoof and
        /// ApplicationCategory unchanged. maxDDPerSpan is passed by reference, so the runner's
        /// changes reach the caller.
        /// </summary>
        public bool RunPointLoads(ref solsaFen.Matrix.calsavikCS_MaxDDPerSpan maxDDPerSpan)
        {
            try
            {
                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection,mCountry, mRegion,Settings);
                // EIEQ is copied into a new array, so the runner cannot change this object's EIEQ
                // through the parameters. If EIEQ is null, reading its Length throws, and the
                // error comes out wrapped in a calsavikCS_Exception.
                MatrixParameters.EIEQ = new double[this.EIEQ.Length];
                Array.Copy(this.EIEQ, MatrixParameters.EIEQ, this.EIEQ.Length);

                MatrixParameters.EIEQOHA = EIEQOH1;
                MatrixParameters.EIEQOHB = EIEQOH2;

                MatrixParameters.SpanSupport = SpanSupportList;

                MatrixParameters.AllLoads = AllLoads;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);

                MatrixParameters.Spacing = mSpacing;
                MatrixParameters.CeilingAttached = CeilingAttached;

                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;

                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;
                MatrixParameters.Settings = Settings;

                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.RunPointLoadCases(MatrixParameters, ref maxDDPerSpan);

                this.Results = RunMatrixAnalysis.CollatedMatrixResults;                
                // After the run, AllLoads takes updated values from the parameters'
                // AllLoadsMinusSupports, so the scenario's loads change as a side effect of this
                // call.
                AllLoads.UpdateValuesFromMatrix(MatrixParameters.AllLoadsMinusSupports);

                return Results.Passed();
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("PointLoadDynamicForOpenings");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "PointLoadDynamicForOpenings");
            }
        }


        /// <summary>
        /// Output comes only through AdjacentMaxDD_rLW. Results, the load cases and qRoof are
        /// untouched, there is no support-count check, and the method returns true whenever nothing
        /// is thrown.
        /// </summary>
        public bool PointLoad_DeflDiff_WithRLW(ref solsaFen.Matrix.calsavikCS_MaxDDPerSpan AdjacentMaxDD_rLW)
        {
            try
            {

                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection, mCountry, mRegion, Settings);
                
                MatrixParameters.SpanSupport = SpanSupportList;
                MatrixParameters.AllLoads = AllLoads;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);
             
                MatrixParameters.Spacing = mSpacing;
                MatrixParameters.CeilingAttached = CeilingAttached;

                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;

                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;
                MatrixParameters.Settings = Settings;
                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.PointLoad_DeflDiff_WithRLW(MatrixParameters,ref AdjacentMaxDD_rLW);

                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("PointLoadDynamicForOpenings");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "PointLoadDynamicForOpenings");
            }
        }
        /// <summary>
        /// Works like PointLoad_DeflDiff_WithRLW, but calls the runner's NoRLW variant.
        /// </summary>
        public bool PointLoad_DeflDiff_NoRLW(ref solsaFen.Matrix.calsavikCS_MaxDDPerSpan AdjacentMaxDD_rLW)
        {
            try
            {

                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection, mCountry, mRegion, Settings);

                MatrixParameters.SpanSupport = SpanSupportList;
                MatrixParameters.AllLoads = AllLoads;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);

                MatrixParameters.Spacing = mSpacing;
                MatrixParameters.CeilingAttached = CeilingAttached;

                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;

                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;
                MatrixParameters.Settings = Settings;
                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.PointLoad_DeflDiff_NoRLW(MatrixParameters, ref AdjacentMaxDD_rLW);

                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("PointLoadDynamicForOpenings");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "PointLoadDynamicForOpenings");
            }
        }
        /// <summary>
        /// The runner receives EIEQ, EIEQ_OH1, EIEQ_OH2 and Message by reference. This class never
        /// copies those values into its EIEQ, EIEQOH1 and EIEQOH2 properties, so a caller who wants
        /// RunPointLoads to use them sets those properties itself. Results and the load cases are
        /// not updated.
        /// </summary>
        public bool PointLoadDynamicForOpenings(ref double[] EIEQ, ref double EIEQ_OH1, ref double EIEQ_OH2, ref string Message)
        {
            try
            {



                if (SpanSupportList.SupportCount <= 1)
                {
                    Message = "There must be at least two supports";
                    return false;
                }

                solsaFen.Matrix.calsavikMatrixParameters MatrixParameters = new solsaFen.Matrix.calsavikMatrixParameters(mProductCollection, mCountry, mRegion, Settings);
                MatrixParameters.SpanSupport = SpanSupportList;

                MatrixParameters.AllLoads =  AllLoads;
                MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);

                MatrixParameters.WindClass = designITLists.VARIOUSLISTS.GetWindClassList(mCountry, mRegion).GetItem(mWindClass.Id);
                
                MatrixParameters.Spacing = mSpacing;
                MatrixParameters.CeilingAttached = CeilingAttached;

                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;

                MatrixParameters.CALSAVIKOptions_Override = CALSAVIKOverride;
                MatrixParameters.DebugResults.DebugOn = CALSAVIKDebug;
                MatrixParameters.Settings = Settings;

                solsaFen.Matrix.calsavikRunScenarioAnalysis RunMatrixAnalysis = new solsaFen.Matrix.calsavikRunScenarioAnalysis();
                RunMatrixAnalysis.ScreenMessageEvent += HandleMessageEvent;
                RunMatrixAnalysis.PointLoadDynamicForOpenings(MatrixParameters,ref EIEQ, ref EIEQ_OH1, ref EIEQ_OH2, ref Message);

                Message = "";
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("PointLoadDynamicForOpenings");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "PointLoadDynamicForOpenings");
            }
        }


        public string SpansConfig()
        {
            return SpanSupportList.SpansConfig;
        }
        /// <summary>
        /// Starts empty and only grows through the Analyse methods. Clones made by
        /// CloneWithoutResults share this same list.
        /// </summary>
        private List<solsaFen.Members.calsavikCS_DCElement> mDebugResults = new List<solsaFen.Members.calsavikCS_DCElement>();
        /// <summary>
        /// Returns the list object itself, so callers see entries from later debug runs and any
        /// change they make affects this object. The null branch returns a fresh empty list.
        /// </summary>
        public List<solsaFen.Members.calsavikCS_DCElement> GetDebugResults()
        {
            if (mDebugResults == null)
            {
                return new List<solsaFen.Members.calsavikCS_DCElement>();
            }
            return mDebugResults;
        }
    }      
}
