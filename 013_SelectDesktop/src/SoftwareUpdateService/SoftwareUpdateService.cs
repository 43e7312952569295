namespace SelectDesktop.SoftwareUpdateService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadBytesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetDownloadBytesResult;
        
        public GetDownloadBytesResponseBody() {
        }
        
        public GetDownloadBytesResponseBody(byte[] GetDownloadBytesResult) {
            this.GetDownloadBytesResult = GetDownloadBytesResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SoftwareUpdateServiceSoapClient : System.ServiceModel.ClientBase<SoftwareUpdateServiceSoap>, SoftwareUpdateServiceSoap {
        
        public SoftwareUpdateServiceSoapClient() {
        }
        
        public SoftwareUpdateServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SoftwareUpdateServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SoftwareUpdateServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SoftwareUpdateServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAvailableDownloadIdResponse SoftwareUpdateServiceSoap.GetAvailableDownloadId(GetAvailableDownloadIdRequest request) {
            return base.Channel.GetAvailableDownloadId(request);
        }
        
        public System.Guid GetAvailableDownloadId(string buildType, int major, int minor, int build) {
            GetAvailableDownloadIdRequest inValue = new GetAvailableDownloadIdRequest();
            inValue.Body = new GetAvailableDownloadIdRequestBody();
            inValue.Body.buildType = buildType;
            inValue.Body.major = major;
            inValue.Body.minor = minor;
            inValue.Body.build = build;
            GetAvailableDownloadIdResponse retVal = ((SoftwareUpdateServiceSoap)(this)).GetAvailableDownloadId(inValue);
            return retVal.Body.GetAvailableDownloadIdResult;
        }
        
        public long GetDownloadSize(System.Guid downloadId) {
            return base.Channel.GetDownloadSize(downloadId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDownloadInfoResponse SoftwareUpdateServiceSoap.GetDownloadInfo(GetDownloadInfoRequest request) {
            return base.Channel.GetDownloadInfo(request);
        }
        
        public string GetDownloadInfo(System.Guid downloadId) {
            GetDownloadInfoRequest inValue = new GetDownloadInfoRequest();
            inValue.Body = new GetDownloadInfoRequestBody();
            inValue.Body.downloadId = downloadId;
            GetDownloadInfoResponse retVal = ((SoftwareUpdateServiceSoap)(this)).GetDownloadInfo(inValue);
            return retVal.Body.GetDownloadInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDownloadHashResponse SoftwareUpdateServiceSoap.GetDownloadHash(GetDownloadHashRequest request) {
            return base.Channel.GetDownloadHash(request);
        }
        
        public string GetDownloadHash(System.Guid downloadId) {
            GetDownloadHashRequest inValue = new GetDownloadHashRequest();
            inValue.Body = new GetDownloadHashRequestBody();
            inValue.Body.downloadId = downloadId;
            GetDownloadHashResponse retVal = ((SoftwareUpdateServiceSoap)(this)).GetDownloadHash(inValue);
            return retVal.Body.GetDownloadHashResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDownloadBytesResponse SoftwareUpdateServiceSoap.GetDownloadBytes(GetDownloadBytesRequest request) {
            return base.Channel.GetDownloadBytes(request);
        }
        
        public byte[] GetDownloadBytes(System.Guid downloadId, long startIndex, int length) {
            GetDownloadBytesRequest inValue = new GetDownloadBytesRequest();
            inValue.Body = new GetDownloadBytesRequestBody();
            inValue.Body.downloadId = downloadId;
            inValue.Body.startIndex = startIndex;
            inValue.Body.length = length;
            GetDownloadBytesResponse retVal = ((SoftwareUpdateServiceSoap)(this)).GetDownloadBytes(inValue);
            return retVal.Body.GetDownloadBytesResult;
        }
    }
}
