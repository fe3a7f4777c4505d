/*
 * Holds small predicate and selector helpers for the dashboard's task data, where each task is an
 * XElement whose fields are attributes. Each one reads a single attribute and either tests it,
 * parses it, or returns it, so it matches the shape of a LINQ Where, GroupBy or Select delegate.
 * The static ones read column-name fields such as dueDateColumn and statusColumn, which must be
 * set first. Others unwrap grouping keys, chart series counts, or avgOverrun values.
 * XElement.Attribute returns null for a missing attribute, so any helper here whose attribute is
 * absent throws NullReferenceException when it reads Value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Browser;
using VALLEMEX.WebParts.Common;
using Visifire.Charts;
using VALLEMEX.WebParts.TaskDashboardModel;
using Visifire.Commons;

namespace VALLEMEX.WebParts.TaskDashboardWebPart
{
    public partial class LayoutRoot : DataWebPartControl
    {
        //Calculate Color
        #region Overdue
        private static bool isNullOdueDate(XElement i)
        {
            // Returns true when the due-date attribute has text, so it passes items with a date
            // and drops blank ones.
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetDueDateO(XElement i)
        {
            // DateTime.Parse uses the current culture and throws FormatException on blank or
            // unparsable text, so filter with a presence check such as the one above first.
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullLateDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetLateDateO(XElement i)
        {
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private string GetCatOverdue(XElement i)
        {
            // Returns the row's id attribute; the result is a plain string key, so rows with equal
            // ids fall into one group if this is used as a GroupBy key.
            return i.Attribute(_idField).Value;
        }

        private string GetTeamLeaderOverdue(XElement i)
        {
            return i.Attribute(_idField).Value;
        }
        #endregion

        #region In-Progress
        private static bool isNullDate(XElement i)
        {
            // This is the inverse of the presence checks: it is true only when the due date is
            // blank, which picks out undated items.
            return string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullIProDate(XElement i)
        {
            // Every date check in this region reads dueDateColumn; none of them reads a separate
            // start or late-date attribute.
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullLaterDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetLateDateIPro(XElement i)
        {
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullLaterStart(XElement i)
        {
            // Despite the name, this checks the due-date column, not a start column, and is true
            // when a value is present.
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetLateStartIPro(XElement i)
        {
            // Parses the same due-date attribute as GetLateDateIPro, so both return equal values
            // for any row.
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private string GetCatInPro(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        private string GetteamLeaderIPro(XElement i)
        {
            return i.Attribute(_idField).Value;
        }
        #endregion

        #region Due Soon
        private static bool isNullFDate(XElement i)
        {
            // True for a blank due date; the other checks in this region are its negation.
            return string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullFLaterDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullFDueDateGreaterThanOrEqual30(XElement i)
        {
            // Only tests that a due date is present; no 30-day comparison is made here, so any day
            // range must be applied by the caller after parsing.
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetFDueDateDate(XElement i)
        {
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullDueDate29(XElement i)
        {
            // Like the check above, this applies no 29-day bound and only requires a non-empty due
            // date.
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetDueDate29(XElement i)
        {
            // Throws FormatException for blank text, so it relies on a presence check running
            // before it in the same query.
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private string GetRespFutureCat(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        private string GetTlruFutureCat(XElement i)
        {
            return i.Attribute(_idField).Value;
        }
        #endregion

        #region Completed 
        private static bool isNullCom(XElement i)
        {
            // True when the due date is blank; rows with any due-date text, even unparsable text,
            // return false.
            return string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullComDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullComLaterDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetComLateDate(XElement i)
        {
            // The late date and the planned completion date below both parse the due-date
            // attribute, so they cannot differ for a single row.
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullComPDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetPComDate(XElement i)
        {
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private string GetCatComplete(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        private string GetTlComplete(XElement i)
        {
            return i.Attribute(_idField).Value;
        }


        #endregion

        #region On-Going
        private static bool isNullOngoingDate(XElement i)
        {
            // Selects on-going items that have no due date.
            return string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullOngoingFutDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isDueSoonDate(XElement i)
        {
            // Only checks presence; whether the date is soon must be decided by comparing the
            // value GetDueSoonDate returns.
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetDueSoonDate(XElement i)
        {
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullOngoingProDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetOnGoingProDate(XElement i)
        {
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private string GetcatOngoing(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        private string GetTlrOngoing(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        #endregion

        private static bool isNullOtherDate(XElement i)
        {
            // True when the due date is blank. The predicates after it are its negation, so
            // together they split every row into one of two sets.
            return string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullOtherFutDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullOtherLaterDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetOtherLateDate(XElement i)
        {
            // Parses the due-date attribute, which also serves as the later and start date in this
            // group.
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullOtherStartDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetOtherStartDate(XElement i)
        {
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private string GetCatOther(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        private string GetTlOther(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        private static bool isNullExtraDate(XElement i)
        {
            // True when the due date is blank, the negation of the three presence checks that
            // follow.
            return string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullExtraFutDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullExtraLaterDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetExtraLateDate(XElement i)
        {
            // Same parse as GetExtraStartDate; a row with due date text that is not a date throws
            // here.
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        private static bool isNullExtraStartDate(XElement i)
        {
            return !string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value);
        }

        private static DateTime GetExtraStartDate(XElement i)
        {
            return DateTime.Parse(i.Attribute(dueDateColumn).Value);
        }

        //End

        //Project-Detail-Table
        #region Overdue

        private static bool isOverdue(XElement overdue)
        {
            if (!string.IsNullOrEmpty(behindStatusValue))
            {
                // When a behind-status list is configured, only that list decides. It is a
                // substring test, so with a list of "Late,Blocked" a status of "Late" returns
                // true, and an empty status also returns true because every string contains "".
                return behindStatusValue.Contains(overdue.Attribute(statusColumn).Value);
            }

            // Otherwise a dated item is overdue only if its date is before DateTime.Today and it
            // is not complete. A due date of today is not overdue, since Parse yields midnight and
            // that is not less than Today. An undated item counts as overdue whenever it is not
            // complete.
            return !string.IsNullOrEmpty(overdue.Attribute(dueDateColumn).Value) ? DateTime.Parse(overdue.Attribute(dueDateColumn).Value) < DateTime.Today && overdue.Attribute(statusColumn).Value != completeStatusValue : overdue.Attribute(statusColumn).Value != completeStatusValue;
        }

        private static bool isGroupCat(XElement calOver)
        {
            // Needs both group and category. Because && short-circuits, a blank group means the
            // category attribute is never read, so a missing category does not throw then.
            return !string.IsNullOrEmpty(calOver.Attribute(groupColumn).Value) && !string.IsNullOrEmpty(calOver.Attribute(categoryColumn).Value);
        }

        private string GetOverdueId(XElement i)
        {
            // The id getters in this part all return the same id attribute; they differ only by
            // name.
            return i.Attribute(_idField).Value;
        }
        #endregion

        #region In-Progress

        private string GetInProId(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        #endregion

        #region Due Soon

        private string GetNearId(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        #endregion

        #region Completed

        private static bool isComplete(XElement complete)
        {
            // Status must equal the complete value and the due-date attribute must exist, but an
            // empty due-date value still passes. isDueDateC is the separate check that the value
            // is non-empty. Status is read first, so a missing status attribute throws before the
            // date is checked.
            return complete.Attribute(statusColumn).Value == completeStatusValue && complete.Attribute(dueDateColumn) != null;
        }

        private static bool isGroupCatC(XElement calC)
        {
            return !string.IsNullOrEmpty(calC.Attribute(groupColumn).Value) && !string.IsNullOrEmpty(calC.Attribute(categoryColumn).Value);
        }

        private static bool isDueDateC(XElement compD)
        {
            // True for a non-empty due date; a row with an empty due-date attribute passes
            // isComplete but fails here.
            return !string.IsNullOrEmpty(compD.Attribute(dueDateColumn).Value);
        }
        #endregion

        #region In-Progress

        private string GetInProDateId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private static bool isInProGroupC(XElement inPro)
        {
            // Same group-and-category rule as isGroupCat, with group read first.
            return !string.IsNullOrEmpty(inPro.Attribute(groupColumn).Value) && !string.IsNullOrEmpty(inPro.Attribute(categoryColumn).Value);
        }

        private string GetInProR(XElement xp)
        {
            return xp.Attribute(_idField).Value;
        }
        #endregion

        #region Furture

        private static bool isGroupC(XElement fut)
        {
            // Requires both a non-empty group and a non-empty category.
            return !string.IsNullOrEmpty(fut.Attribute(groupColumn).Value) && !string.IsNullOrEmpty(fut.Attribute(categoryColumn).Value);
        }

        private string GetFutureR(XElement xf)
        {
            return xf.Attribute(_idField).Value;
        }

        #endregion

        #region Completed

        private string GetComTlrupId(XElement x)
        {
            // Each completed-table getter from here returns the id attribute, so selectors built
            // from any of them give identical keys.
            return x.Attribute(_idField).Value;
        }

        private string GetComRespId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private string GetComDelayId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private string GetComRemarksId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private string GetComRespTlruId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private string GetComDelayRemarkId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private static bool isPcomplete(XElement complete)
        {
            // Same test as isComplete: status equal to the complete value and a due-date attribute
            // present, whatever its value.
            return complete.Attribute(statusColumn).Value == completeStatusValue && complete.Attribute(dueDateColumn) != null;
        }

        private static bool isPGroupC(XElement comR)
        {
            // Requires both group and category text; a blank group skips the category read.
            return !string.IsNullOrEmpty(comR.Attribute(groupColumn).Value) && !string.IsNullOrEmpty(comR.Attribute(categoryColumn).Value);
        }

        private static bool isPDueDateC(XElement compD)
        {
            // Rejects completed rows whose due-date attribute is present but empty.
            return !string.IsNullOrEmpty(compD.Attribute(dueDateColumn).Value);
        }

        private string GetPComDateId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private static bool isInProProG(XElement inProR)
        {
            // Same group-then-category presence rule as the other group checks.
            return !string.IsNullOrEmpty(inProR.Attribute(groupColumn).Value) && !string.IsNullOrEmpty(inProR.Attribute(categoryColumn).Value);
        }

        private string GetInProgRId(XElement xp)
        {
            return xp.Attribute(_idField).Value;
        }

        private static bool isPGroupFc(XElement futR)
        {
            // True only when both the group and the category have text.
            return !string.IsNullOrEmpty(futR.Attribute(groupColumn).Value) && !string.IsNullOrEmpty(futR.Attribute(categoryColumn).Value);
        }

        private string GetPFutureR(XElement xf)
        {
            return xf.Attribute(_idField).Value;
        }

        private string GetCompId(XElement x)
        {
            // Returns the id attribute, like the other getters in this region.
            return x.Attribute(_idField).Value;
        }

        private string GetCompRespId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private string GetCompTlruId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private string GetCompRemarkId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private string GetCompTlrupDId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }

        private string GetCompRespDId(XElement x)
        {
            return x.Attribute(_idField).Value;
        }
        #endregion

        //Chart
        #region Overdue
        private static bool isCalenderCat(XElement calenderCat)
        {
            // Reads category first and group second, the reverse order of isGroupCat. A blank
            // category stops the check before the group attribute is read.
            return !string.IsNullOrEmpty(calenderCat.Attribute(categoryColumn).Value) && !string.IsNullOrEmpty(calenderCat.Attribute(groupColumn).Value);
        }

        private static string GetCalenderCat(XElement calenderCat)
        {
            // Returns the raw category text with no trimming, so values that differ only in case
            // or spacing stay as separate keys.
            return calenderCat.Attribute(categoryColumn).Value;
        }

        private static string getOverdueGroupName(IGrouping<string, XElement> cCat)
        {
            // Returns the grouping key, which is whatever key the GroupBy produced; it holds a
            // group name only if the grouping was done by group.
            return cCat.Key;
        }

        private static string getOverdueCatName(IGrouping<string, XElement> cCat)
        {
            // Identical to the method above; it yields a category only when the grouping key was
            // the category.
            return cCat.Key;
        }
        #endregion

        #region Upcoming

        private static string GetUpcomingGroName(KeyValuePair<string, double> i)
        {
            // Returns the dictionary key of a name and value pair and discards the number.
            return i.Key;
        }

        private static int GetUpcomingCat(DataSeries i)
        {
            // Counts the points already added to the Visifire series, so an empty series gives 0.
            return i.DataPoints.Count;
        }
        #endregion

        #region Completed

        private static double GetCompAVOver(avgOverrun i)
        {
            // The avgOverrun selectors in this region and the next all return the value member
            // unchanged; they differ only by name.
            return i.value;
        }

        private static double GetCompAVOver2(avgOverrun i)
        {
            return i.value;
        }

        private static double GetCompLook(avgOverrun i)
        {
            return i.value;
        }

        private static double GetCompLook2(avgOverrun i)
        {
            return i.value;
        }

        #endregion

        #region Chart-Other-Calculations
        private static string GetCompGName1(KeyValuePair<string, double> i)
        {
            return i.Key;
        }

        private static double GetCompO(KeyValuePair<string, List<avgOverrun>> i)
        {
            // Takes the first entry of the list. An empty list throws ArgumentOutOfRangeException,
            // and a null list throws ArgumentNullException.
            return i.Value.ElementAt(0).value;
        }

        private static double GetCompAverageO(avgOverrun i)
        {
            // Returns the value member, the same as every other avgOverrun selector here.
            return i.value;
        }

        private static double GetCompAvDo(avgOverrun i)
        {
            return i.value;
        }

        private static double GetCompDaysT(avgOverrun i)
        {
            return i.value;
        }

        private static double GetCompDaysT2(avgOverrun i)
        {
            return i.value;
        }

        private static double GetCompbt(avgOverrun i)
        {
            return i.value;
        }

        private static double GetCompbt2(avgOverrun i)
        {
            return i.value;
        }

        private static double GetCompatr(avgOverrun i)
        {
            return i.value;
        }

        private static double GetCompPCo(avgOverrun i)
        {
            // Returns the value member with no rounding or scaling.
            return i.value;
        }

        #endregion

        #region Catelog-Diff-Chart

        private static List<string> GetCG(KeyValuePair<string, List<string>> i)
        {
            // Returns the list stored in the pair, not a copy, so changing it also changes the
            // list held by the source dictionary.
            return i.Value;
        }

        private static string GetGrouName(KeyValuePair<string, double> i)
        {
            // Returns only the key of a name and number pair, as GetUpcomingGroName does.
            return i.Key;
        }
        #endregion
    }
}
