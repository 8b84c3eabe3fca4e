// Stand-in for the ElleRa REST backend: HttpListener on 127.0.0.1, users and tokens in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace ElleRaBackend
{
    public class Backend
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> users;
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private Task loop;

        /// <param name="users">email -> password</param>
        public Backend(int port, IDictionary<string, string> users)
        {
            this.users = new Dictionary<string, string>(users);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            listener.Start();
            loop = Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Close();
            loop.Wait();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
                {
                    return; // listener closed by Stop()
                }

                var (status, body) = Handle(context.Request);
                context.Response.StatusCode = (int)status;
                if (body != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(body));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }

        private (HttpStatusCode, object) Handle(HttpListenerRequest request)
        {
            var route = request.HttpMethod + " " + request.Url.AbsolutePath;

            if (route == "POST /auth/login")
            {
                var login = ReadLogin(request);
                if (!users.TryGetValue(login.Email, out var password) || password != login.Password)
                {
                    return (HttpStatusCode.Unauthorized, null);
                }
                var token = Guid.NewGuid().ToString("N");
                tokens[token] = login.Email;
                return (HttpStatusCode.OK, new { token });
            }

            if (route == "POST /auth/reg")
            {
                var login = ReadLogin(request);
                if (!users.TryAdd(login.Email, login.Password))
                {
                    return (HttpStatusCode.Conflict, null);
                }
                return (HttpStatusCode.OK, null);
            }

            if (route != "GET /Test/Get" && route != "DELETE /UsersAdmin/Delete")
            {
                return (HttpStatusCode.NotFound, null);
            }

            // both remaining actions need "Authorization: bearer <token>"
            var header = request.Headers["Authorization"]?.Split(' ');
            if (header == null || header.Length != 2 || !header[0].Equals("bearer", StringComparison.OrdinalIgnoreCase)
                || !tokens.TryGetValue(header[1], out var user))
            {
                return (HttpStatusCode.Unauthorized, null);
            }

            if (route == "GET /Test/Get")
            {
                return (HttpStatusCode.OK, new { user });
            }

            var email = request.QueryString["email"];
            if (email == null || !users.Remove(email))
            {
                return (HttpStatusCode.NotFound, null);
            }
            foreach (var issued in tokens.Where(pair => pair.Value == email).ToList())
            {
                tokens.Remove(issued.Key);
            }
            return (HttpStatusCode.OK, null);
        }

        private static LoginBody ReadLogin(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return JsonSerializer.Deserialize<LoginBody>(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// The body of MeltaZaApi.Login (LoginModel serialized by the client)
        /// </summary>
        private class LoginBody
        {
            public string Email { get; set; }
            public string Password { get; set; }
        }
    }
}
