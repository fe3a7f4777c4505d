using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Collections;
using Microsoft.SharePoint;


namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Silverlight document dashboard. It checks that each configured filter column appears in the
    /// chosen list view.
    /// </summary>
    public class DocumentDashboardWebPart : DataWebPart, IVersioningPersonalizable
    {
        #region Fields

        /// <summary>
        /// Set by Load when older personalization data arrives, and cleared in OnInit once a save
        /// has been requested.
        /// </summary>
        private bool _dirty = false;

        #endregion

        #region Constructors

        public DocumentDashboardWebPart()
        {
            // Default view used by IsFilterListColumnsValid when no other view is configured.
            this.ListView = "All Documents";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Document Dashboard - Filter List
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("filterList")]
        [Category("Document Dashboard - Optional")]
        [WebDisplayName("Filter List")]
        public string FilterList { get; set; }

        /// <summary>
        /// Gets or sets the name of the default column filter.
        /// </summary>
        /// <value>
        /// The name of the default column filter.
        /// </value>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("defaultColumnFilterName")]
        [Category("Document Dashboard - Optional")]
        [WebDisplayName("Default Column Filter Name")]
        public string DefaultColumnFilterName { get; set; }

        /// <summary>
        /// Gets or sets the name of the default row filter.
        /// </summary>
        /// <value>
        /// The name of the default row filter.
        /// </value>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("defaultRowFilterName")]
        [Category("Document Dashboard - Optional")]
        [WebDisplayName("Default Row Filter Name")]
        public string DefaultRowFilterName { get; set; }

        /// <summary>
        /// The Web Part Border Color
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("webPartBorderColor")]
        [Category("Document Dashboard - Optional")]
        [WebDisplayName("Border Color")]
        public string WebPartBorderColor { get; set; }

        /// <summary>
        /// The Web Part BorderThickness
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("borderThickness")]
        [Category("Document Dashboard - Optional")]
        [WebDisplayName("Border Thickness")]
        public string BorderThickness { get; set; }

        /// <summary>
        /// Gets or sets the document icons mapping.
        /// </summary>
        /// <value>
        /// The document icons mapping.
        /// </value>
        [WebBrowsable(false)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("documentIconsMapping")]
        public string DocumentIconsMapping { get; set; }

        /// <summary>
        /// Gets or sets the relative path.
        /// </summary>
        /// <value>
        /// The relative path.
        /// </value>
        [WebBrowsable(false)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("relativePath")]
        public string RelativePath { get; set; }

        /// <summary>
        /// Gets or sets the explorer view path.
        /// </summary>
        /// <value>
        /// The explorer view path.
        /// </value>
        [WebBrowsable(false)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("explorerViewPath")]
        public string ExplorerViewPath { get; set; }
        #endregion

        #region Overrides

        /// <summary>
        /// Override this property to evaluate the properties on the web part and verify that they are valid
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                // The base value is read before the local checks. It is returned unchanged only if
                // none of them adds a message.
                bool _baseValue = base.PropertiesInitialized;

                IsWebPartBorderThicknessValid(PropertiesInitializedExceptionBuilder);
                IsFilterListColumnsValid(PropertiesInitializedExceptionBuilder);

                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    // The header is added only when there are messages. Each message starts with
                    // "<br>", so each one appears on its own line under the header.
                    PropertiesInitializedExceptionBuilder.Insert(0, "Some items have not been configured correctly. Please check the following message(s):");
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }

                //necessary properties
                this.RelativePath = this.WebUrl;
                // These are set only after validation passes, and again every time the property is
                // read.
                this.ExplorerViewPath = this.SetExplorerViewPath();

                return _baseValue;
            }
        }

        /// <summary>
        /// Sanities all the view fields supplied for the the filter list in the List View specified.
        /// </summary>
        /// <param name="PropertiesInitializedExceptionBuilder">The builder.</param>
        private void IsFilterListColumnsValid(System.Text.StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // An empty filter list skips the column check entirely.
            if (!string.IsNullOrEmpty(this.FilterList))
            {
                SPViewFieldCollection viewFields = null;
                SPFieldCollection allFields = null;
                SPWeb web = null;

                try
                {
                    // If the list or the view cannot be opened, one message is added and no filter
                    // entries are checked.
                    web = SPContext.Current.Site.OpenWeb(this.WebUrl);
                    allFields = web.Lists[this.List].Fields;
                    viewFields = web.Lists[this.List].Views[this.ListView].ViewFields;
                }
                catch (Exception)
                {
                    if (web != null)
                        web.Dispose();
                    PropertiesInitializedExceptionBuilder.Append(
                        string.Format("<br><strong>Could not retrieve view fields from {0} View</strong>"
                                        , this.ListView));
                    return;
                }

                // FilterList is semicolon-delimited, and empty entries are skipped. For example,
                // "Title;Modified;" checks Title and Modified only.
                var fieldsArr = FilterList.Split(';');
                
                for (int i = 0; i < fieldsArr.Length; i++)
                {
                    if (!string.IsNullOrEmpty(fieldsArr[i]))
                    {
                        try
                        {
                            // The entry is resolved against all list fields, then looked up in the
                            // view by its internal name.
                            SPField viewField = allFields.GetField(fieldsArr[i]);

                            if (!viewFields.Exists(viewField.InternalName))
                            {
                                PropertiesInitializedExceptionBuilder.Append(
                                    string.Format("<br><strong>Field {1} is not contained in list view {0}</strong>"
                                                    , this.ListView, fieldsArr[i]));
                            }
                        }
                        catch (Exception)
                        {
                            // The first entry that cannot be resolved adds this message and stops
                            // the loop. Later entries are not checked.
                            PropertiesInitializedExceptionBuilder.Append(
                                string.Format("<br><strong>Could not retrieve view fields from {0} View</strong>"
                                                , this.ListView, fieldsArr[i]));
                            web.Dispose();
                            return;
                        }
                    }
                }
                web.Dispose();
            }
        }

        /// <summary>
        /// Returns the server-relative URL of the view named "Explorer View". Any failure,
        /// including a missing view, yields an empty string and adds no validation message.
        /// </summary>
        private string SetExplorerViewPath()
        {
            try
            {
                using (SPWeb web = SPContext.Current.Site.OpenWeb(this.WebUrl))
                {

                    // Leading slashes are trimmed from both parts before joining. For example,
                    // WebUrl "/sites/docs" and List "/Shared Documents" give "sites/docs/Shared
                    // Documents".
                    SPList list = web.GetList(this.WebUrl.TrimStart('/') + "/" + this.List.TrimStart('/'));
                    return list.Views["Explorer View"].ServerRelativeUrl;
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// sanity Checks the BorderThickness property of the WebPart
        /// </summary>
        /// <param name="PropertiesInitializedExceptionBuilder"></param>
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
            get { return "VALLEMEX.WebParts.DocumentDashboardWebPart.xap"; }
        }

        protected override string WebPartName
        {
            get { return "DocumentDashboard"; }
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
            // Maps properties saved under older names onto the current ones.
            // "WebPartBorderThickness" feeds BorderThickness, and unmatched keys are ignored.
            if (unknownProperties == null)
                return;

            // Marked dirty whenever unknown data arrives, even if no key matches, so the converted
            // state gets saved.
            this._dirty = true;

            foreach (DictionaryEntry de in unknownProperties)
            {
                string strKey = Convert.ToString(de.Key);

                switch (strKey)
                {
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
        #endregion
    }
}
