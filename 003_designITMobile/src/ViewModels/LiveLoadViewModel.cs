/*
 * Edits the live load layout along a member, kept as a list of uniform live loads that each cover
 * a range of positions over the spans and supports. Items shows the current loads, and
 * LiveLoadItems shows the live load types the analysis offers. AddLiveLoad lays a new load over
 * the existing ones between StartLiveLoad and EndLiveLoad, then rewrites the collection as
 * contiguous runs. The runs replace the contents of the calsavikAllLoads collection passed in, so
 * every holder of that object sees the change.
 */
using System;
using System.Collections.Generic;
using designIT_Mobile.Helpers;
using designIT_Mobile.Models;
using solsaFen.calsavikLoads;
using solsaFen;
using System.Linq;
using solsaFen.Parameters;

namespace designIT_Mobile.ViewModels
{
    public class LiveLoadViewModel : ObservableObject
    {
        private calsavikAllLoads mAllLoads;
        private calsavikCS_SpanSupportCollection mSpanSuppColl;
        private string mStartLiveLoad;
        private string mEndLiveLoad;
        public ObservableRangeCollection<calsavikLiveLoadUDL> Items { get; set; }
        public ObservableRangeCollection<calsavikCS_LiveLoad> LiveLoadItems { get; set; }
        public LiveLoadViewModel(calsavikCS_SpanSupportCollection spansuppcoll, calsavikAllLoads allloads)
        {
            mAllLoads = allloads;
            mSpanSuppColl = spansuppcoll;
            Items = new ObservableRangeCollection<calsavikLiveLoadUDL>();
            // Items starts as a copy of the UDL collection and is refreshed from it after each
            // change.
            Items.AddRange(allloads.LiveLoadUDLColl, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

            LiveLoadItems = new ObservableRangeCollection<calsavikCS_LiveLoad>();
            LiveLoadItems.AddRange(Globals.CurrentJobElement.CurrentAnalysis.LiveLoadCollection, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }
        public string StartLiveLoad
        {
            get { return mStartLiveLoad; }
            set { SetProperty(ref mStartLiveLoad, value); }
        }
        public string EndLiveLoad
        {
            get { return mEndLiveLoad; }
            set { SetProperty(ref mEndLiveLoad, value); }
        }
        public calsavikAllLoads AllLoads
        {
            get { return mAllLoads; }
            set
            {
                mAllLoads = value;
                // Replacing the loads also rebuilds Items from the new collection's uniform live
                // loads.
                Items = new ObservableRangeCollection<calsavikLiveLoadUDL>();
                Items.AddRange(mAllLoads.LiveLoadUDLColl, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            }
        }
        public void AddLiveLoad( string strLiveLoad)
        {
            List<int> StartPos = new List<int>();
            List<int> RightPos = new List<int>();
            List<string> LiveLoads = new List<string>();
            calsavikCS_LiveLoad mLiveOldLoad;
            foreach (calsavikLiveLoadUDL mLiveLoad in this.mAllLoads.LiveLoadUDLColl)
            {
                StartPos.Add(mLiveLoad.StartPosition);
                RightPos.Add(mLiveLoad.RightPosition);
                mLiveOldLoad = mLiveLoad.Value;
                LiveLoads.Add( mLiveOldLoad.Id() );
            }
            // Text that does not parse as a whole number gives 0.
            Int32.TryParse(this.StartLiveLoad, out int mStartLiveLoad);
            Int32.TryParse(this.EndLiveLoad, out int mEndLiveLoad);

            // The new load is appended last, so it is painted over the existing loads in the slot
            // array.
            StartPos.Add(mStartLiveLoad);
            RightPos.Add(mEndLiveLoad);
            LiveLoads.Add(strLiveLoad);

            // One slot per position: slot i holds the id of the load covering the step from i-1 to
            // i. Loads starting at 0 or later therefore leave slot 0 null.
            string[] arr2 = new string[mSpanSuppColl.TotalLengthSpansAndSupports + 1];

            for (int j = 0; j < StartPos.Count(); j++)
                for (int i = StartPos[j] + 1; i <= RightPos[j]; ++i) //count to SpansAndSupportsLength + 1 as it the the start of the LHSide of the span or support
                     arr2[i] = LiveLoads[j].ToString();

            // A run-length pass: a change of id closes the current run, recording its start, its
            // end and the load type looked up by id. For example, with length 10, load A over
            // 0..10 and a new load B over 3..6, slots 1-3 hold A, 4-6 hold B and 7-10 hold A. That
            // gives the runs (0,3,A), (3,6,B) and (6,10,A).
            string cur = null;
            int v = 1;
            int k = 0;
            List<int> vStarts = new List<int>();
            List<int> vEnds = new List<int>();
            List<calsavikCS_LiveLoad> vLiveLoads = new List<calsavikCS_LiveLoad>();

            foreach (var i in arr2)
            {
                if (i != cur && cur != null)
                {
                    vStarts.Add(v - 1);
                    vEnds.Add(k - 1);
                    vLiveLoads.Add(Globals.CurrentJobElement.CurrentAnalysis.LiveLoadCollection[cur]);
                    v = k;
                }
                else if (i != cur)
                {
                    v = k;
                }
                cur = i;
                ++k;
            }
            // The last run always ends at the full length of the spans and supports.
            vStarts.Add(v - 1);
            vEnds.Add(mSpanSuppColl.TotalLengthSpansAndSupports);
            vLiveLoads.Add(Globals.CurrentJobElement.CurrentAnalysis.LiveLoadCollection[cur]);

            // Rebuilt in place as start plus length, so the example runs become positions (0,3),
            // (3,3) and (6,4).
            mAllLoads.LiveLoadUDLColl.Clear();
            ///recreate a new coll
            for (int j = 0; j < vStarts.Count(); j++)
                mAllLoads.LiveLoadUDLColl.Add(new calsavikLiveLoadUDL(new calsavikCS_Position(vStarts[j], vEnds[j] - vStarts[j]), vLiveLoads[j]));

            Items.Clear();
            Items.AddRange(mAllLoads.LiveLoadUDLColl, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

            this.StartLiveLoad = "";
            this.EndLiveLoad = "";
        }
    }

}
