/*
 * Builds a tabbed page titled with the category name, holding a courses tab for the given category
 * id first and a pocket tab second.
 */
using SignUpCourses.Models;
using SignUpCourses.Models.Courses;
using SignUpCourses.Views.Courses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SignUpCourses.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : TabbedPage
	{
        public HomePage(int Category_Id,string Category_Name)
        {
            InitializeComponent();
            Title = Category_Name;
            Children.Add(new CoursesPage(Category_Id));
            Children.Add(new PocketPage());
        }
    }
}
