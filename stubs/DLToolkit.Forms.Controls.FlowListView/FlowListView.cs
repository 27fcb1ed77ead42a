// Replacement for DLToolkit.Forms.Controls.FlowListView: a ListView that lays FlowItemsSource out in
// rows of FlowColumnCount columns, draws each item with FlowColumnTemplate and runs
// FlowItemTappedCommand with the item that is tapped. Pull to refresh comes from ListView.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null, propertyChanged: OnFlowChanged);
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1, propertyChanged: OnFlowChanged);
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null, propertyChanged: OnFlowChanged);
        public static readonly BindableProperty FlowItemTappedCommandProperty = BindableProperty.Create(nameof(FlowItemTappedCommand), typeof(ICommand), typeof(FlowListView), null);

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(CreateRowCell);
        }

        public IList FlowItemsSource
        {
            get { return (IList)GetValue(FlowItemsSourceProperty); }
            set { SetValue(FlowItemsSourceProperty, value); }
        }

        public int FlowColumnCount
        {
            get { return (int)GetValue(FlowColumnCountProperty); }
            set { SetValue(FlowColumnCountProperty, value); }
        }

        public DataTemplate FlowColumnTemplate
        {
            get { return (DataTemplate)GetValue(FlowColumnTemplateProperty); }
            set { SetValue(FlowColumnTemplateProperty, value); }
        }

        public ICommand FlowItemTappedCommand
        {
            get { return (ICommand)GetValue(FlowItemTappedCommandProperty); }
            set { SetValue(FlowItemTappedCommandProperty, value); }
        }

        /// <summary>
        /// Regroups only when one of the three properties is set; the real control also regroups
        /// when an observable FlowItemsSource adds or removes items, so changing the same
        /// collection in place here leaves the rows as they were.
        /// </summary>
        static void OnFlowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (FlowListView)bindable;
            var rows = new List<List<object>>();
            if (listView.FlowItemsSource != null && listView.FlowColumnTemplate != null)
            {
                foreach (var item in listView.FlowItemsSource)
                {
                    if (rows.Count == 0 || rows[rows.Count - 1].Count == listView.FlowColumnCount)
                        rows.Add(new List<object>());
                    rows[rows.Count - 1].Add(item);
                }
            }
            listView.ItemsSource = rows;
        }

        Cell CreateRowCell()
        {
            var cell = new ViewCell();
            cell.BindingContextChanged += (sender, e) => cell.View = CreateRow(cell.BindingContext as IList);
            return cell;
        }

        View CreateRow(IList items)
        {
            var row = new Grid();
            for (int column = 0; column < FlowColumnCount; column++)
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            for (int column = 0; items != null && column < items.Count; column++)
            {
                var item = items[column];
                var view = (View)FlowColumnTemplate.CreateContent();
                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                // Only the command runs here; the real control also raises its FlowItemTapped
                // event.
                tap.Tapped += (sender, e) =>
                {
                    if (FlowItemTappedCommand != null && FlowItemTappedCommand.CanExecute(item))
                        FlowItemTappedCommand.Execute(item);
                };
                view.GestureRecognizers.Add(tap);
                Grid.SetColumn(view, column);
                row.Children.Add(view);
            }
            return row;
        }
    }
}
