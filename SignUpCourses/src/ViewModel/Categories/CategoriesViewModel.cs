/*
 * Loads the category list from CategoryServiceManager into Categories for a page to bind, and
 * opens a HomePage for the category the user picks. The constructor starts the first load only
 * when IsConnected is true and otherwise shows an alert. RefreshCommand reloads and holds
 * IsRefreshing true around the load, so a pull-to-refresh indicator can follow it. Each load shows
 * a loading indicator and hides it on both success and failure.
 */
using GalaSoft.MvvmLight;
using SignUpCourses.Extensions;
using SignUpCourses.Models.Categories;
using SignUpCourses.ServiceManager;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http.Headers;
using System.Net.Http;
using DLToolkit.Forms.Controls;
using System.Runtime.CompilerServices;
using System.Windows;
using SignUpCourses.Views;

namespace SignUpCourses.ViewModel.Categories
{
    public class CategoriesViewModel : BaseViewModel
    {
        List<CategoryModel> _Categories { get; set; }
        public List<CategoryModel> Categories
        {

            set
            {
                _Categories = value;
                RaisePropertyChanged(() => Categories);

            }
            get { return _Categories; }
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

     
        public CategoriesViewModel()
        {
            // The load is not awaited, so the constructor returns before Categories is filled, and
            // the page sees the list later through the property change.
            if (IsConnected)
            {
                LoadCategories();                
            }
            else
            {
                App.DisplayAlert("No internet connection");
            }
        }

        async Task LoadCategories()
        {
            try
            {
                App.ShowLoading();

                var model = await CategoryServiceManager.ReadCategories();

                // Replacing the whole list raises the property change, so bound views redraw from
                // the new list.
                Categories = model;

                App.HideLoading();
            }
            catch (Exception)
            {
                App.DisplayAlert("An Exception");
                App.HideLoading();
            }
         
        }

        public Command RefreshCommand
        {
            get
            {
                // Each read of the property builds a new Command.
                return new Command(async () =>
                {
                    IsRefreshing = true;
                    await LoadCategories();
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
                    NavigateToSelectedCategory(item);
                });

            }
        }

        async void NavigateToSelectedCategory(object item)
        {

            // Connectivity is checked again on each selection, since the constructor's check
            // covered only the first load.
            if (!CrossConnectivity.Current.IsConnected)
            {
                App.DisplayAlert("No Internet Connection");
            }
            else
            {
                var model = item as CategoryModel;
                await Navigation.PushAsync(new HomePage(model.Category_Id, model.Category_Title));
            }
        }
    }
}
