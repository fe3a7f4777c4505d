/*
 * Hosts a process-diagram viewer as a SharePoint web part built on DataWebPart, exposing the list
 * column names it reads and a set of shared, personalizable display settings, each tagged with an
 * InitializationParameterName. Eight column names are fixed in code, while border, grid, zoom,
 * custom shape, background image and details-window settings are editable in the tool pane, and
 * popup tab choices live in hidden properties beside a PopUpTabPicker editor part. Reading
 * PropertiesInitialized runs a chain of validators that each append an HTML message to the
 * inherited PropertiesInitializedExceptionBuilder, then throws one exception listing every
 * problem. Several validators open the web named by WebUrl and look up the configured List,
 * treating a lookup failure either as silence or as a missing column, depending on the check.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using Microsoft.SharePoint;
using System.Security.Permissions;
using System.IO;
using System.Text;
using System.Drawing.Imaging;
using System.Drawing;
using SWCC = System.Web.Caching.Cache;
using System.Globalization;
using System.Configuration.Provider;
using System.Resources;
using System.Security.Principal;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// WebUrl, List, WebPartWebUrl and PropertiesInitializedExceptionBuilder are not declared here
    /// and come from DataWebPart; the checks below depend on all four.
    /// </summary>
    public class ProcessViewerWebPart : DataWebPart, IWebEditable
    {
        #region PROPERTIES
        /// <summary>
        /// Each of the eight column-name properties has only a getter returning a constant, so
        /// these columns can't be changed in the tool pane or by personalization; renaming a column
        /// in the list requires editing the string here.
        /// </summary>
        [InitializationParameterName("processField")]
        public string ProcessField
        {
            get
            {
                return "Process";
            }
        }
        [InitializationParameterName("positionField")]
        public string PositionField
        {
            get
            {
                return "Position";
            }
        }

        [InitializationParameterName("precedingLinesField")]
        public string PrecedingLinesField
        {
            get
            {
                return "PrecedingLines";
            }
        }
        [InitializationParameterName("orderField")]
        public string OrderField
        {
            get
            {
                return "ActivityOrder";
            }
        }
        [InitializationParameterName("typeField")]
        public string TypeField
        {
            get
            {
                return "ActivityType";
            }
        }
        [InitializationParameterName("urlField")]
        public string UrlField
        {
            get
            {
                return "URL";
            }
        }
        /// <summary>
        /// Also the field that IsDefaultProcessIDValid compares DefaultProcessId against, so a
        /// default process is identified by its Parent value.
        /// </summary>
        [InitializationParameterName("parentIdField")]
        public string ParentIdField
        {
            get
            {
                return "Parent";
            }
        }
        [InitializationParameterName("descriptionField")]
        public string DescriptionField
        {
            get
            {
                return "Activity";
            }
        }

        private string _defaultProcessId;

        /// <summary>
        /// Optional; when set, PropertiesInitialized adds an error unless at least one list item
        /// has this text in the Parent column.
        /// </summary>
        [WebBrowsable(true),
        Personalizable(PersonalizationScope.Shared),
        Category("Process Viewer - Optional"),
        WebDisplayName("Default Process ID"),
        InitializationParameterName("defaultProcessId")]
        public string DefaultProcessId
        {
            get { return _defaultProcessId; }
            set { _defaultProcessId = value; }
        }

        private string _customShapes;
        /// <summary>
        /// Entries are separated by '|' and each needs exactly five ';'-separated values, the
        /// second being an image path; for example 'a;images/task.png;b;40;80' passes the count
        /// check and its path is resolved against WebPartWebUrl.
        /// </summary>
        [WebBrowsable(true),
        Personalizable(PersonalizationScope.Shared),
        Category("Process Viewer - Optional"),
        WebDisplayName("Custom Shapes"),
        InitializationParameterName("customShapes")]
        public string CustomShapes
        {
            get { return _customShapes; }
            set { _customShapes = value; }
        }
        private string _activityImportance;

        /// <summary>
        /// Holds a list column name, not a value; IsActivityImportanceValid only confirms the
        /// column exists in the configured list.
        /// </summary>
        [WebBrowsable(true),
        Personalizable(PersonalizationScope.Shared),
        Category("Process Viewer - Optional"),
        WebDisplayName("Activity Importance Column"),
        InitializationParameterName("activityImportance")]
        public string ActivityImportance
        {
            get { return _activityImportance; }
            set { _activityImportance = value; }
        }

        private string _webPartBorderColor;
        /// <summary>
        /// WebPartBorderColor
        /// </summary>
        [WebBrowsable(true),
        Personalizable(PersonalizationScope.Shared),
        Category("Process Viewer - Optional"),
        WebDisplayName("Border Color"),
        InitializationParameterName("WebPartBorderColor")]
        public string WebPartBorderColor
        {
            get { return _webPartBorderColor; }
            set { _webPartBorderColor = value; }
        }

        private string _webPartBorderThickness;
        /// <summary>
        /// WebPartBorderThickness
        /// </summary>
        [WebBrowsable(true),
        Personalizable(PersonalizationScope.Shared),
        Category("Process Viewer - Optional"),
        WebDisplayName("Border Thickness"),
        InitializationParameterName("WebPartBorderThickness")]
        public string WebPartBorderThickness
        {
            get { return _webPartBorderThickness; }
            set { _webPartBorderThickness = value; }
        }

        private string _backgroundImageColumn;
        /// <summary>
        /// Names a list column, checked only for existence by IsBackgroundImageColumnValid.
        /// </summary>
        [WebBrowsable(true),
        Personalizable(PersonalizationScope.Shared),
        Category("Process Viewer - Optional"),
        WebDisplayName("Background Image Url Column"),
        InitializationParameterName("backgroundImageUrlColumn")]
        public string BackgroundImageUrlColumn
        {
            get { return _backgroundImageColumn; }
            set { _backgroundImageColumn = value; }
        }

        private string _gridSize;
        /// <summary>
        /// Expected as 'width;height', for example '20;20'; validation counts the non-empty parts
        /// only, so a non-numeric pair still passes.
        /// </summary>
        [WebBrowsable(true),
            Personalizable(PersonalizationScope.Shared),
            Category("Process Viewer - Optional"),
            WebDisplayName("Grid Cell Size"),
            InitializationParameterName("gridSize")]
        public string GridSize
        {
            get { return _gridSize; }
            set { _gridSize = value; }
        }
        private bool _showGrid;
        /// <summary>
        /// ShowGrid, ShowHotspots, ShowCoordinates and EnableZooming are plain flags with no
        /// validation in this class and default to false.
        /// </summary>
        [WebBrowsable(true),
            Personalizable(PersonalizationScope.Shared),
            Category("Process Viewer - Optional"),
            WebDisplayName("Show Grid"),
            InitializationParameterName("showGrid")]
        public bool ShowGrid
        {
            get { return _showGrid; }
            set { _showGrid = value; }
        }

        private bool _showHotspots;
        [WebBrowsable(true),
            Personalizable(PersonalizationScope.Shared),
            Category("Process Viewer - Optional"),
            WebDisplayName("Show Hotspots"),
            InitializationParameterName("showHotspots")]
        public bool ShowHotspots
        {
            get { return _showHotspots; }
            set { _showHotspots = value; }
        }

        private bool _showCoordinates;
        [WebBrowsable(true),
            Personalizable(PersonalizationScope.Shared),
            Category("Process Viewer - Optional"),
            WebDisplayName("Show Coordinates"),
            InitializationParameterName("showCoordinates")]
        public bool ShowCoordinates
        {
            get { return _showCoordinates; }
            set { _showCoordinates = value; }
        }
        private bool _enableZooming;
        [WebBrowsable(true),
            Personalizable(PersonalizationScope.Shared),
            Category("Process Viewer - Optional"),
            WebDisplayName("Enable Zooming"),
            InitializationParameterName("enablezooming")]
        public bool EnableZooming
        {
            get { return _enableZooming; }
            set { _enableZooming = value; }
        }
        private string _mapZoomLevel;
        /// <summary>
        /// Free text that may be rewritten when PropertiesInitialized runs, so a saved value can
        /// change form without the user editing it.
        /// </summary>
        [WebBrowsable(true),
            Personalizable(PersonalizationScope.Shared),
            Category("Process Viewer - Optional"),
            WebDisplayName("Starting Zoom Level"),
            WebDescription("The level to automatically zoom the image to."),
            InitializationParameterName("mapZoomLevel")]
        public string MapZoomLevel
        {
            get { return _mapZoomLevel; }
            set { _mapZoomLevel = value; }
        }
        /// <summary>
        /// Backed by int with WebPart = 0 and PopUp = 1; PopUp makes the title column mandatory and
        /// enables the popup tab check.
        /// </summary>
        public enum ProcessViewerDetailsViewType : int
        {
            WebPart,
            PopUp
        }
        private ProcessViewerDetailsViewType _processViewerDetailsView;

        [WebBrowsable(true),
        Personalizable(PersonalizationScope.Shared),
        Category("Process Viewer - Optional"),
        WebDisplayName("Process Viewer Details View"),
        WebDescription("Details in pop-up window or Detailed Item Viewer web part."),
        InitializationParameterName("ProcessViewerDetailsViewSource")]
        public ProcessViewerDetailsViewType ProcessViewerDetailsViewSource
        {
            get { return _processViewerDetailsView; }
            set { _processViewerDetailsView = value; }
        }

        private string _title;
        [WebBrowsable(true),
       Personalizable(PersonalizationScope.Shared),
       Category("Process Viewer - Optional"),
       WebDisplayName("Details Window Title Bar Column Name"),
       WebDescription("Enter a column name for the title of the details window"),
       InitializationParameterName("ProcessViewerDetailsTitleColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]

        public string ProcessViewerDetailsTitleColumn
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Plain strings for the details window, separate from the web part's own Height and Width
        /// units that PropertiesInitialized defaults; nothing in this class validates them.
        /// </summary>
        private string _height;
        [WebBrowsable(true),
       Personalizable(PersonalizationScope.Shared),
       Category("Process Viewer - Optional"),
       WebDisplayName("Details Window Height"),
       WebDescription("Height for details windows."),
       InitializationParameterName("ProcessViewerDetailsHeight")]

        public string ProcessViewerDetailsHeight
        {
            get { return _height; }
            set { _height = value; }
        }

        private string _width;
        [WebBrowsable(true),
       Personalizable(PersonalizationScope.Shared),
       Category("Process Viewer - Optional"),
       WebDisplayName("Details Window Width"),
       WebDescription("Width for details windows."),
       InitializationParameterName("ProcessViewerDetailsWidth")]

        public string ProcessViewerDetailsWidth
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// Opens the web and reads the list's fields on every get, so each read costs a SharePoint
        /// round trip; any failure, including a missing list or no current context, yields false
        /// rather than an exception. The column name HotspotArea is fixed.
        /// </summary>
        [InitializationParameterName("hotSpotAreaColumnExists")]
        public bool HotSpotAreaColumnExists 
        {
            get
            {
                try
                {
                    //Check if hotspot area column exists in list.
                    using (SPWeb serviceWeb = SPContext.Current.Site.OpenWeb(WebUrl))
                    {
                        SPFieldCollection fCollection = serviceWeb.Lists[List].Fields;
                        // ContainsField returns a bool for a missing column, unlike the
                        // indexer-and-catch checks further down.
                        if (fCollection.ContainsField("HotspotArea"))
                        {
                            return true;
                        }
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }    
        }

        /// <summary>
        /// Resolves WebUrl to the absolute URL of the opened web; on any failure it returns an
        /// empty string, so a caller sees the same result for an error as for a blank address.
        /// </summary>
        [InitializationParameterName("webURL")]
        private string WebURL
        {
            get
            {
                string _webURL = "";

                try
                {
                    // The SPWeb from OpenWeb is disposed by the using block, so only the Url
                    // string read from it is kept.
                    using (SPWeb serviceWeb = SPContext.Current.Site.OpenWeb(WebUrl))
                    {
                        _webURL = serviceWeb.Url;
                    }
                }
                catch (Exception)
                {
                }
                return _webURL;
            }
        }
        #endregion

        #region WebPart wrapper
        #region Popup tab Checks and Values
        /// <summary>
        /// These ten hidden properties (WebBrowsable false) stay out of the default tool pane and
        /// are shared-personalized. They start as empty strings rather than null, and the five
        /// Check values are read by IsAtleastOneTabChecked as boolean text.
        /// </summary>
        private string _myEditorPartListCheck = "";
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartListCheck")]
        public string myEditorPartListCheck { get { return _myEditorPartListCheck; } set { _myEditorPartListCheck = value; } }

        private string _myEditorPartListText = "";
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartListText")]
        public string myEditorPartListText { get { return _myEditorPartListText; } set { _myEditorPartListText = value; } }

        private string _myEditorPartCalenderCheck = "";
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartCalenderCheck")]
        public string myEditorPartCalenderCheck { get { return _myEditorPartCalenderCheck; } set { _myEditorPartCalenderCheck = value; } }

        private string _myEditorPartCalenderText = "";
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartCalenderText")]
        public string myEditorPartCalenderText { get { return _myEditorPartCalenderText; } set { _myEditorPartCalenderText = value; } }

        private string _myEditorPartCompleteCheck = "";
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartCompleteCheck")]
        public string myEditorPartCompleteCheck { get { return _myEditorPartCompleteCheck; } set { _myEditorPartCompleteCheck = value; } }

        private string _myEditorPartCompleteText = "";
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartCompleteText")]
        public string myEditorPartCompleteText { get { return _myEditorPartCompleteText; } set { _myEditorPartCompleteText = value; } }

        private string _myEditorPartAvgCheck = "";
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartAvgCheck")]
        public string myEditorPartAvgCheck { get { return _myEditorPartAvgCheck; } set { _myEditorPartAvgCheck = value; } }

        private string _myEditorPartAvgText = "";
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartAvgText")]
        public string myEditorPartAvgText { get { return _myEditorPartAvgText; } set { _myEditorPartAvgText = value; } }

        private string _myEditorPartRACICheck = "";
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartRACICheck")]
        public string myEditorPartRACICheck { get { return _myEditorPartRACICheck; } set { _myEditorPartRACICheck = value; } }

        private string _myEditorPartRACIText = "";
        [WebBrowsable(false), Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("myEditorPartRACIText")]
        public string myEditorPartRACIText { get { return _myEditorPartRACIText; } set { _myEditorPartRACIText = value; } }
        #endregion

        /// <summary>
        /// Inserting at Count is the same as appending, so the collection holds exactly one editor
        /// part, the PopUpTabPicker, which SharePoint shows alongside the standard property
        /// editors.
        /// </summary>
        EditorPartCollection IWebEditable.CreateEditorParts()
        {
            List<EditorPart> editorParts = new List<EditorPart>();
            editorParts.Insert(editorParts.Count, new PopUpTabPicker());
            return new EditorPartCollection(editorParts);
        }

        /// <summary>
        /// Returning this makes the editor parts read and write this web part's own properties.
        /// </summary>
        object IWebEditable.WebBrowsableObject
        {
            get
            {
                return this;
            }
        }
        #endregion
        #region PROPERTIES INITIALIZED
        /// <summary>
        /// Runs every check before deciding, so the user sees all configuration problems in one
        /// message instead of one per save; the width and height defaults are applied only when no
        /// problem was found.
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                // The base result is taken first and returned unchanged; the checks here can only
                // add messages and block the return by throwing.
                bool retval = base.PropertiesInitialized;

                //Add on to check the border thickness
                IsWebPartBorderThicknessValid(PropertiesInitializedExceptionBuilder);
                IsDefaultProcessIDValid(PropertiesInitializedExceptionBuilder);
                IsCustomShapesValid(PropertiesInitializedExceptionBuilder);
                IsActivityImportanceValid(PropertiesInitializedExceptionBuilder);
                IsBackgroundImageColumnValid(PropertiesInitializedExceptionBuilder);
                IsHotSpotAreaColumn();
                IsGridSizeValid(PropertiesInitializedExceptionBuilder);
                IsMapStartingZoomLevelValid(PropertiesInitializedExceptionBuilder);
                IsTitleColumnEmpty(PropertiesInitializedExceptionBuilder);
                IsAtleastOneTabChecked(PropertiesInitializedExceptionBuilder);
                // A non-empty builder means at least one check appended a message; each message
                // begins with a line-break tag, so the inserted heading ends up on its own line
                // above them.
                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    PropertiesInitializedExceptionBuilder.Insert(0, "Some items have not been configured correctly. Please check the following message(s):");
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }

                //Override the default height for the WebPart if the height property has not been explicitly set
                if (this.Width.IsEmpty) this.Width = new Unit(600);
                // Unit(int) is in pixels, so an unsized part becomes 600 by 200 pixels; sizes the
                // user set are left alone.
                if (this.Height.IsEmpty) this.Height = new Unit(200);

                return retval;
            }
        }

        private void IsWebPartBorderThicknessValid(StringBuilder exceptionBuilder)
        {
            try
            {
                if ((WebPartBorderThickness != null) && (WebPartBorderThickness.Length > 0))
                {
                    if (Convert.ToDouble(WebPartBorderThickness) < 0)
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

        /// <summary>
        /// Any SharePoint error, such as an unreachable web or missing list, is swallowed, so in
        /// that case no message is added and the ID is treated as valid.
        /// </summary>
        private void IsDefaultProcessIDValid(StringBuilder exceptionBuilder)
        {
            // Ensure that the default process exists in the list.
            if (!string.IsNullOrEmpty(DefaultProcessId))
            {
                try
                {
                    using (SPWeb serviceWeb = SPContext.Current.Site.OpenWeb(WebUrl))
                    {
                        SPList tasksList = serviceWeb.Lists[List];
                        SPQuery query = new SPQuery();
                        // SecurityElement.Escape turns XML special characters such as & and < into
                        // entities, so an ID containing them still forms a well-formed CAML query;
                        // the comparison is typed as Text.
                        query.Query = "<Where><Eq><FieldRef Name='" + ParentIdField + "'/><Value Type='Text'>" + System.Security.SecurityElement.Escape(DefaultProcessId) + "</Value></Eq></Where>";
                        SPListItemCollection processes = tasksList.GetItems(query);
                        if (processes == null || processes.Count < 1)
                        {
                            exceptionBuilder.Append("<br><strong>There is a problem with the Default Process ID property. The ID value given could not be found in the list.</strong>");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The field lookup is done only to see whether it throws; an unknown column name throws
        /// from the Fields indexer, but so does a missing list or web, and every such failure is
        /// reported as a missing column.
        /// </summary>
        private void IsBackgroundImageColumnValid(StringBuilder exceptionBuilder)
        {
            if (!string.IsNullOrEmpty(BackgroundImageUrlColumn))
            {
                try
                {
                    using (SPWeb serviceWeb = SPContext.Current.Site.OpenWeb(WebUrl))
                    {
                        SPList tasksList = serviceWeb.Lists[List];
                        SPField thisField = tasksList.Fields[BackgroundImageUrlColumn];
                    }
                }
                catch (Exception)
                {
                    exceptionBuilder.Append("<br><strong>There is a problem with the Background Image Url Column property. Column could not be found in list.</strong>");
                }
            }
        }

        private void IsHotSpotAreaColumn()
        {

        }

        /// <summary>
        /// RemoveEmptyEntries drops blank parts, so '20;;20' counts as two parts and passes while
        /// '20;' counts as one and fails; '20;20;20' also fails. The numbers themselves are not
        /// parsed.
        /// </summary>
        private void IsGridSizeValid(StringBuilder exceptionBuilder)
        {
            if (!string.IsNullOrEmpty(GridSize))
            {
                try
                {
                    string[] gridarray = GridSize.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (gridarray.Length != 2)
                    {
                        exceptionBuilder.Append("<br><strong>There is a problem with the Grid Cell Size property. Please check if you have entered semicolon delimited pixel pair (pixel width;pixel height).</strong>");
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The '|' split keeps empty entries, so a trailing '|' yields an empty shape whose single
        /// value produces the 'only 0' message. The reported count is values.Length - 1, the number
        /// of semicolons; for example 'a;b;c' reports 2.
        /// </summary>
        private void IsCustomShapesValid(StringBuilder exceptionBuilder)
        {
            if (!string.IsNullOrEmpty(CustomShapes))
            {
                string[] shapes = CustomShapes.Split('|');
                foreach (string shape in shapes)
                {
                    string[] values = shape.Split(';');
                    if (values.Length < 5)
                    {
                        exceptionBuilder.Append("<br><strong>There is a problem with the Custom Shapes property. There are only " + (values.Length - 1) + " ';' for a type.</strong>");
                    }
                    else if (values.Length > 5)
                    {
                        exceptionBuilder.Append("<br><strong>There is a problem with the Custom Shapes property. There are more than 4 ';' for a type. Also check placing of seperators '|'. </strong>");
                    }

                    // The second value is checked as an image path whatever the value count, as
                    // long as it is present and non-empty, so one shape can add both a count
                    // message and a path message.
                    if (values.Length > 1 && !string.IsNullOrEmpty(values[1]))
                    {
                        CheckURL(exceptionBuilder, values[1]);
                    }
                }
            }
        }
        /// <summary>
        /// A case-insensitive 'HTT' prefix marks the path as absolute (http or https), and it is
        /// checked as given; otherwise it is joined to WebPartWebUrl with '/', so 'img/a.png'
        /// becomes WebPartWebUrl + '/img/a.png'. Both branches print the path with a leading '/'.
        /// </summary>
        private void CheckURL(StringBuilder PropertiesInitializedExceptionBuilder, string Url)
        {
            if (!Url.ToUpper().StartsWith("HTT"))
            {
                if (!IsValidUrl(WebPartWebUrl + "/" + Url))
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>There is a problem with the Custom Shapes property. The following image path. Path = /" + Url + " Could not be found.</strong>");
                }
            }
            else
            {
                if (!IsValidUrl(Url))
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>There is a problem with the Custom Shapes property. The following image path. Path = /" + Url + " Could not be found.</strong>");
                }
            }
        }
        /// <summary>
        /// Only tests that the Uri constructor accepts the string as an absolute URI; nothing is
        /// requested, so an address that parses but points nowhere still returns true.
        /// </summary>
        private bool IsValidUrl(string url)
        {
            try
            {
                Uri result = new Uri(url);
                return true;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }
        /// <summary>
        /// Same existence-by-exception pattern as IsBackgroundImageColumnValid: any failure to open
        /// the web, list or field reports the column as missing.
        /// </summary>
        private void IsActivityImportanceValid(StringBuilder exceptionBuilder)
        {
            if (!string.IsNullOrEmpty(ActivityImportance))
            {
                try
                {
                    using (SPWeb serviceWeb = SPContext.Current.Site.OpenWeb(WebUrl))
                    {
                        SPList tasksList = serviceWeb.Lists[List];
                        SPField thisField = tasksList.Fields[ActivityImportance];
                    }
                }
                catch (Exception)
                {
                    exceptionBuilder.Append("<br><strong>There is a problem with the Activity Importance Column property. Column could not be found in list.</strong>");
                }
            }
        }
        /// <summary>
        /// The stored invariant form is tried before the current culture; non-numeric text reports
        /// the numeric message. The range is 0.05 to 4 inclusive.
        /// </summary>
        private void IsMapStartingZoomLevelValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (!string.IsNullOrEmpty(MapZoomLevel))
            {
                try
                {
                    double doubleValue = 0;
                    if (!double.TryParse(MapZoomLevel, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue)
                        && !double.TryParse(MapZoomLevel, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue))
                    {
                        // Thrown so that text neither culture can parse reaches the catch below
                        // and gets the numeric message instead of a range message.
                        throw new FormatException();
                    }

                    // For example 0.01 gives the lower-bound message and 4.5 the upper-bound one,
                    // while 0.05 and 4 themselves pass.
                    if (doubleValue < .05)
                    {
                        PropertiesInitializedExceptionBuilder.Append("<br><strong>Process Navigator Starting Zoom Level must be greater than or equal to .05</strong>");
                    }
                    else if (doubleValue > 4)
                    {
                        PropertiesInitializedExceptionBuilder.Append("<br><strong>Process Navigator Starting Zoom Level must be less than or equal to 4</strong>");
                    }
                    // Rewrites the stored value in invariant culture even when it is out of range.
                    // For example "1,5" under a comma-decimal culture becomes "1.5".
                    MapZoomLevel = String.Format(CultureInfo.InvariantCulture, "{0}", doubleValue);
                }
                catch
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Process Navigator Starting Zoom Level requires a numeric value.</strong>");
                }
            }

        }

        /// <summary>
        /// Only applies in PopUp mode; in WebPart mode an empty title column is accepted.
        /// </summary>
        private void IsTitleColumnEmpty(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (ProcessViewerDetailsViewSource == ProcessViewerDetailsViewType.PopUp)
            {
                if (string.IsNullOrEmpty(ProcessViewerDetailsTitleColumn))
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Details Window Title Bar Column Name is mandatory when process viewer details view type is popup.</strong>");
                }
            }
        }

        /// <summary>
        /// The check runs only when all five Check strings are non-empty, so a part whose tab
        /// choices were never saved passes. Convert.ToBoolean accepts 'True' or 'False' in any
        /// case; other text throws a FormatException that is not caught here and leaves
        /// PropertiesInitialized without the collected messages.
        /// </summary>
        private void IsAtleastOneTabChecked(StringBuilder exceptionBuilder)
        {
            if (ProcessViewerDetailsViewSource == ProcessViewerDetailsViewType.PopUp)
            {
                if (!string.IsNullOrEmpty(myEditorPartListCheck) && !string.IsNullOrEmpty(myEditorPartCalenderCheck) && !string.IsNullOrEmpty(myEditorPartCompleteCheck) && !string.IsNullOrEmpty(myEditorPartAvgCheck) && !string.IsNullOrEmpty(myEditorPartRACICheck))
                {
                    if (!Convert.ToBoolean(myEditorPartListCheck) && !Convert.ToBoolean(myEditorPartCalenderCheck) && !Convert.ToBoolean(myEditorPartCompleteCheck) && !Convert.ToBoolean(myEditorPartAvgCheck) && !Convert.ToBoolean(myEditorPartRACICheck))
                    {
                        exceptionBuilder.Append("<br> Please check at least one Tab from Popup Tab Picker");
                    }
                }
            }
        }
        #endregion
        #region PROPERTIES
        /// <summary>
        /// These three overrides hand DataWebPart constant values; none of them is personalizable.
        /// </summary>
        protected override string XapFilename
        {
            get { return ("vallemex.webparts.processviewerwebpart.xap"); }
        }

        protected override string WebPartName
        {
            get { return ("ProcessViewer"); }
        }

        protected override bool RequiresSelectedItemChangedEvent
        {
            get { return true; }
        }

        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Nothing is set here, so settings start at field defaults: null strings, false flags,
        /// ProcessViewerDetailsViewType.WebPart for the details view, and empty strings for the
        /// hidden tab properties.
        /// </summary>
        public ProcessViewerWebPart()
        {
        }
        #endregion
    }
}
