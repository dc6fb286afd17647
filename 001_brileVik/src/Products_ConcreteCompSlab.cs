/*
 * Carries the inputs for a timber–concrete composite slab product: slab and plywood thickness,
 * concrete strength and stiffness, span, spacings and the connection type. Most backing fields are
 * internal, so code in the same assembly can set them directly, bypassing the properties.
 */
namespace solsaFen
{
	public class calsavikCS_ConcreteCompProduct
	{
		/// <summary>
		/// These are internal, but mfc_concrete and mSpacing are private and reachable only through
		/// their properties.
		/// </summary>
		internal double mslab_thickness;
		internal double mS_1;
		internal double mS_2;
		internal double mS_end;
		internal calsavikEnumTCCConnectionType mnotch_type;
		internal double mspacing_conc;
		internal double mE_concrete;
		internal double mL;
		double mfc_concrete;
		internal double mplywood_thickness;
		double mSpacing;
		string mLongTermConditions;

		public bool ForStrengthFire { get; set; }

		public string LongTermConditions
		{
			get { return mLongTermConditions; }
			set { mLongTermConditions = value; }
		}

		public double fc_concrete
		{
			get { return mfc_concrete; }
			set { mfc_concrete = value; }
		}

		public double Spacing
		{
			get { return mSpacing; }
			set { mSpacing = value; }
		}

		public double slab_thickness
		{
			get
			{
				return mslab_thickness;
			}
			set
			{
				mslab_thickness = value;
			}
		}


		public double spacing_conc
		{
			get
			{
				return mspacing_conc;
			}
			set
			{
				mspacing_conc = value;
			}
		}

		public double S_1
		{
			get
			{
				return mS_1;
			}
			set
			{
				mS_1 = value;
			}
		}

		public double S_2
		{
			get
			{
				return mS_2;
			}
			set
			{
				mS_2 = value;
			}
		}

		public double S_end
		{
			get
			{
				return mS_end;
			}
			set
			{
				mS_end = value;
			}
		}
		public calsavikEnumTCCConnectionType notch_type
		{
			get
			{
				return mnotch_type;
			}
			set
			{
				mnotch_type = value;
			}
		}

		public double plywood_thickness
		{
			get
			{
				return mplywood_thickness;
			}
			set
			{
				mplywood_thickness = value;
			}
		}

		public double E_concrete
		{
			get
			{
				return mE_concrete;
			}
			set
			{
				mE_concrete = value;
			}
		}

		public double L
		{
			get
			{
				return mL;
			}
			set
			{
				mL = value;
			}
		}

		/// <summary>
		/// A shallow copy already gives an independent clone, since every field is a number, an
		/// enum, a bool or an immutable string.
		/// </summary>
		internal calsavikCS_ConcreteCompProduct Clone()
		{
			return (calsavikCS_ConcreteCompProduct)MemberwiseClone();
		}
	}
}
