/*
 * Configures a data web part where the user chooses the title and description list columns, while
 * the position and preceding-lines columns are fixed names. It counts as initialized only when the
 * base checks pass and both chosen columns are set.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using System.ComponentModel;

namespace VALLEMEX.WebParts
{
    public class DecisionTaskWebPart : DataWebPart
    {
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("titleField", InitializationParameterData.SharepointListField,"WebUrl", "List")]
        [WebBrowsable(true)]
        [WebDisplayName("Title Column")]
        [Category("Decision Task Viewer - Required")]
        public string TitleField { get; set; }

        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("descriptionField", InitializationParameterData.SharepointListField,"WebUrl", "List")]
        [WebBrowsable(true)]
        [WebDisplayName("Description Column")]
        [Category("Decision Task Viewer - Required")]
        public string DescriptionField { get; set; }

        /// <summary>
        /// Read-only, so it is neither personalized nor editable in the tool pane; only its
        /// initialization parameter exposes it.
        /// </summary>
        [InitializationParameterName("positionField")]
        public string PositionField { get { return "Position"; } }

        [InitializationParameterName("precedingLinesField")]
        public string PrecedingLinesField { get { return "PrecedingLines"; } }

        protected override string XapFilename
        {
            get
            {
                return "vallemex.webparts.decisiontaskwebpart.xap";
            }
        }

        protected override string WebPartName
        {
            get
            {
                return "DecisionTask";
            }
        }        

        /// <summary>
        /// Null and empty strings both count as unset.
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                return base.PropertiesInitialized
                    && !string.IsNullOrEmpty(this.TitleField)
                    && !string.IsNullOrEmpty(this.DescriptionField);
            }
        }
    }
}
