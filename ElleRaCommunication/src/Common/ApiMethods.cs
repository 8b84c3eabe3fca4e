/*
 * Sends HTTP requests to a backend and packages each exchange as an ApiItem, which records the
 * method, the action path, the JSON payload sent, and the status and body received. Get, Post and
 * Delete all lead into Common. Common builds the request, attaches an optional bearer token and
 * JSON body, and blocks until the response body has been read. Every call shares one static
 * HttpClient.
 */
using ElleRa.API.Models;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace ElleRa.API.Common
{
    /// <summary>
    /// Record of one finished request. The string methods read Response, which Common always fills.
    /// </summary>
    public class ApiItem
    {
        /// <summary>
        /// GET, POST, DELETE, PUT
        /// </summary>
        public string MethodType { get; set; }

        /// <summary>
        /// /Device/Get
        /// </summary>
        public string MethodName { get; set; }

        /// <summary>
        /// JSON body of request
        /// </summary>
        public string Payload { get; set; }

        /// <summary>
        /// Object related to Http Response of backend API
        /// </summary>
        public ResponseModel Response { get; set; }

        /// <summary>
        /// Shortens string of item -> "Method POST /Device/List"
        /// </summary>
        /// <returns></returns>
        public string ToShortString()
        {
            return "Method " + MethodType + " " + MethodName;
        }

        /// <summary>
        /// ToShortString() + OK
        /// </summary>
        /// <returns></returns>
        public string ToShortStringWithStatus()
        {
            return $"{ToShortString()} status: {Response.Status}";
        }

        /// <summary>
        /// ToShortString() + payload + OK
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // With a payload this gives "Method POST /auth/login \npayload: {...}\nresponse: OK".
            // Without one it gives "Method GET /Test/Get response: OK".
            string ret = this.ToShortString() + ' ';

            if (!string.IsNullOrWhiteSpace(Payload))
            {
                ret = ret + "\npayload: " + Payload + "\n";
            }

            ret = ret + $"response: {Response.Status}";

            return ret;
        }
    }

    /// <summary>
    /// Calls C# API for use in Xamarin, .Net,
    /// </summary>
    public static class ApiMethods
    {
        /// <summary>
        /// One client is shared by every call for the life of the process, so per-request settings
        /// go on the message, not on the client.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public static ApiItem Get(string serverURL, string actionApi, string token = null)
        {
            return Common(HttpMethod.Get, serverURL, actionApi, null, token);
        }

        public static ApiItem Post(string serverURL, string actionApi, object body, string token = null)
        {
            return Common(HttpMethod.Post, serverURL, actionApi, body, token);
        }

        public static ApiItem Delete(string serverURL, string actionApi, string token = null)
        {
            return Common(HttpMethod.Delete, serverURL, actionApi, null, token);
        }

        public static ApiItem Common(HttpMethod httpMethod, string serverURL, string actionApi, object body, string token)
        {
            var httpRequestMessage = new HttpRequestMessage();
            httpRequestMessage.Method = httpMethod;
            httpRequestMessage.RequestUri = new System.Uri(serverURL + actionApi);

            if (token != null)
            {
                httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("bearer", token);
            }

            // The body is serialized once, so the same text is both sent and kept in the returned
            // item. A null body means no content and a null Payload.
            string payload = body != null ? JsonConvert.SerializeObject(body) : null;
            if (body != null)
            {
                httpRequestMessage.Content = new StringContent(payload, Encoding.UTF8, "application/json");
            }

            // Blocks the caller until the response arrives. A non-success status does not throw;
            // it is only recorded in Status, and the body is still read.
            var result = client.SendAsync(httpRequestMessage).Result;

            return new ApiItem
            {
                MethodType = httpMethod.Method,
                MethodName = actionApi,
                Payload = payload,
                Response = new ResponseModel
                {
                    Status = result.StatusCode,
                    Data = result.Content.ReadAsStringAsync().Result
                }
            };
        }
    }
}
