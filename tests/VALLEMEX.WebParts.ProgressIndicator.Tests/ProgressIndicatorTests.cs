/*
 * Tests the progress indicator part against the fixture's Project Costs list. Run renders
 * initParams and starts the app with optional page events, and Indicator reads the target, value
 * and percentage texts from what it prints. The last test calls SharepointClient directly, with
 * Wait blocking on each asynchronous call's completion event. The four items' costs and budgets
 * drive every expected number.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.ProgressIndicator.Tests
{
    public class ProgressIndicatorTests : IClassFixture<ListsServer>
    {
        /// <summary>
        /// View id passed to BeginGetListViewItems in the client test.
        /// </summary>
        private const string CostsView = "{6C2A9E71-3D4B-4F58-8A6E-0B1C2D3E4F01}";
        private readonly ListsServer _server;

        public ProgressIndicatorTests(ListsServer server)
        {
            _server = server;
        }

        /// <summary>
        /// Renders the part with the page host, starts its app with the rendered initParams in the
        /// plug-in host and gives what the host printed.
        /// </summary>
        private string Run(string[] properties, params string[] events)
        {
            // The fixed settings name the list, the view, the value column and the title; each
            // test adds aggregation, target and formats.
            string initParams = AppRun.Render(new[] { "ProgressIndicator", "Width=300px", "Height=400px", "WebUrl=/", "List=Project Costs", "ListView=Costs", "IdField=ID", "ValueColumnName=Cost", "ProgressIndicatorTitle=Spend" }.Concat(properties).ToArray());
            Assert.Contains("webUrl=" + _server.Url + ",", initParams);
            return AppRun.Start("VALLEMEX.WebParts.ProgressIndicator.dll", initParams, events);
        }

        /// <summary>
        /// The last printed state of the indicator: its target, value and percentage texts.
        /// </summary>
        private static string[] Indicator(string printed)
        {
            // Searches for the last printed indicator, not the last tree, so a later tree without
            // it is ignored. A missing text reads as an empty string.
            string last = printed.Substring(printed.LastIndexOf("  ProgressIndicator", StringComparison.Ordinal));
            return new[] { "txtTotalCost", "txtActualCost", "txtPercentage" }
                .Select(name => Regex.Match(last, "#" + name + " Text=\"([^\"]*)\"").Groups[1].Value).ToArray();
        }

        [Fact]
        public void AggregatesTheViewItemsAgainstTheTarget()
        {
            // Costs 1200.50, 2500, 800, 300.25; budgets 2000, 3000, 1500, 500.
            Assert.Equal(new[] { "7,000", "4,800.75", "69%" },
                Indicator(Run(new[] { "AggregationMode=Sum", "TargetValueColumnName=Budget", "ValueCustomNumericFormat=#~##0.00", "TargetCustomNumericFormat=#~##0" })));
            Assert.Equal(new[] { "$10,000.00", "$1,200.19", "12%" },
                Indicator(Run(new[] { "AggregationMode=Average", "TargetValue=10000" })));
            Assert.Equal(new[] { "$10,000.00", "$1,000.25", "10%" },
                Indicator(Run(new[] { "AggregationMode=Median", "TargetValue=10000" })));
            Assert.Equal(new[] { "8", "4", "50%" },
                Indicator(Run(new[] { "AggregationMode=Count", "TargetValue=8" })));
            // A fixed target with a currency sign once threw in Convert.ToDouble.
            Assert.Equal(new[] { "$10,000.00", "$4,800.75", "48%" },
                Indicator(Run(new[] { "AggregationMode=Sum", "TargetValue=$10000" })));
        }

        [Fact]
        public void WithoutLicenceThePartEndsNotAuthorized()
        {
            // The rendered initParams carry no lic= pair. The last tree, once its heading line is
            // skipped, holds only the not-authorized message under LayoutRoot.
            string printed = Run(new[] { "AggregationMode=Sum", "TargetValue=10000" });
            Assert.DoesNotContain("lic=", printed);
            string last = printed.Substring(printed.LastIndexOf("--- ", StringComparison.Ordinal));
            Assert.Matches("^LayoutRoot\\n  TextBlock Text=\"The web part \"ProgressIndicator\" is not authorized for this page\\. Please contact your administrator\\.\"",
                last.Substring(last.IndexOf('\n') + 1));
        }

        [Fact]
        public void SelectedItemChangedReaggregatesOnlyThoseItems()
        {
            // Before the event all four items add up to 4,800.75, 48% of 10,000. Items 1 and 3
            // give 1,200.50 + 800 = 2,000.50, 20%. The target keeps the currency format because
            // only the value has a custom format.
            string printed = Run(new[] { "AggregationMode=Sum", "TargetValue=10000", "ValueCustomNumericFormat=#~##0.00" }, "<selectedItemChanged webPartSender='Selector' Items='1,3'/>");
            Assert.Equal(new[] { "$10,000.00", "4,800.75", "48%" }, Indicator(printed.Substring(0, printed.IndexOf("=== selectedItemChanged", StringComparison.Ordinal))));
            Assert.Equal(new[] { "$10,000.00", "2,000.50", "20%" }, Indicator(printed));
        }

        private static XElement Wait(Action<Action<XElement>> start)
        {
            // The callback stores the answer and signals. WaitOne gives the service 30 seconds,
            // and on timeout the assertion fails instead of returning null.
            XElement result = null;
            using (var done = new ManualResetEvent(false))
            {
                start(x => { result = x; done.Set(); });
                Assert.True(done.WaitOne(30000), "no answer from Lists.asmx");
            }
            return result;
        }

        [Fact]
        public void SharepointClientReadsFormatsAttachmentsAndUpdates()
        {
            // Sets the app domain's default culture to en-US, which the formatted values below
            // assume.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            var client = new SharepointClient(_server.Url);
            // Item attributes come back as display text: currency with its sign, grouped numbers,
            // a percentage whose space before % may vary, and multi-value fields joined by commas.
            XElement items = Wait(done => { client.GetListItemsCompleted += done; client.BeginGetListViewItems("Project Costs", CostsView); });
            XElement first = items.Elements("Item").First();
            Assert.Equal("Cost", items.Element("ViewFields").Elements("FieldRef").ElementAt(1).Attribute("Name").Value);
            Assert.Equal("Currency", items.Element("ViewFields").Elements("FieldRef").ElementAt(1).Attribute("Type").Value);
            Assert.Equal("1", first.Attribute("ID").Value);
            Assert.Equal("$1,200.50", first.Attribute("Cost").Value);
            Assert.Equal("2,000", first.Attribute("Budget").Value);
            Assert.Matches("^25\\.00 ?%$", first.Attribute("Share").Value);
            Assert.Equal("12.5", first.Attribute("Hours").Value);
            Assert.Equal("3/1/2026", first.Attribute("Due").Value);
            Assert.Equal("Web,Print", first.Attribute("Tags").Value);
            Assert.Equal("Alice Moreno, Bruno Diaz", first.Attribute("Owners").Value);

            // The attachment resolves to a full URL under the list's Attachments folder and the
            // item id.
            XElement attachments = Wait(done => { client.GetListItemAttachmentCollectionCompleted += done; client.BeginGetListItemAttachmentCollection("Project Costs", "1"); });
            Assert.Equal(_server.Url + "/Lists/ProjectCosts/Attachments/1/estimate.xlsx", attachments.Element("Attachment").Value);

            // The update sends only ID and Hours for item 4, along with the view's fields, and the
            // returned item carries the new value. This changes the data shared by the class, but
            // the other tests here read only Cost and Budget.
            XElement updated = Wait(done =>
            {
                client.UpdateListItemsCompleted += done;
                client.BeginUpdateListItems("Project Costs", new XElement("Items", new XElement("Item", new XAttribute("ID", "4"), new XAttribute("Hours", "4.5"))), items.Element("ViewFields"));
            });
            Assert.Equal("4.5", updated.Element("Item").Attribute("Hours").Value);

            // A new client reads the view again, so the 4.5 must come from the server rather than
            // the first client.
            client = new SharepointClient(_server.Url);
            XElement again = Wait(done => { client.GetListItemsCompleted += done; client.BeginGetListViewItems("Project Costs", CostsView); });
            Assert.Equal("4.5", again.Elements("Item").Single(i => i.Attribute("ID").Value == "4").Attribute("Hours").Value);
        }
    }
}
