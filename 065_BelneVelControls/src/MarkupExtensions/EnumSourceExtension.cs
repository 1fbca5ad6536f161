/*
 * Turns an enum type given in XAML into a list of entries that a ComboBox or similar control can
 * use as its items source. The constructor checks the type and fetches the resource service once.
 * ProvideValue then pairs each enum member with a display string looked up through that service.
 * In design mode no service is fetched and two placeholder strings are returned instead.
 */
using System;
using System.Collections.Generic;
using System.Windows.Markup;
using Syritia.Components;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Windows;


namespace BelneVel.Controls.MarkupExtensions
{
    /// <summary>
    ///     Markup extension to provide sources for ComboBoxes or DataGridComboBoxColumns, etc.
    /// </summary>
    public class EnumSourceExtension : MarkupExtension
    {
        private readonly ICommonResourceService2 commonResourceService;
        private Type enumType;

        /// <summary>
        /// A null type throws, and a non-enum type throws from the EnumType setter before any
        /// service lookup happens.
        /// </summary>
        public EnumSourceExtension(Type enumType)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException(nameof(enumType));
            }

            EnumType = enumType;

            if (WpfHelper.InDesignMode)
            {
                return;
            }

            commonResourceService = TheApplication.GetService<ICommonResourceService2>();
        }


        public Type EnumType
        {
            get => enumType;

            private set
            {
                if (enumType == value)
                {
                    return;
                }

                // Nullable is unwrapped so that a nullable enum passes the check, while the stored
                // type keeps its nullable form.
                var typeToCheck = Nullable.GetUnderlyingType(value) ?? value;
                if (!typeToCheck.IsEnum)
                {
                    throw new ArgumentException("Type must be an Enum.");
                }

                enumType = value;
            }
        }


        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // In Design Mode just return a few dummy entries, because GetString can not be executed in Design Mode and would throw exceptions.
            if (WpfHelper.InDesignMode)
            {
                return new List<object>
                {
                    "DesignerDummy1",
                    "DesignerDummy1"
                };
            }

            // Create list of ComboBox entries from enum entries and their internal resource
            var values = Enum.GetValues(Nullable.GetUnderlyingType(EnumType) ?? EnumType);
            var result = new List<object>(values.Length);

            foreach (var value in values)
            {
                string key;


                if (commonResourceService != null)
                {
                    // The member name is the resource key, and the name wrapped in exclamation
                    // marks is passed as the second argument, for example "!Red!" for a member
                    // Red.
                    key = commonResourceService.GetString(value.ToString(), $"!{value}!");
                }
                else
                {
                    // Without a service, the member name itself is the display text.
                    key = value.ToString();
                }

                // Each entry pairs the display text with the enum value itself.
                result.Add(new KeyValue<string, object>(key, value));
            }


            return result;
        }
    }
}
