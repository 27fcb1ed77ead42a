/*
 * Wraps the Xamarin.Forms Picker so it can be bound to a collection of objects instead of strings.
 * ItemsAsObject holds the source objects and Items holds their display text at matching indexes.
 * OnItemsSourceChanged rebuilds both lists, and Oc_CollectionChanged patches them on Add and
 * Remove. A change of SelectedIndex copies the object at that index into SelectedItem, optionally
 * reads SelectedValue from it, and then runs PickerSelectedIndexChanged. Setting SelectedItem from
 * a binding goes the other way and moves SelectedIndex to that object's position.
 */
using System;
using Xamarin.Forms;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Windows.Input;

namespace SignUpCourses.UI.Controls
{
    public class BindablePicker : Picker
    {
        public static BindableProperty ItemsSourceProperty = BindableProperty.Create<BindablePicker, IEnumerable>(x => x.ItemsSource, default(IEnumerable), BindingMode.OneWay, null, OnItemsSourceChanged, null, null);
        /// <summary>
        /// TwoWay, so a choice the user makes flows back to the bound source, and a value set in
        /// the source moves the picker.
        /// </summary>
        public static BindableProperty SelectedItemProperty = BindableProperty.Create<BindablePicker, object>(x => x.SelectedItem, null, BindingMode.TwoWay, null, OnSelectedItemChanged, null, null);
        /// <summary>
        /// OneWayToSource: the control only writes this value out, after reading the
        /// SelectedValuePath property off the chosen item.
        /// </summary>
        public static BindableProperty SelectedValueProperty = BindableProperty.Create<BindablePicker, object>(x => x.SelectedValue, null, BindingMode.OneWayToSource, null, null, null, null);
        public static BindableProperty SelectedValuePathProperty = BindableProperty.Create<BindablePicker, string>(x => x.SelectedValuePath, "", BindingMode.OneWay, null, null, null, null);
        public static BindableProperty DisplayPropertyProperty = BindableProperty.Create<BindablePicker, string>(x => x.DisplayProperty, "", BindingMode.OneWay, null, OnDisplayPropertyChanged, null, null);
        public static readonly BindableProperty PickerSelectedIndexChangedProperty =
    BindableProperty.Create<BindablePicker, ICommand>(w => w.PickerSelectedIndexChanged,
    null, BindingMode.OneWay);

        public ICommand PickerSelectedIndexChanged
        {
            get { return (ICommand)GetValue(PickerSelectedIndexChangedProperty); }
            set { SetValue(PickerSelectedIndexChangedProperty, value); }
        }

        public static readonly BindableProperty FontSizeProperty =
        BindableProperty.Create<BindablePicker, float>(w => w.FontSize,
        15, BindingMode.OneWay);

        public float FontSize
        {
            get { return (float)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Parallel to Items: the object at each index is the one whose text is shown at the same
        /// index in Items, so every change must touch both lists together.
        /// </summary>
        public List<object> ItemsAsObject = new List<object>();

        public BindablePicker()
        {

            // Subscribed before the command handler below; handlers run in subscription order, so
            // SelectedItem is already updated when the command receives it.
            this.SelectedIndexChanged += OnSelectedIndexChanged;
            this.SelectedIndexChanged += (sender, args) =>
            {
                if (PickerSelectedIndexChanged != null && PickerSelectedIndexChanged.CanExecute(SelectedItem))
                {

                    PickerSelectedIndexChanged.Execute(SelectedItem);
                }
            };
        }

        static void OnDisplayPropertyChanged(BindableObject bindableObject, string oldvalue, string newvalue)
        {

        }

        /// <summary>
        /// Detaches from the previous source's change notifications, attaches to the new one if it
        /// raises them, then refills both lists from scratch; a null source leaves the picker
        /// empty.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindableObject, IEnumerable oldvalue, IEnumerable newvalue)
        {
            var picker = (BindablePicker)bindableObject;


            // When old and new are the same collection, as in the rebuild from
            // Oc_CollectionChanged, the handler is removed before it is added again, so it stays
            // attached once.
            var old = oldvalue as INotifyCollectionChanged;
            if (old != null)
                old.CollectionChanged -= picker.Oc_CollectionChanged;

            var oc = newvalue as INotifyCollectionChanged;
            if (oc != null)
            {
                // Each picker follows its own source, and lets go of the one it showed before.
                oc.CollectionChanged += picker.Oc_CollectionChanged;
            }

            picker.Items.Clear();
            picker.ItemsAsObject.Clear();

            if (newvalue != null)
            {
                foreach (var c in newvalue)
                {
                    picker.ItemsAsObject.Add(c);
                    // The full fill shows each item's ToString text.
                    picker.Items.Add(c.ToString());
                }
            }
        }

        /// <summary>
        /// Keeps ItemsAsObject and Items in step for Add and Remove. Other actions, such as Reset
        /// or Replace, rebuild both lists from the source.
        /// </summary>
        void Oc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var picker = this;
            PropertyInfo pi = null;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var i in e.NewItems)
                {
                    picker.ItemsAsObject.Add(i);
                    // The property is looked up on the first new item's type and reused for the
                    // rest of the batch; when no property by that name is found, ToString is shown
                    // instead.
                    if (pi == null)
                        pi = i.GetType().GetRuntimeProperty(picker.DisplayProperty);

                    if (pi != null)
                    {
                        string value = pi.GetValue(i).ToString();
                        picker.Items.Add(value);
                    }
                    else
                        picker.Items.Add(i.ToString());
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var i in e.OldItems)
                {
                    // Removes the entry at the item's position, whatever text it shows.
                    int index = picker.ItemsAsObject.IndexOf(i);
                    // An item missing from ItemsAsObject is skipped, leaving both lists unchanged.
                    if (index >= 0)
                    {
                        picker.ItemsAsObject.RemoveAt(index);
                        picker.Items.RemoveAt(index);
                    }
                }
            }
            else
                OnItemsSourceChanged(picker, picker.ItemsSource, picker.ItemsSource);
        }

        private static void OnSelectedItemChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            var picker = bindableObject as BindablePicker;

            if (newValue != null && picker != null)
            {
                // IndexOf returns -1 when the object is not among the shown items, which clears
                // the selection.
                picker.SelectedIndex = picker.ItemsAsObject.IndexOf(newValue);
            }
            else
                picker.SelectedIndex = -1;
        }

        private void OnSelectedIndexChanged(object sender, EventArgs ev)
        {
            // SelectedIndex is -1 when nothing is chosen; with three items, only 0 to 2 pass, and
            // anything else clears SelectedItem.
            if (SelectedIndex < 0 || SelectedIndex > Items.Count - 1)
            {
                SelectedItem = null;
                return;
            }

            var picker = sender as BindablePicker;
            // Setting SelectedItem runs OnSelectedItemChanged, which maps the object back to the
            // index it came from.
            SelectedItem = picker.ItemsAsObject[SelectedIndex];

            // For example, a SelectedValuePath of Id stores the chosen item's Id value in
            // SelectedValue; with an empty path, SelectedValue is left as it was.
            if (!string.IsNullOrEmpty(SelectedValuePath))
                this.SelectedValue = SelectedItem?.GetType().GetRuntimeProperty(SelectedValuePath).GetValue(SelectedItem);
        }


        public IEnumerable ItemsSource
        {
            set { SetValue(ItemsSourceProperty, value); }
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
        }
        public string SelectedValuePath
        {
            get { return (string)GetValue(SelectedValuePathProperty); }

        }
        public object SelectedValue
        {
            set { SetValue(SelectedValueProperty, value); }
            get { return GetValue(SelectedValueProperty); }
        }
        public object SelectedItem
        {
            set { SetValue(SelectedItemProperty, value); }
            get { return GetValue(SelectedItemProperty); }
        }
        public string DisplayProperty
        {
            get { return (string)GetValue(DisplayPropertyProperty); }
            set { SetValue(DisplayPropertyProperty, value); }
        }
    }
}
