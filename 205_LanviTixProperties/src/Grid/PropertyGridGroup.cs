/*
 * Represents one named group of property categories in the grid, with its group-level actions and
 * a flag saying whether any of its categories is showing. SetGroup removes the listeners from the
 * previous category list, installs the new list as both the displayed items and the tracked list,
 * then listens to each category's IsCategoryVisible so IsGroupVisible is recomputed on every
 * change. Clear resets the displayed state and passes the editor pool to each former category so
 * it can release its editors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Properties.Grid
{
	public class PropertyGridGroup : HeaderedItemsControl
	{
		private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Actions), typeof(IList<PropertyGridAction>), typeof(PropertyGridGroup), new PropertyMetadata(default(IList<PropertyGridAction>)));
		public static DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;
		private static readonly DependencyPropertyKey IsGroupVisiblePropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsGroupVisible), typeof(bool), typeof(PropertyGridGroup), new PropertyMetadata(default(bool)));
		public static DependencyProperty IsGroupVisibleProperty = IsGroupVisiblePropertyKey.DependencyProperty;
		/// <summary>
		/// Watches IsCategoryVisible on each category from outside, since the categories raise no
		/// event of their own for it.
		/// </summary>
		private static readonly DependencyPropertyDescriptor IsPropertyGridCategoryVisibleDescriptor = DependencyPropertyDescriptor.FromProperty(PropertyGridCategory.IsCategoryVisibleProperty, typeof(PropertyGridCategory));
		/// <summary>
		/// The list from the last SetGroup call, held apart from ItemsSource so the same category
		/// instances can be unsubscribed and cleared later.
		/// </summary>
		private IList<PropertyGridCategory> currentItems;

		static PropertyGridGroup()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGridGroup), new FrameworkPropertyMetadata(typeof(PropertyGridGroup)));
		}

		public IList<PropertyGridAction> Actions
		{
			get => (IList<PropertyGridAction>) GetValue(ActionsProperty);
			private set => SetValue(ActionsPropertyKey, value);
		}

		public bool IsGroupVisible
		{
			get => (bool) GetValue(IsGroupVisibleProperty);
			private set => SetValue(IsGroupVisiblePropertyKey, value);
		}

		/// <summary>
		/// Categories are shown as they are; any other item gets a new PropertyGridCategory as its
		/// container.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is PropertyGridCategory;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new PropertyGridCategory();
		}

		internal void SetGroup(string groupName, IList<PropertyGridCategory> items, IList<PropertyGridAction> actions)
		{
			// Listeners come off the old categories before currentItems is replaced, otherwise
			// they could never be found again.
			Unsubscribe();

			currentItems = items;
			// An empty group name gives a null Header instead of an empty string; a null name
			// stays null.
			Header = groupName == string.Empty ? null : groupName;
			ItemsSource = items;
			Actions = actions;

			Subscribe();
			// Sets the initial value, since the change listeners only report later changes.
			UpdateVisibility();
		}

		internal void Clear(ItemEditorPool editorPool)
		{
			Unsubscribe();

			// The categories are captured so they can be cleared after the bindings have been
			// reset.
			var cachedItems = currentItems;

			DataContext = null;
			ItemsSource = null;
			Header = null;
			Actions = null;

			if (cachedItems != null)
				foreach (var category in cachedItems)
					category.Clear(editorPool);
		}

		private void Subscribe()
		{
			if (currentItems == null)
				return;
			foreach (PropertyGridCategory category in currentItems)
				IsPropertyGridCategoryVisibleDescriptor.AddValueChanged(category, OnCategoryIsVisibleChanged);
		}

		private void OnCategoryIsVisibleChanged(object sender, EventArgs e)
		{
			UpdateVisibility();
		}

		private void Unsubscribe()
		{
			if (currentItems == null)
				return;
			foreach (PropertyGridCategory category in currentItems)
				IsPropertyGridCategoryVisibleDescriptor.RemoveValueChanged(category, OnCategoryIsVisibleChanged);
		}

		private void UpdateVisibility()
		{
			// True as soon as one category is visible; a null or empty list gives false.
			IsGroupVisible = currentItems != null && currentItems.Any(c => c.IsCategoryVisible);
		}
	}
}
