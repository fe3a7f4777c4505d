using System;
using System.Globalization;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions
{
    public static class DateTimeExtension
    {
        /// <summary>
        /// W3C date-time (dcterms:W3CDTF) in UTC, to the second.
        /// </summary>
        public static String ToXmlString(this DateTime date)
        {
            return date.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }
    }
}
