/*
 * Backs a form for submitting a new course. Two pickers are filled from the category and material
 * type services, three text fields hold the title, link and description, and a command sends them
 * to the course service. Both loaders turn each service record into a picker item whose value is
 * the record's numeric ID as a string and whose title is its label. The save command parses those
 * strings back to ints. Every setter that affects whether the form is complete also raises
 * IsSaveEnabled, so the bound save button re-checks its state, and a successful save replaces the
 * app's main page.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Acr.UserDialogs;
using SignUpCourses.Models.Account;
using SignUpCourses.Views.MenuItems;
using SignUpCourses.Models.Categories;
using System.Threading.Tasks;
using SignUpCourses.Models.MaterialType;
using SignUpCourses.Models.Courses;
using SignUpCourses.ServiceManager;
using System;

namespace SignUpCourses.ViewModel.Courses
{
    public class AddCourseViewModel : BaseViewModel
    {
        private string _CourseTitle;
        private string _CourseLink;
        private string _Description;

        /// <summary>
        /// Backing store for the category picker's items; each item pairs a category ID, held as a
        /// string, with the category's title.
        /// </summary>
        private ObservableCollection<Gender> _CategoryList { get; set; }
        public ObservableCollection<Gender> CategoryList
        {
            get { return _CategoryList; }
            set
            {
                _CategoryList = value;
                RaisePropertyChanged(() => CategoryList);
            }
        }
        /// <summary>
        /// The picked category; it stays null until the user chooses one, and while null
        /// IsSaveEnabled is false.
        /// </summary>
        private Gender _SelectedCategoryItem { get; set; }
        public Gender SelectedCategoryItem
        {
            get { return _SelectedCategoryItem; }
            set
            {
                _SelectedCategoryItem = value;
                RaisePropertyChanged(() => SelectedCategoryItem);
                // Picking or clearing a category can change whether saving is allowed, so
                // IsSaveEnabled is raised here as well.
                RaisePropertyChanged(() => IsSaveEnabled);
            }
        }

        private ObservableCollection<Gender> _MaterialTypeList { get; set; }
        public ObservableCollection<Gender> MaterialTypeList
        {
            get { return _MaterialTypeList; }
            set
            {
                _MaterialTypeList = value;
                RaisePropertyChanged(() => MaterialTypeList);
            }
        }
        /// <summary>
        /// The picked material type, used the same way as SelectedCategoryItem, including the extra
        /// IsSaveEnabled notice.
        /// </summary>
        private Gender _SelectedMaterialTypeItem { get; set; }
        public Gender SelectedMaterialTypeItem
        {
            get { return _SelectedMaterialTypeItem; }
            set
            {
                _SelectedMaterialTypeItem = value;
                RaisePropertyChanged(() => SelectedMaterialTypeItem);
                RaisePropertyChanged(() => IsSaveEnabled);
            }
        }


        /// <summary>
        /// A change raises only IsSaveEnabled, not CourseTitle itself; CourseLink and Description
        /// below follow the same pattern.
        /// </summary>
        public string CourseTitle
        {
            get { return _CourseTitle; }
            set
            {
                _CourseTitle = value;
                RaisePropertyChanged(() => IsSaveEnabled);
            }
        }
        public string CourseLink
        {
            get { return _CourseLink; }
            set
            {
                _CourseLink = value;
                RaisePropertyChanged(() => IsSaveEnabled);
            }
        }
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                RaisePropertyChanged(() => IsSaveEnabled);
            }
        }
        /// <summary>
        /// Both loaders are async void, so the constructor starts them and returns without waiting
        /// for either list to arrive.
        /// </summary>
        public AddCourseViewModel()
        {
            App.ShowLoading();
            LoadCategories();
            LoadMaterialType();            
            App.HideLoading();
        }
        private async void LoadMaterialType()
        {
            try
            {
                var TypeList = await MaterialTypeServiceManager.ReadTypes();
                var Types = new ObservableCollection<Gender>();
                // A null result from the service still leaves the picker with an empty collection
                // rather than null.
                if (TypeList != null)
                {
                    foreach (var item in TypeList)
                    {
                        // For example, a type with ID 3 becomes an item with value "3", which
                        // AddCourse later parses back to 3.
                        Types.Add(new Gender() { value = item.Material_Type_ID.ToString(), title = item.Material_Type_Title });
                    }
                }
                MaterialTypeList = Types;
            }

            catch (Exception)
            {
                // Any failure in the read or the mapping leaves MaterialTypeList as it was and
                // shows a generic alert.
                App.DisplayAlert("An Exception");
                App.HideLoading();
            }
        }
        /// <summary>
        /// Does the same work as LoadMaterialType for categories: each Category_Id becomes an
        /// item's value string and each Category_Title its label.
        /// </summary>
        private async void LoadCategories()
        {
            try
            {
                var CategoryItems = await CategoryServiceManager.ReadCategories();
                var Categories = new ObservableCollection<Gender>();
                if (CategoryItems != null)
                {
                    foreach (var item in CategoryItems)
                    {
                        Categories.Add(new Gender() { value = item.Category_Id.ToString(), title = item.Category_Title });
                    }
                }
                // The list is assigned once, after the loop, so the picker receives a single
                // change notice for all items.
                CategoryList = Categories;
            }
            catch (Exception)
            {
                App.DisplayAlert("An Exception");
                App.HideLoading();
            }
        }
        /// <summary>
        /// The setter only raises the change; the value is always worked out from the three text
        /// fields and the two pickers.
        /// </summary>
        public bool IsSaveEnabled
        {
            set { RaisePropertyChanged(() => IsSaveEnabled); }
            get
            {
                // The title, link and description must be filled, and a category and a material
                // type picked.
                return !string.IsNullOrWhiteSpace(CourseTitle) && !string.IsNullOrWhiteSpace(CourseLink) && !string.IsNullOrWhiteSpace(Description)
                    && SelectedCategoryItem != null && SelectedMaterialTypeItem != null;
            }
        }
        /// <summary>
        /// A new Command is built on each read. When IsConnected is false the action does nothing
        /// and shows no message.
        /// </summary>
        public Command AddCourse
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsConnected)
                    {                        
                            App.ShowLoading();
                            // int.Parse reads the selected pickers' values, which the save button
                            // requires.
                            var result = await CourseServiceManager.AddCourse(new CourseModel() {
                                Course_Title = CourseTitle,
                                Course_Link = CourseLink,
                                Category_ID = int.Parse(SelectedCategoryItem.value),
                                Material_Type_ID = int.Parse(SelectedMaterialTypeItem.value),                                
                                Description = Description, Created_On = DateTime.Now, Is_Approved = false                                                                       
                            });
                            App.HideLoading();
                            // The service answers with a string. Only the exact text Success
                            // counts as success; any other text is shown to the user as the error.
                            if (result == "Success")
                            {
                                UserDialogs.Instance.ShowSuccess(result, 2000);
                                // Waits half a second after the toast starts, then replaces
                                // MainPage, which discards this form and everything entered in it.
                                await Task.Delay(500);
                                Application.Current.MainPage = new MainPage(0, "", "Categories");
                            }
                            else
                            {
                                UserDialogs.Instance.ShowError(result, 2000);
                            }                        
                    }
                });
            }
        }
    }
}
