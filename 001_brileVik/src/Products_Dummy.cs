/*
 * Declares an empty class with no state and only a parameterless constructor.
 */
namespace solsaFen
{
    public class calsavikCS_Dummy
    {  
        public calsavikCS_Dummy()
        {
        }
    }
}
