/*
 * Registration data passed to AccountServiceManager.SignUp, which returns the new user's
 * AccountInfoModel. Has_Facebook is a flag sent with the profile fields and password.
 */
namespace SignUpCourses.Models.Account
{
    public class SignUpModel
    {
        // Props
        public string User_Name { get; set; }
        public string First_Name { get; set; }
        public string Last_Name { get; set; }
        public string Email { get; set; }
        public string Gender { get; set; }
        public string Mobile_Number { get; set; }
        public string Password { get; set; }
        public bool Has_Facebook { get; set; }
    }
}
