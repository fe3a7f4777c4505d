/*
 * Silverlight application entry. The constructor wires the startup, exit and unhandled-exception
 * handlers. Startup copies the host page's init parameters into the static WebPartProperties and
 * then creates LayoutRoot as the root visual, passing it the same InitParams with the width and
 * height defaults written here. Outside a debugger, unhandled errors are marked handled and
 * rethrown in the page as a JavaScript Error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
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
            // Every key read in this method must be present in InitParams, or the indexer throws.
            // An empty width or height is replaced by 600 or 200 before it is parsed below.
            if (e.InitParams["width"] == "")
            {
                e.InitParams["width"] = "600";
            }

            if (e.InitParams["height"] == "")
            {
                e.InitParams["height"] = "200";
            }

            if (!String.IsNullOrEmpty(e.InitParams["customShapes"]))
            {
                WebPartProperties.CustomActivityTypes = new List<ActivityCustomType>();
                // Rows are separated by '|' and fields by ';'. Each row needs at least five
                // fields, the last two numeric. An empty field 3 becomes 60 and an empty field 4
                // becomes 120, and either is raised to 40 when lower, so "10" becomes "40".
                string[] splitRows = e.InitParams["customShapes"].Split('|');
                foreach (string row in splitRows)
                {
                    string[] shapeAttributes = row.Split(';');
                    if (String.IsNullOrEmpty(shapeAttributes[3])) shapeAttributes[3] = "60";
                    if (Convert.ToInt32(shapeAttributes[3]) < 40) shapeAttributes[3] = "40";
                    if (String.IsNullOrEmpty(shapeAttributes[4])) shapeAttributes[4] = "120";
                    if (Convert.ToInt32(shapeAttributes[4]) < 40) shapeAttributes[4] = "40";
                    WebPartProperties.CustomActivityTypes.Add(new ActivityCustomType(shapeAttributes[0], shapeAttributes[1], shapeAttributes[2], Convert.ToInt32(shapeAttributes[3]), Convert.ToInt32(shapeAttributes[4])));
                }
            }

            if (!String.IsNullOrEmpty(e.InitParams["activityImportance"]))
            {
                WebPartProperties.ActivityImportanceColumn = e.InitParams["activityImportance"];
            }

            WebPartProperties.WebURL = e.InitParams["webURL"];
            WebPartProperties.WebPartWebURL = e.InitParams["webPartWebUrl"];
            if (!String.IsNullOrEmpty(e.InitParams["gridSize"]))
            {
                // Expects "width;height" and parses it with the current culture. Without a value,
                // the grid defaults to 150 by 90.
                string[] customGridSize = e.InitParams["gridSize"].Split(';');
                WebPartProperties.CellWidth = Convert.ToDouble(customGridSize[0]);
                WebPartProperties.CellHeight = Convert.ToDouble(customGridSize[1]);
            }
            else
            {
                WebPartProperties.CellWidth = 150;
                WebPartProperties.CellHeight = 90;
            }
            WebPartProperties.BackgroundImageUrlColumn = e.InitParams["backgroundImageUrlColumn"];
            // Convert.ToBoolean accepts "True" or "False" in any case, turns null into false, and
            // throws on any other text.
            WebPartProperties.ShowGridBorders = Convert.ToBoolean(e.InitParams["showGrid"]);
            WebPartProperties.ShowHotspots = Convert.ToBoolean(e.InitParams["showHotspots"]);
            WebPartProperties.HotSpotAreaColumnExists = Convert.ToBoolean(e.InitParams["hotSpotAreaColumnExists"]);
            // A "px" suffix is removed and the number is read with the invariant culture, so
            // "600px" gives 600.
            WebPartProperties.Height = Convert.ToDouble(e.InitParams["height"].Replace("px", ""), System.Globalization.CultureInfo.InvariantCulture);
            WebPartProperties.Width = Convert.ToDouble(e.InitParams["width"].Replace("px", ""), System.Globalization.CultureInfo.InvariantCulture);
            WebPartProperties.ShowCoordinates = Convert.ToBoolean(e.InitParams["showCoordinates"]);
            WebPartProperties.EnableZooming = Convert.ToBoolean(e.InitParams["enablezooming"]);
            double mapZoomLevel = 1;
            // A failed TryParse sets the value to 0, overwriting the initial 1. The next line
            // turns 0 or any negative value back into 1.
            double.TryParse(e.InitParams["mapZoomLevel"], NumberStyles.Any, CultureInfo.InvariantCulture, out mapZoomLevel);
            WebPartProperties.ZoomLevel = mapZoomLevel <= 0 ? 1 : mapZoomLevel;
            this.RootVisual = new LayoutRoot(e.InitParams);
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached, the exception stays unhandled so the debugger can break on
            // it.
            if (!System.Diagnostics.Debugger.IsAttached)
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
                // Double quotes become single quotes and CRLF becomes a literal \n, so the message
                // fits inside the double-quoted JavaScript string built below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // Evaluating a throw hands the error to the browser's script error handling. Any
                // failure while reporting is swallowed.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
