using System;
using System.Collections.Generic;

namespace solsaFen
{
    /// <summary>
    /// Direct-stiffness analysis of a continuous beam on vertical supports.
    /// Units: lengths in mm, distributed loads in kN/m (= N/mm), point loads in N, EI in N.mm2, GA in N.
    /// Loads and deflections are positive downward. Results: deflections in mm, moments in kNm
    /// (sagging positive), member end forces in kN.
    /// </summary>
    public partial class calsavikMatrix
    {
        /// <summary>
        /// A distributed load from StartPos over Length, varying linearly from ValueAtStart to ValueAtEnd (N/mm).
        /// </summary>
        internal struct calsavikMatrixUDL
        {
            internal double StartPos;
            internal double Length;
            internal double ValueAtStart;
            internal double ValueAtEnd;

            internal calsavikMatrixUDL(double inStartPos, double inLength, double inValueAtStart, double inValueAtEnd)
            {
                StartPos = inStartPos;
                Length = inLength;
                ValueAtStart = inValueAtStart;
                ValueAtEnd = inValueAtEnd;
            }

            internal double ValueAt(double x)
            {
                if (Length <= 0)
                {
                    return ValueAtStart;
                }
                // This is linear in the absolute position. For StartPos 0, Length 2000, values 2 →
                // 6 and x = 500, it gives 2 + 4 · 0.25 = 3 N/mm. A zero length returns the start
                // value.
                return ValueAtStart + (ValueAtEnd - ValueAtStart) * (x - StartPos) / Length;
            }
        }

        /// <summary>
        /// A concentrated load (N) at Position (mm from the left end).
        /// </summary>
        internal struct calsavikMatrixPoint
        {
            internal double Position;
            internal double Load;

            internal calsavikMatrixPoint(double inPosition, double inLoad)
            {
                Position = inPosition;
                Load = inLoad;
            }
        }

        // tolerance (mm) for a point load or support to sit on a node
        private const double NODE_TOLERANCE = 0.01;

        // Gauss points and weights on [0,1] (3 points: exact for the cubic shape functions times a linear load)
        private static readonly double[] mGaussPoint = { 0.5 - Math.Sqrt(0.15), 0.5, 0.5 + Math.Sqrt(0.15) };
        /// <summary>
        /// The weights sum to 1 on [0,1].
        /// </summary>
        private static readonly double[] mGaussWeight = { 5.0 / 18.0, 8.0 / 18.0, 5.0 / 18.0 };

        /// <summary>
        /// Solves the beam. Members are numbered 1..n (MemberLength[0] unused), nodes 1..n+1.
        /// EI and GA are per member (index 1..n); a GA of 0 ignores shear deformation.
        /// SupportNodes holds the 1-based node number of each support (index 1..supports).
        /// Outputs follow calsavikCS_MatrixLoadCaseResults: DD and NodeReact by 1-based node, SupportM by
        /// 0-based node, SuppAV/SuppBV by 0-based member, Reactions by support (1-based).
        /// </summary>
        internal static void SolveBeam(double[] MemberLength, double[] EI, double[] GA, int[] SupportNodes,
            List<calsavikMatrixUDL> UDLs, List<calsavikMatrixPoint> PointLoads,
            out double[] DD, out double[] SupportM, out double[] SuppAV, out double[] SuppBV,
            out double[] NodeReact, out double[] Reactions)
        {
            // Index 0 is unused, so the member count is one less than the array length.
            int MemberCount = MemberLength.Length - 1;
            int NodeCount = MemberCount + 1;
            int DofCount = 2 * NodeCount;

            if (MemberCount < 1)
            {
                throw new calsavikCS_Exception("The member has no elements", "SolveBeam");
            }

            // node positions (0-based)
            double[] NodePos = new double[NodeCount];
            for (int m = 1; m <= MemberCount; m++)
            {
                // NodePos[0] stays 0, so every position is measured from the left end.
                NodePos[m] = NodePos[m - 1] + MemberLength[m];
            }

            // banded stiffness (half band width 3) and load vector; dof 2(i-1) = deflection, 2(i-1)+1 = rotation of node i
            const int BAND = 4;
            double[,] K = new double[DofCount, BAND];
            double[] F = new double[DofCount];
            double[][] FixedEnd = new double[MemberCount + 1][];
            double[][] ElementK = new double[MemberCount + 1][];
            NodeReact = new double[NodeCount + 1];

            for (int m = 1; m <= MemberCount; m++)
            {
                ElementK[m] = ElementStiffness(MemberLength[m], EI[m], GA[m]);
                FixedEnd[m] = new double[4];
                int d0 = 2 * (m - 1);
                for (int r = 0; r < 4; r++)
                {
                    for (int c = r; c < 4; c++)
                    {
                        // Only the upper triangle is stored, with K[i, j] holding global entry (i,
                        // i + j). Adjacent members share two dofs, so their entries add at those
                        // nodes.
                        K[d0 + r, c - r] += ElementK[m][r * 4 + c];
                    }
                }
            }

            // distributed loads: consistent nodal loads of each member by Gauss integration on each piece
            if (UDLs != null)
            {
                foreach (calsavikMatrixUDL udl in UDLs)
                {
                    // Zero-length or all-zero loads add nothing and are skipped.
                    if (udl.Length <= 0 || (udl.ValueAtStart == 0 && udl.ValueAtEnd == 0))
                    {
                        continue;
                    }
                    double LoadEnd = udl.StartPos + udl.Length;
                    for (int m = 1; m <= MemberCount; m++)
                    {
                        double a = Math.Max(udl.StartPos, NodePos[m - 1]);
                        double b = Math.Min(LoadEnd, NodePos[m]);
                        // A load that only touches a member at a node has no piece on that member.
                        if (b - a <= 1e-9)
                        {
                            continue;
                        }
                        for (int g = 0; g < 3; g++)
                        {
                            double x = a + (b - a) * mGaussPoint[g];
                            // The (b - a) factor scales the [0,1] weights to the piece. The
                            // weights sum to 1, so a uniform 3 N/mm over a 2000 mm piece gives a
                            // total of 6000 N.
                            double q = udl.ValueAt(x) * (b - a) * mGaussWeight[g];
                            double[] N = ShapeFunctions(x - NodePos[m - 1], MemberLength[m], EI[m], GA[m]);
                            for (int r = 0; r < 4; r++)
                            {
                                FixedEnd[m][r] += N[r] * q;
                            }
                        }
                    }
                }
            }

            // point loads: on a node they are nodal loads, inside a member they give consistent nodal loads
            if (PointLoads != null)
            {
                foreach (calsavikMatrixPoint pl in PointLoads)
                {
                    if (pl.Load == 0)
                    {
                        continue;
                    }
                    int Node = FindNode(NodePos, pl.Position);
                    // A load on a node goes straight into F and is recorded in NodeReact for the
                    // reaction balance.
                    if (Node > 0)
                    {
                        F[2 * (Node - 1)] += pl.Load;
                        NodeReact[Node] += pl.Load;
                        continue;
                    }
                    for (int m = 1; m <= MemberCount; m++)
                    {
                        if (pl.Position > NodePos[m - 1] && pl.Position < NodePos[m])
                        {
                            double[] N = ShapeFunctions(pl.Position - NodePos[m - 1], MemberLength[m], EI[m], GA[m]);
                            for (int r = 0; r < 4; r++)
                            {
                                FixedEnd[m][r] += N[r] * pl.Load;
                            }
                            break;
                        }
                    }
                }
            }

            for (int m = 1; m <= MemberCount; m++)
            {
                int d0 = 2 * (m - 1);
                for (int r = 0; r < 4; r++)
                {
                    F[d0 + r] += FixedEnd[m][r];
                }
            }

            // supports restrain the vertical deflection
            bool[] Restrained = new bool[DofCount];
            // Index 0 of SupportNodes is unused.
            for (int s = 1; s <= SupportNodes.Length - 1; s++)
            {
                Restrained[2 * (SupportNodes[s] - 1)] = true;
            }
            for (int d = 0; d < DofCount; d++)
            {
                if (!Restrained[d])
                {
                    continue;
                }
                // The restrained dof's row and column are cleared, the diagonal is set to 1 and
                // the load to 0, which forces U[d] = 0. This also keeps the matrix symmetric
                // positive definite for the Cholesky solve. No load correction is needed because
                // the prescribed deflection is zero.
                for (int c = 1; c < BAND; c++)
                {
                    if (d + c < DofCount)
                    {
                        K[d, c] = 0;
                    }
                    if (d - c >= 0)
                    {
                        // This entry is column d of row d - c in band storage.
                        K[d - c, c] = 0;
                    }
                }
                K[d, 0] = 1;
                F[d] = 0;
            }

            double[] U = SolveBanded(K, F, BAND);

            // results
            DD = new double[NodeCount + 1];
            SupportM = new double[NodeCount + 1];
            SuppAV = new double[MemberCount + 1];
            SuppBV = new double[MemberCount + 1];
            for (int n = 1; n <= NodeCount; n++)
            {
                DD[n] = U[2 * (n - 1)];
            }
            for (int m = 1; m <= MemberCount; m++)
            {
                int d0 = 2 * (m - 1);
                double[] EndForce = new double[4];
                for (int r = 0; r < 4; r++)
                {
                    // The end force is K·u minus the consistent loads, so it is the force the
                    // nodes put on the member and it includes the member's own loading.
                    double Sum = -FixedEnd[m][r];
                    for (int c = 0; c < 4; c++)
                    {
                        Sum += ElementK[m][r * 4 + c] * U[d0 + c];
                    }
                    EndForce[r] = Sum;
                }
                // forces the nodes put on the member (downward positive), in kN; moments as sagging kNm
                SuppAV[m - 1] = EndForce[0] / 1000.0;
                SuppBV[m - 1] = EndForce[2] / 1000.0;
                // Dividing by 1e3 turns N into kN, and dividing by 1e6 turns N.mm into kNm. The
                // start moment of member m is stored at 0-based node m - 1.
                SupportM[m - 1] = EndForce[1] / 1000000.0;
                if (m == MemberCount)
                {
                    // The last node has no following member to supply a start moment, so it uses
                    // this member's end moment. The sign is flipped to keep the sagging-positive
                    // convention.
                    SupportM[m] = -EndForce[3] / 1000000.0;
                }
            }

            Reactions = new double[SupportNodes.Length];
            for (int s = 1; s <= SupportNodes.Length - 1; s++)
            {
                int Node = SupportNodes[s];
                double Left = Node >= 2 ? SuppBV[Node - 2] : 0;
                double Right = Node <= MemberCount ? SuppAV[Node - 1] : 0;
                // A load applied exactly at a node never enters any member's end forces. It is
                // held in NodeReact (N) and taken off here, so the reaction balances that load as
                // well.
                Reactions[s] = Left + Right - NodeReact[Node] / 1000.0;
            }
        }

        /// <summary>
        /// Returns the 1-based node at Position, or 0 when no node is within tolerance.
        /// </summary>
        internal static int FindNode(double[] NodePos, double Position)
        {
            // The first node within tolerance wins, in left-to-right order.
            for (int n = 0; n < NodePos.Length; n++)
            {
                if (Math.Abs(NodePos[n] - Position) <= NODE_TOLERANCE)
                {
                    return n + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the 1-based node nearest to Position.
        /// </summary>
        internal static int NearestNode(double[] NodePos, double Position)
        {
            int Nearest = 0;
            for (int n = 1; n < NodePos.Length; n++)
            {
                // The strict < keeps the lower node when two nodes are equally near.
                if (Math.Abs(NodePos[n] - Position) < Math.Abs(NodePos[Nearest] - Position))
                {
                    Nearest = n;
                }
            }
            return Nearest + 1;
        }

        /// <summary>
        /// Bending stiffness of a beam element with shear deformation (Timoshenko, phi = 12EI/(GA L^2)),
        /// row-major 4x4 on (v1, theta1, v2, theta2).
        /// </summary>
        private static double[] ElementStiffness(double L, double EI, double GA)
        {
            // A GA of 0 gives Phi = 0, which is plain Euler-Bernoulli bending. For EI = 2e13, GA =
            // 1e9 and L = 6000, Phi = 2.4e14 / 3.6e16 ≈ 0.0067.
            double Phi = GA > 0 ? 12.0 * EI / (GA * L * L) : 0;
            double f = EI / (Math.Pow(L, 3) * (1 + Phi));
            double k11 = 12 * f;
            double k12 = 6 * L * f;
            double k22 = (4 + Phi) * L * L * f;
            double k24 = (2 - Phi) * L * L * f;
            return new double[]
            {
                 k11,  k12, -k11,  k12,
                 k12,  k22, -k12,  k24,
                -k11, -k12,  k11, -k12,
                 k12,  k24, -k12,  k22
            };
        }

        /// <summary>
        /// Interpolation functions of the element at x (v1, theta1, v2, theta2), consistent with ElementStiffness.
        /// </summary>
        private static double[] ShapeFunctions(double x, double L, double EI, double GA)
        {
            // Phi must match ElementStiffness so the consistent loads agree with the stiffness.
            double Phi = GA > 0 ? 12.0 * EI / (GA * L * L) : 0;
            double xi = x / L;
            double c = 1.0 / (1 + Phi);
            double xi2 = xi * xi;
            double xi3 = xi2 * xi;
            return new double[]
            {
                c * (1 - 3 * xi2 + 2 * xi3 + Phi * (1 - xi)),
                c * L * (xi - 2 * xi2 + xi3 + Phi / 2 * (xi - xi2)),
                c * (3 * xi2 - 2 * xi3 + Phi * xi),
                c * L * (-xi2 + xi3 - Phi / 2 * (xi - xi2))
            };
        }

        /// <summary>
        /// Cholesky solution of a symmetric positive definite banded system (upper band stored by row).
        /// </summary>
        private static double[] SolveBanded(double[,] K, double[] F, int Band)
        {
            int n = F.Length;
            double[,] Lw = new double[n, Band];
            for (int i = 0; i < n; i++)
            {
                for (int j = i; j < Math.Min(n, i + Band); j++)
                {
                    double Sum = K[i, j - i];
                    // Only rows within the band of both i and j can contribute. Rows further back
                    // hold zeros.
                    for (int k = Math.Max(0, j - Band + 1); k < i; k++)
                    {
                        if (i - k < Band)
                        {
                            Sum -= Lw[k, i - k] * Lw[k, j - k];
                        }
                    }
                    if (j == i)
                    {
                        // A non-positive pivot means K is singular, for example a beam with fewer
                        // than two supports, which is still free to rotate as a rigid body.
                        if (Sum <= 0)
                        {
                            throw new calsavikCS_Exception("The member is not stable on its supports", "SolveBanded");
                        }
                        Lw[i, 0] = Math.Sqrt(Sum);
                    }
                    else
                    {
                        Lw[i, j - i] = Sum / Lw[i, 0];
                    }
                }
            }
            double[] Y = new double[n];
            for (int i = 0; i < n; i++)
            {
                double Sum = F[i];
                for (int k = Math.Max(0, i - Band + 1); k < i; k++)
                {
                    Sum -= Lw[k, i - k] * Y[k];
                }
                // This is forward substitution with the transpose of the stored factor.
                Y[i] = Sum / Lw[i, 0];
            }
            double[] X = new double[n];
            for (int i = n - 1; i >= 0; i--)
            {
                double Sum = Y[i];
                for (int k = i + 1; k < Math.Min(n, i + Band); k++)
                {
                    Sum -= Lw[i, k - i] * X[k];
                }
                // This is back substitution with the stored upper factor.
                X[i] = Sum / Lw[i, 0];
            }
            return X;
        }
    }
}
