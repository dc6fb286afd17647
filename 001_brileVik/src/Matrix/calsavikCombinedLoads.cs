/*
 * Holds one combined set of load values for a member (dead, wall and generic loads, FLW, RLW, RM,
 * upper floor mass and a live-load ID) with the Position it applies at. Each value is exposed
 * through an internal property that stores it without checks, and Clone gives a copy that can be
 * changed independently.
 */
namespace solsaFen.Matrix
{
    public class calsavikCombinedLoads
    {
        /// <summary>
        /// The only mutable reference field; Clone gives the copy a new instance made by
        /// calsavikCS_Position's copy constructor.
        /// </summary>
        private calsavikCS_Position mPosition;
        private double mDeadLoad;
        private string mLiveLoadId;
        private double mFLW;
        private double mRLW;
        private double mRM;
        private double mUpper_FloorMass;
        private double mWallLoad;
        private double mGenericLoad;
        /// <summary>
        /// MemberwiseClone copies the numeric fields and the LiveLoadId reference, and strings
        /// cannot be changed in place, so only Position needs a new object. A null Position stays
        /// null in the clone.
        /// </summary>
        internal calsavikCombinedLoads Clone()
        {
            calsavikCombinedLoads clone = (calsavikCombinedLoads)this.MemberwiseClone();
            if (mPosition != null)
            {
                clone.Position = new calsavikCS_Position(mPosition);
            }
            return clone;
        }
        internal double GenericLoad
        {
            get
            {
                return mGenericLoad;
            }
            set
            {
                mGenericLoad = value;
            }
        }
        internal double Upper_FloorMass
        {
            get
            {
                return mUpper_FloorMass;
            }
            set
            {
                mUpper_FloorMass = value;
            }
        }
        internal double RM
        {
            get
            {
                return mRM;
            }
            set
            {
                mRM = value;
            }
        }
        internal double RLW
        {
            get
            {
                return mRLW;
            }
            set
            {
                mRLW = value;
            }
        }
        internal double FLW
        {
            get
            {
                return mFLW;
            }
            set
            {
                mFLW = value;
            }
        }
        internal double DeadLoad
        {
            get
            {
                return mDeadLoad;
            }
            set
            {
                mDeadLoad = value;
            }
        }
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
        internal string LiveLoadId
        {
            get
            {
                return mLiveLoadId;
            }
            set
            {
                mLiveLoadId = value;
            }
        }
        internal double WallLoad
        {
            get
            {
                return mWallLoad;
            }
            set
            {
                mWallLoad = value;
            }
        }
    }
}
