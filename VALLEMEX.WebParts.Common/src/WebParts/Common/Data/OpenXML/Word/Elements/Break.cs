/*
 * Run content written as a br element, in the namespace that RunContent supplies.
 */
using VALLEMEX.WebParts.Common.Data.OpenXML.Common;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    public class Break : RunContent
    {
        protected internal override string NodeName
        {
            get { return "br"; }
        }
    }
}
