using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace solsaFen
{
    /// <summary>
    /// A snow zone at an altitude, with its ground snow loads (AS/NZS 1170.3).
    /// Zone "-" (or "N0") is a site without snow.
    /// </summary>
    public class calsavikCS_SnowLoad
    {
        /// <summary>
        /// RegionNotSpecified is used whenever the ground snow load works out to zero. That covers
        /// zone "-", any unknown zone, and an Australian zone at or below 600 m.
        /// </summary>
        public enum calsavikEnumAlpineType { RegionNotSpecified, Alpine, SubAlpine }

        // Altitude (m) above which a site is alpine
        public const int ALPINE_ALTITUDE = 1200;
        // Unit weight of snow (kN/m3) and the eaves overhang coefficient k of AS/NZS 1170.3
        private const double SNOW_UNIT_WEIGHT = 3.0;
        private const double OVERHANG_K = 3.0;
        // Short-term serviceability factor for snow
        private const double PSI_S_SNOW = 0.7;

        private calsavikEnumCountry mCountry;
        /// <summary>
        /// "-" means no snow. It matches no case in Ground_SnowLoad_Strength, so the load is 0.
        /// </summary>
        private string mSnowZone = "-";
        private int mAltitude;
        private bool mIsExternalMember;

        public calsavikCS_SnowLoad()
        {
        }

        public calsavikCS_SnowLoad(calsavikCS_SnowLoad Orig)
        {
            // A null Orig leaves every field at its default: zone "-", altitude 0, not external.
            if (Orig != null)
            {
                mCountry = Orig.mCountry;
                mSnowZone = Orig.mSnowZone;
                mAltitude = Orig.mAltitude;
                mIsExternalMember = Orig.mIsExternalMember;
            }
        }

        public calsavikCS_SnowLoad(calsavikEnumCountry inCountry, string inSnowZone, int inAltitude)
        {
            mCountry = inCountry;
            // Null, blank and "N0" all become "-", so a snowless site always saves as
            // "-,altitude". The SnowZone setter stores its value unchanged.
            mSnowZone = string.IsNullOrWhiteSpace(inSnowZone) || inSnowZone == "N0" ? "-" : inSnowZone;
            mAltitude = inAltitude;
        }

        /// <summary>
        /// A snow load saved as its SnowString, "zone,altitude".
        /// </summary>
        public calsavikCS_SnowLoad(calsavikEnumCountry inCountry, string inSnowString)
            : this(inCountry, inSnowString.Split(',')[0], inSnowString.Contains(",") ? int.Parse(inSnowString.Split(',')[1]) : 0)
        {
        }

        [JsonIgnore]
        public string SnowString
        {
            // The format is "zone,altitude", e.g. "N3,900", which the string constructor reads
            // back. A saved string with no comma loads with altitude 0.
            get { return mSnowZone + "," + mAltitude.ToString(); }
        }

        public calsavikEnumCountry Country { get { return mCountry; } set { mCountry = value; } }

        public string SnowZone { get { return mSnowZone; } set { mSnowZone = value; } }

        public int Altitude { get { return mAltitude; } set { mAltitude = value; } }

        public bool IsExternalMember { get { return mIsExternalMember; } set { mIsExternalMember = value; } }

        [JsonIgnore]
        public bool HasSnow
        {
            // This depends only on the computed load. For example, "AN" at 500 m gives 0 kPa, so
            // HasSnow is false even though the zone is set.
            get { return Ground_SnowLoad_Strength > 0; }
        }

        [JsonIgnore]
        public bool SubAlpine
        {
            // Altitudes below 1200 m are sub-alpine. Exactly 1200 m counts as alpine.
            get { return HasSnow && mAltitude < ALPINE_ALTITUDE; }
        }

        [JsonIgnore]
        public calsavikEnumAlpineType AlpineType
        {
            get
            {
                if (!HasSnow)
                    return calsavikEnumAlpineType.RegionNotSpecified;
                return SubAlpine ? calsavikEnumAlpineType.SubAlpine : calsavikEnumAlpineType.Alpine;
            }
        }

        /// <summary>
        /// Ground snow load sg (kPa) for strength: the zone's value at its base altitude, rising linearly with
        /// the altitude above it. In Australia snow is only taken in the alpine regions above 600 m.
        /// </summary>
        [JsonIgnore]
        public double Ground_SnowLoad_Strength
        {
            get
            {
                double baseLoad, baseAltitude, risePer100m;
                // ToUpper makes the zone match case-insensitive; "n3" reads as "N3". Unlisted
                // zones return 0 through the default case.
                switch (mSnowZone.ToUpper())
                {
                    // New Zealand
                    case "N1": baseLoad = 0.7; baseAltitude = 400; risePer100m = 0.15; break;
                    case "N2": baseLoad = 0.9; baseAltitude = 400; risePer100m = 0.20; break;
                    case "N3": baseLoad = 1.0; baseAltitude = 400; risePer100m = 0.25; break;
                    case "N4": baseLoad = 0.9; baseAltitude = 300; risePer100m = 0.15; break;
                    case "N5": baseLoad = 1.2; baseAltitude = 400; risePer100m = 0.30; break;
                    // Australian alpine regions
                    case "AN": baseLoad = 0.0; baseAltitude = 600; risePer100m = 0.30; break;
                    case "AC": baseLoad = 0.0; baseAltitude = 600; risePer100m = 0.25; break;
                    case "AT": baseLoad = 0.0; baseAltitude = 600; risePer100m = 0.20; break;
                    case "AS": baseLoad = 0.0; baseAltitude = 600; risePer100m = 0.35; break;
                    default: return 0.0;
                }
                // Worked example, N3 at 900 m: 1.0 + 0.25 × (900 − 400) / 100 = 2.25 kPa. AC at
                // 1000 m: 0 + 0.25 × 400 / 100 = 1.0 kPa. Below the base altitude, Max keeps the
                // base load and never lowers it.
                return baseLoad + risePer100m * Math.Max(0.0, mAltitude - baseAltitude) / 100.0;
            }
        }

        /// <summary>
        /// Ground snow load for serviceability: psi_s x sg.
        /// </summary>
        [JsonIgnore]
        public double Ground_SnowLoad_Serviceability
        {
            // For example, 2.25 kPa gives 0.7 × 2.25 = 1.575 kPa.
            get { return PSI_S_SNOW * Ground_SnowLoad_Strength; }
        }

        /// <summary>
        /// Line load (kN/m) of snow overhanging the eaves: k sg^2 / gamma, before the shape coefficients.
        /// </summary>
        [JsonIgnore]
        public double Ground_SnowLoad_Overhang_Strength
        {
            // k and gamma are both 3.0, so this equals sg squared. For sg 2.25: 3 × 5.0625 / 3 =
            // 5.0625 kN/m.
            get { return OVERHANG_K * Math.Pow(Ground_SnowLoad_Strength, 2) / SNOW_UNIT_WEIGHT; }
        }

        [JsonIgnore]
        public double Ground_SnowLoad_Overhang_Serviceability
        {
            // The serviceability load is squared, so this is 0.49 times the strength overhang. For
            // example, 0.49 × 5.0625 ≈ 2.48 kN/m.
            get { return OVERHANG_K * Math.Pow(Ground_SnowLoad_Serviceability, 2) / SNOW_UNIT_WEIGHT; }
        }

        [JsonIgnore]
        public List<string> Notes
        {
            get
            {
                List<string> notes = new List<string>();
                if (HasSnow)
                {
                    // "####0.00" always gives two decimals: 0.5 prints as "0.50" and 2.25 as
                    // "2.25".
                    notes.Add("Ground snow load " + Ground_SnowLoad_Strength.ToString("####0.00") + " kPa to AS/NZS 1170.3");
                    notes.Add(SubAlpine ? "Sub-alpine site" : "Alpine site");
                }
                return notes;
            }
        }

        public string CertificateString()
        {
            if (!HasSnow)
                return "No snow";
            return "Zone " + mSnowZone + ", altitude " + mAltitude.ToString() + " m";
        }

        public override string ToString()
        {
            // This returns the zone only. Use SnowString when the altitude must be kept.
            return mSnowZone;
        }

        public string ToStringPretty()
        {
            if (!HasSnow)
                return "No snow";
            return "Zone " + mSnowZone + " at " + mAltitude.ToString() + " m: " + Ground_SnowLoad_Strength.ToString("####0.00") + " kPa";
        }
    }

    /// <summary>
    /// The roof snow loads (kPa) that the matrix load cases apply: the ground snow loads times the roof shape coefficient.
    /// </summary>
    public class calsavikMatrixSnowLoad
    {
        /// <summary>
        /// The parameterless constructor leaves the type unset and every load at 0.
        /// </summary>
        public calsavikCS_SnowLoad.calsavikEnumAlpineType AlpineInd { get; set; } = calsavikCS_SnowLoad.calsavikEnumAlpineType.RegionNotSpecified;
        public double SnowLoadStrength { get; set; }
        public double SnowLoadServiceability { get; set; }
        public double SnowLoadOHStrength { get; set; }
        public double SnowLoadOHServiceability { get; set; }

        public calsavikMatrixSnowLoad()
        {
        }

        /// <summary>
        /// SnowLoad must not be null.
        /// </summary>
        public calsavikMatrixSnowLoad(calsavikEnumCountry Country, double RoofPitch, calsavikCS_SnowLoad SnowLoad)
        {
            // Roof shape coefficient mu (AS/NZS 1170.3): 0.8 up to 30 degrees, falling to nil at 60 degrees
            double mu = RoofPitch <= 30 ? 0.8 : (RoofPitch >= 60 ? 0.0 : 0.8 * (60 - RoofPitch) / 30);
            // Pitch 45 gives mu = 0.8 × (60 − 45) / 30 = 0.4. Pitch 30 or less gives 0.8, and 60
            // or more gives 0.
            AlpineInd = SnowLoad.AlpineType;
            SnowLoadStrength = mu * SnowLoad.Ground_SnowLoad_Strength;
            SnowLoadServiceability = mu * SnowLoad.Ground_SnowLoad_Serviceability;
            // The overhang load grows with sg squared, so it takes mu squared. For example, mu 0.4
            // scales it by 0.16.
            SnowLoadOHStrength = mu * mu * SnowLoad.Ground_SnowLoad_Overhang_Strength;
            SnowLoadOHServiceability = mu * mu * SnowLoad.Ground_SnowLoad_Overhang_Serviceability;
        }

        public calsavikMatrixSnowLoad Clone()
        {
            // All properties are doubles or an enum, so the shallow copy shares nothing with the
            // source.
            return (calsavikMatrixSnowLoad)this.MemberwiseClone();
        }
    }
}
