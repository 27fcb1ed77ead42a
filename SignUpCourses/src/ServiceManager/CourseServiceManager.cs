/*
 * Static wrappers that await the matching CourseService call and return its result untouched. The
 * list reads therefore give null, not an empty list, when the server returns no courses. AddCourse
 * posts under the current user's id.
 */
using SignUpCourses.Models.Courses;
using SignUpCourses.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SignUpCourses.ServiceManager
{
    public class CourseServiceManager
    {
        public static async Task<List<CourseModel>> ReadAllCourses()
        {
            var lstCourses = await CourseService.ReadAllCourses();

            return lstCourses;
        }

		/// <summary>
		/// The category id is forwarded without any check; the service formats it into the query
		/// string.
		/// </summary>
		public static async Task<List<CourseModel>> ReadCoursesByCategory(int categoryID)
		{
			var lstCourses = await CourseService.ReadCoursesByCategory(categoryID);

			return lstCourses;
		}

		public static async Task<CourseModel> ReadCourseById(int courseId)
        {
            var course = await CourseService.ReadCourseById(courseId);

            return course;
        }

        public static async Task<string> AddCourse(CourseModel course)
        {
            var response = await CourseService.AddCourse(course);

            return response;
        }
    }
}
