using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls.WebParts;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Represents a Silverlight web part that works with Tree.
    /// </summary>
    public class TreeWebPart : DataWebPart  
    {

        /// <summary>
        /// Grouping description columns
        /// </summary>
        private string[] groupingDescriptionColumns;


        /// <summary>
        /// Gets or sets the ID of the list field containing parent identifiers.
        /// </summary>
        /// <value>The ID of the list field containing parent identifiers.</value>
        [WebBrowsable(true)]
        [WebDisplayName("Parent ID Column(s)")]
        [WebDescription("Column name that uniquely identifies parent list item or semicolon-delimited column names that determine hierarchy")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("parentIdFields",
            InitializationParameterData.SharepointListField,
            "WebUrl", "List")]
        [System.ComponentModel.Category("Tree - Required")]
        public string ParentIdFields { get; set; }

        /// <summary>
        /// Gets or sets the ID of the list field containing descriptions.
        /// </summary>
        /// <value>The ID of the list field containing descriptions.</value>
        [WebBrowsable(true)]
        [WebDisplayName("Description Column")]
        [WebDescription("Displayed text")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("descriptionField",
            InitializationParameterData.SharepointListField,
            "WebUrl", "List")]
        [System.ComponentModel.Category("Tree - Required")]
        public string DescriptionField { get; set; }


        /// <summary>
        /// Gets or sets the name of the default grouping.
        /// </summary>
        /// <value>The name of the default grouping.</value>
        [WebBrowsable(true)]
        [WebDisplayName("Default Group Name")]
        [WebDescription("'EPS' if blank")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("defaultGroupName")]
        [System.ComponentModel.Category("Tree - Optional")]
        public string DefaultGroupName { get; set; }

        /// <summary>
        /// Gets or sets the IDs of the grouping fields.
        /// </summary>
        /// <value>The IDs of the grouping fields.</value>
        [WebBrowsable(true)]
        [WebDisplayName("Grouping Column Choices")]
        [WebDescription("Semicolon-delimited column names")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("groupingFields",
            InitializationParameterData.SharepointListField,
            "WebUrl", "List")]
        [System.ComponentModel.Category("Tree - Optional")]
        public string GroupingFields { get; set; }

        /// <summary>
        /// Gets or sets the IDs of the grouping descriptions.
        /// </summary>
        /// <value>The IDs of the grouping descriptions.</value>
        [WebBrowsable(true)]
        [WebDisplayName("Grouping Description Columns")]
        [WebDescription("Semicolon-delimited column names")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("groupingDescriptionColumns",
            InitializationParameterData.SharepointListField,
            "WebUrl", "List")]
        [System.ComponentModel.Category("Tree - Optional")]
        public string GroupingDescriptionColumns { get; set; }

        /// <summary>
        /// ID of the persisted state of the Silverlight part.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Persist State ID")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("persistState")]
        [System.ComponentModel.Category("Tree - Optional")]
        public string PersistState { get; set; }

        /// <summary>
        /// Gets or sets the web part's border color.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Border Color")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("WebPartBorderColor")]
        [System.ComponentModel.Category("Tree - Optional")]
        public string WebPartBorderColor { get; set; }

        /// <summary>
        /// Gets or sets the web part's border thickness.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Border Thickness")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("WebPartBorderThickness")]
        [System.ComponentModel.Category("Tree - Optional")]
        public string WebPartBorderThickness { get; set; }

        /// <summary>
        /// Gets whether all required properties have been initialized.
        /// </summary>
        /// <returns>
        /// true if all required properties have been initialized; otherwise, false.
        /// </returns>
        protected override bool PropertiesInitialized
        {
            // The base checks run first, so their messages are collected ahead of these. Every
            // check appends to the same builder. If anything was appended, all messages are thrown
            // together as one exception; otherwise the base result is returned.
            get
            {
                //Calls DataWebPart's properties initialized and assigns it to boolean value
                bool isPropertiesInitialized = base.PropertiesInitialized;

                IsParentIdFieldValid(PropertiesInitializedExceptionBuilder);
                IsDescriptionFieldValid(PropertiesInitializedExceptionBuilder);

                IsWebPartBorderThicknessValid(PropertiesInitializedExceptionBuilder);

                //Checks if whether grouping description exists
                if (!string.IsNullOrEmpty(GroupingDescriptionColumns))
                {
                    // Empty entries are dropped, so a value like ";;" yields no names and skips
                    // the count check.
                    string[] descriptions = GroupingDescriptionColumns.Split(
                        new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                    if (descriptions.Length > 0)
                        IsGroupingDescriptionFieldValid(PropertiesInitializedExceptionBuilder);
                }

                // Messages carry HTML markup (<br>, <strong>) and appear in the order the checks
                // ran.
                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }

                return isPropertiesInitialized;
            }
        }


        /// <summary>
        /// Checks whether parent ID field is valid.
        /// </summary>
        /// <param name="exceptionBuilder"><see cref="StringBuilder"/> in which
        /// any exceptions have to be added</param>
        private void IsParentIdFieldValid(StringBuilder exceptionBuilder)
        {
            // Only emptiness is checked.
            if (string.IsNullOrEmpty(ParentIdFields))
                exceptionBuilder.Append("<br><strong>Parent ID Column is empty.</strong>");
        }

        /// <summary>
        /// Checks whether the description field is valid.
        /// </summary>
        /// <param name="exceptionBuilder"><see cref="StringBuilder"/> in which
        /// any exceptions have to be added</param>
        private void IsDescriptionFieldValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(DescriptionField))
                exceptionBuilder.Append("<br><strong>Description Column is empty.</strong>");
        }

        /// <summary>
        /// Checks if the WebPartBorderThickness is valid.
        /// </summary>
        /// <param name="exceptionBuilder"><see cref="StringBuilder"/> in which
        /// any exceptions have to be added</param>
        private void IsWebPartBorderThicknessValid(StringBuilder exceptionBuilder)
        {
            try
            {
                // Null or empty means no thickness was set, and that is accepted.
                if (WebPartBorderThickness != null && WebPartBorderThickness.Length > 0)
                {
                    // Parsed with the current culture, so "1.5" can fail where the decimal
                    // separator is a comma. Zero passes; only negative values are reported.
                    if (Convert.ToDouble(WebPartBorderThickness) < 0)
                    {
                        exceptionBuilder.Append("<br><strong>The Border Thickness property must be greater then 0.</strong>");
                    }
                }
            }
            catch
            {
                // Reached for text that is not a number or is out of range for a double, e.g.
                // "abc".
                exceptionBuilder.Append("<br><strong>The Border Thickness property requires a numeric value.</strong>");
            }
        }

        /// <summary>
        /// Checks whether grouping description field is valid.
        /// </summary>
        /// <param name="exceptionBuilder"><see cref="StringBuilder"/> in which
        /// any exceptions have to be added</param>
        private void IsGroupingDescriptionFieldValid(StringBuilder exceptionBuilder)
        {
            // Null grouping fields count as zero entries, so descriptions without any groupings
            // always fail the count check.
            string[] groupings = (GroupingFields ?? string.Empty).Split(
                new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            // The caller only invokes this when GroupingDescriptionColumns is non-empty, so this
            // Split never sees null.
            string[] descriptions = GroupingDescriptionColumns.Split(
                new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            // Only counts are compared, after empty entries are dropped. For example, "A;B"
            // against "X;;Y" is 2 against 2 and passes.
            if (groupings.Length != descriptions.Length)
                exceptionBuilder.Append("<br><strong>'Grouping Description Columns' " +
                    "property should match the number of the values in the 'Grouping Column Choices' property.</strong>");
        }

        /// <summary>
        /// Gets the name of the XAP file.
        /// </summary>
        /// <returns>The name of the XAP file</returns>
        protected override string XapFilename
        {
            get { return "vallemex.webparts.treewebpart.xap"; }
        }

        /// <summary>
        /// Gets the Silverlight web part name.
        /// </summary>
        /// <returns>The Silverlight web part name</returns>
        protected override string WebPartName
        {
            get { return "Tree"; }
        }

        protected override bool RequiresSelectedItemChangedEvent
        {
            get { return true; }
        }

        /// <summary>
        /// Registers the page script that reports missing nodes
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            // Defines a global popit function on the page that alerts with the name of the missing
            // node.
            string pageScript = @"function popit(contents){ alert(contents +' node does not exist in Hierarchy Navigator.');}";
            // The fixed type and key mean that with several tree parts on one page the script is
            // emitted once. The final true wraps it in script tags.
            this.Page.ClientScript.RegisterStartupScript(typeof(TreeWebPart), "PageScript", pageScript, true);

            base.OnPreRender(e);
        }
    }
}
