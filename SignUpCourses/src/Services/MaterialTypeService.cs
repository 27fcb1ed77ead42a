/*
 * Fetches every material type from MaterialType/ReadAllTypes, deserializes the JSON list and
 * returns it, or null when the list is empty.
 */
using Newtonsoft.Json;
using SignUpCourses.Helpers.RestClient;
using SignUpCourses.Models.Account;
using SignUpCourses.Models.MaterialType;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SignUpCourses.Services
{
    public class MaterialTypeService
    {
        public static async Task<List<MaterialTypeModel>> ReadTypes()
        {
            var client = RestClientHelper.GetClient();
            var userId = CurrentUser.Current.User_ID;
            var url = RestClientHelper.API_URL + "MaterialType/ReadAllTypes";
            var response = await client.GetStringAsync(url);

            var lstMaterialTypes = JsonConvert.DeserializeObject<List<MaterialTypeModel>>(response);

            // A body of [] gives an empty list here, so the method returns null rather than a list
            // with no items.
            if (lstMaterialTypes.Any())
            {
                return lstMaterialTypes;
            }

            return null;
        }
    }
}
