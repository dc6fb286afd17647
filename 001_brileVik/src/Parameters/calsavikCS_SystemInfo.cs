/*
 * Gives each instance its own security collection, whose UserInGroup returns false for every code,
 * so no group membership is ever reported.
 */
namespace solsaFen.Parameters
{
    public class calsavikCS_SystemInfo
    {
        calsavikSecurityCollection mSecurityList = new calsavikSecurityCollection();

        internal calsavikSecurityCollection SecurityList
        {
            get { return mSecurityList; }
        }

        public calsavikCS_SystemInfo()
        {
        }
    }

    internal class calsavikSecurityCollection
    {
        internal bool UserInGroup(string code)
        {
            return false;
        }

    }
}
