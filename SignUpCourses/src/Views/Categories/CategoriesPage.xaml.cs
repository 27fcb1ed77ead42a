/*
 * Code-behind that loads the compiled XAML layout, titles the page and binds it to categories
 * data.
 */
using SignUpCourses.ViewModel.Categories;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SignUpCourses.Views.Categories
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesPage : BasePage
    {
        public CategoriesPage()
        {
            InitializeComponent();
            Title = "Categories";
            // Each page instance gets its own new view model.
            BindingContext = new CategoriesViewModel();
        }
    }
}
