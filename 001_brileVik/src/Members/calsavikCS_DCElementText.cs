/*
 * Inline text element that returns its text wrapped in bold or underline tags according to its
 * format. Unlike the paragraph element, it adds no paragraph or div markup. Subclasses such as the
 * headings and the title-value pair keep their markup in mText.
 */
namespace solsaFen.Members
{
    public class calsavikCS_DCElementText : calsavikCS_DCElement
    {
        protected string mText = "";
        protected CALSAVIKEnumDCFormat mFormat = CALSAVIKEnumDCFormat.Normal;

        /// <summary>
        /// The text stays empty, so this element renders as an empty string, or as
        /// &lt;b&gt;&lt;/b&gt; or &lt;u&gt;&lt;/u&gt; once a format is set.
        /// </summary>
        public calsavikCS_DCElementText()
        {
            mElementType = CALSAVIKEnumDCElementType.Text;
        }

        public calsavikCS_DCElementText(string Text)
        {
            mElementType = CALSAVIKEnumDCElementType.Text;
            mText = Text;
        }

        public calsavikCS_DCElementText(string Text, CALSAVIKEnumDCFormat Format)
        {
            mFormat = Format;
            mElementType = CALSAVIKEnumDCElementType.Text;
            mText = Text;
        }

        /// <summary>
        /// For example, Underline with "Name" returns &lt;u&gt;Name&lt;/u&gt;, and Normal returns
        /// the text unchanged.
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
                
                return TheText;
            }
            set { mText = value; }
        }
        public CALSAVIKEnumDCFormat Format
        {
            get { return mFormat; }
            set { mFormat = value; }
        }


    }


}
