/*
 * Holds an I-beam section's properties, which are supplied as values rather than derived from
 * dimensions. Many fields have both a get/set property and a write-only Set alias that writes the
 * same field, so either route changes the same value. FlangeWidth and SetBreadth both write the
 * effective breadth held by the base class.
 */
namespace solsaFen
{
	public class calsavikCS_IbeamSection : calsavikCS_Section
	{
		private double mEIX;
		private double mEIY;
		private double mGAW;
		private double mD1;
		private double mGJ;
		private double mAF;
		private double mFlangeDepth;
		private double mWebThick;
		private int mNoPlys;
		private double mTweBeff;
		private double mVCapJoint;
		private double mVcapPly;
		private string mDisplayName;
		private int mMaxHole;
		private string mPlywoodReinforcementProduct;
		private double mG19;
		private string mColour;
		private string mExcludedDurabilities;

		/// <summary>
		/// Tags the instance with its type name in JsonId, as the other section types do with
		/// theirs.
		/// </summary>
		public calsavikCS_IbeamSection()
		{
			JsonId = "calsavikCS_IbeamSection";
		}

		#region "Properties"
		public int NoPlys
		{
			get {return mNoPlys;}
			set{mNoPlys = value;}
		}

		/// <summary>
		/// Has no field of its own: flange width is the base effective breadth, so it also feeds
		/// RecalculateSelfWeight.
		/// </summary>
		public double FlangeWidth
		{
			get { return mintEffectiveBreadth; }
			set { mintEffectiveBreadth = value; }
		}
		public double FlangeDepth
		{
			get {	return mFlangeDepth;}
			set { mFlangeDepth = value; }
		}

		public double WebThickness
		{
			get { return mWebThick; }
			set { mWebThick = value; }
		}

		public override string DisplayName
		{
			get { return mDisplayName; }
			set {mDisplayName = value;}
		}

		public int MaximumHoleHeight
		{
			get { return mMaxHole; }
			set { mMaxHole = value; }
		}

		public string PlywoodReinforcementProduct
		{
			get { return mPlywoodReinforcementProduct; }
			set { mPlywoodReinforcementProduct = value; }
		}

		public string ExcludedDurabilities
		{
			get { return mExcludedDurabilities; }
			set { mExcludedDurabilities = value; }
		}
		#endregion
		#region "Set Properties"

		/// <summary>
		/// The dimension Set aliases take int values. Fractional sizes can only arrive through
		/// DepthEffective, DepthDisplay, BreadthEffective or BreadthDisplay.
		/// </summary>
		public int SetDepth
		{
		      set { mintEffectiveDepth = value; }
		}
    
		public int SetDisplayDepth
		{
		      set { mintDisplayDepth = value; }
		}

		public int SetBreadth
		{
		      set { mintEffectiveBreadth = value; }
		}

		public int SetDisplayBreadth
		{
		      set {mintDisplayBreadth = value; }
		}

		public double G19
		{
			get { return mG19; }
			set { mG19 = value; }
		}
		#endregion
		public double SetSelfWeight
		{
		      set { mdecSelfWeight = value; }
		}

		public string Colour
		{
			get { return mColour; }
			set{mColour = value;}
		}

		public double EIX
		{
			get {return mEIX; }
			set { mEIX = value; }
		}

		public double EIY
		{
			get {return mEIY;}
			set { mEIY = value; }
		}

		public double GAW
		{
			get {return mGAW;}
			set { mGAW = value; }
		}

		public double D1
		{
			get {	return mD1;	}
			set { mD1 = value; }
		}

		public double TweBeff
		{
			get {	return mTweBeff;	}
			set { mTweBeff = value; }
		}

		public double AF
		{
			get { return mAF; }
			set { mAF = value; }
		}

		public double VCapJoint
		{
			get {	return mVCapJoint;}
			set { mVCapJoint = value; }
		}

		public double VCapPly
		{
			get { return mVcapPly; }
			set { mVcapPly = value; }
		}

		#region "Set properties 2"
		/// <summary>
		/// Writes the web thickness field, the same one WebThickness reads.
		/// </summary>
		public double SetPlyThickness
		{
			set { mWebThick = value; }
		}

		public double SetG19
		{
			set { mG19 = value; }
		}

		public double GJ
		{
			get { return mGJ; }
			set { mGJ = value; }
		}

		public double SetAF
		{
			set { mAF = value; }
		}

		public int SetNoPlys
		{
			set{ mNoPlys = value; }
		}

		public double SetTWEBeff
		{
			set { mTweBeff = value; }
		}

		/// <summary>
		/// Unlike the other Set aliases this one is internal, so outside the assembly VCapJoint is
		/// the only way in.
		/// </summary>
		internal double SetVCapJoint
		{
			set { mVCapJoint = value; }
		}

		public double SetVCapPly
		{
			set {mVcapPly = value; }
		}

		public int SetMaxHole
		{
			set { mMaxHole = value; }
		}

		public double SetFlangeDepth
		{
			set { mFlangeDepth = value; }
		}

		public string SetDisplayName
		{
			set{mDisplayName = value;}
		}
		#endregion

		/// <summary>
		/// Shows DisplayName rather than the Id the base ToString returns.
		/// </summary>
		public override string ToString()
		{
			return mDisplayName;
		}

		/// <summary>
		/// Shallow copy that does not run HandleCloned, so the copy and the original share one
		/// AlternateProperties object.
		/// </summary>
		public calsavikCS_IbeamSection Clone()
		{
			return (calsavikCS_IbeamSection)MemberwiseClone();
		}
	}
}
