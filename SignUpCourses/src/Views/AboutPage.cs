/*
 * Shows a page titled About whose whole content is one label centred both ways.
 */
using Xamarin.Forms;

namespace SignUpCourses.Views
{
	public class AboutPage : ContentPage
	{
		public AboutPage ()
		{
			Title = "About";
			Content = new Label { Text = "SignUp Courses", HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
		}
	}
}
