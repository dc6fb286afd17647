/*
 * Base class for the document elements; it holds the element type tag that renderers such as the
 * table check before casting.
 */
namespace solsaFen.Members
{
    public class calsavikCS_DCElement
    {
        public calsavikCS_DCElement() { }

        protected CALSAVIKEnumDCElementType mElementType;
        public CALSAVIKEnumDCElementType ElementType
        {
            get { return mElementType; }
            set { mElementType = value; }
        }

        /// <summary>
        /// Static, so every user shares this one instance, and a change to its text shows up
        /// everywhere it is used.
        /// </summary>
        public static calsavikCS_DCElementText BlankLine = new calsavikCS_DCElementText("<br>");
    }

}
