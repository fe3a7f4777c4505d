using System;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.Common
{
    /// <summary>
    /// A named text style for HtmlRichTextBox: font, size, weight, style, decoration, colour and
    /// whether the element is shown as a block or inline. The copy constructor lets a child element
    /// change its copy without touching its parent's style.
    /// </summary>
    public class HtmlRichTextAreaStyle
    {
        public HtmlRichTextAreaStyle(string name, FontFamily fontFamily, double fontSize, FontWeight fontWeight, FontStyle fontStyle, TextDecorationCollection textDecoration, Brush foreground, HtmlElementDisplay display)
        {
            Name = name;
            FontFamily = fontFamily;
            FontSize = fontSize;
            FontWeight = fontWeight;
            FontStyle = fontStyle;
            TextDecoration = textDecoration;
            Foreground = foreground;
            Display = display;
        }

        public HtmlRichTextAreaStyle(HtmlRichTextAreaStyle style)
            : this(style.Name, style.FontFamily, style.FontSize, style.FontWeight, style.FontStyle, style.TextDecoration, style.Foreground, style.Display)
        {
        }

        public string Name { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
        public FontStyle FontStyle { get; set; }
        public TextDecorationCollection TextDecoration { get; set; }
        public Brush Foreground { get; set; }
        public HtmlElementDisplay Display { get; set; }

        /// <summary>
        /// Applies a CSS declaration list such as "font-weight: bold; color: #FF0000". Properties it
        /// does not know, and values that do not parse, are ignored.
        /// </summary>
        public void FromInlineStyle(string css)
        {
            if (string.IsNullOrEmpty(css))
                return;

            foreach (var declaration in css.Split(';'))
            {
                var colon = declaration.IndexOf(':');
                if (colon < 0)
                    continue;

                var name = declaration.Substring(0, colon).Trim().ToLower();
                var value = declaration.Substring(colon + 1).Trim();
                var lowerValue = value.ToLower();

                switch (name)
                {
                    case "font-family":
                        SetProperty("FontFamily", value.Trim('\'', '"'));
                        break;
                    case "font-size":
                        double size;
                        if (double.TryParse(lowerValue.Replace("px", "").Replace("pt", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out size))
                            FontSize = size;
                        break;
                    case "font-weight":
                        if (lowerValue == "bold" || lowerValue == "bolder" || lowerValue == "700" || lowerValue == "800" || lowerValue == "900")
                            FontWeight = FontWeights.Bold;
                        else if (lowerValue == "normal" || lowerValue == "400")
                            FontWeight = FontWeights.Normal;
                        break;
                    case "font-style":
                        FontStyle = (lowerValue == "italic" || lowerValue == "oblique") ? FontStyles.Italic : FontStyles.Normal;
                        break;
                    case "text-decoration":
                        TextDecoration = lowerValue.Contains("underline") ? TextDecorations.Underline : null;
                        break;
                    case "color":
                        SetProperty("Foreground", value);
                        break;
                    case "display":
                        if (lowerValue == "block")
                            Display = HtmlElementDisplay.Block;
                        else if (lowerValue == "inline")
                            Display = HtmlElementDisplay.Inline;
                        break;
                }
            }
        }

        /// <summary>
        /// Sets FontFamily (a family name), FontSize (a number in the current culture, as
        /// Convert.ToString writes it) or Foreground (a colour name or #hex). Other names, and
        /// values that do not parse, are ignored.
        /// </summary>
        public void SetProperty(string name, string value)
        {
            switch (name)
            {
                case "FontFamily":
                    FontFamily = new FontFamily(value);
                    break;
                case "FontSize":
                    double size;
                    if (double.TryParse(value, out size))
                        FontSize = size;
                    break;
                case "Foreground":
                    var color = value.ToColor();
                    if (color.HasValue)
                        Foreground = new SolidColorBrush(color.Value);
                    break;
            }
        }

        /// <summary>
        /// Sets the font, size, weight, style and colour on the element, and on an inline (Run,
        /// InlineUIContainer) the decoration too. A null font family or colour leaves the element's.
        /// </summary>
        public void ApplyToElement(TextElement element)
        {
            if (FontFamily != null)
                element.FontFamily = FontFamily;
            element.FontSize = FontSize;
            element.FontWeight = FontWeight;
            element.FontStyle = FontStyle;
            if (Foreground != null)
                element.Foreground = Foreground;

            var inline = element as Inline;
            if (inline != null)
                inline.TextDecorations = TextDecoration;
        }
    }
}
