/*
 * Holds three public strings: an identifier and two texts.
 */
namespace solsaFen
{
    public class chhcs_Durability
    {
        public string ID;
        public string cmbText;
        public string DesignCertText;
    }
}
