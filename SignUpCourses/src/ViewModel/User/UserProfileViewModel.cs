/*
 * Edits the signed-in user's profile. The constructor takes AccountInfo from CurrentUser.Current,
 * builds the two-entry gender list, and preselects the entry matching the stored gender code. Save
 * sends AccountInfo to AccountServiceManager.UpdateUserInfo and, when the reply is "Success",
 * replaces the locally stored account with it. ChangePassword pushes the change-password page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using GalaSoft.MvvmLight;
using SignUpCourses.Models.Account;
using SignUpCourses.LocalDB.Repositories;
using Plugin.Connectivity;
using SignUpCourses.ServiceManager;
using Acr.UserDialogs;

namespace SignUpCourses.ViewModel.User
{
    public class UserProfileViewModel : BaseViewModel
    {
        private AccountInfoModel _AccountInfo;
        public AccountInfoModel AccountInfo
        {
            set { _AccountInfo = value;RaisePropertyChanged(() => AccountInfo);}
            get => _AccountInfo;
        }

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
            set { _SelectedGenderItem = value; RaisePropertyChanged(() => SelectedGenderItem); }
        }

        public UserProfileViewModel()
        {
            // AccountInfo.Gender is read right after this, so CurrentUser.Current must not be null
            // here.
            AccountInfo = CurrentUser.Current;

            Gender md = new Gender() { value = "m", title = "Male" };
            Gender fm = new Gender() { value = "f", title = "Female" };

            ObservableCollection<Gender> genderList = new ObservableCollection<Gender>();
            genderList.Add(md);
            genderList.Add(fm);

            GenderList = genderList;

            if (!string.IsNullOrEmpty(AccountInfo.Gender))
            {
                // First throws if the stored code matches no entry; for example, "m" selects Male,
                // "f" selects Female, and any other non-empty code raises an exception.
                SelectedGenderItem = GenderList.Where(gn => gn.value == AccountInfo.Gender).First();
            }

        }

        public Command Save
        {
            get
            {
                // Starts UpdateUserInfo without awaiting it, so the command returns before the
                // update finishes.
                return new Command(()=> {
                    UpdateUserInfo();
                });
            }
        }


        public Command ChangePassword
        {
            get
            {
                return new Command(async () => {
                    await Navigation.PushAsync(new Views.User.ChangePasswordPage());
                });
            }
        }

        private async void UpdateUserInfo()
        {
            // The spinner is shown before the connectivity check, so the offline branch must hide
            // it again before returning.
            App.ShowLoading();
            // Uses the connectivity plugin directly here instead of the inherited IsConnected.
            if (!CrossConnectivity.Current.IsConnected)
            {
                App.HideLoading();
                App.DisplayAlert("No Internet Connection");
                return;
            }

            // With nothing selected, for instance when the stored gender was empty, it is kept.
            AccountInfo.Gender = SelectedGenderItem?.value ?? AccountInfo.Gender;

            var result = await AccountServiceManager.UpdateUserInfo(AccountInfo);
            App.HideLoading();
            // Only the exact reply "Success" counts; any other text is reported with a generic
            // "Error" toast, and the local copy is left unchanged.
            if (result == "Success")
            {
                // A new repository is created on each save; DeleteAll before insertData leaves the
                // edited account as the stored one.
                AccountRepository actRepo = new AccountRepository();
                actRepo.DeleteAll();
                actRepo.insertData(AccountInfo);
                UserDialogs.Instance.ShowSuccess("Success",2000);
            }
            else
            {
                UserDialogs.Instance.ShowError("Error",2000);
            }
        }
    }
}
