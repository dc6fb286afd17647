/*
 * Paragraph element used for vertical spacing: Half sets the paragraph class to phalfspace, while
 * Full leaves the class empty.
 */
namespace solsaFen.Members
{
    public class calsavikCS_DCElementBlankLine:calsavikCS_DCElementParagraph
    {
        public enum enumType
        {
            Full,
            Half
        }

        public calsavikCS_DCElementBlankLine(enumType intype)
        {
            mElementType = CALSAVIKEnumDCElementType.Paragraph;

            if (intype == enumType.Half)
            {
                this.mPClass = "phalfspace";
            }
        }
 
    }


    
}
