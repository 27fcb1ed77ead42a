/*
 * Base view model that gives subclasses a navigation handle, empty appearance hooks to override,
 * and an internet check.
 */
using GalaSoft.MvvmLight;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace SignUpCourses.ViewModel
{
    public class BaseViewModel : ViewModelBase
    {
        public INavigation Navigation { get; set; }


        public virtual void OnAppearing() { }
        public virtual void OnDisappearing() { }

        /// <summary>
        /// Reading this shows an error message whenever the device is offline, then returns false.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    App.ShowError("Not connected to internet");
                    return false;
                }
                return true;
            }
        }


    }
}
