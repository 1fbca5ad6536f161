using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties.Editors;
using LanviTix.Properties.Editors.ActionBar;
using LanviTix.Properties.Editors.ItemContainer;
using LanviTix.Properties.Editors.MultiExtendable.Extensions;
using LanviTix.Properties.Editors.ProcessSequence;
using LanviTix.Properties.Editors.Table;
using LanviTix.Properties.Editors.TableList;
using LanviTix.Properties.Validation;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;

namespace LanviTix.Properties
{
    /// <summary>
    /// Contains the methods to manipulate and access the metadata of properties.
    /// </summary>
    public static class PropertyDescriptorMetadata
    {
        #region Metadata keys

        
        /// <summary>
        /// Metadata key for a list of <see cref="AllowedValue"/>.
        /// </summary>
        public static readonly string AllowedValuesKey = "AllowedValues";

        /// <summary>
        /// Metadata key for a list of strings to use as AutoCompletion.
        /// </summary>
        public static readonly string AutoCompletionItemsKey = "AutoCompletionItems";

        /// <summary>
        /// Metadata key for a list of <see cref="PropertyGridAction"/> to use as actions in the category header.
        /// </summary>
        public static readonly string CategoryActionsKey = "CategoryActions";

        /// <summary>
        /// Metadata key for the action called when a <see cref="LanviTix.Properties.Editors.SelectionTextBoxItemEditor" /> is clicked.
        /// </summary>
        public static readonly string ClickCallbackKey = "ClickCallback";

        /// <summary>
        /// Metadata key for a list of <see cref="PropertyGridAction"/> to use as actions in the grids combobox, when active.
        /// </summary>
        public static readonly string ComboBoxActionsKey = "ComboBoxActions";

        /// <summary>
        /// Metadata key for the <see cref="ContainerItemConfig" />
        /// </summary>
        public static readonly string ContainerItemConfigKey = "ContainerItemConfig";

        /// <summary>
        /// Metadata key for the custom content.
        /// </summary>
        public static readonly string CustomContentKey = "CustomContent";

        /// <summary>
        /// Metadata key for custom template selector which is used for <see cref="CustomItemEditor" />s.
        /// </summary>
        public static readonly string CustomContentTemplateSelectorKey = "CustomContentTemplateSelector";

        /// <summary>
        /// Metadata key to disable the multi selection support for a <see cref="StatusItemPropertyDescriptor"/>.
        /// When this flag is not set, the multiselection-support is active.
        /// </summary>
        public static readonly string DeactivatedMultiSelectionSupportKey = "DeactivatedMultiSelectionSupport";

        /// <summary>
        /// Metadata key for when a <see cref="ILockCondition" /> is connected to a <see cref="StatusItemPropertyDescriptor" />
        /// </summary>
        public static readonly string LockConditionKey = "LockCondition";

        /// <summary>
        /// Metadata key for setting a "Refresh-Group". 
        /// If a value is set in a <see cref="StatusItemPropertyDescriptor" /> with this flag, all <see cref="StatusItemPropertyDescriptor" />s with the same "Refresh-Group" will update their Values.
        /// </summary>
        public static readonly string RefreshGroupKey = "RefreshGroup";

        /// <summary>
        /// Metadata key for a list of strings to use as dropdown items with an <see cref="EditableComboBoxItemEditor" />.
        /// </summary>
        public static readonly string EditableComboBoxItemsKey = "EditableComboBoxItems";

        /// <summary>
        /// Metadata key for the type of Editor to use for the current property.
        /// </summary>
        public static readonly string EditorTypeKey = "EditorType";

        /// <summary>
        /// Metadata key for a list of <see cref="PropertyGridAction"/> to use as actions in the group header.
        /// </summary>
        public static readonly string GroupActionsKey = "GroupActions";

        /// <summary>
        /// Metadata key for the proportion of the image size in an <see cref="IconItemEditor" />.
        /// </summary>
        public static readonly string IconItemEditorImageProportionKey = "IconItemEditorImageProportion";
        
        /// <summary>
        /// Metadata key for the proportion of the image horizontal alignment  in an <see cref="IconItemEditor" />.
        /// </summary>
        public static readonly string IconItemEditorHorizontalAlignmentKey = "IconItemEditorHorizontalAlignment";

        /// <summary>
        /// Metadata key for specifying the text extension in an <see cref="IconItemEditor" />.
        /// </summary>
        public static readonly string IconItemEditorTextExtensionKey = "IconItemEditorTextExtension";

        /// <summary>
        /// Metadata key for the block style to use in an <see cref="InfoBlockItemEditor"/>.
        /// </summary>
        public static readonly string InfoBlockStyleKey = "InfoBlockStyle";

        /// <summary>
        /// Metadata key for the type of text to use in an <see cref="InfoTextStyle"/>.
        /// </summary>
        public static readonly string InfoTextStyleKey = "InfoTextStyle";
        
        /// <summary>
        /// Metadata key for the line count to use in an <see cref="MultiLineTextBoxItemEditor"/>.
        /// </summary>
        public static readonly string LineCountKey = "LineCount";
        
        /// <summary>
        /// Metadata key for the string format to use for number values, e.g. 0.000%.
        /// See <see href="https://docs.microsoft.com/en-us/dotnet/standard/base-types/standard-numeric-format-strings">msdn docu</see>.
        /// </summary>
        public static readonly string StringFormatKey = "StringFormat";

        /// <summary>
        /// Metadata key for the <see cref="ISliderConfiguration"/>.
        /// </summary>
        public static readonly string SliderData = "SliderData";

        /// <summary>
        /// Metadata key for the <see cref="MultiLineTextBoxConfig" />.
        /// </summary>
        public static readonly string MultiLineTextBoxConfigKey = "MultiLineTextBoxConfig";

        /// <summary>
        /// Metadata key for the watermark text to use in a <see cref="TextBoxItemEditor"/>.
        /// </summary>
        public static readonly string WatermarkKey = "Watermark";

        /// <summary>
        /// Metadata key to specify extender function. This function can be used in stadard <see cref="TextBoxItemEditor"/> or dropdowns without
        /// changing database value.
        /// </summary>
        public static readonly string TextExtenderKey = "TextExtender";

        /// <summary>
        /// Metadata key to specify value units.
        /// </summary>
        public static readonly string UnitKey = "Unit";

        public static readonly string UnitListKey = "UnitList";

        /// <summary>
        /// Metadata key for a list of <see cref="IPropertyValidation"/>.
        /// </summary>
        public static readonly string ValidationRulesKey = "ValidationRules";

        /// <summary>
        /// Metadata key for a list of <see cref="IPropertyExtendedValidation"/>.
        /// </summary>
        public static readonly string ExtendedValidationRulesKey = "ExtendedValidationRules";

        #endregion

        #region Convenience Methods

        /// <summary>
        /// Adds a validation rule to the property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="validation">Validation rule.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T AddValidation<T>(this T property, IPropertyValidation validation) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // The list is created only on first use. Later calls append to the same instance, so
            // the same rule added twice runs twice.
            if (!property.Metadata.ContainsKey(PropertyDescriptorMetadata.ValidationRulesKey))
                property.Metadata.Add(PropertyDescriptorMetadata.ValidationRulesKey, new List<IPropertyValidation>(2));

            ((IList<IPropertyValidation>)property.Metadata[PropertyDescriptorMetadata.ValidationRulesKey]).Add(validation);

            return property;
        }

        /// <summary>
        /// Adds a extended validation rule to the property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="validation">Validation rule.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T AddValidation<T>(this T property, IPropertyExtendedValidation validation) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // The extended rules live under their own key, created on first use. Plain and
            // extended rules never share a list.
            if (!property.Metadata.ContainsKey(PropertyDescriptorMetadata.ExtendedValidationRulesKey))
                property.Metadata.Add(PropertyDescriptorMetadata.ExtendedValidationRulesKey, new List<IPropertyExtendedValidation>(2));

            ((IList<IPropertyExtendedValidation>)property.Metadata[PropertyDescriptorMetadata.ExtendedValidationRulesKey]).Add(validation);

            return property;
        }

        /// <summary>
        /// Adds a callback validation rule to the property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="validation">Validation function.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T AddValidation<T>(this T property, Func<object, string> validation) where T : IPropertyDescriptor
        {
            return property.AddValidation(new GenericValidationRule(validation));
        }

        /// <summary>
        /// Adds a callback extende validation rule to the property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="validation">Extended Validation function.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T AddValidation<T>(this T property, Func<object, ValidationResponse> validation) where T : IPropertyDescriptor
        {
            return property.AddValidation(new GenericExtendedValidationRule(validation));
        }

        /// <summary>
        /// Clears all Validations from the property.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T ClearValidations<T>(this T property) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // Both rule lists are dropped from the metadata. Any reference a caller still holds to
            // an old list is no longer seen by the getters.
            if (property.Metadata.ContainsKey(PropertyDescriptorMetadata.ValidationRulesKey))
                property.Metadata.Remove(PropertyDescriptorMetadata.ValidationRulesKey);

            if (property.Metadata.ContainsKey(PropertyDescriptorMetadata.ExtendedValidationRulesKey))
                property.Metadata.Remove(PropertyDescriptorMetadata.ExtendedValidationRulesKey);

            return property;
        }

        /// <summary>
        /// Checks whether the property contains a metadata "auto completion item" entry.
        /// </summary>
        /// <param name="property">The the property the entry should be checked for.</param>
        /// <returns>True, if the property contains an auto completion item entry, otherwise false.</returns>
        public static bool ContainsAutoCompletionItems(this IPropertyDescriptor property)
        {
            // A descriptor without metadata reports no entry rather than throwing.
            if (property.Metadata is null)
                return false;

            return property.Metadata.ContainsKey(PropertyDescriptorMetadata.AutoCompletionItemsKey);
        }

        /// <summary>
        /// Gets the allowed entries, if any exist.
        /// </summary>
        /// <param name="property">The property the allowed entries should be taken from.</param>
        /// <returns>A readonly collection of allowed values, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<AllowedValue> GetAllowedValues(this IPropertyDescriptor property)
        {
            // A descriptor without metadata yields null, the same as a missing key.
            if (property.Metadata is null)
                return null;

            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.AllowedValuesKey, out var value))
                return null;

            // Only lists stored as IReadOnlyList<AllowedValue> are returned. SetAllowedValues
            // stores a List<T>, which qualifies.
            return value as IReadOnlyList<AllowedValue>;
        }

        /// <summary>
        /// Gets the allowed entries, if any exist.
        /// </summary>
        /// <param name="selectedObject">The property the allowed entries should be taken from.</param>
        /// <returns>A readonly collection of allowed values, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<AllowedValue> GetAllowedValues(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.AllowedValuesKey, out var value))
                return null;

            return value as IReadOnlyList<AllowedValue>;
        }

        /// <summary>
        /// Gets all auto completion items of the <paramref name="property"/>, if any exist.
        /// </summary>
        /// <param name="property">The property the auto completion items should be taken from.</param>
        /// <returns>A readonly collection of allowed strings, if any exist. Otherwise null is returned.</returns>
        public static Task<IEnumerable<AutoCompletionItem>> GetAutoCompletionItems(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.AutoCompletionItemsKey, out var value))
                return null;

            // The stored task is returned as is and may still be running. Anything that is not a
            // task of this exact type reads as null.
            return value as Task<IEnumerable<AutoCompletionItem>>;
        }

        /// <summary>
        /// Gets all auto completion items of the <paramref name="selectedObject"/>, if any exist.
        /// </summary>
        /// <param name="selectedObject">The property the auto completion items should be taken from.</param>
        /// <returns>A readonly collection of allowed strings, if any exist. Otherwise null is returned.</returns>
        public static Task<IEnumerable<AutoCompletionItem>> GetAutoCompletionItems(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.AutoCompletionItemsKey, out var value))
                return null;

            // The task is returned unawaited, and a wrongly typed entry gives null.
            return value as Task<IEnumerable<AutoCompletionItem>>;
        }

        /// <summary>
        /// Gets the actions for a category, if any exist.
        /// </summary>
        /// <param name="selectedObject">The property the actions should be taken from.</param>
        /// <returns>A readonly collection of property grid actions, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<PropertyGridAction> GetCategoryActions(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.CategoryActionsKey, out var value))
                return null;

            return value as IReadOnlyList<PropertyGridAction>;
        }

        /// <summary>
        /// Gets the category actions, if any exist.
        /// </summary>
        /// <param name="property">The property the actions should be taken from.</param>
        /// <returns>A readonly collection of property grid actions, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<PropertyGridAction> GetCategoryActions(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.CategoryActionsKey, out var value))
                return null;

            return value as IReadOnlyList<PropertyGridAction>;
        }

        /// <summary>
        /// Gets the combo box actions, if any exist.
        /// </summary>
        /// <param name="selectedObject">The property the actions should be taken from.</param>
        /// <returns>A readonly collection of property grid actions, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<PropertyGridAction> GetComboBoxActions(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.ComboBoxActionsKey, out var value))
                return null;

            return value as IReadOnlyList<PropertyGridAction>;
        }

        /// <summary>
        /// Gets the combo box actions, if any exist.
        /// </summary>
        /// <param name="property">The property the actions should be taken from.</param>
        /// <returns>A readonly collection of property grid actions, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<PropertyGridAction> GetComboBoxActions(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.ComboBoxActionsKey, out var value))
                return null;

            return value as IReadOnlyList<PropertyGridAction>;
        }

        /// <summary>
        /// Gets the editable combo box items, if any exist.
        /// </summary>
        /// <param name="selectedObject">The property the items should be taken from.</param>
        /// <returns>A readonly collection of editable combo box items, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<string> GetEditableComboBoxItems(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.EditableComboBoxItemsKey, out var value))
                return null;

            // UseEditableComboBox stores a string array, which satisfies this cast. Other types
            // yield null.
            return value as IReadOnlyList<string>;
        }

        /// <summary>
        /// Gets the Type of the Editor being used for the property, if any exists.
        /// </summary>
        /// <param name="property">The property the Editor-Type should be taken from.</param>
        /// <returns>A Type of "IPropertyEditor" if any exists. Otherwise null is returned.</returns>
        public static Type GetEditorType(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.EditorTypeKey, out var type))
                return null;

            // A non-Type entry reads as null, the same as no editor being set.
            return type as Type;
        }

        /// <summary>
        /// Gets the Type of the Editor being used for the property, if any exists.
        /// </summary>
        /// <param name="selectedObject">The property the Editor-Type should be taken from.</param>
        /// <returns>A Type of "IPropertyEditor" if any exists. Otherwise null is returned.</returns>
        public static Type GetEditorType(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.EditorTypeKey, out var type))
                return null;

            return type as Type;
        }

        /// <summary>
        /// Gets the actions for a group, if any exist.
        /// </summary>
        /// <param name="selectedObject">The property the actions should be taken from.</param>
        /// <returns>A readonly collection of property grid actions, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<PropertyGridAction> GetGroupActions(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.GroupActionsKey, out var value))
                return null;

            return value as IReadOnlyList<PropertyGridAction>;
        }

        /// <summary>
        /// Gets the group actions, if any exist.
        /// </summary>
        /// <param name="property">The property the actions should be taken from.</param>
        /// <returns>A readonly collection of property grid actions, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<PropertyGridAction> GetGroupActions(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.GroupActionsKey, out var value))
                return null;

            return value as IReadOnlyList<PropertyGridAction>;
        }

        /// <summary>
        /// Gets the string format metadata entry, if any exists.
        /// </summary>
        /// <param name="property">The property the string format entry should be taken from.</param>
        /// <returns>A string format entry, if any exists. Otherwise null is returned.</returns>
        public static string GetStringFormat(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.StringFormatKey, out var value))
                return null;

            return value as string;
        }

        /// <summary>
        /// Gets the string format metadata entry, if any exists.
        /// </summary>
        /// <param name="selectedObject">The property the string format entry should be taken from.</param>
        /// <returns>A string format entry, if any exists. Otherwise a default format for double properties (0.00000 without user settings), or null.</returns>
        public static string GetStringFormat(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            // A stored entry that is not a string comes back as null and does not fall through to
            // the double default.
            if (selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.StringFormatKey, out var value))
                return value as string;

            // This default applies only when no explicit format is stored and the type is exactly
            // double. A stored format, even null, wins over it. Other numeric types get null. Item
            // is read without a null check.
            if (selectedObject.Item.PropertyType == typeof(double))
            {
                var userSettingService = selectedObject.Item.Environment?.UserSettingService;
                // Without an environment or user setting service, doubles fall back to five fixed
                // decimal places.
                if (userSettingService is null)
                    return "0.00000";

                // The format is "0." followed by one character per decimal place: with a precision
                // of 3, visible trailing zeros give "0.000" (1.5 shows as 1.500) and hidden ones
                // give "0.###" (1.5 shows as 1.5). The precision is cast to int, so any fractional
                // part is dropped. A precision of 0 yields "0.", which shows no decimals.
                return "0." + new string(userSettingService.TrailingZeroVisible ? '0' : '#', (int)userSettingService.DecimalPrecision);
            }

            return null;
        }

        /// <summary>
        /// Gets the watermark metadata entry, if any exists.
        /// </summary>
        /// <param name="property">The property the watermark entry should be taken from.</param>
        /// <returns>A watermark entry, if any exists. Otherwise null is returned.</returns>
        public static string GetWatermark(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.WatermarkKey, out var value))
                return null;

            return value as string;
        }

        /// <summary>
        /// Gets the watermark metadata entry, if any exists.
        /// </summary>
        /// <param name="selectedObject">The property the watermark entry should be taken from.</param>
        /// <returns>A watermark entry, if any exists. Otherwise null is returned.</returns>
        public static string GetWatermark(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.WatermarkKey, out var value))
                return null;

            return value as string;
        }

        /// <summary>
        /// Gets the text extender function, if any exists.
        /// </summary>
        /// <param name="property">The property the extender should be taken from.</param>
        /// <returns>A text extender function, if any exists. Otherwise null is returned.</returns>
        public static Func<string, string> GetTextExtender(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.TextExtenderKey, out var value))
                return null;

            return value as Func<string, string>;
        }

        /// <summary>
        /// Gets the text extender function, if any exists.
        /// </summary>
        /// <param name="selectedObject">The property the extender should be taken from.</param>
        /// <returns>A text extender function, if any exists. Otherwise null is returned.</returns>
        public static Func<string, string> GetTextExtender(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.TextExtenderKey, out var value))
                return null;

            return value as Func<string, string>;
        }

        /// <summary>
        /// Gets the unit metadata entry, if any exists.
        /// </summary>
        /// <param name="property">The property the unit entry should be taken from.</param>
        /// <returns>A unit entry, if any exists. Otherwise null is returned.</returns>
        public static string GetUnit(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.UnitKey, out var value))
                return null;

            return value as string;
        }

        /// <summary>
        /// Gets the unit metadata entry, if any exists.
        /// </summary>
        /// <param name="selectedObject">The property the unit entry should be taken from.</param>
        /// <returns>A unit entry, if any exists. Otherwise null is returned.</returns>
        public static string GetUnit(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.UnitKey, out var value))
                return null;

            return value as string;
        }

        /// <summary>
        /// Gets the validation rules of the property, if any exist.
        /// </summary>
        /// <param name="property">The property the validation rules should be taken from.</param>
        /// <returns>A readonly collection of validation rules, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<IPropertyValidation> GetValidations(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            // An entry of another type, or a missing key, both come back as null. Lists built by
            // AddValidation are List<T>, which implements IReadOnlyList<T>, so they read back as
            // stored.
            var validations = property.Metadata.TryGetValue(PropertyDescriptorMetadata.ValidationRulesKey, out var value) ? value as IReadOnlyList<IPropertyValidation> : null;
            // An empty list is reported as null, so callers only have to test for null. This
            // happens after RemoveValidation has removed the last rule, because the emptied list
            // stays under its key.
            if (validations is not null && validations.Count == 0)
                validations = null;

            return validations;
        }

        /// <summary>
        /// Gets the validation rules of the property, if any exist.
        /// </summary>
        /// <param name="selectedObject">The property the validation rules should be taken from.</param>
        /// <returns>A readonly collection of validation rules, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<IPropertyValidation> GetValidations(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            // An empty list is reported as null here too, the same as on the descriptor overload.
            var validations = selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.ValidationRulesKey, out var value) ? value as IReadOnlyList<IPropertyValidation> : null;
            if (validations is not null && validations.Count == 0)
                validations = null;

            return validations;
        }

        /// <summary>
        /// Gets the extended validation rules of the property, if any exist.
        /// </summary>
        /// <param name="property">The property the validation rules should be taken from.</param>
        /// <returns>A readonly collection of extended validation rules, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<IPropertyExtendedValidation> GetExtendedValidations(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            // A missing key or an entry of another type both yield null.
            var validations = property.Metadata.TryGetValue(PropertyDescriptorMetadata.ExtendedValidationRulesKey, out var value) ? value as IReadOnlyList<IPropertyExtendedValidation> : null;
            // An empty list left behind by RemoveValidation is reported as null.
            if (validations is not null && validations.Count == 0)
                validations = null;

            return validations;
        }

        /// <summary>
        /// Gets the extended validation rules of the property, if any exist.
        /// </summary>
        /// <param name="selectedObject">The property the validation rules should be taken from.</param>
        /// <returns>A readonly collection of extended validation rules, if any exist. Otherwise null is returned.</returns>
        public static IReadOnlyList<IPropertyExtendedValidation> GetExtendedValidations(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return null;

            // An empty list is reported as null, matching the other overloads.
            var validations = selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.ExtendedValidationRulesKey, out var value) ? value as IReadOnlyList<IPropertyExtendedValidation> : null;
            if (validations is not null && validations.Count == 0)
                validations = null;

            return validations;
        }

        /// <summary>
        /// Gets the validation rules of the property, if any exist.
        /// </summary>
        /// <param name="property">The property the validation rules should be taken from.</param>
        /// <returns>A readonly collection of all validation rules as extended validation rules. Empty, if none exist.</returns>
        public static IReadOnlyList<IPropertyExtendedValidation> GetAllValidations(this IPropertyDescriptor property)
        {
            // The list always comes back new and never null, so callers can iterate it without
            // checks. Plain rules are wrapped so both kinds share one interface. Plain rules come
            // first and extended rules second, each in the order they were added.
            var ret = new List<IPropertyExtendedValidation>(4);

            var propertyValidations = property.GetValidations();
            if (propertyValidations is not null)
            {
                foreach (var validation in propertyValidations)
                {
                    // Each call creates a new wrapper, so wrappers are not reference-equal across
                    // calls. Do not use them to remove a rule.
                    ret.Add(new WrappedExtendedValidationRule(validation));
                }
            }

            var propertyExtendedValidations = property.GetExtendedValidations();
            if (propertyExtendedValidations is not null)
            {
                foreach (var validation in propertyExtendedValidations)
                {
                    ret.Add(validation);
                }
            }

            return ret;
        }


        /// <summary>
        /// Gets the validation rules of the property, if any exist.
        /// </summary>
        /// <param name="selectedObject">The property the validation rules should be taken from.</param>
        /// <returns>A readonly collection of all validation rules as extended validation rules. Empty, if none exist.</returns>
        public static IReadOnlyList<IPropertyExtendedValidation> GetAllValidations(this IPropertyItemObject selectedObject)
        {
            // This is the same merge as the descriptor overload: plain rules are wrapped and come
            // first, extended rules follow, and the result is never null.
            var ret = new List<IPropertyExtendedValidation>(4);

            var propertyValidations = selectedObject.GetValidations();
            if (propertyValidations is not null)
            {
                foreach (var validation in propertyValidations)
                {
                    ret.Add(new WrappedExtendedValidationRule(validation));
                }
            }

            var propertyExtendedValidations = selectedObject.GetExtendedValidations();
            if (propertyExtendedValidations is not null)
            {
                foreach (var validation in propertyExtendedValidations)
                {
                    ret.Add(validation);
                }
            }

            return ret;
        }

        /// <summary>
        /// Determines whether or not multi selection support has been deactivated.
        /// If this is the case a multiselection will not pass on data to other objects.
        /// </summary>
        /// <param name="property">The property the flag should be taken from.</param>
        /// <returns>True, if multi selection support has been deactivated, otherwise false.</returns>
        public static bool HasDeactivatedMultiSelectionSupport(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return false;

            // A missing key counts as not deactivated. A stored value that is not a bool makes the
            // cast throw, and a stored null throws as well.
            return property.Metadata.TryGetValue(PropertyDescriptorMetadata.DeactivatedMultiSelectionSupportKey, out var value) && (bool)value;
        }

        /// <summary>
        /// Determines whether or not multi selection support has been deactivated.
        /// If this is the case a multiselection will not pass on data to other objects.
        /// </summary>
        /// <param name="selectedObject">The property the flag should be taken from.</param>
        /// <returns>True, if multi selection support has been deactivated, otherwise false.</returns>
        public static bool HasDeactivatedMultiSelectionSupport(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return false;

            // A missing key means support stays active. A non-bool entry throws on the cast.
            return selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.DeactivatedMultiSelectionSupportKey, out var value) && (bool)value;
        }

        /// <summary>
        /// Sets the correct width for a <see cref="InnerGridItemEditor" />.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T SetHalfElementWidth<T>(this T property) where T : IPropertyDescriptor
        {
            var iconItemData = new IconItemData
            {
                Source = ""
            };

            // The width is set through the image extension with an empty-source IconItemData, not
            // through an editor-type change.
            PropertyDescriptorExtensions.ExtendWithImage(property, iconItemData);

            return property;
        }

        /// <summary>
        /// Sets the type of editor to <see cref="IconItemEditor"/> and sets the default value of 16 for image proportion.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseIconItemEditor<T>(this T property) where T : IPropertyDescriptor
        {
            // The default proportion is 16.
            property.UseIconItemEditor(16);
            return property;
        }

        /// <summary>
        /// Sets the type of editor to <see cref="IconItemEditor"/> and sets the image width in proportion to the height of the image.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="proportion">Width as proportion to height.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T UseIconItemEditor<T>(this T property, double proportion) where T : IPropertyDescriptor
        {
            // SetEditorType runs first, so null metadata throws InvalidOperationException before
            // the indexer is used.
            property.SetEditorType(typeof(IconItemEditor));
            // The proportion is the image width relative to its height. For example, with 16 and a
            // height of 1, the width is 16.
            property.Metadata[PropertyDescriptorMetadata.IconItemEditorImageProportionKey] = proportion;
            return property;
        }

        /// <summary>
        /// Sets the type of editor to <see cref="IconItemEditor"/> with the default image proportion and sets the horizontal alignment of the image.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="horizontalAlignment">The Horizontal Alignment of Image.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T UseIconItemEditor<T>(this T property, HorizontalAlignment horizontalAlignment) where T : IPropertyDescriptor
        {
            // Here the indexer runs before any metadata check, so null metadata throws
            // NullReferenceException rather than the documented InvalidOperationException. The
            // alignment key is separate from the proportion key, so the call below does not reset
            // it.
            property.Metadata[PropertyDescriptorMetadata.IconItemEditorHorizontalAlignmentKey] = horizontalAlignment;
            // This always resets the proportion to 16, overwriting any value set earlier by the
            // proportion overload.
            property.UseIconItemEditor(16);
            return property;
        }

        /// <summary>
        /// Sets the type of editor to <see cref="TrimPanelContainerItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T UseTrimPanel<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(TrimPanelContainerItemEditor));
            return property;
        }
        
        /// <summary>
        /// Sets the type of editor to <see cref="ColorScaleContainerItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T UseColorScaleUI<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(ColorScaleContainerItemEditor));
            return property;
        }

        /// <summary>
        /// Removes a validation rule from the property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="validation">Validation rule.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T RemoveValidation<T>(this T property, IPropertyValidation validation) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // With no list present, nothing is removed and no exception is thrown. Removal uses
            // the rule's equality, so only the first match is removed.
            if (!property.Metadata.ContainsKey(PropertyDescriptorMetadata.ValidationRulesKey))
                return property;

            ((IList<IPropertyValidation>)property.Metadata[PropertyDescriptorMetadata.ValidationRulesKey]).Remove(validation);

            return property;
        }

        /// <summary>
        /// Removes a extended validation rule from the property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="validation">Validation rule.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T RemoveValidation<T>(this T property, IPropertyExtendedValidation validation) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // With no list present, the call is a no-op. Otherwise only the first equal rule is
            // removed and the key remains.
            if (!property.Metadata.ContainsKey(PropertyDescriptorMetadata.ExtendedValidationRulesKey))
                return property;

            ((IList<IPropertyExtendedValidation>)property.Metadata[PropertyDescriptorMetadata.ExtendedValidationRulesKey]).Remove(validation);

            return property;
        }

        /// <summary>
        /// Sets allowed values for a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="allowedValues">Enumeration of allowed values.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetAllowedValues<T>(this T property, IEnumerable<AllowedValue> allowedValues) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // The sequence is copied into a list once, so later changes to the source are not
            // seen. A null sequence throws from ToList, after the metadata check has passed.
            property.Metadata[PropertyDescriptorMetadata.AllowedValuesKey] = allowedValues.ToList();

            return property;
        }

        /// <summary>
        /// Sets auto completion items for a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="autoCompletionItems">List of auto autocompletion items values.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetAutoCompletionItems<T>(this T property, IEnumerable<string> autoCompletionItems) where T : IPropertyDescriptor
        {
            // Select is lazy, so every enumeration of the stored sequence creates new
            // AutoCompletionItem instances and enumerates the source again.
            return property.SetAutoCompletionItems(autoCompletionItems.Select(a => new AutoCompletionItem(a)));
        }

        /// <summary>
        /// Sets auto completion items for a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="autoCompletionItems">List of auto autocompletion items values.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetAutoCompletionItems<T>(this T property, IEnumerable<AutoCompletionItem> autoCompletionItems) where T : IPropertyDescriptor
        {
            // The sequence is wrapped in an already-completed task, so synchronous items and
            // asynchronously loaded items share one metadata shape. The sequence itself is not
            // copied.
            return property.SetAutoCompletionItems(Task.FromResult(autoCompletionItems));
        }

        /// <summary>
        /// Sets auto completion items for a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="autoCompletionItemsTask">List of auto autocompletion items values.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetAutoCompletionItems<T>(this T property, Task<IEnumerable<AutoCompletionItem>> autoCompletionItemsTask) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // The task is stored as given and is not awaited. Readers get the task and must await
            // it for the items.
            property.Metadata[PropertyDescriptorMetadata.AutoCompletionItemsKey] = autoCompletionItemsTask;

            return property;
        }

        /// <summary>
        /// Sets category actions for a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="actions">List of <see cref="PropertyGridAction"/>s.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetCategoryActions<T>(this T property, IEnumerable<PropertyGridAction> actions) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // A copy of the actions is stored. The getter returns that List<T> through its
            // IReadOnlyList<T> interface.
            property.Metadata[PropertyDescriptorMetadata.CategoryActionsKey] = actions.ToList();

            return property;
        }

        /// <summary>
        /// Sets the actions which should be shown in the combo box dropdown of a <see cref="StatusItemPropertyDescriptor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="actions">List of <see cref="PropertyGridAction"/>s.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetComboBoxActions<T>(this T property, IEnumerable<PropertyGridAction> actions) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // The actions are copied once when set, so later changes to the source sequence have
            // no effect.
            property.Metadata[PropertyDescriptorMetadata.ComboBoxActionsKey] = actions.ToList();

            return property;
        }

        /// <summary>
        /// Sets the type of editor to be used in the UI.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="editorType">The type of editor. Must implement <see cref="IPropertyEditor"/>.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetEditorType<T>(this T property, Type editorType) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // Later calls overwrite earlier ones, so the last Use* call on a descriptor decides
            // the editor. A null type is stored as is, and GetEditorType then returns null.
            property.Metadata[PropertyDescriptorMetadata.EditorTypeKey] = editorType;

            return property;
        }

        /// <summary>
        /// Sets group actions for a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="actions">List of <see cref="PropertyGridAction"/>s.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetGroupActions<T>(this T property, IEnumerable<PropertyGridAction> actions) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // The actions are snapshotted into a new list, and a null sequence throws from ToList.
            property.Metadata[PropertyDescriptorMetadata.GroupActionsKey] = actions.ToList();

            return property;
        }

        /// <summary>
        /// Sets the string format of a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="stringFormat">The value string format.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetStringFormat<T>(this T property, string stringFormat) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // A null format is stored and keeps the key present. For item objects this suppresses
            // the double default.
            property.Metadata[PropertyDescriptorMetadata.StringFormatKey] = stringFormat;

            return property;
        }

        /// <summary>
        /// Sets the watermark text of a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="watermark">The watermark text.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetWatermark<T>(this T property, string watermark) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // The watermark is overwritten, not merged. Null stores an entry that reads back as
            // null.
            property.Metadata[PropertyDescriptorMetadata.WatermarkKey] = watermark;

            return property;
        }

        /// <summary>
        /// Sets the text extender function of a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="textExtender">Text extender function.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetTextExtender<T>(this T property, Func<string, string> textExtender) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // Only one extender is kept, and a later call replaces the previous function.
            property.Metadata[PropertyDescriptorMetadata.TextExtenderKey] = textExtender;

            return property;
        }

        /// <summary>
        /// Sets the value unit of a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="unit">The value unit.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetUnit<T>(this T property, string unit) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // Setting the unit replaces any previous unit. A null unit leaves the key present, and
            // it reads back as null.
            property.Metadata[PropertyDescriptorMetadata.UnitKey] = unit;

            return property;
        }

        /// <summary>
        /// Sets the value with alternative unit options of a property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="unitList">The value unit.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T SetUnits<T>(this T property, List<string> unitList) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // The list instance is stored without a copy, so later changes by the caller are
            // visible through the metadata.
            property.Metadata[PropertyDescriptorMetadata.UnitListKey] = unitList;

            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="ActionBarItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseActionBar<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(ActionBarItemEditor));
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="ActionButtonItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseActionButton<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(ActionButtonItemEditor));
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="ButtonItemEditor"/>, action to be called on button click, and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="onClick">The method to be called on button click.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseButton<T>(this T property, Action onClick) where T : IPropertyDescriptor
        {
            // Setting the editor type first throws InvalidOperationException on null metadata
            // before the callback is written.
            property.SetEditorType(typeof(ButtonItemEditor));
            // The callback is stored under the same key that the selection box uses. Switching
            // between the two editors keeps the last callback.
            property.Metadata[PropertyDescriptorMetadata.ClickCallbackKey] = onClick;
            // Buttons have to stay clickable, so only adaptable descriptors are made writable.
            // Other descriptor types keep their read-only state.
            RemoveReadOnlyFlag(property);
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="SeparatorItemEditor"/> and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseSeparator<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(SeparatorItemEditor));
            // Separators are made writable as well, but only when the descriptor is adaptable.
            RemoveReadOnlyFlag(property);
            return property;
        }


        /// <summary>
        /// Sets type of editor to a <see cref="ContainerItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseContainerItemEditor<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(ContainerItemEditor));
            return property;
        }

        /// <summary>
        /// Sets type of editor to a <see cref="CustomItemEditor"/>, the custom content, and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="content">The content to be shown.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseCustomContent<T>(this T property, object content) where T : IPropertyDescriptor
        {
            return property.UseCustomContent(content, null);
        }

        /// <summary>
        /// Sets type of editor to a <see cref="CustomItemEditor"/>, the custom content and a template selector, and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="content">The content to be shown.</param>
        /// <param name="dataTemplateSelector">Picks the correct template.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseCustomContent<T>(this T property, object content, DataTemplateSelector dataTemplateSelector) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(CustomItemEditor));
            // The content is stored by reference, and a null content is stored as well.
            property.Metadata[PropertyDescriptorMetadata.CustomContentKey] = content;
            // The single-argument overload passes null here, which clears any selector set
            // earlier.
            property.Metadata[PropertyDescriptorMetadata.CustomContentTemplateSelectorKey] = dataTemplateSelector;
            // Custom content must be interactive, so adaptable descriptors lose their read-only
            // flag.
            RemoveReadOnlyFlag(property);
            return property;
        }

        /// <summary>
        /// Sets a custom template to a <see cref="CustomItemEditor"/> if the template-selector is used.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="dataTemplateSelector">Picks the correct template.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseCustomTemplateSelector<T>(this T property, DataTemplateSelector dataTemplateSelector) where T : IPropertyDescriptor
        {
            // This sets only the selector. It neither sets the editor type nor checks the
            // metadata, so null metadata throws NullReferenceException.
            property.Metadata[PropertyDescriptorMetadata.CustomContentTemplateSelectorKey] = dataTemplateSelector;
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="EditableComboBoxItemEditor"/> and dropdown values.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="dropDownItems">Dropdown values.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseEditableComboBox<T>(this T property, IEnumerable<string> dropDownItems) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(EditableComboBoxItemEditor));
            // A null sequence becomes an empty array, so the key is always present after this
            // call. Arrays implement IReadOnlyList<string>, which is what GetEditableComboBoxItems
            // reads.
            property.Metadata[PropertyDescriptorMetadata.EditableComboBoxItemsKey] = dropDownItems is not null ? dropDownItems.ToArray() : Array.Empty<string>();
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="ImageItemEditor"/> and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseImage<T>(this T property) where T : IPropertyDescriptor
        {
            return property.UseImage(true);
        }

        /// <summary>
        /// Sets type of editor to an <see cref="ImageItemEditor"/>, if the display name should be visible, and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="showDisplayName">True, if the display name should be visible, false if not.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseImage<T>(this T property, bool showDisplayName) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(ImageItemEditor));
            // This key is a literal rather than a named constant, so the editor must read the same
            // string.
            property.Metadata["ShowDisplayName"] = showDisplayName;
            // Images are made writable on adaptable descriptors only.
            RemoveReadOnlyFlag(property);
            return property;
        }
        
        /// <summary>
        /// Sets type of editor to an <see cref="ImageItemEditor"/>, if the display name should be visible, and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="showDisplayName">True, if the display name should be visible, false if not.</param>
        /// <param name="maxHeight">The maximum image height.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseImage<T>(this T property, bool showDisplayName, double maxHeight) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(ImageItemEditor));
            property.Metadata["ShowDisplayName"] = showDisplayName;
            // The maximum height is stored under a literal key alongside the display-name flag.
            property.Metadata["MaxImageHeight"] = maxHeight;
            RemoveReadOnlyFlag(property);
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="ImagePathItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseImagePath<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(ImagePathItemEditor));
            return property;
        }


        /// <summary>
        /// Sets type of editor to an <see cref="InfoBlockItemEditor"/> with the <see cref="InfoBlockStyle.Default"/> style and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseInfoBlock<T>(this T property) where T : IPropertyDescriptor
        {
            return property.UseInfoBlock(InfoBlockStyle.Default);
        }

        /// <summary>
        /// Sets type of editor to an <see cref="InfoBlockItemEditor"/>, the Style for the InfoBlock and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="blockStyle">The value block style.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseInfoBlock<T>(this T property, InfoBlockStyle blockStyle) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(InfoBlockItemEditor));
            // The style is written after the editor type, so null metadata fails at SetEditorType
            // first.
            property.Metadata[PropertyDescriptorMetadata.InfoBlockStyleKey] = blockStyle;
            RemoveReadOnlyFlag(property);
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="InfoBoxItemEditor"/>, the Style of the text and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="textStyle">The value text style.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseInfoBox<T>(this T property, InfoTextStyle textStyle) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(InfoBoxItemEditor));
            // The text style uses its own key, separate from the block style.
            property.Metadata[PropertyDescriptorMetadata.InfoTextStyleKey] = textStyle;
            RemoveReadOnlyFlag(property);
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="InnerGridItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseInnerPropertyGrid<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(InnerGridItemEditor));
            return property;
        }
        
        /// <summary>
        /// Sets type of editor to an <see cref="MarkDownItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseMarkDown<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(MarkDownItemEditor));
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="MarkDownItemEditor"/>, options for the editor and removes the read only flag.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="options">Options: e.g. IsTextEditVisible.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseMarkDown<T>(this T property, params Action<MarkDownOptions>[] options) where T : IPropertyDescriptor
        {
            var markDownOptions = new MarkDownOptions();
            // The options are applied in order, so a later action overrides an earlier one on the
            // same setting. A null action throws before the editor type is set.
            foreach (var action in options)
            {
                action(markDownOptions);
            }

            property.SetEditorType(typeof(MarkDownItemEditor));

            // This is a literal key with a new options object on each call. The parameterless
            // overload leaves any earlier options in place.
            property.Metadata["MarkDownOptions"] = markDownOptions;
            RemoveReadOnlyFlag(property);
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="MultiLineTextBoxItemEditor"/> with the default of 5 lines.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseMultiLineTextBox<T>(this T property) where T : IPropertyDescriptor
        {
            // The default is 5 lines.
            return property.UseMultiLineTextBox(5);
        }

        /// <summary>
        /// Sets type of editor to an <see cref="MultiLineTextBoxItemEditor"/> and the line count.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="lineCount">The count of lines.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseMultiLineTextBox<T>(this T property, int lineCount) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(MultiLineTextBoxItemEditor));
            // The line count is stored without a range check, so zero or negative values are kept
            // as given.
            property.Metadata[PropertyDescriptorMetadata.LineCountKey] = lineCount;
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="MultiSelectComboBoxItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">
        /// Thrown when <see cref="IPropertyDescriptor.PropertyType"/> is not assignable to
        /// <see cref="IList{SelectableValue}"/>.
        /// </exception>
        public static T UseMultiSelectComboBox<T>(this T property) where T : IPropertyDescriptor
        {
            // The type check runs before the editor is set, so a failing descriptor is left
            // unchanged.
            if (!typeof(IList<SelectableValue>).IsAssignableFrom(property.PropertyType))
                throw new InvalidOperationException("Property needs to be of type IList<SelectableValue>.");

            property.SetEditorType(typeof(MultiSelectComboBoxItemEditor));
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="MultiTextBoxEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseMultiTextBox<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(MultiTextBoxEditor));
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="ProcessSequenceItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseProcessSequence<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(ProcessSequenceItemEditor));
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="SelectionTextBoxItemEditor"/> and the method to be called when it is clicked.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="onClick">The method when the value in the editor changes.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseSelectionBox<T>(this T property, Action onClick) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(SelectionTextBoxItemEditor));
            // The selection box shares ClickCallbackKey with the button editor.
            property.Metadata[PropertyDescriptorMetadata.ClickCallbackKey] = onClick;
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="SliderItemEditor"/> with a standard <see cref="SliderConfiguration"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseSlider<T>(this T property) where T : IPropertyDescriptor
        {
            // A new default configuration is created for each call, so descriptors never share one
            // instance.
            ISliderConfiguration sliderConfiguration = new SliderConfiguration();
            property.UseSlider(sliderConfiguration);
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="SliderItemEditor"/> with a <see cref="ISliderConfiguration"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="sliderConfiguration">The configuration of the slider.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseSlider<T>(this T property, ISliderConfiguration sliderConfiguration) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(SliderItemEditor));
            // The configuration is stored by reference, so later changes to it are seen by the
            // editor.
            property.Metadata[PropertyDescriptorMetadata.SliderData] = sliderConfiguration;
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="SliderItemEditor"/> with a standard <see cref="SliderConfiguration"/>, and adds a <see cref="TextBoxItemEditor"/> with the slider values.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseSliderWithTextBox<T>(this T property) where T : IPropertyDescriptor
        {
            ISliderConfiguration sliderConfiguration = new SliderConfiguration();
            property.UseSliderWithTextBox(sliderConfiguration);
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="SliderItemEditor"/> with a <see cref="ISliderConfiguration"/>, and adds a <see cref="TextBoxItemEditor"/> with the slider values.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="sliderParams">The configuration of the slider</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseSliderWithTextBox<T>(this T property, ISliderConfiguration sliderParams) where T : IPropertyDescriptor
        {
            // UseSlider returns the same descriptor, so the extension attaches to this property.
            property
                .UseSlider(sliderParams)
                .ExtendWithEditor(typeof(TextBoxItemEditor));

            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="TableItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseTable<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(TableItemEditor));
            return property;
        }

        /// <summary>
        /// Sets type of editor to an <see cref="TableListItemEditor"/>.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseTableList<T>(this T property) where T : IPropertyDescriptor
        {
            property.SetEditorType(typeof(TableListItemEditor));
            return property;
        }

        /// <summary>
        /// Updates the method which should be triggered, when a <see cref="SelectionTextBoxItemEditor"/> is clicked.
        /// Has to be called after <see cref="UseSelectionBox"/>
        /// </summary>
        /// <param name="property"></param>
        /// <param name="onClick">The method when the value in the editor changes.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UpdateSelectionBoxAction<T>(this T property, Action onClick) where T : IPropertyDescriptor
        {
            var editorType = property.GetEditorType();
            // If no editor type is set, GetEditorType returns null and this throws too. A
            // different editor chosen later also makes it throw.
            if (editorType != typeof(SelectionTextBoxItemEditor))
                throw new InvalidOperationException("Please use UseSelectionBox before.");

            property.Metadata[PropertyDescriptorMetadata.ClickCallbackKey] = onClick;

            return property;
        }

        /// <summary>
        /// Sets the <see cref="ContainerItemConfig" />.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="containerItemConfig">The configuration to be set.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T WithContainerItemConfiguration<T>(this T property, ContainerItemConfig containerItemConfig) where T : IPropertyDescriptor
        {
            // There is no metadata check here, so null metadata throws NullReferenceException.
            property.Metadata[ContainerItemConfigKey] = containerItemConfig;
            return property;
        }

        /// <summary>
        /// Sets the <see cref="DeactivatedMultiSelectionSupportKey" />-flag to true.
        /// With this flag set, the multiselection-support is deactivated for this property.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T WithDeactivatedMultiSelectionSupport<T>(this T property) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");
            
            // Only true is ever written, and no method here clears the flag.
            property.Metadata[DeactivatedMultiSelectionSupportKey] = true;

            return property;
        }

        /// <summary>
        /// Adds a <see cref="ILockCondition" /> to a <see cref="StatusItemPropertyDescriptor" />.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="lockCondition">Lock condition.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T WithLockCondition<T>(this T property, ILockCondition lockCondition) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // Each descriptor holds one lock condition, and a new one replaces the old.
            property.Metadata[LockConditionKey] = lockCondition;

            return property;
        }

        /// <summary>
        /// Sets the configuration for the <see cref="MultiLineTextBoxItemEditor" />.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="multiLineTextBoxConfigConfig">The configuration to be set.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T WithMultiLineTextBoxConfiguration<T>(this T property, TextWrapping multiLineTextBoxConfigConfig) where T : IPropertyDescriptor
        {
            // There is no metadata check, and the wrapping value is stored under the config key.
            property.Metadata[MultiLineTextBoxConfigKey] = multiLineTextBoxConfigConfig;
            return property;
        }

        /// <summary>
        /// Gets the value of lock condition of the <paramref name="property"/>, if it exists.
        /// </summary>
        /// <param name="property">The property the lock condition should be taken from.</param>
        /// <returns>The value of lock condition, if it exists. Otherwise null is returned.</returns>
        public static string GetLockCondition(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return null;

            // This reads the entry stored under LockConditionKey.
            if (!property.Metadata.TryGetValue(PropertyDescriptorMetadata.LockConditionKey, out var value))
                return null;

            return value?.ToString();
        }


        /// <summary>
        /// Removes the <see cref="LockConditionKey"/> from the <paramref name="property"/>, if it has been set.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T RemoveLockCondition<T>(this T property) where T : IPropertyDescriptor
        {
            // Unlike the setters, null metadata is tolerated here and the descriptor is returned
            // unchanged.
            if (property.Metadata is null)
                return property;

            // Removing is a no-op when no condition was set.
            if (property.Metadata.ContainsKey(PropertyDescriptorMetadata.LockConditionKey))
                property.Metadata.Remove(PropertyDescriptorMetadata.LockConditionKey);

            return property;
        }

        /// <summary>
        /// Adds the <paramref name="groupKey" /> to a <see cref="StatusItemPropertyDescriptor" />.
        /// The metadata list defines which groups need to be updated when the value is changed.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="groupKey">Refresh group key</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IPropertyDescriptor.Metadata"/> is <code>null</code>.</exception>
        public static T WithRefreshGroup<T>(this T property, string groupKey) where T : IPropertyDescriptor
        {
            if (property.Metadata is null)
                throw new InvalidOperationException("Metadata not initialized.");

            // A repeated group key is ignored, so the list holds each group once, in the order it
            // was first added.
            if (property.Metadata.TryGetValue(RefreshGroupKey, out var value))
            {
                // The entry must be a List<string>, which is what this method stores. Any other
                // type under this key makes the cast throw.
                var groupKeys = (List<string>)value;
                if (!groupKeys.Contains(groupKey))
                {
                    groupKeys.Add(groupKey);
                }
            }
            else
            {
                // Add is reached only when the key is absent, so it cannot hit a duplicate-key
                // error.
                property.Metadata.Add(RefreshGroupKey, new List<string>(1) { groupKey });
            }

            return property;
        }
        
        /// <summary>
        /// Gets the "Refresh-Group", if it exists.
        /// </summary>
        /// <param name="property">The property the "Refresh-Group" should be taken from.</param>
        /// <returns>The "Refresh-Group", if it exist. Otherwise an empty array is returned.</returns>
        public static IReadOnlyList<string> GetRefreshGroups(this IPropertyDescriptor property)
        {
            if (property.Metadata is null)
                return Array.Empty<string>();

            if (!property.Metadata.TryGetValue(RefreshGroupKey, out var value))
                return Array.Empty<string>();

            // The hard cast throws if the entry is not an IReadOnlyList<string>. The item-object
            // overload uses "as" and returns null in that case instead.
            return (IReadOnlyList<string>)value;
        }

        /// <summary>
        /// Gets the "Refresh-Group", if it exists.
        /// </summary>
        /// <param name="selectedObject">The property the "Refresh-Group" should be taken from.</param>
        /// <returns>The "Refresh-Group", if it exist. Otherwise an empty array is returned.</returns>
        public static IReadOnlyList<string> GetRefreshGroups(this IPropertyItemObject selectedObject)
        {
            if (selectedObject.Metadata is null)
                return Array.Empty<string>();

            if (!selectedObject.Metadata.TryGetValue(PropertyDescriptorMetadata.RefreshGroupKey, out var value))
                return Array.Empty<string>();

            // Unlike the descriptor overload, an entry of the wrong type yields null rather than
            // an empty array, so callers may see null here.
            return value as IReadOnlyList<string>;
        }
        
        
        /// <summary>
        /// Removes the <see cref="RefreshGroupKey"/> from the <paramref name="property"/>, if it exists.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T RemoveRefreshGroups<T>(this T property) where T : IPropertyDescriptor
        {
            // With no metadata, there is nothing to remove and no exception is thrown.
            if (property.Metadata is null)
                return property;

            // Removing the key drops all groups at once. Individual groups cannot be removed.
            if (property.Metadata.ContainsKey(PropertyDescriptorMetadata.RefreshGroupKey))
                property.Metadata.Remove(PropertyDescriptorMetadata.RefreshGroupKey);

            return property;
        }

        private static void RemoveReadOnlyFlag<T>(T property) where T : IPropertyDescriptor
        {
            // Only AdaptablePropertyDescriptor exposes a settable IsReadOnly. Every other
            // descriptor type is silently left as it is.
            if (property is AdaptablePropertyDescriptor adaptable) adaptable.IsReadOnly = false;
        }

        #endregion
    }
}
