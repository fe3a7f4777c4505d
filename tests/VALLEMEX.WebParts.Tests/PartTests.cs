/*
 * Renders single server web parts through the page host and checks the HTML by fragments. Each
 * case is one '|'-separated string. Part trims a trailing '|' and splits the string into the
 * host's arguments. Run.Page returns the standard output and fails the test if the host exits
 * non-zero. Contains then splits the expected text on '|' and requires every piece to occur
 * somewhere in the HTML, in any order. Configuration problems are therefore checked as rendered
 * messages. The licence case calls Run.Program directly because it expects the host to fail.
 */
using System.IO;
using Xunit;

namespace VALLEMEX.WebParts.Tests
{
    /// <summary>
    /// Server web parts rendered by the page host from the demo site. Arguments are '|'-separated.
    /// </summary>
    public class PartTests
    {
        /// <summary>
        /// Data source settings shared by most cases. The trailing '|' lets a case append more
        /// settings directly, and Part drops the '|' that is left over when nothing follows.
        /// </summary>
        private const string Tasks = "WebUrl=/|List=Tasks|IdField=ID|";
        /// <summary>
        /// A TreeKpiWebPart with its three KPI values, used as the base part for the data source
        /// and render mode checks. The part name is the first part argument, coming after any host
        /// options such as --user-agent.
        /// </summary>
        private const string Kpi = "TreeKpiWebPart|KpiField=KPI Status|KpiValue1=Green|KpiValue2=Amber|KpiValue3=Red|";
        /// <summary>
        /// User agent string for the cases in which the media player is expected to render an HTML
        /// video element rather than the plug-in object.
        /// </summary>
        private const string Iphone = "Mozilla/5.0 (iPhone; CPU iPhone OS 5_0 like Mac OS X) AppleWebKit/534.46 Mobile Safari/7534.48.3";

        /// <summary>
        /// Turns one case string into host arguments. For Kpi + Tasks the trailing '|' is trimmed
        /// and the split yields eight arguments; without the trim, the last argument would be an
        /// empty string.
        /// </summary>
        private static string Part(string args)
        {
            return Run.Page(args.TrimEnd('|').Split('|'));
        }

        /// <summary>
        /// Each '|'-separated piece must appear in the HTML, but neither the order of the pieces
        /// nor their adjacency is checked. A fragment that itself contains '|' cannot be expressed.
        /// </summary>
        private static void Contains(string expected, string html)
        {
            foreach (string part in expected.Split('|'))
                Assert.Contains(part, html);
        }

        [Fact]
        public void ConfiguredPartSendsEveryKeyWithInternalNamesViewGuidAndAbsoluteWebUrl()
        {
            // Category and KPI Status are display names; the expected initParams carry them as
            // TaskCategory and KPI.
            string html = Part(Kpi + Tasks + "SelectorColumnName=Category");
            // Both page functions are emitted with the part; the plug-in calls selectedItemChanged
            // on the page when it publishes a selection.
            Contains("function requestMasterState(name)|function selectedItemChanged(s)", html);
            // Compares the whole decoded initParams exactly: every key in order, including the
            // empty ones. The view name becomes its GUID, and the relative WebUrl '/' becomes the
            // absolute site URL for both webUrl and webPartWebUrl. Adding, removing or reordering
            // any key breaks this line.
            Assert.Equal(
                "webPartId=WebPartg_part1,webPartDisplayTitle=Untitled,width=,height=,serverCulture=en-US,kpiField=KPI,kpiValue1=Green,kpiValue2=Amber,kpiValue3=Red,chartTitle=,showOtherValues=False,selectorColumnName=TaskCategory,WebPartBorderColor=,WebPartBorderThickness=,maxLabelLength=,showLegends=False,webUrl=http://127.0.0.1:8080,list=Tasks,listView=3f1b6a2e-5c41-4d8e-9a57-1c2d3e4f5a01,idField=ID,ignoreFilter=False,messagingMasters=,webPartWebUrl=http://127.0.0.1:8080",
                Run.InitParams(html));
        }

        /// <summary>
        /// One case per part type. The arguments start with the part name, after an optional
        /// --user-agent pair, and the expected text lists fragments of the page or of its
        /// initParams. Commas separate initParams entries, and values containing commas are
        /// expected with the comma replaced: '#,##0.0' as '#~##0.0' and 'Day,30,2026-01-01' as
        /// 'Day;30;2026-01-01'.
        /// </summary>
        [Theory]
        [InlineData("AboutWebPart", "About VALLEMEX Global, Inc. Silverlight WebParts for SharePoint|Minimum Required Silverlight Runtime Version: <strong>4.0.50826.0")]
        [InlineData("TreeWebPart|" + Tasks + "ParentIdFields=Parent ID|DescriptionField=Description|GroupingFields=Status;Category|GroupingDescriptionColumns=Status;Category", "parentIdFields=ParentID,descriptionField=Body,defaultGroupName=,groupingFields=Status;TaskCategory,|function popit(")]
        [InlineData("ActivityViewerWebPart|WebUrl=/|List=Processes|IdField=Title|DescriptionField=Activity", "templateGuidesFieldExist=True,descriptionField=Activity,|relativePath=/,|width=\"600px\"")]
        [InlineData("DecisionTaskWebPart|" + Tasks + "TitleField=Title|DescriptionField=Description", "titleField=Title,descriptionField=Body,positionField=Position")]
        [InlineData("DocumentDashboardWebPart|WebUrl=/|List=Shared Documents|IdField=ID|FilterList=Document Type;Department", "explorerViewPath=/Shared Documents/Forms/WebFldr.aspx|listView=9d8c7b6a-5f4e-4d3c-b2a1-0f9e8d7c6b01")]
        [InlineData("FilterWebPart|" + Tasks + "FilterCategories=Status;Category|UnCheckAllOnLoad=Status", "filterCategories=Status;TaskCategory,|uncheckallonload=Status")]
        [InlineData("MediaPlayerWebPart|MediaSource=/media/intro.mp4|DeliveryMethod=ProgressiveStreaming", "deliveryMethod=ProgressiveStreaming,mediaSource=/media/intro.mp4,isAutoPlay=False")]
        [InlineData("--user-agent|" + Iphone + "|MediaPlayerWebPart|MediaSource=/media/intro.mp4|DeliveryMethod=ProgressiveStreaming", "<div id=\"WebPartg_part1\"><video src=\"/media/intro.mp4\" controls=\"true\"><source width=\"\" height=\"\" src=\"/media/intro.mp4\" /></video></div>")]
        [InlineData("--user-agent|" + Iphone + "|MediaPlayerWebPart|MediaSource=/media/intro.mp4|DeliveryMethod=Streaming|IsAutoPlay=True", "<video src=\"/media/intro.mp4\" autoplay=\"autoplay\" controls=\"true\">")]
        [InlineData("PivotViewerWebPart|PivotCollectionUrl=/collections/products.cxml", "pivotCollectionDataSourceType=CXMLDataSource,pivotCollectionUrl=/collections/products.cxml")]
        [InlineData("ProgressIndicator|" + Tasks + "ValueColumnName=% Complete|TargetValue=1|ValueCustomNumericFormat=#,##0.0", "valueColumnName=PercentComplete,aggregationMode=Sum,targetValue=1,|valueCustomNumericFormat=#~##0.0,")]
        [InlineData("TagCloudWebPart|" + Tasks + "TagCloudName=Category", "tagCloudName=Category,tagCloudFontScale=1,")]
        [InlineData("TreeListWebPart|" + Tasks + "HiddenColumns=Parent ID", "hiddenFields=ParentID,|width=600px,height=400px|function localStore(")]
        [InlineData("TreePhaseWebPart|" + Tasks + "PhaseField=Phase|Phases=Plan;Execute;Close|KpiFields=KPI Status|KpiValues=Green;Amber;Red", "phaseField=Phase,phases=Plan;Execute;Close,gateways=,kpiFields=KPI,")]
        [InlineData("HotSpotsWebPart|WebUrl=/|List=Locations|IdField=ID|MapPictureUrl=/SiteAssets/map.png|MapHotSpotXColumn=X Coordinate|MapHotSpotYColumn=Y Coordinate|HotSpotColorOrImage=Red", "mapHotSpotXColumn=X,mapHotSpotYColumn=Y,|hotspotColorOrImage=Red,|userHasEditListItemsPermissions=True")]
        [InlineData("ImageCarouselWebPart|WebUrl=/|List=Slides|IdField=ID|ImageColumnName=Picture|ImageColumnTitle=Caption", "imageColumnName=Picture,imageColumnTitle=Caption,|listType=GenericList,")]
        [InlineData("ImageCarouselWebPart|WebUrl=/|List=Slides|IdField=ID|ImageColumnName=Picture|ImageColumnTitle=Caption|WebPartBorderColor=navy|BorderThickness=2|WebPartRenderMode=HTML",
            "<div align=\"center\" style=\"border: 2px solid navy;\">|<li><a href=\"#\" rel=\"nofollow\" title=\"Saltillo plant\"><img src=\"/SiteAssets/plant.jpg\" alt=\"Saltillo plant\" width=\"75\" height=\"50\" /></a></li>|title=\"Previous Set\"><span></span></a>|title=\"Next Set\"><span></span></a>|title=\"Previous Image\"><span></span></a>|title=\"Next Image\"><span></span></a>|<img src=\"/SiteAssets/office.jpg\" alt=\"Monterrey office\" /></a><div class=\"sliderkit-panel-textbox\"><div class=\"sliderkit-panel-text\"><h4>Monterrey office</h4>")]
        [InlineData("ImageCarouselWebPart|WebUrl=/|List=Gallery|IdField=ID|ImageColumnName=Picture|ImageColumnTitle=Caption|WebPartRenderMode=HTML", "<img src=\"http://intranet.example/SiteAssets/plant.jpg\" alt=\"Saltillo plant\" width=\"75\"")]
        [InlineData("ListItemViewerWebPart|" + Tasks + "Columns=Title;Status;Due Date|TitleColumn=Title|EmbeddedListColumns=Status;Title;Team.All Items.Title|DocumentLibraryNameViewAssociation=Shared Documents.All Documents.DocType;Title",
            "fields=Title;Status;DueDate,|embeddedListColumnsViewIDs=Status;Title;Team;8a0c51d4-2b7e-4f90-a1c3-6d5e4f3a2b01;Title|,|documentLibraryNameViewIdAssociation=Shared Documents.9d8c7b6a-5f4e-4d3c-b2a1-0f9e8d7c6b01.DocType;Title,")]
        [InlineData("ProcessViewerWebPart|WebUrl=/|List=Processes|IdField=Title|DefaultProcessId=P1|ActivityImportance=Activity Importance", "defaultProcessId=P1,|hotSpotAreaColumnExists=True,webURL=http://127.0.0.1:8080,|width=600px,height=200px")]
        [InlineData("SelectorWebPart|" + Tasks + "SelectorColumnName=Status", "<viewName>3f1b6a2e-5c41-4d8e-9a57-1c2d3e4f5a01</viewName>|<select id=\"tasksUL\" onchange=")]
        [InlineData("SelectorWebPart|" + Tasks + "SelectorColumnName=Status|WebPartRenderMode=Silverlight", "selectorColumnName=Status,selectorVersion=SilverLight,")]
        [InlineData("TaskDashboardWebPart|" + Tasks + "GroupColumn=Category|StartDateColumn=Start Date|DueDateColumn=Due Date|StatusColumn=Status|CompleteStatusValue=Completed|InProgressStatusValue=In Progress|FutureStatusValue=Not Started",
            "groupColumn=TaskCategory,startDateColumn=StartDate,dueDateColumn=DueDate,statusColumn=Status,|listView=3f1b6a2e-5c41-4d8e-9a57-1c2d3e4f5a02,")]
        [InlineData("TaskLookAheadWebPart|" + Tasks + "TitleColumn=Title|DueDateColumn=Due Date|StatusColumn=Status", "titleColumn=Title,dueDateColumn=DueDate,descriptionColumn=,categoryColumn=,statusColumn=Status,")]
        [InlineData("TreeChartWebPart|" + Tasks + "XField=Title|YField=Budget|Y2Field=Actual Cost|XAxisDatePeriod=Day,30,2026-01-01", "xField=Title,yField=Budget,|y2Field=Actual_x0020_Cost,|xAxisDatePeriod=Day;30;2026-01-01,")]
        public void PartRendersFromTheDemoSite(string args, string expected)
        {
            Contains(expected, Part(args));
        }

        /// <summary>
        /// Every case keeps the Kpi part and varies only the data source. With an empty string only
        /// Kpi is sent, its trailing '|' trimmed, so URL, list and ID column are all missing and
        /// the three messages appear together in one div. The checks continue after a failure: an
        /// unparsable URL also reports its list as not found, and an unknown list also reports its
        /// ID field.
        /// </summary>
        [Theory]
        [InlineData("", "<div>Some items have not been configured correctly. Please check the following message(s):<br><strong>Relative URL of Website is empty</strong><br><strong>List Name is empty.</strong><br><strong>Id Column is empty.</strong></div>")]
        [InlineData("WebUrl=/nope|List=Tasks|IdField=ID", "<br><strong>The Relative URL of Website /nope is incorrect.</strong>")]
        [InlineData("WebUrl=http://[x|List=Tasks|IdField=ID", "<br><strong>The Relative URL of Website http://[x is incorrect.</strong><br><strong>List Tasks was Not Found.</strong>")]
        [InlineData("WebUrl=/|List=Nope|IdField=ID", "<br><strong>List Nope was Not Found.</strong><br><strong>Unable to find the field ID on the list Nope</strong>")]
        [InlineData("WebUrl=/|List=Tasks|ListView=Nope|IdField=ID", "<br><strong>List View Nope was Not Found.</strong></div>")]
        [InlineData("WebUrl=/|List=Tasks|IdField=Nope", "<br><strong>Unable to find the field Nope on the list Tasks</strong></div>")]
        public void DataWebPartReportsItsSettings(string settings, string expected)
        {
            // Part still requires exit code 0, so a misconfigured part renders its messages
            // instead of failing the host.
            Contains(expected, Part(Kpi + settings));
        }

        /// <summary>
        /// Second-list cases for TreeChartWebPart. An unresolved WebUrl2 leaves webUrl2 and
        /// listView2 empty but keeps list2 and the list-qualified fields as given. A resolved
        /// WebUrl2 gives the absolute URL, the view GUID and the internal field name, so Team.Name
        /// becomes Team.Title. With a second list the X field must use the ListName.Field form, and
        /// its prefix must name one of the two lists.
        /// </summary>
        [Theory]
        [InlineData("WebUrl2=/nope|List2=Team|XField=Tasks.Title|YField=Tasks.Budget", "xField=Tasks.Title,yField=Tasks.Budget,|webUrl2=,list2=Team,listView2=,")]
        [InlineData("WebUrl2=/|List2=Team|ListView2=All Items|XField=Tasks.Title|YField=Team.Name", "yField=Team.Title,|webUrl2=http://127.0.0.1:8080,list2=Team,listView2=8a0c51d4-2b7e-4f90-a1c3-6d5e4f3a2b01,")]
        [InlineData("WebUrl2=/|List2=Team|XField=Title|YField=Budget", "<div>Error: <strong>A secondary list name was specified.<br />Please configure the \"X-Axis Column\" webpart property using the ListName.Field format.<strong></div>")]
        [InlineData("WebUrl2=/|List2=Team|XField=Other.Title|YField=Budget", "<div>Error: <strong>An error occured finding the list named \"Other\" in the \"X-Axis Column\" webpart property")]
        [InlineData("XField=Title|YField=Nope", "<div>Error: <strong>The field Nope was not found.</strong><br></div>")]
        public void CombinedDataWebPartResolvesFieldsInEitherList(string settings, string expected)
        {
            Contains(expected, Part("TreeChartWebPart|" + Tasks + settings));
        }

        /// <summary>
        /// TreeWebPart checks its own settings on top of the data source. The parent ID and
        /// description columns are required. The number of description columns must match the
        /// number of grouping fields; here one grouping field faces two descriptions. The border
        /// thickness must parse as a number.
        /// </summary>
        [Theory]
        [InlineData("", "<br><strong>Parent ID Column is empty.</strong><br><strong>Description Column is empty.</strong></div>")]
        [InlineData("ParentIdFields=Parent ID|DescriptionField=Title|GroupingFields=Status|GroupingDescriptionColumns=Status;Category", "<div><br><strong>'Grouping Description Columns' property should match the number of the values in the 'Grouping Column Choices' property.</strong></div>")]
        [InlineData("ParentIdFields=Parent ID|DescriptionField=Title|WebPartBorderThickness=thick", "<div><br><strong>The Border Thickness property requires a numeric value.</strong></div>")]
        public void TreeWebPartChecksItsTreeSettings(string settings, string expected)
        {
            Contains(expected, Part("TreeWebPart|" + Tasks + settings));
        }

        /// <summary>
        /// One failing setting per part type. The messages are matched character for character, so
        /// rewording any of them breaks its case. A whitespace-only DescriptionField counts as
        /// empty. TreeKpiWebPart names a missing KpiValue1 by its label, Green.
        /// DocumentDashboardWebPart reports a field outside the view (ID) differently from one it
        /// cannot find at all.
        /// </summary>
        [Theory]
        [InlineData("ActivityViewerWebPart|WebUrl=/|List=Processes|IdField=Title|DescriptionField=  ", "<br><strong>Description Column is empty.</strong></div>")]
        [InlineData("DecisionTaskWebPart|" + Tasks + "DescriptionField=Description", "<div>Set configuration properties to display web part.</div>")]
        [InlineData("DocumentDashboardWebPart|WebUrl=/|List=Shared Documents|IdField=ID|FilterList=ID", "<br><strong>Field ID is not contained in list view All Documents</strong></div>")]
        [InlineData("DocumentDashboardWebPart|WebUrl=/|List=Shared Documents|IdField=ID|FilterList=Nope", "<br><strong>Could not retrieve view fields from All Documents View</strong></div>")]
        [InlineData("FilterWebPart|" + Tasks + "FilterCategories=Status|UnCheckAllOnLoad=Priority", "<br><strong>Invalid On Load Column Name</strong></div>")]
        [InlineData("MediaPlayerWebPart", "<div>Please provide a URL or path to a Media Source endpoint.</div>")]
        [InlineData("PivotViewerWebPart|PivotCollectionUrl=a b.cxml", "<div>The URL or path to the CXML PivotViwer Collection does not appear to be well-formed.</div>")]
        [InlineData("ProgressIndicator|" + Tasks + "ValueColumnName=% Complete", "<div><br><strong>Target Value cannot be empty.Enter either Target Value or Target Value Column Name. </strong></div>")]
        [InlineData("TreeKpiWebPart|" + Tasks + "KpiField=KPI Status|KpiValue2=Amber|KpiValue3=Red", "<div><br><strong>Green Value is empty.</strong></div>")]
        [InlineData("TreeListWebPart|" + Tasks + "BorderThickness=-1", "<div>Some items have not been configured correctly. Please check the following message(s):<br><strong>The Border Thickness property must be greater then 0.</strong></div>")]
        [InlineData("TreePhaseWebPart|" + Tasks + "PhaseField=Phase|KpiFields=KPI Status;Phase|KpiValues=Green;Amber;Red", "<br><strong>The KPI Values property need additional KPI value sets")]
        [InlineData("HotSpotsWebPart|WebUrl=/|List=Locations|IdField=ID|MapPictureUrl=/map.png|MapHotSpotXColumn=X|MapHotSpotYColumn=Y|HotSpotColorOrImage=notacolour", "<br><strong>Color of the Icon Image for Hot Spot notacolour is incorrect.</strong></div>")]
        [InlineData("ImageCarouselWebPart|WebUrl=/|List=Slides|IdField=ID|ImageColumnName=Nope", "<div><br><strong>Unable to find the Image Column Name field Nope on the list Slides</div>")]
        [InlineData("ListItemViewerWebPart|" + Tasks + "DocumentLibraryNameViewAssociation=Shared Documents.All Documents.Nope", "<div><br><strong>The Documents Library \"Shared Documents\" does not contain field \"Nope\"</div>")]
        [InlineData("ProcessViewerWebPart|WebUrl=/|List=Processes|IdField=Title|DefaultProcessId=P9", "<br><strong>There is a problem with the Default Process ID property. The ID value given could not be found in the list.</strong></div>")]
        [InlineData("SelectorWebPart|" + Tasks, "<div><br><strong>Some items have not been configured correctly.</strong></div>")]
        [InlineData("TaskDashboardWebPart|" + Tasks + "GroupColumn=Category|StartDateColumn=Start Date|DueDateColumn=Due Date|StatusColumn=Status|CompleteStatusValue=C|InProgressStatusValue=I|FutureStatusValue=F|CalendarViewPeriods=7;x|CalendarViewPeriodLabels=Week;X", "<div><br><strong>'Calendar View Period' property doesn't contain vaild input.</strong></div>")]
        [InlineData("TaskLookAheadWebPart|" + Tasks + "TitleColumn=Title|DueDateColumn=Due Date|ColumnWidth=wide", "<div><br><strong>The Column Width property requires a numeric value.</strong></div>")]
        [InlineData("TreeChartWebPart|" + Tasks + "XField=Title|YField=Budget|XAxisDatePeriod=Week;30;2026-01-01", "<div><br><strong>The X-Axis Date Period first value: 'Day' or 'Month' text only</strong></div>")]
        public void PartReportsItsOwnChecks(string args, string expected)
        {
            Contains(expected, Part(args));
        }

        /// <summary>
        /// No WebPartRenderMode is set here, so the host chooses from the user agent. The first
        /// string gets the plug-in object; the second gets the browser-not-supported text inside
        /// the part's div.
        /// </summary>
        [Theory]
        [InlineData("Mozilla/5.0 (Windows; U; Windows NT 6.1; en-US; rv:1.9.2.13) Gecko/20101203 Firefox/3.6.13", "<object data=\"data:application/x-silverlight-2,\"")]
        [InlineData("Mozilla/5.0 (X11; Linux x86_64; rv:10.0) Gecko/20100101 Firefox/10.0", "<div id=\"WebPartg_part1\">Your browser does not support Silverlight.")]
        public void AutomaticRenderModePicksByUserAgent(string userAgent, string expected)
        {
            // Host options such as --user-agent and its value go before the part name.
            Contains(expected, Part("--user-agent|" + userAgent + "|" + Kpi + Tasks));
        }

        [Fact]
        public void WithoutLicenceKeyNoLicIsSent()
        {
            // With no licence key configured, the initParams carry no lic entry after any other
            // key.
            Assert.DoesNotContain(",lic=", Run.InitParams(Part(Kpi + Tasks)));
        }

        /// <summary>
        /// The host itself is expected to fail, so this uses Run.Program instead of Part, which
        /// would assert a zero exit code.
        /// </summary>
        [Fact]
        public void InvalidLicenceKeyFailsTheRender()
        {
            // A fixed folder under the temp path is reused across runs. CreateDirectory does
            // nothing if the folder already exists, and WriteAllText replaces any earlier
            // web.config, so every run starts from the same file.
            string site = Path.Combine(Path.GetTempPath(), "pagehost-licence");
            Directory.CreateDirectory(site);
            // The licence appSetting holds a value that is not base64, which is what the expected
            // error below depends on.
            File.WriteAllText(Path.Combine(site, "web.config"),
                "<configuration><appSettings><add key=\"VALLEMEX.WebParts.License\" value=\"not a licence\" /></appSettings></configuration>");
            // --site points the host at that folder. The argument string is trimmed and split the
            // same way Part does it, and the empty string is sent as standard input.
            var result = Run.Program("PageHost.exe", string.Empty, ("--site|" + site + "|" + Kpi + Tasks).TrimEnd('|').Split('|'));
            // Exit code 1 plus an ArgumentException at the start of standard error show that the
            // invalid key aborts the render rather than producing an HTML message.
            Assert.Equal(1, result.Code);
            Assert.StartsWith("System.ArgumentException: Input string must be in base64 format.", result.Err);
        }

        /// <summary>
        /// Edit: arguments set controls on the part's editor, here a tab's checkbox and its text
        /// box. The expected HTML shows those controls in the given state. The initParams carry the
        /// same values back under myEditorPart keys, next to the defaults of the untouched tabs;
        /// for example, List stays checked.
        /// </summary>
        [Theory]
        [InlineData("TaskDashboardWebPart|" + Tasks + "GroupColumn=Category|StartDateColumn=Start Date|DueDateColumn=Due Date|StatusColumn=Status|CompleteStatusValue=C|InProgressStatusValue=I|FutureStatusValue=F|Edit:_selCheckBoxC=false|Edit:_selTextBoxC=Schedule",
            "<input name=\"ViewPicker$_selCheckBoxC\" id=\"ViewPicker__selCheckBoxC\" type=\"checkbox\" /><input name=\"ViewPicker$_selTextBoxC\" id=\"ViewPicker__selTextBoxC\" type=\"text\" style=\"font-family:Verdana;font-size:11px;\" value=\"Schedule\" />|value=\"Avg Overrun\"|myEditorPartListCheck=True,myEditorPartListText=List,myEditorPartCalenderCheck=False,myEditorPartCalenderText=Schedule,")]
        [InlineData("ProcessViewerWebPart|WebUrl=/|List=Processes|IdField=Title|ProcessViewerDetailsViewSource=PopUp|ProcessViewerDetailsTitleColumn=Activity|Edit:_selCheckBoxR=false|Edit:_selTextBoxR=Roles",
            "<input name=\"ViewPicker$_selCheckBoxR\" id=\"ViewPicker__selCheckBoxR\" type=\"checkbox\" /><input name=\"ViewPicker$_selTextBoxR\" id=\"ViewPicker__selTextBoxR\" type=\"text\" style=\"font-family:Verdana;font-size:11px;\" value=\"Roles\" />|value=\"Inputs\"|myEditorPartRACICheck=False,myEditorPartRACIText=Roles,")]
        public void EditorPartAppliesTabSettingsAndSyncsThemBack(string args, string expected)
        {
            Contains(expected, Part(args));
        }
    }
}
