/*
 * A gender choice pairing a value with a title; ToString returns the title for any text
 * formatting.
 */
using Newtonsoft.Json;

namespace SignUpCourses.Models.Account
{
    public class Gender
    {
        public string value { get; set; }
        public string title { get; set; }

        public override string ToString()
        {
            return title;
        }
    }
}
