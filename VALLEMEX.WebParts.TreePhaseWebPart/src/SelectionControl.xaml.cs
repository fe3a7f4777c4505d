namespace VALLEMEX.WebParts.TreePhaseWebPart
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class SelectionControl : UserControl
    {
        private Action selected = () => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionControl"/> class.
        /// </summary>
        public SelectionControl()
        {
            this.InitializeComponent();
            this.Border.MouseLeftButtonDown += (object s, MouseButtonEventArgs e) => this.Select();
            // The text block must already hold an integer here, because sizing reads Value.
            this.SetBorderSize();
        }

        /// <summary>
        /// Occurs when [selected].
        /// </summary>
        public event Action Selected
        {
            add { this.selected += value; }
            remove { this.selected -= value; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public int Value
        {
            // The value lives only as displayed text, so text that isn't an integer throws here.
            get { return int.Parse(this.ValueTextBlock.Text); }
            set
            {
                this.ValueTextBlock.Text = value.ToString();
                this.SetBorderSize();
            }
        }

        /// <summary>
        /// Gets or sets the size of the text.
        /// </summary>
        /// <value>The size of the text.</value>
        public double TextSize
        {
            get { return this.ValueTextBlock.FontSize; }
            set { this.ValueTextBlock.FontSize = value; }
        }

        /// <summary>
        /// Selects this instance.
        /// </summary>
        public void Select()
        {
            // The selected look is a 1-unit border and bold text. Clear undoes both.
            this.Border.BorderThickness = new Thickness(1.0d);
            this.ValueTextBlock.FontWeight = FontWeights.Bold;
            // This is raised on every call, including repeated selects and calls from parent
            // controls.
            this.selected();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            this.ValueTextBlock.FontWeight = FontWeights.Normal;
            this.Border.BorderThickness = new Thickness(0);
        }

        /// <summary>
        /// Sets the size of the border.
        /// </summary>
        private void SetBorderSize()
        {
            var max = Math.Max(this.ValueTextBlock.ActualWidth, this.ValueTextBlock.ActualHeight);
            var width = max;
            // Each digit after the first adds 2*j to the width. For example, 5 adds 0, 42 adds 2,
            // 123 adds 2+4=6 and 1234 adds 12. Negative values add nothing.
            for (int i = Value / 10, j = 1; i >= 1; i /= 10, j++)
                width += 2 * j;
            this.Border.Width = width;
            this.Border.Height = this.ValueTextBlock.ActualHeight + 5.0d;
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>The width.</value>
        public double Width
        {
            // This hides the inherited Width and gives only the text's rendered width, not the
            // border's.
            get { return this.ValueTextBlock.ActualWidth; }
        }
    }
}
