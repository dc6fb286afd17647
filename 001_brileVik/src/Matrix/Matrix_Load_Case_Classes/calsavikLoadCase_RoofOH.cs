/*
 * Builds and solves the factored strength load case for one roof cantilever, side A or side B, on
 * a rafter or a roof beam. The constructor picks the case and fills mMatrixLoads, then runs the
 * matrix, the deflection check and the strength calculation in that order. GetLoadInfo and
 * GetLoadInfo_RoofBeam cut the combined load segments at the cantilever boundary and flag the
 * pieces that lie on the overhang. The two Populate methods turn those pieces into factored line
 * loads, which the matrix built from this instance then solves.
 */
using solsaFen.Matrix;
using System;


namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
	class calsavikLoadCase_Roof_CantileverStrength : calsavikLoadCaseBase
	{
		internal calsavikLoadCase_Roof_CantileverStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, bool CantA, bool CantB) : base(MatrixParms, inTestOptions)
		{
			try
			{
				mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3;//denetes loadcase3

				// Only CantA chooses the side; when it is false the side B case is built.
				if (CantA)
				{
					mLoadCaseId = calsavikEnumLoadCases.CantileverAStrength;
					this.LoadingPoint_RoofConcentrated(0);
					// For run types other than Rafter and RoofBeam, this class does not assign
					// mMatrixLoads.
					if (MatrixParms.MatrixRunType == eMatrixRunType.Rafter)
					{
						Rafter_PopulateOHStrength(true);
					}
					else if (MatrixParms.MatrixRunType == eMatrixRunType.RoofBeam)
					{
						RoofBeam_PopulateOHStrength(true);
					}
				}
				else
				{
					mLoadCaseId = calsavikEnumLoadCases.CantileverBStrength;
					this.LoadingPoint_RoofConcentrated(0);
					if (MatrixParms.MatrixRunType == eMatrixRunType.Rafter)
					{
						Rafter_PopulateOHStrength(false);
					}
					else if (MatrixParms.MatrixRunType == eMatrixRunType.RoofBeam)
					{
						RoofBeam_PopulateOHStrength(false);
					}
				}

				// The matrix is constructed from this object only after the loads are set. Its
				// results go into mMatrixResults, which the deflection check and StrengthCalc then
				// follow.
				calsavikMatrix Matrix = new calsavikMatrix(this);
				Matrix.RunMatrix(ref mMatrixResults);
				this.CheckDeflection();
				StrengthCalc(inTestOptions);
			}
			catch (calsavikCS_Exception ex)
			{
				// Exceptions of the project's own type get a trace entry and are rethrown; any
				// other exception is wrapped, so callers see a single exception type.
				throw ex.AddTrace("SourceNameRequired");
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}

		private System.Collections.Generic.List<calsavikLoadInfo> GetLoadInfo(bool OHA)
		{
			// Both values are measured from the left end: StartPos is where the next emitted piece
			// begins, and Position1 is the running end of the current segment.
			double StartPos = 0;
			double Position1 = 0;
			try
			{
				System.Collections.Generic.List<calsavikLoadInfo> LoadInfoList = new System.Collections.Generic.List<calsavikLoadInfo>();

				if (OHA)
				{
					foreach (calsavikCombinedLoads Obj in mMatrixParameters.CombinedLoadsList)
					{
						Position1 += Obj.Position.Length;
						//Special Processing for Load and span max
						if (Position1 <= mMatrixParameters.SpanSupportModified.CantileverALength)
						{
							// The whole segment lies on the A overhang.
							LoadInfoList.Add(new calsavikLoadInfo(Position1 - StartPos, true, Obj.RM));
						}
						else
						{
							// The segment straddles the boundary, so it is split once at
							// CantileverALength. With a 600 cantilever and segments of 400 and
							// 400, the output is (400,true), (200,true) and (200,false).
							if (StartPos < mMatrixParameters.SpanSupportModified.CantileverALength)
							{
								LoadInfoList.Add(new calsavikLoadInfo(mMatrixParameters.SpanSupportModified.CantileverALength - StartPos, true, Obj.RM));
								StartPos = mMatrixParameters.SpanSupportModified.CantileverALength;
							}
							LoadInfoList.Add(new calsavikLoadInfo(Position1 - StartPos, false, Obj.RM));
						}
						// The next piece starts where this segment ended, replacing the split
						// point set above.
						StartPos = Position1;
						// Segments after the member's total length are ignored, but the segment
						// that crosses the total is still emitted whole.
						if (Position1 >= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers)
						{
							break;
						}
					}
				}
				else
				{
					foreach (calsavikCombinedLoads Obj in mMatrixParameters.CombinedLoadsList)
					{
						Position1 += Obj.Position.Length;
						//Special Processing for Load and span max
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
						StartPos = Position1;
						if (Position1 >= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers)
						{
							break;
						}
					}
				}
				return LoadInfoList;
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}

		/// <summary>
		/// Splits the segments exactly as GetLoadInfo does, but each piece carries its segment's
		/// RLW instead of RM.
		/// </summary>
		private System.Collections.Generic.List<calsavikLoadInfo> GetLoadInfo_RoofBeam(bool OHA)
		{
			double StartPos = 0;
			double Position1 = 0;
			try
			{
				System.Collections.Generic.List<calsavikLoadInfo> LoadInfoList = new System.Collections.Generic.List<calsavikLoadInfo>();

				if (OHA)
				{
					foreach (calsavikCombinedLoads Obj in mMatrixParameters.CombinedLoadsList)
					{
						Position1 += Obj.Position.Length;
						//Special Processing for Load and span max
						if (Position1 <= mMatrixParameters.SpanSupportModified.CantileverALength)
						{
							LoadInfoList.Add(new calsavikLoadInfo(Position1 - StartPos, true) { RLW = Obj.RLW });
						}
						else
						{
							if (StartPos < mMatrixParameters.SpanSupportModified.CantileverALength)
							{
								LoadInfoList.Add(new calsavikLoadInfo(mMatrixParameters.SpanSupportModified.CantileverALength - StartPos, true) { RLW = Obj.RLW });
								StartPos = mMatrixParameters.SpanSupportModified.CantileverALength;
							}
							LoadInfoList.Add(new calsavikLoadInfo(Position1 - StartPos, false) { RLW = Obj.RLW });
						}
						StartPos = Position1;
						if (Position1 >= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers)
						{
							break;
						}
					}
				}
				else
				{
					foreach (calsavikCombinedLoads Obj in mMatrixParameters.CombinedLoadsList)
					{
						Position1 += Obj.Position.Length;
						//Special Processing for Load and span max
						if (Position1 <= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength)
						{
							LoadInfoList.Add(new calsavikLoadInfo(Position1 - StartPos, false) { RLW = Obj.RLW });
						}
						else
						{
							if (StartPos < mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength)
							{
								LoadInfoList.Add(new calsavikLoadInfo(mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength - StartPos, false) { RLW = Obj.RLW });
								StartPos = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength;
							}
							LoadInfoList.Add(new calsavikLoadInfo(Position1 - StartPos, true) { RLW = Obj.RLW });
						}
						StartPos = Position1;
						if (Position1 >= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers)
						{
							break;
						}
					}
				}
				return LoadInfoList;
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}

		private void Rafter_PopulateOHStrength(bool OHA)
        {
			//'# This Routine Calculates the Cantilever Loading
			double SW;
			double DL1;
			double LL1;
			double RoofLoad;
			try
			{
				// The roof load comes from the side being checked.
				if (OHA)
				{
					RoofLoad = mMatrixParameters.qRoofOHA;
				}
				else
				{
					RoofLoad = mMatrixParameters.qRoofOHB;
				}

				// The pieces come from the GetLoadInfo split for the same side.
				System.Collections.Generic.List<calsavikLoadInfo> LoadInfo = this.GetLoadInfo(OHA);

				SW = mMatrixParameters.CalculateSW();
				// A fresh list replaces any earlier loads, so the pieces are not added on top of
				// them.
				this.mMatrixLoads = new System.Collections.Generic.List<calsavikMatrixLoad>();
				calsavikMatrixLoad Obj;
				foreach (calsavikLoadInfo LI in LoadInfo)
				{
					Obj = new calsavikMatrixLoad();
					Obj.LoadLength = LI.LoadLength;
					// Every piece carries its own dead load RM/100. Only overhang pieces also get
					// the factored roof load.
					DL1 = LI.RM / 100f;
					if (LI.OH)
					{
						LL1 = RoofLoad * Factors.Q_LOAD_FACTOR;
					}
					else
					{
						LL1 = 0;
					}
					double Df = DL1 * Factors.DL_COMBINED_DOWN_FACTOR;
					double SWf = Factors.DL_COMBINED_DOWN_FACTOR * SW;
					// Dead and roof loads are scaled by Spacing/1000, while self-weight is only
					// divided by 100 and not scaled by spacing. For example, Df=2, LL1=3,
					// Spacing=600 and SWf=50 give 5×0.6+0.5=3.5.
					double TOT = (Df + LL1) * mMatrixParameters.Spacing / 1000f + SWf / 100f;
					Obj.LoadValue = TOT;
					this.mMatrixLoads.Add(Obj);

				}
				// Stores the dead-load factor used here in the shared parameters.
				this.mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}

		private void RoofBeam_PopulateOHStrength(bool OHA)
		{
			double SW;
			double DL1;
			double RoofLoad;
			try
			{
				if (OHA)
				{
					RoofLoad = mMatrixParameters.qRoofOHA;
				}
				else
				{
					RoofLoad = mMatrixParameters.qRoofOHB;
				}

				// The pieces carry RLW from the roof-beam version of the split.
				System.Collections.Generic.List<calsavikLoadInfo> LoadInfo = this.GetLoadInfo_RoofBeam(OHA);
				SW = mMatrixParameters.CalculateSW();
				this.mMatrixLoads = new System.Collections.Generic.List<calsavikMatrixLoad>();
				calsavikMatrixLoad Obj;
				foreach (calsavikLoadInfo LI in LoadInfo)
				{
					Obj = new calsavikMatrixLoad();
					Obj.LoadLength = LI.LoadLength;
					// The factored self-weight is the same for every piece. Overhang pieces add
					// the roof load times RLW, with no spacing term, unlike the rafter method. For
					// example, DL1=0.6, a factored roof load of 1.5 and RLW=2 give 0.6+1.5×2=3.6.
					DL1 = Factors.DL_COMBINED_DOWN_FACTOR * (SW / 100f);
					Obj.LoadValue = LI.OH ? DL1 + Factors.Q_LOAD_FACTOR * RoofLoad * LI.RLW : DL1;
					this.mMatrixLoads.Add(Obj);
				}
				// As in the rafter path, the dead-load factor is stored for later steps.
				this.mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}

	}
}
