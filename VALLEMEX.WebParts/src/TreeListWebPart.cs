using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Collections;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Silverlight viewer that shows list data as a tree, with its border and column options
    /// validated before rendering.
    /// </summary>
    public class TreeListWebPart : DataWebPart, IVersioningPersonalizable
    {
        #region Properties
        /// <summary>
        /// Semicolon-delimited column names to hide
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("hiddenFields", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [Category("List Viewer - Optional")]
        [WebDisplayName("Hidden Columns")]
        [WebDescription("Semicolon-delimited column names to hide")]
        public string HiddenColumns { get; set; }

        /// <summary>
        /// The Web Part Border Color
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("webPartBorderColor")]
        [Category("List Viewer - Optional")]
        [WebDisplayName("Border Color")]
        public string WebPartBorderColor { get; set; }

        /// <summary>
        /// The Web Part BorderThickness
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("borderThickness")]
        [Category("List Viewer - Optional")]
        [WebDisplayName("Border Thickness")]
        public string BorderThickness { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable text wrapping].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable text wrapping]; otherwise, <c>false</c>.
        /// </value>
        [WebBrowsable(false)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("enableTextWrapping")]
        [WebDisplayName("Enable Text Wrapping")]
        [Category("List Viewer - Optional")]
        public bool EnableTextWrapping { get; set; }

        /// <summary>
        /// A semi-colon list of Column names.  Each column within the list is formatted 'Displayed Value;URL'
        /// Title Text becomes the hyperlink and the second value is the target URL.
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("DetailsUrlColumns")]
        [Category("List Viewer - Optional")]
        [WebDescription("A semi-colon list of SharePoint Column names whom are formatted as 'Display Value;URL|'.")]
        [WebDisplayName("URL Columns")]
        public string DetailsUrlColumns { get; set; }

        /// <summary>
        /// Semicolon-delimited fields that will click-through to bottom part
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("clickThrough")]
        [Category("List Viewer - Optional")]
        [WebDisplayName("Click - through(s)")]
        public string ClickThrought { get; set; }

        /// <summary>
        /// Whether the click-through value is appended to the URL
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("clickThroughValueToURL")]
        [Category("List Viewer - Optional")]
        [WebDisplayName("Append Click-through Value To URL")]
        public bool ClickThroughValueToURL { get; set; }


        /// <summary>
        /// Gets or sets the max width of the column in pixels.
        /// </summary>
        /// <value>The max width of the column in pixels.</value>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("maxColumnWidth")]
        [Category("List Viewer - Optional")]
        [WebDisplayName("Maximum column width")]
        public string MaxColumnWidth { get; set; }

        #endregion

        #region Overrides
        /// <summary>
        /// Override this property to evaluate the properties on the web part and verify that they are valid
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                bool _baseValue = base.PropertiesInitialized;
                // Default size applied on every read when none is set. It is applied before
                // validation, so it stays even if the getter then throws.
                if (this.Height.IsEmpty) this.Height = new System.Web.UI.WebControls.Unit("400px");
                if (this.Width.IsEmpty) this.Width = new System.Web.UI.WebControls.Unit("600px");
                // Same rules as the dashboard: empty passes, negative is reported, non-numeric is
                // reported.
                IsWebPartBorderThicknessValid(PropertiesInitializedExceptionBuilder);
                
                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    PropertiesInitializedExceptionBuilder.Insert(0, "Some items have not been configured correctly. Please check the following message(s):");
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }

                return _baseValue;
            }
        }

        private void IsWebPartBorderThicknessValid(System.Text.StringBuilder PropertiesInitializedExceptionBuilder)
        {
            try
            {
                if (BorderThickness != null && BorderThickness.Length > 0)
                {
                    if (Convert.ToDouble(BorderThickness) < 0)
                    {
                        PropertiesInitializedExceptionBuilder.Append(
                            "<br><strong>The Border Thickness property must be greater then 0.</strong>");
                    }
                }
            }
            catch
            {
                PropertiesInitializedExceptionBuilder.Append(
                    "<br><strong>The Border Thickness property requires a numeric value.</strong>");
            }
        }

        protected override string XapFilename
        {
            get { return "vallemex.webparts.treelistwebpart.xap"; }
        }

        protected override string WebPartName
        {
            get { return "TreeList"; }
        }

        /// <summary>
        /// Makes the base part raise the selected-item event for this viewer.
        /// </summary>
        protected override bool RequiresSelectedItemChangedEvent
        {
            get { return true; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Defines a page-global function that saves its argument under the browser
            // localStorage key 'ClickThrough'.
            string scriptBlock = @"function localStore(contents){ localStorage.setItem('ClickThrough', contents);}";
            // The same type and key register only once per page, so several tree lists on one page
            // share this single script. The final argument wraps it in script tags.
            this.Page.ClientScript.RegisterStartupScript(typeof(TreeListWebPart), "PageScript", scriptBlock, true);

            base.OnPreRender(e);
        }

        /// <summary>
        /// The Load method is necessary in order to be able to deserialize 
        /// previously stored personalization data in unknown properties.
        /// 
        /// We indicate that the Web Parts needs dirty personalization data 
        /// to be saved if necessary.
        /// </summary>
        void IVersioningPersonalizable.Load(IDictionary unknownProperties)
        {
            // Maps older property names onto current ones. "HiddenFields" feeds HiddenColumns, and
            // unmatched keys are ignored.
            if (unknownProperties == null)
                return;

            // Marked dirty whenever unknown data arrives, so OnInit can ask for the converted
            // values to be saved.
            this._dirty = true;

            foreach (DictionaryEntry de in unknownProperties)
            {
                string strKey = Convert.ToString(de.Key);

                switch (strKey)
                {
                    case "HiddenFields":
                        HiddenColumns = Convert.ToString(de.Value);
                        break;
                    case "WebPartBorderColor":
                        WebPartBorderColor = Convert.ToString(de.Value);
                        break;
                    case "WebPartBorderThickness":
                        BorderThickness = Convert.ToString(de.Value);
                        break;
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // A save is requested only when a WebPartManager is present. Otherwise the flag stays
            // set.
            if (this._dirty)
            {
                if (null != this.PageWebParts)
                {
                    SetPersonalizationDirty();
                    this._dirty = false;
                }
            }
        }
        /// <summary>
        /// Set by Load, and cleared in OnInit after SetPersonalizationDirty.
        /// </summary>
        private bool _dirty = false;
        #endregion
    }
}
