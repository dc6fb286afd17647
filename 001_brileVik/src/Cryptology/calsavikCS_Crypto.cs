namespace solsaFen.Cryptology
{
    /// <summary>
    /// Reads the encrypted client data files of designITLists.CLIENTRESOURCEFOLDER.
    /// The key for these files is not part of this source, so no file can be read: Decrypt gives back
    /// nothing, which its callers take as "no client data", and the embedded data is used.
    /// </summary>
    public class calsavikCS_Crypto
    {
        /// <summary>
        /// Both parameters are ignored. The result is always an empty string, never null, whatever
        /// FileName and Data hold.
        /// </summary>
        public string Decrypt(string FileName, string Data)
        {
            return "";
        }
    }
}
