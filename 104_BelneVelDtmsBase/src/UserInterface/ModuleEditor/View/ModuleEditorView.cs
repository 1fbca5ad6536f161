using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.View
{
    /// <summary>
    /// The module editor of a device's settings, hosted in a DTM tab page: the slots with their
    /// modules and subslots on the left, the catalog of modules that can be plugged on the right.
    /// Its DataContext is a <see cref="ModuleEditorViewModel"/>; the settings page writes the slots to
    /// the DTM on apply, so the view's state is the model's modified state.
    /// </summary>
    [CLSCompliant(false)]
    public class ModuleEditorView : UserControl, IDtmControl, IOwnedByDtm
    {
        private readonly TreeView slotsTree;
        private readonly CategoriesListView catalogView;
        private ModuleEditorViewModel viewModel;

        public ModuleEditorView()
        {
            var subslotTemplate = new HierarchicalDataTemplate(typeof(SlotDescription))
            {
                ItemsSource = new Binding(nameof(SlotDescription.Subslots)),
                VisualTree = CreateSlotText(),
            };
            slotsTree = new TreeView { ItemTemplate = subslotTemplate };
            catalogView = new CategoriesListView();

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var splitter = new GridSplitter { Width = 4, HorizontalAlignment = HorizontalAlignment.Stretch };
            Grid.SetColumn(slotsTree, 0);
            Grid.SetColumn(splitter, 1);
            Grid.SetColumn(catalogView, 2);
            grid.Children.Add(slotsTree);
            grid.Children.Add(splitter);
            grid.Children.Add(catalogView);
            Content = grid;

            DataContextChanged += OnDataContextChanged;
        }

        public event EventHandler OnChanged;

        public event EventHandler OnIsValidChanged;

        public event EventHandler OnModifiedChanged;

        public string DtmName { protected get; set; }

        public string DtmToolTip { protected get; set; }

        public string DtmUnit { protected get; set; }

        public bool IsValid => true;

        public bool Modified => viewModel?.Modified ?? false;

        public IDtmBase Owner { get; set; }

        public bool Visible
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Nothing to store here: the settings page writes the slots to the DTM and then resets the model.
        /// </summary>
        public void Apply()
        {
        }

        public void SetReference(object instance, PropertyInfo property)
        {
            // The editor takes its data from the DataContext, not from a bound property.
        }

        public void UpdateLocalizedStrings()
        {
        }

        private static FrameworkElementFactory CreateSlotText()
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(SlotDescription.DisplayName)));
            return text;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (viewModel != null)
            {
                viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }

            viewModel = DataContext as ModuleEditorViewModel;
            slotsTree.ItemsSource = viewModel?.Slots;
            catalogView.DataContext = viewModel?.CategoriesListViewModel;

            if (viewModel != null)
            {
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
                IsEnabled = !viewModel.IsReadOnly;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ModuleEditorViewModel.Modified))
            {
                OnModifiedChanged?.Invoke(this, System.EventArgs.Empty);
                OnChanged?.Invoke(this, System.EventArgs.Empty);
            }
            else if (e.PropertyName == nameof(ModuleEditorViewModel.IsReadOnly))
            {
                IsEnabled = !viewModel.IsReadOnly;
            }
        }
    }
}
