/*
 * Fetches the current user's categories with a GET request that carries the user ID in the query
 * string. The JSON reply is decoded into a list of CategoryModel items.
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
    public class CategoryService
    {
        public static async Task<List<CategoryModel>> ReadCategories()
        {
            var httpClient = RestClientHelper.GetClient();
            var uri = RestClientHelper.API_URL + String.Format("Category/ReadAllCategories?UserId={0}", CurrentUser.Current.User_ID);

            var json = await httpClient.GetStringAsync(uri);
            var categories = JsonConvert.DeserializeObject<List<CategoryModel>>(json);
            // An empty list is turned into null, so callers must check for null rather than for an
            // empty list.
            if (categories.Any())
            {
                return categories;
            }

            return null;
        }
    }
}
