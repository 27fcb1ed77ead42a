/*
 * Static helpers that post account models to the server's Account endpoints and return the decoded
 * reply. Each call builds a new RestClient typed to its expected reply. The GCM token update and
 * the password change read the user ID from CurrentUser.Current, so a user must be loaded there
 * first. Login and SignUp don't read CurrentUser.Current, so they can run before any user is set.
 */
using SignUpCourses.Helpers.RestClient;
using SignUpCourses.Models.Account;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace SignUpCourses.Services
{
    public class AccountService
    {
        public static async Task<String> UpdateGCMToken(string token, string GCM_Instance_Id)
        {
            var rest = new RestClient<String>();
            UpdateGCMModel userModel = new UpdateGCMModel()
            {
                User_ID = CurrentUser.Current.User_ID,
                GCMToken = token,
                GCM_Instance_Id = GCM_Instance_Id
            };
            var data = await rest.PostDataAsync(userModel, "Account/UpdateGCMToken");
            return data;
        }

        public static async Task<AccountInfoModel> Login(LoginModel loginModel)
        {
            var rest = new RestClient<AccountInfoModel>();
            var accountModel = await rest.PostDataAsync(loginModel, "Account/Login");
            return accountModel;
        }

        public static async Task<AccountInfoModel> SignUp(SignUpModel signUpModel)
        {
            var rest = new RestClient<AccountInfoModel>();
            var accountModel = await rest.PostDataAsync(signUpModel, "Account/Register");
            return accountModel;
        }

        public static async Task<String> UpdateUserInfo(AccountInfoModel userModel)
        {
            var rest = new RestClient<String>();
            // Posts the caller's model as given, so its user ID comes from whoever filled it in,
            // not from CurrentUser.
            var data = await rest.PostDataAsync(userModel, "Account/UpdateData");
            return data;
        }

        public static async Task<String> ChangePassword(ChangePasswordModel changePassModel)
        {
            var rest = new RestClient<String>();
            // Overwrites any User_Id the caller set, so the password change always targets the
            // current user.
            changePassModel.User_Id = CurrentUser.Current.User_ID;
            var data = await rest.PostDataAsync(changePassModel, "Account/ChangePassword");
            return data;
        }
    }
}
