/*
 * Runs ReportHost.exe under mono as a separate process and checks the usage and error-report
 * submissions that appear in StandIn's Requests. HostAt starts the host with each argument quoted
 * and MONO_PATH set to the test folder, so it finds the assemblies there. It reads the host's
 * error output, and returns it only on a non-zero exit, so an empty string means success.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace IxneMex.Tests
{
    /// <summary>
    /// The report clients run in ReportHost, a program whose config file points them at the
    /// stand-in; see ReportHost/Program.cs.
    /// </summary>
    public class ReportServiceTests
    {
        /// <summary>
        /// The argument order is report kind, proxy address, proxy user and proxy password, then
        /// the fields listed in UsageFields; the first test sends its usage with the three proxy
        /// entries left empty.
        /// </summary>
        private static readonly string[] Usage = { "usage", "", "", "", "Test App", "1.2.3", "KEY-1", "host-1", "user-1", "started" };
        private const string UsageFields = "applicationName=Test App\tapplicationVersion=1.2.3\tproductKey=KEY-1\tmachineName=host-1\tuserName=user-1\tnotes=started";

        /// <summary>Runs the host, and gives what it wrote to its error output when it failed.</summary>
        private static string HostAt(string exe, string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + String.Join(" ", args.Select(a => "\"" + a + "\"")));
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            start.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
            using (Process host = Process.Start(start))
            {
                // Standard error is read to the end before WaitForExit, so a full pipe cannot
                // leave the host waiting.
                string errors = host.StandardError.ReadToEnd();
                host.WaitForExit();
                return host.ExitCode == 0 ? "" : errors;
            }
        }

        private static string Host(params string[] args)
        {
            return HostAt(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportHost.exe"), args);
        }

        [Fact]
        public void UsageStatisticArrivesWithItsFields()
        {
            using (StandIn standIn = new StandIn())
            {
                Assert.Equal("", Host(Usage));
                Assert.Equal("SubmitUsageStatistics\t/UsageStatistics/UsageStatistics.asmx\t" + UsageFields, standIn.Requests.Single());
            }
        }

        [Fact]
        public void UsageStatisticGoesThroughTheProxyGiven()
        {
            // Mono sends requests for loopback addresses past any proxy, so this host's service
            // address is a name that only the proxy answers for.
            string exe = Path.Combine(DialogScript.NewFolder(), "ReportHost.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportHost.exe"), exe);
            // The copy gets its own config beside it, with the service address changed.
            File.WriteAllText(exe + ".config", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportHost.exe.config"))
                .Replace(StandIn.Address, "usage-statistics.example"));
            string[] args = (string[])Usage.Clone();
            // The proxy is StandIn's own address, with its user and password.
            args[1] = "http://" + StandIn.Address + "/";
            args[2] = "proxy-user";
            args[3] = "secret";

            using (StandIn standIn = new StandIn())
            {
                Assert.Equal("", HostAt(exe, args));
                Assert.Equal("SubmitUsageStatistics via proxy\thttp://usage-statistics.example/UsageStatistics/UsageStatistics.asmx\t" + UsageFields,
                             standIn.Requests.Single());
            }
        }

        [Fact]
        public void ErrorReportArrivesWithItsFields()
        {
            using (StandIn standIn = new StandIn())
            {
                Assert.Equal("", Host("error", "Test App", "1.2.3", "host-1", "user-1", "Object reference not set", "at Main()", "none", "clicked Save", "seen twice"));
                Assert.Equal("SubmitErrorReport\t/ErrorReporting/ErrorReporting.asmx\tapplicationName=Test App\tapplicationVersion=1.2.3\tmachineName=host-1" +
                             "\tuserName=user-1\texceptionMessage=Object reference not set\texceptionStackTrace=at Main()\tinnerExceptionDetails=none" +
                             "\thowDidItHappenNotes=clicked Save\tinternalNotes=seen twice", standIn.Requests.Single());
            }
        }

        [Fact]
        public void WithNoServiceListeningTheSubmissionThrows()
        {
            // No StandIn is running here, so the host exits non-zero and its error output names
            // WebException.
            Assert.Contains("System.Net.WebException", Host(Usage));
        }
    }
}
