/*
 * Ties a span position to a restraint type and an orientation, all settable through properties.
 * The copy constructor gives the new restraint its own position object, while the two enum values
 * are copied by value.
 */
namespace solsaFen
{
    public class calsavikCS_Restraint
    {
        private calsavikCS_Position mPosition;
        private calsavikEnumRestraintType mRestraintType;
        private calsavikEnumRestraintOrientation mRestraintOrientation;

        public calsavikEnumRestraintOrientation RestraintOrientation
        {
            get
            {
                return this.mRestraintOrientation;
            }
            set
            {
                this.mRestraintOrientation = value;
            }

        }
        public calsavikEnumRestraintType RestraintType
        {
            get
            {
                return this.mRestraintType;
            }
            set
            {
                this.mRestraintType = value;
            }
        }
        public calsavikCS_Position Position
        {
            get
            {
                return this.mPosition;
            }
            set
            {
                this.mPosition = value;
            }
        }
        public calsavikCS_Restraint()
        {
        }
        /// <summary>
        /// Stores the position object passed in, so the caller and this restraint share it.
        /// </summary>
        public calsavikCS_Restraint(calsavikCS_Position inPosition, calsavikEnumRestraintType inRestraintType, calsavikEnumRestraintOrientation inRestraintOrientation)
        {
            this.mPosition = inPosition;
            this.mRestraintType = inRestraintType;
            this.mRestraintOrientation = inRestraintOrientation;
        }
        public calsavikCS_Restraint(calsavikCS_Restraint OrigRestraint)
        {
            // A fresh position is built, so moving the copy's span leaves the original restraint
            // unchanged.
            this.mPosition = new calsavikCS_Position(OrigRestraint.Position);
            this.mRestraintType = OrigRestraint.RestraintType;
            this.mRestraintOrientation = OrigRestraint.RestraintOrientation;
        }
        public string DebugToString()
        {
            // Produces start, right end, orientation and type joined by hyphens; for example,
            // start 100 and length 50 give a string beginning 100-150-.
            return this.mPosition.StartPos.ToString() + "-" + this.mPosition.RightPosition.ToString() + "-" + this.mRestraintOrientation.ToString() + "-" + this.mRestraintType.ToString();
        }
    }
}
