/*
 * Draws a vertical meter whose filled rectangle grows over one second toward a height proportional
 * to a value against a target, with percentage and value labels that follow the fill.
 * PopulateIndicator stores CostsSum and TargetValue, writes the target label, computes the final
 * height and the value per pixel, and starts Storyboard1. While the rectangle resizes,
 * MeterRect_SizeChanged derives the running percentage and value from its current height. When the
 * storyboard completes, Storyboard1_Completed writes the final texts, handles values above the
 * target and positions the value box. rectHeight, set once in the constructor, is the full scale
 * for all of these.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Globalization;
using VALLEMEX.WebParts.Common.Drawing;
using System.Linq;

namespace VALLEMEX.WebParts.ProgressIndicator
{
    public partial class ProgressIndicator : UserControl
    {
        /// <summary>
        /// Public notification object for the actual cost value, created along with the control.
        /// </summary>
        public ActualCostChanged costChangedNotify = new ActualCostChanged();

        /// <summary>
        /// Value per pixel of fill: CostsSum divided by the uncapped target height. It lets the
        /// resize handler turn a running height into a running value.
        /// </summary>
        double dActualCostByHeightPerPixel = 0;
        /// <summary>
        /// Final fill height the animation runs to, capped at rectHeight.
        /// </summary>
        double dActualHeight = 0;
        /// <summary>
        /// Set by the constructor and cleared the first time a label position is settled at 80% or
        /// less. While it is set, the value box keeps its constructor margin unless the percentage
        /// is 0%.
        /// </summary>
        bool firstIntialized = false;
        public ProgressIndicator()
        {
            InitializeComponent();

            txtTitle.Text = WebPartProperties.ProgressIndicatorTitle;

            MeterRect.SizeChanged += new SizeChangedEventHandler(MeterRect_SizeChanged);

            // The meter's full height is the configured height minus 100, so 300 gives 200. If
            // assigning the height throws, the container falls back to 0, while rectHeight below
            // still keeps the plain difference.
            try
            {
                ContainerRect.Height = WebPartProperties.ProgressIndicatorHeight - 100;
            }
            catch (Exception)
            {
                ContainerRect.Height = 0;
            }            
            rectHeight = WebPartProperties.ProgressIndicatorHeight - 100;
            // Makes the value box 10 wider than its text; this is repeated after the text changes
            // below.
            ActualCostBorder.Width = txtActualCost.ActualWidth + 10;
            // Starts the value box at half the meter height minus 25, which is 75 for a meter of
            // 200.
            ActualCostBorder.Margin = new Thickness(0, (rectHeight / 2) - 25, 0, 0);

            icc = new IndicatorColorChange();

            LinearGradientBrush lgb = new LinearGradientBrush();
            lgb.StartPoint = new Point(0.5, 0);
            lgb.EndPoint = new Point(0.5, 1);

            GradientStop g2 = new GradientStop();
            GradientStop g3 = new GradientStop();

            // The gradient runs from top to bottom. g2, at offset 1, is the bottom color and g3,
            // left at the default offset 0, is the top color, even though g2 is added first.
            g2.Offset = 1.0;

            if (!string.IsNullOrEmpty(WebPartProperties.FillColor))
            {
                // Backgroundcolor seems always to be chained together with sep. ";", even if only one color is transfered
                string[] colors = WebPartProperties.FillColor.Split(';');
                // A single entry gives both stops the same color and a flat fill. With two or more
                // entries, the first is the bottom color and the second the top; further entries
                // are ignored.
                if (colors.Count() == 1)
                {
                    var _c = colors[0].ToColor();
                    var _c3 = HslColor.FromArgb(_c.Value.A, _c.Value.R, _c.Value.G, _c.Value.B);

                    g2.Color = _c3.ToColor();
                    g3.Color = _c3.ToColor();
                }
                else
                {
                    var cc = colors[0].ToColor();
                    var _color = colors[1].ToColor();
                    var _c = HslColor.FromArgb(cc.Value.A, cc.Value.R, cc.Value.G, cc.Value.B);
                    var _c2 = HslColor.FromArgb(_color.Value.A, _color.Value.R, _color.Value.G, _color.Value.B);

                    g2.Color = _c.ToColor();
                    g3.Color = _c2.ToColor();
                }
            }
            else
            {
                // Without a configured fill, a fixed pair of colors is used.
                g2.Color = "#FF0F8B05".ToColor().Value;
                g3.Color ="#FF25FD13".ToColor().Value;
            }


            lgb.GradientStops.Add(g2);
            lgb.GradientStops.Add(g3);
            
            MeterRect.Fill = lgb;
            firstIntialized = true;
        }

        /// <summary>
        /// Runs while the fill height changes. The percentage is the new height over rectHeight,
        /// rounded by {0:0}, so 50 of 200 gives "25%".
        /// </summary>
        void MeterRect_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            txtPercentage.Text = string.Format("{0:0}", Convert.ToDouble(e.NewSize.Height / rectHeight * 100)) + "%";

            // Outside Count mode the running value is the value per pixel times the current
            // height. A custom format is applied in the invariant culture; otherwise the amount is
            // rounded to a whole number and shown as current-culture currency.
            if (WebPartProperties.AggregationMode != "Count")
            {
                if (!string.IsNullOrEmpty(WebPartProperties.ValueCustomNumericFormat))
                {
                    txtActualCost.Text = (dActualCostByHeightPerPixel * MeterRect.Height).ToString(WebPartProperties.ValueCustomNumericFormat, CultureInfo.InvariantCulture);
                }
                else
                    txtActualCost.Text = String.Format("{0:C}", Convert.ToInt64(dActualCostByHeightPerPixel * MeterRect.Height));
            }
            else
            {                
                // In Count mode the rounded running count is shown while it does not exceed
                // CostsSum; otherwise "0" is shown.
                if (CostsSum >= Convert.ToInt32(dActualCostByHeightPerPixel * e.NewSize.Height))
                    txtActualCost.Text = Convert.ToString(Convert.ToInt32(dActualCostByHeightPerPixel * MeterRect.Height));
                else
                    txtActualCost.Text = "0";
            }
            // text is not visible and leaves the outer rect
            if (Convert.ToInt32(txtPercentage.Text.Replace("%", "")) > 80)
            {
                // The top margin works out to rectHeight - 2 * height + 25, so the value box rises
                // as the bar grows.
                ActualCostBorder.Margin = new Thickness(0, Convert.ToInt32(-(e.NewSize.Height * 2)) + 25 + rectHeight, 0, 0);
            }
            else
            {
                // first load of data (if current data is identical with old data)
                if (!firstIntialized)
                {
                    // Places the box at rectHeight - 2 x height - 25, so a height of 50 in a meter
                    // of 200 gives 75.
                    ActualCostBorder.Margin = new Thickness(0, Convert.ToInt32(-(e.NewSize.Height * 2)) - 25 + rectHeight, 0, 0);
                }
                else
                {
                    if (txtPercentage.Text == "0%")
                    {                        
                        ActualCostBorder.Margin = new Thickness(0, Convert.ToInt32(-(e.NewSize.Height * 2)) - 25 + rectHeight, 0, 0);
                    }
                    // After the first settled placement the box is shown and the flag cleared, so
                    // later updates take the branch above.
                    ActualCostBorder.Visibility = Visibility.Visible;
                    firstIntialized = false;
                }                
            }
            // text is not visible and leaves the outer rect            
            if (Convert.ToInt32(txtPercentage.Text.Replace("%", "")) >= 70)
            {
                // At 70% or more the percentage text moves down to half the meter height;
                // PopulateIndicator resets it to 2 on each call.
                txtPercentage.Margin = new Thickness(0, rectHeight / 2, 0, 0);
            }                        
            ActualCostBorder.Width = txtActualCost.ActualWidth + 10;
        }

        /// <summary>
        /// Final pass after the one-second animation. The percentage comes from the planned height
        /// dActualHeight, not from the rendered size.
        /// </summary>
        private void Storyboard1_Completed(object sender, EventArgs e)
        {            
            string sValueTag = "";
            if (WebPartProperties.AggregationMode != "Count")
            {
                txtPercentage.Text = string.Format("{0:0}", Convert.ToDouble((dActualHeight / rectHeight) * 100)) + "%";
                sValueTag = "";
                if (!string.IsNullOrEmpty(WebPartProperties.ValueCustomNumericFormat))
                {
                    // The final value uses CostsSum itself rather than the per-pixel estimate. A
                    // custom format is applied in the invariant culture, otherwise current-culture
                    // currency is used, and the tooltip shows the value rounded to a whole number.
                    sValueTag = CostsSum.ToString(WebPartProperties.ValueCustomNumericFormat, CultureInfo.InvariantCulture);
                }
                else
                    sValueTag = String.Format("{0:C}", CostsSum);
                if (!string.IsNullOrEmpty(sValueTag))
                    txtActualCost.Text = sValueTag;
                else
                    txtActualCost.Text = "0";
                TooltipActualCost.Text = Convert.ToString(Convert.ToInt64(CostsSum), CultureInfo.InvariantCulture);
                ActualCostBorder.Width = txtActualCost.ActualWidth + 10;
            }
            else
            {
                txtPercentage.Text = string.Format("{0:0}", Convert.ToDouble((dActualHeight / rectHeight) * 100)) + "%";
                txtActualCost.Text = Convert.ToString(Convert.ToInt32(CostsSum));
                TooltipActualCost.Text = String.Format(txtActualCost.Text);
                // A positive count that rounds to 0, such as 0.4, is shown unrounded instead of as
                // 0.
                if (txtActualCost.Text == "0" && CostsSum > 0)
                {
                    txtActualCost.Text = Convert.ToString(CostsSum);
                }
            }
            
            // At exactly 100% the value text is cleared and its box hidden; the over-target branch
            // below can show it again.
            if (Convert.ToInt32(txtPercentage.Text.Replace("%", ""), System.Globalization.CultureInfo.InvariantCulture) == 100)
            {
                txtActualCost.Text = "";
                ActualCostBorder.Visibility = Visibility.Collapsed;
            }
            
            // Targetvalue reached?
            if (CostsSum > TargetValue)
            {
                // Above the target the fill is capped at full height, so the texts are rewritten
                // from CostsSum. Here the custom format is applied in the current culture.
                if (WebPartProperties.AggregationMode != "Count")
                {                   
                    sValueTag = "";
                    if (!string.IsNullOrEmpty(WebPartProperties.ValueCustomNumericFormat))
                    {
                         sValueTag = CostsSum.ToString(WebPartProperties.ValueCustomNumericFormat);
                    }
                    else
                        sValueTag = String.Format("{0:C}", CostsSum);
                    if (!string.IsNullOrEmpty(sValueTag))
                        txtActualCost.Text = sValueTag;
                    else
                        txtActualCost.Text = "0";
                    TooltipActualCost.Text = Convert.ToString(Convert.ToInt64(CostsSum), CultureInfo.InvariantCulture);
                }
                else
                {
                    txtActualCost.Text = Convert.ToString(Convert.ToInt32(CostsSum));
                    TooltipActualCost.Text = String.Format(txtActualCost.Text);
                }

                // The percentage is recomputed from the values rather than the capped height, so
                // 150 of 100 gives "150%".
                txtPercentage.Text = string.Format("{0:0}", Convert.ToDouble((100 / TargetValue) * CostsSum)) + "%";
                ActualCostBorder.Visibility = Visibility.Visible;
            }

            // text is not visible and leaves the outer rect
            if (Convert.ToInt32(txtPercentage.Text.Replace("%", "")) > 80)
            {
                // Builds -(rounded height x 2) through a string round trip. A rendered height of
                // 180.4 gives -360, so the top margin is rectHeight - 335.
                ActualCostBorder.Margin = new Thickness(0, Convert.ToInt32("-" + Convert.ToString(Convert.ToInt32(MeterRect.Height) * 2)) + 25 + rectHeight, 0, 0);
            }
            else
            {                
                // first load of data (if current data is identical with old data)
                if (!firstIntialized)
                {                    
                    ActualCostBorder.Margin = new Thickness(0, Convert.ToInt32("-" + Convert.ToString(Convert.ToInt32(MeterRect.Height) * 2)) - 25 + rectHeight, 0, 0);
                }
                else
                {
                    if (txtPercentage.Text == "0%")
                    {                        
                        ActualCostBorder.Margin = new Thickness(0, Convert.ToInt32("-" + Convert.ToString(Convert.ToInt32(MeterRect.Height) * 2)) - 25 + rectHeight, 0, 0);
                    }
                    ActualCostBorder.Visibility = Visibility.Visible;
                    firstIntialized = false;
                }
            }
            // text is not visible and leaves the outer rect
            if (Convert.ToInt32(txtPercentage.Text.Replace("%", "")) >= 70)
            {
                txtPercentage.Margin = new Thickness(0, rectHeight / 2, 0, 0);
            }
        }

        /// <summary>
        /// Formats given value to currency (only dollar) with short description 
        /// </summary>
        /// <param name="value">value to be formatted</param>
        /// <returns>returns string (formatted value)</returns>
        private string FormatCurrencyValue(double value)
        {
            string sReturn = "";

            // Branches on the character count of the default string, which includes any decimal
            // point and minus sign. 12345.6 has 7 characters and takes the m branch although it is
            // below a million, and strings longer than 12 characters give an empty result.
            if (value.ToString().Count() <= 6)
            {
                return String.Format("{0:C}", Convert.ToDouble(value));                
            }
            else if (value.ToString().Count() > 6 && value.ToString().Count() < 10)
            {
                // The commas in the formatted result are turned into periods.
                sReturn = value.ToString("$#,#, m");
                sReturn = sReturn.Replace(',', '.');
                return sReturn;
            }
            else if (value.ToString().Count() >= 10 && value.ToString().Count() <= 12)
            {                
                sReturn = value.ToString("$###,##,, bn");
                sReturn = sReturn.Replace(',', '.');
                return sReturn;
            }
            else return sReturn;           
        }

        /// <summary>
        /// Set by PopulateIndicator and read by both handlers.
        /// </summary>
        double CostsSum = 0;
        double TargetValue = 0;

        /// <summary>
        /// Full meter height, set once in the constructor as the configured height minus 100; every
        /// percentage and height in this class is measured against it.
        /// </summary>
        double rectHeight = 0;
        public IndicatorColorChange icc;

        public void PopulateIndicator(double costsSum, double targetValue)
        {
            CostsSum = costsSum;
            TargetValue = targetValue;

            // Resets what the handlers may have moved, so each call starts from the same layout.
            txtPercentage.Margin = new Thickness(0, 2, 0, 0);
            ActualCostBorder.Visibility = Visibility.Visible;
            string sValueTag = "";
            if (WebPartProperties.AggregationMode != "Count")
            {
                sValueTag = "";
                // The target label uses TargetCustomNumericFormat in the current culture, or
                // current-culture currency; in Count mode it shows the target rounded to a whole
                // number.
                if (!string.IsNullOrEmpty(WebPartProperties.TargetCustomNumericFormat))
                {
                    sValueTag = TargetValue.ToString(WebPartProperties.TargetCustomNumericFormat);
                }
                else
                    sValueTag = String.Format("{0:C}", TargetValue);
                if (!string.IsNullOrEmpty(sValueTag))
                    txtTotalCost.Text = sValueTag;
                else
                    txtTotalCost.Text = "0";
                // Both tooltips are rounded to Int64.
                TooltipTotalCost.Text = Convert.ToString(Convert.ToInt64(TargetValue));
            }
            else
            {
                txtTotalCost.Text = Convert.ToString(Convert.ToInt64(TargetValue));
                TooltipTotalCost.Text = String.Format(txtTotalCost.Text);
            }

            if (CostsSum != 0)
            {
                // The height is the value's share of the meter: meter 200, target 400 and value
                // 100 give 50 and 2 per pixel. It is computed before the cap, so above the target
                // the rate equals target / rectHeight: value 150, target 100 and meter 200 give an
                // uncapped 300 and 0.5 per pixel.
                dActualHeight = rectHeight / TargetValue * CostsSum;
                dActualCostByHeightPerPixel = CostsSum / this.dActualHeight;                
            }
            else
            {
                dActualHeight = 0;
                dActualCostByHeightPerPixel = 0;
            }

            // Any value above the target fills the meter exactly, including any positive value
            // against a target of 0, whose uncapped height is infinite.
            if (CostsSum > TargetValue)
            {
                dActualHeight = rectHeight;
            }

            // The previous run is stopped before its keyframes are replaced.
            Storyboard1.Stop();

            animationMeter.KeyFrames.Clear();
            animationMeter.BeginTime = TimeSpan.FromSeconds(0);

            LinearDoubleKeyFrame linearDoubleKeyFrame1 = new LinearDoubleKeyFrame();
            // A single linear keyframe at one second, so the fill moves to dActualHeight over one
            // second.
            linearDoubleKeyFrame1.KeyTime = TimeSpan.FromSeconds(1);
            linearDoubleKeyFrame1.Value = dActualHeight;

            animationMeter.KeyFrames.Add(linearDoubleKeyFrame1);

            Storyboard1.Completed += new EventHandler(Storyboard1_Completed);

            Storyboard1.Begin();
        }
    }
}
