/*
 * Read-only about-screen data for one country. Each property looks up a fixed key through
 * calsavikSCR_General: either GetString with the stored country, which falls back to the shared
 * table, or GetStringForAll directly. No value is stored, so every read repeats the lookup.
 * Passing this makes the country lookup load its table from this class's assembly.
 */
using solsaFen;

namespace galriTia
{
    public class calsavikSCR_HelpAbout
    {
        #region "Private variables"
        /// <summary>
        /// Set only by the constructor, so the country stays fixed for the object's lifetime.
        /// </summary>
        private calsavikEnumCountry mCountry;
        #endregion

        #region "Constructors"
        public calsavikSCR_HelpAbout(calsavikEnumCountry Country)
        {
            mCountry = Country;
        }
        #endregion

        #region Getters
        /// <summary>
        /// Both logo image names come from the shared table only, so they are the same for every
        /// country.
        /// </summary>
        public string CALSAVIKLogoImage
        {
            get { return calsavikSCR_General.GetStringForAll("CHHLOGOIMAGE"); }
        }

        public string designITLogoImage
        {
            get { return calsavikSCR_General.GetStringForAll("DITLOGOIMAGE"); }
        }

        /// <summary>
        /// Country-specific. An empty or missing entry falls back to the same key in the shared
        /// table.
        /// </summary>
        public string designITWebPage
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "TECH_WEB"); }
        }

        public string CALSAVIKWebPage
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "CHHWEB"); }
        }

        public string VersionInformation
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "TECHVERSIONINFO"); }
        }

        public string TechEmail
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "TECH_EMAIL"); }
        }

        public string TechAddress
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "TECH_ADDRESS"); }
        }

        public string CompanyName
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "COMPANYNAME"); }
        }

        public string FreeCall
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "TECH_FREECALL"); }
        }

        /// <summary>
        /// The two ratio explanations are shared texts and ignore mCountry.
        /// </summary>
        public string RigidityRatioExplained
        {
            get { return calsavikSCR_General.GetStringForAll("RREXPLAINED"); }
        }

        public string CapacityRatioExplained
        {
            get { return calsavikSCR_General.GetStringForAll("CREXPLAINED"); }
        }

        /// <summary>
        /// The certificate title and its text are separate keys looked up independently, so either
        /// can be missing while the other is found.
        /// </summary>
        public string StructuralCertificate
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "STRUCTCERT"); }
        }

        public string StructuralCertificateText
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "STRUCTCERTTEXT"); }
        }

        /// <summary>
        /// Delegates to calsavikSCR_Competition; the country plays no part.
        /// </summary>
        public string GetCompetitionCode()
        {
            return calsavikSCR_Competition.GetSguid();
        }

        /// <summary>
        /// The three PDF properties return whatever name or address is stored under their keys for
        /// this country.
        /// </summary>
        public string CantileversForBalconiesPDF
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "CANTFORBALCONIESPDF"); }
        }

        public string JoistHangersPDF
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "JOISTHANGERSPDF"); }
        }

        public string TransferOfWindPDF
        {
            get { return calsavikSCR_General.GetString(mCountry, this, "TRANSFEROFWINDPDF"); }
        }

        /// <summary>
        /// The DEV and LIVE values are separate keys, and the caller chooses between them.
        /// </summary>
        public string BCATrainingURLDEV
        {
            get
            {
                return calsavikSCR_General.GetString(mCountry, this, "BCATRAININGURLDEV");
            }
        }

        public string BCATrainingURLLIVE
        {
            get
            {
                return calsavikSCR_General.GetString(mCountry, this, "BCATRAININGURLLIVE");
            }
        }

        public string AppStoreAddress
        {
            get
            {
                return calsavikSCR_General.GetString(mCountry, this, "APPSTOREURL");
            }
        }

        /// <summary>
        /// The API variants follow the same DEV and LIVE split as the training addresses above.
        /// </summary>
        public string BCATrainingAPIDEV
        {
            get
            {
                return calsavikSCR_General.GetString(mCountry, this, "BCATRAININGAPIDEV");
            }
        }

        public string BCATrainingAPILIVE
        {
            get
            {
                return calsavikSCR_General.GetString(mCountry, this, "BCATRAININGAPILIVE");
            }
        }

        #endregion

        #region Methods

        #endregion


    }
}
