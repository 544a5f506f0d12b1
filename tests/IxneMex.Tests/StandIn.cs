using System;
using System.IO;
using System.Net;
using IxneMex.General;
using IxneMex.Stubs;

namespace IxneMex.Tests
{
    /// <summary>The license server stand-in on loopback, in the test process, recording what it receives.</summary>
    public sealed class StandIn : IDisposable
    {
        public const string Address = "127.0.0.1:48080";
        /// <summary>Nothing listens here.</summary>
        public const string Nowhere = "127.0.0.2";

        private readonly string recordFile = Path.Combine(DialogScript.NewFolder(), "requests.txt");
        private readonly LicenseServerStandIn server;

        public StandIn()
        {
            server = new LicenseServerStandIn(IPAddress.Loopback, 48080, recordFile);
        }

        public string[] Requests
        {
            get { return File.Exists(recordFile) ? File.ReadAllLines(recordFile) : new string[0]; }
        }

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>Properties in a new folder, holding the name/value pairs given.</summary>
        public static PropertiesBase Properties(params string[] namesAndValues)
        {
            PropertiesBase properties = new PropertiesBase(DialogScript.NewFolder());
            for (int i = 0; i < namesAndValues.Length; i += 2)
                properties.setProperty(namesAndValues[i], namesAndValues[i + 1]);
            return properties;
        }
    }
}
