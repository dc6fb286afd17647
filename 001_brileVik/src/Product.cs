/*
 * Holds a substitute set of FB and FS property planes plus FT and FC values, with an axis swap and
 * a copy that does not share planes.
 */
namespace solsaFen
{
    public class calsavikCS_AlternateProductProperties
    {
        calsavikCS_Product.calsavikPropertyPlane mFB;
        double mFT = 0.0;
        double mFC = 0.0;
        calsavikCS_Product.calsavikPropertyPlane mFS;

        public calsavikCS_Product.calsavikPropertyPlane FB
        {
            get { return mFB; }
            set { mFB = value; }
        }

        public double FT
        {
            get { return mFT; }
            set { mFT = value; }
        }

        public double FC
        {
            get { return mFC; }
            set { mFC = value; }
        }

        public calsavikCS_Product.calsavikPropertyPlane FS
        {
            get { return mFS; }
            set { mFS = value; }
        }

        /// <summary>
        /// Both planes must already be assigned, since the fields start null.
        /// </summary>
        public void SwapDandB()
        {
            mFB.SwapXandY();
            mFS.SwapXandY();
        }

        /// <summary>
        /// MemberwiseClone copies FT and FC. Fresh planes then replace the shared FB and FS
        /// references, so changing the copy's planes leaves the original alone.
        /// </summary>
        public calsavikCS_AlternateProductProperties Clone()
        {
            calsavikCS_AlternateProductProperties clone = (calsavikCS_AlternateProductProperties)MemberwiseClone();
            clone.FB = new calsavikCS_Product.calsavikPropertyPlane(this.FB.X, FB.Y);
            clone.FS = new calsavikCS_Product.calsavikPropertyPlane(this.FS.X, FS.Y);
            return clone;
        }
    }
}
