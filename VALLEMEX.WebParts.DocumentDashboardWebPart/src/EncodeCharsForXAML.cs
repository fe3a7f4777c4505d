using System.Collections.Generic;
using System.Linq;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    /// <summary>
    /// Makes text safe inside a double-quoted XAML attribute: the XML special characters become
    /// entities (the caller replaces apostrophes itself).
    /// </summary>
    public static class EncodeCharsForXAML
    {
        public static string EncodeStringtoXAML(string text)
        {
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }
    }

    public static class EnumerableExtensions
    {
        /// <summary>The first element with the greatest key; the default value for no elements.</summary>
        public static T MaxBy<T, TKey>(this IEnumerable<T> source, System.Func<T, TKey> key)
        {
            return source.OrderByDescending(key).FirstOrDefault();
        }
    }
}
