/*
 * Builds a Word package in memory from parts added at package paths, with relations between them,
 * styles and document content. It then saves the package through a stream provider that writes one
 * zip entry per part path. Finally it reopens the zip to print each entry's name and size. The
 * provider must be closed before the file is read back, because the archive is complete only once
 * it is disposed.
 */
using System;
using System.IO;
using System.IO.Compression;
using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Parts;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Parts;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Storage;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Parts;

namespace OpenXMLExample
{
    /// <summary>
    /// The caller's part: one zip entry per part path.
    /// </summary>
    class ZipStreamProvider : IOpenXMLStreamProvider
    {
        /// <summary>
        /// Owns the file stream; disposing the archive closes the file.
        /// </summary>
        readonly ZipArchive _zip;

        public ZipStreamProvider(string path)
        {
            // File.Create overwrites any existing file at the path.
            _zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create);
        }

        public Stream GetStream(string path)
        {
            // Each call adds a new entry. In Create mode, ZipArchive allows only one open entry
            // stream at a time, so each returned stream must be closed before the next call.
            return _zip.CreateEntry(path).Open();
        }

        public void Close()
        {
            // Disposing the archive writes its central directory; until then the zip cannot be
            // read.
            _zip.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }

    public static class Program
    {
        /// <summary>
        /// Writes a Word package (document, styles, core and app properties) with a spreadsheet
        /// style sheet part to the zip named by the first argument, then lists its entries.
        /// </summary>
        public static void Main(string[] args)
        {
            // The default output goes to the current directory.
            string path = args.Length > 0 ? args[0] : "example.docx";
            var package = new Package();
            var document = package.Add("/word/document.xml", new DefaultDocumentPart(), true);
            var styles = package.Add("/word/styles.xml", new StylesPart(), false);
            // The relation from the document part to the styles part is what links the two parts
            // in the package.
            document.Relate(styles);
            var core = package.Add("/docProps/core.xml", new CorePart(), true);
            core.Creator = "OpenXML example";
            // A fixed UTC value instead of the clock, so every run writes the same Created
            // property.
            core.Created = new DateTime(2026, 12, 13, 9, 30, 0, DateTimeKind.Utc);
            var app = package.Add("/docProps/app.xml", new AppPart(), true);
            app.Application = "VALLEMEX.WebParts";
            app.Company = "VALLEMEX";
            package.Add("/xl/styles.xml", new StyleSheetPart(), false);

            // The style ids passed here are the ones the paragraphs and runs reference through
            // StyleId below, so they must match exactly.
            var heading = styles.AddParagraphStyle("Heading1", "heading 1");
            // WordprocessingML spacing is measured in twentieths of a point: 240 is 12 pt.
            heading.ParagraphProperties.Spacing.After = 240;
            var strong = styles.AddCharacterStyle("Strong", "Strong");
            strong.RunProperties.Bold = true;

            // Expects a new DefaultDocumentPart to start with at least one section.
            Section section = document.Sections[0];
            Paragraph title = document.CreateElement<Paragraph>();
            title.Properties.StyleId = "Heading1";
            title.Runs.Add(document.CreateElement<Run>());
            section.Paragraphs.Add(title);

            Paragraph body = document.CreateElement<Paragraph>();
            body.Properties.Spacing.Before = 120;
            // With the AtLeast rule, Line is in twentieths of a point, so 360 sets a minimum line
            // height of 18 pt.
            body.Properties.Spacing.Line = 360;
            body.Properties.Spacing.LineRule = LineSpacingRule.AtLeast;
            Run run = document.CreateElement<Run>();
            run.Properties.StyleId = "Strong";
            run.Content.Add(document.CreateElement<Break>());
            body.Runs.Add(run);
            Run plain = document.CreateElement<Run>();
            plain.Content.Add(document.CreateElement<Break>());
            plain.Content.Add(document.CreateElement<Break>());
            body.Runs.Add(plain);
            section.Paragraphs.Add(body);

            // Disposing the provider closes the archive before the file is reopened below.
            using (var zip = new ZipStreamProvider(path))
                package.Save(zip);

            // Entry.Length is the uncompressed size of each part.
            using (var zip = ZipFile.OpenRead(path))
                foreach (var entry in zip.Entries)
                    Console.WriteLine("{0} ({1} bytes)", entry.FullName, entry.Length);
        }
    }
}
