/*
 * Keeps an ordered list of relationships for a package entity and writes them out as one
 * Relationships XML part. Each added relationship gets a 1-based id from the list's count at the
 * time it is added. No part is written when the list is empty. Otherwise each relationship saves
 * itself relative to the part passed in.
 */
using System;
using System.Collections.Generic;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Storage;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging
{
    public class PackageEntity
    {
        protected Relationship AddRelationship(PackagePart part)
        {
            // The id is the count before adding plus one, so with two relationships already
            // present the new one gets 3. The list is private and only appended to, so ids stay in
            // sequence.
            var relationship = new Relationship(part, _relationships.Count + 1);
            _relationships.Add(relationship);
            return relationship;
        }

        protected Relationship AddRelationship(String target, String type, bool isExternal)
        {
            var relationship = new Relationship(target, type, isExternal, _relationships.Count + 1);
            _relationships.Add(relationship);
            return relationship;
        }

        protected virtual void SaveRelationships(IOpenXMLStreamProvider streamProvider, String path, PackagePart relativeTo)
        {
            // With no relationships the stream provider is never called, so no empty relationships
            // part is created.
            if (_relationships.Count > 0)
                streamProvider.CreateXMLPartFile(path, w =>
                {
                    w.WriteStartElement("Relationships", Constants.Namespaces.PackageRelationships.Value);
                    foreach (Relationship relationship in Relationships)
                        relationship.Save(w, relativeTo);
                    w.WriteEndElement();
                });
        }

        public IEnumerable<Relationship> Relationships { get { return _relationships; } }

        List<Relationship> _relationships = new List<Relationship>();
    }
}
