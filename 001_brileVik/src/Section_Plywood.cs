/*
 * Plywood section holding a ply name, thickness, product Id, load width and the stored values IX,
 * IY and ZX, none of which are computed here.
 */
namespace solsaFen
{
	public class calsavikCS_PlywoodSection : calsavikCS_Section
	{
		string mProductId;
		// Engineering Properties
		double mThickness;
		double mIX;
		double mIY;
		double mZX;
		double mLoadWidth;
		string mPlyName;

		public calsavikCS_PlywoodSection()
		{
			JsonId = "calsavikCS_PlywoodSection";
		}

		public string PlyName
		{
			get{return mPlyName;}
			set{mPlyName = value;}
		}

		public double Thickness
		{
			get{return mThickness;}
			set{mThickness = value;}
		}

		public double IX
		{
			get{return mIX;}
			set{mIX = value;}
		}

		public double IY
		{
			get{return mIY;}
			set{mIY = value;}
		}

		public double ZX
		{
			get{return mZX;}
			set{mZX = value;}
		}

		public double LoadWidth
		{
			set{mLoadWidth = value;}
			get{return mLoadWidth;}
		}

		public string ProductId
		{
			get { return mProductId; }
			set { mProductId = value; }
		}

		/// <summary>
		/// Write-only path to the base self weight.
		/// </summary>
		public double SetSelfWeight
		{
			set { mdecSelfWeight = value; }
		}

		/// <summary>
		/// Built from PlyName and thickness, so ply name "Structural" with thickness 17 shows
		/// "Structural 17"; the setter discards its value.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				return mPlyName + " " + mThickness.ToString();
			}
			set
			{
			}
		}
	}
}
