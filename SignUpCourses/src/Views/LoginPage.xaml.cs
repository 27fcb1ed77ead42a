/*
 * Runs a Facebook sign-in from the login page. The button swaps the page content for a web view
 * showing Facebook's OAuth dialog. Each navigation URL is checked for a redirect carrying an
 * access token, which is then used to fetch the user's profile from the Graph API. The profile is
 * deserialized, broadcast through MessagingCenter, and the main page is replaced with a fresh
 * login page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SignUpCourses.ViewModel;
using System.Threading.Tasks;
using System.Net.Http;
using SignUpCourses.Helpers.RestClient;
using SignUpCourses.Models.Account;
using Newtonsoft.Json;
using Device = Xamarin.Forms.Device;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace SignUpCourses.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : BasePage
	{
        string fb_client_id = "YOUR_FACEBOOK_APP_ID";
        public LoginPage()
		{
			InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new LoginViewModel();

        }
        private void BtnFBLogin_Clicked(object sender, EventArgs e)
        {
            App.ShowLoading();
            string url = "https://facebook.com/dialog/oauth?client_id="
                + fb_client_id
                + "&response_type=token&scope=email,public_profile&display=popup&redirect_uri=https://www.facebook.com/connect/login_success.html";

            var webView = new WebView
            {
                Source = url,
                HeightRequest = 1,
            };
            webView.Navigated += WebView_Navigated;
            // Replacing Content removes the login form; it only comes back when a new LoginPage is
            // built after the profile is fetched.
            this.Content = webView;
        }

        private async void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Runs on every navigation, including the dialog's own pages, not only the final
            // redirect.
            App.HideLoading();
            string url = ExtractAccessTokenFromUrl(e.Url);
            // An empty string marks a navigation whose URL carries no token.
            if (url != "") await GetFacebookProfileAsync(url);
        }
        private string ExtractAccessTokenFromUrl(string url)
        {
            if (url.Contains("access_token") && url.Contains("expires_in="))
            {
                // Example: "...login_success.html#access_token=abc&expires_in=5000" becomes
                // "abc&expires_in=5000", and Remove then cuts at "&expires_in=" to leave "abc".
                string first = url.Replace("https://www.facebook.com/connect/login_success.html#access_token=", "");
                return first.Remove(first.IndexOf("&expires_in="));
            }

            return "";
        }
        async Task GetFacebookProfileAsync(string accessToken)
        {
            // The environment variable replaces the Graph base URL and must end with a slash,
            // since the path is appended directly.
            var requestUrl =
                (Environment.GetEnvironmentVariable("SIGNUPCOURSES_FACEBOOK_GRAPH_URL") ?? "https://graph.facebook.com/")
                + "v2.9/me/?fields=name,picture,age_range,email,gender,first_name,last_name&scope=email&access_token="
                + accessToken;
            var client = RestClientHelper.GetClient();
            var response = await client.GetStringAsync(requestUrl);
            FacebookUserModel model = JsonConvert.DeserializeObject<FacebookUserModel>(response);
            // Subscribers receive the profile by listening for sender type string and the message
            // "FB_Login_Success".
            MessagingCenter.Send<string, FacebookUserModel>("FB_Login_Page", "FB_Login_Success", model);
            Application.Current.MainPage = new NavigationPage(new LoginPage());

        }
    }
}
