/*
 * Converts between display text and SharePoint internal field names, in which 30 characters (space
 * and punctuation) are written as escapes such as _x0020_. Both methods apply a fixed list of
 * StringBuilder.Replace calls to the whole string, and each call replaces every occurrence.
 * Letters, digits, underscore and any other character pass through unchanged.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.ExtensionMethods
{
    public static class StringExtensions
    {
        /// <summary>
        /// Decodes escapes back to characters, so "Sales_x0020_Q1_x0028_EU_x0029_" becomes "Sales
        /// Q1(EU)". Matching is case-sensitive, so only the lowercase hex forms listed here are
        /// decoded, and "_x002A_" stays as it is.
        /// </summary>
        public static string FormatSharepointInternalFieldName(this String internalFieldName)
        {
            
            var replace = new StringBuilder(internalFieldName);
            // One pass is enough: no decoded character is '_', 'x' or a hex digit, so no
            // replacement can form a new escape for a later line to consume.
            replace.Replace("_x0020_", " ");
            replace.Replace("_x0021_", "!");
            replace.Replace("_x0022_", "\"");
            replace.Replace("_x0023_", "#");
            replace.Replace("_x0024_", "$");
            replace.Replace("_x0025_", "%");
            replace.Replace("_x0026_", "&");
            replace.Replace("_x0027_", "'");
            replace.Replace("_x0028_", "(");
            replace.Replace("_x0029_", ")");
            replace.Replace("_x002a_", "*");
            replace.Replace("_x002b_", "+");
            replace.Replace("_x002c_", ",");
            replace.Replace("_x002d_", "-");
            replace.Replace("_x002e_", ".");
            replace.Replace("_x002f_", "/");
            replace.Replace("_x003a_", ":");
            replace.Replace("_x003b_", ";");
            replace.Replace("_x003c_", "<");
            replace.Replace("_x003d_", "=");
            replace.Replace("_x003e_", ">");
            replace.Replace("_x003f_", "?");
            replace.Replace("_x0040_", "@");
            replace.Replace("_x005c_", "\\");
            replace.Replace("_x005e_", "^");
            replace.Replace("_x0060_", "`");
            replace.Replace("_x007c_", "|");
            replace.Replace("_x007b_", "{");
            replace.Replace("_x007d_", "}");
            replace.Replace("_x007e_", "~");

            return replace.ToString();
        }

        /// <summary>
        /// Encodes the same 30 characters as lowercase hex escapes.
        /// FormatSharepointInternalFieldName restores the input, unless the input already held
        /// escape-shaped text.
        /// </summary>
        public static string FormatStringToSharePointString(this String normalString)
        {
            var replace = new StringBuilder(normalString);
            // The order is safe because escapes contain only '_', 'x' and hex digits, none of
            // which a later line replaces. For example, "A/B & C" becomes "A/B_x0020_&_x0020_C"
            // after this line and "A_x002f_B_x0020__x0026__x0020_C" at the end.
            replace.Replace(" ", "_x0020_");
            replace.Replace("!", "_x0021_");
            replace.Replace("\"", "_x0022_");
            replace.Replace("#", "_x0023_");
            replace.Replace("$", "_x0024_");
            replace.Replace("%", "_x0025_");
            replace.Replace("&", "_x0026_");
            replace.Replace("'", "_x0027_");
            replace.Replace("(", "_x0028_");
            replace.Replace(")", "_x0029_");
            replace.Replace("*", "_x002a_");
            replace.Replace("+", "_x002b_");
            replace.Replace(",", "_x002c_");
            replace.Replace("-", "_x002d_");
            replace.Replace(".", "_x002e_");
            replace.Replace("/", "_x002f_");
            replace.Replace(":", "_x003a_");
            replace.Replace(";", "_x003b_");
            replace.Replace("<", "_x003c_");
            replace.Replace("=", "_x003d_");
            replace.Replace(">", "_x003e_");
            replace.Replace("?", "_x003f_");
            replace.Replace("@", "_x0040_");
            replace.Replace("\\", "_x005c_");
            replace.Replace("^", "_x005e_");
            replace.Replace("`", "_x0060_");
            replace.Replace("|", "_x007c_");
            replace.Replace("{", "_x007b_");
            replace.Replace("}", "_x007d_");
            replace.Replace("~", "_x007e_");

            return replace.ToString();
        }
    }
}
