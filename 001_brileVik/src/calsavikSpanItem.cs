/*
 * Represents one span or support along a member, with its position, a type value, a relative
 * matrix support number, load-case reactions and a list of fixing and tie-down details. The Add
 * and Remove methods keep that list to rules such as at most one R25 and one bracket. The Get
 * methods look details up by type or name, and the Bracket property reads and writes through the
 * first bracket detail. Short JSON keys name the stored properties, and write-only aliases feed
 * them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace solsaFen
{
	public class calsavikSpanItem
    {
        public enum enumSpanSupport { Span, Support };
		private List<Results.calsavikCS_LoadCaseReaction> mReactions;
        [JsonProperty(propertyName: "SRO")]
        public bool SpanReplacesOH { get; set; }
        [JsonProperty(propertyName: "SOS")]
        public enumSpanSupport SpanOrSupport { get; set; }
        [JsonProperty(propertyName: "P")]
        public calsavikCS_Position Pos { get; set; }
        [JsonProperty(propertyName: "TV")]
        public double Value { get; set; }
        [JsonIgnore]
        public string FixingAndTieDownLabel { get; set; }
        [JsonProperty(propertyName: "RMS")]
        public int RelativeMatrixSupp { get; set; }


        /// <summary>
        /// These setters are write-only, so only the short-keyed properties are serialized, yet
        /// input under the longer names still sets the same values.
        /// </summary>
        public double TypeValue { set { this.Value = value; } }
        public enumSpanSupport SpanSupport { set { this.SpanOrSupport = value; } }
        public bool SpanReplacesCantilever { set { this.SpanReplacesOH = value; } }
        public calsavikCS_Position Position { set { this.Pos = value; } }
        public int RelativeMatrixSupport { set { this.RelativeMatrixSupp = value; } }
        [JsonProperty(propertyName: "FAT")]
        public List<Results.clsdetail> FixingAndTieDownDetails { get; set; } = new List<Results.clsdetail>();

        /// <summary>
        /// The getter creates an empty list whenever the field is null, so callers never receive
        /// null, even after null is assigned.
        /// </summary>
        public List<Results.calsavikCS_LoadCaseReaction> Reactions
        {
            get
            {
                if (this.mReactions == null)
                {
                    this.mReactions = new List<Results.calsavikCS_LoadCaseReaction>();
                }
                return this.mReactions;
            }
            set
            {
                this.mReactions = value;
            }
        }
        [JsonIgnore]
        public int Length
        {
            get
            {
                return this.Pos.Length;
            }
        }
        [JsonIgnore]
        public string PrettyObjectName
        {
            get
            {
                return "SpanItem";
            }
        }
        public calsavikSpanItem()
        {
        }
        /// <summary>
        /// Rounds the length down to a multiple of five before adding the span-or-support name, so
        /// lengths 1235 to 1239 all give the same key.
        /// </summary>
        public string MatchString()
        {
            return ((this.Length / 5 * 5).ToString() + "û" + this.SpanOrSupport.ToString());
        }
        /// <summary>
        /// Only the position is copied anew; the details list, the reactions list and every other
        /// reference field still point at the original's objects.
        /// </summary>
        public calsavikSpanItem Clone()
        {
            var span = (calsavikSpanItem)this.MemberwiseClone();

            span.Pos = new calsavikCS_Position(this.Pos);

            return span;
        }
        /// <summary>
        /// Returns null when no bracket detail exists, and the setter then does nothing, so a
        /// bracket can only be attached here after AddDetailBracket.
        /// </summary>
        public calsavikCS_Results.calsavikCS_DesignedBracket Bracket
        {
            get
            {
                Results.clsDetailBracket dtlBr = this.GetBracketDetail();

                if (dtlBr != null)
                {
                    return dtlBr.Bracket;
                }
                else
                {
                    return null;
                }

            }
            set
            {
                Results.clsDetailBracket dtlBr = this.GetBracketDetail();

                if (dtlBr != null)
                {
                    dtlBr.Bracket = value;
                }
            }
        }
        /// <summary>
        /// Returns a new list in which bracket details are cloned and given the supplied bracket,
        /// the other listed detail types are cloned, and any other type is added as the same
        /// object.
        /// </summary>
        public List<Results.clsdetail> CloneFixingAndTieDownDetails(calsavikCS_Results.calsavikCS_DesignedBracket Bracket)
        {
            Results.clsdetail detCopy = null;
            List<Results.clsdetail> ret = new List<Results.clsdetail>();

            foreach (Results.clsdetail det in this.FixingAndTieDownDetails)
            {
                if (det is Results.clsDetailR10)
                {
                    detCopy = ((Results.clsDetailR10)det).Clone();
                }
                else if (det is Results.clsDetailBracket)
                {
                    detCopy = ((Results.clsDetailBracket)det).Clone();
                    ((Results.clsDetailBracket)detCopy).Bracket = Bracket;

                }
                else if (det is Results.clsDetailNotching)
                {
                    detCopy = ((Results.clsDetailNotching)det).Clone();
                }
                else if (det is Results.clsDetailTiedownIJoist)
                {
                    detCopy = ((Results.clsDetailTiedownIJoist)det).Clone();
                }
                else if (det is Results.clsDetailR25)
                {
                    detCopy = ((Results.clsDetailR25)det).Clone();
                }
                else if (det is Results.clsDetailTieDownSolid)
                {
                    detCopy = ((Results.clsDetailTieDownSolid)det).Clone();
                }
                else
                {
                    detCopy = det;
                }

                ret.Add(detCopy);
            }

            return ret;
        }
        public void AddDetailR25(Results.clsDetailR25 r25)
		{
            // Always remove an existing R25
            Results.clsdetail det = null;

            // Walking backwards keeps the indexes still to visit valid as items are removed, so
            // every existing R25 goes before the new one is appended.
            for ( int iLoop = (this.FixingAndTieDownDetails.Count - 1); iLoop >= 0; iLoop-- ) 
            {
                det = this.FixingAndTieDownDetails[iLoop];

                if ( det is Results.clsDetailR25)
                {
                    this.FixingAndTieDownDetails.Remove(det);
                }
            }
            this.FixingAndTieDownDetails.Add(r25);
		}
		/// <summary>
		/// Drops every R10, notching and R16 detail, walking backwards for the same reason as
		/// AddDetailR25.
		/// </summary>
		public void RemoveDetailR10_Notch_R16()
		{
            Results.clsdetail det = null;

            for ( int iLoop = (this.FixingAndTieDownDetails.Count - 1); iLoop >= 0; iLoop-- ) 
            {
                det = this.FixingAndTieDownDetails[iLoop];

                if ( det is Results.clsDetailR10)
                {
                    this.FixingAndTieDownDetails.Remove(det);
                }
                else if (det is Results.clsDetailNotching)
                {
                    this.FixingAndTieDownDetails.Remove(det);
                }
                else if (det is Results.clsDetailR16)
                {
                    this.FixingAndTieDownDetails.Remove(det);
                }
            }
        }


		/// <summary>
		/// An existing R16 is kept and the new one is discarded, whereas for R25 and brackets the
		/// new detail replaces the old.
		/// </summary>
		public void AddDetailR16(Results.clsDetailR16 dtlR16)
		{
            bool r16Present = false;

            // Add a R16 only if one doesn't already exist
            foreach (Results.clsdetail det in this.FixingAndTieDownDetails)
			{ 
                if (det is Results.clsDetailR16)
				{
                    r16Present = true;
                    break;
				}
			}
            if (!r16Present)
            {
                this.FixingAndTieDownDetails.Add(dtlR16);
            }
        }
		/// <summary>
		/// Replaces all bracket details with the one given, so GetBracketDetail and Bracket then
		/// find it.
		/// </summary>
		public void AddDetailBracket(Results.clsDetailBracket dtlBr)
		{
            // Remove any existing bracket
            Results.clsdetail det = null;

            for (int iLoop = (this.FixingAndTieDownDetails.Count - 1); iLoop >= 0; iLoop--)
            {
                det = this.FixingAndTieDownDetails[iLoop];

                if (det is Results.clsDetailBracket)
                {
                    this.FixingAndTieDownDetails.Remove(det);
                }
            }
            this.FixingAndTieDownDetails.Add(dtlBr);
		}
		/// <summary>
		/// Returns the first matching detail, or null when none is listed.
		/// </summary>
		public Results.clsDetailTiedownIJoist GetTieDownDetail_Ijoist()
		{
			foreach(Results.clsdetail det in this.FixingAndTieDownDetails)
			{
                if (det is Results.clsDetailTiedownIJoist)
				{
                    return (Results.clsDetailTiedownIJoist)det;
				}
			}
            return null;
		}
        public Results.clsDetailTieDownSolid GetTieDownDetail_Solid()
        {
            foreach (Results.clsdetail det in this.FixingAndTieDownDetails)
            {
                if (det is Results.clsDetailTieDownSolid)
                {
                    return (Results.clsDetailTieDownSolid)det;
                }
            }
            return null;
        }


        public string GetFixingAndTieDownCriticalString()
		{
            string res = "";

            // Sorts the stored list in place, so its order stays changed after the call.
            this.FixingAndTieDownDetails.Sort();

            foreach(Results.clsdetail det in this.FixingAndTieDownDetails)
			{
                // This is a substring test on the string built so far, so a detail whose string
                // occurs inside an earlier one is skipped, as are exact repeats; for example,
                // strings A, B, A give A~B.
                if (!res.Contains(det.UniqueString()))
				{
					if (res != "")
					{
                        res += "~";
					}
                    res += det.UniqueString();
				}
			}

            return res;
		}
		/// <summary>
		/// Matches the runtime type name ignoring case, so clsdetailr10 finds a clsDetailR10. With
		/// no break, the last match in the list wins, and null means none.
		/// </summary>
		public Results.clsdetail GetDetailByName(string inName)
		{
            Results.clsdetail ret = null;

            inName = inName.ToUpper();

            foreach(Results.clsdetail det in this.FixingAndTieDownDetails)
			{
                if (det.GetType().Name.ToUpper() == inName)
				{
                    ret = det;
				}
			}
            return ret;
		} 
		/// <summary>
		/// Stops at the first bracket detail, which is the one the Bracket property reads and
		/// writes.
		/// </summary>
		public Results.clsDetailBracket GetBracketDetail()
		{
            Results.clsDetailBracket bracket = null;

            foreach(Results.clsdetail det in this.FixingAndTieDownDetails)
			{
                if (det is Results.clsDetailBracket)
				{
                    bracket = (Results.clsDetailBracket)det;
                    break;
				}
			}
            return bracket;
		} 
    }
}
