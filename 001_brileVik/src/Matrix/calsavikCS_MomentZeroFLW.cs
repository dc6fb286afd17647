/*
 * Holds one zero-crossing segment: its length and the support moments at its start and end, with
 * Clone copying all three.
 */
namespace solsaFen.Matrix
{
    public class calsavikCS_MomentZeroFLW
    {
        internal double ZeroFLWLength;
        internal double SupportMStart;
        internal double SupportMEnd;

        internal calsavikCS_MomentZeroFLW  Clone()
        {
           return 
 new calsavikCS_MomentZeroFLW { ZeroFLWLength = this.ZeroFLWLength, SupportMStart = this.SupportMStart, SupportMEnd = this.SupportMEnd };
        }
    }
}
