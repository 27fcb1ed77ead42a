/*
 * Holds a user's account details. AccountServiceManager's Login and SignUp return it,
 * UpdateUserInfo sends it, and AccountRepository keeps one locally as the current user.
 */
using Newtonsoft.Json;

namespace SignUpCourses.Models.Account
{
    public class AccountInfoModel
    {
        public int User_ID { get; set; }
        public string Email { get; set; }
        public string Username { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public int Status { get; set; }                
        public string Gender { get; set; }
        public string Mobile_Number { get; set; }
        public bool RememberMe { get; set; }
        public string ExceptionMessage { get; set; }
    }
}
