using System;
using solsaFen;

namespace galriTia
{
    //**************************************************************************
    //**************************************************************************
    //in short: a calsavikSCR_EnvironmentAndLoads1 object is
    //a collection of parameters relating to the region, wind zone, snow region
    //and altitude
    //**************************************************************************
    //**************************************************************************
    [Obsolete("This is obsolete as of version 1.01, and replaced with calsavikSBIO_EnvironmentAndLoads.")]
    public class calsavikSCR_EnvironmentAndLoads1
    {
        /// <summary>
        /// These are assigned only in the constructor and have no setters, so they are fixed once
        /// the object exists.
        /// </summary>
        private string mWindZone;
        private string mSnowRegionAndAltitude;
        private string mRegion;

        public string Region { get { return mRegion; } }

        /// <summary>
        /// Converts the stored int to double on each read.
        /// </summary>
        internal double EMC { get { return mEMC; } }
        internal string WindZone { get { return mWindZone; } }
        internal string SnowRegionAndAltitude { get { return mSnowRegionAndAltitude; } }


        /// <summary>
        /// The initializer runs before the constructor body, and no constructor argument changes
        /// it, so every instance reports 15.
        /// </summary>
        private int mEMC = 15;

        //default constructor
        //in general, this class is a calsavikGlobals equivalent of sorts, in that the
        //  parameters to be stored in it are accessed by a number of processes
        //  and the easiest way to store them is in an object at the highest scope
        //  (i.e. module scope)
        public calsavikSCR_EnvironmentAndLoads1(string inRegion,
                string inWindZone, string inSnowRegionAndAltitude)
        {
            mRegion = inRegion;
            mWindZone = inWindZone; mSnowRegionAndAltitude = inSnowRegionAndAltitude;
        }
    }
}
