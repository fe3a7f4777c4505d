/*
 * Runs the ImageCarousel web part under Mono in the SilverlightHost executable, once per test,
 * feeding it scripted clicks and master selection events. The host prints the visual tree after
 * each step. Run splits that output on "\n=== " so each chunk follows one step, and State reduces
 * the last tree in a chunk to the preview's image URL and caption plus the strip's file names.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.ImageCarousel.Tests
{
    public class ImageCarouselTests : IClassFixture<ListsServer>
    {
        private readonly string _url;

        public ImageCarouselTests(ListsServer server)
        {
            _url = server.Url;
        }

        private static string[] Run(string[] properties, params string[] hostArgs)
        {
            // Part name and four fixed properties first, then the list-specific ones the test
            // passes.
            string initParams = AppRun.Render(new[] { "ImageCarouselWebPart", "Width=500px", "Height=400px", "WebUrl=/", "IdField=Project" }.Concat(properties).ToArray());
            // Host arguments come in pairs: "--click" with the target's printed form, or "--event"
            // with a selectedItemChanged message.
            string printed = AppRun.Mono("SilverlightHost.exe", new[] { "VALLEMEX.WebParts.ImageCarouselWebPart.dll", initParams }.Concat(hostArgs).ToArray());
            // Chunk 0 is the state before any step; chunk n follows the nth scripted step.
            return printed.Split(new[] { "\n=== " }, StringSplitOptions.None);
        }

        /// <summary>The last printed state: the preview's image and caption, then the strip's images.</summary>
        private static string State(string printed)
        {
            string last = printed.Substring(printed.LastIndexOf("--- ", StringComparison.Ordinal));
            string preview = Regex.Match(last, "#MainImage Source=(\\S+)").Groups[1].Value + " \"" + Regex.Match(last, "#DetailsText Text=\"([^\"]*)\"").Groups[1].Value + "\"";
            // Strip entries keep only the text after the last "/", so ".../SiteAssets/plant.jpg"
            // becomes "plant.jpg".
            return preview + " | " + string.Join(" ", Regex.Matches(last, "\n +Image Source=(\\S+)").Cast<Match>().Select(m => m.Groups[1].Value.Substring(m.Groups[1].Value.LastIndexOf('/') + 1)));
        }

        [Fact]
        public void StripAndPreviewOfAListMovedByTheButtonsAndRequeriedByAMaster()
        {
            string[] printed = Run(new[] { "List=Gallery", "ListView=All Items", "ImageColumnName=Picture", "ImageColumnTitle=Caption" },
                "--click", "String \">\"", "--click", "String \">\"", "--click", "String \"<\"",
                "--event", "<selectedItemChanged Items=\"P3\"/>", "--event", "<selectedItemChanged Items=\"P2,P4\"/>");
            // Gallery images carry absolute addresses of their own, while picture library files
            // below are expected under the fixture's URL.
            const string site = "http://intranet.example/SiteAssets/";
            Assert.Equal(site + "plant.jpg \"Saltillo plant\" | plant.jpg office.jpg warehouse.jpg showroom.jpg", State(printed[0]));
            Assert.Equal(site + "office.jpg \"Monterrey office\" | plant.jpg office.jpg warehouse.jpg showroom.jpg", State(printed[1]));
            // Two presses of ">" move the preview from plant to warehouse, and "<" moves it back
            // to office.
            Assert.Equal(site + "warehouse.jpg \"Laredo warehouse\" | plant.jpg office.jpg warehouse.jpg showroom.jpg", State(printed[2]));
            Assert.Equal(site + "office.jpg \"Monterrey office\" | plant.jpg office.jpg warehouse.jpg showroom.jpg", State(printed[3]));
            // One id queries the parent field, several ids too (SOAP 1.2 posted by hand).
            Assert.Equal(site + "warehouse.jpg \"Laredo warehouse\" | warehouse.jpg", State(printed[4]));
            Assert.Equal(site + "office.jpg \"Monterrey office\" | office.jpg showroom.jpg", State(printed[5]));
        }

        [Fact]
        public void PictureLibraryFilesFilteredByAMaster()
        {
            string[] printed = Run(new[] { "List=Pictures", "ListView=All Pictures", "ImageColumnName=Name", "ImageColumnTitle=Title" },
                "--event", "<selectedItemChanged Items=\"P3,P1\"/>");
            Assert.Equal(_url + "/Pictures/harbour.jpg \"Harbour at dawn\" | harbour.jpg hills.jpg river.jpg", State(printed[0]));
            // Files are filtered to the selected ids, river first then harbour.
            Assert.Equal(_url + "/Pictures/river.jpg \"River\" | river.jpg harbour.jpg", State(printed[1]));
        }
    }
}
