using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace IxneMex.License
{
    // These members names do not need to be obfuscated as it is only (de)serialized within the Protection class internal to this classes assembly.
    [Serializable]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    public class LicenseData_V2 : LicenseData, ISerializable
    {
        /// <summary>
        /// Semicolon-separated entries; Protection searches it for required metadata and reads
        /// "[SL]" entries as a product code, a dot, then an expiration.
        /// </summary>
        public String metaData;

        public LicenseData_V2() { }
        /// <summary>
        /// A stream without a "metaData" entry makes GetValue throw SerializationException here.
        /// </summary>
        public LicenseData_V2(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            metaData = (String)info.GetValue("metaData", typeof(String));
        }
        public new void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            info.AddValue("metaData", metaData);
        }
    }
}
