using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls.WebParts;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Chart panel whose settings editors pick in the tool pane. Every setting is shared
    /// personalization, so one edit changes the chart for all viewers. PropertiesInitialized checks
    /// and normalises the settings before the browser-side component gets them.
    /// </summary>
    public class TreeChartWebPart : CombinedDataWebPart
    {
        #region Enumerations

        /// <summary>
        /// Chart types for the first series. An unset field takes the first member, so the default
        /// chart is Column.
        /// </summary>
        public enum DataSeries1
        {
            Column,
            Line,
            Pie,
            Area,
            Spline,
            StepLine,
            Point,
            Bar
        }

        /// <summary>
        /// Chart types for the second series. It has no Pie member, so the second series can never
        /// be a pie. Both enums share names but not numbering: Area is 3 here and 3 in DataSeries1
        /// means Area only by chance, since Pie shifts the rest.
        /// </summary>
        public enum DataSeries2
        {
            Column,
            Line,
            Area,
            Spline,
            StepLine,
            Point,
            Bar
        }

        /// <summary>
        /// An unset display mode takes the first member, View3D, so charts are 3D unless an editor
        /// picks View2D.
        /// </summary>
        public enum DisplayMode
        {
            View3D,
            View2D
        }

        public enum Aggregation
        {
            Sum,
            Count,
            Average
        }

        public enum LegendPos
        {
            Bottom,
            Top,
            Left,
            Right
        }

        /// <summary>
        /// None is the first member, so an unset sort order leaves the X values unsorted.
        /// </summary>
        public enum SortOrder
        {
            None, LowToHigh, HighToLow
        }
        #endregion

        #region Constructors

        public TreeChartWebPart()
        {
        }

        #endregion

        #region New Webpart Properties

        // Is this part the same as the X axis in graphing?  This is the selected Column Internal Name
        private string xField;

        [InitializationParameterName("xField", InitializationParameterData.SharepointListField,
                    "WebUrl", "List", "WebUrl2", "List2")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("X-Axis Column")]
        [Category("Chart - Required")]
        public string XField
        {
            get { return this.xField; }
            set { this.xField = value; }
        }

        //Is this part of the same as the Y axis in graphing?  This is the selected Column Internal Name
        private string yField;

        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("yField", InitializationParameterData.SharepointListField,
                    "WebUrl", "List", "WebUrl2", "List2")]
        [WebBrowsable(true)]
        [WebDisplayName("Y-Axis Column")]
        [Category("Chart - Required")]
        public string YField
        {
            get { return this.yField; }
            set { this.yField = value; }
        }

        //This selects the display type for the chart
        private DataSeries1 ySeriesType;

        [InitializationParameterName("ySeriesType")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [Category("Chart - Required")]
        [WebDisplayName("Chart Type")]
        public DataSeries1 YSeriesType
        {
            get { return ySeriesType; }
            set { ySeriesType = value; }
        }

        //Check to see if the data needs to be aggregated
        private Aggregation yAggregation;

        [InitializationParameterName("yAggregation")]
        [WebBrowsable(true)]
        [Category("Chart - Required")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Y Aggregation Mode")]
        public Aggregation YAggregation
        {
            get { return yAggregation; }
            set { yAggregation = value; }
        }

        //Check to see if the data slice needs to be added to the last slice or not set it to true if you want the slice added.
        private bool yAccumulate;

        [WebDisplayName("Accumulate Values")]
        [Category("Chart - Required")]
        [InitializationParameterName("yAccumulate")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]        
        public bool YAccumulate
        {
            get { return yAccumulate; }
            set { yAccumulate = value; }
        }

        // Used to check and manage whether the graph is rendered in 3D or 2D
        private DisplayMode displayMode;

        [Category("Chart - Required")]
        [InitializationParameterName("displayMode")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("Chart Display Mode")]
        public DisplayMode ChartDisplayMode
        {
            get { return displayMode; }
            set { displayMode = value; }
        }

        //The title of the Chart
        private string chartTitle;

        [WebDisplayName("Chart Title")]
        [Category("Chart - Optional")]
        [InitializationParameterName("chartTitle")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        public string ChartTitle
        {
            get { return chartTitle; }
            set { chartTitle = value; }
        }

        //The label to give the X-Axis (if applicable)  
        private string xAxisLabel;

        [WebBrowsable(true)]
        [Category("Chart - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("xAxisLabel")]
        [WebDisplayName("X-Axis Label")]
        public string XAxisLabel
        {
            get { return xAxisLabel; }
            set { xAxisLabel = value; }
        }

        //The label to give the Y-Axis (if applicable)
        private string yAxisLabel;

        [Category("Chart - Optional")]
        [WebDisplayName("Y-Axis Label")]
        [InitializationParameterName("yAxisLabel")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        public string YAxisLabel
        {
            get { return yAxisLabel; }
            set { yAxisLabel = value; }
        }

        // Is this part the same as the second Y axis in graphing?  This is the selected Column Internal Name
        private string y2Field;

        [InitializationParameterName("y2Field", InitializationParameterData.SharepointListField,
                    "WebUrl", "List", "WebUrl2", "List2")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("2nd Y-Axis Column")]
        [Category("Chart - Optional")]
        public string Y2Field
        {
            get { return this.y2Field; }
            set { this.y2Field = value; }
        }

        // What kind of series does the user want for the data in the chart?
        private DataSeries2 y2SeriesType;

        [InitializationParameterName("y2SeriesType")]
        [Category("Chart - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("2nd Series Type")]
        public DataSeries2 Y2SeriesType
        {
            get { return y2SeriesType; }
            set { y2SeriesType = value; }
        }

        //Check to see if the data needs to be aggregated.
        private Aggregation y2Aggregation;

        [Category("Chart - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [InitializationParameterName("y2Aggregation")]
        [WebDisplayName("2nd Y Aggregation Mode")]
        public Aggregation Y2Aggregation
        {
            get { return y2Aggregation; }
            set { y2Aggregation = value; }
        }

        //Check to see if the data slice needs to be added to the last slice or not set it to true if you want the slice added.
        private bool y2Accumulate;

        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Accumulate Values")]
        [InitializationParameterName("y2Accumulate")]
        [Category("Chart - Optional")]
        public bool Y2Accumulate
        {
            get { return y2Accumulate; }
            set { y2Accumulate = value; }
        }

        //Check to see if the a secondary axis needs to be added.
        private bool showSecondaryAxis;

        [Personalizable(PersonalizationScope.Shared)]
        [Category("Chart - Optional")]
        [InitializationParameterName("showSecondaryAxis")]
        [WebDisplayName("Show Secondary Axis")]
        [WebBrowsable(true)]
        public bool ShowSecondaryAxis
        {
            get { return showSecondaryAxis; }
            set { showSecondaryAxis = value; }
        }

        //Title for the Y2 axis
        private string y2AxisLabel;

        [WebBrowsable(true)]
        [WebDisplayName("2nd Y-Axis Label")]
        [InitializationParameterName("y2AxisLabel")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Chart - Optional")]
        public string Y2AxisLabel
        {
            get { return y2AxisLabel; }
            set { y2AxisLabel = value; }
        }

        //Defines the sort order of the graph (LowToHigh or High to Low)
        private SortOrder xSortOrder;

        [InitializationParameterName("xSortOrder")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [Category("Chart - Optional")]
        [WebDisplayName("Sort Order")]
        public SortOrder XSortOrder
        {
            get { return xSortOrder; }
            set { xSortOrder = value; }
        }

        //Defines the color of the border for the graph.
        private string webPartBorderColor;

        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Border Color")]
        [InitializationParameterName("WebPartBorderColor")]
        [WebBrowsable(true)]
        [Category("Chart - Optional")]
        public string WebPartBorderColor
        {
            get { return webPartBorderColor; }
            set { webPartBorderColor = value; }
        }

        //Defines the border thickness to be put around the graph as an extra alert.
        private string webPartBorderThickness;

        /// <summary>
        /// Kept as a string so the box can be left blank. A blank value skips validation, and
        /// anything else must convert to a non-negative number.
        /// </summary>
        [InitializationParameterName("WebPartBorderThickness")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("Border Thickness")]
        [Category("Chart - Optional")]
        public string WebPartBorderThickness
        {
            get { return webPartBorderThickness; }
            set { webPartBorderThickness = value; }
        }

        //Defines the Max Label Length for data being shown in the Graph.
        private string maxLabelLength;

        /// <summary>
        /// Stored as text for the same reason as the border thickness, and checked the same way: a
        /// blank value is skipped, 0 passes, and a negative or non-numeric value is reported.
        /// </summary>
        [WebDisplayName("Max Label Length")]
        [InitializationParameterName("maxLabelLength")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [Category("Chart - Optional")]
        public string MaxLabelLength
        {
            get { return maxLabelLength; }
            set { maxLabelLength = value; }
        }

        //Used to define the Y-Axis Format for the first Y-Axis for the chart.
        private string yAxisFormat;
        [InitializationParameterName("yAxisFormat")]
        [WebBrowsable(true)]
        [Category("Chart - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Y-Axis Format")]
        public string YAxisFormat
        {
            get { return yAxisFormat; }
            set { yAxisFormat = value; }
        }

        //Used to define the Y-Axis Format for the second Y-Axis for the chart.
        private string y2AxisFormat;
        [WebDisplayName("2nd Y-Axis Format")]
        [WebBrowsable(true)]
        [InitializationParameterName("y2AxisFormat")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Chart - Optional")]
        public string Y2AxisFormat
        {
            get { return y2AxisFormat; }
            set { y2AxisFormat = value; }
        }

        //checks to see if the current graph needs to display the data in a stacked manner.
        private bool stacked;

        [Personalizable(PersonalizationScope.Shared)]
        [Category("Chart - Optional")]
        [InitializationParameterName("stacked")]
        [WebBrowsable(true)]
        [WebDisplayName("Stacked")]
        public bool Stacked
        {
            get { return stacked; }
            set { stacked = value; }

        }

        //checks to see if the current 2nd Axis graph needs to display the data in a stacked manner.
        private bool y2Stacked;

        [InitializationParameterName("y2Stacked")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("2nd Y-Axis Stacked")]
        [Category("Chart - Optional")]
        public bool Y2Stacked
        {
            get { return y2Stacked; }
            set { y2Stacked = value; }

        }

        //used to define a Date format for the X-Axis, T-SQL Date format string used for Day/Month Datetime strings
        private string xAxisDateFormat;

        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("xAxisDateFormat")]
        [WebBrowsable(true)]
        [WebDisplayName("X-Axis Date Format")]
        [Category("Chart - Optional")]
        public string XAxisDateFormat
        {
            get { return xAxisDateFormat; }
            set { xAxisDateFormat = value; }
        }

        //used to define a date period to use to create a bunch of fake entries to ensure a value for each 'day' or 'month' in a Datetime single digit format for the DateTime, Number of places to move before X-Axis for graph ex.  ("30" used to move 30 days from the earliest date), ex. "3" could move three months from earliest date given
        private string xAxisDatePeriod;

        /// <summary>
        /// Expected form is kind;count;start or kind;count;start;end, for example
        /// "Month;3;2020-01-01;2020-06-30". Commas are turned into semicolons by
        /// PropertiesInitialized, but only after the validators have run.
        /// </summary>
        [InitializationParameterName("xAxisDatePeriod")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("X-Axis Date Period")]
        [Category("Chart - Optional")]
        public string XAxisDatePeriod
        {
            get { return xAxisDatePeriod; }
            set { xAxisDatePeriod = value; }
        }

        //Used to give Y-Axis a custom format line for the fly out value.
        private string yAxisFlyOutFormat;
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("yAxisFlyOutFormat")]
        [WebDisplayName("Y-Axis Fly-Out Format")]
        [Category("Chart - Optional")]
        public string YAxisFlyOutFormat
        {
            get { return yAxisFlyOutFormat; }
            set { yAxisFlyOutFormat = value; }
        }

        //Used to give second Y-Axis a custom format line for the fly out value.
        private string y2AxisFlyOutFormat;
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("y2AxisFlyOutFormat")]
        [WebBrowsable(true)]
        [WebDisplayName("2nd Y-Axis Fly-Out Format")]
        [Category("Chart - Optional")]
        public string Y2AxisFlyOutFormat
        {
            get { return y2AxisFlyOutFormat; }
            set { y2AxisFlyOutFormat = value; }
        }

        //Used to hide the pie chart labels for better appearance
        private bool hidePieChartLabels;
        [WebDisplayName("Hide Pie Chart Labels")]
        [InitializationParameterName("HidePieChartLabels")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [Category("Chart - Optional")]
        public bool HidePieChartLabels
        {
            get { return hidePieChartLabels; }
            set { hidePieChartLabels = value; }
        }

        //Used for Pie Chart, shows a total value inside of the Pie Chart in the center.
        private string pieChartTotalFormat;

        [InitializationParameterName("pieChartTotalFormat")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("Pie Chart Total Format")]
        [Category("Chart - Optional")]
        public string PieChartTotalFormat
        {
            get { return pieChartTotalFormat; }
            set { pieChartTotalFormat = value; }
        }

        //Used to toggle if the Pie chart Legends should be shown or not.
        private bool showLegends;
        [WebDisplayName("Show Pie Legends")]
        [InitializationParameterName("showLegends")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [Category("Chart - Optional")]
        public bool ShowLegends
        {
            get { return showLegends; }
            set { showLegends = value; }
        }

        //Used to determine the position of the Pie Chart Legends
        private LegendPos legendPosition;
        [WebDisplayName("Pie Legend Position")]
        [InitializationParameterName("legendPosition")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [Category("Chart - Optional")]
        public LegendPos LegendPosition
        {
            get { return legendPosition; }
            set { legendPosition = value; }
        }

        //Used to determine whether or not to show the empty charts.
        private bool showEmptyValues;

        [Personalizable(PersonalizationScope.Shared)]
        [Category("Chart - Optional")]
        [InitializationParameterName("showEmptyValues")]
        [WebBrowsable(true)]
        [WebDisplayName("Show Empty Values")]
        public bool ShowEmptyValues
        {
            get { return showEmptyValues; }
            set { showEmptyValues = value; }
        }

        //Used to specify the Y-Axis view port low-end. This can be used to zoom in on areas of interest.
        private string yMinValue;
        /// <summary>
        /// All four viewport limits are text so an empty box means no limit. A non-empty value only
        /// has to parse as a double.
        /// </summary>
        [Category("Chart - Optional")]
        [InitializationParameterName("YMinValue")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("Y-Axis Viewport Minimum")]
        public string YMinValue
        {
            get { return yMinValue; }
            set { yMinValue = value; }
        }

        //Used to specify the Y-Axis view port high-end. This can be used to zoom in on areas of interest.
        private string yMaxValue;

        [InitializationParameterName("YMaxValue")]
        [Category("Chart - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("Y-Axis Viewport Maximum")]
        public string YMaxValue
        {
            get { return yMaxValue; }
            set { yMaxValue = value; }
        }

        //Used to specify the Y-Axis2 view port low-end. This can be used to zoom in on areas of interest.
        private string y2MinValue;
        [Category("Chart - Optional")]
        [InitializationParameterName("Y2MinValue")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("2nd Y-Axis Viewport Minimum")]
        public string Y2MinValue
        {
            get { return y2MinValue; }
            set { y2MinValue = value; }
        }

        //Used to specify the Y-Axis2 view port high-end. This can be used to zoom in on areas of interest.
        private string y2MaxValue;
        [WebBrowsable(true)]
        [Category("Chart - Optional")]
        [InitializationParameterName("Y2MaxValue")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("2nd Y-Axis Viewport Maximum")]
        public string Y2MaxValue
        {
            get { return y2MaxValue; }
            set { y2MaxValue = value; }
        }
        #endregion


        #region Webpart Overrides

        /// <summary>
        /// Validates and normalises the settings each time it is read. Every validator appends to
        /// the same builder, so one exception reports all problems together rather than stopping at
        /// the first.
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                // The base value is read first but returned only when no validator has added a
                // message.
                bool initialized = base.PropertiesInitialized;
                IsXFieldValid(this.PropertiesInitializedExceptionBuilder);
                IsYFieldVaild(this.PropertiesInitializedExceptionBuilder);
                IsWebPartBorderThicknessValid(this.PropertiesInitializedExceptionBuilder);
                IsMaxLabelLengthValid(this.PropertiesInitializedExceptionBuilder);
                IsXAxisDatePeriodValid(this.PropertiesInitializedExceptionBuilder);
                IsYMinValueValid(this.PropertiesInitializedExceptionBuilder);
                IsYMaxValueValid(this.PropertiesInitializedExceptionBuilder);
                IsY2MinValueValid(this.PropertiesInitializedExceptionBuilder);
                IsY2MaxValueValid(this.PropertiesInitializedExceptionBuilder);

                // The normalisation writes back into the shared properties, so the stored values
                // change as a side effect of this read. For example "Day,30,2020-01-01" becomes
                // "Day;30;2020-01-01". A null or empty value is left as it is.
                if (!string.IsNullOrEmpty(XAxisDateFormat)) XAxisDateFormat = XAxisDateFormat.Replace(",", ";");
                if (!string.IsNullOrEmpty(XAxisDatePeriod)) XAxisDatePeriod = XAxisDatePeriod.Replace(",", ";");
                if (!string.IsNullOrEmpty(YAxisFormat)) YAxisFormat = YAxisFormat.Replace(",", ";");
                if (!string.IsNullOrEmpty(Y2AxisFormat)) Y2AxisFormat = Y2AxisFormat.Replace(",", ";");
                if (!string.IsNullOrEmpty(YAxisFlyOutFormat)) YAxisFlyOutFormat = YAxisFlyOutFormat.Replace(",", ";");
                if (!string.IsNullOrEmpty(Y2AxisFlyOutFormat)) Y2AxisFlyOutFormat = Y2AxisFlyOutFormat.Replace(",", ";");
                if (!string.IsNullOrEmpty(PieChartTotalFormat)) PieChartTotalFormat = PieChartTotalFormat.Replace(",", ";");

                // Any message in the builder means at least one check failed. The messages are
                // HTML fragments, so the exception text is markup rather than plain text.
                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }
                return initialized;
            }
        }

        /// <summary>
        /// File name of the browser-side package that draws the chart.
        /// </summary>
        protected override string XapFilename
        {
            get { return "vallemex.webparts.treechartwebpart.xap"; }
        }

        protected override string WebPartName
        {
            get { return "TreeChart"; }
        }

        protected override bool RequiresSelectedItemChangedEvent
        {
            get { return true; }
        }

        #endregion


        #region Private Utility Methods

        /// <summary>
        /// Null and empty are both reported. A value of only spaces passes.
        /// </summary>
        private void IsXFieldValid(System.Text.StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.XField))
                exceptionBuilder.Append("<br>XField is empty</br>");
        }

        private void IsYFieldVaild(System.Text.StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.YField))
                exceptionBuilder.Append("<br>YField is empty</br>");
        }

        private void IsMaxLabelLengthValid(System.Text.StringBuilder exceptionBuilder)
        {
            try
            {
                if (MaxLabelLength != null && MaxLabelLength.Length > 0)
                {
                    // A non-numeric value throws here, and the catch below turns that into the
                    // "requires numeric value" message.
                    if (Convert.ToDouble(MaxLabelLength) < 0)
                    {
                        exceptionBuilder.Append("<br><strong>The Max Label Length property must be greater then 0.</strong>");
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The Max Label Length property requires numeric value.</strong>");
            }
        }

        /// <summary>
        /// Checks the date-period setting by splitting on semicolons or commas. The start and end dates stay
        /// DateTime.MinValue when they do not parse.
        /// </summary>
        private void IsXAxisDatePeriodValid(System.Text.StringBuilder exceptionBuilder)
        {
            int s;
            DateTime startdt = DateTime.MinValue;
            DateTime enddt = DateTime.MinValue;

            // An empty or null period means no date filling and is not checked.
            if (!string.IsNullOrEmpty(XAxisDatePeriod))
            {
                string[] tokens = XAxisDatePeriod.Split(';', ',');
                // One or two tokens cannot hold kind, count and start, so only the format message
                // is added.
                if (tokens.Length > 0 && tokens.Length < 3)
                {
                    exceptionBuilder.Append("<br><strong>The X-Axis Date Period value must be formatted as Month|Day;int;startdate;enddate</strong>");
                }
                else if (tokens.Length == 3)
                {
                    // The kind comparison ignores case, so "day", "DAY" and "Month" are all
                    // accepted.
                    if (string.Compare(tokens[0], "MONTH", true) != 0 && string.Compare(tokens[0], "DAY", true) != 0)
                        exceptionBuilder.Append("<br><strong>The X-Axis Date Period first value: 'Day' or 'Month' text only</strong>");

                    // Only checks that the count parses as a whole number. For example "30" passes
                    // and "3.5" fails.
                    if (!int.TryParse(tokens[1], out s))
                        exceptionBuilder.Append("<br><strong>The X-Axis Date Period second value: Must be an integer greater than or equal to 1</strong>");

                    // Both tests must pass: the token must parse as a date in the current culture,
                    // and four digits, dash, two digits, dash, two digits must appear somewhere in
                    // it. "2020-01-31" passes both, while "31/01/2020" fails the pattern test even
                    // where it parses.
                    if (!DateTime.TryParse(tokens[2], out startdt) || !Regex.IsMatch(tokens[2], @"\d{4}[-]\d{2}[-]\d{2}"))
                        exceptionBuilder.Append(
                            "<br><strong>The X-Axis Date Period third value: Must be a date of international format 'YYYY-MM-DD'</strong>");
                }
                else if (tokens.Length == 4)
                {
                    // Four tokens get the same first three checks as three tokens, plus checks on
                    // the end date and on the order of the dates.
                    if (string.Compare(tokens[0], "MONTH", true) != 0 && string.Compare(tokens[0], "DAY", true) != 0)
                        exceptionBuilder.Append("<br><strong>The X-Axis Date Period first value: 'Day' or 'Month' text only</strong>");

                    if (!int.TryParse(tokens[1], out s))
                        exceptionBuilder.Append("<br><strong>The X-Axis Date Period second value: Must be an integer greater than or equal to 1</strong>");

                    if (!DateTime.TryParse(tokens[2], out startdt) || !Regex.IsMatch(tokens[2], @"\d{4}[-]\d{2}[-]\d{2}"))
                        exceptionBuilder.Append("<br><strong>The X-Axis Date Period third value: Must be a date of international format 'YYYY-MM-DD'</strong>");

                    if (!DateTime.TryParse(tokens[3], out enddt) || !Regex.IsMatch(tokens[3], @"\d{4}[-]\d{2}[-]\d{2}"))
                        exceptionBuilder.Append("<br><strong>The X-Axis Date Period fourth value: Must be a data of international format 'YYYY-MM-DD'</strong>");

                    // Parses again so the comparison below has both dates. TryParse sets its
                    // output to DateTime.MinValue when parsing fails.
                    bool goodenddate = DateTime.TryParse(tokens[3], out enddt);
                    bool goodstartdate = DateTime.TryParse(tokens[2], out startdt);
                    // If the end date fails to parse it is MinValue and lies before any start
                    // date, so this order message is added as well as the format message. If only
                    // the start fails, the start is MinValue and the order check passes.
                    if (enddt < startdt)
                        exceptionBuilder.Append("<br><strong>X-Axis Date Period: End date must be greater than start date</strong>");
                }
            }
        }

        private void IsWebPartBorderThicknessValid(System.Text.StringBuilder exceptionBuilder)
        {
            try
            {
                if (WebPartBorderThickness != null && WebPartBorderThickness.Length > 0)
                {
                    if (Convert.ToDouble(WebPartBorderThickness) < 0)
                    {
                        exceptionBuilder.Append("<br><strong>The Border Thickness property must be greater then 0.</strong>");
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The Border Thickness property requires a numeric value.</strong>");
            }
        }

        private void IsYMinValueValid(System.Text.StringBuilder exceptionBuilder)
        {
            try
            {
                if (YMinValue != null && YMinValue.Length > 0)
                {
                    double _val;
                    // Any double the current culture can parse is accepted, including negatives,
                    // with no range check.
                    if (!double.TryParse(YMinValue, out _val))
                    {
                        exceptionBuilder.Append("<br><strong>The Y-Axis Viewport Minimum property requires a numeric value.</strong>");
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The Y-Axis Viewport Minimum property requires a numeric value.</strong>");
            }
        }

        private void IsYMaxValueValid(System.Text.StringBuilder exceptionBuilder)
        {
            try
            {
                if (YMaxValue != null && YMaxValue.Length > 0)
                {
                    double _val;
                    if (!double.TryParse(YMaxValue, out _val))
                    {
                        exceptionBuilder.Append("<br><strong>The Y-Axis Viewport Maximum property requires a numeric value.</strong>");
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The Y-Axis Viewport Maximum property requires a numeric value.</strong>");
            }
        }

        private void IsY2MinValueValid(System.Text.StringBuilder exceptionBuilder)
        {
            try
            {
                if (Y2MinValue != null && Y2MinValue.Length > 0)
                {
                    double _val;
                    if (!double.TryParse(Y2MinValue, out _val))
                    {
                        exceptionBuilder.Append("<br><strong>The 2nd Y-Axis Viewport Minimum property requires a numeric value.</strong>");
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The 2nd Y-Axis Viewport Minimum property requires a numeric value.</strong>");
            }
        }

        private void IsY2MaxValueValid(System.Text.StringBuilder exceptionBuilder)
        {
            try
            {
                if (Y2MaxValue != null && Y2MaxValue.Length > 0)
                {
                    double _val;
                    if (!double.TryParse(Y2MaxValue, out _val))
                    {
                        exceptionBuilder.Append("<br><strong>The 2nd Y-Axis Viewport Maximum property requires a numeric value.</strong>");
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The 2nd Y-Axis Viewport Maximum property requires a numeric value.</strong>");
            }
        }

        #endregion
    }
}
