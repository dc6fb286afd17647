/*
 * Static entry points for the UI. Each Get method builds a new collection for a country and, where
 * given, a region. The description methods return the country's localized text, which falls back
 * to the shared strings when the country resource has none.
 */
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace solsaFen
{
    public static class calsavikColl_Lists
    {
		
		public static calsavikColl_Regions GetRegions(calsavikEnumCountry Country)
		{
			return new calsavikColl_Regions(Country);


		}

		public static calsavikColl_SnowZones GetSnowZones(calsavikEnumCountry Country, calsavikCS_Region Region)
		{
			return new calsavikColl_SnowZones(Country, Region);


		}

		public static calsavikColl_WindClasses GetWindClasses(calsavikEnumCountry Country, calsavikCS_Region Region)
		{
			return new calsavikColl_WindClasses(Country, Region);


		}



		public static calsavikColl_Products GetProducts(calsavikEnumCountry Country, calsavikCS_Region Region)
		{
			return new calsavikColl_Products(Country, Region);
		}
		public static calsavikColl_Products GetProducts(calsavikEnumCountry Country)
		{
			// The null is cast to a list so the call binds to the constructor overload that takes
			// a list, not the one that takes a region.
			return new calsavikColl_Products(Country, (List<string>)null);
		}

		public static string UIWindDescription(calsavikEnumCountry Country)
		{
			// The dummy object only supplies the assembly whose resources GetString reads.
			calsavikCS_Dummy objthis = new calsavikCS_Dummy();
			return calsavikCS_GlobalProcedures.GetString(Country, objthis, "WINDDESC");
		}
		public static string UISnowDescription(calsavikEnumCountry Country)
		{
			calsavikCS_Dummy objthis = new calsavikCS_Dummy();

				return calsavikCS_GlobalProcedures.GetString(Country, objthis, "SNOWDESC");

		}

	}


}
