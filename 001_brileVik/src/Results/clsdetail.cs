/*
 * Defines the detail records attached to design results. Each concrete detail builds a display
 * string in UniqueString, and the abstract base orders details by comparing those strings, so two
 * details with the same text compare as equal. Static factories on the base build the R10
 * fastening detail from roof pitch and rafter spacing, and the notching detail from a chosen
 * variant. Several types keep a computed value beside a User copy that starts equal to it, and
 * their text is built from the User copy. JsonId gives each type a fixed key, and every Clone is a
 * shallow MemberwiseClone.
 */
using Newtonsoft.Json;
using System;

namespace solsaFen.Results
{
    /// <summary>
    /// Ordering through IComparable rests entirely on UniqueString text, so editing any returned
    /// string changes how details sort and which ones compare as equal.
    /// </summary>
    public abstract class clsdetail : IComparable<clsdetail>
    {

        public enum eDetailType
        {
            FixingAndSupport,
            TieDown
        }

        public enum eFixing_R10orR11
        {
            NotAskedYet,
            R10,
            R11
        }

        /// <summary>
        /// Most subclasses return their own class name through nameof, so renaming such a class
        /// changes its key; the notching detail returns a fixed literal instead.
        /// </summary>
        public abstract string JsonId { get; }
        public eDetailType DetailType { get; set; }

        public abstract string UniqueString();

        /// <summary>
        /// Culture-sensitive comparison of the two names; a null Name1 throws, while a null Name2
        /// sorts before any string.
        /// </summary>
        public int SortByNameAscending(string Name1, string Name2)
        {

            return Name1.CompareTo(Name2);

        }



        /// <summary>
        /// A null argument sorts before this detail by returning 1; otherwise the two UniqueString
        /// texts are compared with culture-sensitive string comparison.
        /// </summary>
        public int CompareTo(clsdetail CompareDetail)
        {
            if (CompareDetail == null)
            {
                return 1;
            }
            else
            {
                return this.UniqueString().CompareTo(CompareDetail.UniqueString());
            }

        }


        /// <summary>
        /// Uses the pitch and spacings to come up with detail r10 if it is required
        /// </summary>
        /// <param name="Pitch"></param>
        /// <param name="spacing"></param>
        /// <returns></returns>
        public static clsDetailR10 CreateDetailR10(double Pitch, int spacing)
        {

            // The tab starts as required and is cleared only in the low-pitch, close-spacing
            // branch below.
            clsDetailR10 Fasten = new clsDetailR10(eDetailType.FixingAndSupport);
            Fasten.InstallTab = true;
            //Checking the pitch and spacing to provide compliant outcomes as per NZS3604 Clause 7.3.4:
            //Pitch is 10 or less, spacing is 1200 or less
            if (Pitch <= 10)
            {
                // Four outcomes with inclusive bounds: pitch up to 10 and spacing up to 1200 give
                // no tab; pitch up to 10 with wider spacing gives 2 nails per tab; steeper pitch
                // gives 4 nails up to 1200 and 5 above. Example: pitch 15 and spacing 900 give
                // InstallTab true with 4 nails per tab.
                if (spacing <= 1200)
                {
                    Fasten.NumNailsPerTab = 0;    //No tabs required as per NZS3603:2007, Page 56, Clause 7.3.4
                    Fasten.InstallTab = false;
                }
                else
                {
                    Fasten.NumNailsPerTab = 2;    //2 nails required for the fixing of each tab
                }
            //Pitch is greater than 10
            }
            else
            {
                if (spacing <= 1200)
                {
                    Fasten.NumNailsPerTab = 4;    //8 nails in total, 4 per tab, required as per NZS3603:2007, Page 57, Clause 7.3.4
                }
                else
                {
                    Fasten.NumNailsPerTab = 5;    //10 nails in total, 5 per tab, required as per NZS3603:2007, Page 57, Clause 7.3.4
                }
            }

            // The User pair starts as a copy of the computed pair, and UniqueString reads only the
            // User pair, so later changes to the User values alter the detail text while the
            // computed values stay as calculated.
            Fasten.UserInstallTab = Fasten.InstallTab;
            Fasten.UserNumNailsPerTab = Fasten.NumNailsPerTab;
            return Fasten;
        }


        /// <summary>
        /// This is a constructor for creating clsDetailNotching.
        /// </summary>
        /// <param name="notchtype">notching detail</param>
        /// <returns></returns>
        public static clsDetailNotching CreateDetailNotching(clsDetailNotching.eNotchingDetail notchtype)
        {
            // The factory gives every notching detail the FixingAndSupport type.
            return new clsDetailNotching(eDetailType.FixingAndSupport, notchtype);

        }




    }

    public class clsDetailR10 : clsdetail
    {

        public int NumNailsPerTab { get; set; }
        public bool InstallTab { get; set; }
        public int UserNumNailsPerTab { get; set; }
        public bool UserInstallTab { get; set; }

        public clsDetailR10(eDetailType inDetailType)
        {
            DetailType = inDetailType;
        }

        public clsDetailR10 Clone()
        {
            return (clsDetailR10)MemberwiseClone();
        }

        public clsDetailR10()
        {
        }

        /// <summary>
        /// Text depends only on the User pair, e.g. UserInstallTab true with 4 nails gives "Detail
        /// R10: Install minigrip, 4/35x3.15 FH nails per tab".
        /// </summary>
        public override string UniqueString()
        {

            if (UserInstallTab)
            {
                return "Detail R10: Install minigrip, " + UserNumNailsPerTab + "/35x3.15 FH nails per tab";
            }
            else
            {
                return "Detail R10: No minigrip required";
            }

        }

        public override string JsonId => nameof(clsDetailR10);
    }

    public class clsDetailNotching : clsdetail
    {



        public enum eNotchingDetail
        {
            DetailR9,
            DetailR24,
            detailR11  //Bevel cut,
        }

        public eNotchingDetail NotchingDetail { get; set; }


        public clsDetailNotching(eDetailType inDetailType, eNotchingDetail inNotchingDetail)
        {
            DetailType = inDetailType;
            NotchingDetail = inNotchingDetail;
        }

        public clsDetailNotching()
        {
        }

        public clsDetailNotching Clone()
        {
            return (clsDetailNotching)MemberwiseClone();
        }

        public override string UniqueString()
        {
            // An enum value outside the three listed ones yields an empty string, which sorts
            // before every named detail.
            switch (NotchingDetail)
            {
                case eNotchingDetail.detailR11:
                    return "Detail R11: Rafters bevel cut to supports";
                case eNotchingDetail.DetailR9:
                    return "Detail R9: Rafter overhang - sloping soffit with rafters birdsmouthed at supports";
                case eNotchingDetail.DetailR24:
                    return "Detail R24: Rafter overhang - horizontal soffit with rafters birdsmouthed at supports";
                default:
                    return "";
            }

        }

        /// <summary>
        /// This key is a literal that differs from the class name, unlike the nameof keys of the
        /// other detail types.
        /// </summary>
        public override string JsonId => "clsNotchingDetail";
    }

    public class clsDetailR16 : clsdetail
    {

        public override string JsonId => nameof(clsDetailR16);

        public override string UniqueString()
        {
            return "Detail R16: Rafters supported art ridge on a bevelled plate";
        }

        public clsDetailR16 Clone()
        {
            return (clsDetailR16)MemberwiseClone();
        }
    }

    public class clsDetailR25 : clsdetail
    {

        public int ForFlangeThickness { get; set; }
        public int ForDepth { get; set; }

        public override string JsonId => nameof(clsDetailR25);

        /// <summary>
        /// Formats depth first, e.g. depth 240 and flange 45 give "240x45". Neither value enters
        /// UniqueString, so R25 details of different sizes compare as equal.
        /// </summary>
        public string DxB()
        {
            return $"{ForDepth}x{ForFlangeThickness}";
        }


        public clsDetailR25(eDetailType inDetailType, int inForDepth, int inForFlangeThickness)
        {
            DetailType = inDetailType;
            ForDepth = inForDepth;
            ForFlangeThickness = inForFlangeThickness;
        }

        public clsDetailR25()
        {
        }

        public override string UniqueString()
        {

            return "Detail R25: Install web stiffener";


        }

        public clsDetailR25 Clone()
        {
            return (clsDetailR25)MemberwiseClone();
        }
    }

    public class clsDetailR26 : clsdetail
    {

        public override string JsonId => nameof(clsDetailR26);


        public override string UniqueString()
        {

            return "Detail R26a: Nested rafter outrigger";

        }

        public clsDetailR26 Clone()
        {
            return (clsDetailR26)MemberwiseClone();
        }



    }

    public abstract class clsDetailTieDownMaster : clsdetail
    {

        public override string JsonId => nameof(clsDetailTieDownMaster);
    }

    public class clsDetailTieDownSolid : clsDetailTieDownMaster
    {

        /// <summary>
        /// Return the image key as [detailname]_[reaction]
        /// </summary>
        public string FixingTypeReference { get; set; }

        public double UpliftReaction { get; set; }
        public bool ForBeam { get; set; }

        public override string JsonId => nameof(clsDetailTieDownSolid);

        public clsDetailTieDownSolid(double inReact, bool inForBeam, string inRef, eDetailType inDetailType) : base()
        {
            this.UpliftReaction = inReact;
            this.ForBeam = inForBeam;
            this.FixingTypeReference = inRef;
            this.DetailType = inDetailType;
        }

        public clsDetailTieDownSolid()
        {
        }


        /// <summary>
        /// The reaction printed comes from the text after the first underscore in
        /// FixingTypeReference, not from UpliftReaction; "T1_3.5" gives "Tie down ref: T1(3.50
        /// kN/m)". A non-numeric second part leaves reaction at 0 and prints 0.00, text after a
        /// second underscore is ignored, and a null reference throws.
        /// </summary>
        public override string UniqueString()
        {
            double reaction = 0;

            string str;

            if (FixingTypeReference.Contains("_"))
            {
                double.TryParse(FixingTypeReference.Split('_')[1], out reaction);

                str = FixingTypeReference.Split('_')[0] + "(";

                str += reaction.ToString("##0.00") + " kN/m)";

            }
            else
            {
                str = FixingTypeReference;
            }


            return $"Tie down ref: {str}";
        }
        public clsDetailTieDownSolid Clone()
        {
            return (clsDetailTieDownSolid)MemberwiseClone();
        }
    }

    public class clsDetailTiedownIJoist : clsDetailTieDownMaster
    {

        //IJoists and LVL are based on the Riser requirements as specified in NZS 343604 16.4.2 Figure 16.7 DETAIL R7 - R17

        public int SupportNo { get; set; }

        private int mNumNailsPerStrap;
        /// <summary>
        /// The computed strap count starts at 2, while UserNumStraps stays 0 until NumStraps is
        /// assigned.
        /// </summary>
        private int mNumStraps = 2;               //Initial default is 2 straps

        public int UserNumNailsPerEnd { get; set; }
        public int UserNumStraps { get; set; }

        public override string JsonId => nameof(clsDetailTiedownIJoist);

        public clsDetailTiedownIJoist(eDetailType inDetailType, int inSupportNo)
        {
            DetailType = inDetailType;
            SupportNo = inSupportNo;
        }

        public clsDetailTiedownIJoist()
        {
        }

        public override string UniqueString()
        {

            // Branches on UserNumStraps, not NumStraps: -1 refers to an engineer, 1 gives Detail
            // R13, and any other value, including the default 0 before NumStraps is set, gives
            // Detail R15.
            if (UserNumStraps == -1)
            {
                return "Refer To an engineer For connection details at support @" + SupportNo;
            }
            else if (UserNumStraps == 1)
            {
                return "Detail R13: " + UserNumNailsPerEnd + "/35x3.15 FH nails per end";
            }
            else
            {
                return "Detail R15: " + UserNumNailsPerEnd + "/35x3.15 FH nails per end";
            }

        }

        /// <summary>
        /// Setting NumNailsPerEnd also overwrites UserNumNailsPerEnd, so assigning a computed value
        /// after a user edit discards that edit; NumStraps behaves the same way.
        /// </summary>
        public int NumNailsPerEnd
        {
            get { return mNumNailsPerStrap; }
            set
            {
                mNumNailsPerStrap = value;
                UserNumNailsPerEnd = value;
            }
        }

        public int NumStraps
        {
            get { return mNumStraps; }
            set
            {
                mNumStraps = value;
                UserNumStraps = value;
            }
        }
        public clsDetailTiedownIJoist Clone()
        {
            return (clsDetailTiedownIJoist)MemberwiseClone();
        }
    }

    public class clsDetailBracket : clsdetail
    {



        public enum enumWhichDetail
        {
            DetailR4,
            DetailR14
        }
        public enumWhichDetail InitialDetail { get; set; }

        /// <summary>
        /// Excluded from JSON, so a deserialized bracket detail has no Bracket and its UniqueString
        /// returns an empty string.
        /// </summary>
        [JsonIgnore]
        public calsavikCS_Results.calsavikCS_DesignedBracket Bracket { get; set; }
        public enumWhichDetail WhichDetail { get; set; }

        public clsDetailBracket(eDetailType inDetailType) : base()
        {

            DetailType = inDetailType;
        }

        //required for the marshaller
        public clsDetailBracket() { }

        public override string JsonId => nameof(clsDetailBracket);

        public clsDetailBracket Clone()
        {
            return (clsDetailBracket)MemberwiseClone();
        }

        /// <summary>
        /// A missing Bracket gives an empty string; a Failed bracket gives the referral text
        /// whatever WhichDetail holds; otherwise WhichDetail chooses the R14 or R4 prefix placed
        /// before the bracket's own UniqueString.
        /// </summary>
        public override string UniqueString()
        {
            if (Bracket != null)
            {
                if (Bracket.BracketState == calsavikEnumBracketState.Failed)
                {
                    return "Connection by others required";
                }
                else if (WhichDetail == enumWhichDetail.DetailR14)
                {
                    return "Detail R14:" + Bracket.UniqueString(); //Detail R14 is used if there aren't enough load paths for detail R4
                }
                else
                {
                    if (Bracket != null)
                    {
                        return "Detail R4:" + Bracket.UniqueString();
                    }
                    else
                    {
                        return "Detail R4:" + Convert.ToString(WhichDetail);
                    }
                }
            }
            else
            {
                return "";
            }
        }
    }
}
