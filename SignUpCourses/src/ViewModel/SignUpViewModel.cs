/*
 * Backs the registration form: each input setter re-raises IsSignUpEnabled, which requires a
 * non-blank username, email, mobile number and password plus a selected gender. SignUpCommand
 * builds a SignUpModel from those fields and sends it to AccountServiceManager.SignUp. It then
 * maps the returned status to an alert or, on Success, replaces the local account and shows
 * MainPage. The constructor fills GenderList with two fixed entries whose values "m" and "f" are
 * what the server receives. LoginCommand pushes the login page on the inherited Navigation.
 */
using System;
using GalaSoft.MvvmLight;
using Xamarin.Forms;
using SignUpCourses.Models.Account;
using SignUpCourses.Enums;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using SignUpCourses.Views.MenuItems;
using SignUpCourses.ServiceManager;
using SignUpCourses.LocalDB.Repositories;
using Acr.UserDialogs;

namespace SignUpCourses.ViewModel
{
    public class SignUpViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so all SignUpViewModel instances share one repository.
        /// </summary>
        private static AccountRepository accountRepo = new AccountRepository();

        private ObservableCollection<Gender> _GenderList { get; set; }
        public ObservableCollection<Gender> GenderList
        {
            get { return _GenderList; }
            set { _GenderList = value; RaisePropertyChanged(() => GenderList); }
        }

        private Gender _SelectedGenderItem { get; set; }
        public Gender SelectedGenderItem
        {
            get { return _SelectedGenderItem; }
            // Also re-raises IsSignUpEnabled because a selected gender is one of the required
            // fields.
            set { _SelectedGenderItem = value; RaisePropertyChanged(() => SelectedGenderItem); RaisePropertyChanged(() => IsSignUpEnabled); }
        }

        private string _MobileNumber;
        private string _Username;
        private string _Email;
        private string _password;

        public string MobileNumber
        {
            get => _MobileNumber;
            set { _MobileNumber = value; RaisePropertyChanged(() => IsSignUpEnabled); }
        }

        public string Username
        {
            get => _Username;
            set { _Username = value; RaisePropertyChanged(() => IsSignUpEnabled); }
        }

        public string Email
        {
            get => _Email;
            set { _Email = value; RaisePropertyChanged(() => IsSignUpEnabled); }
        }

        public string Password
        {
            get => _password;
            set { _password = value; RaisePropertyChanged(() => IsSignUpEnabled); }
        }

        /// <summary>
        /// The setter ignores its value and only raises a change notification; the getter
        /// recomputes the result on every read.
        /// </summary>
        public bool IsSignUpEnabled
        {
            set { RaisePropertyChanged(() => IsSignUpEnabled); }
            get
            {
                // A null selection becomes "", which fails the non-blank check below, so the
                // button stays disabled until a gender is picked.
                var genderValue = SelectedGenderItem == null ? "" : SelectedGenderItem.value;
                return !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Email) && !string.IsNullOrWhiteSpace(MobileNumber) &&
                    !string.IsNullOrWhiteSpace(genderValue) && !string.IsNullOrWhiteSpace(Password);
            }
        }

        public SignUpViewModel()
        {

            // These codes match the "m"/"f" values the Facebook sign-up path in LoginViewModel
            // sends.
            Gender md = new Gender() { value = "m", title = "Male" };
            Gender fm = new Gender() { value = "f", title = "Female" };

            ObservableCollection<Gender> genderList = new ObservableCollection<Gender>();
            genderList.Add(md);
            genderList.Add(fm);

            GenderList = genderList;
        }

        public Command SignUpCommand
        {
            get
            {
                // SelectedGenderItem.value is read directly below, so this command expects a
                // gender to be selected, as IsSignUpEnabled requires before the button is enabled.
                return new Command(async () =>
                 {
                     if (IsConnected)
                     {
                         // Hidden again right after the service call, before any alert appears.
                         App.ShowLoading();

                         // Only the form's fields are sent; first and last names are empty strings
                         // and Has_Facebook is left unset.
                         var regModel = new SignUpModel()
                         {
                             First_Name = "",
                             Last_Name = "",
                             User_Name = Username,
                             Email = Email,
                             Mobile_Number = MobileNumber,
                             Gender = SelectedGenderItem.value,
                             Password = Password
                         };

                         var accountModel = await AccountServiceManager.SignUp(regModel);

                         App.HideLoading();

                         // UserNameExists, EmailExists and PhoneNumberExists each report a clash with
                         // an existing username, email or phone number, and stop before anything is
                         // stored.
                         if (accountModel.Status == (int)eGeneralStatus.EmailExists || accountModel.Status == (int)eGeneralStatus.UserNameExists || accountModel.Status == (int)eGeneralStatus.PhoneNumberExists)
                         {
                             // The order of these checks only chooses the message; every clash
                             // code returns without storing anything.
                             if (accountModel.Status == (int)eGeneralStatus.EmailExists)
                             {
                                 App.DisplayAlert("Email address is exists.");
                             }
                             else if (accountModel.Status == (int)eGeneralStatus.UserNameExists)
                             {
                                 App.DisplayAlert("Username is exists.");
                             }
                             else if (accountModel.Status == (int)eGeneralStatus.PhoneNumberExists)
                             {
                                 App.DisplayAlert("Phone number is exists.");
                             }

                             return;
                         }

                         //Success
                         if (accountModel.Status == (int)eGeneralStatus.Success)
                         {
                             // Old local accounts are removed before the insert, so the stored
                             // account is the one just created.
                             accountRepo.DeleteAll();
                             // New registrations are always stored as remembered; this form offers
                             // no RememberMe choice.
                             accountModel.RememberMe = true;
                             accountRepo.insertData(accountModel);

                             // The root page is replaced, so back navigation cannot return to the
                             // form.
                             App.Current.MainPage = new MainPage(0, "", "Categories");
                         }
                         else
                         {
                             // Any status that is neither Success nor one of the three clash codes
                             // ends here.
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

        public Command LoginCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Pushes the login page on the stack, so it opens above the sign-up page
                    // instead of replacing it.
                    await Navigation.PushAsync(new Views.LoginPage());
                });
            }
        }
    }
}
