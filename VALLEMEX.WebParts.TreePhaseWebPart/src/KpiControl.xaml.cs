namespace VALLEMEX.WebParts.TreePhaseWebPart
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class KpiControl : UserControl
    {
        /// <summary>
        /// The order must match the panel indexes 0 to 2 used by Select.
        /// </summary>
        private readonly ReadOnlyCollection<SelectionControl> selectionControls;
        private readonly string kpi1;
        private readonly string kpi2;
        private readonly string kpi3;

        /// <summary>
        /// Starts as an empty delegate so raising the event never hits null, even with no
        /// subscribers.
        /// </summary>
        private Action<string> selected = (string c) => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="KpiControl"/> class.
        /// </summary>
        /// <param name="kpi1">The kpi1.</param>
        /// <param name="kpi2">The kpi2.</param>
        /// <param name="kpi3">The kpi3.</param>
        public KpiControl(string kpi1, string kpi2, string kpi3)
        {
            this.InitializeComponent();
            this.selectionControls = new ReadOnlyCollection<SelectionControl>(new[] { this.SelectionControl1, this.SelectionControl2, this.SelectionControl3 });

            this.kpi1 = kpi1;
            this.kpi2 = kpi2;
            this.kpi3 = kpi3;

            // Panels 1, 2 and 3 map to indexes 0, 1 and 2, and to kpi1, kpi2 and kpi3 in that
            // order.
            this.StackPanel1.MouseLeftButtonDown += (object s, MouseButtonEventArgs e) => this.Select(0);
            this.StackPanel2.MouseLeftButtonDown += (object s, MouseButtonEventArgs e) => this.Select(1);
            this.StackPanel3.MouseLeftButtonDown += (object s, MouseButtonEventArgs e) => this.Select(2);
        }

        /// <summary>
        /// Occurs when [selected].
        /// </summary>
        public event Action<string> Selected
        {
            add { this.selected += value; }
            remove { this.selected -= value; }
        }

        /// <summary>
        /// Gets or sets the is selected.
        /// </summary>
        /// <value>The is selected.</value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the value1.
        /// </summary>
        /// <value>The value1.</value>
        public int Value1
        {
            get { return this.SelectionControl1.Value; }
            set { this.SelectionControl1.Value = value; }
        }

        /// <summary>
        /// Gets or sets the value2.
        /// </summary>
        /// <value>The value2.</value>
        public int Value2
        {
            get { return this.SelectionControl2.Value; }
            set { this.SelectionControl2.Value = value; }
        }

        /// <summary>
        /// Gets or sets the value3.
        /// </summary>
        /// <value>The value3.</value>
        public int Value3
        {
            get { return this.SelectionControl3.Value; }
            set { this.SelectionControl3.Value = value; }
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelection()
        {
            this.SelectionControl1.Clear();
            this.SelectionControl2.Clear();
            this.SelectionControl3.Clear();
        }

        /// <summary>
        /// Selects the specified i.
        /// </summary>
        /// <param name="i">The i.</param>
        private void Select(int i)
        {
            // Clearing all three first leaves only the clicked count shown as selected.
            this.ClearSelection();
            // This also raises the inner control's own Selected event before this control reports
            // the KPI.
            this.selectionControls[i].Select();
            // Only 0, 1 and 2 get past the indexer above, because a larger index throws there. So
            // the final branch always means kpi3.
            if (i == 0)
            {
                this.selected(kpi1);
            }
            else if (i == 1)
            {
                this.selected(kpi2);
            }
            else
            {
                this.selected(kpi3);
            }
        }
    }
}
