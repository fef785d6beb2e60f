/*
 * Reports how many decimal digits the current culture uses for currency amounts.
 */
using System.Globalization;

namespace PC_Link {
    public static class Env {
        public static int GetCurrencyDecimalDigits() {
            return CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
        }
    }
}
