/*
 * An HSV colour picker with three parts: a vertical hue strip, a saturation/value square and a
 * vertical opacity strip, each tracked as a pixel position in its own field. Pressing on a part
 * captures the mouse. DragSliders then clamps the pointer into that part and refreshes its marker,
 * the preview fill and the hex text, and raises SelectedColorChanging while the hue or the square
 * moves. Releasing the button writes the computed colour into the SelectedColor dependency
 * property, whose change callback raises SelectedColorChanged. Setting SelectedColor from code
 * takes the reverse path: UpdateVisuals converts the colour to HSV and recomputes the positions.
 * The nested ColorSpace class does the conversions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public partial class ColorPicker : UserControl
    {
        /// <summary>
        /// The static callback passed here is what turns stored value changes into
        /// SelectedColorChanged events.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker),
                                        new PropertyMetadata(SelectedColorPropertyChanged));

        public Color SelectedColor
        {
            get
            {
                return (Color)GetValue(SelectedColorProperty);
            }
            set
            {
                SetValue(SelectedColorProperty, value);
                // UpdateVisuals runs only through this CLR setter; the mouse-up handlers call
                // SetValue directly, so the positions the user just dragged are not recomputed
                // from the colour they produced.
                UpdateVisuals();
            }
        }

        // Event
        public event SelectedColorChangedHandler SelectedColorChanged;
        public event SelectedColorChangingHandler SelectedColorChanging;
        /// <summary>
        /// These flags hold the CaptureMouse results; DragSliders tests them in the order hue,
        /// square, opacity and acts only on the first one that is set.
        /// </summary>
        private bool _hueMonitorMouseCaptured;

        private bool _opacityMonitorMouseCaptured;
        private bool _sampleMouseCaptured;

        /// <summary>
        /// _huePos and _alphaPos are y offsets in pixels within the hue and opacity strips, and
        /// _sampleX/_sampleY are a point inside the square.
        /// </summary>
        private double _huePos;
        private double _alphaPos;
        private double _sampleX;
        private double _sampleY;
        /// <summary>
        /// Installed as the layout root's render transform in the constructor.
        /// </summary>
        private ScaleTransform m_scale;

        public ColorPicker()
        {
            InitializeComponent();
            LayoutRoot.RenderTransform = m_scale = new ScaleTransform();
            HueMonitor.MouseLeftButtonDown += rectHueMonitor_MouseLeftButtonDown;
            HueMonitor.MouseLeftButtonUp += rectHueMonitor_MouseLeftButtonUp;
            HueMonitor.MouseMove += rectHueMonitor_MouseMove;
            ColorSample.MouseLeftButtonDown += rectSampleMonitor_MouseLeftButtonDown;
            ColorSample.MouseLeftButtonUp += rectSampleMonitor_MouseLeftButtonUp;
            ColorSample.MouseMove += rectSampleMonitor_MouseMove;
            OpacityMonitor.MouseLeftButtonDown += OpacityMonitor_MouseLeftButtonDown;
            OpacityMonitor.MouseLeftButtonUp += OpacityMonitor_MouseLeftButtonUp;
            OpacityMonitor.MouseMove += OpacityMonitor_MouseMove;
            // UpdateVisuals overwrites the hue and square positions from the current
            // SelectedColor; only _alphaPos keeps its start value of 0, which GetColor treats as
            // fully opaque.
            _sampleX = ColorSample.Width;
            _sampleY = 0;
            _huePos = 0;
            _alphaPos = 0;
            UpdateVisuals();
        }

        private void OpacityMonitor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing before DragSliders matters, because DragSliders moves only a part whose
            // flag is set, so the press itself moves the marker.
            _opacityMonitorMouseCaptured = OpacityMonitor.CaptureMouse();
            DragSliders(0, e.GetPosition(sender as Rectangle).Y);
        }

        private void OpacityMonitor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OpacityMonitor.ReleaseMouseCapture();
            _opacityMonitorMouseCaptured = false;
            // Commits the final colour with SetValue, which raises SelectedColorChanged through
            // the property callback but skips UpdateVisuals.
            SetValue(SelectedColorProperty, GetColor());
        }

        private void OpacityMonitor_MouseMove(object sender, MouseEventArgs e)
        {
            // No capture check is needed here: DragSliders ignores the move unless a capture flag
            // is set.
            DragSliders(0, e.GetPosition(sender as Rectangle).Y);
        }

        private void rectHueMonitor_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            _hueMonitorMouseCaptured = HueMonitor.CaptureMouse();
            DragSliders(0, e.GetPosition(sender as Rectangle).Y);
        }

        private void rectHueMonitor_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            HueMonitor.ReleaseMouseCapture();
            _hueMonitorMouseCaptured = false;
            SetValue(SelectedColorProperty, GetColor());
        }

        private void rectHueMonitor_MouseMove(object sender, MouseEventArgs e)
        {
            DragSliders(0, e.GetPosition(sender as Rectangle).Y);
        }

        private void rectSampleMonitor_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            _sampleMouseCaptured = ColorSample.CaptureMouse();
            var pos = e.GetPosition(sender as Rectangle);
            DragSliders(pos.X, pos.Y);
        }

        private void rectSampleMonitor_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            ColorSample.ReleaseMouseCapture();
            _sampleMouseCaptured = false;
            SetValue(SelectedColorProperty, GetColor());
        }

        private void rectSampleMonitor_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves over the square without a press are ignored before DragSliders is called.
            if (!_sampleMouseCaptured) return;
            var pos = e.GetPosition(sender as Rectangle);
            DragSliders(pos.X, pos.Y);
        }

        private Color GetColor()
        {
            // The top of the square is value 1 and the right edge is saturation 1. The hue strip
            // spans 0 to 360 degrees from top to bottom, and opacity runs from 255 at the top to 0
            // at the bottom. For example, on a 100-pixel hue strip, _huePos 50 gives hue 180.
            var value = 1 - (_sampleY / ColorSample.Height);
            var saturation = _sampleX / ColorSample.Width;
            var hue = _huePos / HueMonitor.Height * 360;
            var opacity = (1 - _alphaPos / OpacityMonitor.Height) * 255;

            return ColorSpace.ConvertHsvToRgb(opacity, hue, saturation, value);
        }

        private void UpdateSatValSelection()
        {
            // Returns early if the named elements have not been created yet.
            if (ColorSample == null) return;

            // Both coordinates subtract half of the selector's Height so the marker is centred on
            // the chosen point.
            SampleSelector.SetValue(Canvas.LeftProperty, _sampleX - SampleSelector.Height / 2);
            SampleSelector.SetValue(Canvas.TopProperty, _sampleY - SampleSelector.Height / 2);

            var selectedColor = GetColor();

            SelectedColorView.Fill = new SolidColorBrush(selectedColor);

            var colorHexValue = ColorSpace.GetHexCode(selectedColor);
            HexValue.Text = colorHexValue;

            FireSelectedColorChangingEvent(selectedColor);
        }

        private void UpdateHueSelection()
        {
            if (HueMonitor == null) return;

            // The hue position is scaled to 0–255 for GetColorFromPosition, whose fully saturated
            // colour becomes the square's background.
            var pos = (_huePos / HueMonitor.Height) * 255;
            var sampleColor = ColorSpace.GetColorFromPosition(pos);
            ColorSample.Fill = new SolidColorBrush(sampleColor);

            HueSelector.SetValue(Canvas.TopProperty, _huePos - HueSelector.Height / 2);

            var selectedColor = GetColor();

            SelectedColorView.Fill = new SolidColorBrush(selectedColor);

            var colorHexValue = ColorSpace.GetHexCode(selectedColor);
            HexValue.Text = colorHexValue;

            FireSelectedColorChangingEvent(selectedColor);
        }

        private void UpdateOpacitySelection()
        {
            if (OpacityMonitor == null) return;

            // Unlike the hue and square updates, this one leaves the square's fill alone and
            // raises no SelectedColorChanging event.
            OpacitySelector.SetValue(Canvas.TopProperty, _alphaPos - OpacitySelector.Height / 2);

            var selectedColor = GetColor();

            SelectedColorView.Fill = new SolidColorBrush(selectedColor);

            var colorHexValue = ColorSpace.GetHexCode(selectedColor);
            HexValue.Text = colorHexValue;
        }

        private void UpdateVisuals()
        {
            if (HueMonitor == null) return;

            // This is the inverse of GetColor. Pure red gives hue 0, saturation 1 and value 1, so
            // _huePos is 0, _sampleX is the full width and _sampleY is 0. The opacity position is
            // left as it is.
            var hsv = ColorSpace.ConvertRgbToHsv(SelectedColor);
            _huePos = (hsv.Hue / 360) * HueMonitor.Height;
            _sampleY = -1 * (hsv.Value - 1) * ColorSample.Height;
            _sampleX = hsv.Saturation * ColorSample.Width;

            // When HueMonitor.Height is unset it is NaN, which makes _huePos NaN, so the hue
            // update is skipped.
            if (!double.IsNaN(_huePos))
                UpdateHueSelection();

            UpdateSatValSelection();
        }

        private void DragSliders(double x, double y)
        {
            // Each coordinate is clamped into 0 to Height, and into 0 to Width for x; for example,
            // dragging 20 pixels above the hue strip gives _huePos 0. The strip handlers pass x as
            // 0 because only y is read for them.
            if (_hueMonitorMouseCaptured)
            {
                if (y < 0)
                    _huePos = 0;
                else if (y > HueMonitor.Height)
                    _huePos = HueMonitor.Height;
                else
                    _huePos = y;
                UpdateHueSelection();
            }
            else if (_sampleMouseCaptured)
            {
                // update sample color
                if (x < 0)
                    _sampleX = 0;
                else if (x > ColorSample.Width)
                    _sampleX = ColorSample.Width;
                else
                    _sampleX = x;

                if (y < 0)
                    _sampleY = 0;
                else if (y > ColorSample.Height)
                    _sampleY = ColorSample.Height;
                else
                    _sampleY = y;

                UpdateSatValSelection();
            }
            else if (_opacityMonitorMouseCaptured)
            {
                if (y < 0)
                    _alphaPos = 0;
                else if (y > OpacityMonitor.Height)
                    _alphaPos = OpacityMonitor.Height;
                else
                    _alphaPos = y;

                UpdateOpacitySelection();
            }
        }

        private void FireSelectedColorChangingEvent(Color selectedColor)
        {
            // The event is raised only when there are subscribers.
            if (SelectedColorChanging != null)
            {
                var eventArgs = new SelectedColorEventArgs(selectedColor);
                SelectedColorChanging(this, eventArgs);
            }
        }

        private static void SelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs whenever the stored SelectedColor value changes and forwards the new colour to
            // SelectedColorChanged subscribers.
            var thisControlInstance = d as ColorPicker;

            if (thisControlInstance != null && thisControlInstance.SelectedColorChanged != null)
            {
                var eventArgs = new SelectedColorEventArgs((Color)e.NewValue);
                thisControlInstance.SelectedColorChanged(thisControlInstance, eventArgs);
            }
        }

        private class ColorSpace
        {
            private const byte MIN = 0;
            private const byte MAX = 255;

            public static Color GetColorFromPosition(double position)
            {
                const int max = 6;
                // Position 0–255 is stretched to 0–1530. The quotient by 255 picks one of the
                // edges of the RGB hue wheel, and the remainder ramps one channel up (basic) or
                // down (base2). For example, 100 becomes 600, which is segment 2 with remainder
                // 90, giving (0,255,90).
                position *= max;
                byte basic = (byte)(position % 255);
                byte base2 = (byte)(255 - basic);

                switch ((int)position / 255)
                {
                    case 0: return Color.FromArgb(255, 255, basic, 0);
                    case 1: return Color.FromArgb(255, base2, 255, 0);
                    case 2: return Color.FromArgb(255, 0, 255, basic);
                    case 3: return Color.FromArgb(255, 0, base2, 255);
                    case 4: return Color.FromArgb(255, basic, 0, 255);
                    case 5: return Color.FromArgb(255, 255, 0, base2);
                    // Position 255 becomes 1530, which is segment 6 with remainder 0, so red is
                    // repeated at the bottom of the strip.
                    case 6: return Color.FromArgb(255, 255, basic, 0);
                }

                // Any segment index outside 0–6 falls through to black.
                return Colors.Black;
            }

            public static string GetHexCode(Color c)
            {
                // Formats the colour as #AARRGGBB with two uppercase hex digits per channel, alpha
                // first.
                return "#" + c.A.ToString("X2") + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
            }

            public static Color ConvertHsvToRgb(double opacity, double h, double s, double v)
            {
                // h is normalised to 0–1 and then split into sectors 0–5: i is the sector, h−i the
                // fraction, and p, q and t are the low, falling and rising channels. For example,
                // hue 90 with s 1 and v 1 gives h 1.5 and i 1, so q = round(127.5) = 128 and the
                // result is (128,255,0).
                h /= 360;
                int i;
                byte p, q, t, pcntV, pcntO;

                if (s > 0)
                {
                    // Hue 360 wraps to 0 so that it lands in sector 0 rather than 6.
                    if (h >= 1)
                        h = 0;

                    h = 6 * h;
                    i = (int)Math.Floor(h);
                    p = (byte)Math.Round((255 * v) * (1 - s));
                    q = (byte)Math.Round((255 * v) * (1 - s * (h - i)));
                    t = (byte)Math.Round((255 * v) * (1 - s * (1 - (h - i))));
                    pcntV = (byte)Math.Round(255 * v);
                    // Convert.ToByte rounds opacity to the nearest whole number and throws
                    // OverflowException outside 0–255.
                    pcntO = System.Convert.ToByte(opacity);

                    switch (i)
                    {
                        case 0:
                            return Color.FromArgb(pcntO, pcntV, t, p);

                        case 1:
                            return Color.FromArgb(pcntO, q, pcntV, p);

                        case 2:
                            return Color.FromArgb(pcntO, p, pcntV, t);

                        case 3:
                            return Color.FromArgb(pcntO, p, q, pcntV);

                        case 4:
                            return Color.FromArgb(pcntO, t, p, pcntV);

                        case 5:
                            return Color.FromArgb(pcntO, pcntV, p, q);

                        default:
                            // A sector outside 0–5 yields fully transparent black.
                            return Color.FromArgb(0, 0, 0, 0);
                    }
                }

                pcntO = System.Convert.ToByte(opacity);
                // With zero saturation the result is a grey. The cast truncates, so v 0.5 gives
                // 127, whereas the saturated branch rounds.
                pcntV = (byte)(v * 255);
                return Color.FromArgb(pcntO, pcntV, pcntV, pcntV);
            }

            public static HSV ConvertRgbToHsv(Color c)
            {
                double r = (double)c.R / 255;
                double g = (double)c.G / 255;
                double b = (double)c.B / 255;

                // Value is the largest channel, and hue depends on which channel holds that
                // maximum. For example, (0,0,255) has blue as the maximum, so h = 60·0/1 + 240 =
                // 240.
                double max = Math.Max(r, Math.Max(g, b));
                double min = Math.Min(r, Math.Min(g, b));

                double h = 0;
                // Greys, including black and white, return hue 0 and saturation 0.
                if (max == min)
                {
                    return new HSV(0, 0, max);
                }
                else
                {
                    if (max == r && g >= b)
                    {
                        h = 60 * (g - b) / (max - min);
                    }
                    else if (max == r && g < b)
                    {
                        // Adding 360 keeps hues where blue exceeds green, the magenta side, in the
                        // 300–360 range instead of going negative.
                        h = 60 * (g - b) / (max - min) + 360;
                    }
                    else if (max == g)
                    {
                        h = 60 * (b - r) / (max - min) + 120;
                    }
                    else if (max == b)
                    {
                        h = 60 * (r - g) / (max - min) + 240;
                    }
                }

                // Saturation is the spread relative to the maximum; for example, max 1 and min
                // 0.25 give 0.75.
                double s = max == 0 ? 0 : 1 - (min / max);

                return new HSV(h, s, max);
            }
        }

        /// <summary>
        /// Immutable result of ConvertRgbToHsv: hue in degrees from 0 to 360, saturation and value
        /// from 0 to 1.
        /// </summary>
        private struct HSV
        {
            private readonly double m_hue;
            private readonly double m_saturation;
            private readonly double m_value;

            public HSV(double hue, double saturation, double value)
            {
                m_hue = hue;
                m_saturation = saturation;
                m_value = value;
            }

            public double Hue
            {
                get { return m_hue; }
            }

            public double Saturation
            {
                get { return m_saturation; }
            }

            public double Value
            {
                get { return m_value; }
            }
        }
    }
}
