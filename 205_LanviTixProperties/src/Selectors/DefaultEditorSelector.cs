/*
 * Maps a property descriptor to the editor control type the grid should use, running a fixed chain
 * of tests and returning the first match. Editor metadata wins first. Exact-type matches,
 * metadata-driven text and combo editors, booleans, strings and numbers, and expandable objects
 * follow in that order, with subtype checks for richer data last. Null comes back for a null
 * descriptor or when nothing matches, and the selected object is not consulted.
 */
using System;
using System.Collections.Generic;
using LanviTix.Properties.Editors;
using LanviTix.Properties.Editors.ActionBar;
using LanviTix.Properties.Editors.ActionBar.Data;
using LanviTix.Properties.Editors.ItemContainer;
using LanviTix.Properties.Editors.ProcessSequence;
using LanviTix.Properties.Editors.ProcessSequence.Data;
using LanviTix.Properties.Editors.Table;
using LanviTix.Properties.Editors.Table.Data;
using LanviTix.Utils.Images;
using LanviTix.Utils.Reflection;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Selectors
{
    public class DefaultEditorSelector : IEditorSelector
    {
        /// <summary>
        /// Exact set of built-in numeric primitives; nullable forms such as int? and enums are not
        /// in it, so they fall through to later checks.
        /// </summary>
        private static readonly HashSet<Type> NumericTypes = new HashSet<Type>
        {
            typeof(int),
            typeof(double),
            typeof(decimal),
            typeof(long),
            typeof(short),
            typeof(sbyte),
            typeof(byte),
            typeof(ulong),
            typeof(ushort),
            typeof(uint),
            typeof(float)
        };

        /// <exclude />
        public Type GetEditorType(object selectedObject, IPropertyDescriptor property)
        {
            if (property == null)
            {
                return null;
            }

            // An editor type stored in the descriptor's metadata overrides every type-based choice
            // below.
            if (PropertyDescriptorMetadata.GetEditorType(property) is Type type)
            {
                return type;
            }

            if (property.PropertyType == typeof(IMaterial))
            {
                return typeof(MaterialItemEditor);
            }

            if (property.PropertyType == typeof(ISimNode))
            {
                return typeof(SimNodeItemEditor);
            }

            if (property.PropertyType == typeof(Vector3))
            {
                return typeof(VectorItemEditor);
            }

            if (property.PropertyType == typeof(Matrix))
            {
                return typeof(MatrixItemEditor);
            }

            // This runs before the allowed-values test, so a string or number carrying both
            // auto-completion items and allowed values still gets a text box rather than a combo
            // box.
            if ((property.PropertyType == typeof(string) || IsNumeric(property.PropertyType))
                && PropertyDescriptorMetadata.ContainsAutoCompletionItems(property))
            {
                return typeof(TextBoxItemEditor);
            }

            if (PropertyDescriptorMetadata.GetAllowedValues(property) != null)
            {
                // The null-conditional yields null when no action list exists, and null > 0 is
                // false, so a missing list and an empty one both pick the plain combo box.
                var hasActions = PropertyDescriptorMetadata.GetComboBoxActions(property)?.Count > 0;

                return hasActions ? typeof(ComboBoxActionItemEditor) : typeof(ComboBoxItemEditor);
            }

            // This is reached only when no allowed values are set, so a bool with allowed values
            // is shown as a combo box.
            if (property.PropertyType == typeof(bool))
            {
                return typeof(CheckBoxItemEditor);
            }

            if (property.PropertyType == typeof(string) || IsNumeric(property.PropertyType))
            {
                return typeof(TextBoxItemEditor);
            }

            // Any IPropertyProvider opens as a nested grid; this check precedes the subtype
            // checks, so a type matching both gets the inner grid.
            if (IsExpandableObject(property.PropertyType))
            {
                return typeof(InnerGridItemEditor);
            }

            if (property.PropertyType == typeof(PositionMatrixValue))
            {
                return typeof(PositionMatrixItemEditor);
            }

            if (property.PropertyType.IsTypeOrSubTypeOf(typeof(ImagePath)))
            {
                return typeof(ImagePathItemEditor);
            }

            if (property.PropertyType.IsTypeOrSubTypeOf(typeof(IActionItem)))
            {
                return typeof(ActionButtonItemEditor);
            }

            if (property.PropertyType.IsTypeOrSubTypeOf(typeof(IActionBarData)))
            {
                return typeof(ActionBarItemEditor);
            }

            if (property.PropertyType.IsTypeOrSubTypeOf(typeof(ITableData)))
            {
                return typeof(TableItemEditor);
            }

            if (property.PropertyType.IsTypeOrSubTypeOf(typeof(IProcessSequenceData)))
            {
                return typeof(ProcessSequenceItemEditor);
            }

            if (property.PropertyType.IsTypeOrSubTypeOf(typeof(IIconItemData)))
            {
                return typeof(IconItemEditor);
            }

            if (property.PropertyType.IsTypeOrSubTypeOf(typeof(IContainerItemData)))
            {
                return typeof(ContainerItemEditor);
            }

            return null;
        }

        private static bool IsExpandableObject(Type propertyType)
        {
            return typeof(IPropertyProvider).IsAssignableFrom(propertyType);
        }

        private static bool IsNumeric(Type type)
        {
            return NumericTypes.Contains(type);
        }
    }
}
