using System;
using System.Collections.Generic;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors.MultiExtendable.Extensions
{
    /// <summary>
    /// Extends a property with a second editor beside its own one (image, info text, buttons, another
    /// editor or an error text), shown through the <see cref="MultiExtendableEditor"/>.
    /// </summary>
    public static class PropertyDescriptorExtensions
    {
        /// <summary>The editor type the property had before it was extended.</summary>
        public static readonly string EditorTypeOriginalKey = "MultiExtendableEditorTypeOriginal";

        public static readonly string MultiExtendableErrorKey = "MultiExtendableError";

        public static readonly string MultiExtendableActionsKey = "MultiExtendableActions";

        public static readonly string MultiExtendableImageKey = "MultiExtendableImage";

        public static readonly string MultiExtendableImageProportionKey = "MultiExtendableImageProportion";

        public static readonly string MultiExtendableTextExtensionKey = "MultiExtendableTextExtension";

        public static readonly string MultiExtendableEditorTypeKey = "MultiExtendableEditorType";

        public static readonly string MultiExtendableEditorConfigurationKey = "MultiExtendableEditorConfiguration";

        /// <summary>The slider configuration key, as <see cref="PropertyDescriptorMetadata.SliderData"/>.</summary>
        public static readonly string SliderData = PropertyDescriptorMetadata.SliderData;

        /// <summary>Shows an image (path or <see cref="IconItemData"/>) beside the editor.</summary>
        public static T ExtendWithImage<T>(this T property, object image) where T : IPropertyDescriptor
        {
            return Extend(property, MultiExtendableImageKey, image);
        }

        /// <summary>Shows an image beside the editor, its height in proportion to the row.</summary>
        public static T ExtendWithImage<T>(this T property, object image, double proportion) where T : IPropertyDescriptor
        {
            property = Extend(property, MultiExtendableImageKey, image);
            property.Metadata[MultiExtendableImageProportionKey] = proportion;
            return property;
        }

        /// <summary>Shows an info text beside the editor.</summary>
        public static T ExtendWithInfoText<T>(this T property, string text) where T : IPropertyDescriptor
        {
            return Extend(property, MultiExtendableTextExtensionKey, text);
        }

        /// <summary>Shows buttons beside the editor.</summary>
        public static T ExtendWithCustomButton<T>(this T property, params IActionItem[] actions) where T : IPropertyDescriptor
        {
            return Extend(property, MultiExtendableActionsKey, new List<IActionItem>(actions));
        }

        /// <summary>Shows a second editor of the given type beside the editor; it gets the same property.</summary>
        public static T ExtendWithEditor<T>(this T property, Type editorType) where T : IPropertyDescriptor
        {
            return Extend(property, MultiExtendableEditorTypeKey, editorType);
        }

        /// <summary>Shows an error text beside the editor instead of any other extension.</summary>
        public static T ExtendWithError<T>(this T property, string error) where T : IPropertyDescriptor
        {
            return Extend(property, MultiExtendableErrorKey, error);
        }

        /// <summary>Sets the column layout of the extended editor.</summary>
        public static T SetMultiExtendableConfiguration<T>(this T property, MultiExtendableEditorConfiguration configuration) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            property.Metadata[MultiExtendableEditorConfigurationKey] = configuration;
            return property;
        }

        /// <summary>
        /// Keeps the editor type the property had under <see cref="EditorTypeOriginalKey"/> (once) and
        /// makes the <see cref="MultiExtendableEditor"/> its editor.
        /// </summary>
        private static T Extend<T>(T property, string key, object value) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            Type editorType = property.GetEditorType();
            if (editorType != typeof(MultiExtendableEditor))
            {
                if (editorType != null)
                {
                    property.Metadata[EditorTypeOriginalKey] = editorType;
                }

                property.SetEditorType(typeof(MultiExtendableEditor));
            }

            property.Metadata[key] = value;
            return property;
        }
    }
}
