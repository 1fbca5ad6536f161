/*
 * Mirrors a ListView's selection into the list bound to SelectedItems. It adds and removes items
 * as the selection changes rather than replacing the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;
using BelneVel.UpdateManager.BundleManagement.ViewModel;

namespace BelneVel.UpdateManager.BundleManagement.View
{
    [ExcludeFromCodeCoverage]
    public class MultiSelectionReadOnlyBehavior : Behavior<ListView>
    {
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(MultiSelectionReadOnlyBehavior),
                new PropertyMetadata(new List<object>()));

        public IList SelectedItems
        {
            [UsedImplicitly]
            get => (IList) GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // The handler is attached here and removed in OnDetaching, so a detached behavior no
            // longer updates the list.
            AssociatedObject.SelectionChanged += OnSelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Removals are applied before additions. Items are added once, and only if they are
            // package or instruction view models, so other selected rows never enter the list.
            foreach (var removedItem in e.RemovedItems)
                if (SelectedItems.Contains(removedItem))
                    SelectedItems.Remove(removedItem);
            foreach (var addedItem in e.AddedItems)
                if (!SelectedItems.Contains(addedItem))
                    if (addedItem is PackageViewModel || addedItem is InstructionViewModel)
                        SelectedItems.Add(addedItem);
        }
    }
}
