/*
 * Writes a run's w:rPr content. An rStyle element naming the character style is written when
 * StyleId is set, then an empty b element when Bold is true. A null StyleId with false Bold leaves
 * w:rPr empty.
 */
using System;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    /// <summary>
    /// w:rPr: the run's character style and bold.
    /// </summary>
    public class RunProperties : BaseClasses.WordElement
    {
        public String StyleId { get; set; }
        public bool Bold { get; set; }

        protected internal override String NodeName
        {
            get { return "rPr"; }
        }

        protected override void SaveContent(XmlWriter writer)
        {
            // Keep rStyle first, because the schema's sequence puts it before b.
            if (StyleId != null)
            {
                writer.WritePrefixedStartElement(Namespace, "rStyle");
                writer.WritePrefixedAttributeString(Namespace, "val", StyleId);
                writer.WriteEndElement();
            }
            if (Bold)
            {
                writer.WritePrefixedStartElement(Namespace, "b");
                writer.WriteEndElement();
            }
        }
    }
}
