using System;
using System.Collections.Generic;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.BaseClasses;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Storage;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging
{
    /// <summary>
    /// One XML part of the package, at Path (a part name such as "/word/document.xml"), with the
    /// relationships from it to other parts.
    /// </summary>
    public abstract class PackagePart : PackageEntity
    {
        protected PackagePart()
        {
            Initialize();
        }

        public String Path { get; internal set; }

        protected internal abstract String ContentType { get; }
        protected internal abstract String RelationshipType { get; }

        protected internal virtual void Initialize()
        {
        }

        protected virtual void SaveContent(XmlWriter writer)
        {
        }

        /// <summary>
        /// Creates an element of this part: its Part is set, then it is initialized.
        /// </summary>
        public T CreateElement<T>() where T : OpenXMLElement
        {
            T element = (T)Activator.CreateInstance(typeof(T), true);
            element.Part = this;
            element.Initialize();
            return element;
        }

        /// <summary>
        /// Relates this part to another part of the package.
        /// </summary>
        public Relationship Relate(PackagePart part)
        {
            return AddRelationship(part);
        }

        protected void AddRequiredNamespace(Namespace ns)
        {
            if (!_requiredNamespaces.Contains(ns))
                _requiredNamespaces.Add(ns);
        }

        /// <summary>
        /// Declares the required prefixes; call it on the root element, before any child.
        /// </summary>
        protected void WriteRequiredNamespaces(XmlWriter writer)
        {
            foreach (Namespace ns in _requiredNamespaces)
                writer.WriteAttributeString("xmlns", ns.Prefix, null, ns.Value);
        }

        internal void Save(IOpenXMLStreamProvider streamProvider)
        {
            streamProvider.CreateXMLPartFile(Path.TrimStart('/'), SaveContent);
            int slash = Path.LastIndexOf('/');
            SaveRelationships(streamProvider, Path.Substring(1, slash) + "_rels/" + Path.Substring(slash + 1) + ".rels", this);
        }

        List<Namespace> _requiredNamespaces = new List<Namespace>();
    }
}
