/*
 * An exception that carries an extra Trace string. Each constructor except the parameterless one
 * seeds the trace with its Source argument. AddTrace appends further entries joined by "<-" and
 * returns the same instance, so a catch block can add its own name and rethrow in one expression.
 */
using System;

namespace solsaFen
{
    public class calsavikCS_Exception : Exception
    {
        string mTrace;

        public calsavikCS_Exception ()
            : base()
        {
        }

        public calsavikCS_Exception(Exception TheException, string Source)
            : base(TheException.Message)
        {
            mTrace = Source;
        }

        public calsavikCS_Exception(Exception TheException, Exception InnerException, string Source)
            : base(TheException.Message, InnerException)
        {
            mTrace = Source;
        }

        public calsavikCS_Exception(string ExceptionString, string Source)
            : base(ExceptionString)
        {
            mTrace = Source;
        }

        /// <summary>
        /// Replaces every "%1" in the message with ReplaceString before the base message is set.
        /// </summary>
        public calsavikCS_Exception(string ExceptionString, string ReplaceString, string Source)
            : base(ExceptionString.Replace("%1", ReplaceString))
        {
            mTrace = Source;
        }

        /// <summary>
        /// Example: a trace of "Load Positioning" followed by AddTrace("Calc") gives "Load
        /// Positioning&lt;-Calc". After the parameterless constructor the trace is null, not "", so
        /// the first call yields "&lt;-Calc".
        /// </summary>
        public calsavikCS_Exception AddTrace(string trace)
        {
            if (mTrace == "")
                mTrace = trace;
            else
                mTrace = mTrace + "<-" + trace;
            return this;
        }

        public string Trace
        {
            get { return mTrace; }
        }


    }
}
