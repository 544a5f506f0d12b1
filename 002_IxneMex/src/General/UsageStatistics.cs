/*
 * Sends one usage record through the SOAP client, first routing it through a proxy with
 * credentials when full proxy settings are given.
 */
using System;
using System.Net;

namespace IxneMex.General
{
    public static class UsageStatistics
    {
        public static void SubmitUsageStatistic(String proxyAddress, String proxyUsername, String proxyPassword, 
            String applicationName, String applicationVersion, String productKey, String machineName, String userName, String notes)
        {
            using (UsageStatisticsService.UsageStatistics us =
                new IxneMex.General.UsageStatisticsService.UsageStatistics())
            {
                // The timeout is in milliseconds, so 20000 allows the blocking call 20 seconds.
                us.Timeout = 20000;

                // The proxy is replaced only when address, user name and password are all
                // non-empty; otherwise the client keeps its default proxy handling.
                if (!String.IsNullOrEmpty(proxyAddress) && !String.IsNullOrEmpty(proxyUsername) && !String.IsNullOrEmpty(proxyPassword))
                {
                    WebProxy myProxy = new WebProxy(WebRequest.DefaultWebProxy.GetProxy(new Uri(us.Url)));
                    myProxy.Address = new Uri(proxyAddress);
                    myProxy.Credentials = new NetworkCredential(proxyUsername, proxyPassword);
                    us.Proxy = myProxy;
                }

                // The call blocks the caller, and the using block disposes the client even if it
                // throws.
                us.SubmitUsageStatistics(applicationName, applicationVersion, productKey, machineName, userName, notes);
            }
        }
    }
}
