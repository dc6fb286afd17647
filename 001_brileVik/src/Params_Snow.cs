/*
 * Lists the snow zones a country offers and finds one by name. Every zone here is built with a
 * zero value.
 */
using System;
using System.Collections.Generic;

namespace solsaFen
{
	public class calsavikColl_SnowZones : List<calsavikCS_SnowLoad>
	{
		/// <summary>
		/// "N0" is treated as an alias for the no-snow entry "-" before the case-insensitive
		/// search; an unknown zone throws.
		/// </summary>
		public calsavikCS_SnowLoad GetItem(string sSnowzone)
		{
			if (sSnowzone == "N0")
				sSnowzone = "-";
			foreach (calsavikCS_SnowLoad oSnow in this)
				if (oSnow.SnowZone.ToUpper() == sSnowzone.ToUpper())
					return oSnow;
			throw new calsavikCS_Exception("Snow Zone %1 not found", sSnowzone, "calsavikCS_SnowLoad.GetItem");
		}
		public calsavikColl_SnowZones(calsavikEnumCountry Country, calsavikCS_Region Region)
		{
			SetupSnow(Country, Region);
		}

		/// <summary>
		/// Australia always gets "-", and only the exact Ids TAS, VIC, NSW, ACT and All add AN, AC,
		/// AT and AS. Region must be non-null for Australia. New Zealand gets "-" plus N1 to N5,
		/// and any other country throws.
		/// </summary>
		void SetupSnow(calsavikEnumCountry Country, calsavikCS_Region Region)
		{
			if (Country == calsavikEnumCountry.Australia)
			{
				this.Add(new calsavikCS_SnowLoad(Country, "-", 0));
				switch (Region.Id)
				{
					case "TAS":
					case "VIC":
					case "NSW":
					case "ACT":
					case "All":
						this.Add(new calsavikCS_SnowLoad(Country, "AN", 0));
						this.Add(new calsavikCS_SnowLoad(Country, "AC", 0));
						this.Add(new calsavikCS_SnowLoad(Country, "AT", 0));
						this.Add(new calsavikCS_SnowLoad(Country, "AS", 0));
						break;
				}
			}
			else
			{
				if (Country == calsavikEnumCountry.NewZealand)
				{
					this.Add(new calsavikCS_SnowLoad(Country, "-", 0));
					this.Add(new calsavikCS_SnowLoad(Country, "N1", 0));
					this.Add(new calsavikCS_SnowLoad(Country, "N2", 0));
					this.Add(new calsavikCS_SnowLoad(Country, "N3", 0));
					this.Add(new calsavikCS_SnowLoad(Country, "N4", 0));
					this.Add(new calsavikCS_SnowLoad(Country, "N5", 0));

				}
				else
				{
					throw new calsavikCS_Exception("Country not found", "SetupSnow");
				}
			}
		}
	}
}
