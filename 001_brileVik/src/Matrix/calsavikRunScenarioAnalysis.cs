/*
 * Runs matrix structural analyses for joists, bearers, rafters, roof beams, fascias and joist
 * holes by building a sequence of load-case objects against one shared parameter object. Each
 * entry point stores the parameters in mMatrixParameters, sets the run type, calls Finalise, picks
 * a limit object and writes it back onto the parameters. It then builds load cases whose
 * constructors produce the results read straight afterwards, and appends each case to
 * mLoadCaseList. When a case reports uplift, RerunForUplift clones the parameters, rebuilds the
 * spans through CreateModifiedJoist with the uplifting supports turned into point loads, and
 * appends an extra uplift case. The joist, bearer, rafter, tie-down, roof beam and fascia runs
 * finish with CollateResults, which reduces the list to a summary, while HoleMatrix reports
 * failing hole numbers through a ref array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using solsaFen.calsavikLoads;
using solsaFen.Matrix.Matrix_Load_Case_Classes;
using solsaFen.Results;
using static solsaFen.Matrix.Matrix_Load_Case_Classes.calsavikLoadCase_LiveLoadHole;
using solsaFen.Parameters;
using solsaFen.Matrix.Matrix_Related_Classes;
namespace solsaFen.Matrix
{
    /// <summary>
    /// One instance holds the parameters, limit and load-case list of its most recent run, and each
    /// public run replaces that state, so LoadCases and CollatedMatrixResults describe whichever
    /// run wrote them last. The overload of RunPointLoadCases that does not collate appends to the
    /// existing list. It therefore needs an earlier run to have created the list and set
    /// mMatrixParameters.
    /// </summary>
    public class calsavikRunScenarioAnalysis
    {
        /// <summary>
        /// Raised by RerunForUplift when a rerun would leave no span and the run is allowed to
        /// continue; the handler receives the tie-down message text.
        /// </summary>
        public delegate void MessageEvent(calsavikRunScenarioAnalysis sender, ScreenMesageEventArgs e);
        public event MessageEvent ScreenMessageEvent;
        /// <summary>
        /// Stays null until a run that calls CollateResults finishes. HoleMatrix, the
        /// deflection-difference methods and PointLoadDynamicForOpenings do not assign it, so after
        /// those it still holds the previous summary.
        /// </summary>
        private calsavikCS_MatrixCollatedScenarioResults mColatedMatrixResults = null;
        public calsavikCS_MatrixCollatedScenarioResults CollatedMatrixResults
        {
            get { return mColatedMatrixResults; }
        }
        /// <summary>
        /// Returns the list object itself, not a copy; most runs replace it with a new list at
        /// their start.
        /// </summary>
        public List<calsavikLoadCaseBase> LoadCases
        {
            get { return mLoadCaseList; }
        }
        public delegate void MsgHandler(object sender, string TheMessage);
        public event MsgHandler RaiseMessage;
        /// <summary>
        /// Shared by every load case in a run. The entry points write run type, limits, NumRatio,
        /// EIEQ, G45Left/Right and DeadLoadOnlySupportM onto it between cases, so a case
        /// constructed later is built from the values left by the earlier steps.
        /// </summary>
        private calsavikMatrixParameters mMatrixParameters;
        private calsavikLimit mLimit;
        /// <summary>
        /// Holds every case that CollateResults reduces; uplift reruns are appended here too, right
        /// after the case that triggered them.
        /// </summary>
        private List<calsavikLoadCaseBase> mLoadCaseList = null;

        /// <summary>
        /// Runs only the dynamic point-load cases to obtain the values written back through EIEQ,
        /// EIEQ_OH1 and EIEQ_OH2, using the joist run type and Floor limit. mLoadCaseList is reset
        /// to an empty list and nothing is added, and no collation happens. EIEQ_OH1 and EIEQ_OH2
        /// are written only when a cantilever exists and otherwise keep the caller's values. Any
        /// exception, including calsavikCS_Exception, is wrapped in a new calsavikCS_Exception.
        /// </summary>
        public bool PointLoadDynamicForOpenings(calsavikMatrixParameters matrixparms, ref Double[] EIEQ, ref Double EIEQ_OH1, ref Double EIEQ_OH2, ref string Message)
        {
            try
            {
                designITLists.VARIOUSLISTS.GetFactors(matrixparms.Country);
                mMatrixParameters = matrixparms;
                mMatrixParameters.MatrixRunType = calsavikLoadCaseBase.eMatrixRunType.Joist;
                mMatrixParameters.Finalise();
                mLimit = calsavikLimitCollection.GetLimitObject(matrixparms, calsavikLimitCollection.calsavikEnum_LimitName.Floor, matrixparms.Product);
                mMatrixParameters.Limits = mLimit;
                mLoadCaseList = new List<calsavikLoadCaseBase>();
                // A NumRatio of zero counts as unset and becomes 25; any other value is kept.
                // matrixparms is the same object as mMatrixParameters, so every case sees the
                // change.
                if (matrixparms.NumRatio == 0)
                {
                    matrixparms.NumRatio = 25;
                }
                calsavikLoadCase_DynamicPointLoad DynamicPointLoadCase;
                // The constructed case is not stored; only the array it writes back through ref
                // EIEQ is taken from it.
                DynamicPointLoadCase = new calsavikLoadCase_DynamicPointLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection, ref EIEQ, false);

                // Either cantilever longer than zero triggers the overhang overload, which writes
                // EIEQ_OH1 and EIEQ_OH2 through ref. Here the threshold is greater than 0, not the
                // 45 used by the design runs.
                if (matrixparms.SpanSupport.CantileverALength > 0 | matrixparms.SpanSupport.CantileverBLength > 0)
                {
                    new calsavikLoadCase_DynamicPointLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection, ref EIEQ_OH1, ref EIEQ_OH2);
                }
                return true;
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "FloorJoist");
            }
        }

        /// <summary>
        /// Full floor-joist design run. After setup and a debug header listing section, spans,
        /// cantilevers, outriggers and VCapJoint, it builds cases in a fixed order: dynamic point
        /// load, overhang point-load deflection and strength, distributed dead and roof cases when
        /// there are no point loads, snow, live-load deflection, per-span live and Strength1 cases,
        /// Strength2, cantilever checks, and then the point-load cases. It ends by collating.
        /// Returns true on success; failures surface as calsavikCS_Exception traced with
        /// "FloorJoist".
        /// </summary>
        public bool FloorJoist(calsavikMatrixParameters matrixparms)
        {
            try
            {
                designITLists.VARIOUSLISTS.GetFactors(matrixparms.Country);
                string SectionStr = "";
                bool ThereIsWindLoad = false;
                mMatrixParameters = matrixparms;
                mMatrixParameters.MatrixRunType = calsavikLoadCaseBase.eMatrixRunType.Joist;
                mMatrixParameters.Finalise();

                // The commercial calling system selects the FloorCommercial limit set; every other
                // calling system uses Floor.
                if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                {
                    mLimit = calsavikLimitCollection.GetLimitObject(matrixparms, calsavikLimitCollection.calsavikEnum_LimitName.FloorCommercial, matrixparms.Product);
                }
                else
                {
                    mLimit = calsavikLimitCollection.GetLimitObject(matrixparms, calsavikLimitCollection.calsavikEnum_LimitName.Floor, matrixparms.Product);
                }
                mMatrixParameters.Limits = mLimit;
                mLoadCaseList = new List<calsavikLoadCaseBase>();

                matrixparms.DebugResults.AddRow("J O I S T  M A T R I X  A N A L Y S I S", "", true);
                matrixparms.DebugResults.AddRow("", "");
                if (matrixparms.ProductAndSection.NumSections > 1)
                {
                    SectionStr = matrixparms.Section.ToString() + "/";
                }
                matrixparms.DebugResults.AddRow("Section", SectionStr + matrixparms.Section.ToString() + " " + matrixparms.Product.ToString());
                matrixparms.DebugResults.AddRow("Cantilever A", matrixparms.SpanSupportModified.CantileverALength.ToString());
                if (matrixparms.SpanSupportModified.OHA.HasOutrigger) { matrixparms.DebugResults.AddRow("   OutRigger", matrixparms.SpanSupportModified.OHA.Outrigger.ProdSect.ToStringPretty()); }
                for (int span = 1; span <= matrixparms.SpanSupportModified.SpanCount; span++)
                {
                    matrixparms.DebugResults.AddRow("Span/bearing " + span.ToString(), matrixparms.SpanSupportModified.ItemSpan(span).ToString());
                }
                matrixparms.DebugResults.AddRow("Cantilever B", matrixparms.SpanSupportModified.CantileverBLength.ToString());
                if (matrixparms.SpanSupportModified.OHB.HasOutrigger) { matrixparms.DebugResults.AddRow("   OutRigger", matrixparms.SpanSupportModified.OHB.Outrigger.ProdSect.ToStringPretty()); }
                matrixparms.DebugResults.AddRow("Spacing", matrixparms.Spacing.ToString());
                matrixparms.DebugResults.AddRow("Wind class", matrixparms.WindClass.ToString());
                if (matrixparms.Product.CrossSection == calsavikEnumCrossSection.iJoist)
                {
                    matrixparms.DebugResults.AddRow("VCapJoint", ((calsavikCS_IbeamSection)matrixparms.Section).VCapJoint.ToString());
                }
                matrixparms.DebugResults.AddRow("-", "");

                // Zero NumRatio becomes 25 before any case is built, so every case below sees a
                // nonzero value.
                if (matrixparms.NumRatio == 0)
                {
                    matrixparms.NumRatio = 25;
                }

                // Wind is detected only from the RLW distributed loads. The first entry with a
                // value above zero sets the flag and stops the scan; zero or negative values leave
                // it false, which skips the four roof and wind cases further down.
                foreach (calsavikRLWLoadUDL rlwudl in matrixparms.AllLoadsMinusSupports.RLWLoadUDLColl)
                {
                    if (rlwudl.Value > 0d)
                    {
                        ThereIsWindLoad = true;
                        break;
                    }
                }

                calsavikLoadCase_DynamicPointLoad lcDynPtLd;
                calsavikLoadCase_LiveLoadDeflection lcLiveLoadDefln;
                calsavikLoadCase_Strength2 lcStrength2;

                // Run once, before the first case, so every joist case below is built from
                // parameters it has already updated.
                mMatrixParameters.CalculateRoofStuff(calsavikLoadCaseBase.eMatrixRunType.Joist);
                matrixparms.DebugResults.AddRow("Dynamic point load", "", true);
                lcDynPtLd = new calsavikLoadCase_DynamicPointLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection, false);
                mLoadCaseList.Add(lcDynPtLd);
                lcDynPtLd = null;
                if (mMatrixParameters.ForCommercialFloor) //during designITComm you need to run both LCs, but the LLDef tester only tests "input u_ent" reactions
                {
                    matrixparms.DebugResults.AddRow("Dynamic point load - commercial", "", true);
                    // dummyEIEQ starts empty and is sized by the case through ref; the copy below
                    // then places those values on mMatrixParameters.EIEQ for the cases that
                    // follow.
                    double[] dummyEIEQ = new double[0];
                    lcDynPtLd = new calsavikLoadCase_DynamicPointLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection, ref dummyEIEQ, false);
                    // The copy starts at index 1, so element 0 of the new EIEQ array stays 0
                    // whatever the case wrote there; a one-element result gives an array with
                    // nothing copied.
                    mMatrixParameters.EIEQ = new double[dummyEIEQ.Length];
                    for (int i = 1; i <= dummyEIEQ.Length - 1; i++)
                    {
                        mMatrixParameters.EIEQ[i] = dummyEIEQ[i];
                    }
                    mLoadCaseList.Add(lcDynPtLd);
                    lcDynPtLd = null;
                }

                // 45 is the minimum cantilever length for the overhang cases. A cantilever of 44
                // or less gets none of the overhang or cantilever checks in this method.
                if (matrixparms.SpanSupportModified.CantileverALength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Overhang A point load deflection", "", true);
                    var lcPtLdOHDefln = new calsavikLoadCase_PointLoadOHDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection, true);
                    // The A-side G45 is stored on the shared parameters before the strength and
                    // later cases are constructed.
                    matrixparms.G45Left = lcPtLdOHDefln.G45;
                    mLoadCaseList.Add(lcPtLdOHDefln);
                    lcPtLdOHDefln = null;
                }

                if (matrixparms.SpanSupportModified.CantileverBLength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Overhang B point load deflection", "", true);
                    // Passing false to the same constructor gives the B-side case, and its G45
                    // goes to G45Right.
                    var lcPtLdOHDefln = new calsavikLoadCase_PointLoadOHDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection, false);
                    matrixparms.G45Right = lcPtLdOHDefln.G45;
                    mLoadCaseList.Add(lcPtLdOHDefln);
                    lcPtLdOHDefln = null;
                }

                if (matrixparms.SpanSupportModified.CantileverALength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Overhang A point load strength", "", true);
                    // The two booleans pick the side: (true, false) for cantilever A and (false,
                    // true) for cantilever B, matching the debug rows.
                    var lcPtLdOHStrength = new calsavikLoadCase_PointLoadOverhangStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, true, false);
                    mLoadCaseList.Add(lcPtLdOHStrength);
                    lcPtLdOHStrength = null;
                }

                if (matrixparms.SpanSupportModified.CantileverBLength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Overhang B point load strength", "", true);
                    var lcPtLdOHStrength = new calsavikLoadCase_PointLoadOverhangStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, false, true);
                    mLoadCaseList.Add(lcPtLdOHStrength);
                    lcPtLdOHStrength = null;
                }

                // The distributed dead-load and roof cases run only when AllLoadsMinusSupports
                // holds no wall, floor-concentrated or roof-concentrated point loads. When there
                // are such loads, RunPointLoadCases at the end handles them instead, and that test
                // reads AllLoads.
                if (matrixparms.AllLoadsMinusSupports.PointLoadWallColl.Count == 0 && matrixparms.AllLoadsMinusSupports.PointLoadFloorConcentratedColl.Count == 0 &&
                    matrixparms.AllLoadsMinusSupports.PointLoadRoofConcentratedColl.Count == 0)
                {
                    matrixparms.DebugResults.AddRow("Dead load deflection", "", true);
                    calsavikLoadCase_DLDeflection lcDLDefln;
                    lcDLDefln = new calsavikLoadCase_DLDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                    mLoadCaseList.Add(lcDLDefln);
                    // A non-empty uplift list makes RerunForUplift append extra uplift cases after
                    // this one; the original case stays in the list as well.
                    if (lcDLDefln.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcDLDefln.MatrixResults.UpliftList, lcDLDefln);
                    }
                    lcDLDefln = null;

                    matrixparms.DebugResults.AddRow("Dead load strength", "", true);
                    calsavikLoadCase_DeadLoadStrength lcDeadLoadStrength;
                    lcDeadLoadStrength = new calsavikLoadCase_DeadLoadStrength(matrixparms, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcDeadLoadStrength);
                    if (lcDeadLoadStrength.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcDeadLoadStrength.MatrixResults.UpliftList, lcDeadLoadStrength);
                    }
                    lcDeadLoadStrength = null;

                    // Roof live load and the three roof combinations (dead plus live, dead plus
                    // wind up, dead plus wind down) run only when a positive RLW distributed load
                    // was found. None of them is checked for uplift.
                    if (ThereIsWindLoad)
                    {
                        matrixparms.DebugResults.AddRow("Roof Live Load", "", true);
                        var lcLiveLoadRoof = new calsavikLoadCase_RoofLiveLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                        mLoadCaseList.Add(lcLiveLoadRoof);
                        lcLiveLoadRoof = null;

                        matrixparms.DebugResults.AddRow("Dead load and Live load strength - Roof - DL_combined_factor * G + q_load_factor * Q", "", true);
                        var lcLoadCaseStrength = new calsavikLoadCase_DeadLiveLoadRoofStrength(matrixparms, calsavikEnumTestOptions.DoingStrength);
                        mLoadCaseList.Add(lcLoadCaseStrength);
                        lcLoadCaseStrength = null;

                        matrixparms.DebugResults.AddRow("Point Load -   Dead load & wind load roof- DL_UPLIFT_factor * G + Wu", "", true);
                        var lcLoadCaseDeadWind = new calsavikLoadCase_DeadWindLoadUp(matrixparms, calsavikEnumTestOptions.DoingStrength);
                        mLoadCaseList.Add(lcLoadCaseDeadWind);
                        lcLoadCaseDeadWind = null;

                        matrixparms.DebugResults.AddRow("Point Load -   Dead load & wind load roof+ DL_combined_down * G + Wu", "", true);
                        var lcLoadCaseDeadWind2 = new calsavikLoadCase_DeadWindLoadDown(matrixparms, calsavikEnumTestOptions.DoingStrength);
                        mLoadCaseList.Add(lcLoadCaseDeadWind2);
                        lcLoadCaseDeadWind2 = null;
                    }
                }

                // Snow cases need both a positive snow strength and a positive qRoofArea. The
                // single & evaluates both sides, so qRoofArea is read even when snow strength is
                // zero.
                if (matrixparms.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength > 0 & matrixparms.qRoofArea > 0)
                {
                    matrixparms.DebugResults.AddRow("Snow Load servicability", "", true);
                    var lcLoadCaseSnowServ = new calsavikLoadCase_SnowServiceability(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                    mLoadCaseList.Add(lcLoadCaseSnowServ);
                    if (lcLoadCaseSnowServ.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcLoadCaseSnowServ.MatrixResults.UpliftList, lcLoadCaseSnowServ);
                    }
                    lcLoadCaseSnowServ = null;

                    matrixparms.DebugResults.AddRow("Snow Load strength", "", true);
                    var lcLoadCaseSnowStrength = new calsavikLoadCase_SnowStrength(matrixparms, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcLoadCaseSnowStrength);
                    if (lcLoadCaseSnowStrength.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcLoadCaseSnowStrength.MatrixResults.UpliftList, lcLoadCaseSnowStrength);
                    }
                    lcLoadCaseSnowStrength = null;
                }



                // Live-load deflection runs for every floor joist, whatever its point loads or
                // cantilevers.
                matrixparms.DebugResults.AddRow("Live Load deflection", "", true);
                lcLiveLoadDefln = new calsavikLoadCase_LiveLoadDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                mLoadCaseList.Add(lcLiveLoadDefln);
                if (lcLiveLoadDefln.MatrixResults.UpliftList.Count > 0)
                {
                    RerunForUplift(lcLiveLoadDefln.MatrixResults.UpliftList, lcLiveLoadDefln);
                }
                lcLiveLoadDefln = null;

                // Adds one LiveLoadMaxEndSpans case per span; Strength1MaxSpans then adds the
                // Strength1 cases chosen from the span layout by CountMaxSpans.
                LiveLoadMaxSpans();

                Strength1MaxSpans();

                // Strength2 runs unconditionally after the Strength1 set and is checked for uplift
                // like the cases before it.
                matrixparms.DebugResults.AddRow("Strength2", "", true);
                lcStrength2 = new calsavikLoadCase_Strength2(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcStrength2);
                if (lcStrength2.MatrixResults.UpliftList.Count > 0)
                {
                    RerunForUplift(lcStrength2.MatrixResults.UpliftList, lcStrength2);
                }
                lcStrength2 = null;

                // Cantilever live-load checks use the same 45 threshold, and the booleans again
                // mark side A or B.
                if (matrixparms.SpanSupportModified.CantileverALength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Live Load check - OH1", "", true);
                    var lcLiveLoadCant = new calsavikLoadCase_CantileverLiveLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection, true, false);
                    mLoadCaseList.Add(lcLiveLoadCant);
                    if (lcLiveLoadCant.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcLiveLoadCant.MatrixResults.UpliftList, lcLiveLoadCant);
                    }
                    lcLiveLoadCant = null;
                }

                if (matrixparms.SpanSupportModified.CantileverBLength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Live Load check - OH2", "", true);
                    var lcLiveLoadCant = new calsavikLoadCase_CantileverLiveLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection, false, true);
                    mLoadCaseList.Add(lcLiveLoadCant);
                    if (lcLiveLoadCant.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcLiveLoadCant.MatrixResults.UpliftList, lcLiveLoadCant);
                    }
                    lcLiveLoadCant = null;
                }

                // Cantilever strength checks follow the live-load ones for each qualifying side,
                // each with its own uplift reruns.
                if (matrixparms.SpanSupportModified.CantileverALength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Strength check - OH1", "", true);
                    var lcStrength2Cant = new calsavikLoadCase_CantileverStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, true, false);
                    mLoadCaseList.Add(lcStrength2Cant);
                    if (lcStrength2Cant.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcStrength2Cant.MatrixResults.UpliftList, lcStrength2Cant);
                    }
                    lcStrength2Cant = null;
                }


                if (matrixparms.SpanSupportModified.CantileverBLength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Strength check - OH2", "", true);
                    var lcStrength2Cant = new calsavikLoadCase_CantileverStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, false, true);
                    mLoadCaseList.Add(lcStrength2Cant);
                    if (lcStrength2Cant.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcStrength2Cant.MatrixResults.UpliftList, lcStrength2Cant);
                    }
                    lcStrength2Cant = null;
                }


                // Point-load cases are appended to this same list because DoCollateResults is
                // false, so the collation below reduces them together with the distributed cases.
                // MaxDD receives the per-span result from the point-load dead deflection case.
                if (matrixparms.AllLoads.PointLoadWallColl.Count > 0 || matrixparms.AllLoads.PointLoadFloorConcentratedColl.Count > 0 ||
                    matrixparms.AllLoads.PointLoadRoofConcentratedColl.Count > 0)
                {
                    calsavikCS_MaxDDPerSpan MaxDD = null;
                    RunPointLoadCases(false, ref MaxDD, true, "");
                }

                // now go through each load case and collate the results
                mColatedMatrixResults = CollateResults();
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                // Exceptions already of type calsavikCS_Exception get "FloorJoist" added to their
                // trace and are rethrown; any other type is wrapped in a new calsavikCS_Exception.
                throw e.AddTrace("FloorJoist");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "FloorJoist");
            }
        }

        /// <summary>
        /// Bearer or lintel design run. Setup happens before the try, and DeflectionType chooses
        /// the limit set: Beam uses BearerCommercial or Bearer by calling system, Lintel uses
        /// Lintel, and any other value throws. The case sequence then follows FloorJoist without
        /// the dynamic point-load cases or the outrigger and VCapJoint rows, then runs the
        /// point-load cases and collates.
        /// </summary>
        public bool Bearer(calsavikMatrixParameters matrixparms, calsavikEnumUseAs DeflectionType)
        {
            string SectionStr = "";
            bool ThereIsWindLoad = false;
            mMatrixParameters = matrixparms;
            mMatrixParameters.MatrixRunType = calsavikLoadCaseBase.eMatrixRunType.Bearer;
            mMatrixParameters.Finalise();
            mLoadCaseList = new List<calsavikLoadCaseBase>();

            // Limit selection depends on both the deflection type and, for beams, the calling
            // system.
            if (DeflectionType == calsavikEnumUseAs.Beam)
            {
                if (designITLists.CallingSystem == calsavikEnumSystem.designITCommercial)
                {
                    mLimit = calsavikLimitCollection.GetLimitObject(matrixparms, calsavikLimitCollection.calsavikEnum_LimitName.BearerCommercial, matrixparms.Product);
                }
                else
                {
                    mLimit = calsavikLimitCollection.GetLimitObject(matrixparms, calsavikLimitCollection.calsavikEnum_LimitName.Bearer, matrixparms.Product);
                }
            }
            else if (DeflectionType == calsavikEnumUseAs.Lintel)
            {
                mLimit = calsavikLimitCollection.GetLimitObject(matrixparms, calsavikLimitCollection.calsavikEnum_LimitName.Lintel, matrixparms.Product);
            }
            else
            {
                // Thrown outside the try, so this exception reaches the caller without a "Bearer"
                // trace entry; by then mLoadCaseList is already a new empty list.
                throw new calsavikCS_Exception("Invalid deflection type for Matrix process 'Bearer'", "Bearer");
            }
            mMatrixParameters.Limits = mLimit;
            // Called with the Bearer run type before any case is built, so all cases below use
            // parameters updated for a bearer.
            mMatrixParameters.CalculateRoofStuff(calsavikLoadCaseBase.eMatrixRunType.Bearer);
            try
            {
                matrixparms.DebugResults.AddRow("B E A R E R    M A T R I X  A N A L Y S I S", "", true);
                matrixparms.DebugResults.AddRow("", "");
                // The debug output gets date and time rows, day/month/year and 24-hour, in bearer
                // and roof beam runs.
                matrixparms.DebugResults.AddRow("Date:", System.DateTime.Now.ToString("dd/MM/yyyy"));
                matrixparms.DebugResults.AddRow("Time:", System.DateTime.Now.ToString("HH:mm"));
                matrixparms.DebugResults.AddRow("", "");
                if (matrixparms.ProductAndSection.NumSections > 1)
                {
                    SectionStr = matrixparms.Section.ToString() + "/";
                }
                matrixparms.DebugResults.AddRow("Section", SectionStr + matrixparms.Section.ToString() + " " + matrixparms.Product.ToString());
                matrixparms.DebugResults.AddRow("Cantilever A", matrixparms.SpanSupportModified.CantileverALength.ToString());
                for (int span = 1; span <= matrixparms.SpanSupportModified.SpanCount; span++)
                {
                    matrixparms.DebugResults.AddRow("Span/bearing " + span.ToString(), matrixparms.SpanSupportModified.ItemSpan(span).ToString());
                }
                matrixparms.DebugResults.AddRow("Cantilever B", matrixparms.SpanSupportModified.CantileverBLength.ToString());
                matrixparms.DebugResults.AddRow("Spacing", matrixparms.Spacing.ToString());
                matrixparms.DebugResults.AddRow("Wind class", matrixparms.WindClass.ToString());
                matrixparms.DebugResults.AddRow("-", "");

                if (matrixparms.NumRatio == 0)
                {
                    matrixparms.NumRatio = 25;
                }

                foreach (calsavikRLWLoadUDL rlwudl in matrixparms.AllLoadsMinusSupports.RLWLoadUDLColl)
                {
                    if (rlwudl.Value > 0d)
                    {
                        ThereIsWindLoad = true;
                        break;
                    }
                }

                // Overhang cases use the same 45 threshold and side flags as FloorJoist, and
                // G45Left and G45Right are written the same way.
                if (matrixparms.SpanSupportModified.CantileverALength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Overhang A point load deflection", "", true);
                    var lcPtLdOHDefln = new calsavikLoadCase_PointLoadOHDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection, true);
                    matrixparms.G45Left = lcPtLdOHDefln.G45;
                    mLoadCaseList.Add(lcPtLdOHDefln);
                }

                if (matrixparms.SpanSupportModified.CantileverBLength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Overhang B point load deflection", "", true);
                    var lcPtLdOHDefln = new calsavikLoadCase_PointLoadOHDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection, false);
                    matrixparms.G45Right = lcPtLdOHDefln.G45;
                    mLoadCaseList.Add(lcPtLdOHDefln);
                }

                if (matrixparms.SpanSupportModified.CantileverALength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Overhang A point load strength", "", true);
                    var lcPtLdOHStrength = new calsavikLoadCase_PointLoadOverhangStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, true, false);
                    mLoadCaseList.Add(lcPtLdOHStrength);
                }

                if (matrixparms.SpanSupportModified.CantileverBLength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Overhang B point load strength", "", true);
                    var lcPtLdOHStrength = new calsavikLoadCase_PointLoadOverhangStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, false, true);
                    mLoadCaseList.Add(lcPtLdOHStrength);
                }

                // Same rule as the joist run: the distributed dead and roof cases run only when
                // the minus-supports load set has no point loads of the three kinds.
                if (matrixparms.AllLoadsMinusSupports.PointLoadWallColl.Count == 0 && matrixparms.AllLoadsMinusSupports.PointLoadFloorConcentratedColl.Count == 0 &&
                    matrixparms.AllLoadsMinusSupports.PointLoadRoofConcentratedColl.Count == 0)
                {
                    matrixparms.DebugResults.AddRow("Dead load deflection", "", true);
                    calsavikLoadCase_DLDeflection lcDLDefln;
                    lcDLDefln = new calsavikLoadCase_DLDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                    mLoadCaseList.Add(lcDLDefln);
                    if (lcDLDefln.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcDLDefln.MatrixResults.UpliftList, lcDLDefln);
                    }
                    matrixparms.DebugResults.AddRow("Dead load strength", "", true);
                    calsavikLoadCase_DeadLoadStrength lcDeadLoadStrength;
                    lcDeadLoadStrength = new calsavikLoadCase_DeadLoadStrength(matrixparms, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcDeadLoadStrength);
                    if (lcDeadLoadStrength.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcDeadLoadStrength.MatrixResults.UpliftList, lcDeadLoadStrength);
                    }
                    // The roof cases again depend on a positive RLW distributed load, and none is
                    // checked for uplift.
                    if (ThereIsWindLoad)
                    {
                        matrixparms.DebugResults.AddRow("Roof Live Load", "", true);
                        var lcLiveLoadRoof = new calsavikLoadCase_RoofLiveLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                        mLoadCaseList.Add(lcLiveLoadRoof);
                        matrixparms.DebugResults.AddRow("Dead load and Live load strength - Roof - DL_combined_factor * G + q_load_factor * Q", "", true);
                        var lcLoadCaseStrength = new calsavikLoadCase_DeadLiveLoadRoofStrength(matrixparms, calsavikEnumTestOptions.DoingStrength);
                        mLoadCaseList.Add(lcLoadCaseStrength);
                        matrixparms.DebugResults.AddRow("Point Load -   Dead load & wind load roof- DL_UPLIFT_factor * G + Wu", "", true);
                        var lcLoadCaseDeadWind = new calsavikLoadCase_DeadWindLoadUp(matrixparms, calsavikEnumTestOptions.DoingStrength);
                        mLoadCaseList.Add(lcLoadCaseDeadWind);
                        matrixparms.DebugResults.AddRow("Point Load -   Dead load & wind load roof+ DL_combined_down * G + Wu", "", true);
                        var lcLoadCaseDeadWind2 = new calsavikLoadCase_DeadWindLoadDown(matrixparms, calsavikEnumTestOptions.DoingStrength);
                        mLoadCaseList.Add(lcLoadCaseDeadWind2);
                    }
                }

                // Snow serviceability and strength need positive snow strength and qRoofArea, as
                // in FloorJoist.
                if (matrixparms.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength > 0 & matrixparms.qRoofArea > 0)
                {
                    matrixparms.DebugResults.AddRow("Snow Load servicability", "", true);
                    var lcLoadCaseSnowServ = new calsavikLoadCase_SnowServiceability(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                    mLoadCaseList.Add(lcLoadCaseSnowServ);
                    if (lcLoadCaseSnowServ.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcLoadCaseSnowServ.MatrixResults.UpliftList, lcLoadCaseSnowServ);
                    }

                    matrixparms.DebugResults.AddRow("Snow Load strength", "", true);
                    var lcLoadCaseSnowStrength = new calsavikLoadCase_SnowStrength(matrixparms, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcLoadCaseSnowStrength);
                    if (lcLoadCaseSnowStrength.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcLoadCaseSnowStrength.MatrixResults.UpliftList, lcLoadCaseSnowStrength);
                    }
                }

                matrixparms.DebugResults.AddRow("Live Load deflection", "", true);
                calsavikLoadCase_LiveLoadDeflection lcLiveLoadDefln;
                lcLiveLoadDefln = new calsavikLoadCase_LiveLoadDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                mLoadCaseList.Add(lcLiveLoadDefln);
                if (lcLiveLoadDefln.MatrixResults.UpliftList.Count > 0)
                {
                    RerunForUplift(lcLiveLoadDefln.MatrixResults.UpliftList, lcLiveLoadDefln);
                }

                // These helpers read mMatrixParameters, so the per-span live-load and Strength1
                // cases use the bearer or lintel limit chosen above.
                LiveLoadMaxSpans();

                Strength1MaxSpans();

                matrixparms.DebugResults.AddRow("Strength2", "", true);
                calsavikLoadCase_Strength2 lcStrength2;
                lcStrength2 = new calsavikLoadCase_Strength2(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcStrength2);
                if (lcStrength2.MatrixResults.UpliftList.Count > 0)
                {
                    RerunForUplift(lcStrength2.MatrixResults.UpliftList, lcStrength2);
                }

                if (matrixparms.SpanSupportModified.CantileverALength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Live Load check - OH1", "", true);
                    calsavikLoadCase_CantileverLiveLoad LiveLoadCant = new calsavikLoadCase_CantileverLiveLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection, true, false);
                    mLoadCaseList.Add(LiveLoadCant);
                    if (LiveLoadCant.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(LiveLoadCant.MatrixResults.UpliftList, LiveLoadCant);
                    }
                }

                if (matrixparms.SpanSupportModified.CantileverBLength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Live Load check - OH2", "", true);
                    calsavikLoadCase_CantileverLiveLoad LiveLoadCant = new calsavikLoadCase_CantileverLiveLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection, false, true);
                    mLoadCaseList.Add(LiveLoadCant);
                    if (LiveLoadCant.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(LiveLoadCant.MatrixResults.UpliftList, LiveLoadCant);
                    }
                }

                if (matrixparms.SpanSupportModified.CantileverALength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Strength check - OH1", "", true);
                    var lcStrength2Cant = new calsavikLoadCase_CantileverStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, true, false);
                    mLoadCaseList.Add(lcStrength2Cant);
                    if (lcStrength2Cant.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcStrength2Cant.MatrixResults.UpliftList, lcStrength2Cant);
                    }
                }

                if (matrixparms.SpanSupportModified.CantileverBLength >= 45)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Strength check - OH2", "", true);
                    calsavikLoadCase_CantileverStrength lcStrength2Cant = new calsavikLoadCase_CantileverStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, false, true);
                    mLoadCaseList.Add(lcStrength2Cant);
                    if (lcStrength2Cant.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcStrength2Cant.MatrixResults.UpliftList, lcStrength2Cant);
                    }
                }

                // When point loads exist, RunPointLoadCases runs without collation, so it keeps
                // this list and the bearer limit; only the collating overload fetches the Floor
                // limit.
                if (matrixparms.AllLoads.PointLoadWallColl.Count > 0 || matrixparms.AllLoads.PointLoadFloorConcentratedColl.Count > 0 ||
                    matrixparms.AllLoads.PointLoadRoofConcentratedColl.Count > 0)
                {
                    calsavikCS_MaxDDPerSpan MaxDD = null;
                    RunPointLoadCases(false, ref MaxDD, true, "");
                }

                // now go through each load case and collate the results
                mColatedMatrixResults = CollateResults();
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                // calsavikCS_Exception instances get a "Bearer" trace entry; other exceptions are
                // wrapped.
                throw e.AddTrace("Bearer");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "Bearer");
            }
        }

        /// <summary>
        /// Runs only the point-load dead-load deflection case with CompareRunRLW set and returns
        /// its per-span MaxDDPerSpan through the ref argument. MatrixRunType is not changed here,
        /// so the parameters keep the run type they arrive with. mLoadCaseList and
        /// CollatedMatrixResults stay as the previous run left them.
        /// </summary>
        public void PointLoad_DeflDiff_WithRLW(calsavikMatrixParameters parms, ref calsavikCS_MaxDDPerSpan MaxDDPerSpan)
        {
            parms.CompareRunRLW = true;
            mMatrixParameters = parms;
            mMatrixParameters.Finalise();
            parms.CalculateRoofStuff(calsavikLoadCaseBase.eMatrixRunType.Joist);
            mLimit = calsavikLimitCollection.GetLimitObject(parms, calsavikLimitCollection.calsavikEnum_LimitName.Floor, parms.Product);
            mMatrixParameters.Limits = mLimit;
            calsavikLoadCase_PointLoadDLDeflection lcPtLdDLDefln;
            lcPtLdDLDefln = new calsavikLoadCase_PointLoadDLDeflection(parms, calsavikEnumTestOptions.DoingDeflection);
            // The case object is not kept; only its per-span result leaves the method.
            MaxDDPerSpan = lcPtLdDLDefln.MatrixResults.MaxDDPerSpan;
        }

        /// <summary>
        /// Same as the RLW variant but sets CompareRunNoRLW, and here the limit is assigned before
        /// CalculateRoofStuff rather than after it.
        /// </summary>
        public void PointLoad_DeflDiff_NoRLW(calsavikMatrixParameters parms, ref calsavikCS_MaxDDPerSpan MaxDDPerSpan)
        {
            parms.CompareRunNoRLW = true;
            mMatrixParameters = parms;
            mMatrixParameters.Finalise();
            mLimit = calsavikLimitCollection.GetLimitObject(parms, calsavikLimitCollection.calsavikEnum_LimitName.Floor, parms.Product);
            mMatrixParameters.Limits = mLimit;
            parms.CalculateRoofStuff(calsavikLoadCaseBase.eMatrixRunType.Joist);
            calsavikLoadCase_PointLoadDLDeflection lcPtLdDLDefln;
            lcPtLdDLDefln = new calsavikLoadCase_PointLoadDLDeflection(parms, calsavikEnumTestOptions.DoingDeflection);
            MaxDDPerSpan = lcPtLdDLDefln.MatrixResults.MaxDDPerSpan;
        }

        /// <summary>
        /// Standalone point-load run. It prepares the parameters as a joist with the Floor limit
        /// and roof values, then runs the overload with collation, so a fresh list is built and
        /// CollatedMatrixResults is set.
        /// </summary>
        public void RunPointLoadCases(calsavikMatrixParameters parms, ref calsavikCS_MaxDDPerSpan MaxDDPerSpan)
        {
            mMatrixParameters = parms;
            mMatrixParameters.MatrixRunType = calsavikLoadCaseBase.eMatrixRunType.Joist;
            mMatrixParameters.Finalise();
            mLimit = calsavikLimitCollection.GetLimitObject(parms, calsavikLimitCollection.calsavikEnum_LimitName.Floor, parms.Product);
            mMatrixParameters.Limits = mLimit;
            mMatrixParameters.CalculateRoofStuff(calsavikLoadCaseBase.eMatrixRunType.Joist);
            // Passing true makes the overload start a new mLoadCaseList and fetch the Floor limit
            // again before the cases run.
            RunPointLoadCases(true, ref MaxDDPerSpan);

        }

        /// <summary>
        /// Runs the point-load case sequence on mMatrixParameters, which the caller must already
        /// have set and finalised. With DoCollateResults true it starts a new list and collates at
        /// the end. With false it appends to the existing list, which must not be null. ShowDebug
        /// adds RunDesc as an extra header row. Point loads on the parameters are reset after the
        /// last case.
        /// </summary>
        public void RunPointLoadCases(bool DoCollateResults, ref calsavikCS_MaxDDPerSpan MaxDDPerSpan, bool ShowDebug = false, string RunDesc = "")
        {
            bool ThereIsWindLoad = false;
            string SectionStr = "";
            short span;
            calsavikLoadCase_PointLoadDLDeflection lcPtLdDLDefln;
            try
            {
                if (DoCollateResults)
                {
                    mLoadCaseList = new List<calsavikLoadCaseBase>();
                    mLimit = calsavikLimitCollection.GetLimitObject(mMatrixParameters, calsavikLimitCollection.calsavikEnum_LimitName.Floor, mMatrixParameters.Product);
                    mMatrixParameters.Limits = mLimit;
                }
                mMatrixParameters.DebugResults.AddRow("P O I N T  L O A D   A N A L Y S I S", "", true);
                if (ShowDebug) { mMatrixParameters.DebugResults.AddRow(RunDesc, "", true); }
                mMatrixParameters.DebugResults.AddRow("", "");
                if (mMatrixParameters.ProductAndSection.NumSections > 1)
                {
                    // Here the prefix is the number of sections, not the section text the other
                    // runs print.
                    SectionStr = mMatrixParameters.ProductAndSection.NumSections.ToString() + "/";
                }
                mMatrixParameters.DebugResults.AddRow("Section", SectionStr + mMatrixParameters.Section.ToString() + " " + mMatrixParameters.Product.ProductDescription);
                mMatrixParameters.DebugResults.AddRow("Cantilever A", mMatrixParameters.SpanSupportModified.CantileverALength.ToString());
                span = 1;
                // Spans are logged by their length only; the short counter is stepped with
                // Convert.ToInt16.
                while (span <= mMatrixParameters.SpanSupportModified.SpanCount)
                {
                    mMatrixParameters.DebugResults.AddRow("Span " + span.ToString(), mMatrixParameters.SpanSupportModified.ItemSpan(span).Pos.Length.ToString());
                    span = Convert.ToInt16(span + 1);
                }

                mMatrixParameters.DebugResults.AddRow("Cantilever B", mMatrixParameters.SpanSupportModified.CantileverBLength.ToString());
                mMatrixParameters.DebugResults.AddRow("Spacing", mMatrixParameters.Spacing.ToString());
                mMatrixParameters.DebugResults.AddRow("Wind class", mMatrixParameters.WindClass.ToString());
                // Wind is flagged by any wall point load with positive RLW, any roof concentrated
                // load with positive Area, or a positive RLW distributed load. Each point load's
                // start position is also logged along the way.
                foreach (calsavikPointLoad_Wall PtLd in mMatrixParameters.AllLoads.PointLoadWallColl)
                {
                    if (PtLd.RLW > 0d) { ThereIsWindLoad = true; }
                    mMatrixParameters.DebugResults.AddRow("Point Load position", PtLd.Position.StartPos.ToString());
                }

                foreach (calsavikPointLoad_RoofConcentrated PtLd in mMatrixParameters.AllLoads.PointLoadRoofConcentratedColl)
                {
                    if (PtLd.Area > 0d) { ThereIsWindLoad = true; }
                    mMatrixParameters.DebugResults.AddRow("Point Load position", PtLd.Position.StartPos.ToString());
                }

                foreach (calsavikRLWLoadUDL ldUDL in mMatrixParameters.AllLoads.RLWLoadUDLColl)
                {
                    if (ldUDL.Value > 0d)
                    {
                        ThereIsWindLoad = true;
                        break;
                    }
                }

                mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load deflection", "", true);
                // MaxDDPerSpan is taken from this case before any uplift rerun, so uplift cases do
                // not replace the value returned to the caller.
                lcPtLdDLDefln = new calsavikLoadCase_PointLoadDLDeflection(mMatrixParameters, calsavikEnumTestOptions.DoingDeflection);
                MaxDDPerSpan = lcPtLdDLDefln.MatrixResults.MaxDDPerSpan;
                mLoadCaseList.Add(lcPtLdDLDefln);
                if (lcPtLdDLDefln.MatrixResults.UpliftList.Count > 0)
                {
                    RerunForUplift(lcPtLdDLDefln.MatrixResults.UpliftList, lcPtLdDLDefln);
                }
                lcPtLdDLDefln = null;

                // The floor live-load point case runs for every point-load analysis, with or
                // without wind.
                mMatrixParameters.DebugResults.AddRow("Point Load -  Floor Live Load", "", true);
                calsavikLoadCase_PointLoadFloorLiveLoad lcPtLdFlrLLDef;
                lcPtLdFlrLLDef = new calsavikLoadCase_PointLoadFloorLiveLoad(mMatrixParameters, calsavikEnumTestOptions.DoingDeflection);
                mLoadCaseList.Add(lcPtLdFlrLLDef);
                if (lcPtLdFlrLLDef.MatrixResults.UpliftList.Count > 0)
                {
                    RerunForUplift(lcPtLdFlrLLDef.MatrixResults.UpliftList, lcPtLdFlrLLDef);
                }
                lcPtLdFlrLLDef = null;

                // Roof live load runs only when wind was flagged; the later roof strength and wind
                // cases depend on the same flag.
                if (ThereIsWindLoad)
                {
                    mMatrixParameters.DebugResults.AddRow("Point Load -  Roof Live Load", "", true);
                    var lcLiveLoadRoof = new calsavikLoadCase_RoofLiveLoad(mMatrixParameters, calsavikEnumTestOptions.DoingDeflection);
                    mLoadCaseList.Add(lcLiveLoadRoof);
                    lcLiveLoadRoof = null;

                }

                // Dead-load strength and floor dead-plus-live strength always run and are checked
                // for uplift; the roof cases under the wind flag are not.
                mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load strength - DL_factor * G", "", true);
                calsavikLoadCase_PointLoadDeadLoadStrength lcPtLdDeadLoadStrength;
                lcPtLdDeadLoadStrength = new calsavikLoadCase_PointLoadDeadLoadStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcPtLdDeadLoadStrength);
                if (lcPtLdDeadLoadStrength.MatrixResults.UpliftList.Count > 0)
                {
                    RerunForUplift(lcPtLdDeadLoadStrength.MatrixResults.UpliftList, lcPtLdDeadLoadStrength);
                }
                lcPtLdDeadLoadStrength = null;
                mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load and Live load strength - Floor - DL_combined_factor * G + q_load_factor * Q", "", true);
                calsavikLoadCase_PointLoadDeadLiveLoadFloorStrength lcPtLdDeadLiveFloor;
                lcPtLdDeadLiveFloor = new calsavikLoadCase_PointLoadDeadLiveLoadFloorStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcPtLdDeadLiveFloor);
                if (lcPtLdDeadLiveFloor.MatrixResults.UpliftList.Count > 0)
                {
                    RerunForUplift(lcPtLdDeadLiveFloor.MatrixResults.UpliftList, lcPtLdDeadLiveFloor);
                }
                lcPtLdDeadLiveFloor = null;

                if (ThereIsWindLoad)
                {
                    mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load and Live load strength - Roof - DL_combined_factor * G + q_load_factor * Q", "", true);
                    var lcLoadCaseStrength = new calsavikLoadCase_PointLoadDeadLiveLoadRoofStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcLoadCaseStrength);
                    lcLoadCaseStrength = null;

                    mMatrixParameters.DebugResults.AddRow("Point Load -   Dead load & wind load roof- DL_UPLIFT_factor * G + Wu", "", true);
                    var lcLoadCaseDeadWind = new calsavikLoadCase_DeadWindLoadUp(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcLoadCaseDeadWind);
                    lcLoadCaseDeadWind = null;

                    mMatrixParameters.DebugResults.AddRow("Point Load -   Dead load & wind load roof+ DL_combined_down * G + Wu", "", true);
                    var lcLoadCaseDeadWind2 = new calsavikLoadCase_DeadWindLoadDown(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcLoadCaseDeadWind2);
                    lcLoadCaseDeadWind2 = null;
                }

                // Snow cases require positive snow strength and positive qRoofArea; here && skips
                // reading qRoofArea when snow strength is zero.
                if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength > 0 && mMatrixParameters.qRoofArea > 0)
                {
                    mMatrixParameters.DebugResults.AddRow("Snow Load servicability", "", true);
                    var lcLoadCaseSnowServ = new calsavikLoadCase_SnowServiceability(mMatrixParameters, calsavikEnumTestOptions.DoingDeflection);
                    mLoadCaseList.Add(lcLoadCaseSnowServ);
                    if (lcLoadCaseSnowServ.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcLoadCaseSnowServ.MatrixResults.UpliftList, lcLoadCaseSnowServ);
                    }
                    lcLoadCaseSnowServ = null;

                    mMatrixParameters.DebugResults.AddRow("Snow Load Strength", "", true);
                    var lcLoadCaseSnowStrength = new calsavikLoadCase_SnowStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcLoadCaseSnowStrength);
                    if (lcLoadCaseSnowStrength.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcLoadCaseSnowStrength.MatrixResults.UpliftList, lcLoadCaseSnowStrength);
                    }
                    lcLoadCaseSnowStrength = null;
                }
                // Point loads are reset only after every point-load case has been built and before
                // collation.
                mMatrixParameters.ResetPointLoads();
                if (DoCollateResults)
                {
                    mColatedMatrixResults = CollateResults();
                }
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("RunpointLoadCases");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "RunpointLoadCases");
            }
        }

        /// <summary>
        /// Rafter run. It first builds the two-point-load cases, stores the EIEQ, ECIC and overhang
        /// values they return on the parameters, and runs the roof q calculations. It then runs
        /// overhang, dead, roof live, snow, Strength2, cantilever, wind and point-load strength
        /// cases, and collates. No case here is checked for uplift, and exceptions during setup
        /// before the try are not traced under "Rafter".
        /// </summary>
        public bool Rafter(calsavikMatrixParameters matrixparms)
        {
            string SectionStr = "";

            mMatrixParameters = matrixparms;
            mMatrixParameters.MatrixRunType = calsavikLoadCaseBase.eMatrixRunType.Rafter;
            mMatrixParameters.Finalise();
            mLimit = calsavikLimitCollection.GetLimitObject(matrixparms, calsavikLimitCollection.calsavikEnum_LimitName.Rafter, matrixparms.Product);
            mMatrixParameters.Limits = mLimit;

            mLoadCaseList = new List<calsavikLoadCaseBase>();

            try
            {
                matrixparms.DebugResults.AddRow("R A F T E R    M A T R I X  A N A L Y S I S", "", true);
                matrixparms.DebugResults.AddRow("", "");
                if (matrixparms.ProductAndSection.NumSections > 1)
                {
                    SectionStr = matrixparms.Section.ToString() + "/";
                }
                matrixparms.DebugResults.AddRow("Section", SectionStr + matrixparms.Section.ToString() + " " + matrixparms.Product.ToString());
                matrixparms.DebugResults.AddRow("Cantilever A", matrixparms.SpanSupportModified.CantileverALength.ToString());
                if (matrixparms.SpanSupportModified.OHA.HasOutrigger) { matrixparms.DebugResults.AddRow("   OutRigger", matrixparms.SpanSupportModified.OHA.Outrigger.ProdSect.ToStringPretty()); }
                for (int span = 1; span <= matrixparms.SpanSupportModified.SpanCount; span++)
                {
                    matrixparms.DebugResults.AddRow("Span/bearing " + span.ToString(), matrixparms.SpanSupportModified.ItemSpan(span).ToString());
                }
                matrixparms.DebugResults.AddRow("Cantilever B", matrixparms.SpanSupportModified.CantileverBLength.ToString());
                if (matrixparms.SpanSupportModified.OHB.HasOutrigger) { matrixparms.DebugResults.AddRow("   OutRigger", matrixparms.SpanSupportModified.OHB.Outrigger.ProdSect.ToStringPretty()); }
                matrixparms.DebugResults.AddRow("Spacing", matrixparms.Spacing.ToString());
                matrixparms.DebugResults.AddRow("Wind class", matrixparms.WindClass.ToString());
                if (matrixparms.Product.CrossSection == calsavikEnumCrossSection.iJoist)
                {
                    matrixparms.DebugResults.AddRow("VCapJoint", ((calsavikCS_IbeamSection)matrixparms.Section).VCapJoint.ToString());
                }
                matrixparms.DebugResults.AddRow("-", "");

                if (matrixparms.NumRatio == 0)
                {
                    matrixparms.NumRatio = 25;
                }

                double[] EIIC2;
                Double ECIC2;
                EIIC2 = new Double[1];
                ECIC2 = 0d;
                // EIIC2 starts as a one-element array and ECIC2 as zero; the case writes both
                // through ref, and only then are they copied onto the parameters.
                calsavikLoadCase_Roof_TwoPointLoad lcTwoPtLd = new calsavikLoadCase_Roof_TwoPointLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection, ref EIIC2, ref ECIC2);
                // A fresh array of the returned length; elements from index 1 onward are copied
                // and element 0 stays 0.
                mMatrixParameters.EIEQ = new Double[EIIC2.Length];
                for (short i = 1; i <= EIIC2.Length - 1; i++)
                {
                    mMatrixParameters.EIEQ[i] = EIIC2[i];
                }
                mMatrixParameters.ECIC = ECIC2;
                mLoadCaseList.Add(lcTwoPtLd);
                matrixparms.DebugResults.AddRow("-", "");

                double EIIC2OHA = 0;
                double EIIC2OHB = 0;
                // The overhang variant writes one value per side. Both start at 0, so a side the
                // case leaves untouched stores 0 on the parameters.
                var lcTwoPtLdOH = new calsavikLoadCase_Roof_TwoPointLoad_OH(matrixparms, calsavikEnumTestOptions.DoingDeflection, ref EIIC2OHA, ref EIIC2OHB);
                mMatrixParameters.EIEQOHA = EIIC2OHA;
                mMatrixParameters.EIEQOHB = EIIC2OHB;
                mLoadCaseList.Add(lcTwoPtLdOH);
                matrixparms.DebugResults.AddRow("-", "");

                // These run only after EIEQ, ECIC and the overhang values are on the parameters.
                // qRoof and qRoofArea are logged right after them, and qRoofArea gates the snow
                // cases below.
                calsavikMatrixFunctions.Q_mainspan_ForRoofCalculator(mMatrixParameters);
                calsavikMatrixFunctions.Q_OverHang_ForRoofCalculator(mMatrixParameters);

                matrixparms.DebugResults.AddRow("qRoof", mMatrixParameters.qRoof.ToString());
                matrixparms.DebugResults.AddRow("qRoofArea", mMatrixParameters.qRoofArea.ToString());

                // Roof overhang deflection and strength cases use the 45 threshold per side, like
                // the joist runs.
                if (mMatrixParameters.SpanSupportModified.CantileverALength >= 45)
                {
                    mMatrixParameters.DebugResults.AddRow("Overhang A point load deflection", "", true);
                    calsavikLoadCase_Roof_PointLoadOHDefl lcPtLdOHDefl = new calsavikLoadCase_Roof_PointLoadOHDefl(matrixparms, calsavikEnumTestOptions.DoingDeflection, true);
                    mLoadCaseList.Add(lcPtLdOHDefl);
                }

                if (mMatrixParameters.SpanSupportModified.CantileverBLength >= 45)
                {
                    mMatrixParameters.DebugResults.AddRow("Overhang B point load deflection", "", true);
                    calsavikLoadCase_Roof_PointLoadOHDefl lcPtLdOHDefl = new calsavikLoadCase_Roof_PointLoadOHDefl(matrixparms, calsavikEnumTestOptions.DoingDeflection, false);
                    mLoadCaseList.Add(lcPtLdOHDefl);
                }

                if (mMatrixParameters.SpanSupportModified.CantileverALength >= 45)
                {
                    mMatrixParameters.DebugResults.AddRow("Overhang A point load strength", "", true);
                    var lcPtLdOHStrength = new calsavikLoadCase_Roof_PointLoadOHStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, true, false);
                    mLoadCaseList.Add(lcPtLdOHStrength);
                }

                // Adds only a separator row in the debug output between the A and B strength
                // sections.
                if (mMatrixParameters.SpanSupportModified.CantileverALength >= 45 || mMatrixParameters.SpanSupportModified.CantileverBLength > 45)
                {
                    mMatrixParameters.DebugResults.AddRow("-", "");
                }

                if (mMatrixParameters.SpanSupportModified.CantileverBLength >= 45)
                {
                    mMatrixParameters.DebugResults.AddRow("Overhang B point load strength", "", true);
                    var lcPtLdOHStrength = new calsavikLoadCase_Roof_PointLoadOHStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, false, true);
                    mLoadCaseList.Add(lcPtLdOHStrength);
                }

                mMatrixParameters.DebugResults.AddRow("Dead load deflection", "", true);
                var lcDLDef = new calsavikLoadCase_Roof_DeadLoadDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                mLoadCaseList.Add(lcDLDef);

                mMatrixParameters.DebugResults.AddRow("Dead load strength", "", true);
                var lcDeadLoadStrength = new calsavikLoadcase_Roof_DeadLoadStrength(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcDeadLoadStrength);
                // Keeps a copy of the dead-load support moments divided by DL_ONLY_FACTOR. The
                // array is sized to SupportM (Length - 1 + 1 equals Length), filled by Array.Copy,
                // then divided entry by entry. With a factor of 1.35, a moment of 13.5 becomes
                // 10.0.
                matrixparms.DeadLoadOnlySupportM = new double[lcDeadLoadStrength.MatrixResults.SupportM.Length - 1 + 1];
                Array.Copy(lcDeadLoadStrength.MatrixResults.SupportM, matrixparms.DeadLoadOnlySupportM, lcDeadLoadStrength.MatrixResults.SupportM.Length);
                // GetFactors is called again for each element and gives the same divisor each
                // time. A zero factor would give infinities rather than an exception, because this
                // is double division.
                for (int i = 0; i <= matrixparms.DeadLoadOnlySupportM.Length - 1; i++)
                {
                    matrixparms.DeadLoadOnlySupportM[i] /= designITLists.VARIOUSLISTS.GetFactors(matrixparms.Country).DL_ONLY_FACTOR;
                }

                matrixparms.DebugResults.AddRow("Roof Live Load", "", true);
                var lcLiveLoadRoof = new calsavikLoadCase_Roof_PointLoadRoofLiveLoad(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                mLoadCaseList.Add(lcLiveLoadRoof);

                matrixparms.DebugResults.AddRow("Dead load and Live load strength - Roof - DL_combined_factor * G + q_load_factor * Q", "", true);
                var lcLoadCaseStrength = new calsavikLoadCase_Roof_DeadLiveLoadRoofStrength(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcLoadCaseStrength);

                // Roof snow cases need both positive snow strength and positive qRoofArea.
                if (matrixparms.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength > 0 & matrixparms.qRoofArea > 0)
                {
                    matrixparms.DebugResults.AddRow("Snow Load servicability - Roof", "", true);
                    var lcLoadCaseSnowServ = new calsavikLoadCase_Roof_SnowServiceability(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                    mLoadCaseList.Add(lcLoadCaseSnowServ);

                    matrixparms.DebugResults.AddRow("Snow Load Strength - Roof", "", true);
                    var lcLoadCaseSnowStrength = new calsavikLoadCase_Roof_SnowStrength(matrixparms, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcLoadCaseSnowStrength);
                }

                matrixparms.DebugResults.AddRow("Strength 2 - roof", "", true);
                var lcLoadCaseStrength2 = new calsavikLoadCase_Roof_Strength2(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcLoadCaseStrength2);

                // Roof cantilever strength checks run for any cantilever longer than 0, unlike the
                // 45 threshold for the overhang cases above.
                if (matrixparms.SpanSupportModified.CantileverALength > 0)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Strength check - OH1 - roof", "", true);
                    calsavikLoadCase_Roof_CantileverStrength lcStrength2Cant = new calsavikLoadCase_Roof_CantileverStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, true, false);
                    mLoadCaseList.Add(lcStrength2Cant);
                }


                if (matrixparms.SpanSupportModified.CantileverBLength > 0)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Strength check - OH2 - roof", "", true);
                    calsavikLoadCase_Roof_CantileverStrength lcStrength2Cant = new calsavikLoadCase_Roof_CantileverStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, false, true);
                    mLoadCaseList.Add(lcStrength2Cant);
                }

                // Wind up, wind down, wind deflection and the point-load strength case run for
                // every rafter, with no condition on wind loads.
                matrixparms.DebugResults.AddRow("Dead wind load up - roof", "", true);
                var lcDeadWind = new calsavikLoadCase_Roof_DeadWindLoadUp(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcDeadWind);

                matrixparms.DebugResults.AddRow("Dead wind load down - roof", "", true);
                var lcDeadWind2 = new chhloadCase_Roof_DeadWindLoadDown(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcDeadWind2);

                matrixparms.DebugResults.AddRow("Wind load deflection - roof", "", true);
                var lcDeadWindDefl = new calsavikLoadCase_Roof_DeadLoadWindDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                mLoadCaseList.Add(lcDeadWindDefl);

                matrixparms.DebugResults.AddRow("Strength point load 1100 - roof", "", true);
                var lcDeadWind2100 = new calsavikLoadCase_Roof_StrengthPointLoad(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcDeadWind2100);

                mColatedMatrixResults = CollateResults();
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("Rafter");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "Rafter");
            }
        }

        /// <summary>
        /// Tie-down-only rafter run: it builds just the roof dead-plus-wind-up strength case and
        /// the wind deflection case, then collates. Finalise runs before the run type is set to
        /// Rafter, the opposite order from Rafter. It returns true whenever no exception is thrown.
        /// </summary>
        public bool RafterTieDownOnly(calsavikMatrixParameters matrixparms)
        {
            try
            {
                mMatrixParameters = matrixparms;
                mMatrixParameters.Finalise();
                mMatrixParameters.MatrixRunType = calsavikLoadCaseBase.eMatrixRunType.Rafter;
                mLimit = calsavikLimitCollection.GetLimitObject(matrixparms, calsavikLimitCollection.calsavikEnum_LimitName.Rafter, matrixparms.Product);
                mMatrixParameters.Limits = mLimit;
                mLoadCaseList = new List<calsavikLoadCaseBase>();

                matrixparms.DebugResults.AddRow("R A F T E R  T I E D O W N   M A T R I X  A N A L Y S I S", "", true);
                matrixparms.DebugResults.AddRow("", "");
                matrixparms.DebugResults.AddRow("", "");
                string SectionStr = "";
                if (matrixparms.ProductAndSection.NumSections > 1)
                {
                    // As in RunPointLoadCases, the prefix here is the section count.
                    SectionStr = matrixparms.ProductAndSection.NumSections.ToString() + "/";
                }
                matrixparms.DebugResults.AddRow("Section", SectionStr + matrixparms.Section.ToString() + " " + matrixparms.Product.ToString());
                matrixparms.DebugResults.AddRow("Cantilever A", matrixparms.SpanSupportModified.CantileverALength.ToString());
                if (matrixparms.SpanSupportModified.OHA.HasOutrigger) { matrixparms.DebugResults.AddRow("   OutRigger", matrixparms.SpanSupportModified.OHA.Outrigger.ProdSect.ToStringPretty()); }
                for (int span = 1; span <= matrixparms.SpanSupportModified.SpanCount; span++)
                {
                    matrixparms.DebugResults.AddRow("Span/bearing " + span.ToString(), matrixparms.SpanSupportModified.ItemSpan(span).ToString());
                }
                matrixparms.DebugResults.AddRow("Cantilever B", matrixparms.SpanSupportModified.CantileverBLength.ToString());
                if (matrixparms.SpanSupportModified.OHB.HasOutrigger) { matrixparms.DebugResults.AddRow("   OutRigger", matrixparms.SpanSupportModified.OHB.Outrigger.ProdSect.ToStringPretty()); }
                matrixparms.DebugResults.AddRow("Spacing", matrixparms.Spacing.ToString());
                matrixparms.DebugResults.AddRow("Wind class", matrixparms.WindClass.ToString());
                if (matrixparms.Product.CrossSection == calsavikEnumCrossSection.iJoist)
                {
                    matrixparms.DebugResults.AddRow("VCapJoint", ((calsavikCS_IbeamSection)matrixparms.Section).VCapJoint.ToString());
                }
                matrixparms.DebugResults.AddRow("-", "");

                bool ok = true;
                matrixparms.DebugResults.AddRow("Dead wind load up - roof", "", true);
                var lcDeadWind = new calsavikLoadCase_Roof_DeadWindLoadUp(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcDeadWind);
                lcDeadWind = null;

                matrixparms.DebugResults.AddRow("Dead wind load deflection - roof", "", true);
                var lcDeadWindDefl = new calsavikLoadCase_Roof_DeadLoadWindDeflection(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                mLoadCaseList.Add(lcDeadWindDefl);
                lcDeadWind = null;

                mColatedMatrixResults = CollateResults();
                return ok;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("RafterTieDownOnly");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "RafterTieDownOnly");
            }
        }

        /// <summary>
        /// Roof beam run. It sets the RoofBeam type and RoofBeams limit and runs the roof q
        /// calculations before the try. It then runs overhang, snow, Strength2 and cantilever
        /// strength cases, adds roof-beam point-load cases when there are roof concentrated loads,
        /// and collates. It runs no dead, live or wind distributed cases of its own and no uplift
        /// reruns.
        /// </summary>
        public bool RoofBeam(calsavikMatrixParameters matrixparms)
        {
            mMatrixParameters = matrixparms;
            mMatrixParameters.MatrixRunType = calsavikLoadCaseBase.eMatrixRunType.RoofBeam;
            mMatrixParameters.Finalise();
            mLimit = calsavikLimitCollection.GetLimitObject(matrixparms, calsavikLimitCollection.calsavikEnum_LimitName.RoofBeams, matrixparms.Product);
            mMatrixParameters.Limits = mLimit;
            mLoadCaseList = new List<calsavikLoadCaseBase>();
            // Unlike Rafter, the q calculations run right after Finalise with no two-point-load
            // cases before them. Exceptions here do not get the "RoofBeam" trace.
            calsavikMatrixFunctions.Q_mainspan_ForRoofCalculator(mMatrixParameters);
            calsavikMatrixFunctions.Q_OverHang_ForRoofCalculator(mMatrixParameters);

            try
            {
                string SectionStr = "";
                matrixparms.DebugResults.AddRow("R O O F  B E A M  M A T R I X  A N A L Y S I S", "", true);
                matrixparms.DebugResults.AddRow("", "");
                matrixparms.DebugResults.AddRow("Date:", System.DateTime.Now.ToString("dd/MM/yyyy"));
                matrixparms.DebugResults.AddRow("Time:", System.DateTime.Now.ToString("HH:mm"));
                matrixparms.DebugResults.AddRow("", "");
                if (matrixparms.ProductAndSection.NumSections > 1)
                {
                    SectionStr = matrixparms.Section.ToString() + "/";
                }
                matrixparms.DebugResults.AddRow("Section", SectionStr + matrixparms.Section.ToString() + " " + matrixparms.Product.ToString());
                matrixparms.DebugResults.AddRow("Cantilever A", matrixparms.SpanSupportModified.CantileverALength.ToString());
                if (matrixparms.SpanSupportModified.OHA.HasOutrigger) { matrixparms.DebugResults.AddRow("   OutRigger", matrixparms.SpanSupportModified.OHA.Outrigger.ProdSect.ToStringPretty()); }
                for (int span = 1; span <= matrixparms.SpanSupportModified.SpanCount; span++)
                {
                    matrixparms.DebugResults.AddRow("Span/bearing " + span.ToString(), matrixparms.SpanSupportModified.ItemSpan(span).ToString());
                }
                matrixparms.DebugResults.AddRow("Cantilever B", matrixparms.SpanSupportModified.CantileverBLength.ToString());
                if (matrixparms.SpanSupportModified.OHB.HasOutrigger) { matrixparms.DebugResults.AddRow("   OutRigger", matrixparms.SpanSupportModified.OHB.Outrigger.ProdSect.ToStringPretty()); }
                matrixparms.DebugResults.AddRow("Spacing", matrixparms.Spacing.ToString());
                matrixparms.DebugResults.AddRow("Wind class", matrixparms.WindClass.ToString());
                if (matrixparms.Product.CrossSection == calsavikEnumCrossSection.iJoist)
                {
                    matrixparms.DebugResults.AddRow("VCapJoint", ((calsavikCS_IbeamSection)matrixparms.Section).VCapJoint.ToString());
                }
                matrixparms.DebugResults.AddRow("-", "");

                if (matrixparms.NumRatio == 0)
                {
                    matrixparms.NumRatio = 25;
                }
                // Overhang cases again start at a 45 cantilever, and the side flags match the
                // Rafter run.
                if (mMatrixParameters.SpanSupportModified.CantileverALength >= 45)
                {
                    mMatrixParameters.DebugResults.AddRow("Overhang A point load deflection", "", true);
                    calsavikLoadCase_Roof_PointLoadOHDefl lcPtLdOHDefl = new calsavikLoadCase_Roof_PointLoadOHDefl(matrixparms, calsavikEnumTestOptions.DoingDeflection, true);
                    mLoadCaseList.Add(lcPtLdOHDefl);
                }

                if (mMatrixParameters.SpanSupportModified.CantileverBLength >= 45)
                {
                    mMatrixParameters.DebugResults.AddRow("Overhang B point load deflection", "", true);
                    calsavikLoadCase_Roof_PointLoadOHDefl lcPtLdOHDefl = new calsavikLoadCase_Roof_PointLoadOHDefl(matrixparms, calsavikEnumTestOptions.DoingDeflection, false);
                    mLoadCaseList.Add(lcPtLdOHDefl);
                }

                if (mMatrixParameters.SpanSupportModified.CantileverALength >= 45)
                {
                    mMatrixParameters.DebugResults.AddRow("Overhang A point load strength", "", true);
                    var lcPtLdOHStrength = new calsavikLoadCase_Roof_PointLoadOHStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, true, false);
                    mLoadCaseList.Add(lcPtLdOHStrength);
                }

                if (mMatrixParameters.SpanSupportModified.CantileverALength >= 45 || mMatrixParameters.SpanSupportModified.CantileverBLength > 45)
                {
                    mMatrixParameters.DebugResults.AddRow("-", "");
                }

                if (mMatrixParameters.SpanSupportModified.CantileverBLength >= 45)
                {
                    mMatrixParameters.DebugResults.AddRow("Overhang B point load strength", "", true);
                    var lcPtLdOHStrength = new calsavikLoadCase_Roof_PointLoadOHStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, false, true);
                    mLoadCaseList.Add(lcPtLdOHStrength);
                }

                if (matrixparms.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength > 0 & matrixparms.qRoofArea > 0)
                {
                    matrixparms.DebugResults.AddRow("Snow Load servicability - Roof", "", true);
                    var lcLoadCaseSnowServ = new calsavikLoadCase_Roof_SnowServiceability(matrixparms, calsavikEnumTestOptions.DoingDeflection);
                    mLoadCaseList.Add(lcLoadCaseSnowServ);

                    matrixparms.DebugResults.AddRow("Snow Load Strength - Roof", "", true);
                    var lcLoadCaseSnowStrength = new calsavikLoadCase_Roof_SnowStrength(matrixparms, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcLoadCaseSnowStrength);
                }

                matrixparms.DebugResults.AddRow("Strength 2 - roof", "", true);
                var lcLoadCaseStrength2 = new calsavikLoadCase_Roof_Strength2(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcLoadCaseStrength2);

                if (matrixparms.SpanSupportModified.CantileverALength > 0)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Strength check - OH1 - roof", "", true);
                    calsavikLoadCase_Roof_CantileverStrength lcStrength2Cant = new calsavikLoadCase_Roof_CantileverStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, true, false);
                    mLoadCaseList.Add(lcStrength2Cant);
                }

                if (matrixparms.SpanSupportModified.CantileverBLength > 0)
                {
                    matrixparms.DebugResults.AddRow("Cantilever Strength check - OH2 - roof", "", true);
                    calsavikLoadCase_Roof_CantileverStrength lcStrength2Cant = new calsavikLoadCase_Roof_CantileverStrength(matrixparms, calsavikEnumTestOptions.DoingStrength, false, true);
                    mLoadCaseList.Add(lcStrength2Cant);
                }

                // Only roof concentrated loads trigger the roof-beam point-load cases; wall loads
                // alone do not, although the helper logs wall loads too.
                if (matrixparms.AllLoadsMinusSupports.PointLoadRoofConcentratedColl.Count > 0)
                {
                    RunPointLoadCases_ForRoofBeams();
                }

                mColatedMatrixResults = CollateResults();

                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("RoofBeam");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "RoofBeam");
            }
        }

        /// <summary>
        /// Fascia run: it uses the roof beam run type and RoofBeams limit, writes the debug header,
        /// builds a single fascia strength case and collates.
        /// </summary>
        public bool FasciaDesign(calsavikMatrixParameters matrixparms)
        {
            try
            {
                mMatrixParameters = matrixparms;
                mMatrixParameters.MatrixRunType = calsavikLoadCaseBase.eMatrixRunType.RoofBeam;
                mMatrixParameters.Finalise();
                mLimit = calsavikLimitCollection.GetLimitObject(matrixparms, calsavikLimitCollection.calsavikEnum_LimitName.RoofBeams, matrixparms.Product);
                mMatrixParameters.Limits = mLimit;
                mLoadCaseList = new List<calsavikLoadCaseBase>();

                string SectionStr = "";
                matrixparms.DebugResults.AddRow("F A S C I A   M A T R I X   A N A L Y S I S", "", true);
                matrixparms.DebugResults.AddRow("", "");
                matrixparms.DebugResults.AddRow("", "");
                if (matrixparms.ProductAndSection.NumSections > 1)
                {
                    SectionStr = matrixparms.Section.ToString() + "/";
                }
                matrixparms.DebugResults.AddRow("Section", SectionStr + matrixparms.Section.ToString() + " " + matrixparms.Product.ToString());
                matrixparms.DebugResults.AddRow("Cantilever A", matrixparms.SpanSupportModified.CantileverALength.ToString());
                if (matrixparms.SpanSupportModified.OHA.HasOutrigger) { matrixparms.DebugResults.AddRow("   OutRigger", matrixparms.SpanSupportModified.OHA.Outrigger.ProdSect.ToStringPretty()); }
                for (int span = 1; span <= matrixparms.SpanSupportModified.SpanCount; span++)
                {
                    matrixparms.DebugResults.AddRow("Span/bearing " + span.ToString(), matrixparms.SpanSupportModified.ItemSpan(span).ToString());
                }
                matrixparms.DebugResults.AddRow("Cantilever B", matrixparms.SpanSupportModified.CantileverBLength.ToString());
                if (matrixparms.SpanSupportModified.OHB.HasOutrigger) { matrixparms.DebugResults.AddRow("   OutRigger", matrixparms.SpanSupportModified.OHB.Outrigger.ProdSect.ToStringPretty()); }
                matrixparms.DebugResults.AddRow("Spacing", matrixparms.Spacing.ToString());
                matrixparms.DebugResults.AddRow("Wind class", matrixparms.WindClass.ToString());
                if (matrixparms.Product.CrossSection == calsavikEnumCrossSection.iJoist)
                {
                    matrixparms.DebugResults.AddRow("VCapJoint", ((calsavikCS_IbeamSection)matrixparms.Section).VCapJoint.ToString());
                }
                matrixparms.DebugResults.AddRow("-", "");

                if (matrixparms.NumRatio == 0)
                {
                    matrixparms.NumRatio = 25;
                }

                // The only case in a fascia run, so the collated ratios come from it alone.
                var lcFascia = new calsavikLoadCase_Fascia(matrixparms, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcFascia);

                mColatedMatrixResults = CollateResults();
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("FasciaDesign");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "FasciaDesign");
            }
        }

        /// <summary>
        /// Appends the roof-beam point-load cases to the current list without collating: dead
        /// deflection, roof live load, dead strength, dead plus roof live strength, dead plus wind
        /// up and down, and snow cases when snow strength is positive. None is checked for uplift,
        /// and point loads are reset at the end. It relies on RoofBeam having set mMatrixParameters
        /// and created the list.
        /// </summary>
        private void RunPointLoadCases_ForRoofBeams()
        {
            string SectionStr = "";
            try
            {
                mMatrixParameters.DebugResults.AddRow("P O I N T  L O A D   A N A L Y S I S - R O O F  B E A M S", "", true);
                mMatrixParameters.DebugResults.AddRow("", "");
                if (mMatrixParameters.ProductAndSection.NumSections > 1)
                {
                    SectionStr = mMatrixParameters.Section.ToString() + "/";
                }
                mMatrixParameters.DebugResults.AddRow("Section", SectionStr + mMatrixParameters.Section.ToString() + " " + mMatrixParameters.Product.ToString());
                mMatrixParameters.DebugResults.AddRow("Cantilever A", mMatrixParameters.SpanSupportModified.CantileverALength.ToString());
                if (mMatrixParameters.SpanSupportModified.OHA.HasOutrigger) { mMatrixParameters.DebugResults.AddRow("   OutRigger", mMatrixParameters.SpanSupportModified.OHA.Outrigger.ProdSect.ToStringPretty()); }
                for (int span = 1; span <= mMatrixParameters.SpanSupportModified.SpanCount; span++)
                {
                    mMatrixParameters.DebugResults.AddRow("Span/bearing " + span.ToString(), mMatrixParameters.SpanSupportModified.ItemSpan(span).ToString());
                }
                mMatrixParameters.DebugResults.AddRow("Cantilever B", mMatrixParameters.SpanSupportModified.CantileverBLength.ToString());
                if (mMatrixParameters.SpanSupportModified.OHB.HasOutrigger) { mMatrixParameters.DebugResults.AddRow("   OutRigger", mMatrixParameters.SpanSupportModified.OHB.Outrigger.ProdSect.ToStringPretty()); }
                mMatrixParameters.DebugResults.AddRow("Spacing", mMatrixParameters.Spacing.ToString());
                mMatrixParameters.DebugResults.AddRow("Wind class", mMatrixParameters.WindClass.ToString());

                foreach (calsavikPointLoad_Wall PtLd in mMatrixParameters.AllLoads.PointLoadWallColl)
                {
                    mMatrixParameters.DebugResults.AddRow("Point Load position", PtLd.Position.StartPos.ToString());
                }

                foreach (calsavikPointLoad_RoofConcentrated PtLd in mMatrixParameters.AllLoads.PointLoadRoofConcentratedColl)
                {
                    mMatrixParameters.DebugResults.AddRow("Point Load position", PtLd.Position.StartPos.ToString());
                }
                mMatrixParameters.DebugResults.AddRow("-", "");
                mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load deflection_ForRoofBeams", "", true);
                calsavikLoadCase_RoofBeam_PointLoadDLDeflection lcPtLdDLDefln;
                lcPtLdDLDefln = new calsavikLoadCase_RoofBeam_PointLoadDLDeflection(mMatrixParameters, calsavikEnumTestOptions.DoingDeflection);
                mLoadCaseList.Add(lcPtLdDLDefln);
                lcPtLdDLDefln = null;

                mMatrixParameters.DebugResults.AddRow("Point Load -  Roof Live Load_ForRoofBeams", "", true);
                calsavikLoadCase_RoofBeam_PointLoadRoofLiveLoad lcPtLdRoofLLDef;
                lcPtLdRoofLLDef = new calsavikLoadCase_RoofBeam_PointLoadRoofLiveLoad(mMatrixParameters, calsavikEnumTestOptions.DoingDeflection);
                mLoadCaseList.Add(lcPtLdRoofLLDef);
                lcPtLdRoofLLDef = null;

                mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load strength - DL_factor * G_ForRoofBeams", "", true);
                calsavikLoadCase_RoofBeam_PointLoadDeadLoadStrength lcPtLdDeadLoadStrength;
                lcPtLdDeadLoadStrength = new calsavikLoadCase_RoofBeam_PointLoadDeadLoadStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcPtLdDeadLoadStrength);
                lcPtLdDeadLoadStrength = null;
                mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load and Live load strength - Roof - DL_combined_factor * G + q_load_factor * Q_ForRoofBeams", "", true);
                calsavikLoadCase_RoofBeam_DeadLiveLoadRoofStrength lcPtLdDeadLiveRoof;
                lcPtLdDeadLiveRoof = new calsavikLoadCase_RoofBeam_DeadLiveLoadRoofStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcPtLdDeadLiveRoof);
                lcPtLdDeadLiveRoof = null;

                mMatrixParameters.DebugResults.AddRow("Point Load -   Dead load & wind load roof- DL_UPLIFT_factor * G + Wu_ForRoofBeams", "", true);
                var lcLoadCaseDeadWind = new calsavikLoadCase_RoofBeam_DeadWindLoadUp(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcLoadCaseDeadWind);
                lcLoadCaseDeadWind = null;

                mMatrixParameters.DebugResults.AddRow("Point Load -   Dead load & wind load roof+ DL_combined_down * G + Wu_ForRoofBeams", "", true);
                var lcLoadCaseDeadWind2 = new calsavikLoadCase_RoofBeam_DeadWindLoadDown(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcLoadCaseDeadWind2);
                lcLoadCaseDeadWind2 = null;

                // Only snow strength is tested here; qRoofArea is not, unlike the other snow
                // conditions.
                if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength > 0)
                {
                    mMatrixParameters.DebugResults.AddRow("Snow Load servicability_ForRoofBeams", "", true);
                    calsavikLoadCase_RoofBeam_SnowServiceability lcLoadCaseSnowServ;
                    lcLoadCaseSnowServ = new calsavikLoadCase_RoofBeam_SnowServiceability(mMatrixParameters, calsavikEnumTestOptions.DoingDeflection);
                    mLoadCaseList.Add(lcLoadCaseSnowServ);
                    lcLoadCaseSnowServ = null;

                    mMatrixParameters.DebugResults.AddRow("Snow Load Strength_ForRoofBeams", "", true);
                    calsavikLoadCase_RoofBeam_SnowStrength lcLoadCaseSnowStrength;
                    lcLoadCaseSnowStrength = new calsavikLoadCase_RoofBeam_SnowStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                    mLoadCaseList.Add(lcLoadCaseSnowStrength);
                    lcLoadCaseSnowStrength = null;
                }

                mMatrixParameters.ResetPointLoads();
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("RunPointLoadCases_ForRoofBeams");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "RunPointLoadCases_ForRoofBeams");
            }
        }

        /// <summary>
        /// Checks every member hole against a series of strength load cases and appends failing
        /// hole numbers (counted from 1 in MemberHoles order) to HoleFailNo. It does not set the
        /// run type or limit itself. Only the dead-load strength case and any uplift reruns go into
        /// the list, and it never collates. Each case is tested with the K1 that case reports.
        /// Returns true whenever no exception is thrown, so results are read from HoleFailNo.
        /// </summary>
        public bool HoleMatrix(calsavikMatrixParameters matrixparms, ref int[] HoleFailNo)
        {
            try
            {
                double K1val = 0d;
                int MaxspanCntr = 0;
                bool Do_Left = false;
                bool Do_Right = false;
                // CountMaxSpans fills this with spans that are neither longest nor handled end
                // spans.
                System.Collections.Generic.List<int> Rest = new System.Collections.Generic.List<int>();
                bool ThereIsWindLoad = false;
                string SectionStr = "";
                double K1OHA = 0d;
                double K1OHB = 0d;

                mMatrixParameters = matrixparms;
                mMatrixParameters.Finalise();

                mLoadCaseList = new List<calsavikLoadCaseBase>();

                mMatrixParameters.DebugResults.AddRow("J O I S T  H O L E S", "", true);
                mMatrixParameters.DebugResults.AddRow("", "");
                if (mMatrixParameters.ProductAndSection.NumSections > 1)
                {
                    SectionStr = mMatrixParameters.Section.ToString() + "/";
                }
                mMatrixParameters.DebugResults.AddRow("Section", SectionStr + mMatrixParameters.Section.ToString() + " " + mMatrixParameters.Product.ToString());
                mMatrixParameters.DebugResults.AddRow("Cantilever A", mMatrixParameters.SpanSupportModified.CantileverALength.ToString());
                if (mMatrixParameters.SpanSupportModified.OHA.HasOutrigger) { mMatrixParameters.DebugResults.AddRow("   OutRigger", mMatrixParameters.SpanSupportModified.OHA.Outrigger.ProdSect.ToStringPretty()); }
                for (int span = 1; span <= mMatrixParameters.SpanSupportModified.SpanCount; span++)
                {
                    mMatrixParameters.DebugResults.AddRow("Span/bearing " + span.ToString(), mMatrixParameters.SpanSupportModified.ItemSpan(span).ToString());
                }
                mMatrixParameters.DebugResults.AddRow("Cantilever B", mMatrixParameters.SpanSupportModified.CantileverBLength.ToString());
                if (mMatrixParameters.SpanSupportModified.OHB.HasOutrigger) { mMatrixParameters.DebugResults.AddRow("   OutRigger", mMatrixParameters.SpanSupportModified.OHB.Outrigger.ProdSect.ToStringPretty()); }
                mMatrixParameters.DebugResults.AddRow("Spacing", mMatrixParameters.Spacing.ToString());
                mMatrixParameters.DebugResults.AddRow("Wind class", mMatrixParameters.WindClass.ToString());

                // For I-joists NumRatio is forced to 25 whatever its current value; other products
                // keep theirs, zero included.
                if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.iJoist)
                {
                    mMatrixParameters.NumRatio = 25;
                }
                //next do hole load cases

                //first do the dead load strength
                mMatrixParameters.CalculateRoofStuff(calsavikLoadCaseBase.eMatrixRunType.Joist);
                calsavikLoadCase_DeadLoadStrength lcDeadLoadStrength;
                mMatrixParameters.DebugResults.AddRow("Dead load strength", "", true);
                lcDeadLoadStrength = new calsavikLoadCase_DeadLoadStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                mLoadCaseList.Add(lcDeadLoadStrength);
                // GetK1andFactors(0, ...) writes this case's K1 into K1val, which then scales both
                // hole capacities in TestHoleLoadCase.
                lcDeadLoadStrength.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                TestHoleLoadCase(lcDeadLoadStrength, K1val, ref HoleFailNo);
                if (lcDeadLoadStrength.MatrixResults.UpliftList.Count > 0)
                {
                    mMatrixParameters.DebugResults.AddRow("Dead load strength for uplift", "", true);
                    RerunForUplift(lcDeadLoadStrength.MatrixResults.UpliftList, lcDeadLoadStrength);
                    TestHoleLoadCase(lcDeadLoadStrength, K1val, ref HoleFailNo);
                }
                lcDeadLoadStrength = null;

                //Next do lc Strength1

                MaxspanCntr = CountMaxSpans(mMatrixParameters, ref Do_Left, ref Do_Right, ref Rest);
                // One flag is shared across all Strength1 constructions and set by each
                // constructor through ref. A case is tested only when its constructor sets the
                // flag true.
                bool SpanUseForMax = false;
                // Cases for the longest spans get the ordinal i; the Strength1 cases built here
                // are not added to the load-case list.
                for (int i = 1; i <= MaxspanCntr; i++)
                {
                    mMatrixParameters.DebugResults.AddRow("Strength1 - Max span " + i.ToString(), "", true);
                    var lcStrength1 = new calsavikLoadCase_Strength1(mMatrixParameters, calsavikEnumTestOptions.DoingStrength, Convert.ToInt16(i), false, false, 0, ref SpanUseForMax);
                    if (SpanUseForMax)
                    {
                        lcStrength1.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                        TestHoleLoadCase(lcStrength1, K1val, ref HoleFailNo);
                        if (lcStrength1.MatrixResults.UpliftList.Count > 0)
                        {
                            mMatrixParameters.DebugResults.AddRow("Strength1 - Max span " + i.ToString() + " for uplift", "", true);
                            RerunForUplift(lcStrength1.MatrixResults.UpliftList, lcStrength1);
                            TestHoleLoadCase(lcStrength1, K1val, ref HoleFailNo);
                        }
                    }
                    lcStrength1 = null;
                }
                // End-span cases are built only when that end is not already a longest span, as
                // decided by CountMaxSpans.
                if (Do_Left)
                {
                    var lcStrength1 = new calsavikLoadCase_Strength1(mMatrixParameters, calsavikEnumTestOptions.DoingStrength, 0, true, false, 0, ref SpanUseForMax);
                    if (SpanUseForMax)
                    {
                        lcStrength1.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                        TestHoleLoadCase(lcStrength1, K1val, ref HoleFailNo);
                        if (lcStrength1.MatrixResults.UpliftList.Count > 0)
                        {
                            mMatrixParameters.DebugResults.AddRow("Strength1 - left span for uplift", "", true);
                            RerunForUplift(lcStrength1.MatrixResults.UpliftList, lcStrength1);
                            TestHoleLoadCase(lcStrength1, K1val, ref HoleFailNo);
                        }
                    }
                    lcStrength1 = null;
                }
                if (Do_Right)
                {
                    var lcStrength1 = new calsavikLoadCase_Strength1(mMatrixParameters, calsavikEnumTestOptions.DoingStrength, 0, false, true, 0, ref SpanUseForMax);
                    if (SpanUseForMax)
                    {
                        lcStrength1.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                        TestHoleLoadCase(lcStrength1, K1val, ref HoleFailNo);
                        if (lcStrength1.MatrixResults.UpliftList.Count > 0)
                        {
                            mMatrixParameters.DebugResults.AddRow("Strength1 - right span for uplift", "", true);
                            RerunForUplift(lcStrength1.MatrixResults.UpliftList, lcStrength1);
                            TestHoleLoadCase(lcStrength1, K1val, ref HoleFailNo);
                        }
                    }
                    lcStrength1 = null;
                }

                int i2 = 0;
                // For each remaining span, the running count i2 from 1 goes in the ordinal
                // argument and the span number i3 in the last one, with the right-side flag set.
                foreach (int i3 in Rest)
                {
                    i2 += 1;
                    mMatrixParameters.DebugResults.AddRow("Strength1 - Other spans", "", true);
                    var lcStrength1 = new calsavikLoadCase_Strength1(mMatrixParameters, calsavikEnumTestOptions.DoingStrength, i2, false, true, i3, ref SpanUseForMax);
                    if (SpanUseForMax)
                    {
                        lcStrength1.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                        TestHoleLoadCase(lcStrength1, K1val, ref HoleFailNo);
                        if (lcStrength1.MatrixResults.UpliftList.Count > 0)
                        {
                            mMatrixParameters.DebugResults.AddRow("Strength1 - right span for uplift", "", true);
                            RerunForUplift(lcStrength1.MatrixResults.UpliftList, lcStrength1);
                            TestHoleLoadCase(lcStrength1, K1val, ref HoleFailNo);
                        }
                        lcStrength1 = null;
                    }
                }

                // doing strength2
                mMatrixParameters.DebugResults.AddRow("Strength 2", "", true);

                // Strength2 is always tested, with its own K1.
                var lcStrength2 = new calsavikLoadCase_Strength2(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                lcStrength2.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                TestHoleLoadCase(lcStrength2, K1val, ref HoleFailNo);
                if (lcStrength2.MatrixResults.UpliftList.Count > 0)
                {
                    mMatrixParameters.DebugResults.AddRow("Strength 2 for uplift", "", true);
                    RerunForUplift(lcStrength2.MatrixResults.UpliftList, lcStrength2);
                    TestHoleLoadCase(lcStrength2, K1val, ref HoleFailNo);
                }
                lcStrength2 = null;

                //doing cantileverstrength for OH1
                if (mMatrixParameters.SpanSupportModified.CantileverALength >= 45)
                {
                    mMatrixParameters.DebugResults.AddRow("Cantilever Strength check - OH1", "", true);
                    var lcStrength2Cant = new calsavikLoadCase_CantileverStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength, true, false);
                    lcStrength2Cant.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                    TestHoleLoadCase(lcStrength2Cant, K1val, ref HoleFailNo);
                    if (lcStrength2Cant.MatrixResults.UpliftList.Count > 0)
                    {
                        mMatrixParameters.DebugResults.AddRow("Cantilever Strength check - OH1 for uplift", "", true);
                        RerunForUplift(lcStrength2Cant.MatrixResults.UpliftList, lcStrength2Cant);
                        TestHoleLoadCase(lcStrength2Cant, K1val, ref HoleFailNo);
                    }
                    lcStrength2Cant = null;
                }

                //doing cantileverstrength for OH2
                if (mMatrixParameters.SpanSupportModified.CantileverBLength >= 45)
                {
                    mMatrixParameters.DebugResults.AddRow("Cantilever Strength check - OH2", "", true);
                    mMatrixParameters.DebugResults.AddRow("Cantilever Strength check - OH1", "", true);
                    var lcStrength2Cant = new calsavikLoadCase_CantileverStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength, false, true);
                    lcStrength2Cant.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                    TestHoleLoadCase(lcStrength2Cant, K1val, ref HoleFailNo);
                    if (lcStrength2Cant.MatrixResults.UpliftList.Count > 0)
                    {
                        mMatrixParameters.DebugResults.AddRow("Cantilever Strength check - OH2 for uplift", "", true);
                        RerunForUplift(lcStrength2Cant.MatrixResults.UpliftList, lcStrength2Cant);
                        TestHoleLoadCase(lcStrength2Cant, K1val, ref HoleFailNo);
                    }
                    lcStrength2Cant = null;
                }

                // The point-load hole checks run only when the minus-supports set has wall point
                // loads; floor and roof concentrated loads do not trigger them.
                if (mMatrixParameters.AllLoadsMinusSupports.PointLoadWallColl.Count > 0)
                {

                    mMatrixParameters.DebugResults.AddRow("", "");
                    mMatrixParameters.DebugResults.AddRow("", "");
                    mMatrixParameters.DebugResults.AddRow("", "");
                    mMatrixParameters.DebugResults.AddRow("P O I N T  L O A D   A N A L Y S I S - H O L E S", "", true);
                    mMatrixParameters.DebugResults.AddRow("", "");
                    if (mMatrixParameters.ProductAndSection.NumSections > 1)
                    {
                        SectionStr = mMatrixParameters.ProductAndSection.NumSections.ToString() + "/";
                    }
                    mMatrixParameters.DebugResults.AddRow("Section", SectionStr + mMatrixParameters.Section.ToString() + " " + mMatrixParameters.Product.ProductDescription);
                    mMatrixParameters.DebugResults.AddRow("Cantilever A", mMatrixParameters.SpanSupportModified.CantileverALength.ToString());
                    for (int span = 1; span <= mMatrixParameters.SpanSupportModified.SpanCount; span++)
                    {
                        mMatrixParameters.DebugResults.AddRow("Span " + span.ToString(), mMatrixParameters.SpanSupportModified.ItemSpan(span).Pos.Length.ToString());
                    }
                    mMatrixParameters.DebugResults.AddRow("Cantilever B", mMatrixParameters.SpanSupportModified.CantileverBLength.ToString());
                    mMatrixParameters.DebugResults.AddRow("Spacing", mMatrixParameters.Spacing.ToString());
                    mMatrixParameters.DebugResults.AddRow("Wind class", mMatrixParameters.WindClass.ToString());

                    // In this section, wind comes only from wall point loads with positive RLW.
                    foreach (calsavikPointLoad_Wall PtLd in mMatrixParameters.AllLoads.PointLoadWallColl)
                    {
                        if (PtLd.RLW > 0d) { ThereIsWindLoad = true; }
                        mMatrixParameters.DebugResults.AddRow("Point Load position", PtLd.Position.StartPos.ToString());
                    }

                    mMatrixParameters.DebugResults.AddRow("-", "");

                    mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load strength - DL_factor * G", "", true);
                    calsavikLoadCase_PointLoadDeadLoadStrength lcPtLdDeadLoadStrength;
                    lcPtLdDeadLoadStrength = new calsavikLoadCase_PointLoadDeadLoadStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                    lcPtLdDeadLoadStrength.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                    TestHoleLoadCase(lcPtLdDeadLoadStrength, K1val, ref HoleFailNo);
                    if (lcPtLdDeadLoadStrength.MatrixResults.UpliftList.Count > 0)
                    {
                        mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load strength - DL_factor * G for upklift", "", true);
                        RerunForUplift(lcPtLdDeadLoadStrength.MatrixResults.UpliftList, lcPtLdDeadLoadStrength);
                        TestHoleLoadCase(lcPtLdDeadLoadStrength, K1val, ref HoleFailNo);
                    }
                    lcPtLdDeadLoadStrength = null;
                    mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load and Live load strength - Floor - DL_combined_factor * G + q_load_factor * Q", "", true);
                    calsavikLoadCase_PointLoadDeadLiveLoadFloorStrength lcPtLdDeadLiveFloorStrength;
                    lcPtLdDeadLiveFloorStrength = new calsavikLoadCase_PointLoadDeadLiveLoadFloorStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                    lcPtLdDeadLiveFloorStrength.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                    TestHoleLoadCase(lcPtLdDeadLiveFloorStrength, K1val, ref HoleFailNo);
                    if (lcPtLdDeadLiveFloorStrength.MatrixResults.UpliftList.Count > 0)
                    {
                        mMatrixParameters.DebugResults.AddRow("Point Load -  Dead load and Live load strength - Floor - DL_combined_factor * G + q_load_factor * Q for uplift", "", true);
                        RerunForUplift(lcPtLdDeadLiveFloorStrength.MatrixResults.UpliftList, lcPtLdDeadLiveFloorStrength);
                        TestHoleLoadCase(lcPtLdDeadLiveFloorStrength, K1val, ref HoleFailNo);
                    }
                    lcPtLdDeadLiveFloorStrength = null;

                    if (ThereIsWindLoad)
                    {
                        mMatrixParameters.DebugResults.AddRow("Point Load -   Dead load & wind load roof- DL_uplift * G + Wu", "", true);
                        var lcLoadCaseDeadWind = new calsavikLoadCase_DeadWindLoadUp(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                        lcLoadCaseDeadWind.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                        TestHoleLoadCase(lcLoadCaseDeadWind, K1val, ref HoleFailNo);
                        lcLoadCaseDeadWind = null;

                        var lcLoadCaseDeadWind2 = new calsavikLoadCase_DeadWindLoadDown(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                        lcLoadCaseDeadWind2.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                        TestHoleLoadCase(lcLoadCaseDeadWind2, K1val, ref HoleFailNo);
                        lcLoadCaseDeadWind2 = null;
                    }
                }


                // Snow strength is tested only when both snow strength and qRoofArea are positive.
                if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength > 0 && mMatrixParameters.qRoofArea > 0)
                {
                    mMatrixParameters.DebugResults.AddRow("Snow Load Strength", "", true);
                    calsavikLoadCase_SnowStrength lcLoadCaseSnowStrength;
                    lcLoadCaseSnowStrength = new calsavikLoadCase_SnowStrength(mMatrixParameters, calsavikEnumTestOptions.DoingStrength);
                    lcLoadCaseSnowStrength.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                    TestHoleLoadCase(lcLoadCaseSnowStrength, K1val, ref HoleFailNo);
                    if (lcLoadCaseSnowStrength.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcLoadCaseSnowStrength.MatrixResults.UpliftList, lcLoadCaseSnowStrength);
                        TestHoleLoadCase(lcLoadCaseSnowStrength, K1val, ref HoleFailNo);
                    }
                    lcLoadCaseSnowStrength = null;
                }

                //next do hole load point load live loads
                calsavikLoadCase_LiveLoadHole lcLiveLoadPtHole = null;
                calsavikPointLoad_Wall HolePtLd = null;
                // Each hole gets its own live-load case on a CloneParameters copy. The marker load
                // for the hole is added to the clone's load collection rather than to
                // mMatrixParameters.
                foreach (calsavikMemberHole Hole in mMatrixParameters.MemberHoles)
                {
                    var LocMatrixParms = mMatrixParameters.CloneParameters();
                    mMatrixParameters.DebugResults.AddRow("Point Load -  Hole Point Load Live Load - DL_combined_factor * G + q_load_factor * Q", "", true);
                    mMatrixParameters.DebugResults.AddRow("Hole at position " + Hole.CentrePosition, "", true);
                    // A wall point load at the hole centre with a set load of 0, marking the hole
                    // position in the clone's loads.
                    HolePtLd = new calsavikPointLoad_Wall();
                    HolePtLd.Position = new calsavikCS_Position(Hole.CentrePosition, 0);
                    HolePtLd.SetPointLoad = 0d;
                    LocMatrixParms.AllLoadsMinusSupports.PointLoadWallColl.Add(HolePtLd);
                    // The hole centre is also passed straight to the live-load hole case.
                    lcLiveLoadPtHole = new calsavikLoadCase_LiveLoadHole(LocMatrixParms, calsavikEnumTestOptions.DoingStrength, Hole.CentrePosition);
                    lcLiveLoadPtHole.GetK1andFactors(0, ref K1val, ref K1OHA, ref K1OHB);
                    TestHoleLoadCase(lcLiveLoadPtHole, K1val, ref HoleFailNo);
                    if (lcLiveLoadPtHole.MatrixResults.UpliftList.Count > 0)
                    {
                        mMatrixParameters.DebugResults.AddRow("Point Load -  Hole Point Load Live Load - DL_combined_factor * G + q_load_factor * Q for uplift", "", true);
                        RerunForUplift(lcLiveLoadPtHole.MatrixResults.UpliftList, lcLiveLoadPtHole);
                        TestHoleLoadCase(lcLiveLoadPtHole, K1val, ref HoleFailNo);
                    }
                    lcLiveLoadPtHole = null;
                }
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                throw e.AddTrace("HoleMatrix");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "HoleMatrix");
            }
        }

        /// <summary>
        /// Checks every hole against one load case's results and appends the number of each failing
        /// hole to HoleFailNo. For each hole it walks the member lengths, and where the running
        /// total lands within 0.01 of the hole centre it reads the shear and moment at that node.
        /// Shear capacity is the smaller of a web capacity reduced by the hole height and a joint
        /// capacity. Non-circular holes also get a combined flange stress check. Returns false if
        /// any check fails.
        /// </summary>
        private bool TestHoleLoadCase(calsavikLoadCaseBase LC, double K1, ref int[] HoleFailNo)
        {
            double TotLength = 0d;
            double HolePos = 0d;
            bool OK = true;
            double HoleShear = 0d;
            double PHIv = 0d;
            double JointShearCapacity = 0d;
            double WebShearCapacity = 0d;
            double HoleWidth = 0d;
            double HoleHeight = 0d;
            double Fpt = 0d;
            double AllowedM = 0d;
            double I = 0d;
            // i1 is the hole number reported on failure, counting from 1 in MemberHoles order.
            int i1 = 1;
            foreach (calsavikMemberHole MbrHole in mMatrixParameters.MemberHoles)
            {
                HolePos = MbrHole.CentrePosition;
                HoleWidth = MbrHole.Width;
                HoleHeight = MbrHole.HeightDiameter;
                TotLength = 0d;
                calsavikCS_Product prod = mMatrixParameters.Product;
                // The section is cast to an I-beam section; the web, flange and joint properties
                // below come from it.
                calsavikCS_IbeamSection ibeam = (calsavikCS_IbeamSection)mMatrixParameters.Section;
                // MemberLength is read from index 1 to MemberCount, so after member i the running
                // total is the position of that member's right-hand end.
                for (int i = 1; i <= LC.LCMatrixParameters.MemberNodes.MemberCount; i++)
                {
                    TotLength += LC.LCMatrixParameters.MemberNodes.MemberLength[i];
                    // Tolerance is 0.01 in the position units. Members of 1200 and 800 give totals
                    // 1200 and 2000, so a hole centred at 2000 matches i = 2, while one at 1999.5
                    // matches nothing and is not checked.
                    if (Math.Abs(TotLength - HolePos) <= 0.01)
                    {
                        mMatrixParameters.DebugResults.AddRow("", "");
                        mMatrixParameters.DebugResults.AddRow("At hole location from left", HolePos.ToString());
                        mMatrixParameters.DebugResults.AddRow("SupportM(" + Convert.ToString(i) + ")", LC.MatrixResults.SupportM[i].ToString("##0.00"));
                        mMatrixParameters.DebugResults.AddRow("SuppAV(" + Convert.ToString(i) + ")", LC.MatrixResults.SuppAV[i].ToString("##0.00"));
                        mMatrixParameters.DebugResults.AddRow("SuppBV(" + Convert.ToString((i - 1)) + ")", LC.MatrixResults.SuppBV[(i - 1)].ToString("##0.00"));
                        // The design shear is the larger magnitude of SuppBV(i-1) and SuppAV(i);
                        // values of -3.2 and 2.9 give 3.2.
                        HoleShear = Math.Max(Math.Abs(LC.MatrixResults.SuppBV[(i - 1)]), Math.Abs(LC.MatrixResults.SuppAV[i]));

                        // Web capacity uses the depth left after the hole, D1 minus the hole
                        // height, divided by 1000. PHI 0.9, FSPly 5, web 9.5, D1 240, hole 100 and
                        // K1 1 give 0.9 × 5 × 9.5 × 140 / 1000 = 5.985.
                        WebShearCapacity = Convert.ToDouble(prod.PHI * prod.FSPly * ibeam.WebThickness * (ibeam.D1 - HoleHeight) * K1 / 1000.0);
                        JointShearCapacity = Convert.ToDouble(prod.PHI * K1 * ibeam.VCapJoint);
                        // PHIv is the smaller capacity. With a joint capacity of 0.9 × 1 × 8 =
                        // 7.2, the web value 5.985 governs.
                        if (WebShearCapacity > JointShearCapacity)
                        {
                            PHIv = JointShearCapacity;
                        }
                        else
                        {
                            PHIv = WebShearCapacity;
                        }
                        mMatrixParameters.DebugResults.AddRow("vActual", HoleShear.ToString("##0.00"));
                        mMatrixParameters.DebugResults.AddRow("phi_v", PHIv.ToString("##0.00"));
                        // A hole fails when the shear exceeds PHIv; equality passes.
                        if (PHIv < HoleShear)
                        {
                            OK = false;
                            // The array grows by one (Length - 1 + 1 + 1 equals Length + 1) and
                            // the hole number goes in the new last slot. The same hole can
                            // therefore appear more than once: for shear and for moment, and again
                            // for each load case and each uplift retest.
                            Array.Resize(ref HoleFailNo, HoleFailNo.Length - 1 + 1 + 1);
                            HoleFailNo[HoleFailNo.Length - 1] = i1;
                            mMatrixParameters.DebugResults.AddRow("Hole did not meet design Criteria", "phi < vActual", true);
                        }

                        // Only non-circular holes get the moment check; circular holes are judged
                        // on shear alone.
                        if (MbrHole.HoleShape != calsavikEnumHoleShape.Circular)
                        {
                            // The bending term is the shear times half the hole width, times 1000,
                            // divided by twice FlangeDepth² × FlangeWidth / 6, the rectangular
                            // section modulus of one flange.
                            double bending = (HoleShear * (HoleWidth / 2) * 1000.0) / (2 * Math.Pow(ibeam.FlangeDepth, 2) * ibeam.FlangeWidth / 6.0);
                            // Fpt is the absolute moment at node i, times 10^6, divided by D1 ×
                            // AF.
                            Fpt = (Math.Abs(LC.MatrixResults.SupportM[i]) * Math.Pow(10, 6)) / (ibeam.D1 * ibeam.AF);
                            I = ((Math.Pow(ibeam.DepthEffective, 3) - Math.Pow(ibeam.DepthEffective - (2 * ibeam.FlangeDepth), 3)) * (ibeam.FlangeWidth / 12));
                            // AllowedM holds the demand: the summed stresses times I / (De/2). It
                            // is the value compared with the capacity below.
                            AllowedM = (bending + Fpt) * (I / (ibeam.DepthEffective / 2));
                            mMatrixParameters.DebugResults.AddRow("Total_moment", AllowedM.ToString("##0.00"));
                            mMatrixParameters.DebugResults.AddRow("(PHI * FT * K1*D1*Af)", (prod.PHI * ibeam.AlternateProperties.FT * K1 * ibeam.D1 * ibeam.AF).ToString("##0.00"));
                            // Fails when the demand exceeds PHI × FT × K1 × D1 × AF; equality
                            // passes.
                            if (AllowedM > prod.PHI * ibeam.AlternateProperties.FT * K1 * ibeam.D1 * ibeam.AF)
                            {
                                OK = false;
                                Array.Resize(ref HoleFailNo, HoleFailNo.Length - 1 + 1 + 1);
                                HoleFailNo[HoleFailNo.Length - 1] = i1;
                                mMatrixParameters.DebugResults.AddRow("Hole did not meet design Criteria", "Total_moment >  (phi*FT*K1*D1*Af)", true);
                            }
                        }
                    }
                }
                i1++;
            }
            return OK;
        }

        /// <summary>
        /// Rebuilds ThisJoist.SpanSupportModified with the listed supports removed and returns
        /// their positions in PointLoadPOsitions, with index 0 unused. SupportNos is read from
        /// index 1, and support k sits at the end of length segment k, where segment 1 is
        /// cantilever A. Example: cantilever A 600, spans 3000 and 4000, cantilever B 0, and
        /// SupportNos {_, 2} give position 3600 and a new layout of cantilever A 600, one span of
        /// 7000 and cantilever B 0.
        /// </summary>
        public static void CreateModifiedJoist(calsavikMatrixParameters ThisJoist, ref double[] PointLoadPOsitions, int[] SupportNos)
        {
            List<double> Cantis = new List<double>();
            double[] Lens = null;
            bool KeepSupport = false;
            double LocalDist = 0.0;
            int span = 0;
            int i2 = 0;
            double Dist = 0.0;
            PointLoadPOsitions = new double[1];
            // Lens leaves index 0 unused, then holds cantilever A at [1], the spans at
            // [2..SpanCount+1] and cantilever B in the last slot; two spans give five slots.
            Lens = new double[ThisJoist.SpanSupportModified.SpanCount + 2 + 1];
            Lens[1] = ThisJoist.SpanSupportModified.CantileverALength;
            span = 1;
            while (span <= ThisJoist.SpanSupportModified.SpanCount)
            {
                Lens[span + 1] = ThisJoist.SpanSupportModified.ItemSpan(span).Pos.Length;
                span += 1;
            }
            // The cantilever B length is read from OHB.Length, while A comes from
            // CantileverALength.
            Lens[Lens.Length - 1] = Convert.ToDouble(ThisJoist.SpanSupportModified.OHB.Length);


            //Now have the spans and cantilevers in an length array of doubles
            //## Find the point load positions and save them in an array
            i2 = 1;
            // For each listed support, sums segments from the left and records the running total
            // when the segment number equals the support number. In the example, support 2 gives
            // 600 + 3000 = 3600.
            while (i2 <= SupportNos.Length - 1)
            {
                Dist = 0.0;
                span = 1;
                while (span <= Lens.Length - 1)
                {
                    Dist = Dist + Lens[span];
                    if (span == SupportNos[i2])
                    {
                        Array.Resize(ref PointLoadPOsitions, PointLoadPOsitions.Length - 1 + 1 + 1);
                        // A support at position 0 (support 1 with no cantilever A) is recorded at
                        // 1.0 instead.
                        if (Dist == 0.0) { Dist = 1.0; }
                        PointLoadPOsitions[PointLoadPOsitions.Length - 1] = Dist;
                    }
                    span += 1;
                }
                i2 += 1;
            }

            // A second pass from the right merges segments across removed supports. LocalDist
            // keeps growing while the support at the segment's left end (number span − 1) is
            // listed, and is pushed to Cantis when it is not. In the example, span 4 pushes 0,
            // span 3 carries on past support 2, span 2 pushes 7000 and span 1 pushes 600, giving
            // Cantis {0, 7000, 600}.
            LocalDist = 0.0;
            span = Lens.Length - 1;
            while (span >= 1)
            {
                LocalDist += Lens[span];
                KeepSupport = false;
                i2 = SupportNos.Length - 1;
                while (i2 >= 1)
                {
                    if (SupportNos[i2] == span - 1)
                    {
                        KeepSupport = true;
                        break;
                    }
                    i2 += -1;
                }

                if (!KeepSupport)
                {
                    Cantis.Add(LocalDist);
                    LocalDist = 0.0;
                }
                span += -1;
            }

            // Cantis runs right to left: the last entry becomes cantilever A and entry 0
            // cantilever B. The entries between them, walked backwards, become the spans from left
            // to right. Lengths are truncated to int.
            ThisJoist.SpanSupportModified = new calsavikCS_SpanSupportCollection();
            ThisJoist.SpanSupportModified.OHA = new calsavikCantilever((int)Cantis[Cantis.Count - 1]);
            span = 0;
            calsavikSpanItem Item1;

            int LocalStart = ThisJoist.SpanSupportModified.CantileverALength;
            // Each span is written as a zero-length support item at LocalStart, followed by a span
            // item starting there with the merged length; LocalStart then moves on by that length.
            // In the example this gives a support at 600 and a span from 600 to 7600.
            for (int Counter = Cantis.Count - 2; Counter >= 1; Counter--)
            {

                Item1 = new calsavikSpanItem();
                Item1.SpanOrSupport = calsavikSpanItem.enumSpanSupport.Support;
                Item1.Pos = new calsavikCS_Position(LocalStart, 0);
                ThisJoist.SpanSupportModified.Add(Item1);
                Item1 = new calsavikSpanItem();
                Item1.Pos = new calsavikCS_Position(LocalStart, (int)Cantis[Counter]);
                ThisJoist.SpanSupportModified.Add(Item1);
                LocalStart += Item1.Pos.Length;
            }
            // A closing support after the last span, at 7600 in the example.
            Item1 = new calsavikSpanItem();
            Item1.SpanOrSupport = calsavikSpanItem.enumSpanSupport.Support;
            Item1.Pos = new calsavikCS_Position(LocalStart, 0);
            ThisJoist.SpanSupportModified.Add(Item1);
            ThisJoist.SpanSupportModified.OHB = new calsavikCantilever((int)Cantis[0]);
        }

        /// <summary>
        /// Replaces the uplifting supports reported by a load case with point loads and reruns the
        /// member as an uplift case appended to the list, tagged with the originating case's
        /// equation. It first decides whether any rerun should happen. When a rerun would leave no
        /// span, it either raises ScreenMessageEvent or throws a message-only exception, depending
        /// on the override setting and user group.
        /// </summary>
        private void RerunForUplift(List<calsavikCS_Uplift> UpliftList, calsavikLoadCaseBase FromLoadCase)
        {
            calsavikEnumLoadCaseEquation LCEqn = FromLoadCase.LoadCaseEquation;
            calsavikLoadCase_Uplift UpLCase = null;
            calsavikMatrixParameters UpliftMatrixParms = null;
            double[] PtPositions = null;
            int[] SupportNos = null;
            bool LetUpliftRun = false;
            bool ModifyMatrixParms = false;
            string PrintString = "";
            string PrintString2 = "";
            double Ldpos = 0.0;

            // Table runs skip uplift reruns entirely.
            if (mMatrixParameters.TableRun) { return; }

            try
            {
                ModifyMatrixParms = false;
                // Only single-span members are examined. ModifyMatrixParms becomes true when any
                // wall point load has SpanNo -1 or -2, or a floor or roof concentrated load starts
                // inside cantilever A or beyond the start of cantilever B.
                if (mMatrixParameters.SpanSupportModified.SpanCount == 1)
                {
                    foreach (calsavikPointLoad_Wall PtLd in mMatrixParameters.AllLoads.PointLoadWallColl)
                    {
                        if (PtLd.SpanNo == -1) { ModifyMatrixParms = true; }
                        if (PtLd.SpanNo == -2) { ModifyMatrixParms = true; }
                    }
                    foreach (calsavikPointLoad_FloorConcentrated PtLd in mMatrixParameters.AllLoads.PointLoadFloorConcentratedColl)
                    {
                        if (PtLd.Position.StartPos < mMatrixParameters.SpanSupportModified.CantileverALength) { ModifyMatrixParms = true; }
                        // The B boundary is total length minus cantilever B: with 600 + 4000 + 900
                        // it is 4600, so a load starting at 4601 counts and one at 4600 does not.
                        if (PtLd.Position.StartPos > mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength) { ModifyMatrixParms = true; }
                    }
                    foreach (calsavikPointLoad_RoofConcentrated PtLd in mMatrixParameters.AllLoads.PointLoadRoofConcentratedColl)
                    {
                        if (PtLd.Position.StartPos < mMatrixParameters.SpanSupportModified.CantileverALength) { ModifyMatrixParms = true; }
                        if (PtLd.Position.StartPos > mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength) { ModifyMatrixParms = true; }
                    }
                }

                // Without such loads, a cantilever whose adjacent span is at least twice its
                // length stops every rerun. Cantilever A 900 with a first span of 2000 (≥ 1800)
                // stops it, and the same test applies on side B; either side alone is enough.
                LetUpliftRun = true;
                if (!ModifyMatrixParms)
                {
                    if (mMatrixParameters.SpanSupportModified.CantileverALength > 0 && mMatrixParameters.SpanSupportModified.ItemSpan(1).Pos.Length >= mMatrixParameters.SpanSupportModified.CantileverALength * 2)
                    {
                        LetUpliftRun = false;
                    }
                    if (mMatrixParameters.SpanSupportModified.CantileverBLength > 0 && mMatrixParameters.SpanSupportModified.ItemSpan(mMatrixParameters.SpanSupportModified.SpanCount).Pos.Length >= mMatrixParameters.SpanSupportModified.CantileverBLength * 2)
                    {
                        LetUpliftRun = false;
                    }
                }

                if (LetUpliftRun)
                {
                    mMatrixParameters.DebugResults.AddRow("Uplift check", "Uplift check", true);
                    // Each uplift entry gets its own CloneParameters copy of mMatrixParameters and
                    // its own rebuilt span layout.
                    foreach (calsavikCS_Uplift Upl in UpliftList)
                    {
                        // SupportNos is sized one larger and filled from index 1, the layout
                        // CreateModifiedJoist reads.
                        SupportNos = new int[Upl.SupportNosCount + 1];
                        for (int i = 1; i <= Upl.SupportNosCount; i++)
                        {
                            SupportNos[i] = Upl.get_SupportNos(i);
                        }
                        UpliftMatrixParms = new calsavikMatrixParameters(mMatrixParameters.ProductCollection, mMatrixParameters.Country, mMatrixParameters.Region, mMatrixParameters.Settings);
                        UpliftMatrixParms = mMatrixParameters.CloneParameters();
                        CreateModifiedJoist(UpliftMatrixParms, ref PtPositions, SupportNos);
                        mMatrixParameters.DebugResults.AddRow("Modified span details", "");
                        for (int i = 1; i <= UpliftMatrixParms.SpanSupportModified.SpanCount; i++)
                        {
                            mMatrixParameters.DebugResults.AddRow("   Span " + System.Convert.ToString(i), UpliftMatrixParms.SpanSupportModified.ItemSpan(i).Pos.Length.ToString());
                        }
                        mMatrixParameters.DebugResults.AddRow("", "");
                        if (UpliftMatrixParms.SpanSupportModified.SpanCount > 0)
                        {
                            Ldpos = 0.0;
                            // The uplift result's distributed loads are laid end to end from
                            // position 0, each starting where the previous one ended; lengths 600
                            // and 3000 give loads over 0–600 and 600–3600. Positions are cast to
                            // int.
                            for (int i = 1; i <= Upl.LoadLengthCount; i++)
                            {
                                UpliftMatrixParms.AllLoadsMinusSupports.AddGenericLoad((int)Ldpos, (int)Upl.get_LoadLengths(i), Upl.get_LoadingArray(i));
                                Ldpos += Upl.get_LoadLengths(i);
                            }
                            // One wall point load per removed support, at the position from
                            // CreateModifiedJoist and with the value from get_PointLoads; both are
                            // indexed from 1 in the same order.
                            for (int i = 1; i <= PtPositions.Length - 1; i++)
                            {
                                calsavikPointLoad_Wall PtLd = new calsavikPointLoad_Wall();
                                PtLd.Position = new calsavikCS_Position((int)PtPositions[i], 0);
                                PtLd.SetPointLoad = Upl.get_PointLoads(i);
                                UpliftMatrixParms.AllLoadsMinusSupports.PointLoadWallColl.Add(PtLd);
                            }
                            // These steps come after the span rebuild and the load additions, so
                            // the new MemberNodes is built from the clone in its modified state
                            // before the uplift case is constructed.
                            UpliftMatrixParms.IsFinalised = false;
                            UpliftMatrixParms.ResetLoadsMinusSupports = false;
                            UpliftMatrixParms.MemberNodes = new calsavikMemberNodes(UpliftMatrixParms);
                            UpLCase = new calsavikLoadCase_Uplift(UpliftMatrixParms, Upl.TestOptions, Upl.kOne);
                            // The uplift case carries the originating case's equation, which
                            // CollateResults copies into its load-case record.
                            UpLCase.LoadCaseEquation = LCEqn;
                            mLoadCaseList.Add(UpLCase);
                        }
                        else if (mMatrixParameters.CALSAVIKOptions_Override || designITLists.VARIOUSLISTS.GetSystemInfo(mMatrixParameters.Country).SecurityList.UserInGroup("EXT"))
                        {
                            // Reached when no span remains and either the override is set or the
                            // user is in group "EXT". The message has %1 and %2 replaced by the
                            // trading name and the CONTACT_PHONE string and goes to
                            // ScreenMessageEvent subscribers. No uplift case is added for this
                            // entry.
                            string StrMsg = "Additional Tie-down is required for at least one of the supports. General Users can not continue.\r\n";
                            StrMsg += "As the designer you will need to provide sufficent tie-down and ensure that the load path is completed with the transfer of this load.  \r\n";
                            StrMsg += "This information is provided on an all care, no responsibility basis. If you have any queries please  contact %1 on %2";
                            StrMsg = StrMsg.Replace("%1", calsavikCS_GlobalProcedures.TradingName(mMatrixParameters, mMatrixParameters.Country));
                            StrMsg = StrMsg.Replace("%2", calsavikCS_GlobalProcedures.GetString(mMatrixParameters.Country, mMatrixParameters, "CONTACT_PHONE"));
                            ScreenMessageEvent(this, new ScreenMesageEventArgs(StrMsg));
                        }
                        else
                        {
                            // Otherwise the run stops: the message is written to the debug output
                            // and thrown as a message-only exception, which the catch below
                            // rethrows.
                            PrintString = "Additional Tie-down is required at one of the supports.  This may be due to the ratio of the cantilever to the backspan.\r\n";
                            PrintString2 = "Contact ";
                            PrintString2 += calsavikCS_GlobalProcedures.GetString(mMatrixParameters.Country, this, "CONTACT_ADVICE");
                            var calsavikCSExcMsgOnly = new calsavikCS_ExceptionMessageOnly(PrintString + PrintString2);
                            mMatrixParameters.DebugResults.AddRow((PrintString + PrintString2), "", true);
                            throw calsavikCSExcMsgOnly;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Builds the Strength1 cases chosen by CountMaxSpans: one per longest span, one for each
        /// end span that is not a longest span, and one for each remaining span. A case is added to
        /// the list only when its constructor sets UseSpanForMax, but the uplift reruns happen for
        /// every case that reports uplift, whether it was added or not.
        /// </summary>
        private void Strength1MaxSpans()
        {
            calsavikLoadCase_Strength1 lcStrength1;
            int MaxSpanCount = 0;
            bool DoLeftSpan = false;
            bool DoRightSpan = false;
            List<int> OtherSpans = null;
            int Cntr = 0;
            bool UseSpanForMax = false;
            try
            {
                // CountMaxSpans assigns OtherSpans a new list before it is read here.
                MaxSpanCount = CountMaxSpans(mMatrixParameters, ref DoLeftSpan, ref DoRightSpan, ref OtherSpans);
                for (Cntr = 1; Cntr <= MaxSpanCount; Cntr++)
                {
                    // Cntr runs from 1 to MaxSpanCount and is passed as the longest-span ordinal;
                    // two equal longest spans give ordinals 1 and 2.
                    lcStrength1 = new calsavikLoadCase_Strength1(mMatrixParameters, calsavikEnumTestOptions.DoingStrength, Cntr, false, false, 0, ref UseSpanForMax);
                    if (UseSpanForMax)
                    {
                        mLoadCaseList.Add(lcStrength1);
                    }
                    if (lcStrength1.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcStrength1.MatrixResults.UpliftList, lcStrength1);
                    }
                    lcStrength1 = null;
                }
                if (DoLeftSpan)
                {
                    // Left end-span case: ordinal 0 with the left flag set.
                    lcStrength1 = new calsavikLoadCase_Strength1(mMatrixParameters, calsavikEnumTestOptions.DoingStrength, 0, true, false, 0, ref UseSpanForMax);
                    if (UseSpanForMax)
                    {
                        mLoadCaseList.Add(lcStrength1);
                    }
                    if (lcStrength1.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcStrength1.MatrixResults.UpliftList, lcStrength1);
                    }
                    lcStrength1 = null;
                }

                if (DoRightSpan)
                {
                    lcStrength1 = new calsavikLoadCase_Strength1(mMatrixParameters, calsavikEnumTestOptions.DoingStrength, Cntr, false, true, 0, ref UseSpanForMax);
                    if (UseSpanForMax)
                    {
                        mLoadCaseList.Add(lcStrength1);
                    }
                    if (lcStrength1.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcStrength1.MatrixResults.UpliftList, lcStrength1);
                    }
                    lcStrength1 = null;
                }

                if (OtherSpans.Count > 0)
                {
                    foreach (int I in OtherSpans)
                    {
                        // Remaining spans: ordinal 0, no side flags, and the span number in the
                        // last argument.
                        lcStrength1 = new calsavikLoadCase_Strength1(mMatrixParameters, calsavikEnumTestOptions.DoingStrength, Convert.ToInt16(0), false, false, I, ref UseSpanForMax);
                        if (UseSpanForMax)
                        {
                            mLoadCaseList.Add(lcStrength1);
                        }
                        if (lcStrength1.MatrixResults.UpliftList.Count > 0)
                        {
                            RerunForUplift(lcStrength1.MatrixResults.UpliftList, lcStrength1);
                        }
                        lcStrength1 = null;
                    }


                }
            }
            catch (Exception e)
            {
                // Every exception, including those from RerunForUplift, is replaced by a new
                // calsavikCS_Exception built from the message text only, so the original exception
                // object is not passed on.
                throw new calsavikCS_Exception(e.Message, "Strength1MaxSpans");
            }
        }

        /// <summary>
        /// Adds one LiveLoadMaxEndSpans deflection case per span, numbered 1 to SpanCount, each
        /// followed by uplift reruns when it reports uplift. With zero spans nothing is added.
        /// </summary>
        private void LiveLoadMaxSpans()
        {
            short Cntr = 0;
            try
            {
                Cntr = 1;
                while (Cntr <= mMatrixParameters.SpanSupportModified.SpanCount)
                {
                    mMatrixParameters.DebugResults.AddRow("Live Load Loading - span " + Cntr.ToString(), "", true);
                    calsavikLoadCase_LiveLoadMaxEndSpans lcLiveLoadEnd = new calsavikLoadCase_LiveLoadMaxEndSpans(mMatrixParameters, calsavikEnumTestOptions.DoingDeflection, Cntr);
                    mLoadCaseList.Add(lcLiveLoadEnd);
                    if (lcLiveLoadEnd.MatrixResults.UpliftList.Count > 0)
                    {
                        RerunForUplift(lcLiveLoadEnd.MatrixResults.UpliftList, lcLiveLoadEnd);
                    }
                    lcLiveLoadEnd = null;
                    Cntr = Convert.ToInt16(Cntr + 1);
                }
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e.Message, "LiveLoadMaxSpans");
            }
        }

        /// <summary>
        /// Counts the spans whose length equals MaximumSpan and sorts the rest. DoLeft and DoRight
        /// say whether the first or last span still needs its own case; each is false when that
        /// span is itself a longest span. Rest receives every span that is neither. Four spans with
        /// only span 2 longest return 1 with both flags true and Rest {3}. Three spans with spans 2
        /// and 3 longest return 2, DoLeft true, DoRight false, Rest empty.
        /// </summary>
        public int CountMaxSpans(calsavikMatrixParameters mParms, ref bool DoLeft, ref bool DoRight, ref System.Collections.Generic.List<int> Rest)
        {
            System.Collections.Generic.List<int> TempList = new List<int>();
            int LongestFound = 0;
            calsavikCS_SpanSupportCollection SpanSupports = mParms.SpanSupportModified;
            Rest = new List<int>();
            DoLeft = true;
            DoRight = true;
            for (int Spand = 1; Spand <= SpanSupports.SpanCount; Spand++)
            {
                // Exact equality, so a span just short of MaximumSpan is not treated as a longest
                // span.
                if (SpanSupports.ItemSpan(Spand).Pos.Length == SpanSupports.MaximumSpan)
                {
                    if (Spand == 1) { DoLeft = false; }
                    if (Spand == SpanSupports.SpanCount) { DoRight = false; }
                    LongestFound = LongestFound + 1;
                    TempList.Add(Spand);
                }
            }
            // Adding the end spans to TempList keeps them out of Rest.
            if (DoLeft) { TempList.Add(1); }
            if (DoRight) { TempList.Add(SpanSupports.SpanCount); }
            for (int Spand = 1; Spand <= SpanSupports.SpanCount; Spand++)
            {
                if (!TempList.Contains(Spand))
                {
                    Rest.Add(Spand);
                }
            }
            // If no span equals MaximumSpan, this returns 0 with both flags still true, and Rest
            // holds only the inner spans.
            return LongestFound;
        }

        /// <summary>
        /// Reduces every load case in the list to one summary. It keeps the lowest of each ratio
        /// across cases, one deflection record per case for the main span and for cantilevers A and
        /// B, all support reactions grouped by support number, and every point load result. Each
        /// ratio starts from whatever the summary's constructor sets and is rounded to 2 decimals
        /// at the end.
        /// </summary>
        private calsavikCS_MatrixCollatedScenarioResults CollateResults()
        {
            try
            {

                calsavikCS_LoadCase LCase;
                double LLDefl = 0;                        //ll  = Live load limiting deflection
                double SelfWtPtDefln = 0;                 //estimated deflection
                double J2Factor = 0;
                calsavikCS_MatrixCollatedScenarioResults ScenarioRes = new calsavikCS_MatrixCollatedScenarioResults(mMatrixParameters);
                // The reactions collection is sized by the support count of the current span
                // layout.
                ScenarioRes.Reactions = new calsavikCS_LoadCaseReactions(mMatrixParameters.SpanSupportModified.SupportCount);
                ScenarioRes.Spacing = mMatrixParameters.Spacing;
                foreach (calsavikLoadCaseBase LC in mLoadCaseList)
                {
                    // Each ratio keeps the smallest value seen; the comparisons use unrounded
                    // values.
                    if (LC.MatrixResults.MinShear < ScenarioRes.MinShear) { ScenarioRes.MinShear = LC.MatrixResults.MinShear; }
                    if (LC.MatrixResults.RigidityRatio < ScenarioRes.LowestRigidityRatio) { ScenarioRes.LowestRigidityRatio = LC.MatrixResults.RigidityRatio; }
                    if (LC.MatrixResults.DesignStrengthRatio < ScenarioRes.LowestStrengthRatio) { ScenarioRes.LowestStrengthRatio = LC.MatrixResults.DesignStrengthRatio; }
                    if (LC.MatrixResults.OHARigRatio < ScenarioRes.LowestOH1RigRatio) { ScenarioRes.LowestOH1RigRatio = LC.MatrixResults.OHARigRatio; }
                    if (LC.MatrixResults.OHAStrengthRatio < ScenarioRes.LowestOH1StrengthRatio) { ScenarioRes.LowestOH1StrengthRatio = LC.MatrixResults.OHAStrengthRatio; }
                    if (LC.MatrixResults.OHBRigRatio < ScenarioRes.LowestOH2RigRatio) { ScenarioRes.LowestOH2RigRatio = LC.MatrixResults.OHBRigRatio; }
                    if (LC.MatrixResults.OHBStrengthRatio < ScenarioRes.LowestOH2StrengthRatio) { ScenarioRes.LowestOH2StrengthRatio = LC.MatrixResults.OHBStrengthRatio; }

                    LLDefl = LC.MatrixResults.LoadCaseLimitOnAvgDeflection;
                    SelfWtPtDefln = LC.MatrixResults.LoadCaseEstimatedAvgDeflection;
                    J2Factor = LC.MatrixResults.J2GLTAAFactor;
                    // A case adds a main deflection record only when its rigidity ratio is below
                    // LARGE_NUMBER; cases at or above it still count toward the shear and strength
                    // minima.
                    if (LC.MatrixResults.RigidityRatio < calsavikCS_GlobalConstants.LARGE_NUMBER)
                    {
                        LCase = new calsavikCS_LoadCase(LC.LoadCaseId, LC.LoadCaseEquation, LLDefl, SelfWtPtDefln, LC.MatrixResults.RigidityRatio, J2Factor);
                        ScenarioRes.LoadCaseCollection.Add(LCase);
                    }
                    // Overhang records also require that cantilever to have a length above 0, and
                    // they reuse the case's J2Factor.
                    if (mMatrixParameters.SpanSupportModified.CantileverALength > 0 && LC.MatrixResults.OHARigRatio < calsavikCS_GlobalConstants.LARGE_NUMBER)
                    {
                        LLDefl = LC.MatrixResults.LoadCaseLimitOnAvgDeflection_OH1;
                        SelfWtPtDefln = LC.MatrixResults.LoadCaseEstimatedAvgDeflection_OH1;
                        LCase = new calsavikCS_LoadCase(LC.LoadCaseId, LC.LoadCaseEquation, LLDefl, SelfWtPtDefln, LC.MatrixResults.OHARigRatio, J2Factor);
                        ScenarioRes.OverhangLoadCaseCollection.Add(LCase);
                    }
                    if (mMatrixParameters.SpanSupportModified.CantileverBLength > 0 && LC.MatrixResults.OHBRigRatio < calsavikCS_GlobalConstants.LARGE_NUMBER)
                    {
                        LLDefl = LC.MatrixResults.LoadCaseLimitOnAvgDeflection_OH2;
                        SelfWtPtDefln = LC.MatrixResults.LoadCaseEstimatedAvgDeflection_OH2;
                        LCase = new calsavikCS_LoadCase(LC.LoadCaseId, LC.LoadCaseEquation, LLDefl, SelfWtPtDefln, LC.MatrixResults.OHBRigRatio, J2Factor);
                        ScenarioRes.OverhangBLoadCaseCollection.Add(LCase);
                    }

                    // Cases with null reactions are skipped; each reaction is filed under its own
                    // support number, SuNo.
                    if (LC.MatrixResults.LoadCaseReactions != null)
                    {
                        foreach (calsavikCS_LoadCaseSupportReactions SupRes in LC.MatrixResults.LoadCaseReactions)
                        {
                            foreach (calsavikCS_LoadCaseReaction UltReaction in SupRes)
                            {
                                ScenarioRes.Reactions.AddReaction(UltReaction.SuNo, UltReaction);
                            }
                        }
                    }
                    // Point load results are appended in case order, each case's entries added as
                    // they are.
                    foreach (calsavikCS_PointLoadResults PtLdRes in LC.MatrixResults.PointLoadResults)
                    {
                        ScenarioRes.PointLoadResults.Add(PtLdRes);
                    }
                }
                // Math.Round to 2 places, so 0.8763 becomes 0.88; by default, exact midpoints
                // round to the even digit.
                ScenarioRes.LowestOH1RigRatio = Math.Round(ScenarioRes.LowestOH1RigRatio, 2);
                ScenarioRes.LowestOH1StrengthRatio = Math.Round(ScenarioRes.LowestOH1StrengthRatio, 2);
                ScenarioRes.LowestOH2RigRatio = Math.Round(ScenarioRes.LowestOH2RigRatio, 2);
                ScenarioRes.LowestOH2StrengthRatio = Math.Round(ScenarioRes.LowestOH2StrengthRatio, 2);
                ScenarioRes.LowestRigidityRatio = Math.Round(ScenarioRes.LowestRigidityRatio, 2);
                ScenarioRes.LowestStrengthRatio = Math.Round(ScenarioRes.LowestStrengthRatio, 2);
                return ScenarioRes;
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("CollateResults");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "CollateResults");
            }
        }

        private void CreateTraceFiles(calsavikLoadCaseBase LC)
        {
        }
    }
}
