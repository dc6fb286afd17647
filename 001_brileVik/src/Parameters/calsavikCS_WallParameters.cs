/*
 * Models a wall load as a description (a standard reference, light, medium, heavy or custom) plus
 * height, mass and a derived WallLoad. Constructors copy another wall, compute the load from a
 * description, or apply country defaults. ToString renders the wall as text, and the RawInputs
 * setter parses that same text back, recomputing WallLoad with the same rules as the descriptive
 * constructor. The text constants are shared by rendering and parsing, so changing one changes
 * both directions.
 */
using System;

namespace solsaFen.Parameters
{
    public class calsavikCS_WallParameters
    {
        private const string AS1720 = "To AS1720.3";
        private const string AS1684 = "To AS1684";
        private const string LightWall = "Light wall: ";
        private const string MediumWall = "Medium wall: ";
        private const string HeavyWall = "Heavy wall: ";
        private const string OtherWall = "Wall height: ";

        /// <summary>
        /// Height is shown in m and mass in kg/m² by ToString. Custom loads use both values, and
        /// Medium and Heavy loads use only the height.
        /// </summary>
        private double mWallMass;
        private double mWallHeight;

        /// <summary>
        /// WallLoad is stored, not computed, so changing WallHeight or WallMass later does not
        /// update it.
        /// </summary>
        public double WallLoad
        {
            set;
            get;
        }

        public calsavikEnum_WallDescription WallDescription { set; get;  } = calsavikEnum_WallDescription.Custom;

        public calsavikCS_WallParameters()
        {
        }

        public double WallMass
        {
            get { return mWallMass; }
            set { mWallMass = value; }
        }

        public double WallHeight
        {
            get { return mWallHeight; }
            set { mWallHeight = value; }
        }

        public calsavikCS_WallParameters(calsavikCS_WallParameters OrigWall)
        {
            // A null source keeps the defaults: Custom, with height, mass and load all 0.
            if (OrigWall != null)
            {
                WallDescription = OrigWall.WallDescription;
                mWallHeight = OrigWall.WallHeight;
                mWallMass = OrigWall.WallMass;
                WallLoad = OrigWall.WallLoad;
            }
        }

        public calsavikCS_WallParameters(calsavikEnum_WallDescription inWallDescription, double inWallHeight, double inWallMass)
        {
            WallDescription = inWallDescription;
            WallMass = inWallMass;
            WallHeight = inWallHeight;

            // Worked values: Custom with mass 30 and height 2.4 gives 30/100*2.4 = 0.72, Medium at
            // 2.4 gives 1.92, and Heavy at 2.4 gives 5.28. Light and the two standard references
            // stay at 0.4 whatever the height.
            switch (inWallDescription)
            {
                case calsavikEnum_WallDescription.AS1720_3:
                case calsavikEnum_WallDescription.AS1684:
                    WallLoad = 0.4;
                    break;
                case calsavikEnum_WallDescription.Custom:
                    WallLoad = WallMass / 100 * WallHeight;
                    break;
                case calsavikEnum_WallDescription.Light:
                    WallLoad = 0.4;
                    break;
                case calsavikEnum_WallDescription.Medium:
                    WallLoad = 0.8 * WallHeight;
                    break;
                case calsavikEnum_WallDescription.Heavy:
                    WallLoad = 2.2 * WallHeight;
                    break;
                default:
                    // Reached only for a value cast into the enum outside its six named members.
                    throw new calsavikCS_Exception("Invalid wall type", "CHHCS_WallParameters");
            }
        }

        /// <summary>
        /// Both branches give a load of 0.4 and leave the mass at 0. Australia uses the standard
        /// reference with height 0, and other countries use Light at 2.7.
        /// </summary>
        public calsavikCS_WallParameters(calsavikEnumCountry Country)
        {
            if (Country == calsavikEnumCountry.Australia)
            {
                WallDescription = calsavikEnum_WallDescription.AS1720_3;
                WallLoad = 0.4;
            }
            else
            {
                WallDescription = calsavikEnum_WallDescription.Light;
                WallLoad = 0.4;
                mWallHeight = 2.7;
            }
        }

        public override string ToString()
        {
            // The height has at least one decimal, so 2.7 gives "2.7 m" and 0 gives "0.0 m". In
            // the Custom text the mass uses the default number format.
            string H = WallHeight.ToString("####0.0") + " m";
            switch (WallDescription)
            {
                case calsavikEnum_WallDescription.AS1720_3:
                    return AS1720;
                case calsavikEnum_WallDescription.AS1684:
                    return AS1684;
                case calsavikEnum_WallDescription.Custom:
                    return OtherWall + H + ",mass: " + WallMass + " kg/m²";
                case calsavikEnum_WallDescription.Light:
                    return LightWall + H;
                case calsavikEnum_WallDescription.Medium:
                    return MediumWall + H;
                case calsavikEnum_WallDescription.Heavy:
                    return HeavyWall + H;
                default:
                    return "";
            }
        }

        public string RawInputs
        {
            get{return ToString();}
            set
            {
                // Also accepts alternative forms of the two standard texts. A null value reaches
                // StartsWith below and throws.
                if (value == AS1720 | value == "To AS1720.3.3")
                {
                    WallDescription = calsavikEnum_WallDescription.AS1720_3;
                    WallLoad = 0.4;
                }
                else if (value == AS1684 | value == "To AS1684.1")
                {
                    WallDescription = calsavikEnum_WallDescription.AS1684;
                    WallLoad = 0.4;
                }
                else
                {
                    // If the height fails to parse, it becomes 0, which makes Medium and Heavy
                    // loads 0 as well.
                    double TempWallHeight;
                    if (value.StartsWith(LightWall))
                    {
                        WallDescription = calsavikEnum_WallDescription.Light;
                        // Removes the prefix, every "m" and every space, so "Light wall: 2.7 m"
                        // becomes "2.7".
                        double.TryParse(value.Replace(LightWall, "").Replace("m", "").Replace(" ", ""), out TempWallHeight);
                        WallLoad = 0.4;
                        WallHeight = TempWallHeight;
                    }
                    else if (value.StartsWith(MediumWall))
                    {
                        WallDescription = calsavikEnum_WallDescription.Medium;
                        double.TryParse(value.Replace(MediumWall, "").Replace("m", "").Replace(" ", ""), out TempWallHeight);
                        WallHeight = TempWallHeight;
                        WallLoad = 0.8 * WallHeight;

                    }
                    else if (value.StartsWith(HeavyWall))
                    {
                        WallDescription = calsavikEnum_WallDescription.Heavy;
                        double.TryParse(value.Replace(HeavyWall, "").Replace("m", "").Replace(" ", ""), out TempWallHeight);
                        WallHeight = TempWallHeight;
                        WallLoad = 2.2 * WallHeight;

                    }
                    else
                    {
                        WallDescription = calsavikEnum_WallDescription.Custom;
                        // Text that matches no prefix, including an empty string, lands here. For
                        // "Wall height: 2.4 m,mass: 30 kg/m²" the steps give "2.4m,mass:30", then
                        // "2.4m,30", then "2.4,30". "mass:" must be removed before "m" so it does
                        // not turn into "ass:". The "kg/m?" replacement handles text where the
                        // superscript came through as "?". Input with no comma gives one element,
                        // and the index below throws.
                        string[] WallInput = value.Replace(OtherWall, "").Replace("kg/m²", "").Replace("kg/m?", "").Replace(" ", "").Replace("mass:", "").Replace("m", "").Split(',');
                        // Parses straight into the backing fields, and a failed parse sets that
                        // field to 0.
                        double.TryParse(WallInput[1], out mWallMass);
                        double.TryParse(WallInput[0], out mWallHeight);
                        WallLoad = WallMass / 100 * WallHeight;
                    }
                }
            }
        }
        /// <summary>
        /// AS1720_3 is the enum's zero value, but the WallDescription property initializer sets
        /// Custom instead.
        /// </summary>
        public enum calsavikEnum_WallDescription
        {
            AS1720_3 = 0,
            AS1684,
            Light,
            Medium,
            Heavy,
            Custom
        }

    }
}
