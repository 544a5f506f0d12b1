using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace IxneMex.License
{
    // These members names do not need to be obfuscated as it is only (de)serialized within the Protection class internal to this classes assembly.
    [Serializable]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    public class LicenseData : ISerializable
    {
        /// <summary>
        /// Compared after decryption with the transformed machine identifier; a mismatch means the
        /// license is not for this machine.
        /// </summary>
        public String keycheckIdentifier;
        public String expirationDate;

        public LicenseData() { }
        /// <summary>
        /// The keys read here must match those written in GetObjectData, or license strings already
        /// issued no longer deserialize.
        /// </summary>
        public LicenseData(SerializationInfo info, StreamingContext ctxt)
        {
            keycheckIdentifier = (String)info.GetValue("keycheckIdentifier", typeof(String));
            expirationDate = (String)info.GetValue("expirationDate", typeof(String));
        }
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("keycheckIdentifier", keycheckIdentifier);
            info.AddValue("expirationDate", expirationDate);
        }
    }
}
