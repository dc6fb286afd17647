/*
 * Drives a beam design screen. It keeps working copies of the span and support layout and of the
 * loads, lets the user add uniform dead and live loads and web holes, and checks each hole against
 * the chosen product section. Edits go to TempSpanSuppColl and TempLoads; AcceptTempSpans and
 * AcceptTempLoads promote them to SpanSuppColl and AllLoads, while ResetSpans and ResetLoads
 * rebuild the working copies from those. ObservableRangeCollections mirror loads, holes and pick
 * lists for binding, and SetProperty-backed properties hold the entry fields. CreateMember and
 * AddMemberToProject then build a calculator member with inputs, images and installation notes
 * from dit6Member and the accepted spans.
 */
using solsaFen;
using solsaFen.Engineering_Simple;
using solsaFen.Members;
using solsaFen.Parameters;
using solsaFen.Results;
using designIT_Mobile.Helpers;
using designIT_Mobile.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace designIT_Mobile.ViewModels
{
    public class ScreenViewModel : ObservableObject
    {
        /// <summary>
        /// Backing field for ScreenObj; its setter also derives mSettingsVisible from it.
        /// </summary>
        galriTia.calsavikSCR_Screen mScreenObj;
        #region constants
        /// <summary>
        /// These strings are the switch keys in AddWebHole and the entries of WebHoleGeometryList,
        /// so the picker text must match them exactly.
        /// </summary>
        public const string CIRCULAR_HOLE = "Circular";
        public const string SQUARE_HOLE = "Square";
        public const string RECT_HOLE = "Rectangular";
     
        #endregion


        #region public properties
        /// <summary>
        /// Scenario whose Spacing, CeilingAttached, Results and cantilever data are read by
        /// CreateMember, CheckBearing and FinishMember; it must be set before those run.
        /// </summary>
        public calsavikCS_ScenarioDesign dit6Member { get; set; }
        public DITMenuItem MenuItemSelected { get; set; }
        public calsavikCS_Settings Settings { get; set; }
        /// <summary>
        /// Accepted span and support layout; CheckBearing, CreateCalculatorMember and
        /// AddWebHoleCase read it, not the working copy.
        /// </summary>
        public calsavikCS_SpanSupportCollection SpanSuppColl { get; set; }
        /// <summary>
        /// Working copy edited on the span screen; it starts as the same instance as SpanSuppColl
        /// and becomes a clone after ResetSpans.
        /// </summary>
        public calsavikCS_SpanSupportCollection TempSpanSuppColl { get; set; }
        /// <summary>
        /// Placeholder layout built by RebuildAltSpanSupp, drawn when the working copy is not yet
        /// valid for drawing.
        /// </summary>
        public calsavikCS_SpanSupportCollection AltSpanSuppColl { get; set; }
        /// <summary>
        /// Working loads edited by AddDeadLoad and AddLiveLoad; the hole checks also pass its point
        /// loads.
        /// </summary>
        solsaFen.calsavikLoads.calsavikAllLoads TempLoads { get; set; }
        /// <summary>
        /// Accepted loads; the constructor does not set this, so ResetLoads needs it assigned
        /// first.
        /// </summary>
        public solsaFen.calsavikLoads.calsavikAllLoads AllLoads { get; set; }
        public ObservableRangeCollection<solsaFen.calsavikLoads.calsavikDeadLoadUDL> DLItems { get; set; }
        public ObservableRangeCollection<solsaFen.calsavikLoads.calsavikLiveLoadUDL> LLItems { get; set; }
        public ObservableRangeCollection<string> DeadLoadList { get; set; }
        public ObservableRangeCollection<calsavikCS_LiveLoad> LiveLoadList { get; set; }
        public ObservableRangeCollection<HoleModel> HoleItems { get; set; }
        public ObservableRangeCollection<string> WebHoleGeometryList { get; set; }
        /// <summary>
        /// Pick lists keyed by an id string, filled and refreshed through RefreshCombo.
        /// </summary>
        public Dictionary<string, ObservableRangeCollection<string>> ComboLists { get; set; }

        public calsavikCS_ProductAndSection ProductAndSection { get; set; }

        public galriTia.calsavikSCR_Screen ScreenObj
        {
            get { return mScreenObj; }
            set
            {
                mScreenObj = value;
                // Written to the field directly rather than through SetProperty, so no change
                // notification is raised here; it is true when either snow or wind load is
                // enabled.
                mSettingsVisible = mScreenObj.EnableSnowload | mScreenObj.EnableWindload;
            }
        }

        /// <summary>
        /// Clears and re-adds into the same collection instance, so bindings keep their reference
        /// and see each added item.
        /// </summary>
        public void RebuildDeadLoadList(List<string> orc)
        {
            DeadLoadList.Clear();
            foreach( string s in orc)
            {
                DeadLoadList.Add(s);
            }   
        }
        /// <summary>
        /// Creates the list under Id on first use; for a known Id it refills the existing
        /// collection so views already bound to it see the new items.
        /// </summary>
        public void RefreshCombo(string Id, List<string> items)
        {
            ObservableRangeCollection<string> combolist = new ObservableRangeCollection<string>();
            combolist.AddRange(items, NotifyCollectionChangedAction.Add);
            if (ComboLists.ContainsKey(Id))
            {
                ComboLists[Id].ReplaceRange(items);
            }
            else
            {
                ComboLists.Add(Id, combolist);
            }
            
            
        }
        /// <summary>
        /// Set the product and section
        /// </summary>
        public bool SetProductSection(int numsections, string strProduct, string strSection)
        {
            try
            {
                // Looks up the product by id or description and then the section by name from that
                // product's size list; a failed lookup ends in the catch.
                var product = Globals.CurrentJobElement.CurrentAnalysis.ProductCollection.ItemByIDorDescription(strProduct, true);
                var section = product.FullSizeList.Item(strSection, true);
                // ProductAndSection is only assigned once both lookups and the constructor
                // succeed, so on failure the previous value stays.
                ProductAndSection = new solsaFen.calsavikCS_ProductAndSection(Globals.COUNTRY,
                    Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultRegion,
                    numsections,
                    product,
                    section);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is reported through the global handler and signalled to the caller
                // as false rather than rethrown.
                Globals.HandleException(ex);
                return false;
            } 

        }
        /// <summary>
        /// Copies the working dead and live UDL lists into the bound collections; TempLoads must
        /// exist.
        /// </summary>
        public void RefreshObservableCollections()
        {
            try
            {
                DLItems.ReplaceRange(TempLoads.DeadLoadUDLColl);
                LLItems.ReplaceRange(TempLoads.LiveLoadUDLColl);

            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            
        }
        /// <summary>
        /// Reads and writes the working dead load list; setting it also refills DLItems so the
        /// bound list matches.
        /// </summary>
        public List<solsaFen.calsavikLoads.calsavikDeadLoadUDL> DeadLoadUDLColl { 
            get { return TempLoads.DeadLoadUDLColl; }
            set {
                TempLoads.DeadLoadUDLColl = value;
                DLItems.ReplaceRange(TempLoads.DeadLoadUDLColl);

            }
        }
        
        /// <summary>
        /// Same pattern as DeadLoadUDLColl for live loads, refilling LLItems on set.
        /// </summary>
        public List<solsaFen.calsavikLoads.calsavikLiveLoadUDL> LiveLoadUDLColl {
            get { return TempLoads.LiveLoadUDLColl; }
            set {
                TempLoads.LiveLoadUDLColl = value;
                LLItems.ReplaceRange(TempLoads.LiveLoadUDLColl);
            }
        }
        /// <summary>
        /// Exposes the working loads, not AllLoads, so the load picture reflects unaccepted edits.
        /// </summary>
        public solsaFen.calsavikLoads.calsavikAllLoads AllLoadsImageColl { get { return TempLoads; } 
        
        }
        /// <summary>
        /// a SpanSupp object for a complete loads / supports picture - one or more spans with UDL
        /// </summary>
        public calsavikCS_SpanSupportCollection SpanSuppImageColl { 
            get {
                // Falls back to the placeholder layout when the working layout cannot be drawn, so
                // the picture always has supports to show.
                if (TempSpanSuppColl.IsValidFordrawing)
                {
                    return TempSpanSuppColl;
                }
                else
                {
                    return AltSpanSuppColl;
                }                
            }
        }

        /// <summary>
        /// Builds a drawable dummy beam with SupportCount supports 90 wide, 3000 apart and 1200
        /// overhang at each end. For 2 supports: SL = 2400 + 180 + 3000 = 5580; supports at 1200
        /// and 1200 + 90 + 3000 = 4290, leaving 5580 - 4380 = 1200 past the last one.
        /// </summary>
        public void RebuildAltSpanSupp(int SupportCount)
        {
            AltSpanSuppColl = new calsavikCS_SpanSupportCollection();
            // Marked not drawable so it is never mistaken for a real layout.
            AltSpanSuppColl.IsValidFordrawing = false;
            int SL = 2400;
            SL = SL + (SupportCount * 90);
            SL = SL + ((SupportCount - 1) * 3000);
            AltSpanSuppColl.AddSupport(SL, 1200, 90);
            // Position just past the first support, the start of the first 3000 span.
            int Pos = 1200 + 90;
            for (int I = 1; I <= SupportCount - 1; I++)
            {
                Pos = Pos + 3000;
                AltSpanSuppColl.AddSupport(SL, Pos, 90);
                Pos = Pos + 90; //move past support 
            }
        }


        #endregion public properties


        #region ctor
        /// <summary>
        /// Defaults to two supports, matching the RebuildAltSpanSupp(2) call in the constructor.
        /// </summary>
        int mNumSupports = 2;
        /// <summary>
        /// Builds empty working collections and the fixed pick lists. Any exception is passed to
        /// the global handler, which can leave later collections unset.
        /// </summary>
        public ScreenViewModel(DITMenuItem inMenuItem)
        {
            try
            {
                MenuItemSelected = inMenuItem;
                SpanSuppColl = new calsavikCS_SpanSupportCollection();

                SpanSuppColl.IsValidFordrawing = false;
                // Working and accepted layouts share one instance until ResetSpans clones it.
                TempSpanSuppColl = SpanSuppColl;
                TempLoads = new solsaFen.calsavikLoads.calsavikAllLoads();

                // Gives the picture a two-support placeholder until the real layout is drawable.
                RebuildAltSpanSupp(2);


                LiveLoadList = new ObservableRangeCollection<calsavikCS_LiveLoad>();
                // Snapshot of the analysis live load types at construction; later changes to that
                // collection are not mirrored.
                LiveLoadList.AddRange(Globals.CurrentJobElement.CurrentAnalysis.LiveLoadCollection, NotifyCollectionChangedAction.Add);

                // Preset dead load values plus the entry that lets the user type their own value.
                DeadLoadList = new ObservableRangeCollection<string>(new[] { "40", "100", Constants.EnterAValue });

                DLItems = new ObservableRangeCollection<solsaFen.calsavikLoads.calsavikDeadLoadUDL>();
                LLItems = new ObservableRangeCollection<solsaFen.calsavikLoads.calsavikLiveLoadUDL>();

                HoleItems = new ObservableRangeCollection<HoleModel>();
                WebHoleGeometryList = new ObservableRangeCollection<string>(new[] { CIRCULAR_HOLE, SQUARE_HOLE, RECT_HOLE });
                ComboLists = new Dictionary<string, ObservableRangeCollection<string>>();
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        #endregion ctor



        #region observableProperties

        /// <summary>
        /// Shows the added-holes header; ResetNumWebHoles keeps it in step with HoleItems.Count.
        /// </summary>
        bool mAddedholesHdrVisible = false;
        public bool AddedholesHdrVisible
        {
            get { return mAddedholesHdrVisible; }
            set
            {
                SetProperty(ref mAddedholesHdrVisible, value);
            }

        }

        /// <summary>
        /// Backing field also set by the ScreenObj setter, which bypasses notification.
        /// </summary>
        bool mSettingsVisible =false;
        public bool SettingsVisible
        {
            get { return mSettingsVisible;}
            set
            {
                SetProperty(ref mSettingsVisible, value);
            }
        }

        private string mAddMemberText;
        public string AddMemberText
        {
            get { return mAddMemberText; }
            set
            {
                SetProperty(ref mAddMemberText, value);
            }
        }

        private string mNumHolesText;
        public string NumHolesText
        {
            get { return mNumHolesText; }
            set
            {
                SetProperty(ref mNumHolesText, value);
            }
        }

        private string mStartLoadEntry;

        public string StartLoadEntry
        {
            get { return mStartLoadEntry; }
            set
            {
                SetProperty(ref mStartLoadEntry, value);
            }
        }

        private string mEndLoadEntry;

        public string EndLoadEntry
        {
            get { return mEndLoadEntry; }
            set
            {
                SetProperty(ref mEndLoadEntry, value);
            }
        }

        /// <summary>
        /// Kept in step with SpanSuppColl.SupportCount by ResetSpans.
        /// </summary>
        public int NumSupports
        {
            get { return mNumSupports; }
            set { SetProperty(ref mNumSupports, value); }
        }


        private string mHoleHeightDiamEntry;

        public string HoleHeightDiamEntry
        {
            get { return mHoleHeightDiamEntry; }
            set
            {
                SetProperty(ref mHoleHeightDiamEntry, value);

            }
        }

        private string mHoleLengthEntry;

        public string HoleLengthEntry
        {
            get { return mHoleLengthEntry; }
            set
            {
                SetProperty(ref mHoleLengthEntry, value);

            }
        }

        /// <summary>
        /// Hole being entered or checked; ValidateHoleEntry stores the checked hole here and
        /// AddWebHole clears it.
        /// </summary>
        private HoleModel mNewHole;

        public HoleModel NewHole
        {
            get { return mNewHole; }
            set
            {
                SetProperty(ref mNewHole, value);
            }
        }

        private string mHolePositionEntry;

        public string HolePositionEntry
        {
            get { return mHolePositionEntry; }
            set
            {
                SetProperty(ref mHolePositionEntry, value);
            }
        }
        #endregion observableProperties

        #region Web Hole Designing
        /// <summary>
        /// Sets the count text and header from HoleItems.Count: 0 hides the header, 1 and more show
        /// it with singular or plural text.
        /// </summary>
        private void ResetNumWebHoles()
        {
            if (HoleItems.Count == 0)
            {
                NumHolesText = "There are no holes in this beam";
                AddedholesHdrVisible = false;
            }
            else
            {
                AddedholesHdrVisible = true;
                if (HoleItems.Count == 1)
                {
                    NumHolesText = "There is 1 hole in this beam";
                }
                else if (HoleItems.Count > 1)
                {
                    NumHolesText = "There are " + HoleItems.Count.ToString() + " holes added to the beam";
                }
            }

        }
        
        
        /// <summary>
        /// Add a hole of the given geometry from the entered position and sizes
        /// </summary>
        /// <param name="inWebHoleGeometry"></param>
        public void AddWebHole(string inWebHoleGeometry)
        {
            // Refreshes the count text before the new hole is added, so it shows the list as it
            // was before this call.
            ResetNumWebHoles();
            int length = 0;
            int hiDdiameter;
            int position = 0;
            calsavikEnumHoleShape choleshape = calsavikEnumHoleShape.Circular;
            // Unparsable or empty entries leave the value at 0, so a blank field adds a zero-sized
            // or zero-position hole.
            Int32.TryParse(HolePositionEntry, out position);
            Int32.TryParse(HoleHeightDiamEntry, out hiDdiameter);
            Int32.TryParse(HoleLengthEntry, out length);

            switch (inWebHoleGeometry)
            {
                // For a circle the entered position is taken as the centre and the width equals
                // the diameter.
                case CIRCULAR_HOLE:
                    choleshape = calsavikEnumHoleShape.Circular;
                    length = hiDdiameter;
                    break;
                case SQUARE_HOLE:
                    // For a square the entered position is the left edge, so half the side is
                    // added to get the centre: position 1000 with side 300 gives centre 1150.
                    position += hiDdiameter / 2;
                    choleshape = calsavikEnumHoleShape.Square;
                    length = hiDdiameter;
                    break;
                case RECT_HOLE:
                    // For a rectangle the centre is the left edge plus half the entered length:
                    // 1000 with length 400 gives 1200.
                    position += length / 2;
                    choleshape = calsavikEnumHoleShape.Rectangular;
                    break;
            }

            HoleModel hm = new HoleModel(position, choleshape, hiDdiameter, length);
            // New holes start unchecked; the design run later sets status and message through
            // UpdateHoleMessages.
            hm.HoleErrorMessage = "Not designed";

            HoleItems.Add(hm);
            NewHole = new HoleModel();

            // Sorting relabels every hole, so labels follow position order rather than entry
            // order.
            SortHoles();

            // Entry fields are cleared so the next hole starts blank.
            HoleLengthEntry = "";
            HoleHeightDiamEntry = "";
            HolePositionEntry = "";
        }



        /// <summary>
        /// Orders HoleItems by CentrePosition with an exchange sort: each slot a is compared with
        /// every later slot and swapped whenever the later hole is nearer the start. Holes at
        /// positions 3000, 1000, 2000 end as 1000, 2000, 3000.
        /// </summary>
        public void SortHoles()
        {
            HoleModel OrigHm = null;
            HoleModel SrchHm = null;

            for (int a = 0; a < HoleItems.Count - 1; a++)
            {
                OrigHm = HoleItems[a];
                // Starting at b = a compares the slot with itself first, which never swaps.
                for ( int b= a;b < HoleItems.Count; b++)
                {
                    SrchHm = HoleItems[b];
                    if (OrigHm.CentrePosition > SrchHm.CentrePosition)
                    {
                        ShuffleHoles(a, b);
                        // After a swap the slot holds a new hole, so later comparisons must use
                        // it.
                        OrigHm = HoleItems[a];
                    }
                }
            }
            // now label the points
            for (int a = 0; a <= HoleItems.Count - 1; a++)
            {
                OrigHm = HoleItems[a];
                // 65 is 'A', so holes are lettered A, B, C in order along the beam.
                char ch = System.Convert.ToChar(65+a);
                OrigHm.HoleLabel = ch.ToString();
            }
        }


        /// <summary>
        /// Swaps through the indexer so the observable collection reports each replacement.
        /// </summary>
        private void ShuffleHoles(int From, int To)
        {
            HoleModel tempHm = HoleItems[From];
            HoleItems[From] = HoleItems[To];
            HoleItems[To] = tempHm;
        }

        public bool ValidateHoleEntry(HoleModel newhole)
        {
            // Picks the check by cross section: I-joists use the web hole check, solid sections
            // the solid check, and any other section returns false without checking.
            if (ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.iJoist)
            {
                return ValidateWebHoleEntry(newhole);

            }
            else if (ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.Solid)
            {
                return ValidateSolidHoleEntry(newhole);
            }
            return false;
        }

        /// <summary>
        /// Checks NewHole together with the holes already in HoleItems for a solid section. It
        /// returns true early when the size is incomplete; otherwise it returns false once the
        /// check has run, and the outcome is left on each hole's HoleStatus and HoleErrorMessage.
        /// </summary>
        bool ValidateSolidHoleEntry(HoleModel newhole)
        {
            ResetNumWebHoles();
            NewHole = newhole;
            bool IsValidated = false;
            int length = 0;
            int hiDdiameter = 0;
            int position = 0;
            // Sizes come from the entry fields, not from newhole; unparsable text reads as 0.
            Int32.TryParse(HolePositionEntry, out position);
            Int32.TryParse(HoleHeightDiamEntry, out hiDdiameter);
            Int32.TryParse(HoleLengthEntry, out length);

            newhole.HoleErrorMessage = "";
            // With no height, or a rectangle with no length, the hole is incomplete, so true is
            // returned and nothing is checked or reset.
            if ((hiDdiameter == 0)
                | ((newhole.HoleShape == calsavikEnumHoleShape.Rectangular) & (length == 0)))
            {
                return true;
            }
            //  for each new or amended hole, reset the holestatus
            foreach(HoleModel hole in HoleItems)
            {
                // Every existing hole is reset because adding one can change whether the others
                // pass.
                hole.HoleStatus = HoleModel.eHoleStatus.notDesigned;
                hole.HoleErrorMessage = "";
            }
            
            // 64 + Count + 1 gives the next letter: with two holes already listed, 67 gives 'C'.
            char ch = System.Convert.ToChar(64 + HoleItems.Count + 1);
            NewHole.HoleLabel = ch.ToString();
            // Copies the existing holes into a new list of the base hole type; the new hole is
            // passed separately.
            List<calsavikMemberHole> holes = new List<calsavikMemberHole>(HoleItems);

            // The cast requires the selected section to be a solid section; any other type throws
            // here.
            calsavikCS_SolidSection sec = (calsavikCS_SolidSection)(ProductAndSection.Section);

            // The library check writes messages onto the holes it rejects, using the working
            // layout and point loads, so loads and spans must be current first.
            calsavikCS_SpanSupportCollection.ValidateSolidHoles(sec,
                TempSpanSuppColl,
                holes,
                NewHole,
                TempLoads.PointLoadColl );


            if (!string.IsNullOrEmpty(NewHole.HoleErrorMessage))
            {
                // A non-empty message after the check marks the hole failed.
                NewHole.HoleStatus = HoleModel.eHoleStatus.Failed;
            }
            
            foreach (HoleModel h in HoleItems)
            {
                // if there is a failure - its likely due to adding a larger hole after those smaller ones that were previously added.
                if (!string.IsNullOrEmpty(h.HoleErrorMessage))
                {
                    h.HoleStatus = HoleModel.eHoleStatus.Failed;
                }
            }

            return IsValidated;

        }

        /// <summary>
        /// Same flow as ValidateSolidHoleEntry for I-joists, with a maximum height test first and a
        /// position test before the size test.
        /// </summary>
        bool ValidateWebHoleEntry(HoleModel newhole)
        {
            ResetNumWebHoles();
            NewHole = newhole;
            bool IsValidated = false;

            int length = 0;
            int hiDdiameter = 0;
            int position = 0;
            Int32.TryParse(HolePositionEntry, out position);
            Int32.TryParse(HoleHeightDiamEntry, out hiDdiameter);
            Int32.TryParse(HoleLengthEntry, out length);

            newhole.HoleErrorMessage = "";

            // The cast requires an I-beam section; a hole taller than its MaximumHoleHeight fails
            // at once with a message, and false is returned before any other check.
            if (newhole.HeightDiameter > ((calsavikCS_IbeamSection)(ProductAndSection.Section)).MaximumHoleHeight) 
            {
                newhole.HoleErrorMessage = "The height/diameter is too large for this section size";
                return false;
            }

            // Without a position the hole cannot be placed, so true is returned and nothing else
            // is checked.
            if (string.IsNullOrEmpty(HolePositionEntry))
            {
                return true;
            }
            if ((hiDdiameter == 0)
                | ((newhole.HoleShape == calsavikEnumHoleShape.Rectangular) & (length == 0)))
            {
                return true;
            }

            //  for each new or amended hole, reset the holestatus
            foreach (HoleModel hole in HoleItems)
            {
                hole.HoleStatus = HoleModel.eHoleStatus.notDesigned;
                hole.HoleErrorMessage = "";
            }

            // Label is the next letter after the current holes, as in the solid check.
            char ch = System.Convert.ToChar(64 + HoleItems.Count + 1);
            NewHole.HoleLabel = ch.ToString();

            double MaximumHoleHeight = ((calsavikCS_IbeamSection)(ProductAndSection.Section)).MaximumHoleHeight;
            // create a list of the new holes (ie. hypothetical)
            List<calsavikMemberHole> holes = new List<calsavikMemberHole>(HoleItems);

            // Runs the library web hole check on the existing holes plus NewHole against the
            // working layout and point loads.
            calsavikCS_SpanSupportCollection.ValidateHoles(TempSpanSuppColl,
                holes,
                NewHole,
                TempLoads.PointLoadColl );


            // Failure is read from the message the check left on the hole.
            if (!string.IsNullOrEmpty(NewHole.HoleErrorMessage))
            {
                NewHole.HoleStatus = HoleModel.eHoleStatus.Failed;
            }
            // Existing holes can fail too once a larger hole is added beside them.
            foreach (HoleModel h in HoleItems)
            {
                // if there is a failure - its likely due to adding a larger hole after those smaller ones that were previously added.
                if (!string.IsNullOrEmpty(h.HoleErrorMessage))
                {
                    h.HoleStatus = HoleModel.eHoleStatus.Failed;
                }
            }

            return IsValidated;

        }

        #endregion Web Hole Designing



        #region border Loading

        public void ResetSpans()
        {
            // Clears the hole entry fields so no half-entered hole survives a reset.
            HoleHeightDiamEntry = string.Empty;
            HolePositionEntry = string.Empty;
            // If the Temp Span collection has something overwritten then reset it from the original.
            TempSpanSuppColl = SpanSuppColl.Clone();

            // Holes are dropped along with the layout edits, and the count text and support count
            // are brought back in step.
            HoleItems.Clear();
            ResetNumWebHoles();
            NumSupports = SpanSuppColl.SupportCount;
         

        }
        /// <summary>
        /// Empties the screen list and the accepted layout's holes, and refreshes the count text.
        /// </summary>
        public void ResetHoles()
        {
            HoleItems.Clear();
            ResetNumWebHoles();
            HoleItems.Clear();
            SpanSuppColl.Member_Holes.Clear();
        }
        /// <summary>
        /// Moves the working layout into SpanSuppColl and gives it the current HoleItems as its
        /// holes.
        /// </summary>
        public void AcceptTempSpans()
        {
            // Span screen is accepted
            SpanSuppColl.Member_Holes.Clear();
            // From here SpanSuppColl and TempSpanSuppColl are the same object until ResetSpans
            // clones it again.
            SpanSuppColl = TempSpanSuppColl; // come back to original object.
            // Holes are copied in by reference, so later changes to a HoleModel are seen by the
            // accepted layout.
            SpanSuppColl.Member_Holes.AddRange(HoleItems);
        }

        /// <summary>
        /// Discards load edits: the bound lists show the accepted loads and TempLoads becomes a
        /// fresh clone of AllLoads.
        /// </summary>
        public void ResetLoads()
        {
            StartLoadEntry = "";
            EndLoadEntry = "";
            DLItems.ReplaceRange(AllLoads.DeadLoadUDLColl);
            LLItems.ReplaceRange(AllLoads.LiveLoadUDLColl);
            // Cloning keeps later edits on TempLoads from reaching AllLoads.
            TempLoads = AllLoads.Clone();
        }
        /// <summary>
        /// Accepts the working loads as the accepted set and refreshes the bound lists from them.
        /// </summary>
        public void AcceptTempLoads()
        {
            // After this AllLoads and TempLoads are one object, so further edits change AllLoads
            // until ResetLoads clones it.
            AllLoads = TempLoads;
            // Span screen is accepted
            DLItems.ReplaceRange(TempLoads.DeadLoadUDLColl);
            LLItems.ReplaceRange(TempLoads.LiveLoadUDLColl);
        }

        /// <summary>
        /// Add a dead load over the entered start and end positions and rebuild the dead load UDLs
        /// </summary>
        public void AddDeadLoad(string deadload)
        {
            // Merges the entered start, end and value with the existing dead UDLs by painting a
            // load value onto each millimetre of the member, then rebuilding UDLs from runs of
            // equal values.
            int startPos;
            int endPos;
            double loadValue;
            List<int> starts = new List<int>();
            List<int> ends = new List<int>();
            List<double> values = new List<double>();

            // Existing UDLs go first so the new load, painted last, overrides them where they
            // overlap.
            foreach (solsaFen.calsavikLoads.calsavikDeadLoadUDL udl in TempLoads.DeadLoadUDLColl)
            {
                starts.Add(udl.StartPosition);
                ends.Add(udl.RightPosition);
                values.Add(udl.Value);
            }
            // Unparsable start, end or value text gives 0; a 0 end paints nothing for the new
            // load.
            Int32.TryParse(mStartLoadEntry, out startPos);
            Int32.TryParse(mEndLoadEntry, out endPos);
            Double.TryParse(deadload, out loadValue);
            starts.Add(startPos);
            ends.Add(endPos);
            values.Add(loadValue);

            // load value at each millimetre along the member
            double[] loadAtPos = new double[TempSpanSuppColl.TotalLengthSpansAndSupports + 1];
            // Each load covers positions start+1 through end, so a load from 2 to 5 paints
            // millimetres 3, 4 and 5.
            for (int i = 0; i < starts.Count; i++)
            {
                // An end beyond TotalLengthSpansAndSupports indexes past the array and throws, so
                // positions must fit the member.
                for (int mm = starts[i] + 1; mm <= ends[i]; mm++)
                {
                    loadAtPos[mm] = values[i];
                }
            }

            // Scans the painted values, opening a run when the value changes and closing it when a
            // non-zero run ends.
            double lastValue = 0;
            int segStart = 1;
            int index = 0;
            List<int> newStarts = new List<int>();
            List<int> newEnds = new List<int>();
            List<double> newValues = new List<double>();
            foreach (double value in loadAtPos)
            {
                // Values are cast to int before comparison, so runs and stored UDL values are
                // whole numbers.
                int current = (int)value;
                // A change after a loaded run closes it: the run starts one before its first
                // painted millimetre and ends at the last one. With length 10 and load 40 from 2
                // to 5, index 6 closes a run from 2 to 5 at 40.
                if (!(current == lastValue) & lastValue > 0)
                {
                    newStarts.Add(segStart - 1);
                    newEnds.Add(index - 1);
                    newValues.Add(lastValue);
                    segStart = index;
                }
                else if (!(current == lastValue))
                {
                    // A change after an unloaded stretch only opens a new run; zero gaps between
                    // loads are not stored.
                    segStart = index;
                }
                lastValue = current;
                index++;
            }
            // The last open run always becomes a UDL to the end of the member; in the example
            // above this is 5 to 10 at 0.
            newStarts.Add(segStart - 1);
            newEnds.Add(TempSpanSuppColl.TotalLengthSpansAndSupports);
            newValues.Add(lastValue);

            TempLoads.DeadLoadUDLColl.Clear();
            for (int i = 0; i < newStarts.Count; i++)
            {
                // Position takes a start and a length, so the length is end minus start.
                TempLoads.DeadLoadUDLColl.Add(new solsaFen.calsavikLoads.calsavikDeadLoadUDL(new calsavikCS_Position(newStarts[i], newEnds[i] - newStarts[i]), newValues[i]));
            }
            // The bound list is refilled from the rebuilt UDLs so the screen shows the merged
            // loads.
            DLItems.Clear();
            DLItems.AddRange(TempLoads.DeadLoadUDLColl, NotifyCollectionChangedAction.Add);
            StartLoadEntry = "";
            EndLoadEntry = "";
        }

        /// <summary>
        /// Add a live load over the entered start and end positions and rebuild the live load UDLs
        /// </summary>
        public void AddLiveLoad(string strLiveLoad)
        {
            int startPos;
            int endPos;
            List<int> starts = new List<int>();
            List<int> ends = new List<int>();
            List<string> loadIds = new List<string>();

            foreach (solsaFen.calsavikLoads.calsavikLiveLoadUDL udl in TempLoads.LiveLoadUDLColl)
            {
                starts.Add(udl.StartPosition);
                ends.Add(udl.RightPosition);
                calsavikCS_LiveLoad liveLoad = udl.Value;
                // Ids, not values, are painted so the rebuilt UDLs can look the load type back up.
                loadIds.Add(liveLoad.Id());
            }
            Int32.TryParse(StartLoadEntry, out startPos);
            Int32.TryParse(EndLoadEntry, out endPos);
            starts.Add(startPos);
            ends.Add(endPos);
            // The new load is painted last, so its id replaces existing ones where they overlap.
            loadIds.Add(strLiveLoad);

            // live load id at each millimetre along the member
            string[] loadAtPos = new string[TempSpanSuppColl.TotalLengthSpansAndSupports + 1];
            for (int i = 0; i < starts.Count; i++)
            {
                // Covers start+1 through end; an end beyond the member length throws.
                for (int mm = starts[i] + 1; mm <= ends[i]; mm++)
                {
                    loadAtPos[mm] = loadIds[i];
                }
            }

            // A null id marks an unloaded millimetre.
            string lastId = null;
            int segStart = 1;
            int index = 0;
            List<int> newStarts = new List<int>();
            List<int> newEnds = new List<int>();
            List<calsavikCS_LiveLoad> newLoads = new List<calsavikCS_LiveLoad>();
            foreach (string id in loadAtPos)
            {
                // A change after a loaded run closes that run with the load type of its id.
                if (id != lastId & lastId != null)
                {
                    newStarts.Add(segStart - 1);
                    newEnds.Add(index - 1);
                    // The run's load type is looked up by id in the analysis collection.
                    newLoads.Add(Globals.CurrentJobElement.CurrentAnalysis.LiveLoadCollection[lastId]);
                    segStart = index;
                }
                else if (id != lastId)
                {
                    segStart = index;
                }
                lastId = id;
                index++;
            }
            // The last open run always becomes a UDL to the end of the member, using the last id
            // seen.
            newStarts.Add(segStart - 1);
            newEnds.Add(TempSpanSuppColl.TotalLengthSpansAndSupports);
            newLoads.Add(Globals.CurrentJobElement.CurrentAnalysis.LiveLoadCollection[lastId]);

            // The working live load list is replaced and then mirrored into LLItems.
            TempLoads.LiveLoadUDLColl.Clear();
            for (int i = 0; i < newStarts.Count; i++)
            {
                TempLoads.LiveLoadUDLColl.Add(new solsaFen.calsavikLoads.calsavikLiveLoadUDL(new calsavikCS_Position(newStarts[i], newEnds[i] - newStarts[i]), newLoads[i]));
            }
            LLItems.Clear();
            LLItems.AddRange(TempLoads.LiveLoadUDLColl, NotifyCollectionChangedAction.Add);
            StartLoadEntry = "";
            EndLoadEntry = "";
        }


        #endregion border Loading
        
        
        #region holes further processing
        /// <summary>
        /// Fills the entry fields from an existing hole so it can be edited, undoing the centre
        /// shift AddWebHole applies: a rectangle centred at 1200 with width 400 shows position
        /// 1000.
        /// </summary>
        public void RedesignHole(HoleModel Orighole)
        {
            HoleHeightDiamEntry = Orighole.HeightDiameter.ToString();
            if ((Orighole.HoleShape == calsavikEnumHoleShape.Rectangular)
                | (Orighole.HoleShape == calsavikEnumHoleShape.Square))
            {
                HoleLengthEntry = Orighole.Width.ToString();
                HolePositionEntry = (Orighole.CentrePosition - Orighole.Width / 2).ToString();
            }
            else
            {
                HolePositionEntry = Orighole.CentrePosition.ToString();
            }
            ResetNumWebHoles();
        }

        /// <summary>
        /// A new Command is created each time the property is read; the action removes the hole and
        /// refreshes the count text.
        /// </summary>
        public Command<HoleModel> RemoveHoleCommand => new Command<HoleModel>
        (
            (MemberHole) =>
            {
                HoleItems.Remove(MemberHole);
                ResetNumWebHoles();
            }
        );

        /// <summary>
        /// True when any hole has Failed status; an empty list gives false.
        /// </summary>
        public bool HasHoleErrors()
        {
            bool ret = false;
            foreach (HoleModel hole in HoleItems)
            {
                if (hole.HoleStatus == HoleModel.eHoleStatus.Failed)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Marks every hole as passing, then marks the 1-based hole numbers in HoleFailNo from
        /// index 1 on as failed; element 0 is not read. A number outside 1 to Count throws.
        /// </summary>
        public void UpdateHoleMessages(int[] HoleFailNo)
        {
            ResetNumWebHoles();
            foreach (HoleModel h1 in HoleItems)
            {
                h1.HoleStatus = HoleModel.eHoleStatus.Ok;
                h1.HoleErrorMessage = "Hole meets design criteria";
            }

            for (int I = 1; I < HoleFailNo.Length; I++)
            {
                HoleItems[HoleFailNo[I] - 1].HoleErrorMessage = "Hole does not meet design criteria";
                HoleItems[HoleFailNo[I] - 1].HoleStatus = HoleModel.eHoleStatus.Failed;
            }
            // Reloads the load lists from the working loads along with the hole update.
            RefreshObservableCollections();
            //To refresh this part of the draw collection
            ObservableRangeCollection <HoleModel> orcTemp = new ObservableRangeCollection<HoleModel>(HoleItems) ;
            HoleItems = new ObservableRangeCollection<HoleModel>();
            foreach (HoleModel item in orcTemp)
            {
                HoleItems.Add(new HoleModel((HoleModel)item));
            }
        }

        /// <summary>
        /// Lets each hole reset its own status.
        /// </summary>
        public void ResetHolesStatus()
        {                        
            foreach (HoleModel h1 in HoleItems)
            {
                h1.ResetStatus();             
            }
        }
        #endregion

        #region Add to project 
        /// <summary>
        /// // Creates a calculator member to add to a project
        /// </summary>
        public calsavikCS_MemberCalculator CreateMember( byte[] SpanImage, byte[] WebHoleImage = null)
        {

            // Builds the member from the current analysis country and region, dit6Member and
            // Settings, stamped with the current time.
            calsavikCS_MemberCalculator paMemb = new calsavikCS_MemberCalculator(calsavikEnumScreenNames.dIT6, Globals.CurrentJobElement.CurrentAnalysis.Country, Globals.CurrentJobElement.CurrentAnalysis.Region, dit6Member, DateTime.Now, this.Settings);

            // Inputs and images must be added before FinishMember appends the installation notes.
            CreateCalculatorMember("Floor Joist supporting floor loads only", ref paMemb, SpanImage, WebHoleImage);

            this.FinishMember(ref paMemb, dit6Member);

            return paMemb;
        }

        public async Task<calsavikCS_MemberCalculator> AddMemberToProject(byte[] SpanImage, byte[] WebHoleImage = null)
        {
            try
            {
                // A project is created on demand when none is open.
                if (Globals.CurrentJobElement.CurrentJob == null)
                {
                    Globals.CurrentJobElement.CurrentJob = await Globals.CreateNewProject();

                }
                
                calsavikCS_MemberCalculator item = this.CreateMember(SpanImage, WebHoleImage);

                // Returns the member only when adding it succeeds; on failure or any exception the
                // result is null.
                if (await Globals.AddMemberToProject(item))
                {
                    this.AddMemberText = Constants.Add_Member_CurrentProject;
                    return item;
                }
                else
                {
                    return null;
                }                
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }


        /// <summary>
        /// Fills the member's design inputs in a fixed order: suffix, spans, spacing, optional
        /// lateral restraint, optional snow zone, the span image and, when given, a web hole case.
        /// </summary>
        void CreateCalculatorMember(string Title, ref calsavikCS_MemberCalculator memb, byte[] SpanImage, byte[] WebHoleImage)
        {
            string strU = "";
            memb.MemberDescription = Title;
            // Builds a text of the span lengths in metres, with cantilevers when their lengths are
            // above zero.
            if (this.SpanSuppColl.CantileverALength > 0)
            {
                strU = this.SpanSuppColl.CantileverALengthM.ToString("####0.00") + " m cantilever";
            }
            // Spans are indexed from 1 and lengths are divided by 1000 to show metres.
            strU = strU + (this.SpanSuppColl.Spans[1].Pos.Length / 1000).ToString("####0.0") + " m";
            if (this.SpanSuppColl.SpanCount > 1)
            {
                for (int I = 1; I < this.SpanSuppColl.SpanCount; I++)
                {
                    strU = strU + (this.SpanSuppColl.Spans[I].Pos.Length / 1000).ToString("####0.0") + " m";
                }
                strU = strU + " - continuous";
            }
            else
            {
                strU = strU + " - single";
            }
            if (this.SpanSuppColl.CantileverBLength > 0)
            {
                strU = strU + this.SpanSuppColl.CantileverBLengthM.ToString("####0.00") + " m cantilever";
            }
            // Calculator input-output.
            calsavikCS_DesignInput DI;

            memb.DesignInputs.Add(new calsavikCS_DesignInput("SUFFIX", "FJ")); // FJ Floor Joist
            calsavikCS_DesignCertFieldData DCFD;
            DCFD = new calsavikCS_DesignCertFieldData("", "", "", true, "");

            memb.DesignInputs.Add(new calsavikCS_DesignInput("Span/s", "See drawing under Loading & support", DCFD));
            DCFD = new calsavikCS_DesignCertFieldData("Spacing", "[0] mm c/c", "Spacing", false, "");

            // Spacing is both recorded as an input and copied onto the member's scenario.
            memb.DesignInputs.Add(new calsavikCS_DesignInput("Spacing", dit6Member.Spacing.ToString(), DCFD));
            memb.ScenarioDesign.Spacing = dit6Member.Spacing;

            // The restraint input is added only when a ceiling is attached.
            if (this.dit6Member.CeilingAttached)
            {
                memb.DesignInputs.Add(new calsavikCS_DesignInput("Lateral restraint condition", "Bottom edge restrained by ceiling / ceiling battens at 600 crs max."));
            }
            //Added 19/03/2013 - to ensure report produced SNOWZONE if Snowload was done. Needed to select the correct instruction line
            DI = new calsavikCS_DesignInput();

            // The snow zone is added only when a snow class exists and has a non-empty zone.
            if (Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass != null) //FIX FOR NZ, Where the SnowZone is undefined
            {
                if(!string.IsNullOrEmpty(Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass.SnowZone))
                {
                    DI.FieldName = "SNOWZONE";
                    DI.FieldValue = Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass.SnowZone;
                    memb.DesignInputs.Add(DI);
                }
                
            }
            //End 19/03/2013 

            DI = new calsavikCS_DesignInput();
            // The span drawing is carried as an image on its own design input.
            calsavikCS_Image im1 = new calsavikCS_Image();
            im1.ImageBytes = SpanImage;
            DI.Images.Add(im1);
            memb.DesignInputs.Add(DI);

            // Without a web hole image no web penetration case is added.
            if(WebHoleImage != null)
            {
                AddWebHoleCase(ref memb, WebHoleImage);
            }
        }

        /// <summary>
        /// Adds one web penetration case with the given image and copies of every hole on the
        /// accepted layout.
        /// </summary>
        public void AddWebHoleCase(ref calsavikCS_MemberCalculator memb, byte[] WebHoleImage)
        {
            string Case = "Common joists only - not supporting concentrated loads from jamb studs";
            calsavikCS_MemberCalculator.calsavikColl_WebPenetrationCase wpc;
            wpc = new calsavikCS_MemberCalculator.calsavikColl_WebPenetrationCase();
            wpc.Heading = Case;
            wpc.Image = new calsavikCS_Image();
            wpc.Image.ImageBytes = WebHoleImage;
            foreach (calsavikMemberHole h in this.SpanSuppColl.Member_Holes)
            {
                // Each hole is copied, so later edits on the screen do not change the stored case.
                wpc.Holes.Add(new calsavikMemberHole(h));
            }
            memb.WebPenetrationCases.Add(wpc);
        }

        /// <summary>
        /// Checks the bearing length needed at each support against the support's length and lists
        /// the supports that fall short by letter. Msg is only written when one fails; the result
        /// is true when all pass.
        /// </summary>
        public bool CheckBearing(ref string Msg)
        {
            // Arrays are sized Count + 1 so supports can be indexed from 1; slot 0 is not used.
            int[] br = new int[this.SpanSuppColl.SupportCount + 1];
            int[] wb = new int[this.SpanSuppColl.SupportCount + 1];

            int intBr = 0;
            int intWb = 0;
            bool Flag;
            bool Inadequate;

            string strS = "";
            for (int I = 1; I <= this.SpanSuppColl.SupportCount; I++)
            {
                this.dit6Member.Results.Reactions.GetBearing(I, ref intBr, ref intWb);
                br[I] = br[I] + intBr;
                wb[I] = wb[I] + intWb;
            }
            Inadequate = false;
            for (int I = 1; I <= this.SpanSuppColl.SupportCount; I++)
            {
                Flag = false;
                // A support fails when its bearing exceeds its length, unless a non-zero wb value
                // fits within it: length 90, br 120, wb 80 passes, while wb 0 fails.
                if (br[I] > this.SpanSuppColl.Supports[I].Length)
                {
                    Flag = true;
                    //Added 11/08/2014
                    if (wb[I] > 0) //NZ Only
                    {
                        if (wb[I] > this.SpanSuppColl.Supports[I].Length)
                        {
                            Flag = true;
                        }
                        else
                        {
                            Flag = false;
                        }
                    }
                    //End 11/08/2014
                }
                if (Flag)
                {
                    if (strS != "")
                    {
                        strS = strS + ", ";
                    }
                    // I + 64 letters supports from 1: support 1 is 'A', support 3 is 'C'.
                    strS = strS + Convert.ToChar(I + 64);
                    Inadequate = true;
                }
            }
            if (Inadequate)
            {
                Msg = "The bearing at support/s " + strS + " is not adequate";
            }
            return !Inadequate;
        }

        /// <summary>
        /// Builds at most one note asking for web stiffeners at supports whose bearing length is
        /// too short and whose non-zero wb value is at least the support length.
        /// </summary>
        public static List<calsavikCS_InstallationNote> BearingNotes(calsavikCS_ScenarioDesign ScenarioDesign)
        {
            List<calsavikCS_InstallationNote> lstINotes = new List<calsavikCS_InstallationNote>();
            calsavikCS_InstallationNote INote = null;
            short I;
            calsavikCS_LoadCaseReaction LoadCaseReaction = null;
            short Br;
            short Wb;
            short[] br = null;
            short[] wb = null;
            string mNote="";

            br = new short[ScenarioDesign.SpanSupportList.SupportCount + 1];
            wb = new short[ScenarioDesign.SpanSupportList.SupportCount + 1];

            // Determine the total bearing for each support.  
            I = 0;
            // Supports are numbered from 1 as they are enumerated, matching the reaction lookup.
            foreach (var support in ScenarioDesign.SpanSupportList.Supports)
            {
                I++;
                Br = 0;
                Wb = 0;
                // Takes the largest Br and WB over all load cases for the support.
                foreach (calsavikCS_LoadCaseReaction lcr in ScenarioDesign.Results.Reactions.GetLoadCaseSupportReactions(I))
                {
                    LoadCaseReaction = lcr;
                    if (LoadCaseReaction.Br > Br)
                    {
                        // Convert.ToInt16 throws when a value exceeds the short range.
                        Br = Convert.ToInt16(LoadCaseReaction.Br);
                    }
                    if (LoadCaseReaction.WB > Wb)
                    {
                        Wb = Convert.ToInt16(LoadCaseReaction.WB);
                    }
                }
                br[I] = (short)(br[I] + Br);
                wb[I] = (short)(wb[I] + Wb);
            }
            I = 0;
            foreach (var item in ScenarioDesign.SpanSupportList.Supports)
            {
                I = (short)(I + 1);
                // Only supports shorter than their bearing are considered; for those, a wb value
                // of zero adds no note.
                if (item.Pos.Length < br[I])
                {
                    if ((wb[I] > 0 & wb[I] >= item.Pos.Length)) //NZ only
                    {
                        if (!string.IsNullOrEmpty(mNote))
                        {
                            mNote = mNote + ", ";
                        }
                        // Supports are named by letter, 'A' for the first.
                        mNote = mNote + Convert.ToChar(I + 64);
                    }
                }
            }
            if (!string.IsNullOrEmpty(mNote))
            {
                INote = new calsavikCS_InstallationNote();
                // Failing supports are listed in one sentence, such as "A, C".
                INote.ShortText = $"Install web stiffeners at support/s {mNote} as per Detail F6";
                lstINotes.Add(INote);
            }

            return lstINotes;
        }

        /// <summary>
        /// Appends installation notes to the member: product and hole notes by cross section, then
        /// cantilever notes when either cantilever has length. The notes depend on the point wall
        /// loads on the cantilevers, any outrigger and the cantilever reinforcement.
        /// </summary>
        void FinishMember(ref calsavikCS_MemberCalculator Member, calsavikCS_ScenarioDesign dit6)
        {
            calsavikOutrigger outi = null;

            calsavikCS_InstallationNote INote = null;
            bool banLocSp;
            bool banLocBal;
            bool banMultiPr;
            bool blnIsCommCL = false;
            bool banCtsSpans = false;
            bool banShortCant = false;
            // Solid sections get their own note set; other sections get one general installation
            // note.
            if (dit6.Product().CrossSection == calsavikEnumCrossSection.Solid)
            {
                INote = designITLists.ALLINSTALLATIONNOTES.GetNote("ID=DETAILH20");
                Member.ScenarioDesign.Results.Notes.Add(INote);
                // A depth to breadth ratio above 4 adds a blocking note.
                if ((dit6.Section().DepthDisplay / dit6.Section().BreadthDisplay) > 4)
                {
                    INote = new calsavikCS_InstallationNote();
                    if (blnIsCommCL)
                    {
                        INote.ShortText = "Provide intermittent blocking along lines of support - refer Commercial Floors Guide for Installation";
                    }
                    else
                    {
                        INote.ShortText = "Provide intermittent blocking along lines of support - refer AS 1684";
                    }
                    Member.ScenarioDesign.Results.Notes.Add(INote);
                }
                if (blnIsCommCL)
                {
                    INote = GetGenericNote("INSTALLATION_COMMERCIAL");
                    Member.ScenarioDesign.Results.Notes.Add(INote);
                }
                // Hole notes are added only when the accepted layout has holes.
                if (this.SpanSuppColl.Member_Holes.Count > 0)
                {
                    INote = new calsavikCS_InstallationNote();
                    INote.ShortText = "Drill holes carefully";
                    Member.ScenarioDesign.Results.Notes.Add(INote);

                    bool blnGT200 = false;
                    bool blnLE8 = false;
                    bool blnGT8LE4 = false;
                    foreach (calsavikMemberHole h in this.SpanSuppColl.Member_Holes)
                    {
                        // Flags sum to a code: 1 for a section 200 deep or more, 2 for holes up to
                        // D/8, 4 for larger holes. The depth test does not depend on the hole, so
                        // either every hole sets 1 or none does, and the code is 1, 2, 4 or 6. For
                        // depth 160, D/8 is 20: a 20 hole gives 2, a 40 hole 4, both 6.
                        if (Member.ProductAndSection().Section.DepthDisplay >= 200)
                        {
                            blnGT200 = true;
                        }
                        else if (h.HeightDiameter <= (Member.ProductAndSection().Section.DepthDisplay / 8))
                        {
                            blnLE8 = true;
                        }
                        else
                        {
                            blnGT8LE4 = true;
                        }
                    }
                    int intHole = 0;
                    if (blnGT200)
                    {
                        intHole = 1;
                    }
                    if (blnLE8)
                    {
                        intHole = intHole + 2;
                    }
                    if (blnGT8LE4)
                    {
                        intHole = intHole + 4;
                    }
                    // Each possible code adds its own pair or set of spacing and edge notes.
                    if (intHole == 1)
                    {
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Not more than one hole per 1.8m of span";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Edge of hole not less than 50 mm from either edge of joist";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                    }
                    else if (intHole == 2)
                    {
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Not more than three holes per 1.8m of span";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Maximum spacing between edges of holes of not less than the depth of the joist";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                    }
                    else if (intHole == 4)
                    {
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Not more than one hole per 1.8m of span";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Edge of hole not less than D/3 of either edge of the joist";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                    }
                    else if (intHole == 6)
                    {
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Not more than three holes <= D/8 per 1.8m of span";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Maximum spacing between edges of holes <= D/8 of not less than the depth of the joist";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Not more than one hole between D/8 and D/4 per 1.8m of span";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Edge of hole between D/8 and D/4 not less tha n D/3 of either edge of the joist";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                    }
                }
            }
            else
            {
                if (blnIsCommCL)
                {
                    INote = GetGenericNote("INSTALLATION_COMMERCIAL");
                }
                else if (dit6.Product().IsCALSAVIKProduct)
                {
                    // New Zealand uses a separate note key for these products.
                    if (Globals.CURRENT_ENVIRONMENT_SETTINGS.CountryEnum == calsavikEnumCountry.NewZealand)
                    {
                        INote = GetGenericNote("HYJOIST_INSTALLATIONNZ");
                    }
                    else
                    {
                        INote = GetGenericNote("HYJOIST_INSTALLATION");
                    }
                }
                else //Non Hyjoist products
                {
                    // Products without a stored note get a plain text note.
                    INote = new calsavikCS_InstallationNote();
                    INote.ShortText = "Install in accordance with manufacturers details";
                }
                Member.ScenarioDesign.Results.Notes.Add(INote);
            }
            banLocSp = false;
            banLocBal = false;
            banMultiPr = false;
            // Cantilever notes apply only when cantilever A or B has length.
            if ((dit6.CantileverALength() > 0) | (dit6.CantileverBLength() > 0))
            {
                // 'Check if a cantilever is required!
                foreach (solsaFen.calsavikLoads.calsavikPointLoad_Wall pw in dit6.AllLoads.PointLoadWallColl)
                {
                    // Point wall loads with negative span numbers sit off the main spans; SpanNo
                    // -1 pairs with cantilever A and -2 with cantilever B in the checks below.
                    if (pw.SpanNo < 0)
                    {
                        banMultiPr = true;
                        if (pw.SpanNo == -1 || pw.SpanNo == -2)
                        {
                            // A load within 35 of either end counts as at the tip: with total
                            // length 5000, a start of 4970 is at least 4965 and sets banLocSp.
                            if (pw.Position.StartPos <= 35 || pw.Position.StartPos >= dit6.TotalLength - 35)
                            {
                                banLocSp = true;
                            }
                            else
                            {
                                banLocBal = true;
                            }
                        }
                    }
                }
                if (!banLocSp && !banLocBal)
                {
                    banLocSp = false;
                    banLocBal = false;
                }
                // For I-joists without a tip load, an outrigger on A is used in preference to one
                // on B.
                if (dit6.Product().CrossSection == calsavikEnumCrossSection.iJoist && !banLocSp)
                {
                    if ((dit6.CantileverAOutrigger() != null) | (dit6.CantileverBOutrigger() != null))
                    {
                        if (dit6.CantileverAOutrigger() != null)
                        {
                            outi = dit6.CantileverAOutrigger();
                        }
                        else if (dit6.CantileverBOutrigger() != null)
                        {
                            outi = dit6.CantileverBOutrigger();
                        }
                    }
                    if (outi != null)
                    {
                        if (outi.ProdSect.NumSections > 1)
                        {
                            string intNoSctns = System.Convert.ToString(outi.ProdSect.NumSections) + "/";
                        }
                        // Nested outriggers get one detail note and others another, each followed
                        // by the trimmer note.
                        if (outi.Positioning == calsavikOutrigger.ePositioning.Nested)
                        {
                            INote = GetGenericNote("DETAILF11");
                        }
                        else
                        {
                            INote = GetGenericNote("BALCCANT");
                        }
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                        INote = new calsavikCS_InstallationNote();
                        INote.ShortText = "Install trimmer of same size and stress grade as outriggers to cantilevered ends of outriggers";
                        Member.ScenarioDesign.Results.Notes.Add(INote);
                    }
                    else
                    {
                        // Without an outrigger a default cantilever detail note is added.
                        if (blnIsCommCL)
                        {
                            Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF13a"));
                        }
                        else
                        {
                            Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF13"));
                        }
                    }
                }
                // For solid sections the trimmer note is added unless a cantilever load sits at a
                // tip.
                if (dit6.Product().CrossSection == calsavikEnumCrossSection.Solid)
                {
                    if ((dit6.CantileverALength() > 0) | (dit6.CantileverBLength() > 0))
                    {
                        // banLocSp is reused here: it starts true and is cleared by any tip load.
                        banLocSp = true;
                        foreach (solsaFen.calsavikLoads.calsavikPointLoad_Wall pw in dit6.AllLoads.PointLoadWallColl)
                        {
                            if (pw.SpanNo < 0)
                            {
                                if (pw.SpanNo == -1 || pw.SpanNo == -2)
                                {
                                    if (pw.Position.StartPos <= 35 || pw.Position.StartPos >= dit6.TotalLength - 35)
                                    {
                                        banLocSp = false;
                                    }
                                }
                            }
                        }
                        if (banLocSp)
                        {
                            INote = new calsavikCS_InstallationNote();
                            if (blnIsCommCL)
                            {
                                INote.ShortText = "Install trimmer of same size and stress grade as joists to ends of cantilevered joists";
                            }
                            else
                            {
                                INote.ShortText = "Install trimmer of same size and stress grade as joists to ends of cantilevered joists";
                            }
                            Member.ScenarioDesign.Results.Notes.Add(INote);
                        }
                    }
                }
                
                // For I-joists with cantilever loads, load texts are gathered per side and each
                // loaded side is judged by comparing its cantilever length with the section depth.
                if (dit6.Product().CrossSection == calsavikEnumCrossSection.iJoist)
                {
                    // 'Determine cantilever lengths for each side
                    string intXL = "";
                    string intXR = "";
                    string intXT = "";
                    if (banMultiPr)
                    {
                        foreach (solsaFen.calsavikLoads.calsavikPointLoad_Wall pw in dit6.AllLoads.PointLoadWallColl)
                        {
                            // Texts of A-side and B-side loads are listed comma-separated.
                            if (pw.SpanNo == -1)
                            {
                                if ((intXL.Trim() != ""))
                                {
                                    intXL = intXL + ", ";
                                }
                                intXL = intXL + pw.Text;
                            }
                            else if (pw.SpanNo == -2)
                            {
                                if ((intXR.Trim() != ""))
                                {
                                    intXR = intXR + ", ";
                                }
                                intXR = intXR + pw.Text;
                            }
                        }
                        if ((intXL.Trim() != ""))
                        {
                            intXT = intXL;
                        }
                        if ((intXR.Trim() != ""))
                        {
                            if ((intXT != ""))
                            {
                                intXT = intXT + ", ";
                            }
                            intXT = intXT + intXR;
                        }
                        if ((intXL != ""))
                        {
                            // 'determine cantilever lengths
                            if (dit6.Section().DepthDisplay < dit6.CantileverALength())
                            {
                                banCtsSpans = true;
                            }
                            else
                            {
                                banShortCant = true;
                            }
                        }
                        if ((intXR != ""))
                        {
                            if (dit6.Section().DepthDisplay < dit6.CantileverBLength())
                            {
                                banCtsSpans = true;
                            }
                            else
                            {
                                banShortCant = true;
                            }
                        }
                        if (banShortCant)
                        {
                            Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF14"));
                        }
                        if (banCtsSpans)
                        {
                            Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF15_15A"));
                            Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF16"));
                        }
                        // Reinforcement notes are added when either cantilever has a reinforcement
                        // counter.
                        if (dit6.CantileverA().ReinforcementCounter != 0 | dit6.CantileverB().ReinforcementCounter != 0)
                        {
                            // Matching counters on both sides get a single note and end the
                            // method, so the per-side notes below are not added as well.
                            if (dit6.CantileverA().ReinforcementCounter == 1 & dit6.CantileverB().ReinforcementCounter == 1)
                            {
                                Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF21"));
                                return;
                            }
                            if (dit6.CantileverA().ReinforcementCounter == 2 & dit6.CantileverB().ReinforcementCounter == 2)
                            {
                                Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF22"));
                                return;
                            }
                            else
                            {
                                // Otherwise each side adds its own note, but only when it has
                                // length, a load text and a counter of 1 or 2.
                                if ((dit6.CantileverALength() > 0) && (intXL != "") && (dit6.CantileverA().ReinforcementCounter != 0))
                                {
                                    if (dit6.CantileverA().ReinforcementCounter == 1)
                                    {
                                        Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF21"));
                                    }
                                    else if (dit6.CantileverA().ReinforcementCounter == 2)
                                    {
                                        Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF22"));
                                    }
                                }
                                if ((dit6.CantileverBLength() > 0) & (intXR != "") & (dit6.CantileverB().ReinforcementCounter != 0))
                                {
                                    if (dit6.CantileverB().ReinforcementCounter == 1)
                                    {
                                        Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF21"));
                                    }
                                    else if (dit6.CantileverB().ReinforcementCounter == 2)
                                    {
                                        Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILF22"));
                                    }
                                }
                            }
                        }
                    }
                }
                else if ((dit6.Product().CrossSection == calsavikEnumCrossSection.Solid) && banMultiPr && !blnIsCommCL)
                {
                    // Solid sections with cantilever loads get their own detail note.
                    Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILH13"));
                }
                else if ((dit6.Product().CrossSection == calsavikEnumCrossSection.Solid) && !banMultiPr && blnIsCommCL)
                {
                    Member.ScenarioDesign.Results.Notes.Add(GetGenericNote("DETAILH13a"));
                }
            }

        }

        /// <summary>
        /// Looks up an installation note by key. A key of the form "ID%text" finds the note by ID
        /// and returns a copy with "%1%" in its text replaced: "NOTEID%450" looks up NOTEID and
        /// puts 450 in place of "%1%". A plain key returns the stored note, or a new note whose
        /// text is the key when none is found.
        /// </summary>
        protected calsavikCS_InstallationNote GetGenericNote(string sNote)
        {
            calsavikCS_InstallationNote iNote = null;
            calsavikCS_InstallationNote iNote1 = null;
            string uIDGenericNote = "";
            string substitutedText = "";
            char sepChar = Convert.ToChar("%");//Seperator for Substitution
            // Only a '%' after the first character selects the substitution path; a leading '%' is
            // treated as a plain key.
            if (sNote.IndexOf("%") > 0)
            {
                // The part before the first '%' is the ID and the part after it is the text to
                // substitute.
                uIDGenericNote = Convert.ToString(sNote.Split(sepChar)[0]);//the Unique ID of the Genereic Note in the List
                substitutedText = Convert.ToString(sNote.Split(sepChar)[1]);//Substituted text in the Note
                //Get the Generic Note From the Unique Identifier in list
                iNote = Globals.CurrentJobElement.CurrentAnalysis.AllInstallationNotes.GetNote(uIDGenericNote);
                iNote1 = new calsavikCS_InstallationNote();
                iNote1.ImageName = iNote.ImageName;
                iNote1.SubNotes = iNote.SubNotes;
                iNote1.ImageName = iNote.ImageName;
                iNote1.Product = iNote.Product;
                iNote1.ShortText = iNote.ShortText;
                // The copy keeps the full key, substitution included, as its NoteID.
                iNote1.NoteID = sNote; //assign the uID note from the calling program
                if (substitutedText != "")
                {
                    // An empty substitution leaves the placeholder in the text.
                    iNote1.ShortText = iNote1.ShortText.Replace("%1%", substitutedText);
                }
                return iNote1;
            }
            uIDGenericNote = sNote;
            iNote = Globals.CurrentJobElement.CurrentAnalysis.AllInstallationNotes.GetNote(uIDGenericNote);
            // An unknown key still yields a note, so callers always get a non-null note on this
            // path.
            if (iNote == null)
            {
                iNote = new calsavikCS_InstallationNote();
                iNote.ShortText = sNote;
            }
            return iNote;
        }

        #endregion add to project
    }

}
