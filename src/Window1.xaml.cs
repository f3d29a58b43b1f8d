using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace AddNewRowToGenericListSample
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        private UndoHelper<Person> undoHelper;
        public Window1()
        {
            InitializeComponent();

            this.RadGridView1.ItemsSource = GetPersons();

            this.RadGridView1.AddingNewDataItem += new EventHandler<GridViewAddingNewEventArgs>(this.RadGridView1_AddingNewDataItem);

            // Created after ItemsSource is set, because the helper reads and casts the bound list
            // in its constructor.
            this.undoHelper = new UndoHelper<Person>(this.RadGridView1);
        }

        private void RadGridView1_AddingNewDataItem(object sender, GridViewAddingNewEventArgs e)
        {
            Person newDataItem = new Person() { ID = 0, Name = "<type name here>" };
            // Remembered so that EditEnded appends it to the list, or UndoEdit removes it again.
            this.undoHelper.DataItemCreated(newDataItem);

            e.NewObject = newDataItem;
        }

        private void RadGridView1_EditEnded(object sender, Telerik.Windows.Controls.GridView.Cells.CellRoutedEventArgs e)
        {
            GridViewCell cell = (GridViewCell)e.OriginalSource;
            bool undoUserInput = true;
            if (undoUserInput)
            {
                this.undoHelper.UndoEdit(cell, e.OldValue);
            }
            this.undoHelper.EditEnded();
        }

        private static IEnumerable GetPersons()
        {
            return new List<Person>()
                       { 
                         new Person(){ID = 1, Name = "John"}, 
                         new Person(){ID = 2, Name = "Jane"}, 
                         new Person(){ID = 3, Name = "George"}
                       };
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.PressInsertKeyOnRadGridView();
        }

        /// <summary>
        /// Move the GridView's keyboard focus to the layout panel which enables command processing. Afterwards raise the KeyDown event for the Insert key in order to insert a new row.
        /// </summary>
        private void PressInsertKeyOnRadGridView()
        {
            GridViewItemsControl owner = this.RadGridView1.ItemsControl;
            owner.Focus();
            KeyEventArgs keyDownEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Insert);
            keyDownEventArgs.RoutedEvent = UIElement.KeyDownEvent;
            InputManager.Current.ProcessInput(keyDownEventArgs);
        }
    }

    public class Person
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// This class is used to undo cell edits and to delete a new record after it has been inserted.
    /// The newly added data item is remembered in the newlyAddedDataItem field, and when its edit is undone
    /// the object is removed asynchronously and the grid is rebound.
    /// </summary>
    public class UndoHelper<TDataItem> where TDataItem : class
    {
        private RadGridView gridView;
        private TDataItem newlyAddedDataItem;
        private IList<TDataItem> items; //the objects that the grid is bound to

        public UndoHelper(RadGridView gridView)
        {
            this.gridView = gridView;
            // ItemsSource must implement IList<TDataItem>, otherwise this cast throws; items is
            // the same list the grid shows.
            this.items = (IList<TDataItem>)this.gridView.ItemsSource;
        }

        public void DataItemCreated(TDataItem item)
        {
            this.newlyAddedDataItem = item;
        }

        public void UndoEdit(GridViewCell cell, object oldCellValue)
        {
            TDataItem dataItem = (TDataItem)cell.DataContext;

            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(dataItem)[cell.DataColumn.DataMemberPath];
            descriptor.SetValue(dataItem, oldCellValue);

            // Reference identity, so an existing row with equal values never counts as the new
            // one.
            if (object.ReferenceEquals(dataItem, this.newlyAddedDataItem))
            {
                // Copied to a local because EditEnded resets the field before the queued removal
                // runs.
                TDataItem itemToDelete = this.newlyAddedDataItem;
                // Queued, so it runs after EditEnded has added the item; removing it earlier would
                // let EditEnded add it back.
                this.gridView.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.items.Remove(itemToDelete);
                    this.RebindGridView();
                }));
            }
        }

        private void RebindGridView()
        {
            // Clearing first makes the grid reread the list, since assigning the same reference
            // alone does not change the property.
            this.gridView.ItemsSource = null;
            this.gridView.ItemsSource = this.items;
        }

        public void EditEnded()
        {
            if (this.newlyAddedDataItem != null)
            {
                this.items.Add(this.newlyAddedDataItem);
            }

            // Cleared so later edits of existing rows are not treated as the new row.
            this.newlyAddedDataItem = default(TDataItem);
        }
    }
}
