/*
 * Credentials serialized to JSON as Email and Password for the login request.
 */
namespace ElleRa.API.Models
{
    public class LoginModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
