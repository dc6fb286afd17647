/*
 * Represents one point load for the matrix analysis: its Position, its magnitude, an Opening
 * number and a label Text, all plain internal properties. The meshing code builds these when it
 * merges point loads by position.
 */
namespace solsaFen.Matrix
{
    public class calsavikMatrixPointLoads
    {
        private calsavikCS_Position mPosition;
        private double mPointLoad;
        private int mOpeninhg;
        private string mtext;
        internal calsavikCS_Position Position
        {
            get
            {
                return mPosition;
            }
            set
            {
                mPosition = value;
            }
        }
        internal double PointLoad
        {
            get
            {
                return mPointLoad;
            }
            set
            {
                mPointLoad = value;
            }
        }
        internal int Opening
        {
            get
            {
                return mOpeninhg;
            }
            set
            {
                mOpeninhg = value;
            }
        }
        internal string Text
        {
            get
            {
                return mtext;
            }
            set
            {
                mtext = value;
            }
        }
        /// <summary>
        /// MemberwiseClone copies the magnitude, Opening and Text; Position is replaced by a copy
        /// from the copy constructor, so moving the clone's position leaves the original untouched.
        /// A null Position stays null.
        /// </summary>
        internal calsavikMatrixPointLoads Clone()
        {
            var clone = (calsavikMatrixPointLoads)this.MemberwiseClone();
            if (mPosition != null)
            {
                clone.Position = new calsavikCS_Position(mPosition);
            }
            return clone;
        }
    }
}
