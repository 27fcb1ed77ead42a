/*
 * A Xamarin.Forms ListView that forwards each tapped item to a bindable command, passing the item
 * as the parameter and then clearing the row selection.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace SignUpCourses.UI.Controls {
    public class MyListView : ListView {
        /// <summary>
        /// Defaults to null, so taps do nothing until a command is bound.
        /// </summary>
        public static BindableProperty ItemClickCommandProperty = BindableProperty.Create<MyListView, ICommand>(p => p.ItemClickCommand, null, BindingMode.OneWay);
        public MyListView() {
            ItemTapped += OnItemTapped;
        }
        public ICommand ItemClickCommand {
            get { return (ICommand)GetValue(ItemClickCommandProperty); }
            set { SetValue(ItemClickCommandProperty, value); }
        }
        void OnItemTapped(object sender, ItemTappedEventArgs e) {
            if (e.Item == null) return;
            // If the command is missing or CanExecute refuses the item, nothing runs and the
            // selection is left in place.
            if (ItemClickCommand != null && ItemClickCommand.CanExecute(e.Item)) {
                ItemClickCommand.Execute(e.Item); SelectedItem = null;
            }
        }
    }
}
