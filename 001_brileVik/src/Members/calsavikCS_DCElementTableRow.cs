/*
 * Table row holding an array of cell elements and two optional per-cell overrides:
 * AlternateColumnDef, whose attribute text replaces the table's column classes, and
 * Alternate_td_or_th, a per-cell opening tag. Both constructors size the tag array to the cell
 * count, so every entry starts null.
 */
using System.Linq;

namespace solsaFen.Members
{
    public class calsavikCS_DCElementTableRow : calsavikCS_DCElement
    {
        private calsavikCS_DCElement[] mCells;
        private string[] mAlternateColumnDef;
        private string[] mAlternate_td_or_th;

        private bool mIsHeader = false;

        public calsavikCS_DCElementTableRow( calsavikCS_DCElement[] Cells)
        {
            mCells = Cells;
            mAlternateColumnDef = null;
            FinishCTor();
        }

        public calsavikCS_DCElementTableRow(calsavikCS_DCElement[] Cells,string[] AlternateColumnClasses)
        {
            mCells = Cells;
            mAlternateColumnDef = AlternateColumnClasses;
            FinishCTor();
        }

        /// <summary>
        /// The cell array must not be null, because Count() is called on it here.
        /// </summary>
        private void FinishCTor()
        {
            mAlternate_td_or_th = new string[mCells.Count()];
        }
        public string[] AlternateColumnDef
        {
            get { return mAlternateColumnDef; }
            set { mAlternateColumnDef = value; }
        }

        public string[] Alternate_td_or_th
        {
            get { return mAlternate_td_or_th; }
            set { mAlternate_td_or_th = value; }
        }

        public bool IsHeader
        {
            get { return mIsHeader; }
            set { mIsHeader = value; }
        }
        /// <summary>
        /// An index at or past the cell count is rejected with the custom exception; a negative
        /// index reaches the array and throws there.
        /// </summary>
        public calsavikCS_DCElement Cell(int Index)
        {
            if (Index >= mCells.Length)
            {
               
                throw new calsavikCS_Exception("Invalue column index", "Cell");
            }
            return mCells[Index];
        }
    }
}
