using IxneMex.General;
using IxneMex.General.ErrorReportService;

namespace IxneMex.Tests
{
    /// <summary>
    /// Hosts IxneMex for the tests as an application would: the usage-statistics and error-report
    /// settings come from this program's config file. Mono reads application settings from the
    /// config of the program that was started, which the test runner is not.
    ///   ReportHost.exe usage proxyAddress proxyUsername proxyPassword applicationName applicationVersion productKey machineName userName notes
    ///   ReportHost.exe error applicationName applicationVersion machineName userName exceptionMessage exceptionStackTrace innerExceptionDetails howDidItHappenNotes internalNotes
    /// A failed submission ends the program with its exception.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args[0] == "usage")
            {
                UsageStatistics.SubmitUsageStatistic(args[1], args[2], args[3], args[4], args[5], args[6], args[7], args[8], args[9]);
            }
            else
            {
                using (ErrorReporting errorReporting = new ErrorReporting())
                {
                    errorReporting.SubmitErrorReport(args[1], args[2], args[3], args[4], args[5], args[6], args[7], args[8], args[9]);
                }
            }
        }
    }
}
