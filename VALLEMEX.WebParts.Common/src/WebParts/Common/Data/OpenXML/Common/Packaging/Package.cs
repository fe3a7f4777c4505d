/*
 * Collects the package's parts and writes the whole package through an IOpenXMLStreamProvider. Add
 * gives each part its path and, when asked, a package-level relationship. Save then writes
 * [Content_Types].xml with one Override per part, the package relationships at _rels/.rels, and
 * each part in the order added. Each part writes its own content and its own .rels file. Parts
 * added after Save are not written.
 */
using System;
using System.Collections.Generic;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Constants;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Storage;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging
{
    /// <summary>
    /// The package: its parts, the package relationships (_rels/.rels) and [Content_Types].xml.
    /// </summary>
    public class Package : PackageEntity
    {
        /// <summary>
        /// Adds the part at path; with relate, the package relates to it.
        /// </summary>
        public T Add<T>(String path, T part, bool relate) where T : PackagePart
        {
            // Path must be a part name that starts with '/'. PackagePart.Save strips that slash
            // for the file name and builds the .rels path from the last '/'. For example,
            // "/word/document.xml" gives "word/_rels/document.xml.rels".
            part.Path = path;
            _parts.Add(part);
            if (relate)
                AddRelationship(part);
            return part;
        }

        public void Save(IOpenXMLStreamProvider streamProvider)
        {
            streamProvider.CreateXMLPartFile("[Content_Types].xml", w =>
            {
                w.WriteStartElement("Types", Namespaces.PackageContentTypes.Value);
                WriteDefault(w, "rels", ContentTypes.Relationship);
                WriteDefault(w, "xml", ContentTypes.Xml);
                foreach (PackagePart part in _parts)
                {
                    w.WriteStartElement("Override");
                    w.WriteAttributeString("PartName", part.Path);
                    w.WriteAttributeString("ContentType", part.ContentType);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            });
            // Where a part passes itself, this passes null, so relationship targets are made
            // relative to the package root "/".
            SaveRelationships(streamProvider, "_rels/.rels", null);
            foreach (PackagePart part in _parts)
                part.Save(streamProvider);
        }

        static void WriteDefault(System.Xml.XmlWriter writer, String extension, String contentType)
        {
            writer.WriteStartElement("Default");
            writer.WriteAttributeString("Extension", extension);
            writer.WriteAttributeString("ContentType", contentType);
            writer.WriteEndElement();
        }

        List<PackagePart> _parts = new List<PackagePart>();
    }
}
