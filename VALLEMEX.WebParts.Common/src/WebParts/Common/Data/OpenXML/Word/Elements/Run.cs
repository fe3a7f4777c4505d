/*
 * Word run element written as "r". SaveContent writes Properties first, when set, and then each
 * item of Content in order. Initialize fills Properties through the owning Part, so Part must be
 * assigned before Initialize runs.
 */
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.BaseClasses;
using System.Collections.Generic;
using System.Xml;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    public class Run : WordContainerElement<RunContent>
    {
        protected internal override string NodeName
        {
            get { return "r"; }
        }

        public List<RunContent> Content
        {
            get { return Items; }
        }

        public RunProperties Properties { get; set; }

        protected internal override void Initialize()
        {
            Properties = Part.CreateElement<RunProperties>();
        }

        protected override void SaveContent(XmlWriter writer)
        {
            // With Properties set to null, the run holds content only.
            if (Properties != null)
            {
                Properties.Save(writer);
            }
            foreach (RunContent content in Content)
            {
                content.Save(writer);
            }

        }
    }
}
