// Stand-in for Google Play Services: availability (the stand-in device has Play Services) and GCM,
// whose instance ID issues tokens. GCM's server is Google's and is not rebuilt: DeliverMessage hands
// a message to the app's listener service as GCM would, for tests and tries.
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) { return ConnectionResult.Success; }

        public bool IsUserResolvableError(int errorCode) { return false; }
    }
}

namespace Android.Gms.Gcm
{
    public static class GoogleCloudMessaging
    {
        public const string InstanceIdScope = "GCM";
    }

    public abstract class GcmListenerService : Service
    {
        public abstract void OnMessageReceived(string from, Bundle data);

        public static void DeliverMessage(string from, Bundle data)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a => a.GetTypes())
                .First(t => !t.IsAbstract && typeof(GcmListenerService).IsAssignableFrom(t));
            new Handler(Looper.MainLooper).Post(() =>
            {
                var service = (GcmListenerService)Activator.CreateInstance(type);
                service.OnCreate();
                Task.Run(() => service.OnMessageReceived(from, data));
            });
        }
    }
}

namespace Android.Gms.Gcm.Iid
{
    public class InstanceID
    {
        static readonly InstanceID _Instance = new InstanceID();

        public static InstanceID GetInstance(Context context) { return _Instance; }

        public string Id { get; } = Guid.NewGuid().ToString("N").Substring(0, 11);

        public string GetToken(string authorizedEntity, string scope, Bundle extras)
        {
            return Id + ":" + scope + "-" + authorizedEntity + "-" + Guid.NewGuid().ToString("N");
        }
    }
}
