/*
 * Profile of a Facebook user. Its properties are named in lowercase with underscores, so keys of
 * that form map onto them by name when deserialized. The picture property nests a Data object
 * holding the image url and the is_silhouette flag.
 */
namespace SignUpCourses.Models.Account
{
    public class FacebookUserModel
    {
        // Props
        public string name { get; set; }
        public Picture picture { get; set; }
        public AgeRange age_range { get; set; }
        public string email { get; set; }
        public string gender { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string id { get; set; }

        // Inner Classes
        public class Data
        {
            // Props
            public bool is_silhouette { get; set; }
            public string url { get; set; }
        }

        public class Picture
        {
            // Props
            public Data data { get; set; }
        }

        /// <summary>
        /// Only the lower bound of the age range is kept.
        /// </summary>
        public class AgeRange
        {
            // Props
            public int min { get; set; }
        }
    }
}
