using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

// The page host writes its site folder's bin and the tool its log: one process at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VALLEMEX.WebParts.Tests
{
    /// <summary>
    /// Runs the page host or the deployment tool (built beside the tests) under Mono.
    /// </summary>
    internal static class Run
    {
        internal static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        internal static (int Code, string Out, string Err) Program(string exe, string input, params string[] args)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                WorkingDirectory = Bin,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // The demo site as the site data file has it.
            info.EnvironmentVariables["VALLEMEX_SITE_URL"] = "http://127.0.0.1:8080";
            info.EnvironmentVariables.Remove("VALLEMEX_SITE_DATA");
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                var err = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000), exe + " did not end");
                return (process.ExitCode, output, err.Result);
            }
        }

        /// <summary>
        /// The HTML the page host renders for one part; a failed render fails the test.
        /// </summary>
        internal static string Page(params string[] args)
        {
            var result = Program("PageHost.exe", string.Empty, args);
            Assert.True(result.Code == 0, result.Err);
            return result.Out;
        }

        internal static string InitParams(string html)
        {
            Match match = Regex.Match(html, "<param name=\"initParams\" value=\"([^\"]*)\"");
            Assert.True(match.Success, html);
            return HttpUtility.HtmlDecode(match.Groups[1].Value);
        }
    }
}
