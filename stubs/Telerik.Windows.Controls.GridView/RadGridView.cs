// Stand-in for Telerik's RadGridView (Telerik.Windows.Controls.GridView), which no registry serves.
// A plain grid with only the members that src/ calls: one row per item, one cell per public property,
// the Insert key asks for a new row, and a cell raises EditEnded when its edit ends.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.GridView.Cells;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A grid that shows the items of its ItemsSource as rows of editable cells.
    /// </summary>
    public class RadGridView : ContentControl
    {
        private IEnumerable itemsSource;

        public RadGridView()
        {
            this.ItemsControl = new GridViewItemsControl(this);
            this.Content = this.ItemsControl;
        }

        /// <summary>
        /// Raised when the user asks for a new row; the NewObject that a handler sets is shown as a new row.
        /// </summary>
        public event EventHandler<GridViewAddingNewEventArgs> AddingNewDataItem;

        /// <summary>
        /// The part that holds the rows.
        /// </summary>
        public GridViewItemsControl ItemsControl { get; private set; }

        public IEnumerable ItemsSource
        {
            get
            {
                return this.itemsSource;
            }
            set
            {
                // The items are read only once, when the property is set, so items added to or
                // removed from the collection later are not shown. Telerik's grid follows
                // collections that raise INotifyCollectionChanged.
                this.itemsSource = value;
                this.ItemsControl.Items.Clear();
                if (value != null)
                {
                    foreach (object item in value)
                    {
                        this.AddRow(item);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the AddingNewDataItem handlers for a new item and shows it as a new row, its first cell in edit.
        /// The item is not added to the ItemsSource.
        /// </summary>
        internal void AddNewRow()
        {
            GridViewAddingNewEventArgs e = new GridViewAddingNewEventArgs();
            if (this.AddingNewDataItem != null)
            {
                this.AddingNewDataItem(this, e);
            }
            // If no handler sets NewObject, this stub adds no row. Telerik's grid then tries to
            // create an item of the source's item type itself.
            if (e.NewObject != null)
            {
                this.AddRow(e.NewObject).BeginEdit();
            }
        }

        private GridViewCell AddRow(object item)
        {
            StackPanel row = new StackPanel();
            row.Orientation = Orientation.Horizontal;
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(item))
            {
                row.Children.Add(new GridViewCell(item, new GridViewDataColumn() { DataMemberPath = property.Name }));
            }
            this.ItemsControl.Items.Add(row);
            return (GridViewCell)row.Children[0];
        }
    }

    /// <summary>
    /// A column of the grid: the property of the items that its cells show.
    /// </summary>
    public class GridViewDataColumn
    {
        public string DataMemberPath { get; set; }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewAddingNewEventArgs : EventArgs
    {
        public object NewObject { get; set; }
    }

    /// <summary>
    /// Holds the rows of a RadGridView; when it has keyboard focus, the Insert key asks the grid for a new row.
    /// </summary>
    public class GridViewItemsControl : ItemsControl
    {
        private RadGridView gridView;

        public GridViewItemsControl(RadGridView gridView)
        {
            this.gridView = gridView;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Insert)
            {
                e.Handled = true;
                this.gridView.AddNewRow();
            }
        }
    }

    /// <summary>
    /// One cell: shows the property that DataColumn.DataMemberPath names of its DataContext, and edits it on a double click.
    /// </summary>
    public class GridViewCell : ContentControl
    {
        public static readonly RoutedEvent EditEndedEvent = EventManager.RegisterRoutedEvent(
            "EditEnded", RoutingStrategy.Bubble, typeof(EventHandler<CellRoutedEventArgs>), typeof(GridViewCell));

        private TextBox editor;

        public GridViewCell(object dataItem, GridViewDataColumn dataColumn)
        {
            this.DataContext = dataItem;
            this.DataColumn = dataColumn;
            this.Width = 120;
            this.ShowValue();
        }

        /// <summary>
        /// Raised when an edit ends, after the typed value is written to the item; OldValue is the value from before the edit.
        /// </summary>
        public event EventHandler<CellRoutedEventArgs> EditEnded
        {
            add
            {
                this.AddHandler(EditEndedEvent, value);
            }
            remove
            {
                this.RemoveHandler(EditEndedEvent, value);
            }
        }

        public GridViewDataColumn DataColumn { get; private set; }

        private PropertyDescriptor Property
        {
            get
            {
                return TypeDescriptor.GetProperties(this.DataContext)[this.DataColumn.DataMemberPath];
            }
        }

        internal void BeginEdit()
        {
            TextBox editor = new TextBox();
            editor.Text = this.Property.Converter.ConvertToString(this.Property.GetValue(this.DataContext));
            editor.Loaded += delegate
            {
                editor.Focus();
                editor.SelectAll();
            };
            editor.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.Key == Key.Enter)
                {
                    e.Handled = true;
                    this.EndEdit();
                }
            };
            editor.LostKeyboardFocus += delegate
            {
                this.EndEdit();
            };
            this.editor = editor;
            this.Content = editor;
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (this.editor == null)
            {
                this.BeginEdit();
            }
        }

        private void EndEdit()
        {
            TextBox editor = this.editor;
            if (editor == null)
            {
                return;
            }
            this.editor = null;

            PropertyDescriptor property = this.Property;
            object oldValue = property.GetValue(this.DataContext);
            if (property.Converter.IsValid(editor.Text))
            {
                property.SetValue(this.DataContext, property.Converter.ConvertFromString(editor.Text));
            }
            this.RaiseEvent(new CellRoutedEventArgs(EditEndedEvent, oldValue));
            this.ShowValue();
        }

        private void ShowValue()
        {
            this.Content = this.Property.Converter.ConvertToString(this.Property.GetValue(this.DataContext));
        }
    }
}

namespace Telerik.Windows.Controls.GridView.Cells
{
    public class CellRoutedEventArgs : RoutedEventArgs
    {
        public CellRoutedEventArgs(RoutedEvent routedEvent, object oldValue)
            : base(routedEvent)
        {
            this.OldValue = oldValue;
        }

        public object OldValue { get; private set; }
    }
}
