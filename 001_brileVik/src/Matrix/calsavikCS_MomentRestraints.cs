/*
 * Describes one restrained stretch of the member: its orientation, start and end node positions,
 * the moments at both supports, a general moment and k12. Its length is derived from the two
 * positions rather than stored, and Clone copies the listed fields into a new instance.
 */
namespace solsaFen.Matrix
{
    public class calsavikCS_MomentRestraints
    {
        private double mLength;
        
        internal calsavikEnumRestraintOrientation RestraintOrientation;
        internal double StartNodePoint;
        internal double EndNodePoint;
        internal double SupportMStart;
        internal double SupportMEnd;
        internal double Moment;
        internal double k12;

        /// <summary>
        /// Length is computed on each read as EndNodePoint - StartNodePoint. Example: a stretch
        /// from 1200 to 3000 gives 1800. It is negative if the positions are reversed.
        /// </summary>
        internal double Length
        {
            get 
            {
                return EndNodePoint - StartNodePoint;
            }
        }

        internal calsavikCS_MomentRestraints  Clone()
        {
            return new calsavikCS_MomentRestraints { StartNodePoint = this.StartNodePoint, EndNodePoint = this.EndNodePoint, RestraintOrientation = this.RestraintOrientation, SupportMStart = this.SupportMStart, SupportMEnd = this.SupportMEnd, Moment = this.Moment, k12 = this.k12 };
        }
    }
}
