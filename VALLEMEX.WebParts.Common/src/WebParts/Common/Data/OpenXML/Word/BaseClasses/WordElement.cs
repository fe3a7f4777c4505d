/*
 * Base for single Word elements that reports the main Word namespace; subclasses supply NodeName
 * and their own SaveContent.
 */
using VALLEMEX.WebParts.Common.Data.OpenXML.Common;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.BaseClasses;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Constants;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.BaseClasses
{
    public abstract class WordElement : OpenXMLElement
    {
        protected internal override Namespace Namespace
        {
            get { return Namespaces.Main; }
        }
    }
}
