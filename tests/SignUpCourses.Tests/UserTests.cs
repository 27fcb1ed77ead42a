/*
 * Tests the signed-in user's menu pages end to end: interests, profile, password change,
 * navigation and log out. Each test signs a new user up on the stub server, launches the app with
 * that account remembered, acts through the views, and then checks the result on screen, on the
 * server through its API, or in the local account table.
 */
using System.Collections.Generic;
using System.Linq;
using SignUpCourses.Models.Account;
using SignUpCourses.Models.Categories;
using SignUpCourses.UI.Controls;
using SignUpCourses.Views;
using SignUpCourses.Views.Categories;
using SignUpCourses.Views.Courses;
using SignUpCourses.Views.User;
using Xamarin.Forms;
using Xunit;
using static SignUpCourses.Tests.Phone;

namespace SignUpCourses.Tests
{
    public class UserTests
    {
        /// <summary>
        /// Reads the user's interests from the server. Single throws if the category is missing or
        /// listed twice, so a wrong title fails the test at once.
        /// </summary>
        static bool ServerInterest(int userId, string category)
        {
            return Get<List<InterestModel>>("API/Interests/ReadUserInterests?User_Id=" + userId).Single(interest => interest.Category_Title == category).Is_Interested;
        }

        [Fact]
        public void Interests_ListEveryCategory_AndATapTogglesItsTickOnTheServer()
        {
            var account = SignedIn();
            Shown<CategoriesPage>();
            TapMenu("Interests");
            var page = Shown<InterestsPage>();
            var list = Find<MyListView>(page);
            Until(() => list.ItemsSource != null, "the interests");
            var titles = Labels(page);
            Assert.All(new[] { "Programming", "Design", "Languages", "Business" }, title => Assert.Contains(title, titles));
            // Each category row has one tick image. For a new user all four are hidden before any
            // tap.
            var ticks = FindAll<Image>(page, image => image.Source is FileImageSource file && file.File == "Ok_48.png");
            Assert.Equal(4, ticks.Count);
            Assert.All(ticks, tick => Assert.False(OnMain(() => tick.IsVisible)));

            TapRow(list, item => ((InterestModel)item).Category_Title == "Languages");
            // A tick is matched to its row through its binding context, which is read on the main
            // thread.
            var languages = ticks.Single(tick => OnMain(() => ((InterestModel)tick.BindingContext).Category_Title) == "Languages");
            // Waits until both the screen and the server show the change, since the tap updates
            // them separately.
            Until(() => languages.IsVisible && ServerInterest(account.User_ID, "Languages"), "the tick and the server's interest");

            // A second tap on the same row clears the interest again.
            TapRow(list, item => ((InterestModel)item).Category_Title == "Languages");
            Until(() => !languages.IsVisible && !ServerInterest(account.User_ID, "Languages"), "the interest to be taken back");
        }

        [Fact]
        public void Profile_SaveUpdatesTheServerAndTheLocalAccount()
        {
            var account = SignedIn();
            Shown<CategoriesPage>();
            TapMenu(account.Email);
            var page = Shown<UserProfilePage>();
            var entries = Entries(page);
            OnMain(() =>
            {
                // The profile's entries in page order are first name, last name and mobile. Picker
                // index 0 is stored as "m", as the check below shows.
                entries[0].Text = "Ada";
                entries[1].Text = "Lovelace";
                entries[2].Text = "0123456";
                Find<Picker>(page).SelectedIndex = 0;
            });
            Tap(page, "Save");

            Shows("[success] Success");
            // Logging in with the default password returns the server's stored fields, so the save
            // can be checked there.
            var saved = Post<AccountInfoModel>("API/Account/Login", new LoginModel { Username = account.Username, Password = "secret" });
            Assert.Equal(new[] { "Ada", "Lovelace", "0123456", "m" }, new[] { saved.Firstname, saved.Lastname, saved.Mobile_Number, saved.Gender });
            Assert.Equal("Lovelace", LocalAccount().Lastname);
        }

        [Fact]
        public void Profile_SaveWithNoGenderStoredOrPicked_KeepsItEmpty()
        {
            // The account is signed up with an empty gender, so the picker starts with nothing
            // selected.
            var account = SignUpOnServer(NewName(), gender: "");
            Remember(account);
            Launch();
            Shown<CategoriesPage>();
            TapMenu(account.Email);
            Tap(Shown<UserProfilePage>(), "Save");

            Shows("[success] Success");
            Assert.Equal("", LocalAccount().Gender);
        }

        [Fact]
        public void ChangePassword_ShowsTheServersMessageForAWrongPassword_AndReturnsToTheProfileOnSuccess()
        {
            var account = SignedIn();
            Shown<CategoriesPage>();
            TapMenu(account.Email);
            Tap(Shown<UserProfilePage>(), "Change password");
            var page = Shown<ChangePasswordPage>();
            var entries = Entries(page);
            OnMain(() =>
            {
                entries[0].Text = "not the password";
                entries[1].Text = "newsecret";
                // The new password and its confirmation differ by one letter, which must keep the
                // button disabled.
                entries[2].Text = "newsecrex";
            });
            Assert.False(OnMain(() => Button(page, "Change Password").IsEnabled));

            OnMain(() => entries[2].Text = "newsecret");
            Tap(page, "Change Password");
            // A wrong current password shows the server's message as an error, and the page stays
            // open.
            Shows("[error] Current password is incorrect.");
            Assert.IsType<ChangePasswordPage>(OnMain(Top));

            OnMain(() => entries[0].Text = "secret");
            Tap(page, "Change Password");
            Shown<UserProfilePage>();
            // A login with the new password must report Status 1.
            Assert.Equal(1, Post<AccountInfoModel>("API/Account/Login", new LoginModel { Username = account.Username, Password = "newsecret" }).Status);
        }

        [Fact]
        public void Menu_OpensEachOfItsPages()
        {
            var account = SignedIn();
            Shown<CategoriesPage>();
            TapMenu(account.Email);
            Shown<UserProfilePage>();
            TapMenu("Interests");
            Shown<InterestsPage>();
            TapMenu("Add Course");
            Shown<AddCoursePage>();
            TapMenu("About");
            Assert.Equal("About", Shown<AboutPage>().Title);
            TapMenu("Categories");
            Shown<CategoriesPage>();
            TapMenu("Log Out");
            Shown<LoginPage>();
        }

        [Fact]
        public void LogOut_StopsPushRegistration_ClearsTheAccount_AndShowsLogin()
        {
            SignedIn();
            Shown<CategoriesPage>();
            // Push registration runs as a service. This waits until it shows up among the running
            // services.
            Until(() => Android.Content.Context.RunningServices.Keys.Any(type => type.Name == "GCMRegistrationIntentService"), "push registration to start");

            TapMenu("Log Out");
            Shown<LoginPage>();
            Assert.Null(LocalAccount());
            // After log out, the registration service must no longer be running.
            Assert.DoesNotContain(Android.Content.Context.RunningServices.Keys, type => type.Name == "GCMRegistrationIntentService");
        }
    }
}
