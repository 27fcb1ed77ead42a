/*
 * Builds the change-password page from its compiled XAML and binds it to a new
 * ChangePasswordViewModel, so each page instance gets its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SignUpCourses.ViewModel.User;

namespace SignUpCourses.Views.User
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangePasswordPage : BasePage
	{
		public ChangePasswordPage()
		{
			InitializeComponent();
			this.BindingContext = new ChangePasswordViewModel();
		}
	}
}
