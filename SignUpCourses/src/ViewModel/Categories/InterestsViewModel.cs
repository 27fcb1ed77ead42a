/*
 * Loads the user's interests into an observable Interests collection and lets each tap toggle one
 * interest on the server. LoadInterests checks IsConnected itself, so both the constructor and
 * RefreshCommand skip the request and show an alert when offline. ToggleInterest first flips
 * Is_Interested on the tapped model. It then sends the category ID and the new flag through
 * InterestServiceManager.AddRemoveInterest, and flips the flag back when the reply is anything
 * other than "Success".
 */
using GalaSoft.MvvmLight;
using SignUpCourses.Extensions;
using SignUpCourses.Models.Categories;
using SignUpCourses.ServiceManager;
using Plugin.Connectivity;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http.Headers;
using System.Net.Http;
using DLToolkit.Forms.Controls;
using System.Runtime.CompilerServices;
using System.Windows;

namespace SignUpCourses.ViewModel.Categories
{
    public class InterestsViewModel : BaseViewModel
    {
        ObservableCollection<InterestModel> _Interests { get; set; }
        public ObservableCollection<InterestModel> Interests
        {

            set
            {
                _Interests = value;
                RaisePropertyChanged(() => Interests);

            }
            get { return _Interests; }
        }

        bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set
            {
                _IsRefreshing = value;
                RaisePropertyChanged(() => IsRefreshing);
            }

        }

        public InterestsViewModel()
        {
            // Started without waiting, so Interests is still null when the constructor returns and
            // is filled in later through the property change.
            LoadInterests();

        }

        async Task LoadInterests()
        {

            if (IsConnected)
            {
                try
                {
                    App.ShowLoading();

                    var model = await InterestServiceManager.ReadInterests();

                    // The list returned by the service is wrapped in an ObservableCollection; the
                    // whole property is replaced, raising one change for the new collection.
                    Interests = model.ToObservableCollection();

                    App.HideLoading();
                }
                catch (Exception)
                {
                    App.DisplayAlert("An Exception");
                    App.HideLoading();
                }
            }
            else
            {
                App.DisplayAlert("No internet connection");
            }
        }

        public Command RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // IsRefreshing stays true across the awaited load and is reset even on the
                    // offline and failure paths, since LoadInterests catches its own exceptions.
                    IsRefreshing = true;
                    await LoadInterests();
                    IsRefreshing = false;
                });
            }
        }

        public Command SelectedItem
        {
            get
            {
                return new Command(item =>
                {
                    ToggleInterest(item);
                });

            }
        }

        async void ToggleInterest(object item)
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                App.DisplayAlert("No Internet Connection");
            }
            else
            {
                var obj = item as InterestModel;
                obj.Is_Interested = !(obj.Is_Interested);

                // Only the category ID and the already-flipped flag are sent, so the server
                // receives the state the user just chose.
                var Interest = new InterestObject { Category_ID = obj.Category_ID, Is_Interested = obj.Is_Interested };
                var Response = await InterestServiceManager.AddRemoveInterest(Interest);
                // A request that did not succeed flips the flag back, so it shows the server's state.
                if (Response != "Success")
                    obj.Is_Interested = !(obj.Is_Interested);
            }      

        }
    }
}
