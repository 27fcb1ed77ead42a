using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Gms.Gcm.Iid;

namespace SignUpCourses.Droid.Services
{
    /// <summary>
    /// Gets this device's GCM token and hands it to the app as "token,instanceId".
    /// </summary>
    [Service(Exported = false)]
    public class GCMRegistrationIntentService : IntentService
    {
        const string SenderId = "YOUR_GCM_SENDER_ID";

        protected override void OnHandleIntent(Intent intent)
        {
            var instanceID = InstanceID.GetInstance(this);
            var token = instanceID.GetToken(SenderId, GoogleCloudMessaging.InstanceIdScope, null);

            Xamarin.Forms.MessagingCenter.Send<string, string>("GCM", "GCM_Play_Service_Token", token + "," + instanceID.Id);
        }
    }
}
