// Replacement for Xamarin.FFImageLoading.Forms: a CachedImage is a plain Image here, and its
// renderer has nothing to set up.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}

namespace FFImageLoading.Forms.Droid
{
    public static class CachedImageRenderer
    {
        public static void Init() { }
    }
}
