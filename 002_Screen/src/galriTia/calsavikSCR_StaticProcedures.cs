/*
 * Builds licence-agreement text from the shared LICENCE string, filling its {0} slot with an app
 * clause or removing it.
 */
using System;

namespace galriTia {
	public static class calsavikStaticProcedures {
		public static string designITLicenceAgreement(bool isApp = false) {
			string licAgrStr = calsavikSCR_General.GetStringForAll("LICENCE");
			if (isApp) {
				licAgrStr = licAgrStr.Replace("{0}", $", {calsavikSCR_General.LICENCE_AGREEMENT_APP}");
			} else {
				licAgrStr = licAgrStr.Replace("{0}", "");
			}
			return licAgrStr;
		}
	}
}
