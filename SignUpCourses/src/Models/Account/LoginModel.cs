/*
 * Username and password pair that AccountServiceManager.Login sends to the account service.
 */
namespace SignUpCourses.Models.Account
{
    public class LoginModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
