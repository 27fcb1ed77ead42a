/*
 * Starts the Xamarin.Forms app on a page chosen from the intent extras "Page", "ParamID" and
 * "ParamStr", or on "Categories" with ID 0 when they are absent. It listens on MessagingCenter for
 * messages that start or stop the GCM registration service, and for course notifications whose
 * JSON payload chooses a new page and parameters. A notification either reloads the app in this
 * activity or, if the activity is already destroyed, launches a new MainActivity with the same
 * extras, which then runs OnCreate again.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Gms.Common;
using Newtonsoft.Json;
using Android.Util;
using Newtonsoft.Json.Linq;
using SignUpCourses;

namespace SignUpCourses.Droid
{
    /// <summary>
    /// Listing orientation and screen size here means rotation does not recreate the activity, so
    /// OnCreate and its subscriptions do not run again on rotation.
    /// </summary>
    [Activity(Label = "SignUp", MainLauncher = true, Icon = "@drawable/ic_launcher", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
           

            // These are set before base.OnCreate so the base activity can use them when it builds
            // its layout.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            // Forms must be initialised before the plugin inits and before LoadApplication.
            Xamarin.Forms.Forms.Init(this, bundle);

            Acr.UserDialogs.UserDialogs.Init(this);
            FFImageLoading.Forms.Droid.CachedImageRenderer.Init();

            // An earlier activity's handlers are removed first, so only this activity answers.
            Xamarin.Forms.MessagingCenter.Unsubscribe<string, string>("Main", "GCM_Play_Service");
            Xamarin.Forms.MessagingCenter.Unsubscribe<string, string>("Main", "GCM_Play_Service_STOP");
            Xamarin.Forms.MessagingCenter.Unsubscribe<string, string>("App", "Courses_Notification");

            Xamarin.Forms.MessagingCenter.Subscribe<string, string>("Main", "GCM_Play_Service", (sender, success) =>
            {
               



                // If Play Services are missing, the service is not started, and
                // IsPlayServicesAvailable may also finish the activity.
                if (IsPlayServicesAvailable())
                {
                    // Start service and return 
                    var gcmIntent = new Intent(this, typeof(SignUpCourses.Droid.Services.GCMRegistrationIntentService));
                    StartService(gcmIntent);
                }
            });

            Xamarin.Forms.MessagingCenter.Subscribe<string, string>("Main", "GCM_Play_Service_STOP", (sender, success) =>
            {
                // Stop service and return 
                var gcmIntent = new Intent(this, typeof(SignUpCourses.Droid.Services.GCMRegistrationIntentService));
                StopService(gcmIntent);
            });

            // Extras are null when the activity is opened from the launcher. The notification
            // handler captures these same variables, so it later sees the defaults applied below.
            string currentPage = this.Intent.GetStringExtra("Page");
            string paramID = this.Intent.GetStringExtra("ParamID");
            string paramStr = this.Intent.GetStringExtra("ParamStr");

            Xamarin.Forms.MessagingCenter.Subscribe<string, string>("App", "Courses_Notification", (sender, result) =>
            {
                this.RunOnUiThread(() =>
                {
                    // The payload must carry ActionType, ID and ParamStr, and ID must parse as an
                    // int for the call below.
                    JObject json = JObject.Parse(result);
                    string ActionType = json["ActionType"].ToString();
                    paramID = json["ID"].ToString();
                    paramStr = json["ParamStr"].ToString();
                    // For any other ActionType, currentPage keeps its earlier value, such as
                    // "Categories" from the defaults or the page from the last notification.
                    if (ActionType == "NewCourses")
                    {
                        currentPage = "CategoryCoursesPage";
                    }
                    else if (ActionType == "CourseApproval_Accepted")
                    {
                        currentPage = "ViewCourse";
                    }

                    // A destroyed activity cannot host the app, so its extras are passed to a new
                    // activity, which reads them back when OnCreate starts.
                    if (this.IsDestroyed)
                    {
                        //restart your Activity
                        var intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Page", currentPage);
                        intent.PutExtra("ParamID", paramID);
                        intent.PutExtra("ParamStr", paramStr);
                        StartActivity(intent);
                    }
                    else
                    {
                        // For example, ActionType "CourseApproval_Accepted" with ID "42" gives
                        // App(42, paramStr, "ViewCourse").
                        LoadApplication(new App(int.Parse(paramID), paramStr, currentPage));
                    }
                });
                
            });
                       

           
            // A plain launcher start gives App(0, null, "Categories").
            currentPage = currentPage == null ? "Categories" : currentPage;
            paramID = paramID == null ? "0" : paramID;

            
           
            LoadApplication(new App(int.Parse(paramID), paramStr, currentPage));
        }

        protected override void OnDestroy()
        {
            // An IllegalStateException from the base teardown is logged at debug level and not
            // rethrown.
            try
            {
                base.OnDestroy();
            }
            catch (Java.Lang.IllegalStateException ex)
            {
                Android.Util.Log.Debug("MainActivity.OnDestroy", ex, "The activity was destroyed twice");
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Returns true only when the check reports Success. Otherwise it returns false and also
        /// finishes the activity when the user cannot resolve the error.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            var resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (!GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    Finish();
                }
                return false;
            }
            return true;
        }
       
    }
}
