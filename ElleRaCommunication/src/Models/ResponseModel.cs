/*
 * Status code and raw body text of one backend response.
 */
using System.Net;

namespace ElleRa.API.Models
{
    public class ResponseModel
    {
        public HttpStatusCode Status { get; set; }

        public string Data { get; set; }
    }
}
