/*
 * Reads the amount out of a store price text such as "$1.99", "1,99 €" or "1.299,00 kr". Of the dots
 * and commas, the last one counts as the decimal mark when one or two digits follow it; the others
 * group thousands.
 */
using System.Globalization;
using System.Linq;

namespace DRATEREX.IAP.Base.Editor
{
    public static class PriceParser
    {
        public static bool ParsePrice(string priceText, out float price)
        {
            price = 0f;
            if (string.IsNullOrEmpty(priceText))
                return false;

            string number = new string(priceText.Where(c => char.IsDigit(c) || c == '.' || c == ',').ToArray()).Trim('.', ',');
            int decimalMark = number.LastIndexOfAny(new[] { '.', ',' });
            string integerPart = number;
            string fractionPart = "0";
            if (decimalMark >= 0 && number.Length - decimalMark - 1 <= 2)
            {
                integerPart = number.Substring(0, decimalMark);
                fractionPart = number.Substring(decimalMark + 1);
            }

            integerPart = integerPart.Replace(".", string.Empty).Replace(",", string.Empty);
            return integerPart.Length > 0 &&
                   float.TryParse(integerPart + "." + fractionPart, NumberStyles.Float, CultureInfo.InvariantCulture, out price);
        }
    }
}
