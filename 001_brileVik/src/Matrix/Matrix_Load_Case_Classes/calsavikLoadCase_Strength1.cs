/*
 * Builds the first floor strength load case for a joist or bearer. One chosen span takes the
 * combined-down dead-load factor plus factored live load, while the other spans take the low
 * dead-load factor and no live load. CreateLoadInfo locates the chosen span from MaxSpanNo (the
 * n-th span of the longest length), DoLeft (first span), DoRight (last span) or a span number. It
 * cuts the combined loads into segments, marking those inside the span with MaxSpanIndicator.
 * Joist_StrengthLoading or Bearer_StrengthLoading turns those segments into matrix loads. The bool
 * they return is passed out through RetValue and decides whether the matrix analysis and checks
 * run.
 */
using System;
using System.Collections.Generic;


namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
	class calsavikLoadCase_Strength1 : calsavikLoadCaseBase
	{
		internal calsavikLoadCase_Strength1(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, int MaxSpanNo, bool DoLeft, bool DoRight, int SpanNo, ref bool RetValue) : base(MatrixParms, inTestOptions)
		{
			try
			{
				int LastSpanNo = 0;
				int i;
				int LongestSpanCount = 0;
				double LongestSpan = 0;
				mLoadCaseId = calsavikEnumLoadCases.Strength1;
				mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2;
				// Joists set dead, floor and roof point loads with span 0. Bearers first resolve a
				// span number and pass it to the same three calls.
				if (mMatrixParameters.MatrixRunType == eMatrixRunType.Joist)
				{
					this.LoadingPointDL(0);
					this.LoadingPoint_FloorConcentrated(0);
					this.LoadingPoint_RoofConcentrated(0);
					if (Joist_StrengthLoading(MaxSpanNo, DoLeft, DoRight, SpanNo))
					{
						calsavikMatrix Matrix = new calsavikMatrix(this);
						Matrix.RunMatrix(ref mMatrixResults);
						this.CheckDeflection();
						StrengthCalc(inTestOptions);
						RetValue = true;
					}
					else
					{
						RetValue = false;
					}
				}
				else if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
				{
					// Finds the longest span length, then the MaxSpanNo-th span of that length.
					// For example, spans of 3000, 3600 and 3600 with MaxSpanNo 2 give LastSpanNo
					// 3. If fewer spans match, LastSpanNo stays 0.
					if (MaxSpanNo > 0)
					{
						for (i = 1; i <= mMatrixParameters.SpanSupportModified.SpanCount; i++)
						{
							if (mMatrixParameters.SpanSupportModified.ItemSpan(i).Pos.Length > LongestSpan)
							{
								LongestSpan = mMatrixParameters.SpanSupportModified.ItemSpan(i).Pos.Length;
							}
						}
						for (i = 1; i <= mMatrixParameters.SpanSupportModified.SpanCount; i++)
						{
							if (mMatrixParameters.SpanSupportModified.ItemSpan(i).Pos.Length == LongestSpan)
							{
								LongestSpanCount++;
								if (LongestSpanCount == MaxSpanNo)
								{
									LastSpanNo = i;
								}
							}
						}
					}
					else if (DoLeft)
					{
						LastSpanNo = 1;
					}
					else if (DoRight)
					{
						LastSpanNo = mMatrixParameters.SpanSupportModified.SpanCount;
					}
					else if (SpanNo > 0)
					{
						LastSpanNo = SpanNo;
					}
					LoadingPointDL(LastSpanNo);
					LoadingPoint_FloorConcentrated(LastSpanNo);
					LoadingPoint_RoofConcentrated(LastSpanNo);
					if (Bearer_StrengthLoading(MaxSpanNo, DoLeft, DoRight, SpanNo))
					{
						calsavikMatrix Matrix = new calsavikMatrix(this);
						Matrix.RunMatrix(ref mMatrixResults);
						this.CheckDeflection();
						StrengthCalc(inTestOptions);
						RetValue = true;
					}
					else
					{
						RetValue = false;
					}
				}
			}
			catch (calsavikCS_Exception ex)
			{
				throw ex.AddTrace("SourceNameRequired");
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}

		/// <summary>
		/// Segments that end within cantilever A or past the start of cantilever B get zero load.
		/// Every other segment sums factored dead load times Spacing/1000 plus self weight, a wall
		/// load, and a wall reaction from RM over 100 times RLW. Only segments inside the chosen
		/// span add live load times Spacing/1000 times Q_LOAD_FACTOR. Inside that span the factor
		/// is DL_COMBINED_DOWN_FACTOR; elsewhere it is DL_LOW_LOAD_FACTOR.
		/// </summary>
		private bool Joist_StrengthLoading(int MaxSpanNo, bool DoLeft, bool DoRight, int lSpanNo)
		{
			try
            {
				int i = 0;
				double DL1, LL1;
				double SW;
				bool AnalysisRequired = false;
				List<calsavikLoadInfo> LoadInfoList = new List<calsavikLoadInfo>();

				AnalysisRequired = CreateLoadInfo(MaxSpanNo, DoLeft, DoRight, lSpanNo, LoadInfoList);

				SW = mMatrixParameters.CalculateSW();
				double DL1Fac;
				double LL1Fac;
				double WallFac;
				double WallReac;
				double Total;
				double Position1 = 0;

				Position1 = 0;
				this.mMatrixLoads = new List<calsavikMatrixLoad>();
				calsavikMatrixLoad Obj;
				foreach (calsavikLoadInfo LoadInfo in LoadInfoList)
				{
					i++;
					Obj = new calsavikMatrixLoad();
					Obj.LoadLength = LoadInfo.LoadLength;
					Position1 += Obj.LoadLength;
					WallReac = 0;
					// The test uses the segment's end position. With cantilever A of 600, a
					// segment ending at exactly 600 is zeroed, while one ending exactly at the
					// start of cantilever B is still loaded because that test is strict.
					if (Position1 <= mMatrixParameters.SpanSupportModified.CantileverALength)
					{
						Total = 0;
					}
					else if (Position1 > mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength)
					{
						Total = 0;
					}
					else
					{
						// A zero dead load falls back to p_clLowestFloorMass.
						if (LoadInfo.DeadLoad == 0)
						{
							DL1 = p_clLowestFloorMass;
						}
						else
						{
							DL1 = LoadInfo.DeadLoad / 100f;
						}

						if (LoadInfo.MaxSpanIndicator)
						{
							DL1Fac = Factors.DL_COMBINED_DOWN_FACTOR * (DL1 * mMatrixParameters.Spacing / 1000f + SW / 100f);
							WallFac = Factors.DL_COMBINED_DOWN_FACTOR * LoadInfo.Wall;
							if (LoadInfo.RLW > 0)
							{
								WallReac = Factors.DL_COMBINED_DOWN_FACTOR * ((LoadInfo.RM / 100f) * LoadInfo.RLW);
							}
							else
							{
								WallReac = 0;
							}
						}
						else
						{
							DL1Fac = Factors.DL_LOW_LOAD_FACTOR * (DL1 * mMatrixParameters.Spacing / 1000f + SW / 100f);
							WallFac = Factors.DL_LOW_LOAD_FACTOR * LoadInfo.Wall;
							if (LoadInfo.RLW > 0)
							{
								WallReac = Factors.DL_LOW_LOAD_FACTOR * ((LoadInfo.RM / 100f) * LoadInfo.RLW);
							}
							else
							{
								WallReac = 0;
							}
						}

						LL1 = LoadInfo.LiveLoadUDL;

						if (LoadInfo.MaxSpanIndicator) {
							LL1Fac = Factors.Q_LOAD_FACTOR * (LL1 * mMatrixParameters.Spacing / 1000f);
						}
						else {
							LL1Fac = 0;
						}
						 
						// For run types other than Joist and Bearer no loads are built and
						// RetValue keeps the caller's value.
						Total = DL1Fac + WallReac + LL1Fac + WallFac;
					}
					Obj.LoadValue = Total;
					this.mMatrixLoads.Add(Obj);
				}
				return AnalysisRequired;
			}
			catch (calsavikCS_Exception ex)
			{
				throw ex.AddTrace("SourceNameRequired");
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}

		/// <summary>
		/// Uses the same factors and rule for the chosen span as Joist_StrengthLoading, but
		/// multiplies by each segment's FLW instead of Spacing/1000. It also adds 0.025 * FLW
		/// squared inside the dead term and does not zero the cantilever segments. For example, FLW
		/// of 2 adds 0.1 before factoring.
		/// </summary>
		private bool Bearer_StrengthLoading(int MaxSpanNo, bool DoLeft, bool DoRight, int lSpanNo)
		{
			try
            {
				int i = 0;
				double DL1, LL1;
				double SW;
				bool AnalysisRequired = false;
				List<calsavikLoadInfo> LoadInfoList = new List<calsavikLoadInfo>();

				AnalysisRequired = CreateLoadInfo(MaxSpanNo, DoLeft, DoRight, lSpanNo, LoadInfoList);

				SW = mMatrixParameters.CalculateSW();
				double DL1Fac;
				double LL1Fac;
				double WallFac;
				double WallReac;
				double Total;
				double Position1 = 0;

				Position1 = 0;
				this.mMatrixLoads = new List<calsavikMatrixLoad>();
				calsavikMatrixLoad Obj;
				foreach (calsavikLoadInfo LoadInfo in LoadInfoList)
				{
					i++;
					Obj = new calsavikMatrixLoad();
					Obj.LoadLength = LoadInfo.LoadLength;
					Position1 += Obj.LoadLength;

					WallReac = 0;

					if (LoadInfo.DeadLoad == 0)
					{
						DL1 = p_clLowestFloorMass;
					}
					else
					{
						DL1 = LoadInfo.DeadLoad / 100f;
					}

					if (LoadInfo.MaxSpanIndicator)
					{
						DL1Fac = Factors.DL_COMBINED_DOWN_FACTOR * (DL1 * LoadInfo.FLW + (0.025 * Math.Pow(LoadInfo.FLW, 2)) + SW / 100f);
						WallFac = Factors.DL_COMBINED_DOWN_FACTOR * LoadInfo.Wall;
						if (LoadInfo.RLW > 0)
						{
							WallReac = Factors.DL_COMBINED_DOWN_FACTOR * ((LoadInfo.RM / 100f) * LoadInfo.RLW);
						}
						else
						{
							WallReac = 0;
						}
					}
					else
					{
						DL1Fac = Factors.DL_LOW_LOAD_FACTOR * (DL1 * LoadInfo.FLW + (0.025 * Math.Pow(LoadInfo.FLW, 2)) + SW / 100f);
						WallFac = Factors.DL_LOW_LOAD_FACTOR * LoadInfo.Wall;
						if (LoadInfo.RLW > 0)
						{
							WallReac = Factors.DL_LOW_LOAD_FACTOR * ((LoadInfo.RM / 100f) * LoadInfo.RLW);
						}
						else
						{
							WallReac = 0;
						}
					}

					LL1 = LoadInfo.LiveLoadUDL;

					if (LoadInfo.MaxSpanIndicator) {
						LL1Fac = Factors.Q_LOAD_FACTOR * (LL1 * LoadInfo.FLW);
					}
					else {
						LL1Fac = 0;
					}
					Total = DL1Fac + WallReac + LL1Fac + WallFac;
					Obj.LoadValue = Total;
					this.mMatrixLoads.Add(Obj);
				}
				return AnalysisRequired;
			}
			catch (calsavikCS_Exception ex)
			{
				throw ex.AddTrace("SourceNameRequired");
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}

		/// <summary>
		/// Sets StartPos and EndPos to the chosen span, starting from the end of cantilever A. It
		/// then appends segments to LoadInfoList, splitting any combined load that crosses either
		/// end and flagging the pieces inside as true. The result is true unless lSpanNo is
		/// positive. In that case it becomes true only if a flagged piece has dead load above
		/// p_clLowestFloorMass or live UDL above p_clLowestFloorLiveLoad.
		/// </summary>
		private bool CreateLoadInfo(int MaxSpanNo, bool DoLeft, bool DoRight, int lSpanNo, List<calsavikLoadInfo> LoadInfoList)
		{
			try
			{
				//for left and right support indicate that single span (for deflection check) out of multi span is not necessary
				int i = 0;
				double LongestSpan = 0;
				double StartPos = 0;
				double EndPos = 0;
				bool pAnalysisRequired = false;
				int LongestSpanCount = 0;
				double Position1 = 0;
				bool MaxSpanLoaded = false;
				double OldPosition;
				calsavikCS_SpanSupportCollection SpanSupportCollection = mMatrixParameters.SpanSupportModified;
				pAnalysisRequired = true;
				for (i = 1; i <= mMatrixParameters.SpanSupportModified.SpanCount; i++)
				{
					if (SpanSupportCollection.ItemSpan(i).Pos.Length > LongestSpan)
					{
						LongestSpan = SpanSupportCollection.ItemSpan(i).Pos.Length;
					}
				}

				StartPos = SpanSupportCollection.CantileverALength;

				// DoLeft, DoRight or a span number without MaxSpanNo take this branch, and the
				// first span that matches any of them is used. Otherwise the MaxSpanNo-th longest
				// span is used.
				if (DoLeft | DoRight | (lSpanNo > 0 && MaxSpanNo <= 0))
				{
					i = 1;
					for (i = 1; i <= SpanSupportCollection.SpanCount; i++)
					{
						if (DoLeft && (i == 1) || (DoRight && i == SpanSupportCollection.SpanCount) || (lSpanNo == i))
						{
							EndPos = StartPos + SpanSupportCollection.ItemSpan(i).Pos.Length;
							break;
						}
						else
						{
							StartPos = SpanSupportCollection.ItemSpan(i).Pos.Length + StartPos;
						}
					}
				}
				else
				{
					i = 1;
					for (i = 1; i <= SpanSupportCollection.SpanCount; i++)
					{
						if (SpanSupportCollection.ItemSpan(i).Pos.Length == LongestSpan)
						{
							LongestSpanCount++;
							if (LongestSpanCount == MaxSpanNo)
							{
								EndPos = StartPos + SpanSupportCollection.ItemSpan(i).Pos.Length;
								break;
							}
						}
						StartPos = SpanSupportCollection.ItemSpan(i).Pos.Length + StartPos;
					}
				}
				if (lSpanNo > 0)
				{
					//show span required indpendant of load
					pAnalysisRequired = false;
				}
				OldPosition = 0;
				// For example, with no cantilever, spans of 3000 and 4000, span 2 chosen and one
				// combined load of 7000, the output is 3000 (false) then 4000 (true). The
				// zero-length remainder is not added.
				foreach (calsavikCombinedLoads Obj in mMatrixParameters.CombinedLoadsList)
				{
					Position1 += Obj.Position.Length;
					//Special Processing for Load and span max
					if (Position1 <= StartPos || (Position1 > EndPos && MaxSpanLoaded))
					{
						i++;
						LoadInfoList.Add(new calsavikLoadInfo(Position1 - OldPosition, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].UDL, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].PointLoad, Obj.DeadLoad, Obj.RM, Obj.RLW, Obj.FLW, Obj.WallLoad, false));
					}
					else if (Position1 > StartPos && !MaxSpanLoaded)
					{
						if (StartPos > OldPosition)
						{
							i++;
							LoadInfoList.Add(new calsavikLoadInfo(StartPos - OldPosition, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].UDL, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].PointLoad, Obj.DeadLoad, Obj.RM, Obj.RLW, Obj.FLW, Obj.WallLoad, false));
							OldPosition = StartPos;
						}
						if (Position1 >= EndPos)
						{
							if ((EndPos - OldPosition) > 0)
							{
								i++;
								LoadInfoList.Add(new calsavikLoadInfo(EndPos - OldPosition, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].UDL, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].PointLoad, Obj.DeadLoad, Obj.RM, Obj.RLW, Obj.FLW, Obj.WallLoad, true));
								if (lSpanNo > 0)
								{
									//show span is necessary only if particular load is present
									if (Obj.DeadLoad > p_clLowestFloorMass | mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].UDL > p_clLowestFloorLiveLoad)
									{
										pAnalysisRequired = true;
									}
								}
								MaxSpanLoaded = true;
							}
							if (Position1 - EndPos > 0)
							{
								i++;
								LoadInfoList.Add(new calsavikLoadInfo(Position1 - EndPos, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].UDL, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].PointLoad, Obj.DeadLoad, Obj.RM, Obj.RLW, Obj.FLW, Obj.WallLoad, false));
							}
						}
						else
						{
							i++;
							LoadInfoList.Add(new calsavikLoadInfo(Position1 - OldPosition, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].UDL, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].PointLoad, Obj.DeadLoad, Obj.RM, Obj.RLW, Obj.FLW, Obj.WallLoad, true));
							if (lSpanNo > 0)
							{
								//show span is necessary only if particular load is present
								if (Obj.DeadLoad > p_clLowestFloorMass | mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[Obj.LiveLoadId].UDL > p_clLowestFloorLiveLoad)
								{
									pAnalysisRequired = true;
								}
							}
						}
					}
					// Each segment is measured from the end of the previous combined load, which
					// is the offset the split branches use.
					OldPosition = Position1;
				}
				return pAnalysisRequired;
			}
			catch (Exception ex)
			{
				throw new calsavikCS_Exception(ex, "SourceNameRequired");
			}
		}
	}
}
