/*
 * Task look-ahead part built on DataWebPart. It adds personalizable settings naming the list
 * columns that hold each task's title, due date, description, category, status and priority, along
 * with layout and display options, and supplies a fixed package file name and part name through
 * overrides. Its PropertiesInitialized runs the inherited checks first, then its own
 * required-column and numeric checks, all writing to the same
 * PropertiesInitializedExceptionBuilder. It signals any problem by throwing the accumulated text
 * rather than returning false. Numeric settings are kept as strings and are only tested for
 * parsing.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

namespace VALLEMEX.WebParts
{
    public class TaskLookAheadWebPart : DataWebPart
    {


        /// <summary>
        /// Period is an auto-property of this type with no initializer, so an unconfigured part
        /// uses Week, the first member.
        /// </summary>
        public enum Periods
        {
            Week,
            Month,
            Year
        }

        /// <summary>
        /// ButtonFormat likewise defaults to Button, the first member, until an editor changes it.
        /// </summary>
        public enum ButtonFormats
        {
            Button,
            Hyperlink
        }

        
        /// <summary>
        /// One of the two required columns. IsTitleColumnValid only rejects a blank value; it does
        /// not check that the column exists on the list.
        /// </summary>
        [WebDisplayName("Title Column")]
        [InitializationParameterName("titleColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [Category("Task Look Ahead - Required")]
        public string TitleColumn { get; set; }

        /// <summary>
        /// The other required column, checked the same way: blank fails, and any other name passes
        /// without a lookup.
        /// </summary>
        [InitializationParameterName("dueDateColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("Due Date Column")]
        [Category("Task Look Ahead - Required")]
        public string DueDateColumn { get; set; }

        /// <summary>
        /// Optional columns such as this one have no check in PropertiesInitialized, so a blank
        /// value or an unknown name passes validation.
        /// </summary>
        [InitializationParameterName("descriptionColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [WebDisplayName("Description Column")]
        [Category("Task Look Ahead - Optional")]
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        public string DescriptionColumn { get; set; }

        [WebBrowsable(true)]
        [InitializationParameterName("categoryColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Category Column")]
        [Category("Task Look Ahead - Optional")]
        public string CategoryColumn { get; set; }

        /// <summary>
        /// Pairs with CompletedStatusValue; neither is checked here, so one can be set without the
        /// other.
        /// </summary>
        [WebDisplayName("Status Column")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [Category("Task Look Ahead - Optional")]
        [InitializationParameterName("statusColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string StatusColumn { get; set; }

        [Category("Task Look Ahead - Optional")]
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("completedStatusValue")]
        [WebDisplayName("Completed Status Value")]
        public string CompletedStatusValue { get; set; }

        /// <summary>
        /// Pairs with PriorityValue, and both are likewise left unchecked, so either can be set
        /// alone.
        /// </summary>
        [WebDisplayName("Priority Column")]
        [Category("Task Look Ahead - Optional")]
        [InitializationParameterName("priorityColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        public string PriorityColumn { get; set; }

        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Priority Value")]
        [Category("Task Look Ahead - Optional")]
        [InitializationParameterName("priorityValue")]
        [WebBrowsable(true)]
        public string PriorityValue { get; set; }

        /// <summary>
        /// Backing field so DatesAcrossTop starts true; the other boolean settings are
        /// auto-properties and start false.
        /// </summary>
        bool _datesAcrossTop = true;

        [InitializationParameterName("datesAcrossTop")]
        [WebDisplayName("Dates Across Top")]
        [WebBrowsable(true)]
        [Category("Task Look Ahead - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        public bool DatesAcrossTop
        {
            get { return _datesAcrossTop; }
            set { _datesAcrossTop = value; }
        }

        [Category("Task Look Ahead - Optional")]
        [WebDisplayName("Period")]
        [InitializationParameterName("period")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        public Periods Period { get; set; }

        /// <summary>
        /// Stored as text. IsMaxLookAheadValid accepts anything double.TryParse accepts under the
        /// current culture, so a fractional value such as 2.5 also passes.
        /// </summary>
        [WebBrowsable(true)]
        [Category("Task Look Ahead - Optional")]
        [InitializationParameterName("maxLookAhead")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Max Periods Displayed")]
        public string MaxLookAhead { get; set; }

        /// <summary>
        /// Unlike MaxLookAhead, this text setting has no check in PropertiesInitialized, so a
        /// non-numeric value is stored as is.
        /// </summary>
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Max Tasks Displayed Per Period")]
        [WebBrowsable(true)]
        [Category("Task Look Ahead - Optional")]
        [InitializationParameterName("maxTasksDisplayedPerPeriod")]
        public string MaxTasksDisplayedPerPeriod { get; set; }

        [Category("Task Look Ahead - Optional")]
        [WebDisplayName("Column Width")]
        [InitializationParameterName("columnWidth")]
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        public string ColumnWidth { get; set; }

        [Personalizable(PersonalizationScope.Shared)]
        [Category("Task Look Ahead - Optional")]
        [WebDisplayName("Row Header Width")]
        [WebBrowsable(true)]
        [InitializationParameterName("rowHeaderWidth")]
        public string RowHeaderWidth { get; set; }

        [Category("Task Look Ahead - Optional")]
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("showOverdue")]
        [WebDisplayName("Show Overdue")]
        public bool ShowOverdue { get; set; }

        [WebBrowsable(true)]
        [WebDisplayName("Show Completed")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Task Look Ahead - Optional")]
        [InitializationParameterName("showCompleted")]
        public bool ShowCompleted { get; set; }

        /// <summary>
        /// Free text with no check in PropertiesInitialized.
        /// </summary>
        [WebDisplayName("Border Color")]
        [InitializationParameterName("webPartBorderColor")]
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Task Look Ahead - Optional")]
        public string WebPartBorderColor { get; set; }

        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("webPartBorderThickness")]
        [WebBrowsable(true)]
        [WebDisplayName("Border Thickness")]
        [Category("Task Look Ahead - Optional")]
        public string WebPartBorderThickness { get; set; }

        [InitializationParameterName("buttonFormat")]
        [Category("Task Look Ahead - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("Button Format")]
        public ButtonFormats ButtonFormat { get; set; }
        
        /// <summary>
        /// The base getter runs first. If it found problems, it has already inserted its heading at
        /// index 0, so the messages from the checks here follow under that heading. If only the
        /// checks here fail, the thrown text has no heading; for example, a blank TitleColumn alone
        /// throws just the title message. A false result from the base always comes with a
        /// non-empty builder, so it never reaches the caller: this getter returns only when nothing
        /// failed, and then the base result is true.
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get 
            { 
                var r = base.PropertiesInitialized;

                IsTitleColumnValid(PropertiesInitializedExceptionBuilder);
                IsDueDateColumnValid(PropertiesInitializedExceptionBuilder);
                IsBorderThicknessValid(PropertiesInitializedExceptionBuilder);
                IsColumnWidthValid(PropertiesInitializedExceptionBuilder);
                IsRowHeaderWidthValid(PropertiesInitializedExceptionBuilder);
                IsMaxLookAheadValid(PropertiesInitializedExceptionBuilder);


                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }

                return r;
            }
        }

        /// <summary>
        /// This override and WebPartName give the base class fixed strings that do not depend on
        /// any setting.
        /// </summary>
        protected override string XapFilename
        {
            get { return "vallemex.webparts.tasklookaheadwebpart.xap"; }
        }

        protected override string WebPartName
        {
            get { return "TaskLookAhead"; }
        }

        private void IsTitleColumnValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(TitleColumn)) exceptionBuilder.Append("<br><strong>Title Column is empty.</strong>");
        }

        private void IsDueDateColumnValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(DueDateColumn)) exceptionBuilder.Append("<br><strong>Due Date Column is empty.</strong>");
        }

        /// <summary>
        /// A null or empty value means unset and passes. Otherwise double.TryParse, using the
        /// current culture, decides: under en-US, "3" and "1,000" pass because thousands separators
        /// are allowed, while "three" fails.
        /// </summary>
        private void IsMaxLookAheadValid(StringBuilder exceptionBuilder)
        {
            try
            {
                if (MaxLookAhead != null && MaxLookAhead.Length > 0)
                {
                    double d;
                    if (!double.TryParse(MaxLookAhead, out d))
                    {
                        exceptionBuilder.Append("<br><strong>The Max Look Ahead property requires a numeric value.</strong>");
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The Max Look Ahead property requires a numeric value.</strong>");
            }
        }

        /// <summary>
        /// Same rule as IsMaxLookAheadValid, with its own message. Only parsing is tested, so a
        /// negative width such as -20 passes.
        /// </summary>
        private void IsColumnWidthValid(StringBuilder exceptionBuilder)
        {
            try
            {
                if (ColumnWidth != null && ColumnWidth.Length > 0)
                {
                    double d;
                    if (!double.TryParse(ColumnWidth, out d))
                    {
                        exceptionBuilder.Append("<br><strong>The Column Width property requires a numeric value.</strong>");
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The Column Width property requires a numeric value.</strong>");
            }
        }


        /// <summary>
        /// Same check for RowHeaderWidth. Units are not accepted, so "120px" fails while "120"
        /// passes.
        /// </summary>
        private void IsRowHeaderWidthValid(StringBuilder exceptionBuilder)
        {
            try
            {
                if (RowHeaderWidth != null && RowHeaderWidth.Length > 0)
                {
                    double d;
                    if (!double.TryParse(RowHeaderWidth, out d))
                    {
                        exceptionBuilder.Append("<br><strong>The Row Header Width property requires a numeric value.</strong>");
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The Row Header Width property requires a numeric value.</strong>");
            }
        }

        /// <summary>
        /// Same check for WebPartBorderThickness. The paired WebPartBorderColor is not checked at
        /// all.
        /// </summary>
        private void IsBorderThicknessValid(StringBuilder exceptionBuilder)
        {
            try
            {
                if (WebPartBorderThickness != null && WebPartBorderThickness.Length > 0)
                {
                    double d;
                    if (!double.TryParse(WebPartBorderThickness, out d))
                    {
                        exceptionBuilder.Append("<br><strong>The Border Thickness property requires a numeric value.</strong>");
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The Border Thickness property requires a numeric value.</strong>");
            }
        }

    }
}
