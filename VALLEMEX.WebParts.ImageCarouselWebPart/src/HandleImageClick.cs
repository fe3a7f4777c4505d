/*
 * Tells single clicks from double clicks on a control. A first click sets the Clicked flag and
 * starts a background thread that sleeps Timeout milliseconds. A second click before that thread
 * wakes clears the flag and raises DoubleClick at once on the caller's thread. If the thread wakes
 * and finds the flag still set, it clears it and raises Click through the Control's Dispatcher, so
 * Click handlers run on the UI thread. The lock on the instance guards the flag, which both the UI
 * thread and each reset thread change.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;


namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    public class HandleImageClick
    {
        public event MouseButtonEventHandler Click;
        public event MouseButtonEventHandler DoubleClick;

        private bool Clicked
        { get; set; }

        public Control Control
        { get; set; }

        public int Timeout
        { get; set; }

        public HandleImageClick(Control control, int timeout)
        {
            Clicked = false;
            Control = control;
            Timeout = timeout;
        }

        public void HandleClick(object sender, MouseButtonEventArgs e)
        {
            lock (this)
            {
                if (Clicked)
                {
                    Clicked = false;
                    OnDoubleClick(sender, e);
                }
                else
                {
                    Clicked = true;
                    ParameterizedThreadStart p = new ParameterizedThreadStart(ResetThread);
                    Thread t = new Thread(p);
                    t.Start(e);
                }
            }
        }

        private void ResetThread(object state)
        {
            Thread.Sleep(Timeout);

            lock (this)
            {
                if (Clicked)
                {
                    Clicked = false;
                    // Click receives this handler object as sender, not the original sender,
                    // together with the event args captured from the first click.
                    OnClick(this, (MouseButtonEventArgs)state);
                }
            }
        }

        private void OnClick(object sender, MouseButtonEventArgs e)
        {
            if (Click != null)
                Control.Dispatcher.BeginInvoke(Click, sender, e);

        }
        private void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DoubleClick != null)
                DoubleClick(sender, e);
        }
    }
}
