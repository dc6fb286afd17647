/*
 * Produces scrambled key strings by letter substitution. GetSguid builds a short random seed and
 * passes it to EncryptLine. EncryptLine picks one of ten key alphabets at random and replaces each
 * character with the one at the same position in that alphabet as in the first. It then prefixes
 * the chosen alphabet's digit and groups the output in fives with dashes.
 */
using System;

namespace galriTia
{
	class calsavikSCR_Competition
	{
		public static string GetSguid()
		{
            // Five hex digits of a new GUID plus the eight letters of "designIT", upper-cased,
            // give 13 characters, and the digit prefix makes 14.
            return EncryptLine((Guid.NewGuid().ToString().Replace("-", "").Substring(0,5) + "designIT").ToUpper());
        }
        public static string[] GetDecryptStrings()
        {
            // The first alphabet is the lookup row; any of the ten, including the first, can be
            // the output row.
            string[] wPbKeys = new string[10];
            wPbKeys[0] = "<KEY_ALPHABET_0>";
            wPbKeys[1] = "<KEY_ALPHABET_1>";
            wPbKeys[2] = "<KEY_ALPHABET_2>";
            wPbKeys[3] = "<KEY_ALPHABET_3>";
            wPbKeys[4] = "<KEY_ALPHABET_4>";
            wPbKeys[5] = "<KEY_ALPHABET_5>";
            wPbKeys[6] = "<KEY_ALPHABET_6>";
            wPbKeys[7] = "<KEY_ALPHABET_7>";
            wPbKeys[8] = "<KEY_ALPHABET_8>";
            wPbKeys[9] = "<KEY_ALPHABET_9>";
            return wPbKeys;
        }
        public static string EncryptLine(string wLine)
        {
            int wLen;
            int wJunk;
            int wCnt;
            string wEncLine = "";
            string wEnc;
            string wLookUp;
            int wLkp;
            string[] wPbKeys = GetDecryptStrings();
            string wEncOut = "";

            try
            {
                System.Random wRandom = new System.Random();


                wLen = wLine.Length;
                wEncLine = "";

                //Generate a random key to use
                wJunk = wRandom.Next(10);

                for (wCnt = 1; wCnt <= wLen; wCnt++)
                {
                    //Look in the default key array
                    wLookUp = wLine.Substring(wCnt - 1, 1);
                    // A character absent from the first alphabet gives IndexOf -1, so wLkp is 0
                    // and the Substring below throws; the catch rethrows it.
                    wLkp = wPbKeys[0].IndexOf(wLookUp) + 1;

                    wEnc = wPbKeys[wJunk].Substring(wLkp - 1, 1);
                    wEncLine = wEncLine + wEnc;
                }

                //Append our identifier to the beginning of the key
                wEncLine = wJunk.ToString() + wEncLine;

                for (wCnt = 1; wCnt <= wEncLine.Length; wCnt++)
                {
                    wEncOut = wEncOut + wEncLine.Substring(wCnt - 1, 1);
                    // A dash follows every fifth character except the last, so 14 characters come
                    // out as groups of 5, 5 and 4.
                    if (wCnt % 5 == 0 & wCnt < wEncLine.Length)
                    {
                        wEncOut = wEncOut + "-";
                    }
                }

                return wEncOut;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
