/*
 * Rich text box that turns an HTML fragment into paragraphs and inline runs. Load wraps the
 * fragment in an xhtml root, has HtmlAgilityPack save it as XML, and walks the result with an
 * XmlReader. A stack of HtmlRichTextAreaStyle values carries inherited formatting: each non-empty
 * start tag pushes a style derived from the one below it, each end tag pops one, and every text
 * node is drawn with the style on top. Paragraphs go straight into Blocks, while text, bullets,
 * images, hyperlinks and line breaks are appended to the last paragraph.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Text;
using System.Windows.Shapes;
using System.Xml;
using System.IO;
using HtmlAgilityPack;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.Common
{
    public class HtmlRichTextBox : RichTextBox
    {
        /// <summary>
        /// Picks the marker CreateBulletElement draws: a small filled circle or a running number.
        /// </summary>
        private enum BulletType
        {
            Bullet,
            Number
        }

        private Dictionary<string, HtmlRichTextAreaStyle> _styles;
        /// <summary>
        /// Created with the four default styles on first read, and again after being set to null.
        /// Load reads Styles["Normal"], so a dictionary set here must contain that key. Keys are
        /// matched exactly against class attributes, so class="h1" does not find "H1".
        /// </summary>
        public Dictionary<string, HtmlRichTextAreaStyle> Styles
        {
            get
            {
                if (_styles == null)
                {
                    _styles = new Dictionary<string, HtmlRichTextAreaStyle>();
                    SetDefaultStyles();
                }
                return _styles;
            }
            set { _styles = value; }
        }

        /// <summary>
        /// Adds H1, H2 and H3 as bold block styles at 24, 16 and 14, and Normal as an inline style
        /// at 11. The Styles getter assigns _styles before calling this, so Styles here returns
        /// that dictionary without recursing. Dictionary.Add throws on an existing key, so calling
        /// this again on the same dictionary fails at "H1".
        /// </summary>
        public void SetDefaultStyles()
        {

            // H1
            Styles.Add("H1", new HtmlRichTextAreaStyle("H1",
                    new FontFamily("Portable User Interface"),
                    24,
                    FontWeights.Bold,
                    FontStyles.Normal,
                    null,
                    new SolidColorBrush(Colors.Black),
                    HtmlElementDisplay.Block
                    ));

            // H2
            Styles.Add("H2", new HtmlRichTextAreaStyle("H2",
                    new FontFamily("Portable User Interface"),
                    16,
                    FontWeights.Bold,
                    FontStyles.Normal,
                    null,
                    new SolidColorBrush(Colors.Black),
                    HtmlElementDisplay.Block
                    ));

            // H3
            Styles.Add("H3", new HtmlRichTextAreaStyle("H3",
                    new FontFamily("Portable User Interface"),
                    14,
                    FontWeights.Bold,
                    FontStyles.Normal,
                    null,
                    new SolidColorBrush(Colors.Black),
                    HtmlElementDisplay.Block
                    ));

            // Normal
            Styles.Add("Normal", new HtmlRichTextAreaStyle("Normal",
                    new FontFamily("Portable User Interface"),
                    11,
                    FontWeights.Normal,
                    FontStyles.Normal,
                    null,
                    new SolidColorBrush(Colors.Black),
                    HtmlElementDisplay.Inline
                    ));
        }

        /// <summary>
        /// Replaces the box's content with the rendering of html. Unknown tags still push a style
        /// and their text is still shown; only the tags in the inner switch change formatting or
        /// add blocks.
        /// </summary>
        public void Load(string html)
        {
            Stack<HtmlRichTextAreaStyle> styleStack = new Stack<HtmlRichTextAreaStyle>();
            
            // List state shared by all li tags until the next ul or ol; it is one pair of
            // variables, not kept per nesting level.
            HtmlRichTextBox.BulletType currentBulletType = HtmlRichTextBox.BulletType.Bullet;
            // True between an a start tag and its end tag; text nodes read in that span become
            // hyperlinks.
            bool addingHyperlink = false; 
            int bulletNumber = 0;

            // Existing blocks are dropped first, so repeated loads do not accumulate content.
            Clear();

            MemoryStream outStream = new MemoryStream();
            HtmlDocument doc = new HtmlDocument();
            doc.OptionOutputAsXml = true;
            // The xhtml wrapper gives the fragment a single root, so plain text or several
            // top-level tags still form one XML document.
            doc.LoadHtml(string.Format("<xhtml>{0}</xhtml>", html));

            // With NewLineChars empty, line breaks in the written text are removed rather than
            // reaching the text nodes.
            XmlWriter writer = XmlWriter.Create(outStream, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Auto, NewLineHandling = NewLineHandling.Replace, NewLineChars = string.Empty });
            doc.Save(writer);

            outStream.Position = 0;

            // Move to a string to replace &amp;nbsp; globally
            StreamReader reader = new StreamReader(outStream);
            string intermediateToReplace = reader.ReadToEnd();
            // An &nbsp; that comes out of the save as &amp;nbsp; is swapped for a marker, which
            // the text branch turns back into a space. The marker must be the same string in both
            // places.
            var xmlReader = XmlReader.Create(new StringReader(intermediateToReplace.Replace("&amp;nbsp;","[RTB_HTML_SPACER]")));

            // The stream can be closed here because its contents are already in
            // intermediateToReplace.
            outStream.Flush();
            outStream.Close();

            xmlReader.Read();

            // Start with some Defaults
            HtmlRichTextAreaStyle styleItem = new HtmlRichTextAreaStyle(Styles["Normal"]);
            // This bottom entry gives the Normal style to text outside any tag, such as a fragment
            // of plain text.
            styleStack.Push(styleItem);

            // hrefVal is only overwritten by an a tag that has an href, so an a without one links
            // its text to the previous href.
            string hrefVal = string.Empty;
            string paraName;
            string inlineStyle = string.Empty, elementClass, imgURI, fontFaceVal, fontSizeVal;
            double convertedfontSize;

            // Each branch calls Read once to advance to the next node; the loop ends when the
            // reader reaches the end of the document.
            while (!xmlReader.EOF)
            {
                inlineStyle = string.Empty;
                paraName = string.Empty;

                // Lower-cased so <P> and <p> take the same branch; text nodes have an empty name.
                string currentTagName = xmlReader.Name.ToLower();

                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Starting from the style on top of the stack makes the element inherit
                        // its parent's formatting.
                        styleItem = new HtmlRichTextAreaStyle(styleStack.Peek());
                        
                        // Take a Style, if available
                        inlineStyle = xmlReader.GetAttribute("style");

                        // Style Pulled from a Class will only apply to the immediate element the class is on
                        elementClass = xmlReader.GetAttribute("class");
                        // A matching class replaces the inherited style outright rather than
                        // merging with it; the inline style is applied afterwards, so its settings
                        // are layered onto the class style.
                        if (! string.IsNullOrEmpty(elementClass) && Styles.ContainsKey(elementClass))
                            styleItem = new HtmlRichTextAreaStyle(Styles[elementClass]);

                        if (!string.IsNullOrEmpty(inlineStyle))
                            styleItem.FromInlineStyle(inlineStyle);

                        // Used in switch for short paragraph names
                        paraName = currentTagName;

                        // Process the Current Element
                        switch (paraName)
                        {
                            case "img":
                                imgURI = string.Empty;
                                if (!string.IsNullOrEmpty(xmlReader.GetAttribute("src")))
                                {
                                    imgURI = xmlReader.GetAttribute("src");
                                    AddImageElement(new Uri(imgURI, UriKind.RelativeOrAbsolute));
                                }
                                break;
                            case "br":
                            case "hr":
                                CreateParagraph(styleItem);
                                break;
                            case "font":
                                styleItem = new HtmlRichTextAreaStyle(styleItem);

                                if (!string.IsNullOrEmpty(xmlReader.GetAttribute("face")))
                                {
                                    styleItem.SetProperty("FontFamily", xmlReader.GetAttribute("face"));
                                }

                                if (!string.IsNullOrEmpty(xmlReader.GetAttribute("size")))
                                {
                                    fontSizeVal = xmlReader.GetAttribute("size").ToLower();

                                    // A px value is used as an absolute size with the unit
                                    // stripped, so "14px" becomes "14".
                                    if (fontSizeVal.Contains("px"))
                                        styleItem.SetProperty("FontSize", fontSizeVal.Replace("px",""));
                                    else
                                    {
                                        convertedfontSize = 0;
                                        // Any other value is a step relative to 2, added to the
                                        // inherited size: with 11 inherited, size="4" gives 11 +
                                        // (4 - 2) = 13 and size="1" gives 10. A value TryParse
                                        // rejects leaves 0, which shrinks the size by 2.
                                        double.TryParse(fontSizeVal, out convertedfontSize);

                                        styleItem.SetProperty("FontSize", Convert.ToString(styleItem.FontSize + (convertedfontSize - 2)));
                                    }
                                }

                                if (!string.IsNullOrEmpty(xmlReader.GetAttribute("color")))
                                {
                                    styleItem.SetProperty("Foreground", xmlReader.GetAttribute("color"));
                                }
                                break;
                            case "p":
                                styleItem = new HtmlRichTextAreaStyle(styleItem);
                                // Display is forced to Block, so the check below always holds and
                                // every p opens a new Paragraph; inline content up to the matching
                                // end tag lands in it.
                                styleItem.Display = HtmlElementDisplay.Block;

                                if (styleItem.Display == HtmlElementDisplay.Block)
                                {
                                    Paragraph p = new Paragraph();

                                    if (xmlReader.GetAttribute("align") != null)
                                    {
                                        // align is parsed case-insensitively against
                                        // TextAlignment, so "center" maps to Center; a value
                                        // naming no member makes Enum.Parse throw.
                                        p.TextAlignment = (TextAlignment) Enum.Parse(typeof(TextAlignment), xmlReader.GetAttribute("align"), true);
                                    }

                                    Blocks.Add(p);
                                    styleItem.ApplyToElement(p);
                                }
                                break;

                            case "li":
                                // Passed by ref so the number shown for the next item advances.
                                CreateBulletElement(ref bulletNumber, currentBulletType, styleItem);
                                break;

                            case "ul":
                                currentBulletType = HtmlRichTextBox.BulletType.Bullet;
                                // Either list kind resets numbering to 1 and sets the marker used
                                // by the li tags that follow.
                                bulletNumber = 1;
                                break;

                            case "ol":
                                currentBulletType = HtmlRichTextBox.BulletType.Number;
                                bulletNumber = 1;
                                break;

                            case "a":
                                if (xmlReader.GetAttribute("href") != null)
                                {
                                    hrefVal = xmlReader.GetAttribute("href");
                                }

                                styleItem = new HtmlRichTextAreaStyle(styleItem);
                                // Until the matching end tag, every text node becomes its own
                                // Hyperlink to hrefVal. An empty <a/> has no end tag and no text.
                                addingHyperlink = !xmlReader.IsEmptyElement;

                                // A block-display style, for example one taken from a class, puts
                                // the link text in a paragraph of its own.
                                if (styleItem.Display == HtmlElementDisplay.Block)
                                {
                                    Paragraph p = new Paragraph();
                                    Blocks.Add(p);
                                    styleItem.ApplyToElement(p);
                                }
                                break;

                            case "span":
                                // span keeps the inherited style with display set to inline, then
                                // applies the style attribute again.
                                styleItem = new HtmlRichTextAreaStyle(styleItem);
                                styleItem.Display = HtmlElementDisplay.Inline;
                                styleItem.FromInlineStyle(inlineStyle);
                                break;

                            // Bold, italic and underline tags each change one property on the
                            // derived style, so nested tags combine; for example, <b><i> gives
                            // bold italic.
                            case "b":
                            case "strong":
                                styleItem = new HtmlRichTextAreaStyle(styleItem);
                                styleItem.FontWeight = FontWeights.Bold;
                                break;

                            case "i":
                            case "italic":
                            case "em":
                                styleItem = new HtmlRichTextAreaStyle(styleItem);
                                styleItem.FontStyle = FontStyles.Italic;
                                break;

                            case "u":
                            case "underline":
                                styleItem = new HtmlRichTextAreaStyle(styleItem);
                                styleItem.TextDecoration = System.Windows.TextDecorations.Underline;
                                break;
                        }

                        // Empty elements (img, br, hr, <span/>) produce no EndElement to pop
                        // them, so they are not pushed.
                        if (!xmlReader.IsEmptyElement && currentTagName != "img" && currentTagName != "br" && currentTagName != "xhtml")
                        {
                            styleStack.Push(styleItem);
                        }
                        
                        xmlReader.Read();
                        break;
                    case XmlNodeType.Attribute:
                        break;
                    case XmlNodeType.EndElement:
                        // styleItem here is still the style last built for a start tag.
                        switch (currentTagName)
                        {
                            case "a":
                                addingHyperlink = false;
                                break;
                            case "p":
                            case "div":
                                // Closing p or div opens a new paragraph, so content after it does
                                // not join the closed one.
                                CreateParagraph(styleItem);
                                break;
                            case "li":
                                break;
                            case "ol":
                            case "ul":
                                // for spacing purposes
                                LineBreak lineBreak = new LineBreak();
                                AddInlineElement(lineBreak);
                                break;
                        }

                        if (styleStack.Count > 0)
                        {
                            // Guarded because Stack.Pop throws on an empty stack; end tags for
                            // elements that were never pushed, such as the xhtml wrapper, still
                            // pop an entry.
                            styleStack.Pop();
                        }

                        xmlReader.Read();
                        break;
                    case XmlNodeType.Text:
                    case XmlNodeType.Whitespace:

                        // Text is dropped only if the stack has been emptied; otherwise it uses
                        // the innermost open element's style and the current link state.
                        if (styleStack.Count > 0)
                        {
                            AddTextElement(xmlReader.Value.Replace("[RTB_HTML_SPACER]"," "), hrefVal, addingHyperlink, styleStack.Peek());
                        }
                              
                        xmlReader.Read();
                        break;
                    default:
                        xmlReader.Read();
                        break;
                }
            }

            // Collapses the selection to the start of the content, so the caret sits at the
            // beginning after loading.
            Selection.Select(ContentStart, ContentStart);
        }

        /// <summary>
        /// Writes one list marker into the current paragraph: first a LineBreak so each item starts
        /// on its own line, then either a 4 by 4 black circle with a 5 unit gap or the text "n. ",
        /// giving "1. " then "2. ". The counter advances for both marker types.
        /// </summary>
        private void CreateBulletElement(ref int bulletNumber, HtmlRichTextBox.BulletType bulletType, HtmlRichTextAreaStyle style)
        {
            LineBreak br = new LineBreak();
            AddInlineElement(br);
            
            switch (bulletType)
            {
                case HtmlRichTextBox.BulletType.Bullet:
                    Ellipse ellipse = new Ellipse()
                    {
                        Height = 4,
                        Width = 4,
                        Fill = new SolidColorBrush(Colors.Black),
                        Margin = new Thickness(0, 0, 5, 0),
                        VerticalAlignment = VerticalAlignment.Top
                    };

                    InlineUIContainer container = new InlineUIContainer() { Child = ellipse };
                    style.ApplyToElement(container);
                    AddInlineElement(container);
                    break;
                case HtmlRichTextBox.BulletType.Number:
                    Run numberBullet = new Run();
                    numberBullet.Text = string.Format("{0}. ", bulletNumber);
                    style.ApplyToElement(numberBullet);
                    AddInlineElement(numberBullet);
                    break;
            }

            bulletNumber++;
        }

        /// <summary>
        /// Decodes four entities and adds the text as a run in the given style, or as a hyperlink
        /// when addingHyperlink is set. &amp;amp; is replaced first, so "&amp;amp;lt;" turns into
        /// "&amp;lt;" and then into "&lt;".
        /// </summary>
        private void AddTextElement(string text, string href, bool addingHyperlink, HtmlRichTextAreaStyle style)
        {
            StringBuilder transform = new StringBuilder(text);
            transform.Replace("&amp;", "&");
            transform.Replace("&quot;", "\"");
            transform.Replace("&lt;", "<");
            transform.Replace("&gt;", ">");

            if (addingHyperlink)
            {
                // Each text node inside an a becomes a separate Hyperlink to href with TargetName
                // "_blank", in one fixed colour for normal and hover and with no underline; style
                // is not applied to it.
                Hyperlink link = new Hyperlink();
                link.NavigateUri = new Uri(href, UriKind.RelativeOrAbsolute);
                link.TargetName = "_blank";
                SolidColorBrush brush = new SolidColorBrush("#FF73A9D8".ToColor().GetValueOrDefault());
                link.Foreground = brush;
                link.MouseOverForeground = brush;
                link.TextDecorations = null;
                link.Inlines.Add(transform.ToString());
                AddInlineElement(link);
            }
            else
            {
                Run run = new Run();
                run.Text = transform.ToString();
                style.ApplyToElement(run);
                AddInlineElement(run);
            }
        }

        /// <summary>
        /// Appends to the last block, creating a first paragraph when Blocks is empty. The cast to
        /// Paragraph holds because this class only adds Paragraph blocks.
        /// </summary>
        private void AddInlineElement(Inline element)
        {
            if (Blocks.Count > 0)
            {
                ((Paragraph)Blocks[Blocks.Count - 1]).Inlines.Add(element);
            }
            else
            {
                Paragraph paragraph = new Paragraph();
                paragraph.Inlines.Add(element);
                Blocks.Add(paragraph);

            }
        }

        /// <summary>
        /// Starts a new empty paragraph in the given style; later inline elements go into it
        /// through AddInlineElement.
        /// </summary>
        private void CreateParagraph(HtmlRichTextAreaStyle styleItem)
        {
            Paragraph paragraph = new Paragraph();
            Blocks.Add(paragraph);
            styleItem.ApplyToElement(paragraph);
        }

        /// <summary>
        /// Stretch None shows the image at its natural size, inside an InlineUIContainer in the
        /// last paragraph.
        /// </summary>
        private void AddImageElement(Uri uri)
        {
            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Source = new BitmapImage(uri);
            img.Stretch = System.Windows.Media.Stretch.None;

            InlineUIContainer inlineUI = new InlineUIContainer() { Child = img };
            AddInlineElement(inlineUI);
        }

        /// <summary>
        /// Removes all blocks; Styles is left as it is.
        /// </summary>
        public void Clear()
        {
            Blocks.Clear();
        }
    }
}
