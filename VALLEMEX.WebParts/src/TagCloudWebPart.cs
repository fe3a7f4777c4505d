/*
 * Exposes the shared, browsable settings of a tag-cloud web part built on DataWebPart. During
 * OnInit, after the base initialization, an empty font scale is replaced with "1". Reading
 * PropertiesInitialized runs the base check and throws one exception with the collected messages
 * if the base-provided builder is not empty. No property of this class is validated here. The
 * fixed overrides give the package file name, the part name and a flag saying the part needs the
 * selected-item-changed event.
 */
using System;
using System.ComponentModel;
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
    public class TagCloudWebPart : DataWebPart
    {
        #region Web Part Properties

        private string _tagCloudName;

        [WebBrowsable(true),
        WebDisplayName("Name"),
        Category("Tag Cloud - Required"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("tagCloudName")]
        public string TagCloudName
        {
            get { return _tagCloudName; }
            set { _tagCloudName = value; }
        }

        /// <summary>
        /// Text, not a number; DefaultFontScale fills in "1" when it is null or empty at init, so
        /// after OnInit an unset scale reads "1".
        /// </summary>
        private string _tagCloudFontScale;

        [WebBrowsable(true),
        WebDisplayName("Font Scale"),
        Category("Tag Cloud - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("tagCloudFontScale")]
        public string TagCloudFontScale
        {
            get { return _tagCloudFontScale; }
            set { _tagCloudFontScale = value; }
        }

        /// <summary>
        /// Typed as sortBySize; when never set it holds None, the zero member.
        /// </summary>
        private sortBySize _sortByName;

        [WebBrowsable(true),
        WebDisplayName("Sort By Name"),
        Category("Tag Cloud - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("sortByName")]
        public sortBySize SortByName
        {
            get { return _sortByName; }
            set { _sortByName = value; }
        }

        /// <summary>
        /// The colour endpoints are kept as free text, and nothing in this class checks their
        /// format.
        /// </summary>
        private string _fordColourMin;

        [WebBrowsable(true),
        WebDisplayName("Colour Range Min"),
        Category("Tag Cloud - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("fontColourMin")]
        public string FontColourMin
        {
            get { return _fordColourMin; }
            set { _fordColourMin = value; }
        }

        private string _fordColourMax;

        [WebBrowsable(true),
        WebDisplayName("Colour Range Max"),
        Category("Tag Cloud - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("fontColourMax")]
        public string FontColourMax
        {
            get { return _fordColourMax; }
            set { _fordColourMax = value; }
        }

        /// <summary>
        /// Defaults to false when never set.
        /// </summary>
        private bool _individualWord;

        [WebBrowsable(true),
        WebDisplayName("Individual Word"),
        Category("Tag Cloud - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("individualWord")]
        public bool IndividualWord
        {
            get { return _individualWord; }
            set { _individualWord = value; }
        }

        /// <summary>
        /// The include and exclude lists are kept as single strings; no splitting or checking
        /// happens in this class.
        /// </summary>
        private string _includeWords;

        [WebBrowsable(true),
        WebDisplayName("Include Words"),
        Category("Tag Cloud - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("includeWords")]
        public string IncludeWords
        {
            get { return _includeWords; }
            set { _includeWords = value; }
        }

        private string _excludeWords;

        [WebBrowsable(true),
        WebDisplayName("Exclude Words"),
        Category("Tag Cloud - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("excludeWords")]
        public string ExcludeWords
        {
            get { return _excludeWords; }
            set { _excludeWords = value; }
        }

        #endregion
        protected override bool PropertiesInitialized
        {
            get {

                bool baseRetVal = base.PropertiesInitialized;

                // Only messages from the base check, or from other code writing to the shared
                // builder, can trigger this throw, since this class adds none of its own.
                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }

                return baseRetVal;
            }
        }

        /*
         * Verify that tagCloudFontScale is set to some value as it effects
         * the size of individual words.
         */
        private void DefaultFontScale()
        {
            // Whitespace such as " " is not empty and is kept as it is.
            if (string.IsNullOrEmpty(TagCloudFontScale))
            {
                TagCloudFontScale = "1";
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // The base OnInit runs first and the font scale default second, so anything the base
            // does during init still sees the scale as configured, possibly empty.
            base.OnInit(e);
            DefaultFontScale();
        }

        /// <summary>
        /// Choices for SortByName; None is the zero member.
        /// </summary>
        public enum sortBySize
        {
            None,
            Asc,
            Desc
        }


        /// <summary>
        /// Returns a constant, as do the two overrides below, so the package, part name and event
        /// flag are the same for every instance regardless of the settings above.
        /// </summary>
        protected override string XapFilename
        {
            get
            {
                return "vallemex.webparts.tagcloudwebpart.xap";
            }
        }

        protected override string WebPartName
        {
            get
            {
                return "TagCloud";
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
