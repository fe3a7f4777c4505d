/*
 * A Slider that draws tick marks and percentage labels on a canvas taken from its control
 * template. OnApplyTemplate picks the bottom or right canvas by orientation. Each SizeChanged then
 * clears that canvas and rebuilds the ticks evenly across the current actual size. Each tick is
 * the TickTemplate content when one is set, otherwise a short black line. Labels show slider
 * values multiplied by 100 with a "%" sign, so values are read as fractions. The size handler uses
 * _ticksCanvas directly, so the template must supply the canvas matching the orientation before
 * the first resize.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public class TickedSlider : System.Windows.Controls.Slider
    {
        private Canvas _ticksCanvas;
        /// <summary>
        /// A plain CLR property, so it cannot be styled or bound, and it defaults to 0. It must be
        /// set to a positive value before the slider is sized, because it divides the range.
        /// </summary>
        public double TickFrequency { get; set; }
        /// <summary>
        /// Registered without metadata, so the default is null and CreateTick then draws plain
        /// lines.
        /// </summary>
        public static readonly DependencyProperty TickTemplateProperty = DependencyProperty.Register("TickTemplate", typeof(DataTemplate), typeof(TickedSlider), null);
        public DataTemplate TickTemplate
        {
            get { return GetValue(TickTemplateProperty) as DataTemplate; }
            set { SetValue(TickTemplateProperty, value); }
        }

        public TickedSlider()
            : base()
        {
            // Makes the theme style keyed on TickedSlider supply the template that contains the
            // tick canvases.
            DefaultStyleKey = typeof(TickedSlider);
            SizeChanged += new SizeChangedEventHandler(TickedSlider_SizeChanged);
        }

        void TickedSlider_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _ticksCanvas.Children.Clear();
            // Only the range is rounded, before dividing. Example: Minimum 0, Maximum 1 and
            // TickFrequency 0.25 give 4 intervals, drawn as 5 ticks.
            int numberOfTicks = (int)(Math.Round(Maximum - Minimum) / TickFrequency);
            switch (Orientation)
            {
                case System.Windows.Controls.Orientation.Horizontal:
                    CreateBottomTicks(numberOfTicks);
                    break;
                case System.Windows.Controls.Orientation.Vertical:
                    CreateRightTicks(numberOfTicks);
                    break;
            }
        }

        /// <summary>
        /// Ticks run from i = 0 to numberOfTicks inclusive, inset 5px at each end. With ActualWidth
        /// 210 and 4 intervals, x is 5, 55, 105, 155 and 205.
        /// </summary>
        void CreateBottomTicks(int numberOfTicks)
        {
            for (int i = 0; i <= numberOfTicks; i++)
            {
                double posX = 5 + i * ((ActualWidth - 10) / numberOfTicks);
                _ticksCanvas.Children.Add(CreateTick(new Point(posX, 0), new Point(posX, 5)));
                // With Minimum 0, Maximum 1 and 4 intervals, i = 2 gives 0.5, which is labelled
                // "50%".
                string labelText = string.Format("{0}%", Math.Round((Minimum + (Maximum - Minimum) / numberOfTicks * i) * 100, 0));
                _ticksCanvas.Children.Add(CreateLabel(labelText, new Point(posX, 6)));
            }
        }

        void CreateRightTicks(int numberOfTicks)
        {
            for (int i = 0; i <= numberOfTicks; i++)
            {
                // Vertical ticks start at the bottom: with ActualHeight 110 and 4 intervals, y is
                // 105, 80, 55, 30 and 5, so the minimum sits lowest.
                double posY = 5 + (ActualHeight - 10) - (double)i / (double)numberOfTicks * (ActualHeight - 10);
                _ticksCanvas.Children.Add(CreateTick(new Point(0, posY), new Point(5, posY)));
                // The i == 0 label uses Minimum directly, which is the same value the general
                // formula would give.
                if (i == 0)
                    _ticksCanvas.Children.Add(CreateLabel(string.Format("{0}%", Math.Round(Minimum * 100, 0)), new Point(6, posY)));
                else
                    _ticksCanvas.Children.Add(CreateLabel(string.Format("{0}%", Math.Round((Minimum + (Maximum - Minimum) / numberOfTicks * i) * 100, 0)), new Point(6, posY)));
            }
        }

        TextBlock CreateLabel(string text, Point point)
        {
            TextBlock tb = new TextBlock();
            tb.Text = text;
            switch (Orientation)
            {

                case System.Windows.Controls.Orientation.Horizontal:
                    tb.SetValue(Canvas.TopProperty, point.Y);
                    // Subtracting half the label width centres the text horizontally under its
                    // tick.
                    tb.SetValue(Canvas.LeftProperty, point.X - tb.ActualWidth / 2);
                    break;
                case System.Windows.Controls.Orientation.Vertical:
                    tb.SetValue(Canvas.TopProperty, point.Y - tb.ActualHeight / 2);
                    tb.SetValue(Canvas.LeftProperty, point.X);
                    break;
            }
            return tb;
        }

        /// <summary>
        /// Positions the tick's start point on the canvas; without a template, the default is a
        /// black 1px line from start to end.
        /// </summary>
        FrameworkElement CreateTick(Point start, Point end)
        {
            if (TickTemplate == null)
            {
                Line l = new Line();
                l.Stroke = new SolidColorBrush(Colors.Black);
                l.StrokeThickness = 1.0;
                l.X1 = start.X;
                l.Y1 = start.Y;
                l.X2 = end.X;
                l.Y2 = end.Y;
                return l;
            }
            else
            {
                ContentPresenter cp = new ContentPresenter();
                // The string only gives the DataTemplate some content to present; the template
                // itself decides what the tick looks like.
                cp.Content = "a";
                cp.ContentTemplate = TickTemplate;
                cp.SetValue(Canvas.TopProperty, start.Y);
                // Only the start point places a templated tick, centred horizontally on it; the
                // end point is not used.
                cp.SetValue(Canvas.LeftProperty, start.X - cp.ActualWidth / 2);
                return cp;
            }
        }

        /// <summary>
        /// The canvas is looked up once, for the orientation current at template time. A missing
        /// part leaves _ticksCanvas null, because the lookup uses "as".
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            switch (Orientation)
            {

                case System.Windows.Controls.Orientation.Horizontal:
                    _ticksCanvas = GetTemplateChild("BottomTicksCanvas") as Canvas;
                    break;
                case System.Windows.Controls.Orientation.Vertical:
                    _ticksCanvas = GetTemplateChild("RightTicksCanvas") as Canvas;
                    break;
            }
        }
    }
}
