/*
 * Exception that carries a trace string alongside its message. The message comes from a plain
 * string, from another exception's message, or from a template whose "%1" is replaced. AddTrace
 * returns the same instance, so a caller can extend the trace and rethrow it at once.
 */
using System;

namespace galriTia {
	public class calsavikSCR_Exception : Exception {
		private string mTrace;

		public calsavikSCR_Exception() {
		}
		public calsavikSCR_Exception(Exception TheException, string Source) : base(TheException.Message) {
			mTrace = Source;
		}
		public calsavikSCR_Exception(Exception TheException, Exception InnerException, string Source) : base(TheException.Message, InnerException) {
			mTrace = Source;
		}
		public calsavikSCR_Exception(string ExceptionString, string Source) : base(ExceptionString) {
			mTrace = Source;
		}
		public calsavikSCR_Exception(string ExceptionString, string ReplaceString, string Source) : base((ExceptionString.Replace("%1", ReplaceString))) {
			mTrace = Source;
		}
		/// <summary>
		/// Joins with "&lt;-", for example a trace of "CalculateRA" plus "Save" becomes
		/// "CalculateRA&lt;-Save".
		/// </summary>
		public calsavikSCR_Exception AddTrace(string trace) {
			if (mTrace == "") {
				mTrace = trace;
			} else {
				mTrace = mTrace + "<-" + trace;
			}
			return this;
		}

		public string Trace {
			get { return mTrace; }
		}
	}
}
