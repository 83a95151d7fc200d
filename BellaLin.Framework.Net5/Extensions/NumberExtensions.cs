using System;
using System.Collections.Generic;

namespace BellaLin.Framework.Net5.Extensions
{
    public static class NumberExtensions
    {
        public static int? ToNullable(this int value) => value;

        /// <summary>The value, or <paramref name="defaultValue"/> (0 unless given) when there is none.</summary>
        public static int ToInteger(this int? value, int defaultValue = 0) => value ?? defaultValue;

        /// <summary>The enum value's number, or 0 when there is none.</summary>
        public static int ToInteger<T>(this T? value) where T : struct, Enum => value is null ? 0 : Convert.ToInt32(value.Value);

        /// <summary>The quotient, or 0 when the divisor is 0.</summary>
        public static decimal SafeDivideBy(this decimal value, decimal divisor) => divisor == 0 ? 0 : value / divisor;

        /// <summary>The matchpoint top for a number of scores on a board: two points for each score beaten, so 4 scores give a top of 6.</summary>
        public static int ToTop(this int numberOfScores) => Math.Max(0, 2 * (numberOfScores - 1));

        /// <summary>The number of scores that gives this top (the reverse of <see cref="ToTop"/>).</summary>
        public static int ToNumberOfScores(this int top) => top / 2 + 1;

        /// <summary>"+3", "-2", and <paramref name="zeroText"/> for 0.</summary>
        public static string ToSignedString(this int value, string zeroText = "0") => value > 0 ? "+" + value : value < 0 ? value.ToString() : zeroText;
        public static string ToSignedString(this int? value, string zeroText = "0") => value.HasValue ? value.Value.ToSignedString(zeroText) : string.Empty;

        /// <summary>Rounds away from zero to a multiple of ten: 11 gives 20, -11 gives -20.</summary>
        public static int RoundToMultipleOfTenFarthestFromZero(this int value) => Math.Sign(value) * ((Math.Abs(value) + 9) / 10 * 10);

        /// <summary>The letter of a 1-based number: 1 gives 'a'.</summary>
        public static char ToLowerCaseAscii(this int value) => (char)('a' + value - 1);

        public static byte SetBits(this byte value, int bits) => (byte)(value | bits);

        /// <summary>True when all bits of the mask are set.</summary>
        public static bool HasSetBits(this byte value, int mask) => (value & mask) == mask;

        /// <summary>True when bit <paramref name="index"/> (0 is the lowest) is set.</summary>
        public static bool GetBit(this byte value, int index) => (value & (1 << index)) != 0;

        /// <summary>The number in packed BCD, two digits a byte, most significant first, padded with leading zero bytes to <paramref name="length"/> bytes.</summary>
        public static byte[] ToBCD(this long value, int length = 0)
        {
            var bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)(value % 10 | value / 10 % 10 << 4));
                value /= 100;
            } while (value > 0);
            while (bytes.Count < length)
                bytes.Insert(0, 0);
            return bytes.ToArray();
        }

        /// <summary>The number held in packed BCD bytes, most significant first.</summary>
        public static int FromBcdToInt(this IEnumerable<byte> bytes)
        {
            var value = 0;
            foreach (var b in bytes)
                value = value * 100 + (b >> 4) * 10 + (b & 0x0F);
            return value;
        }
    }
}
