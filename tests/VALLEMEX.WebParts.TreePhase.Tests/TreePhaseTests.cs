/*
 * Tests for the TreePhase web part: each test starts the part in the Silverlight stub host with
 * the same init parameters and checks either the chart texts it prints or the selection messages
 * it sends to the page. Chart reduces a printed run to the Text attributes of the final chart,
 * joined with "|", so one string comparison checks order and counts together. The click test runs
 * the host itself, then finds the built controls through PluginHost, raises clicks on them and
 * reads the captured output.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Silverlight.Stub;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.TreePhase.Tests
{
    /// <summary>
    /// The constructor asks for the ListsServer fixture so that xUnit creates one instance for the
    /// whole class; the tests don't keep a reference to it.
    /// </summary>
    public class TreePhaseTests : IClassFixture<ListsServer>
    {
        private const string App = "VALLEMEX.WebParts.TreePhaseWebPart.dll";

        public TreePhaseTests(ListsServer server)
        {
        }

        private static string InitParams()
        {
            // KpiValues gives one ";" list per KpiFields entry, separated by "|" and in the same
            // order: Schedule gets Green;Amber;Red and Cost gets On Track;At Risk;Over.
            return AppRun.Render("TreePhaseWebPart", "Width=700px", "Height=300px", "WebUrl=/", "List=Project Pipeline", "ListView=Pipeline", "IdField=ID",
                "PhaseField=Project Phase", "Phases=Concept;Feasibility;Development;Launch", "Gateways=Gate 1;Gate 2;Gate 3",
                "KpiFields=Schedule;Cost", "KpiValues=Green;Amber;Red|On Track;At Risk;Over", "PhasesLabel=Phases", "ChartTitle=Project Pipeline");
        }

        /// <summary>The texts of the chart in the last printed tree, in print order.</summary>
        private static string Chart(string printed)
        {
            // Starts at the last "--- " header so that only the tree printed after any message is
            // read; if a marker is absent, Substring throws and the test fails.
            string last = printed.Substring(printed.LastIndexOf("--- ", StringComparison.Ordinal));
            last = last.Substring(last.IndexOf("(built, not shown)", StringComparison.Ordinal));
            // Captures each Text="..." value in print order; a value containing a quote would not
            // match.
            return string.Join("|", Regex.Matches(last, "Text=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        /// <summary>
        /// The counts add up for each phase: Development has 4 items, Schedule 1+2+1 is 4 and Cost
        /// 1+1+2 is 4.
        /// </summary>
        [Fact]
        public void ChartCountsEachPhaseGatewayAndKpiValue()
        {
            // Per phase: the item count, then Schedule Green/Amber/Red and Cost On Track/At Risk/Over.
            Assert.Equal("Concept|3|2|1|0|2|0|1|Gate 1|1|Feasibility|2|1|0|1|1|1|0|Gate 2|0|"
                + "Development|4|1|2|1|1|1|2|Gate 3|1|Launch|1|1|0|0|1|0|0|Project Pipeline|Phases|Schedule|Cost",
                Chart(AppRun.Start(App, InitParams())));
        }

        [Fact]
        public void MasterMessageRecountsOnlyItsItems()
        {
            // Of the five listed items, four fall in phases (1+1+2+0) and one is counted under
            // Gate 1, so the gateway items are part of the recount.
            string printed = AppRun.Start(App, InitParams(), "<selectedItemChanged webPartSender='Selector' Items='1,4,5,7,8'/>");
            Assert.Equal("Concept|1|1|0|0|1|0|0|Gate 1|1|Feasibility|1|0|0|1|0|1|0|Gate 2|0|"
                + "Development|2|0|2|0|0|1|1|Gate 3|0|Launch|0|0|0|0|0|0|0|Project Pipeline|Phases|Schedule|Cost",
                Chart(printed));
        }

        private static FrameworkElement Find(FrameworkElement control, string name)
        {
            return (FrameworkElement)control.FindName(name);
        }

        private static Border SelectionBorder(FrameworkElement control, string selectionControl)
        {
            // Single() requires exactly one child; the border's thickness is what the tests read
            // as the selection state.
            return (Border)PluginHost.Children(Find(control, selectionControl)).Single();
        }

        [Fact]
        public void SelectingACountPublishesItsItemsAndClearsTheLastSelection()
        {
            var output = new StringWriter();
            SilverlightHost.Program.Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, App), SilverlightHost.Program.ParseInitParams(InitParams()),
                "http://127.0.0.1/default.aspx", new string[0], output);
            var controls = PluginHost.Components.Cast<FrameworkElement>().ToList();
            // Index 2 is the third phase, Development; at 73, index 5 gives Development's Cost if
            // each phase adds a Schedule control and then a Cost control.
            FrameworkElement development = controls.Where(c => c.GetType().Name == "ProjectControl").ElementAt(2);
            FrameworkElement developmentCost = controls.Where(c => c.GetType().Name == "KpiControl").ElementAt(5);
            FrameworkElement gate1 = controls.First(c => c.GetType().Name == "GatewayControl");

            PluginHost.RaiseMouseLeftButtonDown(SelectionBorder(development, "SelectionControl"));
            // The four published items match Development's count of 4.
            Assert.EndsWith(">>> page call selectedItemChanged(\"<TreePhaseChanged Items=\"7,8,9,10\" webPartSender=\"Untitled\" />\")", output.ToString().Trim());
            Assert.Equal(new Thickness(1), SelectionBorder(development, "SelectionControl").BorderThickness);

            // Cost "Over" of the Development phase.
            PluginHost.RaiseMouseLeftButtonDown(Find(developmentCost, "StackPanel3"));
            // The third value, Over, publishes two items, which matches Development's Cost Over
            // count of 2.
            Assert.EndsWith(">>> page call selectedItemChanged(\"<TreePhaseKpiChanged Items=\"8,10\" webPartSender=\"Untitled\" />\")", output.ToString().Trim());
            Assert.Equal(new Thickness(1), SelectionBorder(developmentCost, "SelectionControl3").BorderThickness);
            // A new selection clears the border of the previous one.
            Assert.Equal(new Thickness(0), SelectionBorder(development, "SelectionControl").BorderThickness);

            PluginHost.RaiseMouseLeftButtonDown(Find(gate1, "DimondImg"));
            // The gateway publishes its single item, matching the Gate 1 count of 1, and uses the
            // same message name as a phase.
            Assert.EndsWith(">>> page call selectedItemChanged(\"<TreePhaseChanged Items=\"4\" webPartSender=\"Untitled\" />\")", output.ToString().Trim());
            Assert.Equal(new Thickness(0), SelectionBorder(developmentCost, "SelectionControl3").BorderThickness);
        }
    }
}
