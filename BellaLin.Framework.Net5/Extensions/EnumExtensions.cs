using System;

namespace BellaLin.Framework.Net5.Extensions
{
    public static class EnumExtensions
    {
        public static T SetFlag<T>(this T value, T flag) where T : struct, Enum
            => (T)Enum.ToObject(typeof(T), Convert.ToUInt64(value) | Convert.ToUInt64(flag));

        public static T ResetFlag<T>(this T value, T flag) where T : struct, Enum
            => (T)Enum.ToObject(typeof(T), Convert.ToUInt64(value) & ~Convert.ToUInt64(flag));
    }
}
