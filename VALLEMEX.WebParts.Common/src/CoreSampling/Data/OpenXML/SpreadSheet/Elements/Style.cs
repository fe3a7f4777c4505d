/*
 * Base for spreadsheet styles; Save writes nothing unless a subclass overrides it.
 */
using System.Xml;

namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Elements
{
    public abstract class Style
    {
        public virtual void Save(XmlWriter writer)
        {
        }
    }
}
