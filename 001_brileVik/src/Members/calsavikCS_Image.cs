/*
 * Holder for raw image bytes; it starts as an empty array rather than null.
 */
namespace solsaFen.Members
{
    public class calsavikCS_Image
    {
        public byte[] ImageBytes { get; set; } = new byte[0];

    }
}
