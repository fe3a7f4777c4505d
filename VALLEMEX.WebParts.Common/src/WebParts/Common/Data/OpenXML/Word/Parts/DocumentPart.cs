/*
 * Defines the main document part of a Word package, with its content type and relationship type.
 * On save it writes the document and body elements, saves each section in collection order, then
 * ends the body with the last section's settings. Internal wrappers let other code relate this
 * part to other parts or targets. DefaultDocumentPart differs only in the content type it reports.
 */
using System.Linq;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.BaseClasses;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Constants;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Utilities;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Parts{
    public class DocumentPart : PackagePart
    {
        #region Properties Override
        /// <summary>
        /// Content type reported for this part; DefaultDocumentPart overrides it with the
        /// main-document variant.
        /// </summary>
        protected internal override string ContentType
        {
            get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.document+xml"; }
        }
        protected internal override string RelationshipType
        {
            get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Only Initialize assigns this collection; callers change its contents rather than
        /// replacing it.
        /// </summary>
        public SectionCollection Sections { get; private set; }
        #endregion

        /// <summary>
        /// Starting with one section means Sections.Last() in SaveContent has an element to return
        /// as long as no caller empties the collection.
        /// </summary>
        protected internal override void Initialize()
        {
            Sections = new SectionCollection();
            Sections.Add(this.CreateElement<Section>());
        }

        #region Overrides
        protected override void SaveContent(XmlWriter writer)
        {
            //Start document element
            writer.WritePrefixedStartElement(Namespaces.Main, "document");
            // Namespace declarations are written right after the document start tag, before any
            // child element, since XmlWriter accepts attributes only before content.
            WriteRequiredNamespaces(writer);

            //Start body element
            writer.WritePrefixedStartElement(Namespaces.Main, "body");
            //Write sections
            foreach (Section section in Sections)
            {
                // Each section saves its own content, in the order held by the collection.
                section.Save(writer);
            }

            //Last settings must be wrote out
            Sections.Last().WriteSection(writer);
            // The first end closes body and the second closes document, mirroring the two start
            // calls in reverse order.
            writer.WriteEndElement();
            writer.WriteEndElement();

        }
        #endregion

        /// <summary>
        /// Passes straight through to AddRelationship so code in this assembly can relate the
        /// document part to another package part.
        /// </summary>
        internal void AddRelation(PackagePart part)
        {
            AddRelationship(part);
        }

        /// <summary>
        /// Target-string overload; target, type and isExternal are passed to AddRelationship
        /// unchanged.
        /// </summary>
        internal void AddRelation(string target, string type, bool isExternal)
        {
            AddRelationship(target, type, isExternal);
        }
    }

    /// <summary>
    /// Same document part, saved identically, but reporting the main-document content type.
    /// </summary>
    public class DefaultDocumentPart : DocumentPart
    {
        #region Propeties Override
        protected internal override string ContentType
        {
            get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml"; }
        }
        #endregion

    }

   
}
