/*
 * Carries the load values for one loaded length as plain internal fields: the length, live load as
 * UDL and as point load, dead load, RM, RLW, FLW, wall load, a max-span flag and an OH flag, set
 * by one of four constructors.
 */
namespace solsaFen.Matrix
{
    public class calsavikLoadInfo
    {
        internal double LoadLength;
        internal double LiveLoadUDL;
        internal double LiveLoadPL;
        internal double DeadLoad;
        internal double RM;
        internal double RLW;
        internal double FLW;
        internal double Wall;
        internal bool MaxSpanIndicator;
        internal bool OH;
        /// <summary>
        /// Sets every load value and the max-span flag, and leaves OH false.
        /// </summary>
        internal calsavikLoadInfo(double inLoadLength, double inLiveLoadUDL, double inLiveLoadPL, double inDeadLoad, double inRM, double inRLW, double inFLW, double inWall, bool inMaxSpanIndicator)
        {
            LoadLength = inLoadLength;
            LiveLoadUDL = (double)inLiveLoadUDL;
            LiveLoadPL = (double)inLiveLoadPL;
            DeadLoad = (double)inDeadLoad;
            RM = (double)inRM;            
            RLW = inRLW;
            FLW = (double)inFLW;
            Wall = (double)inWall;
            MaxSpanIndicator = inMaxSpanIndicator;
            OH = false;
        }
        /// <summary>
        /// Same as the constructor above, but OH is taken from the caller.
        /// </summary>
        internal calsavikLoadInfo(double inLoadLength, double inLiveLoadUDL, double inLiveLoadPL, double inDeadLoad, double inRM, double inRLW, double inFLW, double inWall, bool inMaxSpanIndicator, bool inOH)
        {
            LoadLength = inLoadLength;
            LiveLoadUDL = (double)inLiveLoadUDL;
            LiveLoadPL = (double)inLiveLoadPL;
            DeadLoad = (double)inDeadLoad;
            RM = (double)inRM;            
            RLW = inRLW;
            FLW = (double)inFLW;
            Wall = (double)inWall;
            MaxSpanIndicator = inMaxSpanIndicator;
            OH = inOH;
        }
        /// <summary>
        /// Sets only the length and OH; every load value stays 0 and MaxSpanIndicator false, the
        /// field defaults.
        /// </summary>
        internal calsavikLoadInfo(double inLoadLength, bool inOH)
        {
            LoadLength = inLoadLength;
            OH = inOH;
        }
        /// <summary>
        /// Like the length-and-OH constructor, but RM is also set; the other loads stay 0.
        /// </summary>
        internal calsavikLoadInfo(double inLoadLength, bool inOH, double inRM)
        {
            LoadLength = inLoadLength;
            OH = inOH;
            RM = (double)inRM;
        }
    }
}
