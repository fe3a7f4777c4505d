/*
 * Renders an HTML string as rich text inside the control's richTextBox. Load first runs the HTML
 * through HtmlAgilityPack, which turns it into well-formed XML under an xhtml root. It then walks
 * that XML with an XmlReader and keeps a stack of HtmlRichTextAreaStyle values. Most opening tags
 * push a style copied from the one on top, and each closing tag pops one. Text nodes become Runs
 * or Hyperlinks styled from the top of the stack, and block tags start new Paragraphs. Setting the
 * TextBox dependency property copies another instance's Text and IsEnabled into this one and
 * renders it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.IO;
using System.Xml;
using System.Windows.Media.Imaging;
using System.Text;
using VALLEMEX.WebParts.ExtensionMethods;
using HtmlAgilityPack;
using VALLEMEX.WebParts.Common;


namespace VALLEMEX.WebParts.UIControls
{
    public partial class EmbeddedHtmlRichTextBox : UserControl
    {
        /// <summary>
        /// Raw HTML. Assigning it renders nothing until Load() is called or another control copies
        /// it through TextBox.
        /// </summary>
        private string _text;
        private EmbeddedHtmlRichTextBox _textBox;
        /// <summary>
        /// When this property changes, OnTextBoxPropertyChanged loads the new instance's HTML into
        /// the control that owns the property.
        /// </summary>
        public static readonly DependencyProperty TextBoxProperty = DependencyProperty.Register("TextBox", typeof(EmbeddedHtmlRichTextBox), typeof(EmbeddedHtmlRichTextBox), new PropertyMetadata(null, OnTextBoxPropertyChanged));
        private Dictionary<String, HtmlRichTextAreaStyle> _styles = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public EmbeddedHtmlRichTextBox()
        {
            // Exceptions from InitializeComponent are only written to the console, so the control
            // can exist without its richTextBox.
            try
            {
                InitializeComponent();
                this.Background = new SolidColorBrush(Colors.Transparent);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
            }
        }

        public EmbeddedHtmlRichTextBox TextBox
        {
            get { return (EmbeddedHtmlRichTextBox)GetValue(TextBoxProperty); }
            set { _textBox = value; SetValue(TextBoxProperty, value); }
        }

        /// <summary>
        /// re is the control whose property changed and e.NewValue is the control being copied. A
        /// null new value throws inside the try and is only logged. The border is cleared after
        /// each copy.
        /// </summary>
        private static void OnTextBoxPropertyChanged(DependencyObject re, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                EmbeddedHtmlRichTextBox src = (EmbeddedHtmlRichTextBox)re;
                EmbeddedHtmlRichTextBox dst = (EmbeddedHtmlRichTextBox)e.NewValue;
                src.Load(dst.Text);
                src.IsEnabled = dst.IsEnabled;
                src.BorderThickness = new Thickness(0);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// The dictionary is created on first access. It is assigned to _styles before
        /// SetDefaultStyles runs, so the Styles.Add calls there re-enter this getter and get the
        /// new dictionary instead of recursing. A replacement dictionary set through the setter
        /// must contain "Normal", because Load reads that key.
        /// </summary>
        public Dictionary<String, HtmlRichTextAreaStyle> Styles
        {
            get
            {
                if (_styles == null)
                {
                    _styles = new Dictionary<String, HtmlRichTextAreaStyle>();
                    SetDefaultStyles();
                }
                return _styles;
            }
            set { _styles = value; }
        }
        /// <summary>
        /// The keys are matched against element class attributes. Calling this a second time on the
        /// same dictionary throws, because Dictionary.Add rejects duplicate keys.
        /// </summary>
        public void SetDefaultStyles()
        {
            Styles.Add("H1", new HtmlRichTextAreaStyle("H1", new System.Windows.Media.FontFamily("Portable User Interface"), 24, FontWeights.Bold, FontStyles.Normal, null, new SolidColorBrush(Colors.Black), HtmlElementDisplay.Block));
            Styles.Add("H2", new HtmlRichTextAreaStyle("H2", new System.Windows.Media.FontFamily("Portable User Interface"), 16, FontWeights.Bold, FontStyles.Normal, null, new SolidColorBrush(Colors.Black), HtmlElementDisplay.Block));
            Styles.Add("H3", new HtmlRichTextAreaStyle("H3", new System.Windows.Media.FontFamily("Portable User Interface"), 14, FontWeights.Bold, FontStyles.Normal, null, new SolidColorBrush(Colors.Black), HtmlElementDisplay.Block));
            Styles.Add("Normal", new HtmlRichTextAreaStyle("Normal", new System.Windows.Media.FontFamily("Portable User Interface"), 11, FontWeights.Normal, FontStyles.Normal, null, new SolidColorBrush(Colors.Black), HtmlElementDisplay.Inline));
        }
        /// <summary>
        /// Renders the stored Text property.
        /// </summary>
        public void Load()
        {
            Load(this.Text);
        }
        /// <summary>
        /// Any exception is caught and logged. Blocks added before the failure stay in the control.
        /// </summary>
        public void Load(String html)
        {
            try
            {
                Stack<HtmlRichTextAreaStyle> styles = new Stack<HtmlRichTextAreaStyle>();
                BulletType bulletType = BulletType.Bullet;
                bool hyperlinkMode = false;
                int bulletNumber = 0;
                // Existing content is removed before parsing, so each call replaces the content
                // rather than appending to it.
                this.Clear();

                //Convert non HTML html to xHTML
                MemoryStream ms = new MemoryStream();
                HtmlDocument hdoc = new HtmlDocument();
                hdoc.OptionOutputAsXml = true;
                // The wrapper gives fragments a single root, even when they have several top-level
                // elements or bare text, so the result can be read as XML.
                hdoc.LoadHtml(String.Format("<xhtml>{0}</xhtml>", html));

                // NewLineHandling.Replace with empty NewLineChars drops line breaks from the text,
                // so only tags such as br, p or li start new lines.
                XmlWriter wr = XmlWriter.Create(ms, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Auto,NewLineHandling = NewLineHandling.Replace, NewLineChars = (string.Empty)});
                hdoc.Save(wr);

                // The stream is rewound because the writer left its position at the end.
                ms.Position = 0;
                StreamReader sr = new StreamReader(ms);
                String xhtml = sr.ReadToEnd();

                // An nbsp entity that reaches the XML as "&amp;nbsp;" would be read back as
                // literal text. It is swapped for a marker, and the marker becomes a plain space
                // when the text is added.
                XmlReader xr = XmlReader.Create(new StringReader(xhtml.Replace("&amp;nbsp;", "[RTB_HTML_SPACER]")));
                ms.Flush();
                ms.Close();

                // Moves the reader to the first node. After this, every case in the loop below
                // that handles a node calls Read itself to advance.
                xr.Read();

                // The bottom of the stack is a copy of "Normal", so Peek always has a base style
                // and later changes do not alter the shared dictionary entry.
                HtmlRichTextAreaStyle style = new HtmlRichTextAreaStyle(Styles["Normal"]);
                styles.Push(style);
                String href = string.Empty;
                String elementName;
                String elementStyleValue;
                String elementClassValue;
                String imageSrc;
                String tempSize;
                double tempSizeDouble;
                Paragraph par;

                // style holds the style computed for the most recently opened element. It stays
                // set across iterations.
                while (!xr.EOF)
                {
                    elementStyleValue = String.Empty;
                    elementName = String.Empty;

                    switch (xr.NodeType)
                    {
                        case XmlNodeType.Element:

                            // Each element starts from a copy of its parent's style. A class that
                            // matches a Styles key replaces this inherited style completely
                            // instead of layering on top of it, and inline style attributes are
                            // applied after that.
                            style = new HtmlRichTextAreaStyle(styles.Peek());
                            elementStyleValue = xr.GetAttribute("style");
                            elementClassValue = xr.GetAttribute("class");

                            //Setup default class styles
                            if (!String.IsNullOrEmpty(elementClassValue))
                                if (Styles.ContainsKey(elementClassValue))
                                    style = new HtmlRichTextAreaStyle(Styles[elementClassValue]);

                            //Override default class style with inline style
                            if (!String.IsNullOrEmpty(elementStyleValue))
                                style.FromInlineStyle(elementStyleValue);

                            // Names are lowercased, so <B> and <b> are handled the same way.
                            elementName = xr.Name.ToLower();
                            switch (elementName)
                            {
                                case "img":
                                    imageSrc = String.Empty;
                                    // The img element only adds an image when it has a non-empty
                                    // src, which is resolved as a relative or absolute URI.
                                    if (!String.IsNullOrEmpty(xr.GetAttribute("src")))
                                    {
                                        imageSrc = xr.GetAttribute("src");
                                        AddImageElement(new Uri(imageSrc, UriKind.RelativeOrAbsolute));
                                    }
                                    break;

                                // A line break is a new paragraph in the current style. The hr
                                // element is handled the same way and draws no rule.
                                case "br":
                                    CreateParagraph(style);
                                    break;
                                case "hr":
                                    CreateParagraph(style);
                                    break;
                                case "li":
                                    // bulletNumber is passed by ref so that numbering advances
                                    // across the li items of one list.
                                    CreateBulletElement(ref bulletNumber, bulletType, style);
                                    break;
                                case "font":
                                    style = new HtmlRichTextAreaStyle(style);
                                    if (!String.IsNullOrEmpty(xr.GetAttribute("face")))
                                    { style.SetProperty("FontFamily", xr.GetAttribute("face")); }
                                    if (!String.IsNullOrEmpty(xr.GetAttribute("size")))
                                    {
                                        // A size ending in "px" is set directly. Any other value
                                        // is relative to the inherited size: with 11, size="1"
                                        // gives 11+1-2=10 and size="3" gives 12, while an
                                        // unparsable size leaves 0 and gives 9.
                                        tempSize = xr.GetAttribute("size").ToLower();
                                        if (tempSize.Contains("px"))
                                            style.SetProperty("FontSize", tempSize.Replace("px", ""));
                                        else
                                        {
                                            //Word likes to use font-size=1 inside of font elements
                                            tempSizeDouble = 0d;
                                            double.TryParse(tempSize, out tempSizeDouble);
                                            style.SetProperty("FontSize", Convert.ToString(style.FontSize + tempSizeDouble - 2));
                                        }
                                        
                                    }
                                    if (!String.IsNullOrEmpty(xr.GetAttribute("color")))
                                    { style.SetProperty("Foreground", xr.GetAttribute("color")); }
                                    break;
                                // Each list resets the counter to 1 and chooses the marker type
                                // for its li items.
                                case "ul":
                                    bulletType = BulletType.Bullet;
                                    bulletNumber = 1;
                                    CreateParagraph(style);
                                    break;
                                case "ol":
                                    bulletType = BulletType.Number;
                                    bulletNumber = 1;
                                    CreateParagraph(style);
                                    break;
                                case "span":
                                    // The inline style is applied again on a copy forced to Inline
                                    // display.
                                    style = new HtmlRichTextAreaStyle(style);
                                    style.Display = HtmlElementDisplay.Inline;
                                    style.FromInlineStyle(elementStyleValue);
                                    break;
                                case "a":
                                    // href keeps its last value and is replaced only when an a
                                    // element carries one.
                                    if (xr.GetAttribute("href") != null)
                                        href = xr.GetAttribute("href");
                                    style = new HtmlRichTextAreaStyle(style);
                                    // Link mode is only entered for anchors that have content,
                                    // which is ended by their closing tag.
                                    hyperlinkMode = !xr.IsEmptyElement;
                                    if (style.Display == HtmlElementDisplay.Block)
                                    {
                                        par = new Paragraph();
                                        richTextBox.Blocks.Add(par);
                                        style.ApplyToElement(par);
                                    }
                                    break;
                                case "b":
                                case "strong":
                                    style = new HtmlRichTextAreaStyle(style);
                                    style.FontWeight = FontWeights.Bold;
                                    break;
                                case "i":
                                case "italic":
                                case "em":
                                    style = new HtmlRichTextAreaStyle(style);
                                    style.FontStyle = FontStyles.Italic;
                                    break;
                                case "u":
                                case "underline":
                                    style = new HtmlRichTextAreaStyle(style);
                                    style.TextDecoration = TextDecorations.Underline;
                                    break;


                            }
                            // Empty elements such as img, br or <hr/> produce no end tag, so no
                            // style is pushed for them.
                            if (elementName != "img" && elementName != "br" && elementName != "content" && elementName != "xhtml" && !xr.IsEmptyElement)
                            {
                                // Because xhtml is never pushed, its closing tag pops the base
                                // Normal style.
                                styles.Push(style);
                            }
                            xr.Read();
                            break;

                        case XmlNodeType.Attribute:
                            break;

                        case XmlNodeType.EndElement:
                            // The closing tags of block elements start a new paragraph. That
                            // paragraph uses `style`, the style of the most recently opened
                            // element, not the style of the element being closed.
                            switch (xr.Name.ToLower())
                            {
                                case "a":
                                    hyperlinkMode = false;

                                    break;
                                case "div":
                                    CreateParagraph(style);
                                    break;
                                case "li":
                                    CreateParagraph(style);
                                    break;
                                case "p":
                                    CreateParagraph(style);
                                    break;
                                case "ol":
                                    CreateParagraph(style);
                                    break;
                                case "ul":
                                    CreateParagraph(style);
                                    break;
                            }
                            // The guard stops a closing tag without a matching push from throwing
                            // on an empty stack.
                            if (styles.Count > 0)
                            {
                                styles.Pop();
                            }

                            xr.Read();
                            break;

                        case XmlNodeType.Whitespace:
                        // Whitespace nodes are rendered too, so spaces between inline elements are
                        // kept.
                        case XmlNodeType.Text:
                            if (styles.Count > 0)
                            {
                                AddTextElement(xr.Value.Replace("[RTB_HTML_SPACER]", " "), href, hyperlinkMode, styles.Peek());
                            }

                            xr.Read();
                            break;

                        default:
                            xr.Read();
                            break;
                    }
                }

                // Moves the caret to the start of the content, so no selection remains after
                // loading.
                richTextBox.Selection.Select(richTextBox.ContentStart, richTextBox.ContentStart);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
        private enum BulletType
        {
            Bullet,
            Number
        };
        /// <summary>
        /// Each item first adds a LineBreak within the current paragraph, then its marker: a 4×4
        /// black dot for bullets, or "n. " for numbers. For example, the third li of an ol shows
        /// "3. ".
        /// </summary>
        private void CreateBulletElement(ref int bulletNumber, BulletType bulletType, HtmlRichTextAreaStyle style)
        {
            //Start with a line break
            LineBreak lb = new LineBreak();
            AddInlineElement(lb);
            switch (bulletType)
            {
                case BulletType.Bullet:
                    Ellipse bulletDot = new Ellipse();
                    bulletDot.Height = 4;
                    bulletDot.Width = 4;
                    bulletDot.Fill = new SolidColorBrush(Colors.Black);
                    bulletDot.Margin = new Thickness(0, 0, 5, 0);
                    bulletDot.VerticalAlignment = VerticalAlignment.Center;
                    InlineUIContainer uiElement = new InlineUIContainer();
                    uiElement.Child = bulletDot;

                    style.ApplyToElement(uiElement);

                    AddInlineElement(uiElement);
                    break;
                case BulletType.Number:
                        Run run = new Run();
                        run.Text = string.Format("{0}. ", bulletNumber);

                        style.ApplyToElement(run);
                        AddInlineElement(run);
                    break;
            }
            // The counter advances for both marker types, although only numbered lists display it.
            bulletNumber = bulletNumber + 1;
        }
        private void AddTextElement(String text, String href, bool addingHyperlink, HtmlRichTextAreaStyle style)
        {
            StringBuilder builder = new StringBuilder(text);
            // &amp; is undone first, so text reading "&amp;lt;" ends up as "<".
            builder.Replace("&amp;", "&");
            builder.Replace("&quot;", "\"");
            builder.Replace("&lt;", "<");
            builder.Replace("&gt;", ">");

            // Link text gets a fixed blue colour without underline, the same on mouse-over, and
            // opens in a new window. The style from the stack is not applied to it.
            if (addingHyperlink)
            {
                Hyperlink h = new Hyperlink();
                h.NavigateUri = new Uri(href, UriKind.RelativeOrAbsolute);
                h.TargetName = "_blank";
                SolidColorBrush solid = new SolidColorBrush(ColorFromString.ToColor("#FF73A9D8").GetValueOrDefault());
                h.Foreground = solid;
                h.MouseOverForeground = solid;
                h.TextDecorations = null;
                h.Inlines.Add(builder.ToString());
                AddInlineElement(h);
            }
            else
            {
                // Plain text is added as a Run formatted by the style at the top of the stack.
                Run run = new Run();

                run.Text = builder.ToString();

                style.ApplyToElement(run);
                AddInlineElement(run);
            }




        }
        /// <summary>
        /// Inlines go into the last block. Every block added in this file is a Paragraph, so the
        /// cast holds for content loaded here. When there are no blocks, a paragraph is created
        /// first.
        /// </summary>
        private void AddInlineElement(Inline element)
        {
            if (richTextBox.Blocks.Count > 0)
            {
                ((Paragraph)richTextBox.Blocks[richTextBox.Blocks.Count - 1]).Inlines.Add(element);
            }
            else
            {
                Paragraph par = new Paragraph();
                par.Inlines.Add(element);
                richTextBox.Blocks.Add(par);
            }
        }
        private void CreateParagraph(HtmlRichTextAreaStyle styleItem)
        {
            Paragraph par = new Paragraph();
            richTextBox.Blocks.Add(par);
            styleItem.ApplyToElement(par);
        }
        private void CreateInlineElement(HtmlRichTextAreaStyle styleItem)
        {
            styleItem = new HtmlRichTextAreaStyle(styleItem);
            styleItem.Display = HtmlElementDisplay.Inline;
        }
        /// <summary>
        /// Stretch.None shows the image at its natural pixel size.
        /// </summary>
        private void AddImageElement(Uri uri)
        {
            Image image = new Image();
            image.Source = new BitmapImage(uri);
            image.Stretch = Stretch.None;
            //Create a container for our image
            InlineUIContainer inlineImage = new InlineUIContainer();
            inlineImage.Child = image;
            AddInlineElement(inlineImage);
        }
        /// <summary>
        /// Load calls this first to remove every block before rendering.
        /// </summary>
        public void Clear()
        {
            richTextBox.Blocks.Clear();
        }
        private void richTextBox_ContentChanged(object sender, ContentChangedEventArgs e)
        {
 
        }
    }
}
