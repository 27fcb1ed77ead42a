
/*
 * Id and title of a material type, as listed by MaterialTypeService.ReadTypes.
 */
namespace SignUpCourses.Models.MaterialType
{
    public class MaterialTypeModel
    {
        public int Material_Type_ID { get; set; }
        public string Material_Type_Title { get; set; }
    }
}
