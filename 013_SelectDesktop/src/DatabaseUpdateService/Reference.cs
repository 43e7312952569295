namespace SelectDesktop.DatabaseUpdateService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetAvailableDownloadIdRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string buildType;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int dataVersion;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int dataRevision;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int major;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int minor;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int build;
        
        public GetAvailableDownloadIdRequestBody() {
        }
        
        public GetAvailableDownloadIdRequestBody(string buildType, int dataVersion, int dataRevision, int major, int minor, int build) {
            this.buildType = buildType;
            this.dataVersion = dataVersion;
            this.dataRevision = dataRevision;
            this.major = major;
            this.minor = minor;
            this.build = build;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAvailableDownloadIdResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAvailableDownloadIdResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdResponseBody Body;
        
        public GetAvailableDownloadIdResponse() {
        }
        
        public GetAvailableDownloadIdResponse(SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetAvailableDownloadIdResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid GetAvailableDownloadIdResult;
        
        public GetAvailableDownloadIdResponseBody() {
        }
        
        public GetAvailableDownloadIdResponseBody(System.Guid GetAvailableDownloadIdResult) {
            this.GetAvailableDownloadIdResult = GetAvailableDownloadIdResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadInfoRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid downloadId;
        
        public GetDownloadInfoRequestBody() {
        }
        
        public GetDownloadInfoRequestBody(System.Guid downloadId) {
            this.downloadId = downloadId;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadHashRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadHash", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetDownloadHashRequestBody Body;
        
        public GetDownloadHashRequest() {
        }
        
        public GetDownloadHashRequest(SelectDesktop.DatabaseUpdateService.GetDownloadHashRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadHashResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadHashResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetDownloadHashResponseBody Body;
        
        public GetDownloadHashResponse() {
        }
        
        public GetDownloadHashResponse(SelectDesktop.DatabaseUpdateService.GetDownloadHashResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadBytesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadBytes", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetDownloadBytesRequestBody Body;
        
        public GetDownloadBytesRequest() {
        }
        
        public GetDownloadBytesRequest(SelectDesktop.DatabaseUpdateService.GetDownloadBytesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadBytesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid downloadId;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long startIndex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int length;
        
        public GetDownloadBytesRequestBody() {
        }
        
        public GetDownloadBytesRequestBody(System.Guid downloadId, long startIndex, int length) {
            this.downloadId = downloadId;
            this.startIndex = startIndex;
            this.length = length;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadBytesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadBytesResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetDownloadBytesResponseBody Body;
        
        public GetDownloadBytesResponse() {
        }
        
        public GetDownloadBytesResponse(SelectDesktop.DatabaseUpdateService.GetDownloadBytesResponseBody Body) {
            this.Body = Body;
        }
    }
}
