/*
 * Drives the app's login and sign-up screens and checks each outcome against the page shown, the
 * account the app keeps locally and the in-memory API server. Server accounts outlive each test,
 * and a repeated user name, email or mobile number is refused, so every test takes fresh names
 * from NewName. The [page] lines that Shows and Count look for are the ones the activity stub
 * prints.
 */
using SignUpCourses.Models.Account;
using SignUpCourses.Views;
using SignUpCourses.Views.Categories;
using System.Threading;
using Xamarin.Forms;
using Xunit;
using static SignUpCourses.Tests.Phone;

namespace SignUpCourses.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Clearing the remembered account before launching makes the app open on LoginPage rather
        /// than on the menu.
        /// </summary>
        static LoginPage LoggedOut()
        {
            Remember(null);
            Launch();
            return Shown<LoginPage>();
        }

        [Fact]
        public void Login_WithUsernameAndPassword_OpensCategories_AndRemembersTheAccount()
        {
            var name = NewName();
            var account = SignUpOnServer(name, "pass1");
            var login = LoggedOut();

            Type(login, "Username", name);
            Type(login, "Password", "pass1");
            Tap(login, "Login");

            Shown<CategoriesPage>();
            // The app must save the User_ID from the server's login answer, which is the ID the
            // account got on sign-up.
            Assert.Equal(account.User_ID, LocalAccount().User_ID);
            Assert.True(LocalAccount().RememberMe);
        }

        [Fact]
        public void Login_WithAWrongPasswordOrUnknownName_SaysIncorrect()
        {
            var name = NewName();
            SignUpOnServer(name, "right");
            var login = LoggedOut();

            // The server answers a wrong password with status 6 and an unknown name with status 7;
            // both must give the same alert and store no account.
            Type(login, "Username", name);
            Type(login, "Password", "wrong");
            Tap(login, "Login");
            Shows("[alert] SignUp: Username or password is incorrect.");

            Assert.Null(LocalAccount());

            login = LoggedOut();
            Type(login, "Username", NewName());
            Type(login, "Password", "right");
            Tap(login, "Login");
            Shows("[alert] SignUp: Username or password is incorrect.");
            Assert.IsType<LoginPage>(OnMain(Top));
        }

        static SignupPage SignupForm()
        {
            Tap(LoggedOut(), "SignUp");
            return Shown<SignupPage>();
        }

        static void Fill(SignupPage page, string name, string email, string phone)
        {
            Type(page, "Username", name);
            Type(page, "Email", email);
            Type(page, "Phone", phone);
            Type(page, "Password", "pw");
            var gender = Find<Picker>(page);
            OnMain(() => gender.SelectedIndex = 1);
        }

        [Fact]
        public void SignUp_RegistersTheUser_AndOpensCategories()
        {
            var page = SignupForm();
            var name = NewName();
            Fill(page, name, name + "@mail.example", "555" + name);
            Tap(page, "SignUp");

            Shown<CategoriesPage>();
            Assert.Equal(name, LocalAccount().Username);
            Assert.Equal("f", LocalAccount().Gender);
            // A server login with the typed name and password must give status 1, so the account
            // was created with that password.
            var login = Post<AccountInfoModel>("API/Account/Login", new LoginModel { Username = name, Password = "pw" });
            Assert.Equal(1, login.Status);
        }

        [Fact]
        public void SignUp_ButtonIsEnabledOnlyWhenEveryFieldAndAGenderAreSet()
        {
            var page = SignupForm();
            var button = Button(page, "SignUp");
            Assert.False(OnMain(() => button.IsEnabled));
            Type(page, "Username", "someone");
            Type(page, "Email", "someone@mail.example");
            Type(page, "Phone", "123");
            Type(page, "Password", "pw");
            Assert.False(OnMain(() => button.IsEnabled));

            OnMain(() => Find<Picker>(page).SelectedIndex = 0);
            Assert.True(OnMain(() => button.IsEnabled));

            // An email of only a space counts as empty and turns the button off.
            Type(page, "Email", " ");
            Assert.False(OnMain(() => button.IsEnabled));
        }

        [Theory]
        [InlineData("username", "[alert] SignUp: Username is exists.")]
        [InlineData("email", "[alert] SignUp: Email address is exists.")]
        [InlineData("phone", "[alert] SignUp: Phone number is exists.")]
        public void SignUp_WithATakenUsernameEmailOrPhone_SaysWhichIsTaken(string taken, string alert)
        {
            var existing = NewName();
            SignUpOnServer(existing, mobile: "777" + existing);
            var page = SignupForm();
            var name = NewName();
            // Only the field named by taken is built from the existing name; the server checks
            // user name, then email, then mobile number, so each case gets its own status (2, 3 or
            // 4) and its own alert.
            Fill(page, taken == "username" ? existing : name, (taken == "email" ? existing : name) + "@mail.example", "777" + (taken == "phone" ? existing : name));
            Tap(page, "SignUp");

            Shows(alert);
            Assert.IsType<SignupPage>(Top());
            Assert.Null(LocalAccount());
        }

        static void LogInWithFacebook(LoginPage login)
        {
            Tap(login, "LOGIN WITH FACEBOOK");
            var webView = Find<WebView>(login);
            OnMain(() => webView.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, webView.Source,
                "https://www.facebook.com/connect/login_success.html#access_token=TOKEN123&expires_in=5183999", WebNavigationResult.Success)));
            Shown<CategoriesPage>();
        }

        [Fact]
        public void FacebookLogin_RegistersTheUser_AndLetsThemBackIn()
        {
            LogInWithFacebook(LoggedOut());
            var account = LocalAccount();
            Assert.Equal("fb.user@signupcourses.example", account.Email);
            Assert.Equal("Test", account.Firstname);
            Assert.Equal("m", account.Gender);

            TapMenu("Log Out");
            LogInWithFacebook(Shown<LoginPage>());
            // Register finds the earlier Facebook account with the same email and returns it
            // instead of adding another, so the User_ID stays the same.
            Assert.Equal(account.User_ID, LocalAccount().User_ID);
            // Only the newest login page answers the login: the menu page opens once for each.
            Thread.Sleep(500);
            // The pause lets a Show already posted to the main looper print first, so an extra
            // [page] line would be counted.
            Assert.Equal(2, Count("[page] MainPage > CategoriesPage"));
        }
    }
}
