/*
 * A calsavikCS_Exception whose trace starts empty. Only the message matters here, and the second
 * constructor substitutes "%1" itself before passing the message on as plain text.
 */
using System;

namespace solsaFen
{
    public class calsavikCS_ExceptionMessageOnly : calsavikCS_Exception
    {
        public calsavikCS_ExceptionMessageOnly(string TheMessage)
            : base(TheMessage, "") { }
        public calsavikCS_ExceptionMessageOnly(string ExceptionString, string ReplaceString)
            : base(ExceptionString.Replace("%1", ReplaceString), "") { }
    }
}
