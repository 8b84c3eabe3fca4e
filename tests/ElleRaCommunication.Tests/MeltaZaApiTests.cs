/*
 * Tests MeltaZaApi over real HTTP against an in-memory Backend that each test starts on a loopback
 * port. The constructor picks a free port, seeds the backend with the two DataConstants accounts
 * and one test account, starts it and points the API at it. Dispose stops it, so each test begins
 * with the same three users and no issued tokens. A test that needs authorization first logs in,
 * takes the token from the login response body with TokenOf, and passes it to Get, Post or Delete.
 */
using ElleRa.API.Common;
using ElleRa.API.MeltaZaActions;
using ElleRa.API.Models;
using ElleRaBackend;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace ElleRaCommunication.Tests
{
    /// <summary>
    /// MeltaZaApi against the backend stand-in on a free loopback port, seeded with DataConstants' accounts
    /// </summary>
    public class MeltaZaApiTests : IDisposable
    {
        private const string EMAIL = "user@test.example";
        private const string PASSWORD = "secret";

        private readonly Backend backend;
        private readonly MeltaZaApi api;

        public MeltaZaApiTests()
        {
            // Binding to port 0 lets the OS pick an unused port. The probe is stopped at once so
            // that Backend can bind the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // Keys are logins and values are passwords. Seeding the DataConstants accounts is what
            // lets Geust and LoginAsVision succeed below.
            backend = new Backend(port, new Dictionary<string, string>
            {
                [DataConstants.GUEST_LOGIN] = DataConstants.GUEST_PASS,
                [DataConstants.VISION_LOGIN] = DataConstants.VISION_PASS,
                [EMAIL] = PASSWORD
            });
            backend.Start();
            // The API is built fresh for each test, so nothing it holds carries over between
            // tests.
            api = new MeltaZaApi($"http://127.0.0.1:{port}");
        }

        public void Dispose()
        {
            backend.Stop();
        }

        /// <summary>
        /// Parses the body of a login response as JSON and returns its token field. It is used only
        /// after logins that are expected to succeed.
        /// </summary>
        private static string TokenOf(ApiItem login)
        {
            return (string)JObject.Parse(login.Response.Data)["token"];
        }

        [Fact]
        public void Login_BothOverloads_KnownPairGetsToken()
        {
            // Both overloads must reach the same endpoint and be accepted with the same pair.
            var byModel = api.Login(new LoginModel { Email = EMAIL, Password = PASSWORD });
            var byStrings = api.Login(EMAIL, PASSWORD);

            Assert.Equal(HttpStatusCode.OK, byModel.Response.Status);
            Assert.Equal(HttpStatusCode.OK, byStrings.Response.Status);
        }

        [Fact]
        public void Login_WrongPassword_Unauthorized()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, api.Login(EMAIL, "wrong").Response.Status);
        }

        [Fact]
        public void GeustAndLoginAsVision_LogInWithDataConstantsAccounts()
        {
            // These calls succeed only because the constructor seeded these accounts.
            Assert.Equal(HttpStatusCode.OK, api.Geust().Response.Status);
            Assert.Equal(HttpStatusCode.OK, api.LoginAsVision().Response.Status);
        }

        [Fact]
        public void Get_WithToken_NamesUser_WithoutToken_Refused()
        {
            var token = TokenOf(api.Login(EMAIL, PASSWORD));

            // The same path is called with and without a token. With one, the backend names the
            // token's owner in the user field. Without one, it answers 401.
            var authorized = api.Get(URLConstants.TEST_GET, token);
            var anonymous = api.Get(URLConstants.TEST_GET);

            Assert.Equal(HttpStatusCode.OK, authorized.Response.Status);
            Assert.Equal(EMAIL, (string)JObject.Parse(authorized.Response.Data)["user"]);
            Assert.Equal(HttpStatusCode.Unauthorized, anonymous.Response.Status);
        }

        [Fact]
        public void Post_WithToken_RegistersUserWhoCanLogIn()
        {
            var token = TokenOf(api.Login(EMAIL, PASSWORD));
            var newUser = new LoginModel { Email = "new@test.example", Password = "pass" };

            // The registration payload is a LoginModel. The next assertion proves the registration
            // worked by logging in with the new pair.
            var reg = api.Post(URLConstants.AUTH_REG, newUser, token);

            Assert.Equal(HttpStatusCode.OK, reg.Response.Status);
            Assert.Equal(HttpStatusCode.OK, api.Login(newUser).Response.Status);
        }

        [Fact]
        public void Delete_WithToken_RemovesUser()
        {
            var token = TokenOf(api.Login(EMAIL, PASSWORD));

            // The email to remove goes in the query string. Deleting the guest account makes the
            // later Geust login fail with 401, which shows the user was removed from the backend.
            var delete = api.Delete(URLConstants.ADMINISTRATION_USERS_DELETE + "?email=" + DataConstants.GUEST_LOGIN, token);

            Assert.Equal(HttpStatusCode.OK, delete.Response.Status);
            Assert.Equal(HttpStatusCode.Unauthorized, api.Geust().Response.Status);
        }

        [Fact]
        public void ApiItem_Descriptions()
        {
            var login = api.Login(EMAIL, PASSWORD);
            var get = api.Get(URLConstants.TEST_GET, TokenOf(login));

            // ToShortString gives the method and path, and ToShortStringWithStatus adds the
            // status. ToString also adds the serialized payload after a space and newline, then
            // the response status. For the GET, which has no payload, the status follows directly.
            Assert.Equal("Method POST /auth/login", login.ToShortString());
            Assert.Equal("Method POST /auth/login status: OK", login.ToShortStringWithStatus());
            Assert.Equal("Method POST /auth/login \npayload: {\"Email\":\"user@test.example\",\"Password\":\"secret\"}\nresponse: OK", login.ToString());
            Assert.Equal("Method GET /Test/Get response: OK", get.ToString());
        }
    }
}
