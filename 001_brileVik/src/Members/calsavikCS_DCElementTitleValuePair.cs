/*
 * Text element whose constructor builds a borderless two-column table that pairs a title with a
 * value. The title column is indented by an empty spacer cell sized by the indent choice. The
 * markup is stored as the element's text, so Text returns it, wrapped in bold or underline only if
 * a format is set.
 */
namespace solsaFen.Members
{
    public class calsavikCS_DCElementTitleValuePair : calsavikCS_DCElementText
    {
        public enum calsavikEnumIndent
        {
            None, Large, Normal, BulletedList
        }

        public calsavikCS_DCElementTitleValuePair(string Title, string Value, calsavikEnumIndent Indent,int Width) : base("")
        {
            string Mem="<table style=\"border:none\"" + " width=\"96%\">~";
            Mem += "<tr>~";
            // Spacer and title widths add up to 230px for None, Normal (20+210) and Large
            // (80+170); BulletedList uses 10px for each. An indent value not listed adds no
            // opening cell before the closing tag.
            switch (Indent)
            {
                case calsavikEnumIndent.None:
                    Mem += "<td style=\"border:none\"" + " width=\"230px\">" + Title;
                    break;
                case calsavikEnumIndent.Normal:
                    Mem += "<td style=\"border:none\"" + " width=\"20px\"></td>";
                    Mem += "<td style=\"border:none\"" + " width=\"210px\">" + Title;
                    break;
                case calsavikEnumIndent.Large:
                    Mem += "<td style=\"border:none\"" + " width=\"80px\"></td>";
                    Mem += "<td style=\"border:none\"" + " width=\"170px\">" + Title;
                    break;
                case calsavikEnumIndent.BulletedList:
                    Mem += "<td style=\"border:none\"" + " width=\"10px\"></td>";
                    Mem += "<td style=\"border:none\"" + " width=\"10px\">" + Title;
                    break;
            }
           
            Mem += "</td>~";
            Mem += "<td class=\"cellnoborder\" >";
            Mem += Value;
            Mem += "</td>~";
            Mem += "</tr>~";
            Mem += "</table>~";

            mText = Mem.Replace("~", calsavikCS_GlobalConstants.CRLF);
        }
    }

}
