/*
 * Holds the moment figures for one stretch between two node positions: the moments at its start
 * and end supports, a general moment value, the start and end positions and a k12 value. Other
 * code in the assembly writes the values through internal write-only setters, and callers outside
 * the assembly read them through public read-only getters.
 */
namespace solsaFen.Matrix
{
    public class calsavikCS_MomentInfo
    {
        private double mSupportMStart1;
        private double mSupportMEnd;
        private double mMoment;
        private double mNodePointStart;
        private double mNodePointEnd;
        private double mk12;

        /// <summary>
        /// The Set* properties are write-only and internal, so only code in this assembly can
        /// change a value; each has a matching public getter below that only reads.
        /// </summary>
        internal double SetSupportMStart1
        {
            set
            {
                mSupportMStart1 = value;
            }
        }

        internal double SetSupportMEnd
        {
            set
            {
                mSupportMEnd = value;
            }
        }

        internal double SetMoment
        {
            set
            {
                mMoment = value;
            }
        }

        internal double SetNodePointStart
        {
            set
            {
                mNodePointStart = value;
            }
        }

        internal double SetNodePointEnd
        {
            set
            {
                mNodePointEnd = value;
            }
        }

        internal double Setk12
        {
            set
            {
                mk12 = value;
            }
        }

        public double SupportMStart1
        {
            get
            {
                return mSupportMStart1;
            }
        }

        public double SupportMEnd
        {
            get
            {
                return mSupportMEnd;
            }
        }

        public double Moment
        {
            get
            {
                return mMoment;
            }
        }

        public double NodePointStart
        {
            get
            {
                return mNodePointStart;
            }
        }

        public double NodePointEnd
        {
            get
            {
                return mNodePointEnd;
            }
        }

        public double k12
        {
            get
            {
                return mk12;
            }
        }

        /// <summary>
        /// The span length is the end position minus the start position, so it is negative if the
        /// end lies before the start.
        /// </summary>
        private double Length()
        {
            return mNodePointEnd - mNodePointStart;
        }

        /// <summary>
        /// Sets only the start support moment; the other fields start at zero until their setters
        /// are called.
        /// </summary>
        internal calsavikCS_MomentInfo(double ThisSupportMStart)
        {
            this.mSupportMStart1 = ThisSupportMStart;
        }

        internal calsavikCS_MomentInfo()
        {

        }

        /// <summary>
        /// Builds a new independent instance by calling the internal setters with the current start
        /// and end support moments, moment and node positions, so changes to the copy do not reach
        /// this object.
        /// </summary>
        internal calsavikCS_MomentInfo Clone()
        {
            return new calsavikCS_MomentInfo { SetSupportMStart1 = this.mSupportMStart1, SetSupportMEnd = this.mSupportMEnd, SetMoment = this.mMoment, SetNodePointStart = this.mNodePointStart, SetNodePointEnd = this.mNodePointEnd };
        }
    }
}
