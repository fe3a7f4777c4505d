namespace VALLEMEX.WebParts.TreePhaseWebPart
{
    using System;
    using System.Windows.Controls;

    public partial class ProjectControl : UserControl
    {
        /// <summary>
        /// Starts as an empty delegate so raising the event never hits null, even with no
        /// subscribers or after all have been removed.
        /// </summary>
        private Action selected = () => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectControl"/> class.
        /// </summary>
        public ProjectControl()
        {
            this.InitializeComponent();
            // The lambda reads the field at call time, so handlers added later are still reached.
            this.SelectionControl.Selected += () => this.selected();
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
            get { return this.SelectionControl.Value; }
            set { this.SelectionControl.Value = value; }
        }

        /// <summary>
        /// Gets or sets the is selected.
        /// </summary>
        /// <value>The is selected.</value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelection()
        {
            this.SelectionControl.Clear();
        }
    }
}
