/*
 * Root of the OpenXML element types. Save writes a prefixed start tag from Namespace and NodeName,
 * lets SaveContent write attributes and children, then closes the element. Part links the element
 * to its package part, and Initialize is an empty hook for setting defaults.
 */
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;
using System.Xml;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.BaseClasses
{
    public abstract class OpenXMLElement
    {
        protected internal abstract string NodeName { get; }
        protected internal abstract Namespace Namespace { get; }

        protected internal PackagePart Part { get; internal set; }

        protected internal virtual void Initialize()
        {
        }

        public virtual void Save(XmlWriter writer)
        {
            writer.WritePrefixedStartElement(Namespace, NodeName);
            SaveContent(writer);
            writer.WriteEndElement();
        }

        protected virtual void SaveContent(XmlWriter writer)
        {
        }
    }
}
