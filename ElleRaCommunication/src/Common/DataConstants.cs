/*
 * Fixed email and password pairs for the guest and vision logins used by MeltaZaApi.
 */
namespace ElleRa.API.Common
{
    internal static class DataConstants
    {
        internal const string GUEST_LOGIN = @"guest@service.example";

        internal const string GUEST_PASS = @"<GUEST_PASSWORD>";

        internal const string VISION_LOGIN = @"vision@service.example";

        internal const string VISION_PASS = @"<VISION_PASSWORD>";
    }
}
