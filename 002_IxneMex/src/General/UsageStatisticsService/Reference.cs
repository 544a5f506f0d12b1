namespace IxneMex.General.UsageStatisticsService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using IxneMex.General.Properties;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30128.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UsageStatisticsSoap", Namespace="http://tempuri.org/")]
    public class UsageStatistics : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SubmitUsageStatisticsOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

        private SubmitUsageStatisticsCompletedEventHandler _SubmitUsageStatisticsCompletedDelegate;
        
        /// <remarks/>
        public UsageStatistics() {
            this.Url = global::IxneMex.General.Properties.Settings.Default.IxneMex_General_UsageStatisticsService_UsageStatistics;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event SubmitUsageStatisticsCompletedEventHandler SubmitUsageStatisticsCompleted {
            add {
                SubmitUsageStatisticsCompletedEventHandler _currentHandler = _SubmitUsageStatisticsCompletedDelegate;
                SubmitUsageStatisticsCompletedEventHandler _prevHandler;
                do
                {
                    _prevHandler = _currentHandler;
                    SubmitUsageStatisticsCompletedEventHandler _newHandler = (SubmitUsageStatisticsCompletedEventHandler)System.Delegate.Combine(_prevHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange(ref _SubmitUsageStatisticsCompletedDelegate, _newHandler, _prevHandler);
                } while (!ReferenceEquals(_currentHandler, _prevHandler));
            }
            remove {
                SubmitUsageStatisticsCompletedEventHandler _currentHandler = _SubmitUsageStatisticsCompletedDelegate;
                SubmitUsageStatisticsCompletedEventHandler _prevHandler;
                do
                {
                    _prevHandler = _currentHandler;
                    SubmitUsageStatisticsCompletedEventHandler _newHandler = (SubmitUsageStatisticsCompletedEventHandler)System.Delegate.Remove(_prevHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange(ref _SubmitUsageStatisticsCompletedDelegate, _newHandler, _prevHandler);
                } while (!ReferenceEquals(_currentHandler, _prevHandler));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SubmitUsageStatistics", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SubmitUsageStatistics(string applicationName, string applicationVersion, string productKey, string machineName, string userName, string notes) {
            this.Invoke("SubmitUsageStatistics", new object[] {
                        applicationName,
                        applicationVersion,
                        productKey,
                        machineName,
                        userName,
                        notes});
        }
        
        /// <remarks/>
        public void SubmitUsageStatisticsAsync(string applicationName, string applicationVersion, string productKey, string machineName, string userName, string notes) {
            this.SubmitUsageStatisticsAsync(applicationName, applicationVersion, productKey, machineName, userName, notes, null);
        }
        
        /// <remarks/>
        public void SubmitUsageStatisticsAsync(string applicationName, string applicationVersion, string productKey, string machineName, string userName, string notes, object userState) {
            if ((this.SubmitUsageStatisticsOperationCompleted == null)) {
                this.SubmitUsageStatisticsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubmitUsageStatisticsOperationCompleted);
            }
            this.InvokeAsync("SubmitUsageStatistics", new object[] {
                        applicationName,
                        applicationVersion,
                        productKey,
                        machineName,
                        userName,
                        notes}, this.SubmitUsageStatisticsOperationCompleted, userState);
        }
        
        private void OnSubmitUsageStatisticsOperationCompleted(object arg) {
            if ((this._SubmitUsageStatisticsCompletedDelegate != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this._SubmitUsageStatisticsCompletedDelegate(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30128.1")]
    public delegate void SubmitUsageStatisticsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
