/*
 * Records one peak reading at the supports: the support moment there and the distance between the
 * supports. Its values are set through internal setters and read through public getters, and Clone
 * makes a separate copy with the same two values.
 */
namespace solsaFen.Matrix
{
    public class calsavikCS_MomentPeakAtSupports
    {
        private double mSupportmMAtSupports;
        private double mDistanceBetweenSupports;

        internal double SetSupportmMAtSupports
        {
            set
            {
                mSupportmMAtSupports = value;
            }
        }
        public double SupportmMAtSupports
        {
            get
            {
                return mSupportmMAtSupports;
            }
        }

        internal double SetDistanceBetweenSupports
        {
            set
            {
                mDistanceBetweenSupports = value;
            }
        }
        public double DistanceBetweenSupports
        {
            get
            {
                return mDistanceBetweenSupports;
            }
        }

        /// <summary>
        /// The copy is built through the public getters and the internal setters, so the new
        /// instance holds the same two numbers but no shared state.
        /// </summary>
        internal calsavikCS_MomentPeakAtSupports Clone()
        {
            return new calsavikCS_MomentPeakAtSupports { SetSupportmMAtSupports = this.SupportmMAtSupports, SetDistanceBetweenSupports = this.DistanceBetweenSupports };
        }
    }
}
