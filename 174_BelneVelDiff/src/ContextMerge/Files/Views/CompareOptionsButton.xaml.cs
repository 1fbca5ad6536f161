/*
 * A user control that exposes context menu entries, an icon, a tooltip and a selected item as
 * dependency properties for XAML binding. Whenever SelectedItem changes, its callback copies the
 * new value into the CommandParameter of every entry currently in ContextMenuEntries, so the
 * entries' commands act on the selected item.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using BelneVel.Diff.ContextMerge.Files.ViewModels;

namespace BelneVel.Diff.ContextMerge.Files.Views
{
    /// <summary>
    /// Logique d'interaction pour CompareOptionsButton.xaml
    /// </summary>
    public partial class CompareOptionsButton : UserControl
    {
        /// <summary>
        /// Registered without a default value; the constructor gives each instance its own
        /// collection.
        /// </summary>
        public static readonly DependencyProperty ContextMenuEntriesProperty = DependencyProperty.Register(
           "ContextMenuEntries",
           typeof(ObservableCollection<ButtonContextMenuViewModel>),
           typeof(CompareOptionsButton),
           new PropertyMetadata());

        /// <summary>
        /// The only property here with a change callback; its value is forwarded to the menu
        /// entries.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem",
            typeof(object),
            typeof(CompareOptionsButton),
            new PropertyMetadata(OnSelectedItemChangedCallback));

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon",
            typeof(string),
            typeof(CompareOptionsButton),
            new PropertyMetadata());

        public static readonly DependencyProperty TooltipProperty = DependencyProperty.Register(
            "Tooltip",
            typeof(string),
            typeof(CompareOptionsButton),
            new PropertyMetadata());

        public CompareOptionsButton()
        {
            this.InitializeComponent();

            // Each control gets its own empty list, since the property metadata supplies no
            // default.
            this.ContextMenuEntries = new ObservableCollection<ButtonContextMenuViewModel>();
        }

        public ObservableCollection<ButtonContextMenuViewModel> ContextMenuEntries
        {
            get { return (ObservableCollection<ButtonContextMenuViewModel>)GetValue(ContextMenuEntriesProperty); }
            set { SetValue(ContextMenuEntriesProperty, value); }
        }

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public string Tooltip
        {
            get { return (string)GetValue(TooltipProperty); }
            set { SetValue(TooltipProperty, value); }
        }

        /// <summary>
        /// Runs on every SelectedItem change, including a change to null. Entries added to the list
        /// later keep their earlier CommandParameter until SelectedItem changes again.
        /// </summary>
        private static void OnSelectedItemChangedCallback(
            DependencyObject dependencyObject, 
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // If command parameter is null, some buttons can be disabled.
            var element = dependencyObject as CompareOptionsButton;
            // The callback is static and shared by all instances, so the sender is cast back to
            // this control first.
            if (element != null)
            {
                foreach (var contextMenu in element.ContextMenuEntries)
                {
                    contextMenu.CommandParameter = dependencyPropertyChangedEventArgs.NewValue;
                }
            }
        }
    }
}
