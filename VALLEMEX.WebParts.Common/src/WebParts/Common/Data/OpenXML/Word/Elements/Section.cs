using System.Collections.Generic;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    /// <summary>
    /// A section's paragraphs, written straight into the body; its settings (w:sectPr) are written
    /// by WriteSection. The first paragraph carries the previous section's settings.
    /// </summary>
    public class Section : BaseClasses.WordContainerElement<Paragraph>
    {
        public Section PreviousSection { get; internal set; }

        public List<Paragraph> Paragraphs
        {
            get { return Items; }
        }

        protected internal override string NodeName
        {
            get { return "sectPr"; }
        }

        public override void Save(XmlWriter writer)
        {
            for (int i = 0; i < Paragraphs.Count; i++)
            {
                Paragraphs[i].Save(writer, i == 0 ? PreviousSection : null);
            }
        }

        public void WriteSection(XmlWriter writer)
        {
            writer.WritePrefixedStartElement(Namespace, NodeName);
            writer.WriteEndElement();
        }
    }
}
