using System;
using System.Windows.Media;

namespace VALLEMEX.WebParts.Common.Drawing
{
    /// <summary>
    /// A class that represents a colors in the HSL color space.
    /// </summary>
    public struct HslColor
    {
        /// <summary>
        /// Represents the alpha value on a percentage scale from 0 to 1.
        /// </summary>
        public double Alpha;
        
        /// <summary>
        /// The actual Hue in degrees on a scale from 0 to 360.
        /// Red = 0?
        /// Green = 120?
        /// Blue = 240?
        /// </summary>
        public double Hue;

        /// <summary>
        /// Saturation (in respect to luminance) on a percentage scale from 0 to 1.
        /// </summary>
        public double Saturation;

        /// <summary>
        /// Luminosity (in respect to hue) on a percentage scale from 0 to 1.
        /// </summary>
        public double Luminosity;

        /// <summary>
        /// Maps a 0..255 channel onto 0..1, so 255 gives 1.0 and 51 gives 0.2.
        /// </summary>
        private static double ByteToPercent(byte value)
        {
            double convertedValue = value;
            convertedValue = convertedValue / 255.0;
            return convertedValue;
        }

        /// <summary>
        /// Scales 0..1 back to 0..255 and adds 0.5 so the truncating cast rounds to nearest: 0.5
        /// gives 127.5 + 0.5 = 128. Out-of-range percents are clamped instead of wrapping.
        /// </summary>
        private static byte PercentToByte(double percent)
        {
            percent = percent * 255.0;
            percent += 0.5;
            if(percent > 255.0)
            {
                percent = 255.0;
            }
            if(percent < 0.0)
            {
                percent = 0.0;
            }
            return (byte) percent;
        }

        /// <summary>
        /// Alpha is carried over, so a Color can be passed wherever an HslColor is expected without
        /// losing transparency.
        /// </summary>
        public static implicit operator HslColor(System.Windows.Media.Color color)
        {
            return HslColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Gets a new instance of the HslColor class.
        /// </summary>
        /// <param name="alpha">Alpha value</param>
        /// <param name="red">Red value</param>
        /// <param name="green">Green value</param>
        /// <param name="blue">Blue value</param>
        /// <returns>A new instance of the HslColor class</returns>
        public static HslColor FromArgb(byte alpha, byte red, byte green, byte blue)
        {
            HslColor newColor = FromRgb(red, green, blue);
            newColor.Alpha = ByteToPercent(alpha);
            return newColor;
        }

        /// <summary>
        /// Gets a new instance of the HslColor class.
        /// </summary>
        /// <param name="red">Red value</param>
        /// <param name="green">Green value</param>
        /// <param name="blue">Blue value</param>
        /// <returns>A new instance of the HslColor class</returns>
        public static HslColor FromRgb(byte red, byte green, byte blue)
        {
            HslColor newColor = new HslColor();
            // Defaults to fully opaque; FromArgb overwrites it afterwards.
            newColor.Alpha = 1;
            double r = ByteToPercent(red);
            double g = ByteToPercent(green);
            double b = ByteToPercent(blue);
            double max = Math.Max(b, Math.Max(r, g));
            double min = Math.Min(b, Math.Min(r, g));

            // Greys have no defined hue and get 0. This branch also keeps the divisions by (max -
            // min) below from dividing by zero.
            if (max == min)
            {
                newColor.Hue = 0;
            }
            // Red is max, Green is greater than Blue
            else if (max == r && g >= b)
            {
                newColor.Hue = 60 * (g - b) / (max - min);
            }
            // Red is max, Blue is greater than Green
            else if (max == r && g < b)
            {
                // Adding 360 keeps the hue within 0..360 when blue exceeds green: r=1, g=0, b=0.5
                // gives -30 + 360 = 330.
                newColor.Hue = 60 * (g - b) / (max - min) + 360;
            }
            // Green is max
            else if (max == g)
            {
                // Pure green (0, 1, 0) gives 0 + 120 = 120.
                newColor.Hue = 60 * (b - r) / (max - min) + 120;
            }
            // Blue is max
            else if (max == b)
            {
                newColor.Hue = 60 * (r - g) / (max - min) + 240;
            }

            // Luminosity is the average of the max and min rgb color intensities.
            newColor.Luminosity = 0.5 * (max + min);

            // Saturation
            if (max == min)
            {
                // Black and white are both greys, so this branch also keeps the two divisions
                // below from hitting zero when luminosity is 0 or 1.
                newColor.Saturation = 0;
            }
            else if (newColor.Luminosity <= 0.5)
            {
                // For (255, 128, 0): max 1, min 0, luminosity 0.5, saturation 1 / 1 = 1.
                newColor.Saturation = (max - min) / (2 * newColor.Luminosity);
            }
            // if L > 0.5
            else if (newColor.Luminosity > 0.5)
            {
                newColor.Saturation = (max - min) / (2 - (2 * newColor.Luminosity));
            }

            return newColor;
        }

        /// <summary>
        /// Gets a lighter color to the amount given by the percent.
        /// </summary>
        /// <param name="percent">Percentage value on a scale from 0 to 1</param>
        /// <returns>A lighter color to the amount given by the percent</returns>
        public HslColor Lighten(double percent)
        {
            HslColor lighterColor = new HslColor();
            lighterColor.Alpha = this.Alpha;
            lighterColor.Hue = this.Hue;
            lighterColor.Saturation = this.Saturation;
            // The percent is added, not multiplied: 0.4 lightened by 0.2 gives 0.6. The result is
            // clamped to 0..1, and hue, saturation and alpha are unchanged.
            lighterColor.Luminosity = Math.Min(Math.Max(this.Luminosity + percent, 0), 1);

            return lighterColor;
        }

        /// <summary>
        /// Gets a darker color to the amount given by the percent.
        /// </summary>
        /// <param name="percent">Percentage value on a scale from 0 to 1</param>
        /// <returns>A darker color to the amount given by the percent</returns>
        public HslColor Darken(double percent)
        {
            // Shares the clamp in Lighten, so darkening past black stays at 0.
            return Lighten(-percent);
        }

        /// <summary>
        /// Returns a new instance of the Color class.
        /// </summary>
        /// <returns>A new instance of the Color class.</returns>
        public System.Windows.Media.Color ToColor()
        {
            // temp2 and temp1 are the upper and lower channel bounds. For luminosity 0.5 and
            // saturation 1 they are 1 and 0, and hue 0 then yields red 1, green 0, blue 0, that is
            // (255, 0, 0).
            double temp2 = 0;
            if (this.Luminosity < 0.5)
            {
                temp2 = this.Luminosity * (1 + this.Saturation);
            }
            else
            {
                temp2 = this.Luminosity + this.Saturation - this.Luminosity * this.Saturation;
            }

            double temp1 = 2 * this.Luminosity - temp2;

            // Hue is scaled to 0..1. Red is read a third ahead of green and blue a third behind.
            double hue = this.Hue / 360;
            double red = GetComponent(this.Norm(hue + (1.0 / 3.0)), temp1, temp2);
            double green = GetComponent(this.Norm(hue), temp1, temp2);
            double blue = GetComponent(this.Norm(hue - (1.0 / 3.0)), temp1, temp2);

            return System.Windows.Media.Color.FromArgb(PercentToByte(this.Alpha), PercentToByte(red), PercentToByte(green), PercentToByte(blue));
        }

        /// <summary>
        /// Wraps by one unit only, which covers the offsets of -1/3..4/3 that arise while Hue lies
        /// within 0..360.
        /// </summary>
        private double Norm(double d)
        {
            if (d < 0)
                d++;
            if (d > 1)
                d--;
            return d;
        }

        /// <summary>
        /// Piecewise linear: rises from p to q over the first sixth, holds q until one half, falls
        /// back to p by two thirds, then stays at p.
        /// </summary>
        private double GetComponent(double tc, double p, double q)
        {
            if (tc < 1.0 / 6.0)
            {
                return p + ((q - p) * 6 * tc);
            }
            else if (tc < 0.5)
            {
                return q;
            }
            else if (tc < 2.0 / 3.0)
            {
                return p + ((q - p) * 6 * ((2.0 / 3.0) - tc));
            }
            else
                return p;
        }
    }
}
