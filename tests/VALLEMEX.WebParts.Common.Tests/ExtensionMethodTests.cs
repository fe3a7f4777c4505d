/*
 * Checks four groups of shared helpers against fixed inputs and outputs: colour parsing from
 * names, hex and byte lists; the HSL colour type and its conversions; the AdvancedEnum lookup
 * tables; and the escaping of SharePoint internal field names. Each test only feeds literals and
 * compares the results.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Media;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.Common.Drawing;
using VALLEMEX.WebParts.ExtensionMethods;
using Xunit;

public class ExtensionMethodTests
{
    [Fact]
    public void ColorFromString_reads_names_hex_and_byte_lists()
    {
        Assert.Equal("#FFFF0000", "Red".ToColor().ToString());
        Assert.Equal("#FFF0F8FF", "ALICEBLUE".ToColor().ToString());
        Assert.Equal("#FF112233", "#112233".ToColor().ToString());
        Assert.Equal("#FF112233", "112233".ToColor().ToString());
        // Eight hex digits put alpha first, and lowercase is accepted, while ToString prints
        // uppercase.
        Assert.Equal("#80FF0000", "#80ff0000".ToColor().ToString());
        // Commas and spaces both separate the bytes, and three bytes get alpha FF: 10, 20 and 30
        // become 0A, 14 and 1E.
        Assert.Equal("#FF0A141E", "10, 20 30".ToColor().ToString());
        // With four bytes the first is alpha, so 1 gives 01.
        Assert.Equal("#010A141E", "1,10,20,30".ToColor().ToString());
        // The three-digit short hex form is not read, so null comes back rather than red.
        Assert.Null("#f00".ToColor());
        Assert.Null("a/b".ToColor());
        Assert.Null(((string)null).ToColor());
        // A part above 255 does not fit a byte, so the whole string gives null.
        Assert.Null("256,0,0".ToColor());
    }

    [Fact]
    public void HslColor_converts_both_ways_and_lightens_within_bounds()
    {
        // The Color converts to HslColor implicitly, and alpha is kept as a fraction: 128/255 is
        // about 0.50196.
        HslColor red = Color.FromArgb(128, 255, 0, 0);
        Assert.Equal(0, red.Hue);
        Assert.Equal(1, red.Saturation);
        Assert.Equal(0.5, red.Luminosity);
        Assert.Equal(128 / 255.0, red.Alpha, 6);
        Assert.Equal(Color.FromArgb(128, 255, 0, 0), red.ToColor());

        var blue = HslColor.FromRgb(0, 0, 255);
        Assert.Equal(240, blue.Hue);
        Assert.Equal(Color.FromArgb(255, 0, 0, 255), blue.ToColor());
        // Lighten adds to the luminosity: 0.5 + 0.2 = 0.7. With saturation 1, q = 0.7 + 1 - 0.7 =
        // 1 and p = 2 × 0.7 - 1 = 0.4, and 0.4 × 255 = 102 for red and green.
        Assert.Equal(Color.FromArgb(255, 102, 102, 255), blue.Lighten(0.2).ToColor());
        // 0.5 + 0.9 is clamped to 1, and 0.5 - 0.9 on the next line is clamped to 0.
        Assert.Equal(1, blue.Lighten(0.9).Luminosity);
        Assert.Equal(0, blue.Darken(0.9).Luminosity);

        // With equal parts the saturation is 0 and the hue stays 0; 51/255 = 0.2.
        var grey = HslColor.FromRgb(51, 51, 51);
        Assert.Equal(0, grey.Hue);
        Assert.Equal(0, grey.Saturation);
        Assert.Equal(0.2, grey.Luminosity, 6);
    }

    /// <summary>
    /// Alias shares the value 2 with Second, so the counts below prove that a duplicate value is
    /// listed only once, under the first name.
    /// </summary>
    enum Sample
    {
        [Description("The first")]
        First = 1,
        Second = 2,
        Alias = 2
    }

    [Fact]
    public void AdvancedEnum_maps_names_values_and_descriptions()
    {
        Assert.Equal("First", AdvancedEnum<Sample>.GetName(Sample.First));
        Assert.Equal(Sample.First, AdvancedEnum<Sample>.GetValue("First"));
        Assert.Equal("The first", AdvancedEnum<Sample>.GetDescription(Sample.First));
        // Without a Description attribute, the description falls back to the name.
        Assert.Equal("Second", AdvancedEnum<Sample>.GetDescription(Sample.Second));
        Assert.Equal(new[] { "The first", "Second" }, AdvancedEnum<Sample>.GetDescriptions());
        Assert.Equal(2, AdvancedEnum<Sample>.GetNames().Count);
        Assert.Equal(new List<Sample> { Sample.First, Sample.Second }, AdvancedEnum<Sample>.GetValues());

        Sample value;
        // Name lookup is case-sensitive: "first" does not match First.
        Assert.False(AdvancedEnum<Sample>.TryGetValue("first", out value));
        string name;
        Assert.False(AdvancedEnum<Sample>.TryGetName((Sample)5, out name));
        // The Try form gives false for a value with no member, while GetName throws.
        Assert.Throws<KeyNotFoundException>(() => AdvancedEnum<Sample>.GetName((Sample)5));
        // A type argument that is not an enum fails in the static setup, so it surfaces wrapped in
        // TypeInitializationException.
        Assert.Throws<TypeInitializationException>(() => AdvancedEnum<int>.GetNames());
    }

    [Fact]
    public void StringExtensions_escape_and_unescape_sharepoint_field_names()
    {
        // Each escaped character becomes _xHHHH_ with lowercase hex, so the dot is _x002e_.
        Assert.Equal("Due_x0020_Date_x0020__x0028_est_x002e__x0029_", "Due Date (est.)".FormatStringToSharePointString());
        Assert.Equal("Due Date (est.)", "Due_x0020_Date_x0020__x0028_est_x002e__x0029_".FormatSharepointInternalFieldName());
        // The uppercase _x002A_ is left as it stands, so the decoding matches only the lowercase
        // form these escapes use.
        Assert.Equal("Cost_x002A_", "Cost_x002A_".FormatSharepointInternalFieldName());
        Assert.Equal("Under_score", "Under_score".FormatStringToSharePointString());
        // A null name gives an empty string, not null.
        Assert.Equal(string.Empty, ((string)null).FormatSharepointInternalFieldName());
        // Quotes are escaped as the ASCII characters, and come back as them.
        Assert.Equal("It_x0027_s_x0020__x0022_A_x0022_", "It's \"A\"".FormatStringToSharePointString());
        Assert.Equal("It's \"A\"", "It_x0027_s_x0020__x0022_A_x0022_".FormatSharepointInternalFieldName());
    }
}
