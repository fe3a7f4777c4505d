/*
 * Runs the deployment tool under Mono through Run.Program, then checks its console output and the
 * part of its log written by that run. Deploy notes the log's length before the run and returns
 * only the text appended after it, so no test sees another's entries. Every run must exit with
 * code 0 and end with the exit prompt.
 */
using System.IO;
using System.Text.RegularExpressions;
using VALLEMEX.WebParts.Common.Security;
using Xunit;

namespace VALLEMEX.WebParts.Tests
{
    /// <summary>
    /// The deployment tool against the stand-in farm; it waits for a key at the end, so each run
    /// gets a line of input. Its log is WebPartsDeployment.log beside the tool.
    /// </summary>
    public class DeploymentTests
    {
        private static (string Out, string Log) Deploy(params string[] args)
        {
            string log = Path.Combine(Run.Bin, "WebPartsDeployment.log");
            // The log offset before this run, or 0 when the file does not exist yet.
            long logged = File.Exists(log) ? new FileInfo(log).Length : 0;
            // A single newline answers the final key prompt so that the tool exits.
            var result = Run.Program("VALLEMEX.WebParts.Deployment.exe", "\n", args);
            Assert.Equal(0, result.Code);
            Assert.EndsWith("Press any key to exit.\n", result.Out);
            string text = File.ReadAllText(log);
            return (result.Out, text.Substring((int)logged));
        }

        [Fact]
        public void HelpPrintsUsage()
        {
            var run = Deploy("/help");
            Assert.StartsWith("Starts a new instance of the VALLEMEX Global WebParts Deployment Tool\nDEPLOYWEBPARTS [/viewrequestkey]\n", run.Out);
            Assert.Contains("Debug : VALLEMEX > Help message was displayed.", run.Log);
        }

        [Fact]
        public void ViewRequestKeyPrintsAndLogsTheFingerPrint()
        {
            // The switch is matched in upper case as well as lower.
            var run = Deploy("/VIEWREQUESTKEY");
            // Eight groups of four upper-case hex digits, equal to the value FingerPrint computes
            // in the test process.
            Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){7}\n", run.Out);
            Assert.StartsWith(FingerPrint.Value() + "\n", run.Out);
            Assert.Contains("Debug : VALLEMEX > " + FingerPrint.Value(), run.Log);
        }

        [Fact]
        public void UnknownArgumentPrintsTheAssistLine()
        {
            // /deploy is not a switch the tool accepts.
            Assert.StartsWith("Unknown argument specified. Please use /? or /help for usage assistance.\n", Deploy("/deploy").Out);
        }

        [Fact]
        public void DeployClearsTheGalleriesAndStopsAtTheAssemblyStep()
        {
            // With no arguments, the tool runs the deployment steps in order.
            var run = Deploy();
            Assert.StartsWith("Deactivating feature on http://127.0.0.1:8080.\n"
                + "VALLEMEX.WebParts feature was not activated on http://127.0.0.1:8080/sites/archive. Skipping...\n"
                + "Uninstalling feature on farm VALLEMEX-DEMO\n"
                + "Deploying assembly...\n", run.Out);
            // Exactly three parts are deleted from the root site's gallery.
            Assert.Equal(3, Regex.Matches(run.Log, @"Info : VALLEMEX > Deleting VALLEMEX Web Part (Selector|Tree List|Tree KPI) from the Web Part Gallery in http://127.0.0.1:8080\n").Count);
            Assert.Contains("Fatal : VALLEMEX > Attempting to deactivate feature in http://127.0.0.1:8080/sites/archive failed.", run.Log);
            Assert.Contains("Debug : VALLEMEX > Attempting to uninstall feature 78e89f24-a089-4ffd-bc63-47fc0dda464a on farm VALLEMEX-DEMO", run.Log);
            Assert.Contains("Error : VALLEMEX > An uncaught exception occured during VALLEMEX.WebParts deployment.", run.Log);
            // Mono: the Windows path split of DeployAssembly fails before Publish.GacInstall.
            Assert.Contains("at VALLEMEX.WebParts.Deployment.Program.DeployAssembly ()", run.Log);
            Assert.DoesNotContain("Installed assembly", run.Log);
        }
    }
}
