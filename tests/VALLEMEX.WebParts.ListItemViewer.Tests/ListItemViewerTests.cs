/*
 * Runs the ListItemViewer web part on the Projects list through AppRun.Start, optionally sending
 * master selection events, and reads the printed visual trees as indented text. Run renders the
 * init parameters from fixed properties plus the test's, and checks that the site URL was resolved
 * against the fixture. Last keeps the final tree, Cards cuts one view's section out of it and
 * splits it into one chunk per record, and Card picks a record by its title. The assertions match
 * exact indentation, so any change in the tree's depth breaks them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.ListItemViewer.Tests
{
    /// <summary>
    /// The ListItemViewer part rendered from the demo site's Projects list (4 records, 3 to a
    /// page; Harbour Bridge has bridge.jpg and scope.docx, City Library floor-plan.png), started
    /// in the plug-in host against the Lists.asmx stand-in.
    /// </summary>
    public class ListItemViewerTests : IClassFixture<ListsServer>
    {
        /// <summary>
        /// Kept so expected attachment, document and link URLs can be built on the fixture's
        /// address.
        /// </summary>
        private readonly ListsServer _server;

        public ListItemViewerTests(ListsServer server)
        {
            _server = server;
        }

        private string Run(string[] properties, params string[] events)
        {
            // The caller's properties follow the fixed ones, such as the view mode, pager bar,
            // embedded lists or document library.
            string initParams = AppRun.Render(new[] { "ListItemViewerWebPart", "Width=500px", "Height=600px", "WebUrl=/", "List=Projects", "ListView=All Items", "IdField=ID", "Columns=Title;Summary;Website;Manager", "AutoLoadListData=true" }.Concat(properties).ToArray());
            // The relative WebUrl must come out as the fixture's URL followed by the next
            // parameter's comma.
            Assert.Contains("webUrl=" + _server.Url + ",", initParams);
            // Each event string is a selectedItemChanged message sent to the app after it starts.
            return AppRun.Start("VALLEMEX.WebParts.ListItemViewerWebPart.dll", initParams, events);
        }

        /// <summary>The last printed tree.</summary>
        private static string Last(string printed)
        {
            // When no "\n--- " marker is found, LastIndexOf gives -1 and Math.Max keeps the whole
            // text.
            return printed.Substring(Math.Max(0, printed.LastIndexOf("\n--- ", StringComparison.Ordinal)));
        }

        /// <summary>The records a view shows, each as its printed lines, by title.</summary>
        private static string[] Cards(string tree, string view)
        {
            // The section starts at the view's HeaderedItemsControl line.
            string section = tree.Substring(tree.IndexOf("HeaderedItemsControl #" + view, StringComparison.Ordinal));
            // Ends at the first later line indented at most six spaces that starts with a capital
            // or "(", which is a sibling of the view rather than part of its records.
            Match end = Regex.Match(section, "\n {0,6}[A-Z(]");
            section = end.Success ? section.Substring(0, end.Index) : section;
            // Records are the ContentPresenters at eight spaces; Skip(1) drops the header before
            // the first one, so three records give four pieces and three cards.
            return section.Split(new[] { "\n        ContentPresenter\n" }, StringSplitOptions.None).Skip(1).ToArray();
        }

        private static string Card(string[] cards, string title)
        {
            // Single requires exactly one card with that title TextBlock.
            return cards.Single(c => c.Contains("TextBlock Text=\"" + title + "\""));
        }

        [Fact]
        public void ItemizedCardsShowTitleFieldsLinksRichTextAndAttachments()
        {
            // The pager's page of three records is shown (its bar hidden).
            string[] cards = Cards(Last(Run(new[] { "DetailsDataView=Itemized" })), "DetailItemsItemizedView");
            // Only three of the four records show, one pager page.
            Assert.Equal(3, cards.Length);
            string harbour = Card(cards, "Harbour Bridge");
            // The card must open with its title inside a Border.
            Assert.StartsWith("          StackPanel\n            Border\n              TextBlock Text=\"Harbour Bridge\"", harbour);
            Assert.Contains("TextBlock Text=\"Website\"\n                  ContentControl\n                    HyperlinkButton NavigateUri=http://projects.example/harbour\n                      TextBlock Text=\"Project site\"", harbour);
            Assert.Contains("HtmlRichTextBox\n                      Paragraph\n                        Run Text=\"Repaint the \"\n                        Run Text=\"main span\" Bold", harbour);
            Assert.Contains("TextBlock Text=\"Manager\"\n                  ContentControl\n                    TextBlock Text=\"Alice Moreno\"", harbour);
            // Harbour Bridge's attachments are split by kind: the image under Images and the
            // document under Attachments.
            Assert.Contains("            StackPanel\n              TextBlock Text=\"Images\"\n              ItemsControl\n                ContentPresenter\n                  HyperlinkButton NavigateUri=" + _server.Url + "/Lists/Projects/Attachments/1/bridge.jpg\n                    Image Source=" + _server.Url + "/Lists/Projects/Attachments/1/bridge.jpg", harbour);
            Assert.Contains("            StackPanel\n              TextBlock Text=\"Attachments\"\n              ItemsControl\n                ContentPresenter\n                  HyperlinkButton NavigateUri=" + _server.Url + "/Lists/Projects/Attachments/1/scope.docx\n                    String \"scope.docx\"", harbour);
            // No document library is configured: the placeholder shows once the attachments are in.
            Assert.Contains("            StackPanel\n              TextBlock Text=\"Documents\"\n              ItemsControl\n                ContentPresenter\n                  HyperlinkButton\n                    String \"None\"", harbour);
            string library = Card(cards, "City Library");
            Assert.Contains("Image Source=" + _server.Url + "/Lists/Projects/Attachments/2/floor-plan.png", library);
            // City Library has only an image attachment, and its Attachments panel is collapsed.
            Assert.Contains("StackPanel Visibility=Collapsed\n              TextBlock Text=\"Attachments\"", library);
            // A record with no attachments shows the "None" placeholder.
            Assert.Contains("            StackPanel\n              TextBlock Text=\"Attachments\"\n              ItemsControl\n                ContentPresenter\n                  HyperlinkButton\n                    String \"None\"", Card(cards, "Riverside Park"));
        }

        [Fact]
        public void TabularViewPagesTheRecords()
        {
            string tree = Last(Run(new[] { "DetailsDataView=Tabular", "IsDataPagerBarVisible=true" }));
            // In tabular mode the itemized view stays in the tree but is collapsed.
            Assert.Contains("HeaderedItemsControl #DetailItemsItemizedView Visibility=Collapsed", tree);
            Assert.Contains("HeaderedItemsControl #DetailItemsTabularView\n        StackPanel\n          TextBlock Text=\"Title\"\n          ItemsControl\n            ContentPresenter\n              TextBlock Text=\"Title\"\n            ContentPresenter\n              TextBlock Text=\"Summary\"\n            ContentPresenter\n              TextBlock Text=\"Website\"\n            ContentPresenter\n              TextBlock Text=\"Manager\"\n", tree);
            // The pager shows the first page of three records.
            string[] rows = Cards(tree, "DetailItemsTabularView");
            // Reads the first TextBlock of each row, which is the record's title.
            Assert.Equal(new[] { "Harbour Bridge", "City Library", "Riverside Park" }, rows.Select(r => Regex.Match(r, "^          StackPanel\n            TextBlock Text=\"([^\"]*)\"").Groups[1].Value));
            Assert.Contains("\n      DataPager #DataPager\n", tree);
            // A second run with the bar turned off prints the pager collapsed.
            Assert.Contains("\n      DataPager #DataPager Visibility=Collapsed\n", Last(Run(new[] { "DetailsDataView=Tabular", "IsDataPagerBarVisible=false" })));
        }

        [Fact]
        public void EmbeddedListsAndLibraryDocumentsFollowEachRecord()
        {
            string[] cards = Cards(Last(Run(new[] { "DetailsDataView=Itemized", "EmbeddedListColumns=Manager;Title;Milestones.All Items.Project", "DocumentLibraryNameViewAssociation=Project Documents.All Documents.Project;Title" })), "DetailItemsItemizedView");
            string harbour = Card(cards, "Harbour Bridge");
            Assert.Contains("TextBlock Text=\"Manager Embedded List\"", harbour);
            // The related Milestones whose Project equals the record's Title, each with its link.
            Assert.Equal(new[] { "Scaffolding up", "First coat" }, Regex.Matches(harbour, "GridViewRow\n(?:.*\n)*?\\s*TextBlock Text=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("HyperlinkButton #btnLinkToList NavigateUri=" + _server.Url + "/Lists/Milestones/DispForm.aspx?ID=1\n", harbour);
            // Documents whose Project equals the record's Title, sorted by name.
            Assert.Contains("TextBlock Text=\"Documents\"\n              ItemsControl\n                ContentPresenter\n                  HyperlinkButton NavigateUri=" + _server.Url + "/ProjectDocuments/Budget.xlsx\n                    String \"Budget\"\n                ContentPresenter\n                  HyperlinkButton NavigateUri=" + _server.Url + "/ProjectDocuments/Survey.pdf\n                    String \"Survey\"", harbour);
            Assert.Contains("TextBlock Text=\"Shelving\"", Card(cards, "City Library"));
            string park = Card(cards, "Riverside Park");
            // Riverside Park has no related milestones, so its grid is collapsed and the info text
            // shows.
            Assert.Contains("RadGridView #DataGrid Visibility=Collapsed\n                            TextBlock #TxtInfo Text=\"No Matching Records Found\"", park);
            Assert.Contains("TextBlock Text=\"Documents\"\n              ItemsControl\n                ContentPresenter\n                  HyperlinkButton\n                    String \"None\"", park);
        }

        [Fact]
        public void MastersSelectionShowsOnlyThoseRecords()
        {
            string printed = Run(new[] { "DetailsDataView=Itemized" }, "<selectedItemChanged webPartSender='Selector' Items='2,3'/>");
            // The tree printed before the event still holds the full page of three records.
            Assert.Equal(3, Cards(Last(printed.Substring(0, printed.IndexOf("=== selectedItemChanged", StringComparison.Ordinal))), "DetailItemsItemizedView").Length);
            string[] cards = Cards(Last(printed), "DetailItemsItemizedView");
            // After the event only ids 2 and 3 remain, which are City Library and Riverside Park.
            Assert.Equal(new[] { "City Library", "Riverside Park" }, cards.Select(c => Regex.Match(c, "Border\n              TextBlock Text=\"([^\"]*)\"").Groups[1].Value));
        }
    }
}
