/*
 * A style of type paragraph whose formatting is held in a ParagraphProperties element, created
 * from the owning package part when the style is constructed.
 */
using System;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Parts;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Utilities;


namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    public class ParagraphStyle : Style
    {
        public ParagraphStyle(PackagePart part) : base(part)
        {
            this.ParagraphProperties = Part.CreateElement<ParagraphProperties>();
        }

        /// <summary>
        /// Only the paragraph properties element is written here. The property has a private setter
        /// and is assigned only in the constructor, so callers edit that one object in place.
        /// </summary>
        protected override void SaveProperties(XmlWriter writer)
        {
            this.ParagraphProperties.Save(writer);
        }

        public override string Type
        {
            get { return "paragraph"; }
        }
        
        public ParagraphProperties ParagraphProperties { get; private set; }
    }
}
