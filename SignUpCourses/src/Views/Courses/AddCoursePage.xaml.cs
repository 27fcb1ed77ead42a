/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML, sets the page title and binds
 * a new AddCourseViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SignUpCourses.ViewModel.Courses;

namespace SignUpCourses.Views.Courses
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCoursePage : BasePage
    {
        public AddCoursePage()
        {
            InitializeComponent();
            this.Title = "Add new course";
            // Each page instance creates its own view model, so the XAML bindings resolve against
            // it and no state is shared between pages.
            this.BindingContext = new AddCourseViewModel();
        }

    }
}
