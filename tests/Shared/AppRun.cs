// Test helper shared by the client app tests: the Lists.asmx stand-in on a free port, the page host
// and the plug-in host started with mono from the test's output folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Web;
using ListsAsmx;
using Xunit;

namespace VALLEMEX.WebParts.Tests.Shared
{
    /// <summary>
    /// The Lists.asmx stand-in on a free loopback port, with the site data's webs pointing at it.
    /// </summary>
    public sealed class ListsServer : IDisposable
    {
        public readonly string Url;
        private readonly ListsService _service;

        public ListsServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            Environment.SetEnvironmentVariable("VALLEMEX_SITE_URL", Url);
            // The test runner shadow-copies the stand-in, so its data file is named from here.
            Environment.SetEnvironmentVariable("VALLEMEX_SITE_DATA", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SiteData", "demo-site.xml"));
            _service = new ListsService(port);
        }

        public void Dispose()
        {
            _service.Dispose();
        }
    }

    public static class AppRun
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Runs a program of the output folder with mono and gives what it printed.</summary>
        public static string Mono(string exe, params string[] args)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\" " + string.Join(" ", args.Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
            {
                WorkingDirectory = Bin,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(info))
            {
                var err = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                bool ended = process.WaitForExit(120000);
                if (!ended)
                    process.Kill();
                Assert.True(ended, exe + " did not end");
                Assert.True(process.ExitCode == 0, err.Result);
                return output.Result;
            }
        }

        /// <summary>Renders a server part with the page host and gives its initParams.</summary>
        public static string Render(params string[] partAndProperties)
        {
            string html = Mono("PageHost.exe", partAndProperties);
            Match initParams = Regex.Match(html, "<param name=\"initParams\" value=\"([^\"]*)\"");
            Assert.True(initParams.Success, html);
            return HttpUtility.HtmlDecode(initParams.Groups[1].Value);
        }

        /// <summary>Starts an app in the plug-in host, sends the events and gives what it printed.</summary>
        public static string Start(string appAssembly, string initParams, params string[] events)
        {
            return Mono("SilverlightHost.exe", new[] { appAssembly, initParams }.Concat(events.SelectMany(e => new[] { "--event", e })).ToArray());
        }
    }
}
