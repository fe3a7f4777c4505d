using System;
using System.Xml;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging
{
    /// <summary>
    /// One Relationship element of a .rels part: to a part of the package, or to a target URI.
    /// </summary>
    public class Relationship
    {
        public Relationship(PackagePart part, int id)
            : this(null, part.RelationshipType, false, id)
        {
            Part = part;
        }

        public Relationship(String target, String type, bool isExternal, int id)
        {
            Target = target;
            Type = type;
            IsExternal = isExternal;
            ID = "rId" + id;
        }

        public String ID { get; private set; }
        public String Type { get; private set; }
        public String Target { get; private set; }
        public bool IsExternal { get; private set; }
        public PackagePart Part { get; private set; }

        /// <summary>
        /// A part's target is written relative to the folder of relativeTo (the package root when
        /// null), or as its absolute part name when it lies outside that folder.
        /// </summary>
        public void Save(XmlWriter writer, PackagePart relativeTo)
        {
            String target = Target;
            if (Part != null)
            {
                String folder = relativeTo == null ? "/" : relativeTo.Path.Substring(0, relativeTo.Path.LastIndexOf('/') + 1);
                target = Part.Path.StartsWith(folder, StringComparison.Ordinal) ? Part.Path.Substring(folder.Length) : Part.Path;
            }
            writer.WriteStartElement("Relationship", Constants.Namespaces.PackageRelationships.Value);
            writer.WriteAttributeString("Id", ID);
            writer.WriteAttributeString("Type", Type);
            writer.WriteAttributeString("Target", target);
            if (IsExternal)
                writer.WriteAttributeString("TargetMode", "External");
            writer.WriteEndElement();
        }
    }
}
