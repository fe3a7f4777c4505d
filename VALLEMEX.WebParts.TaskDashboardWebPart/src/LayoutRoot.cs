/*
 * Turns clicks on chart data points, images and text blocks into a TaskDashboardChanged XElement,
 * whose Items attribute is built by GetDelimitedString from the clicked control's Tag, and passes
 * it to SendEvent. Most of the rest is small predicates, key selectors and projections over task
 * XElements, shaped to be handed to LINQ Where, Select, GroupBy and OrderBy calls. They read
 * attributes whose names are held in fields such as groupColumn, categoryColumn, statusColumn,
 * dueDateColumn, startDateColumn and _idField. Grouping helpers wrap each group as a groupCategory
 * holding its key text and first element. The status predicates sort those children into complete,
 * overdue, in-progress and future by comparing status text with configured status values and dates
 * with today.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Linq;

using System.Windows.Input;
using VALLEMEX.WebParts.Common;
using System.Text.RegularExpressions;
using Visifire.Charts;
using VALLEMEX.WebParts.TaskDashboardModel;

namespace VALLEMEX.WebParts.TaskDashboardWebPart {
  public partial class LayoutRoot : VALLEMEX.WebParts.Common.DataWebPartControl {

    /// <summary>
    /// Expects the point's Tag to be a List&lt;string&gt; with at least two entries; any other Tag
    /// type makes the cast throw, and a shorter list throws IndexOutOfRangeException on Val[1].
    /// </summary>
    void bwDataPoint_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      DataPoint dpItem = sender as DataPoint;
      string[] Val = ((List<string>)dpItem.Tag).ToArray();
      // When the first two entries match, the second is blanked so the value is not sent twice,
      // e.g. ["Open","Open"] becomes ["Open",""] before it is joined.
      if (Val[0] == Val[1]) { Val[1] = ""; }
      var clickItems = new XElement("TaskDashboardChanged", new XAttribute("Items", GetDelimitedString(Val)));
      SendEvent(clickItems);
    }
    /// <summary>
    /// Here the Tag is an array of string lists, and only the first list is sent; any further lists
    /// in the array are ignored.
    /// </summary>
    void avgP_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      DataPoint dpItem = sender as DataPoint;
      string[] Val = ((List<string>[])dpItem.Tag)[0].ToArray();
      var clickItems = new XElement("TaskDashboardChanged", new XAttribute("Items", GetDelimitedString(Val)));      
      SendEvent(clickItems);
    }
    void posP_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      DataPoint dpItem = sender as DataPoint;
      // The Tag holds one string, so it is wrapped in a one-element array to reuse the same
      // GetDelimitedString path as the other handlers.
      string[] Val = new string[1] { dpItem.Tag as string };
      var clickItems = new XElement("TaskDashboardChanged", new XAttribute("Items", GetDelimitedString(Val)));      
      SendEvent(clickItems);
    }
    void dataPO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      DataPoint dpItem = sender as DataPoint;
      // The Tag is read with "as", so a Tag that is not a string[] reaches GetDelimitedString as
      // null rather than throwing here.
      string[] Val = dpItem.Tag as string[];
      var clickItems = new XElement("TaskDashboardChanged", new XAttribute("Items", GetDelimitedString(Val)));      
      SendEvent(clickItems);
    }
    void img_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Same pattern as the data point handlers, but the sender is an Image whose Tag carries the
      // string[] to send.
      Image iItem = sender as Image;
      string[] Val = iItem.Tag as string[];
      var clickItems = new XElement("TaskDashboardChanged", new XAttribute("Items", GetDelimitedString(Val)));      
      SendEvent(clickItems);
    }
    void tx_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // TextBlock counterpart of the image handler; the Tag must be a string[] for anything other
      // than null to be sent.
      TextBlock iItem = sender as TextBlock;
      string[] Val = iItem.Tag as string[];
      var clickItems = new XElement("TaskDashboardChanged", new XAttribute("Items", GetDelimitedString(Val)));      
      SendEvent(clickItems);
    }
    /// <summary>
    /// Picks tooltip text from statusValue, falling back to status. "A;B" gives "A", ";B" gives
    /// status, "A" gives "A", and null or "" gives status.
    /// </summary>
    private string SetToolTip(string statusValue, string status) {
      string toolTip = string.Empty;
      if (!string.IsNullOrEmpty(statusValue)) {
        // Only the text before the first semicolon is shown; anything after it is dropped from the
        // tooltip.
        if (statusValue.Contains(";")) {
          string[] toolTipArr = statusValue.Split(';');
          if (toolTipArr != null) {
            if (toolTipArr.Length > 0) {
              if (string.IsNullOrEmpty(toolTipArr[0])) {
                toolTip = status;
              }
              else { toolTip = toolTipArr[0]; }
            }
          }
          else {
            toolTip = status;
          }
        }
        else {
          if (!string.IsNullOrEmpty(statusValue)) {
            toolTip = statusValue;
          }
          else {
            toolTip = status;
          }
        }
      }
      else {
        toolTip = status;
      }
      return toolTip;
    }
    
    /// <summary>
    /// Stores the new task XML and then rebuilds through CreateGrid; the assignment comes first so
    /// anything CreateGrid reads from taskItems is already the new data.
    /// </summary>
    private void UpdateTaskItems(XElement x2) {
      taskItems = x2;
      CreateGrid();
    }
    /// <summary>
    /// Wraps JoinIncludeItem as a plain bool predicate so it can be passed where a
    /// Func&lt;XElement,bool&gt; is expected.
    /// </summary>
    private bool JoinColumn(XElement i) {
      bool privilege = false;
      if (JoinIncludeItem(i))
        privilege = true;
      return privilege;
    }
    //************ To Get Group Column Attribute
    private static XAttribute GetGroupColumn(XElement task) {
      // Used as a GroupBy key selector; returns null for a task without that attribute.
      return task.Attribute(groupColumn);
    }

    private static string GetGroupValue(IGrouping<XAttribute, XElement> t) {
      // Reads the group attribute from the first element, which exists in every LINQ group; a
      // missing attribute throws NullReferenceException.
      return t.ElementAt(0).Attribute(groupColumn).Value;
    }

    private static groupCategory GetGroupName(IGrouping<XAttribute, XElement> t) {
      groupCategory gpsts;
      // Only the first element of each group is kept as groupChild, so later predicates judge the
      // whole group by that one task.
      return gpsts = new groupCategory() { groupName = t.Key.Value, groupChild = t.ElementAt(0) };
    }

    //************ To Group Column By Status
    private static bool GroupColumnGroupByCategory(groupCategory list) {
      bool privilege = false;
      // Keeps a group only when both its name and its first child's category text are non-empty; a
      // child lacking the category attribute throws instead of being skipped.
      if (!string.IsNullOrEmpty(list.groupName) && !string.IsNullOrEmpty(list.groupChild.Attribute(categoryColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static bool GroupColumnGroupByStatus(groupCategory list) {
        bool privilege = false;
        // Status grouping needs only a non-empty group name; the category is not checked here.
        if (!string.IsNullOrEmpty(list.groupName)) {
            privilege = true;
        }
        return privilege;
      }
    private static bool GroupColumnGroupByResponsible(groupCategory list) {
        bool privilege = false;
        // Same test as the status filter, kept as a separate predicate for the responsible-person
        // grouping.
        if (!string.IsNullOrEmpty(list.groupName)) {
            privilege = true;
        }
        return privilege;
      }
    private static string GroupColumnGroupByResponsibleSelect(groupCategory list) {
      // Projects each wrapped group to its name, so the following GroupBy merges groups that share
      // the same name text.
      return list.groupName;
    }

    private static string GroupColumnGroupByResponsibleGroupby(IGrouping<string, groupCategory> t) {
      return t.Key;
    }
    //************ To Group Column By StatusPercentage
    private static bool GroupColumnGroupByCategoryPercentage(groupCategory list) {
      bool privilege = false;
      // Identical test to the category filter above, used by the percentage grouping.
      if (!string.IsNullOrEmpty(list.groupName) && !string.IsNullOrEmpty(list.groupChild.Attribute(categoryColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static string GroupColumnGroupByCategoryPercentageSelect(groupCategory list) {
      return list.groupName;
    }

    private static string GroupColumnGroupByCategoryPercentageGroupby(IGrouping<string, groupCategory> t) {
      return t.Key;
    }
    //************ To Group Column By Priority
    private static bool GroupColumnGroupByPriority(groupCategory list) {
      bool privilege = false;
      // Reads the group value from the child rather than groupName, and also requires a non-empty
      // category.
      if (!string.IsNullOrEmpty(list.groupChild.Attribute(groupColumn).Value) && !string.IsNullOrEmpty(list.groupChild.Attribute(categoryColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static string GroupColumnGroupByPrioritySelect(groupCategory list) {
      // The category text becomes the key, so the priority view groups by category, not by the
      // group column.
      return list.groupChild.Attribute(categoryColumn).Value;
    }
    private static string GroupColumnGroupByPriorityGroupby(IGrouping<string, groupCategory> t) {
      return t.Key;
    }
    private static string GroupColumnGroupByPriorityOrderby(IGrouping<string, groupCategory> t) {
      // Keys sort as text, so "10" comes before "9" if categories are numeric strings.
      return t.Key;
    }

    //******************** To Select and Group By Status Name - StatusClickFunctionality ***************

    //************ To Group Status Name - StatusClickFunctionality: COMPLETE
    private static bool GroupColumnGroupByCategoryPercentageCompleteWhere(groupCategory complete) {
      bool privilege = false;
      // Exact, case-sensitive comparison; a status that only contains completeStatusValue does not
      // count as complete.
      if (complete.groupChild.Attribute(statusColumn).Value == completeStatusValue) {
        privilege = true;
      }
      return privilege;
    }
    private static XElement GroupColumnGroupByCategoryPercentageCompleteSelect(groupCategory complete) {
      return complete.groupChild;
    }
    //************ To Group Status Name - StatusClickFunctionality: OVERDUE
    private static bool GroupColumnGroupByCategoryPercentageOverdueWhere(groupCategory overdue) {
      // Two rule sets: with behindStatusValue configured, a status must appear in it; without it,
      // dates alone decide, except for undated tasks.
      bool privilege = false;
      if (!string.IsNullOrEmpty(behindStatusValue)) {
        // If either date is missing, no date test is possible, so the status alone decides,
        // provided it is not the complete value.
        if (string.IsNullOrEmpty(overdue.groupChild.Attribute(dueDateColumn).Value) || string.IsNullOrEmpty(overdue.groupChild.Attribute(startDateColumn).Value)) {
          // Contains is a substring test on behindStatusValue, so a list such as "Late;Blocked"
          // matches a status "Late"; an empty status also matches, because every string contains
          // "".
          if (behindStatusValue.Contains(overdue.groupChild.Attribute(statusColumn).Value) && (overdue.groupChild.Attribute(statusColumn).Value != completeStatusValue)) {
            privilege = true;
          }
        }
        else {
          // Both dates must lie strictly before today, e.g. due yesterday and started last week
          // passes, while due today fails; unparseable dates throw FormatException.
          if (behindStatusValue.Contains(overdue.groupChild.Attribute(statusColumn).Value) && (DateTime.Parse(overdue.groupChild.Attribute(dueDateColumn).Value) < DateTime.Today) && (DateTime.Parse(overdue.groupChild.Attribute(startDateColumn).Value) < DateTime.Today)) {
            if (overdue.groupChild.Attribute(statusColumn).Value != completeStatusValue) {
              privilege = true;
            }
          }
        }
      }
      else {
        // With no behind value, an undated task counts as overdue only if its status contains
        // futureStatusValue; note the direction of Contains is the reverse of the branch above.
        if (string.IsNullOrEmpty(overdue.groupChild.Attribute(dueDateColumn).Value) || string.IsNullOrEmpty(overdue.groupChild.Attribute(startDateColumn).Value)) {
          if (overdue.groupChild.Attribute(statusColumn).Value != completeStatusValue) {
            if (overdue.groupChild.Attribute(statusColumn).Value.Contains(futureStatusValue)) {
              privilege = true;
            }
          }
        }
        else {
          // Dated tasks need both dates strictly before today and a non-complete status, whatever
          // the status text otherwise is.
          if ((DateTime.Parse(overdue.groupChild.Attribute(dueDateColumn).Value) < DateTime.Today) && (DateTime.Parse(overdue.groupChild.Attribute(startDateColumn).Value) < DateTime.Today)) {
            if (overdue.groupChild.Attribute(statusColumn).Value != completeStatusValue) {
              privilege = true;
            }
          }
        }
      }
      return privilege;
    }
    private static XElement GroupColumnGroupByCategoryPercentageOverdueSelect(groupCategory overdue) {
      return overdue.groupChild;
    }
    //************ To Group Status Name - StatusClickFunctionality: INPROGRESS
    private static bool GroupColumnGroupByCategoryPercentageInprogressWhere(groupCategory inprogress) {
      bool privilege = false;
      // A task with a start date but no due date is in progress once the start is today or earlier
      // and its status appears in inProgressStatusValue.
      if (string.IsNullOrEmpty(inprogress.groupChild.Attribute(dueDateColumn).Value) && !string.IsNullOrEmpty(inprogress.groupChild.Attribute(startDateColumn).Value)) {
        if ((DateTime.Parse(inprogress.groupChild.Attribute(startDateColumn).Value) <= DateTime.Today) && (inProgressStatusValue.Contains(inprogress.groupChild.Attribute(statusColumn).Value))) {
          privilege = true;
        }
      }
      else {
        // In every other case, including both dates missing, only the status text is tested, and
        // the complete value is excluded.
        if ((inProgressStatusValue.Contains(inprogress.groupChild.Attribute(statusColumn).Value)) && (inprogress.groupChild.Attribute(statusColumn).Value != completeStatusValue)) {
          privilege = true;
        }
      }
      return privilege;
    }
    private static XElement GroupColumnGroupByCategoryPercentageInprogressSelect(groupCategory inprogress) {
      return inprogress.groupChild;
    }
    //************ To Group Status Name - StatusClickFunctionality: FUTURE
    private static bool GroupColumnGroupByCategoryPercentageFutureWhere(groupCategory future) {
      bool privilege = false;
      // When both dates are present, the due date must be after today and the status must appear
      // in futureStatusValue; a due date of today fails.
      if (!string.IsNullOrEmpty(future.groupChild.Attribute(dueDateColumn).Value) && !string.IsNullOrEmpty(future.groupChild.Attribute(startDateColumn).Value)) {
        if (string.IsNullOrEmpty(future.groupChild.Attribute(dueDateColumn).Value)) {
          if (futureStatusValue.Contains(future.groupChild.Attribute(statusColumn).Value)) {
            privilege = true;
          }
        }
        else {
          if ((DateTime.Parse(future.groupChild.Attribute(dueDateColumn).Value) > DateTime.Today) && (futureStatusValue.Contains(future.groupChild.Attribute(statusColumn).Value))) {
            privilege = true;
          }
        }
      }
      else {
        // With a date missing, any non-complete status found in futureStatusValue counts as
        // future.
        if (future.groupChild.Attribute(statusColumn).Value != completeStatusValue) {
          if (futureStatusValue.Contains(future.groupChild.Attribute(statusColumn).Value)) {
            privilege = true;
          }
        }
      }
      return privilege;
    }
    private static XElement GroupColumnGroupByCategoryPercentageFutureSelect(groupCategory future) {
      return future.groupChild;
    }

    //****************** To Select and Group By -IsStatistics - Calendar --> Menudropdown -- Category ************** 
    //******** By Status
    private string GroupColumnCalendarSelect(XElement i){
      // Projects a task to its id text; paired with the id GroupBy key below, tasks sharing an id
      // end up in one group.
      return i.Attribute(_idField).Value;
    }
    private string GroupColumnCalendarGroupby(XElement i) {
      return i.Attribute(_idField).Value;
    }

    //******* By StatusGCategory
    private static bool GroupColumnCalendarByDueDateOne(XElement i) {
      bool privilege = false;
      // Matches tasks without a due date, so they can be listed apart from dated ones.
      if (string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    /// <summary>
    /// Complement of the test above: true only when a due date is present.
    /// </summary>
    private static bool GroupColumnCalendarByDueDateTwo(XElement i) {
      bool privilege = true;
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnCalendarByDueDateOrderWhere(XElement i) {
      bool privilege = false;
      // Guards the OrderBy below; only elements that pass it should reach the DateTime.Parse key.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnCalendarByDueDateThree(XElement i) {
      // Sort key; parses with the current culture and throws FormatException on text it cannot
      // read, and on an empty value.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }

    //******* By StatusPercentageRay
    private static bool GroupColumnCalendarByDueDateOneRay(XElement i) {
      bool privilege = false;
      // The ray variant keeps only dated tasks, since its sort key below needs a parsable due
      // date.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static DateTime GroupColumnCalendarByDueDateTwoRay(XElement i) {
      // Due date used as the sort key for the ray ordering.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    private string GroupColumnCalendarSelectRay(XElement i){
      // Id text for the ray projection; the GroupBy below uses the same id as key.
      return i.Attribute(_idField).Value;
    }
    private string GroupColumnCalendarGroupByRay(XElement i) {
      return i.Attribute(_idField).Value;
    }

    //******* By StatusPercentageGCategory
    private static bool GroupColumnCalendarSelectByStatusPercentageGanttOne(XElement i) {
      bool privilege = false;
      // Gantt variant of the undated test: true when the due date is empty.
      if (string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnCalendarSelectByStatusPercentageGanttTwo(XElement i) {
      // Returns true only for a non-empty due date; the initial true is always overwritten.
      bool privilege = true;
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnCalendarSelectByStatusPercentageGanttOrderWhere(XElement i) {
      // Filter to apply before ordering by the parsed due date below.
      bool privilege = false;
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnCalendarSelectByStatusPercentageGanttThree(XElement i) {
      // Parses the due date for ordering; only call it on elements that passed the filter above.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    private static bool GroupColumnCalendarByStatusPercentageDueWhere(XElement i) {
      bool privilege = false;
      // A second dated-only filter, paired with the due-date order key that follows.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnCalendarByStatusPercentageDueOrder(XElement i) {
      // Parses the due date; throws on empty or unreadable text.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }

    //******* By StatusClickFunctionality
    private string GroupColumnFillData(XElement i) {
      // Id projection for the status-click lists; the key below groups by the same id.
      return i.Attribute(_idField).Value;
    }
    private string GroupColumnGroupBy(XElement i) {
      return i.Attribute(_idField).Value;
    }
    private static bool GroupColumnOverWhere(XElement i) {
      bool privilege = false;
      // True for undated tasks, separating them from those that can be ordered by date.
      if (string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnInSelect(XElement i) {
      bool privilege = true;
      // True only when a due date is present.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnInOrderWhere(XElement i) {
      bool privilege = false;
      // Filters out undated tasks ahead of the date parse used as the order key.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnInGroup(XElement i) {
      // Date key; a task that skipped the filter above makes this throw FormatException.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    private static bool GroupColumnDueWhere(XElement i) {
      bool privilege = false;
      // Dated-only filter paired with the due order key below.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnDueOrder(XElement i) {
      // Parses the due date as an ordering key.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    //******* By OverDueGantt/OverDueGCategory
    private string GroupColumnOverDueGanttSelect(XElement i) {
      // Id projection for the overdue Gantt list.
      return i.Attribute(_idField).Value;
    }
    private string GroupColumnOverDueGanttGroupBy(XElement i) {
      return i.Attribute(_idField).Value;
    }

    private static bool GroupColumnOverDueGanttOverWhere(XElement i) {
      bool privilege = false;
      // Undated tasks pass here, so they can be shown without a due-date position.
      if (string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnOverDueGanttInSelect(XElement i) {
      bool privilege = true;
      // Dated tasks pass; the starting true is replaced either way.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnOverDueGanttInOrderWhere(XElement i) {
      bool privilege = false;
      // Must run before the parse below so the order key never sees an empty due date.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnOverDueGanttInGroup(XElement i) {
      // Order key for overdue Gantt items.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    private static bool GroupColumnOverDueGanttDueWhere(XElement i) {
      bool privilege = false;
      // Dated-only filter paired with the due order below.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnOverDueGanttDueOrder(XElement i) {
      // Parses the due date for ordering.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    private string GroupColumnGroupCategoryId(groupCategory i) {
      // Reads the id from the wrapped group's first child, not from the group name.
      return i.groupChild.Attribute(_idField).Value;
    }
    //******* By OverDueRay/OverDueGGCategory
    private static XElement GroupColumnOverDueGanttOverDueSelect(groupCategory overdue) {
      // Unwraps the group back to its first task element.
      return overdue.groupChild;
    }
    //******* By InProgressGantt/InProgressGCategory
    private string GroupColumnInProgressGanttSelect(XElement i) {
      // Id projection for the in-progress Gantt list; the GroupBy below uses the same id as key.
      return i.Attribute(_idField).Value;
    }
    private string GroupColumnInProgressGanttGroupBy(XElement i) {
      return i.Attribute(_idField).Value;
    }

    private static bool GroupColumnInProgressGanttInProgressWhere(XElement i) {
      bool privilege = false;
      // Undated in-progress tasks pass this test.
      if (string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnInProgressGanttInProgressSelect(XElement i) {
      bool privilege = true;
      // Dated in-progress tasks pass this test.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnInProgressGanttInProgressOrderWhere(XElement i) {
      bool privilege = false;
      // Guard for the date parse that follows.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnInProgressGanttInProgressGroup(XElement i) {
      // Order key; throws if the due date is empty or unreadable.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    private static bool GroupColumnInProgressGanttDueWhere(XElement i) {
      bool privilege = false;
      // Dated-only filter paired with the due order below.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnInProgressGanttDueOrder(XElement i) {
      // Parses the due date for ordering.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    //******* By InProgressRay/InProgressGGCategory
    private static XElement GroupColumnOverDueRayGGCategorySelect(groupCategory inprogress) {
      // Unwraps a group to its first task element for the in-progress ray list.
      return inprogress.groupChild;
    }
    //******* By FutureGantt/FutureGCategory
    private string GroupColumnFutureGanttSelect(XElement i) {
      // Id projection for the future Gantt list.
      return i.Attribute(_idField).Value;
    }
    private string GroupColumnFutureGanttGroupBy(XElement i) {
      return i.Attribute(_idField).Value;
    }

    private static bool GroupColumnFutureGanttFutureWhere(XElement i) {
      bool privilege = false;
      // Undated future tasks pass this test.
      if (string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnOverDueGanttFutureSelect(XElement i) {
      bool privilege = true;
      // Dated future tasks pass; the initial true is always overwritten.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnOverDueGanttFutureOrderWhere(XElement i) {
      bool privilege = false;
      // Guard for the date parse below.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnOverDueGanttFutureGroup(XElement i) {
      // Order key for future Gantt items.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    private static bool GroupColumnFutureGanttDueWhere(XElement i) {
      bool privilege = false;
      // Dated-only filter paired with the due order below.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value)) {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnFutureGanttDueOrder(XElement i) {
      // Parses the due date for ordering.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    //******* By FutureRay/FutureGGCategory
    private static XElement GroupColumnFutureGanttFutureGGCategorySelect(groupCategory future) {
      // Unwraps a group to its first task for the future ray list.
      return future.groupChild;
    }
    //******* By CompleteGantt/CompleteGCategory
    private static XElement GroupColumnInProgressGGCategorySelect(groupCategory complete) {
      // Unwraps a group to its first task for the complete list.
      return complete.groupChild;
    }
    //****************** To Select and Group By -IsStatistics - Financial **********************
    //******* By FinancialGantt
    private string GroupColumnFinancialGanttSelect(XElement i) {
      // Id projection for the financial Gantt list; the key below groups by the same id.
      return i.Attribute(_idField).Value;
    }
    private string GroupColumnFinancialGanttGroupBy(XElement i) {
      return i.Attribute(_idField).Value;
    }
    private static bool GroupColumnFinancialGanttIntoWhere(XElement i)
    {
      bool privilege = false;
      // Undated financial tasks pass this test.
      if (string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      else
      {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnFinancialGanttIntoSelect(XElement i)
    {
      bool privilege = true;
      // Dated financial tasks pass this test.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      else
      {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnFinancialGanttIntoOrderWhere(XElement i)
    {
      bool privilege = false;
      // Guard that keeps empty due dates away from the parse below.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnFinancialGanttIntoGroup(XElement i)
    {
      // Order key; throws FormatException on empty or unreadable text.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }

    //******* By FinancialRay
    private static bool GroupColumnFinancialRayWhere(XElement i)
    {
      bool privilege = false;
      // The financial ray list keeps only dated tasks so its sort key can parse.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnFinancialRayGroup(XElement i)
    {
      // Due date as the sort key for the financial ray.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    private string GroupColumnFinancialRaySelect(XElement i)
    {
      // Id projection for the financial ray.
      return i.Attribute(_idField).Value;
    }
    private string GroupColumnFinancialRayGroupby(XElement i)
    {
      // GroupBy key by id, so entries with the same id merge.
      return i.Attribute(_idField).Value;
    }
    private static bool GroupColumnFinancialDetailWhere(XElement i)
    {
      bool privilege = false;
      // Undated detail tasks pass; unlike the similar tests above, there is no else branch because
      // false is already the default.
      if (string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      return privilege;
    }
    private static bool GroupColumnFinancialDetailSelect(XElement i)
    {
      bool privilege = false;
      // Dated detail tasks pass this test.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      return privilege;
    }
    private static bool GroupColumnFinancialDetailOrderWhere(XElement i)
    {
      bool privilege = false;
      // Guard before the date parse that follows.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnFinancialDetailGroup(XElement i)
    {
      // Order key for financial detail items.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    private static bool GroupColumnFinancialDetailDueWhere(XElement i)
    {
      bool privilege = false;
      // Dated-only filter paired with the due order below.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnFinancialDetailDueOrder(XElement i)
    {
      // Parses the due date for ordering.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    //******* By FinancialGCategory
    private string GroupColumnFinancialGCategorySelect(XElement i)
    {
      // Id projection for the financial category list.
      return i.Attribute(_idField).Value;
    }
    private string GroupColumnFinancialGCategoryGroupby(XElement i)
    {
      return i.Attribute(_idField).Value;
    }
    private static bool GroupColumnFinancialGCategoryOnWhere(XElement i)
    {
      bool privilege = false;
      // Undated category tasks pass this test.
      if (string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      else
      {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnFinancialGCategoryOnSelect(XElement i)
    {
      bool privilege = true;
      // Dated category tasks pass this test.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      else
      {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnFinancialGCategoryOnOrderWhere(XElement i)
    {
      bool privilege = false;
      // Guard that keeps undated tasks away from the parse below.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnFinancialGCategoryOnGroup(XElement i)
    {
      // Order key for financial category items.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }

    //******* By FinancialPercentageRay
    private static bool GroupColumnFinancialPercentageRayWhere(XElement i)
    {
      bool privilege = false;
      // Keeps only dated tasks for the financial percentage ray.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      return privilege;
    }
    private static DateTime GroupColumnFinancialPercentageRayGroup(XElement i)
    {
      // Sort key; throws on an empty or unreadable due date.
      return DateTime.Parse(i.Attribute(dueDateColumn).Value);
    }
    private string GroupColumnFinancialPercentageRaySelect(XElement i)
    {
      // Id projection for the financial percentage ray.
      return i.Attribute(_idField).Value;
    }
    private string GroupColumnFinancialPercentageRayGroupby(XElement i)
    {
      // GroupBy key by id for the financial percentage ray.
      return i.Attribute(_idField).Value;
    }
    //******* By FinancialPercentageGCategory
    private static bool GroupColumnFinancialPercentageGCategoryPlusWhere(XElement i) {
      bool privilege = false;
      // Undated tasks pass this test for the financial percentage category list.
      if (string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))  {
        privilege = true;
      }
      else {
        privilege = false;
      }
      return privilege;
    }
    private static bool GroupColumnFinancialPercentageGCategoryPlusSelect(XElement i)  {
      bool privilege = true;
      // Dated tasks pass; the value set at declaration is replaced on both branches.
      if (!string.IsNullOrEmpty(i.Attribute(dueDateColumn).Value))
      {
        privilege = true;
      }
      else
      {
        privilege = false;
      }
      return privilege;
    }
  }
}
