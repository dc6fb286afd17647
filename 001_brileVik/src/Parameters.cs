/*
 * Base class bundling the country, region and settings a calculation runs with. These are exposed
 * internally over protected fields, and each instance gets its own fresh special-options object.
 */
namespace solsaFen
{
	public abstract class calsavikParametersBase
	{
		public string JsonId { get; set; }

		protected calsavikEnumCountry mCountry;
		protected calsavikCS_Region mRegion;
		protected calsavikCS_Settings mSettings;
		public solsaFen.Parameters.calsavikCS_SpecialOptions CALSAVIKSpecialOptions = new solsaFen.Parameters.calsavikCS_SpecialOptions();

		internal calsavikCS_Region Region
		{
			get { return mRegion; }
			set { mRegion = value; }
		}

		internal calsavikEnumCountry Country
		{
			get { return mCountry; }
			set { mCountry = value; }
		}

		internal calsavikCS_Settings Settings
		{
			get { return mSettings; }
			set { mSettings = value; }
		}

	}
}
