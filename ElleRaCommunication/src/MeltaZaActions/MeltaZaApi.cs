/*
 * Binds the static ApiMethods calls to one base URL given at construction. It adds login helpers
 * that post a LoginModel as JSON to the auth login path without a token. Geust and LoginAsVision
 * post the fixed credentials from DataConstants.
 */
using ElleRa.API.Common;
using ElleRa.API.Models;

namespace ElleRa.API.MeltaZaActions
{
    public class MeltaZaApi
    {
        /// <summary>
        /// Set only by the constructor; every call puts it in front of its action path.
        /// </summary>
        private string serverURL;

        public ApiItem Login(LoginModel login)
        {
            return ApiMethods.Post(serverURL, URLConstants.AUTH_LOGIN, login);
        }

        /// <summary>
        /// Convenience overload; the two strings become Email and Password in the posted JSON.
        /// </summary>
        public ApiItem Login(string login, string password)
        {
            return this.Login(new LoginModel()
            {
                Email = login,
                Password = password
            });
        }

        public ApiItem Geust()
        {
            var item = new LoginModel()
            {
                Email = DataConstants.GUEST_LOGIN,
                Password = DataConstants.GUEST_PASS
            };

            return Login(item);
        }

        public ApiItem LoginAsVision()
        {
            var item = new LoginModel()
            {
                Email = DataConstants.VISION_LOGIN,
                Password = DataConstants.VISION_PASS
            };

            return Login(item);
        }

        /// <summary>
        /// Base URL of the backend server
        /// </summary>
        /// <param name="serverURL"></param>
        public MeltaZaApi(string serverURL)
        {
            this.serverURL = serverURL;
        }

        /// <summary>
        /// Thin pass-throughs; a given token goes out as a bearer Authorization header.
        /// </summary>
        public ApiItem Get(string actionApi, string token = null)
        {
            return ApiMethods.Get(serverURL, actionApi, token);
        }

        public ApiItem Post(string actionApi, object body, string token = null)
        {
            return ApiMethods.Post(serverURL, actionApi, body, token);
        }

        public ApiItem Delete(string actionApi, string token = null)
        {
            return ApiMethods.Delete(serverURL, actionApi, token);
        }
    }
}
