using Android.App;
using Android.Gms.Gcm;
using Android.OS;

namespace SignUpCourses.Droid.Services
{
    /// <summary>
    /// Receives the push messages; their JSON payload goes to the app as "Courses_Notification".
    /// </summary>
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class GCMListenerService : GcmListenerService
    {
        public override void OnMessageReceived(string from, Bundle data)
        {
            Xamarin.Forms.MessagingCenter.Send<string, string>("GCM", "Courses_Notification", data.GetString("message"));
        }
    }
}
