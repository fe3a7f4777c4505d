/*
 * Shows a phase name as text over a chevron image and raises ChevronImgSelected when the chevron
 * or any of its text lines is clicked with the left button. The constructor loads the XAML first,
 * then fits the name into a width 25 units narrower than the chevron. It wraps trailing words onto
 * up to two extra lines, then cuts the last line with "..." and sets a tooltip if it is still too
 * wide.
 */
namespace VALLEMEX.WebParts.TreePhaseWebPart
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public partial class PhaseControl : UserControl
    {
        private readonly double maxWidth;

        /// <summary>
        /// Starts with an empty handler, so every click lambda can raise it without a null check.
        /// </summary>
        public event Action ChevronImgSelected = () => { };

        public PhaseControl(string phase)
        {
            this.InitializeComponent();
            this.maxWidth = this.ChevronImg.Width - 25;
            TextBlock textBlock = this.GetTextBlock();
            textBlock.MouseLeftButtonDown += (s,e) => { this.ChevronImgSelected(); };
            textBlock.Text = phase;
            this.textStackPanel.Children.Add(textBlock);

            // Only text containing a space can be wrapped.
            if (textBlock.ActualWidth > this.maxWidth && textBlock.Text.Contains(" "))
            {
                var newTextBlock = this.MoveDown(textBlock);

                if (newTextBlock != null)
                {
                    textBlock = newTextBlock;

                    // A second move allows at most three lines in total.
                    if (textBlock != null && textBlock.ActualWidth > this.maxWidth && textBlock.Text.Contains(" "))
                    {
                        newTextBlock = this.MoveDown(textBlock);
                        if (newTextBlock != null) { textBlock = newTextBlock; }
                    }
                }
            }

            if (textBlock.ActualWidth > this.maxWidth)
            {
                textBlock.Text += "...";

                while (textBlock.ActualWidth > this.maxWidth)
                {
                    // Removing four characters drops the previous "..." plus one text character,
                    // so "Planning..." becomes "Plannin..." on the next pass.
                    textBlock.Text = textBlock.Text.Remove(textBlock.Text.Length - 4);
                    textBlock.Text += "...";
                }

                ToolTipService.SetToolTip(this.textStackPanel, phase);
            }

            ChevronImg.MouseLeftButtonDown += (s,e) => { this.ChevronImgSelected(); };
        }

        /// <summary>
        /// Moves words from the end of t1 to the front of a new block until t1 fits or has no space
        /// left. It returns null, without adding the new block, if t1 still does not fit.
        /// </summary>
        private TextBlock MoveDown(TextBlock t1)
        {
            TextBlock t2 = this.GetTextBlock();
            t2.MouseLeftButtonDown += (s, e) => { this.ChevronImgSelected(); };
            
            do
            {
                int lastWord = t1.Text.LastIndexOf(' ');

                // A trailing space is removed without moving any word.
                if (lastWord == t1.Text.Length - 1)
                {
                    t1.Text = t1.Text.Remove(lastWord);
                }
                else 
                {
                    t2.Text = t1.Text.Substring(lastWord + 1) + (!string.IsNullOrEmpty(t2.Text) ? " " + t2.Text : string.Empty);
                    t1.Text = t1.Text.Remove(lastWord);
                }
            } while (t1.ActualWidth > this.maxWidth && t1.Text.Contains(" "));

            if (t1.ActualWidth > this.maxWidth) { 
                return null; 
            }

            this.textStackPanel.Children.Add(t2);

            return t2;
        }

        private TextBlock GetTextBlock()
        {
            return new TextBlock
            {
                Foreground = new SolidColorBrush(Colors.White),
                FontSize = 10.0,
                Height = 13.0,
                TextAlignment = TextAlignment.Center
            };
        }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Reports the chevron's rendered width instead of the control's own width.
        /// </summary>
        public double Width
        {
            get
            {
                return this.ChevronImg.ActualWidth;
            }
        }

        public double Height
        {
            get
            {
                return this.ChevronImg.ActualHeight + 10;
            }
        }
    }
}
