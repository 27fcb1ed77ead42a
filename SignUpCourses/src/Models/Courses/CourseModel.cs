/*
 * A course as it is read from and sent to the course service, covering its link, material type,
 * category, approval state and creation time. Picture, Description and Category_Icon replace null
 * or empty input with fixed defaults, so each returns a value once it has been set. If one of them
 * is never set, it still returns null.
 */
using Newtonsoft.Json;
using System;

namespace SignUpCourses.Models.Courses
{
    public class CourseModel
    {
        public int Course_ID { get; set; }
        public string Course_Title { get; set; }
        public string Course_Link { get; set; }
        public int Material_Type_ID { get; set; }
        public string Material_Type_Title { get; set; }
        public int Category_ID { get; set; }
        public string Category_Title { get; set; }
        /// <summary>
        /// CourseService.AddCourse fills User_ID from the current user before posting; the other
        /// nullable fields are sent as they are.
        /// </summary>
        public int? User_ID { get; set; }
        public int? Admin_ID { get; set; }
        public bool? Is_Approved { get; set; }
        public DateTime? Created_On { get; set; }

        private string _picture;
        public string Picture
        {
            get { return _picture; }
            set {
                // An empty string counts as missing here, so setting Picture to "" reads back as
                // courses_icon.png.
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
               
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                // Setting Description to null or "" makes it read back as the text No Description.
                if (String.IsNullOrEmpty(value))
                {
                    _Description = "No Description";
                }
                else
                {
                    _Description = value;
                }
            }
        }

        private string _icon;
        public string Category_Icon
        {
            get { return _icon; }
            set
            {
                // The fallback icon differs from the one InterestModel uses for its Category_Icon.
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

        /// <summary>
        /// A plain string kept beside Created_On; neither value is computed from the other here.
        /// </summary>
        public string CreationDate { get; set; }
    }
}
