using System;
using System.Linq;
using System.Text.RegularExpressions;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.TagCloud.Tests
{
    public class TagCloudTests : IClassFixture<ListsServer>
    {
        private static string Run(string[] properties, params string[] hostArgs)
        {
            string initParams = AppRun.Render(new[] { "TagCloudWebPart", "Width=400px", "Height=300px", "WebUrl=/", "List=Ideas", "ListView=All Items", "IdField=ID" }.Concat(properties).ToArray());
            return AppRun.Mono("SilverlightHost.exe", new[] { "VALLEMEX.WebParts.TagCloudWebPart.dll", initParams }.Concat(hostArgs).ToArray());
        }

        /// <summary>The tags of the last printed tree: text, font size and colour.</summary>
        private static string[] Tags(string printed)
        {
            string last = printed.Substring(Math.Max(0, printed.LastIndexOf("\n--- ", StringComparison.Ordinal)));
            return Regex.Matches(last, "TextBlock #_txtBlock\\d+ Text=\"([^\"]*)\" FontSize=(\\S+) Foreground=#FF(\\w+)").Cast<Match>()
                .Select(m => m.Groups[1].Value + " " + m.Groups[2].Value + " " + m.Groups[3].Value).ToArray();
        }

        [Fact]
        public void TagsOfAChoiceANoteAndItsWordsBySizeAndColour()
        {
            // Topic: Energy 3 items, Transport 2, Work 1, Office 1. Blue (min) for the rarest band,
            // cyan (max) for the most frequent: Work and Office (colorRange 3) are one band up.
            Assert.Equal(new[] { "Energy 21 00FFFF", "Transport 14 00BFFF", "Work 8 0040FF", "Office 8 0040FF" },
                Tags(Run(new[] { "TagCloudName=Topic" })));
            // Red to blue, sorted by title descending.
            Assert.Equal(new[] { "Work 8 FFFF00", "Transport 14 00FFFF", "Office 8 FFFF00", "Energy 21 0000FF" },
                Tags(Run(new[] { "TagCloudName=Topic", "SortByName=Desc", "FontColourMin=Red", "FontColourMax=Blue" })));
            // A note: HTML stripped before grouping.
            Assert.Equal(new[] { "Cut energy costs 21 00FFFF", "Save fuel costs 8 0040FF", "Healthy staff 8 0040FF", "Save fuel and time 8 0040FF", "Cut paper costs 8 0040FF" },
                Tags(Run(new[] { "TagCloudName=Summary" })));
            // Its words, excluding and including words whatever their case; the rarest get blue.
            Assert.Equal(new[] { "energy 13 007FFF", "costs 21 00FFFF", "Save 9 0040FF", "fuel 9 0040FF", "Healthy 5 0000FF", "staff 5 0000FF", "time 5 0000FF", "paper 5 0000FF" },
                Tags(Run(new[] { "TagCloudName=Summary", "IndividualWord=true", "ExcludeWords=and|cut" })));
            Assert.Equal(new[] { "costs 21 00FFFF", "fuel 9 0040FF", "time 5 0000FF" },
                Tags(Run(new[] { "TagCloudName=Summary", "IndividualWord=true", "IncludeWords=fuel|COSTS|time" })));
            // No word included: an empty cloud, not an error.
            string none = Run(new[] { "TagCloudName=Summary", "IndividualWord=true", "IncludeWords=nothing" });
            Assert.DoesNotContain("web part error", none);
            Assert.Empty(Tags(none));
        }

        [Fact]
        public void ClickingATagPublishesTheIdsOfItsItemsWithThePartsTitle()
        {
            string printed = Run(new[] { "TagCloudName=Topic" }, "--click", "Text=\"Energy\"");
            Assert.Contains(">>> page call selectedItemChanged(\"<TagCloudItemChanged Items=\"1,2,5\" webPartSender=\"Untitled\" />\")", printed);
            Assert.Contains("Text=\"Energy\" FontSize=21 Foreground=#FF00FFFF TextDecorations=Underline", printed);
        }
    }
}
