/*
 * Holds a mutable pair of double coordinates, X and Y, with constructors that take the two values,
 * copy another point, or leave both at zero.
 */
namespace solsaFen
{
    public class calsavikCS_PointF
    {
        private double mX;
        private double mY;

        public double X {
            get
            {
                return this.mX;
            }
            set
            {
                this.mX = value;
            }
        }
        public double Y
        {
            get
            {
                return this.mY;
            }
            set
            {
                this.mY = value;
            }
        }
        public calsavikCS_PointF(double X, double Y)
        {
            this.mX = X;
            this.mY = Y;
        }

        /// <summary>
        /// Copies the coordinate values, so later changes to either point do not affect the other.
        /// </summary>
        public calsavikCS_PointF(calsavikCS_PointF PointF)
        {
            this.mX = PointF.X;
            this.mY = PointF.Y;
        }
        public calsavikCS_PointF()
        {
        }

    }
}
