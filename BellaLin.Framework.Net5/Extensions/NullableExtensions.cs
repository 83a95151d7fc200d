namespace BellaLin.Framework.Net5.Extensions
{
    public static class NullableExtensions
    {
        /// <summary>The value, or the given default when there is none.</summary>
        public static bool ToBoolean(this bool? value, bool defaultValue) => value ?? defaultValue;
    }
}
