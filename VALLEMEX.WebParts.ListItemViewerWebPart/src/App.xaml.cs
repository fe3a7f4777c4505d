/*
 * Starts the Silverlight app: it reads the width init parameter into WebPartProperties and makes a
 * new LayoutRoot, built from all init parameters, the root visual. When no debugger is attached,
 * it turns unhandled exceptions into a JavaScript error thrown in the host page.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Browser;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.ListItemViewerWebPart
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

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Strips "px" before parsing, so "300px" gives 300.0; a missing or non-numeric width
            // throws here.
            WebPartProperties.Width = Convert.ToDouble(e.InitParams["width"].Replace("px", ""));
            this.RootVisual = new LayoutRoot(e.InitParams);
        }

        private void Application_Exit(object sender, EventArgs e)
        {
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached the exception stays unhandled so it breaks there; otherwise
            // it is marked handled and reported later through the dispatcher.
            if (!Debugger.IsAttached)
            {
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes and CRLF breaks would end the quoted JavaScript string below, so
                // they become single quotes and a literal \n.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                System.Windows.Browser.HtmlPage.Window
                    .Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
