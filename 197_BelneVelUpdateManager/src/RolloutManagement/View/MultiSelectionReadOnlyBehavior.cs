namespace BelneVel.UpdateManager.RolloutManagement.View
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using CoreUtil.Windows.Interactivity.Behavior;
    using JetBrains.Annotations;
    using ViewModels;

    /// <summary>
    /// Behavior for a <see cref="MultiSelector"/> that keeps a reference to a dependency property that reflects the currently selected items
    /// allowing the readonly mode.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MultiSelectionReadOnlyBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// The identifier of the dependency property <see cref="SelectedItems"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItems", typeof(IList), typeof(MultiSelectionReadOnlyBehavior), new PropertyMetadata(new List<object>()));

        /// <summary>
        /// Gets or sets the currently selected items.
        /// </summary>
        [UsedImplicitly]
        public IList SelectedItems
        {
            // Without a bound list, every instance shares the single default List<object> from the
            // property metadata.
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectionChanged += this.OnSelectionChanged;
        }

        /// <summary>
        /// Unsubscribing keeps the grid from holding on to this behavior after it is detached.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.SelectionChanged -= this.OnSelectionChanged;
        }

        /// <summary>
        /// Mirrors the grid selection into SelectedItems in place. Removals are applied before
        /// additions, only CredentialViewModel items are added, and duplicates are skipped. The
        /// bound list must accept Add and Remove.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (var item in e.RemovedItems)
            {
                if (this.SelectedItems.Contains(item))
                {
                    this.SelectedItems.Remove(item);
                }
            }
            foreach (var item in e.AddedItems)
            {
                if (!this.SelectedItems.Contains(item) && item is CredentialViewModel)
                {
                    this.SelectedItems.Add(item);
                }
            }
        }
    }
}
