/*
 * Holds the styles part's styles and writes them as a single w:styles element. AddParagraphStyle
 * and AddCharacterStyle build a style owned by this part, set its id and name, append it, and
 * return it so its properties can be set before saving. SaveContent writes the styles in the order
 * they were added. A repeated styleId is appended and written again.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Parts
{
    /// <summary>
    /// The styles part (w:styles) that the document part relates to.
    /// </summary>
    public class StylesPart : PackagePart
    {
        protected internal override string ContentType
        {
            get { return Constants.ContentTypes.Styles; }
        }

        protected internal override string RelationshipType
        {
            get { return Constants.RelationshipTypes.Styles; }
        }

        public ParagraphStyle AddParagraphStyle(String styleId, String name)
        {
            return Add(new ParagraphStyle(this), styleId, name);
        }

        public CharacterStyle AddCharacterStyle(String styleId, String name)
        {
            return Add(new CharacterStyle(this), styleId, name);
        }

        T Add<T>(T style, String styleId, String name) where T : Style
        {
            style.StyleId = styleId;
            style.Name = name;
            _styles.Add(style);
            return style;
        }

        protected override void SaveContent(XmlWriter writer)
        {
            writer.WritePrefixedStartElement(Constants.Namespaces.Main, "styles");
            // The namespace declarations go right after the start tag and before any style, as
            // WriteRequiredNamespaces requires.
            WriteRequiredNamespaces(writer);
            foreach (Style style in _styles)
                style.Save(writer);
            writer.WriteEndElement();
        }

        List<Style> _styles = new List<Style>();
    }
}
