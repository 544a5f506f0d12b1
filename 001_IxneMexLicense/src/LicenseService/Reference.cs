/*
 * Each of the three operations copies its arguments, in declared order, into an object array.
 * SoapHttpClientProtocol.Invoke then sends them as a wrapped document/literal call named by the
 * method's SoapDocumentMethod attribute, and the first returned value is cast back to string.
 * checkoutLicense sends product key, machine name, machine identifier and license type.
 * checkinLicense and renewLicense both send the license holder code and machine identifier. The
 * class holds no fields of its own, so the target comes only from the inherited Url property.
 */
namespace IxneMex.License.LicenseService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    
    
    /// <remarks>
    /// Client of the license web service. Callers set Url to
    /// http://[serverAddress]/axis/services/LicenseService; each method returns the service's
    /// string, which is the license data or a message starting with "FAILED".
    /// </remarks>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LicenseServiceSoapBinding", Namespace="http://tempuri.org/")]
    public class LicenseAuthorityService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/checkoutLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string checkoutLicense(string productKey, string machineName, string machineIdentifier, string licenseType) {
            // The array must follow the parameter list's order, because Invoke pairs the values
            // with the method's parameters by position when it writes the request elements.
            object[] results = this.Invoke("checkoutLicense", new object[] {
                        productKey,
                        machineName,
                        machineIdentifier,
                        licenseType});
            // The method's single return value arrives as the first element; a SOAP fault from the
            // service surfaces as a thrown SoapException, not as a returned string.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/checkinLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string checkinLicense(string licenseHolderCode, string machineIdentifier) {
            // Same shape as checkoutLicense, with two parameters in place of four.
            object[] results = this.Invoke("checkinLicense", new object[] {
                        licenseHolderCode,
                        machineIdentifier});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/renewLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string renewLicense(string licenseHolderCode, string machineIdentifier) {
            // Sends the same two fields as checkinLicense; only the operation name differs.
            object[] results = this.Invoke("renewLicense", new object[] {
                        licenseHolderCode,
                        machineIdentifier});
            return ((string)(results[0]));
        }
    }
}
