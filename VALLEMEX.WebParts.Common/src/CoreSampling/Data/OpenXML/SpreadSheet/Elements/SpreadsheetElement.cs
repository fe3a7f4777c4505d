/*
 * Base for spreadsheet elements: it reports the main spreadsheet namespace and overrides Save to
 * write NodeName as a plain start element, then SaveContent, then the end tag.
 */
using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Namespaces;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.BaseClasses;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;
using System.Xml;

namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Elements
{
    public abstract class SpreadsheetElement : OpenXMLElement
    {
        protected internal override Namespace Namespace
        {
            get { return SpreadsheetNamespaces.Main; }
        }

        public override void Save(XmlWriter writer)
        {
            // The Namespace property is not used here, unlike the prefixed start element written
            // by the base Save.
            writer.WriteStartElement(NodeName);
            SaveContent(writer);
            writer.WriteEndElement();
        }
    }
}
