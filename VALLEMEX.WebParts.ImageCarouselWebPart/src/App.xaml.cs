/*
 * Sets up the Silverlight application. At startup it copies the host's initialization parameters
 * into the static WebPartProperties settings, then makes a new LayoutRoot, given the same
 * parameters, the root visual. Sizes arrive as strings such as "800px" and are parsed to numbers.
 * Image size, drill-down and the initial image height are fixed here rather than read. Outside a
 * debugger, each unhandled exception is reported to the browser by throwing a JavaScript error on
 * the page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Browser;
using VALLEMEX.WebParts;
using System.Diagnostics;

namespace VALLEMEX.WebParts.ImageCarouselWebPart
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
            // Every key below is read with the dictionary indexer, so each must be present. An
            // empty value is tolerated only for imageOffset and the two border keys. When
            // InitParams is null, all settings keep their defaults and LayoutRoot still receives
            // the null dictionary.
            if (e.InitParams != null)
            {
                WebPartProperties.Width = Convert.ToDouble(e.InitParams["width"].Replace("px", ""));
                WebPartProperties.Height = Convert.ToDouble(e.InitParams["height"].Replace("px", ""));
                WebPartProperties.ImageColumnName = e.InitParams["imageColumnName"];
                WebPartProperties.ImageColumnTitle = e.InitParams["imageColumnTitle"];
                WebPartProperties.SiteUrl = e.InitParams["webUrl"];
                WebPartProperties.ListName = e.InitParams["list"];
                WebPartProperties.ImageParentField = e.InitParams["idField"];
                WebPartProperties.ImageHeight = 50;
                WebPartProperties.ImageWidth = 50;
                if (!string.IsNullOrEmpty(e.InitParams["imageOffset"]))
                {
                    // Skipped when the parameter is empty, so ImageOffset keeps its default of 60.
                    WebPartProperties.ImageOffset = Convert.ToInt32(e.InitParams["imageOffset"]);

                }
                WebPartProperties.ListType = e.InitParams["listType"];
                    WebPartProperties.ImageDrillDown = false;
                
                WebPartProperties.ImagePositionHeight = 125;
                // The horizontal start is half the web part width plus the image width; for
                // example, width 1000 with the fixed 50 gives 550.
                WebPartProperties.ImagePositionWidth = WebPartProperties.Width / 2 + WebPartProperties.ImageWidth;       
                //  Get thickness and color strings from initialization parameters.
                string borderThickness = "0";
                string borderColor = "Black";
                // Set defaults for thickness and color. 
                if (!string.IsNullOrEmpty(e.InitParams["WebPartBorderThickness"]))
                    borderThickness = (string.IsNullOrEmpty(e.InitParams["WebPartBorderThickness"])) ? "0" : e.InitParams["WebPartBorderThickness"]; 
                else
                {
                    // With no thickness parameter the border falls back to 1 and LightGray, but a
                    // non-empty color parameter below still overrides the color. For example, no
                    // thickness and "Red" give "1" and "Red", while thickness "2" with no color
                    // gives "2" and "Black".
                    borderThickness = "1";
                    borderColor = "LightGray";
                }
                if (!string.IsNullOrEmpty(e.InitParams["WebPartBorderColor"]))
                    borderColor = (string.IsNullOrEmpty(e.InitParams["WebPartBorderColor"])) ? "Black" : e.InitParams["WebPartBorderColor"];
                // Store border parameters in the WebPartProperties static class. 
                WebPartProperties.WebPartBorderThickness = borderThickness;
                WebPartProperties.WebPartBorderColor = borderColor;
                
            }
            this.RootVisual = new LayoutRoot(e.InitParams);
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception
            // to the browser DOM.
            if (!Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // Reporting is queued on the dispatcher instead of running inside the event
                // handler, so it happens after the handler returns.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF pairs become a literal backslash-n,
                // so the text can sit inside the double-quoted JavaScript string built below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // Evaluating a throw statement raises the message as a script error in the page.
                // Any failure while building or sending the report is swallowed by the empty
                // catch.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
