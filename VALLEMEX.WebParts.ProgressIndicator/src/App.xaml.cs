using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.ProgressIndicator
{
    /// <summary>
    /// Describes one bind Title and ActualCost (from an Item)
    /// </summary>
    public class ProgressIndicatorItem
    {
        #region Private Fields

        private string _title;

        private double _actualcost;

        private double _totalcost;

        #endregion Private Fields


        #region Public Properties

        /// <summary>
        /// Gets or sets the Title Property which is an Item field.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Gets or sets the ActualCost property which is an Item field.
        /// </summary>
        public double ActualCost
        {
            get { return _actualcost; }
            set { _actualcost = value; }
        }

        /// <summary>
        /// Holds the parsed target for the item, next to ActualCost, which holds its value.
        /// </summary>
        public double TotalCost
        {
            get { return _totalcost; }
            set { _totalcost = value; }
        }

        #endregion Public Properties

        #region Constructors

        public ProgressIndicatorItem()
            : base()	//Explicit default constructor
        {
        }

        #endregion Constructors



        /// Simple constractor to allow insert in single line. 
        public ProgressIndicatorItem(string title, double actualCost, double totalCost)
        {
            Title = title;
            ActualCost = actualCost;
            TotalCost = totalCost;
        }

}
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

            // The InitParams indexer throws KeyNotFoundException for a missing key, so the page
            // must pass every key read here.
            WebPartProperties.ListIdField = e.InitParams["idField"];
            WebPartProperties.ProgressIndicatorHeight = Convert.ToDouble(e.InitParams["height"].Replace("px", ""));
            WebPartProperties.ValueColumnName = e.InitParams["valueColumnName"];
            WebPartProperties.AggregationMode = e.InitParams["aggregationMode"];
            WebPartProperties.TargetValue = e.InitParams["targetValue"];
            WebPartProperties.TargetValueColumnName = e.InitParams["targetValueColumnName"];
            WebPartProperties.ProgressIndicatorTitle = e.InitParams["progressIndicatorTitle"];
            WebPartProperties.FillColor = e.InitParams["fillColor"];
            // Silverlight initParams are separated by commas, so a comma in a format is sent as
            // "~" and restored here. For example, "#~##0" becomes "#,##0".
            WebPartProperties.ValueCustomNumericFormat = e.InitParams["valueCustomNumericFormat"].Replace("~", ",");
            WebPartProperties.TargetCustomNumericFormat = e.InitParams["targetCustomNumericFormat"].Replace("~", ",");
            // Every setting is stored before LayoutRoot is built, because its constructor starts
            // the list request and the completion path reads these settings.
            this.RootVisual = new LayoutRoot(e.InitParams);
        }
        private void Application_Exit(object sender, EventArgs e)
        {

        }
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                // For production applications this error handling should be replaced with something that will 
                // report the error to the website and stop the application.
                e.Handled = true;
                // Reporting is deferred through the dispatcher so it runs after this handler has
                // returned.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes and CRLF are rewritten so the message stays inside the
                // double-quoted JavaScript string literal passed to Eval.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // Throwing in the page shows the error as a browser script error. Any failure here
                // is swallowed, so reporting never raises a second exception.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
    /// <summary>
    /// Settings shared by the whole application, filled once from InitParams in Application_Startup
    /// and read afterwards by LayoutRoot and ProgressIndicator.
    /// </summary>
    public class WebPartProperties
    {
        private static double _progressIndicatorHeight;
        private static string _valueColumnName;
        private static string _aggregationMode;
        private static string _targetValue;
        private static string _targetValueColumnName;
        private static string _valueCustomNumericFormat;
        private static string _targetCustomNumericFormat;
        private static string _progressIndicatorTitle;
        private static string _fillColor;
        public static string ListIdField
        {
            get { return _listIdField; }
            set { _listIdField = value; }
        }
       
        public static double ProgressIndicatorHeight
        {
            get { return _progressIndicatorHeight; }
            set { _progressIndicatorHeight = value; }
        }
        public static string ValueColumnName
        {
            get { return _valueColumnName; }
            set { _valueColumnName = value; }
        }
        public static string AggregationMode
        {
            get { return _aggregationMode; }
            set { _aggregationMode = value; }
        }
        public static string TargetValue
        {
            get { return _targetValue; }
            set { _targetValue = value; }
        }
        public static string TargetValueColumnName
        {
            get { return _targetValueColumnName; }
            set { _targetValueColumnName = value; }
        }
        public static string ValueCustomNumericFormat
        {
            get { return _valueCustomNumericFormat; }
            set { _valueCustomNumericFormat = value; }
        }
        public static string TargetCustomNumericFormat
        {
            get { return _targetCustomNumericFormat; }
            set { _targetCustomNumericFormat = value; }
        }
        public static string ProgressIndicatorTitle
        {
            get { return _progressIndicatorTitle; }
            set { _progressIndicatorTitle = value; }
        }
        public static string FillColor
        {
            get { return _fillColor; }
            set { _fillColor = value; }
        }
        private static string _listIdField = "";


    }
}
