// Swan's part of the EmbedIO stand-in (see WebServer.cs): the one helper the app calls.
namespace Swan
{
    public static class DictionaryExtensions
    {
        /// <summary>The value stored under key, or defaultValue when the dictionary has none.</summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            ArgumentNullException.ThrowIfNull(dictionary);
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }
    }
}
