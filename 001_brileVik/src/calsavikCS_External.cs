/*
 * Static access to the shared string resource and to two dates stored there as text. The country
 * overload of GetString creates a throwaway calsavikCS_Dummy only so the lookup can find the
 * resource assembly.
 */
using System;
using System.Text;

namespace solsaFen
{
    public static class CALSAVIKExternal
    {

        public static string GetString(string Key)
        {
            return calsavikCS_GlobalProcedures.GetStringForAll(Key);
        }
        public static string GetString(calsavikEnumCountry Country, string Key)
        {
            calsavikCS_Dummy objthis = new calsavikCS_Dummy();
            return calsavikCS_GlobalProcedures.GetString(Country, objthis, Key);
        }

        public static DateTime DITLIO_STARTDATE
        {
            get
            {
                DateTime dt;
                // TryParse uses the current culture. A missing or unparsable value leaves dt at
                // DateTime.MinValue, so callers must treat that value as "not set".
                DateTime.TryParse(calsavikCS_GlobalProcedures.GetStringForAll("DITLIO_STARTDATE"), out dt);
                return dt;
            }
        }

        public static DateTime DITLIO_EXPIRYDATE
        {
            get
            {
                DateTime dt;
                DateTime.TryParse(calsavikCS_GlobalProcedures.GetStringForAll("DITLIO_EXPIRYDATE"), out dt);
                return dt;
            }
        }

    }
}
