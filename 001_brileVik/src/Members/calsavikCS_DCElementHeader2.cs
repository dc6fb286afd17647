/*
 * Text element rendered as a level-two HTML heading; the override drops the base Bold or Underline
 * wrapping and adds no centring.
 */
namespace solsaFen.Members
{
    public class calsavikCS_DCElementHeader2 : calsavikCS_DCElementText
    {
        public calsavikCS_DCElementHeader2(string HeaderText) : base(HeaderText)
        {
            mElementType = CALSAVIKEnumDCElementType.Heading2;
        }


        public override string Text
        {
            get { return "<h2>" + mText + "</h2>"; }
            set
            {
                mText = value;
            }
        }
    }
}
