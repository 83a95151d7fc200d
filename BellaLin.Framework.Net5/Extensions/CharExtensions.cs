namespace BellaLin.Framework.Net5.Extensions
{
    public static class CharExtensions
    {
        /// <summary>The value of a digit; 0 for any other character.</summary>
        public static int ToInteger(this char c) => char.IsDigit(c) ? c - '0' : 0;
    }
}
