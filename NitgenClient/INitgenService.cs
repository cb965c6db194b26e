/*
 * Declares the HTTP routes of the client's WCF web host: an OPTIONS route for every path, a GET
 * info route, and POST routes for capture, verify, match and getpiddata that each take a bare JSON
 * NitgenRequest and answer a JSON NitgenResponse. All routes but OPTIONS use the Begin/End
 * asynchronous pattern, so WCF calls Begin with a callback and later hands the IAsyncResult it
 * returned to the matching End to get the response.
 */
namespace NitgenClient
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    [ServiceContract]
    public interface INitgenService
    {
        /// <summary>
        /// UriTemplate "*" matches any path, so a browser's CORS preflight for any route lands
        /// here; the tests expect Allow-Origin only for an allowed origin.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "OPTIONS", UriTemplate = "*")]
        void GetOptions();

        [OperationContract(AsyncPattern = true)]
        [WebGet(UriTemplate = "info", ResponseFormat = WebMessageFormat.Json)]
        IAsyncResult BeginInfo(AsyncCallback callback, object asyncState);

        /// <summary>
        /// End methods carry no OperationContract: with AsyncPattern, WCF pairs each End with its
        /// Begin by name.
        /// </summary>
        NitgenResponse EndInfo(IAsyncResult asyncResult);

        /// <summary>
        /// Bare body style means the JSON body is the NitgenRequest itself, not an object wrapping
        /// it under the parameter's name.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [WebInvoke(Method = "POST", UriTemplate = "capture", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        IAsyncResult BeginCapture(NitgenRequest req, AsyncCallback callback, object asyncState);

        NitgenResponse EndCapture(IAsyncResult asyncResult);

        [OperationContract(AsyncPattern = true)]
        [WebInvoke(Method = "POST", UriTemplate = "verify", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        IAsyncResult BeginVerify(NitgenRequest req, AsyncCallback callback, object asyncState);

        NitgenResponse EndVerify(IAsyncResult asyncResult);

        [OperationContract(AsyncPattern = true)]
        [WebInvoke(Method = "POST", UriTemplate = "match", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        IAsyncResult BeginMatch(NitgenRequest req, AsyncCallback callback, object asyncState);

        NitgenResponse EndMatch(IAsyncResult asyncResult);

        [OperationContract(AsyncPattern = true)]
        [WebInvoke(Method = "POST", UriTemplate = "getpiddata", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        IAsyncResult BeginGetPidData(NitgenRequest req, AsyncCallback callback, object asyncState);

        NitgenResponse EndGetPidData(IAsyncResult asyncResult);
    }
}
