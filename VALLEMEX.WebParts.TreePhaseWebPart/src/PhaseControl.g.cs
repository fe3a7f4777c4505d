#pragma warning disable 1591

namespace VALLEMEX.WebParts.TreePhaseWebPart {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Animation;
    
    
    public partial class PhaseControl : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid Grid;
        
        internal System.Windows.Controls.Image ChevronImg;
        
        internal System.Windows.Controls.StackPanel textStackPanel;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/VALLEMEX.WebParts.TreePhaseWebPart;component/PhaseControl.xaml", System.UriKind.Relative));
            this.Grid = ((System.Windows.Controls.Grid)(this.FindName("Grid")));
            this.ChevronImg = ((System.Windows.Controls.Image)(this.FindName("ChevronImg")));
            this.textStackPanel = ((System.Windows.Controls.StackPanel)(this.FindName("textStackPanel")));
        }
    }
}

#pragma warning restore 1591
