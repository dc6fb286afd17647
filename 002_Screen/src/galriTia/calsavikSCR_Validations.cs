/*
 * Works out the roof area carried by a stud or post for the selected case and writes it into
 * result fields on a screen. CalculateRA reads every field's ID and value from the screen and
 * passes those arrays to calculation routines in calsavikCS_Validations. For four of the cases it
 * runs the calculation twice, once per stud labelled A and B. The "other" case skips calculation
 * and copies the entered roof area. Any failure inside the try clears the result fields and is
 * rethrown as calsavikSCR_Exception.
 */
using solsaFen.Engineering_Simple;
using System;

namespace galriTia {
	internal class calsavikSCR_Validations {
		internal static void CalculateRA(calsavikSCR_Screen ScreenObj, string TGT_GTCaseSelected, bool bIsPost) {
			double wResultA = 0.0;
			double wResultB = 0.0;
			string[] wID = null;
			string[] wValue = null;
			string wTypeId = "";
			string wTypeName = "";
			int wRAGT = 0;
			// These lookups run before the try, so a failure here is not wrapped or cleared by the
			// catch below.
			calsavikSCR_InputField RFieldA = ScreenObj.FindInputField("RA_CALC_RESULTA", true);
			calsavikSCR_InputField RFieldB = ScreenObj.FindInputField("RA_CALC_RESULTB", true);
			calsavikSCR_InputField NoteFld = ScreenObj.FindInputField("RA_CALC_NOTE", true);
			try {
				if (TGT_GTCaseSelected == "other") {
					calsavikSCR_InputField wRoofAreaField = ScreenObj.FindInputField("ROOF_AREA", true);
					RFieldA.Value = wRoofAreaField.Value;
					RFieldA.Tag = wRoofAreaField.Value;
				}
				else {
					// wTypeId picks which input field must exist for a case (e.g. "RA_POST_TGT1"
					// or "RA_TGT1"), and wTypeName labels the result text.
					if (bIsPost) {
						wTypeId = "RA_POST";
						wTypeName = "Post";
					}
					else {
						wTypeId = "RA";
						wTypeName = "Stud";
					}

					ScreenObj.Get_ID_Value_Arrays(ref wID, ref wValue);

					// These four cases need an extra STUD_DESIGN_FOR entry; wRAGT keeps its index
					// so the branches below can switch it between "Stud A" and "Stud B".
					if (TGT_GTCaseSelected == "ra_tgt2" || TGT_GTCaseSelected == "ra_tgt4" || TGT_GTCaseSelected == "ra_gt1" || TGT_GTCaseSelected == "ra_gt3") {
						wRAGT = wID.Length;
						Array.Resize(ref wID, wRAGT + 1);
						wID[wRAGT] = "STUD_DESIGN_FOR";
						Array.Resize(ref wValue, wRAGT + 1);
						wValue[wRAGT] = "Stud A";
					}

					string wSubmitMsg = "";
					if (TGT_GTCaseSelected == "ra_tgt1") {
						// If the case's field is missing or validation fails, the calculation is
						// skipped and the result stays 0.0.
						if (ScreenObj.FindInputField(wTypeId + "_TGT1", false) != null && calsavikCS_Validations.JS_RA_TGT_GT_Validation(wID, wValue, ref wSubmitMsg)) {
							wResultA = calsavikCS_Validations.Calc_RA_TGT1(wID, wValue);
						}
					}
					else if (TGT_GTCaseSelected == "ra_tgt2") {
						if (ScreenObj.FindInputField(wTypeId + "_TGT2", false) != null && calsavikCS_Validations.JS_RA_TGT_GT_Validation(wID, wValue, ref wSubmitMsg)) {
							// The same arrays are reused, so only the appended value changes
							// between the two runs that give results A and B.
							wValue[wRAGT] = "Stud A";
							wResultA = calsavikCS_Validations.Calc_RA_TGT2(wID, wValue);
							wValue[wRAGT] = "Stud B";
							wResultB = calsavikCS_Validations.Calc_RA_TGT2(wID, wValue);
						}
					}
					else if (TGT_GTCaseSelected == "ra_tgt3") {
						if (ScreenObj.FindInputField(wTypeId + "_TGT3", false) != null && calsavikCS_Validations.JS_RA_TGT_GT_Validation(wID, wValue, ref wSubmitMsg)) {
							wResultA = calsavikCS_Validations.Calc_RA_TGT3(wID, wValue);
						}
					}
					else if (TGT_GTCaseSelected == "ra_tgt4") {
						if (ScreenObj.FindInputField(wTypeId + "_TGT4", false) != null && calsavikCS_Validations.JS_RA_TGT_GT_Validation(wID, wValue, ref wSubmitMsg)) {
							wValue[wRAGT] = "Stud A";
							wResultA = calsavikCS_Validations.Calc_RA_TGT4(wID, wValue);
							wValue[wRAGT] = "Stud B";
							wResultB = calsavikCS_Validations.Calc_RA_TGT4(wID, wValue);
						}
					}
					else if (TGT_GTCaseSelected == "ra_gt1") {
						if (ScreenObj.FindInputField(wTypeId + "_GT1", false) != null && calsavikCS_Validations.JS_RA_TGT_GT_Validation(wID, wValue, ref wSubmitMsg)) {
							wValue[wRAGT] = "Stud A";
							wResultA = calsavikCS_Validations.Calc_RA_GT1(wID, wValue);
							wValue[wRAGT] = "Stud B";
							wResultB = calsavikCS_Validations.Calc_RA_GT1(wID, wValue);
						}
					}
					else if (TGT_GTCaseSelected == "ra_gt2") {
						if (ScreenObj.FindInputField(wTypeId + "_GT2", false) != null && calsavikCS_Validations.JS_RA_TGT_GT_Validation(wID, wValue, ref wSubmitMsg)) {
							wResultA = calsavikCS_Validations.Calc_RA_GT2(wID, wValue);
						}
					}
					else if (TGT_GTCaseSelected == "ra_gt3") {
						if (ScreenObj.FindInputField(wTypeId + "_GT3", false) != null && calsavikCS_Validations.JS_RA_TGT_GT_Validation(wID, wValue, ref wSubmitMsg)) {
							wValue[wRAGT] = "Stud A";
							wResultA = calsavikCS_Validations.Calc_RA_GT3(wID, wValue);
							wValue[wRAGT] = "Stud B";
							wResultB = calsavikCS_Validations.Calc_RA_GT3(wID, wValue);
						}
					}

					// The same four cases as above get two result lines; an unrecognised case
					// string matches no branch and lands in the else with 0.0.
					if (TGT_GTCaseSelected == "ra_tgt2" || TGT_GTCaseSelected == "ra_tgt4" || TGT_GTCaseSelected == "ra_gt1" || TGT_GTCaseSelected == "ra_gt3") {
						//show the results
						RFieldA.Visible = (wResultA != 0.0);
						RFieldB.Visible = (wResultB != 0.0);
						if (NoteFld != null) {
							NoteFld.Visible = true;
						}
						// "#0.0" keeps one decimal, for example 12.345 shows as "12.3" and 0 as
						// "0.0"; Tag keeps the unformatted number.
						RFieldA.Value = "Area of roof supported by " + wTypeName + " A : " + wResultA.ToString("#0.0") + " m²";
						RFieldA.Tag = wResultA.ToString();

						RFieldB.Value = "Area of roof supported by " + wTypeName + " B : " + wResultB.ToString("#0.0") + " m²";
						RFieldB.Tag = wResultB.ToString();
						if (NoteFld != null) {
							NoteFld.Value = "*Note: Design will be completed for critical stud";
						}
					}
					else {
						// Single-result cases share one line for A and B, and RFieldB.Tag is set
						// to "0" so a stale B value is not kept.
						RFieldA.Value = "Area of roof supported by " + wTypeName + " A : " + wTypeName + " B : " + wResultA.ToString("#0.0") + " m²";
						RFieldA.Visible = (wResultA != 0.0);
						RFieldA.Tag = wResultA.ToString();
						RFieldB.Tag = "0";
					}
				}
			}
			catch (Exception e) {
				// Null checks let the catch clear whichever result fields were found before
				// rethrowing with the source "CalculateRA".
				if (RFieldA != null) {
					RFieldA.Value = "";
				}
				if (RFieldB != null) {
					RFieldB.Value = "";
				}
				if (NoteFld != null) {
					NoteFld.Value = "";
				}
				throw new calsavikSCR_Exception("Error in calculating Roof Area - " + e.Message, "CalculateRA");
			}
		}
	}
}
