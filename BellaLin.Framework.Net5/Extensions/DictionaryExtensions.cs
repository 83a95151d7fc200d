using System.Collections.Generic;

namespace BellaLin.Framework.Net5.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>The value stored under the key, or <paramref name="defaultValue"/> when the key is absent.</summary>
        public static TValue SafeGet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
            => key != null && dictionary.TryGetValue(key, out var value) ? value : defaultValue;

        /// <summary>Adds the value unless the key is already present.</summary>
        public static void SafeAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
            => dictionary.TryAdd(key, value);

        /// <summary>Removes the key when it is present.</summary>
        public static void SafeRemove<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (key != null)
                dictionary.Remove(key);
        }

        /// <summary>Stores the value under the key, replacing any value there.</summary>
        public static void AddOrEdit<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
            => dictionary[key] = value;

        public static void AddOrEdit<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, KeyValuePair<TKey, TValue> item)
            => dictionary[item.Key] = item.Value;

        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
            => dictionary[key] = value;

        /// <summary>The value stored under the key; when there is none, <paramref name="value"/> is stored and returned.</summary>
        public static TValue AddOrGet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.TryGetValue(key, out var existing))
                return existing;
            dictionary[key] = value;
            return value;
        }
    }
}
