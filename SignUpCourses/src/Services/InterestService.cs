/*
 * Reads the current user's interests with a GET request and JSON decoding, and posts a single
 * interest to the AddRemoveInterest endpoint. Both methods take the user ID from
 * CurrentUser.Current, so it must be set before either is called.
 */
using SignUpCourses.Helpers.RestClient;
using SignUpCourses.Models.Account;
using SignUpCourses.Models.Categories;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace SignUpCourses.Services
{
    public class InterestService
    {
        public static async Task<List<InterestModel>> ReadInterests()
        {
            var httpClient = RestClientHelper.GetClient();
            int userId = CurrentUser.Current.User_ID;
            var uri = RestClientHelper.API_URL + String.Format("Interests/ReadUserInterests?User_Id={0}", userId);  // пут к читалке на интерестите

            var json = await httpClient.GetStringAsync(uri);
            var interestSettings = JsonConvert.DeserializeObject<List<InterestModel>>(json);
            // Returns null instead of an empty list when the reply holds no interests.
            if (interestSettings.Any())
            {
                return interestSettings;
            }

            return null;
        }

        public static async Task<String> AddRemoveInterest(InterestObject interest)
        {
            // Changes the caller's object in place by stamping it with the current user's ID
            // before it is posted.
            interest.User_ID = CurrentUser.Current.User_ID;
            var rest = new RestClient<String>();
            var data = await rest.PostDataAsync(interest, "Interests/AddRemoveInterest");
            return data;
        }
    }
}
