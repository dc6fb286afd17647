using System.Collections.Generic;
using solsaFen;
using Xunit;

namespace designIT.Tests
{
    // The stiffness solver of calsavikMatrix against beam theory.
    // Units as the load cases use them: mm, N/mm (= kN/m) and N in; mm, kNm and kN out (loads down positive,
    // support reactions negative for a downward load, sagging moments positive).
    public class MatrixTests
    {
        /// <summary>
        /// 1e12 N.mm2 is 1000 kNm2.
        /// </summary>
        private const double EI = 1e12;   // N.mm2

        /// <summary>
        /// All arrays are indexed from 1, with slot 0 left unused. ga = 0 gives bending only, as
        /// the tip-deflection test shows.
        /// </summary>
        private static void Solve(double[] memberLength, int[] supportNodes, List<calsavikMatrix.calsavikMatrixUDL> udls,
            List<calsavikMatrix.calsavikMatrixPoint> points, out double[] dd, out double[] moment, out double[] reactions, double ga = 0)
        {
            double[] ei = new double[memberLength.Length];
            double[] gaw = new double[memberLength.Length];
            for (int m = 1; m < memberLength.Length; m++)
            {
                ei[m] = EI;
                gaw[m] = ga;
            }
            calsavikMatrix.SolveBeam(memberLength, ei, gaw, supportNodes, udls, points,
                out dd, out moment, out _, out _, out _, out reactions);
        }

        /// <summary>
        /// count equal members of length / count in slots 1 to count; the nodes are numbered 1 to
        /// count + 1.
        /// </summary>
        private static double[] EqualMembers(int count, double length)
        {
            double[] lengths = new double[count + 1];
            for (int m = 1; m <= count; m++)
            {
                lengths[m] = length / count;
            }
            return lengths;
        }

        [Fact]
        public void ShearStiffnessAddsTheShearDeflection()
        {
            // GA = 1e6 N adds wL^2/8GA = 4 mm at mid-span
            var udl = new List<calsavikMatrix.calsavikMatrixUDL> { new calsavikMatrix.calsavikMatrixUDL(0, 4000, 2, 2) };
            // The leading 0 fills slot 0; the supports are nodes 1 and 11, at the two ends.
            Solve(EqualMembers(10, 4000), new[] { 0, 1, 11 }, udl, null, out double[] dd, out _, out _, 1e6);

            // Node 6 is mid-span at 2000 mm: 5 * 2 * 4000^4 / (384 * 1e12) = 6.6667 mm of bending
            // plus the 4 mm of shear.
            Assert.Equal(6.6667 + 4, dd[6], 3);
        }

        [Fact]
        public void PointLoadsBetweenNodesAndCantileverTipLoadsFollowStatics()
        {
            // 5 kN at 1500 mm of a 4 m span with nodes every 1000 mm: reactions P b/L and P a/L
            var point = new List<calsavikMatrix.calsavikMatrixPoint> { new calsavikMatrix.calsavikMatrixPoint(1500, 5000) };
            // 1500 mm lies between nodes 2 and 3, so the load is not applied at a node.
            Solve(EqualMembers(4, 4000), new[] { 0, 1, 5 }, null, point, out _, out _, out double[] reactions);
            Assert.Equal(-5.0 * 2500 / 4000, reactions[1], 6);
            Assert.Equal(-5.0 * 1500 / 4000, reactions[2], 6);

            // 1 kN at the tip of a 1 m cantilever beyond a 4 m span: tip deflection P a^2 (L + a) / 3EI, support moment -Pa
            var tip = new List<calsavikMatrix.calsavikMatrixPoint> { new calsavikMatrix.calsavikMatrixPoint(5000, 1000) };
            // Supports are at nodes 1 and 5 (0 and 4000 mm); node 6 is the tip at 5000 mm.
            Solve(EqualMembers(5, 5000), new[] { 0, 1, 5 }, null, tip, out double[] dd, out double[] moment, out reactions);
            // 1000 N * 1000^2 * 5000 / (3 * 1e12) = 1.6667 mm.
            Assert.Equal(1000 * 1e6 * 5000 / (3 * EI), dd[6], 6);
            Assert.Equal(-1.0, moment[4], 6);
            // Positive, so it acts the other way from a downward-load reaction: 1 kN * 1000 / 4000
            // = 0.25 kN.
            Assert.Equal(0.25, reactions[1], 6);                                // the far support is lifted
        }
    }
}
