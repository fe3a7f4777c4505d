/*
 * WordprocessingML content type strings and relationship type URIs for the main document, styles
 * and font table parts of a Word package.
 */
namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Constants
{
    /// <summary>
    /// These share their class names with the common ContentTypes and RelationshipTypes in another
    /// namespace, so the using directives decide which class a bare name binds to.
    /// </summary>
    public static class ContentTypes
    {
        public const string MainDocument =
            "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml";
        public const string Document = "application/vnd.openxmlformats-officedocument.wordprocessingml.document+xml";
        public const string Styles = "application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml";
        public const string FontTable = "application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml";
    }

    public static class RelationshipTypes
    {
        public const string Document =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        public const string Styles = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";
        public const string FontTable =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/fontTable";
    }
}
