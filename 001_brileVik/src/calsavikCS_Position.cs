/*
 * Describes an integer span by its start and length and derives the right end from them. Spans are
 * ordered by start alone, so lists of them can be sorted either through IComparable or through the
 * comparer class below.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;

namespace solsaFen
{
	public class calsavikCS_Position : System.IComparable
	{
		private int mStartPosition;
		private int mLength;
        public int Length
		{
			get
			{
				return this.mLength;
			}
			set
			{
				this.mLength = value;
			}
		}
		/// <summary>
		/// Write-only alias of StartPos, so JSON output carries the start only under the SP key.
		/// </summary>
		public int StartPosition
		{
			set
			{
				this.mStartPosition = value;
			}
		}
        [JsonProperty(propertyName: "SP")]
        public int StartPos
		{
			get
			{
				return this.mStartPosition;
			}
			set
			{
				this.mStartPosition = value;
			}
		}
        [JsonIgnore]
        public int RightPosition
		{
			get
			{
				return this.mStartPosition + this.mLength;
			}
		}

        public calsavikCS_Position()
		{
		}

		public calsavikCS_Position(int inStartPosition, int inLength)
		{
			this.mStartPosition = inStartPosition;
			this.mLength = inLength;
		}
		public calsavikCS_Position(calsavikCS_Position OrigPosition)
		{
			this.mStartPosition = OrigPosition.StartPos;
			this.mLength = OrigPosition.Length;
		}
		public override string ToString()
		{
			return this.mStartPosition.ToString() + "," + this.mLength.ToString() + "," + this.RightPosition.ToString();
		}
		public string FromTo()
		{
			// Start and right end differ only when the length is non-zero, so a zero length prints
			// a single number.
			if (this.mStartPosition != this.RightPosition)
			{
				return this.mStartPosition.ToString() + " - " + this.RightPosition.ToString();
			}

			return this.mStartPosition.ToString();
		}
		/// <summary>
		/// Both ends count: start 100 and length 50 accept any value from 100 to 150.
		/// </summary>
		public	bool IsInRange(int Pos)
		{
			if ((Pos >= this.mStartPosition) & (Pos <= this.RightPosition))
			{
				return true;
			}
			return false;
		}
		public int CompareTo(object x)
		{
			calsavikCS_Position comp = (calsavikCS_Position)x;
			// Length plays no part, so two spans with the same start compare as equal.
			if (this.StartPos > comp.mStartPosition)
			{
				return 1;
			}
			else if (this.StartPos < comp.mStartPosition)
			{
				return -1;
			}
			return 0;
		}
	}

	public class calsavikPositionComparer : IComparer<calsavikCS_Position>
	{
		public int Compare(calsavikCS_Position pos1, calsavikCS_Position pos2)
		{
			return pos1.CompareTo(pos2);
		}
	}
}
