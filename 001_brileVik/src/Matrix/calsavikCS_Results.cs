/*
 * Defines the result holders for the matrix calculation. Per-load-case arrays for deflection (DD),
 * support moment, the shears SuppAV and SuppBV, and reactions live in a load-case result class; an
 * engineered subclass adds node positions and reaction node indices and scans these arrays for
 * extremes over the whole member, the cantilevers or the internal spans. A collated scenario
 * result keeps the lowest rigidity and strength ratios over all load cases and reports a pass only
 * if each is at least 1. Smaller holders cover maximum deflection per span, uplift inputs and
 * point-load results. Most arrays keep index 0 unused and count from 1, which the Count methods
 * and the list getters rely on.
 */
using System;
using System.Collections.Generic;
using solsaFen.Members;
using solsaFen.Results;

namespace solsaFen.Matrix
{
    /// <summary>
    /// Stores the largest deflection for each span, with separate values for the two overhangs.
    /// </summary>
    public class calsavikCS_MaxDDPerSpan
    {
        private double mOH1DD;
        private double mOH2DD;
        private double[] m_SpanDD;

        public double OH2DD
        {
            get { return mOH2DD; }
            set { mOH2DD = value; }
        }

        public double OH1DD
        {
            get { return mOH1DD; }
            set { mOH1DD = value; }
        }

        /// <summary>
        /// The array has SpanCount + 1 slots, so spans are indexed 1 to SpanCount and slot 0 is
        /// left over. Example: 3 spans give 4 slots.
        /// </summary>
        public calsavikCS_MaxDDPerSpan(int SpanCount)
        {
            m_SpanDD = new double[SpanCount + 1];
        }

        public double get_SpanDD(int Index)
        {
            return m_SpanDD[Index];
        }

        /// <summary>
        /// Returns the array length including slot 0, which is one more than the span count.
        /// </summary>
        public int SpanDD_Count()
        {
            return m_SpanDD.Length;
        }

        public void set_SpanDD(int Index, double Value)
        {
            m_SpanDD[Index] = Value;
        }
    }

    /// <summary>
    /// Collects uplift input: support numbers, point loads, loading values and load lengths, each
    /// in a growable array whose slot 0 is created in the constructor.
    /// </summary>
    public class calsavikCS_Uplift
    {
        public calsavikEnumLoadCases LoadCase;
        public calsavikEnumTestOptions TestOptions;
        public double kOne;
        private int[] m_SupportNos;
        private double[] m_PointLoads;
        private double[] m_LoadingArray;
        private double[] m_LoadLengths;

        /// <summary>
        /// Grows the array by exactly one slot and writes the value into the new last slot, so the
        /// first added value lands at index 1.
        /// </summary>
        public void AddSupportNo(int Value)
        {
            Array.Resize(ref m_SupportNos, m_SupportNos.Length - 1 + 1 + 1);
            m_SupportNos[m_SupportNos.Length - 1] = Value;
        }

        public int get_SupportNos(int Index)
        {
            return m_SupportNos[Index];
        }

        /// <summary>
        /// Subtracts the unused slot 0, so a new instance reports 0 and after two AddSupportNo
        /// calls it reports 2.
        /// </summary>
        public int SupportNosCount
        {
            get { return m_SupportNos.Length - 1; }
        }

        public void AddPointLoad(double Value)
        {
            Array.Resize(ref m_PointLoads, m_PointLoads.Length - 1 + 1 + 1);
            m_PointLoads[m_PointLoads.Length - 1] = Value;
        }

        public double get_PointLoads(int Index)
        {
            return m_PointLoads[Index];
        }

        public int PointLoadCount
        {
            get { return m_PointLoads.Length - 1; }
        }

        public double get_LoadLengths(int Index)
        {
            return m_LoadLengths[Index];
        }

        /// <summary>
        /// The array is resized to exactly Index + 1, so values must be set in rising index order;
        /// setting a lower index cuts off every entry above it.
        /// </summary>
        public void set_LoadLengths(int Index, double Value)
        {
            Array.Resize(ref m_LoadLengths, Index + 1);
            m_LoadLengths[Index] = Value;
        }

        public int LoadLengthCount
        {
            get { return m_LoadLengths.Length - 1; }
        }

        public double get_LoadingArray(int Index)
        {
            return m_LoadingArray[Index];
        }

        /// <summary>
        /// Same resize rule as set_LoadLengths: writing index 2 after index 5 shrinks the array to
        /// three slots.
        /// </summary>
        public void set_LoadingArray(int Index, double Value)
        {
            Array.Resize(ref m_LoadingArray, Index + 1);
            m_LoadingArray[Index] = Value;
        }

        /// <summary>
        /// Each array starts with one slot so the Count properties return 0 and the Add methods
        /// have an array to grow.
        /// </summary>
        public calsavikCS_Uplift()
        {
            this.m_SupportNos = new int[1];
            this.m_PointLoads = new double[1];
            this.m_LoadingArray = new double[1];
            this.m_LoadLengths = new double[1];
        }
    }

    public class calsavikCS_PointLoadResults
    {
        public double Position;
        public double SupportM;
        public double kOne;
    }

    /// <summary>
    /// Gathers the results of a whole scenario across its load cases, keeping the lowest span and
    /// overhang ratios for rigidity and strength, the lowest shear and the point-load results.
    /// </summary>
    public class calsavikCS_MatrixCollatedScenarioResults : calsavikCS_Results
    {
        public double LowestRigidityRatio { get; set; }
        public double LowestStrengthRatio { get; set; }
        public double LowestOH1RigRatio { get; set; }
        public double LowestOH1StrengthRatio { get; set; }
        public double LowestOH2RigRatio { get; set; }
        public double LowestOH2StrengthRatio { get; set; }
        public List<calsavikCS_PointLoadResults> PointLoadResults { get; set; }
        public double MinShear { get; set; }
        public double Spacing { get; set; }

        public calsavikCS_MatrixCollatedScenarioResults()
        {
            JsonId = "calsavikCS_MatrixCollatedScenarioResults";
        }

        /// <summary>
        /// Both constructors read country, region, product and section, and support count from
        /// their source and pass them to the shared initialiser below.
        /// </summary>
        public calsavikCS_MatrixCollatedScenarioResults(calsavikCS_MemberCalculator Member)
        {
            DochhCS_MatrixCollatedScenarioResults(Member.Country, Member.Region, Member.ProductAndSection(),  Member.ScenarioDesign.SpanSupportList.SupportCount);
        }

        public calsavikCS_MatrixCollatedScenarioResults(calsavikMatrixParameters mp)
        {
            DochhCS_MatrixCollatedScenarioResults(mp.Country, mp.Region, mp.ProductAndSection, mp.SpanSupportModified.SupportCount);
        }
        
        /// <summary>
        /// Every Lowest* ratio and MinShear starts at LARGE_NUMBER, so a later minimum taken
        /// against them replaces the start value with the first real result. The reaction holder is
        /// sized from the support count, and the load-case collections and point-load list start
        /// empty.
        /// </summary>
        private void DochhCS_MatrixCollatedScenarioResults(calsavikEnumCountry inCountry, calsavikCS_Region inRegion, calsavikCS_ProductAndSection inProdSect, int SupportCount)
        {
            JsonId = "calsavikCS_MatrixCollatedScenarioResults";
            this.Country = inCountry;
            this.Region = inRegion;
            this.ProductAndSection = inProdSect;
            this.LowestRigidityRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.LowestStrengthRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.LowestOH1RigRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.LowestOH1StrengthRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.LowestOH2RigRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.LowestOH2StrengthRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.MinShear = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.Reactions = new calsavikCS_LoadCaseReactions(SupportCount);
            this.LoadCaseCollection = new calsavikColl_LoadCases();
            this.OverhangLoadCaseCollection = new calsavikColl_LoadCases();
            this.OverhangBLoadCaseCollection = new calsavikColl_LoadCases();
            this.PointLoadResults = new List<calsavikCS_PointLoadResults>();
        }
       
        /// <summary>
        /// The scenario passes only when all six lowest ratios are at least 1; a ratio that was
        /// never lowered keeps LARGE_NUMBER and so passes its check. Example: LowestStrengthRatio
        /// 0.97 fails even if every rigidity ratio is 2.
        /// </summary>
        public bool Passed()
        {
            if (this.LowestOH1RigRatio < 1d)
            {
                return false;
            }

            if (this.LowestOH2RigRatio < 1d)
            {
                return false;
            }

            if (this.LowestRigidityRatio < 1d)
            {
                return false;
            }

            if (this.LowestOH1StrengthRatio < 1d)
            {
                return false;
            }

            if (this.LowestOH2StrengthRatio < 1d)
            {
                return false;
            }

            if (this.LowestStrengthRatio < 1d)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Formats the lowest strength ratio to one decimal place, for example 1.234 becomes "1.2"
        /// and 12.35 becomes "12.4".
        /// </summary>
        public override string CapacityRatioPretty()
        {
            return this.LowestStrengthRatio.ToString("####0.0");
        }


        /// <summary>
        /// MemberwiseClone copies every field shallowly, and the lines after it replace the product
        /// and section, the three load-case collections, the reactions and the note lists with new
        /// copies. Other reference fields, such as PointLoadResults, stay shared with the source.
        /// </summary>
        public calsavikCS_MatrixCollatedScenarioResults Clone() 
        {        
            var NewResults = new calsavikCS_MatrixCollatedScenarioResults();
            NewResults = (calsavikCS_MatrixCollatedScenarioResults)this.MemberwiseClone();
            NewResults.ProductAndSection = this.ProductAndSection.Clone();
            NewResults.LoadCaseCollection = new calsavikColl_LoadCases(this.LoadCaseCollection);
            NewResults.OverhangLoadCaseCollection = new calsavikColl_LoadCases(this.OverhangLoadCaseCollection);
            NewResults.OverhangBLoadCaseCollection = new calsavikColl_LoadCases(this.OverhangBLoadCaseCollection);
            NewResults.Reactions = new calsavikCS_LoadCaseReactions(this.Reactions);
              
            NewResults.RawNotes = new List<string>();
            NewResults.RawNotes.AddRange(this.RawNotes);
            NewResults.Notes = new List<calsavikCS_InstallationNote>();
            foreach (calsavikCS_InstallationNote Note in this.Notes)
            {
                NewResults.Notes.Add(Note.Clone());
            }

            return NewResults;
        }
    }

    /// <summary>
    /// Adds geometry to a load case result: member lengths, node positions, and React, which holds
    /// the node index of each support in slots 1 and up. The scan methods use React[1] and the last
    /// React entry as the first and last supports, so nodes before or after them form the
    /// overhangs.
    /// </summary>
    public class calsavikCS_MatrixEngineeredResults : calsavikCS_MatrixLoadCaseResults
    {
        public Double[] MemLength { get; set; }
        public Double[] NodePointPos { get; set; }
        public int[] React { get; set; }
        public calsavikCS_MatrixTCCResults TCCResults { get; set; }
        public Double DesignLength { get; set; }

        /// <summary>
        /// Subtracts the unused slot 0 from the length.
        /// </summary>
        public int MemLengthCount()
        {
            return (MemLength.Length - 1);
        }

        /// <summary>
        /// Returns the largest signed deflection, starting from 0, so if every value is negative
        /// the result is 0. The scan includes slot 0.
        /// </summary>
        public Double MaxDD()
        {
            Int32 Index = 0;
            Double Result = 0d;
            Index = 0;

            while (Index <= DD.Length - 1)
            {
                if (DD[Index] > Result)
                {
                    Result = DD[Index];
                }

                Index++;
            }

            return Result;
        }

        /// <summary>
        /// Looks only at nodes before the first support or after the last support, that is the
        /// overhangs, and returns the signed deflection with the largest absolute value. Nodes that
        /// are supports are excluded.
        /// </summary>
        public Double MaxOHDD()
        {
            Int32 Index = 0;
            Double Result = 0d;
            Int32 ReactBF1 = 0;
            Int32 ReactBF2 = 0;

            ReactBF1 = React[1];
            ReactBF2 = React[React.Length - 1];

            //Find the maximum deflection in the molecule
            Index = 0;

            while (Index <= DD.Length - 1)
            {
                // The | evaluates both sides, but with plain comparisons the result is the same as
                // ||.
                if (Index < ReactBF1 | Index > ReactBF2)
                {
                    if (Math.Abs(DD[Index]) > Math.Abs(Result))
                    {
                        Result = DD[Index];
                    }
                }

                Index++;
            }

            return Result;
        }

        /// <summary>
        /// Scans nodes from the first support to the last support inclusive and returns the signed
        /// deflection with the largest absolute value.
        /// </summary>
        public Double MaxDDBackSpans()
        {
            Int32 Index = 0;
            Double Result = 0d;
            Int32 ReactBF1 = 0;
            Int32 ReactBF2 = 0;

            ReactBF1 = React[1];
            ReactBF2 = React[React.Length - 1];

            //Find the maximum deflection in the molecule
            Index = ReactBF1;

            while (Index <= ReactBF2)
            {
                if (Math.Abs(DD[Index]) > Math.Abs(Result))
                {
                    Result = DD[Index];
                }

                Index++;
            }

            return Result;
        }

        /// <summary>
        /// Returns the largest positive support moment, or 0 if none is positive.
        /// </summary>
        public Double MaximumPositiveSupportM()
        {
            Double Result = 0d;

            foreach (Double Moment in this.SupportM)
            {
                if (Moment > 0d)
                {
                    if (Moment > Result)
                    {
                        Result = Moment;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Starts at LARGE_NUMBER and keeps the smallest value, so it returns the most negative
        /// moment if there is one, otherwise the smallest positive one; an empty array returns
        /// LARGE_NUMBER.
        /// </summary>
        public Double MaximumNegativeSupportM()
        {
            Double Result = calsavikCS_GlobalConstants.LARGE_NUMBER;

            foreach (Double Moment in this.SupportM)
            {
                if (Moment < Result)
                {
                    Result = Moment;
                }
            }

            return Result;
        }

        public Double MaximumPositiveDD()
        {
            Double Result = 0d;

            foreach (Double DefValue in this.DD)
            {
                if (DefValue > 0d)
                {
                    if (DefValue > Result)
                    {
                        Result = DefValue;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Same method as for moments: the smallest deflection overall, including slot 0, or
        /// LARGE_NUMBER if the array is empty.
        /// </summary>
        public Double MaximumNegativeDD()
        {
            Double Result = calsavikCS_GlobalConstants.LARGE_NUMBER;

            foreach (Double DefValue in this.DD)
            {
                if (DefValue < Result)
                {
                    Result = DefValue;
                }
            }

            return Result;
        }

        /// <summary>
        /// Returns the largest absolute shear over both the SuppAV and SuppBV arrays; the result is
        /// never negative.
        /// </summary>
        public Double MaxAbsShear()
        {
            Double Result = 0d;
            Int32 Index = 0;

            for (Index = 0; Index <= SuppAV.Length - 1; Index++)
            {
                if (Math.Abs(this.SuppAV[Index]) > Result)
                {
                    Result = Math.Abs(this.SuppAV[Index]);
                }
            }

            for (Index = 0; Index <= SuppBV.Length - 1; Index++)
            {
                if (Math.Abs(this.SuppBV[Index]) > Result)
                {
                    Result = Math.Abs(this.SuppBV[Index]);
                }
            }

            return Result;
        }

        /// <summary>
        /// Returns the maximum defelection of the left hand cantilever. It  can be positive
        /// negative or zero. If no cantilever a 0 is returned
        /// </summary>
        /// <returns></returns>
        public Double MaximumCantileverDeflectionA()
        {
            Double Result = 0d;

            // A cantilever is assumed only when the first support sits beyond node 1; the scan
            // then covers nodes 1 through that support.
            if (React[1] > 1)
            {
                for (int Index = 1; Index <= React[1]; Index++)
                {
                    Double Def = this.DD[Index];

                    if (Math.Abs(Def) > Math.Abs(Result))
                    {
                        Result = Def;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Returns the maximum defelection of the right hand cantilever. It  can be positive
        /// negative or zero. If no cantilever a 0 is returned
        /// </summary>
        /// <returns></returns>
        public Double MaximumCantileverDeflectionB()
        {
            Double Result = 0d;

            // A right cantilever exists only when the last support comes before the last
            // deflection slot; the scan then runs from that support to the end.
            if (React[React.Length - 1] < DD.Length - 1)
            {
                for (int Index = React[React.Length - 1]; Index <= DD.Length - 1; Index++)
                {
                    Double Def = this.DD[Index];

                    if (Math.Abs(Def) > Math.Abs(Result))
                    {
                        Result = Def;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Covers the nodes from the first to the last support inclusive, so overhang nodes are
        /// left out.
        /// </summary>
        public Double MaximumDeflectionInSpan()
        {
            Double Result = 0d;

            for (Int32 Index = React[1]; Index <= React[React.Length - 1]; Index++)
            {
                Double Def = this.DD[Index];

                if (Math.Abs(Def) > Math.Abs(Result))
                {
                    Result = Def;
                }
            }

            return Result;
        }

        /// <summary>
        /// Returns, for each span between two supports, the span length
        /// divided by the largest deflection in that span.
        /// </summary>
        /// <returns></returns>
        public Double[] SpanOnForInternalSpan()
        {
            // Sizes the array to React.Length - 2, one entry for each pair of adjacent supports.
            // Example: React = {0, 1, 5, 9} gives two spans, nodes 1 to 5 and 5 to 9.
            Double[] Result = new Double[React.Length - 2 - 1 + 1];

            for (int Loop = 1; Loop <= React.Length - 2; Loop++)
            {
                Double MaxDef = 0d;
                Double SpanLength = 0d;

                for (Int32 Index = React[Loop]; Index <= React[(Loop + 1)]; Index++)
                {
                    Double Def = this.DD[Index];

                    if (Math.Abs(Def) > Math.Abs(MaxDef))
                    {
                        MaxDef = Def;
                    }
                }

                // Node positions are read at React - 1, so NodePointPos is indexed one lower than
                // DD. The ratio is rounded to a whole number by Convert.ToInt32. Example: span
                // 3000 and largest deflection 12 give 250.
                SpanLength = (this.NodePointPos[React[(Loop + 1)] - 1] - this.NodePointPos[React[Loop] - 1]);
                // A span with no deflection gets positive infinity in place of a division by zero.
                Result[Loop - 1] = MaxDef == 0d ? Double.PositiveInfinity : Convert.ToInt32(Math.Abs(SpanLength / MaxDef));
            }

            return Result;
        }

        /// <summary>
        /// Each array starts with a single slot, so the Count methods report 0 before results are
        /// assigned.
        /// </summary>
        public calsavikCS_MatrixEngineeredResults()
        {
            this.DD = new Double[1];
            this.SupportM = new Double[1];
            this.SuppAV = new Double[1];
            this.SuppBV = new Double[1];
            this.Reactions = new Double[1];
            this.MemLength = new Double[1];
            this.NodePointPos = new Double[1];
        }

        public Double get_NodePoints(int Index)
        {
            return NodePointPos[Index];
        }


        /// <summary>
        /// Returns the largest positive and the most negative support moment separately; each
        /// output stays 0 if no value has that sign.
        /// </summary>
        public void MaxMoment(ref Double MaxPos, ref Double MaxNeg)
        {
            Int32 Index = 0;
            MaxPos = 0d;
            MaxNeg = 0d;

            for (Index = 0; Index <= SupportM.Length - 1; Index++)
            {
                if (SupportM[Index] > 0d)
                {
                    if (SupportM[Index] > MaxPos)
                    {
                        MaxPos = SupportM[Index];
                    }
                }
                else if (SupportM[Index] < 0d)
                {
                    if (SupportM[Index] < MaxNeg)
                    {
                        MaxNeg = (Double)SupportM[Index];
                    }
                }
            }
        }

        public void MaxSuppAV(ref Double MaxPos, ref Double MaxNeg)
        {
            int Index = 0;
            MaxPos = 0d;
            MaxNeg = 0d;

            for (Index = 0; Index <= SuppAV.Length - 1; Index++)
            {
                if (SuppAV[Index] > 0d)
                {
                    if (SuppAV[Index] > MaxPos)
                    {
                        MaxPos = SuppAV[Index];
                    }
                }
                else if (SuppAV[Index] < 0d)
                {
                    if (SuppAV[Index] < MaxNeg)
                    {
                        MaxNeg = SuppAV[Index];
                    }
                }
            }
        }

        /// <summary>
        /// Returns the support moment at the first node whose position is at or beyond Position. It
        /// searches indices 0 to SupportMCount() - 1 and returns 0 if no node reaches Position.
        /// </summary>
        public Double MomentAtNodePos(Int32 Position)
        {
            for (Int32 Index = 0; Index <= this.SupportMCount() - 1; Index++)
            {
                if (this.get_NodePoints(Index) >= Position)
                {
                    return this.SupportM[Index];
                }
            }

            return 0d;
        }

        /// <summary>
        /// Returns the largest positive shear found in either SuppAV or SuppBV, or 0 if none is
        /// positive.
        /// </summary>
        public Double MaximumPositiveSuppAV_BV()
        {
            Double Result = 0d;

            foreach (Double Shear in this.SuppAV)
            {
                if (Shear > 0d)
                {
                    if (Shear > Result)
                    {
                        Result = Shear;
                    }
                }
            }

            foreach (Double Shear in this.SuppBV)
            {
                if (Shear > 0d)
                {
                    if (Shear > Result)
                    {
                        Result = Shear;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Keeps the smallest shear over both arrays, starting from LARGE_NUMBER.
        /// </summary>
        public Double MaximumNegativeSuppAV_BV()
        {
            Double Result = calsavikCS_GlobalConstants.LARGE_NUMBER;

            foreach (Double Shear in this.SuppAV)
            {
                if (Shear < Result)
                {
                    Result = Shear;
                }
            }

            foreach (Double Shear in this.SuppBV)
            {
                if (Shear < Result)
                {
                    Result = Shear;
                }
            }

            return Result;
        }

        /// <summary>
        /// The quarter points come from the second-to-last node position. Example: 4000 gives Q1 =
        /// 1000 and Q2 = 3000. Nodes within 0.5 of either point count, and the signed SuppAV with
        /// the largest absolute value among them is returned, or 0 if no node is that close.
        /// </summary>
        public Double MaximumShearAtQuarterPoints()
        {
            Int32 NP1 = 0;
            Double Q1 = 0d;
            Double Q2 = 0d;
            Double MAxLength = 0d;
            Double Result = 0d;

            MAxLength = this.NodePointPos[this.NodePointPos.Length - 1 - 1];

            Q1 = MAxLength / 4d;
            Q2 = MAxLength / 4d * 3d;
            Result = 0d;

            // The foreach value is not read; NP1 counts the nodes so the same index can be used in
            // NodePointPos and SuppAV.
            foreach (Double Position in this.NodePointPos)
            {
                if (Math.Abs(this.NodePointPos[NP1] - Q1) <= 0.5 | Math.Abs(this.NodePointPos[NP1] - Q2) <= 0.5)
                {
                    if (Math.Abs(this.SuppAV[NP1]) > Math.Abs(Result))
                    {
                        Result = this.SuppAV[NP1];
                    }
                }

                NP1++;
            }

            return Result;
        }
    }
    
    /// <summary>
    /// Holds the raw results of one load case: deflection, support moment, shear and reaction
    /// arrays, plus the ratios and limits derived from them. The span and overhang rigidity and
    /// strength ratios start at LARGE_NUMBER, so a later minimum is taken from actual values.
    /// </summary>
    public class calsavikCS_MatrixLoadCaseResults : calsavikCS_Results
    {
        public Double[] NodeReact { get; set; }
        public Double[] DD { get; set; }
        public Double[] SupportM { get; set; }
        public Double[] SuppAV { get; set; }
        public Double[] SuppBV { get; set; }
        public Double[] Reactions { get; set; }
        public Double[] Moment { get; set; }
        public Double KOne { get; set; }
        public Double KOneFastener { get; set; }
        public calsavikCS_MaxDDPerSpan MaxDDPerSpan { get; set; }
        public List<calsavikCS_PointLoadResults> PointLoadResults { get; set; }
        public List<calsavikCS_Uplift> UpliftList { get; set; }
        public List<Double> DeflDiff { get; set; }
        public Double RigidityRatio { get; set; }
        public Double LoadCaseLimitOnAvgDeflection { get; set; }
        public Double LoadCaseEstimatedAvgDeflection { get; set; }
        public Double OHARigRatio { get; set; }
        public Double OHBRigRatio { get; set; }
        public Double LoadCaseLimitOnAvgDeflection_OH1 { get; set; }
        public Double LoadCaseLimitOnAvgDeflection_OH2 { get; set; }
        public Double LoadCaseEstimatedAvgDeflection_OH1 { get; set; }
        public Double LoadCaseEstimatedAvgDeflection_OH2 { get; set; }
        public calsavikCS_LoadCaseReactions LoadCaseReactions { get; set; }
        public Double MinShearReinforcementA { get; set; }
        public Double MinShearReinforcementB { get; set; }
        public Double MinShear { get; set; }
        public List<calsavikCS_MomentLay> SectionLay { get; set; }
        public Double ShearOh1 { get; set; }
        public Double OHAStrengthRatio { get; set; }
        public Double OHBStrengthRatio { get; set; }
        public Double DesignStrengthRatio { get; set; }
        public Double J2GLTAAFactor { get; set; }
        
        public calsavikCS_MatrixLoadCaseResults()
        {
            this.PointLoadResults = new List<calsavikCS_PointLoadResults>();
            this.UpliftList = new List<calsavikCS_Uplift>();
            this.DeflDiff = new List<double>();

            this.RigidityRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.OHARigRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.OHBRigRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.OHAStrengthRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.OHBStrengthRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
            this.DesignStrengthRatio = calsavikCS_GlobalConstants.LARGE_NUMBER;
        }


        /// <summary>
        /// Returns the number of DD in this instance.
        /// </summary>
        /// <returns></returns>
        public Int32 DDCount()
        {
            // Subtracts the unused slot 0; the other Count methods follow the same rule.
            return (DD.Length - 1);
        }

        public Int32 SupportMCount()
        {
            return (SupportM.Length - 1);
        }

        public Int32 SuppAVCount()
        {
            return (SuppAV.Length - 1);
        }

        public Int32 SuppBVCount()
        {
            return (SuppBV.Length - 1);
        }

        /// <summary>
        /// Returns a list of this instance as a list of Doubles
        /// </summary>
        /// <returns></returns>
        public List<Double> GetDDList()
        {
            // Copies from index 1 on, skipping the unused slot 0, so the list has DDCount() items.
            List<Double> Result = new List<Double>();

            for (Int32 Index = 1; Index <= DD.Length - 1; Index++)
            {
                Result.Add(this.DD[Index]);
            }

            return Result;
        }

        /// <summary>
        /// Returns a list of this instance as a list of Doubles
        /// </summary>
        /// <returns></returns>
        public List<Double> GetSupportMList()
        {
            List<Double> Result = new List<Double>();

            for (Int32 Index = 1; Index <= SupportM.Length - 1; Index++)
            {
                Result.Add(SupportM[Index]);
            }

            return Result;
        }

        /// <summary>
        /// Returns a list of this instance as a list of Doubles
        /// </summary>
        /// <returns></returns>
        public List<Double> GetSuppAVList()
        {
            List<Double> Result = new List<Double>();

            for (Int32 Index = 1; Index <= SuppAV.Length - 1; Index++)
            {
                Result.Add(SuppAV[Index]);
            }

            return Result;
        }

        /// <summary>
        /// Returns a list of this instance as a list of Doubles
        /// </summary>
        /// <returns></returns>
        public List<Double> GetSuppBVList()
        {
            List<Double> Result = new List<Double>();

            for (Int32 Index = 1; Index <= SuppBV.Length - 1; Index++)
            {
                Result.Add(SuppBV[Index]);
            }

            return Result;
        }

        /// <summary>
        /// Writes straight into the Moment array, which must already be large enough for Index.
        /// </summary>
        public void SetMomentElement(int Index, double value)
        {
            this.Moment[Index] = value;
        }
    }
}
