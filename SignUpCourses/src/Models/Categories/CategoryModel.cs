/*
 * A course category with an id, a title and an image.
 */
namespace SignUpCourses.Models.Categories
{
    public class CategoryModel
    {
        public int Category_Id { get; set; }
        public string Category_Title { get; set; }

        private string _image_url;
        public string Image_URL
        {
            get { return _image_url; }
            set
            {
                // A null or empty value becomes checklist.png, so once a value is assigned the
                // getter never returns empty; before any assignment it returns null.
                if (string.IsNullOrEmpty(value))
                {
                    _image_url = "checklist.png";
                }
                else
                {
                    _image_url = value;
                }
            }

        }

    }
}
