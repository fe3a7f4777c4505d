/*
 * Parses text into a nullable WPF Color, trying in turn a case-insensitive color name, a 6- or
 * 8-digit hex form with an optional leading '#', and three or four decimal byte values separated
 * by commas or spaces. Null input, input containing '/', and input matching none of these forms
 * yield null rather than an exception. The static constructor fills the shared name table by
 * calling ToColor on '#rrggbb' strings, so it relies on the hex branch and on the table being
 * created before the first call. After construction the table is only read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System;

namespace VALLEMEX.WebParts.ExtensionMethods
{
    /// <summary>
    /// Create a color from a string.
    /// </summary>
    /// <example>
    /// Colors can be specified as 
    /// #rrggbb, 
    /// #aarrggbb, 
    /// a,r,g,b or r,g,b byte values separated by commas or spaces and 
    /// colors names that correspond to those defined in CSS, see 
    /// http://www.w3.org/TR/css3-color/#svg-color.
    /// <remarks>It's a little heavier then needed, but more fun than the culture-based stuff and
    /// it fits in with the "Color" syntax.</remarks>
    /// <b>Example:</b>
    /// SolidColorBrush theBrush = new SolidColorBrush(ColorFromString.ToColor("#FF55FF").Value);
    /// </example>
    public static class ColorFromString
    {
        #region Color dictionary
        /// <summary>
        /// Keys are lower-case color names mapped to opaque colors; ToColor lowercases its input
        /// before the lookup, so "AliceBlue" and "aliceblue" find the same entry.
        /// </summary>
        private static Dictionary<string, System.Windows.Media.Color> namedColors;
        #endregion
        #region Public methods
        /// <summary>
        /// Converts the string to a System.Windows.Media.Color.
        /// </summary>
        /// <param name="value">String to convert</param>
        /// <returns>If the conversion can be made the corresponding Color instance else 
        /// null.</returns>
        public static Nullable<System.Windows.Media.Color> ToColor(this string value)
        {
            // Checked first, so the Contains and ToLower calls below never see a null reference.
            if (value == null)
                return null;
            // Any string containing '/' is rejected outright, before the name, hex or decimal
            // checks run.
            if (value.Contains("/"))
                return null;
            // The lowered copy is used only for the name lookup; the hex and decimal branches keep
            // working on the original value, which is fine because hex digits are accepted in
            // either case.
            string valueAsLower = value.ToLower();
            // Names are tried before the numeric forms, so a matching name returns its stored
            // color without any parsing.
            if (namedColors.ContainsKey(valueAsLower))
            {
                return namedColors[valueAsLower];
            }
            // At most one leading '#' is removed: "##ff0000" becomes "#ff0000", seven characters,
            // fails the hex branch, splits into one part and returns null.
            if (value.Length > 0 && value[0] == '#') value = value.Remove(0, 1);
            // Length counts only the characters left after the '#' was removed, so "#ff0000" and
            // "ff0000" both give 6.
            int length = value.Length;
            // Both conditions must hold: "1,2,3,44" is eight characters but its commas fail
            // IsHexColor, so it drops through to the decimal branch. A six-digit string of decimal
            // digits such as "123456" is read as hex here (0x12, 0x34, 0x56), not as numbers.
            if ((length == 6 || length == 8) && IsHexColor(value))
            {
                // Eight digits are read as AARRGGBB: "80ff0000" gives alpha 0x80 = 128, red 255,
                // green 0, blue 0. byte.Parse cannot fail because IsHexColor has already accepted
                // every character.
                if (length == 8)
                    return System.Windows.Media.Color.FromArgb(
                        byte.Parse(value.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                        byte.Parse(value.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                        byte.Parse(value.Substring(4, 2), System.Globalization.NumberStyles.HexNumber),
                        byte.Parse(value.Substring(6, 2), System.Globalization.NumberStyles.HexNumber));
                // Six digits are RRGGBB with alpha fixed at 255: "#FF55FF" gives red 255, green
                // 0x55 = 85, blue 255. Inside this block length is 6 or 8, so one of the two
                // returns is always taken.
                if (length == 6)
                    return System.Windows.Media.Color.FromArgb(255,
                        byte.Parse(value.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                        byte.Parse(value.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                        byte.Parse(value.Substring(4, 2), System.Globalization.NumberStyles.HexNumber));

            }
            // Commas and spaces both act as separators and empty pieces are dropped, so "255, 128
            // , 0" splits into three parts; an empty input gives zero parts and ends at the final
            // return null.
            string[] rgb = value.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (rgb != null)
            {
                // Four parts are read as alpha, red, green and blue in decimal. A part that is not
                // a number or exceeds 255, such as "256,0,0", returns null.
                byte p0, p1, p2, p3;
                if (rgb.Length == 4)
                {
                    // The parts are tested left to right and the first one that fails stops the
                    // check, so "10,20,x,40" returns null without parsing the last part.
                    if (!byte.TryParse(rgb[0], out p0) || !byte.TryParse(rgb[1], out p1) ||
                        !byte.TryParse(rgb[2], out p2) || !byte.TryParse(rgb[3], out p3))
                        return null;
                    return System.Windows.Media.Color.FromArgb(p0, p1, p2, p3);
                }
                // Three parts are red, green and blue with alpha fixed at 255: "0 128 255" gives
                // an opaque color with red 0, green 128, blue 255.
                if (rgb.Length == 3)
                {
                    if (!byte.TryParse(rgb[0], out p0) || !byte.TryParse(rgb[1], out p1) ||
                        !byte.TryParse(rgb[2], out p2))
                        return null;
                    return System.Windows.Media.Color.FromArgb(255, p0, p1, p2);
                }
            }



            // Reached for any other part count, such as "1,2" or "1,2,3,4,5", and for a single
            // token that is neither a known name nor valid hex, such as "grey".
            return null;
        }
        #endregion
        #region Utility method
        /// <summary>
        /// Checks the string consists of hex digits only.
        /// </summary>
        /// <param name="value">The string to check.</param>
        /// <returns>True if the value can be parsed else false.</returns>
        private static bool IsHexColor(string value)
        {
            if (value == null)
                return false;
            // An empty string has no characters and would pass; ToColor only calls this after
            // confirming a length of 6 or 8.
            char[] chars = value.ToCharArray();
            foreach (char ch in chars)
            {
                // Uri.IsHexDigit accepts 0-9, a-f and A-F, so mixed-case input such as "Ff00aA"
                // passes.
                if (!Uri.IsHexDigit(ch))
                    return false;
            }
            return true;
        }
        #endregion
        #region static method
        /// <summary>
        /// Runs once, before the first use of the type from outside, and calls ToColor itself; each
        /// '#'-prefixed literal is not a key, misses the name lookup and takes the six-digit hex
        /// branch.
        /// </summary>
        static ColorFromString()
        {
            // Must stay the first statement: every ToColor call below reads namedColors, and
            // reading it while still unassigned would throw.
            namedColors = new Dictionary<string, System.Windows.Media.Color>();
            // Each entry parses a six-digit literal, so every named color has alpha 255; if a
            // literal failed to parse, .Value would throw and the type would fail to initialize.
            namedColors.Add("aliceblue", ToColor("#f0f8ff").Value);
            namedColors.Add("amber", ToColor("#ffbf00").Value);
            namedColors.Add("antiquewhite", ToColor("#faebd7").Value);
            // "aqua" and "cyan" map to the same value; the keys differ, so both Add calls succeed,
            // whereas adding a key already present would throw.
            namedColors.Add("aqua", ToColor("#00ffff").Value);
            namedColors.Add("aquamarine", ToColor("#7fffd4").Value);
            namedColors.Add("azure", ToColor("#f0ffff").Value);
            namedColors.Add("beige", ToColor("#f5f5dc").Value);
            namedColors.Add("bisque", ToColor("#ffe4c4").Value);
            namedColors.Add("black", ToColor("#000000").Value);
            namedColors.Add("blanchedalmond", ToColor("#ffebcd").Value);
            namedColors.Add("blue", ToColor("#0000ff").Value);
            namedColors.Add("blueviolet", ToColor("#8a2be2").Value);
            namedColors.Add("brown", ToColor("#a52a2a").Value);
            namedColors.Add("burlywood", ToColor("#deb887").Value);
            namedColors.Add("cadetblue", ToColor("#5f9ea0").Value);
            namedColors.Add("chartreuse", ToColor("#7fff00").Value);
            namedColors.Add("chocolate", ToColor("#d2691e").Value);
            namedColors.Add("coral", ToColor("#ff7f50").Value);
            namedColors.Add("cornflowerblue", ToColor("#6495ed").Value);
            namedColors.Add("cornsilk", ToColor("#fff8dc").Value);
            namedColors.Add("crimson", ToColor("#dc143c").Value);
            // Same color as "aqua"; both spellings resolve to opaque blue-green.
            namedColors.Add("cyan", ToColor("#00ffff").Value);
            namedColors.Add("darkblue", ToColor("#00008b").Value);
            namedColors.Add("darkcyan", ToColor("#008b8b").Value);
            namedColors.Add("darkgoldenrod", ToColor("#b8860b").Value);
            namedColors.Add("darkgray", ToColor("#a9a9a9").Value);
            namedColors.Add("darkgreen", ToColor("#006400").Value);
            namedColors.Add("darkkhaki", ToColor("#bdb76b").Value);
            namedColors.Add("darkmagenta", ToColor("#8b008b").Value);
            namedColors.Add("darkolivegreen", ToColor("#556b2f").Value);
            namedColors.Add("darkorange", ToColor("#ff8c00").Value);
            namedColors.Add("darkorchid", ToColor("#9932cc").Value);
            namedColors.Add("darkred", ToColor("#8b0000").Value);
            namedColors.Add("darksalmon", ToColor("#e9967a").Value);
            namedColors.Add("darkseagreen", ToColor("#8fbc8f").Value);
            namedColors.Add("darkslateblue", ToColor("#483d8b").Value);
            namedColors.Add("darkslategray", ToColor("#2f4f4f").Value);
            namedColors.Add("darkturquoise", ToColor("#00ced1").Value);
            namedColors.Add("darkviolet", ToColor("#9400d3").Value);
            namedColors.Add("deeppink", ToColor("#ff1493").Value);
            namedColors.Add("deepskyblue", ToColor("#00bfff").Value);
            namedColors.Add("dimgray", ToColor("#696969").Value);
            namedColors.Add("dodgerblue", ToColor("#1e90ff").Value);
            namedColors.Add("firebrick", ToColor("#b22222").Value);
            namedColors.Add("floralwhite", ToColor("#fffaf0").Value);
            namedColors.Add("forestgreen", ToColor("#228b22").Value);
            // Same color as "magenta"; both names are kept as separate keys.
            namedColors.Add("fuchsia", ToColor("#ff00ff").Value);
            namedColors.Add("gainsboro", ToColor("#dcdcdc").Value);
            namedColors.Add("ghostwhite", ToColor("#f8f8ff").Value);
            namedColors.Add("gold", ToColor("#ffd700").Value);
            namedColors.Add("goldenrod", ToColor("#daa520").Value);
            // Only the "gray" spellings are keys here; "grey", "darkgrey" and similar strings fall
            // through every branch and return null.
            namedColors.Add("gray", ToColor("#808080").Value);
            namedColors.Add("green", ToColor("#008000").Value);
            namedColors.Add("greenyellow", ToColor("#adff2f").Value);
            namedColors.Add("honeydew", ToColor("#f0fff0").Value);
            namedColors.Add("hotpink", ToColor("#ff69b4").Value);
            namedColors.Add("indianred", ToColor("#cd5c5c").Value);
            namedColors.Add("indigo", ToColor("#4b0082").Value);
            namedColors.Add("ivory", ToColor("#fffff0").Value);
            namedColors.Add("khaki", ToColor("#f0e68c").Value);
            namedColors.Add("lavender", ToColor("#e6e6fa").Value);
            namedColors.Add("lavenderblush", ToColor("#fff0f5").Value);
            namedColors.Add("lawngreen", ToColor("#7cfc00").Value);
            namedColors.Add("lemonchiffon", ToColor("#fffacd").Value);
            namedColors.Add("lightblue", ToColor("#add8e6").Value);
            namedColors.Add("lightcoral", ToColor("#f08080").Value);
            namedColors.Add("lightcyan", ToColor("#e0ffff").Value);
            namedColors.Add("lightgoldenrodyellow", ToColor("#fafad2").Value);
            namedColors.Add("lightgreen", ToColor("#90ee90").Value);
            namedColors.Add("lightgray", ToColor("#d3d3d3").Value);
            namedColors.Add("lightpink", ToColor("#ffb6c1").Value);
            namedColors.Add("lightsalmon", ToColor("#ffa07a").Value);
            namedColors.Add("lightseagreen", ToColor("#20b2aa").Value);
            namedColors.Add("lightskyblue", ToColor("#87cefa").Value);
            namedColors.Add("lightslategray", ToColor("#778899").Value);
            namedColors.Add("lightsteelblue", ToColor("#b0c4de").Value);
            namedColors.Add("lightyellow", ToColor("#ffffe0").Value);
            namedColors.Add("lime", ToColor("#00ff00").Value);
            namedColors.Add("limegreen", ToColor("#32cd32").Value);
            namedColors.Add("linen", ToColor("#faf0e6").Value);
            // Duplicates the value stored for "fuchsia" under a different key.
            namedColors.Add("magenta", ToColor("#ff00ff").Value);
            namedColors.Add("maroon", ToColor("#800000").Value);
            namedColors.Add("mediumaquamarine", ToColor("#66cdaa").Value);
            namedColors.Add("mediumblue", ToColor("#0000cd").Value);
            namedColors.Add("mediumorchid", ToColor("#ba55d3").Value);
            namedColors.Add("mediumpurple", ToColor("#9370db").Value);
            namedColors.Add("mediumseagreen", ToColor("#3cb371").Value);
            namedColors.Add("mediumslateblue", ToColor("#7b68ee").Value);
            namedColors.Add("mediumspringgreen", ToColor("#00fa9a").Value);
            namedColors.Add("mediumturquoise", ToColor("#48d1cc").Value);
            namedColors.Add("mediumvioletred", ToColor("#c71585").Value);
            namedColors.Add("midnightblue", ToColor("#191970").Value);
            namedColors.Add("mintcream", ToColor("#f5fffa").Value);
            namedColors.Add("mistyrose", ToColor("#ffe4e1").Value);
            namedColors.Add("moccasin", ToColor("#ffe4b5").Value);
            namedColors.Add("navajowhite", ToColor("#ffdead").Value);
            namedColors.Add("navy", ToColor("#000080").Value);
            namedColors.Add("oldlace", ToColor("#fdf5e6").Value);
            namedColors.Add("olive", ToColor("#808000").Value);
            namedColors.Add("olivedrab", ToColor("#6b8e23").Value);
            namedColors.Add("orange", ToColor("#ffa500").Value);
            namedColors.Add("orangered", ToColor("#ff4500").Value);
            namedColors.Add("orchid", ToColor("#da70d6").Value);
            namedColors.Add("palegoldenrod", ToColor("#eee8aa").Value);
            namedColors.Add("palegreen", ToColor("#98fb98").Value);
            namedColors.Add("paleturquoise", ToColor("#afeeee").Value);
            namedColors.Add("palevioletred", ToColor("#db7093").Value);
            namedColors.Add("papayawhip", ToColor("#ffefd5").Value);
            namedColors.Add("peachpuff", ToColor("#ffdab9").Value);
            namedColors.Add("peru", ToColor("#cd853f").Value);
            namedColors.Add("pink", ToColor("#ffc0cb").Value);
            namedColors.Add("plum", ToColor("#dda0dd").Value);
            namedColors.Add("powderblue", ToColor("#b0e0e6").Value);
            namedColors.Add("purple", ToColor("#800080").Value);
            // The order of the Add calls has no effect on lookups, since the dictionary finds keys
            // by hash.
            namedColors.Add("red", ToColor("#ff0000").Value);
            namedColors.Add("rosybrown", ToColor("#bc8f8f").Value);
            namedColors.Add("royalblue", ToColor("#4169e1").Value);
            namedColors.Add("saddlebrown", ToColor("#8b4513").Value);
            namedColors.Add("salmon", ToColor("#fa8072").Value);
            namedColors.Add("sandybrown", ToColor("#f4a460").Value);
            namedColors.Add("seagreen", ToColor("#2e8b57").Value);
            namedColors.Add("seashell", ToColor("#fff5ee").Value);
            namedColors.Add("sienna", ToColor("#a0522d").Value);
            namedColors.Add("silver", ToColor("#c0c0c0").Value);
            namedColors.Add("skyblue", ToColor("#87ceeb").Value);
            namedColors.Add("slateblue", ToColor("#6a5acd").Value);
            namedColors.Add("slategray", ToColor("#708090").Value);
            namedColors.Add("snow", ToColor("#fffafa").Value);
            namedColors.Add("springgreen", ToColor("#00ff7f").Value);
            namedColors.Add("steelblue", ToColor("#4682b4").Value);
            namedColors.Add("tan", ToColor("#d2b48c").Value);
            namedColors.Add("teal", ToColor("#008080").Value);
            namedColors.Add("thistle", ToColor("#d8bfd8").Value);
            namedColors.Add("tomato", ToColor("#ff6347").Value);
            namedColors.Add("turquoise", ToColor("#40e0d0").Value);
            namedColors.Add("violet", ToColor("#ee82ee").Value);
            namedColors.Add("wheat", ToColor("#f5deb3").Value);
            // After construction, ToColor("White") returns this entry: alpha, red, green and blue
            // all 255.
            namedColors.Add("white", ToColor("#ffffff").Value);
            namedColors.Add("whitesmoke", ToColor("#f5f5f5").Value);
            namedColors.Add("yellow", ToColor("#ffff00").Value);
            // Last entry; from here on ToColor only reads the table, and any name not listed is
            // handled by the hex and decimal branches.
            namedColors.Add("yellowgreen", ToColor("#9acd32").Value);
        }
        #endregion
        
    }
}
