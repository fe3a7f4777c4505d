/*
 * Builds a Silverlight chart control from a string-keyed property dictionary: the constructor
 * copies the settings into fields, puts the chart in a two-row grid, optionally wraps the grid in
 * a border, and starts the data request. When the request completes, the handler stores both
 * result sets, merges them with JoinList, redraws through UpdateChart and then tries to notify the
 * page. Publisher messages clear the point selection, then go to the base class and trigger a
 * redraw, except for two message names that are ignored. JoinList and FormatSharePointListName
 * work together: field and attribute names from each list are prefixed with the list name, encoded
 * as "_xHHHH_" escapes.
 */
#pragma warning disable 1591
#pragma warning disable 0658
#pragma warning disable 1587
#pragma warning disable 0683

namespace VALLEMEX.WebParts.TreeChartWebPart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Xml.Linq;
    using VALLEMEX.WebParts.Common;

    // Silverlight C# XML API: http://msdn.microsoft.com/en-us/library/system.xml.linq%28v=VS.95%29.aspx
    // Silverlight C# XML Quick ref: http://msdn.microsoft.com/en-us/library/bb688087(v=VS.95).aspx

    [ScriptableType]
    public partial class LayoutRoot : CombinedDataWebPartControl
    {
        private const string DATE_FORMAT_STRING = "yyyy-MM-dd";

        /// <summary>
        /// Created in the constructor, with View3D set only when the displayMode property equals
        /// the enum name "View3D", and placed in grid row 0.
        /// </summary>
        private readonly Visifire.Charts.Chart chart = null;

        private string _yField;
        private TreeChart.Aggregation yAggregation;
        private string y2Field;
        private TreeChart.Aggregation y2Aggregation;

        /// <summary>
        /// Merged result produced by JoinList: either the same element as chartItems1 or a new
        /// "Items" element holding both lists.
        /// </summary>
        private XElement chartItems = null;
        /// <summary>
        /// The two raw result sets delivered by GetItemsCompleted, replaced on every completion.
        /// </summary>
        private XElement chartItems1 = null;
        private XElement chartItems2 = null;

        private double totalCount = 0.0;
        private double maxVal = 0.0;

        private readonly string _xField;
        private TreeChart.SortOrder xSortOrder;

        /// <summary>
        /// The MinValue and MaxValue sentinels mean "no clamp"; the constructor resets them to
        /// these when showEmptyValues is set or the property does not parse.
        /// </summary>
        private double _yMinValue = double.MinValue;
        private double _y2MinValue = double.MinValue;
        private double _yMaxValue = double.MaxValue;
        private double _y2MaxValue = double.MaxValue;

        private readonly string chartTitle;
        private readonly string xAxisLabel;
        private readonly string yAxisLabel;
        private readonly string y2AxisLabel;

        private TextBlock totText;
        private TextBlock errorText;
        private readonly string yAxisFormat;
        private readonly string y2AxisFormat;

        private TreeChart.LegendPos legendPos;
        private Visifire.Charts.Title title;

        private readonly bool yAccumulate;
        private readonly bool y2Accumulate;

        private readonly bool stacked;
        private readonly bool y2Stacked;

        private readonly string xAxisDateFormat;
        private readonly string xAxisDatePeriod;

        private readonly bool showLegend;
        
        private bool showSecondaryAxis;
        
        private TreeChart.SeriesType _ySeriesType;
        private TreeChart.SeriesType _y2SeriesType;
        
        private Grid _grid = new Grid();
        
        private bool showEmptyValues = false;

        private Dictionary<string, double> firstSeries = new Dictionary<string, double>();
        private DateTime lastKey = DateTime.MinValue;
        private DateTime[] keys;

        /// <summary>
        /// Both are tested with IsNullOrEmpty, so null and empty behave the same: JoinList fills
        /// each once from the first FieldRef of its list and never clears it.
        /// </summary>
        private string list1 = null;
        private string list2 = string.Empty;
        
        Visifire.Charts.Axis aY2 = new Visifire.Charts.Axis();
        Visifire.Charts.Axis aX = new Visifire.Charts.Axis();
        /// <summary>
        /// Only aY1 and aY2 get limits in the constructor: AxisMinimum and AxisMaximum from the Y
        /// and Y2 clamp properties.
        /// </summary>
        Visifire.Charts.Axis aY1 = new Visifire.Charts.Axis();
        Visifire.Charts.Axis aY3 = new Visifire.Charts.Axis();

        string maxLabelLength = "0";
        string xFieldType;
        List<double> allValues = new List<double>();
        List<double> allValues1 = new List<double>();

        private string yAxisFlyOutFormat;
        private string y2AxisFlyOutFormat;

        private bool HidePieChartLabels = false;
        private string pieChartTotalFormat;

        private bool showCheck = false;
        private TreeChartPeriod myPeriod;

        private string _displayMode = string.Empty;

        private string[] yFields = new string[0];
        private string seriesName = string.Empty;

        private List<string> singleSeriesStacked;

        /// <summary>
        /// Every setting is read through the indexer, so a missing key throws KeyNotFoundException,
        /// and each bool.Parse throws FormatException unless the value is "True" or "False" (any
        /// case).
        /// </summary>
        public LayoutRoot(System.Collections.Generic.IDictionary<string, string> properties)
            : base("TreeChart", properties)
        {
            // Exposes this instance's scriptable members to page JavaScript under the name
            // "LayoutRoot".
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);

            // Row 0 keeps the default star height and fills the remaining space for the chart; row
            // 1 is Auto and sizes to its content.
            _grid.RowDefinitions.Add(new RowDefinition(){});
            _grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });

            _displayMode = properties["displayMode"];

            chart = new Visifire.Charts.Chart()
            {
                Width = this.Width,
                BorderThickness = new Thickness(0)
            };
            if (_displayMode == dMode.View3D.ToString())
                chart.View3D = true;

            chart.SetValue(Grid.RowProperty, 0);
            _grid.Children.Add(chart);

            // Initialize the data properties

            _xField = properties["xField"];
            _yField = properties["yField"];
            y2Field = properties["y2Field"];

            _ySeriesType = AdvancedEnum<TreeChart.SeriesType>.GetValue(properties["ySeriesType"]);
            _y2SeriesType = AdvancedEnum<TreeChart.SeriesType>.GetValue(properties["y2SeriesType"]);

            yAggregation = AdvancedEnum<TreeChart.Aggregation>.GetValue(properties["yAggregation"]);
            y2Aggregation = AdvancedEnum<TreeChart.Aggregation>.GetValue(properties["y2Aggregation"]);

            yAccumulate = bool.Parse(properties["yAccumulate"]);
            y2Accumulate = bool.Parse(properties["y2Accumulate"]);

            showSecondaryAxis = bool.Parse(properties["showSecondaryAxis"]);

            // Initialize the general display properties
            chartTitle = properties["chartTitle"];
            xAxisLabel = properties["xAxisLabel"];
            yAxisLabel = properties["yAxisLabel"];
            y2AxisLabel = properties["y2AxisLabel"];
            maxLabelLength = properties["maxLabelLength"];

            xSortOrder = AdvancedEnum<TreeChart.SortOrder>.GetValue(properties["xSortOrder"]);

            yAxisFormat = properties["yAxisFormat"];
            y2AxisFormat = properties["y2AxisFormat"];

            stacked = bool.Parse(properties["stacked"]);
            y2Stacked = bool.Parse(properties["y2Stacked"]);

            xAxisDateFormat = properties["xAxisDateFormat"];
            xAxisDatePeriod = properties["xAxisDatePeriod"];

            yAxisFlyOutFormat = properties["yAxisFlyOutFormat"];
            y2AxisFlyOutFormat = properties["y2AxisFlyOutFormat"];

            HidePieChartLabels = bool.Parse(properties["HidePieChartLabels"]);
            pieChartTotalFormat = properties["pieChartTotalFormat"];

            showEmptyValues = bool.Parse(properties["showEmptyValues"]);
            
            showLegend = bool.Parse(properties["showLegends"]);
            legendPos = AdvancedEnum<TreeChart.LegendPos>.GetValue(properties["legendPosition"]);


            #region Y Axis Clamping

            // When TryParse fails it writes 0, so the sentinel must be restored. For example,
            // YMinValue "10" with showEmptyValues false gives _yMinValue 10 and aY1.AxisMinimum
            // 10, while "abc" leaves the axis unset. Parsing uses the current culture.
            if (showEmptyValues || !double.TryParse(properties["YMinValue"], out _yMinValue))
                _yMinValue = double.MinValue;
            else
                aY1.AxisMinimum = _yMinValue;

            if (showEmptyValues || !double.TryParse(properties["YMaxValue"], out _yMaxValue))
                _yMaxValue = double.MaxValue;
            else
                aY1.AxisMaximum = _yMaxValue;

            if (showEmptyValues || !double.TryParse(properties["Y2MinValue"], out _y2MinValue))
                _y2MinValue = double.MinValue;
            else
                aY2.AxisMinimum = _y2MinValue;

            if (showEmptyValues || !double.TryParse(properties["Y2MaxValue"], out _y2MaxValue))
                _y2MaxValue = double.MaxValue;
            else
                aY2.AxisMaximum = _y2MaxValue;

            #endregion

            string BorderThickness = string.Empty;
            string BorderColor = "Black";

            myPeriod = new TreeChartPeriod(xAxisDatePeriod);

            // An empty thickness becomes "0", and an empty colour keeps "Black"; the inner
            // ternaries repeat the outer test.
            if (!string.IsNullOrEmpty(properties["WebPartBorderThickness"]))
            {
                BorderThickness = !string.IsNullOrEmpty(properties["WebPartBorderThickness"]) ? properties["WebPartBorderThickness"] : "0";
            }
            else BorderThickness = "0";

            if (!string.IsNullOrEmpty(properties["WebPartBorderColor"]))
            {
                BorderColor = !string.IsNullOrEmpty(properties["WebPartBorderColor"]) ? properties["WebPartBorderColor"] : "Black";
            }

            
            // If ToColor yields no value, GetValueOrDefault returns the default Color, which is
            // fully transparent.
            System.Windows.Media.Color temp = ExtensionMethods.ColorFromString.ToColor(BorderColor).GetValueOrDefault();

           


            if (BorderThickness != "0" || string.IsNullOrEmpty(properties["WebPartBorderThickness"]))
            {

                Border b = new Border();
                b.BorderThickness = new Thickness(Convert.ToDouble(BorderThickness));
                b.BorderBrush = new System.Windows.Media.SolidColorBrush(temp);
                // Uses the Height the control has at construction; later size changes do not
                // update it.
                b.MinHeight = this.Height;
                b.Child = _grid;
                this.Content = b;
            }
            else
            {
                if (!string.IsNullOrEmpty(properties["WebPartBorderThickness"]
                    ) && properties["WebPartBorderThickness"] == "0")
                {

                    Border b = new Border();
                    // A margin of -1 pushes the borderless wrapper one pixel past the control on
                    // every side.
                    b.Margin = new Thickness(-1);
                    b.BorderThickness = new Thickness(0);
                    b.Child = _grid;
                    this.Content = b;
                }
            }

            // Set title properties
            if (!string.IsNullOrEmpty(chartTitle))
                chart.Titles.Add(new Visifire.Charts.Title() { Text = chartTitle });

            // Starts collapsed, at font size 11 and centred; it is added without a Grid.Row value.
            totText = new TextBlock();
            totText.FontSize = 11;
            totText.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            totText.Visibility = System.Windows.Visibility.Collapsed;
            _grid.Children.Add(totText);

            // JoinList must run before UpdateChart, because it rebuilds chartItems from the two
            // result sets just stored. Any exception from the HTML notification is swallowed, so a
            // failed notification does not undo the redraw.
            GetItemsCompleted += delegate(XElement resultSet, XElement resultSet2)
            {
                chartItems1 = resultSet;
                chartItems2 = resultSet2;

                JoinList();
                UpdateChart();
                
                try
                {
                    if (!_isMessageSendForHTMLSelector)
                        SendHTMLEvent();
                }
                catch { }
            };

            // Called only after the completion handler is attached, so the result cannot arrive
            // unobserved.
            base.BeginGetItems();


            this.Loaded += new RoutedEventHandler(LayoutRoot_Loaded);
           

        }

        /// <summary>
        /// Shows the loading dialog once the control is in the visual tree.
        /// </summary>
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            ShowLoadingDialog();
        }

        protected override void ProcessPublisherEvent(string s)
        {
            // Point selections are cleared before the message is parsed, so every message,
            // including the two kinds ignored below, deselects the chart's points.
            if (chart.Series.Count > 0)
                ClearDataPoints();

            // XElement.Parse throws XmlException on malformed text, after the selection has
            // already been cleared.
            XElement resultsXML = XElement.Parse(s);

            if (resultsXML.Name == "TreeChartChanged" || resultsXML.Name == "TreeListChanged")
            {

            }
            else
            {
                // Only messages with other root names go to the base handler, and the chart is
                // redrawn after that.
                base.ProcessPublisherEvent(s);
                UpdateChart();
            }
        }

        /// <summary>
        /// The merge is an inner join done with nested loops over the two lists. When list 2 has no
        /// descendants, list 1 is used as is, with no renaming. Otherwise each item pair whose
        /// _idField and _idField2 attribute values match yields one Item, so duplicate ids give one
        /// row per matching pair. A missing id or Name attribute throws NullReferenceException.
        /// </summary>
        private void JoinList()
        {

            if (chartItems2.Descendants().Count() == 0)
                chartItems = chartItems1;
            else
            {
                chartItems = new XElement("Items");

                var chItems = new XElement("ViewFields");
                var vf = chartItems1.Element("ViewFields");
                foreach (var fr in vf.Descendants("FieldRef"))
                {
                    // Renames the FieldRef in place inside chartItems1 before copying it. For
                    // example, ListName "Sales Data" and Name "Amount" become
                    // "Sales_x0020_Data.Amount".
                    fr.Attribute("Name").SetValue(FormatSharePointListName(fr.Attribute("ListName").Value) + "." + fr.Attribute("Name").Value);
                    chItems.Add(new XElement(fr));

                    if (string.IsNullOrEmpty(list1))
                        list1 = FormatSharePointListName(fr.Attribute("ListName").Value);

                }

                // Same renaming for the second list; list2 takes its value from that list's first
                // FieldRef.
                var vf2 = chartItems2.Element("ViewFields");

                foreach (var fr in vf2.Descendants("FieldRef"))
                {
                    fr.Attribute("Name").SetValue(FormatSharePointListName(fr.Attribute("ListName").Value) + "." + fr.Attribute("Name").Value);
                    chItems.Add(new XElement(fr));

                    if (string.IsNullOrEmpty(list2))
                        list2 = FormatSharePointListName(fr.Attribute("ListName").Value);
                }

                // Adds a copy of the combined ViewFields as the first child of the merged "Items".
                chartItems.Add(new XElement(chItems));

                var items = chartItems1.Descendants("Item");
                var items2 = chartItems2.Descendants("Item");

                foreach (var i in items)
                {
                    var id = i.Attribute(_idField).Value;

                    foreach (var i2 in items2)
                    {
                        var id2 = i2.Attribute(_idField2).Value;

                        if (id == id2)
                        {
                            var chItem = new XElement("Item");

                            // Attribute names get the same list prefix as the renamed FieldRefs,
                            // so the attribute "Amount" from the first list becomes
                            // "Sales_x0020_Data.Amount".
                            foreach (var attr in i.Attributes())
                                chItem.Add(new XAttribute(list1 + "." + attr.Name, attr.Value));

                            foreach (var attr in i2.Attributes())
                                chItem.Add(new XAttribute(list2 + "." + attr.Name, attr.Value));

                            chartItems.Add(chItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escapes a list name to the "_xHHHH_" form, where HHHH is the lowercase hexadecimal
        /// character code. An empty name throws ArgumentOutOfRangeException from Substring, and a
        /// null name throws NullReferenceException.
        /// </summary>
        protected string FormatSharePointListName(string listName)
        {
            StringBuilder s = new StringBuilder(listName);

            // A leading digit causes every occurrence of that digit in the name to be encoded, not
            // just the first. For example, "2020 Sales" becomes "_x0032_0_x0032_0 Sales", and the
            // space step then gives "_x0032_0_x0032_0_x0020_Sales".
            switch (listName.Substring(0, 1))
            {
                case "0":
                    s.Replace("0", "_x0030_");
                    break;
                case "1":
                    s.Replace("1", "_x0031_");
                    break;
                case "2":
                    s.Replace("2", "_x0032_");
                    break;
                case "3":
                    s.Replace("3", "_x0033_");
                    break;
                case "4":
                    s.Replace("4", "_x0034_");
                    break;
                case "5":
                    s.Replace("5", "_x0035_");
                    break;
                case "6":
                    s.Replace("6", "_x0036_");
                    break;
                case "7":
                    s.Replace("7", "_x0037_");
                    break;
                case "8":
                    s.Replace("8", "_x0038_");
                    break;
                case "9":
                    s.Replace("9", "_x0039_");
                    break;
            }

            // The order of these replacements does not matter, because no replacement text
            // contains any character replaced here. Underscores, letters, square brackets and
            // other digits pass through unchanged.
            s.Replace(" ", "_x0020_");
            s.Replace("!", "_x0021_");
            s.Replace("\"", "_x0022_");
            s.Replace("#", "_x0023_");
            s.Replace("$", "_x0024_");
            s.Replace("%", "_x0025_");
            s.Replace("&", "_x0026_");
            s.Replace("'", "_x0027_");
            s.Replace("(", "_x0028_");
            s.Replace(")", "_x0029_");
            s.Replace("*", "_x002a_");
            s.Replace("+", "_x002b_");
            s.Replace(",", "_x002c_");
            s.Replace("-", "_x002d_");
            s.Replace(".", "_x002e_");
            s.Replace("/", "_x002f_");
            s.Replace(":", "_x003a_");
            s.Replace(";", "_x003b_");
            s.Replace("<", "_x003c_");
            s.Replace("=", "_x003d_");
            s.Replace(">", "_x003e_");
            s.Replace("?", "_x003f_");
            s.Replace("@", "_x0040_");
            s.Replace("\\", "_x005c_");
            s.Replace("^", "_x005e_");
            s.Replace("`", "_x0060_");
            s.Replace("|", "_x007c_");
            s.Replace("{", "_x007b_");
            s.Replace("}", "_x007d_");
            s.Replace("~", "_x007e_");

            // The result is used both as the FieldRef name prefix and as the attribute prefix in
            // JoinList.
            return s.ToString();
        }

    }
}
