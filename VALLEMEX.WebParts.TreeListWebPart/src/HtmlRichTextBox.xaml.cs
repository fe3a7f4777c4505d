/*
 * Renders an HTML fragment into the rich text box. Load has HtmlAgilityPack rewrite the markup as
 * XML, then walks it with an XmlReader while keeping a stack of styles, so nested tags inherit
 * their parent's formatting and override parts of it. Text, bullets, images and hyperlinks become
 * inlines appended to the last paragraph, and block tags start new paragraphs through
 * CreateParagraph. Named default styles (H1, H2, H3, Normal) are built lazily and can be chosen by
 * an element's class attribute. Setting the TextBox dependency property to another instance loads
 * that instance's Text into this one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VALLEMEX.WebParts.Common;
using System.Windows.Shapes;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.TreeListWebPart
{
    public partial class HtmlRichTextBox : UserControl
    {
        #region fields
        /// <summary>
        /// Chooses what CreateBulletElement draws for each list item: a small dot for Bullet, or a
        /// running "n. " prefix for Number.
        /// </summary>
        private enum BulletType
        {
            Bullet,
            Number
        }

        /// <summary>
        /// The change callback makes setting or binding TextBox to another HtmlRichTextBox render
        /// that control's Text here and copy its IsEnabled.
        /// </summary>
        public static readonly DependencyProperty TextBoxProperty = DependencyProperty.Register("TextBox", typeof(HtmlRichTextBox), typeof(HtmlRichTextBox), new PropertyMetadata(null, new PropertyChangedCallback(OnTextBoxPropertyChanged)));
        private string _text;
        private HtmlRichTextBox _textBox;
        /// <summary>
        /// Built lazily by the Styles getter; Load needs at least the "Normal" key to exist.
        /// </summary>
        private Dictionary<string, HtmlRichTextAreaStyle> _styles;
        #endregion

        #region Constructor
        public HtmlRichTextBox()
        {
            // Errors from InitializeComponent are only written to the console, so the control can
            // be constructed even if its markup fails to load.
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
        #endregion

        #region Public properties

        /// <summary>
        /// A plain field, not a dependency property: setting it does not redraw anything until Load
        /// is called.
        /// </summary>
        public string Text
        {
            get { return this._text; }
            set { this._text = value; }
        }

        public HtmlRichTextBox TextBox
        {
            get { return (HtmlRichTextBox)GetValue(TextBoxProperty); }
            set { SetValue(TextBoxProperty, value); }
        }

        /// <summary>
        /// Triggered upon assigning a control to a property.
        /// </summary>
        /// <param name="re"></param>
        /// <param name="e"></param>
        private static void OnTextBoxPropertyChanged(DependencyObject re, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // If TextBox is set to null, reading newValue.Text throws, and the exception is
                // caught and written to the console below.
                HtmlRichTextBox traslationControl = (HtmlRichTextBox)re;
                HtmlRichTextBox newValue = (HtmlRichTextBox)e.NewValue;

                traslationControl.Load(newValue.Text);
                traslationControl.IsEnabled = newValue.IsEnabled;
                traslationControl.BorderThickness = new Thickness(0);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }


        }

        /// <summary>
        /// The default styles supplied to the textbox
        /// </summary>
        public Dictionary<string, HtmlRichTextAreaStyle> Styles
        {
            get
            {
                // The dictionary is assigned before SetDefaultStyles runs, so the Styles calls
                // inside it see this instance instead of re-entering this branch.
                if (this._styles == null)
                {
                    this._styles = new Dictionary<string, HtmlRichTextAreaStyle>();
                    SetDefaultStyles();
                }
                return this._styles;
            }
            set { this._styles = value; }
        }
        #endregion

        /// <summary>
        /// Sets the default styles
        /// </summary>
        public void SetDefaultStyles()
        {
            // Dictionary.Add throws on an existing key, so calling this a second time on the same
            // instance fails at "H1".
            this.Styles.Add("H1", new HtmlRichTextAreaStyle("H1", new FontFamily("Portable User Interface"), 24, FontWeights.Bold, FontStyles.Normal, null, new SolidColorBrush(Colors.Black), HtmlElementDisplay.Block));
            this.Styles.Add("H2", new HtmlRichTextAreaStyle("H2", new FontFamily("Portable User Interface"), 16, FontWeights.Bold, FontStyles.Normal, null, new SolidColorBrush(Colors.Black), HtmlElementDisplay.Block));
            this.Styles.Add("H3", new HtmlRichTextAreaStyle("H3", new FontFamily("Portable User Interface"), 14, FontWeights.Bold, FontStyles.Normal, null, new SolidColorBrush(Colors.Black), HtmlElementDisplay.Block));

            this.Styles.Add("Normal", new HtmlRichTextAreaStyle("Normal", new FontFamily("Portable User Interface"), 11, FontWeights.Normal, FontStyles.Normal, null, new SolidColorBrush(Colors.Black), HtmlElementDisplay.Inline));
        }


        /// <summary>
        /// Loads instance variable html using private method
        /// </summary>
        public void Load()
        {
            Load(this.Text);
        }

        /// <summary>
        /// Loads the html from a string
        /// </summary>
        /// <param name="html"></param>
        public void Load(string html)
        {
            try
            {
                // create an stack for this ?
                Stack<HtmlRichTextAreaStyle> stack = new Stack<HtmlRichTextAreaStyle>();

                BulletType bulletType = BulletType.Bullet;

                bool addingHyperlink = false;
                int bulletNumber = 0;
                Clear();

                // Create a memory stream
                MemoryStream stream = new MemoryStream();

                // Load the html
                HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                doc.OptionOutputAsXml = true;

                // Wrapping the fragment in one root element gives the XML reader a single document
                // root, even when the HTML has several top-level tags or bare text.
                doc.LoadHtml(string.Format("<xhtml>{0}</xhtml>", html));
                
                // Replacing newlines with an empty string removes line breaks from the output, so
                // only tags such as br, p and li produce breaks in the rendered text.
                System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stream, new System.Xml.XmlWriterSettings() { ConformanceLevel = System.Xml.ConformanceLevel.Auto, NewLineHandling = System.Xml.NewLineHandling.Replace, NewLineChars = string.Empty });

                doc.Save(writer);

                // The writer filled the stream from its current position, so it is rewound before
                // being read back as the cleaned markup.
                stream.Position = 0;
                StreamReader streamReader = new StreamReader(stream);

                string newhtml = streamReader.ReadToEnd();

                // An escaped &nbsp; in the XML output is swapped for a marker that passes through
                // the XmlReader as plain text. AddTextElement's caller turns the marker back into
                // a space.
                System.Xml.XmlReader xmlTextReader = System.Xml.XmlReader.Create(new StringReader(newhtml.Replace("&amp;nbsp;", "[RTB_HTML_SPACER]")));

                stream.Flush();
                stream.Close();

                // start it off
                xmlTextReader.Read();


                // put in a default style for root
                HtmlRichTextAreaStyle newStyleItem = new HtmlRichTextAreaStyle(this.Styles["Normal"]);

                stack.Push(newStyleItem);


                string href = string.Empty; ;
                // Every handled node type except Attribute calls Read before leaving its case,
                // which moves the loop forward until the reader reaches EOF.
                while (!xmlTextReader.EOF)
                {

                    string styles = string.Empty;
                    string elementType = string.Empty;


                    // Lowercasing makes tag matching case-insensitive. On an EndElement node this
                    // is the name of the closing tag.
                    string elementName = xmlTextReader.Name.ToLower();
                    string elementAttribute;

                    switch (xmlTextReader.NodeType)
                    {

                        case System.Xml.XmlNodeType.Element:

                            // Each element starts from a copy of the enclosing style, so changing
                            // it never alters the parent's style still on the stack.
                            newStyleItem = new HtmlRichTextAreaStyle(stack.Peek());
                            // get the element's style
                            styles = xmlTextReader.GetAttribute("style");
                            elementAttribute = xmlTextReader.GetAttribute("class");
                            // Use the default style for the element's class, if it is registered.
                            // The explicit 'style' attribute will supercede the default style, if it is provided
                            if (!string.IsNullOrEmpty(elementAttribute) && this.Styles.ContainsKey(elementAttribute))
                                newStyleItem = new HtmlRichTextAreaStyle(this.Styles[elementAttribute]);
                            if (!string.IsNullOrEmpty(styles))
                                newStyleItem.FromInlineStyle(styles);

                            
                            elementType = elementName;

                            switch (elementType)
                            {
                                case "img":
                                    string imageUrl = string.Empty;
                                    if (!string.IsNullOrEmpty(xmlTextReader.GetAttribute("src")))
                                    {
                                        imageUrl = xmlTextReader.GetAttribute("src");
                                        AddImageElement(new Uri(imageUrl, UriKind.RelativeOrAbsolute));
                                    }

                                    break;
                                case "br":
                                case "hr":
                                    // br and hr both start a new paragraph with the element's
                                    // style; neither is pushed on the stack.
                                    CreateParagraph(newStyleItem);

                                    break;
                                case "li":

                                    // bulletNumber is passed by ref so the count kept in Load
                                    // advances with each item.
                                    CreateBulletElement(ref bulletNumber, bulletType, newStyleItem);

                                    break;
                                case "font":
                                    newStyleItem = new HtmlRichTextAreaStyle(newStyleItem);
                                    if (!string.IsNullOrEmpty(xmlTextReader.GetAttribute("face")))
                                    {
                                        newStyleItem.SetProperty("FontFamily", xmlTextReader.GetAttribute("face"));
                                    }
                                    if (!string.IsNullOrEmpty(xmlTextReader.GetAttribute("size")))
                                    {
                                        // A "px" size is used as an absolute font size. Any other
                                        // value is read as a relative HTML size where 2 means no
                                        // change: with an inherited size of 11, size="4" gives 13
                                        // and size="1" gives 10, and an unparsable value counts as
                                        // 0, giving 9.
                                        string sizeProperty = xmlTextReader.GetAttribute("size").ToLower();
                                        if (sizeProperty.Contains("px"))
                                            newStyleItem.SetProperty("FontSize", sizeProperty.Replace("px", ""));
                                        else
                                        {
                                            double value = 0d;
                                            double.TryParse(sizeProperty, out value);
                                            newStyleItem.SetProperty("FontSize", Convert.ToString((newStyleItem.FontSize + (value - 2d))));
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(xmlTextReader.GetAttribute("color")))
                                    {
                                        newStyleItem.SetProperty("Foreground", xmlTextReader.GetAttribute("color"));
                                    }

                                    break;
                                case "ul":
                                    // Both list types reset the counter to 1 and open a paragraph,
                                    // so each list's numbering starts at 1 on a new block. The
                                    // counter and type are single variables shared by all lists in
                                    // the fragment.
                                    bulletType = BulletType.Bullet;
                                    bulletNumber = 1;
                                    CreateParagraph(newStyleItem);
                                    break;
                                case "ol":
                                    bulletType = BulletType.Number;
                                    bulletNumber = 1;
                                    CreateParagraph(newStyleItem);
                                    break;
                                case "span":
                                    newStyleItem = new HtmlRichTextAreaStyle(newStyleItem);
                                    newStyleItem.Display = HtmlElementDisplay.Inline;
                                    newStyleItem.FromInlineStyle(styles);

                                    break;
                                case "a":
                                    if (xmlTextReader.GetAttribute("href") != null)
                                    {
                                        // href keeps the last value seen until another anchor with
                                        // an href replaces it.
                                        href = xmlTextReader.GetAttribute("href");
                                    }
                                    newStyleItem = new HtmlRichTextAreaStyle(newStyleItem);
                                    // Text up to the matching end tag becomes hyperlinks; an
                                    // empty <a/> has neither. A block-display anchor opens a
                                    // fresh paragraph first.
                                    addingHyperlink = !xmlTextReader.IsEmptyElement;
                                    if (newStyleItem.Display == HtmlElementDisplay.Block)
                                    {
                                        Paragraph hparagraph = new Paragraph();
                                        this.richTextBox.Blocks.Add(hparagraph);
                                        newStyleItem.ApplyToElement(hparagraph);
                                    }
                                    break;
                                case "b":
                                case "strong":
                                    // Each formatting tag makes a further copy before setting its
                                    // property; once pushed, children inherit it, and it leaves
                                    // the stack at the matching end tag.
                                    newStyleItem = new HtmlRichTextAreaStyle(newStyleItem);
                                    newStyleItem.FontWeight = FontWeights.Bold;
                                    break;
                                case "i":
                                case "italic":
                                case "em":
                                    newStyleItem = new HtmlRichTextAreaStyle(newStyleItem);
                                    newStyleItem.FontStyle = FontStyles.Italic;
                                    break;
                                case "u":
                                case "underline":
                                    newStyleItem = new HtmlRichTextAreaStyle(newStyleItem);
                                    newStyleItem.TextDecoration = TextDecorations.Underline;
                                    break;
                            }

                            // Push the desinations styles onto the stack, do not do it for these element types
                            if (elementName != "img" &&
                                elementName != "br" &&
                                elementName != "content" &&                                
                                elementName != "xhtml" &&
                                !xmlTextReader.IsEmptyElement)
                            {
                                stack.Push(newStyleItem);
                            }

                            // Attributes are read before this call, since Read moves the reader
                            // off the element.
                            xmlTextReader.Read();

                            break;
                        case System.Xml.XmlNodeType.Attribute:
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            // For end tags newStyleItem still holds the style built at the most
                            // recent start tag, and that style is given to any paragraph created
                            // here.
                            switch (elementName)
                            {

                                case "a":
                                    // Add the run element with the hyperlink
                                    addingHyperlink = false;
                                    break;
                                case "div":
                                case "p":
                                    // The cast relies on every block added by this class being a
                                    // Paragraph. A new paragraph is only started if the last one
                                    // already holds inlines, so consecutive closing div or p tags
                                    // do not stack up empty paragraphs.
                                    if (this.richTextBox.Blocks.Count > 0 && ((Paragraph)this.richTextBox.Blocks[this.richTextBox.Blocks.Count - 1]).Inlines.Count > 0)
                                        CreateParagraph(newStyleItem);
                                    break;
                                case "li":
                                    CreateParagraph(newStyleItem);
                                    break;
                                case "ol":
                                case "ul":
                                    CreateParagraph(newStyleItem);
                                    break;
                            }
                            // remove leave item from stack
                            if (stack.Count > 0) { stack.Pop(); }
                            xmlTextReader.Read();
                            break;
                        case System.Xml.XmlNodeType.Text:
                        case System.Xml.XmlNodeType.SignificantWhitespace:

                            // Text is styled with the innermost open element's style, found at the
                            // top of the stack.
                            if (stack.Count > 0) { AddTextElement(xmlTextReader.Value.Replace("[RTB_HTML_SPACER]", " "), href, addingHyperlink, stack.Peek()); }

                            xmlTextReader.Read();
                            break;
                        default:
                            xmlTextReader.Read();
                            break;

                    }

                }

                // Place the cursor at the start of the document
                this.richTextBox.Selection.Select(this.richTextBox.ContentStart, this.richTextBox.ContentStart);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Creates a run text element for bullets
        /// </summary>
        /// <param name="bulletNumber"></param>
        /// <param name="bulletType"></param>
        /// <param name="style"></param>
        private void CreateBulletElement(ref int bulletNumber, BulletType bulletType, HtmlRichTextAreaStyle style)
        {
            // Each item starts on a new line inside the current paragraph, ahead of its marker.
            LineBreak lineBreak = new LineBreak();
            AddInlineElement(lineBreak);

            switch (bulletType)
            {
                case BulletType.Bullet:

                    // The bullet is a 4 by 4 black ellipse with 5 units of right margin to
                    // separate it from the item text, hosted in an InlineUIContainer so it can sit
                    // in the text flow.
                    Ellipse dot = new Ellipse();
                    dot.Height = 4;
                    dot.Width = 4;
                    dot.Fill = new SolidColorBrush(Colors.Black);
                    dot.Margin = new Thickness(0, 0, 5, 0);
                    dot.VerticalAlignment = VerticalAlignment.Center;

                    InlineUIContainer container = new InlineUIContainer();
                    container.Child = dot;

                    style.ApplyToElement(container);
                    AddInlineElement(container);

                    break;
                case BulletType.Number:
                    Run run = new Run();
                    // For an ordered list of three items this writes "1. ", "2. " and "3. " in
                    // turn.
                    run.Text = string.Format("{0}. ", bulletNumber);

                    style.ApplyToElement(run);
                    AddInlineElement(run);
                    break;
            }

            bulletNumber++;
        }


        /// <summary>
        /// Adds a run text element to the rich text box
        /// </summary>
        /// <param name="text"></param>
        /// <param name="href"></param>
        /// <param name="addingHyperlink"></param>
        /// <param name="style"></param>
        private void AddTextElement(string text, string href, bool addingHyperlink, HtmlRichTextAreaStyle style)
        {

            // Turns the four basic escapes that may remain in reader text back into characters,
            // with &amp; handled first.
            StringBuilder fixedText = new StringBuilder(text);

            fixedText.Replace("&amp;", "&");
            fixedText.Replace("&quot;", "\"");
            fixedText.Replace("&lt;", "<");
            fixedText.Replace("&gt;", ">");


            if (addingHyperlink)
            {

                // Hyperlink text does not take the element style: it uses a fixed color that stays
                // the same on mouse-over, and its underline is removed.
                Hyperlink h = new Hyperlink();
                // RelativeOrAbsolute lets relative hrefs be accepted, and the link opens in a new
                // browser window.
                h.NavigateUri = new Uri(href, UriKind.RelativeOrAbsolute);
                h.TargetName = "_blank";
                SolidColorBrush brush = new SolidColorBrush(ColorFromString.ToColor("#FF73A9D8").GetValueOrDefault());
                h.Foreground = brush;
                h.MouseOverForeground = brush;
                h.TextDecorations = null;

                h.Inlines.Add(fixedText.ToString());

                AddInlineElement(h);
            }
            else
            {

                Run run = new Run();
                run.Text = fixedText.ToString();

                // Plain text takes its font, weight, decoration and colour from the style passed
                // in, normally the top of the style stack.
                style.ApplyToElement(run);

                AddInlineElement(run);

            }
        }

        /// <summary>
        /// Adds an inline element inside an existing paragraph.
        /// Will automatically create a new paragraph if none exist.
        /// </summary>
        /// <param name="element"></param>
        private void AddInlineElement(Inline element)
        {

            // Inlines always go into the last block, so text after a CreateParagraph call flows
            // into the new paragraph. The first inline of an empty box creates the paragraph
            // itself.
            if (this.richTextBox.Blocks.Count > 0)
            {
                ((Paragraph)this.richTextBox.Blocks[this.richTextBox.Blocks.Count - 1]).Inlines.Add(element);
            }
            else
            {
                Paragraph paragraph = new Paragraph();
                paragraph.Inlines.Add(element);
                this.richTextBox.Blocks.Add(paragraph);
            }
        }

        /// <summary>
        /// Creates a new paragraph, and assigns it a style
        /// </summary>
        /// <param name="styleItem"></param>
        private void CreateParagraph(HtmlRichTextAreaStyle styleItem)
        {
            Paragraph newParagraph = new Paragraph();
            this.richTextBox.Blocks.Add(newParagraph);
            // The style is applied after the paragraph has been added to the box.
            styleItem.ApplyToElement(newParagraph);
        }

        /// <summary>
        /// Creates an inline element, and assigns it a style
        /// </summary>
        /// <param name="styleItem"></param>
        private void CreateInlineElement(HtmlRichTextAreaStyle styleItem)
        {
            HtmlRichTextAreaStyle newStyleItem = new HtmlRichTextAreaStyle(styleItem);
            newStyleItem.Display = HtmlElementDisplay.Inline;

        }


        /// <summary>
        /// Adding an image element
        /// </summary>
        /// <param name="uri"></param>
        private void AddImageElement(Uri uri)
        {
            Image image = new Image(); // Creating the object
            image.Source = new System.Windows.Media.Imaging.BitmapImage(uri); // set datasource
            // Stretch.None shows the image at its own pixel size instead of scaling it to the
            // line.
            image.Stretch = Stretch.None;

            InlineUIContainer element = new InlineUIContainer();
            element.Child = image; // set the element to be placed inside the richtextbox
            AddInlineElement(element);
        }

        /// <summary>
        /// Clears the textbox
        /// </summary>
        public void Clear()
        {
            // Load calls this first, so each load replaces the previous content rather than
            // appending to it.
            this.richTextBox.Blocks.Clear();
        }

        private void richTextBox_ContentChanged(object sender, ContentChangedEventArgs e)
        {
        }
    }
}
