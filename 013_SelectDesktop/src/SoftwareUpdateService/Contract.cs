// The service contract and the message classes that the generated client of this service calls,
// in the shape of the rest of the service reference.
namespace SelectDesktop.SoftwareUpdateService {
    /// <summary>
    /// Declares the SOAP operations the client calls. ConfigurationName is the contract name that
    /// an endpoint in the application's configuration must give to bind to this interface. Each
    /// Action is the namespace followed by the operation name, and ReplyAction "*" accepts a reply
    /// with any action.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="SoftwareUpdateService.SoftwareUpdateServiceSoap")]
    public interface SoftwareUpdateServiceSoap {
        /// <summary>
        /// Takes a build type and a three-part version (major, minor, build) and returns a Guid,
        /// the same type as the downloadId taken by GetDownloadSize, GetDownloadInfo,
        /// GetDownloadHash and GetDownloadBytes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetAvailableDownloadId", ReplyAction="*")]
        GetAvailableDownloadIdResponse GetAvailableDownloadId(GetAvailableDownloadIdRequest request);
        /// <summary>
        /// Unlike the other operations, this one takes and returns plain values with no message
        /// class. WCF therefore wraps the Guid in a request element named after the operation and
        /// returns the long inside a response element.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadSize", ReplyAction="*")]
        long GetDownloadSize(System.Guid downloadId);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadInfo", ReplyAction="*")]
        GetDownloadInfoResponse GetDownloadInfo(GetDownloadInfoRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadHash", ReplyAction="*")]
        GetDownloadHashResponse GetDownloadHash(GetDownloadHashRequest request);
        /// <summary>
        /// The request gives a start offset as a long, so offsets beyond int.MaxValue can be asked
        /// for, and a length as an int.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadBytes", ReplyAction="*")]
        GetDownloadBytesResponse GetDownloadBytes(GetDownloadBytesRequest request);
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAvailableDownloadIdRequest {
        /// <summary>
        /// With IsWrapped false, the body member is written straight into the SOAP body, so its
        /// Name (here the operation name) becomes the body's element. Every request and response
        /// class below has this shape, with the response element named after the operation plus
        /// Response.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAvailableDownloadId", Namespace="http://tempuri.org/", Order=0)]
        public GetAvailableDownloadIdRequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetAvailableDownloadIdRequestBody {
        /// <summary>
        /// EmitDefaultValue false leaves a null buildType out of the message instead of sending it
        /// as a nil element. The Order values fix the element order as buildType, major, minor,
        /// build, which the receiving serializer expects.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string buildType;
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int major;
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int minor;
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int build;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAvailableDownloadIdResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAvailableDownloadIdResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetAvailableDownloadIdResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetAvailableDownloadIdResponseBody {
        /// <summary>
        /// A Guid is a value type and this member keeps the default EmitDefaultValue, so the result
        /// is always written, an empty Guid included.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid GetAvailableDownloadIdResult;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadInfoRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadInfo", Namespace="http://tempuri.org/", Order=0)]
        public GetDownloadInfoRequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadInfoRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid downloadId;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadInfoResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadInfoResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetDownloadInfoResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadInfoResponseBody {
        /// <summary>
        /// A null result is left out of the reply, and a missing element reads back as null on the
        /// client side.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetDownloadInfoResult;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadHashRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadHash", Namespace="http://tempuri.org/", Order=0)]
        public GetDownloadHashRequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadHashRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid downloadId;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadHashResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadHashResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetDownloadHashResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadHashResponseBody {
        /// <summary>
        /// As with GetDownloadInfoResult, a null hash is left out and reads back as null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetDownloadHashResult;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadBytesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadBytes", Namespace="http://tempuri.org/", Order=0)]
        public GetDownloadBytesRequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadBytesRequestBody {
        /// <summary>
        /// Orders 0 to 2 fix the element sequence as downloadId, startIndex, length.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid downloadId;
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long startIndex;
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int length;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadBytesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadBytesResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetDownloadBytesResponseBody Body;
    }
}
