/*
 * Works out the force each wall point load and each floor concentrated load applies for the
 * current LoadCaseId, and writes it to that load's SetPointLoad. LoadingPointDL builds a roof or
 * floor tributary load for each wall load and applies the factors of the active case. For opening
 * loads on non-bearer runs it first widens the tributary width. The width factor comes from
 * G45Calculator for cantilevers, G42Calculator for spans, or, on compare runs, the
 * G45Adjacent/G42Adjacent values those calculators stored on the load during an earlier run. The
 * opening path also rewrites the shared mMatrixParameters.qRoof, so loads later in the same loop
 * see the new value. PointLoadIsInSpan decides which loads get full or reduced factors in the
 * pattern cases, and each method rethrows failures as calsavikCS_Exception tagged with its own
 * name.
 */
using solsaFen.Parameters;
using System;
using System.Linq;
using solsaFen.calsavikLoads;
using solsaFen;

namespace solsaFen.Matrix
{
    public abstract partial class calsavikLoadCaseBase
    {
        /// <summary>
        /// Sets SetPointLoad on every wall point load for the active LoadCaseId, and the result is
        /// scaled by 1000 like the other branches. SpanNo is read only by the Strength1 roof
        /// branch, which passes it to PointLoadIsInSpan; the default 0 matches no span there, so
        /// every load gets the low factor.
        /// </summary>
        public void LoadingPointDL(int SpanNo = 0)
        {
            // These working values are declared once for the whole loop. PointLoadRoof,
            // PointLoadFloor and dblEquivWidth carry over between loads, but each branch that
            // reads them assigns them first.
            double PointLoadRoof = 0;
            double PointLoadFloor = 0;
            double dblVu = 0;
            double dblG42 = 0;
            double dblG45 = 0;
            double dblTemp = 0;
            double dblTmp = 0;
            double dblEquivWidth = 0;
            try
            {
                // The wind speed is read once; only the wind-up and wind-down cases use it,
                // squared.
                dblVu = mMatrixParameters.WindClass.VU;

                foreach (calsavikPointLoad_Wall PL in mMatrixParameters.AllLoadsMinusSupports.PointLoadWallColl)
                {
                    // Both values are cleared, so a load that matches no branch is stored as 0:
                    // for example RLW and FLW both zero, an opening load on a bearer run, or a
                    // case with no branch.
                    PL.SetPointLoad = 0;
                    dblTemp = 0;

                    // Stays 0 when no upper floor live load is attached. In that case the floor
                    // formulas add no live load, because the factor multiplies the UDL.
                    double dblLiveLoadFactor = 0;
                    if (PL.UpperFloorLiveLoad != null)
                    {
                        // A heavier upper floor live load uses p_clLowestFloorMass as its
                        // multiplier; otherwise the multiplier is 1.75 / 5.25, which is one third.
                        if (PL.UpperFloorLiveLoad.UDL > p_clLowestFloorLiveLoad)
                        {
                            dblLiveLoadFactor = p_clLowestFloorMass;
                        }
                        else
                        {
                            dblLiveLoadFactor = 1.75 / 5.25;
                        }

                    }


                    // The width the tributary load is spread over depends on the run type.
                    double dblSpacing = 0;
                    if (mMatrixParameters.MatrixRunType == calsavikLoadCaseBase.eMatrixRunType.Bearer)
                    {
                        // Bearer runs take the load's own FLW as the spacing.
                        dblSpacing = PL.FLW;
                    }
                    else
                    {
                        // Other runs convert Spacing by dividing by 1000, so a Spacing of 600
                        // gives 0.6.
                        dblSpacing = mMatrixParameters.Spacing / 1000;
                    }



                    // Ordinary loads use RLW or FLW directly. Opening test loads go to the else
                    // branch, where the width is widened by a stiffness-based factor.
                    if (!PL.TestThisOpening)
                    {
                        // A positive RLW takes precedence: the floor branch runs only when RLW is
                        // not positive, even if FLW is set.
                        if (PL.RLW > 0)
                        {
                            // Dead roof load is RoofMass/100 × RLW × spacing plus the wall's own
                            // load × spacing. For example, RoofMass 60, RLW 3, spacing 0.6 and
                            // WallLoad 1 give 1.08 + 0.6 = 1.68, stored as 1680 in the deflection
                            // case.
                            PointLoadRoof = PL.RoofMass / 100 * PL.RLW * dblSpacing + PL.WallLoad() * dblSpacing;

                            if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadDeflection)
                            {
                                dblTemp = PointLoadRoof * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadFloorLiveLoad)
                            {
                                // A wall carrying roof contributes nothing to the floor live load
                                // case.
                                dblTemp = 0;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadRoofLiveLoad)
                            {
                                // qRoof is shared state; an earlier opening load in this same loop
                                // may already have rewritten it in the branch below.
                                dblTemp = mMatrixParameters.qRoof * PL.RLW * dblSpacing * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadStrength)
                            {
                                dblTemp = Factors.DL_ONLY_FACTOR * PointLoadRoof * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLiveLoadFloorStrength || LoadCaseId == calsavikEnumLoadCases.PointLoadLiveLoadHole)
                            {
                                // PointLoadLiveLoadHole shares this branch, so on a roof-bearing
                                // wall it gets the same factored dead load as the floor strength
                                // case.
                                dblTemp = Factors.DL_COMBINED_DOWN_FACTOR * PointLoadRoof * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength)
                            {
                                // The roof strength combination adds factored roof live load,
                                // qRoof × RLW × spacing, to the factored dead load.
                                dblTemp = (Factors.DL_COMBINED_DOWN_FACTOR * PointLoadRoof + Factors.Q_LOAD_FACTOR * mMatrixParameters.qRoof * PL.RLW * dblSpacing) * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadWindUp)
                            {
                                // Cyclonic wind classes use the larger uplift coefficient.
                                double dblCdf = 0;
                                if (mMatrixParameters.WindClass.isCyclonic) { dblCdf = 1.6; } else { dblCdf = 1.1; }

                                // Wind pressure 0.6·Vu²/1000 × Cdf over the roof area, less the
                                // factored dead load, negated. Net uplift therefore comes out
                                // negative. Example: Vu 50, Cdf 1.1, RLW 3 and spacing 0.6 give
                                // 1.5 × 1.1 × 1.8 = 2.97 before the dead load is taken off.
                                dblTemp = -(0.6 * Math.Pow(dblVu, 2) / 1000 * dblCdf * PL.RLW * dblSpacing - Factors.DL_WIND_UPLIFT_FACTOR * PointLoadRoof) * 1000;

                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadWindDown)
                            {
                                double dblCdf = 0;
                                // The downward wind case uses smaller coefficients. The dead load
                                // is added rather than subtracted, so the result stays positive.
                                if (mMatrixParameters.WindClass.isCyclonic) { dblCdf = 0.72; } else { dblCdf = 0.56; }
                                dblTemp = (0.6 * Math.Pow(dblVu, 2) / 1000 * dblCdf * PL.RLW*dblSpacing + Factors.DL_COMBINED_DOWN_FACTOR * PointLoadRoof) * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.SnowServiceability)
                            {
                                // Snow serviceability covers snow over the roof width plus snow on
                                // the overhang. Only spacing applies to the overhang term, with no
                                // width.
                                dblTemp = (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadServiceability * PL.RLW * dblSpacing + mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadOHServiceability * dblSpacing)*1000;
                                // In a specified alpine region the result is rebuilt as dead load
                                // plus snow scaled by J2.SnowLoad / J2.DeadLoad. The J2 values
                                // come from ProductAndSection.Product.
                                if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd != calsavikCS_SnowLoad.calsavikEnumAlpineType.RegionNotSpecified)
                                {
                                    dblTemp = (mMatrixParameters.ProductAndSection.Product.J2.DeadLoad * PointLoadRoof * 1000 + mMatrixParameters.ProductAndSection.Product.J2.SnowLoad * dblTemp) / mMatrixParameters.ProductAndSection.Product.J2.DeadLoad;
                                }
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.Strength1)
                            {
                                        // Pattern loading: a load inside span SpanNo gets the full
                                        // combined factor, and loads in every other span get the
                                        // low factor.
                                        if (this.PointLoadIsInSpan(PL.Position.StartPos, SpanNo))
                                        {
                                                dblTemp = Factors.DL_COMBINED_DOWN_FACTOR * PointLoadRoof * 1000;
                                        }
                                        else
                                        {
                                                dblTemp = Factors.DL_LOW_LOAD_FACTOR * PointLoadRoof * 1000;
                                        }                                
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.SnowStrength)
                            {
                                // Snow strength adds unfactored snow, roof plus overhang, to the
                                // combined factored dead load.
                                dblTemp = (Factors.DL_COMBINED_DOWN_FACTOR * PointLoadRoof + (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength * PL.RLW * dblSpacing + mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadOHStrength * dblSpacing)) * 1000;
                            }

                        }
                        else if (PL.FLW > 0)
                        {
                            // Floor-bearing wall load: floor dead load and wall load, plus the
                            // live load scaled by dblLiveLoadFactor, all over FLW × spacing. This
                            // assumes UpperFloorLiveLoad is set whenever FLW is positive.
                            PointLoadFloor = (PL.FloorMass / 100 * PL.FLW + dblLiveLoadFactor * PL.UpperFloorLiveLoad.UDL * PL.FLW + PL.WallLoad()) * dblSpacing;

                            if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadDeflection)
                            {
                                dblTemp = PointLoadFloor * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadFloorLiveLoad)
                            {
                                // The live load case uses the full upper floor UDL, not reduced by
                                // dblLiveLoadFactor.
                                dblTemp = PL.UpperFloorLiveLoad.UDL  * PL.FLW * dblSpacing * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadRoofLiveLoad)
                            {
                                dblTemp = 0;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadStrength)
                            {
                                dblTemp = Factors.DL_ONLY_FACTOR * PointLoadFloor * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLiveLoadFloorStrength)
                            {
                                // Strength combinations leave out dblLiveLoadFactor. They factor
                                // dead and wall load with DL_COMBINED_DOWN_FACTOR and the full
                                // live load with Q_LOAD_FACTOR.
                                dblTemp = (Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100 * PL.FLW + PL.WallLoad()) * dblSpacing + Factors.Q_LOAD_FACTOR * (PL.UpperFloorLiveLoad.UDL * PL.FLW) * dblSpacing) * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadLiveLoadHole)
                            {
                                // The LiveLoadHole case keeps only the factored dead and wall
                                // part.
                                dblTemp = (Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100 * PL.FLW + PL.WallLoad()) * dblSpacing) * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength)
                            {
                                // The roof strength case produces the same value as the floor
                                // strength case for a floor-bearing wall.
                                dblTemp = (Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100 * PL.FLW + PL.WallLoad()) * dblSpacing + Factors.Q_LOAD_FACTOR * (PL.UpperFloorLiveLoad.UDL * PL.FLW) * dblSpacing) * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.SnowServiceability)
                            {
                                // Outside an alpine region a floor-bearing wall adds nothing to
                                // snow serviceability. Inside one it carries its full unfactored
                                // point load.
                                dblTemp = 0;
                                if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd != calsavikCS_SnowLoad.calsavikEnumAlpineType.RegionNotSpecified)
                                {
                                    dblTemp = PointLoadFloor * 1000;
                                }
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadWindUp)
                            {
                                // There is no wind term on a floor-bearing wall; uplift cases get
                                // only the factored dead and wall load, as a positive value.
                                dblTemp = Factors.DL_WIND_UPLIFT_FACTOR * (PL.FloorMass / 100 * PL.FLW + PL.WallLoad()) * dblSpacing * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadWindDown)
                            {
                                dblTemp = Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100 * PL.FLW + PL.WallLoad()) * dblSpacing * 1000;
                            }
                            else if (LoadCaseId == calsavikEnumLoadCases.SnowStrength)
                            {
                                // Snow strength uses the snow-specific live load factor in place
                                // of Q_LOAD_FACTOR.
                                dblTemp = (Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100 * PL.FLW + PL.WallLoad()) * dblSpacing + Factors.Q_LOAD_FACTOR_SNOW * (PL.UpperFloorLiveLoad.UDL * PL.FLW) * dblSpacing) * 1000;
                            }
                        }
                    }
                    else
                    {
                        // Opening loads are handled only on non-bearer runs; on bearer runs they
                        // stay at 0.
                        if (mMatrixParameters.MatrixRunType != eMatrixRunType.Bearer)
                        {
                            if (PL.RLW > 0)
                            {
                                // CompareRunRLW uses the adjacent share left on the load by an
                                // earlier G45/G42 call: width = RLW × (1 + Opening × Adjacent / (2
                                // × Spacing)). Example: RLW 3, Opening 900, Adjacent 0.2 and
                                // Spacing 600 give 3 × 1380/1200 = 3.45.
                                if (mMatrixParameters.CompareRunRLW)
                                {
                                    // A negative SpanNo marks a load on a cantilever, which uses
                                    // the G45 values; other values mark a span, which uses G42.
                                    if (PL.SpanNo < 0)
                                    {                                               
                                        mMatrixParameters.DebugResults.AddRow("     G45 Adjacent from previous run", PL.G45Adjacent.ToString("##0.00"));
                                        dblEquivWidth = PL.RLW * ((PL.Opening * PL.G45Adjacent + (2 * mMatrixParameters.Spacing)) / (2 * mMatrixParameters.Spacing));                                           
                                    }
                                    else
                                    {                                               
                                        mMatrixParameters.DebugResults.AddRow("     G42 Adjacent from previous run", PL.G42Adjacent.ToString("##0.00"));
                                        dblEquivWidth = PL.RLW * ((PL.Opening * PL.G42Adjacent + (2 * mMatrixParameters.Spacing)) / (2 * mMatrixParameters.Spacing));
                                    }
                                }
                                else if (mMatrixParameters.CompareRunNoRLW)
                                {
                                    if (PL.SpanNo < 0)
                                    {                                                
                                        mMatrixParameters.DebugResults.AddRow("     G45 Adjacent from previous run", PL.G45Adjacent.ToString("##0.00"));
                                        dblEquivWidth = PL.RLW * (PL.Opening * PL.G45Adjacent / (2 * mMatrixParameters.Spacing));
                                    }
                                    else
                                    {                                                
                                        mMatrixParameters.DebugResults.AddRow("     G42 Adjacent from previous run", PL.G42Adjacent.ToString("##0.00"));
                                        dblEquivWidth = PL.RLW * (PL.Opening * PL.G42Adjacent / (2 * mMatrixParameters.Spacing));
                                    }
                                }
                                else
                                {
                                    // Normal runs compute the factor fresh, which also stores the
                                    // Adjacent value for later compare runs. Width = RLW ×
                                    // (Opening × G + Spacing) / (2 × Spacing). For example, RLW 3,
                                    // Opening 900, G 0.8 and Spacing 600 give 3 × 1320/1200 = 3.3.
                                    if (PL.SpanNo < 0)
                                    {
                                        dblG45 = G45Calculator(PL, PL.SpanNo);
                                        mMatrixParameters.DebugResults.AddRow("     G45", dblG45.ToString("##0.00"));
                                        mMatrixParameters.DebugResults.AddRow("     G45 Adjacent", PL.G45Adjacent.ToString("##0.00"));
                                        dblEquivWidth = Convert.ToDouble(PL.RLW * ((PL.Opening * dblG45 + mMatrixParameters.Spacing) / (2 * mMatrixParameters.Spacing)));
                                    }
                                    else
                                    {                                                
                                        dblG42 = Convert.ToDouble(G42Calculator(PL, PL.SpanNo));
                                        mMatrixParameters.DebugResults.AddRow("     G42", dblG42.ToString("##0.00"));
                                        mMatrixParameters.DebugResults.AddRow("     G42 Adjacent", PL.G42Adjacent.ToString("##0.00"));
                                        dblEquivWidth = Convert.ToDouble(PL.RLW * ((PL.Opening * dblG42 + mMatrixParameters.Spacing) / (2 * mMatrixParameters.Spacing)));
                                    }

                                    // making sure that the equivalent width is no less than rlw
                                    if (dblEquivWidth < PL.RLW) { dblEquivWidth = PL.RLW; };
                                    // Opening_Equiv_RLW keeps the largest equivalent width ever
                                    // computed for this load; here it is only ever raised. The
                                    // minimum-RLW clamp and this record apply only on normal runs,
                                    // not on compare runs.
                                    if (dblEquivWidth > PL.Opening_Equiv_RLW) { PL.Opening_Equiv_RLW = dblEquivWidth; };
                                }
                                // Same dead roof formula as above, with the equivalent width in
                                // place of RLW and Spacing converted by /1000.
                                PointLoadRoof = PL.RoofMass / 100 * dblEquivWidth * mMatrixParameters.Spacing / 1000 + PL.WallLoad() * mMatrixParameters.Spacing / 1000;

                                // qRoof is recomputed for the whole run, and later loads and cases
                                // read it. A zero width forces it to 0.
                                if (dblEquivWidth == 0)
                                {

                                    mMatrixParameters.qRoof = 0;
                                }
                                else
                                {
                                    // The roof area is adjusted by removing this load's plain
                                    // tributary area and adding its widened one. For example,
                                    // qRoofArea 10, Spacing 600, RLW 3 and width 3.3 give 10 − 1.8
                                    // + 1.98 = 10.18.
                                    dblTmp = mMatrixParameters.qRoofArea - (mMatrixParameters.Spacing / 1000 * PL.RLW) + (dblEquivWidth * mMatrixParameters.Spacing / 1000);
                                    // qRoof = 1.8/area + 0.12 with a floor of 0.25. An area of
                                    // 10.18 gives about 0.297; an area of 20 gives 0.21, which is
                                    // raised to 0.25.
                                    mMatrixParameters.qRoof = 1.8 / dblTmp + 0.12;
                                    if (mMatrixParameters.qRoof < 0.25) { mMatrixParameters.qRoof = 0.25; }
                                }

                                if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadDeflection)
                                {
                                    dblTemp = PointLoadRoof * 1000;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.PointLoadFloorLiveLoad)
                                {
                                    dblTemp = 0;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.PointLoadRoofLiveLoad)
                                {
                                    // Spacing/1000 × 1000 cancels, so raw Spacing here gives the
                                    // same scale as the ×1000 form used elsewhere.
                                    dblTemp = mMatrixParameters.qRoof * dblEquivWidth * mMatrixParameters.Spacing;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadStrength)
                                {
                                    dblTemp = Factors.DL_ONLY_FACTOR * PointLoadRoof * 1000;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLiveLoadFloorStrength)
                                {
                                    dblTemp = Factors.DL_COMBINED_DOWN_FACTOR * PointLoadRoof * 1000;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength)
                                {
                                    // Factored dead plus roof live load. As above, raw Spacing
                                    // stands in for Spacing/1000 × 1000.
                                    dblTemp = Factors.DL_COMBINED_DOWN_FACTOR * PointLoadRoof * 1000 + Factors.Q_LOAD_FACTOR * mMatrixParameters.qRoof * dblEquivWidth * mMatrixParameters.Spacing;
                                }
                                else if(LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadWindUp)
                                {
                                    double dblCdf = 0;
                                    if (mMatrixParameters.WindClass.isCyclonic) { dblCdf = 1.6; } else { dblCdf = 1.1; }

                                    // The uplift formula matches the non-opening case, with the
                                    // equivalent width replacing RLW.
                                    dblTemp = -(0.6 * Math.Pow(dblVu, 2) / 1000 * dblCdf * dblEquivWidth * (mMatrixParameters.Spacing / 1000) - Factors.DL_WIND_UPLIFT_FACTOR * PointLoadRoof) * 1000;                                    
                                }
                                else if(LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadWindDown)
                                {
                                    double dblCdf = 0;
                                    if (mMatrixParameters.WindClass.isCyclonic) { dblCdf = 0.72; } else { dblCdf = 0.56; }
                                    dblTemp = (0.6 * Math.Pow(dblVu, 2) / 1000 * dblCdf * dblEquivWidth * (mMatrixParameters.Spacing / 1000) + Factors.DL_COMBINED_DOWN_FACTOR * PointLoadRoof) * 1000;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.SnowServiceability)
                                {
                                    // Snow over the equivalent width plus overhang snow. In alpine
                                    // regions it is rescaled below using J2 from
                                    // mMatrixParameters.Product.
                                    dblTemp = (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadServiceability * dblEquivWidth * mMatrixParameters.Spacing / 1000 + mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadOHServiceability * mMatrixParameters.Spacing / 1000) * 1000;
                                    if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd != calsavikCS_SnowLoad.calsavikEnumAlpineType.RegionNotSpecified)
                                    {
                                        dblTemp = (mMatrixParameters.Product.J2.DeadLoad * PointLoadRoof * 1000 + mMatrixParameters.Product.J2.SnowLoad * dblTemp) / mMatrixParameters.Product.J2.DeadLoad;
                                    }
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.SnowStrength)
                                {
                                    // Snow strength written with raw Spacing; this equals the
                                    // ×1000 form because the /1000 and ×1000 cancel.
                                    dblTemp = Factors.DL_COMBINED_DOWN_FACTOR * PointLoadRoof * 1000 + (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength * dblEquivWidth * mMatrixParameters.Spacing + mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadOHStrength * mMatrixParameters.Spacing);
                                }
                            }
                            else if (PL.FLW > 0)
                            {
                                // Floor-bearing opening loads follow the same three width paths as
                                // the roof ones, with FLW in place of RLW.
                                if (mMatrixParameters.CompareRunRLW)
                                {                                            
                                    if (PL.SpanNo < 0)
                                    {
                                        mMatrixParameters.DebugResults.AddRow("     G45 Adjacent from previous run", PL.G45Adjacent.ToString("##0.00"));
                                        dblEquivWidth = PL.FLW * ((PL.Opening * PL.G45Adjacent + 2 * mMatrixParameters.Spacing) / (2 * mMatrixParameters.Spacing));                                            
                                    }
                                    else
                                    {
                                        mMatrixParameters.DebugResults.AddRow("     G42 Adjacent from previous run", PL.G42Adjacent.ToString("##0.00"));
                                        dblEquivWidth = PL.FLW * ((PL.Opening * PL.G42Adjacent + 2 * mMatrixParameters.Spacing) / (2 * mMatrixParameters.Spacing));                                           
                                    }
                                }
                                else if (mMatrixParameters.CompareRunNoRLW)
                                {
                                    // This gives only the opening share, FLW × Opening × Adjacent
                                    // / (2 × Spacing), without the base FLW.
                                    if (PL.SpanNo < 0)
                                    {
                                        mMatrixParameters.DebugResults.AddRow("     G45 Adjacent from previous run", PL.G45Adjacent.ToString("##0.00"));
                                        dblEquivWidth = PL.FLW * (PL.Opening * PL.G45Adjacent / (2 * mMatrixParameters.Spacing));
                                    }
                                    else
                                    {
                                        mMatrixParameters.DebugResults.AddRow("     G42 Adjacent from previous run", PL.G42Adjacent.ToString("##0.00"));
                                        dblEquivWidth = PL.FLW * (PL.Opening * PL.G42Adjacent / (2 * mMatrixParameters.Spacing));
                                    }
                                }
                                else
                                {
                                    // As on the roof side, computing G45 or G42 here also
                                    // refreshes the load's Adjacent value.
                                    if (PL.SpanNo < 0)
                                    {
                                        dblG45 = G45Calculator(PL, PL.SpanNo);
                                        mMatrixParameters.DebugResults.AddRow("     G45", dblG45.ToString("##0.00"));
                                        mMatrixParameters.DebugResults.AddRow("     G45 Adjacent", PL.G45Adjacent.ToString("##0.00"));
                                        dblEquivWidth = PL.FLW * ((PL.Opening * dblG45 + mMatrixParameters.Spacing) / (2 * mMatrixParameters.Spacing));
                                    }
                                    else
                                    {
                                        dblG42 = Convert.ToDouble(G42Calculator(PL, PL.SpanNo));
                                        mMatrixParameters.DebugResults.AddRow("     G42", dblG42.ToString("##0.00"));
                                        mMatrixParameters.DebugResults.AddRow("     G42 Adjacent", PL.G42Adjacent.ToString("##0.00"));
                                        dblEquivWidth = PL.FLW * ((PL.Opening * dblG42 + mMatrixParameters.Spacing) / (2 * mMatrixParameters.Spacing));
                                    }

                                    // making sure that the equivalent width is no less than flw
                                    if (dblEquivWidth < PL.FLW) { dblEquivWidth = PL.FLW; };
                                }
                                // Floor dead load, reduced live load and wall load over the
                                // equivalent width, with Spacing converted by /1000. There is no
                                // wind branch below, so wind cases leave opening floor loads at 0.
                                PointLoadFloor = (PL.FloorMass / 100 * dblEquivWidth + dblLiveLoadFactor * PL.UpperFloorLiveLoad.UDL * dblEquivWidth + PL.WallLoad()) * mMatrixParameters.Spacing / 1000;
                                if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadDeflection)
                                {
                                    dblTemp = PointLoadFloor * 1000;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.PointLoadFloorLiveLoad)
                                {
                                    // Full live load over the equivalent width. Raw Spacing again
                                    // replaces Spacing/1000 × 1000.
                                    dblTemp = PL.UpperFloorLiveLoad.UDL * dblEquivWidth * mMatrixParameters.Spacing;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.PointLoadRoofLiveLoad)
                                {
                                    dblTemp = 0;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadStrength)
                                {
                                    dblTemp = Factors.DL_ONLY_FACTOR * PointLoadFloor * 1000;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLiveLoadFloorStrength)
                                {
                                    // The floor strength case factors dead and wall load and adds
                                    // the full live load with Q_LOAD_FACTOR.
                                    dblTemp = Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass /100 * dblEquivWidth + PL.WallLoad()) * mMatrixParameters.Spacing + Factors.Q_LOAD_FACTOR * (PL.UpperFloorLiveLoad.UDL * dblEquivWidth * mMatrixParameters.Spacing);
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength)
                                {
                                    // The roof strength case keeps only the factored dead and wall
                                    // part for a floor-bearing opening.
                                    dblTemp = Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100 * dblEquivWidth + PL.WallLoad()) * mMatrixParameters.Spacing;
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.SnowServiceability)
                                {
                                    dblTemp = 0;
                                    if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd != calsavikCS_SnowLoad.calsavikEnumAlpineType.RegionNotSpecified)
                                    {
                                        dblTemp = PointLoadFloor * 1000;
                                    }
                                }
                                else if (LoadCaseId == calsavikEnumLoadCases.SnowStrength)
                                {
                                    // Snow strength uses Q_LOAD_FACTOR_SNOW on the full live load
                                    // over the equivalent width.
                                    dblTemp = Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100 * dblEquivWidth + PL.WallLoad()) * mMatrixParameters.Spacing + Factors.Q_LOAD_FACTOR_SNOW * (PL.UpperFloorLiveLoad.UDL * dblEquivWidth * mMatrixParameters.Spacing);
                                }
                            }

                        }
                    }
                    // Whatever the branches left in dblTemp, including the reset 0, becomes the
                    // load's value for this case.
                    PL.SetPointLoad = dblTemp;
                }

            }
            catch (Exception ex)
            {
                // Any failure inside the loop is rethrown wrapped with the method name. Loads
                // already updated keep their new values.
                throw new calsavikCS_Exception(ex, "LoadingPointDL");
            }
        }

        /// <summary>
        /// Returns true when a position lies in the given region. −1 is cantilever A, −2 is
        /// cantilever B, and 1 upward are the spans counted from the left. Other values, including
        /// 0, return false.
        /// </summary>
        public bool PointLoadIsInSpan(double PointLoadPos, int SpanNo)
        {
            try
            {
                int i = 0;
                double dblTmp = 0d;
                // Spans start at the end of cantilever A, so the running start position begins
                // there.
                dblTmp = mMatrixParameters.SpanSupportModified.CantileverALength;
                if (SpanNo == -1)
                {
                    // Cantilever A runs from 0 up to, but not including, its length.
                    if (PointLoadPos < mMatrixParameters.SpanSupportModified.CantileverALength) { return true; }
                }
                else if (SpanNo == -2)
                {
                    // Cantilever B is everything strictly past the total length minus OHB's
                    // length.
                    if (PointLoadPos > mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.OHB.Length) { return true; }
                }
                else
                {
                    // Spans are numbered from 1. Both ends are inclusive, so a position on a
                    // shared support counts for both spans. For example, with cantilever 500 and
                    // spans of 3000 and 4000, position 3500 matches span 1 and span 2.
                    for (i = 1; i <= mMatrixParameters.SpanSupportModified.SpanCount; i++)
                    {
                        if (PointLoadPos >= dblTmp)
                        {
                            if (PointLoadPos <= dblTmp + mMatrixParameters.SpanSupportModified.ItemSpan(i).Pos.Length)
                            {
                                if (i == SpanNo) { return true; }
                            }
                        }
                        // Moves the running start to the next span whether or not this span
                        // matched.
                        dblTmp = dblTmp + mMatrixParameters.SpanSupportModified.ItemSpan(i).Pos.Length;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "PointLoadIsInSpan");
            }

            return false;
        }


        /// <summary>
        /// Returns the share of an opening wall load on a cantilever that stays local, clamped
        /// first to 0.3–1. It also stores (1 − share)/2 in PL.G45Adjacent. CantNo −1 selects
        /// cantilever A; any other value selects cantilever B.
        /// </summary>
        public double G45Calculator(calsavikPointLoad_Wall PL, int CantNo)
        {
           
            double var = 0d;
            double dblG45 = 0;
            double dblS1 = 0;
            double dblS2 = 0;
            double dblL1 = 0;
            double dblL2 = 0;
            double DistToSupp = 0;
            double dblRatio = 0;
            double EIEQCant = 0;
            double dblTemp = 0;

            double dblDepth = mMatrixParameters.ProductAndSection.Section.DepthEffective;
            double dblBreadth = mMatrixParameters.ProductAndSection.Section.BreadthEffective;
            double dblTotalSpanLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers;

            try
            {
                if (CantNo == -1)
                {
                    DistToSupp = mMatrixParameters.SpanSupportModified.CantileverALength;
                    EIEQCant = mMatrixParameters.EIEQOHA;
                    
                }
                else
                {
                    DistToSupp = mMatrixParameters.SpanSupportModified.OHB.Length;
                    EIEQCant = mMatrixParameters.EIEQOHB;
                }

                // A cantilever no longer than the member depth plus 30 gets no reduction: the
                // factor is 1 and the adjacent share is 0.
                if ((DistToSupp - 30) <= dblDepth)
                {
                    dblG45 = 1;
                    PL.G45Adjacent = 0;
                }
                else
                {
                    dblS1 = Convert.ToDouble(mMatrixParameters.Spacing);
                    if (mMatrixParameters.ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.Solid)
                    {
                        // A solid product's stiffness is NumSections × E.X × d³ × b / 12. Other
                        // cross sections scale the stored EIEQ for the selected cantilever
                        // instead.
                        dblS2 = Convert.ToDouble(mMatrixParameters.ProductAndSection.NumSections * mMatrixParameters.ProductAndSection.Product.E.X * Math.Pow(dblDepth, 3) * dblBreadth / 12);

                    }
                    else
                    {
                        dblS2 = EIEQCant * mMatrixParameters.ProductAndSection.NumSections;
                    }
                    
                    // The cast needs the trimmer section to be a calsavikCS_SolidSection.
                    // Otherwise it throws and the catch below wraps the error.
                    calsavikCS_SolidSection tjSection = (calsavikCS_SolidSection)mMatrixParameters.TrimmerProductAndSection.Section;

                    // The trimmer stiffness is E × d³ × b / 12 of the trimmer section. It is then
                    // capped by a second value built from the trimmer depth, keeping the smaller
                    // of the two.
                    dblL1 = mMatrixParameters.TrimmerProductAndSection.Product.E.X * Math.Pow(tjSection.DepthEffective, 3) * tjSection.BreadthEffective / 12;
                    dblTemp = 10000 * (Math.Pow(tjSection.DepthEffective + 70, 3) - Math.Pow(tjSection.DepthEffective, 3)) * 90 / 12;

                    if (dblTemp < dblL1) { dblL1 = dblTemp; }

                    // Both stiffnesses are brought to comparable terms: the trimmer's over spacing
                    // cubed, and the member's over cantilever length cubed.
                    dblL2 = dblL1 / Math.Pow(dblS1, 3);
                    dblRatio = dblS2 / Math.Pow(DistToSupp, 3);

                    // The factor grows with the member-to-trimmer stiffness ratio and is clamped
                    // to 0.3–1 on the next lines.
                    var = Convert.ToDouble(0.2 * modFunctions.log10(dblRatio / dblL2) + 0.69);


                    if(var < 0.3) { var = 0.3; }
                    if(var > 1) { var = 1; }

                    // For cantilever A, a load more than 100 from the left end is moved linearly:
                    // var becomes 1 − (1 − var) × StartPos / (length − 100). For example, var 0.8,
                    // length 1100 and StartPos 600 give 1 − 0.2 × 0.6 = 0.88.
                    if (CantNo == -1)
                    {
                        if (PL.Position.StartPos > 100)
                        {
                            var = Convert.ToDouble(-(1 - var) / (DistToSupp - 100) * PL.Position.StartPos + 1);
                        }

                    }
                    else
                    {
                        // For cantilever B the factor runs linearly from var at the support to 1
                        // at 100 short of the end. For example, var 0.8, length 1100, total 6000
                        // and StartPos 5400 sit 500 past the support at 4900, giving 0.8 + 0.2 ×
                        // 0.5 = 0.9.
                        if (PL.Position.StartPos < (mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - 100))
                        {
                            var = Convert.ToDouble(-(var - 1) / (dblTotalSpanLength - 100 - (dblTotalSpanLength - DistToSupp)) * (PL.Position.StartPos - (dblTotalSpanLength - DistToSupp)) + var);
                        }
                    }

                    // G45 gives the % of effective RLW resulting from reduction of deflection in centre of span due to a
                    // concentrated load within 45 degrees of centreline of opening
                    dblG45 = var;
                    // Whatever share is not kept locally is split evenly between the two
                    // neighbours: var 0.8 leaves 0.1 each. Compare runs read this value back.
                    PL.G45Adjacent = (1 - var) / 2;
                }

            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "G45Calculator");
            }

            return dblG45;
        }

        /// <summary>
        /// Returns the share of an opening wall load within a span that stays local, clamped to
        /// 0.2–1 before position adjustments. It stores (1 − G42)/2 in PL.G42Adjacent. The span
        /// length comes from PL.SpanNo and the EIEQ index from the SpanNo argument; both calls in
        /// this file pass PL.SpanNo.
        /// </summary>
        public double G42Calculator(calsavikPointLoad_Wall PL, long SpanNo)
        {
            double dblStorStructModulus = 0d;
            double dblG42 = 0d;
            double dblSpanLength = 0d;
            double dblDistToSupp = 0d;
            double dblProductEI = 0d;
            double dblSpacing = 0;            
            try
            {
                dblSpanLength = mMatrixParameters.SpanSupportModified.ItemSpan(PL.SpanNo).Pos.Length;
                dblDistToSupp = (double)PL.DistToSupp;
                dblSpacing = mMatrixParameters.Spacing / 1000;
                double dblG85EI = 0;
                double dblRadDensity = 0;
                // The spacing in metres picks between two stiffness constants, split at 0.45.
                if (dblSpacing <= 0.45)
                {
                    dblG85EI = 1.72e6;
                }
                else
                {
                    dblG85EI = 2.66e6;
                }

                if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.Solid)
                {
                    // A solid product's stiffness is NumSections × E.X × d³ × b / 12. Other cross
                    // sections use the stored EIEQ for this span times NumSections.
                    dblProductEI = mMatrixParameters.ProductAndSection.NumSections * mMatrixParameters.Product.E.X * Math.Pow(mMatrixParameters.Section.DepthEffective, 3) * mMatrixParameters.Section.BreadthEffective / 12;
                }
                else
                {
                    dblProductEI = mMatrixParameters.EIEQ[(int)SpanNo]*mMatrixParameters.ProductAndSection.NumSections;
                }

                // The comparison stiffness combines the span-dependent constant and a fixed
                // section term, both divided by spacing cubed, then scaled down by 1e9.
                dblRadDensity = (dblG85EI * dblSpanLength / Math.Pow(dblSpacing, 3) + 6900 * Math.Pow(35, 3) * 90 / 12 / Math.Pow(dblSpacing, 3)) / 1000000000;
                dblStorStructModulus = dblProductEI / Math.Pow(dblSpanLength, 3);
                // 0.43429 × ln(x) equals log10(x), so G42 = 0.2·log10(ratio) + 0.95. A ratio of
                // 0.1 gives 0.75.
                dblG42 = 0.2 * (0.43429 * Math.Log(dblStorStructModulus / dblRadDensity)) + 0.95;

                if (dblG42 < 0.2) { dblG42 = 0.2; }

                if (dblG42 > 1) { dblG42 = 1; }

                // In the first quarter of the span the factor rises linearly from its value at L/4
                // toward 1 at the support. For example, span 4000, G42 0.75 and distance 500 give
                // 500 × (−0.25/1000) + 1 = 0.875.
                if (dblDistToSupp < (double)(dblSpanLength / 4))
                {
                    dblG42 = dblDistToSupp * (-(1 - dblG42) / (dblSpanLength / 4)) + 1;
                }

                // Past three quarters of the span a second linear adjustment is applied; neither
                // adjustment is clamped again.
                if (dblDistToSupp > 3 * dblSpanLength / 4)
                {
                    dblG42 = (dblSpanLength - dblDistToSupp - 3 * dblSpanLength / 4) * ((1 - dblG42) / (dblSpanLength / 4)) + dblG42;
                }

                // Compare runs in LoadingPointDL read this adjacent share back from the load.
                PL.G42Adjacent = (1 - dblG42) / 2;
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "G42Calculator");
            }
            return dblG42;
        }

        /// <summary>
        /// Sets SetPointLoad on every floor concentrated load for the active LoadCaseId, scaled by
        /// 1000. SpanNo decides which loads count as inside the loaded span or cantilever in the
        /// pattern cases.
        /// </summary>
        public void LoadingPoint_FloorConcentrated(int SpanNo = 0)
        {
            double WA = 0;
            double WR = 0;

            try
            {
                foreach (calsavikPointLoad_FloorConcentrated PL in mMatrixParameters.AllLoadsMinusSupports.PointLoadFloorConcentratedColl)
                {
                    PL.SetPointLoad = 0;
                    WR = 0;

                    // A new live-load object is built from each load's UDL and point load only to
                    // read ShiL.
                    calsavikCS_LiveLoad QLoad = new calsavikCS_LiveLoad(PL.LiveLoad.UDL, PL.LiveLoad.PointLoad);

                    double dblShiL = QLoad.ShiL;
                    // WA is dead load plus ShiL-scaled live load over the area. For example,
                    // FloorMass 40, ShiL 0.4, UDL 1.5 and Area 2 give (0.4 + 0.6) × 2 = 2.0. Only
                    // the deflection case and the alpine snow case use it.
                    WA = (PL.FloorMass / 100 + dblShiL * PL.LiveLoad.UDL) * PL.Area;

                    if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadDeflection)
                    {
                        WR = WA * 1000;
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.PointLoadFloorLiveLoad || LoadCaseId == calsavikEnumLoadCases.LiveLoadDeflection)
                    {
                        // The live load cases use the full UDL over the area, without ShiL.
                        WR = PL.LiveLoad.UDL * PL.Area * 1000;
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.PointLoadRoofLiveLoad)
                    {
                        WR = 0;
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadStrength)
                    {
                        WR = Factors.DL_ONLY_FACTOR * WA * 1000;
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLiveLoadFloorStrength || LoadCaseId == calsavikEnumLoadCases.PointLoadLiveLoadHole || LoadCaseId == calsavikEnumLoadCases.Strength2)
                    {
                        // Floor strength, the live-load-hole case and Strength2 share one
                        // combination: factored dead plus factored full live load.
                        WR = (Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100) + Factors.Q_LOAD_FACTOR * PL.LiveLoad.UDL) * PL.Area * 1000;
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength)
                    {
                        WR = Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100) * PL.Area * 1000;
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadWindUp)
                    {
                        WR = Factors.DL_WIND_UPLIFT_FACTOR * (PL.FloorMass / 100) * PL.Area * 1000;
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.PointLoadDeadLoadWindDown)
                    {
                        WR = Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100) * PL.Area * 1000;
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.PointLoadOHStrength)
                    {
                        WR = Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100) * PL.Area * 1000;
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.LiveLoadMax_End_Spans)
                    {
                        // End-span live loading puts full live load in span SpanNo and half of it
                        // everywhere else.
                        if (this.PointLoadIsInSpan(PL.Position.StartPos, SpanNo))
                        {
                            WR = PL.LiveLoad.UDL * PL.Area * 1000;
                        }
                        else
                        {
                            WR = PL.LiveLoad.UDL * 0.5 * PL.Area * 1000;
                        }
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.Strength1)
                    {
                        // Pattern strength case: loads in SpanNo get factored dead plus live, and
                        // all others only dead load with the low factor.
                        if (this.PointLoadIsInSpan(PL.Position.StartPos, SpanNo))
                        {
                            WR = (Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100) + Factors.Q_LOAD_FACTOR * PL.LiveLoad.UDL) * PL.Area * 1000;
                        }
                        else
                        {
                            WR = Factors.DL_LOW_LOAD_FACTOR * (PL.FloorMass / 100) * PL.Area * 1000;
                        }
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.CantileverALiveLoad || LoadCaseId == calsavikEnumLoadCases.CantileverBLiveLoad)
                    {
                        // Cantilever live cases load only points on the chosen cantilever; every
                        // other load stays 0.
                        if (this.PointLoadIsInSpan(PL.Position.StartPos, SpanNo))
                        {
                            WR = PL.LiveLoad.UDL * PL.Area * 1000;
                        }
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.CantileverAStrength || LoadCaseId == calsavikEnumLoadCases.CantileverBStrength)
                    {
                        // Cantilever strength cases add live load only on the chosen cantilever
                        // and keep factored dead load everywhere.
                        if (this.PointLoadIsInSpan(PL.Position.StartPos, SpanNo))
                        {
                            WR = (Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100) + Factors.Q_LOAD_FACTOR * PL.LiveLoad.UDL) * PL.Area * 1000;
                        }
                        else
                        {
                            WR = Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100) * PL.Area * 1000;
                        }
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.SnowServiceability)
                    {

                        // Floor concentrated loads join snow serviceability only in a specified
                        // alpine region, carrying the full unfactored WA.
                        if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd != calsavikCS_SnowLoad.calsavikEnumAlpineType.RegionNotSpecified)
                        {
                            WR = WA * 1000;
                        }
                        else
                        {
                            WR = 0;
                        }
                    }
                    else if (LoadCaseId == calsavikEnumLoadCases.SnowStrength)
                    {
                        WR = (Factors.DL_COMBINED_DOWN_FACTOR * (PL.FloorMass / 100) + Factors.Q_LOAD_FACTOR_SNOW * PL.LiveLoad.UDL) * PL.Area * 1000;
                    }

                    // Cases with no branch leave WR at the 0 set above, so the load contributes
                    // nothing to them.
                    PL.SetPointLoad = WR;


                }

            }
            catch (Exception ex)
            {
                // Failures are rethrown wrapped with this method's name. Loads processed earlier
                // in the loop keep their updated values.
                throw new calsavikCS_Exception(ex, "LoadingPoint_FloorConcentrated");
            }



        }
    }



}
