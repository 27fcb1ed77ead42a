
/*
 * Request data pairing a user id with the current and new password, passed to
 * AccountServiceManager.ChangePassword.
 */
namespace SignUpCourses.Models.Account
{
    public class ChangePasswordModel
    {
        public int User_Id { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
