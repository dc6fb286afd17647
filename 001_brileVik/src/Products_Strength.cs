using System.Collections.Generic;

namespace solsaFen
{
	// These are a collection of available strengths.
	// Note that a strength object is designated as a timber species strength or a product strength.
	// This illustrates how that is done, i.e for Timber Species, there is no seasoned element.
	public class calsavikColl_Strength : List<calsavikCS_Strength>
	{
		/// <summary>
		/// Australia gets a seasoned label and JD groups. Every other country, not only NewZealand,
		/// gets the second list with an empty seasoned label and J groups.
		/// </summary>
		public calsavikColl_Strength(calsavikEnumCountry Country)
		{
			if (Country == calsavikEnumCountry.Australia)
			{
				this.Add(new calsavikCS_Strength("Seasoned softwood - radiata, slash and other plantation pines", "Seasoned-Free of pith", "JD4"));
				this.Add(new calsavikCS_Strength("Australian hardwood - non-ash type from Qld, NSW, WA etc.", "Seasoned", "JD2"));
				this.Add(new calsavikCS_Strength("Australian hardwoods - ash type eucalyptus from Vic, TAS, etc.", "Seasoned", "JD3"));
				this.Add(new calsavikCS_Strength("hySPAN", "Seasoned", "JD4"));
				this.Add(new calsavikCS_Strength("Imported glulam - Douglas fir", "Seasoned", "JD4"));
				this.Add(new calsavikCS_Strength("Imported glulam - Spruce pine fir, European spruce", "Seasoned", "JD5"));
			}
			else
			{
				this.Add(new calsavikCS_Strength("Radiata Pine", "", "J5"));
				this.Add(new calsavikCS_Strength("Rimu", "", "J4"));
				this.Add(new calsavikCS_Strength("Douglas fir larch", "", "J5"));
				this.Add(new calsavikCS_Strength("hySPAN", "", "J5"));
				this.Add(new calsavikCS_Strength("Red beech", "", "J4"));
				this.Add(new calsavikCS_Strength("Silver beech", "", "J4"));
				this.Add(new calsavikCS_Strength("Hard beech", "", "J4"));
			}

		}
	}

	public class calsavikCS_Strength
	{
		// This is the name of the strength e.g radiata pine, mgp10 etc
		public string species { get; set; }
		// This is the description 
		public string seasoned { get; set; }
		/// <summary>
		/// The joint group code as given, e.g. "JD4". Nothing checks it against a list.
		/// </summary>
		public string jointGroup { get; set; }

		/// <summary>
		/// Values are stored as passed. Nothing is trimmed or checked for null.
		/// </summary>
		public calsavikCS_Strength(string inSpecies, string inSeasoned, string inJointGroup)
		{
			species = inSpecies;
			seasoned = inSeasoned;
			jointGroup = inJointGroup;
		}
	}
}
