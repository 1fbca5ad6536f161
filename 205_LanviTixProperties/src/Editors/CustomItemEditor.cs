/*
 * Shows custom content taken from property metadata, together with an optional template selector
 * from the same metadata. Load subscribes to the item's value and metadata events, and each event
 * re-reads both values. Close detaches the handlers and clears both values. Only the first
 * selected object's metadata is read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties;
using LanviTix.Properties.Editors;

namespace LanviTix.Properties.Editors
{
    public class CustomItemEditor : Control, IPropertyItemEditor, IPropertyItemEditorRefresh
    {
        /// <summary>
        /// Registered read-only, but the public LabelMode setter writes it through the key, so code
        /// can still set it.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(CustomItemEditor), new PropertyMetadata(LabelMode.Default));
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ContentPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Content), typeof(object), typeof(CustomItemEditor), new PropertyMetadata(null));
        public static DependencyProperty ContentProperty = ContentPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey TemplateSelectorPropertyKey = DependencyProperty.RegisterReadOnly(nameof(TemplateSelector), typeof(DataTemplateSelector), typeof(CustomItemEditor), new PropertyMetadata(null));
        public static DependencyProperty TemplateSelectorProperty = TemplateSelectorPropertyKey.DependencyProperty;

        static CustomItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomItemEditor), new FrameworkPropertyMetadata(typeof(CustomItemEditor)));
        }

        /// <summary>
        /// Reported as false, telling callers this editor does not handle several selected objects
        /// at once.
        /// </summary>
        public bool MultiSelectionSupport => false;

        public void Load(IPropertyItem propertyItem)
        {
            this.CurrentItem = propertyItem;
            this.CurrentItem.ObjectValueChanged += this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged += this.OnObjectMetadataChanged;
            this.RefreshPropertyItem();
        }

        public void Close()
        {
            if (this.CurrentItem == null)
            {
                return;
            }
            
            this.CurrentItem.ObjectValueChanged -= this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged -= this.OnObjectMetadataChanged;
            this.CurrentItem = null;
            // Refreshing after CurrentItem is cleared resets Content and TemplateSelector to null.
            this.RefreshPropertyItem();
        }

        public void Refresh()
        {
            this.RefreshPropertyItem();
        }

        public DataTemplateSelector TemplateSelector
        {
            get => (DataTemplateSelector)GetValue(TemplateSelectorProperty);
            private set => SetValue(TemplateSelectorPropertyKey, value);
        }

        public object Content
        {
            get => GetValue(ContentProperty);
            private set => SetValue(ContentPropertyKey, value);
        }

        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }
        
        private IPropertyItem CurrentItem { get; set; }

        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            this.RefreshPropertyItem();
        }

        private void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            this.RefreshPropertyItem();
        }

        /// <summary>
        /// Rebuilds both exposed properties from the current item, or sets them to null when no
        /// item is loaded.
        /// </summary>
        private void RefreshPropertyItem()
        {
            if (this.CurrentItem == null)
            {
                this.Content = null;
                this.TemplateSelector = null;
                return;
            }

            this.Content = this.GetContent();
            this.TemplateSelector = GetTemplate();
        }

        private object GetContent()
        {

            // Returns null when the metadata has no custom content entry; an entry that is present
            // is returned whatever its type.
            if (!this.CurrentItem.SelectedObjects[0].Metadata
                .TryGetValue(PropertyDescriptorMetadata.CustomContentKey, out var content)) return null;
            return content;
        }

        private DataTemplateSelector GetTemplate()
        {
            // A metadata entry that is not a DataTemplateSelector is ignored and gives null.
            if (this.CurrentItem.SelectedObjects[0].Metadata
                .TryGetValue(PropertyDescriptorMetadata.CustomContentTemplateSelectorKey, out var templateSelector) &&
                templateSelector is DataTemplateSelector dataTemplateSelector)
            {
                return dataTemplateSelector;
            }
            
            return null;
        }
    }
}
