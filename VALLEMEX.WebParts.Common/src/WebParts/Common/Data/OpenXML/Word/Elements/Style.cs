/*
 * Base class for the styles of the styles part. SaveContent writes the type and styleId
 * attributes, then a name child, then whatever the subclass writes in SaveProperties. The owning
 * part comes in through the constructor, as StylesPart does with new, not through CreateElement.
 */
using System;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    /// <summary>
    /// A w:style of the styles part: its type, id and name, then the properties of its kind.
    /// </summary>
    public abstract class Style : BaseClasses.WordElement
    {
        protected Style(PackagePart part)
        {
            Part = part;
        }

        public String StyleId { get; set; }
        public String Name { get; set; }
        public abstract String Type { get; }

        protected abstract void SaveProperties(XmlWriter writer);

        protected internal override String NodeName
        {
            get { return "style"; }
        }

        protected override void SaveContent(XmlWriter writer)
        {
            // Both attributes must come before the name element, since an XmlWriter accepts
            // attributes only until a child element starts.
            writer.WritePrefixedAttributeString(Namespace, "type", Type);
            writer.WritePrefixedAttributeString(Namespace, "styleId", StyleId);
            writer.WritePrefixedStartElement(Namespace, "name");
            writer.WritePrefixedAttributeString(Namespace, "val", Name);
            writer.WriteEndElement();
            SaveProperties(writer);
        }
    }
}
