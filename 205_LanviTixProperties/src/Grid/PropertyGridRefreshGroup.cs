/*
 * Links grid items that name the same refresh group, so that a value or metadata change on one
 * item makes the editors of the others reload. Create walks groups, then categories, then grid
 * items, sorts the items into buckets by every name that GetRefreshGroups returns, ignoring case,
 * and builds one instance per bucket. All instances from one Create call share a single
 * SharedUpdateScope. Each instance subscribes to its items' ObjectValueChanged and MetadataChanged
 * in the constructor and removes those handlers in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.Properties.Editors;

namespace LanviTix.Properties.Grid
{
	internal class PropertyGridRefreshGroup : IDisposable
	{
		private readonly SharedUpdateScope updateScope;
		private readonly List<PropertyGridItem> propertyGridItems;
		private bool disposed;

		/// <summary>
		/// Only reachable through Create; every item passed here already has its PropertyItem set.
		/// </summary>
		private PropertyGridRefreshGroup(string key, List<PropertyGridItem> propertyGridItems, SharedUpdateScope updateScope)
		{
			this.propertyGridItems = propertyGridItems;
			this.updateScope = updateScope;
			
			Key = key;

			foreach (IPropertyItem propertyItem in propertyGridItems.Select(p => p.PropertyItem))
			{
				propertyItem.ObjectValueChanged += OnObjectValueChanged;
				propertyItem.MetadataChanged += OnMetadataChanged;
			}
		}	
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public string Key { get; }
		
		public IReadOnlyList<PropertyGridItem> PropertyGridItems => propertyGridItems;

		public static IList<PropertyGridRefreshGroup> Create(IEnumerable<PropertyGridGroup> groups)
		{
			// Names are matched ignoring case, so "Size" and "size" fill the same bucket; an item
			// listing several names joins several buckets.
			Dictionary<string, List<PropertyGridItem>> temporaryGrouping = new Dictionary<string, List<PropertyGridItem>>(StringComparer.OrdinalIgnoreCase);
			
			foreach (var propertyGridItem in GetAllGridItems(groups))
			{
				foreach (var refreshGroup in propertyGridItem.PropertyItem.GetRefreshGroups())
				{					
					if (!temporaryGrouping.TryGetValue(refreshGroup, out List<PropertyGridItem> gridItems))
					{
						gridItems = new List<PropertyGridItem>(2);
						temporaryGrouping.Add(refreshGroup, gridItems);
					}

					gridItems.Add(propertyGridItem);
				}
			}

			// When no item names a refresh group, an empty array is returned and no scope is
			// created.
			if (temporaryGrouping.Count == 0)
				return Array.Empty<PropertyGridRefreshGroup>();

			// One scope for every group built here, so a refresh in one group that makes an item
			// raise change events is ignored by every other group too.
			var updateScope = new SharedUpdateScope();
			
			var refreshGroups = new List<PropertyGridRefreshGroup>(temporaryGrouping.Count);
			
			foreach (var kvp in temporaryGrouping)
			{
				refreshGroups.Add(new PropertyGridRefreshGroup(kvp.Key, kvp.Value, updateScope));
			}

			return refreshGroups;
		}

		public override string ToString()
		{
			return $"{nameof(Key)}: {Key}, {nameof(PropertyGridItems)}: {propertyGridItems.Count}";
		}

		protected virtual void Dispose(bool disposing)
		{
			// A second call returns at once; the handlers are only detached when disposing is
			// true.
			if (disposed)
				return;
			disposed = true;
			{
				if (disposing)
				{
					foreach (IPropertyItem propertyItem in propertyGridItems.Select(p => p.PropertyItem))
					{
						propertyItem.ObjectValueChanged -= OnObjectValueChanged;
						propertyItem.MetadataChanged -= OnMetadataChanged;
					}
					propertyGridItems.Clear();
				}
			}
			disposed = true;
		}

		private static IEnumerable<PropertyGridItem> GetAllGridItems(IEnumerable<PropertyGridGroup> groups)
		{
			foreach (PropertyGridGroup propertyGridGroup in groups)
			{
				// The foreach casts assume ItemsSource holds categories and each category's
				// ItemsSource holds grid items; any other element type throws an
				// InvalidCastException.
				foreach (PropertyGridCategory category in propertyGridGroup.ItemsSource)
				{
					foreach (PropertyGridItem gridItem in category.ItemsSource)
					{
						yield return gridItem;
					}
				}
			}
		}

		private void OnMetadataChanged(object sender, EventArgs e)
		{
			RefreshAll((IPropertyItem)sender);
		}

		private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
		{
			RefreshAll((IPropertyItem)sender);
		}

		private void RefreshAll(IPropertyItem sender)
		{
			// Events raised while any group in the shared scope is refreshing are dropped, which
			// stops a chain of refreshes.
			if (updateScope.IsUpdating)
				return;
			
			try
			{
				updateScope.BeginUpdate();

				// The changed item's own editor is skipped. For example, with A, B and C in group
				// "x", a change to A refreshes B and C only.
				foreach (PropertyGridItem gridItem in propertyGridItems.Where(p => p.PropertyItem != sender))
				{
					if (gridItem.Editor != null)
					{
						// Editors that can refresh do so in place; any other editor is closed and
						// loaded again with the same item.
						if (gridItem.Editor is IPropertyItemEditorRefresh editorRefresh)
						{
							editorRefresh.Refresh();
						}
						else
						{
							gridItem.Editor.Close();
							gridItem.Editor.Load(gridItem.PropertyItem);
						}
					}
				}
			}
			finally
			{
				// Runs in finally so the flag is cleared even when an editor throws.
				updateScope.EndUpdate();
			}
		}

		/// <summary>
		/// A single flag shared by reference among all refresh groups from one Create call.
		/// </summary>
		private sealed class SharedUpdateScope
		{
			public bool IsUpdating { get; private set; }
			
			public void BeginUpdate()
			{
				IsUpdating = true;
			}

			public void EndUpdate()
			{
				IsUpdating = false;
			}
		}
	}
}
