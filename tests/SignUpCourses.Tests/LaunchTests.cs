/*
 * Checks which page a launch opens: login without a remembered account, the menu over categories
 * with one, and the page named by launch extras, falling back to categories for an unknown name.
 */
using SignUpCourses.Views;
using SignUpCourses.Views.Categories;
using SignUpCourses.Views.Courses;
using SignUpCourses.Views.MenuItems;
using Xamarin.Forms;
using Xunit;
using static SignUpCourses.Tests.Phone;

namespace SignUpCourses.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void Launch_OpensLogin_WithoutAnAccount_AndTheMenuOnCategories_WithARememberedOne()
        {
            Remember(null);
            Launch();
            Shown<LoginPage>();
            Shows("[page] LoginPage");

            Remember(SignUpOnServer(NewName()));
            Launch();
            Shown<CategoriesPage>();
            // The activity stub prints MainPage, then " > " and the page it shows with its title
            // in quotes; LoginPage has no title, so only its type name appears.
            Shows("[page] MainPage > CategoriesPage \"Categories\"");
        }

        [Fact]
        public void Launch_WithExtras_OpensThatCourseOrThatCategory()
        {
            SignedIn("ViewCourse", "3", "Programming");
            var course = Shown<CourseInfoPage>();
            Until(() => Labels(course).Contains("SQL in a Week"), "the course's title");
            Assert.Equal("Programming", course.Title);

            Launch("CategoryCoursesPage", "2", "Design");
            var category = Shown<HomePage>();
            Assert.Equal("Design", category.Title);
            Until(() => Labels(category.Children[0]).Contains("Colour Theory"), "the category's course");

            // The server answers course 999 with null, and the app is expected to show its
            // exception alert.
            Launch("ViewCourse", "999", "Gone");
            Shows("[alert] SignUp: An Exception");
        }

        [Fact]
        public void Launch_WithExtrasNamingNoPage_OpensCategories()
        {
            SignedIn("NoSuchPage", "5", "Nothing");
            Shown<CategoriesPage>();
            Assert.IsType<MainPage>(Application.Current.MainPage);
        }
    }
}
