/*
 * Hooks the Silverlight application's startup, exit and unhandled-exception events, then builds
 * the root visual from the host page's init parameters. When no debugger is attached, unhandled
 * exceptions are marked handled and reported to the hosting page as a JavaScript error.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.MediaPlayer
{
    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new LayoutRoot(e.InitParams);
        }

        void Application_Exit(object sender, EventArgs e)
        {

        }

        void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (!Debugger.IsAttached)
            {
                e.Handled = true;
                // Queued on the dispatcher rather than run inline, and ReportErrorToDOM swallows
                // any failure of its own.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal \n so the message
                // can sit inside the double-quoted JavaScript string literal passed to Eval.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight " +
                    "Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
