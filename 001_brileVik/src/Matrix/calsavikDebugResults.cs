/*
 * Collects debug rows as display elements, but only while DebugOn is true; otherwise every AddRow
 * call does nothing. A single string becomes a header element, and two strings become a
 * title/value pair with no indent and a fixed 230 argument, optionally wrapped in bold HTML tags.
 * Callers read the accumulated elements through DCElements.
 */
using System;
using System.Collections.Generic;
using solsaFen.Matrix;
using solsaFen.Members;

namespace solsaFen.Matrix
{
    public class calsavikDebugResults
    {
        private List<calsavikCS_DCElement> mDCElements = new List<calsavikCS_DCElement>();

        public calsavikDebugResults(bool debugon)
        {
            this.DebugOn = debugon;
        }

        /// <summary>
        /// Can be toggled after construction; rows added while it is false are dropped, not held
        /// back.
        /// </summary>
        public bool DebugOn { get; set; }

        public void AddRow(string inStr)
        {
            if (this.DebugOn == true)
            {
                mDCElements.Add(new calsavikCS_DCElementHeader2(inStr));
            }
        }

        public void AddRow(String inCol1, String inCol2)
        {
            if (this.DebugOn == true)
            {
                this.mDCElements.Add(new calsavikCS_DCElementTitleValuePair(inCol1, inCol2, calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.None, 230));
            }
        }

        public void AddRow(String inCol1, String inCol2, bool bold)
        {
            if (this.DebugOn == true)
            {
                if (bold == true)
                {
                    // An empty value also underlines the title, so "Load" with "" becomes
                    // "<b><u>Load</u></b>".
                    if (inCol2 == "")
                    {
                        inCol1 = "<b><u>" + inCol1 + "</u></b>";
                    }
                    else
                    {
                        inCol1 = "<b>" + inCol1 + "</b>";
                    }

                    // The value is wrapped even when empty, which gives "<b></b>".
                    inCol2 = "<b>" + inCol2 + "</b>";
                }

                this.mDCElements.Add(new calsavikCS_DCElementTitleValuePair(inCol1, inCol2, calsavikCS_DCElementTitleValuePair.calsavikEnumIndent.None, 230));
            }
        }

        public List<calsavikCS_DCElement> DCElements()
        {
            // Returns the field itself, so changes the caller makes to this list change the stored
            // rows.
            return mDCElements;
        }
    }
}
