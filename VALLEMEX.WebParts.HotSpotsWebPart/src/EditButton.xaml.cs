/*
 * Code-behind whose content and behavior come entirely from its markup.
 */
namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class EditButton : UserControl
    {
        public EditButton()
        {
            InitializeComponent();
        }
    }
}
