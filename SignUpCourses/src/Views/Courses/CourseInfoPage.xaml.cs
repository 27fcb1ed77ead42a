/*
 * Shows one course's details, built either from a course id with a separately passed category
 * title, or from a course model. Both paths bind a CourseInfoViewModel and title the page by
 * category.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SignUpCourses.ViewModel.Courses;
using SignUpCourses.Models.Courses;

namespace SignUpCourses.Views.Courses
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseInfoPage : BasePage
    {
        public CourseInfoPage(int Course_Id, string Category_Title)
        {
            InitializeComponent();
            BindingContext = new CourseInfoViewModel(Course_Id);
            Title = Category_Title;
        }

        public CourseInfoPage(CourseModel course)
        {
            InitializeComponent();
            BindingContext = new CourseInfoViewModel(course);
            // Reads the course's category title, so a null course fails by this line at the
            // latest.
            Title = course.Category_Title;
        }
    }
}
