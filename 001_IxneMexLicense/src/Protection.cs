/*
 * Reads hardware values through WMI, caches them and turns them into machine identifiers. A
 * license string is split on '|'; each part is base64-decoded, Triple DES decrypted with an MD5
 * hash of an identifier as key, and deserialized into LicenseData through a binder that admits
 * only the two license types, and it is accepted only when its keycheckIdentifier matches a second
 * transform of that identifier. The verify overloads add expiration and metadata checks, and
 * checkLicenseData chains them with renewLicenseData and a checkout dialog. Checkin and renewal
 * use a web service or LicenseUtil, depending on serverType, and record errors in
 * _lastLicensingErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Management;
using IxneMex.License.LicenseService;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using IxneMex.General;
using System.Net;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using System.Drawing;

namespace IxneMex.License
{
    /// <summary>
    /// One instance keeps its hardware readings for its whole lifetime, so a new instance is needed
    /// to see a changed network adapter, BIOS or drive.
    /// </summary>
    public class Protection
    {
        /// <summary>
        /// The license version decides whether constructMachineIdentifier appends the Windows user
        /// name and session identifier; only VERSION_2_INTERNAL does, and any other value behaves
        /// like version 1.
        /// </summary>
        public const int VERSION_1_EXTERNAL = 0;
        public const int VERSION_2_INTERNAL = 1;

        /// <summary>
        /// Appended to every machine identifier under VERSION_2_INTERNAL; string concatenation
        /// appends a null value as nothing.
        /// </summary>
        private String sessionIdentifier = null;

        /// <summary>
        /// Cached hardware readings: null means not read yet, while an empty string is a finished
        /// read that found nothing, and it is returned as is on later calls.
        /// </summary>
        private String cpuId = null;
        private String biosId = null;
        private String motherBoardId = null;
        private String hardDriveId = null;
        private String macAddress = null;

        private int licenseVersion;
        /// <summary>
        /// Changing the version after construction changes every identifier built afterwards, while
        /// the cached hardware readings stay as they are.
        /// </summary>
        public virtual int LicenseVersion
        {
            set { licenseVersion = value; }
            get { return licenseVersion; }
        }

        /// <summary>
        /// When true, checkin and renewal failures are only recorded in _lastLicensingErrorMessage
        /// and not also shown in a message box; validateConcurrentLicenseHeartbeat and
        /// checkLicenseData don't consult it.
        /// </summary>
        bool _disableInteractiveErrorDisplay;
        /// <summary>
        /// Set by checkinLicense and renewLicenseData on failure and never cleared on success, so
        /// it may describe an earlier call.
        /// </summary>
        string _lastLicensingErrorMessage;
        /// <summary>
        /// Limits deserialization to the two license data types and maps older type names onto
        /// them. The assembly name from the stream is ignored; only typeName is resolved.
        /// </summary>
        private class LicenseDataVersionOverrideBinder : SerializationBinder
        {
            public override System.Type BindToType(string assemblyName, string typeName)
            {
                Type type;
                // Type names written under the IxneMex.util namespace are rewritten, e.g.
                // 'IxneMex.util.LicenseData' becomes 'IxneMex.License.LicenseData'.
                if (typeName.Contains("IxneMex.util"))
                {
                    type = Type.GetType(typeName.Replace(".util.", ".License."));
                }
                else
                {
                    // Type.GetType with a name that isn't assembly-qualified searches the calling
                    // assembly and the core library, and this assembly holds both license types.
                    type = Type.GetType(typeName);
                }

                // Only license data types may be read from a license string.
                if (type != typeof(LicenseData) && type != typeof(LicenseData_V2))
                {
                    // Any other type, or a name that resolves to null, stops deserialization with
                    // this exception, which extractLicenseDataObject catches and turns into null.
                    throw new SerializationException("Unexpected type in license data: " + typeName);
                }
                return type;
            }
        }

        /// <summary>
        /// Result of getLicenseInformation; its defaults (valid false, expiration 'N/A', empty
        /// metadata and list) are what callers get when no license matches or validation fails.
        /// </summary>
        public class LicenseInformation
        {
            /// <summary>
            /// One entry per ';'-separated part of V2 metadata, holding the product code and
            /// expiration text as they appear there.
            /// </summary>
            public class SubLicenseInformation
            {
                public String subLicenseProductCode;
                public String subLicenseExpirationDate;
            }
            public bool valid;
            public string expirationDate = "N/A";
            public string metaData = "";
            public List<SubLicenseInformation> subLicenseInformationList = new List<SubLicenseInformation>();
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Protection()
        {
            // Version 1 is the default, so identifiers are built from hardware values only.
            licenseVersion = VERSION_1_EXTERNAL;
        }

        /// <summary>
        /// Constructor for launching into a license check with a session-based license file.
        /// </summary>
        /// <param name="licenseVersion"></param>
        /// <param name="sessionIdentifier"></param>
        public Protection(int licenseVersion, String sessionIdentifier)
        {
            // With VERSION_2_INTERNAL the session identifier and the current user name become part
            // of every identifier, so a license matches only that user and session.
            this.licenseVersion = licenseVersion;
            this.sessionIdentifier = sessionIdentifier;
        }

        /// <summary>
        /// Retrieves the Windows volume serial number for a given drive letter (C:, etc.).
        /// References Management class to interact with the Windows OS's WMI capabilities.
        /// </summary>
        /// <param name="strDriveLetter"></param>
        /// <returns></returns>
        private String getVolumeSerial(String strDriveLetter)
        {
            // A null or empty drive letter falls back to C; the letter is given without a colon,
            // which is appended in the WMI object path.
            if (strDriveLetter == "" || strDriveLetter == null)
            {
                strDriveLetter = "C";
            }

            ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + strDriveLetter + ":\"");
            // Get loads the WMI instance; a drive that doesn't exist makes it throw, and this
            // method doesn't catch that.
            disk.Get();
            String serialNumber = disk["VolumeSerialNumber"].ToString();

            return serialNumber;
        }

        /// <summary>
        /// Retrieves the formatted MAC Address for computer's network interface.
        /// </summary>
        /// <returns></returns>
        private String getMACAddress()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");

            ManagementObjectCollection moc = mc.GetInstances();

            String MACAddress = String.Empty;

            // A cached value is returned as is, including an empty result from an earlier call.
            if (macAddress != null)
            {
                return macAddress;
            }

            foreach (ManagementObject mo in moc)
            {
                // The first adapter that is IP-enabled and whose service isn't NdisWan or CVirtA
                // supplies the address; each adapter is disposed as the loop passes it.
                if (((bool)mo["IPEnabled"]) == true &&
                    !mo["ServiceName"].ToString().Equals("NdisWan") &&
                    !mo["ServiceName"].ToString().Equals("CVirtA"))
                {
                    MACAddress = mo["MacAddress"].ToString();
                    mo.Dispose();
                    break;
                }
                mo.Dispose();
            }
            // Colons are stripped, e.g. 'AA:BB:CC:DD:EE:FF' becomes 'AABBCCDDEEFF'; with no
            // matching adapter the result is empty and is cached as such.
            MACAddress = MACAddress.Replace(":", "");

            macAddress = MACAddress;
            return MACAddress;
        }

        /// <summary>
        /// Retrieves the manufacturer-assigned processor serial number.
        /// </summary>
        /// <returns></returns>
        private String getCPUId()
        {
            if (cpuId != null)
            {
                return cpuId;
            }

            try
            {
                String cpuInfo = String.Empty;
                String temp = String.Empty;
                // Get the CPU serial number.
                ManagementClass managClass = new ManagementClass("Win32_Processor");
                ManagementObjectCollection managCollec = managClass.GetInstances();

                foreach (ManagementObject managObj in managCollec)
                {
                    // Only the first processor's ProcessorId is kept; the empty check stops later
                    // processors from overwriting it.
                    if (cpuInfo == String.Empty)
                    {
                        cpuInfo = managObj.Properties["ProcessorId"].Value.ToString();
                    }
                }

                cpuId = cpuInfo;
                return cpuInfo;
            }
            catch
            {
                // A failed read returns an empty string without caching it, so the next call
                // queries WMI again.
                return "";
            }
        }

        /// <summary>
        /// Retrieves an obfuscated set of characters, based on the Win32_BIOS.IdentificationCode hardware component.
        /// </summary>
        /// <returns></returns>
        private String getBiosId()
        {
            if (biosId != null)
            {
                return biosId;
            }

            // The cache is set to empty before the reads, so if a read throws, this and later
            // calls see an empty value and don't retry.
            biosId = "";
            // Identification code followed by serial number, with no separator; a missing part
            // adds nothing.
            biosId += getHardwareSignaureComponent("Win32_BIOS", "IdentificationCode");
            biosId += getHardwareSignaureComponent("Win32_BIOS", "SerialNumber");
            return biosId;
        }

        /// <summary>
        /// Retrieves an obfuscated set of characters, based on the Win32_BaseBoard.Model hardware component.
        /// </summary>
        /// <returns></returns>
        private String getMotherboardId()
        {
            if (motherBoardId != null)
            {
                return motherBoardId;
            }

            // Model then serial number of the first baseboard, joined without a separator.
            motherBoardId = "";
            motherBoardId += getHardwareSignaureComponent("Win32_BaseBoard", "Model");
            motherBoardId += getHardwareSignaureComponent("Win32_BaseBoard", "SerialNumber");

            return motherBoardId;
        }

        /// <summary>
        /// Retrieves an obfuscated set of characters, based on the Win32_DiskDrive.Model and .Signature hardware components.
        /// </summary>
        /// <returns></returns>
        private String getHardDriveId()
        {
            if (hardDriveId != null)
            {
                return hardDriveId;
            }

            // Model then signature of the first disk drive whose values can be read.
            hardDriveId = "";
            hardDriveId += getHardwareSignaureComponent("Win32_DiskDrive", "Model");
            hardDriveId += getHardwareSignaureComponent("Win32_DiskDrive", "Signature");

            return hardDriveId;
        }

        /// <summary>
        /// Helper method to retrieve hardware components from the Windows Management Instrumentation Infrastructure.
        /// </summary>
        /// <param name="hardwareType"></param>
        /// <param name="hardwarePropetyName"></param>
        /// <returns></returns>
        private String getHardwareSignaureComponent(String hardwareType, String hardwarePropetyName)
        {
            String hardwareComponentSignature = "";

            ManagementClass mc = new ManagementClass(hardwareType);
            ManagementObjectCollection moc = mc.GetInstances();

            // Returns the property of the first instance whose read doesn't throw. Instances that
            // throw are skipped, and an empty string comes back when none can be read.
            foreach (ManagementObject mo in moc)
            {
                if (hardwareComponentSignature.Equals(""))
                {
                    try
                    {
                        if (mo[hardwarePropetyName] != null)
                        {
                            hardwareComponentSignature = mo[hardwarePropetyName].ToString();
                        }
                        // Breaking after the first readable instance means later instances are
                        // never looked at, even when this one's value was null.
                        break;
                    }
                    catch
                    {
                        // Failed to get the information for whatever reason.  Continue.
                    }
                }
            }

            return hardwareComponentSignature;
        }

        /// <summary>
        /// Retrieves the unique machine identifier obfuscation based on Windows system information.
        /// </summary>
        /// <returns></returns>
        public String getMachineIdentifier()
        {
            // Both variants share the CPU, BIOS and baseboard readings and differ in the last
            // part, the network address here and the disk drive values below, so a license built
            // on one can still match when the other part changes.
            String hardwareComponentSignatureNetwork = pack(getCPUId() + getBiosId() + getMotherboardId() + getMACAddress());
            String hardwareComponentSignatureDrive = pack(getCPUId() + getBiosId() + getMotherboardId() + getHardDriveId());

            // The two transformed identifiers are joined with ';'; CheckoutLicense sends this
            // combined string to the license service.
            return constructMachineIdentifier(hardwareComponentSignatureNetwork) + ";" + constructMachineIdentifier(hardwareComponentSignatureDrive);
        }

        /// <summary>
        /// Applies an obfuscation algorithm to the text that is passed to it.  This is used to derive the machine identifier.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private String pack(String text)
        {
            string str;
            int num = 0;
            int i = 0;
            // Sums each character code times its 1-based position, e.g. 'AB' gives 65*1 + 66*2 =
            // 197.
            foreach (char ch in text)
            {
                i++;
                num += ch * i;
            }
            // Padding with ten zeros and cutting to ten characters gives a fixed length: 197
            // becomes '1970000000'. The int sum wraps in the default unchecked context, so a very
            // long input can give a leading '-'.
            str = num.ToString() + "0000000000";

            return (str.Substring(0, 10).Replace(';', '|'));
        }

        /// <summary>
        /// Method that returns a set of machine identifiers based on which hardware components are available for processing.
        /// IF one of the packed components (aka machine identifiers) matches the keycheckIdentifier of the license key,
        /// then the license data can be extracted.
        /// </summary>
        /// <returns></returns>
        ArrayList getMachineIdentifiers()
        {

            // Process the CPU based license first.
            ArrayList array = new ArrayList();
            // extractLicenseDataObject tries the three candidates in this order: raw CPU id plus
            // network address, then the two packed variants that getMachineIdentifier also builds.
            array.Add(constructMachineIdentifier(getCPUId() + getMACAddress()));

            // Process the unified hardware design variant second.  In this case, an unchanged selection of
            // motherboard and processor are key to having the license be validated.  One change is all that
            // is needed for a licenses generated with this hardware snapshot to be invalid.
            array.Add(constructMachineIdentifier(pack(getCPUId() + getBiosId() + getMotherboardId() + getMACAddress())));

            // Process the unified hardware design variant third, but with the hard drive.
            array.Add(constructMachineIdentifier(pack(getCPUId() + getBiosId() + getMotherboardId() + getHardDriveId())));

            return array;
        }

        /// <summary>
        /// Constructs a machine identifier based on the provided text.  For localized machines, license information can be binded
        /// only to that machine.  A new machine would require a new license file (even if it was a clone of the original machine).
        /// 
        /// For internal (version 2) licenses, the current Windows user name and the session identifier
        /// are also included in the machine identifier.
        /// </summary>
        /// <param name="hardwareInfo"></param>
        /// <returns></returns>
        private String constructMachineIdentifier(String hardwareInfo)
        {
            String machineIdentifier = hardwareInfo;
            String aggregatedMachineIdentifier;

            // Because the walk below wraps at the total length, appending the user name and
            // session identifier changes every output character, not only the tail.
            if (licenseVersion == VERSION_2_INTERNAL)
            {
                String windowsPrincipalIdenifier = WindowsIdentity.GetCurrent().Name.ToString();
                machineIdentifier += windowsPrincipalIdenifier;
                machineIdentifier += sessionIdentifier;
            }

            aggregatedMachineIdentifier = "";
            int char1;
            int num2;
            int num = 0;
            // The first character sets the base of the output characters; an empty input makes
            // Substring throw.
            char1 = (char)char.Parse(machineIdentifier.Substring(0, 1));
            // A position counter moves forward by each character's code, wrapping to 0 at the
            // input length, and each output character is the base plus the counter. Example 'AB'
            // (length 2, base 'A' = 65): 65 steps from 0 end at 1, giving 'B'; 66 more steps from
            // 1 end at 1, giving 'B'; the result is 'BB'. Output length always equals input
            // length.
            for (int i = 0; i < machineIdentifier.Length; i++)
            {
                num2 = (char)char.Parse(machineIdentifier.Substring(i, 1));
                while (num2 > 0)
                {
                    num++;
                    if (num >= machineIdentifier.Length)
                    {
                        num = 0;
                    }
                    num2--;
                }
                aggregatedMachineIdentifier += (char)(num + char1);
            }
            return aggregatedMachineIdentifier;
        }

        /// <summary>
        /// Passes when some machine identifier opens one of the '|'-separated licenses and its
        /// expiration check passes; metadata is not looked at.
        /// </summary>
        public bool verify(String licenseString)
        {
            return validateLicenseData(licenseString);
        }
        public bool isV2LicenseData(String licenseString)
        {
            // False for V1 licenses and when nothing matches; a null licenseString throws out of
            // this method, since nothing here catches it.
            return extractLicenseDataObject(licenseString) is LicenseData_V2;
        }
        private bool validateLicenseData(String licenseString)
        {
            try
            {
                LicenseData licenseData = extractLicenseDataObject(licenseString);

                if (licenseData == null)
                {
                    return false;
                }

                // 'NEVER' must match exactly; any other text is parsed with DateTime.Parse under
                // the current culture, and text that can't be parsed ends in the catch and fails.
                if (!licenseData.expirationDate.Equals("NEVER"))
                {
                    DateTime expirationDate = DateTime.Parse(licenseData.expirationDate);

                    // Only today's date is compared, so a license expiring on a given day still
                    // passes through that day and fails from the next.
                    if (DateTime.Now.Date.CompareTo(expirationDate) > 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    // Never expires.
                    return true;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                Trace.WriteLine(e.StackTrace);
                // Exceptions, including a null licenseString or a null expiration date, are
                // written to trace output and give false.
                return false;
            }
        }

        public bool verify(String licenseString, String requiredMetaData)
        {
            return validateLicenseData(licenseString, requiredMetaData);
        }
        /// <summary>
        /// Reason values are 'No license data found.', 'Expired.', 'Wrong license version (V1
        /// received V2 expected).', 'Not for this application.' or 'error.', and an empty string on
        /// success.
        /// </summary>
        public bool verify(String licenseString, String requiredMetaData, out String reason)
        {
            return validateLicenseData(licenseString, requiredMetaData, out reason);
        }
        private bool validateLicenseData(String licenseString, String requiredMetaData)
        {
            String reason = "";
            return validateLicenseData(licenseString, requiredMetaData, out reason);
        }
        
        private bool validateLicenseData(String licenseString, String requiredMetaData, out String reason)
        {
            try
            {
                // Assigned first because reason is an out parameter and must be set on every path;
                // success leaves it empty.
                reason = "";
                LicenseData licenseData = extractLicenseDataObject(licenseString);

                if (licenseData == null)
                {
                    reason = "No license data found.";
                    return false;
                }

                // Same date-only expiration rule as the single-argument validateLicenseData.
                if (!licenseData.expirationDate.Equals("NEVER"))
                {
                    DateTime expirationDate = DateTime.Parse(licenseData.expirationDate);

                    if (DateTime.Now.Date.CompareTo(expirationDate) > 0)
                    {
                        reason = "Expired.";
                        return false;
                    }
                }

                // V1 licenses carry no metadata, so they pass only when nothing is required.
                if (!(licenseData is LicenseData_V2))
                {
                    // No metaData in a V1 license, fail if something is required by the provoking site.
                    if (!(String.IsNullOrEmpty(requiredMetaData)))
                    {
                        reason = "Wrong license version (V1 received V2 expected).";
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                
                LicenseData_V2 licenseDataV2 = (LicenseData_V2) licenseData;
                // Empty metaData acts as an unrestricted V2 license that passes any requirement;
                // otherwise requiredMetaData must appear in it as a substring. A null
                // requiredMetaData or metaData throws and ends in 'error.'.
                if (licenseDataV2.metaData.Equals("") || (licenseDataV2.metaData.IndexOf(requiredMetaData) >= 0))
                {
                    // Sub license comparison check.
                    if (requiredMetaData.Contains("[SL]"))
                    {
                        // The sub-license date starts one character after the matched text,
                        // skipping a separator, and runs to the next ';'. Example: metaData
                        // '[SL]ABC.NEVER;' with requiredMetaData '[SL]ABC' gives 'NEVER'. Without
                        // a following ';', Substring throws and the result is 'error.'.
                        String subLicenseExpirationDateString = licenseDataV2.metaData.Substring(licenseDataV2.metaData.IndexOf(requiredMetaData) + requiredMetaData.Length + 1);
                        subLicenseExpirationDateString = subLicenseExpirationDateString.Substring(0, subLicenseExpirationDateString.IndexOf(';'));

                        if (!subLicenseExpirationDateString.Equals("NEVER"))
                        {
                            DateTime subLicenseExpirationDate = DateTime.Parse(subLicenseExpirationDateString);

                            // Unlike the main expiration, this compares the full current time, so
                            // a date given without a time expires at the start of that day.
                            if (DateTime.Now.CompareTo(subLicenseExpirationDate) > 0)
                            {
                                reason = "Expired.";
                                return false;
                            }
                        }
                    }

                    // No sub license code or passed sub license checks.
                    return true;
                }
                else
                {
                    // Reached when V2 metadata is non-empty and doesn't contain requiredMetaData.
                    reason = "Not for this application.";
                    return false;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                Trace.WriteLine(e.StackTrace);
                // Parse and Substring failures and null metadata all end here.
                reason = "error.";
                return false;
            }
        }

        /// <summary>
        /// Method to get the expiration of the license from encoded information.
        /// This will be used for monitoring purposes.
        /// </summary>
        /// <param name="machineIdentifier"></param>
        /// <param name="licenseString"></param>
        /// <returns></returns>
        public String getExpirationDate(String machineIdentifier, String licenseString)
        {
            try
            {
                // Returns the stored text unchanged, 'NEVER' or a date string; callers tell
                // failures apart by the 'FAILED!' prefix.
                LicenseData licenseData = extractLicenseDataObject(licenseString);

                if (licenseData == null)
                {
                    return "FAILED! Unable to construct LicenseData from passed licenseString.";
                }

                return licenseData.expirationDate;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                Trace.WriteLine(e.StackTrace);
                return "FAILED!";
            }
        }

        /// <summary>
        /// Method to get the license information from the license data string.
        /// This will be used by provoked applications to receive license data
        /// contained in the license data string when a domain match is confirmed.
        /// </summary>
        /// <param name="licenseDataString"></param>
        /// <param name="requiredMetaData"></param>
        /// <returns></returns>
        public LicenseInformation getLicenseInformation(String licenseDataString, String requiredMetaData)
        {
            // These defaults are returned unchanged when no identifier opens the license.
            LicenseInformation licenseInformation = new LicenseInformation();
            // The same search runs again inside verify, so the string is decrypted more than once;
            // exceptions from a null string or a malformed sub-license entry aren't caught in this
            // method.
            LicenseData licenseData = extractLicenseDataObject(licenseDataString);

            if (licenseData == null)
            {
                return licenseInformation;
            }

            // With an empty requiredMetaData the plain check is tried first; either check passing
            // makes the license valid.
            licenseInformation.valid = (requiredMetaData.Equals("") && verify(licenseDataString)) || verify(licenseDataString, requiredMetaData);
            if (licenseInformation.valid)
            {
                licenseInformation.expirationDate = licenseData.expirationDate;
                if (licenseData is LicenseData_V2)
                {
                    LicenseData_V2 licenseDataV2 = (LicenseData_V2)licenseData;
                    licenseInformation.metaData = licenseDataV2.metaData;

                    // Here we parse all possible sub license information.
                    if (licenseDataV2.metaData != null &&
                        licenseDataV2.metaData.Contains("[SL]"))
                    {
                        // Parts are only parsed when the metadata holds '[SL]'; then every
                        // non-blank ';'-separated part becomes an entry, whether or not it holds
                        // '[SL]' itself.
                        foreach (String subMetaData in licenseDataV2.metaData.Split(';'))
                        {
                            if (subMetaData.Trim().Length > 0)
                            {
                                LicenseInformation.SubLicenseInformation subLicenseInformation = new LicenseInformation.SubLicenseInformation();
                                // The product code lies between the first ']' and the first '.',
                                // and the date is everything after that '.': '[SL]ABC.NEVER' gives
                                // 'ABC' and 'NEVER'. A part without '.' makes Substring throw.
                                subLicenseInformation.subLicenseProductCode = subMetaData.Substring(subMetaData.IndexOf("]") + 1, subMetaData.IndexOf(".") - subMetaData.IndexOf("]") - 1);
                                subLicenseInformation.subLicenseExpirationDate = subMetaData.Substring(subMetaData.IndexOf(".") + 1);
                                licenseInformation.subLicenseInformationList.Add(subLicenseInformation);
                            }
                        }
                    }
                }
            }

            return licenseInformation;
        }

        /// <summary>
        /// Method to attempt construction of a LicenseData object from information provided.  If the license information
        /// that is retrieved is not intended for the calling client, the license data is considered invalid for this client.
        /// 
        /// Each machine identifier is tried against each candidate license in the license string.
        /// This will be used to verify a license prior to checkout or being provoked.
        /// </summary>
        /// <param name="licenseString"></param>
        /// <returns></returns>
        LicenseData extractLicenseDataObject(String licenseString)
        {
            // Identifiers form the outer loop, so the first identifier is tried against every
            // candidate before the next one is used; the first match wins, after at most three
            // attempts per candidate.
            ArrayList machineIdentifiers = getMachineIdentifiers();
            // Several licenses can share one string, separated by '|'; base64 text has no '|', so
            // the split can't cut a license apart.
            String[] candidateLicenses = licenseString.Split('|');

            LicenseData licenseData = null;

            // Try each machine distinguishing identifier against each candidate license
            // until one yields a license data object or all fail.
            foreach (String machineIdentifier in machineIdentifiers)
            {
                for (int i = 0; i < candidateLicenses.Length; i++)
                {
                    licenseData = extractLicenseDataObject(machineIdentifier, candidateLicenses[i]);
                    if (licenseData != null)
                    {
                        return licenseData;
                    }
                }
            }

            return null;
        }
        private LicenseData extractLicenseDataObject(String machineIdentifier, String licenseString)
        {
            String myMI;
            Byte[] packedLicense;
            Byte[] key = new Byte[24];
            ASCIIEncoding ASCIIEncoding = new ASCIIEncoding();
            MD5CryptoServiceProvider md = new MD5CryptoServiceProvider();

            try
            {
                // Empty parts, e.g. from a trailing '|', give null without any trace output.
                if (licenseString == null || licenseString.Equals(""))
                {
                    return null;
                }

                // myMI applies the same character walk as constructMachineIdentifier to the
                // identifier, without the version 2 additions; a license opens only when its
                // stored keycheckIdentifier equals this second transform.
                myMI = "";
                int char1;
                int num3;
                int num = 0;
                char1 = (char)char.Parse(machineIdentifier.Substring(0, 1));
                for (int i = 0; i < machineIdentifier.Length; i++)
                {
                    num3 = (char)char.Parse(machineIdentifier.Substring(i, 1));
                    while (num3 > 0)
                    {
                        num++;
                        if (num >= machineIdentifier.Length)
                        {
                            num = 0;
                        }
                        num3--;
                    }
                    myMI += (char)(num + char1);
                }
                TripleDESCryptoServiceProvider tDESProvider = new TripleDESCryptoServiceProvider();
                // ECB with the provider's default PKCS7 padding; with a wrong key the padding
                // check usually fails and TransformFinalBlock throws CryptographicException.
                tDESProvider.Mode = CipherMode.ECB;

                // The key is the MD5 hash of the identifier's ASCII bytes; being 16 bytes, it puts
                // Triple DES in its two-key form.
                key = md.ComputeHash(Encoding.ASCII.GetBytes(machineIdentifier));
                md = null;
                tDESProvider.Key = key;

                // Text that isn't base64 throws FormatException, which is traced and gives null.
                packedLicense = Convert.FromBase64String(licenseString);

                packedLicense = tDESProvider.CreateDecryptor().TransformFinalBlock(packedLicense, 0, packedLicense.Length);

                // Deserialize the decrypted data into a LicenseData object.
                MemoryStream memoryStream;
                BinaryFormatter binaryFormatter;
                memoryStream = new MemoryStream(packedLicense);
                binaryFormatter = new BinaryFormatter();

                // Add serialization binding override for pre-IxneMex to produce compatible LicenseData.
                binaryFormatter.Binder = new LicenseDataVersionOverrideBinder();
                memoryStream.Position = 0;

                // Decryption can leave zero bytes, e.g. when the plaintext was only padding, and
                // BinaryFormatter can't read an empty stream.
                if (memoryStream.Length == 0)
                {
                    return null;
                }

                // The binder only yields LicenseData or LicenseData_V2, so the cast holds for
                // every object it lets through.
                LicenseData license = (LicenseData)binaryFormatter.Deserialize(memoryStream);

                // Decrypting with the right key is not enough: the embedded identifier must also
                // match. A null keycheckIdentifier throws into the catch.
                if (license.keycheckIdentifier.Equals(myMI))
                {
                    return license;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                // Wrong-key failures are expected while identifiers are being tried, so only other
                // exceptions are traced.
                if (!(e is CryptographicException))
                {
                    Trace.WriteLine(e.Message);
                    Trace.WriteLine(e.StackTrace);
                }
                return null;
            }
        }

        /// <summary>
        /// Method to checkout a license from the License Authority Web Services.
        /// </summary>
        /// <returns></returns>
        public String CheckoutLicense(String server, String licenseType, String licenseHolderCode)
        {
            String licenseData;

            // Sends the trimmed holder code, the computer name, the two-part identifier from
            // getMachineIdentifier and the license type, and returns the service's reply
            // unchanged; service and network errors reach the caller.
            LicenseAuthorityService licenseAuthorityService = new LicenseAuthorityService();

            licenseAuthorityService.Url = "http://" + server + "/axis/services/LicenseService?wsdl";

            licenseData = licenseAuthorityService.checkoutLicense
                (
                    licenseHolderCode.Trim(),
                    System.Environment.MachineName,
                    getMachineIdentifier(),
                    licenseType
                );

            return licenseData;
        }

        /// <summary>
        /// Method to checkin a license back to the License Authority Web Services.  This method
        ///     should be called by applications on license exit to reduce concurrently opened
        ///     licenses in the licensing system.
        /// </summary>
        /// <param name="licenseServiceURL"></param>
        /// <param name="licenseHolderCode"></param>
        /// <param name="machineIdentifier"></param>
        /// <returns></returns>
        public bool checkinLicense(String licenseServiceURL, String licenseHolderCode, String machineIdentifier, PropertiesBase properties, WaitDialogSingleton waitDialog, String applicationName)
        {
            try
            {
                String result;

                // 'EXTERNAL' goes through the web service; any other serverType goes through
                // LicenseUtil, which receives only the server address and the identifier.
                if (properties.getProperty("serverType").Equals("EXTERNAL"))
                {
                    LicenseAuthorityService licenseAuthorityService = new LicenseAuthorityService();
                    licenseAuthorityService.Url = "http://" + properties.getProperty("serverAddress") + "/axis/services/LicenseService?wsdl";

                    // useProxy is trimmed and upper-cased before comparing, so ' true ' counts.
                    if (properties.getProperty("useProxy").Trim().ToUpper().Equals("TRUE"))
                    {
                        // Proxy problems are reported but don't stop the checkin; the call below
                        // then runs without the proxy set here.
                        try
                        {
                            // Provide automatic proxy access.
                            WebProxy proxy = new WebProxy(WebRequest.DefaultWebProxy.GetProxy(new Uri(licenseAuthorityService.Url)));

                            // Provide the address of your proxy/gateway servers.
                            if (!String.IsNullOrEmpty(properties.getProperty("proxyAddress")))
                            {
                                proxy.Address = new Uri(properties.getProperty("proxyAddress"));
                            }

                            using (FormProxyCredentials formProxyCredentials = new FormProxyCredentials(properties.getProperty("proxyUserName"), properties.getProperty("proxyPassword")))
                            {
                                // On checkin the credential dialog is always shown, with the
                                // stored user name and password passed to it.
                                formProxyCredentials.ShowDialog();

                                NetworkCredential credential = formProxyCredentials.Credential;

                                // Caching writes the entered user name and password into
                                // properties; declining clears both, so the next renewLicenseData
                                // prompts again.
                                if (formProxyCredentials.CacheCredentials)
                                {
                                    properties.setProperty("proxyUserName", credential.UserName);
                                    properties.setProperty("proxyPassword", credential.Password);
                                }
                                else
                                {
                                    properties.setProperty("proxyUserName", "");
                                    properties.setProperty("proxyPassword", "");
                                }

                                proxy.Credentials = credential;
                                licenseAuthorityService.Proxy = proxy;
                            }
                        }
                        catch (Exception proxyException)
                        {
                            _lastLicensingErrorMessage = proxyException.Message;
                            if (!_disableInteractiveErrorDisplay)
                            {
                                MessageBox.Show("Error connecting to proxy server. " + proxyException.Message + "\n" + proxyException.StackTrace);
                            }
                        }
                    }

                    // Unlike CheckoutLicense, the holder code is sent untrimmed.
                    result = licenseAuthorityService.checkinLicense
                    (
                        licenseHolderCode,
                        machineIdentifier
                    );
                }
                else
                {
                    LicenseUtil licenseUtil = new LicenseUtil();
                    result = licenseUtil.checkinConcurrentLicense(properties.getProperty("serverAddress"), machineIdentifier);
                }

                // Both paths report failure with a reply starting 'FAILED'; any other reply counts
                // as success. The wait dialog is hidden before any message box appears.
                if (result.StartsWith("FAILED"))
                {
                    _lastLicensingErrorMessage = result;
                    if (waitDialog != null)
                    {
                        waitDialog.hideWaitDialog();
                    }
                    if (!_disableInteractiveErrorDisplay)
                    {
                        MessageBox.Show("ERROR: Could not checkin license.\n" + result, "Checkin " + applicationName + " License", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                // A successful checkin clears the stored license, so the next checkLicenseData
                // skips renewal and goes straight to the checkout dialog.
                properties.setProperty("licenseData", "");
            }
            catch (Exception ex)
            {
                // A null reply or any service or property error ends here with false.
                _lastLicensingErrorMessage = ex.Message;
                if (waitDialog != null)
                {
                    waitDialog.hideWaitDialog();
                }
                if (!_disableInteractiveErrorDisplay)
                {
                    MessageBox.Show("ERROR: Could not checkin license.\n" + ex.Message + "\n" + ex.StackTrace, "Checkin " + applicationName + " License", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Method to validate a concurrent license heartbeat against the license server.
        /// </summary>
        /// <param name="machineIdentifier"></param>
        /// <returns></returns>
        public bool validateConcurrentLicenseHeartbeat(String machineIdentifier, String serverAddress)
        {
            try
            {
                String result;

                // Only the LicenseUtil path exists here, and a reply starting 'FAILED' gives
                // false.
                LicenseUtil licenseUtil = new LicenseUtil();
                result = licenseUtil.validateConcurrentLicense(serverAddress, machineIdentifier);

                if (result.StartsWith("FAILED"))
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Errors always show a message box, whatever DisableInteractiveErrorDisplay says,
                // and don't update LastLicensingErrorMessage.
                MessageBox.Show("ERROR: Could not validate license.\n" + ex.Message + "\n" + ex.StackTrace, "Validate Concurrent License Heartbeat", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        public bool checkLicenseData(PropertiesBase properties, WaitDialogSingleton waitDialog, String applicationName, Icon parentIcon)
        {
            // Shorter overloads pass permanentOnlyMode false and an empty requiredMetaData.
            return checkLicenseData(properties, waitDialog, applicationName, parentIcon, false);
        }

        public bool checkLicenseData(PropertiesBase properties, WaitDialogSingleton waitDialog, String applicationName, Icon parentIcon, bool permanentOnlyMode)
        {
            return checkLicenseData(properties, waitDialog, applicationName, "", parentIcon, permanentOnlyMode);
        }

        public bool checkLicenseData(PropertiesBase properties, WaitDialogSingleton waitDialog, String applicationName, String requiredMetaData, Icon parentIcon, bool permanentOnlyMode)
        {
            String licenseData = properties.getProperty("licenseData");
            // With no requiredMetaData, a license passing the plain check is accepted at once;
            // otherwise, or when that check fails, the metadata check decides next.
            if (!requiredMetaData.Equals("") || !verify(licenseData))
            {
                if (!verify(licenseData, requiredMetaData))
                {
                    // The dialog is built before it is known to be needed, and gets the same
                    // identifier and requirement.
                    CheckoutLicenseDialog checkoutLicenseDialog = new CheckoutLicenseDialog(applicationName, properties, waitDialog, getMachineIdentifier(), requiredMetaData, parentIcon, permanentOnlyMode);
                    // An empty stored license goes straight to the dialog; otherwise a successful
                    // renewLicenseData, which stores the new license, avoids it.
                    if ((licenseData.Length == 0) || !renewLicenseData(properties.getProperty("licenseHolderCode"), getMachineIdentifier(), properties, applicationName, requiredMetaData))
                    {
                        checkoutLicenseDialog.TopMost = true;
                        checkoutLicenseDialog.Focus();
                        checkoutLicenseDialog.ShowDialog();
                        // The dialog's LicenseDataObtained flag alone decides the result; this
                        // error box appears even when interactive errors are disabled.
                        if (!checkoutLicenseDialog.LicenseDataObtained)
                        {
                            checkoutLicenseDialog.Hide();
                            checkoutLicenseDialog.Dispose();
                            MessageBox.Show("ERROR: Could not acquire license.", "Checkout " + applicationName + " License", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        checkoutLicenseDialog.Hide();
                        checkoutLicenseDialog.Dispose();
                        return true;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        public bool DisableInteractiveErrorDisplay
        {
            get { return _disableInteractiveErrorDisplay; }
            set { _disableInteractiveErrorDisplay = value; }
        }

        public string LastLicensingErrorMessage
        {
            get { return _lastLicensingErrorMessage; }
        }

        public bool renewLicenseData(String licenseHolderCode, String machineIdentifier, PropertiesBase properties, String applicationName, String requiredMetaData)
        {
            try
            {
                String licenseData;
                // 'EXTERNAL' renews through the web service with the holder code; any other server
                // type checks out a concurrent license through LicenseUtil with only the server
                // address and the identifier.
                if (properties.getProperty("serverType").Equals("EXTERNAL"))
                {
                    LicenseAuthorityService licenseAuthorityService = new LicenseAuthorityService();

                    licenseAuthorityService.Url = "http://" + properties.getProperty("serverAddress") + "/axis/services/LicenseService?wsdl";

                    // Unlike checkinLicense, proxy errors aren't caught separately here, so they
                    // end the renewal through the outer catch.
                    if (properties.getProperty("useProxy").Trim().ToUpper().Equals("TRUE"))
                    {
                        // Provide automatic proxy access.
                        WebProxy proxy = new WebProxy(WebRequest.DefaultWebProxy.GetProxy(new Uri(licenseAuthorityService.Url)));

                        // Provide the address of your proxy/gateway servers.
                        if (!String.IsNullOrEmpty(properties.getProperty("proxyAddress")))
                        {
                            proxy.Address = new Uri(properties.getProperty("proxyAddress"));
                        }

                        // Credentials for the proxy server.
                        String userName = properties.getProperty("proxyUserName");
                        String proxyPassword = properties.getProperty("proxyPassword");
                        using (FormProxyCredentials formProxyCredentials = new FormProxyCredentials(userName, proxyPassword))
                        {
                            // The dialog appears only when neither a user name nor a password is
                            // stored; otherwise the stored values go in without a prompt.
                            if (String.IsNullOrEmpty(userName) && String.IsNullOrEmpty(proxyPassword))
                            {
                                formProxyCredentials.ShowDialog();
                            }

                            NetworkCredential credential = formProxyCredentials.Credential;

                            // Whatever the form reports for CacheCredentials decides whether the
                            // credentials stay stored after this call, even when no dialog was
                            // shown.
                            if (formProxyCredentials.CacheCredentials)
                            {
                                properties.setProperty("proxyUserName", credential.UserName);
                                properties.setProperty("proxyPassword", credential.Password);
                            }
                            else
                            {
                                properties.setProperty("proxyUserName", "");
                                properties.setProperty("proxyPassword", "");
                            }


                            proxy.Credentials = formProxyCredentials.Credential;
                            licenseAuthorityService.Proxy = proxy;
                        }
                    }

                    licenseData = licenseAuthorityService.renewLicense
                    (
                        licenseHolderCode,
                        machineIdentifier
                    );
                }
                else
                {
                    LicenseUtil licenseUtil = new LicenseUtil();
                    licenseData = licenseUtil.checkoutConcurrentLicense(properties.getProperty("serverAddress"), machineIdentifier);
                }

                // A 'FAILED' reply is recorded and leaves the stored license untouched.
                if (licenseData.StartsWith("FAILED"))
                {
                    _lastLicensingErrorMessage = licenseData;

                    if (!_disableInteractiveErrorDisplay)
                    {
                        MessageBox.Show("ERROR: Could not renew license.\n" + licenseData, "Renew " + applicationName + " License", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
                else if (!requiredMetaData.Equals(""))
                {
                    // A renewed license that doesn't meet requiredMetaData is dropped without a
                    // message: false is returned and nothing is stored.
                    if (!verify(licenseData, requiredMetaData))
                    {
                        return false;
                    }
                }

                // Only here does a renewal replace the stored license that checkLicenseData reads.
                properties.setProperty("licenseData", licenseData);
            }
            catch (Exception ex)
            {
                // Service, proxy and property errors all end here.
                _lastLicensingErrorMessage = ex.Message;

                if (!_disableInteractiveErrorDisplay)
                {
                    MessageBox.Show("ERROR: Could not renew license.\n" + ex.Message + "\n" + ex.StackTrace, "Renew " + applicationName + " License", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }

            return true;
        }
    }
}
