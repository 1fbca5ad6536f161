using BelneVel.Dtms.Base.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace BelneVel.Dtms.Base.HelperClasses
{
    /// <summary>
    /// Helper class for interface to featrue attributes
    /// </summary>
    public static class AttributeHelper
    {
        /// <summary>
        /// Validates whether type <typeparamref name="descriptionType"/> inherits <typeparamref name="interfaceType"/>.
        /// </summary>
        /// <typeparam name="interfaceType">needed interface to validate</typeparam>
        /// <typeparam name="descriptionType">validated type</typeparam>
        /// <exception cref="ArgumentException">type <typeparamref name="descriptionType"/> does not inherit <typeparamref name="interfaceType"/></exception>
        private static void ValidateInheritation<interfaceType, descriptionType>()
        {
            // Asking for the description type itself as the interface is always accepted, so
            // concrete types can be used directly as list element type without being interfaces.
            if (!typeof(interfaceType).Equals(typeof(descriptionType)))
            {
                // Any other interfaceType must be a real interface; a base class, for example, is
                // rejected even when descriptionType derives from it.
                if (!typeof(interfaceType).IsInterface)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is not an interface.", typeof(interfaceType).Name));
                }
                if (!typeof(interfaceType).IsAssignableFrom(typeof(descriptionType)))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} does not implement {1}", typeof(descriptionType).Name, typeof(interfaceType).Name));
                }
            }
        }

        /// <summary>
        /// Retrieves all attributes of given type <typeparamref name="type"/> for any member
        /// </summary>
        /// <typeparam name="type">type of attribute</typeparam>
        /// <param name="member">derived from <c>System.Reflection.ICustomAttributeProvider</c></param>
        /// <returns></returns>
        public static type[] GetAttributes<type>(this ICustomAttributeProvider member) where type : Attribute
        {
            // inherit true also returns attributes declared on base classes, so a derived class
            // sees markers of its ancestors unless the attribute sets Inherited false.
            object[] objectAttributes = member.GetCustomAttributes(typeof(type), true);
            int length = objectAttributes.Length;
            type[] arrayOfTypes = new type[length];
            for (int i = 0; i < length; ++i)
            {
                // The cast cannot fail because GetCustomAttributes was filtered on typeof(type);
                // the array is copied into a strongly typed one so callers get type[] instead of
                // object[].
                arrayOfTypes[i] = (type)objectAttributes[i];
            }
            return arrayOfTypes;
        }

        /// <summary>
        /// <para>This method retrieves all attributes of given type <typeparamref name="attributeType"/> for <paramref name="member"/> and creates a new list of type <typeparamref name="descriptionType"/>.</para>
        /// <para><typeparamref name="descriptionType"/> requires a constructor with a single parameter of type <typeparamref name="attributeType"/></para>
        /// </summary>
        /// <typeparam name="descriptionType">created list of type</typeparam>
        /// <typeparam name="attributeType">source for <typeparamref name="descriptionType"/> is an attribute of type <typeparamref name="attributeType"/></typeparam>
        /// <param name="member">derived from <c>System.Reflection.ICustomAttributeProvider</c></param>
        /// <exception cref="ArgumentNullException"><paramref name="member"/> is <c>null</c></exception>
        /// <exception cref="ArgumentException">type <typeparamref name="descriptionType"/> does not have a constructor of type <typeparamref name="attributeType"/></exception>
        /// <returns></returns>
        public static IList<descriptionType> DeriveDescriptionsFromAttributes<descriptionType, attributeType>(ICustomAttributeProvider member) where attributeType : Attribute
        {
            if (member == null)
            {
                throw new ArgumentNullException("member");
            }

            // Locate constructor
            Type[] constructorArgumentTypes = new Type[] { typeof(attributeType) };
            // Only a public constructor whose single parameter is exactly attributeType is found;
            // a constructor taking a base attribute type or an interface does not match.
            ConstructorInfo constructor = typeof(descriptionType).GetConstructor(constructorArgumentTypes);
            if (constructor == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} does not provide a constructor of type ({1}).", typeof(descriptionType).FullName, typeof(attributeType).FullName));
            }

            IList<descriptionType> descriptions = new List<descriptionType>();
            // Order of the created descriptions follows the order reflection returns the
            // attributes, which is not guaranteed to match their order in source.
            foreach (attributeType attribute in GetAttributes<attributeType>(member))
            {
                object[] constructorArguments = new object[] { attribute };
                descriptions.Add((descriptionType)constructor.Invoke(constructorArguments));
            }
            return descriptions;
        }

        /// <summary>
        /// <para>This method retrieves all attributes of given type <typeparamref name="attributeType"/> for <paramref name="member"/> and creates a new list of type <typeparamref name="interfaceType"/>.</para>
        /// <para>The new list will consist elements of type <typeparamref name="descriptionType"/>.</para>
        /// <para><typeparamref name="descriptionType"/> requires a constructor with a single parameter of type <typeparamref name="attributeType"/></para>
        /// </summary>
        /// <typeparam name="descriptionType">list entries are created of type <typeparamref name="descriptionType"/></typeparam>
        /// <typeparam name="attributeType">source for <typeparamref name="descriptionType"/> is an attribute of type <typeparamref name="attributeType"/></typeparam>
        /// <typeparam name="interfaceType">created list is of type <typeparamref name="interfaceType"/></typeparam>
        /// <param name="member">derived from <c>System.Reflection.ICustomAttributeProvider</c></param>
        /// <exception cref="ArgumentNullException"><paramref name="member"/> is <c>null</c></exception>
        /// <exception cref="ArgumentException">type <typeparamref name="descriptionType"/> does not have a constructor of type <typeparamref name="attributeType"/></exception>
        /// <returns></returns>
        public static IList<interfaceType> DeriveDescriptionsFromAttributes<descriptionType, attributeType, interfaceType>(ICustomAttributeProvider member) where descriptionType : interfaceType where attributeType : Attribute
        {
            if (member == null)
            {
                throw new ArgumentNullException("member");
            }

            ValidateInheritation<interfaceType, descriptionType>();

            // GetAttributes returns an array, which satisfies IList but is fixed size.
            IList<attributeType> attributes = GetAttributes<attributeType>(member);
            IList<interfaceType> descriptions = new List<interfaceType>();
            Type[] parameterTypes = new Type[] { typeof(attributeType) };
            // The constructor is resolved once before the loop, so a missing constructor is
            // reported even when the member has no attributes at all.
            ConstructorInfo constructor = typeof(descriptionType).GetConstructor(parameterTypes);
            if (constructor == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} has no constructor of type ({1})", typeof(descriptionType).Name, typeof(attributeType).Name));
            }

            foreach (attributeType attribute in attributes)
            {
                object[] constructorArgument = new object[] { attribute };
                descriptions.Add((interfaceType)constructor.Invoke(constructorArgument));
            }
            return descriptions;
        }

        /// <summary>
        /// <para>Searches every method of type <paramref name="cls"/> for attribute of type<paramref name="attributeType"/>. If a method provides a attribute of type
        /// <paramref name="attributeType"/> than the method is used to create a new instance of type <typeparamref name="type"/>.</para>
        /// </summary>
        /// <typeparam name="type">list entries are created of type <typeparamref name="type"/></typeparam>
        /// <typeparam name="interfaceType">created list is of type <typeparamref name="interfaceType"/></typeparam>
        /// <param name="cls">all methods of <paramref name="cls"/> are analyzed</param>
        /// <param name="attributeType">attribute type to search for</param>
        /// <exception cref="ArgumentNullException"><paramref name="cls"/> is <c>null</c></exception>
        /// <exception cref="ArgumentNullException"><paramref name="attributeType"/> is <c>null</c></exception>
        /// <exception cref="ArgumentException"><typeparamref name="interfaceType"/> and <typeparamref name="type"/> are not valid</exception>
        /// <exception cref="ArgumentException"><typeparamref name="type"/> provides no constructor of type (<paramref name="attributeType"/>, <c>MethodInfo</c>)</exception>
        /// <exception cref="InvalidCastException">the created instance cannot be casted to <typeparamref name="interfaceType"/></exception>
        /// <exception cref="MissingMethodException">no such constructor found</exception>
        /// <exception cref="MethodAccessException">the caller does not have permission to access that constructor</exception>
        /// <exception cref="TypeLoadException"><c>cls</c> does not represent a valid type</exception>
        /// <returns></returns>
        public static IList<interfaceType> DeriveDescriptionsFromMethodsWithAttribute<type, interfaceType>
            (Type cls, Type attributeType) where type : interfaceType
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            if (attributeType == null)
                throw new ArgumentNullException("attributeType");

            // This check replaces ValidateInheritation, so here interfaceType need not be an
            // interface; any base class of type is accepted as well.
            if (!typeof(interfaceType).IsAssignableFrom(typeof(type)))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} cannot be assigned from {1}", typeof(interfaceType).FullName, typeof(type).FullName));
            }

            var converters = new List<interfaceType>();
            var constructorTypes = new Type[] { attributeType, typeof(MethodInfo) };

            // The constructor must take exactly (attributeType, MethodInfo) in that order and be
            // public; each entry receives both the attribute instance and the method it was found
            // on.
            ConstructorInfo constructor = typeof(type).GetConstructor(constructorTypes);
            if (constructor == null)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} does not provide a public constructor of type ({1}, {2})", typeof(type).FullName, attributeType.FullName, typeof(MethodInfo).FullName));

            // GetMethods with no binding flags returns only public instance and static methods,
            // including inherited ones, so private or protected methods are never scanned even if
            // they carry the attribute.
            foreach (var method in cls.GetMethods())
            {
                // Passing inherit true lets a marker on a base method count for an override;
                // GetCustomAttributes for methods ignores this flag, so attributes on overridden
                // base methods are not found here.
                var attributes = method.GetCustomAttributes(attributeType, inherit: true);
                // Only methods carrying exactly one matching attribute produce an entry; a method
                // with none or with several is skipped without an error, so a duplicated marker
                // silently drops that method from the result.
                if (attributes.Length == 1)
                {
                    var paramList = new object[] { attributes[0], method };
                    converters.Add((interfaceType)constructor.Invoke(paramList));
                }
            }

            return converters;
        }

        /// <summary>
        /// Retrieves one attribute of given type for <paramref name="member"/> or <c>null</c> if
        /// attribute given attribute type is not defined for <paramref name="member"/>
        /// </summary>
        /// <typeparam name="type">type of attribute</typeparam>
        /// <param name="member">derived from <c>System.Reflection.ICustomAttributeProvider</c></param>
        /// <returns></returns>
        public static type GetOptionalAttribute<type>(this ICustomAttributeProvider member) where type : Attribute
        {
            IList<type> attributes = GetAttributes<type>(member);

            switch (attributes.Count)
            {
                case 0:
                    return null;
                case 1:
                    return attributes[0];
                default:
                    // More than one attribute of the type is treated as a setup error rather than
                    // picking one, so callers get no arbitrary choice between duplicates;
                    // attributes allowing AllowMultiple must not be read through this method.
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// <para>Retrieves one attribute of given type <typeparamref name="type"/> for any member.</para>
        /// <para>It is a <c>DtmException</c> if the given attribute is not defined for <paramref name="member"/>.</para>
        /// </summary>
        /// <typeparam name="type">type of the attribute</typeparam>
        /// <param name="member">derived from <c>System.Reflection.ICustomAttributeProvider</c></param>
        /// <exception cref="DtmException">attribute is not defined for <paramref name="member"/>.</exception>
        /// <returns></returns>
        public static type GetAttribute<type>(ICustomAttributeProvider member) where type : Attribute
        {
            // Throws InvalidOperationException through GetOptionalAttribute when the attribute
            // occurs twice, and DtmException only when it is missing.
            type attribute = GetOptionalAttribute<type>(member);
            if (attribute == null)
            {
                throw new DtmException(string.Format(CultureInfo.InvariantCulture, "{0} is not defined for {1}", typeof(type).FullName, member));
            }

            return attribute;
        }

        /// <summary>
        /// Retrieves optional property value <paramref name="propertyName"/> of the attribute of type <typeparamref name="attribute"/> which is
        /// defined for class <paramref name="cls"/> or the value of <paramref name="defaultValue"/>.
        /// </summary>
        /// <typeparam name="type"></typeparam>
        /// <typeparam name="attribute"></typeparam>
        /// <param name="cls"></param>
        /// <param name="propertyName"></param>
        /// <param name="defaultValue"></param>
        /// <exception cref="ArgumentNullException"><paramref name="cls"/> is <c>null</c></exception>
        /// <exception cref="ArgumentNullException"><paramref name="propertyName"/> is <c>null</c></exception>
        /// <exception cref="DtmException">attribute of type <typeparamref name="attribute"/> with name <paramref name="propertyName"/> and type <typeparamref name="type"/> is not defined for type <paramref name="cls"/></exception>
        /// <returns></returns>
        public static type GetOptionalAttributeProperty<type, attribute>(Type cls, string propertyName, type defaultValue) where attribute : Attribute
        {
            if (cls == null)
            {
                throw new ArgumentNullException("cls");
            }
            // An empty name is rejected the same way as null, both as ArgumentNullException.
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            // With more than one attribute on cls this throws InvalidOperationException instead of
            // returning the default.
            attribute attrib = GetOptionalAttribute<attribute>(cls);

            if (attrib == null)
            {
                // The default is returned only when the attribute is absent; a present attribute
                // with a missing or mistyped property still throws below.
                return defaultValue;
            }

            // The property must match propertyName and return exactly type; a property of a
            // derived or convertible type is not found and leads to DtmException.
            PropertyInfo pi = typeof(attribute).GetProperty(propertyName, typeof(type));
            if (pi == null)
            {
                throw new DtmException(string.Format(CultureInfo.InvariantCulture, "{0} has no attribute {1} of type {2}", cls.FullName, propertyName, typeof(type).FullName));
            }

            return (type)pi.GetValue(attrib, null);
        }

        /// <summary>
        /// Retrieves optional property value <paramref name="propertyName"/> of the attribute of type <typeparamref name="attribute"/> which is
        /// defined for class <paramref name="cls"/> or the value of <c>default(<typeparamref name="type"/>)</c>.
        /// </summary>
        /// <typeparam name="type"></typeparam>
        /// <typeparam name="attribute"></typeparam>
        /// <param name="cls"></param>
        /// <param name="propertyName"></param>
        /// <exception cref="ArgumentNullException"><paramref name="cls"/> is <c>null</c></exception>
        /// <exception cref="ArgumentNullException"><paramref name="propertyName"/> is <c>null</c></exception>
        /// <exception cref="DtmException">attribute of type <typeparamref name="attribute"/> with name <paramref name="propertyName"/> and type <typeparamref name="type"/> is not defined for type <paramref name="cls"/></exception>
        /// <returns></returns>
        public static type GetOptionalAttributeProperty<type, attribute>(Type cls, string propertyName) where attribute : Attribute
        {
            // For reference types the fallback is null, for value types zero or false, so a
            // missing attribute cannot be told apart from a property holding that value.
            return GetOptionalAttributeProperty<type, attribute>(cls, propertyName, default(type));
        }

        /// <summary>
        /// Generic method to retrieves property values from attributes.
        /// <remarks>
        ///     <para>This method retrieves the value of <paramref name="propertyName"/> for all attributes of type <typeparamref name="attributeType"/> defined for <paramref name="member"/></para>
        ///     <para>The property type <paramref name="propertyName"/> must support a cast into the type <typeparamref name="dataType"/></para>
        /// </remarks>
        /// </summary>
        /// <typeparam name="dataType">target type for retrievable values</typeparam>
        /// <typeparam name="attributeType">type of the attribute</typeparam>
        /// <param name="member">derived from <c>System.Reflection.ICustomAttributeProvider</c></param>
        /// <param name="propertyName"></param>
        /// <exception cref="ArgumentNullException"><paramref name="member"/> is <c>null</c></exception>
        /// <exception cref="ArgumentNullException"><paramref name="propertyName"/> is <c>null</c></exception>
        /// <returns></returns>
        public static List<dataType> DeriveFromAttributesProperties<dataType, attributeType>(ICustomAttributeProvider member,
            string propertyName) where attributeType : Attribute
        {
            if (member == null)
            {
                throw new ArgumentNullException("member");
            }
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            IList<attributeType> attributes = GetAttributes<attributeType>(member);

            // No matching attribute yields null rather than an empty list, so callers must check
            // for null before iterating.
            if (attributes.Count == 0)
            {
                // Because of this early return, a wrong propertyName is only reported when at
                // least one attribute is present.
                return null;
            }

            var descriptions = new List<dataType>();
            PropertyInfo pi = typeof(attributeType).GetProperty(propertyName);
            if (pi == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} has no property {1}", member.ToString(), propertyName));
            }
            // Only reference or identity assignability counts; for example an int property cannot
            // be read as long, and a boxed value type can be read as object.
            if (!typeof(dataType).IsAssignableFrom(pi.PropertyType))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0}.{1} cannot be casted to {2}", member.ToString(), propertyName, typeof(dataType).Name));
            }

            foreach (attributeType attribute in attributes)
            {
                descriptions.Add((dataType)pi.GetValue(attribute, null));
            }
            return descriptions;
        }

        /// <summary>
        /// <para>This method retrieves all attributes' value of type <typeparamref name="attributeType"/> with name <paramref name="propertyName"/> for <paramref name="member"/> 
        /// and creates a new list of type <typeparamref name="interfaceType"/>.</para>
        /// <para>The new list will consist elements of type <typeparamref name="descriptionType"/>.</para>
        /// <para><typeparamref name="descriptionType"/> requires a constructor with a single parameter of the type of property <paramref name="propertyName"/></para>
        /// <para>The property value <paramref name="propertyName"/> of type <typeparamref name="attributeType"/> is referenced as constructor parameter type.</para>
        /// </summary>
        /// <typeparam name="descriptionType">list entries are created of type <typeparamref name="descriptionType"/></typeparam>
        /// <typeparam name="attributeType">source for <typeparamref name="descriptionType"/> is an attribute of type <typeparamref name="attributeType"/></typeparam>
        /// <typeparam name="interfaceType">created list is of type <typeparamref name="interfaceType"/></typeparam>
        /// <param name="member">derived from <c>System.Reflection.ICustomAttributeProvider</c></param>
        /// <param name="propertyName"></param>
        /// <exception cref="ArgumentNullException"><paramref name="member"/> is <c>null</c></exception>
        /// <exception cref="ArgumentNullException"><paramref name="propertyName"/> is <c>null</c></exception>
        /// <exception cref="ArgumentException">value of property <paramref name="propertyName"/> of attribute of type <typeparamref name="attributeType"/> is not supported by <typeparamref name="descriptionType"/></exception>
        /// <returns></returns>
        public static IList<interfaceType> DeriveDescriptionsFromAttributesProperties<descriptionType, attributeType, interfaceType>(ICustomAttributeProvider member,
            string propertyName) where attributeType : Attribute
        {
            if (member == null)
            {
                throw new ArgumentNullException("member");
            }
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            ValidateInheritation<interfaceType, descriptionType>();

            IList<attributeType> attributes = GetAttributes<attributeType>(member);

            // As in DeriveFromAttributesProperties, an empty attribute set returns null, and the
            // property and constructor checks below are skipped.
            if (attributes.Count == 0)
            {
                return null;
            }

            IList<interfaceType> descriptions = new List<interfaceType>();
            PropertyInfo pi = typeof(attributeType).GetProperty(propertyName);
            if (pi == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} has no property {1}", member.ToString(), propertyName));
            }

            // The constructor is looked up by the declared property type, not by the runtime type
            // of each value.
            Type[] parameterTypes = new Type[] { pi.PropertyType };
            ConstructorInfo constructor = typeof(descriptionType).GetConstructor(parameterTypes);
            if (constructor == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} has no constructor of type ({1})", typeof(descriptionType).Name, pi.PropertyType.Name));
            }

            if (!constructor.GetParameters()[0].ParameterType.IsAssignableFrom(pi.PropertyType))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0}.{1} cannot be casted to {2}", member.ToString(), propertyName, typeof(descriptionType).Name));
            }

            foreach (attributeType attribute in attributes)
            {
                // Each attribute's property value, not the attribute itself, is passed to the
                // constructor.
                object[] constructorArgument = new object[] { pi.GetValue(attribute, null) };
                descriptions.Add((interfaceType)constructor.Invoke(constructorArgument));
            }
            return descriptions;
        }

        /// <summary>
        /// Returns a disctionary that contains property names as keys and <see cref="PropertyInfo"/> objects as values for <paramref name="type"/> that are marked with an attribute of type <paramref name="attributeType"/>.
        /// </summary>
        /// <param name="type">Type to scan for properties with a specific attribute.</param>
        /// <param name="attributeType">Attribute type to scan <paramref name="type"/> for.</param>
        /// <returns>Dictionary with property names as keys and <see cref="PropertyInfo"/> objects as values for <paramref name="type"/>.</returns>
        public static IDictionary<string, PropertyInfo> GetPropertiesWithAttribute(this Type type, Type attributeType)
        {
            IDictionary<string, PropertyInfo> propertiesWithAttribute = new Dictionary<string, PropertyInfo>();
            // GetProperties with no binding flags returns public instance and static properties
            // only, including inherited ones.
            PropertyInfo[] properties = type.GetProperties();
            foreach (var property in properties)
            {
                if (property.IsDefined(attributeType, true))
                {
                    // Keys are case sensitive; two public properties with the same name, for
                    // example one hiding a base property with new, make Add throw
                    // ArgumentException.
                    propertiesWithAttribute.Add(property.Name, property);
                }
            }
            return propertiesWithAttribute;
        }

        /// <summary>
        /// Returns a dictionary that contains alternative variable names as keys and PropertyInfo objects as values for <paramref name="properties"/> that are decorated with a <see cref="Attributes.DtmVariableAttribute"/> attribute with an AlternativeVariableName property not null or empty.
        /// </summary>
        /// <param name="properties">IEnumerable to scan for decorated properties with a DtmVariableAttribute.</param>
        /// <returns>Dictionary with alternative variable names as keys and <see cref="PropertyInfo"/> objects as values for <paramref name="properties"/>.</returns>
        public static IDictionary<string, PropertyInfo> GetDictionaryOfAlternativePropertyNames(this IEnumerable<PropertyInfo> properties)
        {
            Dictionary<string, PropertyInfo> alternativePropertiesWithAttribute = new Dictionary<string, PropertyInfo>();
            Type atttributeType = typeof(Attributes.DtmVariableAttribute);
            foreach (var property in properties)
            {
                // Attributes with a null or empty alternative name are skipped so that they do not
                // become keys; each remaining one adds its own entry, so one property may appear
                // under several names.
                foreach (var attribute in property.GetCustomAttributes(atttributeType, true).Cast<Attributes.DtmVariableAttribute>().Where(a => !string.IsNullOrEmpty(a.AlternativeVariableName)))
                {
                    // Add throws ArgumentException when two attributes, on the same or different
                    // properties, use the same alternative name.
                    alternativePropertiesWithAttribute.Add(attribute.AlternativeVariableName, property);
                }
            }
            return alternativePropertiesWithAttribute;
        }

        /// <summary>
        /// <para>This method retrieves all attributes' value of type <typeparamref name="attributeType"/> with name <paramref name="propertyName"/> for <paramref name="provider"/> 
        /// and creates a new list of type <typeparamref name="entryType"/>.</para>
        /// </summary>
        /// <typeparam name="entryType">type of the entries of the created list</typeparam>
        /// <typeparam name="attributeType">type of attribute providing entries</typeparam>
        /// <param name="provider">derived from <c>System.Reflection.ICustomAttributeProvider</c></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="provider"/> is <c>null</c></exception>
        /// <exception cref="ArgumentNullException"><paramref name="propertyName"/> is <c>null</c></exception>
        /// <exception cref="ArgumentException">the requested attribute is not provided for type <typeparamref name="attributeType"/></exception>
        /// <exception cref="ArgumentException">the requested attribute cannot be casted into <typeparamref name="entryType"/></exception>
        public static IList<entryType> GetAttributeProperties<entryType, attributeType>(ICustomAttributeProvider provider,
            string propertyName) where attributeType : Attribute
        {
            if (provider == null)
                throw new ArgumentNullException("provider");
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException("propertyName");

            // Unlike DeriveFromAttributesProperties, the property is checked before the attributes
            // are read, so a wrong name fails even when no attribute is present.
            PropertyInfo attribute = typeof(attributeType).GetProperty(propertyName);
            if (attribute == null)
                throw new ArgumentException(typeof(attributeType) + " does not provide an attribute of name " + propertyName);

            if (!typeof(entryType).IsAssignableFrom(attribute.PropertyType))
                throw new ArgumentException(attribute.DeclaringType.FullName + "." + attribute.Name + " cannot be casted to " + typeof(entryType).FullName);

            // An absent attribute gives an empty list here, not null.
            var result = new List<entryType>();
            foreach (attributeType current in GetAttributes<attributeType>(provider))
            {
                // A property value of null is added as is; for a value type entryType this cast
                // throws NullReferenceException only if the value is null.
                result.Add((entryType)attribute.GetValue(current, null));
            }
            return result;
        }
    }
}
