namespace Lanravia
{
    public abstract partial class IBaiduTongjiService
    {
        /// <summary>
        /// Returns the position of key plus offset, or defaultIndex when fields is null or
        /// lacks key.
        /// </summary>
        protected static int GetStringIndex(System.Collections.Generic.List<string> fields, int offset, string key, int defaultIndex)
        {
            if (fields?.Contains(key) == true)
            {
                // With duplicate keys, IndexOf picks the first match; e.g. index 2 plus offset 1
                // gives 3.
                return fields.IndexOf(key) + offset;
            }
            return defaultIndex;
        }
    }
}
