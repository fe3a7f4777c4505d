/*
 * Describes the package's core-properties part: its content type, its relationship type, a creator
 * and a creation time, and how they are written out. Initialize stamps the current local time and
 * registers the Dublin Core and XML Schema instance namespaces that SaveContent later declares on
 * the root element.
 */
using System;

using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Constants;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;
using System.Xml;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Parts
{
	public class CorePart : PackagePart
	{
		private string creator;
		private DateTime created;	

		#region PackagePart Member

		protected internal override string ContentType
		{
			get { return "application/vnd.openxmlformats-package.core-properties+xml"; }
		}

		protected internal override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties"; }
		}

		protected internal override void Initialize()
		{
			// Callers can replace Created after initialization.
			this.Created = DateTime.Now;
			this.AddRequiredNamespace(Constants.Namespaces.Purl.Dc);
			this.AddRequiredNamespace(Constants.Namespaces.Purl.DcTerms);
			this.AddRequiredNamespace(Constants.Namespaces.Purl.DcmiType);
			this.AddRequiredNamespace(Constants.Namespaces.W3C.Xsi);
		}

		protected override void SaveContent(XmlWriter writer)
		{
			writer.WritePrefixedStartElement(Constants.Namespaces.CoreProps, "coreProperties");
			// Declares the namespaces registered in Initialize on the root element, so the dc,
			// dcterms and xsi prefixes used below resolve.
			this.WriteRequiredNamespaces(writer);

			writer.WritePrefixedStartElement(Constants.Namespaces.Purl.Dc, "creator");
			writer.WriteValue(this.Creator);
			writer.WriteEndElement();

			writer.WritePrefixedStartElement(Constants.Namespaces.Purl.DcTerms, "created");
			// The xsi:type attribute marks the text as dcterms:W3CDTF, a W3C date-time value.
			writer.WritePrefixedAttributeString(Constants.Namespaces.W3C.Xsi, "type", "dcterms:W3CDTF");
			writer.WriteValue(this.Created.ToXmlString());
			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		#endregion
		
		#region Properties

		public string Creator
		{
			get { return this.creator; }
			set { this.creator = value; }
		}

		public DateTime Created
		{
			get { return this.created; }
			set { this.created = value; }
		}

		#endregion
	}
}
