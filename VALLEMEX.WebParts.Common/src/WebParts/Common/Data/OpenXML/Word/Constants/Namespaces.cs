/*
 * Holds the WordprocessingML main namespace under the prefix w for Word document markup.
 */
using VALLEMEX.WebParts.Common.Data.OpenXML.Common;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Constants
{
    public static class Namespaces
    {
        public static readonly Namespace Main = new Namespace("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"); // Transitional
    }
}
