/*
 * Collects the current, new and confirmation passwords and sends only the current and new ones to
 * AccountServiceManager.ChangePassword. The returned string decides the outcome: the literal
 * "Success" is shown as a success toast and the page is popped. Any other text is shown as an
 * error toast, and the page stays open.
 */
using System;
using Xamarin.Forms;
using GalaSoft.MvvmLight;
using SignUpCourses.Models.Account;
using SignUpCourses.ServiceManager;
using Acr.UserDialogs;

namespace SignUpCourses.ViewModel.User
{
    /// <summary>
    /// Change-password form; Save is enabled only when all three fields are non-blank and the
    /// confirmation matches the new password.
    /// </summary>
    public class ChangePasswordViewModel : BaseViewModel
    {
        private string _CurrentPassword;
        private string _NewPassword;
        private string _ConfirmNewPassword;

        public string CurrentPassword
        {
            set { _CurrentPassword = value;RaisePropertyChanged(() => EnableSaveButton); }
            get => _CurrentPassword;
        }
        public string NewPassword
        {
            set { _NewPassword = value; RaisePropertyChanged(() => EnableSaveButton); }
            get => _NewPassword;
        }
        public string ConfirmNewPassword
        {
            set { _ConfirmNewPassword = value; RaisePropertyChanged(() => EnableSaveButton); }
            get => _ConfirmNewPassword;
        }

        public bool EnableSaveButton
        {
            // The assigned value is ignored; assigning only triggers a change notification for the
            // binding.
            set { RaisePropertyChanged(() => EnableSaveButton); }
            // The fields must be filled, and the confirmation equal to the new password.
            get => !string.IsNullOrWhiteSpace(CurrentPassword) && !string.IsNullOrWhiteSpace(NewPassword) && !string.IsNullOrWhiteSpace(ConfirmNewPassword) && NewPassword == ConfirmNewPassword;
        }

        public ChangePasswordViewModel()
        {
            // Fires the initial notification so the bound button starts from the computed state,
            // which is false while the fields are empty.
            EnableSaveButton = false;
        }

        public Command ChangePasswordCommand
        {
            get
            {
                // Calls the async void method without awaiting it, so the command returns at once
                // while the request runs.
                return new Command(()=> {
                       ChangePasswordAction();
                });
            }
        }

        public Command CancelCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PopAsync();
                });
            }
        }

        public async void ChangePasswordAction()
        {
            if (IsConnected)
            {
                App.ShowLoading();

                // The confirmation is not sent; it is only compared locally by EnableSaveButton.
                var model = new ChangePasswordModel()
                {
                    NewPassword = NewPassword,
                    CurrentPassword = CurrentPassword,
                };

                var result = await AccountServiceManager.ChangePassword(model);

                App.HideLoading();

                // The comparison is exact, so a reply such as "success" is treated as an error
                // message.
                if(result != "Success")
                {
                    // The server's reply text is shown unchanged for three seconds.
                    Acr.UserDialogs.UserDialogs.Instance.ShowError(result,3000);
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.ShowSuccess(result, 3000);
                    // The page is popped only after success, returning to whichever page pushed
                    // it.
                    await Navigation.PopAsync();
                }
            }
            else
            {
                App.DisplayAlert("No internet connection");
            }
        }
    }
}
