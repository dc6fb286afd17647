/*
 * Builds and looks up the wind classes available for a country and region, each carrying
 * serviceability and ultimate design speeds, and turns a speed into a pressure. The collection
 * constructor fills itself through SetupWind. After that, GetItem finds a class by Id ignoring
 * case, and GetDefaultWindClass picks by position, so the order of the Add calls matters.
 * WindDeflectionFactor is a standalone static formula keyed on the first letter of a region
 * string.
 */
using System;
using System.Collections.Generic;

namespace solsaFen
{
	public class calsavikColl_WindClasses : List<calsavikCS_WindClass>
	{
		/// <summary>
		/// Compares upper-cased Ids, so "n1" finds N1; a miss throws rather than returning null.
		/// </summary>
		public calsavikCS_WindClass GetItem(string inId)
		{
			foreach (calsavikCS_WindClass oWindClass in this)
				if (oWindClass.Id.ToUpper() == inId.ToUpper())
					return oWindClass;
			throw new calsavikCS_Exception("Wind class %1 not found", inId, "calsavikColl_WindClasses.GetItem");
		}

		internal calsavikColl_WindClasses(calsavikEnumCountry Country, calsavikCS_Region Region)
		{
			SetupWind(Country, Region);
		}

		/// <summary>
		/// Australia gets the first entry, N1, and New Zealand the second, Medium. Region is not
		/// consulted.
		/// </summary>
		public calsavikCS_WindClass GetDefaultWindClass(calsavikEnumCountry Country, calsavikCS_Region Region)
		{
			calsavikCS_WindClass oWindClass = this[0];
			if (Country == calsavikEnumCountry.NewZealand)
				oWindClass = this[1];
			return oWindClass;
		}

		/// <summary>
		/// Clears first, so the list only ever holds one call's classes. In Australia, VIC, NSW, SA
		/// and ACT get N1 to N6 only. Every other Id, including "All" and TAS, and a null region
		/// get N1 to N6 followed by C1 to C4; the switch is case-sensitive.
		/// </summary>
		void SetupWind(calsavikEnumCountry Country, calsavikCS_Region Region)
		{
			this.Clear();
			if (Country == calsavikEnumCountry.Australia)
			{
				if (Region != null)
				{
					switch (Region.Id)
					{
						case "VIC":
						case "NSW":
						case "SA":
						case "ACT":
							AddNWindClasses();
							break;
						default:
							AddNWindClasses();
							AddCWindClasses();
							break;
					}
				}
				else
				{
					AddNWindClasses();
					AddCWindClasses();
				}
			}
			else if (Country == calsavikEnumCountry.NewZealand)
			{
				this.Add(new calsavikCS_WindClass('N', "Low", 25.792, 32));
				this.Add(new calsavikCS_WindClass('N', "Medium", 29.822, 37));
				this.Add(new calsavikCS_WindClass('N', "High", 35.464, 44));
				this.Add(new calsavikCS_WindClass('N', "Very high", 40.300, 50));
				this.Add(new calsavikCS_WindClass('N', "Extra high", 44.330, 55));
			}
			else
			{
				throw new calsavikCS_Exception("Country not found", "SetupWind");
			}
		}

		void AddCWindClasses()
		{
			this.Add(new calsavikCS_WindClass('C', "C1", 32.0, 50));
			this.Add(new calsavikCS_WindClass('C', "C2", 39.0, 61));
			this.Add(new calsavikCS_WindClass('C', "C3", 47.0, 74));
			this.Add(new calsavikCS_WindClass('C', "C4", 55.0, 86));
		}

		void AddNWindClasses()
		{
			this.Add(new calsavikCS_WindClass('N', "N1", 26.0, 34));
			this.Add(new calsavikCS_WindClass('N', "N2", 26.0, 40));
			this.Add(new calsavikCS_WindClass('N', "N3", 32.0, 50));
			this.Add(new calsavikCS_WindClass('N', "N4", 39.0, 61));
			this.Add(new calsavikCS_WindClass('N', "N5", 47.0, 74));
			this.Add(new calsavikCS_WindClass('N', "N6", 55.0, 86));
		}
	}

	public class calsavikCS_WindClass
	{
		// Region  per AS/NZS1170.2
		string mId;
		// Different design speed criteria for AS/NZS

		double mVU;
		double mVS;
		double mVP;
		char mWindClassChar;

		public double VS
		{
			get { return mVS; }
			set { mVS = value; }
		}

		public double VP
		{
			get { return mVP; }
			set { mVP = value; }
		}


		public double VU
		{
			get { return mVU; }
			set { mVU = value; }
		}

		public string Id
		{
			get { return mId; }
			set { mId = value; }
		}

		[Newtonsoft.Json.JsonIgnore]
		public calsavikCS_WindClass Self
		{
			get { return this; }
		}

		/// <summary>
		/// True only for classes built with the character 'C', that is C1 to C4.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public bool isCyclonic
		{
			get
			{
				if (mWindClassChar.Equals('C'))
					return true;
				return false;
			}
		}

		/// <summary>
		/// Pressure is 0.6 times speed squared, divided by 1000 and scaled by CPt. For VS 26 and
		/// CPt 1 this gives 676 × 0.6 / 1000 = 0.4056.
		/// </summary>
		internal double CalcWindPressureS(double CPt)
		{
			return Math.Pow(mVS, 2) * 0.6 / 1000 * CPt;
		}

		internal double CalcWindPressureP(double CPt)
		{
			return Math.Pow(mVP, 2) * 0.6 / 1000 * CPt;
		}

		internal double CalcWindPressureU(double CPt)
		{
			return Math.Pow(mVU, 2) * 0.6 / 1000 * CPt;
		}

		internal char WindClassChar
		{
			get { return mWindClassChar; }
			set { mWindClassChar = value; }
		}

		/// <summary>
		/// VP is set equal to VU, so the P and U pressures match for every class built here.
		/// </summary>
		internal calsavikCS_WindClass(char WindClass, string inId, double inVS, double inVU)
		{
			mWindClassChar = WindClass;
			mId = inId;
			mVS = inVS;
			mVU = inVU;
			mVP = inVU; // they are the same - save mVP definition here.
		}

		/// <summary>
		/// Leaves speeds at zero, the Id null and the class character unset, so isCyclonic is
		/// false.
		/// </summary>
		internal calsavikCS_WindClass()
		{ }
		public override string ToString()
		{
			return mId;
		}

		// This calculation taken from excel sheet CSRedii - no reference to this is made anywhere in the manual
		public static double WindDeflectionFactor(string WindRegion, double WindServiceabilityProbability, double WindStrengthProbability)
		{
			// Each probability goes through the same region formula, rounded to a whole number,
			// and the factor is the square of their ratio. With region A and inputs 20 and 500, 67
			// − 41 × 20^−0.1 rounds to 37 and 67 − 41 × 500^−0.1 rounds to 45, giving (37/45)² ≈
			// 0.676.
			try
			{
				double dblTemp1 = 0d;
				double dblTemp2 = 0d;
				switch (WindRegion.Substring(0, 1))
				{
					case "A":
						dblTemp1 = Math.Round(67 - 41 * Math.Pow(WindServiceabilityProbability, (-0.1)), 0);
						dblTemp2 = Math.Round(67 - 41 * Math.Pow(WindStrengthProbability, (-0.1)), 0);
						break;
					case "W":
						dblTemp1 = Math.Round(104 - 70 * Math.Pow(WindServiceabilityProbability, (-0.045)), 0);
						dblTemp2 = Math.Round(104 - 70 * Math.Pow(WindStrengthProbability, (-0.045)), 0);
						break;
					case "B":
						dblTemp1 = Math.Round(106 - 92 * Math.Pow(WindServiceabilityProbability, (-0.1)), 0);
						dblTemp2 = Math.Round(106 - 92 * Math.Pow(WindStrengthProbability, (-0.1)), 0);
						break;
					// C and D multiply only the strength value, by 1.05 and 1.1 respectively.
					case "C":
						dblTemp1 = Math.Round(1.0 * (122 - 104 * Math.Pow(WindServiceabilityProbability, (-0.1))), 0);
						dblTemp2 = Math.Round(1.05 * (122 - 104 * Math.Pow(WindStrengthProbability, (-0.1))), 0);
						break;
					case "D":
						dblTemp1 = Math.Round(1.0 * (156 - 142 * Math.Pow(WindServiceabilityProbability, (-0.1))), 0);
						dblTemp2 = Math.Round(1.1 * (156 - 142 * Math.Pow(WindStrengthProbability, (-0.1))), 0);
						break;
				}

				// A first letter outside A, W, B, C and D leaves both values at zero, so the
				// division yields NaN rather than an exception.
				return Math.Pow((dblTemp1 / dblTemp2), 2);
			}
			catch (Exception ex)
			{
				// A null or empty region string fails in Substring and is rethrown wrapped with
				// the method name.
				throw new calsavikCS_Exception(ex, "WindDeflectionFactor");
			}
		}
	}
}
