/*
 * Code-behind for a user control whose content comes entirely from its XAML; the constructor only
 * loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    public partial class ImageContainer : UserControl
    {
        public ImageContainer()
        {            
            InitializeComponent();                        
        }
    }
}
