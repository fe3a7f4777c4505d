/*
 * Draws a horizontal progress bar whose width is proportional to a value against a target, with
 * colors and title visibility chosen from the configured fill color and height. PopulateIndicator
 * stores the raw numbers, builds the formatted texts, applies colors through UpdateBrushColors and
 * then starts the width animation in UpdateProgressIndicator. _Height is shared working state. It
 * is reloaded from WebPartProperties before each UpdateBrushColors call and lowered there
 * according to the height band. The lowered value then scales the bar width, so the calls must
 * keep this order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Browser;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Resources;
using System.Threading;
using System.Globalization;



namespace VALLEMEX.WebParts.ProgressIndicator
{
    public partial class ProgressIndicator : UserControl
    {
        /// <summary>
        /// Current width animation, kept so it can be stopped before a new one replaces it.
        /// </summary>
        private AnimateIndicator _animateIndicator;
        /// <summary>
        /// Working height: reset from ProgressIndicatorHeight, lowered by UpdateBrushColors, then
        /// used as a divisor in the bar width.
        /// </summary>
        private double _Height;
        private string _title = "Progress Indicator";
        /// <summary>
        /// Formatted texts of the value and the target, built with the configured format or the
        /// default n0.
        /// </summary>
        private string _actualCost;
        private string _totalCost;
        private string _fillColor;
        /// <summary>
        /// Unformatted value and target, kept for the width calculation.
        /// </summary>
        private double _actualValue;
        private double _totalValue;
        /// Method to set Progress indicator title
        public string Title
        {
            // Reloads height and fill color and reapplies colors and title bands before setting
            // the text. The value assigned here therefore replaces any ProgressIndicatorTitle text
            // UpdateBrushColors set. When the band hides the title, the text is set but not shown.
            set
            {

                _title = value;
                _Height = Convert.ToDouble(WebPartProperties.ProgressIndicatorHeight);
                _fillColor = WebPartProperties.FillColor;
                UpdateBrushColors(_fillColor);
                indicatorTitle.Text = value;
            }
            get { return _title; }
        }

        public ProgressIndicator()
            : base()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        /// <summary>
        /// The first argument is the actual value, the second the target.
        /// </summary>
        public void PopulateIndicator(double dvalue, double dTotal)
        {
            string value; string Total;
            // Reset on every call because UpdateBrushColors lowers it. Without the reset, each
            // repeated call would shrink it by another 5 or 3.
            _Height = Convert.ToDouble(WebPartProperties.ProgressIndicatorHeight);

            // The formats come from startup settings in which "~" was already turned into ",", so
            // a setting of "#~##0.00" arrives as "#,##0.00".
            string valueFormat = String.IsNullOrEmpty(WebPartProperties.ValueCustomNumericFormat) ? string.Empty :
                    WebPartProperties.ValueCustomNumericFormat;

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            
   
            valueFormat = String.IsNullOrEmpty(valueFormat) ?  string.Empty : valueFormat;
            if (string.IsNullOrEmpty(valueFormat))
            {
                // With no custom format, n0 rounds to whole numbers with group separators; under
                // en-US, 1234.6 becomes "1,235".
                valueFormat = "n0";
            }

            string targetFormat = WebPartProperties.TargetCustomNumericFormat;
            targetFormat = String.IsNullOrEmpty(targetFormat) ? string.Empty : targetFormat;
            if (string.IsNullOrEmpty(targetFormat))
            {
                targetFormat = "n0";
            }

            value = valueFormat;
            Total = targetFormat;
            _actualValue = dvalue;
            _totalValue = dTotal;

            // Both texts are formatted in the current culture.
            _actualCost = Convert.ToDouble(dvalue).ToString(value);
            _totalCost = Convert.ToDouble(dTotal).ToString(Total);

           // Reads FillColor directly rather than _fillColor, which only the Title setter assigns.
           UpdateBrushColors(WebPartProperties.FillColor);


            // Must follow UpdateBrushColors, which has just lowered _Height for the current band.
            UpdateProgressIndicator();
        }

        /// <summary>
        /// Height bands. At 20 or more the full title is shown. From 5 to under 20 the slider title
        /// is hidden and _Height drops by 5; the title is kept at 6.75 only if more than 4.5
        /// remains (12 gives 7 and is shown, 9 gives 4 and is hidden). Below 5 both titles are
        /// hidden and _Height drops by 3, floored at 0.
        /// </summary>
        private void UpdateBrushColors(string color)
        {
            // In this band _Height stays at the configured height, so the width scale factor is
            // the indicator height over the configured height.
            if (_Height >= 20)
            {
                if (color == "#")
                {
                    color = "#3399FF";
                }
                indicatorTitle.Text = WebPartProperties.ProgressIndicatorTitle;
            }
            else if (_Height < 20 && _Height >= 5)
            {
                // Font size cannot be > 6.75 for Height between 5 - 20
                sliderrTitle.Visibility = Visibility.Collapsed;
                _Height -= 5;
                if (_Height > 4.5)// font size threhold
                {
                    indicatorTitle.FontSize = 6.75;
                    indicatorTitle.Text = WebPartProperties.ProgressIndicatorTitle;

                }
                else
                {
                    indicatorTitle.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // Font size cannot be > 6.75 for Height < 5px
                sliderrTitle.Visibility = Visibility.Collapsed;
                indicatorTitle.Visibility = Visibility.Collapsed;
                _Height -= 3;
                if (_Height < 0)
                {
                    _Height = 0;
                }
            }

            // A bare "#" means no color was chosen and becomes the default. Each listed six-digit
            // code arrives without "#" and gets it prefixed, so "F38121" becomes "#F38121". Any
            // other value is passed on unchanged and must already be in a form the converter
            // accepts.
            if (color == "#")
            {
                color = "#3399FF";
            }
            else
                switch (color)
                {
                    case "3399FF":
                        color = "#3399FF";
                        break;
                    case "C3D7F5":
                        color = "#C3D7F5";
                        break;
                    case "3867C7":
                        color = "#3867C7";
                        break;
                    case "21ADD6":
                        color = "#21ADD6";
                        break;
                    case "B9E6F9":
                        color = "#B9E6F9";
                        break;
                    case "0D7EB7":
                        color = "#0D7EB7";
                        break;
                    case "F3B481":
                        color = "#F3B481";
                        break;
                    case "F38121":
                        color = "#F38121";
                        break;
                    case "AE560A":
                        color = "#AE560A";
                        break;
                    case "FFBE2B":
                        color = "#FFBE2B";
                        break;
                    case "FFEF9C":
                        color = "#FFEF9C";
                        break;
                    case "E29313":
                        color = "#E29313";
                        break;
                    case "F26757":
                        color = "#F26757";
                        break;
                    case "FFC4B9":
                        color = "#FFC4B9";
                        break;
                    case "F32719":
                        color = "#F32719";
                        break;
                    case "97C26A":
                        color = "#97C26A";
                        break;
                    case "D9EDC4":
                        color = "#D9EDC4";
                        break;
                    case "658C38":
                        color = "#658C38";
                        break;
                    case "5384AD":
                        color = "#5384AD";
                        break;
                    case "D8E3EC":
                        color = "#D8E3EC";
                        break;
                    case "33658A":
                        color = "#33658A";
                        break;

                    case "85B779":
                        color = "#85B779";
                        break;
                    case "F7A46E":
                        color = "#F7A46E";
                        break;
                    case "B4A76E":
                        color = "#B4A76E";
                        break;
                    case "7F88CD":
                        color = "#7F88CD";
                        break;
                    case "ED7180":
                        color = "#ED7180";
                        break;
                    case "5D9288":
                        color = "#5D9288";
                        break;
                    case "A7ADD8":
                        color = "#A7ADD8";
                        break;
                    case "FFABA2":
                        color = "#FFABA2";
                        break;
                    case "B8DCD2":
                        color = "#B8DCD2";
                        break;
                    case "9399CD":
                        color = "#9399CD";
                        break;
                    case "E7608F":
                        color = "#E7608F";
                        break;
                    case "7BCEE0":
                        color = "#7BCEE0";
                        break;
                    case "9A89C2":
                        color = "#9A89C2";
                        break;
                    case "F6B54E":
                        color = "#F6B54E";
                        break;
                    case "9D7F9A":
                        color = "#9D7F9A";
                        break;
                    case "D6B5D0":
                        color = "#D6B5D0";
                        break;
                    case "F67F7A":
                        color = "#F67F7A";
                        break;
                    case "EBCBD7":
                        color = "#EBCBD7";
                        break;
                    case "A43A58":
                        color = "#A43A58";
                        break;
                    default:
                        break;
                }
            // The color's alpha comes from the string; a six-digit code gives full opacity.
            var convertColor = (Color)ColorConverter.ConvertFromString(color);

            var startColor = Color.FromArgb((byte)(convertColor.A), (byte)(convertColor.R), (byte)(convertColor.G), (byte)(convertColor.B));
            // Each channel is scaled by its own factor and truncated by the byte cast. For #3399FF
            // (alpha 255, red 51, green 153, blue 255) this gives alpha 76, red 6, green 148 and
            // blue 158.
            var middleColor = Color.FromArgb((byte)(convertColor.A * .30), (byte)(convertColor.R * .13), (byte)(convertColor.G * .97), (byte)(convertColor.B * .62));
            // Identical to middleColor, so the last two background stops match.
            var endColor = Color.FromArgb((byte)(convertColor.A * .30), (byte)(convertColor.R * .13), (byte)(convertColor.G * .97), (byte)(convertColor.B * .62));

            // Setting My performanceIndicatorColor Linear Gradient Brush Two Colors
            performanceIndictor.myperformanceIndicatorColor.GradientStops[0].Color = startColor;

            // Both stops of the fill brush and of the border brush get the same color, so those
            // draw as a solid color; only the background brush fades from start to middle.
            performanceIndictor.myperformanceIndicatorColor.GradientStops[1].Color = startColor;

            // Setting My performanceIndicator Background Linear Gradient Brush  Colors
            performanceIndictor.myperformanceIndicatorBackgroundLinear.GradientStops[0].Color = startColor;
            // Indexes 0 to 2 require the background brush to define at least three stops; the fill
            // and border brushes need at least two.
            performanceIndictor.myperformanceIndicatorBackgroundLinear.GradientStops[1].Color = middleColor;
            performanceIndictor.myperformanceIndicatorBackgroundLinear.GradientStops[2].Color = endColor;

            // Setting My performanceIndicator Border Linear Gradient Brush Two Colors
            performanceIndictor.myperformanceIndicatorBorderColor.GradientStops[0].Color = startColor;
            performanceIndictor.myperformanceIndicatorBorderColor.GradientStops[1].Color = startColor;
        }

        private void UpdateProgressIndicator()
        {
            if (_animateIndicator != null)
            {
                _animateIndicator.StopAnimation();
            }
            double temCostAmount;
            double temTotalAmount;

            // The bar uses the unformatted values, so the display format does not affect it.
            temCostAmount = _actualValue;
            temTotalAmount = _totalValue;

            // A value above the target is clamped, so the bar stops at full width; 150 of 100
            // draws as 100 of 100.
            if (temCostAmount > temTotalAmount)
            {
                temCostAmount = temTotalAmount;
            }

            // Width = (indicator width - 5) x (indicator height / _Height) x (value / target).
            // Width 205, height 20, _Height 20, value 25 and target 100 give 200 x 1 / 4 = 50. A
            // band-lowered _Height enlarges the middle factor: a configured 12 leaves _Height 7
            // and multiplies by 20 / 7.
            double barWidth = (performanceIndictor.Width - 5) * (performanceIndictor.Height / _Height) / (temTotalAmount / temCostAmount);
            // A value of 0 makes target / 0 infinite, which already gives width 0. Value and
            // target both 0 give NaN, and a _Height of 0 gives infinity; both of those are
            // replaced by 0 here.
            if (double.IsNaN(barWidth) || double.IsInfinity(barWidth))
            {
                barWidth = 0;
            }
            // The animation object is built for the computed width and kept so the next update can
            // stop it.
            _animateIndicator = new AnimateIndicator(barWidth);
            animationDiv.BeginStoryboard(_animateIndicator.WidthAnimationStoryBoard);
        }
    }
}
