/*
 * Checks that the pivot viewer part reloads collection links in place and sends any other link to
 * the page's pivotRL target.
 */
using System;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.PivotViewer.Tests
{
    public class PivotViewerTests
    {
        [Fact]
        public void LoadsTheCollectionReloadsXmlLinksInPlaceAndOpensOthersInPivotRL()
        {
            string initParams = AppRun.Render("PivotViewerWebPart", "Width=640px", "Height=480px", "PivotCollectionUrl=http://pivot.example/collections/cars.cxml");
            string printed = AppRun.Mono("SilverlightHost.exe", "VALLEMEX.WebParts.PivotViewer.dll", initParams,
                "--link", "http://pivot.example/collections/Trucks.XML?v=2", "--link", "http://www.example.com/cars/1.html", "--link", "http://pivot.example/collections/vans.cxml");
            // Splitting on the link heading gives the start-up print and then one segment per
            // link, each beginning with the link. The upper-case .XML link with a query string
            // still reloads in place.
            string[] steps = printed.Split(new[] { "=== link " }, StringSplitOptions.None);

            Assert.Contains("PivotViewer #Pivot Collection=\"http://pivot.example/collections/cars.cxml\"\n", steps[0]);
            Assert.Contains("PivotViewer #Pivot Collection=\"http://pivot.example/collections/Trucks.XML?v=2\"\n", steps[1]);
            Assert.DoesNotContain(">>> navigate", steps[1]);
            Assert.StartsWith("http://www.example.com/cars/1.html\n>>> navigate http://www.example.com/cars/1.html (pivotRL)\n", steps[2]);
            Assert.DoesNotContain("PivotViewer #Pivot", steps[2]);
            Assert.Contains("PivotViewer #Pivot Collection=\"http://pivot.example/collections/vans.cxml\"\n", steps[3]);
            Assert.DoesNotContain(">>> navigate", steps[3]);
        }
    }
}
