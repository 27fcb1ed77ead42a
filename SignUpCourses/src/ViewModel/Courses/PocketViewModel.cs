/*
 * A view model that loads the user's pocket list of courses from a service and labels each entry's
 * creation date as "Today", "Yesterday" or a day/month/year string. It also exposes commands for
 * pull-to-refresh, opening a course and removing an entry. The constructor starts the first load
 * when connected. Refresh and removal both reload the list and assign it to Pocket, whose change
 * notification lets bound views update. IsRefreshing is raised around reloads to drive a refresh
 * indicator, and a loading overlay is shown and hidden around service calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SignUpCourses.Models.Pocket;
using SignUpCourses.ServiceManager;
using Xamarin.Forms;
using SignUpCourses.Models.Courses;
using SignUpCourses.Views.Courses;
using GalaSoft.MvvmLight;
using Plugin.Connectivity;

namespace SignUpCourses.ViewModel.Courses
{
    public class PocketViewModel : BaseViewModel
    {
        //==========================
        bool _IsRefreshing;
        /// <summary>
        /// Backing store for Pocket; assign through Pocket instead so the change notification
        /// fires.
        /// </summary>
        List<PocketModel> _Pocket { get; set; }
        //==========================
        public List<PocketModel> Pocket { set { _Pocket = value; RaisePropertyChanged(() => Pocket); } get { return _Pocket; } }
        //==========================
        public bool IsRefreshing { get { return _IsRefreshing; } set { _IsRefreshing = value; RaisePropertyChanged(() => IsRefreshing); } }

		//==========================
		public PocketViewModel()
        {
            // A constructor cannot await, so the first load runs on without being awaited.
            if (IsConnected)
                LoadPocket();
            else
                App.DisplayAlert("No internet connection");
        }
        //===========================
        private async Task LoadPocket() {
            try {
                App.ShowLoading();
                Pocket = await PocketServiceManager.ReadUserPocket();
                if (Pocket != null) {
                    foreach (var item in Pocket) {
                        // An entry with no Created_On is labelled as created today.
                        if (!item.Created_On.HasValue) {
                            item.CreationDate = "Today";
                        } else {
                            if (item.Created_On.Value.Date.Equals(DateTime.Now.Date)) {
                                item.CreationDate = "Today";
                            } else {
                                // Only the Date parts are compared, so an entry made late on the
                                // day before the current day gets "Yesterday" whatever its time of
                                // day.
                                if (item.Created_On.Value.Date.AddDays(1).Equals(DateTime.Now.Date)) {
                                    item.CreationDate = "Yesterday";
                                } else {
                                    // Older dates, and any after the current day, fall through to
                                    // this format, where "/" becomes the current culture's date
                                    // separator.
                                    item.CreationDate = item.Created_On.Value.ToString("dd/MM/yyyy");
                                }
                            }
                        }
                    }
                }
                App.HideLoading();
            } catch (Exception) {
                // If the read itself throws, Pocket keeps its previous list.
                App.DisplayAlert("An Exception");
                App.HideLoading();
            }
        }
        public Command RefreshCommand {
            get {
                // Each get builds a new Command; awaiting the load keeps IsRefreshing true until
                // reading and labelling finish.
                return new Command(
                    async () => {
                        IsRefreshing = true;
                        await LoadPocket();
                        IsRefreshing = false;
                    }
                );
            }
        }
        public Command SelectedItem
        {
            get
            {
                // The command parameter is the tapped list item, used as a PocketModel.
                return new Command((item) =>
                {
                    NavigateToSelectedCourse(item);
                });
            }
        }
        public Command RemovePocket
        {
            get
            {
                return new Command((item) =>
                {
                    RemoveFromPocket(this, item);
                });
            }
        }
        //============================
        private async void NavigateToSelectedCourse(object item)
        {
            // Connectivity is checked through the plugin before any service call.
            if (!CrossConnectivity.Current.IsConnected)
            {
                App.DisplayAlert("No Internet Connection");
                return;
            }
            // The full course is fetched by Course_ID, because the info page takes a CourseModel
            // rather than the pocket entry.
            CourseModel courseInfo = await CourseServiceManager.ReadCourseById((item as PocketModel).Course_ID);
            await Navigation.PushAsync(new CourseInfoPage(courseInfo));
        }
        //===========================
        private async void RemoveFromPocket(PocketViewModel vm, object item) {
            App.ShowLoading();
            if (!CrossConnectivity.Current.IsConnected) {
                App.HideLoading();
                App.DisplayAlert("No Internet Connection");
                return;
            }
            var model = item as PocketModel;
            // Setting Is_Pocket to false is what asks the service to remove the course; only
            // Course_ID and this flag are sent in a new model.
            model.Is_Pocket = false;

            try {
                var result = await PocketServiceManager.AddRemovePocket(new PocketModel() { Course_ID = model.Course_ID, Is_Pocket = model.Is_Pocket });
                App.HideLoading();
                // Only the exact string "Success" triggers a reload; any other result is shown as
                // an error toast for 2000 ms.
                if (result == "Success") {
                    Acr.UserDialogs.UserDialogs.Instance.ShowSuccess(result, 2000);
                    IsRefreshing = true;

                    // Reloads and relabels the same way LoadPocket does, but without the loading
                    // overlay.
                    Pocket = await PocketServiceManager.ReadUserPocket();

                    if (Pocket != null) {
                        foreach (var po in Pocket) {
                            if (!po.Created_On.HasValue) {
                                po.CreationDate = "Today";
                            }
                            else {
                                if (po.Created_On.Value.Date.Equals(DateTime.Now.Date)) {
                                    po.CreationDate = "Today";
                                }
                                else {
                                    if (po.Created_On.Value.Date.AddDays(1).Equals(DateTime.Now.Date)) {
                                        po.CreationDate = "Yesterday";
                                    }
                                    else {
                                        po.CreationDate = po.Created_On.Value.ToString("dd/MM/yyyy");
                                    }
                                }
                            }
                        }
                    }
                } else
                    Acr.UserDialogs.UserDialogs.Instance.ShowError(result, 2000);
            } catch (Exception) {
                App.DisplayAlert("An Exception");
                App.HideLoading();
            }
            // Reached after success, a non-success result or a caught exception, so the refresh
            // indicator is cleared in each case.
            IsRefreshing = false;
        }
    }
}
