/*
 * Code-behind for a user control whose whole layout comes from its XAML; the constructor only
 * loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    public partial class CoordControl : UserControl
    {
        public CoordControl()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
