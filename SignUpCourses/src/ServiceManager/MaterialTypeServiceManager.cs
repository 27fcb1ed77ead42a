/*
 * Forwards to MaterialTypeService.ReadTypes, which returns null instead of an empty list when no
 * types come back.
 */
using SignUpCourses.Models.MaterialType;
using SignUpCourses.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SignUpCourses.ServiceManager
{
    public class MaterialTypeServiceManager
    {
        public static async Task<List<MaterialTypeModel>> ReadTypes()
        {
            var lstMaterialType = await MaterialTypeService.ReadTypes();

            return lstMaterialType;
        }
    }
}
