/*
 * Checks how HtmlRichTextBox.Load turns an HTML fragment into Paragraph blocks and their inlines:
 * run text, size, weight, style, decorations and colour, plus links, list markers, images and
 * &nbsp;. The second test checks that a style opened by a start tag ends at its own end tag even
 * when empty elements sit inside it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using VALLEMEX.WebParts.Common;
using Xunit;

public class HtmlRichTextBoxTests
{
    /// <summary>
    /// Casts the foreground to SolidColorBrush, so it suits only solidly coloured elements; the
    /// colour prints as #AARRGGBB, for example #FFFF0000 for the red style below.
    /// </summary>
    static string Color(TextElement element) { return ((SolidColorBrush)element.Foreground).Color.ToString(); }

    [Fact]
    public void Load_builds_blocks_and_inlines_from_html()
    {
        var box = new HtmlRichTextBox();
        box.Load("<p class=\"H1\">Title</p>"
               + "<p style=\"color: #FF0000; font-size: 14px\">Red <b>bold</b> <i>it</i> <u>under</u></p>"
               + "<a href=\"http://x.example/a\">link</a><ul><li>one</li></ul><ol><li>first</li><li>second</li></ol>"
               + "line<br/>next<img src=\"http://x.example/i.png\"/> a&nbsp;b");

        var paragraphs = box.Blocks.Cast<Paragraph>().ToList();
        // Five blocks: the heading, an empty one from its end tag, the styled paragraph, the link
        // through the lists up to the line break, and the text after that break.
        Assert.Equal(5, paragraphs.Count);

        // Heading by class: the H1 style on the paragraph and its text; the closing tag adds an empty paragraph.
        var title = (Run)paragraphs[0].Inlines.Single();
        Assert.Equal("Title", title.Text);
        // Size 24 and bold come from the H1 class alone, since this paragraph has no style
        // attribute.
        Assert.Equal(24, title.FontSize);
        Assert.Equal(FontWeights.Bold, title.FontWeight);
        Assert.Empty(paragraphs[1].Inlines);

        // Inline style, then bold, italic and underline on top of it.
        var styled = paragraphs[2].Inlines.Cast<Run>().ToList();
        Assert.Equal(new[] { "Red ", "bold", " ", "it", " ", "under" }, styled.Select(r => r.Text));
        Assert.All(styled, r => Assert.Equal(14, r.FontSize));
        // The style attribute's size and colour reach every run, including those inside b, i and
        // u; #FF0000 is read with an opaque alpha.
        Assert.All(styled, r => Assert.Equal("#FFFF0000", Color(r)));
        Assert.Equal(FontWeights.Bold, styled[1].FontWeight);
        Assert.Equal(FontWeights.Normal, styled[0].FontWeight);
        Assert.Equal(FontStyles.Italic, styled[3].FontStyle);
        // Same, not Equal: underlining uses the shared TextDecorations.Underline collection, and
        // an undecorated run keeps null.
        Assert.Same(TextDecorations.Underline, styled[5].TextDecorations);
        Assert.Null(styled[0].TextDecorations);

        // Link, bullet list (line break, dot, text), numbered list, and the lists' closing breaks.
        var after = paragraphs[3].Inlines.ToList();
        var link = (Hyperlink)after[0];
        Assert.Equal(new Uri("http://x.example/a"), link.NavigateUri);
        Assert.Equal("_blank", link.TargetName);
        Assert.Equal("link", ((Run)link.Inlines.Single()).Text);
        Assert.Equal("#FF73A9D8", Color(link));
        Assert.Equal(new[] { "LineBreak", "InlineUIContainer", "Run", "LineBreak", "LineBreak", "Run", "Run", "LineBreak", "Run", "Run", "LineBreak", "Run" },
                     after.Skip(1).Select(i => i.GetType().Name));
        Assert.IsType<Ellipse>(((InlineUIContainer)after[2]).Child);
        // OfType<Run> skips the Hyperlink, whose text is nested inside it, and the bullet
        // containers; each number prefix such as "1. " is a run of its own.
        Assert.Equal(new[] { "one", "1. ", "first", "2. ", "second", "line" }, after.OfType<Run>().Select(r => r.Text));

        // A line break starts a new paragraph; an image is an inline container; &nbsp; is a space.
        var last = paragraphs[4].Inlines.ToList();
        Assert.Equal("next", ((Run)last[0]).Text);
        var image = (Image)((InlineUIContainer)last[1]).Child;
        Assert.Equal(new Uri("http://x.example/i.png"), ((System.Windows.Media.Imaging.BitmapImage)image.Source).UriSource);
        Assert.Equal(Stretch.None, image.Stretch);
        // The space before "a" is kept, and &nbsp; arrives as an ordinary space.
        Assert.Equal(" a b", ((Run)last[2]).Text);
    }

    [Fact]
    public void Load_ends_a_style_at_its_own_end_tag_after_empty_elements()
    {
        var box = new HtmlRichTextBox();
        // An empty anchor links nothing after it.
        box.Load("<b>x<hr/></b> y <i>z<span/></i> w<a href=\"http://x.example/a\"/> v");

        var runs = box.Blocks.Cast<Paragraph>().SelectMany(p => p.Inlines).Cast<Run>().ToList();
        // Cast<Run> throws on any other inline type, so the hr, the span and the self-closing
        // anchor add no inline at all.
        Assert.Equal(new[] { "x", " y ", "z", " w", " v" }, runs.Select(r => r.Text));
        // Bold ends at </b> even with <hr/> inside it, so " y " and everything after it is normal
        // weight.
        Assert.Equal(new[] { FontWeights.Bold, FontWeights.Normal, FontWeights.Normal, FontWeights.Normal, FontWeights.Normal }, runs.Select(r => r.FontWeight));
        Assert.Equal(new[] { FontStyles.Normal, FontStyles.Normal, FontStyles.Italic, FontStyles.Normal, FontStyles.Normal }, runs.Select(r => r.FontStyle));
    }
}
