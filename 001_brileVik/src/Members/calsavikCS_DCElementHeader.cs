/*
 * Header element that stores a country value and returns the page-opening markup held under the
 * HTMLSTART_WIN key in the shared string lookup.
 */
namespace solsaFen.Members
{
    public class calsavikCS_DCElementHeader : calsavikCS_DCElement
    {
        protected calsavikEnumCountry mCountry;
        protected string mText = "";


        public calsavikCS_DCElementHeader(calsavikEnumCountry Country)
        {
            mElementType = CALSAVIKEnumDCElementType.Header;
            mCountry = Country;
        }

        public string Header(byte[] logo, byte[] chhimage)
        {

            string header;


            header = calsavikCS_GlobalProcedures.GetDCertString("HTMLSTART_WIN");

            return header;

        }

    }
}
