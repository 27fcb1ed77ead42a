/*
 * Page listing the courses of one category, which loads its compiled XAML, sets a title and binds
 * a view model built from the category id.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SignUpCourses.ViewModel.Courses;
using SignUpCourses.UI.Controls;

namespace SignUpCourses.Views.Courses
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoursesPage : BasePage
    {
        public CoursesPage(int Category_Id)
        {
            InitializeComponent();

            // Set after InitializeComponent, so this title replaces any title set in the XAML.
            Title = "Courses";

            BindingContext = new CoursesViewModel(Category_Id);
        }
    }
}
