/*
 * Base for run elements, fixing their namespace to the main document namespace.
 */
using VALLEMEX.WebParts.Common.Data.OpenXML.Common;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    public abstract class RunContent : BaseClasses.WordElement
    {
        protected internal override Namespace Namespace
        {
            get { return Constants.Namespaces.Main; }  
        }
    }
}
