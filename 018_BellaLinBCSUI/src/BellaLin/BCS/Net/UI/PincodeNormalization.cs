/*
 * Keeps only the digits of a pincode, cuts them to the given length and pads zeros on the left;
 * for example "a12" with length 4 gives "12", then "0012".
 */
#nullable enable
using System.Linq;

namespace BellaLin.BCS.Net.UI
{
    internal static class PincodeNormalization
    {
        internal static string NormalizePincode(string? pincode, int length)
        {
            var digitsOnly = new string((pincode ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digitsOnly.Length > length)
            {
                digitsOnly = digitsOnly.Substring(0, length);
            }
            return digitsOnly.PadLeft(length, '0');
        }
    }
}
#nullable restore
