/*
 * Describes a live load as a uniform load (kPa) and a point load (kN), together with psi factors,
 * a storage-floor flag and a country. Constructors either take the factors explicitly, copy
 * another instance, or derive default factors from the storage flag through SetchhLiveLoad. The
 * string constructor parses the "x kPa/y kN" text that ToString produces. Id gives a shorter "x/y"
 * key, and GetEIC picks one of four constants by country and spacing.
 */
using System;
using Newtonsoft.Json;

namespace solsaFen.Parameters
{
    public class calsavikCS_LiveLoad
    {
        private double mUDL;
        private double mPointLoad;
        private double mShiS;
        private double mShiL;
        private double mShiC;
        private double mShiSConcentrated;
        private double mShiLConcentrated;
        private bool mIsStorageFloor;
        private calsavikEnumCountry mCountry;

        public double UDL
        {
            get { return mUDL; }
            set { mUDL = value; }
        }

        public double PointLoad
        {
            get { return mPointLoad; }
            set { mPointLoad = value; }
        }

        public double ShiS
        {
            get { return mShiS; }
            set { mShiS = value; }
        }

        public calsavikEnumCountry Country
        {
            get { return mCountry; }
            set { mCountry = value; }
        }

        public double ShiC
        {
            get { return mShiC; }
            set { mShiC = value; }
        }

        public double ShiL
        {
            get { return mShiL; }
            set { mShiL = value; }
        }

        public bool IsStorageFloor
        {
            get { return mIsStorageFloor; }
            set { mIsStorageFloor = value; }
        }

        public double ShiSConcentrated
        {
            get { return mShiSConcentrated; }
            set { mShiSConcentrated = value; }
        }

        public double ShiLConcentrated
        {
            get { return mShiLConcentrated; }
            set { mShiLConcentrated = value; }
        }

        /// <summary>
        /// Excluded from JSON so the serializer does not follow a property that leads straight back
        /// to the same object.
        /// </summary>
        [JsonIgnore()]
        public calsavikCS_LiveLoad Self
        {
            get { return this; }
        }

        public calsavikCS_LiveLoad()
        {
        }

        /// <summary>
        /// Unlike the other constructors, this one leaves ShiC at 0 and IsStorageFloor false.
        /// </summary>
        public calsavikCS_LiveLoad(calsavikEnumCountry Country, double inUDL, double inpointLoad, double inShiL, double inShiS, double inShiSConcentrated, double inShiLConcentrated)
        {
            {
                mCountry = Country;
                mUDL = inUDL;
                mPointLoad = inpointLoad;
                mShiL = inShiL;
                mShiS = inShiS;
                mShiSConcentrated = inShiSConcentrated;
                mShiLConcentrated = inShiLConcentrated;
            }
        }

        /// <summary>
        /// Copies all nine fields, including ShiC and IsStorageFloor. A null OrigLL throws.
        /// </summary>
        public calsavikCS_LiveLoad(calsavikCS_LiveLoad OrigLL)
        {
            {
                mCountry = OrigLL.Country;
                mUDL = OrigLL.UDL;
                mPointLoad = OrigLL.PointLoad;
                mShiL = OrigLL.ShiL;
                mShiS = OrigLL.ShiS;
                mShiSConcentrated = OrigLL.ShiSConcentrated;
                mShiLConcentrated = OrigLL.ShiLConcentrated;
                mShiC = OrigLL.ShiC;
                mIsStorageFloor = OrigLL.IsStorageFloor;
            }
        }

        public calsavikCS_LiveLoad(double inUDL, double inpointLoad)
        {
            SetchhLiveLoad(inUDL, inpointLoad, false);
        }
        public calsavikCS_LiveLoad(double inUDL, double inpointLoad, bool inIsStorageFloor)
        {
            SetchhLiveLoad(inUDL, inpointLoad, inIsStorageFloor);
        }

        /// <summary>
        /// Text that cannot be parsed gives a 0 kPa/0 kN load with the non-storage default factors.
        /// </summary>
        public calsavikCS_LiveLoad(string PrettyValue)
        {
            double UDL = 0, PL = 0;
            GetLiveLoadValuesFromString(PrettyValue, out UDL, out PL);
            SetchhLiveLoad(UDL, PL, false);
        }

        /// <summary>
        /// Both concentrated factors are always 1 here. Non-storage floors get ShiS 0.7, ShiL 0.4
        /// and ShiC 0.4, and storage floors get 1.0, 0.6 and 0.6. Country keeps its default value.
        /// </summary>
        private void SetchhLiveLoad(double inUDL, double inpointLoad, bool inIsStorageFloor)
        {
            {
                mUDL = inUDL;
                mPointLoad = inpointLoad;
                mShiLConcentrated = 1;
                mShiSConcentrated = 1;
                mIsStorageFloor = inIsStorageFloor;
                if (!mIsStorageFloor)
                {
                    mShiS = 0.7;
                    mShiL = 0.4;
                    mShiC = 0.4;
                }
                else
                {
                    mShiS = 1.0;
                    mShiL = 0.6;
                    mShiC = 0.6;
                }
            }
        }

        [JsonIgnore()]
        public string ToStringPretty
        {
            get{return ToString();}
        }

        public override string ToString()
        {
            // Both values are rounded to one decimal in the current culture. For example, UDL 2
            // and point load 1.8 give "2.0 kPa/1.8 kN". String lookups in the live-load collection
            // compare against this exact text.
            return UDL.ToString("##0.0") + " kPa/" + mPointLoad.ToString("##0.0") + " kN";
        }

        public static string GetLiveLoadToString(double inUDL, double inPL)
        {
            // Uses the same format as ToString, so a formatted request compares equal to a stored
            // load's text.
            return (inUDL.ToString("##0.0") + " kPa/" + inPL.ToString("##0.0") + " kN");
        }

        public static void GetLiveLoadValuesFromString(string TheString, out double UDL, out double PL)
        {
            UDL = 0;
            PL = 0;
            // Without a "/" both outputs stay 0, and a part that fails to parse also leaves 0. For
            // example, "3.0 kPa/2.7 kN" splits into "3.0 kPa" and " 2.7 kN". After the units are
            // removed, TryParse accepts " 2.7" because it allows leading whitespace.
            if (TheString.Contains("/"))
            {
                string[] bits = TheString.Split('/');
                string sUDL = bits[0].Replace(" kPa", "");
                string sPL = bits[1].Replace(" kN", "");
                double.TryParse(sUDL, out UDL);
                double.TryParse(sPL, out PL);
            }
        }

        public string Id()
        {
            // A unitless key, for example "3.0/2.7", which the collection's string lookup also
            // accepts.
            return mUDL.ToString("##0.0") + "/" + mPointLoad.ToString("##0.0");
        }

        public double GetEIC(double Spacing)
        {
            // A spacing of exactly 450 counts as the smaller case. For example, Australia at 600
            // returns 2880000, and any other country at 450 returns 1720000.
            if (Country == calsavikEnumCountry.Australia)
                if (Spacing <= 450)
                    return 2000000;
                else
                    return 2880000;
            else
                if (Spacing <= 450)
                    return 1720000;
                else
                    return 2660000;
        }
    }
}
