/*
 * A course entry in the current user's pocket. PocketService.ReadUserPocket reads these entries,
 * and AddRemovePocket posts one after overwriting User_ID with the current user's id. Picture and
 * Category_Icon replace null or empty input with the same defaults CourseModel uses.
 */
using Newtonsoft.Json;
using System;

namespace SignUpCourses.Models.Pocket
{
    public class PocketModel
    {
        private string _picture;
        public string Picture
        {
            get { return _picture; }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    _picture = "courses_icon.png";
                }
                else
                {
                    _picture = value;
                }
            }
        }

        private string _icon;
        public string Category_Icon
        {
            get { return _icon; }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    _icon = "ic_pages_black_48dp.png";
                }
                else
                {
                    _icon = value;
                }
            }
        }

        public int User_ID { get; set; }
        public int Course_ID { get; set; }
        public string Course_Title { get; set; }
        public string Material_Type_Title { get; set; }
        public string Category_Title { get; set; }
        public DateTime? Created_On { get; set; }
        /// <summary>
        /// This flag is posted to Pocket/AddRemovePocket with the rest of the entry; the service
        /// code itself does not read it.
        /// </summary>
        public bool Is_Pocket { get; set; }

        /// <summary>
        /// Text kept beside the nullable Created_On; neither value is derived from the other here.
        /// </summary>
        public string CreationDate { get; set; }
    }
}
