/*
 * Models a user's interest in a category. InterestModel is the bindable form: it derives from MVVM
 * Light's ViewModelBase, so setting Is_Interested raises PropertyChanged. InterestObject carries
 * only the user id, the category id and the flag, and is what
 * InterestServiceManager.AddRemoveInterest sends.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System;

namespace SignUpCourses.Models.Categories
{
    public class InterestModel : ViewModelBase
    {
        public int User_ID { get; set; }
        public int Category_ID { get; set; }
        public string Category_Title { get; set; }

        private string _Category_Icon;
        public string Category_Icon
        {
            get { return _Category_Icon; }
            set
            {
                // A null or empty icon becomes a fixed default file name; an icon that was never
                // set still reads as null.
                if (String.IsNullOrEmpty(value))
                {
                    _Category_Icon = "ic_assignment_black_48dp.png";
                }
                else
                {
                    _Category_Icon = value;
                }
            }
        }

        private bool _Is_Interested;

        public bool Is_Interested
        {
            // The notification is raised on every set, even when the value does not change.
            set { _Is_Interested = value; RaisePropertyChanged(() => Is_Interested); }
            get
            {
                return _Is_Interested;
            }
        }
    }

    /// <summary>
    /// A plain object with no change notification, holding only the fields a request needs.
    /// </summary>
    public class InterestObject
    {
        public int User_ID { get; set; }
        public int Category_ID { get; set; }
        public bool Is_Interested { get; set; }
    }
}
