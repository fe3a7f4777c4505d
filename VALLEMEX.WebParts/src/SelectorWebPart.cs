/*
 * Renders a drop-down that lists the distinct values of one list column and reports the IDs of the
 * rows that match the chosen value. The server side writes a style block, a jQuery include,
 * generated JavaScript and a select with id tasksUL, passing each configured value through
 * JsEncode or HtmlEncode. In the browser, a GetList call to lists.asmx maps the configured display
 * names to internal field names, and a GetListItems call then fills the drop-down. A change of
 * selection builds a selectedItemChanged tag for a page-level handler, and the chosen value can be
 * restored from a ClickThrough entry, the query string or localStorage under PersistStateID.
 */
namespace VALLEMEX.WebParts
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls.WebParts;
    using Microsoft.SharePoint;

    /// <summary>
    /// Derives from DataWebPart and overrides its render and validation hooks; during property
    /// checks it replaces the Automatic render mode with HTML.
    /// </summary>
    public class SelectorWebPart : DataWebPart
    {
        #region Overrided Members

        /// <summary>
        /// Acts as a validation gate: the base result is kept, the selector check adds to
        /// PropertiesInitializedExceptionBuilder, and any text in that builder, from this check or
        /// from anything else that wrote to it, is thrown as one Exception instead of a return
        /// value.
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                var flag = base.PropertiesInitialized;
                IsSelectorCoumnNameValid(this.PropertiesInitializedExceptionBuilder);
                // Reading this property has a side effect: an Automatic render mode is switched to
                // HTML, so afterwards the mode reads as HTML.
                if (this.WebPartRenderMode == WebPartRenderMode.Automatic) WebPartRenderMode = VALLEMEX.WebParts.WebPartRenderMode.HTML;
                // Example: with SelectorColumnName empty, the builder holds the '<br><strong>…'
                // message, so the getter throws with that HTML fragment as its message.
                if (this.PropertiesInitializedExceptionBuilder.Length > 0)
                    throw new Exception(this.PropertiesInitializedExceptionBuilder.ToString());
                return flag;
            }
        }

        /// <summary>
        /// Builds the whole client side as one string. The functions depend on each other through
        /// shared globals: colN, idColumn, columnName and listData are set by the AJAX callbacks
        /// and read later by sendHTML, so sendHTML finds rows only after processResult has stored
        /// the item response.
        /// </summary>
        protected override void RenderHtmlWebPartRenderMode(HtmlTextWriter writer)
        {
            var script = new StringBuilder();
            script.Append("<style type=\"text/css\">.storeuserData {    behavior: url(#default#userData);}</style>");
            script.Append("<script type=\"text/javascript\" src= \"/_layouts/jquery/jquery-1.3.2.min.js\"></script>");
            script.Append("<script type=\"text/javascript\">");
            // colN will hold the ows_-prefixed row attribute of the selector column, idColumn the
            // same for the ID field, and listData the full GetListItems response, which every
            // selection reuses.
            script.Append("var colN = \"\";var sendE;");
            script.Append("var listData =\"\"; var idColumn=\"\";");
            // startLoading runs as soon as this line executes. Its try block empties tasksUL when
            // the element exists, and the catch ignores the error when it does not, so the ready
            // handler below is still registered.
            script.Append("document.onload=startLoading();");
            // Returns the last path segment in lower case, e.g. /sites/a/Pages/Home.aspx yields
            // home.aspx.
            script.Append("function GetCurrentPageName() {");
            script.Append("var sPath = window.location.pathname; var sPage = sPath.substring(sPath.lastIndexOf('/') + 1); return sPage.toLowerCase();}");
            script.Append("function startLoading(){");
            script.Append("try{");
            script.Append("var theDropDown = document.getElementById('tasksUL');");
            script.Append("var numberOfOptions = theDropDown.options.length;");
            // Removing index 0 once per original option empties the list, because each removal
            // shifts the remaining options down.
            script.Append("for (i=0; i<numberOfOptions; i++) {");
            script.Append("theDropDown.remove(0);}");
            script.Append("}");
            script.Append("catch(err){}");
            script.Append("$(document).ready(function() { var soapEnv =\"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/'> \\");
            script.Append("<soapenv:Body> \\");
            script.Append("<GetList xmlns='http://schemas.microsoft.com/sharepoint/soap/'> \\");
            // Convert.ToString maps a null List or ListViewId to an empty string before encoding.
            script.Append("<listName>" + JsEncode(Convert.ToString(this.List)));
            script.Append("</listName> \\");
            script.Append("<viewName>" + JsEncode(Convert.ToString(this.ListViewId)));
            script.Append("</viewName> \\");
            script.Append("</GetList> \\");
            script.Append("</soapenv:Body> \\");
            script.Append("</soapenv:Envelope>\";");
            // Both SOAP requests post to /_vti_bin/lists.asmx under the site's absolute URL. The
            // URL is encoded because it sits inside a double-quoted literal.
            string serviceUrl = JsEncode(this.AbsoluteWebUrl + "/_vti_bin/lists.asmx");
            // The callback is hooked to complete rather than success, so processResult0 runs
            // whether or not the call succeeded. It receives the XHR object, which is why the code
            // reads responseXML.
            script.Append("$.ajax({ url: \"" + serviceUrl + "\", type: \"POST\", dataType: \"xml\", data: soapEnv, complete: processResult0, contentType: \"text/xml; charset=\\\"utf-8\\\"\"});});");
            script.Append("var columnName=\"\";");
            // Scans the Field elements of the GetList reply. The selector column's internal Name
            // goes to columnName, and the ID field's Name goes to idColumn with the ows_ prefix
            // that row attributes carry. loadListItems is called only after the scan, so the item
            // load always follows the name lookup.
            script.Append("function processResult0(xData, status) {");
            script.Append("$(xData.responseXML).find(\"[nodeName=Field]\").each(function() {");
            // Matching is by display name. When two fields share a display name the later one
            // wins; when none matches, columnName stays empty.
            script.Append("if ($(this).attr(\"DisplayName\")=='" + JsEncode(this.SelectorColumnName) + "' ){");
            script.Append("columnName=$(this).attr(\"Name\");}");
            script.Append("if ($(this).attr(\"DisplayName\")=='" + JsEncode(Convert.ToString(this.IdField)) + "' ){");
            script.Append("idColumn = \"ows_\"+$(this).attr(\"Name\");}");

            script.Append("}); loadListItems(); }");
            // Requests at most 1000 items of the same list and view; rows beyond that appear
            // neither as options nor among the sent IDs.
            script.Append("function loadListItems() { var soapEnv =\"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/'> \\");
            script.Append("<soapenv:Body> \\");
            script.Append("<GetListItems xmlns='http://schemas.microsoft.com/sharepoint/soap/'> \\");
            script.Append("<listName>" + JsEncode(Convert.ToString(this.List)));
            script.Append("</listName> \\");
            script.Append("<viewName>" + JsEncode(Convert.ToString(this.ListViewId)));
            script.Append("</viewName> \\");
            script.Append("<rowLimit>1000</rowLimit> \\");
            script.Append("</GetListItems> \\");
            script.Append("</soapenv:Body> \\");
            script.Append("</soapenv:Envelope>\";");
            script.Append("$.ajax({ url: \"" + serviceUrl + "\", type: \"POST\", dataType: \"xml\", data: soapEnv, complete: processResult, contentType: \"text/xml; charset=\\\"utf-8\\\"\"});}");
            script.Append("var listVal= \"\";");
            // Stores the response in listData for sendHTML, derives colN, then builds the options.
            script.Append("function processResult(xData, status) {");
            script.Append("listData = xData;");
            // processResult reads columnName, which processResult0 sets before it calls
            // loadListItems.
            if (this.SelectorColumnName == "Title")
                script.Append("colN = \"ows_Title\";");
            else
            {
                // An internal name of LinkTitle2 is read through the ows_Title attribute instead.
                script.Append("if(columnName=='LinkTitle2'){columnName='Title';}");
                script.Append("colN = \"ows_\"+columnName;");
            }
            script.Append("listVal=\"(Select All)*\";");
            // First pass: the first row without the selector attribute adds an (Empty) option
            // after (Select All), and return false stops the scan there.
            script.Append("$(xData.responseXML).find(\"[nodeName=z:row]\").each(function() {");
            script.Append("if($(this).attr(colN)==null){");
            script.Append("listVal=\"(Select All)*(Empty)*\";");
            script.Append("return false;}});");
            // Second pass appends each present value plus '*'. For values of the form 12;#Berlin
            // only the text after ';#' is kept, giving Berlin. A ';#' at position 0 fails the > 0
            // test, so such a value is kept whole.
            script.Append("$(xData.responseXML).find(\"[nodeName=z:row]\").each(function() {");
            script.Append("if($(this).attr(colN)!=null){");
            script.Append("if($(this).attr(colN).indexOf(\";#\")>0){");
            script.Append("listVal+=$(this).attr(colN).substring($(this).attr(colN).indexOf(\";#\")+2);");
            script.Append("}");
            script.Append("else{");
            script.Append("listVal+=$(this).attr(colN);");
            script.Append("}");
            script.Append("listVal+=\"*\";}});");
            // Drops the trailing '*' before splitting: '(Select All)*(Empty)*A*B*A*' splits into
            // (Select All), (Empty), A, B, A. The loop below keeps first occurrences, giving
            // (Select All), (Empty), A, B. With no rows the list is just (Select All).
            script.Append("var arr  =  listVal.substring(0,listVal.length -1).split(\"*\");");
            script.Append("var arrDistinct = new Array();");
            script.Append("$(document).ready(function() {");
            script.Append("$(arr).each(function(index, item) {");
            // The document is already ready when this callback runs, so jQuery runs the handler at
            // once and arrDistinct is filled before the append loop.
            script.Append("if ($.inArray(item, arrDistinct) == -1)");
            script.Append("arrDistinct.push(item);});});");
            script.Append("$(arrDistinct).each(function(index, item) { ");
            // Options get text only. An option without a value attribute reports its text as its
            // value, and the value comparisons below depend on that.
            script.Append("$(\"#tasksUL\").append($(\"<option>\").text(item));");
            script.Append("});");
            script.Append("var data1;");
            // Initial value precedence: a ClickThrough entry comes first. Then, when
            // PersistStateID is set, the query-string parameter and the stored entry of that name
            // are tried; otherwise DefaultSelectorValue is used. The two branches never both
            // appear in the output.
            script.Append("data1 = localStorage.getItem('ClickThrough');");

            if (!string.IsNullOrEmpty(this.PersistStateID))
            {
                script.Append("if(data1==null || data1 ==''){ ");
                script.Append("data1= queryStringByName('" + JsEncode(this.PersistStateID) + "');}");
                script.Append("if(data1==null || data1 ==''){ ");
                script.Append("data1 = localStorage.getItem('" + JsEncode(this.PersistStateID) + "');}");
            }
            else if (!string.IsNullOrEmpty(this.DefaultSelectorValue))
            {
                script.Append("if(data1==null || data1 ==''){ ");
                script.Append("data1 = '" + JsEncode(this.DefaultSelectorValue) + "';}");
            }
            // This block only tests whether data1 is among the options; nothing is selected here.
            script.Append("var theDropDown1 = document.getElementById('tasksUL');");
            script.Append("var numberOfOptions1 = theDropDown1.options.length; var isSelected1='false';");
            script.Append("for (i=0; i<numberOfOptions1; i++) {");
            script.Append("if(theDropDown1.options[i].value==data1){");
            script.Append("isSelected1 = 'true';");
            script.Append("}");
            script.Append("}");
            // The missing-value alert is emitted only for the Normal chrome state, so a minimized
            // part shows none.
            if (this.ChromeState == PartChromeState.Normal)
            {
                script.Append("if(isSelected1=='false' && data1!=null){");
                script.Append("alert(data1 +' does not exist in Selector Webpart.');");
                script.Append("}");
            }
            script.Append("}}");


            // Chooses the value to select with the same precedence as startup and consumes the
            // ClickThrough entry by removing it. An option other than the first, when already
            // selected, overrides that value.
            script.Append("function selectDropDownOption(){");
            script.Append("var data;");
            script.Append("var theDropDown = document.getElementById('tasksUL');");
            script.Append("var numberOfOptions = theDropDown.options.length; var isSelected='false';");
            script.Append("data = localStorage.getItem('ClickThrough');");
            script.Append("if(data!=null){localStorage.removeItem('ClickThrough');}");
            if (!string.IsNullOrEmpty(this.PersistStateID))
            {
                script.Append("if(data==null || data ==''){ ");
                script.Append("data= queryStringByName('" + JsEncode(this.PersistStateID) + "');}");
                script.Append("if(data==null || data ==''){ ");
                script.Append("data = localStorage.getItem('" + JsEncode(this.PersistStateID) + "');}");
            }
            else if (!string.IsNullOrEmpty(this.DefaultSelectorValue))
            {
                // The default applies only while the first option is selected.
                script.Append("if((data==null || data =='') && theDropDown.selectedIndex==0 ){ ");
                script.Append("data = '" + JsEncode(this.DefaultSelectorValue) + "';}");
            }
            script.Append("if(theDropDown.selectedIndex>0){");
            script.Append("data = theDropDown.options[theDropDown.selectedIndex].text;");
            script.Append("}");
            // A match selects the option and sends it through sendHTML; the options are distinct,
            // so at most one matches.
            script.Append("for (i=0; i<numberOfOptions; i++) {");
            script.Append("if(theDropDown.options[i].value==data){");
            script.Append("theDropDown.selectedIndex=i;sendHTML(data);isSelected = 'true';");
            script.Append("}");
            script.Append("}");
            script.Append("if(isSelected == 'false' && (data!=null || data!='')){");
            script.Append("data = '';");
            script.Append("}");
            // The lines above blank data whenever no option matched, so an unmatched value ends in
            // sending (Select All).
            script.Append("if(isSelected=='false' && (data==null || data =='')){");
            script.Append("sendHTML('(Select All)');");
            script.Append("}");
            script.Append("}");
            // Collects the ID attribute of each matching row from listData into a comma-separated
            // list. (Select All) takes every row, (Empty) takes the rows lacking the selector
            // attribute, and any other value takes the rows whose raw attribute equals it. Only if
            // that finds nothing are lookup values compared by their text after ';#'. The value is
            // persisted first.
            script.Append("function sendHTML(selectedVal) {");
            script.Append("persistState(selectedVal);");
            // Otherwise idColumn keeps the value set by processResult0; both Title and the
            // LinkTitle2 name are read as ows_Title.
            if (this.IdField == "Title")
                script.Append("idColumn = \"ows_Title\";");
            else
            {
                script.Append("if(idColumn=='ows_LinkTitle2'){idColumn='ows_Title';}");
            }
            script.Append("var selectedIDs=\"\";");
            script.Append("if(selectedVal=='(Select All)'){");
            script.Append("$(listData.responseXML).find(\"[nodeName=z:row]\").each(function() {");
            script.Append("selectedIDs+=$(this).attr(idColumn);");
            script.Append("selectedIDs+=\",\";});}");
            script.Append("else if(selectedVal=='(Empty)'){");
            script.Append("$(listData.responseXML).find(\"[nodeName=z:row]\").each(function() {");
            script.Append("if($(this).attr(colN)==null){");
            script.Append("selectedIDs+=$(this).attr(idColumn);");
            script.Append("selectedIDs+=\",\";}});}");
            script.Append("else {");
            script.Append("$(listData.responseXML).find(\"[nodeName=z:row]\").each(function() {");
            script.Append("if($(this).attr(colN)==selectedVal){");
            script.Append("selectedIDs+=$(this).attr(idColumn);");
            script.Append("selectedIDs+=\",\";}});}");
            // Lookup fallback: the option text is the part after ';#', so rows holding 12;#Berlin
            // match Berlin only here.
            script.Append("if(selectedIDs==''){");
            script.Append("$(listData.responseXML).find(\"[nodeName=z:row]\").each(function() {");
            script.Append("if($(this).attr(colN)!=null && $(this).attr(colN).indexOf(\";#\")>0){");
            script.Append("if($(this).attr(colN).substring($(this).attr(colN).indexOf(\";#\")+2)==selectedVal){");
            script.Append("selectedIDs+=$(this).attr(idColumn);");
            script.Append("selectedIDs+=\",\";");
            script.Append("}");
            script.Append("}");
            script.Append("});}");
            // Example: IDs 4 and 9 give Items='4,9'. With no matches, substring(0,-1) returns ''
            // and Items is empty.
            script.Append("var selectedTag =\"<selectedItemChanged webPartSender='Selector' Items='\";");
            script.Append("selectedTag+= selectedIDs.substring(0,selectedIDs.length -1) + \"'/>\";");
            // The try/catch lets the selector work on a page that has no selectedItemChanged
            // function.
            script.Append("try{");
            script.Append("selectedItemChanged(selectedTag);");
            script.Append("}");
            script.Append("catch(err){}");
            script.Append("}");
            // Writes only when PersistStateID is configured and the value is non-empty; without an
            // ID the emitted function body is empty.
            script.Append("function persistState(selectedVal){");
            if (!string.IsNullOrEmpty(this.PersistStateID))
            {
                script.Append("if(selectedVal!=''){");
                script.Append("localStorage.setItem('" + JsEncode(this.PersistStateID) + "', selectedVal);}");
            }
            script.Append("}");
            // Escapes square brackets in the name, finds name=value after ? or & in
            // location.search, turns + into spaces and URI-decodes the result. For example,
            // ?region=North+East gives 'North East' for 'region', and a missing name gives ''.
            script.Append("function queryStringByName(name){");
            script.Append("name = name.replace(/[\\[]/, \"\\\\\\[\").replace(/[\\]]/, \"\\\\\\]\");");
            script.Append("var regexS = \"[\\\\?&]\" + name + \"=([^&#]*)\";");
            script.Append("var regex = new RegExp(regexS);");
            script.Append("var results = regex.exec(window.location.search);");
            script.Append("if(results == null){");
            script.Append("return \"\";}");
            script.Append("else{");
            script.Append("return decodeURIComponent(results[1].replace(/\\+/g, \" \"));}");
            script.Append("}");
            script.Append("</script>");
            // Produces four markup variants from two options: a width in pixels (200 gives
            // width:200px) and a bold label with a colon inside a table. Both values are
            // HTML-encoded, and each select sends and persists the chosen value on change.
            if (!string.IsNullOrEmpty(this.SelectorDropDownWidth))
            {
                if (!string.IsNullOrEmpty(this.SelectorLabelName))
                    script.Append("<Table><tr><td><B><label>" + HttpUtility.HtmlEncode(this.SelectorLabelName) + ": </Label></B></td><td><select style=\"width:" + HttpUtility.HtmlEncode(this.SelectorDropDownWidth) + "px\" id=\"tasksUL\" onchange=\"sendHTML(this.options[this.selectedIndex].value);persistState(this.options[this.selectedIndex].value);\"></select></td></tr></Table>");
                else
                    script.Append("<select style=\"width:" + HttpUtility.HtmlEncode(this.SelectorDropDownWidth) + "px\" id=\"tasksUL\" onchange=\"sendHTML(this.options[this.selectedIndex].value);persistState(this.options[this.selectedIndex].value);\"></select>");
            }
            else
            {
                if (!string.IsNullOrEmpty(this.SelectorLabelName))
                    script.Append("<Table><tr><td><B><label>" + HttpUtility.HtmlEncode(this.SelectorLabelName) + ": </Label></B></td><td><select id=\"tasksUL\" onchange=\"sendHTML(this.options[this.selectedIndex].value);persistState(this.options[this.selectedIndex].value);\"></select></td></tr></Table>");
                else
                    script.Append("<select id=\"tasksUL\" onchange=\"sendHTML(this.options[this.selectedIndex].value);persistState(this.options[this.selectedIndex].value);\"></select>");
            }

            // The selector markup comes before whatever the base writes.
            writer.Write(script);
            base.RenderHtmlWebPartRenderMode(writer);
        }

        #endregion

        #region methods
        /// <summary>
        /// Only a null or empty SelectorColumnName adds a message; the caller throws when the
        /// builder is non-empty.
        /// </summary>
        private void IsSelectorCoumnNameValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(this.SelectorColumnName))
                exceptionBuilder.Append("<br><strong>Some items have not been configured correctly.</strong>");
        }

        private static string JsEncode(string value)
        {
            if (value == null) return string.Empty;
            var sb = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                if (c == '\\' || c == '\'' || c == '"')
                    sb.Append('\\').Append(c);
                else if (c < 0x20 || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
                    sb.AppendFormat("\\u{0:x4}", (int)c);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The display name matched against Field DisplayName in the GetList reply; the exact value
        /// Title skips that lookup and uses ows_Title. An empty value makes PropertiesInitialized
        /// throw.
        /// </summary>
        [
        WebDisplayName("Selector Column Name"),
        WebBrowsable(true),
        Category("Selector - Required"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("selectorColumnName", InitializationParameterData.SharepointListField, "WebUrl", "List")
        ]
        public string SelectorColumnName { get; set; }

        [
        WebDisplayName("Selector Version"),
        WebBrowsable(false),
        Category("Selector - Required"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("selectorVersion")
        ]
        public SelectorVersion SelectorVersionName { get; set; }

        /// <summary>
        /// Optional; when set, the drop-down sits in a table cell beside the label and a colon.
        /// </summary>
        [
        WebDisplayName("Selector Label Name"),
        WebBrowsable(true),
        Category("Selector - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("selectorLabelName")
        ]
        public string SelectorLabelName { get; set; }

        /// <summary>
        /// One name serves as the query-string parameter, the localStorage key and the key used by
        /// the OnPreRender helpers. When it is set, DefaultSelectorValue is not emitted.
        /// </summary>
        [
        WebDisplayName("Persist State ID"),
        WebBrowsable(true),
        Category("Selector - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("persistStateId"),
        ]
        public string PersistStateID { get; set; }

        /// <summary>
        /// Fallback selection, used only when PersistStateID is empty and no ClickThrough value
        /// exists.
        /// </summary>
        [
        WebDisplayName("Default Selector Value"),
        WebBrowsable(true),
        Category("Selector - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("defaultSelectorValue"),
        ]
        public string DefaultSelectorValue { get; set; }

        /// <summary>
        /// Pixel count written into the select's width style; an empty value leaves the width
        /// unset.
        /// </summary>
        [
        WebDisplayName("Selector Drop-down Width (HTML Version Only)"),
        WebBrowsable(true),
        Category("Selector - Optional"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("selectorDropDownWidth"),
        ]
        public string SelectorDropDownWidth { get; set; }

        #endregion

        #region Enums
        public enum SelectorVersion
        {
            SilverLight,
            HTML
        }
        #endregion

        #region Required by base class

        protected override string XapFilename
        {
            get { return "VALLEMEX.WebParts.SelectorWebPart.xap"; }
        }

        protected override string WebPartName
        {
            get { return "Selector"; }
        }

        protected override bool RequiresSelectedItemChangedEvent
        {
            get { return false; }
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Registers helpers that read and write localStorage under PersistStateID and show the
        /// missing-value alert. The type and the key PageScript are fixed, so ClientScriptManager
        /// keeps only the first registration on a page. A null PersistStateID becomes an empty key
        /// through JsEncode.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            var script = "function localStoreSetValue(contents){ localStorage.setItem('" + JsEncode(this.PersistStateID) + "', contents);} function localStoreGetValue(){ return localStorage.getItem('" + JsEncode(this.PersistStateID) + "');} function popitSelector(contents){ alert(contents +' does not exist in Selector Webpart.');}";
            Page.ClientScript.RegisterStartupScript(typeof(SelectorWebPart), "PageScript", script, true);
            base.OnPreRender(e);
        }

        #endregion
    }
}
