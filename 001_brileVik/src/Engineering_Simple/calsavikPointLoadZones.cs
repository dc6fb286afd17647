/*
 * Holds the roof load components for trusses, along with truss positions and roof area, and
 * derives factored load combinations from them using the supplied factors. Each combination
 * property recomputes from the current field values on every read and scales the result by 1000.
 * ClearWorkings zeroes the load components so the object can be filled again.
 */
using System.Collections.Generic;

using solsaFen.Parameters;

namespace solsaFen.Engineering_Simple
{
  class calsavikPointLoadZones
  {
    internal double RoofArea;
    internal List<double> TrussPositions = new List<double>();
    internal double Truss_RoofLoad_G;
    internal double Truss_RoofLoad_Q;
    internal double Truss_RoofLoad_WuS;
    internal double Truss_RoofLoad_WuDOWN;
    internal double Truss_RoofLoad_WuUPLIFT;
    internal double Truss_RoofLoad_SUu;
    internal double Truss_RoofLoad_SUs;

    private calsavikCS_Factors mFactors;
    internal calsavikPointLoadZones(calsavikCS_Factors inFactors)
    {
      mFactors = inFactors;
    }

    internal double Truss_RoofLoad_135G
    {
      get
      {
        // For example, with a factor of 1.2 and G of 0.5 this returns 1.2 × 0.5 × 1000 = 600.
        return mFactors.DL_ONLY_FACTOR * Truss_RoofLoad_G * 1000;
      }
    }
    internal double Truss_RoofLoad_12G15Q
    {
      get
      {
        return (mFactors.DL_COMBINED_DOWN_FACTOR * Truss_RoofLoad_G +
                mFactors.Q_LOAD_FACTOR * Truss_RoofLoad_Q) * 1000;
      }
    }
    internal double DLandSNOW_LLU
    {
      get
      {
        return (mFactors.DL_COMBINED_DOWN_FACTOR * Truss_RoofLoad_G +
                Truss_RoofLoad_SUu +
                mFactors.Q_LOAD_FACTOR_SNOW_ROOF * Truss_RoofLoad_Q) * 1000;
      }
    }
    internal double DLandWdn
    {
      get
      {
        return (mFactors.DL_COMBINED_DOWN_FACTOR * Truss_RoofLoad_G + Truss_RoofLoad_WuDOWN) * 1000;
      }
    }

    /// <summary>
    /// Uplift is subtracted from the factored dead load, so a negative result means net uplift. The
    /// setter discards any assigned value.
    /// </summary>
    internal double DLandWup
    {
      get
      {
        return (mFactors.DL_WIND_UPLIFT_FACTOR * Truss_RoofLoad_G - Truss_RoofLoad_WuUPLIFT) * 1000;
      }
      set
      { }
    }

    /// <summary>
    /// Zeroes all seven load components but keeps RoofArea, TrussPositions and the factors.
    /// </summary>
    internal void ClearWorkings()
    {
      Truss_RoofLoad_G = 0;
      Truss_RoofLoad_Q = 0;
      Truss_RoofLoad_WuS = 0;
      Truss_RoofLoad_WuDOWN = 0;
      Truss_RoofLoad_WuUPLIFT = 0;
      Truss_RoofLoad_SUu = 0;
      Truss_RoofLoad_SUs = 0;
    }
  }
}
