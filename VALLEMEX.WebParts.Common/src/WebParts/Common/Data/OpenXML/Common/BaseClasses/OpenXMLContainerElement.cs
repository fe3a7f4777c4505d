/*
 * Base for elements that hold a list of child elements of type T; SaveContent writes each child
 * through its own Save, in list order, inside this element's start and end tags.
 */
using System.Collections.Generic;
using System.Xml;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.BaseClasses
{
    public abstract class OpenXMLContainerElement<T> : OpenXMLElement where T : OpenXMLElement
    {
        public OpenXMLContainerElement()
        {
            // Created in the constructor, so Items is never null for subclasses.
            Items = new List<T>();
        }
        protected internal abstract override string NodeName { get; }
        protected internal abstract override Namespace Namespace { get; }

        protected List<T> Items { get; private set; }

        protected override void SaveContent(XmlWriter writer)
        {
            SaveItems(writer);
        }

        protected virtual void SaveItems(XmlWriter writer)
        {
            foreach (T content in Items)
            {
                content.Save(writer);
            }
        }
    }
}
