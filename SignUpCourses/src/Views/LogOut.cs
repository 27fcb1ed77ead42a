/*
 * Logging out happens when this page is constructed: it notifies subscribers, clears the stored
 * accounts, then shows the login page.
 */
using SignUpCourses.Helpers;
using SignUpCourses.LocalDB.Repositories;
using Xamarin.Forms;

namespace SignUpCourses.Views
{
	public class LogOut : ContentPage
	{
		public LogOut ()
		{
			// Only subscribers registered with a string sender, a string argument and this exact
			// message name receive this.
			MessagingCenter.Send<string, string>("logout", "GCM_Play_Service_STOP", "Success");
			AccountRepository accountRepo = new AccountRepository();
			accountRepo.DeleteAll();
			Application.Current.MainPage = new LoginPage();
		}
	}
}
