using System;
using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    /// <summary>
    /// Extension methods working on <see cref="Create3D.IPropertyContainer"/>
    /// </summary>
    public static class PropertyContainerExtensions
    {
        ///<summary>
        /// Overriden extension method. Refer to its function in <see cref="Shared.PropertyContainerExtensionsImplementation.AddProp(Create3D.IPropertyContainer, Type, String, Action, String, Object)"/>
        ///</summary>
        public static Create3D.IProperty AddProp(this Create3D.IPropertyContainer propertyContainer, Type type, String name, Object def)
        => propertyContainer.AddProp(type, name, null, null, def);

        ///<summary>
        /// Overriden extension method. Refer to its function in <see cref="Shared.PropertyContainerExtensionsImplementation.AddProp(Create3D.IPropertyContainer, Type, String, Action, String, Object)"/>
        ///</summary>
        public static Create3D.IProperty AddProp(this Create3D.IPropertyContainer propertyContainer, Type type, String name, String values)
        => propertyContainer.AddProp(type, name, null, values, null);

        ///<summary>
        /// Overriden extension method. Refer to its function in <see cref="Shared.PropertyContainerExtensionsImplementation.AddProp(Create3D.IPropertyContainer, Type, String, Action, String, Object)"/>
        ///</summary>
        public static Create3D.IProperty AddProp(this Create3D.IPropertyContainer propertyContainer, Type type, String name, Action onchange)
        => propertyContainer.AddProp(type, name, onchange, null, null);

        ///<summary>
        /// Overriden extension method. Refer to its function in <see cref="Shared.PropertyContainerExtensionsImplementation.AddProp(Create3D.IPropertyContainer, Type, String, Action, String, Object)"/>
        ///</summary>
        public static Create3D.IProperty AddProp(this Create3D.IPropertyContainer propertyContainer, Type type, String name, Action onchange, Object def)
        => propertyContainer.AddProp(type, name, onchange, null, def);

        ///<summary>
        /// Overriden extension method. Refer to its function in <see cref="Shared.PropertyContainerExtensionsImplementation.AddProp(Create3D.IPropertyContainer, Type, String, Action, String, Object)"/>
        ///</summary>
        public static Create3D.IProperty AddProp(this Create3D.IPropertyContainer propertyContainer, Create3D.PropertyConstraintType propertyConstraintType, Type type, String name, Action onchange)
        => propertyContainer.AddProp(propertyConstraintType, type, name, onchange, null, null);

        ///<summary>
        /// Overriden extension method. Refer to its function in <see cref="Shared.PropertyContainerExtensionsImplementation.AddProp(Create3D.IPropertyContainer, Type, String, Action, String, Object)"/>
        ///</summary>
        public static Create3D.IProperty AddProp(this Create3D.IPropertyContainer propertyContainer, Type type, String name, Action onchange, String values, Object def)
        => Implementation.AddProp(propertyContainer, type, name, onchange, values, def);

        ///<summary>
        /// Overriden extension method. Refer to its function in <see cref="Shared.PropertyContainerExtensionsImplementation.AddProp(Create3D.IPropertyContainer, Type, String, Action, String, Object)"/>
        ///</summary>
        public static Create3D.IProperty AddProp(this Create3D.IPropertyContainer propertyContainer, Create3D.PropertyConstraintType propertyConstraintType, Type type, String name,
            Action onchange, String values, Object def)
        => Implementation.AddProp(propertyContainer, propertyConstraintType, type, name, onchange, values, def);

        /// <summary>
        /// The default instance is held so tests or hosts can swap Implementation and restore it
        /// later.
        /// </summary>
        private static IPropertyContainerExtensions DefaultImplementation = new PropertyContainerExtensionsImplementation();

        /// <summary>
        /// This is a process-wide static. Replacing it affects every AddProp caller, and it is not
        /// thread-synchronised.
        /// </summary>
        public static IPropertyContainerExtensions Implementation { get; set; } = DefaultImplementation;
        public static void ResetToDefaultImplementation()
        {
            Implementation = DefaultImplementation;
        }
    }

    /// <summary>
    /// This class implements a helper class for working with <see cref="Create3D.IPropertyContainer"/>
    /// </summary>
    public class PropertyContainerExtensionsImplementation : IPropertyContainerExtensions
    {
        /// <summary>
        /// Adds a new <see cref="Create3D.IProperty"/> to a given <see cref="Create3D.IPropertyContainer"/>
        /// </summary>
        /// <param name="values">the values seperated with an comma in a <see cref="String"/></param>
        /// <param name="def">the default value</param>
        /// <returns>the created Property</returns>
        public Create3D.IProperty AddProp(Create3D.IPropertyContainer propertyContainer, Type type, String name, Action onchange, String values, Object def)
        {
            if (null == propertyContainer) throw new ArgumentNullException(nameof(propertyContainer));
            Create3D.PropertyConstraintType propertyConstraintType = Create3D.PropertyConstraintType.Generic;
            // A non-null value list switches the constraint to AllowedValues. Otherwise the
            // property is generic.
            if (values != null) propertyConstraintType = Create3D.PropertyConstraintType.AllowedValues;
            return AddProp(propertyContainer, propertyConstraintType, type, name, onchange, values, def);
        }

        public Create3D.IProperty AddProp(Create3D.IPropertyContainer propertyContainer, Create3D.PropertyConstraintType propertyConstraintType, Type type, String name, Action onchange, String values, Object def)
        {
            if (null == propertyContainer) throw new ArgumentNullException(nameof(propertyContainer));
            // An existing property with this name is reused rather than duplicated, so its type is
            // not changed.
            Create3D.IProperty property = CreateProperty(propertyContainer, type, propertyConstraintType, name);
            // Allowed values are applied before the default, so a non-null default overrides the
            // first allowed value.
            HandleValues(property, values);
            if (def != null)
            {
                //there is a bug in the Create3D property container, where uint values are being torn down to int so we have to convert them to string 
                property.Value = (def.GetType().Name == nameof(UInt32)) ? def.ToString() : def;
            }
            // Properties made here are always non-persistent and visible, including reused ones.
            property.IsPersistent = false;
            property.IsVisible = true;
            if (onchange != null)
            {
                // The handler only fires for Value changes. Each call on a reused property adds
                // another handler, so onchange can run several times.
                property.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == nameof(property.Value))
                    {
                        onchange();
                    }
                };
            }

            return property;
        }

        private Create3D.IProperty CreateProperty(Create3D.IPropertyContainer propertyContainer, Type type, Create3D.PropertyConstraintType propertyConstraintType, String name)
        {
            Create3D.IProperty property = propertyContainer.GetProperty(name);
            if (property == null)
            {
                //there is a bug in the Create3D property container, where uint values are being torn down to int so we have to convert them to string 
                Type createPropertyType = (type.Name == nameof(UInt32)) ? typeof(string) : type;
                property = propertyContainer.CreateProperty(createPropertyType, propertyConstraintType, name);
            }
            // Turned off so that value changes do not trigger a component rebuild.
            if (property is Create3D.IComponentProperty componentProperty) componentProperty.RebuildsComponentWhenChanged = false;
            return property;
        }

        private void HandleValues(Create3D.IProperty property, String values)
        {
            if (values != null)
            {
                // Entries are not trimmed, so "a, b" yields " b". An empty string gives one empty
                // allowed value. Duplicates are added as they appear.
                String[] valueStrings = values.Split(',');
                for (Int32 i = 0; i < valueStrings.Length; ++i)
                {
                    String valueString = valueStrings[i];
                    property.AllowedValues.Add(new Create3D.PropertyAllowedValue(valueString, valueString, valueString));
                }

                // The first entry becomes the initial value.
                property.Value = valueStrings[0];
            }
        }
    }
}
