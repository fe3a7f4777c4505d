/*
 * Runs the OpenXMLExample program once into a temporary file, then reads the zip's parts back as
 * XML to check the Word document's paragraphs, styles, relationships, content type and properties,
 * and the spreadsheet style sheet. Two checks instead build an element with a part's CreateElement
 * and save it through an XmlWriter to see exactly the markup it writes.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Elements;
using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Namespaces;
using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Parts;
using Xunit;
using Word = VALLEMEX.WebParts.Common.Data.OpenXML.Word;

public class OpenXMLExampleTests
{
    /// <summary>
    /// Standard OOXML namespaces: WordprocessingML, package relationships and content types.
    /// </summary>
    static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    static readonly XNamespace Rel = "http://schemas.openxmlformats.org/package/2006/relationships";
    static readonly XNamespace Ct = "http://schemas.openxmlformats.org/package/2006/content-types";

    // The example runs once, into a fresh zip; each part is read back from it.
    static readonly string Zip = Run();

    /// <summary>
    /// Called by the static initializer of Zip, so the program runs once for both tests; the
    /// temporary file created here is never deleted.
    /// </summary>
    static string Run()
    {
        string path = Path.GetTempFileName();
        OpenXMLExample.Program.Main(new[] { path });
        return path;
    }

    static XElement Read(string entry)
    {
        // A fresh archive is opened for each read; a missing entry makes GetEntry return null and
        // the test fails on Open.
        using (var zip = ZipFile.OpenRead(Zip))
        using (var stream = zip.GetEntry(entry).Open())
            return XDocument.Load(stream).Root;
    }

    static string[] Targets(string rels)
    {
        // Each relationship as "Id Target", in document order, so the order written matters.
        return Read(rels).Elements(Rel + "Relationship").Select(r => (string)r.Attribute("Id") + " " + (string)r.Attribute("Target")).ToArray();
    }

    [Fact]
    public void Example_writes_the_word_document_its_styles_relationships_and_properties()
    {
        var body = Read("word/document.xml").Element(W + "body");
        var paragraphs = body.Elements(W + "p").ToList();
        Assert.Equal(2, paragraphs.Count);
        Assert.Equal("Heading1", (string)paragraphs[0].Element(W + "pPr").Element(W + "pStyle").Attribute(W + "val"));

        var spacing = paragraphs[1].Element(W + "pPr").Element(W + "spacing");
        // Attributes are compared in the order they were written.
        Assert.Equal(new[] { "before=120", "line=360", "lineRule=atLeast" }, spacing.Attributes().Select(a => a.Name.LocalName + "=" + a.Value));
        var runs = paragraphs[1].Elements(W + "r").ToList();
        Assert.Equal("Strong", (string)runs[0].Element(W + "rPr").Element(W + "rStyle").Attribute(W + "val"));
        // The first run holds one break and the second two.
        Assert.Equal(new[] { 1, 2 }, runs.Select(r => r.Elements(W + "br").Count()));
        Assert.Equal("sectPr", body.Elements().Last().Name.LocalName);

        var styles = Read("word/styles.xml").Elements(W + "style").ToList();
        Assert.Equal(new[] { "paragraph Heading1", "character Strong" }, styles.Select(s => (string)s.Attribute(W + "type") + " " + (string)s.Attribute(W + "styleId")));
        // Spacing is in twentieths of a point, so 240 is 12 pt after the heading.
        Assert.Equal("240", (string)styles[0].Descendants(W + "spacing").Single().Attribute(W + "after"));
        Assert.NotNull(styles[1].Element(W + "rPr").Element(W + "b"));

        Assert.Equal(new[] { "rId1 word/document.xml", "rId2 docProps/core.xml", "rId3 docProps/app.xml" }, Targets("_rels/.rels"));
        Assert.Equal(new[] { "rId1 styles.xml" }, Targets("word/_rels/document.xml.rels"));
        Assert.Equal("application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml",
                     (string)Read("[Content_Types].xml").Elements(Ct + "Override").First(o => (string)o.Attribute("PartName") == "/word/document.xml").Attribute("ContentType"));

        var core = Read("docProps/core.xml");
        XNamespace dc = "http://purl.org/dc/elements/1.1/", dcterms = "http://purl.org/dc/terms/";
        Assert.Equal("OpenXML example", (string)core.Element(dc + "creator"));
        Assert.Equal("2026-12-13T09:30:00Z", (string)core.Element(dcterms + "created"));
        // The child values of app.xml, in order.
        Assert.Equal(new[] { "VALLEMEX.WebParts", "VALLEMEX" }, Read("docProps/app.xml").Elements().Select(e => e.Value));

        // A paragraph that starts a later section holds the previous section's settings last in
        // its properties.
        var part = new Word.Parts.DefaultDocumentPart();
        // Saving a paragraph with a section argument writes it as the paragraph that starts a
        // later section.
        var text = new StringBuilder();
        using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            part.CreateElement<Word.Elements.Paragraph>().Save(writer, part.CreateElement<Word.Elements.Section>());
        var started = XElement.Parse(text.ToString());
        // The paragraph has only properties, no runs.
        Assert.Equal(new[] { "pPr" }, started.Elements().Select(e => e.Name.LocalName));
        Assert.Equal("sectPr", started.Element(W + "pPr").Elements().Last().Name.LocalName);
    }

    [Fact]
    public void Spreadsheet_style_sheet_and_sheet_format_are_written_as_CoreSampling_defines_them()
    {
        var styleSheet = Read("xl/styles.xml");
        Assert.Equal(SpreadsheetNamespaces.Main.Value + "styleSheet", styleSheet.Name.NamespaceName + styleSheet.Name.LocalName);
        // The style sheet is written with no children.
        Assert.Empty(styleSheet.Elements());

        // Created by a part, the element is initialized (default row height 15) and takes the
        // enclosing default namespace.
        var format = new StyleSheetPart().CreateElement<SheetFormatProperties>();
        // Writing into an open worksheet element shows whether the saved element repeats the
        // namespace declaration.
        var text = new StringBuilder();
        using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
        {
            writer.WriteStartElement("worksheet", SpreadsheetNamespaces.Main.Value);
            format.Save(writer);
            writer.WriteEndElement();
        }
        // No xmlns appears on sheetFormatPr because it shares the worksheet's default namespace;
        // 15 is the default row height.
        Assert.Equal("<worksheet xmlns=\"" + SpreadsheetNamespaces.Main.Value + "\"><sheetFormatPr defaultRowHeight=\"15\" /></worksheet>", text.ToString());
    }
}
