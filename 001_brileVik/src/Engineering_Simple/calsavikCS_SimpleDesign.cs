/*
 * Turns a pipe-delimited list of design inputs into filtered, sorted lists of structural member
 * results for one design screen. AnalyseMember parses the inputs into a fresh parameter set and
 * passes it to the engineering run. It then resolves and rewrites installation notes and narrows
 * the output through RefineResults, which chains RestructureOutput, RemoveFailedBearingsFromOutput
 * and RemoveExtraItemsFromOutput using screen-specific breadth and section-count rules. The
 * outcome is kept in shared fields: the full set, the refined set handed out, a snapshot of the
 * first refined set, and the passing set before trimming. GetDepthOptions, GetDepthResults and
 * CreateMember read that state, so they need AnalyseMember to have run first; CallAfloor and
 * CallARafter use their own parameter sets and leave it alone.
 */
using solsaFen.Members;
using solsaFen.Parameters;
using solsaFen.Results;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace solsaFen.Engineering_Simple
{
	public class calsavikCS_SimpleDesign : calsavikCS_DesignBase
	{
		/// <summary>
		/// Everything the engineering run returned. RefineResults replaces it with a copy that
		/// drops disallowed breadth and section-count combinations, and GetDepthOptions and
		/// GetDepthResults then read that narrowed set.
		/// </summary>
		private calsavikColl_CalcResults_AllSimple mAllResults;
		public calsavikColl_CalcResults_AllSimple AllResults
		{
			get { return mAllResults; }
		}

		/// <summary>
		/// The list most recently handed to the caller. AnalyseMember sets it, and GetDepthResults
		/// replaces it with a per-depth list.
		/// </summary>
		private calsavikColl_CalcResults_AllSimple mRefinedResults;
		public calsavikColl_CalcResults_AllSimple RefinedResults
		{
			get { return mRefinedResults; }
		}

		/// <summary>
		/// A separate copy of the first refined list, so GetDepthResults(0) can go back to it after
		/// mRefinedResults has been replaced.
		/// </summary>
		private calsavikColl_CalcResults_AllSimple mInitialRefinedResults;

		/// <summary>
		/// Every passing result, sorted, before the duplicate trimming and solid-sawn cap in
		/// RefineResults. Only the RefineResults path assigns it, so it is not updated when
		/// ReturnAllResults or either option flag takes another route.
		/// </summary>
		private calsavikColl_CalcResults_AllSimple mAllPassedResults;
		public calsavikColl_CalcResults_AllSimple AllPassedResults
		{
			get { return mAllPassedResults; }
		}

		/// <summary>
		/// Rebuilt on each AnalyseMember call. CreateMember and the depth methods read it
		/// afterwards, so they reflect the most recent analysis.
		/// </summary>
		private calsavikDesignITParameters mDesignITParameters;

		public delegate void MessageEvent(object sender, ScreenMesageEventArgs e);
		public event MessageEvent AnalysisMessageEvent;

		private calsavikColl_Products mProductCollection;

		public calsavikCS_SimpleDesign(calsavikColl_Products ProdColl, calsavikEnumCountry Country, calsavikCS_Region Region, calsavikCS_Settings inSettings, calsavikCS_WindClass Wind, calsavikCS_SnowLoad Snow)
		{
			JsonId = "calsavikCS_SimpleDesign";
			this.mProductCollection = ProdColl;
			mWindClass = Wind;
			mSnowLoad = Snow;
			mCountry = Country;
			mRegion = Region;
			Settings = inSettings;
		}

		/// <summary>
		/// Sets only JsonId. The product collection, country, region, wind, snow and settings keep
		/// whatever values they otherwise have.
		/// </summary>
		public calsavikCS_SimpleDesign()
		{
			JsonId = "calsavikCS_SimpleDesign";
		}

		#region Analysis

		/// <summary>
		/// Each entry of DesignInputs has the form NAME=value or NAME=value=value2, and entries are
		/// separated by '|'. For example, "SCREEN=RAFTER|SPAN_M=4.2|PROD=X" sets the screen, stores
		/// SPAN_M as a design input and adds product X. SCREEN should come before any PROD entry,
		/// because AlterProductWithContext reads the screen name while the product is being added.
		/// </summary>
		public void AnalyseMember(string DesignInputs, out calsavikColl_CalcResults_AllSimple RefinedResults, bool ReturnAllResults = false)
		{
			try
			{
				string[] Items = DesignInputs.Split('|');
				
				string[] Item;
				string Value, Value2 = "";
				calsavikCS_Product UseProduct = null;
				bool doUseSnowLoading = false;
				bool doUseWind = false;
				List<calsavikCS_Product> chosenProducts = new List<calsavikCS_Product>();
				bool isGluLam = false;
				// A new parameter set is built on every call, so inputs from an earlier analysis
				// are not carried over.
				mDesignITParameters = new calsavikDesignITParameters(mProductCollection, mCountry, mRegion, Settings);
				mDesignITParameters.CALSAVIKSpecialOptions = mCALSAVIKOptions;


				foreach (var passItem in Items)
				{
					// Carriage returns are stripped so that input with Windows line endings still
					// produces clean names and values. Entries that end up empty are skipped.
					var iItem = passItem.Replace("\r", "");
					if (iItem != "")
					{
						Item = iItem.Split('=');

						var variableName = Item[0].Trim();
						// A non-empty entry without '=' fails at Item[1]; the catch below rethrows
						// that failure as a calsavikCS_Exception.
						Value = Item[1];
						Value2 = "";
						if (Item.Length == 3)
						{
							Value2 = Item[2];
						}
						switch (variableName)
                        {
							case "SCREEN":
								mDesignITParameters.ScreenName = GetScreenEnum(Value);
								break;
							case "ENABLESNOW":
								doUseSnowLoading = Value.ToUpper() == "TRUE";
								break;
							case "ENABLEWIND":
								doUseWind = Value.ToUpper() == "TRUE";
								break;
							case "PROD":
								// Each product is a clone from the collection, so the context
								// change made next is applied to this copy and not to the
								// collection entry.
								UseProduct = mDesignITParameters.ProductCollection.Item(Value, true).Clone();
								AlterProductWithContext(mDesignITParameters, ref UseProduct);
								chosenProducts.Add(UseProduct);
								if (UseProduct.IsGlulam())
								{
									isGluLam = true;
								}
								break;
							default:
								// Any name not handled above is passed through unchanged as a
								// generic design input, with the optional third field as its
								// second value.
								mDesignITParameters.AddDesignInput = new calsavikCS_DesignInput(variableName, Value, Value2);
								break;
						}
					}
				}
				// Wind and snow inputs are added after the parse loop, so the enable flags work
				// wherever they appear in the string.
				if (doUseWind)
				{
					mDesignITParameters.AddDesignInput = new calsavikCS_DesignInput("WIND", mWindClass.Id);
				}

				if (doUseSnowLoading)
				{
					// When no snow load is set, an empty zone with altitude "0" is written, so the
					// engine still receives both snow inputs.
					if (mSnowLoad != null)
					{
						mDesignITParameters.AddDesignInput = new calsavikCS_DesignInput("SNOWZONE", mSnowLoad.SnowZone);
						mDesignITParameters.AddDesignInput = new calsavikCS_DesignInput("SNOWALT", mSnowLoad.Altitude.ToString());
					}
					else
					{
						mDesignITParameters.AddDesignInput = new calsavikCS_DesignInput("SNOWZONE", "");
						mDesignITParameters.AddDesignInput = new calsavikCS_DesignInput("SNOWALT", "0");
					}
				}

				// The glulam mode inputs are added only if at least one PROD entry was glulam.
				if (isGluLam)
				{
					if (Settings.GLTAAServiceabilityCriteriaEnum == calsavikEnum_GLTAAServiceabilityCriteria.GLTAACriteria)
					{
						mDesignITParameters.AddDesignInput = new calsavikCS_DesignInput("GLTAAMODE", "true", "");
						mDesignITParameters.AddDesignInput = new calsavikCS_DesignInput("GLTAASERVICE", Settings.GLTAAServiceClass.ToString(), "");
					}
					else
					{
						mDesignITParameters.AddDesignInput = new calsavikCS_DesignInput("GLTAAMODE", "false", "");
					}
				}

				// add unspecified solid sawn options in special options
				if (mCALSAVIKOptions.CALSAVIKOption_ShowAllSolid)
				{
					// This option discards the PROD selections and uses every Solid product in the
					// collection instead. Those products are taken as they are, without the clone
					// and context change applied above.
					chosenProducts.Clear();
					foreach (var prod in mDesignITParameters.ProductCollection)
					{
						if (prod.CrossSection == calsavikEnumCrossSection.Solid)
						{
							chosenProducts.Add(prod);
						}
					}
				}

				foreach (calsavikCS_Product iPrdoduct in chosenProducts)
				{
					mDesignITParameters.AddProduct(iPrdoduct);
				}
				
				//
				// Model validation of the inputs
				//
				string modelValidationResult = calsavikCS_Validations.ValidateScreenInputs(mDesignITParameters, chosenProducts);
				// A validation message is only raised as an event. The analysis still continues
				// with the same inputs.
				if (!string.IsNullOrWhiteSpace(modelValidationResult))
				{
					ScreenMesageEventArgs mes = new ScreenMesageEventArgs(modelValidationResult);
					AnalysisMessageEvent?.Invoke(this, mes);
				}

				calsavikColl_CalcResults_AllSimple mSimpleAllResults = null;
				
				//
				// Apply Load Combos vs Models, Calcs
				//
				// Apply model and calc to the beam loads
				calsavikDesignITEngineering.RunEngineering(mDesignITParameters, out mSimpleAllResults);

				// This must be stored before note handling and refining, because those steps read
				// mAllResults and not the local variable.
				mAllResults = mSimpleAllResults;

				// modify installation notes for non-CALSAVIK products
				ResolveInstallNotes(mSimpleAllResults);
				AlterInstallNotesForOtherProducts();

				string tMsg_FormatErr = "";
				// Either flag returns an unfiltered copy of every result and skips refining,
				// including its message.
				if (ReturnAllResults | mCALSAVIKOptions.CALSAVIKOption_RunSpanTables)
				{
					RefinedResults = new calsavikColl_CalcResults_AllSimple();
					RefinedResults.AddRange(mSimpleAllResults);
				}
				else
				{
					if (CALSAVIKOptions.CALSAVIKOption_ShowAllOutput)
					{
						// This option shows near misses too: only results with both ratios below
						// 0.1 are dropped, then the rest are sorted.
						RefinedResults = CALSAVIKOption_RefineResults(mDesignITParameters, out tMsg_FormatErr);
						RefinedResults.DoSort();
					}
					else
					{
						RefinedResults = RefineResults(mDesignITParameters, out tMsg_FormatErr);
					}
					if (!string.IsNullOrWhiteSpace(tMsg_FormatErr))
					{
						AnalysisMessageEvent?.Invoke(this, new ScreenMesageEventArgs(tMsg_FormatErr));
					}
				}

				// An empty result list is reported as an exception rather than returned, so
				// callers never receive an empty refined set.
				if (RefinedResults.Count == 0)
				{
					throw new calsavikCS_Exception("No adequate member exists", "AnalyseMember");
				}
				mRefinedResults = RefinedResults;

				// Kept as a separate collection so that later changes to mRefinedResults by
				// GetDepthResults do not change this baseline.
				mInitialRefinedResults = new calsavikColl_CalcResults_AllSimple();
				mInitialRefinedResults.AddRange(RefinedResults);


			}
			catch (calsavikCS_Exception Ex)
			{ throw Ex.AddTrace("AnalyseMember"); }
			catch (Exception Ex)
			{ throw new calsavikCS_Exception(Ex, "AnalyseMember"); }
		}

		/// <summary>
		/// Skipped for stud, post, wind beam, wall plate and deck screens, whose notes are kept
		/// exactly as ResolveInstallNotes produced them.
		/// </summary>
		private void AlterInstallNotesForOtherProducts()
		{
			if (!mDesignITParameters.ScreenIsStud() && !mDesignITParameters.ScreenIsPost() && mDesignITParameters.ScreenName != calsavikEnumScreenNames.WINDBEAM && !mDesignITParameters.ScreenIsWallPlate() && !mDesignITParameters.ScreenIsDeck())
				foreach (calsavikCS_SimpleCalcResults Result in mAllResults)
				{
					calsavikCS_SimpleCalcResults iEngResult = Result;
					AlterInstallNotesForOtherProduct(ref iEngResult);
				}

		}

		/// <summary>
		/// Rebuilds a result's notes by text prefix, compared in upper case so case does not
		/// matter. Some notes are kept, some are replaced by a new note that holds only the
		/// rewritten short text, and any note whose prefix is not listed is dropped. This applies
		/// only when the product is not an EWP, or is an EWP that is not a CALSAVIK product.
		/// </summary>
		private void AlterInstallNotesForOtherProduct(ref calsavikCS_SimpleCalcResults Result)
		{
			calsavikCS_InstallationNote outNote = null;
			List<calsavikCS_InstallationNote> tempNotes = new List<calsavikCS_InstallationNote>();
			string tStrUpper = "";
			string tStrOrig = "";

			calsavikCS_Product tProduct = Result.ProductAndSection.Product;
			if (tProduct != null && (!tProduct.IsEWP() | (tProduct.IsEWP() && !tProduct.IsCALSAVIKProduct)))
			{
				tempNotes = new List<calsavikCS_InstallationNote>();
				foreach (calsavikCS_InstallationNote inNote in Result.Notes)
				{
					outNote = inNote.Clone();
					tempNotes.Add(inNote);
				}
				// The original notes are copied to tempNotes first, because the collection is
				// cleared and refilled while they are being read.
				Result.Notes.Clear();
				foreach (calsavikCS_InstallationNote Note in tempNotes)
				{
					outNote = null;
					tStrUpper = Note.ShortText.ToUpper();
					tStrOrig = Note.ShortText;
					if (tStrUpper.StartsWith("PROVIDE AT LEAST") || tStrUpper.StartsWith("MINIMUM BEARING"))
					{
						Result.Notes.Add(Note.Clone());
					}
					else if (tStrUpper.StartsWith("INSTALL IN ACCORDANCE WITH HYJOIST"))
					{
						outNote = new calsavikCS_InstallationNote();
						outNote.ShortText = "Install in accordance with manufacturers literature";
					}
					else if (tStrUpper.StartsWith("BEARING REQUIREMENTS FOR JOISTS"))
					{
						Result.Notes.Add(Note.Clone());
					}
					else if (tStrUpper.StartsWith("REFER TO AN ENGINEER"))
					{
						Result.Notes.Add(Note.Clone());
					}
					else if (tStrUpper.StartsWith("NAIL LAMINATION"))
					{
						outNote = new calsavikCS_InstallationNote();
						if (tProduct.IsGlulam())
						{
							outNote.ShortText = "Nail lamination required - refer manufacturers literature";
						}
						else
						{
							outNote.ShortText = "Nail lamination required - refer AS 1684";
						}
					}
					else if (tStrUpper.StartsWith("CEILING JOIST"))
					{
						outNote = new calsavikCS_InstallationNote();
						outNote.ShortText = tStrOrig;
					}
					else if (tStrUpper.StartsWith("PROVIDE OVERBATTEN"))
					{
						Result.Notes.Add(Note);
					}
					else if (tStrUpper.StartsWith("PROVIDE INTERMITTENT BLOCKING"))
					{
						outNote = new calsavikCS_InstallationNote();
						if (tProduct.IsGlulam())
						{
							// Keeps the text before the first hyphen. For example, "Provide
							// intermittent blocking - see table" becomes "Provide intermittent
							// blocking  - refer manufacturers literature".
							outNote.ShortText = tStrOrig.Split('-')[0] + " - refer manufacturers literature";
						}
						else
						{
							outNote.ShortText = tStrOrig;
						}
					}
					else if (tStrUpper.StartsWith("MIDSPAN BLOCKING"))
					{
						outNote = new calsavikCS_InstallationNote();
						if (tProduct.IsGlulam())
						{
							outNote.ShortText = tStrOrig.Split('-')[0] + " - refer manufacturers literature";
						}
						else
						{
							outNote.ShortText = tStrOrig.Split('-')[0] + " - refer AS 1684";
						}
					}
					else if (tStrUpper.StartsWith("PROVIDE LATERAL") || tStrUpper.StartsWith("PROVIDE END"))
					{
						outNote = new calsavikCS_InstallationNote();
						if (tProduct.IsGlulam())
						{
							// Keeps the text up to the second hyphen. For example, "Provide
							// lateral restraint - max 1.2 m - note" becomes "Provide lateral
							// restraint - max 1.2 m  - refer manufacturers literature".
							outNote.ShortText = tStrOrig.Split('-')[0] + "-" + tStrOrig.Split('-')[1] + " - refer manufacturers literature";
						}
						else
						{
							outNote.ShortText = tStrOrig.Split('-')[0] + "-" + tStrOrig.Split('-')[1] + " - refer AS 1684";
						}
					}
					else if (tStrUpper.StartsWith("OVERHANG NOT"))
					{
						outNote = new calsavikCS_InstallationNote();
						outNote.ShortText = tStrOrig;
					}
					else if (tStrUpper.StartsWith("DESIGN ASSUMES"))
					{
						outNote = new calsavikCS_InstallationNote();
						outNote.ShortText = tStrOrig;
					}
					else if (tStrUpper.StartsWith("BIRDSMOUTH NOT"))
					{
						Result.Notes.Add(Note);
					}
					else if (tStrUpper.StartsWith("TIE-DOWN"))
					{
						Result.Notes.Add(Note);
					}

					// Only branches that build a replacement note set outNote. Branches that keep
					// the original add it directly and leave outNote null.
					if (outNote != null)
					{
						Result.Notes.Add(outNote);
					}
				}
			}
		}
		public calsavikCS_Member CreateMember(calsavikCS_SimpleCalcResults SelectedCalcResult)
		{
			// Uses the parameters of the last AnalyseMember call and the current local time.
			return new calsavikCS_Member(mCountry, mDesignITParameters, SelectedCalcResult, DateTime.Now);
		}
		

		private static void AlterProductWithContext(calsavikDesignITParameters DITParms, ref calsavikCS_Product ProductClone)
		{
			// It modifies a temporary product to take context into account.
			// In New Zealand, screens other than those listed below use the ELB value for E.
			// This allows the analysis to accept two different products with the same
			// ID and name but with different E values.

			if (DITParms.Country == calsavikEnumCountry.NewZealand && ProductClone.ELB > 0.0)
			{
				switch (DITParms.ScreenName)
				{
					case calsavikEnumScreenNames.FLOORJOISTNOLOAD:
					case calsavikEnumScreenNames.CEILINGJOISTS:
					case calsavikEnumScreenNames.SUSPENDEDFORMWORK:
					case calsavikEnumScreenNames.SUSPENDEDSLAB:
						break;
					default:
						// Both planes of E are set to ELB for screens outside the list, and only
						// when ELB is positive. A product without an ELB value keeps its own E.
						ProductClone.E = new calsavikCS_Product.calsavikPropertyPlane(ProductClone.ELB, ProductClone.ELB);
						break;
				}
			}
		}

		#endregion


		#region // Assesment of outputs

		/// <summary>
		/// Does not change mAllResults or mAllPassedResults, and always returns an empty message.
		/// </summary>
		internal calsavikColl_CalcResults_AllSimple CALSAVIKOption_RefineResults(calsavikDesignITParameters dit, out string Msg)
        {
			Msg = "";
			var tempCollSimple = new calsavikColl_CalcResults_AllSimple();
			foreach (calsavikCS_SimpleCalcResults calcRes in mAllResults)
			{
				// Both tests use '&', so both ratios are always evaluated. A result with rigidity
				// ratio 0.5 and capacity ratio 0.05 is dropped.
				if (calcRes.RigidityRatioSpansAndOH() >= 0.1 & calcRes.CapacityRatio >= 0.1)
				{
					tempCollSimple.Add(calcRes);
				}
			}
			return tempCollSimple;
		}

		internal calsavikColl_CalcResults_AllSimple RefineResults(calsavikDesignITParameters dit, out string Msg)
        {
			Msg = "";

			bool isFloorLevelBearer;
			// If the parameter is missing or not a boolean, TryParse leaves the flag false.
			bool.TryParse(dit.ExtractParameter("FLOOR_LEVEL_BEARER", false), out isFloorLevelBearer);
			var tempCollSimple = new calsavikColl_CalcResults_AllSimple();

			bool leadToAdd;
			var tempSimpleCollSimple = new calsavikColl_CalcResults_AllSimple();
			tempSimpleCollSimple.AddRange(mAllResults);
			// From here on mAllResults holds only results that pass the breadth and section-count
			// rules below. The pre-filter list is kept only in tempSimpleCollSimple.
			mAllResults = new calsavikColl_CalcResults_AllSimple();

            foreach (calsavikCS_SimpleCalcResults item in tempSimpleCollSimple)
            {
				leadToAdd = true;
                if (dit.ScreenName == calsavikEnumScreenNames.BEARERNOLOAD_COMM)
                {
                    if (isFloorLevelBearer)
                    {
                        // For a floor-level bearer, a single member must be at least 45 wide;
                        // multi-section members are always kept. For example, a single 35 is
                        // dropped, and a double 35 or a single 45 is kept.
                        if (!(item.ProductAndSection.NumSections == 1 & item.ProductAndSection.Section.BreadthDisplay >= 45) && 
							!(item.ProductAndSection.NumSections > 1))
                        {
							leadToAdd = false;
						}
                    }
                    else if (!(item.ProductAndSection.Section.BreadthDisplay > 45 | item.ProductAndSection.Section.BreadthDisplay <= 45 & item.ProductAndSection.NumSections > 1)) //column 4&
                    {
						leadToAdd = false;
					}
                }   
                else if (dit.ScreenIsWallPlate())
                {
                    // Wall plates are tested on effective depth: from 75 up only single sections
                    // are kept, and exactly 63 allows up to two.
                    if (item.ProductAndSection.Section.DepthEffective >= 75 & item.ProductAndSection.NumSections > 1)
                    {
						leadToAdd = false;
					}
                    else if (item.ProductAndSection.Section.DepthEffective == 63 & item.ProductAndSection.NumSections > 2)
                    {
						leadToAdd = false;
					}
                }
                else if (item.ProductAndSection.Section.BreadthEffective >= 75 & item.ProductAndSection.NumSections > 2) // Column 4&
                {
					leadToAdd = false;
				}
                else if (item.ProductAndSection.Section.BreadthEffective == 63 & item.ProductAndSection.NumSections > 3) // Column 4&
                {
					leadToAdd = false;
				}

				if (leadToAdd)
				{
					mAllResults.Add(item);
				}
			}

			// This pass/fail stage reads the narrowed mAllResults through the AllResults property.
			if (dit.ScreenIsStud()) 
			{
				foreach (calsavikCS_SimpleCalcResults item in AllResults)
				{
                    // Stud results must reach 1 on both ratios, and the plain and FLW stud screens
                    // accept single sections only.
                    if (item.RigidityRatioSpansAndOH() >= 1 & item.CapacityRatio >= 1) // Column 13 & 14
                    {
                        if (dit.ScreenName == calsavikEnumScreenNames.STUD | dit.ScreenName == calsavikEnumScreenNames.STUDFLW)
                        {
                            if (item.ProductAndSection.NumSections == 1)
                            {
								tempCollSimple.Add(item);
							}
                        }
                        else
                        {
							tempCollSimple.Add(item);
						}
					}
				}
			}
			else if (dit.ScreenIsPost())
			{
				foreach (calsavikCS_SimpleCalcResults item in AllResults)
				{
					// Posts are judged on rounded capacity alone; rigidity is not checked.
					if (item.CapacityRatioRound() >= 1)
					{
						tempCollSimple.Add(item);
					}
				}
			}
			else
			{
				// For all other screens, config-2 and iJoist rules are applied first, and the pass
				// tests below run on what remains.
				List<calsavikCS_SimpleCalcResults> tempList = RestructureOutput(isFloorLevelBearer, AllResults, dit);

				foreach (calsavikCS_SimpleCalcResults item in tempList)
				{
					double rigRatio;
					if (dit.Country == calsavikEnumCountry.Australia & (dit.ScreenIsFloorFraming() | dit.ScreenIsLintel()))
					{
						// Rounding to one decimal lets slightly short results pass. For example,
						// 0.96 rounds to 1.0 and passes, while 0.94 rounds to 0.9 and fails.
						rigRatio = Math.Round(item.RigidityRatioSpansAndOH(), 1);
					}
					else
					{
						rigRatio = item.RigidityRatioSpansAndOH();
					}
					var capRatio = item.CapacityRatio;

					bool itemOkRigidity = false;
					bool itemOkCapacity = false;

					// The value is compared in lower case, so "TRUE" or "True" also bypasses the
					// ratio test.
					if (mDesignITParameters.ExtractParameter("IGNORE_RIGIDITY", false).ToLower() == "true")
					{
						itemOkRigidity = true;
					}
					else
					{
						if (rigRatio >= 1)
						{
							itemOkRigidity = true;
						}
					}

					if (mDesignITParameters.ExtractParameter("IGNORE_CAPACITY", false).ToLower() == "true")
                    {
						itemOkCapacity = true;
					}
					else
					{
						if (capRatio >= 1)
						{
							itemOkCapacity = true;
						}
					}

					// Rigidity_Ok is required even when IGNORE_RIGIDITY bypasses the ratio test.
					if (itemOkRigidity && itemOkCapacity && item.Rigidity_Ok)
					{
						tempCollSimple.Add(item);
					}
				}
			}

			// Only cantilever lintels have their support reactions checked; Msg stays empty for
			// other screens.
			if (mDesignITParameters.ScreenIsLintelCantilever())
			{
				tempCollSimple = RemoveFailedBearingsFromOutput(tempCollSimple, dit, out Msg);
			}

			// The caps that follow keep the first items in sorted order, so the sort must come
			// before them.
			tempCollSimple.DoSort();
			
			mAllPassedResults = new calsavikColl_CalcResults_AllSimple();
			mAllPassedResults.AddRange(tempCollSimple);
			calsavikColl_CalcResults_AllSimple tempSimpleCollSimpleCollSimple = new calsavikColl_CalcResults_AllSimple();
			// Floor-level bearer results skip duplicate trimming and are copied across unchanged.
			if (!isFloorLevelBearer)
			{
				tempSimpleCollSimpleCollSimple = RemoveExtraItemsFromOutput(tempCollSimple, dit);
			}
			else
			{
				tempSimpleCollSimpleCollSimple.AddRange(tempCollSimple);
			}
			calsavikColl_CalcResults_AllSimple tempOutCollSimple = new calsavikColl_CalcResults_AllSimple();
			int isSolidSawn = 0;
			int ijCount = 0;
			bool passTest = false;
			bool ijOverRide = false;
			// Keeps at most 10 solid sawn items. Once an eleventh solid item is reached, later
			// non-solid items on ceiling joist and rafter screens are limited to two more;
			// non-solid items before that point are all kept. The counter counts only solid items
			// that are kept.
			foreach (calsavikCS_SimpleCalcResults item in tempSimpleCollSimpleCollSimple)
			{
				passTest = true;
				if (item.ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.Solid)
				{
					if (isSolidSawn >= 10)
					{
						passTest = false;
						ijOverRide = true;
					}
				}
				else
				{
					if (ijOverRide)
					{
						if (mDesignITParameters.ScreenName == calsavikEnumScreenNames.CEILINGJOISTS | mDesignITParameters.ScreenName == calsavikEnumScreenNames.RAFTER)
						{
							ijCount++;
							if (ijCount <= 2)
							{
								passTest = true;
							}
							else
							{
								passTest = false;
							}
						}
					}
				}

				if (passTest)
				{
					if (item.ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.Solid)
					{
						isSolidSawn++;
					}
					tempOutCollSimple.Add(item);
				}
			}

			bool isWallPlate = mDesignITParameters.ScreenIsWallPlate();
			if (!isWallPlate)
			{
				// Runs backwards so that RemoveAt does not shift items that have not been checked
				// yet.
				for (int i = tempOutCollSimple.Count - 1; i >= 0; i--)
				{
					var item = tempOutCollSimple[i];
					// This compares display breadth, not the effective breadth used above. Above
					// 74, several sections are removed, and above 62, more than two are removed.
					// For example, a double 75 is removed (75 - 75 = 0 < 1), a double 70 is kept,
					// and a triple 63 is removed.
					if (75 - item.ProductAndSection.Section.BreadthDisplay < 1 & item.ProductAndSection.NumSections > 1) // Column 4
					{
						tempOutCollSimple.RemoveAt(i);
					}
					else if (63 - item.ProductAndSection.Section.BreadthDisplay < 1 & item.ProductAndSection.NumSections > 2) // Column 4
					{
						tempOutCollSimple.RemoveAt(i);
					}
				}
			}
			return tempOutCollSimple;
			
		}

		/// <summary>
		/// doConfig2 receives the floor-level bearer flag from RefineResults. Only one selection
		/// branch runs, tried in the order written; the iJoist width filter then applies to every
		/// branch.
		/// </summary>
		internal calsavikColl_CalcResults_AllSimple RestructureOutput(bool doConfig2, calsavikColl_CalcResults_AllSimple TempResults, calsavikDesignITParameters dit)
		{
			// The starting 90 is never used; every branch replaces tCfg2 with the product's
			// Config2Thickness before reading it.
			int tCfg2 = 90;
			calsavikColl_CalcResults_AllSimple tempOutCollSimple = new calsavikColl_CalcResults_AllSimple();
			bool useConfig2;
			// If ALLOWCONFIG2 is not parsed as true, both screen flags stay false and the result
			// falls through to the copy-all branch, unless doConfig2 is set.
			bool.TryParse(dit.ExtractParameter("ALLOWCONFIG2", true), out useConfig2);
			bool loadsOverOne = false;
			bool floorFramingFlag = false;
			int nonSawnItemCount = 0;
			if (useConfig2)
			{
				switch (dit.ScreenName)
				{
					case calsavikEnumScreenNames.FLOORJOISTNOLOAD:
					case calsavikEnumScreenNames.CEILINGJOISTS:
					case calsavikEnumScreenNames.RAFTER:
						loadsOverOne = true;
						break;
					case calsavikEnumScreenNames.BEARERNOLOAD:
					case calsavikEnumScreenNames.BEARERSINGLEUPPER:
					case calsavikEnumScreenNames.BEARERTWOSTOREY:
					case calsavikEnumScreenNames.BEARERTWOSTOREYINTERNAL:
					case calsavikEnumScreenNames.POLEBEARERNOLOAD:
					case calsavikEnumScreenNames.POLEBEARERSINGLEUPPER:
						floorFramingFlag = true;
						break;
					default:
						break;
				}
			}
			{
				if (doConfig2)
				{
					// Floor-level bearer branch: non-solid products are all dropped. A solid
					// product is kept if it is a single member at least Config2Thickness wide, or
					// has several sections.
					foreach (calsavikCS_SimpleCalcResults item in TempResults)
					{
						tCfg2 = item.ProductAndSection.Product.Config2Thickness;
						if (item.ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.Solid)
						{
							if (item.ProductAndSection.NumSections == 1 && item.ProductAndSection.Section.BreadthDisplay >= tCfg2)
							{
								tempOutCollSimple.Add(item);
							}
							else if (item.ProductAndSection.NumSections > 1)
							{
								tempOutCollSimple.Add(item);
							}
						}
					}
				}
				else if (loadsOverOne)
				{
					// Joist and rafter screens keep every non-solid product, but only solid
					// products no wider than Config2Thickness.
					foreach (calsavikCS_SimpleCalcResults item in TempResults)
					{
						tCfg2 = item.ProductAndSection.Product.Config2Thickness;
						if (item.ProductAndSection.Product.CrossSection != calsavikEnumCrossSection.Solid)
						{
							tempOutCollSimple.Add(item);
						}
						else if (item.ProductAndSection.Section.BreadthDisplay <= tCfg2)
						{
							tempOutCollSimple.Add(item);
						}
					}
				}
				else if (floorFramingFlag)
				{
					// Bearer screens keep only the first two non-solid items in input order. Solid
					// items are kept if they are wider than Config2Thickness or have several
					// sections. For example, with a thickness of 90, a single 90 is dropped, and a
					// double 90 or a single 120 is kept.
					foreach (calsavikCS_SimpleCalcResults item in TempResults)
					{
						tCfg2 = item.ProductAndSection.Product.Config2Thickness;
						if (item.ProductAndSection.Product.CrossSection != calsavikEnumCrossSection.Solid)
						{
							nonSawnItemCount++;
							if (nonSawnItemCount <= 2)
							{
								tempOutCollSimple.Add(item);
							}
						}
						else if (item.ProductAndSection.Section.BreadthDisplay > tCfg2 |
							(item.ProductAndSection.Section.BreadthDisplay <= tCfg2 && item.ProductAndSection.NumSections > 1))
						{
							tempOutCollSimple.Add(item);
						}
					}
				}
				else
				{
					tempOutCollSimple.AddRange(TempResults);
				}
			}

			// Remove wide iJoist sections with more than two sections
			var tempResultClass = new calsavikColl_CalcResults_AllSimple();
			foreach (calsavikCS_SimpleCalcResults item in tempOutCollSimple)
			{
				if (item.ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.iJoist)
				{
					// An iJoist is dropped only when it is at least 90 wide and has more than two
					// sections. For example, a triple 90 is dropped, and a double 90 or a triple
					// 60 is kept.
					if (!(item.ProductAndSection.Section.BreadthDisplay >= 90) || item.ProductAndSection.NumSections <= 2)
					{
						tempResultClass.Add(item);
					}
				}
				else
				{
					tempResultClass.Add(item);
				}
			}
			return tempResultClass;
		}

		internal calsavikColl_CalcResults_AllSimple RemoveFailedBearingsFromOutput(calsavikColl_CalcResults_AllSimple TempResults,
			calsavikDesignITParameters dit, out string Msg)
        {
			var tempSimpleCollSimple = new calsavikColl_CalcResults_AllSimple();
			Msg = "";
			var lastContinueTest = true;

			// If SUPPORT_WIDTH is missing or not numeric, the limit parses as 0, so any positive
			// Br fails.
			double.TryParse(mDesignITParameters.DesignInputs.ExtractParameter("SUPPORT_WIDTH",true), out var minSupportWidth);
			
			foreach (var item in TempResults)
            {
				lastContinueTest = true;
				// Only load cases 1 and 2 are checked. For example, with a support width of 90,
				// any reaction with Br 95 in either case removes the item.
				foreach (var itemRec in item.Reactions.GetLoadCaseSupportReactions(1))
				{
					if (itemRec.Br > minSupportWidth)
					{
						lastContinueTest = false;
					}
				}

				foreach (var itemRec in item.Reactions.GetLoadCaseSupportReactions(2))
				{
					if (itemRec.Br > minSupportWidth)
					{
						lastContinueTest = false;
					}
				}

				if (lastContinueTest)
				{
					tempSimpleCollSimple.Add(item);
				}
                else
                {
					// Set whenever at least one item is removed; the same text is returned however
					// many are removed.
					Msg = "Other member sizes may be suitable with increased support widths";
				}
			}

			return tempSimpleCollSimple;
		}

		/// <summary>
		/// Works through the sorted input in order and compares each range product with items
		/// already accepted, so the order of the input decides which duplicates survive. Products
		/// outside the range test are always included.
		/// </summary>
		internal calsavikColl_CalcResults_AllSimple RemoveExtraItemsFromOutput(calsavikColl_CalcResults_AllSimple TempResults, calsavikDesignITParameters dit)
		{
			var tempSimpleCollSimple = new calsavikColl_CalcResults_AllSimple();
			double mBreadth = 0.0;
			double mDepth = 0.0;
			bool doInclude = false;
			bool hasTwoDbl = false;
			bool joistTest = false;

			try
			{
				foreach (calsavikCS_SimpleCalcResults item in TempResults)
				{
					doInclude = false;
					if (item.ProductAndSection.Product.IsHyspanRange())
					{
						// Only range products update mBreadth and mDepth, so the single-section 75
						// test further down uses the breadth of the last range product seen.
						mBreadth = item.ProductAndSection.Section.BreadthDisplay;
						mDepth = item.ProductAndSection.Section.DepthDisplay;

						switch (dit.ScreenName)
						{
							case calsavikEnumScreenNames.POLEBEARERNOLOAD:
							case calsavikEnumScreenNames.POLEBEARERSINGLEUPPER:
							case calsavikEnumScreenNames.FLOORJOISTNOLOAD:
							case calsavikEnumScreenNames.LINTEL:
							case calsavikEnumScreenNames.LINTELLOADBEARING:
							case calsavikEnumScreenNames.LINTELSTRUTTINGBEAM:
							case calsavikEnumScreenNames.LINTELGIRD:
							case calsavikEnumScreenNames.WP_TOP_SINGLE:
							case calsavikEnumScreenNames.WP_BOTTOM_SINGLE:
							case calsavikEnumScreenNames.WP_TOP_LOWER:
							case calsavikEnumScreenNames.WP_BOTTOM_LOWER:
							case calsavikEnumScreenNames.WINDBEAM:
							case calsavikEnumScreenNames.CARPORTPURLINS:
							case calsavikEnumScreenNames.RAFTER:
								// On these screens every range product is included without any
								// comparison.
								doInclude = true;
								break;
							default:
								// Only one triple is ever accepted: hasTwoDbl blocks later ones. A
								// triple is refused if an accepted item already has its depth, or
								// if an accepted multi-section item of the same product has its
								// breadth.
								if (item.ProductAndSection.NumSections == 3 && !hasTwoDbl)
								{
									doInclude = true;
									foreach (var sItem in tempSimpleCollSimple)
									{
										if (sItem.ProductAndSection.Section.DepthDisplay == mDepth || 
											(sItem.ProductAndSection.Section.BreadthDisplay == mBreadth && 
												sItem.ProductAndSection.NumSections > 1 && 
												item.ProductAndSection.Product.ProductId == sItem.ProductAndSection.Product.ProductId))
										{ 
											doInclude = false;
											break;
										}
									}
									if (doInclude)
									{
										hasTwoDbl = true;
										joistTest = true;
									}
								}
								else if (joistTest)
								{
									if(item.ProductAndSection.NumSections < 3)
									{
										doInclude = true;
									}
									joistTest = false;
								}
								else if (item.ProductAndSection.NumSections == 1)
								{
									// A single 75 is dropped if a single 63 of the same product
									// and depth has already been accepted; every other single is
									// included.
									if (mBreadth == 75)
									{
										doInclude = true;
										foreach (calsavikCS_SimpleCalcResults sItem in tempSimpleCollSimple)
										{
											if (sItem.ProductAndSection.Section.BreadthDisplay == 63 
												&& sItem.ProductAndSection.Section.DepthDisplay == mDepth 
												&& sItem.ProductAndSection.NumSections == 1 
												&& item.ProductAndSection.Product.ProductId == sItem.ProductAndSection.Product.ProductId)
											{
												doInclude = false;
												break;
											}
										}
									}
									else
									{
										doInclude = true;
									}
								}
								else
								{
									// Other multi-section items, including triples after the
									// first, start as included. Each test that matches against an
									// accepted item of the same product turns the flag off, and
									// later passes of the loop never turn it back on.
									doInclude = true;
									foreach (calsavikCS_SimpleCalcResults sItem in tempSimpleCollSimple)
									{
										if (sItem.ProductAndSection.Section.DepthDisplay == mDepth && 
											(item.ProductAndSection.NumSections == sItem.ProductAndSection.NumSections || 
											item.ProductAndSection.NumSections - 1 == sItem.ProductAndSection.NumSections) && 
											item.ProductAndSection.Product.ProductId == sItem.ProductAndSection.Product.ProductId)
										{
											doInclude = false;
										}

										if (sItem.ProductAndSection.Section.DepthDisplay <= mDepth && 
											sItem.ProductAndSection.NumSections == 1 && 
											item.ProductAndSection.Product.ProductId == sItem.ProductAndSection.Product.ProductId)
										{
											doInclude = false;
										}

										if (sItem.ProductAndSection.Section.BreadthDisplay == mBreadth &&
											sItem.ProductAndSection.Section.BreadthDisplay > 1 &&
											item.ProductAndSection.NumSections == sItem.ProductAndSection.NumSections && 
											item.ProductAndSection.Product.ProductId == sItem.ProductAndSection.Product.ProductId)
										{
											doInclude = false;
										}


										if (sItem.ProductAndSection.Section.BreadthDisplay == mBreadth && 
											sItem.ProductAndSection.NumSections > 1 && 
											item.ProductAndSection.Product.ProductId == sItem.ProductAndSection.Product.ProductId)
										{
											doInclude = false;
										}

										// This check sits inside the loop, so it removes
										// multi-section 75s only after at least one item has been
										// accepted.
										if (mBreadth == 75 && item.ProductAndSection.NumSections > 1)
										{
											doInclude = false;
										}
									}
								}
								break;
						}
					}
					else
					{
						if (item.ProductAndSection.Product.CrossSection != calsavikEnumCrossSection.Solid)
						{
							doInclude = true;
						}
						else
						{
							doInclude = true;
						}
					}

					if (doInclude)
					{ 
						tempSimpleCollSimple.Add(item);
					}
				}
			}
			catch (calsavikCS_Exception Ex)
			{
				throw Ex.AddTrace("RemoveExtraItemsFromOutput");
			}
			catch (Exception Ex)
			{
				throw new calsavikCS_Exception(Ex, "RemoveExtraItemsFromOutput");
			}

			return tempSimpleCollSimple;
		}

		/// <summary>
		/// Returns the distinct depths of results passing both ratios, cut to whole numbers and
		/// sorted ascending; wall plates use breadth instead. It reads the narrowed mAllResults and
		/// is empty before any analysis.
		/// </summary>
		public List<int> GetDepthOptions()
		{
			var tempDepthList = new List<int>();
			if (mAllResults != null)
			{
				if (mAllResults.Count > 0)
				{
					foreach (calsavikCS_SimpleCalcResults item in mAllResults)
					{
						if (item.RigidityRatioSpansAndOH() >= 1 && item.CapacityRatioRound() >= 1)
						{
							if (mDesignITParameters.ScreenIsWallPlate())
							{
								if (!tempDepthList.Contains((int)item.ProductAndSection.Section.BreadthDisplay))
								{
									tempDepthList.Add((int)item.ProductAndSection.Section.BreadthDisplay);
								}
							}
							else
							{
								if (!tempDepthList.Contains((int)item.ProductAndSection.Section.DepthDisplay))
								{
									tempDepthList.Add((int)item.ProductAndSection.Section.DepthDisplay);
								}
							}
						}
					}
				}
			}

			tempDepthList.Sort();
			return tempDepthList;
		}

		/// <summary>
		/// Depth 0 or below restores the first refined list. Any other value picks passing results
		/// whose display depth equals it exactly (breadth for wall plates). For example, 240
		/// matches 240.0 but not 240.5.
		/// </summary>
		public calsavikColl_CalcResults_AllSimple GetDepthResults(int Depth)
		{
			bool isFLB;
			bool.TryParse(mDesignITParameters.ExtractParameter("FLOOR_LEVEL_BEARER", false), out isFLB);
			var newCalcResultFromDepth = new calsavikColl_CalcResults_AllSimple();
			bool useConfig2;
			bool.TryParse(mDesignITParameters.ExtractParameter("ALLOWCONFIG2", true), out useConfig2);
			
			if (Depth <= 0)
			{
				newCalcResultFromDepth = mInitialRefinedResults;
			}
			else
			{
				foreach (var item in mAllResults)
				{
					if (item.RigidityRatioSpansAndOH() >= 1 && item.CapacityRatioRound() >= 1)
					{
						double mDepth = item.ProductAndSection.Section.DepthDisplay;
						if (mDesignITParameters.ScreenIsWallPlate())
						{
							mDepth = item.ProductAndSection.Section.BreadthDisplay;
						}
						if (mDepth == Depth)
						{
							if (mDesignITParameters.ScreenName == calsavikEnumScreenNames.STUD | mDesignITParameters.ScreenName == calsavikEnumScreenNames.STUDFLW)
							{
								if (item.ProductAndSection.NumSections == 1)
								{
									newCalcResultFromDepth.Add(item);
								}
							}
							else
							{
								if (useConfig2)
								{
									if (isFLB)
									{
										newCalcResultFromDepth.Add(item);
									}
									else
                                    {
										if (mDesignITParameters.ScreenIsWallPlate())
                                        {
											newCalcResultFromDepth.Add(item);
										}
                                        else
                                        {
											// Mirrors the config-2 bearer rule: a single member no
											// wider than Config2Thickness is excluded.
											if (item.ProductAndSection.Section.BreadthDisplay > item.ProductAndSection.Product.Config2Thickness 
												|| item.ProductAndSection.NumSections > 1)
											{
												newCalcResultFromDepth.Add(item);
											}
										}
									}
								}
								else
								{
									newCalcResultFromDepth.Add(item);
								}
							}
						}
					}
				}
			}
			newCalcResultFromDepth.DoSort();
			// The per-depth list becomes the current refined result, replacing what AnalyseMember
			// set.
			mRefinedResults = newCalcResultFromDepth;
			return newCalcResultFromDepth;
		}

		#endregion

		#region "specific design functions"

		/// <summary>
		/// Runs one product through the floor joist check with fresh default settings, without
		/// using or changing this object's stored inputs or results.
		/// </summary>
		public calsavikColl_CalcResults_AllSimple CallAfloor(calsavikEnumCountry Country, calsavikCS_Region Region, calsavikEnumSpanType SpanType,
			double Span, int Spacing, int DeadLoad, calsavikCS_LiveLoad LiveLoad, bool CeilingAttached, calsavikCS_Product Product, int SectionCount)
		{
			calsavikColl_CalcResults_AllSimple AResult = null;
			var tSettings = new calsavikCS_Settings(Country, Region);
			var tDITParms = new calsavikDesignITParameters(mProductCollection, Country, Region, tSettings);
			tDITParms.ScreenName = calsavikEnumScreenNames.FLOORJOISTNOLOAD;
			if (SpanType == calsavikEnumSpanType.Single)
			{
				tDITParms.AddDesignInput = new calsavikCS_DesignInput("SPANTYPE", "SINGLE");
			}
			else
			{
				tDITParms.AddDesignInput = new calsavikCS_DesignInput("SPANTYPE", "CONTINUOUS");
			}

			tDITParms.AddDesignInput = new calsavikCS_DesignInput("SPAN_M", Span.ToString());
			tDITParms.AddDesignInput = new calsavikCS_DesignInput("JOIST_SPACING", Spacing.ToString());
			tDITParms.AddDesignInput = new calsavikCS_DesignInput("FLOORDL", DeadLoad.ToString());
			tDITParms.AddDesignInput = new calsavikCS_DesignInput("FLOORLL", LiveLoad.Id());
			if (CeilingAttached)
			{
				tDITParms.AddDesignInput = new calsavikCS_DesignInput("CEILING_ATTACHED_CHK", "1");
			}
			else
			{
				tDITParms.AddDesignInput = new calsavikCS_DesignInput("CEILING_ATTACHED_CHK", "0");
			}

			// SECTION_OVERRIDE is only written for two or more sections; a count of 1 or less
			// leaves the section count to the engine.
			if (SectionCount > 1)
			{
				tDITParms.AddDesignInput = new calsavikCS_DesignInput("SECTION_OVERRIDE", SectionCount.ToString());
			}

			AResult = new calsavikColl_CalcResults_AllSimple();

			calsavikDesignITEngineering_Flooring.FloorJoistNoLoad(tDITParms, Product, AResult);
			return AResult;
		}

		/// <summary>
		/// Runs one product through the rafter check on its own parameter set. SnowLoad and Wind
		/// are read directly, so both must be non-null; there is no empty-zone fallback as in
		/// AnalyseMember.
		/// </summary>
		public calsavikColl_CalcResults_AllSimple CallARafter(calsavikEnumCountry Country, calsavikCS_Region Region,
			calsavikEnumSpanType SpanType, double Span, int Spacing, int RoofMass, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass Wind,
			bool CeilingAttached, calsavikCS_Product Product, int SectionCount)
		{
			calsavikColl_CalcResults_AllSimple AResult = null;
			var tSettings = new calsavikCS_Settings(Country, Region);
			var tDITParms = new calsavikDesignITParameters(mProductCollection, Country, Region, tSettings);
			tDITParms.ScreenName = calsavikEnumScreenNames.RAFTER;
			if (SpanType == calsavikEnumSpanType.Single)
			{
				tDITParms.AddDesignInput = new calsavikCS_DesignInput("SPANTYPE", "SINGLE");
			}
			else
			{
				tDITParms.AddDesignInput = new calsavikCS_DesignInput("SPANTYPE", "CONTINUOUS");
			}

			tDITParms.AddDesignInput = new calsavikCS_DesignInput("SPAN_M", Span.ToString());
			tDITParms.AddDesignInput = new calsavikCS_DesignInput("RAFTER_SPACING", Spacing.ToString());
			tDITParms.AddDesignInput = new calsavikCS_DesignInput("ROOF_MASS", RoofMass.ToString());
			tDITParms.AddDesignInput = new calsavikCS_DesignInput("INCLUDE_OH", "0");
			tDITParms.AddDesignInput = new calsavikCS_DesignInput("SNOWZONE", SnowLoad.SnowZone);
			tDITParms.AddDesignInput = new calsavikCS_DesignInput("SNOWALT", SnowLoad.Altitude.ToString());
			tDITParms.AddDesignInput = new calsavikCS_DesignInput("WIND", Wind.Id);
			if (CeilingAttached)
			{
				tDITParms.AddDesignInput = new calsavikCS_DesignInput("CEILING_ATTACHED", "1");
			}
			else
			{
				tDITParms.AddDesignInput = new calsavikCS_DesignInput("CEILING_ATTACHED", "0");
			}

			if (SectionCount > 1)
			{
				tDITParms.AddDesignInput = new calsavikCS_DesignInput("SECTION_OVERRIDE", SectionCount.ToString());
			}

			AResult = new calsavikColl_CalcResults_AllSimple();
			calsavikDesignITEngineering_Rafters.Rafter(tDITParms, Product, AResult);
			return AResult;
		}

		#endregion

		#region "Install notes"

		/// <summary>
		/// Builds each result's Notes from its RawNotes in two passes. The first pass turns raw
		/// entries into note objects. The second merges continuation notes, whose text starts with
		/// "&amp;", into the preceding note.
		/// </summary>
		internal void ResolveInstallNotes(calsavikColl_CalcResults_AllSimple AllResults)
		{
			try
			{
				calsavikCS_InstallationNote inNote = null;
				calsavikCS_InstallationNote outNote = null;
				Dictionary<string, solsaFen.Results.calsavikCS_InstallationNote> newNotes = new Dictionary<string, solsaFen.Results.calsavikCS_InstallationNote>();
				calsavikColl_InstallNotes workingNotes;
				foreach (calsavikCS_SimpleCalcResults item in AllResults)
				{
					workingNotes = new calsavikColl_InstallNotes(false);

					foreach (string rawItem1 in item.RawNotes)
					{
						// Entries starting with "ID=" are fetched from the shared note list and
						// have "^2" turned into a superscript two; any other entry becomes a note
						// made from its raw text.
						if (rawItem1.StartsWith("ID="))
						{
							if (newNotes.ContainsKey(rawItem1))
							{
								outNote = newNotes[rawItem1].Clone();
							}
							else
							{
								outNote = designITLists.ALLINSTALLATIONNOTES.GetNote(rawItem1);
								//Modify note value for special characters in super scripting
								outNote.ShortText = outNote.ShortText.Replace("^2", '²'.ToString());
							}
						}
						else
						{
							outNote = new calsavikCS_InstallationNote(rawItem1);
						}
						workingNotes.Add(outNote);
					}


					foreach(var rawItem2 in workingNotes)
					{
						// A continuation such as "& fix to wall" after "Provide strap" produces
						// "Provide strap & fix to wall". Image names are joined with a comma and
						// captions are concatenated, and the "&" note itself is not added.
						if (rawItem2.ShortText.StartsWith("&") && inNote != null)
						{
							inNote.ShortText = inNote.ShortText + " " + rawItem2.ShortText;
							if (!string.IsNullOrWhiteSpace(inNote.ImageName))
							{
								inNote.ImageName = inNote.ImageName + ",";
							}
							inNote.ImageName += rawItem2.ImageName;
							inNote.Caption += rawItem2.Caption;
						}
						else
						{
							item.Notes.Add(rawItem2);
						}
						// A note becomes the merge target only if it has text and was not itself
						// merged, so several "&" notes in a row all join the same target.
						if (!string.IsNullOrWhiteSpace(rawItem2.ShortText) && !(rawItem2.ShortText.StartsWith("&") && inNote != null))
						{
							inNote = rawItem2;
						}
					}
				}
			}
			catch (calsavikCS_Exception Ex)
			{
				throw Ex.AddTrace("ResolveInstallNotes");
			}
			catch (Exception Ex)
			{
				throw new calsavikCS_Exception(Ex, "ResolveInstallNotes");
			}
		}

		/// <summary>
		/// Matches the exact, case-sensitive enum member name. For example, "RAFTER" returns
		/// RAFTER, while "Rafter" or an unknown name throws.
		/// </summary>
		private calsavikEnumScreenNames GetScreenEnum(string strScreen)
		{
			foreach (int item in Enum.GetValues(typeof(calsavikEnumScreenNames)))
			{
				var tempPdt = (calsavikEnumScreenNames)item;
				if (tempPdt.ToString() == strScreen)
				{
					tempPdt = (calsavikEnumScreenNames)item;
					return tempPdt;
				}
			}

			throw new calsavikCS_Exception("Cannot find screen name " + strScreen, "SourceNameRequired");
		}


		#endregion


	}
}
