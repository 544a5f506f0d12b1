namespace IxneMex.General.ErrorReportService {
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
    [System.Web.Services.WebServiceBindingAttribute(Name="ErrorReportingSoap", Namespace="http://tempuri.org/")]
    public class ErrorReporting : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SubmitErrorReportOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

        private SubmitErrorReportCompletedEventHandler _SubmitErrorReportCompletedDelegate;
        
        /// <remarks/>
        public ErrorReporting() {
            this.Url = global::IxneMex.General.Properties.Settings.Default.IxneMex_General_ErrorReportService_ErrorReporting;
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
        public event SubmitErrorReportCompletedEventHandler SubmitErrorReportCompleted {
            add {
                SubmitErrorReportCompletedEventHandler _currentHandler = _SubmitErrorReportCompletedDelegate;
                SubmitErrorReportCompletedEventHandler _prevHandler;
                do
                {
                    _prevHandler = _currentHandler;
                    SubmitErrorReportCompletedEventHandler _newHandler = (SubmitErrorReportCompletedEventHandler)System.Delegate.Combine(_prevHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange(ref _SubmitErrorReportCompletedDelegate, _newHandler, _prevHandler);
                } while (!ReferenceEquals(_currentHandler, _prevHandler));
            }
            remove {
                SubmitErrorReportCompletedEventHandler _currentHandler = _SubmitErrorReportCompletedDelegate;
                SubmitErrorReportCompletedEventHandler _prevHandler;
                do
                {
                    _prevHandler = _currentHandler;
                    SubmitErrorReportCompletedEventHandler _newHandler = (SubmitErrorReportCompletedEventHandler)System.Delegate.Remove(_prevHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange(ref _SubmitErrorReportCompletedDelegate, _newHandler, _prevHandler);
                } while (!ReferenceEquals(_currentHandler, _prevHandler));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SubmitErrorReport", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SubmitErrorReport(string applicationName, string applicationVersion, string machineName, string userName, string exceptionMessage, string exceptionStackTrace, string innerExceptionDetails, string howDidItHappenNotes, string internalNotes) {
            this.Invoke("SubmitErrorReport", new object[] {
                        applicationName,
                        applicationVersion,
                        machineName,
                        userName,
                        exceptionMessage,
                        exceptionStackTrace,
                        innerExceptionDetails,
                        howDidItHappenNotes,
                        internalNotes});
        }
        
        /// <remarks/>
        public void SubmitErrorReportAsync(string applicationName, string applicationVersion, string machineName, string userName, string exceptionMessage, string exceptionStackTrace, string innerExceptionDetails, string howDidItHappenNotes, string internalNotes) {
            this.SubmitErrorReportAsync(applicationName, applicationVersion, machineName, userName, exceptionMessage, exceptionStackTrace, innerExceptionDetails, howDidItHappenNotes, internalNotes, null);
        }
        
        /// <remarks/>
        public void SubmitErrorReportAsync(string applicationName, string applicationVersion, string machineName, string userName, string exceptionMessage, string exceptionStackTrace, string innerExceptionDetails, string howDidItHappenNotes, string internalNotes, object userState) {
            if ((this.SubmitErrorReportOperationCompleted == null)) {
                this.SubmitErrorReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubmitErrorReportOperationCompleted);
            }
            this.InvokeAsync("SubmitErrorReport", new object[] {
                        applicationName,
                        applicationVersion,
                        machineName,
                        userName,
                        exceptionMessage,
                        exceptionStackTrace,
                        innerExceptionDetails,
                        howDidItHappenNotes,
                        internalNotes}, this.SubmitErrorReportOperationCompleted, userState);
        }
        
        private void OnSubmitErrorReportOperationCompleted(object arg) {
            if ((this._SubmitErrorReportCompletedDelegate != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this._SubmitErrorReportCompletedDelegate(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
    public delegate void SubmitErrorReportCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
