using System;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    /// <summary>
    /// w:pPr: the paragraph's style and spacing.
    /// </summary>
    public class ParagraphProperties : BaseClasses.WordElement
    {
        public String StyleId { get; set; }
        public ParagraphSpacing Spacing { get; private set; }

        /// <summary>
        /// The previous section whose settings (w:sectPr) are written last, while a paragraph
        /// that starts a section is saved.
        /// </summary>
        internal Section SectionBreak { get; set; }

        protected internal override String NodeName
        {
            get { return "pPr"; }
        }

        protected internal override void Initialize()
        {
            Spacing = Part.CreateElement<ParagraphSpacing>();
        }

        protected override void SaveContent(XmlWriter writer)
        {
            if (StyleId != null)
            {
                writer.WritePrefixedStartElement(Namespace, "pStyle");
                writer.WritePrefixedAttributeString(Namespace, "val", StyleId);
                writer.WriteEndElement();
            }
            Spacing.Save(writer);
            if (SectionBreak != null)
            {
                SectionBreak.WriteSection(writer);
            }
        }
    }
}
