/*
 * Builds the second floor strength load case: every combined load is turned, unsplit, into one
 * matrix load with the combined-down dead-load factor and full live-load factor. The result is
 * then run through the matrix analysis, the deflection check and the strength check.
 */
using solsaFen;
using System;


namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
	class calsavikLoadCase_Strength2 : calsavikLoadCaseBase
	{
		internal calsavikLoadCase_Strength2(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
		{
			try
			{
				mLoadCaseId = calsavikEnumLoadCases.Strength2;
				mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2;
				this.EstablishPointLoads(0);
				Strength2Loading();
				calsavikMatrix Matrix = new calsavikMatrix(this);
				Matrix.RunMatrix(ref mMatrixResults);
				this.CheckDeflection();
				StrengthCalc(inTestOptions);
			}
			catch (calsavikCS_Exception ex)
			{
				throw ex.AddTrace("SourceNameRequired");
			}
		}

		private void Strength2Loading()
		{
			try
            {
				double DL1 = 0;
				double LL1 = 0;
				double SW = 0;
				double WallFac;
				double WallReac;
				double Total;
				SW = mMatrixParameters.CalculateSW();
				this.mMatrixLoads = new System.Collections.Generic.List<calsavikMatrixLoad>();
				calsavikMatrixLoad Obj;
				foreach (calsavikCombinedLoads chLoad in mMatrixParameters.CombinedLoadsList)
				{
					Obj = new calsavikMatrixLoad();
					Obj.LoadLength = chLoad.Position.Length;

					DL1 = chLoad.DeadLoad / 100f;
					LL1 = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[chLoad.LiveLoadId].UDL;
					//'change calculation for a bearer in prof framing cases mostly roof case
					if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
					{
						Total = (Factors.DL_COMBINED_DOWN_FACTOR * DL1 + Factors.Q_LOAD_FACTOR * LL1) * chLoad.FLW + (Factors.DL_COMBINED_DOWN_FACTOR * (0.025 * Math.Pow(chLoad.FLW, 2))) + (Factors.DL_COMBINED_DOWN_FACTOR * SW / 100f);
					}
					else
					{
						Total = (Factors.DL_COMBINED_DOWN_FACTOR * DL1 + Factors.Q_LOAD_FACTOR * LL1) * mMatrixParameters.Spacing / 1000f + (Factors.DL_COMBINED_DOWN_FACTOR * SW / 100f);
					}
					WallFac = Factors.DL_COMBINED_DOWN_FACTOR * chLoad.WallLoad;
					if (chLoad.RLW > 0)
					{
						WallReac = Factors.DL_COMBINED_DOWN_FACTOR * ((chLoad.RM / 100f) * chLoad.RLW);
					}
					else
					{
						WallReac = 0;
					}

					Obj.LoadValue = Total + WallReac + WallFac;
					this.mMatrixLoads.Add(Obj);
				}
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}

	}
}
