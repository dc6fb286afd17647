/*
 * Paragraph element that wraps its text in optional bold or underline tags, passes the result and
 * the paragraph class to ConvertToHTMLParagraph and, when a div class is set, encloses the whole
 * in a div of that class.
 */
namespace solsaFen.Members
{
    public class calsavikCS_DCElementParagraph : calsavikCS_DCElement
    {
        protected string mText = "";
        protected string mDivClass = "";
        protected string mPClass = "";


        protected CALSAVIKEnumDCFormat mFormat = CALSAVIKEnumDCFormat.Normal;

        /// <summary>
        /// Leaves mElementType unset; derived classes such as the blank line assign it in their own
        /// constructors.
        /// </summary>
        public calsavikCS_DCElementParagraph()
        {
        }

        /// <summary>
        /// A call with only text binds to this overload rather than the one with optional classes,
        /// because C# prefers the candidate that needs no default arguments.
        /// </summary>
        public calsavikCS_DCElementParagraph(string Text)
        {
            mElementType = CALSAVIKEnumDCElementType.Paragraph;
            mText = Text;
        }

        public calsavikCS_DCElementParagraph(string Text,string DivClass="", string PClass="")
        {
            mElementType = CALSAVIKEnumDCElementType.Paragraph;
            mText = Text;
            mDivClass = DivClass;
            mPClass = PClass;
        }


        public calsavikCS_DCElementParagraph(string Text, CALSAVIKEnumDCFormat Format)
        {
            mFormat = Format;
            mElementType = CALSAVIKEnumDCElementType.Paragraph;
            mText = Text;
        }

        /// <summary>
        /// Only Bold and Underline add tags; any other format passes the text through unwrapped.
        /// For example, Bold with "Hi" becomes &lt;b&gt;Hi&lt;/b&gt; before paragraph conversion,
        /// then gets the div wrapper if mDivClass is non-empty.
        /// </summary>
        public virtual string Text
        {
            get
            {
                string TheText = "";
                if (mFormat == CALSAVIKEnumDCFormat.Bold)
                {
                    TheText += "<b>";
                }
                else if (mFormat == CALSAVIKEnumDCFormat.Underline)
                {
                    TheText += "<u>";
                }
                TheText += mText;
                if (mFormat == CALSAVIKEnumDCFormat.Bold)
                {
                    TheText += "</b>";
                }
                else if (mFormat == CALSAVIKEnumDCFormat.Underline)
                {
                    TheText += "</u>";
                }
                TheText = calsavikCS_GlobalProcedures.ConvertToHTMLParagraph(TheText, mPClass);

                if(mDivClass!="")
                {
                    TheText = "<div class=\"" + mDivClass + "\">" + TheText + "</div>";
                    return TheText;
                }
                else
                {
                    return TheText;
                }
                
            }
            set {
                mText = value; }
        }
        public CALSAVIKEnumDCFormat Format
        {
            get { return mFormat; }
            set { mFormat = value; }
        }

    }
}
