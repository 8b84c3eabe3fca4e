/*
 * Logs in with the server URL, email and password from the command line, prints the result, and on
 * HTTP 200 reads the token field from the JSON response and prints a test GET made with it.
 */
using ElleRa.API.Common;
using ElleRa.API.MeltaZaActions;
using Newtonsoft.Json.Linq;
using System;
using System.Net;

namespace ElleRaConsole
{
    public static class Program
    {
        /// <summary>
        /// dotnet run --project examples/ElleRaConsole -- server-url email password
        /// </summary>
        public static void Main(string[] args)
        {
            var api = new MeltaZaApi(args[0]);

            var login = api.Login(args[1], args[2]);
            Console.WriteLine(login);

            if (login.Response.Status == HttpStatusCode.OK)
            {
                var token = (string)JObject.Parse(login.Response.Data)["token"];
                Console.WriteLine(api.Get(URLConstants.TEST_GET, token));
            }
        }
    }
}
