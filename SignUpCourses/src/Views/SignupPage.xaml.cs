/*
 * Sets up the sign-up screen from its compiled XAML, hides the navigation bar and binds a new view
 * model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SignUpCourses.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SignupPage : BasePage 
	{
		public SignupPage ()
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar (this, false);
			// Each page instance creates its own view model, so no state is shared between pages.
			BindingContext = new ViewModel.SignUpViewModel ();
		}
	}
}
