/*
 * Declares the constants, shared static settings and per-instance fields of a control class that
 * ScriptableType marks as exposed to browser script. The static properties have private setters,
 * so only code inside LayoutRoot can assign them, yet every instance reads the same values. The
 * instance fields hold the parsed XML, the tab items, the chart references and the filtered
 * results for one control.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using VALLEMEX.WebParts.TaskDashboardModel;


using System.Resources;
using System.Windows.Browser;
using System.Windows;
using VALLEMEX.WebParts.Common;

using System.Xml.Linq;
using Visifire.Charts;

namespace VALLEMEX.WebParts.TaskDashboardWebPart
{
    [ScriptableType]
    public partial class LayoutRoot : DataWebPartControl
    {
        /// <summary>
        /// The pattern keeps only year and month, so values in the same month format identically,
        /// while the day pattern below also keeps the day.
        /// </summary>
        const string DATE_FORMAT_STRING = "yyyy-MM";
        const string DATE_FORMAT_STRING_DAY = "yyyy-MM-dd";

        /// <summary>
        /// Static storage means a second control on one page overwrites these values for the first.
        /// </summary>
        internal static string groupColumn { get; private set; }
        internal static string categoryColumn { get; private set; }
        internal static string dueDateColumn { get; private set; }
        internal static string startDateColumn { get; private set; }
        internal static string statusColumn { get; private set; }

        internal static string completeStatusValue { get; private set; }
        internal static string inProgressStatusValue { get; private set; }
        internal static string futureStatusValue { get; private set; }
        internal static string calendarViewPeriods { get; private set; }
        internal static string calendarViewPeriodLabels { get; private set; }

        internal static string completedDateColumn { get; private set; }

        /// <summary>
        /// Each tab has a paired flag and label text.
        /// </summary>
        internal static bool listTabV { get; private set; }
        internal static string listTabText { get; private set; }

        internal static bool calenderTabV { get; private set; }
        internal static string calenderTabText { get; private set; }

        internal static bool completeTabV { get; private set; }
        internal static string completeTabText { get; private set; }

        internal static bool avgTabV { get; private set; }
        internal static string avgTabText { get; private set; }

        internal static bool showOtherTask { get; private set; }
        internal static string behindStatusValue { get; private set; }
        internal static bool userFirstStatusNameAsTooltip { get; private set; }

        XElement taskItems;
        Grid grid;
        TabItem listTabItem, calenderTabItem, completeTabItem, avgTabItem;
        /// <summary>
        /// Lazily evaluated if it holds a LINQ query.
        /// </summary>
        IEnumerable<XElement> resultItems;
        List<string> listCatogories;
        Visifire.Charts.Chart avgOverRunChart, taskDashChart;

    }
}
