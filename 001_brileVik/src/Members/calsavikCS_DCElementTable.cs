/*
 * Table element that holds rows of cell elements and renders them as an HTML table string. A table
 * is built with a table class, a column count, column classes and alignments, then filled through
 * AddRow or AddBlankRow. TableString walks the rows in list order, picks th or td for each row and
 * cell, and adds width and alignment attributes from the column settings or from a row's own
 * definitions. Only the content of Text and Paragraph cells is written.
 */
using System.Collections.Generic;
using System.Linq;

namespace solsaFen.Members
{
    public class calsavikCS_DCElementTable : calsavikCS_DCElement
    {
        /// <summary>
        /// Column class names that TableString maps to fixed width attributes; a name it does not
        /// list adds no width.
        /// </summary>
        protected string[] mColumnClasses;
        protected calsavikEnumAlignment[] mColumnAlignment;
        /// <summary>
        /// Selects the table width, border and row shading; a name other than the four known ones
        /// gives a bare table tag and no shading.
        /// </summary>
        protected string mTableClass;

        protected int mColumns;
        protected CALSAVIKEnumDCBorders mBorders;
        protected List<calsavikCS_DCElementTableRow> mRows = new List<calsavikCS_DCElementTableRow>();


        /// <summary>
        /// Leaves the column count at zero and the class and alignment arrays null; mColumnClasses
        /// is read only for rows that have no AlternateColumnDef.
        /// </summary>
        public calsavikCS_DCElementTable()
        {
            mRows = new List<calsavikCS_DCElementTableRow>();
            mElementType = CALSAVIKEnumDCElementType.Table;
        }

        /// <summary>
        /// Classes are copied into a new array sized by Columns, so later edits to the caller's
        /// array do not reach the table, and missing trailing entries stay null and match no width.
        /// inColumnClasses must not be longer than Columns, or Array.Copy throws. The alignment
        /// array is kept by reference.
        /// </summary>
        public calsavikCS_DCElementTable(string tableclass, int Columns, string[] inColumnClasses, params calsavikEnumAlignment[] inColumnAlign)
        {
            mColumns = Columns;
            mColumnClasses = new string[mColumns];
            mColumnAlignment = inColumnAlign;
            System.Array.Copy(inColumnClasses, mColumnClasses, inColumnClasses.Length);
            mTableClass = tableclass;
            mElementType = CALSAVIKEnumDCElementType.Table;
            mRows = new List<calsavikCS_DCElementTableRow>();
           
        }

        public CALSAVIKEnumDCBorders Borders
        {
            get { return mBorders; }
            set { mBorders = value; }
        }

        public int ColumnCount
        {
            get { return mColumns; }
        }

        public List<calsavikCS_DCElementTableRow> Rows
        {
            get { return mRows; }
            set { mRows = value; }
        }

        public string TableString()
        {
            string T = "<table";  
            int RowNo = 0;
            string celltype;
            string celltag;
            string cellalign;
            bool useAlternateRowColumnDef;
            int thecolumns;
            string fw = "";
            // Starts true and is flipped before each row, so the first row is unshaded and every
            // second row after it is shaded.
            bool IsColourAlt = true;

            switch (mTableClass)
            {
                case "table100":
                    T += " width=\"96%\" style=\"border: solid 1px gray\"";
                    break;
                case "tablenoborder100":
                    T += " width=\"96%\" style=\"border:0\"";
                    break;
                case "table80":
                    T += " width=\"80%\" style=\"border: solid 1px gray\"";
                    break;
                case "tablenoborder80":
                    T += " width=\"80%\" style=\"border:0\"";
                    break;
            }

            T +=">~";




            foreach (calsavikCS_DCElementTableRow tr in mRows)
            {
                IsColourAlt = !IsColourAlt;
                
                // Header rows use th for their cells and all other rows use td, unless a cell has
                // its own tag in Alternate_td_or_th.
                if (tr.IsHeader)
                {
                    celltype = "th ";
                    celltag = "th";
                }
                else if (RowNo == 0)
                {
                    celltype = "td ";
                    celltag = "td";
                }
                else
                {
                    celltype = "td ";
                    celltag = "td";
                }

                // Only the two bordered classes shade alternate rows; any other class, including
                // null, gets a plain tr.
                switch (mTableClass)
                {
                    case "table100":
                    case "table80":
                        if (IsColourAlt)
                        {
                            T += "<tr bgcolor=\"E4E4E4\">~";
                        }
                        else
                        {
                            T += "<tr>~";
                        }
                        break;
                    default:
                        T += "<tr>~";
                        break;
                }

                // A row with AlternateColumnDef renders as many cells as that array has entries,
                // in place of the table's column count.
                thecolumns = mColumns;
                if (tr.AlternateColumnDef != null)
                {
                    thecolumns = tr.AlternateColumnDef.Count();
                }

                for (int Column = 0; Column < thecolumns; Column++)
                {
                    string colcelltype = celltype;
                    string colcelltag = celltag;
                    // A non-blank per-cell entry supplies the opening tag text, and its first word
                    // becomes the closing tag, so an entry beginning with th closes with </th>
                    // even in a td row.
                    if (!string.IsNullOrWhiteSpace(tr.Alternate_td_or_th[Column]) )
                    {
                        colcelltype = tr.Alternate_td_or_th[Column];
                        colcelltag = colcelltype.Trim().Split(' ')[0];
                    }
                    useAlternateRowColumnDef = false;

                    if (tr.AlternateColumnDef != null)
                    {
                        useAlternateRowColumnDef = true;
                    }
                
                    // When there is no alignment array, the null-conditional access yields null,
                    // which falls to the default case and adds nothing; topleft sets only vertical
                    // alignment.
                    switch (mColumnAlignment?[Column])
                    {
                        case calsavikEnumAlignment.center:
                            cellalign = " align=\"center\"";
                            break;
                        case calsavikEnumAlignment.right:
                            cellalign = " align=\"right\"";
                            break;
                        case calsavikEnumAlignment.topleft:
                            cellalign = " valign=\"top\"";
                            break;
                        default:
                            cellalign = "";
                            break;
                    }

                    // The row's own definition text is inserted as given after the tag name, in
                    // place of the table's width classes.
                    if (useAlternateRowColumnDef)
                    {
                        T += "<" + colcelltype + tr.AlternateColumnDef[Column] + cellalign + ">";
                    }
                    else
                    {
                        fw = "";
                        // Each listed class maps to a width percentage with no border, whether its
                        // name says border or noborder; for example cellborder50 gives width="50%"
                        // style="border: none".
                        switch (mColumnClasses[Column])
                        {
                            case "cellborder75":
                            case "cellnoborder75":
                                fw = "width=\"75%\" style=\"border: none\"";
                                break;

                            case "cellborder50":
                            case "cellnoborder50":
                                fw = "width=\"50%\" style=\"border: none\"";
                                break;

                            case "cellnoborder33":
                            case "cellborder33":
                                fw = "width=\"33%\" style=\"border: none\"";
                                break;

                            case "cellborder30":
                                fw = "width=\"30%\" style=\"border: none\"";
                                break;

                            case "cellnoborder25":
                            case "cellborder25":
                                fw = "width=\"25%\" style=\"border: none\"";
                                break;

                            case "cellborder20":
                                fw = "width=\"20%\" style=\"border: none\"";
                                break;

                            case "cellnoborder15":
                                fw = "width=\"15%\" style=\"border: none\"";
                                break;

                            case "cellnoborder10":
                            case "cellborder10":
                                fw = "width=\"10%\" style=\"border: none\"";
                                break;
                        }
                        T += "<" + colcelltype + fw + " " + cellalign + ">";
                    }
                    

                    // Cell throws if the row has fewer cells than the columns being rendered. A
                    // null cell, as in a blank row, renders as an empty cell.
                    if (tr.Cell(Column) != null)
                    {
                        // Choice is made by the ElementType tag, not the runtime class, so cells
                        // tagged Line, Image or a heading type are emitted empty.
                        if (tr.Cell(Column).ElementType == CALSAVIKEnumDCElementType.Text)
                        {
                            T += ((calsavikCS_DCElementText)tr.Cell(Column)).Text;
                        }
                        else if (tr.Cell(Column).ElementType == CALSAVIKEnumDCElementType.Paragraph)
                        {
                            T += ((calsavikCS_DCElementParagraph)tr.Cell(Column)).Text;
                        }
                    }
                    T += "</" + colcelltag + ">~";
                }
                T += "</tr>~";
                RowNo++;
            }
            T += "</table>";
            // Every tilde becomes the CRLF constant, including any tilde inside cell text.
            return T.Replace("~", calsavikCS_GlobalConstants.CRLF);
        }

        /// <summary>
        /// The second array becomes the row's AlternateColumnDef, which replaces the table's column
        /// classes for this row.
        /// </summary>
        public calsavikCS_DCElementTableRow AddRow(calsavikCS_DCElement[] Cells,string[] AlternateColumnClass)
        {
            calsavikCS_DCElementTableRow tr = new calsavikCS_DCElementTableRow(Cells,AlternateColumnClass);

            mRows.Add(tr);

            return tr;
        }

        /// <summary>
        /// The new row is returned so that the caller can set IsHeader or per-cell tags before
        /// rendering.
        /// </summary>
        public calsavikCS_DCElementTableRow AddRow(params calsavikCS_DCElement[] Cells)
        {
            calsavikCS_DCElementTableRow tr = new calsavikCS_DCElementTableRow(Cells);

            mRows.Add(tr);

            return tr;
        }

        /// <summary>
        /// Builds a row of ColumnCount null cells, which TableString renders as empty cells.
        /// </summary>
        public void AddBlankRow()
        {
            calsavikCS_DCElementTableRow tr;

            calsavikCS_DCElementText[] thecells = new calsavikCS_DCElementText[ColumnCount];
            tr = new calsavikCS_DCElementTableRow(thecells);
            mRows.Add(tr);
           
        }

      

    }
}
