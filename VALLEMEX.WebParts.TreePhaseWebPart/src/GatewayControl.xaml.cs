namespace VALLEMEX.WebParts.TreePhaseWebPart
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class GatewayControl : UserControl
    {
        /// <summary>
        /// Starts as an empty delegate so raising the event never hits null, even with no
        /// subscribers.
        /// </summary>
        private Action selectionControlSelected = () => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayControl"/> class.
        /// </summary>
        /// <param name="getway">The getway.</param>
        public GatewayControl(string getway)
        {
            this.InitializeComponent();
            // The name is kept only as the text block's text, with no separate field.
            this.Gateway = getway;

            // Clicking the panel and clicking the diamond image do the same thing. Other gateways
            // are not cleared here.
            this.StackPanel.MouseLeftButtonDown += (object s, MouseButtonEventArgs e) =>
            {
                // This raises the inner control's Selected event first, then this control's event.
                SelectionControl.Select();
                this.selectionControlSelected();
            };

            this.DimondImg.MouseLeftButtonDown += (object s, MouseButtonEventArgs e) =>
            {
                SelectionControl.Select();
                this.selectionControlSelected();
            };
        }

        /// <summary>
        /// Occurs when [selection control selected].
        /// </summary>
        public event Action SelectionControlSelected
        {
            add { this.selectionControlSelected += value; }
            remove { this.selectionControlSelected -= value; }
        }

        /// <summary>
        /// Gets or sets the is selected.
        /// </summary>
        /// <value>The is selected.</value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the getway.
        /// </summary>
        /// <value>The getway.</value>
        public string Gateway
        {
            get { return this.GatewayTextBlock.Text; }
            set { this.GatewayTextBlock.Text = value; }
        }

        /// <summary>
        /// Gets or sets the getway value.
        /// </summary>
        /// <value>The getway value.</value>
        public int GetwayValue
        {
            get { return this.SelectionControl.Value; }
            set { this.SelectionControl.Value = value; }
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelection()
        {
            this.SelectionControl.Clear();
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>The width.</value>
        public double Width
        {
            // This hides the inherited Width. It is the image's rendered width plus 5, for example
            // 20 gives 25, and is 5 before layout has run.
            get { return DimondImg.ActualWidth + 5.0d; }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>The height.</value>
        public double Height
        {
            // This hides the inherited Height with the dotted line's rendered height, which is 0
            // before layout.
            get { return dotedLine.ActualHeight; }
        }
    }
}
