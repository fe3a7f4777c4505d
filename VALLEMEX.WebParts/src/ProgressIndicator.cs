/*
 * Exposes the shared, browsable settings of a progress-indicator web part built on DataWebPart,
 * and checks them before they are used. Reading PropertiesInitialized first runs the base check.
 * It then adds messages for a missing value column and a missing target to the builder the base
 * class provides, and rewrites commas in the two custom numeric formats to "~". If the builder
 * holds any text, it throws one exception carrying every message. The remaining overrides supply a
 * fixed package file name, a part name and a flag saying the part needs the selected-item-changed
 * event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Security;
using System.Security.Permissions;
using System.Web;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Management;
using VALLEMEX.WebParts;

namespace VALLEMEX.WebParts
{
    public class ProgressIndicator : DataWebPart
    {
        #region WebPartProperties

        /// <summary>
        /// Name of the list column whose values feed the indicator; PropertiesInitialized rejects
        /// it when null or empty.
        /// </summary>
        private string _valueColumnName;

        [WebBrowsable(true),
        WebDisplayName("Value Column Name"),
        Category("Progress Indicator - Required"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("valueColumnName", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string ValueColumnName
        {
            get { return _valueColumnName; }
            set { _valueColumnName = value; }
        }

        /// <summary>
        /// When never set, this enum field holds its zero member, Sum.
        /// </summary>
        private aggregationOptions _aggregationMode;

        [WebBrowsable(true),
        WebDisplayName("Aggregation Mode"),
        Category("Progress Indicator - Required"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("aggregationMode")]
        public aggregationOptions AggregationMode
        {
            get { return _aggregationMode; }
            set { _aggregationMode = value; }
        }

        /// <summary>
        /// Kept as text rather than a number; no parsing of it happens in this class.
        /// </summary>
        private string _targetValue;

        [WebBrowsable(true),
        WebDisplayName("Target Value"),
        Category("Progress Indicator - Required"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("targetValue")]
        public string TargetValue
        {
            get { return _targetValue; }
            set { _targetValue = value; }
        }

        private string _targetValueColumnName;

        [WebBrowsable(true),
        WebDisplayName("Target Value Column Name"),
        Category("Progress Indicator - Required"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("targetValueColumnName", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string TargetValueColumnName
        {
            get { return _targetValueColumnName; }
            set { _targetValueColumnName = value; }
        }

        private string _progressIndicatorTitle;

        [WebBrowsable(true),
        WebDisplayName("Progress Indicator Title"),
        Category("Progress Indicator - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("progressIndicatorTitle")]
        public string ProgressIndicatorTitle
        {
            get { return _progressIndicatorTitle; }
            set { _progressIndicatorTitle = value; }
        }

        /// <summary>
        /// Commas in this format are rewritten to "~" each time PropertiesInitialized is read, so
        /// after the first read the stored value no longer contains commas.
        /// </summary>
        private string _valueCustomNumericFormat;

        [WebBrowsable(true),
        WebDisplayName("Value Custom Numeric Format"),
        Category("Progress Indicator - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("valueCustomNumericFormat")]
        public string ValueCustomNumericFormat
        {
            get { return _valueCustomNumericFormat; }
            set { _valueCustomNumericFormat = value; }
        }

        private string _targetCustomNumericFormat;

        [WebBrowsable(true),
        WebDisplayName("Target Custom Numeric Format"),
        Category("Progress Indicator - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("targetCustomNumericFormat")]
        public string TargetCustomNumericFormat
        {
            get { return _targetCustomNumericFormat; }
            set { _targetCustomNumericFormat = value; }
        }

        private string _fillColor;

        [WebBrowsable(true),
        WebDisplayName("Fill Color"),
        Category("Progress Indicator - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("fillColor")]
        public string FillColor
        {
            get { return _fillColor; }
            set { _fillColor = value; }
        }

        private string _webPartBorderColor;

        [WebBrowsable(true),
        WebDisplayName("Border Color"),
        Category("Progress Indicator - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("webPartBorderColor")]
        public string WebPartBorderColor
        {
            get { return _webPartBorderColor; }
            set { _webPartBorderColor = value; }
        }

        /// <summary>
        /// Stored as text; IsWebPartBorderThicknessValid is the only code here that parses it as a
        /// number.
        /// </summary>
        private string _webPartBorderThickness;

        [WebBrowsable(true),
        WebDisplayName("Border Thickness"),
        Category("Progress Indicator - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("webPartBorderThickness")]
        public string WebPartBorderThickness
        {
            get { return _webPartBorderThickness; }
            set { _webPartBorderThickness = value; }
        }

        /// <summary>
        /// Appends an HTML-formatted message to the given builder instead of throwing, so several
        /// problems can be reported together; a null or empty thickness adds nothing.
        /// </summary>
        private void IsWebPartBorderThicknessValid(StringBuilder exceptionBuilder)
        {
                /* Make sure webPartBorderThickness is set to a numberical value */
                try
                {
                    if (WebPartBorderThickness != null && WebPartBorderThickness.Length > 0)
                    {                   
                        if (System.Convert.ToDouble(WebPartBorderThickness) < 0)
                        {
                            exceptionBuilder.Append("<br><strong>The Border Thickness property must be greater then 0.</strong>");
                        }
                    }
                }
                catch
                {
                    // Any exception from the parse, for example on "thick", becomes this message
                    // rather than escaping the method.
                    exceptionBuilder.Append("<br><strong>The Border Thickness property requires a numeric value.</strong>");
                }
        }

        #endregion

        /// <summary>
        /// Choices offered for AggregationMode; Sum is the zero member and therefore the default.
        /// </summary>
        public enum aggregationOptions
        {
                Sum,
                Count,
                Average,
                Median
        }

        

        protected override bool PropertiesInitialized
        {
            get
            {


                // The base getter runs first so its result is kept, and anything it appends to the
                // shared builder is reported together with the checks below.
                bool baseRetVal = base.PropertiesInitialized;

                // Both checks only append to the builder and neither throws, so every missing
                // required setting shows up in a single message.
                IsTargetValueValid(PropertiesInitializedExceptionBuilder);
                IsValueColumnNameValid(PropertiesInitializedExceptionBuilder);

                /* Commas that are part of a custom numeric format are replaced
                 * with a character that can then be used to read the value
                 * properly in the outer XML.
                 */
                if (!string.IsNullOrEmpty(ValueCustomNumericFormat))
                    ValueCustomNumericFormat = ValueCustomNumericFormat.Replace(",", "~");

                // Same rewrite as for the value format above: "#,##0" is stored as "#~##0", and
                // because no comma remains, later reads leave the value unchanged.
                if (!string.IsNullOrEmpty(TargetCustomNumericFormat))
                    TargetCustomNumericFormat = TargetCustomNumericFormat.Replace(",", "~");


                // If any message has been collected, the getter throws instead of returning, with
                // the HTML fragments joined into the exception text.
                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }

                return baseRetVal;
            }
        }

        /// <summary>
        /// Rejects a null or empty column name; text made only of whitespace passes.
        /// </summary>
        private void IsValueColumnNameValid(StringBuilder exceptionBuilder)
        {
                if (string.IsNullOrEmpty(ValueColumnName))
                    exceptionBuilder.Append("<br><strong>Value Column Name is empty.</strong>");
        }

        private void IsTargetValueValid(StringBuilder exceptionBuilder)
        {
                // Fails only when both a fixed target and a target column are missing; either one
                // alone is enough.
                if (string.IsNullOrEmpty(TargetValue) && string.IsNullOrEmpty(TargetValueColumnName))
                {
                    exceptionBuilder.Append("<br><strong>Target Value cannot be empty." +
                        "Enter either Target Value or Target Value Column Name. </strong>");
                }
        }


        /// <summary>
        /// These three overrides each return a constant, so the package name, part name and event
        /// flag cannot be changed through the properties above.
        /// </summary>
        protected override string XapFilename
        {
            get
            {
                return "VALLEMEX.WebParts.ProgressIndicator.xap";
            }
        }

        protected override string WebPartName
        {
            get
            {
                return "ProgressIndicator";
            }
        }

        protected override bool RequiresSelectedItemChangedEvent
        {
            get
            {
                return true;
            }
        }
    }
}
