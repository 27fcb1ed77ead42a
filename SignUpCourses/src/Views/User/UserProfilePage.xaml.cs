/*
 * Shows the user profile page, bound to a new profile view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SignUpCourses.Models;
using SignUpCourses.ViewModel.User;

namespace SignUpCourses.Views.User
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class UserProfilePage : BasePage
	{
		public UserProfilePage ()
		{
			InitializeComponent ();
			// Each page instance creates its own view model, which the XAML bindings read from.
			BindingContext = new UserProfileViewModel();
		}
    }
}
