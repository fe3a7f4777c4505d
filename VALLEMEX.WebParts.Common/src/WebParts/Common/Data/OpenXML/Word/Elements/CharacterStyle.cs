/*
 * A Word character style whose only properties are run formatting. The owning part creates the
 * RunProperties, and SaveProperties writes them to the writer it is given.
 */
using System;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    public class CharacterStyle : Style
    {
        public RunProperties RunProperties { get; private set; }

        internal CharacterStyle(PackagePart part)
            : base(part)
        {
            // Created here, so RunProperties is never null after construction; callers change it
            // in place, since the setter is private.
            this.RunProperties = this.Part.CreateElement<RunProperties>();
        }

        protected override void SaveProperties(XmlWriter writer)
        {
            this.RunProperties.Save(writer);
        }

        public override string Type
        {
            get { return "character"; }
        }
    }
}
