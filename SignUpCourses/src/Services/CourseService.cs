/*
 * Calls the course endpoints of the REST API. The three reads join RestClientHelper.API_URL with a
 * path and query string, fetch the body with GetStringAsync and deserialize it with Json.NET; the
 * two list reads return null in place of an empty list. AddCourse stamps the current user's id on
 * the course and posts it through RestClient<string>.
 */
using Newtonsoft.Json;
using SignUpCourses.Helpers.RestClient;
using SignUpCourses.Models.Account;
using SignUpCourses.Models.Courses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SignUpCourses.Services
{
    public class CourseService
    {
        public static async Task<List<CourseModel>> ReadAllCourses()
        {
            var client = RestClientHelper.GetClient();
            var url = RestClientHelper.API_URL + "Course/ReadAllCourses";
            var response = await client.GetStringAsync(url);

            var lstCourses = JsonConvert.DeserializeObject<List<CourseModel>>(response);

            // An empty JSON array deserializes to an empty list, so a body of [] makes this method
            // return null.
            if (lstCourses.Any())
            {
                return lstCourses;
            }

            return null;
        }

        public static async Task<List<CourseModel>> ReadCoursesByCategory(int categoryID)
        {
            var client = RestClientHelper.GetClient();
            // The id is formatted straight into the query, so 7 gives
            // Course/ReadCourseByCategory?CategoryID=7 appended to API_URL.
            var url = RestClientHelper.API_URL + String.Format("Course/ReadCourseByCategory?CategoryID={0}", categoryID);
            var response = await client.GetStringAsync(url);

            var lstCourses = JsonConvert.DeserializeObject<List<CourseModel>>(response);

            if (lstCourses.Any())
            {
                return lstCourses;
            }

            return null;
        }

        public static async Task<CourseModel> ReadCourseById(int courseId)
        {
            var client = RestClientHelper.GetClient();
            var url = RestClientHelper.API_URL + String.Format("Course/ReadCourseById?CourseId={0}", courseId);
            var response = await client.GetStringAsync(url);

            // A single course is returned as deserialized, with no emptiness check like the list
            // reads have.
            var course = JsonConvert.DeserializeObject<CourseModel>(response);

            return course;
        }

        public static async Task<string> AddCourse(CourseModel course)
        {
            // CurrentUser.Current loads the stored user from the local repository on each access,
            // and any User_ID the caller set is overwritten.
            course.User_ID = CurrentUser.Current.User_ID;            

            // The post goes through RestClient<string> rather than the shared client from
            // GetClient, and the response comes back as a string.
            var client = new RestClient<string>();

            var response = await client.PostDataAsync(course, "Course/AddCourse");

            return response;
        }
    }
}
