using System;
using Xamarin.Forms;
using System.Windows.Input;

namespace SignUpCourses.UI.Controls
{
    /// <summary>
    /// Represents a CheckBox view
    /// </summary>
    public class CustomCheckBox : View
    {
        #region CheckboxChanged
        /// <summary>
        /// CommandProperty for setting Command Value.
        /// </summary>
        public static readonly BindableProperty CheckboxChangedProperty =
            BindableProperty.Create<CustomCheckBox, ICommand>(
            w => w.CheckboxChanged, null, BindingMode.OneWay);

        /// <summary>
        /// Gets or Sets Command Value.
        /// </summary>
        public ICommand CheckboxChanged
        {
            get { return (ICommand)GetValue(CheckboxChangedProperty); }
            set { SetValue(CheckboxChangedProperty, value); }
        }
        #endregion

        #region CheckProperty
        /// <summary>
        /// Specifies if the CheckBox is checked. Changing it raises the Checked event.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create<CustomCheckBox, bool>(p => p.IsChecked, true, BindingMode.TwoWay, null,
                                                          (s, o, n) => (s as CustomCheckBox).OnChecked(new EventArgs(), n));

        /// <summary>
        /// Gets or sets the is checked for the CheckBox view
        /// </summary>
        public bool IsChecked
        {
            
            // Defaults to true, so a new checkbox starts checked. The change callback runs only
            // when the value actually changes, so setting the same value raises nothing.
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        #endregion

        #region Checked Event
        /// <summary>
        /// Event called when Check value changes
        /// </summary>
        public event EventHandler Checked;

        /// <summary>
        /// Called when [checked].
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnChecked(EventArgs e, bool IsCheck)
        {
            // The Checked event fires before the command. It carries empty EventArgs, so handlers
            // read IsChecked for the new state.
            if (Checked != null)
                Checked(this, e);
            // The command receives the new checked state as a bool and runs only if CanExecute
            // accepts it.
            if (CheckboxChanged != null && CheckboxChanged.CanExecute(IsCheck))
            {
                CheckboxChanged.Execute(IsCheck);
            }
        }
        #endregion
    }
}
