/*
 * Static pass-through for account calls. Each method awaits the matching AccountService method and
 * returns its result unchanged, so exceptions and null results from the service reach callers as
 * they are.
 */
using System.Threading.Tasks;
using SignUpCourses.Models.Account;
using SignUpCourses.Services;

namespace SignUpCourses.ServiceManager
{
    public class AccountServiceManager
    {
        /// <summary>
        /// Only the token and the instance id are passed; no user id is supplied at this level.
        /// </summary>
        public static async Task<string> UpdateGCMToken(string token, string GCM_Instance_Id)
        {
            var response = await AccountService.UpdateGCMToken(token, GCM_Instance_Id);

            return response;
        }

        /// <summary>
        /// Returns the service's AccountInfoModel without storing it; setting CurrentUser.Current
        /// is left to the caller.
        /// </summary>
        public static async Task<AccountInfoModel> Login(LoginModel loginModel)
        {
            AccountInfoModel accountModel = await AccountService.Login(loginModel);

            return accountModel;

        }

        public static async Task<AccountInfoModel> SignUp(SignUpModel signUpModel)
        {
            AccountInfoModel accountModel = await AccountService.SignUp(signUpModel);

            return accountModel;
        }

        public static async Task<string> UpdateUserInfo(AccountInfoModel userModel)
        {
            var response = await AccountService.UpdateUserInfo(userModel);

            return response;
        }

        /// <summary>
        /// The model must already carry User_Id, since nothing here fills it from CurrentUser the
        /// way the course and pocket posts do.
        /// </summary>
        public static async Task<string> ChangePassword(ChangePasswordModel changePassModel)
        {
            var response = await AccountService.ChangePassword(changePassModel);

            return response;
        }
    }
}
