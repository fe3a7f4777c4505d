using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Silverlight.Stub;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

// The apps run in this process on the plug-in host's one UI thread: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VALLEMEX.WebParts.FlowChart.Tests
{
    public class DecisionTaskTests : IClassFixture<ListsServer>
    {
        private const string App = "VALLEMEX.WebParts.DecisionTaskWebPart.dll";

        public DecisionTaskTests(ListsServer server)
        {
        }

        /// <summary>
        /// The chart shown last (whether or not the licence message has since taken its place):
        /// each line, each decision's cell and title.
        /// </summary>
        private static string Chart()
        {
            var chart = (Canvas)PluginHost.Components.Last(c => c.GetType().Name == "DecisionControl").Parent;
            return string.Join("|", chart.Children.Select(c => c is Line
                ? string.Format("line {0},{1}-{2},{3}", ((Line)c).X1, ((Line)c).Y1, ((Line)c).X2, ((Line)c).Y2)
                : PluginHost.Attached(c, "Canvas.Left") + "," + PluginHost.Attached(c, "Canvas.Top") + "|" + ((TextBlock)((FrameworkElement)c).FindName("TitleTextBlock")).Text));
        }

        private static Button Button(FrameworkElement control, string name)
        {
            return (Button)control.FindName(name);
        }

        /// <summary>Clicks a button of the decision with that title and runs the app until it is idle.</summary>
        private static void Click(string title, params string[] buttons)
        {
            var control = PluginHost.Components.Last(c => c.GetType().Name == "DecisionControl" && ((TextBlock)c.FindName("TitleTextBlock")).Text == title);
            foreach (string name in buttons)
            {
                PluginHost.Click(name.StartsWith("#") ? Button(control, name.Substring(1)) : ((ListBox)control.FindName("AddOptions")).Items.Cast<Button>().Single(b => (string)b.Content == name));
                for (int i = 0; i < 3; i++)
                    PluginHost.RunUntilIdle(TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(10));
            }
        }

        [Fact]
        public void DecisionsStandInTheirCellsAndAddAndDeleteChangeTheList()
        {
            string initParams = AppRun.Render("DecisionTaskWebPart", "Width=700px", "Height=400px", "WebUrl=/", "List=Decisions", "IdField=ID", "TitleField=Title", "DescriptionField=Description");
            Assert.Contains("positionField=Position,precedingLinesField=PrecedingLines", initParams);
            var printed = new StringWriter();
            SilverlightHost.Program.Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, App), SilverlightHost.Program.ParseInitParams(initParams), "http://127.0.0.1/default.aspx", new string[0], printed);
            // The licence message keeps the part's place when the items arrive after it.
            string last = printed.ToString().Substring(printed.ToString().LastIndexOf("--- ", StringComparison.Ordinal));
            Assert.Contains("\nLayoutRoot\n  TextBlock Text=\"The web part \"DecisionTask\" is not authorized", last);
            // Cells are 220 by 130; lines join the cells' centres.
            Assert.Equal("line 110,65-330,65|line 110,65-330,195|line 330,65-550,65|line 330,195-550,65|0,0|Go or no-go|220,0|Build|220,130|Buy|440,0|Launch",
                Chart());

            // Edit shows the state button, which cycles Unknown, Active, Inactive, Unknown.
            Click("Buy", "#EditButton");
            var buy = PluginHost.Components.Last(c => c.GetType().Name == "DecisionControl" && ((TextBlock)c.FindName("TitleTextBlock")).Text == "Buy");
            Assert.Equal(Visibility.Visible, Button(buy, "StateButton").Visibility);
            var states = Enumerable.Range(0, 3).Select(i =>
            {
                Click("Buy", "#StateButton");
                return ((BitmapImage)((Image)buy.FindName("StateImage")).Source).UriSource + " " + ((BitmapImage)((Image)buy.FindName("DecisionImage")).Source).UriSource;
            });
            Assert.Equal(new[] { "Images/check.png Images/decision2.png", "Images/x.png Images/decision3.png", "Images/question.png Images/decision1.png" }, states.ToArray());

            // Delete removes the item from the list; the chart is read again without it (the line
            // "Launch" names from its cell stays).
            Click("Buy", "#DeleteButton");
            Assert.Equal("line 110,65-330,65|line 330,65-550,65|line 330,195-550,65|0,0|Go or no-go|220,0|Build|440,0|Launch", Chart());

            // Add below "Build": a new item in B2 with a line from B1.
            Click("Build", "#AddButton", "Below");
            Assert.Equal("line 110,65-330,65|line 330,65-550,65|line 330,195-550,65|line 330,65-330,195|0,0|Go or no-go|220,0|Build|440,0|Launch|220,130|", Chart());
        }
    }
}
