/*
 * Word container base that reports the main Word namespace; subclasses supply NodeName and use the
 * inherited child list.
 */
using VALLEMEX.WebParts.Common.Data.OpenXML.Common;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.BaseClasses;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Constants;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.BaseClasses
{
    public abstract class WordContainerElement<T> : OpenXMLContainerElement<T> where T : OpenXMLElement
    {
        protected internal override Namespace Namespace
        {
            get { return Namespaces.Main; }
        }
    }
}
