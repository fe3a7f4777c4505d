/*
 * Reads web part settings from the startup parameters into static properties, asks the base
 * class's `_client` for the configured list view's items, and hands them to a `MainPage` that
 * draws a task look-ahead grid by week, month or year. The constructor stores the settings,
 * attaches the completion handler, starts the request behind a loading dialog, wraps `MainPage` in
 * a styled border, and sets that border as the content. When items arrive, `CreateGrid` picks a
 * layout from `period` and `datesAcrossTop` and queues the drawing. Because the settings are
 * static, each new `LayoutRoot` overwrites the values every other instance reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;

using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;

using System.Windows.Browser;

namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    /// <summary>
    /// Together with `RegisterScriptableObject` in the constructor, this exposes the instance to
    /// page script under the name "LayoutRoot".
    /// </summary>
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    {
        Grid grid = new Grid();

        /// <summary>
        /// Holds the last item set returned by `_client`, and stays null until the first
        /// completion. `CreateGrid` does nothing while it is null.
        /// </summary>
        XElement taskItems;

        MainPage _mainPage;

        /// <summary>
        /// Compared to the exact string "True" in `CreateGrid`, so any other value, including null
        /// or "true", selects the Reverse layouts.
        /// </summary>
        string datesAcrossTop;

        #region CalendarProperties

        /// <summary>
        /// Private setters mean only this class assigns these values. The internal getters let
        /// other classes in the assembly, such as the grid-building code, read them.
        /// </summary>
        static internal string titleColumn { get; private set; }
        static internal string dueDateColumn { get; private set; }
        static internal string descriptionColumn { get; private set; }
        static internal string period { get; private set; }
        static internal string maxLookAhead { get; private set; }
        static internal string maxTasksDisplayedPerPeriod { get; private set; }
        static internal string categoryColumn { get; private set; }
        static internal string showOverdue { get; private set; }
        static internal string showCompleted { get; private set; }
        static internal string statusColumn { get; private set; }
        static internal string statusColumnCompleted { get; private set; }
        static internal string priorityColumn { get; private set; }
        static internal string priorityValue { get; private set; }
        static internal string WebUrl { get; private set; }
        static internal string listName { get; private set; }
        static internal string webPartBorderThickness { get; private set; }
        static internal string webPartBorderColor { get; private set; }
        static internal string rowHeaderWidth { get; private set; }
        static internal string columnWidth { get; private set; }
        static internal string buttonFormat { get; private set; }

        #endregion

        public LayoutRoot(System.Collections.Generic.IDictionary<string, string> properties)
            : base("TaskLookAhead", properties)
        {
           
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);

            #region Properties

            // Each key is read with the dictionary indexer, so under the `IDictionary` contract a
            // missing key throws `KeyNotFoundException` rather than yielding null.
            titleColumn = properties["titleColumn"];
            dueDateColumn = properties["dueDateColumn"];
            maxLookAhead = properties["maxLookAhead"];
            maxTasksDisplayedPerPeriod = properties["maxTasksDisplayedPerPeriod"];
            // A null or empty value falls back to 10 tasks per period.
            if (String.IsNullOrEmpty(maxTasksDisplayedPerPeriod)) maxTasksDisplayedPerPeriod = "10";
            period = properties["period"];
            categoryColumn = properties["categoryColumn"];
            showOverdue = properties["showOverdue"];
            showCompleted = properties["showCompleted"];
            descriptionColumn = properties["descriptionColumn"];
            statusColumn = properties["statusColumn"];
            // The settings key is "completedStatusValue", not "statusColumnCompleted".
            statusColumnCompleted = properties["completedStatusValue"];
            webPartBorderThickness = properties["webPartBorderThickness"];
            webPartBorderColor = properties["webPartBorderColor"];
            priorityColumn = properties["priorityColumn"];
            priorityValue = properties["priorityValue"];
            datesAcrossTop = properties["datesAcrossTop"];
            // The list name comes from the inherited `_list` field, not from `properties`.
            listName = _list;
            WebUrl = properties["webUrl"];

            columnWidth = properties["columnWidth"];
            // Widths stay strings here. Empty values default to 80 for columns and 100 for the row
            // header.
            if (String.IsNullOrEmpty(columnWidth)) columnWidth = "80";

            rowHeaderWidth = properties["rowHeaderWidth"];
            if (String.IsNullOrEmpty(rowHeaderWidth)) rowHeaderWidth = "100";

            buttonFormat = properties["buttonFormat"];
            #endregion

            _mainPage = new MainPage();

            // The handler is attached before `BeginGetListViewItems` starts, so the completion
            // cannot be missed. Each completion replaces `taskItems` and rebuilds the grid.
            _client.GetListItemsCompleted += (x2) =>
            {
                taskItems = x2;
                CreateGrid();
            };

            ShowLoadingDialog();
            _client.BeginGetListViewItems(_list, _listView);         


            Border border = new Border();
            border.Child = grid;
            grid.Children.Add(_mainPage);
           
            Content = border;
           
            
            _mainPage._grid.Width = this.Width;

            #region ColorsAndStyles
            if (string.IsNullOrEmpty(webPartBorderColor))
                webPartBorderColor = "LightGray";

            // `ToColor` yields a nullable color, and a name it cannot convert becomes the default
            // `Color`.
            Color webPartBorderActualColor = webPartBorderColor.ToColor().GetValueOrDefault();

            // A thickness of "0" removes the border and pulls it out by one pixel with a negative
            // margin.
            if (webPartBorderThickness == "0" && !String.IsNullOrEmpty(webPartBorderThickness))
            {
                border.Margin = new Thickness(-1);
                border.BorderThickness = new Thickness();
            }
            else if (!String.IsNullOrEmpty(webPartBorderThickness))
            {
                border.BorderThickness = new Thickness(Convert.ToDouble(webPartBorderThickness));
                border.BorderBrush = new SolidColorBrush(webPartBorderActualColor);
            }
            else if (String.IsNullOrEmpty(webPartBorderThickness))
            {
                // With no thickness set, the border is 1 pixel of `Colors.LightGray`, whatever
                // `webPartBorderColor` holds.
                border.BorderThickness = new Thickness(Convert.ToDouble(1));
                border.BorderBrush = new SolidColorBrush(Colors.LightGray);
            }
            #endregion
        }

        void CreateGrid()
        {
            if (taskItems == null) return;
            switch (period)
            {
                case "Week":
                    if (datesAcrossTop == "True")
                    {
                        // `BeginInvoke` only queues the drawing, so `CloseLoadingDialog` below
                        // runs before any grid is built.
                        Dispatcher.BeginInvoke(() => {
                            _mainPage.CreateWeekGrid(taskItems);
                        });
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() => {
                            _mainPage.CreateReverseWeekGrid(taskItems);
                        });
                    }
                    break;
                case "Month":
                    if (datesAcrossTop == "True")
                    {
                        Dispatcher.BeginInvoke(() => {
                            _mainPage.CreateMonthGrid(taskItems);
                        });
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            _mainPage.CreateReverseMonthGrid(taskItems);
                        });
                    }
                    break;
                case "Year":
                    if (datesAcrossTop == "True")
                    {
                        Dispatcher.BeginInvoke(() => {
                            _mainPage.CreateYearGrid(taskItems);
                        });
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            _mainPage.CreateReverseYearGrid(taskItems);
                        });
                    }
                    break;
                // An unrecognized or null period draws nothing, but the loading dialog is still
                // closed.
                default:
                    break;
            }
            // Any exception from closing the dialog is swallowed, so a failed close does not
            // escape the completion handler.
            try
            {
                CloseLoadingDialog();
            }
            catch { }
        }

    }
}
