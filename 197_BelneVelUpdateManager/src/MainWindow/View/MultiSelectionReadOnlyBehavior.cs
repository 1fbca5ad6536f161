/*
 * Mirrors a ListView's selection into the bound SelectedItems list. On attach it subscribes to
 * SelectionChanged and records the list's first generic type argument. On each change it removes
 * deselected items, then adds newly selected items that are not already present and are instances
 * of that type. Detaching unsubscribes the handler.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;

namespace BelneVel.UpdateManager.MainWindow.View
{
    [ExcludeFromCodeCoverage]
    public class MultiSelectionReadOnlyBehavior : Behavior<ListView>
    {
        /// <summary>
        /// If SelectedItems is not bound, the default is a List&lt;object&gt;. In that case
        /// itemType becomes object, and every added item passes the type check.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems",
            typeof(IList),
            typeof(MultiSelectionReadOnlyBehavior),
            new PropertyMetadata(new List<object>()));

        private System.Type itemType;

        public IList SelectedItems
        {
            [UsedImplicitly]
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += OnSelectionChanged;
            // The element type is read only once, at attach time, from whatever list is set at
            // that moment.
            itemType = SelectedItems.GetType().GetGenericArguments().FirstOrDefault();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            foreach (var item in args.RemovedItems)
            {
                if (SelectedItems.Contains(item))
                {
                    SelectedItems.Remove(item);
                }
            }

            foreach (var item in args.AddedItems)
            {
                // The type filter keeps items of another type out of a typed list, where IList.Add
                // would throw for a mismatched element.
                if (!SelectedItems.Contains(item) && itemType.IsInstanceOfType(item))
                {
                    SelectedItems.Add(item);
                }
            }
        }
    }
}
