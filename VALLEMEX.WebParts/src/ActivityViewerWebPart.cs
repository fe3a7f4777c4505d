/*
 * Configures a SharePoint web part that hosts an activity-viewer Silverlight package on top of the
 * shared data web part, exposing fixed column names and editor-set settings as initialization
 * parameters. Reading PropertiesInitialized collects HTML validation messages in the inherited
 * builder, records whether the list has a TemplateGuides column, and runs the base checks. If any
 * message was collected it throws with all of them. Otherwise it fills in a default size, copies
 * the web URL into RelativePath and returns the base result.
 */
namespace VALLEMEX.WebParts
{
    using System.ComponentModel;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls.WebParts;

    using Microsoft.SharePoint;

    public class ActivityViewerWebPart : DataWebPart
    {
        /// <summary>
        /// Set by IsActivityViewerTemplateGuidesFieldExist on every validation pass, so a value
        /// assigned from outside is overwritten whenever PropertiesInitialized is read.
        /// </summary>
        private bool _templateGuidesFieldExist;
        private string _descriptionField;
        private string _webPartBorderColor;
        private string _webPartBorderThickness;
        private string _relativePath;

        /// <summary>
        /// The column names from InputsField through TemplateGuidesField are fixed and have no
        /// setters, so editors cannot change them.
        /// </summary>
        [InitializationParameterName("inputsField")]
        public string InputsField { get { return "Inputs"; } }

        [InitializationParameterName("summaryField")]
        public string SummaryField { get { return "Summary"; } }

        [InitializationParameterName("responsibleField")]
        public string ResponsibleField { get { return "Responsible"; } }

        [InitializationParameterName("accountableField")]
        public string AccountableField { get { return "Accountable"; } }

        [InitializationParameterName("consultField")]
        public string ConsultField { get { return "Consult"; } }

        [InitializationParameterName("informField")]
        public string InformField { get { return "Inform"; } }

        [InitializationParameterName("outputsField")]
        public string OutputsField { get { return "Outputs"; } }

        [InitializationParameterName("templateGuidesField")]
        public string TemplateGuidesField { get { return "TemplateGuides"; } }

        [InitializationParameterName("templateGuidesFieldExist")]
        public bool TemplateGuidesFieldExist
        {
            get
            {
                return _templateGuidesFieldExist;
            }

            set
            {
                _templateGuidesFieldExist = value;
            }
        }

        [WebBrowsable(true)]
        [Category("Activity Viewer - Required")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("descriptionField", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [WebDisplayName("Description Column")]
        public string DescriptionField
        {
            get
            {
                return this._descriptionField;
            }

            set
            {
                this._descriptionField = value;
            }
        }

        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("WebPartBorderColor")]
        [WebBrowsable(true)]
        [WebDisplayName("Border Color")]
        [Category("Activity Viewer - Optional")]
        public string WebPartBorderColor
        {
            get
            {
                return this._webPartBorderColor;
            }

            set
            {
                this._webPartBorderColor = value;
            }
        }

        [WebBrowsable(true)]
        [InitializationParameterName("WebPartBorderThickness")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Border Thickness")]
        [Category("Activity Viewer - Optional")]
        public string WebPartBorderThickness
        {
            get
            {
                return this._webPartBorderThickness;
            }

            set
            {
                this._webPartBorderThickness = value;
            }
        }

        /// <summary>
        /// Overwritten with WebUrl on each successful pass through PropertiesInitialized.
        /// </summary>
        [InitializationParameterName("relativePath")]
        public string RelativePath
        {
            get
            {
                return _relativePath;
            }

            set
            {
                _relativePath = value;
            }
        }

        protected override bool PropertiesInitialized
        {
            get
            {
                // These two run before the base checks, so their messages lead the builder. The
                // template check never adds a message and only sets a flag.
                this.IsActivityViewerDescriptionFieldValid();
                this.IsActivityViewerTemplateGuidesFieldExist();
                bool dataParametersValid = base.PropertiesInitialized;
                // Border thickness is checked after the base call, so its message follows any the
                // base added.
                this.IsWebPartBorderThicknessValid(this.PropertiesInitializedExceptionBuilder);

                // Any text in the builder at this point aborts initialization, whichever check
                // added it. When that happens the size defaults and RelativePath below are never
                // applied.
                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    throw new System.Exception(PropertiesInitializedExceptionBuilder.ToString());
                }
                
                // Only unset dimensions are defaulted: a width already set to 300 stays 300, while
                // an empty height becomes 400 pixels.
                if (this.Width.IsEmpty)
                    this.Width = new System.Web.UI.WebControls.Unit(600);

                if (this.Height.IsEmpty)
                    this.Height = new System.Web.UI.WebControls.Unit(400);
                
                RelativePath = this.WebUrl;
                return dataParametersValid;
            }
        }

        protected override string XapFilename
        {
            get
            {
                return "vallemex.webparts.activityviewerwebpart.xap";
            }
        }

        protected override string WebPartName
        {
            get
            {
                return "ActivityViewer";
            }
        }

        private void IsActivityViewerDescriptionFieldValid()
        {
            // A null or empty name and a whitespace-only name such as "   " (which trims to empty)
            // produce the same message. The nested check runs only once the first one passes.
            if (string.IsNullOrEmpty(this.DescriptionField))
            {
                this.PropertiesInitializedExceptionBuilder.Append("<br><strong>Description Column is empty.</strong>");
            }
            else
            {
                if (string.IsNullOrEmpty(this.DescriptionField.Trim()))
                {
                    this.PropertiesInitializedExceptionBuilder.Append("<br><strong>Description Column is empty.</strong>");
                }
            }
        }

        // Checks to see if the Template Guides Field exists in the list
        private void IsActivityViewerTemplateGuidesFieldExist()
        {
            // Resolves the web from WebUrl relative to the current site collection, then looks up
            // the list named by List and the TemplateGuides column. Any exception along the way,
            // such as a missing list, is swallowed and leaves the flag false rather than adding a
            // validation message.
            try
            {
                SPField field;
                // The using block disposes the opened SPWeb; only the field reference is kept past
                // it.
                using (SPWeb web = SPContext.Current.Site.OpenWeb(this.WebUrl))
                {
                    field = web
                        .Lists[this.List]
                        .Fields.GetField(this.TemplateGuidesField);
                }

                if (field != null)
                {
                    this.TemplateGuidesFieldExist = true;
                }
                else this.TemplateGuidesFieldExist = false;
            }
            catch (System.Exception)
            {
                this.TemplateGuidesFieldExist = false;
            }
        }

        private void IsWebPartBorderThicknessValid(StringBuilder exceptionBuilder)
        {
            try
            {
                // A null or empty thickness is optional and skipped. A value such as "-2" converts
                // to -2 and adds the range message, while "2" or "0" adds nothing.
                if (this.WebPartBorderThickness != null && this.WebPartBorderThickness.Length > 0)
                {
                    if (System.Convert.ToDouble(this.WebPartBorderThickness) < 0)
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
