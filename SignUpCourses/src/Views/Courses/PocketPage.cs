using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalaSoft.MvvmLight;
using Acr.UserDialogs;
using SignUpCourses.ViewModel.Courses;
using DLToolkit.Forms.Controls;
using SignUpCourses.UI.Controls;

namespace SignUpCourses.Views.Courses
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PocketPage : BasePage
    {
        public PocketPage()
        {
            InitializeComponent();

            Title = "Pocket";

            // The XAML bindings (Pocket, IsRefreshing, RefreshCommand, SelectedItem and each row's
            // RemovePocket) resolve here.
            BindingContext = new PocketViewModel();
        }
    }
}
