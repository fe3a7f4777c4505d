/*
 * Underlines a TextBlock while the mouse is over it. On a click it opens MainPage's shared popup
 * with a DocListPopup built from the TextBlock's Tag, placed near the pointer and pulled back
 * inside the part's configured width and height.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    public class TextBlockClickBehaviour : Behavior<TextBlock>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.MouseLeftButtonDown += AssociatedObject_MouseLeftButtonDown;
            this.AssociatedObject.MouseEnter += AssociatedObject_MouseEnter;
            this.AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock textBlock = (TextBlock)sender;
            textBlock.TextDecorations = null;
        }

        private void AssociatedObject_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock textBlock = (TextBlock)sender;
            textBlock.TextDecorations = System.Windows.TextDecorations.Underline;
        }

        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock tb = (TextBlock)e.OriginalSource;
            LayoutRoot l = Application.Current.RootVisual as LayoutRoot;
            MainPage main = l._mainPage;
            // The flag is set before the popup is touched, and the close is wrapped in an empty
            // catch, so any exception from it is ignored.
            WebPartProperties.PopupJustOpened = true;
            try
            {
                main.popup.IsOpen = false;    
            }
            catch
            {
            }

            if (tb != null)
            {
                DocListPopup p = new DocListPopup(tb.Tag.ToString());
                
                main.popup.HorizontalOffset = e.GetPosition(null).X;
                main.popup.VerticalOffset = e.GetPosition(null).Y + 10;

                // A popup 583 wide that would run past WebPartProperties.Width is moved left so it
                // ends 10 px inside it: X 500 with width 800 gives 500 − (1093 − 800) = 207. The
                // offset can go negative when the part is narrower than the popup.
                double width = 583;
                if (main.popup.HorizontalOffset + width > WebPartProperties.Width)
                {
                    main.popup.HorizontalOffset = main.popup.HorizontalOffset - ((main.popup.HorizontalOffset + width + 10) - WebPartProperties.Width);
                }
                double height = 200;
                // The same rule with a height of 200 keeps the bottom edge 10 px above
                // WebPartProperties.Height.
                if (main.popup.VerticalOffset + height > WebPartProperties.Height)
                {
                    main.popup.VerticalOffset = main.popup.VerticalOffset - ((main.popup.VerticalOffset + height + 10) - WebPartProperties.Height);    
                }
                main.popup.Child = p;

                main.popup.IsOpen = true;
                // After this, a left click anywhere on MainPage closes the popup.
                main.popup.MakeAutoDismissing();
                
            }
        }
    }

}
