/*
 * Holds a member's dead loads for editing and merges a newly entered load into them. The
 * constructor and the AllLoads setter copy the load collection into Items for binding. AddDeadLoad
 * paints each existing load and then the new one onto a per-unit array over the total span length,
 * so later loads overwrite earlier ones where ranges overlap. It then scans that array for runs of
 * equal value and rebuilds the collection from those runs. StartDeadLoad and EndDeadLoad are read
 * by AddDeadLoad and cleared after it.
 */
using solsaFen;
using solsaFen.calsavikLoads;
using designIT_Mobile.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace designIT_Mobile.ViewModels
{
    public class DeadLoadViewModel : ObservableObject
    {
        public ObservableRangeCollection<calsavikDeadLoadUDL> Items { get; set; }
        private calsavikAllLoads mAllLoads;
        private calsavikCS_SpanSupportCollection mSpanSuppColl;

        public ObservableRangeCollection<string> DeadLoadItems { get; set; }

        public DeadLoadViewModel(calsavikCS_SpanSupportCollection spansuppcoll, calsavikAllLoads allloads) : base()
        {
            this.mAllLoads = allloads;
            this.mSpanSuppColl = spansuppcoll;
            Items = new ObservableRangeCollection<calsavikDeadLoadUDL>();
            this.Items.AddRange(allloads.DeadLoadUDLColl);

            // Fixed load values offered for selection.
            DeadLoadItems = new ObservableRangeCollection<string>() { "40", "100" };
        }

        private string mStartDeadLoad;
        public string StartDeadLoad { get => mStartDeadLoad; set => SetProperty(ref mStartDeadLoad, value); }

        private string mEndDeadLoad;
        public string EndDeadLoad { get => mEndDeadLoad; set => SetProperty(ref mEndDeadLoad, value); }


        public calsavikAllLoads AllLoads
        {
            get { return mAllLoads; }
            set
            {
                this.mAllLoads = value;
                Items = new ObservableRangeCollection<calsavikDeadLoadUDL>();
                this.Items.AddRange(mAllLoads.DeadLoadUDLColl);
            }
        }

        public void AddDeadLoad(string deadload)
        {
            int x, z; double y;

            List<int> startloads = new List<int>();
            List<int> endloads = new List<int>();
            List<double> newloads = new List<double>();

            foreach (var v in mAllLoads.DeadLoadUDLColl)
            {
                startloads.Add(v.StartPosition);
                endloads.Add(v.RightPosition);
                newloads.Add(v.Value);
            }
            // Empty or unparsable text leaves x, z or y at zero, so such a load starts or ends at
            // position 0.
            int.TryParse(StartDeadLoad, out x);
            int.TryParse(EndDeadLoad, out z);
            double.TryParse(deadload, out y);
            startloads.Add((int)x);
            endloads.Add((int)z);
            newloads.Add(y);

            // One slot per whole unit from 0 to the total length.
            double[] loadarr = new double[mSpanSuppColl.TotalLengthSpansAndSupports + 1]; //zero initialized

            for (int i = 0; i < startloads.Count(); i++)
            {
                // The start slot itself is skipped: a load of 100 from 2 to 5 writes slots 3, 4
                // and 5, and slots past the array end are ignored.
                for (int j = startloads[i] + 1; j <= endloads[i] && j < loadarr.Length; j++)
                {
                    loadarr[j] = newloads[i];
                }

            }

            // cur is the previous slot's value, jzz the current slot index and izz the slot where
            // the current run began.
            double cur = 0;
            int izz = 1;
            int jzz = 0;
            List<int> startpos = new List<int>();
            List<int> finishpos = new List<int>();
            List<double> values = new List<double>();
            foreach (var v in loadarr)
            {
                // Values are truncated before comparing, so 40.7 and 40.2 fall into one run of 40.
                int xloadval = (int)v;
                // A change after a nonzero run closes that run: for 100 in slots 3 to 5 on a
                // length of 10, slot 6 records start 2, finish 5, value 100 and opens a new run at
                // 6.
                if (!(xloadval == cur) & cur > 0)
                {
                    startpos.Add((int)(izz - 1));
                    finishpos.Add((int)(jzz - 1));
                    values.Add((int)cur);
                    izz = jzz;
                }
                else if (xloadval != cur)
                {
                    izz = jzz;
                }

                cur = xloadval;
                jzz += 1;


            }

            // The last run is always appended and ends at the total length even when its value is
            // zero; the example above adds 0 from 5 to 10.
            startpos.Add((int)(izz - 1));
            finishpos.Add((int)mSpanSuppColl.TotalLengthSpansAndSupports);
            values.Add((int)cur);

            mAllLoads.DeadLoadUDLColl.Clear();

            for (int i = 0; i < startpos.Count(); i++)
            {
                // The second argument is finish minus start, 3 for the 2 to 5 run.
                mAllLoads.DeadLoadUDLColl.Add(new calsavikDeadLoadUDL(new calsavikCS_Position(startpos[i], finishpos[i] - startpos[i]), values[i]));
            }

            Items.Clear();
            Items.AddRange(mAllLoads.DeadLoadUDLColl);

            StartDeadLoad = "";
            EndDeadLoad = "";
        }
    }
}
