/*
 * Builds the app's master-detail shell, with a drawer list filled from MenuListData and a detail
 * area wrapped in a NavigationPage. The constructor picks the first detail page from currentPage,
 * falls back to the categories page, then sends a success message and listens for token messages
 * passed to the account service. Choosing a drawer item builds a page of that item's TargetType
 * and replaces the detail.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using SignUpCourses.Views.Categories;
using SignUpCourses.Views.Courses;

namespace SignUpCourses.Views.MenuItems
{
    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Menu List 
        /// </summary>
        public List<MasterPageItem> menuList { get; set; }

        public MainPage(int ParamID = 0, string ParamStr = "", string currentPage = "Categories")
        {
            InitializeComponent();
            menuList = new MenuListData();
            navigationDrawerList.ItemsSource = menuList;

            Page CurrentPage = null;

            // The match is exact and case-sensitive; for example "ViewCourse" with ParamID 5 opens
            // CourseInfoPage(5, ParamStr), while any unmatched string, including the default,
            // opens CategoriesPage.
            if (currentPage == "ViewCourse")
                CurrentPage = new CourseInfoPage(ParamID, ParamStr);
            else if (currentPage == "CategoryCoursesPage")
                CurrentPage = new HomePage(ParamID, ParamStr);
            else
                CurrentPage = new CategoriesPage();
            // Each NavigationPage holds its own stack, so assigning Detail drops the previous
            // detail history.
            Detail = new NavigationPage(CurrentPage);

            MessagingCenter.Send<string, string>("app", "GCM_Play_Service", "Success");

            // An earlier menu page's handler is removed first, so each token is sent once.
            MessagingCenter.Unsubscribe<string, string>("app", "GCM_Play_Service_Token");
            MessagingCenter.Subscribe<string, string>("app", "GCM_Play_Service_Token",
                (sender, result) =>
                {
                    // The work runs on a pool thread because .Wait() blocks until the token update
                    // finishes.
                    Task.Run(()=>
                    {
                        // The body must contain a comma, because both parts are indexed; "a,b,c"
                        // passes only "a" and "b".
                        string[] resultArray = result.Split(',');
                        ServiceManager.AccountServiceManager.UpdateGCMToken(resultArray[0], resultArray[1]).Wait();
                    });
                }, null);

        }

        void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            var item = (MasterPageItem)e.SelectedItem;
            // Activator.CreateInstance needs a public parameterless constructor on TargetType, and
            // each selection builds a new page instead of reusing one.
            var page = (Page)Activator.CreateInstance(item.TargetType);

            Detail = new NavigationPage(page);
            // Closes the drawer after the detail is swapped.
            IsPresented = false;

        }

    }

    public class MasterPageItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public Type TargetType { get; set; }
    }

    /// <summary>
    /// Entries appear in the drawer in the order they are added, and the first title takes the
    /// current user's email at the moment the list is built.
    /// </summary>
    public class MenuListData : List<MasterPageItem>
    {
        public MenuListData()
        {
            Add(new MasterPageItem()
            {
                Title = Models.Account.CurrentUser.Current.Email,
                Icon = "ic_account_circle_black_48dp.png",
                TargetType = typeof(SignUpCourses.Views.User.UserProfilePage)
            });


            Add(new MasterPageItem()
            {
                Title = "Categories",
                Icon = "ic_pages_black_48dp.png",
                TargetType = typeof(CategoriesPage)
            });
            Add(new MasterPageItem()
            {
                Title = "Interests",
                Icon = "ic_bookmark_border_black_48dp.png",
                TargetType = typeof(InterestsPage)
            });
            Add(new MasterPageItem()
            {
                Title = "Add Course",
                Icon = "ic_AddCourse.png",
                TargetType = typeof(AddCoursePage)
            });
            Add(new MasterPageItem()
            {
                Title = "About",
                Icon = "about.png",
                TargetType = typeof(AboutPage) 
            });
            Add(new MasterPageItem()
            {
                Title = "Log Out",
                Icon = "ic_power_settings_new_black_48dp.png",
                TargetType = typeof(LogOut)
            });

        }
    }


}
