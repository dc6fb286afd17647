/*
 * Text element rendered as a centred level-one HTML heading; overriding Text replaces the base
 * wrapping, so a Bold or Underline format is not applied.
 */
namespace solsaFen.Members
{
    public class calsavikCS_DCElementHeader1 : calsavikCS_DCElementText
    {
        public calsavikCS_DCElementHeader1(string HeaderText): base(HeaderText)
        {
            mElementType = CALSAVIKEnumDCElementType.Heading1;
        }

        public override string Text
        {
            get { return "<center><h1>" + mText + "</h1></center>"; }
            set
            {
                mText = value;
            }
        }


    }

}
