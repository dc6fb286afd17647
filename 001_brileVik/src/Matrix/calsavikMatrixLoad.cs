/*
 * Describes a load acting over a length, with a main value and a value at its end, held in plain
 * internal properties with no checks.
 */
namespace solsaFen.Matrix
{
    public class calsavikMatrixLoad
    {
        private double  mLoadLength;
        private double  mLoadValue;
        private double  mLoadAtEnd;

        internal double LoadLength
        {
            get
            {
                return mLoadLength;
            }
            set
            {
                mLoadLength = value;
            }

        }
        internal double LoadValue
        {
            get
            {
                return mLoadValue;
            }
            set
            {
                mLoadValue = value;
            }

        }
        internal double LoadValueAtEnd
        {
            get
            {
                return mLoadAtEnd;
            }
            set
            {
                mLoadAtEnd = value;
            }
        }
        /// <summary>
        /// Joins length and main value with a dash, the value fixed to five decimals: length 1200
        /// and value 2.5 give "1200-2.50000". The end value is not included.
        /// </summary>
        internal string DebugToString()
        {
            return mLoadLength.ToString() + "-" + mLoadValue.ToString("###0.00000");
        }
    }
}
