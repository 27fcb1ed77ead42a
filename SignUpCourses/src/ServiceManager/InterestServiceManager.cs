/*
 * Forwards interest calls to InterestService. ReadInterests returns the service's list, and
 * AddRemoveInterest sends one InterestObject and returns the response text unchanged.
 */
using SignUpCourses.Models.Categories;
using SignUpCourses.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SignUpCourses.ServiceManager
{
    public class InterestServiceManager
    {
        public static async Task<List<InterestModel>> ReadInterests()
        {
            List<InterestModel> lstInterests = await InterestService.ReadInterests();

            return lstInterests;
        }

        public static async Task<string> AddRemoveInterest(InterestObject interest)
        {
            var response = await InterestService.AddRemoveInterest(interest);

            return response;
        }
    }
}
