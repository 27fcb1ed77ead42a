/*
 * Covers the category grid, a category's course list, the course page, the pocket and the
 * add-course form, checking what the pages show and what the in-memory API server holds
 * afterwards. Titles, IDs and dates asserted here come from the seed the server loads at start,
 * and server state is read back with Get and Post. Lists fill after their page appears, so the
 * tests wait with Until before asserting on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DLToolkit.Forms.Controls;
using SignUpCourses.Models.Categories;
using SignUpCourses.Models.Courses;
using SignUpCourses.Models.Pocket;
using SignUpCourses.UI.Controls;
using SignUpCourses.ViewModel.Categories;
using SignUpCourses.Views;
using SignUpCourses.Views.Categories;
using SignUpCourses.Views.Courses;
using Xamarin.Forms;
using Xunit;
using static SignUpCourses.Tests.Phone;

namespace SignUpCourses.Tests
{
    public class CourseTests
    {
        /// <summary>
        /// The server lists a user's pocket in the order the courses were saved.
        /// </summary>
        static List<PocketModel> ServerPocket(int userId) { return Get<List<PocketModel>>("API/Pocket/ReadUserPocket?User_Id=" + userId); }

        [Fact]
        public void Categories_ShowInTwoColumns_RefreshOnPull_AndOpenTheTappedCategory()
        {
            SignedIn();
            var page = Shown<CategoriesPage>();
            var list = Find<FlowListView>(page);
            // Two rows each holding two means the four categories are laid out two per row.
            Until(() => list.ItemsSource is IList rows && rows.Count == 2, "two rows of categories");
            Assert.All(OnMain(() => ((IList)list.ItemsSource).Cast<IList>().ToList()), row => Assert.Equal(2, row.Count));

            // Keeping the old Categories reference lets the wait tell a real reload, which swaps
            // the collection, from IsRefreshing merely turning false.
            var shown = OnMain(() => ((CategoriesViewModel)page.BindingContext).Categories);
            OnMain(() => list.BeginRefresh());
            Until(() => ((CategoriesViewModel)page.BindingContext).Categories != shown && !list.IsRefreshing, "the categories to reload");

            var design = Find<CustomFrame>(page, frame => ((CategoryModel)frame.BindingContext).Category_Title == "Design");
            OnMain(() => ((TapGestureRecognizer)design.GestureRecognizers[0]).SendTapped(design));
            var home = Shown<HomePage>();
            Assert.Equal("Design", home.Title);
            Assert.Equal(new[] { "Courses", "Pocket" }, OnMain(() => home.Children.Select(tab => tab.Title).ToArray()));
        }

        [Fact]
        public void Courses_AreLabelledTodayYesterdayOrTheirDate_AndOpenTheTappedCourse()
        {
            SignedIn("CategoryCoursesPage", "1", "Programming");
            var courses = Shown<HomePage>().Children[0];
            Until(() => Labels(courses).Contains("SQL in a Week"), "the category's courses");
            var labels = Labels(courses);
            // The server dates each seeded course 09:00 on today minus its Days_Ago, so Days_Ago
            // 0, 1 and 10 give Today, Yesterday and that day's date as dd/MM/yyyy.
            Assert.Contains("Today", labels);
            Assert.Contains("Yesterday", labels);
            Assert.Contains(DateTime.Today.AddDays(-10).ToString("dd/MM/yyyy"), labels);

            TapRow(Find<MyListView>(courses), item => ((CourseModel)item).Course_Title == "SQL in a Week");
            var course = Shown<CourseInfoPage>();
            Assert.Contains("No Description", Labels(course));
        }

        [Fact]
        public void CoursePage_OpensTheLink_AndAddsTheCourseToThePocket()
        {
            var account = SignedIn("ViewCourse", "1", "Programming");
            var page = Shown<CourseInfoPage>();
            var add = Button(page, "Add to pocket");
            Until(() => add.IsVisible && Labels(page).Contains("C# for Beginners"), "the course and its pocket button");

            Tap(page, "View Course");
            Shows("[uri] https://courses.example/csharp");

            Tap(add);
            Shows("[success] Success");
            Until(() => !add.IsVisible, "the pocket button to hide");
            Assert.Equal(new[] { 1 }, ServerPocket(account.User_ID).Select(pocket => pocket.Course_ID));

            var title = "Course " + NewName();
            // The server gives a new course the highest existing ID plus one, so the test finds
            // its ID by the unique title before launching it.
            Post<string>("API/Course/AddCourse", new CourseModel { Course_Title = title, Course_Link = "courses.example/relative", Category_ID = 1, Material_Type_ID = 1 });
            Launch("ViewCourse", Get<List<CourseModel>>("API/Course/ReadAllCourses").Single(course => course.Course_Title == title).Course_ID.ToString(), "Programming");
            page = Shown<CourseInfoPage>();
            Until(() => Labels(page).Contains(title), "the course with a relative link");
            Tap(page, "View Course");
            // A link without a scheme is expected to open nothing, leaving no [uri] line.
            Assert.Equal(0, Count("[uri]"));
        }

        [Fact]
        public void Pocket_ShowsTheSavedCourses_RemoveTakesOneOffTheList_AndATapOpensTheCourse()
        {
            var account = SignUpOnServer(NewName());
            // Courses 3 and 4 are saved straight on the server before launch, so the pocket tab
            // shows what the server already holds.
            foreach (var courseId in new[] { 3, 4 })
                Post<string>("API/Pocket/AddRemovePocket", new PocketModel { User_ID = account.User_ID, Course_ID = courseId, Is_Pocket = true });
            Remember(account);
            Launch("CategoryCoursesPage", "1", "Programming");
            var pocket = Shown<HomePage>().Children[1];
            Until(() => Labels(pocket).Contains("SQL in a Week") && Labels(pocket).Contains("Colour Theory"), "the saved courses");

            // Each Remove button is bound to its PocketModel, so the one for course 3 is found by
            // its BindingContext.
            Tap(Find<Button>(pocket, button => button.Text == "Remove" && ((PocketModel)button.BindingContext).Course_ID == 3));
            Shows("[success] Success");
            Until(() => !Labels(pocket).Contains("SQL in a Week"), "the removed course to leave the list");
            Assert.Contains("Colour Theory", Labels(pocket));
            Assert.Equal(new[] { 4 }, ServerPocket(account.User_ID).Select(saved => saved.Course_ID));

            TapRow(Find<MyListView>(pocket), item => ((PocketModel)item).Course_ID == 4);
            var course = Shown<CourseInfoPage>();
            Until(() => Labels(course).Contains("How colours work together."), "the course's description");
        }

        [Fact]
        public void AddCourse_SavesTheCourseOnTheServer_AndReturnsToCategories()
        {
            var account = SignedIn();
            Shown<CategoriesPage>();
            TapMenu("Add Course");
            var page = Shown<AddCoursePage>();
            // The two pickers are told apart by grid row: the upper one holds material types and
            // the lower one categories, as the choices of Book and Business below show.
            var pickers = FindAll<BindablePicker>(page).OrderBy(picker => Grid.GetRow(picker)).ToList();
            Until(() => pickers.All(picker => picker.Items.Count > 0), "the material types and categories");
            var title = "Course " + NewName();
            Type(page, "Title", title);
            Type(page, "Link", "https://courses.example/new");
            Type(page, "Description", "Made in a test.");
            // All text fields are filled, yet the button stays off while no picker has a
            // selection.
            Assert.False(OnMain(() => Button(page, "Add Course").IsEnabled));
            OnMain(() => pickers[0].SelectedIndex = pickers[0].Items.IndexOf("Book"));
            OnMain(() => pickers[1].SelectedIndex = pickers[1].Items.IndexOf("Business"));
            Tap(page, "Add Course");

            Shows("[success] Success");
            Shown<CategoriesPage>();
            var saved = Get<List<CourseModel>>("API/Course/ReadCourseByCategory?CategoryID=4").Single(course => course.Course_Title == title);
            // The server stores the posted course unchanged apart from its new ID, so
            // Material_Type_ID 3 for Book, the user's ID and Is_Approved false are what the app
            // sent; category 4 is Business.
            Assert.Equal(3, saved.Material_Type_ID);
            Assert.Equal(account.User_ID, saved.User_ID);
            Assert.Equal("Made in a test.", saved.Description);
            Assert.False(saved.Is_Approved);
        }
    }
}
