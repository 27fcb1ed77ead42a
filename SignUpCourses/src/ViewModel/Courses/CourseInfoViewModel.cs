/*
 * Shows one course and lets the user add it to their pocket list. The course either arrives as a
 * ready-made model or is fetched by ID from the course service. Both paths give it a CreationDate
 * label of Today, Yesterday or a dd/MM/yyyy date, and then call isPocketCourse. That method reads
 * the user's pocket list and sets Is_Pocket_Visible to false when the course is already in it and
 * true otherwise, so the add action appears only for courses not yet saved. A successful add also
 * hides the action.
 */
using SignUpCourses.Models.Courses;
using SignUpCourses.Models.Pocket;
using SignUpCourses.ServiceManager;
using System;
using Plugin.Connectivity;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace SignUpCourses.ViewModel.Courses
{
    public class CourseInfoViewModel : BaseViewModel
    {
        private CourseModel _Course;
        public CourseModel Course
        {
            set
            {
                _Course = value;
                RaisePropertyChanged(() => Course);
            }
            get { return _Course; }
        }
        /// <summary>
        /// True when the course is not in the user's pocket. It starts false and stays false if the
        /// device is offline during the pocket check.
        /// </summary>
        private bool _Is_Pocket_Visible;
        public bool Is_Pocket_Visible
        {
            set
            {
                _Is_Pocket_Visible = value;
                RaisePropertyChanged(() => Is_Pocket_Visible);
            }
            get { return _Is_Pocket_Visible; }
        }
        /// <summary>
        /// Loads the course asynchronously, so Course is null until LoadCourseInfo assigns it.
        /// </summary>
        public CourseInfoViewModel(int Course_ID)
        {
            LoadCourseInfo(Course_ID);
        }
        /// <summary>
        /// Sets CreationDate on the passed-in model in place before storing it; a null Created_On
        /// is labelled Today.
        /// </summary>
        public CourseInfoViewModel(CourseModel Course)
        {
            if (Course.Created_On == null)
            {
                Course.CreationDate = "Today";
            }
            else
            {
                if (Course.Created_On.Value.Date.Equals(DateTime.Now.Date))
                {
                    Course.CreationDate = "Today";
                }
                else if (Course.Created_On.Value.Date.AddDays(1).Equals(DateTime.Now.Date))
                {
                    // With today's date as the reference, a course created one day earlier matches
                    // here and reads Yesterday; a course created two days earlier falls through to
                    // the formatted date.
                    Course.CreationDate = "Yesterday";
                }
                else
                {
                    Course.CreationDate = Course.Created_On.Value.ToString("dd/MM/yyyy");
                }

            }
            this.Course = Course;
            // Runs only after Course is set, because isPocketCourse compares each pocket entry
            // against Course.Course_ID.
            isPocketCourse();
        }

        private async void LoadCourseInfo(int Course_ID)
        {
            // When offline, nothing is fetched and Course stays null.
            if (IsConnected)
            {                
                try
                {
                    var response = await CourseServiceManager.ReadCourseById(Course_ID);
                
                    // The same date labels as the constructor; a null response from the service
                    // throws here and shows the alert.
                    if (response.Created_On == null)
                    {
                        response.CreationDate = "Today";
                    }
                    else
                    {
                        if (response.Created_On.Value.Date.Equals(DateTime.Now.Date))
                        {
                            response.CreationDate = "Today";
                        }
                        else if (response.Created_On.Value.Date.AddDays(1).Equals(DateTime.Now.Date))
                        {
                            response.CreationDate = "Yesterday";
                        }
                        else
                        {
                            response.CreationDate = response.Created_On.Value.ToString("dd/MM/yyyy");
                        }

                    }
                    Course = response;

                    // Reached only after a successful load, so Course is set when the pocket check
                    // runs.
                    isPocketCourse();
                }
                catch (Exception)
                {
                    App.DisplayAlert("An Exception");
                }
            }
            else
            {
                App.DisplayAlert("No internet connection");
            }
        }
        public Command ViewCourseCommand
        {
            get
            {
                return new Command(() =>
                {                    
                    // Nothing opens while Course is still loading, or when Course_Link is not an
                    // absolute URI.
                    if (Uri.TryCreate(Course?.Course_Link, UriKind.Absolute, out Uri link))
                        Device.OpenUri(link);
                });
            }
        }
        public Command AddToPocket
        {
            get
            {
                return new Command(() =>
                {
                    AddCourseToPocket();
                });
            }
        }
        /// <summary>
        /// Marks the course as pocketed through the shared add/remove call, with Is_Pocket set to
        /// true.
        /// </summary>
        private async void AddCourseToPocket()
        {
            App.ShowLoading();
            // The loader is shown before the connectivity check, so the offline return and both
            // service answers each hide it again.
            if (!CrossConnectivity.Current.IsConnected)
            {
                App.HideLoading();
                App.DisplayAlert("No Internet Connection");
                return;
            }
            var result = await PocketServiceManager.AddRemovePocket(new PocketModel() { Course_ID = Course.Course_ID, Is_Pocket = true });
            if (result == "Success")
            {
                App.HideLoading();
                // Hides the add action at once, which matches what isPocketCourse would now find.
                Is_Pocket_Visible = false;
                UserDialogs.Instance.ShowSuccess(result, 2000);
            }
            else
            {
                App.HideLoading();
                UserDialogs.Instance.ShowError(result, 2000);
            }

        }
        /// <summary>
        /// Walks the pocket list in order and stops at the first entry whose Course_ID matches.
        /// </summary>
        private async void isPocketCourse()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                App.DisplayAlert("No Internet Connection");
                return;
            }
            var CourseList = await PocketServiceManager.ReadUserPocket();
            if (CourseList != null)
            {
                foreach (PocketModel item in CourseList)
                {
                    if (item.Course_ID == Course.Course_ID)
                    {
                        Is_Pocket_Visible = false;
                        return;
                    }
                }
            }
            // Reached when the list is null, empty or contains no matching course.
            Is_Pocket_Visible = true;
        }
    }

}
