/*
 * Chooses the root page at startup and offers static helpers for user feedback. A remembered
 * signed-in user goes straight to the main page, which is also kept in the static Master field;
 * anyone else starts on a login page inside a navigation stack. The alert and toast helpers queue
 * their work onto the main thread, while the loading helpers call the dialog service directly and
 * ignore any exception it throws.
 */
using System;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SignUpCourses.Models.Account;
using SignUpCourses.Models;
using Plugin.Connectivity;
using SignUpCourses.Views;
using SignUpCourses.Views.MenuItems;

namespace SignUpCourses
{
	public partial class App : Application
	{
        /// <summary>
        /// Stays null unless the remembered-user branch ran.
        /// </summary>
        public static MasterDetailPage Master;

        /// <summary>
        /// The three parameters only reach MainPage; the login path ignores them.
        /// </summary>
        public App(int ParamID,string ParamStr,string currentPage)
		{
			InitializeComponent();
            if (CurrentUser.Current != null && CurrentUser.Current.RememberMe)
			{
				Master = new MainPage(ParamID, ParamStr, currentPage);
				MainPage = Master;
			}
			else
				MainPage = new NavigationPage(new LoginPage());
		}
		protected override void OnStart()
		{
			// Handle when your app starts
		}

		protected override void OnSleep()
		{
			// Handle when your app sleeps
		}

		protected override void OnResume()
		{
			// Handle when your app resumes
		}
        public static void ShowLoading()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Loading");
            }
            catch { }
        }
        public static void HideLoading()
        {
            try
            {
                UserDialogs.Instance.HideLoading();
            }
            catch { }
        }
        public static void DisplayAlert(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Shown on whichever page is the current root, login or main.
                Application.Current.MainPage.DisplayAlert("SignUp",  message,
                      "Ok");
            });
        }
        public static void ShowSuccess(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
             UserDialogs.Instance.ShowSuccess(message);
            });
        }
        public static void ShowError(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                UserDialogs.Instance.ShowError(message);
            });
        }

        public static void DisplayDate(string Title, DateTime? SelectedDate, DateTime? MaximumDate,DateTime? MinimumDate, Action<DatePromptResult> result)
        {
            UserDialogs.Instance.DatePrompt(new DatePromptConfig
            {
                OkText = "OK",
                CancelText = "Cancel",
                MaximumDate=MaximumDate,
                MinimumDate= MinimumDate,
                SelectedDate = SelectedDate == null ? DateTime.Now : SelectedDate,
                IsCancellable = true,
                Title = Title,
                OnAction = result
            });
        }
    }
}
