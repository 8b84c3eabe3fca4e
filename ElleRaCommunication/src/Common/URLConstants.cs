/*
 * Holds the base addresses of three backend servers and the action paths appended to them.
 * ApiMethods.Common joins a base and a path by plain string concatenation. That is why every path
 * here starts with a slash and no base ends with one.
 */
namespace ElleRa.API.Common
{
    public static class URLConstants
    {
        // ##### SERVER BACKEND dependent parts of URL #####

        public const string DEIMOS_BACKEND_SERVER_URL = @"https://backend-one.example";

        /// <summary>
        /// Any of these three bases can be passed to MeltaZaApi or ApiMethods as serverURL.
        /// </summary>
        public const string KRATOS_BACKEND_SERVER_URL = @"https://backend-two.example";

        public const string DRIAS_BACKEND_SERVER_URL_PRODUCTION = @"https://backend-production.example";

        // ##### API ACTION URLs ##########

        public const string AUTH_LOGIN = @"/auth/login";

        public const string AUTH_REG = @"/auth/reg";

        public const string ONLINEDATA_LIST = @"/OnlineData/List";

        public const string ONLINEDATA_GET = @"/OnlineData/Get";

        public const string DEVICE_GETLINKQUALITY = @"/Device/GetLinkQuality";

        public const string DEVICE_DETAIL = @"/Device/Detail";

        public const string DEVICE_ALARMPROFILES = @"/Device/AlarmProfiles";

        public const string DEVICE_GETINSTALLDESC = @"/Device/GetInstallationDesc";

        public const string HISTORY_GET = @"/HistoryData/Get";

        public const string HISTORY_COMPARE = @"/HistoryData/Compare";

        public const string MYPROFILE_GET = @"/MyProfileAdmin/Get";

        public const string MYPROFILE_NEWPASS = @"/MyProfileAdmin/NewPassword";

        public const string ADMINISTRATION_DEVICE_LIST = @"/DevicesAdmin/List";

        public const string ADMINISTRATION_DEVICE_DELETE = @"/DevicesAdmin/Delete";

        public const string ADMINISTRATION_DEVICE_CONF_SW = @"/DevicesAdmin/ConfigureBySW";

        /// <summary>
        /// Paths are sent exactly as written, including letter case.
        /// </summary>
        public const string ADMINISTRATION_DEVICE_GET_USER_RECAL = @"/devicesAdmin/GetUserRecalculation";

        public const string ADMINISTRATION_DEVICE_SET_USER_RECAL = @"/devicesAdmin/SetUserRecalculation";

        public const string ADMINISTRATION_ORGS_DELETE = @"/OrgsAdmin/Delete";

        public const string ADMINISTRATION_USERS_LIST = @"/UsersAdmin/List";

        public const string ADMINISTRATION_USERS_DELETE = @"/UsersAdmin/Delete";

        public const string COMMON_ABOUT = @"/Common/About";

        public const string TEST_GET = @"/Test/Get";
    }
}
