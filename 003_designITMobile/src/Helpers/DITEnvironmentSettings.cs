using System;


namespace designIT_Mobile.Helpers
{
    /// <summary>
    /// Class is intended to combine as many special environment settings as feasible, to enable
    /// easier change to different Wind/Snow regions at short notice with minimal code rewrite.
    /// Class holds <b>temporary</b> job settings that override the defaults for the app.
    /// 
    /// NOTE: Country and Region maintained as Enum/Classes directly, not strings by array index like for MainApp.
    /// </summary>
    public class DITEnvironmentSettings
    {
        //Temporary variables for the current job (if exists) -------------------
        private solsaFen.calsavikCS_Region mRegion;
        private solsaFen.calsavikEnumCountry mCountry;
        private solsaFen.calsavikCS_WindClass mWindClass;
        private solsaFen.calsavikCS_SnowLoad mSnowClass;
        private solsaFen.calsavikEnum_GLTAAServiceabilityCriteria mGLTAAServiceabilityCriteria;
        private solsaFen.calsavikEnum_GLTAAServiceClass mGLTAAServiceClass;

        /// <summary>
        /// Determines whether the local user preferences for the environment are valid,
        /// to automatically check if user has not set default values.
        /// Temporary solution for problems with new GLTAA requirements.
        /// </summary>
        /// <returns><c>true</c>, if environmental settings are invalid, <c>false</c> otherwise.</returns>
        public static bool NeedGetDefaultSettings()
        {
            // Only country, wind class and snow are checked; an empty region or glulam setting
            // does not count as missing.
            string mysetting;

            mysetting = DITSettings.Country;
            if (string.IsNullOrWhiteSpace(mysetting)) return true;

            mysetting = DITSettings.ProjectWindClass;
            if (string.IsNullOrWhiteSpace(mysetting)) return true;

            mysetting = DITSettings.ProjectSnowDetails;
            if (string.IsNullOrWhiteSpace(mysetting)) return true;

            return false;

        }



        /// <summary>
        /// Validates the project settings against the environment settings this instance holds. Used in settings page to warn users when
        /// environment precludes the ordering of LVL's for certain projects.
        /// </summary>
        /// <returns><c>true</c>, if project settings against environment was valided, <c>false</c> otherwise.</returns>
        /// <param name="inJob">In job.</param>
        public bool ValidateProjectSettings(solsaFen.Members.calsavikCS_Job inJob)
        {
            // A different country fails at once, before any class is compared.
            if (mCountry != inJob.ProjectCountry) return false;
            if (mCountry == solsaFen.calsavikEnumCountry.Australia)
            {
                // Region and glulam settings are compared only for Australia; other countries
                // compare wind and snow alone.
                if (mRegion.Id != inJob.ProjectRegion.Id) return false;
                if (this.mGLTAAServiceabilityCriteria != inJob.GLTAAServiceabilityCriteria) return false;
                if (this.mGLTAAServiceClass != inJob.GLTAAServiceClass) return false;
            }
            if (mWindClass.Id != inJob.ProjectWindClass.Id) return false;
            // Snow loads are compared by their text, so two loads that print the same count as
            // equal.
            if (this.mSnowClass.ToString() != inJob.ProjectSnowClass.ToString()) return false;

            return true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DITEnvironmentSettings"/> class
        /// using the settings from the project, setting the globals and then resetting analysis
        /// </summary>
        /// <param name="inJob">In job.</param>
        public DITEnvironmentSettings(solsaFen.Members.calsavikCS_Job inJob)
        {
            mCountry = inJob.ProjectCountry;
            mRegion = inJob.ProjectRegion;
            mWindClass = inJob.ProjectWindClass;
            mSnowClass = inJob.ProjectSnowClass;
            mGLTAAServiceabilityCriteria = inJob.GLTAAServiceabilityCriteria;
            mGLTAAServiceClass = inJob.GLTAAServiceClass;

            // ResetAnalysis replaces the analysis of Globals.CurrentJobElement, so building any
            // instance discards the current analysis, even one never made current.
            ResetAnalysis();
        }



        /// <summary>
        /// Initializes a new instance of the <see cref="DITEnvironmentSettings"/> class from an existing settings class.
        /// Intended to be used when environment is potentially out of date with project and user doesn't want to use
        /// specific settings.
        /// </summary>
        /// <param name="OldSettings">Old settings.</param>
        public DITEnvironmentSettings(DITEnvironmentSettings OldSettings)
        {
            mCountry = OldSettings.CountryEnum;

            mRegion = OldSettings.DefaultRegion;

            mWindClass = OldSettings.DefaultWindClass;

            mSnowClass = OldSettings.DefaultSnowClass;

            this.mGLTAAServiceabilityCriteria = OldSettings.DefaultGLTAAServiceabilityCriteria;
            this.mGLTAAServiceClass = OldSettings.DefaultGLTAAServiceClass;

            ResetAnalysis();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DITEnvironmentSettings"/> class,
        /// getting the correct settings from DITSettings.
        /// </summary>
        public DITEnvironmentSettings()
        {

            //set the country number as an enum
            if (DITSettings.Country.ToUpper().StartsWith("AUS"))
            {
                mCountry = solsaFen.calsavikEnumCountry.Australia;
            }
            else
            {
                mCountry = solsaFen.calsavikEnumCountry.NewZealand;
            }

            //check existing saved region as a string, convert to correct object given country for environment
            string myString = DITSettings.ProjectRegion;
            if (!string.IsNullOrEmpty(myString))
            {
                // The region must be read before the wind class, which is looked up by country and
                // region. With no saved region it stays null and null is passed on.
                mRegion = solsaFen.calsavikColl_Lists.GetRegions(this.mCountry).GetItem(myString);
            }

            //check existing saved wind class as a string, convert to correct object given country and region for environment
            myString = DITSettings.ProjectWindClass;
            if (!string.IsNullOrEmpty(myString))
            {
                mWindClass = solsaFen.calsavikColl_Lists.GetWindClasses(this.mCountry, this.mRegion).GetItem(myString);
            }

            //check existing saved snow class as a string, convert to correct object given country
            myString = DITSettings.ProjectSnowDetails;
            if (!string.IsNullOrEmpty(myString))
            {
                mSnowClass = new solsaFen.calsavikCS_SnowLoad(mCountry, myString);
            }

            //check existing saved glulam criteria as a string, convert to correct enum
            myString = DITSettings.ProjectGlulamCriteria;

            if (!string.IsNullOrEmpty(myString))
            {
                // Enum.Parse is case-sensitive and throws on text that names no member.
                mGLTAAServiceabilityCriteria = (solsaFen.calsavikEnum_GLTAAServiceabilityCriteria)Enum.Parse(
                    typeof(solsaFen.calsavikEnum_GLTAAServiceabilityCriteria), myString);

                //as there is only a choice between two classes for default aus environment, there must be a crit before a class choice
                myString = DITSettings.ProjectGlulamClass;
                // The class is read only when a criterion was saved; otherwise both keep the
                // enum's zero value.
                if (!string.IsNullOrEmpty(myString))
                {
                    mGLTAAServiceClass = (solsaFen.calsavikEnum_GLTAAServiceClass)Enum.Parse(
                        typeof(solsaFen.calsavikEnum_GLTAAServiceClass), myString);
                }

            }

            ResetAnalysis();
        }

        /// <summary>
        /// Resets the empty the the analysis as the environment has changed and is no longer valid.
        /// </summary>
        public void ResetAnalysis()
        {
            // Only the country and region go into the analysis; wind, snow and glulam settings do
            // not.
            Globals.CurrentJobElement.CurrentAnalysis = new solsaFen.calsavikCS_Analysis(mCountry, mRegion, solsaFen.calsavikEnumSystem.designIT);
        }

        /// <summary>
        /// Gets the country number.
        /// </summary>
        /// <value>The country number.</value>
        public int CountryNumber
        {
            get
            {
                return (int)mCountry;
            }
        }

        /// <summary>
        /// Gets or sets the country enum.
        /// </summary>
        /// <value>The country enum.</value>
        public solsaFen.calsavikEnumCountry CountryEnum
        {
            get
            {
                return mCountry;
            }
            set
            {
                // Unlike the constructors, the setters do not reset the analysis; call
                // ResetAnalysis after changing the country or region.
                mCountry = value;
            }
        }

        /// <summary>
        /// Gets or sets the default region.
        /// </summary>
        /// <value>The default region.</value>
        public solsaFen.calsavikCS_Region DefaultRegion
        {
            get
            {
                return mRegion;
            }
            set
            {
                mRegion = value;
            }
        }



        /// <summary>
        /// Gets or sets the default wind class.
        /// </summary>
        /// <value>The default wind class.</value>
        public solsaFen.calsavikCS_WindClass DefaultWindClass
        {
            get
            {
                return mWindClass;
            }
            set
            {
                mWindClass = value;
            }
        }



        /// <summary>
        /// Gets or sets the default snow class.
        /// </summary>
        /// <value>The default snow class.</value>
        public solsaFen.calsavikCS_SnowLoad DefaultSnowClass
        {
            get
            {
                return mSnowClass;
            }
            set
            {
                mSnowClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the default glulam criteria (AUS).
        /// </summary>
        /// <value>The default glulam serviceability.</value>
        public solsaFen.calsavikEnum_GLTAAServiceabilityCriteria DefaultGLTAAServiceabilityCriteria
        {
            get { return mGLTAAServiceabilityCriteria; }
            set { mGLTAAServiceabilityCriteria = value; }
        }

        /// <summary>
        /// Gets or sets the default glulam class criteria (NZ) or sub criteria (AUS).
        /// </summary>
        /// <value>The default glulam service class.</value>
        public solsaFen.calsavikEnum_GLTAAServiceClass DefaultGLTAAServiceClass
        {
            get { return mGLTAAServiceClass; }
            set { mGLTAAServiceClass = value; }
        }


    }

}
