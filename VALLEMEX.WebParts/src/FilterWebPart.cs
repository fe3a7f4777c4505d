/*
 * Configures a SharePoint filter web part that hosts a Silverlight package over the shared data
 * web part. Editors supply a semicolon-separated list of column names plus optional border,
 * persisted-state and uncheck-on-load settings, all personalizable at shared scope. Reading
 * PropertiesInitialized checks the column list and the uncheck-on-load name, adding any messages
 * to the inherited HTML builder, then runs the base checks. If any messages were added it throws
 * with all of them. The part also declares that it needs the selected-item-changed event.
 */
namespace VALLEMEX.WebParts
{
    using System;
    using System.Text;
    using System.Web.UI;
    using System.ComponentModel;
    using System.Web.UI.WebControls.WebParts;

    public class FilterWebPart : DataWebPart
    {
        #region Private Class Attributes
        private string _filterCategories;
        private string _webPartBorderColor;
        private string _webPartBorderThickness;
        private string _persistStateID;
        private string _unCheckOnLoad;
        #endregion

        #region VALLEMEXFilterWebPart Properties
        /// <summary>
        /// Names are expected to be separated by ';' with no spaces around them, because
        /// IsUncheckOnLoadFieldValid compares entries exactly.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Filterable Column Names")]
        [InitializationParameterName("filterCategories", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [WebDescription("A Semi-colon delimited list of list column names to filter data with.")]
        [Category("Filter - Required")]
        [Personalizable(PersonalizationScope.Shared)]
        public string FilterCategories
        {
            get
            {
                return _filterCategories;
            }

            set
            {
                this._filterCategories = value;
            }
        }

        [InitializationParameterName("borderColor")]
        [WebBrowsable(true)]
        [WebDisplayName("Border Color")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Filter - Optional")]
        public string WebPartBorderColor
        {
            get
            {
                return _webPartBorderColor;
            }

            set
            {
                this._webPartBorderColor = value;
            }
        }

        [WebDisplayName("Border Thickness")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Filter - Optional")]
        [WebBrowsable(true)]
        [InitializationParameterName("borderThickness")]
        public string WebPartBorderThickness
        {
            get
            {
                return _webPartBorderThickness;
            }

            set
            {
                this._webPartBorderThickness = value;
            }
        }

        [InitializationParameterName("persistStateId")]
        [WebBrowsable(true)]
        [Category("Filter - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Persist State ID")]
        public string PersistStateID
        {
            get
            {
                return _persistStateID;
            }

            set
            {
                this._persistStateID = value;
            }
        }

        /// <summary>
        /// Must be empty or exactly one of the names in FilterCategories; anything else makes
        /// validation fail.
        /// </summary>
        [InitializationParameterName("uncheckallonload")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Uncheck All Values in this Filter Column on Load")]
        [Category("Filter - Optional")]
        [WebBrowsable(true)]
        public string UnCheckAllOnLoad
        {
            get
            {
                return _unCheckOnLoad;
            }

            set
            {
                this._unCheckOnLoad = value;
            }
        }
        #endregion
        
        #region WebPart Overloads
        protected override bool PropertiesInitialized
        {
            get
            {
                // Both local checks add their messages before the base checks run, and a non-empty
                // builder afterwards throws. A missing column list and a bad on-load name are
                // therefore reported together.
                this.IsFilterCategoriesValid(this.PropertiesInitializedExceptionBuilder);                
                this.IsUncheckOnLoadFieldValid(this.PropertiesInitializedExceptionBuilder);
                bool dataParametersValid = base.PropertiesInitialized;
                if (PropertiesInitializedExceptionBuilder.Length > 0) throw new Exception(PropertiesInitializedExceptionBuilder.ToString());

                return dataParametersValid;
            }
        }

        /// <summary>
        /// The parameter shadows the inherited builder of the same name, so messages go to
        /// whichever builder is passed in. Only null or empty fails here, so a whitespace-only list
        /// passes.
        /// </summary>
        private void IsFilterCategoriesValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.FilterCategories))
            {
                PropertiesInitializedExceptionBuilder.Append("<br><strong>Filterable Column Names</strong>");
            }
        }

        private void IsUncheckOnLoadFieldValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            bool isValid = false;
            // Skipped entirely when no on-load column is set. With FilterCategories
            // "Status;Owner", the value "Owner" matches the second entry and is valid, while
            // "owner" or "Own" is not, because Equals is exact and case-sensitive.
            if (!string.IsNullOrEmpty(this.UnCheckAllOnLoad))
            {
                if (this.FilterCategories.Contains(";"))
                {
                    // Split keeps untrimmed entries, so "Status; Owner" yields " Owner", which
                    // does not match "Owner".
                    string[] items = FilterCategories.Split(new char[] { ';' });
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (items[i].Equals(this.UnCheckAllOnLoad))
                        {
                            isValid = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Without a ';' the whole list must equal the name, so "Status" accepts only
                    // "Status".
                    if (this.FilterCategories.Equals(this.UnCheckAllOnLoad))
                    {
                        isValid = true;
                    }
                }
                
                if(!isValid)
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Invalid On Load Column Name</strong>");
                }
            }
        }

        protected override string XapFilename
        {
            get
            {
                return "VALLEMEX.WebParts.FilterWebPart.xap";
            }
        }

        protected override string WebPartName
        {
            get
            {
                return "Filter";
            }
        }

        /// <summary>
        /// Overridden to true here; the About and Activity Viewer parts do not override it.
        /// </summary>
        protected override bool RequiresSelectedItemChangedEvent
        {
            get
            {
                return true;
            }
        }
        #endregion
    }
}
