// STAND-IN for Windows Management Instrumentation (System.Management), which Mono does not
// implement. It holds only the members that IxneMex.License.Protection uses, and answers them
// from this machine's own facts under Linux:
//   Win32_Processor.ProcessorId               identity lines of the first processor in /proc/cpuinfo
//   Win32_BIOS.SerialNumber                    /sys/class/dmi/id/product_serial
//   Win32_BIOS.IdentificationCode              (no counterpart: null)
//   Win32_BaseBoard.Model, SerialNumber        /sys/class/dmi/id/board_name, board_serial
//   Win32_DiskDrive.Model, Signature           /sys/block/<disk>/device/model, the MBR disk signature
//   Win32_NetworkAdapterConfiguration          /sys/class/net/<interface>
//   win32_logicaldisk.deviceid="C:"            the file system mounted at /
// A value the machine does not have is null, as WMI gives it.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    public class PropertyData
    {
        private readonly object value;

        internal PropertyData(object value)
        {
            this.value = value;
        }

        public object Value
        {
            get { return value; }
        }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, object> values;

        internal PropertyDataCollection(Dictionary<string, object> values)
        {
            this.values = values;
        }

        /// <summary>Names are matched without regard to case; an unknown name throws "Not found".</summary>
        public PropertyData this[string propertyName]
        {
            get
            {
                object value;
                if (!values.TryGetValue(propertyName, out value))
                    throw new ManagementException("Not found");
                return new PropertyData(value);
            }
        }
    }

    public class ManagementObject : IDisposable
    {
        private readonly string path;
        private Dictionary<string, object> values = Values();

        public ManagementObject(string path)
        {
            this.path = path;
        }

        internal ManagementObject(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public object this[string propertyName]
        {
            get { return Properties[propertyName].Value; }
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(values); }
        }

        /// <summary>
        /// Binds the object to its path. Only the drive C: of win32_logicaldisk is known; it stands
        /// for the file system mounted at /.
        /// </summary>
        public void Get()
        {
            if (!path.Replace(" ", "").Equals("win32_logicaldisk.deviceid=\"C:\"", StringComparison.OrdinalIgnoreCase))
                throw new ManagementException("Not found");
            values = Values("DeviceID", "C:", "VolumeSerialNumber", RootVolumeSerial());
        }

        public void Dispose()
        {
        }

        internal static Dictionary<string, object> Values(params object[] namesAndValues)
        {
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < namesAndValues.Length; i += 2)
                values[(string)namesAndValues[i]] = namesAndValues[i + 1];
            return values;
        }

        internal static string Read(string file)
        {
            try
            {
                string text = File.ReadAllText(file).Trim();
                return text.Length > 0 ? text : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        [System.Runtime.InteropServices.DllImport("libc")]
        private static extern int readlink(string path, byte[] buffer, int size);

        /// <summary>The UUID of the device mounted at /, as /dev/disk/by-uuid names it.</summary>
        private static string RootVolumeSerial()
        {
            string device = File.ReadAllLines("/proc/self/mounts").Select(l => l.Split(' ')).Where(f => f.Length > 1 && f[1] == "/").Select(f => f[0]).LastOrDefault();
            if (device == null || !Directory.Exists("/dev/disk/by-uuid"))
                return null;
            foreach (string link in Directory.GetFiles("/dev/disk/by-uuid"))
            {
                byte[] target = new byte[4096];
                int length = readlink(link, target, target.Length);
                if (length > 0 && Path.GetFullPath(Path.Combine("/dev/disk/by-uuid", System.Text.Encoding.UTF8.GetString(target, 0, length))) == device)
                    return Path.GetFileName(link).Replace("-", "").ToUpper();
            }
            return null;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementClass : ManagementObject
    {
        private readonly string className;

        public ManagementClass(string path)
            : base(path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> instances = new List<ManagementObject>();
            switch (className.ToLowerInvariant())
            {
                case "win32_processor":
                    instances.Add(new ManagementObject(Values("ProcessorId", ProcessorId())));
                    break;
                case "win32_bios":
                    instances.Add(new ManagementObject(Values("IdentificationCode", null, "SerialNumber", Read("/sys/class/dmi/id/product_serial"))));
                    break;
                case "win32_baseboard":
                    instances.Add(new ManagementObject(Values("Model", Read("/sys/class/dmi/id/board_name"), "SerialNumber", Read("/sys/class/dmi/id/board_serial"))));
                    break;
                case "win32_diskdrive":
                    // Only block devices backed by hardware have a device folder; loop and RAM disks do not.
                    foreach (string disk in Directory.GetDirectories("/sys/block").Where(d => Directory.Exists(Path.Combine(d, "device"))).OrderBy(d => d))
                        instances.Add(new ManagementObject(Values("Model", Read(Path.Combine(disk, "device/model")), "Signature", DiskSignature(Path.GetFileName(disk)))));
                    break;
                case "win32_networkadapterconfiguration":
                    foreach (string adapter in Directory.GetDirectories("/sys/class/net").OrderBy(d => d))
                        instances.Add(NetworkAdapter(adapter));
                    break;
                default:
                    throw new ManagementException("Invalid class");
            }
            return new ManagementObjectCollection(instances);
        }

        /// <summary>
        /// The values of the first processor's identity lines: vendor, family, model and stepping
        /// on x86; implementer, architecture, variant, part and revision on Arm.
        /// </summary>
        private static string ProcessorId()
        {
            string[] identityKeys = { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU architecture", "CPU variant", "CPU part", "CPU revision" };
            List<string> identity = new List<string>();
            foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
            {
                if (line.Trim().Length == 0 && identity.Count > 0)
                    break;
                int colon = line.IndexOf(':');
                if (colon > 0 && identityKeys.Contains(line.Substring(0, colon).Trim()))
                    identity.Add(line.Substring(colon + 1).Trim());
            }
            return identity.Count > 0 ? String.Join(" ", identity) : null;
        }

        /// <summary>The four bytes at 440 of a disk's master boot record, read only where the record is valid.</summary>
        private static object DiskSignature(string disk)
        {
            try
            {
                byte[] mbr = new byte[512];
                using (FileStream device = File.OpenRead("/dev/" + disk))
                {
                    if (device.Read(mbr, 0, 512) < 512 || mbr[510] != 0x55 || mbr[511] != 0xAA)
                        return null;
                }
                return BitConverter.ToUInt32(mbr, 440);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An interface is IP-enabled when it is up and not the loopback (flags IFF_UP 0x1,
        /// IFF_LOOPBACK 0x8). ServiceName is the driver's name, or the interface's own where no
        /// driver stands behind it.
        /// </summary>
        private static ManagementObject NetworkAdapter(string adapter)
        {
            string flagsText = Read(Path.Combine(adapter, "flags"));
            int flags = flagsText == null ? 0 : Convert.ToInt32(flagsText, 16);
            string uevent = Read(Path.Combine(adapter, "device/uevent")) ?? "";
            string driver = uevent.Split('\n').Where(l => l.StartsWith("DRIVER=")).Select(l => l.Substring(7)).FirstOrDefault() ?? Path.GetFileName(adapter);
            string address = Read(Path.Combine(adapter, "address"));
            return new ManagementObject(Values(
                "IPEnabled", (flags & 0x1) != 0 && (flags & 0x8) == 0,
                "ServiceName", driver,
                "MacAddress", address == null ? null : address.ToUpper()));
        }
    }
}
