/*
 * Drives the HotSpots web part end to end: each run renders initParams with the page host, starts
 * the app in the plug-in host with optional --click, --select and --key events, and searches the
 * printed visual tree. HotSpotsSite is the class fixture shared by every test: a ListsServer plus
 * a python geocode server on port 8417, which also serves the picture and the KML file. Map cuts
 * the output down to one trimmed tree dump and After picks a line with its followers, so
 * assertions compare printed positions, colours, sizes and texts. Because the list server lives as
 * long as the fixture, a run sees list changes saved by earlier runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.HotSpots.Tests
{
    /// <summary>
    /// The Lists.asmx stand-in and the geocode stand-in on 127.0.0.1:8417 (the app's
    /// ServiceReferences.ClientConfig names that port), which also serves the map picture and the
    /// KML overlay.
    /// </summary>
    public sealed class HotSpotsSite : IDisposable
    {
        private readonly ListsServer _lists = new ListsServer();
        /// <summary>
        /// Not readonly: WithoutGeocoder replaces the process with a fresh one.
        /// </summary>
        private Process _geocoder = StartGeocoder();

        private static Process StartGeocoder()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GeocodeService");
            // -u turns off python's output buffering, so the first line printed reaches the pipe
            // at once; the arguments are the port and the folder of files it serves.
            Process geocoder = Process.Start(new ProcessStartInfo("python3", "-u geocode_server.py 8417 files")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // Blocks until the server prints its first line, taken as the sign it is listening;
            // the text is discarded, and a server that exits first gives null and returns anyway.
            geocoder.StandardOutput.ReadLine();
            return geocoder;
        }

        /// <summary>
        /// Runs with the geocode stand-in stopped, as when the service cannot be reached.
        /// </summary>
        public string WithoutGeocoder(Func<string> run)
        {
            // Waiting for the exit makes sure the server is down before run starts; the finally
            // restarts it even when run throws, so later tests get a live server.
            _geocoder.Kill();
            _geocoder.WaitForExit();
            try { return run(); }
            finally { _geocoder = StartGeocoder(); }
        }

        public void Dispose()
        {
            // Kills without waiting for the exit, then stops the list server.
            _geocoder.Kill();
            _lists.Dispose();
        }
    }

    public class HotSpotsTests : IClassFixture<HotSpotsSite>
    {
        private const string Picture = "http://127.0.0.1:8417/plant.png";

        private readonly HotSpotsSite _site;

        public HotSpotsTests(HotSpotsSite site)
        {
            _site = site;
        }

        private static string Run(string[] properties, params string[] hostArguments)
        {
            // The test's properties are appended after the fixed ones: part name, 600 by 400 size,
            // the Locations list and its ID and Title columns.
            string initParams = AppRun.Render(new[] { "HotSpotsWebPart", "Width=600px", "Height=400px", "WebUrl=/", "List=Locations", "IdField=ID", "MapHotSpotLabelColumn=Title" }.Concat(properties).ToArray());
            // Host arguments go through as given, so callers write the --click, --select or --key
            // pairs themselves.
            return AppRun.Mono("SilverlightHost.exe", new[] { "VALLEMEX.WebParts.HotSpotsWebPart.dll", initParams }.Concat(hostArguments).ToArray());
        }

        private static string[] ImageMap(params string[] properties)
        {
            // Image map mode: pins come from the X and Y columns over the picture served on 8417.
            return new[] { "ListView=Image Map", "MapDataSourceLocation=Image", "MapHotSpotXColumn=X", "MapHotSpotYColumn=Y", "MapPictureUrl=" + Picture }.Concat(properties).ToArray();
        }

        private static string[] BingMap(params string[] properties)
        {
            // Map mode with X as longitude and Y as latitude.
            return new[] { "ListView=Bing Map", "MapDataSourceLocation=Bing", "MapHotSpotXColumn=Longitude", "MapHotSpotYColumn=Latitude" }.Concat(properties).ToArray();
        }

        /// <summary>The map's printed lines after the last change (or before the first event), trimmed.</summary>
        private static string[] Map(string printed, string until = "=== ")
        {
            int end = printed.IndexOf(until, StringComparison.Ordinal);
            string part = end < 0 ? printed : printed.Substring(0, end);
            // Throws ArgumentOutOfRangeException if no "--- " dump precedes the cut.
            string last = part.Substring(part.LastIndexOf("--- ", StringComparison.Ordinal));
            // Lines before the one naming #LayoutRootBorder are dropped, and trimming removes
            // indentation so lines can be matched with StartsWith and Contains.
            return last.Split('\n').SkipWhile(l => !l.Contains("#LayoutRootBorder")).Select(l => l.Trim()).ToArray();
        }

        private static string After(string[] lines, string start, int count = 1)
        {
            int at = Array.FindIndex(lines, l => l.StartsWith(start, StringComparison.Ordinal));
            Assert.True(at >= 0, start + " not in:\n" + string.Join("\n", lines));
            // Gives the first matching line and up to count following lines joined by " | "; count
            // 2 gives three lines, count 0 just the match.
            return string.Join(" | ", lines.Skip(at).Take(count + 1));
        }

        [Fact]
        public void ImageMap_PinsColouredAndSizedByStatusAndHeadcount_SameSpotsClustered()
        {
            string[] map = Map(Run(ImageMap("MapHotSpotMagnitudeColumn=Headcount", "MapHotSpotMagnitudeMaximumPixelDiameter1=30", "StatusColumn=SpotStatus", "StatusDefinitions=Open;Closed", "StatusIconImagesOrColors=Green;Red")));

            Assert.Contains("Image #Image Pixels=400x300 Left=0 Top=0 Source=", map);
            Assert.Contains("ComboBox #cmbColor SelectedItem=\"Spot Status\"", map);
            Assert.Contains("ComboBox #cmbSize SelectedItem=\"Headcount\"", map);
            // Headcounts 0..210 over 30 px: Saltillo (210) the largest, Houston (120) in between.
            Assert.Equal("StackPanel #2 Left=33.6 Top=125 | Ellipse Fill=#FF008000 Stroke=#FF000000 StrokeThickness=1 Size=30x30 | TextBlock Text=\"Saltillo\"", After(map, "StackPanel #2 ", 2));
            // Linear scaling: 120 / 210 × 30 = 17.142…, printed as 17.14.
            Assert.Equal("StackPanel #5 Left=276.9 Top=211.428571428571 | Ellipse Fill=#FF008000 Stroke=#FF000000 StrokeThickness=1 Size=17.14x17.14", After(map, "StackPanel #5 "));
            // Monterrey (Open) and Apodaca (Closed) share X/Y: one cluster, each pin in its own status colour.
            Assert.StartsWith("Ellipse #Cluster_1 Fill=#FF008000 ", After(map, "Ellipse #Cluster_1 "));
            Assert.StartsWith("Ellipse #Cluster_4 Fill=#FFFF0000 ", After(map, "Ellipse #Cluster_4 "));

            // Fewer colours than statuses once threw at startup; Open keeps its colour.
            map = Map(Run(ImageMap("StatusColumn=SpotStatus", "StatusDefinitions=Open;Closed", "StatusIconImagesOrColors=Green")));
            Assert.Contains("Ellipse Fill=#FF008000 ", After(map, "StackPanel #2 ", 2));
        }

        [Fact]
        public void ImageMap_SeveralImages_EachShowsTheRowsOfItsAsset()
        {
            string printed = Run(ImageMap("MapPictureUrl=" + Picture + ";Offices;Office|" + Picture + ";Plants;Plant", "ImageAssetColumnName=SpotType"), "--select", "Plants");

            // The default marker stops at the first event, so this is the view before --select.
            string[] offices = Map(printed);
            Assert.Contains("ComboBox #cmbInternalWorlds SelectedItem=\"Offices\"", offices);
            Assert.Equal(new[] { "#1", "#3", "#5" }, offices.Where(l => l.StartsWith("StackPanel #")).Select(l => l.Split(' ')[1]));

            string[] plants = Map(printed, "\u0000");
            Assert.Contains("ComboBox #cmbInternalWorlds SelectedItem=\"Plants\"", plants);
            // Rows of the other asset stay in the tree but collapsed, so only visible panels are
            // counted.
            Assert.Equal(new[] { "#2", "#4" }, plants.Where(l => l.StartsWith("StackPanel #") && !l.Contains("Visibility=Collapsed")).Select(l => l.Split(' ')[1]));
        }

        [Fact]
        public void ImageMap_MixedRowsByShape_RegionsAndLinesFromOutline_RectanglesLabelled()
        {
            // In Mixed mode the Shape column picks per row between a pin, a region and a line,
            // drawn from the Outline column's points.
            string[] mixed = Map(Run(ImageMap("MapHotSpotRenderMode=Mixed", "ImageMapDrawMode=Polygon", "HotSpotTypeColumn=Shape", "HotSpotDrawableRegionColumn=Outline", "HotSpotDrawableRegionColor=Blue", "HotSpotDrawableLineColor=Green")));
            // A region is filled with the region colour and has no stroke; the line below has only
            // a stroke.
            Assert.Contains("Polygon Points=40,120 80,120 80,160 Fill=#FF0000FF Stroke= StrokeThickness=1 Size=NaNxNaN", mixed);
            Assert.Contains("Polyline Points=200,30 260,50 300,90 Fill= Stroke=#FF008000 StrokeThickness=1 Size=NaNxNaN", mixed);
            // A drawn row gets its label in a panel named Label plus the row's ID, while row 5
            // stays a pin.
            Assert.Equal("StackPanel #Label2 Left=40.2666666666667 Top=133.333333333333 | TextBlock Text=\"Saltillo\"", After(mixed, "StackPanel #Label2 "));
            Assert.StartsWith("StackPanel #5 Left=", After(mixed, "StackPanel #5 "));

            string[] rectangles = Map(Run(ImageMap("MapHotSpotRenderMode=DrawableRegion", "ImageMapDrawMode=Rectangle", "HotSpotDrawableRegionColumn=Size", "HotSpotDrawableRegionColor=Blue")));
            // In rectangle mode the Size column gives a Border, labelled with the row's title.
            Assert.Equal("StackPanel #2 Left=60 Top=140 | Border | TextBlock Text=\"Saltillo\"", After(rectangles, "StackPanel #2 ", 2));
        }

        [Fact]
        public void BingMap_AddressesGeocodedAndSaved_PinsAtLatitudeLongitude_KmlOverlay()
        {
            // A lookup that fails, before any is saved, leaves that row unplaced; the others are
            // still drawn.
            string[] unreachable = Map(_site.WithoutGeocoder(() => Run(BingMap("MapLocationType=Address", "AddressColumnName=Address"))));
            // Row 3 is drawn at its own latitude and longitude without a lookup, row 5 is left
            // out, and an exclamation image is shown.
            Assert.StartsWith("MapLayer #3 | Ellipse Location=27.5306,-99.4803 ", After(unreachable, "MapLayer #3"));
            Assert.DoesNotContain(unreachable, l => l.StartsWith("MapLayer #5", StringComparison.Ordinal));
            Assert.Contains("Image Source=Images/exclamation.png", unreachable);

            // The centre matches the midpoint of the outermost pins: (25.4232 + 29.7604) / 2 =
            // 27.5918 and (-100.9924 - 95.3698) / 2 = -98.1811.
            string[] geocoded = Map(Run(BingMap("MapLocationType=Address", "AddressColumnName=Address", "UpdateLatLongColumnsOnFirstAddressLookup=true", "AutoCenterMapLocation=true")));
            Assert.StartsWith("Map #Map Center=27.5918,-98.1811 ZoomLevel=5.8", After(geocoded, "Map #Map "));
            Assert.Equal("MapLayer #2 | Ellipse Location=25.4232,-100.9924 Fill=#FFFF0000 Stroke=#FF000000 StrokeThickness=1 Size=15x15 | TextBlock Text=\"Saltillo\" Location=25.4232,-100.9924", After(geocoded, "MapLayer #2", 2));
            Assert.StartsWith("MapLayer #5 | Ellipse Location=29.7604,-95.3698 ", After(geocoded, "MapLayer #5"));
            Assert.StartsWith("MapLayer #Cluster_1 | Ellipse Location=25.6866,-100.3161 ", After(geocoded, "MapLayer #Cluster_1"));

            // The found coordinates were written back: the next part reads them from the list.
            string[] saved = Map(Run(BingMap("MapHotSpotRenderMode=Mixed", "HotSpotTypeColumn=Shape", "HotSpotDrawableRegionColumn=Area", "BingMapOverlays=http://127.0.0.1:8417/border.kml;Border;ArcGIS")));
            // No address lookup is requested here, so row 5's position can only come from the
            // coordinates written back by the previous run.
            Assert.StartsWith("MapLayer #5 | Ellipse Location=29.7604,-95.3698 ", After(saved, "MapLayer #5"));
            Assert.StartsWith("MapLayer #2 | MapPolygon Locations=25.6,-101.2 25.6,-100.8 25.2,-100.8 ", After(saved, "MapLayer #2"));
            Assert.StartsWith("MapLayer #3 | MapPolyline Locations=27.5306,-99.4803 26.5,-100 25.6866,-100.3161 ", After(saved, "MapLayer #3"));
            Assert.Equal("ComboBox #cmbOverlays | ContentPresenter | CheckBox IsChecked=True | String \"Border\"", After(saved, "ComboBox #cmbOverlays", 3));
            // The KML from port 8417 becomes layer Overlay_0: an orange polygon and a red point.
            Assert.Equal("MapLayer #Overlay_0 | MapPolygon Locations=27,-100 27,-99 28,-99 28,-100 Fill=#FFFFA500 Stroke=#FFFFA500 StrokeThickness=2 Size=NaNxNaN | Ellipse Location=27.5,-99.5 Fill=#FFFF0000 Stroke=#FF000000 StrokeThickness=1 Size=10x10", After(saved, "MapLayer #Overlay_0", 2));
        }

        [Fact]
        public void Click_PublishesItsId_NavigatesToItsLink_OrOpensItsDetails()
        {
            // With details sent to the web part, a click calls the page's selectedItemChanged with
            // the item's ID in an XML payload instead of showing details.
            string published = Run(ImageMap("HotSpotDetailsViewSource=WebPart"), "--click", "StackPanel #3 ");
            Assert.Contains(">>> page call selectedItemChanged(\"<HotSpotMouseLeftButtonDown Items=\"3\" webPartSender=\"Untitled\" />\")", published);

            // Row 2's Link value is a valid URL and is opened in the same window; row 3's is not,
            // so an error window opens instead.
            string navigated = Run(ImageMap("MapHotSpotIsClickThrough=true", "MapHotSpotDetailsColumns=Link"), "--click", "StackPanel #2 ", "--click", "StackPanel #3 ");
            Assert.Contains(">>> navigate http://vallemex.example/sites/saltillo (_self)", navigated);
            Assert.Contains("(pop-up)\n  DetailsWindow\n    String \"The provided value in the SharePoint Column Link is not a valid Url.\"", navigated);

            string details = Run(ImageMap("MapHotSpotDetailsColumns=Title;SpotStatus;Headcount", "MapHotSpotDetailsTitleColumn=Title"), "--click", "StackPanel #5 ");
            // The first 30 trimmed lines of the last pop-up, joined so consecutive lines can be
            // matched as one string.
            string window = string.Join(" | ", details.Substring(details.LastIndexOf("(pop-up)", StringComparison.Ordinal)).Split('\n').Select(l => l.Trim()).Take(30));
            Assert.Contains("DetailedItemViewer | Grid | ListRecordViewer #_listRecViewer", window);
            // The label is the column's display name, and the value is row 5's.
            Assert.Contains("TextBlock Text=\"Spot Status\" | ContentControl | TextBlock Text=\"Open\"", window);
            Assert.Contains("TextBlock Text=\"Headcount\" | ContentControl | TextBlock Text=\"120\"", window);
        }

        [Fact]
        public void Editing_MovedPinAndRedrawnRegionSavedAndReadBack_EscapeCancelsADrawing()
        {
            // Editing sequence: select pin 3, press the action button (Move Hot Spot), then click
            // again to drop the pin.
            string moved = Run(ImageMap("EnableHotSpotAndRegionEditing=true"), "--click", "StackPanel #3 ", "--click", "Button #ButtonAction", "--click", "StackPanel #3 ");
            Assert.Contains("Button #ButtonAction | String \"Move Hot Spot\"", string.Join(" | ", moved.Split('\n').Select(l => l.Trim())));
            // The click that drops the pin is at the canvas' origin: X and Y are saved as 0.
            Assert.StartsWith("StackPanel #3 Left=-19.8 Top=-7.5", After(Map(moved, "\u0000"), "StackPanel #3 "));

            // A fresh run without editing reads X and Y back from the list, so the pin stays where
            // it was dropped.
            string next = Run(ImageMap());
            Assert.StartsWith("StackPanel #3 Left=-19.8 Top=-7.5", After(Map(next), "StackPanel #3 "));

            // A rectangle redrawn: Escape after its origin click puts it back; an origin and a size click save it.
            string[] regions = ImageMap("EnableHotSpotAndRegionEditing=true", "MapHotSpotRenderMode=DrawableRegion", "ImageMapDrawMode=Rectangle", "HotSpotDrawableRegionColumn=Size");
            // Selecting pin 3, pressing the action button and clicking the canvas at 30,40 sets
            // the rectangle's origin.
            string[] redraw = { "--click", "StackPanel #3 ", "--click", "Button #ButtonAction", "--click", "Canvas #TransformCanvas@30,40" };
            // The origin sequence, then Escape, then the sequence again, and a second canvas click
            // at 90,70 to give the size.
            string redrawn = Run(regions, redraw.Concat(new[] { "--key", "Escape StackPanel #3 " }).Concat(redraw).Concat(new[] { "--click", "Canvas #TransformCanvas@90,70" }).ToArray());
            string before = After(Map(redrawn), "StackPanel #3 ");
            // The last dump before Escape shows the panel already moved to the origin click,
            // 30,40.
            Assert.Equal("StackPanel #3 Left=30 Top=40", After(Map(redrawn, "=== key"), "StackPanel #3 ", 0));
            // Between Escape and the next click the panel is back where it was before any event.
            Assert.Equal(before, After(Map(redrawn.Substring(redrawn.IndexOf("=== key", StringComparison.Ordinal)), "=== click"), "StackPanel #3 "));
            // A new run reads the saved rectangle back at 30,40.
            Assert.Equal("StackPanel #3 Left=30 Top=40", After(Map(Run(regions)), "StackPanel #3 ", 0));
        }
    }
}
