/*
 * Configures a task dashboard web part on top of DataWebPart. Shared, personalizable properties
 * name the task list's group, date, status and category columns, the text of the complete,
 * in-progress, future and behind status values, optional calendar period lists, and hidden per-tab
 * settings. Through IWebEditable the part supplies a single TabPicker editor part that edits this
 * same instance. Reading PropertiesInitialized fills in a default size, runs every validator
 * against one shared message builder, and throws a single exception that carries all collected
 * HTML messages, so every problem shows at once rather than only the first. Constant overrides
 * give the base class this part's package file name, its name and a selected-item event flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace VALLEMEX.WebParts
{
    public class TaskDashboardWebPart : DataWebPart, IWebEditable
    {
        #region Data Definition Properties
        /// <summary>
        /// Column properties in this class carry the list-field marker with the names WebUrl and
        /// List, which ties each column to the part's primary site and list. Group, start date, due
        /// date and status columns must be non-empty or PropertiesInitialized throws.
        /// CategoryColumn and CompletedDateColumn are not checked.
        /// </summary>
        private String _groupColumn;

        [WebBrowsable(true), WebDisplayName("Group Column"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("groupColumn", InitializationParameterData.SharepointListField, "WebUrl", "List"),
        Category("Task Dashboard - Required")]
        public String GroupColumn
        {
            get { return _groupColumn; }
            set { _groupColumn = value; }
        }

        private String _startDateColumn;

        [WebBrowsable(true), WebDisplayName("Start Date Column"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("startDateColumn", InitializationParameterData.SharepointListField, "WebUrl", "List"),
        Category("Task Dashboard - Required")]
        public String StartDateColumn
        {
            get { return _startDateColumn; }
            set { _startDateColumn = value; }
        }

        private String _dueDateColumn;

        [WebBrowsable(true), WebDisplayName("Due Date Column"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("dueDateColumn", InitializationParameterData.SharepointListField, "WebUrl", "List"),
        Category("Task Dashboard - Required")]
        public String DueDateColumn
        {
            get { return _dueDateColumn; }
            set { _dueDateColumn = value; }
        }

        private String _statusColumn;

        [WebBrowsable(true), WebDisplayName("Status Column"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("statusColumn", InitializationParameterData.SharepointListField, "WebUrl", "List"),
        Category("Task Dashboard - Required")]
        public String StatusColumn
        {
            get { return _statusColumn; }
            set { _statusColumn = value; }
        }

        /// <summary>
        /// The complete, in-progress and future status values carry only a parameter name, with no
        /// list-field marker, and each must be non-empty. Nothing in this class splits or compares
        /// their text.
        /// </summary>
        private String _completeStatusValue;

        [WebBrowsable(true), WebDisplayName("Completed Status Value"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("completeStatusValue"),
        Category("Task Dashboard - Required")]
        public String CompleteStatusValue
        {
            get { return _completeStatusValue; }
            set { _completeStatusValue = value; }
        }

        private String _inProgressStatusValue;

        [WebBrowsable(true), WebDisplayName("In Progress Status Value(s)"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("inProgressStatusValue"),
        Category("Task Dashboard - Required")]
        public String InProgressStatusValue
        {
            get { return _inProgressStatusValue; }
            set { _inProgressStatusValue = value; }
        }

        private String _futureStatusValue;

        [WebBrowsable(true), WebDisplayName("Future Status Value(s)"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("futureStatusValue"),
        Category("Task Dashboard - Required")]
        public String FutureStatusValue
        {
            get { return _futureStatusValue; }
            set { _futureStatusValue = value; }
        }

        private String _categoryColumn;

        [WebBrowsable(true), WebDisplayName("Category Column"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("categoryColumn", InitializationParameterData.SharepointListField, "WebUrl", "List"),
        Category("Task Dashboard - Optional")]
        public String CategoryColumn
        {
            get { return _categoryColumn; }
            set { _categoryColumn = value; }
        }
        #endregion

        #region Calendar Charts Properties
        /// <summary>
        /// Semicolon-separated list of positive whole numbers such as "7;30;90", or empty for none.
        /// IsViewPeriodsValid checks each entry, and IsViewPeriodLableValid requires
        /// CalendarViewPeriodLabels to hold the same number of entries.
        /// </summary>
        private String _calendarViewPeriods;

        [WebBrowsable(true), WebDisplayName("Calendar View Periods"),
        Personalizable(PersonalizationScope.Shared),Category("Task Dashboard - Optional")]
        [InitializationParameterName("calendarViewPeriods")]
        public String CalendarViewPeriods
        {
            get { return _calendarViewPeriods; }
            set { _calendarViewPeriods = value; }
        }

        /// <summary>
        /// Labels pair with CalendarViewPeriods by position, for example "Week;Month;Quarter". Only
        /// their count is validated, so an empty label between two semicolons still counts as one.
        /// </summary>
        private String _calendarViewPeriodsLabels;

        [WebBrowsable(true), WebDisplayName("Calendar View Period Labels"),
        Personalizable(PersonalizationScope.Shared), Category("Task Dashboard - Optional")]
        [InitializationParameterName("calendarViewPeriodLabels")]
        public String CalendarViewPeriodLabels
        {
            get { return _calendarViewPeriodsLabels; }
            set { _calendarViewPeriodsLabels = value; }
        }
        #endregion

        #region Task Completed Properties
        private String _completedDateColumn;

        [WebBrowsable(true), WebDisplayName("Completed Date Column"),
        Personalizable(PersonalizationScope.Shared), Category("Task Dashboard - Optional")]
        [InitializationParameterName("completedDateColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public String CompletedDateColumn
        {
            get { return _completedDateColumn; }
            set { _completedDateColumn = value; }
        }
        #endregion

        #region Other Tasks
        private bool _showOtherTask;

        [WebBrowsable(true), WebDisplayName("Show Other Tasks"),
        Personalizable(PersonalizationScope.Shared), Category("Task Dashboard - Optional")]
        [InitializationParameterName("showOtherTask")]
        public bool ShowOtherTask
        {
            get { return _showOtherTask; }
            set { _showOtherTask = value; }
        }
        #endregion

        #region Tab Picker Properties
        /// <summary>
        /// These settings are hidden from the generic property grid (WebBrowsable false) and start
        /// as empty strings. The four ...Check values are read as booleans by IsAllTabsChecked, so
        /// each must stay empty or hold text that Convert.ToBoolean accepts, such as "True" or
        /// "False". The ...Text values are not validated here.
        /// </summary>
        string _myEditorPartListCheck = string.Empty;

        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartListCheck")]
        public string myEditorPartListCheck
        {
            get
            {
                return _myEditorPartListCheck;
            }
            set
            {
                _myEditorPartListCheck = value;
            }
        }
        string _myEditorPartListText = string.Empty;
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartListText")]
        public string myEditorPartListText
        {
            get
            {
                return _myEditorPartListText;
            }
            set
            {
                _myEditorPartListText = value;
            }
        }
        string _myEditorPartCalenderCheck = string.Empty;
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartCalenderCheck")]
        public string myEditorPartCalenderCheck
        {
            get
            {
                return _myEditorPartCalenderCheck;
            }
            set
            {
                _myEditorPartCalenderCheck = value;
            }
        }
        string _myEditorPartCalenderText = string.Empty;
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartCalenderText")]
        public string myEditorPartCalenderText
        {
            get
            {
                return _myEditorPartCalenderText;
            }
            set
            {
                _myEditorPartCalenderText = value;
            }
        }
        string _myEditorPartCompleteCheck = string.Empty;
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartCompleteCheck")]
        public string myEditorPartCompleteCheck
        {
            get
            {
                return _myEditorPartCompleteCheck;
            }
            set
            {
                _myEditorPartCompleteCheck = value;
            }
        }
        string _myEditorPartCompleteText = string.Empty;
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartCompleteText")]
        public string myEditorPartCompleteText
        {
            get
            {
                return _myEditorPartCompleteText;
            }
            set
            {
                _myEditorPartCompleteText = value;
            }
        }
        string _myEditorPartAvgCheck = string.Empty;
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartAvgCheck")]
        public string myEditorPartAvgCheck
        {
            get
            {
                return _myEditorPartAvgCheck;
            }
            set
            {
                _myEditorPartAvgCheck = value;
            }
        }
        string _myEditorPartAvgText = string.Empty;
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartAvgText")]
        public string myEditorPartAvgText
        {
            get
            {
                return _myEditorPartAvgText;
            }
            set
            {
                _myEditorPartAvgText = value;
            }
        }
        #endregion

        #region Behind Status Value Property
        /// <summary>
        /// Unlike the complete, in-progress and future values, this status value is optional and is
        /// not checked in PropertiesInitialized.
        /// </summary>
        private String _behindstatusValue;

        [WebBrowsable(true), WebDisplayName("Behind Status Value(s)"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("behindStatusValue"),
        Category("Task Dashboard - Optional")]
        public String BehindStatusValue
        {
            get { return _behindstatusValue; }
            set { _behindstatusValue = value; }
        }
        #endregion

        #region First Status Name as Tolltip
        private bool _usefirstStatusNameAstooltip;

        [WebBrowsable(true), WebDisplayName("Use First Status Name as Tooltip"),
        Personalizable(PersonalizationScope.Shared),Category("Task Dashboard - Optional")]
        [InitializationParameterName("Usefirststatusnameastooltip")]
        public bool UseFirstStatusNameAsTooltip
        {
            get { return _usefirstStatusNameAstooltip; }
            set { _usefirstStatusNameAstooltip = value; }
        }
        #endregion

        /// <summary>
        /// Presets the inherited ListView to "All Tasks", so a new instance targets that view until
        /// another is configured.
        /// </summary>
        public TaskDashboardWebPart()
            : base()
        {
            this.ListView = "All Tasks";
        }

        #region Edit Web Part Properties
        /// <summary>
        /// Returns a collection holding only a TabPicker editor part. Inserting at Count appends,
        /// so the list holds exactly that one part.
        /// </summary>
        EditorPartCollection IWebEditable.CreateEditorParts()
        {
            List<EditorPart> lEditors = new List<EditorPart>();
            EditorPart tabPicker = new TabPicker();
            lEditors.Insert(lEditors.Count, tabPicker);
            return new EditorPartCollection(lEditors);
        }

        /// <summary>
        /// Returns this instance, so editor parts read and write the dashboard's own properties.
        /// </summary>
        object IWebEditable.WebBrowsableObject
        {
            get
            {
                return this;
            }
        }
        #endregion

        /// <summary>
        /// The base result is read first and returned unchanged when no message was added. Every
        /// validator runs even after an earlier one has failed, so all problems build up in the
        /// inherited builder before the single throw.
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                bool base_initialized = base.PropertiesInitialized;

                // The defaults are written inside the getter, so reading this property sets the
                // size when none was set: 400 high and 600 wide. The int values convert to pixel
                // Units.
                if (this.Height.IsEmpty)
                    this.Height = 400;

                if (this.Width.IsEmpty)
                    this.Width = 600;

                this.IsGroupColumnValid(PropertiesInitializedExceptionBuilder);
                this.IsStartDateColumnValid(PropertiesInitializedExceptionBuilder);
                this.IsDueDateColumnValid(PropertiesInitializedExceptionBuilder);
                this.IsStatusColumnsVaild(PropertiesInitializedExceptionBuilder);
                this.IsCompleteStatusValueValid(PropertiesInitializedExceptionBuilder);
                this.IsInProgressStatusValueVaild(PropertiesInitializedExceptionBuilder);
                this.IsFutureStatusValueVaild(PropertiesInitializedExceptionBuilder);
                this.IsViewPeriodsValid(PropertiesInitializedExceptionBuilder);
                this.IsViewPeriodLableValid(PropertiesInitializedExceptionBuilder);
                this.IsAllTabsChecked(PropertiesInitializedExceptionBuilder);

                // Each message starts with "<br>", so the joined text shows one problem per line
                // when rendered as HTML. For example, an empty group column and an empty status
                // column give two lines in one exception.
                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }

                return base_initialized;
            }
        }

        /// <summary>
        /// Fixed values for the base class: the package file name in lower case, the part name, and
        /// true to request the selected-item-changed event.
        /// </summary>
        protected override string XapFilename
        {
            get { return "vallemex.webparts.taskdashboardwebpart.xap"; }
        }

        protected override string WebPartName
        {
            get { return "TaskDashboard"; }
        }

        protected override bool RequiresSelectedItemChangedEvent
        {
            get { return true; }
        }

        /// <summary>
        /// The required-field validators share one pattern: when the property is null or empty they
        /// append a bold HTML line, and otherwise they add nothing. They never throw themselves.
        /// </summary>
        private void IsGroupColumnValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.GroupColumn))
                exceptionBuilder.Append("<br><strong>Group Column is empty.</strong>");
        }

        private void IsStartDateColumnValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.StartDateColumn))
                exceptionBuilder.Append("<br><strong>Start Date Column is empty.</strong>");
        }

        private void IsDueDateColumnValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.DueDateColumn))
                exceptionBuilder.Append("<br><strong>Due Date Column is empty.</strong>");
        }

        private void IsStatusColumnsVaild(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.StatusColumn))
                exceptionBuilder.Append("<br><strong>Status Column is empty.</strong>");
        }

        private void IsCompleteStatusValueValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.CompleteStatusValue))
                exceptionBuilder.Append("<br><strong>Complete Status Value is empty.</strong>");
        }

        private void IsInProgressStatusValueVaild(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.InProgressStatusValue))
                exceptionBuilder.Append("<br><strong>In Progress Status Value is empty.</strong>");
        }

        private void IsFutureStatusValueVaild(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.FutureStatusValue))
                exceptionBuilder.Append("<br><strong>Future Status Value is empty.</strong>");
        }

        /// <summary>
        /// Each semicolon-separated entry must parse as an int greater than zero, and the loop
        /// stops at the first bad entry, so at most one message is added. "7;30" passes. "7;;30"
        /// and a trailing ";" fail on the empty entry, and "0" and "-5" fail the range test. " 30"
        /// passes, because the default integer style allows surrounding white space.
        /// </summary>
        private void IsViewPeriodsValid(StringBuilder exceptionBuilder)
        {
            if (!string.IsNullOrEmpty(this.CalendarViewPeriods))
            {
                string[] arrCalendarViewPeriod = CalendarViewPeriods.Split(';');
                foreach (string strCalendarViewPeriod in arrCalendarViewPeriod)
                {
                    int tempInt = 0;
                    bool IsSucccess = int.TryParse(strCalendarViewPeriod, out tempInt);
                    if (!IsSucccess)
                    {
                        exceptionBuilder.Append("<br><strong>'Calendar View Period' property doesn't contain vaild input.</strong>");
                        break;
                    }
                    else if (!(tempInt > 0))
                    {
                        exceptionBuilder.Append("<br><strong>'Calendar View Period' property doesn't contain vaild input.</strong>");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only counts are compared, not content, and this runs even when the periods failed their
        /// own check, so both messages can appear together. Periods "7;30;90" with labels
        /// "Week;Month" fail here. Labels set without any periods also fail, and both empty passes.
        /// </summary>
        private void IsViewPeriodLableValid(StringBuilder exceptionBuilder)
        {
            if (!string.IsNullOrEmpty(this.CalendarViewPeriods))
            {
                if (string.IsNullOrEmpty(this.CalendarViewPeriodLabels))
                {
                    exceptionBuilder.Append("<br><strong>'Calendar View Period Labels' proerty should match the number of values in the 'Calendar View Periods' property.</strong>");
                }
                else if (CalendarViewPeriods.Split(';').Length
                    != CalendarViewPeriodLabels.Split(';').Length)
                {
                    exceptionBuilder.Append("<br><strong>'Calendar View Period Labels' proerty should match the number of values in the 'Calendar View Periods' property.</strong>");
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(this.CalendarViewPeriodLabels))
                {
                    exceptionBuilder.Append("<br><strong>'Calendar View Periods' proerty should match the number of values in the 'Calendar View Period Labels' property.</strong>");

                }
            }

        }

        /// <summary>
        /// The check runs only when all four tab flags are non-empty, so a part whose flags were
        /// never set skips it. It fails only when all four read as false. This message has no bold
        /// markup, unlike the others.
        /// </summary>
        private void IsAllTabsChecked(StringBuilder exceptionBuilder)
        {
            if (!string.IsNullOrEmpty(this.myEditorPartListCheck)
                && !string.IsNullOrEmpty(this.myEditorPartCalenderCheck)
                && !string.IsNullOrEmpty(this.myEditorPartCompleteCheck)
                && !string.IsNullOrEmpty(this.myEditorPartAvgCheck))
            {
                // Convert.ToBoolean accepts only "True" or "False" text, ignoring case and
                // surrounding white space. Any other text throws FormatException, which leaves
                // PropertiesInitialized before the collected messages are thrown.
                if (Convert.ToBoolean(this.myEditorPartListCheck) == false
                        && Convert.ToBoolean(this.myEditorPartCalenderCheck) == false
                        && Convert.ToBoolean(this.myEditorPartCompleteCheck) == false
                        && Convert.ToBoolean(this.myEditorPartAvgCheck) == false)
                {
                    exceptionBuilder.Append("<br> Please check at least one Tab from Tab Picker");
                }
            }
        }
    }
}
