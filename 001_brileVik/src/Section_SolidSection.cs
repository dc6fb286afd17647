/*
 * Rectangular solid section whose area, second moments, section modulus and torsion value are
 * computed from the effective dimensions by CalculateProperties. The constructors set display and
 * effective sizes, run CalculateProperties, and build the Id as depth "x" breadth from the display
 * sizes. SwapDandB swaps both pairs and recomputes; writes through the base dimension properties
 * do not.
 */
using System;

namespace solsaFen
{
	public class calsavikCS_SolidSection : calsavikCS_Section
	{
		const string CONST_DBSeperator = " x ";
		#region "Loaded Section Properties"
		private double mA; // cross-section area
		private double mIxx; // second moment of area
		private double mIyy; // second moment of area
		private double mZxx; // section modulus
		private double mIxxSTAB; // second moment of area - for stability calcs
		private double mJ;    // moment of inertia, St Venant*
		#endregion

		internal double A
		{
			get { return mA; }
			set { mA = value; }
		}

		internal double J
		{
			get { return mJ; }
			set { mJ = value; }
		}

		internal double Ixx
		{
			get { return mIxx; }
			set { mIxx = value; }
		}

		internal double Iyy
		{
			get { return mIyy; }
			set { mIyy = value; }
		}

		internal double Zxx
		{
			get { return mZxx; }
			set { mZxx = value; }
		}

		internal double IxxSTAB
		{
			get { return mIxxSTAB; }
			set { mIxxSTAB = value; }
		}


		public override string DisplayName
		{
			get
			{
				return mintDisplayDepth + CONST_DBSeperator + mintDisplayBreadth;
			}
			set
			{
			}
		}

		/// <summary>
		/// The int sizes become doubles, so 90 and 45 give Id "90x45" and, through ToString, "90 x
		/// 45".
		/// </summary>
		public calsavikCS_SolidSection(int intDepth, int intBreadth, int intEffectiveDepth, int intEffectiveBreadth, double decSelfWeight)
		{
			JsonId = "calsavikCS_SolidSection";
			mintDisplayDepth = intDepth;
			mintDisplayBreadth = intBreadth;
			mintEffectiveBreadth = intEffectiveBreadth;
			mintEffectiveDepth = intEffectiveDepth;
			mdecSelfWeight = decSelfWeight;
			CalculateProperties();
			SetId = intDepth.ToString() + "x" + intBreadth.ToString();
		}

		public calsavikCS_SolidSection(int intDepth, int intBreadth, int intEffectiveDepth, int intEffectiveBreadth, double decSelfWeight, calsavikCS_Product Product)
		{
			JsonId = "calsavikCS_SolidSection";
			mintDisplayDepth = intDepth;
			mintDisplayBreadth = intBreadth;
			mintEffectiveBreadth = intEffectiveBreadth;
			mintEffectiveDepth = intEffectiveDepth;
			mdecSelfWeight = decSelfWeight;
			CalculateProperties();
			// A null Product keeps the default AlternateProperties. Otherwise fresh planes are
			// copied from the product defaults, so edits here do not reach the product.
			if (Product != null)
			{
				AlternateProperties = new calsavikCS_AlternateProductProperties();
				AlternateProperties.FB = new calsavikCS_Product.calsavikPropertyPlane(Product.DefaultProperties.FB.X, Product.DefaultProperties.FB.Y);
				AlternateProperties.FC = Product.DefaultProperties.FC;
				AlternateProperties.FS = new calsavikCS_Product.calsavikPropertyPlane(Product.DefaultProperties.FS.X, Product.DefaultProperties.FS.Y);
				AlternateProperties.FT = Product.DefaultProperties.FT;
			}
			SetId = intDepth.ToString() + "x" + intBreadth.ToString();
		}

		public calsavikCS_SolidSection()
		{
			JsonId = "calsavikCS_SolidSection";
		}

		/// <summary>
		/// Exchanges both the display and effective pairs, then recomputes the derived values so
		/// they match the new orientation.
		/// </summary>
		internal void SwapDandB()
		{
			double intTemp = mintDisplayBreadth;
			mintDisplayBreadth = mintDisplayDepth;
			mintDisplayDepth = intTemp;
			intTemp = mintEffectiveBreadth;
			mintEffectiveBreadth = mintEffectiveDepth;
			mintEffectiveDepth = intTemp;
			CalculateProperties();
		}

		/// <summary>
		/// Plain MemberwiseClone without HandleCloned, so AlternateProperties is shared. Calling
		/// Clone through a calsavikCS_Section reference runs the base Clone instead, which
		/// deep-copies it.
		/// </summary>
		public calsavikCS_Section Clone()
		{
			return (calsavikCS_Section)this.MemberwiseClone();
		}

		/// <summary>
		/// AlternateProperties and both its planes must be set, since its Clone reads FB and FS.
		/// </summary>
		protected override void HandleCloned(calsavikCS_Section clone)
		{
			base.HandleCloned(clone);
			clone.AlternateProperties = AlternateProperties.Clone();
		}

		/// <summary>
		/// F0 rounds the display sizes, so 90.4 by 45 shows "90 x 45", while DisplayName uses
		/// default formatting and shows "90.4 x 45".
		/// </summary>
		public override string ToString()
		{
			return mintDisplayDepth.ToString("F0") + CONST_DBSeperator + mintDisplayBreadth.ToString("F0");
		}

		public static string ToStringFromDandB(int D, int B)
		{
			return D.ToString("F0") + CONST_DBSeperator + B.ToString("F0");
		}

		/// <summary>
		/// For effective depth 90 and breadth 45: A is 4050, Ixx and IxxSTAB are 90³ × 45 / 12 =
		/// 2,733,750, Iyy is 683,437.5, Zxx is 90² × 45 / 6 = 60,750, and J is 90 × 45³ / 3 × (1 −
		/// 0.63 × 0.5) = 1,872,618.75.
		/// </summary>
		public void CalculateProperties()
		{
			mA = mintEffectiveDepth * mintEffectiveBreadth;
			mIxx = Math.Pow(mintEffectiveDepth, 3) * mintEffectiveBreadth / 12;
			mIyy = Math.Pow(mintEffectiveBreadth, 3) * mintEffectiveDepth / 12;
			mZxx = Math.Pow(mintEffectiveDepth, 2) * mintEffectiveBreadth / 6;
			mIxxSTAB = Math.Pow(mintEffectiveDepth, 3) * mintEffectiveBreadth / 12;
			mIyy = Math.Pow(mintEffectiveBreadth, 3) * mintEffectiveDepth / 12;
			double dblD = mintEffectiveDepth;
			double dblB = mintEffectiveBreadth;
			mJ = dblD * Math.Pow(dblB, 3) / 3 * (1 - 0.63 * (dblB / dblD));
		}
	}
}
