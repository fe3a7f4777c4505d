using System;
using System.Windows;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.ActivityViewerWebPart
{
    public partial class App : Application
    {
        public App()
        {
            Startup += Application_Startup;
            Exit += Application_Exit;
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
        }

        /// <summary>
        /// WebPartProperties must be filled before LayoutRoot is created, because ActivityControl
        /// reads it. A missing init parameter throws KeyNotFoundException.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Handling web part static propery
            WebPartProperties.Width = Convert.ToDouble(e.InitParams["width"].Replace("px", ""));
            WebPartProperties.WebURL = e.InitParams["webUrl"];
            WebPartProperties.WebPartWebURL = e.InitParams["webPartWebUrl"];
            WebPartProperties.RelativePath = e.InitParams["relativePath"];

            WebPartProperties.ListName = e.InitParams["list"];

            RootVisual = new LayoutRoot(e.InitParams);
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                // For production applications this error handling should be replaced with something that will 
                // report the error to the website and stop the application.
                e.Handled = true;
                // The error is reported later on the dispatcher, after this handler has returned.
                Deployment.Current.Dispatcher.BeginInvoke(delegate
                {
                    ReportErrorToDOM(e);
                });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // This escaping makes the text fit inside a double-quoted JavaScript string.
                // Backslashes are doubled first so the escapes added afterwards are not doubled
                // again. Double quotes become single quotes, and line breaks, U+2028 and U+2029
                // become escape sequences.
                errorMsg = errorMsg.Replace("\\", @"\\").Replace('"', '\'').Replace("\r\n", @"\n")
                    .Replace("\n", @"\n").Replace("\r", @"\n").Replace("\u2028", @"\u2028").Replace("\u2029", @"\u2029");

                // Any failure while reporting is swallowed so that reporting never raises a second
                // error.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
