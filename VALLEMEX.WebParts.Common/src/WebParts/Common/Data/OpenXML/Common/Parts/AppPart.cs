/*
 * Package part for the extended-properties document. When saved, it writes a Properties element in
 * the extended-properties namespace with Application and Company children. Its content type and
 * relationship type are what the package uses to list and link it.
 */
using System;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Parts
{
    public class AppPart: PackagePart
    {
        String _Application;
        String _Company;

        protected override void SaveContent(XmlWriter writer)
        {
            writer.WriteStartElement("Properties", Constants.Namespaces.ExtProps.Value);
            writer.WriteElementString("Application", Application);
            writer.WriteElementString("Company", Company);
            writer.WriteEndElement();
        }

        /// <summary>
        /// These two strings identify the part when the package records its content type and links
        /// it by relationship.
        /// </summary>
        protected internal override String ContentType { get { return "application/vnd.openxmlformats-officedocument.extended-properties+xml"; } }
        protected internal override String RelationshipType { get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties"; } }
        public String Application { get { return _Application; } set { _Application = value; } }
        public String Company { get { return _Company; } set { _Company = value; } }
    }
}
