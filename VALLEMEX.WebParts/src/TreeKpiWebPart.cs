/*
 * Configures a KPI web part over a list column, with three required KPI values and optional title,
 * selector, border and label settings. Reading PropertiesInitialized runs every validator against
 * the base class's shared message builder, and each appends an HTML fragment for a problem it
 * finds. If the builder holds any text, the getter throws one Exception carrying all of it instead
 * of returning. Otherwise it returns the base class's own result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Runtime.InteropServices;
using Microsoft.SharePoint;
using System.ComponentModel;

namespace VALLEMEX.WebParts
{
    public class TreeKpiWebPart : DataWebPart
    {
        /// <summary>
        /// PropertiesInitialized reports this when it is null or empty.
        /// </summary>
        [WebDisplayName("KPI Column")]
        [WebBrowsable(true)]
        [WebDescription("Values must be 1, 0 and -1")]
        [Category("KPI - Required")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("kpiField", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string KpiField { get; set; }

        /// <summary>
        /// Required: an empty value adds a message during PropertiesInitialized, but its content is
        /// not otherwise checked; the same applies to the amber and red values.
        /// </summary>
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Green Value")]
        [Category("KPI - Required")]
        [WebBrowsable(true)]
        [InitializationParameterName("kpiValue1")]
        public string KpiValue1 { get; set; }

        [InitializationParameterName("kpiValue2")]
        [Category("KPI - Required")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Amber Value")]
        [WebBrowsable(true)]
        public string KpiValue2 { get; set; }

        [WebDisplayName("Red Value")]
        [Category("KPI - Required")]
        [WebBrowsable(true)]
        [InitializationParameterName("kpiValue3")]
        [Personalizable(PersonalizationScope.Shared)]
        public string KpiValue3 { get; set; }

        [InitializationParameterName("chartTitle")]
        [WebBrowsable(true)]
        [Category("KPI - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Chart Title")]
        public string ChartTitle { get; set; }

        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("Show Other Values")]
        [Category("KPI - Optional")]
        [InitializationParameterName("showOtherValues")]
        public bool ShowOtherValues { get; set; }

        [WebBrowsable(true)]
        [InitializationParameterName("selectorColumnName", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("KPI - Optional")]
        [WebDisplayName("Selector Column Name")]
        public string SelectorColumnName { get; set; }

        [WebDisplayName("Border Color")]
        [Category("KPI - Optional")]
        [InitializationParameterName("WebPartBorderColor")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        public string WebPartBorderColor { get; set; }

        /// <summary>
        /// Stored as a string; PropertiesInitialized rejects non-numeric or negative text but
        /// allows null or empty.
        /// </summary>
        [Category("KPI - Optional")]
        [WebDisplayName("Border Thickness")]
        [InitializationParameterName("WebPartBorderThickness")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        public string WebPartBorderThickness { get; set; }

        [Category("KPI - Optional")]
        [WebBrowsable(true)]
        [WebDisplayName("Max Label Length")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("maxLabelLength")]
        public string MaxLabelLength { get; set; }

        [WebDisplayName("Show Legends")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("showLegends")]
        [WebBrowsable(true)]
        [Category("KPI - Optional")]   
        public bool ShowLegends { get; set; }

        protected override bool PropertiesInitialized
        {
            get
            {
                // Read first; any text already in the builder at this point also triggers the
                // throw below, because the length check counts its whole content.
                bool areInitialized = base.PropertiesInitialized;

                // The validators run in this fixed order, which is the order their messages appear
                // in the thrown text; each one only appends, so none stops the others.
                IsKPIFieldValid(this.PropertiesInitializedExceptionBuilder);
                IsKpiValue1Valid(this.PropertiesInitializedExceptionBuilder);
                IsKpiValue2Valid(this.PropertiesInitializedExceptionBuilder);
                IsKpiValue3Valid(this.PropertiesInitializedExceptionBuilder);
                IsWebPartBorderThicknessValid(this.PropertiesInitializedExceptionBuilder);
                IsMaxLabelLengthValid(this.PropertiesInitializedExceptionBuilder);

                if (this.PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    // Fragments are joined with no separator; for example, an empty KPI Column and
                    // Red Value give "<br><strong>KPI Column is empty.</strong><br><strong>Red
                    // Value is empty.</strong>".
                    throw new Exception(this.PropertiesInitializedExceptionBuilder.ToString());
                }

                return areInitialized;
            }
        }

        protected override string XapFilename
        {
            get
            {
                return "vallemex.webparts.treekpiwebpart.xap";
            }
        }

        protected override string WebPartName
        {
            get
            {
                return "TreeKpi";
            }
        }

        /// <summary>
        /// Returns true so the base class treats this part as needing the selected-item-changed
        /// event.
        /// </summary>
        protected override bool RequiresSelectedItemChangedEvent 
        { 
            get
            { 
                return true; 
            } 
        }

        private void IsKPIFieldValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.KpiField))
                exceptionBuilder.Append("<br><strong>KPI Column is empty.</strong>"); 
        }

        private void IsKpiValue1Valid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.KpiValue1))
                exceptionBuilder.Append("<br><strong>Green Value is empty.</strong>");
        }

        private void IsKpiValue2Valid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.KpiValue2))
                exceptionBuilder.Append("<br><strong>Amber Value is empty.</strong>");
        }

        private void IsKpiValue3Valid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.KpiValue3))
                exceptionBuilder.Append("<br><strong>Red Value is empty.</strong>");
        }

        private void IsMaxLabelLengthValid(StringBuilder exceptionBuilder)
        {
            try
            {
                if (this.MaxLabelLength != null && this.MaxLabelLength.Length > 0)
                {
                    if (Convert.ToDouble(this.MaxLabelLength) < 0)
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
        /// Same rules as IsMaxLabelLengthValid: empty is allowed, a negative value is reported, and
        /// unparsable text is caught and reported as non-numeric.
        /// </summary>
        private void IsWebPartBorderThicknessValid(StringBuilder exceptionBuilder)
        {
            try
            {
                if (this.WebPartBorderThickness != null && this.WebPartBorderThickness.Length > 0)
                {
                    if (Convert.ToDouble(this.WebPartBorderThickness) < 0)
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
    }
}
