/*
 * Two standalone calculations for the matrix code: the J2 dead load value for a product, which
 * depends on glulam and GLTAA settings, and the offset of a circular precamber at a point along a
 * span.
 */
using System;

namespace solsaFen.Matrix
{
    internal static class calsavikMatrixStaticMethods
    {
        /// <summary>
        /// Glulam in GLTAA mode gets 1.5 only for service class 1 with breadth over 45 (exactly 45
        /// gives 2), and 2 in every other GLTAA case; any other product takes its J2.DeadLoad
        /// converted to double.
        /// </summary>
        internal static double DetermineJ2DeadLoad(calsavikMatrixParameters Parms, double Breadth)
        {
            double j2DL = 0;
            if (Parms.Product.IsGlulam() && Parms.Settings.GLTAAMode)
            {
                if (Parms.Settings.GLTAAServiceClass == 1)
                {
                    if (Breadth > 45)
                    {
                        j2DL = 1.5;     // for GLTAA is 1.5
                    }
                    else
                    {
                        j2DL = 2;    // for GLTAA is 2
                    }
                }
                else
                {
                    j2DL = 2;    // for GLTAA is 2
                }
            }
            else
            {
                j2DL = System.Convert.ToDouble(Parms.Product.J2.DeadLoad);
            }
            return j2DL;
        }
        /// <summary>
        /// Computes sqrt(R² − (L/2 − x)²) − sqrt(R² − (L/2)²), with span and Distance divided by
        /// 1000 and the result multiplied by 1000. Example: R 100, span 10000, Distance 5000 gives
        /// (100 − 99.8749) × 1000 ≈ 125.08. A radius of 0 returns 0; a radius below half the scaled
        /// span gives NaN.
        /// </summary>
        internal static double precamber_deflection_calc(double precamber_radius, double span, double Distance)
        {
            double result;
            
            //(R ^ 2 - (span / 2 - Distance) ^ 2) ^0.5 - (R ^ 2 - (span / 2) ^ 2) ^0.5

            if (precamber_radius == 0)
            {
                result = 0;
            }
            else
            {
                result = (Math.Abs(
                    Math.Pow(
                    Math.Pow(precamber_radius, 2) - Math.Pow((span / 1000.0) / 2.0 - Distance / 1000.0, 2), 0.5) -
                    Math.Pow(Math.Pow(precamber_radius, 2) - Math.Pow((span) / 1000.0 / 2.0, 2), 0.5)
                    ) * 1000.0);

            }
            return result;
        }
    }
}
