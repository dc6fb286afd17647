/*
 * Exposes start and expiry dates and country-specific company and trading names to instance
 * callers. The dates come from CALSAVIKExternal. The names come from localized string resources
 * through calsavikCS_GlobalProcedures.GetString.
 */
using System;
using System.Text;

namespace solsaFen
{
    public class CHHCS_External
    {
        public DateTime StartDate
        {
            get
            {
                // When the stored text is missing or cannot be parsed, this is DateTime.MinValue,
                // not an exception.
                return CALSAVIKExternal.DITLIO_STARTDATE;
            }
        }
        public DateTime ExpiryDate
        {
            get
            {
                return CALSAVIKExternal.DITLIO_EXPIRYDATE;
            }
        }

        /// <summary>
        /// Country 1 selects the Australian strings and every other value, including 0 or
        /// negatives, selects New Zealand. Passing this only picks the assembly whose resources are
        /// read.
        /// </summary>
        public string CompanyName(int Country)
        {
            if (Country == 1)
                return calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.Australia, this, "COMPANY_NAME");
            else
                return calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.NewZealand, this, "COMPANY_NAME");
        }

        public string TradingName(int Country)
        {
            if (Country == 1)
                return calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.Australia, this, "TRADING_NAME");
            else
                return calsavikCS_GlobalProcedures.GetString(calsavikEnumCountry.NewZealand, this, "TRADING_NAME");
        }

    }
}
