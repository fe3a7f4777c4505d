/*
 * Loads list items for a web part, reduces one numeric column to a single value by the configured
 * aggregation mode, and hands that value and a target to the progress control for display. The
 * constructor builds the border and the control, attaches two completion handlers and starts the
 * request. The first handler caches the returned XML in xData and computes from every Item; the
 * second closes the loading dialog. Later publisher events recompute from the cached XML, keeping
 * only the items IncludeItem accepts. Column names, the target and the mode come from the static
 * WebPartProperties filled at startup.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using System.Linq;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.ProgressIndicator
{
    /// <summary>
    /// Together with the RegisterScriptableObject call in the constructor, this lets page script
    /// reach this instance under the name LayoutRoot.
    /// </summary>
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    {
        #region Private Fields
        /// <summary>
        /// Display control created once in the constructor; every recomputation ends in its
        /// PopulateIndicator.
        /// </summary>
        private ProgressIndicator _progressIndicator;
        /// <summary>
        /// Last non-empty list response, kept so publisher events can refilter it without a new
        /// request; null until the first response with elements arrives.
        /// </summary>
        private XElement xData;
        #endregion Private Fields

        #region Constructor
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="properties">
        /// Dictionary containing different type of controls property like height and width   
        /// </param>
        public LayoutRoot(IDictionary<string, string> properties) : base("ProgressIndicator", properties)
        {

            HtmlPage.RegisterScriptableObject("LayoutRoot", this);

            // Process the border attributes from the web part
            Color border = String.IsNullOrEmpty(properties["webPartBorderColor"]) ? Colors.LightGray : properties["webPartBorderColor"].ToColor().GetValueOrDefault();
            // The border color above is LightGray when the setting is empty; a conversion that
            // yields null falls back to default(Color).
            double border_width;
            // An empty thickness means 1; a parseable value such as "2.5" is used as is; an
            // unparseable one such as "thin" gives 0, so no border is drawn.
            border_width = String.IsNullOrEmpty(properties["webPartBorderThickness"]) ? 1.0 : Double.TryParse(properties["webPartBorderThickness"], out border_width) ? border_width : 0;
            Border b = new Border { BorderBrush = new SolidColorBrush(border), BorderThickness = new Thickness(border_width) };

            _progressIndicator = new ProgressIndicator();

            //Assigning user control to Web Part
            b.Child = _progressIndicator;
            // The Border, not the indicator itself, becomes the content, so the configured border
            // wraps the whole control.
            this.Content = b;
            // Both handlers run on the same completion event. The data handler returns early when
            // the response has no elements, so closing the dialog sits in its own handler and
            // still happens then.
            _client.GetListItemsCompleted += _client_GetListItemsCompleted;
            _client.GetListItemsCompleted += SharepointClient_GetListItemsCompleted;
            
            // Show Loading dialog
            WebPartControl.ShowLoadingDialog();
            // The request starts only after both handlers are attached.
            _client.BeginGetListViewItems(_list, _listView);
        }
        protected override void ProcessPublisherEvent(string s)
        {
            // Parses the message as XML; a TreeListChanged root ends processing before the base
            // class sees the message.
            if (XElement.Parse(s).Name == "TreeListChanged")
                // Exit if the tree changed (it doesn't apply here)
                return;

            // The base class handles every other message first; only then is the cached data
            // recomputed.
            base.ProcessPublisherEvent(s);

            // Before the first non-empty response there is nothing to recompute.
            if (xData == null)
                return;

            // Unlike the initial load, only the items IncludeItem accepts take part here.
            GetInitialData(xData.Descendants("Item").Where(x => IncludeItem(x)));

        }

        #endregion Constructor

        #region Private Methods
        /// <summary>
        /// Method to update the grid    
        /// </summary>
        void UpdateGrid()
        {
            if (xData == null)
                return;
            IEnumerable<XElement> items = xData.Descendants("Item").Where(x => IncludeItem(x));


        }


        /// <summary>
        /// Event handler for GetListItemsCompleted event 
        /// </summary>
        /// <param name="x">
        /// XElement containing the required XML data of the list item
        /// </param>
        private void _client_GetListItemsCompleted(XElement x)
        {
            // If no records returned just exit the processing.
            if (!x.HasElements)
                return;
            if (x != null)
            {
                // Cached before computing, because GetInitialData reads the FieldRef elements from
                // xData rather than from the items passed in.
                xData = x;

                // The first pass takes every Item, with no IncludeItem filtering.
                GetInitialData(xData.Descendants("Item"));

            }

        }

        /// <summary>
        /// Closes the loading dialog opened in the constructor, whatever the response holds.
        /// </summary>
        private void SharepointClient_GetListItemsCompleted(XElement obj)
        {
            WebPartControl.CloseLoadingDialog();
        }

        /// <summary>
        /// Method to initialize web part  
        /// </summary>
        /// <param name="costItems"></param>
        public void GetInitialData(IEnumerable<XElement> costItems)
        {
            // The current culture sets the decimal and group separators for the value and target
            // parsing below; under en-US, "1,250.50" reads as 1250.5.
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            // Holds one entry per item that has a value, or that has no value but a target in the
            // target column; every aggregate below is taken over this list.
            List<ProgressIndicatorItem> _indicatorPieItem = new List<ProgressIndicatorItem>();

            long CostItemCount = 0;

            #region Get Value Fields
            // The field list is read from xData, so xData must be set before this public method
            // runs; both callers in this class set it first.
            string valueFieldName = string.Empty;
            if (!String.IsNullOrEmpty(WebPartProperties.ValueColumnName))
            {
                // Single needs exactly one FieldRef with the configured name and throws if there
                // are none or several. The name read back equals the configured name, so the
                // lookup serves as a check that the column is in the view.
                var valueFields = xData.Descendants("FieldRef").Single(item => item.Attribute("Name").Value == WebPartProperties.ValueColumnName);
                valueFieldName = valueFields.Attribute("Name").Value;

            }

            string targetValueFieldName = string.Empty;
            if (!String.IsNullOrEmpty(WebPartProperties.TargetValueColumnName))
            {
                // Same check for the target column.
                var valueFields = xData.Descendants("FieldRef").Single(item => item.Attribute("Name").Value == WebPartProperties.TargetValueColumnName);
                targetValueFieldName = valueFields.Attribute("Name").Value;

            }

            #endregion

            #region Get Values

            XElement costItem;
            foreach (XElement e in costItems)
            {
                costItem = e;

                CostItemCount += 1;

                // Items with a value take this branch; the target comes from the item's own column
                // when one is configured, otherwise from the fixed TargetValue.
                if (!string.IsNullOrEmpty(costItem.Attribute(valueFieldName).Value))
                {
                    string values = costItem.Attribute(valueFieldName).Value;

                    if (!String.IsNullOrEmpty(values))
                    {
                        string targets;
                        if (!String.IsNullOrEmpty(targetValueFieldName))
                        {
                            targets = costItem.Attribute(targetValueFieldName).Value;
                        }
                        else
                            targets = WebPartProperties.TargetValue;

                        // An empty target reads as "0", so this item's target is 0.
                        string target = String.IsNullOrEmpty(targets) ? "0" : targets;


                        double vals, targs;
                        // The TryParse results are not checked. A failed parse leaves 0, so a
                        // value such as "n/a" counts as 0 and the item is still added.
                        bool convResult = Double.TryParse(values, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, ci, out vals);
                        convResult = Double.TryParse(target, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, ci, out targs);

                        // The entry's title is the item's ListIdField attribute.
                        _indicatorPieItem.Add(new ProgressIndicatorItem(costItem.Attribute(WebPartProperties.ListIdField).Value, vals, targs));
                    }
                }
                else
                    if (!String.IsNullOrEmpty(targetValueFieldName))
                    {
                        // Items without a value but with a target in the target column are still
                        // added, with an actual value of 0. They therefore count toward the target
                        // sum, the Average and the item count.
                        if (!string.IsNullOrEmpty(costItem.Attribute(targetValueFieldName).Value.ToString()))
                        {
                            string targets;
                            if (!String.IsNullOrEmpty(targetValueFieldName))
                            {
                                targets = costItem.Attribute(targetValueFieldName).Value;
                                // Dollar and pound signs are stripped before parsing, in this
                                // branch only.
                                targets = targets.Replace("$", "");
                                targets = targets.Replace("£", "");

                            }
                            else
                                targets = WebPartProperties.TargetValue;

                            double targs = 0;
                            bool convResult = Double.TryParse(targets, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, ci, out targs);
                            _indicatorPieItem.Add(new ProgressIndicatorItem(costItem.Attribute(WebPartProperties.ListIdField).Value, 0.0, targs));
                        }

                    }


            }
            double _totalActualCost = 0.0;
            double _totalTargetCost = 0.0;

            if (!String.IsNullOrEmpty(targetValueFieldName))
            {
                // With a target column, the overall target is the sum of the per-item targets of
                // the added items only; items skipped above add nothing.
                _totalTargetCost = _indicatorPieItem.Sum(item => item.TotalCost);
            }
            else if (!String.IsNullOrEmpty(WebPartProperties.TargetValue))
            {

                // A fixed target is first parsed with Float and AllowThousands in the current
                // culture. If that fails it is parsed with Number in the UI culture, and if both
                // fail the target stays 0.
                if (!double.TryParse(WebPartProperties.TargetValue, NumberStyles.Float | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, ci, out _totalTargetCost))
                    double.TryParse(WebPartProperties.TargetValue, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentUICulture, out _totalTargetCost);
            }


            #endregion


            string aggregate = WebPartProperties.AggregationMode;
            // Any mode other than the four below leaves the actual total at 0.
            switch (aggregate)
            {
                case "Sum":
                    if (_indicatorPieItem.Count > 0)
                    {
                        _totalActualCost = _indicatorPieItem.Sum(item => item.ActualCost);
                    }
                    else
                        _totalActualCost = 0;
          
                    break;
                case "Average":
                    // Average throws on an empty sequence, hence the count guard.
                    if (_indicatorPieItem.Count > 0)
                    {
                        _totalActualCost = _indicatorPieItem.Average(item => item.ActualCost);
                    }
                    else
                        _totalActualCost = 0;
                    break;
                case "Median":
                    double[] values = new double[_indicatorPieItem.Count()];
                    int index = 0;
                    foreach (ProgressIndicatorItem item in _indicatorPieItem)
                    {
                        // A double always formats to a non-empty string, so each item is copied
                        // and the array is filled to its full length.
                        if (!String.IsNullOrEmpty(item.ActualCost.ToString()))
                        {
                            values[index] = item.ActualCost;
                            index += 1;
                        }
                    }
                    // An empty item list gives 0 instead of calling Median on an empty array.
                    if (values.Length > 0)
                    {
                        _totalActualCost = values.Median();
                    }
                    else
                        _totalActualCost = 0;

                    break;
                // Count mode sets both sides. The target is the number of all items passed in when
                // a target column is set, otherwise the fixed TargetValue as parsed above, rounded
                // to a whole number, otherwise the number of added items. The value is
                // the number of added items, so 7 added out of 10 passed in shows 7 of 10.
                case "Count":
                    long count;
                    if (!string.IsNullOrEmpty(targetValueFieldName))
                    {
                        List<string> listValues = new List<string>();

                        // Walks every item passed in, including the ones skipped above, and reads
                        // each one's target attribute.
                        foreach (XElement e in costItems)
                        {
                            costItem = e;
                            string targetValue = costItem.Attribute(targetValueFieldName).Value;
                            listValues.Add(targetValue);
                        }
                        count = listValues.Count;
                    }
                    else if (!string.IsNullOrEmpty(WebPartProperties.TargetValue))
                    {
                        // Convert.ToInt64 rounds halves to even, so a target of 2.5 counts as 2
                        // and 3.5 as 4.
                        count = Convert.ToInt64(_totalTargetCost);
                    }
                    else
                    {
                        count = _indicatorPieItem.Count<ProgressIndicatorItem>();
                    }
                    _totalTargetCost = count;
                    _totalActualCost = _indicatorPieItem.Count<ProgressIndicatorItem>();
                    break;

            }

            // The actual value goes first and the target second; the control derives the fill
            // ratio from these two numbers.
            _progressIndicator.PopulateIndicator(_totalActualCost , _totalTargetCost);

        }
        #endregion Private Methods

 


    }
}
