/*
 * Configures a phase web part over a list, holding the phase column, the phases and optional
 * gateways, KPI columns, KPI value sets, labels, border and title as delimited strings.
 * PropertiesInitialized runs three validators that append HTML fragments to the base class's
 * shared message builder, then throws one Exception with them all if any exist and otherwise
 * returns the base result. The KPI check ties KpiFields to KpiValues: ';' separates columns, '|'
 * separates value sets, and ';' separates the three values inside a set.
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
    public class TreePhaseWebPart : DataWebPart
    {
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("Phase Column")]
        [Category("Phase - Required")]
        [InitializationParameterName("phaseField", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string PhaseField { get; set; }

        [WebDisplayName("Phases")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDescription("Semicolon-delimited values")]
        [WebBrowsable(true)]
        [Category("Phase - Required")]
        [InitializationParameterName("phases")]
        public string Phases { get; set; }

        [WebBrowsable(true)]
        [WebDisplayName("Gateways")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDescription("Semicolon-delimited gateway labels")]
        [Category("Phase - Optional")]
        [InitializationParameterName("gateways")]
        public string Gateways { get; set; }

        /// <summary>
        /// Its count of semicolon-separated names sets how many pipe-separated sets KpiValues must
        /// have.
        /// </summary>
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("kpiFields", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [WebBrowsable(true)]
        [WebDescription("Semicolon-delimited column names")]
        [WebDisplayName("KPI Columns")]
        [Category("Phase - Optional")]
        public string KpiFields { get; set; }

        /// <summary>
        /// Sets are separated by '|' and values within a set by ';', as IsWebPartKPIValuesValid
        /// splits them; "1;0;-1|2;1;0" holds two sets.
        /// </summary>
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDescription("Semicolon-delimited sets of 3 values")]
        [WebDisplayName("KPI Values")]
        [Category("Phase - Optional")]
        [InitializationParameterName("kpiValues")]
        public string KpiValues { get; set; }

        [WebBrowsable(true)]
        [Category("Phase - Optional")]
        [WebDisplayName("Phases Label")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("PhasesLabel")]
        public string PhasesLabel { get; set; }

        [WebBrowsable(true)]
        [WebDisplayName("Border Color")]
        [Category("Phase - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("WebPartBorderColor")]
        public string WebPartBorderColor { get; set; }

        
        [WebBrowsable(true)]
        [WebDisplayName("Border Thickness")]
        [Category("Phase - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("WebPartBorderThickness")]
        public string WebPartBorderThickness { get; set; }

        [WebBrowsable(true)]
        [WebDisplayName("Chart Title")]
        [Category("Phase - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("ChartTitle")]
        public string ChartTitle { get; set; }
        
        protected override bool PropertiesInitialized
        {
            get
            {
                // Read first; any text already in the builder also triggers the throw below.
                bool areInitialized = base.PropertiesInitialized;

                // All three validators run in this order, so every problem is reported together.
                IsParentIdFieldValid(this.PropertiesInitializedExceptionBuilder);
                IsWebPartBorderThicknessValid(this.PropertiesInitializedExceptionBuilder);
                IsWebPartKPIValuesValid(this.PropertiesInitializedExceptionBuilder);

                if (this.PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    throw new Exception(this.PropertiesInitializedExceptionBuilder.ToString());
                }

                return areInitialized;
            }
        }

        protected override string XapFilename
        {
            get
            {
                return "vallemex.webparts.treephasewebpart.xap";
            }
        }

        protected override string WebPartName
        {
            get
            {
                return "TreePhase";
            }
        }

        protected override bool RequiresSelectedItemChangedEvent
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Checks PhaseField; null or empty adds the Phase Column message.
        /// </summary>
        private void IsParentIdFieldValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.PhaseField))
                exceptionBuilder.Append("<br><strong>Phase Column is empty.</strong>"); 
        }


        /// <summary>
        /// Null or empty is allowed. Otherwise the text is parsed in the current culture: "-1" adds
        /// the range message, "0" passes, and "thick" throws FormatException, which is caught to
        /// add the numeric message.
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

        private void IsWebPartKPIValuesValid(StringBuilder exceptionBuilder)
        {
            try
            {
                // With no KPI columns configured, KpiValues is not checked at all.
                if(!string.IsNullOrEmpty(this.KpiFields)){
                    // Null is treated as empty so Split can run; "".Split('|') gives one empty
                    // set, which then fails the three-value check.
                    string kpiValues = this.KpiValues ?? string.Empty;
                    //first check the number of KPI field sets can support the number of KPI columns
                    if(this.KpiFields.Split(';').Length>kpiValues.Split('|').Length){
                        // Example: KpiFields "A;B;C" gives 3 columns while "1;0;-1|1;0;-1" gives 2
                        // sets, so 3 > 2 and this message is added; having more sets than columns
                        // is not reported.
                        exceptionBuilder.Append("<br><strong>The KPI Values property need additional KPI value sets to match each KPI column configured. KPI sets must contain 3 semicolon delimited values.</strong>");
                    }
                    //now verify each KPI value set contains 3 values
                    else if (kpiValues.Split('|').Length > 0)
                    {
                        bool Valid = true;
                        // Split always returns at least one element, so this loop runs whenever
                        // there are enough sets. "1;0;-1|1;0" fails because the second set has 2
                        // parts, and a trailing ';' as in "1;0;-1;" gives 4 parts and fails too.
                        foreach (string kpiSet in kpiValues.Split('|'))
                        {
                            if (kpiSet.Split(';').Length != 3)
                            {
                                Valid = false;
                            }
                        }
                        if (!Valid)
                        {
                            // Appended once however many sets fail, because Valid only records
                            // that at least one set did.
                            exceptionBuilder.Append("<br><strong>The KPI Values property need additional KPI value sets to match each KPI column configured. KPI sets must contain 3 semicolon delimited values.</strong>");
                        }
                    }                    
                }
            }
            catch
            {
                // Any exception from this check propagates unchanged out of PropertiesInitialized.
                throw;
            }
        }		
    }
}
