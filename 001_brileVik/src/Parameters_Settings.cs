/*
 * Holds per-run design settings: a high-temperature factor, an EMC value and two GLTAA enums. The
 * bool GLTAAMode and int GLTAAServiceClass properties are views over those enums. The copy
 * constructor goes through the views, so a copy is rebuilt from a bool and an int rather than from
 * the raw enum values.
 */
using System;

namespace solsaFen
{
	public class calsavikCS_Settings
	{
		/// <summary>
		/// Stays 1.0 unless the country-and-region constructor lowers it.
		/// </summary>
		double mK6HighTempFactor = 1.0;
		int mEMC = 15;
		calsavikEnum_GLTAAServiceClass mGLTAAServiceClassEnum;
		calsavikEnum_GLTAAServiceabilityCriteria mGLTAAServiceabilityCriteriaEnum;

		public double K6HighTempFactor
		{
			get { return mK6HighTempFactor;	}
			set { mK6HighTempFactor = value; }
		}

		public int EMC
		{
			get { return mEMC;	}
			set { mEMC = value;	}
		}

		public calsavikEnum_GLTAAServiceabilityCriteria GLTAAServiceabilityCriteriaEnum
		{
			get { return mGLTAAServiceabilityCriteriaEnum; }
			set { mGLTAAServiceabilityCriteriaEnum = value;}
		}

		public calsavikEnum_GLTAAServiceClass GLTAAServiceClassEnum
		{
			get { return mGLTAAServiceClassEnum; }
			set { mGLTAAServiceClassEnum = value;}
		}

		/// <summary>
		/// True only for GLTAACriteria. Writing false stores ToAS1720, so any other criteria value
		/// is lost once it is written back through this property.
		/// </summary>
		public bool GLTAAMode
		{
			get
			{
				if (mGLTAAServiceabilityCriteriaEnum == calsavikEnum_GLTAAServiceabilityCriteria.GLTAACriteria)
					return true;
				return false;
			}
			set
			{
				if (value == true)
					mGLTAAServiceabilityCriteriaEnum = calsavikEnum_GLTAAServiceabilityCriteria.GLTAACriteria;
				else
					mGLTAAServiceabilityCriteriaEnum = calsavikEnum_GLTAAServiceabilityCriteria.ToAS1720;
			}
		}

		/// <summary>
		/// Reading returns 1 for ServiceClass12 and 3 for anything else. Writing maps 1 to
		/// ServiceClass12 and any other number to ServiceClass3, so setting 2 reads back as 3.
		/// </summary>
		public int GLTAAServiceClass
		{
			get
			{
				if (mGLTAAServiceClassEnum == calsavikEnum_GLTAAServiceClass.ServiceClass12)
					return 1;
				return 3;
			}
			set
			{
				if (value == 1)
					mGLTAAServiceClassEnum = calsavikEnum_GLTAAServiceClass.ServiceClass12;
				else
					mGLTAAServiceClassEnum = calsavikEnum_GLTAAServiceClass.ServiceClass3;
			}
		}
		/// <summary>
		/// Only Australia changes the factor: an upper-cased region Id containing NORTH or COASTAL,
		/// such as "QLD COASTAL", gives 0.9. Region must be non-null here because both Contains
		/// tests always run.
		/// </summary>
		public calsavikCS_Settings(calsavikEnumCountry Country, calsavikCS_Region Region)
		{
			if (Country == calsavikEnumCountry.Australia)
			{
				if (Region.Id.ToUpper().Contains("NORTH") | Region.Id.ToUpper().Contains("COASTAL"))
					mK6HighTempFactor = 0.9;
				else
					mK6HighTempFactor = 1.0;
			}
		}

		/// <summary>
		/// Orig must be non-null. Each value passes through the public setters, including the lossy
		/// bool and int views above.
		/// </summary>
		public calsavikCS_Settings(calsavikCS_Settings Orig)
		{
			this.EMC = Orig.EMC;
			this.GLTAAMode = Orig.GLTAAMode;
			this.GLTAAServiceClass = Orig.GLTAAServiceClass;
			this.K6HighTempFactor = Orig.K6HighTempFactor;
		}

		public calsavikCS_Settings()
		{

		}
	}
}
