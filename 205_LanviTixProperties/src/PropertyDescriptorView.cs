using System;
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties.Grid;
using PropertyItem = LanviTix.Properties.Grid.PropertyItem;

namespace LanviTix.Properties
{
    /// <summary>
    /// Represents a control that shows property value.
    /// </summary>
    public class PropertyDescriptorView : Control
    {
        /// <summary>
        /// Backing store for the <see cref="Editor"/> property.
        /// </summary>
        private static readonly DependencyPropertyKey EditorPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(Editor),
                                                typeof(Control),
                                                typeof(PropertyDescriptorView),
                                                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="Editor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditorProperty =
            EditorPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="Environment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EnvironmentProperty =
            DependencyProperty.Register(nameof(Environment),
                                        typeof(PropertyGridEnvironment),
                                        typeof(PropertyDescriptorView),
                                        new PropertyMetadata(
                                        null,
                                        (d, _) => (d as PropertyDescriptorView)?.Update()));

        /// <summary>
        /// Identifies the <see cref="EditorSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditorSelectorProperty =
            DependencyProperty.Register(nameof(EditorSelector),
                                        typeof(IEditorSelector),
                                        typeof(PropertyDescriptorView),
                                        new PropertyMetadata(
                                        null,
                                        (d, _) => (d as PropertyDescriptorView)?.Update()));

        /// <summary>
        /// Identifies the <see cref="PropertyDescriptor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyDescriptorProperty =
            DependencyProperty.Register(nameof(PropertyDescriptor),
                                        typeof(IPropertyDescriptor),
                                        typeof(PropertyDescriptorView),
                                        new PropertyMetadata(
                                        null,
                                        (d, _) => (d as PropertyDescriptorView)?.Update()));

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty =
            DependencyProperty.Register(nameof(ViewMode),
                                        typeof(PropertyViewMode),
                                        typeof(PropertyDescriptorView),
                                        new PropertyMetadata(PropertyViewMode.Standalone));

        /// <summary>
        /// Holds reusable property editors pool.
        /// </summary>
        private static readonly ItemEditorPool EditorsPool = new ItemEditorPool();

        /// <summary>
        /// Holds the item currently shown for this property.
        /// </summary>
        private PropertyDescriptorViewItem currentItem;

        /// <summary>
        /// Static constructor of <see cref="PropertyDescriptorView"/>.
        /// </summary>
        static PropertyDescriptorView()
        {
            // Ties the control to a default style keyed by its own type, which is where the editor
            // is expected to be presented.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyDescriptorView), new FrameworkPropertyMetadata(typeof(PropertyDescriptorView)));
        }

        /// <summary>
        /// Creates a new instance of the PropertyDescriptorView control.
        /// </summary>
        public PropertyDescriptorView()
        {
            // Loaded and Unloaded can each fire more than once as the control moves in and out of
            // the visual tree; every call rebuilds or releases the item, so no editor stays held
            // while detached.
            AddHandler(UnloadedEvent, new RoutedEventHandler(OnUnloaded));
            AddHandler(LoadedEvent, new RoutedEventHandler(OnLoaded));
        }

        /// <summary>
        /// Gets or sets the property descriptor.
        /// </summary>
        /// <value>
        /// The property descriptor.
        /// </value>
        public IPropertyDescriptor PropertyDescriptor
        {
            // Changing the descriptor rebuilds the editor through the change callback; ViewMode
            // has no such callback and is read only when the next item is created.
            get => (IPropertyDescriptor)GetValue(PropertyDescriptorProperty);
            set => SetValue(PropertyDescriptorProperty, value);
        }

        /// <summary>
        /// Gets or sets the current view mode.
        /// </summary>
        /// <value>
        /// The current view mode.
        /// </value>
        public PropertyViewMode ViewMode
        {
            get => (PropertyViewMode)GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        /// <summary>
        /// Gets the editor for the property.
        /// </summary>
        /// <value>
        /// The editor for the property.
        /// </value>
        public Control Editor => (Control)GetValue(EditorProperty);

        /// <summary>
        /// Gets or sets the environment.
        /// </summary>
        /// <value>
        /// The environment.
        /// </value>
        public PropertyGridEnvironment Environment
        {
            get => (PropertyGridEnvironment)GetValue(EnvironmentProperty);
            set => SetValue(EnvironmentProperty, value);
        }

        /// <summary>
        /// Gets or sets the editor selector.
        /// </summary>
        /// <value>
        /// The editor selector.
        /// </value>
        public IEditorSelector EditorSelector
        {
            get => (IEditorSelector)GetValue(EditorSelectorProperty);
            set => SetValue(EditorSelectorProperty, value);
        }

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>
        /// The name of the display.
        /// </returns>
        private static string GetDisplayName(IPropertyDescriptor property)
        {
            // A blank or whitespace-only display name falls back to the property name; for example
            // a display name of "  " with name "Speed" shows "Speed".
            if (string.IsNullOrWhiteSpace(property.DisplayName))
            {
                return property.Name;
            }

            return property.DisplayName;
        }

        /// <summary>
        /// Handles the <see cref="E:Loaded"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Handles the <see cref="E:Unloaded"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Unloading runs the same path as loading: with IsLoaded false no new item is built,
            // so the editor becomes null and the current item is cleared, releasing its editor
            // back to the pool.
            Update();
        }

        /// <summary>
        /// Updates the current content.
        /// </summary>
        private void Update()
        {
            // The new item is built and loaded before the old one is cleared, so the editor
            // property never passes through a gap while a replacement exists; clearing afterwards
            // lets the old editor return to the shared pool only once it is off screen.
            var oldItem = this.currentItem;

            // A null item, whether unloaded, without a descriptor or without an editor type,
            // leaves the editor property null.
            this.currentItem = this.CreateItem();
            SetValue(EditorPropertyKey, this.currentItem?.Load());

            // Runs even when the new item is null, so any change that makes the view unusable
            // still releases the previous editor.
            oldItem?.Clear();
        }

        /// <summary>
        /// Creates the item for current state.
        /// </summary>
        /// <returns>
        /// The created new item.
        /// </returns>
        private PropertyDescriptorViewItem CreateItem()
        {
            var item = this.CreatePropertyItem();
            if (item == null)
            {
                return null;
            }

            // The pool is static and shared by every instance, so editors released by one view may
            // be handed to another.
            return new PropertyDescriptorViewItem(item,
                                                  ViewMode,
                                                  EditorsPool);
        }

        /// <summary>
        /// Creates the property item for current state.
        /// </summary>
        /// <returns>
        /// The created new property item.
        /// </returns>
        private PropertyItem CreatePropertyItem()
        {
            // Nothing is created while the control is off screen, so a detached view holds no
            // pooled editor; inputs set before loading take effect when the Loaded handler calls
            // Update.
            if (!IsLoaded)
            {
                return null;
            }

            var property = this.PropertyDescriptor;
            if (property == null)
            {
                return null;
            }

            // A missing selector and a selector that declines the property are treated alike: no
            // item, so the editor is cleared.
            var editorType = this.EditorSelector?.GetEditorType(null, property);
            if (editorType == null)
            {
                return null;
            }

            var item = new PropertyItem(
                           new PropertyIdentifier(property, editorType),
                           GetDisplayName(property),
                           Environment);

            // The descriptor is attached with a null owner object, so the item wraps the
            // descriptor itself rather than a value read from a particular target.
            item.Add(new PropertyItemObject(item, null, property, property.Description));
            return item;
        }
    }
}
