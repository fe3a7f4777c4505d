using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VALLEMEX.WebParts.Common;
using System.Resources;
using System.Collections.Generic;
namespace VALLEMEX.WebParts.TagCloudWebPart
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

        /// <summary>
        /// Runs before the root visual exists, so the static WebPartProperties are filled before
        /// LayoutRoot and MainPage are built. Every key read here must be present in InitParams,
        /// because the dictionary indexer throws on a missing key.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            //Populate the Web Part Properties

            // Get the Url for the web
            WebPartProperties.SiteUrl = e.InitParams["webUrl"];
            // Get the List Name
            WebPartProperties.ListName = e.InitParams["list"];
            // Get the List Id Field - the Id of the Item
            WebPartProperties.ListIdField = e.InitParams["idField"];

            //Get the field name for the data displayed in the tagcloud. 
            WebPartProperties.TagCloudItemNameField = e.InitParams["tagCloudName"];

            //Get the field name for the data to sort by. 
            WebPartProperties.SortByName = e.InitParams["sortByName"];

            //Get the scale amount for the font
            if (!String.IsNullOrEmpty(e.InitParams["tagCloudFontScale"]))
                WebPartProperties.TagCloudItemFontScaleField =
                    Convert.ToDouble(e.InitParams["tagCloudFontScale"]);
            else
                WebPartProperties.TagCloudItemFontScaleField = 1;
            
            //Get and convert to Color  the Min Font Color to use
            if (!String.IsNullOrEmpty(e.InitParams["fontColourMin"]))
                WebPartProperties.FontColourMin =
                    MainPage.GetColorFromString(e.InitParams["fontColourMin"]);
            else
                WebPartProperties.FontColourMin = MainPage.GetColorFromString("Blue");
                
            //Get and convert to Color the Max Font Color to use
            if (!String.IsNullOrEmpty(e.InitParams["fontColourMax"]))
                WebPartProperties.FontColourMax =
                   MainPage.GetColorFromString(e.InitParams["fontColourMax"]);
            else
                WebPartProperties.FontColourMax = MainPage.GetColorFromString("#FF00FFFF");
               
            //Get the Individual Word Setting - true/false
            WebPartProperties.IndividualWord = 
                Convert.ToBoolean(e.InitParams["individualWord"]);

            //List of words to include in tag cloud
            if (!String.IsNullOrEmpty(e.InitParams["includeWords"]))
            {
                // The list is only created when the parameter is non-empty. Otherwise it stays
                // null, so readers must check for null. A value of "a||b" splits into "a", "" and
                // "b", so the empty entry is kept.
                WebPartProperties.IncludedWordsList = new List<string>();
                //Convert to a array of words
                String[] includedWords =
                    e.InitParams["includeWords"].Split('|');

                for (int i=0; i < includedWords.Length; i++)
                {
                    WebPartProperties.IncludedWordsList.Add(includedWords[i]);
                }
            }

            // Same rule as the include list: null when absent, and entries are split on '|' with
            // empty entries kept.
            if (!String.IsNullOrEmpty(e.InitParams["excludeWords"]))
            {
                //List of words to exclude in tag cloud
                WebPartProperties.ExcludedWordsList = new List<string>();
                //Convert to a array of words
                String[] excludedWords =
                    e.InitParams["excludeWords"].Split('|');

                for (int i = 0; i < excludedWords.Length; i++)
                {
                    WebPartProperties.ExcludedWordsList.Add(excludedWords[i]);
                }
            }
             
            // Set last so that LayoutRoot sees the finished settings as well as the raw init
            // params.
            this.RootVisual = new LayoutRoot(e.InitParams);
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The error is only swallowed when no debugger is attached, so while debugging it still
        /// breaks in the debugger.
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                // This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // The report is queued on the dispatcher, so this handler returns first and the
                // report runs later on the UI thread.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            // Any failure while reporting is ignored, so the report itself cannot raise a further
            // unhandled error.
            try
            {
                string msg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // The message goes inside a double-quoted script string, so double quotes become
                // single quotes and CRLF becomes a literal \n.
                msg = msg.Replace('"', '\'').Replace("\r\n", @"\n");

                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + msg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
