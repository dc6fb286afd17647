/*
 * Element that draws a horizontal rule as a full-width, borderless one-cell table whose cell has a
 * bottom border.
 */
namespace solsaFen.Members
{
    public class calsavikCS_DCElementLine : calsavikCS_DCElementText
    {
        public calsavikCS_DCElementLine()
        {
            mElementType = CALSAVIKEnumDCElementType.Line;
        }

        public string Line
        {
            get
            {
                // Each tilde marks a line break and is replaced with the CRLF constant, so the
                // markup comes out one tag per line.
                return (
                    "<table width=\"100%\" style=\"border:0\">~" +
                    "<tr>~" +
                    "<td style=\"border-bottom: 2px solid black\"></td>~" +
                    "</tr>~" +
                    "</table>~").Replace("~", calsavikCS_GlobalConstants.CRLF);
            }
        }

    }
}
