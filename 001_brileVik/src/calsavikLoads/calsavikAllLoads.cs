/*
 * Holds every kind of load and restraint placed along a member in separate lists: uniform loads of
 * several kinds, point loads of several kinds, restraints, a snow load and optional actions. Each
 * list is exposed through a JSON-named property with a getter and setter, and some also through a
 * write-only setter; both write to the same field. Callers fill the lists with the Add methods.
 * GetModifiedBearingLoadCollection and GetNoSupportsLoadCollection then build new collections with
 * their positions shifted to fit the supports, and FinishPointLoad assigns wall point loads to
 * spans and sorts them. BreakUpLoads merges the uniform loads through FurtherBreakUp into
 * contiguous segments, each carrying one value per load kind.
 */
using solsaFen.Matrix;
using solsaFen.Parameters;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace solsaFen.calsavikLoads
{
    /// <summary>
    /// Every list field starts out non-null and empty, and the constructor and the Clear methods
    /// keep it that way. Each list has at most two public properties, and they all read and write
    /// the same private field. Assigning through either one replaces the list object; it does not
    /// copy the entries.
    /// </summary>
    public class calsavikAllLoads
    {
        #region Generics
        /// <summary>
        /// Restraints live with the loads because both derived collections move restraint positions
        /// in the same way as load positions, although the two methods apply different rules to
        /// choose which restraints move.
        /// </summary>
        private List<calsavikCS_Restraint> mRestraintList = new List<calsavikCS_Restraint>();
        private List<calsavikDeadLoadUDL> mDeadLoadUDLList = new List<calsavikDeadLoadUDL>();
        private List<calsavikLiveLoadUDL> mLiveLoadUDLList = new List<calsavikLiveLoadUDL>();
        private List<calsavikGenericLoadUDL> mGenericLoadUDLList = new List<calsavikGenericLoadUDL>();
        private List<calsavikRLWLoadUDL> mRLWLoadUDLList = new List<calsavikRLWLoadUDL>();
        private List<calsavikRMLoadUDL> mRMLoadUDLList = new List<calsavikRMLoadUDL>();
        private List<calsavikFLWLoadUDL> mFLWLoadUDLList = new List<calsavikFLWLoadUDL>();
        private List<calsavikWallLoadUDL> mWallLoadUDLList = new List<calsavikWallLoadUDL>();
        private List<calsavikUpperFloorMassLoadUDL> mUpperFloorLoadUDLList = new List<calsavikUpperFloorMassLoadUDL>();
        /// <summary>
        /// The five point-load lists are handled separately from the uniform loads: ClearPointLoads
        /// resets only these lists, and BreakUpLoads never reads them.
        /// </summary>
        private List<calsavikPointLoad> mPointLoadList = new List<calsavikPointLoad>();
        /// <summary>
        /// Wall point loads are the only point loads that FinishPointLoad gives a span number and a
        /// distance to the nearest support, and that BubbleSortWallPointLoads puts in order by
        /// start position.
        /// </summary>
        private List<calsavikPointLoad_Wall> mPointLoadWallList = new List<calsavikPointLoad_Wall>();
        private List<calsavikPointLoad_FloorConcentrated> mPointLoadFloorConcentratedList = new List<calsavikPointLoad_FloorConcentrated>();
        private List<calsavikPointLoad_RoofConcentrated> mPointLoadRoofConcentratedList = new List<calsavikPointLoad_RoofConcentrated>();
        private List<calsavikPointLoad_Generic> mPointLoadGenericList = new List<calsavikPointLoad_Generic>();

        /// <summary>
        /// The snow load starts as a default instance rather than null.
        /// GetModifiedBearingLoadCollection and GetNoSupportsLoadCollection call Clone on it
        /// without a null check, so assigning null through either snow-load property would make
        /// both of them fail.
        /// </summary>
        private calsavikMatrixSnowLoad mMatrixSnowLoad = new calsavikMatrixSnowLoad();

        #region Restraints
        /// <summary>
        /// Write-only setter: with no getter it adds nothing when the object is written out to
        /// JSON. Reads go through RestraintColl, which is backed by the same field.
        /// </summary>
        public List<calsavikCS_Restraint> RestraintList { set { mRestraintList = value; } }
        #endregion //Restraints

        #region Dead Loads
        #endregion //Dead Loads

        #region Up Floor Masses
        public List<calsavikUpperFloorMassLoadUDL> UpperFloorLoadUDLList { set { mUpperFloorLoadUDLList = value; } }

        #endregion //Up Floor Masses

        #region Walls
        public List<calsavikWallLoadUDL> WallLoadUDLList { set { mWallLoadUDLList = value; } }
        #endregion //Walls

        #region Roofs
        public List<calsavikRMLoadUDL> RMLoadUDLList { set { mRMLoadUDLList = value; } }
        public List<calsavikFLWLoadUDL> FLWLoadUDLList { set { mFLWLoadUDLList = value; } }
        public List<calsavikRLWLoadUDL> RLWLoadUDLList { set { mRLWLoadUDLList = value; } }


        #endregion //Roofs

        #region ExtraGeneric
        public List<calsavikGenericLoadUDL> GenericLoadUDLList { set { mGenericLoadUDLList = value; } }


        #endregion //Extra Generic

        #region PointLoads
        public List<calsavikPointLoad> PointLoadList { set { mPointLoadList = value; } }
        public List<calsavikPointLoad_FloorConcentrated> PointLoadFloorConcentratedList { set { mPointLoadFloorConcentratedList = value; } }
        public List<calsavikPointLoad_RoofConcentrated> PointLoadRoofConcentratedList { set { mPointLoadRoofConcentratedList = value; } }

        public List<calsavikPointLoad_Generic> PointLoadGenericList { set { mPointLoadGenericList = value; } }

        #endregion  //PointLoads

        #endregion //Generics

        #region Actions
        /// <summary>
        /// Stays null until AddUDLAction or AddPointLoadAction creates it, so ClearActions and
        /// Clone each check for null before using it.
        /// </summary>
        private calsavikActions mActions;
        /// <summary>
        /// BreakUpLoads and both derived collections read the elements of this combination, each
        /// with their own UDLs and point loads. When it is null, those steps are skipped.
        /// </summary>
        private calsavikActionCombination mActionCombination;

        /// <summary>
        /// Setter only; ActionComb below reads and writes the same field and is the one stored
        /// under the short JSON name.
        /// </summary>
        public calsavikActionCombination ActionCombination {set { mActionCombination = value; } }

        /// <summary>
        /// The short JSON name keeps the stored text small. Renaming any of these JsonProperty keys
        /// would stop data saved under the old key from loading into this property.
        /// </summary>
        [JsonProperty("AC")]
        public calsavikActionCombination ActionComb { get { return mActionCombination; } set { mActionCombination = value; } }

        public calsavikActions Actions { get { return mActions; } set { mActions = value; } }
        #endregion //Actions
        #region SnowLoad
        /// <summary>
        /// Serialized form of the snow load. MatrixSnowLoad below is a write-only alias for the
        /// same field.
        /// </summary>
        [JsonProperty("MSL")]
        public calsavikMatrixSnowLoad MtxSnowLoad { get { return mMatrixSnowLoad; } set { mMatrixSnowLoad = value; } }

        public calsavikMatrixSnowLoad MatrixSnowLoad { set { mMatrixSnowLoad = value; } }

        #endregion //SnowLoad

        #region Json
        #region Restraints
        /// <summary>
        /// The Coll properties below are the readable side of each list. Clone and the
        /// derived-collection builders assign through them, and callers add entries through them
        /// directly, for example RestraintColl.Add.
        /// </summary>
        [JsonProperty("RL")]
        public List<calsavikCS_Restraint> RestraintColl { get { return mRestraintList; } set { mRestraintList = value; } }
        #endregion //restraints
        #region Up Floor Masses
        [JsonProperty("UFLU")]
        public List<calsavikUpperFloorMassLoadUDL> UpperFloorLoadUDLColl { get { return mUpperFloorLoadUDLList; } set { mUpperFloorLoadUDLList = value; } }

        #endregion //Up Floor Masses

        #region Walls
        [JsonProperty("WLU")]
        public List<calsavikWallLoadUDL> WallLoadUDLColl { get { return mWallLoadUDLList; } set { mWallLoadUDLList = value; } }

        #endregion //Walls

        #region Roofs
        [JsonProperty("RMLU")]
        public List<calsavikRMLoadUDL> RMLoadUDLColl { get { return mRMLoadUDLList; } set { mRMLoadUDLList = value; } }
        [JsonProperty("FLWLU")]
        public List<calsavikFLWLoadUDL> FLWLoadUDLColl { get { return mFLWLoadUDLList; } set { mFLWLoadUDLList = value; } }
        [JsonProperty("RLWLU")]
        public List<calsavikRLWLoadUDL> RLWLoadUDLColl { get { return mRLWLoadUDLList; } set { mRLWLoadUDLList = value; } }

        #endregion //Roofs

        #region ExtraGeneric
        [JsonProperty("GLU")]
        public List<calsavikGenericLoadUDL> GenericLoadUDLColl { get { return mGenericLoadUDLList; } set { mGenericLoadUDLList = value; } }

        #endregion //Extra Generic

        #region DeadLoads
        /// <summary>
        /// Dead loads have no write-only alias, so this property and the Add methods are the only
        /// ways to reach the dead-load list from outside.
        /// </summary>
        [JsonProperty("DLU")]
        public List<calsavikDeadLoadUDL> DeadLoadUDLColl { get { return mDeadLoadUDLList; } set { mDeadLoadUDLList = value; } }
        #endregion //Dead Loads

        #region LiveLoads

        [JsonProperty("LLU")]
        public List<calsavikLiveLoadUDL> LiveLoadUDLColl { get { return mLiveLoadUDLList; } set { mLiveLoadUDLList = value; } }
        #endregion //Live Loads

        #region PointLoads
        [JsonProperty("PLU")]
        public List<calsavikPointLoad> PointLoadColl
        {
            get { return mPointLoadList; }

            set { mPointLoadList = value; }
        }
        /// <summary>
        /// Reading this property inside the sort always returns whatever list ShufflePointLoads
        /// installed most recently, because that method swaps in a new list object on every
        /// exchange.
        /// </summary>
        [JsonProperty("PLW")]
        public List<calsavikPointLoad_Wall> PointLoadWallColl
        {
            get { return mPointLoadWallList; }
            set { mPointLoadWallList = value; }
        }

        [JsonProperty("PLFC")]
        public List<calsavikPointLoad_FloorConcentrated> PointLoadFloorConcentratedColl { get { return mPointLoadFloorConcentratedList; } set { mPointLoadFloorConcentratedList = value; } }
        [JsonProperty("PLRC")]
        public List<calsavikPointLoad_RoofConcentrated> PointLoadRoofConcentratedColl { get { return mPointLoadRoofConcentratedList; } set { mPointLoadRoofConcentratedList = value; } }

        [JsonProperty("PLGC")]
        public List<calsavikPointLoad_Generic> PointLoadGenericColl { get { return mPointLoadGenericList; } set { mPointLoadGenericList = value; } }

        #endregion  //PointLoads

        #region Clone
        /// <summary>
        /// Creates a copy of this object.
        /// Returns a new instance of calsavikAllLoads
        /// </summary>
        /// <returns></returns>
        public calsavikAllLoads Clone()
        {
            // MemberwiseClone copies every field, the lists included, as shared references. Each
            // list is then rebuilt from new entry objects, so adding to or editing entries in the
            // clone does not reach this instance.
            calsavikAllLoads AllLoads = (calsavikAllLoads)MemberwiseClone();
            // A local named RestraintList hides the write-only property of the same name inside
            // this method; the copy is installed through RestraintColl.
            List<calsavikCS_Restraint> RestraintList = new List<calsavikCS_Restraint>();
            foreach (calsavikCS_Restraint restraint in mRestraintList)
            {
                RestraintList.Add(new calsavikCS_Restraint(restraint));
            }
            AllLoads.RestraintColl = RestraintList;

            List<calsavikDeadLoadUDL> tmpDLU = new List<calsavikDeadLoadUDL>();
            foreach (calsavikDeadLoadUDL dl in mDeadLoadUDLList)
            {
                tmpDLU.Add(new calsavikDeadLoadUDL(dl));
            }
            AllLoads.DeadLoadUDLColl = tmpDLU;

            List<calsavikLiveLoadUDL> tmpLL = new List<calsavikLiveLoadUDL>();
            foreach (calsavikLiveLoadUDL ll in mLiveLoadUDLList)
            {
                tmpLL.Add(new calsavikLiveLoadUDL(ll));
            }
            AllLoads.LiveLoadUDLColl = tmpLL;
            List<calsavikGenericLoadUDL> tmpGL = new List<calsavikGenericLoadUDL>();
            foreach (calsavikGenericLoadUDL gl in mGenericLoadUDLList)
            {
                tmpGL.Add(new calsavikGenericLoadUDL(gl));
            }
            AllLoads.GenericLoadUDLColl = tmpGL;

            List<calsavikRLWLoadUDL> tmpRLW = new List<calsavikRLWLoadUDL>();
            foreach (calsavikRLWLoadUDL rlw in mRLWLoadUDLList)
            {
                tmpRLW.Add(new calsavikRLWLoadUDL(rlw));
            }
            AllLoads.RLWLoadUDLColl = tmpRLW;

            List<calsavikRMLoadUDL> tmpRM = new List<calsavikRMLoadUDL>();
            foreach (calsavikRMLoadUDL rm in mRMLoadUDLList)
            {
                tmpRM.Add(new calsavikRMLoadUDL(rm));
            }
            AllLoads.RMLoadUDLColl = tmpRM;

            List<calsavikFLWLoadUDL> tmpFLW = new List<calsavikFLWLoadUDL>();
            foreach (calsavikFLWLoadUDL flw in mFLWLoadUDLList)
            {
                tmpFLW.Add(new calsavikFLWLoadUDL(flw));
            }
            AllLoads.FLWLoadUDLColl = tmpFLW;

            List<calsavikWallLoadUDL> tmpW = new List<calsavikWallLoadUDL>();
            foreach (calsavikWallLoadUDL wal in mWallLoadUDLList)
            {
                tmpW.Add(new calsavikWallLoadUDL(wal));
            }
            AllLoads.WallLoadUDLColl = tmpW;

            List<calsavikUpperFloorMassLoadUDL> tmpUFML = new List<calsavikUpperFloorMassLoadUDL>();
            foreach (calsavikUpperFloorMassLoadUDL ufml in mUpperFloorLoadUDLList)
            {
                tmpUFML.Add(new calsavikUpperFloorMassLoadUDL(ufml));
            }
            AllLoads.UpperFloorLoadUDLColl = tmpUFML;

            List<calsavikPointLoad> tmpPL = new List<calsavikPointLoad>();
            foreach (calsavikPointLoad pl in mPointLoadList)
            {
                // Point loads are copied with their Clone method, while the uniform loads above
                // are copied with constructors that take an existing instance.
                tmpPL.Add(pl.Clone());
            }
            AllLoads.PointLoadColl = tmpPL;

            List<calsavikPointLoad_Wall> tmpPLW = new List<calsavikPointLoad_Wall>();
            foreach (calsavikPointLoad_Wall plw in mPointLoadWallList)
            {
                // The cast back to the derived type is needed because Clone is called through a
                // point-load reference whose static return type is the base class, at least as far
                // as the casts here show.
                tmpPLW.Add((calsavikPointLoad_Wall)plw.Clone());
            }
            AllLoads.PointLoadWallColl = tmpPLW;

            List<calsavikPointLoad_FloorConcentrated> tmpPLFC = new List<calsavikPointLoad_FloorConcentrated>();
            foreach (calsavikPointLoad_FloorConcentrated plfc in mPointLoadFloorConcentratedList)
            {
                tmpPLFC.Add((calsavikPointLoad_FloorConcentrated)plfc.Clone());
            }
            AllLoads.PointLoadFloorConcentratedColl = tmpPLFC;

            List<calsavikPointLoad_RoofConcentrated> tmpPLRC = new List<calsavikPointLoad_RoofConcentrated>();
            foreach (calsavikPointLoad_RoofConcentrated plrc in mPointLoadRoofConcentratedList)
            {
                tmpPLRC.Add((calsavikPointLoad_RoofConcentrated)plrc.Clone());
            }
            AllLoads.PointLoadRoofConcentratedColl = tmpPLRC;

            List<calsavikPointLoad_Generic> tmpPLGC = new List<calsavikPointLoad_Generic>();
            foreach (calsavikPointLoad_Generic plgc in mPointLoadGenericList)
            {
                tmpPLGC.Add((calsavikPointLoad_Generic)plgc.Clone());
            }
            AllLoads.PointLoadGenericColl = tmpPLGC;

            // The snow load, actions and action combination are cloned only when present. When one
            // is null, the memberwise copy already holds null for it, so the clone keeps null
            // without further work.
            if (mMatrixSnowLoad != null)
            {
                AllLoads.MtxSnowLoad = mMatrixSnowLoad.Clone();
            }

            if (mActions != null)
            {
                AllLoads.Actions = mActions.Clone();
            }
            if (mActionCombination != null)
            {
                AllLoads.ActionComb = mActionCombination.Clone();
            }
            return AllLoads;
        }
        #endregion //clone
        #endregion //json

        #region Constructors
        /// <summary>
        /// Leaves every load and restraint list empty and non-null, keeps the default snow load
        /// from the field initializer, and leaves actions and the action combination null.
        /// </summary>
        public calsavikAllLoads()
        {
            ClearPointLoads();
            ClearUDLs();
        }
        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Copies the opening and adjacency data of each wall point load from the wall point load
        /// at the same index in FromLoads. The lists are matched purely by index, so FromLoads must
        /// hold at least as many wall point loads in the same order; otherwise the indexer throws.
        /// </summary>
        public void UpdateValuesFromMatrix(calsavikAllLoads FromLoads)
        {
            int WallNo = 0;
            foreach (calsavikPointLoad_Wall PointLoadWall in mPointLoadWallList)
            {
                // Only these four members are taken from the other collection. Position, span
                // number, RLW and roof mass of each wall point load stay as they are here.
                PointLoadWall.G42Adjacent = FromLoads.PointLoadWallColl[WallNo].G42Adjacent;
                PointLoadWall.G45Adjacent = FromLoads.PointLoadWallColl[WallNo].G45Adjacent;
                PointLoadWall.Opening_Equiv_RLW = FromLoads.PointLoadWallColl[WallNo].Opening_Equiv_RLW;
                PointLoadWall.OpeningData = FromLoads.PointLoadWallColl[WallNo].OpeningData;
                WallNo++;
            }
        }

        /// <summary>
        /// Returns the right end of the last dead load in the list, or 0 when the list is null or
        /// empty. This equals the overall loaded length only when the entries were added from left
        /// to right. For example, with entries ending at 2000 and then 1500, it returns 1500.
        /// </summary>
        public int DeadLoadLength()
        {
            if ((mDeadLoadUDLList != null) && (mDeadLoadUDLList.Count > 0))
            {
                return mDeadLoadUDLList[mDeadLoadUDLList.Count - 1].RightPosition;
            }
            return 0;
        }
        /// <summary>
        /// Same rule as DeadLoadLength, applied to the live-load list: the right end of the last
        /// entry, or 0 for a null or empty list.
        /// </summary>
        public int LiveLoadLength()
        {
            if ((mLiveLoadUDLList != null) && (mLiveLoadUDLList.Count > 0))
            {
                return mLiveLoadUDLList[mLiveLoadUDLList.Count - 1].RightPosition;
            }
            return 0;
        }

        /// <summary>
        /// Builds a snow load from country, zone and altitude, then wraps it with the roof pitch in
        /// a new matrix snow load that replaces the current one. If either constructor throws, the
        /// field keeps its previous value.
        /// </summary>
        public void SetSnowLoad(calsavikEnumCountry Country, double roofpitch, string SnowZone, int Altitude)
        {
            try
            {
                calsavikCS_SnowLoad tmpSL = new calsavikCS_SnowLoad(Country, SnowZone, Altitude);
                mMatrixSnowLoad = new calsavikMatrixSnowLoad(Country, roofpitch, tmpSL);
            }
            catch (calsavikCS_Exception
  ce)
            {
                // Project exceptions get this method's name added to their trace and are thrown
                // again. Any other exception is wrapped in a new project exception below, so
                // callers only need to catch the project type.
                throw ce.AddTrace("SetSnowLoad");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SetSnowLoad");
            }
        }
        /// <summary>
        /// Like the overload above, but it builds a new calsavikCS_SnowLoad from the given one
        /// instead of looking the value up from zone and altitude.
        /// </summary>
        public void SetSnowLoad(calsavikEnumCountry Country, double roofpitch, calsavikCS_SnowLoad SnowLoad)
        {
            try
            {
                // The matrix snow load is given this newly built instance, not the object passed
                // in by the caller.
                calsavikCS_SnowLoad tmpSL = new calsavikCS_SnowLoad(SnowLoad);
                mMatrixSnowLoad = new calsavikMatrixSnowLoad(Country, roofpitch, tmpSL);
            }
            catch (calsavikCS_Exception
  ce)
            {
                throw ce.AddTrace("SetSnowLoad");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SetSnowLoad");
            }
        }

        #region AddUDLs
        /// <summary>
        /// Adds three uniform loads over the same span: roof load from walls (RLW), roof mass (RM)
        /// and the wall itself. Each gets its own position object, so changing one position later
        /// does not move the other two. For example, StartPosition 1000 and Length 2500 adds three
        /// loads covering 1000 to 3500.
        /// </summary>
        public void AddRoofLoadFromParallelWalls(int StartPosition, int Length, double RLW, double RM, solsaFen.Parameters.calsavikCS_WallParameters TheWall)
        {
            calsavikRLWLoadUDL tmpRLW = new calsavikRLWLoadUDL(new calsavikCS_Position(StartPosition, Length), RLW);
            mRLWLoadUDLList.Add(tmpRLW);
            calsavikRMLoadUDL tmpRM = new calsavikRMLoadUDL(new calsavikCS_Position(StartPosition, Length), RM);
            mRMLoadUDLList.Add(tmpRM);
            calsavikWallLoadUDL tmpWall = new calsavikWallLoadUDL(new calsavikCS_Position(StartPosition, Length), TheWall);
            mWallLoadUDLList.Add(tmpWall);
        }


        /// <summary>
        /// Adds a floor point load at Position. Its length is 0, so in the derived collections both
        /// of its ends map to the same point.
        /// </summary>
        public void AddFloorConcentratedLoad(int Position, double FloorArea, double FloorMass, solsaFen.Parameters.calsavikCS_LiveLoad liveload)
        {
            calsavikPointLoad_FloorConcentrated tmpPLFC = new calsavikPointLoad_FloorConcentrated();
            tmpPLFC.Position = new calsavikCS_Position(Position, 0);
            tmpPLFC.Area = FloorArea;
            tmpPLFC.FloorMass = FloorMass;
            tmpPLFC.LiveLoad = liveload;
            mPointLoadFloorConcentratedList.Add(tmpPLFC);
        }
        /// <summary>
        /// Roof counterpart of AddFloorConcentratedLoad: a zero-length point load with area and
        /// roof mass and no live load.
        /// </summary>
        public void AddRoofConcentratedLoad(int Position, double RoofArea, double RoofMass)
        {
            calsavikPointLoad_RoofConcentrated tmpPLFC = new calsavikPointLoad_RoofConcentrated();
            tmpPLFC.Position = new calsavikCS_Position(Position, 0);
            tmpPLFC.Area = RoofArea;
            tmpPLFC.RoofMass = RoofMass;
            mPointLoadRoofConcentratedList.Add(tmpPLFC);

        }

        /// <summary>
        /// Adds a wall running across the member as a single zero-length point load at
        /// StartPosition, carrying RLW and roof mass. FinishPointLoad later gives it a span number
        /// and a distance to the nearest support, and UpdateValuesFromMatrix fills in its opening
        /// data.
        /// </summary>
        public void AddRoofLoadFromPerpendicularWalls(int StartPosition, double RLW, double RM, solsaFen.Parameters.calsavikCS_WallParameters TheWall)
        {
            calsavikCS_Position tmpP = new calsavikCS_Position(StartPosition, 0);
            calsavikPointLoad_Wall tmpWall = new calsavikPointLoad_Wall();
            tmpWall.RLW = RLW;
            tmpWall.RoofMass = RM;
            tmpWall.Position = tmpP;
            tmpWall.TheWall = TheWall;
            mPointLoadWallList.Add(tmpWall);

        }
        public void AddGenericLoad(int StartPosition, int Length, double Value)
        {
            //Applies the same Generic Load for the whole length.
            calsavikGenericLoadUDL tmpGL = new calsavikGenericLoadUDL(new calsavikCS_Position(StartPosition, Length), Value);
            mGenericLoadUDLList.Add(tmpGL);

        }

        public void AddGenericLoad(int StartPosition, int Length, double StartValue, double EndValue)
        {
            //Applies a ramped Generic Load from Start value to End value.
            calsavikGenericLoadUDL tmpGL = new calsavikGenericLoadUDL(new calsavikCS_Position(StartPosition, Length), StartValue, EndValue);
            mGenericLoadUDLList.Add(tmpGL);

        }


        /// <summary>
        /// Adds the given instance itself, not a copy, so later changes to GenericLoad by the
        /// caller are seen in this collection. The other single-argument Add methods behave the
        /// same way.
        /// </summary>
        public void AddGenericLoad(calsavikGenericLoadUDL GenericLoad)
        {
            mGenericLoadUDLList.Add(GenericLoad);

        }


        /// <summary>
        /// Dead load with one value over the whole range, for example 0.5 from 0 to 4000 when
        /// StartPosition is 0 and Length is 4000.
        /// </summary>
        public void AddDeadLoadUDL(int StartPosition, int Length, double Value)
        {
            calsavikDeadLoadUDL tmpDL = new calsavikDeadLoadUDL(new calsavikCS_Position(StartPosition, Length), Value);
            mDeadLoadUDLList.Add(tmpDL);

        }
        public void AddDeadLoadUDL(calsavikDeadLoadUDL DeadLoad)
        {
            mDeadLoadUDLList.Add(DeadLoad);

        }
        /// <summary>
        /// Live loads store a live-load parameter object instead of a number. BreakUpLoads keeps
        /// only its text form, as LiveLoadId.
        /// </summary>
        public void AddLiveLoadUDL(int StartPosition, int Length, solsaFen.Parameters.calsavikCS_LiveLoad Value)
        {
            calsavikLiveLoadUDL tmpLL = new calsavikLiveLoadUDL(new calsavikCS_Position(StartPosition, Length), Value);
            mLiveLoadUDLList.Add(tmpLL);

        }
        public void AddLiveLoadUDL(calsavikLiveLoadUDL LiveLoad)
        {
            mLiveLoadUDLList.Add(LiveLoad);
        }

        /// <summary>
        /// FLW has the same form as the dead and roof loads: one double over a start and length.
        /// </summary>
        public void AddFLWLoadUDL(int StartPosition, int Length, double Value)
        {
            calsavikFLWLoadUDL tmpFLW = new calsavikFLWLoadUDL(new calsavikCS_Position(StartPosition, Length), Value);
            mFLWLoadUDLList.Add(tmpFLW);

        }
        public void AddFLWLoadUDL(calsavikFLWLoadUDL FLWLoad)
        {
            mFLWLoadUDLList.Add(FLWLoad);

        }

        public void AddRLWLoadUDL(int StartPosition, int Length, double Value)
        {
            calsavikRLWLoadUDL tmpRLW = new calsavikRLWLoadUDL(new calsavikCS_Position(StartPosition, Length), Value);
            mRLWLoadUDLList.Add(tmpRLW);

        }
        public void AddRLWLoadUDL(calsavikRLWLoadUDL RLWLoad)
        {
            mRLWLoadUDLList.Add(RLWLoad);

        }

        public void AddRMLoadUDL(int StartPosition, int Length, double Value)
        {
            calsavikRMLoadUDL tmpRM = new calsavikRMLoadUDL(new calsavikCS_Position(StartPosition, Length), Value);
            mRMLoadUDLList.Add(tmpRM);

        }
        public void AddRMLoadUDL(calsavikRMLoadUDL RMLoad)
        {
            mRMLoadUDLList.Add(RMLoad);

        }

        public void AddWallLoadUDL(int StartPosition, int Length, solsaFen.Parameters.calsavikCS_WallParameters TheWall)
        {
            calsavikWallLoadUDL tmpW = new calsavikWallLoadUDL(new calsavikCS_Position(StartPosition, Length), TheWall);
            mWallLoadUDLList.Add(tmpW);

        }
        public void AddWallLoadUDL(calsavikWallLoadUDL WallLoad)
        {
            mWallLoadUDLList.Add(WallLoad);

        }

        /// <summary>
        /// Returns true as soon as any RLW or wall uniform load has a value above zero, and false
        /// for empty lists or all-zero values. Roof-mass and point loads are not checked.
        /// </summary>
        public bool IncludesRoofUDL()
        {
            foreach (calsavikRLWLoadUDL RLW in RLWLoadUDLColl)
            {
                if (RLW.Value > 0)
                {
                    return true;
                }
            }
            // Reaching this loop means no RLW load was positive, so only the wall uniform loads
            // can still make the result true.
            foreach (calsavikWallLoadUDL Wall in WallLoadUDLColl)
            {
                if (Wall.Value > 0)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion //AddUDLs

        /// <summary>
        /// Upper-floor mass over a range, added as a uniform load in the same way as the other
        /// value-based loads.
        /// </summary>
        public void AddUpperFloorMassLoadUDL(int StartPosition, int Length, double Value)
        {
            calsavikUpperFloorMassLoadUDL tmpUF = new calsavikUpperFloorMassLoadUDL(new calsavikCS_Position(StartPosition, Length), Value);
            mUpperFloorLoadUDLList.Add(tmpUF);

        }
        public void AddUpperFloorMassLoadUDL(calsavikUpperFloorMassLoadUDL UpperFloorMassLoad)
        {
            mUpperFloorLoadUDLList.Add(UpperFloorMassLoad);

        }

        /// <summary>
        /// Creates the actions holder the first time it is needed, so callers never have to create
        /// it themselves before adding.
        /// </summary>
        public void AddUDLAction(calsavikGenericLoadUDL inAction)
        {
            //adds a udl for subsequent wind analysis for floors
            if (mActions == null)
            {
                mActions = new calsavikActions();
            }
            mActions.AddUDLAction(inAction);
        }

        /// <summary>
        /// Same lazy creation as AddUDLAction, for a point-load action.
        /// </summary>
        public void AddPointLoadAction(calsavikPointLoad_Generic inAction)
        {
            if (mActions == null)
            {
                mActions = new calsavikActions();
            }
            mActions.AddPointLoadAction(inAction);
        }

        /// <summary>
        /// Clears the four action types one after another through the overload below. Nothing
        /// happens when no action has ever been added.
        /// </summary>
        public void ClearActions()
        {
            ClearActions(calsavikEnumActionTypes.DeadLoad);
            ClearActions(calsavikEnumActionTypes.LiveLoad);
            ClearActions(calsavikEnumActionTypes.SnowLoad);
            ClearActions(calsavikEnumActionTypes.WindLoad);
        }

        /// <summary>
        /// A no-op when mActions is null, so this can be called on a collection that has never had
        /// actions added.
        /// </summary>
        public void ClearActions(calsavikEnumActionTypes ActionType)
        {
            if (mActions != null)
            {
                mActions.ClearActions(ActionType);
            }
        }

        /// <summary>
        /// Builds a new collection in which each entry is a copy with its position moved from the
        /// entered supports to the modified ones, through MoveToRightEndOfSupport. Uniform loads
        /// move only when MoveUDLsToRightOfSupport is true. Torsional and discrete restraints
        /// always move, and other restraints keep their positions. Point loads and the UDLs and
        /// point loads of the action combination always move. Actions themselves are not copied
        /// into the new collection.
        /// </summary>
        public calsavikAllLoads GetModifiedBearingLoadCollection(calsavikCS_SpanSupportCollection EnteredSpanColl, calsavikCS_SpanSupportCollection ModifiedSpanColl, bool MoveUDLsToRightOfSupport)
        {
            try
            {
                // A fresh collection starts with empty lists, so each loop below only appends.
                calsavikAllLoads tmpAllLoads = new calsavikAllLoads();
                calsavikCS_Position NewPosition;
                foreach (calsavikDeadLoadUDL DeadLoad in mDeadLoadUDLList)
                {
                    // The position is copied first, because MoveToRightEndOfSupport changes the
                    // object it is given through ref. Passing DeadLoad.Position directly would
                    // move the original load.
                    NewPosition = new calsavikCS_Position(DeadLoad.Position);
                    if (MoveUDLsToRightOfSupport)
                    {
                        MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    }
                    calsavikDeadLoadUDL tmpDeadLoad = new calsavikDeadLoadUDL(DeadLoad);
                    tmpDeadLoad.Position = NewPosition;
                    tmpAllLoads.AddDeadLoadUDL(tmpDeadLoad);
                }
                foreach (calsavikLiveLoadUDL LiveLoad in mLiveLoadUDLList)
                {
                    NewPosition = new calsavikCS_Position(LiveLoad.Position);
                    if (MoveUDLsToRightOfSupport)
                    {
                        MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    }
                    calsavikLiveLoadUDL tmpLiveLoad = new calsavikLiveLoadUDL(LiveLoad);
                    tmpLiveLoad.Position = NewPosition;
                    tmpAllLoads.AddLiveLoadUDL(tmpLiveLoad);
                }

                foreach (calsavikFLWLoadUDL FLWLoad in mFLWLoadUDLList)
                {
                    NewPosition = new calsavikCS_Position(FLWLoad.Position);
                    if (MoveUDLsToRightOfSupport)
                    {
                        MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    }
                    calsavikFLWLoadUDL tmpFLWLoad = new calsavikFLWLoadUDL(FLWLoad);
                    tmpFLWLoad.Position = NewPosition;
                    tmpAllLoads.AddFLWLoadUDL(tmpFLWLoad);

                }

                foreach (calsavikRLWLoadUDL RLWLoad in mRLWLoadUDLList)
                {
                    NewPosition = new calsavikCS_Position(RLWLoad.Position);
                    if (MoveUDLsToRightOfSupport)
                    {
                        MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    }
                    calsavikRLWLoadUDL tmpRLWLoad = new calsavikRLWLoadUDL(RLWLoad);
                    tmpRLWLoad.Position = NewPosition;
                    tmpAllLoads.AddRLWLoadUDL(tmpRLWLoad);

                }

                foreach (calsavikRMLoadUDL RMLoad in mRMLoadUDLList)
                {
                    NewPosition = new calsavikCS_Position(RMLoad.Position);
                    if (MoveUDLsToRightOfSupport)
                    {
                        MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    }
                    calsavikRMLoadUDL tmpRMLoad = new calsavikRMLoadUDL(RMLoad);
                    tmpRMLoad.Position = NewPosition;
                    tmpAllLoads.AddRMLoadUDL(tmpRMLoad);

                }
                foreach (calsavikWallLoadUDL WallLoad in mWallLoadUDLList)
                {
                    NewPosition = new calsavikCS_Position(WallLoad.Position);
                    if (MoveUDLsToRightOfSupport)
                    {
                        MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    }
                    calsavikWallLoadUDL tmpWallLoad = new calsavikWallLoadUDL(WallLoad);
                    tmpWallLoad.Position = NewPosition;
                    tmpAllLoads.AddWallLoadUDL(tmpWallLoad);
                }

                foreach (calsavikUpperFloorMassLoadUDL UpperFloorMassLoad in mUpperFloorLoadUDLList)
                {
                    NewPosition = new calsavikCS_Position(UpperFloorMassLoad.Position);
                    if (MoveUDLsToRightOfSupport)
                    {
                        MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    }
                    calsavikUpperFloorMassLoadUDL tmpUpperFloorMassLoad = new calsavikUpperFloorMassLoadUDL(UpperFloorMassLoad);
                    tmpUpperFloorMassLoad.Position = NewPosition;
                    tmpAllLoads.AddUpperFloorMassLoadUDL(tmpUpperFloorMassLoad);
                }

                foreach (calsavikGenericLoadUDL GenericLoad in mGenericLoadUDLList)
                {
                    NewPosition = new calsavikCS_Position(GenericLoad.Position);
                    if (MoveUDLsToRightOfSupport)
                    {
                        MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    }
                    calsavikGenericLoadUDL tmpGenericLoad = new calsavikGenericLoadUDL(GenericLoad);
                    tmpGenericLoad.Position = NewPosition;

                    tmpAllLoads.AddGenericLoad(tmpGenericLoad);
                }

                foreach (calsavikCS_Restraint Restraint in mRestraintList)
                {
                    NewPosition = new calsavikCS_Position(Restraint.Position);
                    // The restraint type alone decides whether a restraint moves; the UDL flag has
                    // no effect on restraints.
                    if ((Restraint.RestraintType == calsavikEnumRestraintType.Tortional) || (Restraint.RestraintType == calsavikEnumRestraintType.Discrete))
                    {
                        MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    }

                    calsavikCS_Restraint tmpRestraint = new calsavikCS_Restraint(Restraint);
                    tmpRestraint.Position = NewPosition;
                    tmpAllLoads.RestraintColl.Add(tmpRestraint);
                }

                foreach (calsavikPointLoad PL in mPointLoadList)
                {
                    NewPosition = new calsavikCS_Position(PL.Position);
                    // Point loads move whatever the flag says. With zero length, both ends fall in
                    // the same support and map to the same right end. For example, a point at 1050
                    // inside entered support 1000–1100 lands on the modified support's right end.
                    MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    calsavikPointLoad tmpPointLoad = PL.Clone();
                    tmpPointLoad.Position = NewPosition;
                    tmpAllLoads.PointLoadColl.Add(tmpPointLoad);
                }

                foreach (calsavikPointLoad_FloorConcentrated PLFC in mPointLoadFloorConcentratedList)
                {
                    NewPosition = new calsavikCS_Position(PLFC.Position);
                    MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    calsavikPointLoad_FloorConcentrated tmpPointLoad = (calsavikPointLoad_FloorConcentrated)PLFC.Clone();
                    tmpPointLoad.Position = NewPosition;
                    tmpAllLoads.PointLoadFloorConcentratedColl.Add(tmpPointLoad);
                }

                foreach (calsavikPointLoad_Generic PLGC in mPointLoadGenericList)
                {
                    NewPosition = new calsavikCS_Position(PLGC.Position);
                    MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    calsavikPointLoad_Generic tmpPointLoad = (calsavikPointLoad_Generic)PLGC.Clone();
                    tmpPointLoad.Position = NewPosition;
                    tmpAllLoads.PointLoadGenericColl.Add(tmpPointLoad);
                }

                foreach (calsavikPointLoad_RoofConcentrated PLRC in mPointLoadRoofConcentratedList)
                {
                    NewPosition = new calsavikCS_Position(PLRC.Position);
                    MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    calsavikPointLoad_RoofConcentrated tmpPointLoad = (calsavikPointLoad_RoofConcentrated)PLRC.Clone();
                    tmpPointLoad.Position = NewPosition;
                    tmpAllLoads.PointLoadRoofConcentratedColl.Add(tmpPointLoad);
                }

                foreach (calsavikPointLoad_Wall PLW in mPointLoadWallList)
                {
                    NewPosition = new calsavikCS_Position(PLW.Position);
                    MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                    calsavikPointLoad_Wall tmpPointLoad = (calsavikPointLoad_Wall)PLW.Clone();
                    tmpPointLoad.Position = NewPosition;
                    tmpAllLoads.mPointLoadWallList.Add(tmpPointLoad);
                }

                // Clone is called without a null check, so this throws, and the error is wrapped
                // below, if the snow load was set to null.
                tmpAllLoads.MtxSnowLoad = mMatrixSnowLoad.Clone();


                //Actions
                if (mActionCombination != null)
                {
                    // Writing the field directly gives a new empty combination. ActionComb then
                    // returns it when the copied elements are added at the end of each loop pass.
                    tmpAllLoads.mActionCombination = new calsavikActionCombination();

                    foreach (calsavikActionCombinationElement CombinationElement in mActionCombination.ActionCombinationElements)
                    {
                        List<calsavikGenericLoadUDL> tmpUDLs = new List<calsavikGenericLoadUDL>();

                        foreach (calsavikGenericLoadUDL GenericLoad in CombinationElement.UDLs)
                        {
                            NewPosition = new calsavikCS_Position(GenericLoad.Position);

                            MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                            calsavikGenericLoadUDL tmpGenericLoad = new calsavikGenericLoadUDL(GenericLoad);
                            tmpGenericLoad.Position = NewPosition;

                            tmpUDLs.Add(tmpGenericLoad);
                        }
                        // The element is built from the original, and its UDLs and point loads are
                        // then replaced with the moved copies, so the original element's lists are
                        // not changed.
                        calsavikActionCombinationElement tmpCE = new calsavikActionCombinationElement(CombinationElement);

                        List<calsavikPointLoad_Generic> tmpPointLoadGenericList = new List<calsavikPointLoad_Generic>();
                        foreach (calsavikPointLoad_Generic PLGC in CombinationElement.PointLoads)
                        {
                            NewPosition = new calsavikCS_Position(PLGC.Position);
                            MoveToRightEndOfSupport(EnteredSpanColl, ModifiedSpanColl, ref NewPosition);
                            calsavikPointLoad_Generic tmpPointLoad = (calsavikPointLoad_Generic)PLGC.Clone();
                            tmpPointLoad.Position = NewPosition;
                            tmpPointLoadGenericList.Add(tmpPointLoad);

                        }

                        tmpCE.UDLs = tmpUDLs;
                        tmpCE.PointLoads = tmpPointLoadGenericList;

                        tmpAllLoads.ActionComb.ActionCombinationElements.Add(tmpCE);
                    }
                }
                return tmpAllLoads;
            }
            catch (calsavikCS_Exception
 ce)
            {
                throw ce.AddTrace("GetModifiedBearingLoadCollection");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "GetModifiedBearingLoadCollection");
            }
        }

        /// <summary>
        /// Builds a new collection in which every position is measured as if the supports had no
        /// length, using GetPositionMinusSupports. Uniform loads left with zero length, because
        /// they lay entirely inside supports, are dropped. Restraints, point loads and the
        /// action-combination entries are always kept, even when their length is zero.
        /// </summary>
        public calsavikAllLoads GetNoSupportsLoadCollection(calsavikCS_SpanSupportCollection ModifiedSpanColl)
        {
            calsavikAllLoads tmpAllLoads = new calsavikAllLoads();
            calsavikCS_Position NewPosition;
            foreach (calsavikDeadLoadUDL DeadLoad in mDeadLoadUDLList)
            {
                NewPosition = new calsavikCS_Position(DeadLoad.Position);
                // The copy protects the original load's position, because the helper changes the
                // position it is given through ref.
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                // For example, a dead load over a support from 2000 to 2100 becomes length 0 and
                // is left out. A load from 1900 to 2200 over the same support keeps 200 of its
                // 300.
                if (NewPosition.Length > 0)
                {
                    calsavikDeadLoadUDL tmpDeadLoad = new calsavikDeadLoadUDL(DeadLoad);
                    tmpDeadLoad.Position = NewPosition;
                    tmpAllLoads.AddDeadLoadUDL(tmpDeadLoad);
                }
            }
            foreach (calsavikLiveLoadUDL LiveLoad in mLiveLoadUDLList)
            {
                NewPosition = new calsavikCS_Position(LiveLoad.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                if (NewPosition.Length > 0)
                {
                    calsavikLiveLoadUDL tmpLiveLoad = new calsavikLiveLoadUDL(LiveLoad);
                    tmpLiveLoad.Position = NewPosition;
                    tmpAllLoads.AddLiveLoadUDL(tmpLiveLoad);
                }
            }

            foreach (calsavikFLWLoadUDL FLWLoad in mFLWLoadUDLList)
            {
                NewPosition = new calsavikCS_Position(FLWLoad.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                if (NewPosition.Length > 0)
                {
                    calsavikFLWLoadUDL tmpFLWLoad = new calsavikFLWLoadUDL(FLWLoad);
                    tmpFLWLoad.Position = NewPosition;
                    tmpAllLoads.AddFLWLoadUDL(tmpFLWLoad);

                }
            }

            foreach (calsavikRLWLoadUDL RLWLoad in mRLWLoadUDLList)
            {
                NewPosition = new calsavikCS_Position(RLWLoad.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                if (NewPosition.Length > 0)
                {
                    calsavikRLWLoadUDL tmpRLWLoad = new calsavikRLWLoadUDL(RLWLoad);
                    tmpRLWLoad.Position = NewPosition;
                    tmpAllLoads.AddRLWLoadUDL(tmpRLWLoad);

                }
            }

            foreach (calsavikRMLoadUDL RMLoad in mRMLoadUDLList)
            {
                NewPosition = new calsavikCS_Position(RMLoad.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                if (NewPosition.Length > 0)
                {
                    calsavikRMLoadUDL tmpRMLoad = new calsavikRMLoadUDL(RMLoad);
                    tmpRMLoad.Position = NewPosition;
                    tmpAllLoads.AddRMLoadUDL(tmpRMLoad);
                }

            }
            foreach (calsavikWallLoadUDL WallLoad in mWallLoadUDLList)
            {
                NewPosition = new calsavikCS_Position(WallLoad.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                if (NewPosition.Length > 0)
                {
                    calsavikWallLoadUDL tmpWallLoad = new calsavikWallLoadUDL(WallLoad);
                    tmpWallLoad.Position = NewPosition;
                    tmpAllLoads.AddWallLoadUDL(tmpWallLoad);
                }
            }

            foreach (calsavikUpperFloorMassLoadUDL UpperFloorMassLoad in mUpperFloorLoadUDLList)
            {
                NewPosition = new calsavikCS_Position(UpperFloorMassLoad.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                if (NewPosition.Length > 0)
                {
                    calsavikUpperFloorMassLoadUDL tmpUpperFloorMassLoad = new calsavikUpperFloorMassLoadUDL(UpperFloorMassLoad);
                    tmpUpperFloorMassLoad.Position = NewPosition;
                    tmpAllLoads.AddUpperFloorMassLoadUDL(tmpUpperFloorMassLoad);
                }
            }

            foreach (calsavikGenericLoadUDL GenericLoad in mGenericLoadUDLList)
            {
                NewPosition = new calsavikCS_Position(GenericLoad.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                if (NewPosition.Length > 0)
                {
                    calsavikGenericLoadUDL tmpGenericLoad = new calsavikGenericLoadUDL(GenericLoad);
                    tmpGenericLoad.Position = NewPosition;
                    tmpAllLoads.AddGenericLoad(tmpGenericLoad);
                }
            }

            foreach (calsavikCS_Restraint Restraint in mRestraintList)
            {
                NewPosition = new calsavikCS_Position(Restraint.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);

                calsavikCS_Restraint tmpRestraint = new calsavikCS_Restraint(Restraint);
                tmpRestraint.Position = NewPosition;
                tmpAllLoads.RestraintColl.Add(tmpRestraint);

            }

            // Point loads have no length check because their length is 0 even before the move.
            foreach (calsavikPointLoad PL in mPointLoadList)
            {
                NewPosition = new calsavikCS_Position(PL.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                calsavikPointLoad tmpPointLoad = PL.Clone();
                tmpPointLoad.Position = NewPosition;
                tmpAllLoads.PointLoadColl.Add(tmpPointLoad);

            }
            foreach (calsavikPointLoad_FloorConcentrated PLFC in mPointLoadFloorConcentratedList)
            {
                NewPosition = new calsavikCS_Position(PLFC.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                calsavikPointLoad_FloorConcentrated tmpPointLoad = (calsavikPointLoad_FloorConcentrated)PLFC.Clone();
                tmpPointLoad.Position = NewPosition;
                tmpAllLoads.PointLoadFloorConcentratedColl.Add(tmpPointLoad);

            }

            foreach (calsavikPointLoad_Generic PLGC in mPointLoadGenericList)
            {
                NewPosition = new calsavikCS_Position(PLGC.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                calsavikPointLoad_Generic tmpPointLoad = (calsavikPointLoad_Generic)PLGC.Clone();
                tmpPointLoad.Position = NewPosition;
                tmpAllLoads.PointLoadGenericColl.Add(tmpPointLoad);

            }

            foreach (calsavikPointLoad_RoofConcentrated PLRC in mPointLoadRoofConcentratedList)
            {
                NewPosition = new calsavikCS_Position(PLRC.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                calsavikPointLoad_RoofConcentrated tmpPointLoad = (calsavikPointLoad_RoofConcentrated)PLRC.Clone();
                tmpPointLoad.Position = NewPosition;
                tmpAllLoads.PointLoadRoofConcentratedColl.Add(tmpPointLoad);

            }

            foreach (calsavikPointLoad_Wall PLW in mPointLoadWallList)
            {
                NewPosition = new calsavikCS_Position(PLW.Position);
                GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);
                calsavikPointLoad_Wall tmpPointLoad = (calsavikPointLoad_Wall)PLW.Clone();
                tmpPointLoad.Position = NewPosition;
                tmpAllLoads.mPointLoadWallList.Add(tmpPointLoad);

            }

            // Like the bearing version, this clones the snow load without a null check.
            tmpAllLoads.MtxSnowLoad = mMatrixSnowLoad.Clone();
            //Actions
            if (mActionCombination != null)
            {
                tmpAllLoads.mActionCombination = new calsavikActionCombination();


                foreach (calsavikActionCombinationElement CombinationElement in mActionCombination.ActionCombinationElements)
                {
                    List<calsavikGenericLoadUDL> tmpUDLs = new List<calsavikGenericLoadUDL>();
                    foreach (calsavikGenericLoadUDL GenericLoad in CombinationElement.UDLs)
                    {
                        NewPosition = new calsavikCS_Position(GenericLoad.Position);

                        // Action UDLs are moved but not filtered, so one that lies inside a
                        // support is still added, with length 0.
                        GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);

                        calsavikGenericLoadUDL tmpGenericLoad = new calsavikGenericLoadUDL(GenericLoad);
                        tmpGenericLoad.Position = NewPosition;
                        tmpUDLs.Add(tmpGenericLoad);

                    }
                    List<calsavikPointLoad_Generic> tmpPointLoadGenericList = new List<calsavikPointLoad_Generic>();
                    foreach (calsavikPointLoad_Generic GenericLoad in CombinationElement.PointLoads)
                    {
                        NewPosition = new calsavikCS_Position(GenericLoad.Position);

                        GetPositionMinusSupports(ModifiedSpanColl, ref NewPosition);

                        calsavikPointLoad_Generic tmpGenericLoad = (calsavikPointLoad_Generic)GenericLoad.Clone();
                        tmpGenericLoad.Position = NewPosition;
                        tmpPointLoadGenericList.Add(tmpGenericLoad);

                    }
                    calsavikActionCombinationElement tmpCE = new calsavikActionCombinationElement(CombinationElement);
                    tmpCE.UDLs = tmpUDLs;
                    tmpCE.PointLoads = tmpPointLoadGenericList;
                    tmpAllLoads.ActionComb.ActionCombinationElements.Add(tmpCE);

                }
            }
            return tmpAllLoads;
        }
        #region Position Functions
        /// <summary>
        /// Maps each end of a position that falls on an entered support onto the right end of the
        /// support with the same number in the modified collection. Ends outside every support are
        /// left as they are. The two collections must number their supports the same way. For
        /// example, entered support 2 covers 1000–1100 and modified support 2 covers 1000–1150. A
        /// load from 1050 to 1550 gets start 1150, keeps its right end 1550, and ends with length
        /// 400.
        /// </summary>
        public static void MoveToRightEndOfSupport(calsavikCS_SpanSupportCollection EnteredColl, calsavikCS_SpanSupportCollection ModifiedColl, ref calsavikCS_Position NewPosition)
        {
            try
            {
                int tmpSupp = 0;
                // Both ends are worked out before the position is written back. Changing StartPos
                // first would also move RightPosition and spoil the check for the second end.
                int[] tmpPos = { NewPosition.StartPos, NewPosition.RightPosition };

                // Index 0 is the left end and index 1 the right end; the same loop handles both.
                for (int tmpE = 0; tmpE <= 1;
                    tmpE++)
                {
                    for (tmpSupp = 1; tmpSupp <= EnteredColl.SupportCount; tmpSupp++)
                    {
                        calsavikSpanItem tmpSI = EnteredColl.get_ItemSupport(tmpSupp);
                        // Both bounds are inclusive, so an end exactly on a support's edge counts
                        // as inside that support. Only the first matching support is used, because
                        // of the break.
                        if ((tmpPos[tmpE] >= tmpSI.Pos.StartPos) && (tmpPos[tmpE] <= tmpSI.Pos.RightPosition))
                        {
                            tmpPos[tmpE] = ModifiedColl.get_ItemSupport(tmpSupp).Pos.RightPosition;
                            break;
                        }
                    }
                }
                // Length is rebuilt from the two new ends. If the left end moves past the right
                // end, the length comes out negative, and nothing here checks for that.
                NewPosition.StartPos = tmpPos[0];
                NewPosition.Length = tmpPos[1] - tmpPos[0];
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "MoveToRightEndOfSupport");
            }
        }



        /// <summary>
        /// Converts each end of a position into a coordinate that leaves out support lengths. Every
        /// support wholly to the left is subtracted in full, and a support that contains the end is
        /// subtracted only up to that end. The supports must be in ascending order, since the scan
        /// stops at the first one that starts beyond the end. For example, with supports 0–100 and
        /// 2000–2100, a load from 50 to 2050 gets start 0 and right end 1900, so its length is
        /// 1900.
        /// </summary>
        private void GetPositionMinusSupports(calsavikCS_SpanSupportCollection ModifiedSpanColl, ref calsavikCS_Position NewPosition)
        {
            try
            {
                int tmpSupp = 0;

                // Both original ends are kept apart from the results, so every comparison uses the
                // end's original coordinate even after some supports have been subtracted.
                int[] tmpPos = { NewPosition.StartPos, NewPosition.RightPosition };
                calsavikSpanItem tmpSI;

                int[] tmpReturnPos = new int[2];
                for (int tmpE = 0; tmpE <= 1; tmpE++)
                {
                    // Starts from the original coordinate; each support the loop passes reduces
                    // it.
                    tmpReturnPos[tmpE] = tmpPos[tmpE];
                    for (tmpSupp = 1; tmpSupp <= ModifiedSpanColl.SupportCount; tmpSupp++)
                    {
                        tmpSI = ModifiedSpanColl.get_ItemSupport(tmpSupp);
                        // The end lies at or past this support's right edge, so the whole support
                        // length comes off. With the example above, 2050 loses 100 for the support
                        // at 0–100.
                        if (tmpPos[tmpE] >= tmpSI.Pos.RightPosition)
                        {
                            tmpReturnPos[tmpE] -= tmpSI.Pos.Length;
                        }
                        else if (tmpPos[tmpE] < tmpSI.Pos.StartPos)
                        {
                            // This support starts past the end, and so do all later ones when the
                            // supports are in ascending order.
                            break;
                        }
                        else
                        {
                            // The end lies inside this support, so only the part from the
                            // support's start up to the end comes off. The end then sits on the
                            // support's left edge: 2050 inside 2000–2100 loses 50.
                            tmpReturnPos[tmpE] -= tmpPos[tmpE] - tmpSI.Pos.StartPos;
                        }
                    }
                }
                // As in MoveToRightEndOfSupport, the length is rebuilt from the two converted
                // ends, so an entry wholly inside one support comes out with length 0.
                NewPosition.StartPos = tmpReturnPos[0];
                NewPosition.Length = tmpReturnPos[1] - tmpReturnPos[0];
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "GetPositionMinusSupports");
            }
        }
        #endregion

        /// <summary>
        /// Despite the name, this also empties the restraints. Point loads, snow load and actions
        /// are left as they are.
        /// </summary>
        public void ClearUDLs()
        {

            mRestraintList = new List<calsavikCS_Restraint>();
            mDeadLoadUDLList = new List<calsavikDeadLoadUDL>();
            mLiveLoadUDLList = new List<calsavikLiveLoadUDL>();
            mGenericLoadUDLList = new List<calsavikGenericLoadUDL>();
            mRLWLoadUDLList = new List<calsavikRLWLoadUDL>();
            mRMLoadUDLList = new List<calsavikRMLoadUDL>();
            mFLWLoadUDLList = new List<calsavikFLWLoadUDL>();
            mWallLoadUDLList = new List<calsavikWallLoadUDL>();
            mUpperFloorLoadUDLList = new List<calsavikUpperFloorMassLoadUDL>();

        }

        /// <summary>
        /// Replaces all five point-load lists with empty ones. Restraints and uniform loads are not
        /// changed.
        /// </summary>
        public void ClearPointLoads()
        {
            mPointLoadList = new List<calsavikPointLoad>();
            mPointLoadWallList = new List<calsavikPointLoad_Wall>();
            mPointLoadFloorConcentratedList = new List<calsavikPointLoad_FloorConcentrated>();
            mPointLoadRoofConcentratedList = new List<calsavikPointLoad_RoofConcentrated>();
            mPointLoadGenericList = new List<calsavikPointLoad_Generic>();
        }

        /// <summary>
        /// Empties only the plain and wall point-load lists; floor, roof and generic point loads
        /// stay.
        /// </summary>
        public void ClearWallPointLoads()
        {
            mPointLoadList = new List<calsavikPointLoad>();
            mPointLoadWallList = new List<calsavikPointLoad_Wall>();
        }

        /// <summary>
        /// Gives each wall point load a span number and a distance to its nearest support, then
        /// sorts the list by start position. A load on cantilever A gets span −1, and its distance
        /// is measured to the end of cantilever A. A load on cantilever B gets span −2, measured
        /// from its position to the overall length of spans plus cantilevers. Any other load gets
        /// the number of the span that contains it, with a distance to the closer end of that span.
        /// </summary>
        public void FinishPointLoad(calsavikCS_SpanSupportCollection spancoll)
        {

            //finishing the point load collection

            //calculate the position from the start of the span.

            double tmpX = 0;
            int NumSpans = 0;

            double FullEffectiveLength = 0;

            foreach (calsavikPointLoad_Wall PL in this.PointLoadWallColl)
            {
                // tmpX is the load's start with support lengths taken out, as worked out by the
                // span collection. The span search below compares tmpX against sums of span
                // lengths, so both must leave supports out.
                tmpX = calsavikCS_SpanSupportCollection.SubtractSupportLengthsFromPosition(spancoll, PL.Position.StartPos);

                // Example: with cantilever A of 300, a wall point load at 200 gets span −1 and a
                // distance of 100.
                if ((spancoll.CantileverALength > 0) && (PL.Position.StartPos < spancoll.CantileverALength))
                {
                    PL.DistToSupp = spancoll.CantileverALength - PL.Position.StartPos;
                    PL.SpanNo = -1;
                }
                else
                {
                    // This compares the raw start position, which still includes supports, against
                    // cantilever A plus the spans. A load counts as on cantilever B only when it
                    // lies strictly beyond that sum.
                    if ((spancoll.CantileverBLength > 0) && (PL.Position.StartPos > spancoll.CantileverALength + spancoll.TotalLengthInSpans))
                    {
                        PL.DistToSupp = spancoll.TotalLengthInSpansAndCantilevers - PL.Position.StartPos;
                        PL.SpanNo = -2;
                    }
                    else
                    {
                        // The running total starts after cantilever A, so span 1 ends at
                        // cantilever A plus the first span length.
                        FullEffectiveLength = spancoll.CantileverALength;
                        NumSpans = 0;

                        // Spans are added until the total reaches tmpX. This needs tmpX to be no
                        // more than cantilever A plus all the spans; otherwise ItemSpan is asked
                        // for a span beyond the last one. For example, with no cantilever, spans
                        // of 3000 and 4000, and tmpX 3500, the loop stops at span 2 with a total
                        // of 7000.
                        do
                        {
                            NumSpans += 1;
                            FullEffectiveLength += spancoll.ItemSpan(NumSpans).Pos.Length;
                        }
                        while (!(FullEffectiveLength >= tmpX));

                        PL.SpanNo = NumSpans;
                        // Compares the distance to the span's right end with the distance to its
                        // left end, which is the total minus this span's length. In the example
                        // these are 3500 and 500, so the distance becomes 500. On a tie, the
                        // right-end distance is used.
                        if ((FullEffectiveLength - tmpX) > (tmpX - (FullEffectiveLength - spancoll.ItemSpan(NumSpans).Pos.Length)))
                        {
                            PL.DistToSupp = tmpX - (FullEffectiveLength - spancoll.ItemSpan(NumSpans).Pos.Length);
                        }
                        else
                        {
                            PL.DistToSupp = FullEffectiveLength - tmpX;
                        }
                    }
                }

            }
            BubbleSortWallPointLoads();
        }



        /// <summary>
        /// Puts the wall point loads in ascending order of start position. Each slot is compared
        /// with every later slot, and the two are swapped whenever the earlier one starts further
        /// along. For example, starts 300, 100, 200 become 100, 300, 200 on the first pass and 100,
        /// 200, 300 on the second. Loads with equal starts are never swapped.
        /// </summary>
        public void BubbleSortWallPointLoads()
        {
            int tmpK = 0;
            int tmpKb = 0;

            calsavikPointLoad_Wall tmpWall1;
            calsavikPointLoad_Wall tmpWall2;
            // With fewer than two entries the outer loop does not run, so an empty or single-entry
            // list stays as it is.
            for (tmpK = 0; tmpK <= PointLoadWallColl.Count - 2; tmpK++)
            {
                tmpWall1 = PointLoadWallColl[tmpK];
                for (tmpKb = tmpK + 1; tmpKb <= PointLoadWallColl.Count - 1; tmpKb++)
                {
                    tmpWall2 = PointLoadWallColl[tmpKb];
                    if (tmpWall1.Position.StartPos > tmpWall2.Position.StartPos)
                    {
                        ShufflePointLoads(tmpK, tmpKb);
                        // After a swap, slot tmpK holds a different load, so it is read again.
                        // Without this, later comparisons would still use the load that was just
                        // moved away.
                        tmpWall1 = PointLoadWallColl[tmpK];
                    }
                }
            }
        }


        /// <summary>
        /// Exchanges two entries by copying the list into an array, swapping the two slots, and
        /// putting the result into a new list through PointLoadWallColl. Because the list object
        /// changes on every swap, a caller who kept a reference to the earlier list keeps the
        /// unsorted order.
        /// </summary>
        private void ShufflePointLoads(int MoveFrom, int MoveTo)
        {
            calsavikPointLoad_Wall[] WorkingList = null;
            calsavikPointLoad_Wall tmpSwap;

            short tmpK = 0;

            // The array has exactly Count slots; the "- 1 + 1" cancels out.
            WorkingList = new calsavikPointLoad_Wall[PointLoadWallColl.Count - 1 + 1];
            for (tmpK = 0; tmpK <= PointLoadWallColl.Count - 1; tmpK++)
            {
                WorkingList[tmpK] = PointLoadWallColl[tmpK];
            }
            tmpSwap = WorkingList[MoveFrom];
            WorkingList[MoveFrom] = WorkingList[MoveTo];
            WorkingList[MoveTo] = tmpSwap;
            PointLoadWallColl = new List<calsavikPointLoad_Wall>();
            for (tmpK = 0; tmpK <= WorkingList.Length - 1; tmpK++)
            {
                PointLoadWallColl.Add(WorkingList[tmpK]);
            }
        }
        #endregion //methods

        #region BreakupLoads
        /// <summary>
        /// Breaks up both Point Loads and UDLs into transitional points as distance from start of model.  Once this has been done
        /// one can break up these values correctly into chunks that defines where the model changes
        /// </summary>
        /// <param name="Country"></param>
        /// <param name="AllLoads">clone of this</param>
        /// <returns></returns>
        internal List<calsavikCombinedLoads> BreakUpLoads(calsavikEnumCountry Country, calsavikAllLoads AllLoads)
        {
            try
            {
                calsavikCombinedLoads tmpCombinedLoadObj = null;
                // Each combined-load entry is one segment of the member with a single value for
                // each load kind. The list stays in positional order so that FurtherBreakUp can
                // insert split pieces next to the segment they came from.
                List<calsavikCombinedLoads> tmpCombinedLoadStorage = new List<calsavikCombinedLoads>();

                //break-up into chunks with homogenous values of individual loads
                foreach (calsavikDeadLoadUDL DeadLoad in DeadLoadUDLColl)
                {
                    // Dead loads form the first segments as they stand, one segment each, without
                    // any check for overlap between them.
                    tmpCombinedLoadObj = new calsavikCombinedLoads();
                    tmpCombinedLoadObj.Position = new calsavikCS_Position(DeadLoad.Position);
                    tmpCombinedLoadObj.DeadLoad = DeadLoad.Value;
                    tmpCombinedLoadStorage.Add(tmpCombinedLoadObj);
                }

                // FurtherBreakUp can only split segments that already exist, so when no earlier
                // kind has made any, the loads of this kind become the starting segments. For
                // example, with no dead loads, live loads over 0–3000 and 3000–5000 become two
                // segments, and an RLW load over 1000–2000 later splits the first of them into
                // three.
                if (tmpCombinedLoadStorage.Count == 0)//just doing this for the next part to work correctly.
                {
                    foreach (calsavikLiveLoadUDL LiveLoad in LiveLoadUDLColl)
                    {
                        tmpCombinedLoadObj = new calsavikCombinedLoads();
                        tmpCombinedLoadObj.Position = new calsavikCS_Position(LiveLoad.Position);
                        tmpCombinedLoadObj.LiveLoadId = LiveLoad.Value.ToString();
                        tmpCombinedLoadStorage.Add(tmpCombinedLoadObj);
                    }
                }
                else
                {
                    // Each live load is applied to the existing segments, splitting them where its
                    // ends fall inside a segment.
                    foreach (calsavikLiveLoadUDL LiveLoad in LiveLoadUDLColl)
                    {
                        this.FurtherBreakUp(LiveLoad, tmpCombinedLoadStorage);
                    }
                }

                if (tmpCombinedLoadStorage.Count == 0)//just doing this for the next part to work correctly.
                {
                    foreach (calsavikGenericLoadUDL GenericLoad in GenericLoadUDLColl)
                    {
                        tmpCombinedLoadObj = new calsavikCombinedLoads();
                        tmpCombinedLoadObj.Position = new calsavikCS_Position(GenericLoad.Position);
                        tmpCombinedLoadObj.GenericLoad = GenericLoad.Value;
                        tmpCombinedLoadStorage.Add(tmpCombinedLoadObj);
                    }
                }
                else
                {
                    foreach (calsavikGenericLoadUDL GenericLoad in GenericLoadUDLColl)
                    {
                        this.FurtherBreakUp(GenericLoad, tmpCombinedLoadStorage);
                    }
                }
                if (tmpCombinedLoadStorage.Count == 0)//just doing this for the next part to work correctly.
                {
                    foreach (calsavikFLWLoadUDL FLWLoad in FLWLoadUDLColl)
                    {
                        tmpCombinedLoadObj = new calsavikCombinedLoads();
                        tmpCombinedLoadObj.Position = new calsavikCS_Position(FLWLoad.Position);
                        tmpCombinedLoadObj.FLW = FLWLoad.Value;
                        tmpCombinedLoadStorage.Add(tmpCombinedLoadObj);
                    }
                }
                else
                {
                    foreach (calsavikFLWLoadUDL FLWLoad in FLWLoadUDLColl)
                    {
                        this.FurtherBreakUp(FLWLoad, tmpCombinedLoadStorage);
                    }
                }

                if (tmpCombinedLoadStorage.Count == 0)//just doing this for the next part to work correctly.
                {
                    foreach (calsavikRLWLoadUDL RLWLoad in RLWLoadUDLColl)
                    {
                        tmpCombinedLoadObj = new calsavikCombinedLoads();
                        tmpCombinedLoadObj.Position = new calsavikCS_Position(RLWLoad.Position);
                        tmpCombinedLoadObj.RLW = RLWLoad.Value;
                        tmpCombinedLoadStorage.Add(tmpCombinedLoadObj);
                    }
                }
                else
                {
                    foreach (calsavikRLWLoadUDL RLWLoad in RLWLoadUDLColl)
                    {
                        this.FurtherBreakUp(RLWLoad, tmpCombinedLoadStorage);
                    }
                }

                if (tmpCombinedLoadStorage.Count == 0)//just doing this for the next part to work correctly.
                {
                    foreach (calsavikRMLoadUDL RMLoad in RMLoadUDLColl)
                    {
                        tmpCombinedLoadObj = new calsavikCombinedLoads();
                        tmpCombinedLoadObj.Position = new calsavikCS_Position(RMLoad.Position);
                        tmpCombinedLoadObj.RM = RMLoad.Value;
                        tmpCombinedLoadStorage.Add(tmpCombinedLoadObj);
                    }
                }
                else
                {
                    foreach (calsavikRMLoadUDL RMLoad in RMLoadUDLColl)
                    {
                        this.FurtherBreakUp(RMLoad, tmpCombinedLoadStorage);
                    }
                }

                if (tmpCombinedLoadStorage.Count == 0)//just doing this for the next part to work correctly.
                {
                    foreach (calsavikWallLoadUDL WallLoad in WallLoadUDLColl)
                    {
                        tmpCombinedLoadObj = new calsavikCombinedLoads();
                        tmpCombinedLoadObj.Position = new calsavikCS_Position(WallLoad.Position);
                        tmpCombinedLoadObj.WallLoad = WallLoad.Value;
                        tmpCombinedLoadStorage.Add(tmpCombinedLoadObj);
                    }
                }
                else
                {
                    foreach (calsavikWallLoadUDL WallLoad in WallLoadUDLColl)
                    {
                        this.FurtherBreakUp(WallLoad, tmpCombinedLoadStorage);
                    }
                }

                if (tmpCombinedLoadStorage.Count == 0)//just doing this for the next part to work correctly.
                {
                    foreach (calsavikUpperFloorMassLoadUDL UpperFloorMassLoad in UpperFloorLoadUDLColl)
                    {
                        tmpCombinedLoadObj = new calsavikCombinedLoads();
                        tmpCombinedLoadObj.Position = new calsavikCS_Position(UpperFloorMassLoad.Position);
                        tmpCombinedLoadObj.Upper_FloorMass = UpperFloorMassLoad.Value;
                        tmpCombinedLoadStorage.Add(tmpCombinedLoadObj);
                    }
                }
                else
                {
                    foreach (calsavikUpperFloorMassLoadUDL UpperFloorMassLoad in UpperFloorLoadUDLColl)
                    {
                        this.FurtherBreakUp(UpperFloorMassLoad, tmpCombinedLoadStorage);
                    }
                }

                // The gate checks this instance's Actions, but the combination elements are read
                // from the AllLoads argument. AllLoads.ActionComb therefore has to be non-null
                // whenever Actions is set; otherwise the loop throws, and the error is wrapped
                // below.
                if (Actions != null)
                {
                    if (tmpCombinedLoadStorage.Count == 0)//just doing this for the next part to work correctly.
                    {
                        int UDLNumber = 0;

                        foreach (calsavikActionCombinationElement UDLs in AllLoads.ActionComb.ActionCombinationElements)
                        {
                            UDLNumber++;
                            // When no loads at all came before, the UDLs of the first combination
                            // element become the starting segments, and those of later elements
                            // split and add onto them.
                            if (UDLNumber == 1)
                            {
                                foreach (calsavikGenericLoadUDL GenericLoad in UDLs.UDLs)
                                {
                                    tmpCombinedLoadObj = new calsavikCombinedLoads();
                                    tmpCombinedLoadObj.Position = new calsavikCS_Position(GenericLoad.Position);
                                    tmpCombinedLoadObj.GenericLoad = GenericLoad.Value;
                                    tmpCombinedLoadStorage.Add(tmpCombinedLoadObj);
                                }
                            }
                            else
                            {
                                foreach (calsavikGenericLoadUDL GenericLoad in UDLs.UDLs)
                                {
                                    this.FurtherBreakUp(GenericLoad, tmpCombinedLoadStorage);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Every UDL of every combination element is merged into the existing
                        // segments. Generic values add up in FurtherBreakUp, so overlapping action
                        // UDLs sum within a segment.
                        foreach (calsavikActionCombinationElement UDLs in AllLoads.ActionComb.ActionCombinationElements)
                        {
                            foreach (calsavikGenericLoadUDL GenericLoad in UDLs.UDLs)
                            {
                                this.FurtherBreakUp(GenericLoad, tmpCombinedLoadStorage);
                            }
                        }

                    }
                }
                // Segments that no live load covered get the Id of the first entry in the
                // country's live-load list, so every segment returned has a live-load Id.
                foreach (calsavikCombinedLoads CombinedLoads in tmpCombinedLoadStorage)
                {
                    if ((CombinedLoads.LiveLoadId == null) || (CombinedLoads.LiveLoadId == ""))
                    {
                        CombinedLoads.LiveLoadId = designITLists.VARIOUSLISTS.GetLiveLoadList(Country)[0].Id();
                    }
                }
                return tmpCombinedLoadStorage;
            }
            catch (calsavikCS_Exception
  ce)
            {
                throw ce.AddTrace("BreakUpLoads");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "BreakUpLoads");
            }
        }

        /// <summary>
        /// Applies one uniform load to the ordered segment list, splitting segments where the
        /// load's ends fall inside them. Every segment the load covers gets its value: generic
        /// loads add to the segment's generic value, and all other kinds overwrite their field.
        /// workingPos holds the part of the load still to be applied, and it shrinks from the left
        /// as segments are handled. Segments are never merged, and parts of the load outside all
        /// segments are left out.
        /// </summary>
        private void FurtherBreakUp<t>(calsavikLoad<t> load, List<calsavikCombinedLoads> CombinedLoadsList)
        {
            try
            {
                int LoopCount = 0;
                int NewCombinedLoadLength = 0;
                int LastCombinedLoadsPosition = 0;
                int LastRightPosition = 0;
                // A copy, because workingPos is shortened as the method runs and the load's own
                // position must stay as it was.
                calsavikCS_Position workingPos = new calsavikCS_Position(load.Position);


                // Each pass walks the list from the start. A pass ends early, with a break, right
                // after the list has been changed, since a List enumerator cannot go on after an
                // insert. The next pass then starts a fresh enumeration over the changed list.
                do
                {
                    LoopCount = 0;
                    // These record where the remaining load stood at the start of the pass. They
                    // let the check after the loop find a pass that changed nothing.
                    int PassStartPos = workingPos.StartPos;
                    int PassLength = workingPos.Length;

                    // LoopCount counts the position reached in this walk, so that Insert can place
                    // new pieces just before or just after the current segment.
                    foreach (calsavikCombinedLoads CombinedLoads in CombinedLoadsList)
                    {

                        //working values stored to avoid number updating before transition check has happened
                        LastCombinedLoadsPosition = CombinedLoads.Position.RightPosition;
                        // Both values are taken before any change, because StartPos and Length
                        // below are overwritten, and the new length is worked out from the right
                        // end as it was before.
                        LastRightPosition = workingPos.RightPosition;

                        //scenario NO.2
                        if ((workingPos.StartPos < CombinedLoads.Position.RightPosition))
                        {

                            // The remaining load covers this whole segment, so the segment just
                            // takes the value. No split is needed, the list is unchanged, and the
                            // walk can go on to the next segment.
                            if ((workingPos.StartPos <= CombinedLoads.Position.StartPos) && (workingPos.RightPosition >= CombinedLoads.Position.RightPosition))
                            {
                                if (load is calsavikLiveLoadUDL)
                                {
                                    CombinedLoads.LiveLoadId = load.Value.ToString();
                                }
                                else if (load is calsavikFLWLoadUDL)
                                {
                                    // Value has the generic type t, so it is turned into text and
                                    // parsed back as a double to store it in a numeric field.
                                    CombinedLoads.FLW = Double.Parse(load.Value.ToString());
                                }
                                else if (load is calsavikRLWLoadUDL)
                                {
                                    CombinedLoads.RLW = Double.Parse(load.Value.ToString());
                                }
                                else if (load is calsavikRMLoadUDL)
                                {
                                    CombinedLoads.RM = Double.Parse(load.Value.ToString());
                                }
                                else if (load is calsavikWallLoadUDL)
                                {
                                    CombinedLoads.WallLoad = Double.Parse(load.Value.ToString());
                                }
                                else if (load is calsavikUpperFloorMassLoadUDL)
                                {
                                    CombinedLoads.Upper_FloorMass = Double.Parse(load.Value.ToString());
                                }
                                else if (load is calsavikGenericLoadUDL)
                                {
                                    // Generic loads add to the segment instead of replacing its
                                    // value, so two generic loads over the same range sum. For
                                    // example, 0.3 and 0.2 give 0.5.
                                    CombinedLoads.GenericLoad += Double.Parse(load.Value.ToString());
                                }
                                // The remaining load now starts where this segment ends. For
                                // example, a load over 0–5000 and a segment over 0–2000 leave
                                // 2000–5000 to apply.
                                workingPos.StartPos = CombinedLoads.Position.RightPosition;
                                workingPos.Length = LastRightPosition - CombinedLoads.Position.RightPosition;


                            }

                            else
                            {
                                if ((workingPos.StartPos <= CombinedLoads.Position.StartPos) && (workingPos.RightPosition > CombinedLoads.Position.StartPos) && (workingPos.RightPosition <= CombinedLoads.Position.RightPosition))
                                {
                                    //            CASE 3:  Describes a load where the Right position is located between
                                    //	     					     Left and right bound of combined load

                                    //create new combined load for remainder of load r.h.s.
                                    NewCombinedLoadLength = CombinedLoads.Position.RightPosition - workingPos.RightPosition;
                                    // The part of the segment to the right of the load's end keeps
                                    // the segment's old values. For example, with segment
                                    // 1000–3000 and load 500–2000, a new segment 2000–3000 is
                                    // inserted after it.
                                    if (NewCombinedLoadLength > 0)
                                    {
                                        calsavikCombinedLoads NewCombinedLoad = new calsavikCombinedLoads();
                                        NewCombinedLoad.Position = new calsavikCS_Position(workingPos.RightPosition, NewCombinedLoadLength);
                                        CloneCombinedLoadsValues(CombinedLoads, ref NewCombinedLoad);

                                        // Inserting at LoopCount + 1 puts the new segment right
                                        // after the current one, which keeps the list in
                                        // positional order.
                                        CombinedLoadsList.Insert(LoopCount + 1, NewCombinedLoad);
                                        ;
                                    }
                                    //	            'shorten existing combined load
                                    NewCombinedLoadLength = workingPos.RightPosition - CombinedLoads.Position.StartPos;
                                    // The current segment shrinks to the covered part, 1000–2000
                                    // in the example, and takes the load's value.
                                    if (NewCombinedLoadLength > 0)
                                    {
                                        CombinedLoads.Position.Length = NewCombinedLoadLength;
                                        if (load is calsavikLiveLoadUDL)
                                        {
                                            CombinedLoads.LiveLoadId = load.Value.ToString();
                                        }
                                        else if (load is calsavikFLWLoadUDL)
                                        {
                                            CombinedLoads.FLW = Double.Parse(load.Value.ToString());
                                        }
                                        else if (load is calsavikRLWLoadUDL)
                                        {
                                            CombinedLoads.RLW = Double.Parse(load.Value.ToString());
                                        }
                                        else if (load is calsavikRMLoadUDL)
                                        {
                                            CombinedLoads.RM = Double.Parse(load.Value.ToString());
                                        }
                                        else if (load is calsavikWallLoadUDL)
                                        {
                                            CombinedLoads.WallLoad = Double.Parse(load.Value.ToString());
                                        }
                                        else if (load is calsavikUpperFloorMassLoadUDL)
                                        {
                                            CombinedLoads.Upper_FloorMass = Double.Parse(load.Value.ToString());
                                        }
                                        else if (load is calsavikGenericLoadUDL)
                                        {
                                            CombinedLoads.GenericLoad += Double.Parse(load.Value.ToString());
                                        }

                                    }
                                    // The load ended inside this segment, so nothing remains.
                                    // Setting the length to 0 also ends the outer do-while loop.
                                    workingPos.Length = 0;
                                    // Needed because the list was just changed, and continuing the
                                    // foreach would throw.
                                    break;

                                }
                                else
                                {
                                    if ((workingPos.StartPos > CombinedLoads.Position.StartPos) && (workingPos.RightPosition >= CombinedLoads.Position.RightPosition))
                                    {
                                        //        'Scenario 4: Describes a load where the Left position is located in between both ends of combined load
                                        //        ' and right bound overlaps or is beyond the combined load
                                        NewCombinedLoadLength = workingPos.StartPos - CombinedLoads.Position.StartPos;
                                        // The part of the segment to the left of the load's start
                                        // keeps the old values. For example, with segment 0–2000
                                        // and load 1500–4000, a new segment 0–1500 is inserted in
                                        // front of it.
                                        if (NewCombinedLoadLength > 0)
                                        {
                                            calsavikCombinedLoads NewCombinedLoad = new calsavikCombinedLoads();
                                            NewCombinedLoad.Position = new calsavikCS_Position(CombinedLoads.Position.StartPos, NewCombinedLoadLength);
                                            CloneCombinedLoadsValues(CombinedLoads, ref NewCombinedLoad);

                                            // Inserting at LoopCount pushes the current segment
                                            // one place later, so the new left piece sits before
                                            // it in the list.
                                            CombinedLoadsList.Insert(LoopCount, NewCombinedLoad);


                                        }
                                        NewCombinedLoadLength = CombinedLoads.Position.RightPosition - workingPos.StartPos;
                                        if (NewCombinedLoadLength > 0)
                                        {
                                            // The current segment becomes the covered right part,
                                            // 1500–2000 in the example, and takes the load's
                                            // value.
                                            CombinedLoads.Position.StartPos = workingPos.StartPos;
                                            CombinedLoads.Position.Length = NewCombinedLoadLength;
                                            if (load is calsavikLiveLoadUDL)
                                            {
                                                CombinedLoads.LiveLoadId = load.Value.ToString();
                                            }
                                            else if (load is calsavikFLWLoadUDL)
                                            {
                                                CombinedLoads.FLW = Double.Parse(load.Value.ToString());
                                            }
                                            else if (load is calsavikRLWLoadUDL)
                                            {
                                                CombinedLoads.RLW = Double.Parse(load.Value.ToString());
                                            }
                                            else if (load is calsavikRMLoadUDL)
                                            {
                                                CombinedLoads.RM = Double.Parse(load.Value.ToString());
                                            }
                                            else if (load is calsavikWallLoadUDL)
                                            {
                                                CombinedLoads.WallLoad = Double.Parse(load.Value.ToString());
                                            }
                                            else if (load is calsavikUpperFloorMassLoadUDL)
                                            {
                                                CombinedLoads.Upper_FloorMass = Double.Parse(load.Value.ToString());
                                            }
                                            else if (load is calsavikGenericLoadUDL)
                                            {
                                                CombinedLoads.GenericLoad += Double.Parse(load.Value.ToString());
                                            }

                                        }
                                        // The values saved before the changes are used: the rest
                                        // of the load runs from the segment's old right end to the
                                        // load's old right end, 2000–4000 in the example.
                                        workingPos.StartPos = LastCombinedLoadsPosition;
                                        workingPos.Length = LastRightPosition - LastCombinedLoadsPosition;


                                        // The list was changed, so the walk stops here, and the
                                        // do-while starts another pass with the shortened load.
                                        break;

                                    }
                                    else
                                    {
                                        if ((workingPos.StartPos >= CombinedLoads.Position.StartPos) && (workingPos.RightPosition <= CombinedLoads.Position.RightPosition))
                                        {
                                            //        'Scenario 5: Describes a load where both ends are located in between both ends
                                            //        '            of combined load
                                            //        'i.e. is a subset of a combinedload

                                            NewCombinedLoadLength = CombinedLoads.Position.RightPosition - workingPos.RightPosition;
                                            // The load lies inside this segment, so the segment is
                                            // cut into as many as three pieces. For example,
                                            // segment 0–1000 and load 200–500 first add a right
                                            // piece 500–1000 with the old values.
                                            if (NewCombinedLoadLength > 0)
                                            {
                                                calsavikCombinedLoads NewCombinedLoad = new calsavikCombinedLoads();
                                                NewCombinedLoad.Position = new calsavikCS_Position(workingPos.RightPosition, NewCombinedLoadLength);
                                                CloneCombinedLoadsValues(CombinedLoads, ref NewCombinedLoad);

                                                CombinedLoadsList.Insert(LoopCount + 1, NewCombinedLoad);
                                                ;
                                            }

                                            NewCombinedLoadLength = workingPos.Length;
                                            if (NewCombinedLoadLength > 0)
                                            {
                                                // The middle piece, 200–500 in the example, copies
                                                // the old values and then takes the load's value.
                                                calsavikCombinedLoads NewCombinedLoad = new calsavikCombinedLoads();
                                                NewCombinedLoad.Position = new calsavikCS_Position(workingPos.StartPos, NewCombinedLoadLength);
                                                CloneCombinedLoadsValues(CombinedLoads, ref NewCombinedLoad);

                                                if (load is calsavikLiveLoadUDL)
                                                {
                                                    NewCombinedLoad.LiveLoadId = load.Value.ToString();
                                                }
                                                else if (load is calsavikGenericLoadUDL)
                                                {
                                                    NewCombinedLoad.GenericLoad += Double.Parse(load.Value.ToString());
                                                }
                                                else if (load is calsavikFLWLoadUDL)
                                                {
                                                    NewCombinedLoad.FLW = Double.Parse(load.Value.ToString());
                                                }
                                                else if (load is calsavikRLWLoadUDL)
                                                {
                                                    NewCombinedLoad.RLW = Double.Parse(load.Value.ToString());
                                                }
                                                else if (load is calsavikRMLoadUDL)
                                                {
                                                    NewCombinedLoad.RM = Double.Parse(load.Value.ToString());
                                                }
                                                else if (load is calsavikWallLoadUDL)
                                                {
                                                    NewCombinedLoad.WallLoad = Double.Parse(load.Value.ToString());
                                                }
                                                else if (load is calsavikUpperFloorMassLoadUDL)
                                                {
                                                    NewCombinedLoad.Upper_FloorMass = Double.Parse(load.Value.ToString());
                                                }

                                                // Also inserted at LoopCount + 1, which puts it
                                                // before the right piece added just above, so the
                                                // order is left, middle, right.
                                                CombinedLoadsList.Insert(LoopCount + 1, NewCombinedLoad);
                                                ;
                                            }
                                            // The original segment becomes the left piece, 0–200
                                            // in the example. If the load starts at the segment's
                                            // start, the length is 0 and the segment keeps its old
                                            // length instead.
                                            NewCombinedLoadLength = workingPos.StartPos - CombinedLoads.Position.StartPos;
                                            if (NewCombinedLoadLength > 0)
                                            {
                                                CombinedLoads.Position.Length = NewCombinedLoadLength;

                                            }
                                            // The whole load went into the middle piece, so
                                            // nothing remains to apply.
                                            workingPos.Length = 0;
                                            break;
                                        }
                                        else
                                        {
                                            // Reached only when none of the overlap cases match.
                                            // The error is wrapped by the handlers below with this
                                            // method's name added.
                                            throw new calsavikCS_Exception("FurtherbreakUp", "An unexpected load position was encountered");
                                        }
                                    }
                                }
                            }
                        }
                        // Tracks where the walk is in the list. No segment was inserted this time,
                        // so the count still matches the next segment's index.
                        LoopCount++;
                        // A remaining length of 1 or less is treated as nothing left. This stops
                        // the walk before it can create segments 1 unit long.
                        if (workingPos.Length <= 1)
                        {
                            break;
                        }
                    }
                    // Nothing changed in this pass; for example, the load lies to the right of
                    // every segment. Without this check the do-while would repeat the same pass
                    // forever.
                    if ((workingPos.StartPos == PassStartPos) && (workingPos.Length == PassLength))
                    {
                        break;
                    }

                }
                while (workingPos.Length > 1);
            }
            catch (calsavikCS_Exception
  ce)
            {
                throw ce.AddTrace("FurtherBreakUp");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "FurtherBreakUp");
            }
        }

        /// <summary>
        /// Copies every value field from one segment to another, and leaves the position alone, so
        /// that a split piece keeps the values of the segment it was cut from. Any new value field
        /// added to the combined-load type needs a line here too; otherwise split pieces lose that
        /// value.
        /// </summary>
        private void CloneCombinedLoadsValues(calsavikCombinedLoads OrigCL, ref calsavikCombinedLoads NewCL)
        {
            NewCL.DeadLoad = OrigCL.DeadLoad;
            NewCL.LiveLoadId = OrigCL.LiveLoadId;
            NewCL.FLW = OrigCL.FLW;
            NewCL.LiveLoadId = OrigCL.LiveLoadId;

            NewCL.RLW = OrigCL.RLW;
            NewCL.RM = OrigCL.RM;
            NewCL.Upper_FloorMass = OrigCL.Upper_FloorMass;
            NewCL.WallLoad = OrigCL.WallLoad;
            NewCL.GenericLoad = OrigCL.GenericLoad;
        }
        #endregion
    }
}
