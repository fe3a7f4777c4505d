/*
 * Content types for package-level parts shared across Open XML document kinds: relationship parts,
 * plain XML, JPEG images, and core and extended properties.
 */
namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Constants
{
    public static class ContentTypes
    {
        public const string Relationship = "application/vnd.openxmlformats-package.relationships+xml";
        public const string Xml = "application/xml";
        public const string Jpg = "image/jpeg";
        public const string CoreProps = "application/vnd.openxmlformats-package.core-properties+xml";
        public const string ExtendedProps = "application/vnd.openxmlformats-officedocument.extended-properties+xml";
    }
}
