/*
 * Parses an inline form's XML text into a form. Each recognised child element becomes a field,
 * numbered from 1 in document order, and is placed into visual groups while the elements are
 * walked. Unknown elements are skipped and use up no number. Empty or blank input gives an empty
 * form, while malformed XML throws from XElement.Parse. The one-based DefField attribute becomes a
 * zero-based default field index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.Common.KfdXml.Model
{
    /// <summary>
    /// Reads the inline form XML (InlineForm with Number, List/Item and Static elements) into the model.
    /// </summary>
    public static class InlineFormXml
    {
        /// <summary>
        /// Builds the form from its XML. Fields between a field with VisualGroup="Begin" and one with
        /// VisualGroup="End" share a group; every other field stands in a group of its own.
        /// </summary>
        /// <param name="xml">The form's XML.</param>
        /// <returns>The form with its fields and groups.</returns>
        public static InlineForm DeserializeXmlStringToInlineForm(this string xml)
        {
            var form = new InlineForm();
            if (string.IsNullOrWhiteSpace(xml))
            {
                return form;
            }

            XElement root = XElement.Parse(xml);
            form.Title = (string)root.Attribute("Title");
            VisualGroup open = null;
            foreach (XElement element in root.Elements())
            {
                Field field = ReadField(element);
                if (field == null)
                {
                    continue;
                }

                // Ids count only recognised fields: for Number, Foo, List the ids are "1" and "2".
                field.FieldId = (form.AllFields.Count + 1).ToString(CultureInfo.InvariantCulture);
                form.AllFields.Add(field);
                // A missing VisualGroup attribute counts as empty, which neither opens nor closes
                // a group.
                string visualGroup = (string)element.Attribute("VisualGroup") ?? string.Empty;
                // With no group open, each field starts a new group, and only a Begin on that
                // field keeps the group open for the fields that follow.
                if (open == null)
                {
                    var group = new VisualGroup();
                    group.Fields.Add(field);
                    form.Groups.Add(group);
                    if (visualGroup.Equals("Begin", StringComparison.OrdinalIgnoreCase))
                    {
                        open = group;
                    }
                }
                else
                {
                    // Inside an open group every field joins it, and a Begin here is ignored. End
                    // closes the group after adding its field. Example: Begin, plain, End, plain
                    // gives groups of three and one; without an End all remaining fields stay in
                    // the group.
                    open.Fields.Add(field);
                    if (visualGroup.Equals("End", StringComparison.OrdinalIgnoreCase))
                    {
                        open = null;
                    }
                }
            }

            int defField;
            // Example: DefField="3" gives index 2; zero, negative, missing or unparsable values
            // leave the form's default index unchanged.
            if (int.TryParse((string)root.Attribute("DefField"), NumberStyles.Integer, CultureInfo.InvariantCulture, out defField) && defField > 0)
            {
                form.DefaultFieldIndex = defField - 1;
            }

            return form;
        }

        private static Field ReadField(XElement element)
        {
            // A field is visible unless Visible is "false" in any letter case; a missing or other
            // value means visible.
            bool visible = !"false".Equals((string)element.Attribute("Visible"), StringComparison.OrdinalIgnoreCase);
            switch (element.Name.LocalName)
            {
                case "Number":
                    // Missing or unparsable Min, Max, Step and Value fall back to the full int
                    // range, a step of 1 and 0.
                    var number = new NumberField
                    {
                        Minimum = ReadInt(element, "Min", int.MinValue),
                        Maximum = ReadInt(element, "Max", int.MaxValue),
                        Step = ReadInt(element, "Step", 1),
                        InitialValue = ReadInt(element, "Value", 0),
                        IsEnabled = !"false".Equals((string)element.Attribute("EnableInput"), StringComparison.OrdinalIgnoreCase),
                        IsVisible = visible,
                    };
                    // The current value starts as the initial value in invariant culture, so -5
                    // becomes "-5".
                    number.TPValueString = number.InitialValue.ToString(CultureInfo.InvariantCulture);
                    return number;
                case "List":
                    // Items come from Item children with no namespace, and a missing Disp shows as
                    // an empty string. The selected id defaults to 1 and is kept as text.
                    var list = new ListField
                    {
                        Items = element.Elements("Item").Select(i => new ListFieldItem { DisplayString = (string)i.Attribute("Disp") ?? string.Empty }).ToArray(),
                        InitialSelectedId = ReadInt(element, "SelectedItem", 1).ToString(CultureInfo.InvariantCulture),
                        IsVisible = visible,
                    };
                    list.TPValueString = list.InitialSelectedId;
                    return list;
                case "Static":
                    // A static field gets the same Value text as both initial and current value,
                    // or an empty string when Value is missing.
                    return new StaticField
                    {
                        InitialValue = (string)element.Attribute("Value") ?? string.Empty,
                        TPValueString = (string)element.Attribute("Value") ?? string.Empty,
                        IsVisible = visible,
                    };
                default:
                    // An unknown element name returns null, which the caller skips.
                    return null;
            }
        }

        private static int ReadInt(XElement element, string name, int defaultValue)
        {
            int value;
            // A missing attribute casts to a null string, which TryParse rejects, so the default
            // is used; numbers outside the int range also fall back.
            return int.TryParse((string)element.Attribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }
}
