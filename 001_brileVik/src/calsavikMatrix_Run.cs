/*
 * Runs one load case through the beam stiffness solver. RunMatrix reads the case's parameters,
 * member nodes, section stiffness and k1 factors, snaps each support to its nearest node, and
 * stiffens cantilever members that have an outrigger. It then lays the distributed loads end to
 * end, gathers the factored point loads and calls SolveBeam. Finally it copies the outputs into
 * the result object and works out the largest deflection of each span and cantilever. The support
 * nodes are set before AddOutriggerStiffness and MaxDeflectionPerSpan because both read
 * Nodes.React.
 */
using System;
using System.Collections.Generic;
using solsaFen.Matrix;
using solsaFen.calsavikLoads;

namespace solsaFen
{
    public partial class calsavikMatrix
    {
        /// <summary>
        /// The load case that each RunMatrix call reads for its parameters, nodes, section
        /// stiffness, loads and k1 factors.
        /// </summary>
        private calsavikLoadCaseBase mLoadCase;
        private double mkOneUplift;

        /// <summary>
        /// k1 (duration of load) of the uplift load case, passed to the k1 lookup of the load case.
        /// </summary>
        public double kOneUplift { get => mkOneUplift; set => mkOneUplift = value; }

        /// <summary>
        /// A matrix run for the load case: its parameters, member nodes, section and loads.
        /// </summary>
        public calsavikMatrix(calsavikLoadCaseBase inLoadCase)
        {
            mLoadCase = inLoadCase;
        }

        /// <summary>
        /// Builds and solves the stiffness matrix of the load case and fills the results: DD (deflection, mm,
        /// by 1-based node), SupportM (kNm by 0-based node), SuppAV/SuppBV (end forces of each member, kN,
        /// by 0-based member), NodeReact (N at each 1-based node), Reactions (kN by support, negative for a
        /// downward load), Moment, KOne, KOneFastener and MaxDDPerSpan. Also fills React of the member nodes.
        /// </summary>
        public void RunMatrix(ref calsavikCS_MatrixLoadCaseResults Results)
        {
            try
            {
                calsavikMatrixParameters Parms = mLoadCase.Parms;
                calsavikMemberNodes Nodes = mLoadCase.SyncMemberNodes();
                calsavikCS_SpanSupportCollection SpanSupport = Parms.SpanSupportModified;

                // A null Results is created according to the run type, and only CalcIT runs get
                // the engineered result type. A Results object that is passed in is reused, and
                // its arrays are replaced.
                if (Results == null)
                {
                    if (Parms.MatrixRunType == calsavikLoadCaseBase.eMatrixRunType.CalcIT)
                    {
                        Results = new calsavikCS_MatrixEngineeredResults();
                    }
                    else
                    {
                        Results = new calsavikCS_MatrixLoadCaseResults();
                    }
                }

                // duration of load factors of the load case
                double KOne = 1;
                double LoadFactor = 1;
                double KOneFastener = 0;
                // KOne and LoadFactor start at 1 and KOneFastener at 0 before the call. A fastener
                // factor that is still 0 afterwards falls back to KOne.
                mLoadCase.GetK1andFactors(mkOneUplift, ref KOne, ref LoadFactor, ref KOneFastener);
                if (KOneFastener == 0)
                {
                    KOneFastener = KOne;
                }

                // section stiffness
                if (Parms.Product.ConcreteCompProduct != null)
                {
                    // The section routine runs before EIX and GAW are read from the load case.
                    mLoadCase.Section_Properties_TCC_notches();
                }
                else
                {
                    mLoadCase.Section_Properties();
                }
                double EIX = mLoadCase.EIX;
                // The commercial floor EIX replaces the section value only when it is positive.
                if (Parms.ForCommercialFloor && Parms.CommercialFloorEIX > 0)
                {
                    EIX = Parms.CommercialFloorEIX;
                }
                double GAW = mLoadCase.GAW;

                // members and nodes
                int MemberCount = Nodes.MemberCount;
                // The member arrays are 1-based, and index 0 holds 0. NodePos is 0-based by node,
                // so NodePos[m] is the right end of member m. For example, lengths 1000 and 2000
                // give NodePos {0, 1000, 3000}.
                double[] MemberLength = new double[MemberCount + 1];
                double[] NodePos = new double[MemberCount + 1];
                double[] EI = new double[MemberCount + 1];
                double[] GA = new double[MemberCount + 1];
                for (int m = 1; m <= MemberCount; m++)
                {
                    MemberLength[m] = Nodes.MemberLength[m];
                    NodePos[m] = NodePos[m - 1] + MemberLength[m];
                    EI[m] = EIX;
                    GA[m] = GAW;
                }

                // supports: the first at the end of cantilever A, then one after each span
                Nodes.NuReactions = SpanSupport.SupportCount;
                // React is sized SupportCount + 1 with index 0 unused, which is the 1-based layout
                // that SolveBeam expects for SupportNodes.
                Nodes.React = new int[SpanSupport.SupportCount + 1];
                double SupportPos = SpanSupport.CantileverALength;
                for (int s = 1; s <= SpanSupport.SupportCount; s++)
                {
                    Nodes.React[s] = NearestNode(NodePos, SupportPos);
                    // For example, a cantilever of 600 with spans of 3000 and 4000 puts the
                    // supports at 600, 3600 and 7600. The guard stops reading spans once s passes
                    // SpanCount.
                    if (s <= SpanSupport.SpanCount)
                    {
                        SupportPos += SpanSupport.ItemSpan(s).Pos.Length;
                    }
                }

                // an outrigger beside the cantilever adds its stiffness there
                AddOutriggerStiffness(Parms, Nodes, EI);

                // loads of the load case
                List<calsavikMatrixUDL> UDLs = new List<calsavikMatrixUDL>();
                // Each load starts where the previous one ended, counting from the left end, in
                // list order.
                double LoadStart = 0;
                if (mLoadCase.MatrixLoads != null)
                {
                    foreach (calsavikMatrixLoad Load in mLoadCase.MatrixLoads)
                    {
                        // An end value of 0 makes the load uniform at LoadValue. Both end values
                        // are scaled by LoadFactor.
                        double AtEnd = Load.LoadValueAtEnd != 0 ? Load.LoadValueAtEnd : Load.LoadValue;
                        UDLs.Add(new calsavikMatrixUDL(LoadStart, Load.LoadLength, Load.LoadValue * LoadFactor, AtEnd * LoadFactor));
                        LoadStart += Load.LoadLength;
                    }
                }
                // Zero point loads are passed on here, and SolveBeam skips them.
                List<calsavikMatrixPoint> PointLoads = CurrentPointLoads(Parms.AllLoadsMinusSupports, LoadFactor);

                SolveBeam(MemberLength, EI, GA, Nodes.React, UDLs, PointLoads,
                    out double[] DD, out double[] SupportM, out double[] SuppAV, out double[] SuppBV,
                    out double[] NodeReact, out double[] Reactions);

                Results.DD = DD;
                Results.SupportM = SupportM;
                Results.SuppAV = SuppAV;
                Results.SuppBV = SuppBV;
                Results.NodeReact = NodeReact;
                Results.Reactions = Reactions;
                // Moment is a separate copy of SupportM, so changing one array does not change the
                // other.
                Results.Moment = new double[SupportM.Length];
                Array.Copy(SupportM, Results.Moment, SupportM.Length);
                Results.KOne = KOne;
                Results.KOneFastener = KOneFastener;
                Results.MaxDDPerSpan = MaxDeflectionPerSpan(Nodes, DD, SpanSupport.SpanCount);

                if (Results is calsavikCS_MatrixEngineeredResults)
                {
                    calsavikCS_MatrixEngineeredResults Engineered = (calsavikCS_MatrixEngineeredResults)Results;
                    Engineered.MemLength = MemberLength;
                    // NodePointPos is one entry longer than NodePos and is filled from index 0.
                    Engineered.NodePointPos = new double[NodePos.Length + 1];
                    Array.Copy(NodePos, Engineered.NodePointPos, NodePos.Length);
                    Engineered.React = new int[Nodes.React.Length];
                    Array.Copy(Nodes.React, Engineered.React, Nodes.React.Length);
                    // The design length is the total member length, the position of the last node.
                    Engineered.DesignLength = NodePos[MemberCount];
                    Engineered.TCCResults = mLoadCase.TCCProperties;
                }

                for (int s = 1; s <= SpanSupport.SupportCount; s++)
                {
                    Parms.DebugResults.AddRow("     Support " + s.ToString() + " node / reaction (kN)", Nodes.React[s].ToString() + " / " + Reactions[s].ToString("###0.00"));
                }
            }
            catch (calsavikCS_Exception ex)
            {
                // Exceptions of the program's own type get this method added to their trace. Any
                // other exception is wrapped.
                throw ex.AddTrace("RunMatrix");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "RunMatrix");
            }
        }

        /// <summary>
        /// The point loads as the load case set them (SetPointLoad, N) at their positions.
        /// </summary>
        private static List<calsavikMatrixPoint> CurrentPointLoads(calsavikAllLoads Loads, double LoadFactor)
        {
            // Each point load is placed at Position.StartPos with SetPointLoad times LoadFactor,
            // in the order wall, floor concentrated, roof concentrated, generic, then the generic
            // loads of each action combination element.
            List<calsavikMatrixPoint> PointLoads = new List<calsavikMatrixPoint>();
            foreach (calsavikPointLoad_Wall pl in Loads.PointLoadWallColl)
            {
                PointLoads.Add(new calsavikMatrixPoint(pl.Position.StartPos, pl.SetPointLoad * LoadFactor));
            }
            foreach (calsavikPointLoad_FloorConcentrated pl in Loads.PointLoadFloorConcentratedColl)
            {
                PointLoads.Add(new calsavikMatrixPoint(pl.Position.StartPos, pl.SetPointLoad * LoadFactor));
            }
            foreach (calsavikPointLoad_RoofConcentrated pl in Loads.PointLoadRoofConcentratedColl)
            {
                PointLoads.Add(new calsavikMatrixPoint(pl.Position.StartPos, pl.SetPointLoad * LoadFactor));
            }
            foreach (calsavikPointLoad_Generic pl in Loads.PointLoadGenericColl)
            {
                PointLoads.Add(new calsavikMatrixPoint(pl.Position.StartPos, pl.SetPointLoad * LoadFactor));
            }
            // With no action combination, only the four load collections are used.
            if (Loads.ActionComb != null)
            {
                foreach (calsavikActionCombinationElement ace in Loads.ActionComb.ActionCombinationElements)
                {
                    foreach (calsavikPointLoad_Generic pl in ace.PointLoads)
                    {
                        PointLoads.Add(new calsavikMatrixPoint(pl.Position.StartPos, pl.SetPointLoad * LoadFactor));
                    }
                }
            }
            return PointLoads;
        }

        /// <summary>
        /// Adds the bending stiffness of an outrigger to the members of its cantilever.
        /// </summary>
        private static void AddOutriggerStiffness(calsavikMatrixParameters Parms, calsavikMemberNodes Nodes, double[] EI)
        {
            calsavikCS_SpanSupportCollection SpanSupport = Parms.SpanSupportModified;
            int MemberCount = EI.Length - 1;
            // Member m runs from node m to node m + 1. Members with m < React[1] therefore lie
            // between the left end and the first support. For example, React[1] = 3 stiffens
            // members 1 and 2.
            if (Nodes.OH1 == 1 && SpanSupport.OHA.HasOutrigger)
            {
                double OutriggerEI = OutriggerStiffness(SpanSupport.OHA.Outrigger);
                for (int m = 1; m < Nodes.React[1] && m <= MemberCount; m++)
                {
                    EI[m] += OutriggerEI;
                }
            }
            if (Nodes.OH2 == 1 && SpanSupport.OHB.HasOutrigger)
            {
                double OutriggerEI = OutriggerStiffness(SpanSupport.OHB.Outrigger);
                // Members from the last support node to the right end make up cantilever B.
                for (int m = Nodes.React[Nodes.React.Length - 1]; m <= MemberCount; m++)
                {
                    EI[m] += OutriggerEI;
                }
            }
        }

        private static double OutriggerStiffness(calsavikOutrigger Outrigger)
        {
            calsavikCS_Section Section = Outrigger.ProdSect.Section;
            // The stiffness is NumSections × E × b × d³ / 12. For example, 2 × 10000 × 35 × 90³ /
            // 12 gives 4.2525e10 N.mm².
            return Outrigger.ProdSect.NumSections * Outrigger.ProdSect.Product.E.X * Math.Pow(Section.DepthEffective, 3) * Section.BreadthEffective / 12;
        }

        /// <summary>
        /// The largest deflection (signed, by absolute value) of each span and of each cantilever.
        /// </summary>
        private static calsavikCS_MaxDDPerSpan MaxDeflectionPerSpan(calsavikMemberNodes Nodes, double[] DD, int SpanCount)
        {
            calsavikCS_MaxDDPerSpan MaxDD = new calsavikCS_MaxDDPerSpan(SpanCount);
            // Span s runs from support node React[s] to React[s + 1]. The loop stops early when
            // there are fewer than SpanCount + 1 supports.
            for (int Span = 1; Span <= SpanCount && Span + 1 <= Nodes.React.Length - 1; Span++)
            {
                MaxDD.set_SpanDD(Span, LargestBetween(DD, Nodes.React[Span], Nodes.React[Span + 1]));
            }
            if (Nodes.OH1 == 1)
            {
                MaxDD.OH1DD = LargestBetween(DD, 1, Nodes.React[1]);
            }
            if (Nodes.OH2 == 1)
            {
                // DD is sized NodeCount + 1, so DD.Length - 1 is the last node at the right end.
                MaxDD.OH2DD = LargestBetween(DD, Nodes.React[Nodes.React.Length - 1], DD.Length - 1);
            }
            return MaxDD;
        }

        private static double LargestBetween(double[] DD, int FirstNode, int LastNode)
        {
            // The result keeps the sign of the value with the largest magnitude, and on a tie the
            // earlier node wins. For example, {2, -3, 1} gives -3. When every deflection is 0 the
            // result is 0.
            double Largest = 0;
            for (int Node = FirstNode; Node <= LastNode; Node++)
            {
                if (Math.Abs(DD[Node]) > Math.Abs(Largest))
                {
                    Largest = DD[Node];
                }
            }
            return Largest;
        }
    }
}
