/*
 * Reads and updates the current user's pocket through the REST API. Both methods take the user id
 * from CurrentUser.Current, which loads it from the local repository. ReadUserPocket puts the id
 * in the query string and returns null for an empty list. AddRemovePocket writes the id onto the
 * entry before posting it.
 */
using Newtonsoft.Json;
using SignUpCourses.Helpers.RestClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SignUpCourses.Models.Account;
using SignUpCourses.Models.Pocket;

namespace SignUpCourses.Services
{
    public class PocketService
    {
        public static async Task<List<PocketModel>> ReadUserPocket()
        {
            var client = RestClientHelper.GetClient();

            var userId = CurrentUser.Current.User_ID;
            
            // A user id of 12 gives Pocket/ReadUserPocket?User_Id=12 appended to API_URL.
            var url = RestClientHelper.API_URL + String.Format("Pocket/ReadUserPocket?User_Id={0}", userId);
            var response = await client.GetStringAsync(url);

            var lstUserPocketcourse = JsonConvert.DeserializeObject<List<PocketModel>>(response);

            // An empty JSON array yields an empty list, which is turned into null.
            if (lstUserPocketcourse.Any())
            {
                return lstUserPocketcourse;
            }

            return null;
        }

        public static async Task<string> AddRemovePocket(PocketModel Pocket)
        {
            // Whatever User_ID the caller set is replaced, so every entry is posted for the stored
            // user.
            Pocket.User_ID =  CurrentUser.Current.User_ID;

            var client = new RestClient<string>();

            var response = await client.PostDataAsync(Pocket, "Pocket/AddRemovePocket");

            return response;
        }
    }
}
