/*
 * Builds a roof member's load case for dead load resisting wind uplift and runs it through the
 * matrix analysis. The constructor sets the case identifiers and the roof point loads, then calls
 * Loadings. Loadings asks GetLoadInfo to cut the combined load list into segments split at the end
 * of cantilever A and the start of cantilever B, and turns each segment into one matrix load.
 * Loadings runs before the calsavikMatrix is built from this object, and RunMatrix fills
 * mMatrixResults before CheckDeflection and StrengthCalc are called.
 */
using System;


namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
	class calsavikLoadCase_Roof_DeadWindLoadUp : calsavikLoadCaseBase
	{
		internal calsavikLoadCase_Roof_DeadWindLoadUp(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
		{
			//Rafter case 6 or Bearer Case 6
			try
			{
				mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLoadWindUp_ForRoof;
				mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndWindUp6;
				this.LoadingPoint_RoofConcentrated(0);
				this.Loadings();
				calsavikMatrix Matrix = new calsavikMatrix(this);
				Matrix.RunMatrix(ref mMatrixResults);
				this.CheckDeflection();
				StrengthCalc(inTestOptions);
			}
			catch (calsavikCS_Exception ex)
			{
				// Only calsavikCS_Exception is caught here; Loadings and GetLoadInfo wrap any
				// other exception in that type, so errors from them also get this trace.
				throw ex.AddTrace("SourceNameRequired");
			}
		}

		private void Loadings()
		{
			double DL1 = 0;
			double W1 = 0;
			double WindUp = mMatrixParameters.WindClass.VU;
			double WindDown = mMatrixParameters.WindClass.VS;
			double CpiFactor = 0;
			try
			{
				System.Collections.Generic.List<calsavikLoadInfo> pLI = this.GetLoadInfo();

				double SW = mMatrixParameters.CalculateSW();
				this.mMatrixLoads = new System.Collections.Generic.List<calsavikMatrixLoad>();
				calsavikMatrixLoad Obj;
				double Position1 = 0;
				int i = 1;
				foreach (calsavikLoadInfo LoadInfo in pLI)
				{
					Obj = new calsavikMatrixLoad();
					Obj.LoadLength = LoadInfo.LoadLength;
					// Each segment starts from the regional internal-pressure factor, 1.6 when
					// cyclonic and 1.1 otherwise, and is raised to 1.6 when it lies on either
					// cantilever. A single end test is enough because GetLoadInfo splits segments
					// at both cantilever boundaries. For example, with cantilever A of 600 and
					// segments of 600 then 1000, the first ends at 600 and takes 1.6, and the
					// second (600 to 1600) keeps the regional value.
					if (mMatrixParameters.WindClass.isCyclonic)
					{
						CpiFactor = 1.6;
					}
					else
					{
						CpiFactor = 1.1;
					}
					if (Position1 + LoadInfo.LoadLength <= mMatrixParameters.SpanSupportModified.CantileverALength)
					{
						CpiFactor = 1.6;
					}
					if (Position1 >= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength)
					{
						CpiFactor = 1.6;
					}

					// Roof beams take the mass per unit length directly, while other members scale
					// mass and wind by Spacing/1000. For example, VU = 50 gives 0.6 * 2500 / 1000
					// = 1.5, times 1.1 = 1.65 before any spacing.
					if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
					{
						DL1 = LoadInfo.RM / 100f + SW / 100f;
						W1 = 0.6 * Math.Pow(WindUp, 2) / 1000 * CpiFactor;
					}
					else
					{
						DL1 = LoadInfo.RM / 100f * mMatrixParameters.Spacing / 1000f + SW / 100f;
						W1 = 0.6 * Math.Pow(WindUp, 2) / 1000 * CpiFactor * mMatrixParameters.Spacing / 1000f;
					}
					// The factored dead load is subtracted from the wind and the result negated,
					// so a net uplift is stored as a negative load value.
					Obj.LoadValue = -(W1 - Factors.DL_WIND_UPLIFT_FACTOR * DL1);
					this.mMatrixLoads.Add(Obj);
					Position1 += Obj.LoadLength;
					i++;
				}
				this.mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_WIND_UPLIFT_FACTOR;
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}

		/// <summary>
		/// Walks the combined loads, keeping a running end position, and emits segments with a flag
		/// that is true on either cantilever. A load that straddles a cantilever boundary is split
		/// there. For example, with cantilever A of 600, total length 5000, cantilever B of 400 and
		/// loads of 1000, 3000 and 1000, the segments are 600 (true), 400, 3000, 600 and 400
		/// (true).
		/// </summary>
		private System.Collections.Generic.List<calsavikLoadInfo> GetLoadInfo()
		{
			double StartPos = 0;
			double Position1 = 0;
			try
			{
				System.Collections.Generic.List<calsavikLoadInfo> LoadInfoList = new System.Collections.Generic.List<calsavikLoadInfo>();

				foreach (calsavikCombinedLoads Obj in mMatrixParameters.CombinedLoadsList)
				{
					Position1 += Obj.Position.Length;
					//Special Processing for Load and span max
					if (Position1 <= mMatrixParameters.SpanSupportModified.CantileverALength)
					{
						LoadInfoList.Add(new calsavikLoadInfo(Position1 - StartPos, true, Obj.RM));
					}
					else
					{
						if (StartPos < mMatrixParameters.SpanSupportModified.CantileverALength)
						{
							LoadInfoList.Add(new calsavikLoadInfo(mMatrixParameters.SpanSupportModified.CantileverALength - StartPos, true, Obj.RM));
							StartPos = mMatrixParameters.SpanSupportModified.CantileverALength;
						}
						if (Position1 <= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength)
						{
							LoadInfoList.Add(new calsavikLoadInfo(Position1 - StartPos, false, Obj.RM));
						}
						else
						{
							if (StartPos < mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength)
							{
								LoadInfoList.Add(new calsavikLoadInfo(mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength - StartPos, false, Obj.RM));
								StartPos = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength;
							}
							LoadInfoList.Add(new calsavikLoadInfo(Position1 - StartPos, true, Obj.RM));
						}
					}
					// The next load's pieces are measured from the end of this load, whichever
					// split branch ran.
					StartPos = Position1;
					// Loads past the total length of spans and cantilevers are ignored.
					if (Position1 >= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers)
					{
						break;
					}
				}
				return LoadInfoList;
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}
	}
}
