/*
 * Hosts one property item in the grid, together with an editor borrowed from an ItemEditorPool,
 * and mirrors the item's IsVisible into IsItemVisible. SetItem swaps in the item, takes an editor
 * instance for the item's EditorType, listens for PropertyChanged, and loads the item into the
 * editor as the last step. ClearItem reverses this: it closes the editor, returns it to the pool,
 * and disposes the item if it is IDisposable.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Properties.Grid
{
	public class PropertyGridItem : Control
	{
		private static readonly DependencyPropertyKey PropertyItemPropertyKey = DependencyProperty.RegisterReadOnly(nameof(PropertyItem), typeof(IPropertyItem), typeof(PropertyGridItem), new PropertyMetadata(default(IPropertyItem)));
		public static DependencyProperty PropertyItemProperty = PropertyItemPropertyKey.DependencyProperty;
		private static readonly DependencyPropertyKey EditorPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Editor), typeof(IPropertyItemEditor), typeof(PropertyGridItem), new PropertyMetadata(default(IPropertyItemEditor)));
		public static DependencyProperty EditorProperty = EditorPropertyKey.DependencyProperty;
		private static readonly DependencyPropertyKey IsItemVisiblePropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsItemVisible), typeof(bool), typeof(PropertyGridItem), new PropertyMetadata(default(bool)));
		public static DependencyProperty IsItemVisibleProperty = IsItemVisiblePropertyKey.DependencyProperty;

		static PropertyGridItem()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGridItem), new FrameworkPropertyMetadata(typeof(PropertyGridItem)));
		}
		
		public bool IsItemVisible
		{
			get => (bool) GetValue(IsItemVisibleProperty);
			private set => SetValue(IsItemVisiblePropertyKey, value);
		}
		
		public IPropertyItem PropertyItem
		{
			get => (IPropertyItem) GetValue(PropertyItemProperty);
			private set => SetValue(PropertyItemPropertyKey, value);
		}

		public IPropertyItemEditor Editor
		{
			get => (IPropertyItemEditor) GetValue(EditorProperty);
			private set => SetValue(EditorPropertyKey, value);
		}

		/// <summary>
		/// The item is made the DataContext and the visibility is computed before subscribing, and
		/// the editor only loads once item, DataContext and Editor are all in place.
		/// </summary>
		internal void SetItem(IPropertyItem item, ItemEditorPool editorPool)
		{
			Unsubscribe(PropertyItem);
			
			PropertyItem = item;
			DataContext = item;
			Editor = editorPool.GetEditorInstance(item.EditorType);
			
			UpdateVisibility();
			
			Subscribe(PropertyItem);
			
			Editor.Load(PropertyItem);
		}

		internal void ClearItem(ItemEditorPool editorPool)
		{
			// A null Editor means nothing is held, either never set or already cleared, so a
			// repeated call does nothing.
			if (Editor == null)
				return;
			
			Unsubscribe(PropertyItem);

			// The editor is removed from the Editor property first, then closed, then handed back
			// to the pool for reuse.
			var editor = Editor;
			Editor = null;
			editor.Close();
			editorPool.ReleaseEditorInstance(editor);
			(PropertyItem as IDisposable)?.Dispose();
			PropertyItem = null;
			DataContext = null;

			// With PropertyItem now null, this always sets IsItemVisible to false.
			UpdateVisibility();
		}

		private void Unsubscribe(IPropertyItem propertyItem)
		{
			if (propertyItem == null)
				return;
			propertyItem.PropertyChanged -= OnItemPropertyChanged;
		}

		private void Subscribe(IPropertyItem propertyItem)
		{
			if (propertyItem == null)
				return;
			propertyItem.PropertyChanged += OnItemPropertyChanged;
		}

		private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only IsVisible changes matter; every other property change is ignored.
			if (e.PropertyName == nameof(IPropertyItem.IsVisible))
				UpdateVisibility();
		}

		private void UpdateVisibility()
		{
			IsItemVisible = PropertyItem != null && PropertyItem.IsVisible;
		}
	}
}
