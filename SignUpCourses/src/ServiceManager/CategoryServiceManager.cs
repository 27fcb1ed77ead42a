/*
 * Forwards to CategoryService.ReadCategories and returns its list as it is, including whatever the
 * service yields when no categories exist.
 */
using SignUpCourses.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using SignUpCourses.Models.Categories;

namespace SignUpCourses.ServiceManager
{
    public class CategoryServiceManager
    {
        public static async Task<List<CategoryModel>> ReadCategories()
        {
            List<CategoryModel> lstCategories = await CategoryService.ReadCategories();

            return lstCategories;
        }
    }
}
