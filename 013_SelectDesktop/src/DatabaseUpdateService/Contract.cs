// The service contract and the message classes that the generated client of this service calls,
// in the shape of the rest of the service reference.
namespace SelectDesktop.DatabaseUpdateService {
    /// <summary>
    /// ConfigurationName ties this contract to the client endpoint entry of the same name in
    /// configuration. The namespace must match the service's.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="DatabaseUpdateService.DatabaseUpdateServiceSoap")]
    public interface DatabaseUpdateServiceSoap {
        /// <summary>
        /// Each Action is the SOAP action the service dispatches on. ReplyAction "*" accepts a
        /// reply with any action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetAvailableDownloadId", ReplyAction="*")]
        GetAvailableDownloadIdResponse GetAvailableDownloadId(GetAvailableDownloadIdRequest request);
        /// <summary>
        /// This operation takes and returns plain values rather than message classes. Its Guid
        /// parameter therefore goes out under the name downloadId.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadSize", ReplyAction="*")]
        long GetDownloadSize(System.Guid downloadId);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadInfo", ReplyAction="*")]
        GetDownloadInfoResponse GetDownloadInfo(GetDownloadInfoRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadHash", ReplyAction="*")]
        GetDownloadHashResponse GetDownloadHash(GetDownloadHashRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadBytes", ReplyAction="*")]
        GetDownloadBytesResponse GetDownloadBytes(GetDownloadBytesRequest request);
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAvailableDownloadIdRequest {
        /// <summary>
        /// Because the message is not wrapped, the body is just this member. Its element name and
        /// namespace must be exactly what the service reads.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAvailableDownloadId", Namespace="http://tempuri.org/", Order=0)]
        public GetAvailableDownloadIdRequestBody Body;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadInfoRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadInfo", Namespace="http://tempuri.org/", Order=0)]
        public GetDownloadInfoRequestBody Body;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadInfoResponse {
        /// <summary>
        /// The response body is read from an element with this name and namespace. Any other
        /// element leaves Body null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadInfoResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetDownloadInfoResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadInfoResponseBody {
        /// <summary>
        /// Because EmitDefaultValue is false, a null result is left out when writing. When reading,
        /// a missing element leaves the field null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetDownloadInfoResult;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadHashRequestBody {
        /// <summary>
        /// A Guid has no null and uses the default EmitDefaultValue, so it is always written, even
        /// as an all-zero value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid downloadId;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadHashResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetDownloadHashResult;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadBytesResponseBody {
        /// <summary>
        /// The whole download arrives as one array. If the element is absent, the field stays null
        /// rather than becoming an empty array.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetDownloadBytesResult;
    }
}
