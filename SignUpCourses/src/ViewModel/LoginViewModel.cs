/*
 * Drives the login screen: the Username and Password setters re-raise IsLoginEnabled so the view
 * can enable its button, and LoginCommand sends the credentials to AccountServiceManager.Login. A
 * MessagingCenter handler registered in the constructor turns a Facebook profile into a sign-up
 * request. On Success, both paths end the same way: the local account table is cleared, the
 * returned account is stored with its RememberMe flag, and MainPage replaces the app's root page.
 * Status codes are compared with eGeneralStatus values cast to int, and any code not handled
 * explicitly falls through to a generic error.
 */
using System;
using GalaSoft.MvvmLight;
using Xamarin.Forms;
using SignUpCourses.Models.Account;
using SignUpCourses.Enums;
using Plugin.Connectivity;
using SignUpCourses.LocalDB.Repositories;
using SignUpCourses.ServiceManager;
using SignUpCourses.Models;
using SignUpCourses.Views.MenuItems;

namespace SignUpCourses.ViewModel
{
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so every LoginViewModel instance shares this one repository object.
        /// </summary>
        private static AccountRepository accountRepo = new AccountRepository();

        private string _Username;
        private string _password;
        /// <summary>
        /// Starts as true, so a password login stores the account with RememberMe set unless the
        /// view clears it.
        /// </summary>
        private bool _rememberMe { get; set; } = true;

        public string Username
        {
            get => _Username;
            set { _Username = value; RaisePropertyChanged(() => IsLoginEnabled); }
        }

        public string Password
        {
            get => _password;
            set { _password = value; RaisePropertyChanged(() => IsLoginEnabled); }
        }

        public bool RememberMe
        {
            get => _rememberMe;
            set { _rememberMe = value; }
        }

        /// <summary>
        /// Nothing is stored here; the value is recomputed on each read, so Username "ann" with
        /// Password "  " gives false because whitespace-only counts as blank.
        /// </summary>
        public bool IsLoginEnabled
        {
            // The assigned value is discarded; assigning only fires a change notification for the
            // binding.
            set { RaisePropertyChanged(() => IsLoginEnabled); }
            get => !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password);
        }

        public LoginViewModel()
        {
            // Only pushes the initial state to the view; the actual value still comes from the
            // getter.
            IsLoginEnabled = false;

            // Listens for the "FB_Login_Success" message from a string sender; an earlier instance's
            // subscription is removed first, so only the newest login page handles it.
            MessagingCenter.Unsubscribe<string, FacebookUserModel>("FBLogin", "FB_Login_Success");
            MessagingCenter.Subscribe<string, FacebookUserModel>("FBLogin", "FB_Login_Success", (sender, fbUser) =>
            {
                // The spinner is shown before the work is queued to the main thread and is hidden
                // there once the sign-up call returns.
                App.ShowLoading();

                var facebookUserInfo = fbUser;

                // The request, the alerts and the page change run on the main thread, whichever
                // thread delivered the message.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Only the exact string "male" maps to "m"; "female", any other value and null
                    // all map to "f".
                    var genderValue = facebookUserInfo.gender == "male" ? "m" : "f";

                    // The Facebook account is registered with its email as username, an empty
                    // password and mobile number, and Has_Facebook set.
                    var regModel = new SignUpModel()
                    {
                        First_Name = facebookUserInfo.first_name,
                        Last_Name = facebookUserInfo.last_name,
                        User_Name = facebookUserInfo.email,
                        Email = facebookUserInfo.email,
                        Mobile_Number = "",
                        Gender = genderValue,
                        Password = "",
                        Has_Facebook = true
                    };

                    var accountModel = await AccountServiceManager.SignUp(regModel);

                    App.HideLoading();

                    // Any of the three clash codes stops here with a specific message and nothing
                    // stored, so a Facebook user whose email is already registered gets "Email
                    // address is exists." instead of reaching MainPage.
                    if (accountModel.Status == (int)eGeneralStatus.EmailExists || accountModel.Status == (int)eGeneralStatus.UserNameExists || accountModel.Status == (int)eGeneralStatus.PhoneNumberExists)
                    {
                        if (accountModel.Status == (int)eGeneralStatus.EmailExists)
                        {
                            App.ShowError("Email address is exists.");
                        }
                        else if (accountModel.Status == (int)eGeneralStatus.UserNameExists)
                        {
                            App.ShowError("Username is exists.");
                        }
                        else if (accountModel.Status == (int)eGeneralStatus.PhoneNumberExists)
                        {
                            App.ShowError("Phone number is exists.");
                        }

                        return;
                    }

                    //Success
                    if (accountModel.Status == (int)eGeneralStatus.Success)
                    {
                        // Existing local accounts are removed first, so the returned account
                        // replaces them.
                        accountRepo.DeleteAll();
                        // Facebook sign-ins are always stored as remembered, whatever the
                        // RememberMe choice on the form.
                        accountModel.RememberMe = true;
                        accountRepo.insertData(accountModel);

                        // Replacing MainPage instead of pushing leaves the login page off the
                        // navigation stack.
                        App.Current.MainPage = new MainPage(0, "", "Categories");
                    }
                    else
                    {
                        App.ShowError("An Error occured.");
                    }
                });
            });
        }

        /// <summary>
        /// Each read builds a new Command, which sets a NavigationPage around SignupPage as the
        /// root, replacing the login page instead of stacking on it.
        /// </summary>
        public Command SignUpCommand
        {
            get
            {
                return new Command(() =>
                 {
                     Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new Views.SignupPage());
                 });
            }
        }

        public Command LoginCommand
        {
            get
            {
                return new Command(async () =>
                 {
                     // IsConnected is inherited from BaseViewModel; when it is false, no request
                     // is made and only an alert is shown.
                     if (IsConnected)
                     {
                         App.ShowLoading();

                         var loginModel = new LoginModel()
                         {
                             Username = Username,
                             Password = Password
                         };

                         // The outcome is judged only by accountModel.Status.
                         var accountModel = await AccountServiceManager.Login(loginModel);
                         App.HideLoading();

                         // IncorrectPassword and UserNotExists get the same message, so the user is
                         // not told whether the username or the password was wrong.
                         if (accountModel.Status == (int)eGeneralStatus.IncorrectPassword || accountModel.Status == (int)eGeneralStatus.UserNotExists)
                         {
                             App.DisplayAlert("Username or password is incorrect.");
                             return;
                         }

                         //Success
                         if (accountModel.Status == (int)eGeneralStatus.Success)
                         {
                             accountRepo.DeleteAll();
                             // Unlike the Facebook path, the stored flag follows the user's
                             // RememberMe choice.
                             accountModel.RememberMe = RememberMe;
                             accountRepo.insertData(accountModel);

                             App.Current.MainPage = new MainPage(0, "", "Categories");
                         }
                         else
                         {
                             // Reached by any status other than Success and the two credential
                             // errors handled above.
                             App.DisplayAlert("An Error occured.");
                         }
                     }
                     else
                     {
                         App.DisplayAlert("No internet connection.");
                     }

                 });
            }
        }

    }
}
