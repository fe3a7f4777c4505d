/*
 * Relationship type URIs for the package's core and extended property parts, the partners of
 * CoreProps and ExtendedProps in ContentTypes.
 */
namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Constants
{
    public static class RelationshipTypes
    {
        public const string CoreProp = "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties";
        public const string ExtProp = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties";
    }
}
