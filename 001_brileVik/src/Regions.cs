/*
 * Builds the selectable regions for a country, finds them by Id or description, and maps a region
 * to a map image name. The Ids here are the strings other code matches on. Wind setup treats VIC,
 * NSW, SA and ACT specially, snow setup treats TAS, VIC, NSW, ACT and All specially, and the
 * settings constructor looks for NORTH or COASTAL in the Id.
 */
using System;
using System.Collections.Generic;

namespace solsaFen
{
	public class calsavikColl_Regions : List<calsavikCS_Region>
	{

		/// <summary>
		/// Case-insensitive Id match returning the first hit; a miss throws.
		/// </summary>
		public calsavikCS_Region GetItem(string inId)
		{
			foreach (calsavikCS_Region oRegion in this)
				if (oRegion.Id.ToUpper() == inId.ToUpper())
					return oRegion;
			throw new calsavikCS_Exception("Region %1 not found", inId, "calsavikColl_Regions.getItem");
		}

		/// <summary>
		/// Same search on Description, so "victoria" finds VIC; a miss throws.
		/// </summary>
		public calsavikCS_Region GetItemByDescription(string inDescription)
		{
			foreach (calsavikCS_Region oRegion in this)
				if (oRegion.Description.ToUpper() == inDescription.ToUpper())
					return oRegion;
			throw new calsavikCS_Exception("Region %1 not found", inDescription, "calsavikColl_Regions.getItemByDescription");
		}
		/// <summary>
		/// "All" is always added first. Australia then adds its twelve regions, while any other
		/// country ends with "All" alone.
		/// </summary>
		internal calsavikColl_Regions(calsavikEnumCountry Country)
		{
			this.Clear();
			this.Add(new calsavikCS_Region("All", "All"));
			if (Country == calsavikEnumCountry.Australia)
			{
				this.Add(new calsavikCS_Region("VIC", "Victoria"));
				this.Add(new calsavikCS_Region("ACT", "Australian Capital Territory"));
				this.Add(new calsavikCS_Region("NSW", "New South Wales"));
				this.Add(new calsavikCS_Region("SA", "South Australia"));
				this.Add(new calsavikCS_Region("TAS", "Tasmania"));
				this.Add(new calsavikCS_Region("QLD COASTAL", "QLD coastal, NTH of 25 degrees"));
				this.Add(new calsavikCS_Region("QLD NORTH", "QLD North of 16 degrees"));
				this.Add(new calsavikCS_Region("QLD REST", "QLD inland"));
				this.Add(new calsavikCS_Region("NT NORTH", "NT North of 16 degrees"));
				this.Add(new calsavikCS_Region("NT REST", "NT South of 16 degrees"));
				this.Add(new calsavikCS_Region("WA NORTH", "WA North of 16 degrees"));
				this.Add(new calsavikCS_Region("WA REST", "WA South of 16 degrees"));
			}
		}

	}
	public class calsavikCS_Region
	{
		string mId;
		string mDescription;

		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}

		/// <summary>
		/// Returns the instance itself and is kept out of JSON output.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public calsavikCS_Region Self
		{
			get { return this; }
		}

		public string Id
		{
			get { return mId; }
			set { mId = value; }
		}

		internal calsavikCS_Region(string inId, string inDescription)
		{
			mId = inId;
			mDescription = inDescription;
		}

		public calsavikCS_Region()
		{

		}

		/// <summary>
		/// The switch compares Ids exactly and case-sensitively. "All", a null Id and any unlisted
		/// Id keep the no-selection image.
		/// </summary>
		public string ImageName()
		{
			string returnValue = "au_noselection.png";
			switch (Id)
			{
				case "VIC":
					returnValue = "au_vic.png";
					break;
				case "ACT":
					returnValue = "au_act.png";
					break;
				case "NSW":
					returnValue = "au_nsw.png";
					break;
				case "SA":
					returnValue = "au_sa.png";
					break;
				case "TAS":
					returnValue = "au_tas.png";
					break;
				case "QLD COASTAL":
					returnValue = "au_qld_coast.png";
					break;
				case "QLD NORTH":
					returnValue = "au_qld_north.png";
					break;
				case "QLD REST":
					returnValue = "au_qld_rest.png";
					break;
				case "NT NORTH":
					returnValue = "au_nt_north.png";
					break;
				case "NT REST":
					returnValue = "au_nt_rest.png";
					break;
				case "WA NORTH":
					returnValue = "au_wa_north.png";
					break;
				case "WA REST":
					returnValue = "au_wa_rest.png";
					break;
			}
			return returnValue;
		}
	}
}
