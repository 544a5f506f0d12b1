/*
 * Checks Protection's machine identifier and its refusal of data that is not a license. The
 * identifier must be two ten-character parts joined by a semicolon and the same across instances,
 * and the internal variant must differ per session. Empty, plain or arbitrary data fails every
 * verify and information call.
 */
using System;
using IxneMex.License;
using Xunit;

namespace IxneMex.Tests
{
    public class ProtectionTests
    {
        [Fact]
        public void MachineIdentifierIsTwoPartsAndStable()
        {
            string identifier = new Protection().getMachineIdentifier();

            Assert.Matches("^.{10};.{10}$", identifier);
            Assert.Equal(identifier, new Protection().getMachineIdentifier());
        }

        [Fact]
        public void InternalSessionIdentifierAddsUserAndSession()
        {
            string external = new Protection().getMachineIdentifier();
            // VERSION_2_INTERNAL with a session name must give an identifier that differs from the
            // external one and from another session's.
            string session1 = new Protection(Protection.VERSION_2_INTERNAL, "session-1").getMachineIdentifier();

            Assert.NotEqual(external, session1);
            Assert.NotEqual(session1, new Protection(Protection.VERSION_2_INTERNAL, "session-2").getMachineIdentifier());
        }

        [Theory]
        [InlineData("")]
        [InlineData("this is not a license")]
        [InlineData("q83vASNFZ4mrze8BI0VniavN7wEjRWeJ")]
        public void DataThatIsNotALicenseForThisMachineIsRefused(string licenseData)
        {
            Protection protection = new Protection();
            string reason;

            Assert.False(protection.verify(licenseData));
            Assert.False(protection.verify(licenseData, "Module"));
            Assert.False(protection.verify(licenseData, "Module", out reason));
            // All three inputs, the non-empty ones included, give the same reason.
            Assert.Equal("No license data found.", reason);
            Assert.False(protection.isV2LicenseData(licenseData));
            Assert.StartsWith("FAILED!", protection.getExpirationDate(protection.getMachineIdentifier(), licenseData));

            Protection.LicenseInformation information = protection.getLicenseInformation(licenseData, "");
            Assert.False(information.valid);
            // Invalid data gives N/A as the expiration date, not a FAILED message.
            Assert.Equal("N/A", information.expirationDate);
        }
    }
}
