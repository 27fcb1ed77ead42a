using SignUpCourses.ViewModel;
using Xamarin.Forms;

namespace SignUpCourses.Views
{
    /// <summary>
    /// The page every view derives from: hands its Navigation to the BaseViewModel in its
    /// BindingContext and forwards appearing and disappearing to it.
    /// </summary>
    public class BasePage : ContentPage
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is BaseViewModel viewModel)
                viewModel.Navigation = Navigation;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as BaseViewModel)?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (BindingContext as BaseViewModel)?.OnDisappearing();
        }
    }
}
