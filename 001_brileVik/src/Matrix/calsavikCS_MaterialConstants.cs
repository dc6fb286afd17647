/*
 * Keeps two parallel arrays, node positions and support moment values, and returns the support
 * value at the first node at or past a given position. Both setters store a copy of the array they
 * get, so later edits to the caller's array do not reach this object, and Clone gives the copy
 * arrays of its own.
 */
using Newtonsoft.Json;
using System;
namespace solsaFen.Matrix
{
	public class calsavikCS_MaterialConstants
	{

		private double[] mNodepoints;
		public double[] NodePointsSet
		{
			get
			{
				return mNodepoints;
			}
			set
			{
				mNodepoints = new double[value.Length - 1 + 1];
				Array.Copy(value, mNodepoints, value.Length);
			}
		}

		private double[] mSupportM;
		public double[] SupportMSet
		{
			get => mSupportM;
			set
			{
				mSupportM = new double[value.Length - 1 + 1];
				Array.Copy(value, mSupportM, value.Length);
			}
		}


		/// <summary>
		/// Index i counts nodes in order, so nodes {0, 2000, 4000} and position 2500 give
		/// mSupportM[2]; a position past every node gives -1.
		/// </summary>
		public double GetMaterialConstSupportM( double LayMaxMomentPos)
		{
			int i = 0;

			foreach (double NodePoint in mNodepoints)
			{
				if (NodePoint >= LayMaxMomentPos)
				{
					return mSupportM[i];
				}
				i++;
			}
			return -1;


		}
		public calsavikCS_MaterialConstants()
		{
			mNodepoints = new double[1];
			mSupportM = new double[1];
		}
		public calsavikCS_MaterialConstants Clone()
		{
			calsavikCS_MaterialConstants NewClone = (calsavikCS_MaterialConstants)MemberwiseClone();
			NewClone.NodePointsSet = new double[mNodepoints.Length];
			Array.Copy(mNodepoints, NewClone.NodePointsSet, mNodepoints.Length);
			NewClone.SupportMSet = new double[mSupportM.Length];
			Array.Copy(mSupportM, NewClone.SupportMSet, mSupportM.Length);
			NewClone.NodePointsSet = new double[mNodepoints.Length];
			Array.Copy(mNodepoints, NewClone.NodePointsSet, mNodepoints.Length);
			return NewClone;
		}
	}
}
