using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using IxneMex.General;
using IxneMex.License;

namespace IxneMex.Examples
{
    /// <summary>
    /// Hosts the licensing panel as an application would. Its settings are kept in a Settings
    /// folder beside the program, its license agreement in Agreements, and its config file points
    /// the usage-statistics and error-report services at the stand-in in stubs/LicenseServer.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            PropertiesBase properties = new PropertiesBase(Path.Combine(folder, "Settings"));

            try
            {
                UsageStatistics.SubmitUsageStatistic(null, null, null, "IxneMex Licensing Example", "1.0",
                    properties.getProperty("licenseHolderCode"), Environment.MachineName, Environment.UserName, "started");
            }
            catch (WebException e)
            {
                Console.Error.WriteLine("Usage statistic not sent: " + e.Message);
            }

            Form form = new Form();
            form.Text = "IxneMex Licensing Example";
            form.ClientSize = new Size(480, 510);

            LicensingControl licensingControl = new LicensingControl();
            licensingControl.Dock = DockStyle.Fill;
            licensingControl.LicenseFilePath = Path.Combine(folder, "Agreements");
            licensingControl.ManualLicenseUrl = "http://licensing.example/manual";
            form.Controls.Add(licensingControl);
            licensingControl.init(properties, new WaitDialogSingleton(), "IxneMex Example");

            Application.Run(form);
        }
    }
}
