/*
 * Code-behind for an interests page that loads its compiled XAML, sets its title and binds a new
 * InterestsViewModel.
 */
using SignUpCourses.ViewModel.Categories;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SignUpCourses.Views.Categories
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InterestsPage : BasePage
    {
        public InterestsPage()
        {
            InitializeComponent();
            Title = "Interests";
            // Each constructed page gets its own view model instance.
            BindingContext = new InterestsViewModel();
        }
    }
}
