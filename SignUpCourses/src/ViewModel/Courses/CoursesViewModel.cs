/*
 * Lists the courses of one category and opens a course's detail page when one is picked. The
 * category ID passed to the constructor is stored and reused by every load. The first load starts
 * from the constructor and later ones come from pull-to-refresh. Each load replaces Courses with
 * the service's list and then gives every course a CreationDate label of Today, Yesterday or a
 * dd/MM/yyyy date.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SignUpCourses.Models.Courses;
using SignUpCourses.ServiceManager;
using System;
using Acr.UserDialogs;
using Xamarin.Forms;
using Plugin.Connectivity;
using SignUpCourses.Views.Courses;

namespace SignUpCourses.ViewModel.Courses
{
    public class CoursesViewModel : BaseViewModel
    {
        private List<CourseModel> _Courses { get; set; }
        public List<CourseModel> Courses
        {
            set
            {
                _Courses = value;
                RaisePropertyChanged(() => Courses);
            }
            get { return _Courses; }
        }
        public string CreationDate { get; set; }
        public int Category_Id { get; set; }

        public CoursesViewModel(int Category_Id)
        {
            this.Category_Id = Category_Id;
            // The returned Task is not awaited, so construction finishes before the list arrives.
            LoadCourses();
        }
        private bool _IsRefreshing;
        private async Task LoadCourses()
        {
            if (IsConnected)
            {
                try
                {                    
                    App.ShowLoading();
                    // Courses is assigned and its change is raised before the labels below are
                    // filled in; the labels are then set on the same item objects the list holds.
                    Courses = await CourseServiceManager.ReadCoursesByCategory(Category_Id);
                    if (Courses != null)
                    {
                        foreach (CourseModel item in Courses)
                        {
                            // A missing creation time is labelled Today, the same as on the detail
                            // page.
                            if (item.Created_On == null)
                            {
                                item.CreationDate = "Today";
                            }
                            else
                            {
                                if (item.Created_On.Value.Date.Equals(DateTime.Now.Date))
                                {
                                    item.CreationDate = "Today";
                                }
                                else if (item.Created_On.Value.Date.AddDays(1).Equals(DateTime.Now.Date))
                                {
                                    item.CreationDate = "Yesterday";
                                }
                                else
                                {
                                    item.CreationDate = item.Created_On.Value.ToString("dd/MM/yyyy");
                                }

                            }
                        }
                    }
                    App.HideLoading();
                }
                catch (Exception)
                {
                    // Because the exception is caught here, RefreshCommand still goes on to reset
                    // IsRefreshing.
                    App.DisplayAlert("An Exception");
                    App.HideLoading();
                }
            }
            else
            {
                // When offline, the loader was never shown, so there is nothing to hide.
                App.DisplayAlert("No internet connection");
            }
        }
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set
            {
                _IsRefreshing = value;
                RaisePropertyChanged(() => IsRefreshing);
            }
        }
        public Command RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // IsRefreshing is set back to false when the load has finished.
                    IsRefreshing = true;
                    await LoadCourses();
                    IsRefreshing = false;
                });
            }
        }
        public Command SelectedItem
        {
            get
            {
                return new Command((item) =>
                {                    
                    NavigateToSelectedCourse(item);
                });
            }
        }
        /// <summary>
        /// When offline the current page stays. Otherwise the tapped item is cast to CourseModel
        /// and passed whole to the detail page, so no second fetch by ID is made.
        /// </summary>
        private async void NavigateToSelectedCourse(object item)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                App.DisplayAlert("No Internet Connection");
                return;
            }
            CourseModel Course = item as CourseModel;
            await Navigation.PushAsync(new CourseInfoPage(Course));
        }
    }
}
