/*
 * Holds the namespaces shared by Word and spreadsheet packages as Namespace pairs of prefix and
 * URI, grouped by the body of schemas that defines them. Package.Save and Relationship.Save pass
 * only the Value of PackageContentTypes and PackageRelationships to WriteStartElement, so those
 * elements take the URI as their default namespace.
 */
namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Constants
{
    /// <summary>
    /// Package-level namespaces shared by Word and spreadsheet documents.
    /// </summary>
    public static class Namespaces
    {
        public static readonly Namespace Relationships = new Namespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
        /// <summary>
        /// A null prefix here fits that use: the URI is written as the element's default namespace,
        /// not under an xmlns:prefix declaration.
        /// </summary>
        public static readonly Namespace PackageRelationships = new Namespace(null, "http://schemas.openxmlformats.org/package/2006/relationships");
        public static readonly Namespace PackageContentTypes = new Namespace(null, "http://schemas.openxmlformats.org/package/2006/content-types");
        public static readonly Namespace ExtProps = new Namespace(null, "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties");
        public static readonly Namespace CoreProps = new Namespace("cp", "http://schemas.openxmlformats.org/package/2006/metadata/core-properties");

        public static class Purl
        {
            public static readonly Namespace Dc = new Namespace("dc", "http://purl.org/dc/elements/1.1/");
            public static readonly Namespace DcTerms = new Namespace("dcterms", "http://purl.org/dc/terms/");
            public static readonly Namespace DcmiType = new Namespace("dcmitype", "http://purl.org/dc/dcmitype/");
        }

        public static class W3C
        {
            public static readonly Namespace Xsi = new Namespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        }
    }
}
