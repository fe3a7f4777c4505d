/*
 * Writes paragraph spacing as a spacing element with before, after, line and lineRule attributes.
 * Each attribute appears only when its nullable property is set. Save skips the element entirely
 * when none is set, so no empty spacing element is written; otherwise it defers to the base class
 * save.
 */
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    public class ParagraphSpacing : BaseClasses.WordElement
    {
        public override void Save(XmlWriter writer)
        {
            if (HasValues())
            {
                base.Save(writer);
            }
        }

        /// <summary>
        /// Each attribute is prefixed with the element's namespace, and a null property adds
        /// nothing. For example, with Before = 240 and the rest unset, only before="240" is
        /// written.
        /// </summary>
        protected override void SaveContent(XmlWriter writer)
        {
            if (Before.HasValue) 
	        {
                writer.WritePrefixedAttributeString(Namespace, "before", Before.Value.ToString());
	        }
            if (After.HasValue)
            {
                writer.WritePrefixedAttributeString(Namespace, "after", After.Value.ToString());
            }
            if (Line.HasValue)
            {
                writer.WritePrefixedAttributeString(Namespace, "line", Line.Value.ToString());
            }
            if (LineRule.HasValue)
            {
                // The schema's values are the member names in camel case: atLeast, auto, exact.
                string rule = LineRule.Value.ToString();
                writer.WritePrefixedAttributeString(Namespace, "lineRule", char.ToLowerInvariant(rule[0]) + rule.Substring(1));
            }
        }

        private bool HasValues()
        {
            return Before.HasValue || After.HasValue || Line.HasValue || LineRule.HasValue; 
        }

        protected internal override string NodeName
        {
            get { return "spacing"; }
        }

        public int? Before { get; set; }
        public int? After { get; set; }
        public int? Line { get; set; }
        public LineSpacingRule? LineRule { get; set; }
    }
}
