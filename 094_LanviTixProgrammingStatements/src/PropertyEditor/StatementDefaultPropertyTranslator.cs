/*
 * Translates a statement property's name into an editor label and description by looking up
 * resource strings keyed on that name. Untranslated names get a visible prefix, and a property
 * named IsEnabled is hidden.
 */
using System;
using System.ComponentModel;
using LanviTix.Properties;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.PropertyEditor
{
    internal class StatementDefaultPropertyTranslator : IPropertyTranslator
    {
        public PropertyTranslation GetPropertyTranslation(IPropertyDescriptor property, object propertyOwner)
        {
            // Blank or whitespace names get no translation at all.
            if (String.IsNullOrWhiteSpace(property.Name))
            {
                return null;
            }

            // For a property named "ToolNumber" the key is "ToolNumberDisplayName"; if it is
            // missing, the label becomes "[Not Translated] ToolNumber".
            var displayName = Resources.ResourceManager.GetString(property.Name + "DisplayName");
            if (displayName is null)
            {
                displayName = "[Not Translated] " + property.Name;
            }
            var description = Resources.ResourceManager.GetString(property.Name + "Description");
            // Group and category pass through unchanged, and a missing description resource falls
            // back to the property's own description.
            return new PropertyTranslation(displayName, property.Group, property.Category)
                   {
                       Description = (description ?? property.Description),
                       IsHidden = "IsEnabled".Equals(property.Name, StringComparison.InvariantCultureIgnoreCase)
                   };
        }
    }
}
