/*
 * Abstract base for a beam cross-section that keeps two pairs of dimensions: display ones for
 * showing and effective ones used in calculations. It also holds self weight, alternate product
 * properties and an Id. Clone copies the fields and then calls the HandleCloned hook, which
 * subclasses override to deep-copy what they must not share.
 */
namespace solsaFen
{
	public abstract class calsavikCS_Section
	{
		protected string mId;
		// these are the dimensions that will be displayed to screen
		protected double mintDisplayDepth;
		protected double mintDisplayBreadth;
		// these are the effective dimensions used in all calculations.
		protected double mintEffectiveDepth;
		protected double mintEffectiveBreadth;

		protected double mdecSelfWeight;

		private bool mUseForCalculations;
		public abstract string DisplayName { get; set; }

		public string JsonId { get; set; }

		/// <summary>
		/// Whenever designITLists.CallingSystem holds a non-default value, this reads true whatever
		/// was stored; only otherwise does the stored flag count.
		/// </summary>
		public bool UseForCalculation
		{
			get
			{
				if (designITLists.CallingSystem != default(calsavikEnumSystem))
					return true;
				return mUseForCalculations;
			}
			set { mUseForCalculations = value; }
		}

		[Newtonsoft.Json.JsonIgnore]
		public calsavikCS_Section Self
		{
			get { return this; }
		}

		public calsavikCS_Section Clone()
		{
			calsavikCS_Section clone = (calsavikCS_Section)MemberwiseClone();
			HandleCloned(clone);
			return clone;
		}

		protected virtual void HandleCloned(calsavikCS_Section clone)
		{
		}

		public double DepthDisplay
		{
			get { return mintDisplayDepth;}
			set { mintDisplayDepth = value; }
		}

		public double BreadthDisplay
		{
			get {return mintDisplayBreadth;}
			set { mintDisplayBreadth = value;}
		}

		public string Id
		{
			get { return mId; }
			set { mId = value; }
		}

		public override string ToString()
		{
			return mId;
		}

		/// <summary>
		/// Each section starts with its own empty instance, but the base Clone leaves it shared
		/// with the copy unless a subclass replaces it.
		/// </summary>
		protected calsavikCS_AlternateProductProperties mAlternateProperties = new calsavikCS_AlternateProductProperties();
		public calsavikCS_AlternateProductProperties AlternateProperties
		{
			get { return mAlternateProperties; }
			set { mAlternateProperties = value; }
		}

		public double DepthEffective
		{
			get { return mintEffectiveDepth; }
			set { mintEffectiveDepth = value; }
		}

		public double BreadthEffective
		{
			get { return mintEffectiveBreadth; }
			set { mintEffectiveBreadth = value; }
		}

		/// <summary>
		/// Effective depth times breadth, divided by 1,000,000, times the product's density. For
		/// example, 240 by 45 with density 500 gives 10800 / 1e6 × 500 = 5.4.
		/// </summary>
		public void RecalculateSelfWeight(calsavikCS_Product product)
		{
			mdecSelfWeight = (mintEffectiveDepth * mintEffectiveBreadth / 1000000) *
				product.TimberDensity;
		}

		public static double CalculateSelfWeight(double d, double b, calsavikCS_Product product)
		{
			return (d * b / 1000000) * product.TimberDensity;
		}

		public double SelfWeight
		{
			get { return mdecSelfWeight; }
			set { mdecSelfWeight = value; }
		}

		public string SetId
		{
			set { mId = value; }
		}

		protected calsavikCS_Section()
		{

		}
	}
}
