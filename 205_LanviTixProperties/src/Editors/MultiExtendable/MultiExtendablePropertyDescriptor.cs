/*
 * Turns a property item into a descriptor for editor selection by copying the first selected
 * object's metadata. If that object is configured for MultiExtendableEditor and stores an original
 * editor type, that type becomes PropertyType and the EditorTypeKey entry, so selection resolves
 * to the wrapped editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.Properties.Editors.MultiExtendable.Extensions;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors.MultiExtendable
{
    internal class MultiExtendablePropertyDescriptor : IPropertyDescriptor
    {
        internal MultiExtendablePropertyDescriptor(IPropertyItem propertyItem)
        {
            this.PropertyItem = propertyItem;
            // The Metadata initializer runs before this body, so the dictionary already exists
            // when entries are copied in.
            propertyItem.SelectedObjects[0].Metadata
                        .ForEach(
                            x => this.Metadata.Add(x.Key,
                                                   x.Value));
            this.PropertyType = propertyItem.PropertyType;
            if (PropertyDescriptorMetadata.GetEditorType(propertyItem.SelectedObjects[0]) ==
                typeof(MultiExtendableEditor) &&
                propertyItem.SelectedObjects[0].Metadata.Keys.Contains(PropertyDescriptorExtensions
                                                                           .EditorTypeOriginalKey))
            {
                // The stored value must be a Type; anything else makes this cast throw
                // InvalidCastException.
                this.PropertyType =
                    (Type)propertyItem.SelectedObjects[0].Metadata[PropertyDescriptorExtensions.EditorTypeOriginalKey];
                this.Metadata[PropertyDescriptorMetadata.EditorTypeKey] = this.PropertyType;
            }
        }

        public string Group => this.PropertyItem.Group;

        public string Category => this.PropertyItem.Category;

        public string Name => "tmp";

        public string DisplayName => "";

        public Type PropertyType { get; }

        public bool IsReadOnly => this.PropertyItem.IsReadOnly;

        /// <summary>
        /// IsVisible and Value are not taken from the item and start as false and null.
        /// </summary>
        public bool IsVisible { get; set; }

        public object Value { get; set; }

        public string Description => PropertyItem.Description;

        private IPropertyItem PropertyItem { get; }

        public IDictionary<string, object> Metadata { get; } = new Dictionary<string, object>();
    }
}
