using BelneVel.MadaConfiguration.Interfaces;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;

namespace BelneVel.MadaConfiguration.Atomizers
{
        /// <summary>
    /// Implementation of the drive default values provider interface providing model / version specific values
    /// from 'defaultvalues.xml' file.
    /// </summary>
    public class DriveDefaultValuesProvider : IProvideDriveDefaultValues
    {
        /// <summary>
        /// The 'defaultvalues.xml' file.
        /// </summary>
        private readonly XDocument defaultsDocument;

        /// <summary>
        /// Gets the name of the motor from 'defaultvalues.xml' file by a given motor ID.
        /// </summary>
        /// <param name="motorId">The unique identifier of the specific motor.
        /// Consists of single letter (A-J) and a number from 01 for one digit versions and 001 for three digit versions.</param>
        /// <returns>The motor name or in case the 'defaultvalues.xml' is not given the motor ID.</returns>
        public string GetName(string motorId)
        {
            // Falls back to the ID itself whenever the file has no matching drive, no Name
            // attribute, or an empty Name, so callers always get a non-empty label for a non-empty
            // ID.
            XElement motorElement = this.GetMotorElement(motorId);
            if (motorElement == null)
            {
                return motorId;
            }

            XAttribute nameAttributeItem = motorElement.Attribute("Name");
            if (nameAttributeItem == null)
            {
                return motorId;
            }

            string motorName = nameAttributeItem.Value;
            if (!string.IsNullOrEmpty(motorName))
            {
                return motorName;
            }

            return motorId;
        }

        /// <summary>
        /// Gets the generics value from a certain drive. If no value in 'defaultvalues.xml' file is present, the default value is returned.
        /// </summary>
        /// <typeparam name="T">The expected type of the value.</typeparam>
        /// <param name="motorId">The short motor name.</param>
        /// <param name="key">The key to find (direct description).</param>
        /// <param name="defaultValue">The default value if there is no value in 'defaultvalues.xml' for the given key.</param>
        /// <returns>The value from the 'defaultvalues.xml' file, or the default value.</returns>
        public T GetValue<T>(string motorId, string key, T defaultValue)
        {
            // The key is spliced into the XPath unescaped, so a key containing a single quote
            // breaks the expression.
            XAttribute valueAttributeItem = this.GetValueAttribute(motorId, string.Format("DefaultValues/DefaultValue[@Key='{0}']", key));
            if (valueAttributeItem != null)
            {
                // Enum types are parsed by name ignoring case; other types go through
                // invariant-culture conversion, so "1.5" reads as 1.5 regardless of the machine's
                // locale.
                return Cast<T>(valueAttributeItem.Value);
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the global parameter value from the 'defaultvalues.xml' for a certain drive.
        /// </summary>
        /// <param name="motorId">The ID of the drive.</param>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The corresponding value from the 'defaultvalues.xml'.</returns>
        public string GetGlobalParameterValue(string motorId, string name, string defaultValue)
        {
            XAttribute valueAttributeItem = this.GetValueAttribute(motorId, string.Format("DefaultValues/Parameters/GlobalParameter[@Name='{0}']", name));

            if (valueAttributeItem != null)
            {
                return Cast<string>(valueAttributeItem.Value);
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the parameter value from the 'defaultvalues.xml' for a certain drive.
        /// </summary>
        /// <param name="motorId">The ID of the drive.</param>
        /// <param name="parameterName">The name of the parameter.</param>
        /// <param name="setName">The name of the set within the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// The corresponding value from the 'defaultvalues.xml' or the default value.
        /// </returns>
        public string GetParameterValue(string motorId, string parameterName, string setName, string defaultValue)
        {
            // Both names are spliced into the XPath; the lookup needs a Parameter element with the
            // given Name that holds a Set with the given Name, and the Value attribute of that Set
            // is returned.
            XAttribute valueAttributeItem = this.GetValueAttribute(motorId, string.Format("DefaultValues/Parameters/Parameter[@Name='{0}']/Set[@Name='{1}']", parameterName, setName));

            if (valueAttributeItem != null)
            {
                return Cast<string>(valueAttributeItem.Value);
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the material number for a given drive.
        /// </summary>
        /// <param name="motorId">The ID of the drive.</param>
        /// <returns>Returns the material number referenced by the 'MaterialNumbers' attribute, or an empty string.</returns>
        public string GetMaterialNumber(string motorId)
        {
            // Returns the raw attribute text; nothing here splits it into separate numbers.
            XElement motorElement = this.GetMotorElement(motorId);
            if (motorElement == null)
            {
                return string.Empty;
            }

            XAttribute valueAttribute = motorElement.Attribute("MaterialNumbers");
            if (valueAttribute == null)
            {
                return string.Empty;
            }

            return valueAttribute.Value;
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DriveDefaultValuesProvider"/> class.
        /// </summary>
        /// <param name="defaultsDocumentPath">Path to <c>defaultvalues.xml</c>.</param>
        public DriveDefaultValuesProvider(string defaultsDocumentPath)
        {
            using (StreamReader reader = new StreamReader(defaultsDocumentPath))
            {
                this.defaultsDocument = XDocument.Load(reader);
            }

            // The cache starts empty for each instance and is filled lazily by motor ID.
            this.motorElements = new Dictionary<string, XElement>(20);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DriveDefaultValuesProvider"/> class.
        /// </summary>
        /// <param name="defaultsDocument">Stream of the <c>defaultvalues.xml</c>.</param>
        public DriveDefaultValuesProvider(Stream defaultsDocument)
        {
            using (StreamReader reader = new StreamReader(defaultsDocument))
            {
                this.defaultsDocument = XDocument.Load(reader);
            }

            this.motorElements = new Dictionary<string, XElement>(20);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DriveDefaultValuesProvider"/> class.
        /// </summary>
        /// <param name="defaultsDocument">The <c>defaultvalues.xml</c>.</param>
        public DriveDefaultValuesProvider(XDocument defaultsDocument)
        {
            // This overload accepts a null document; every lookup then reports no drive, so
            // GetName echoes the ID and the other getters return their defaults.
            this.defaultsDocument = defaultsDocument;
            this.motorElements = new Dictionary<string, XElement>(20);
        }

        #endregion

        /// <summary>
        /// Casts the specified value to the given type.
        /// </summary>
        /// <typeparam name="T">The type to cast to.</typeparam>
        /// <param name="value">The value.</param>
        /// <returns>The casted value.</returns>
        private static T Cast<T>(object value)
        {
            if (typeof(T).IsEnum)
            {
                // Enum parsing ignores case, so "rotator" and "Rotator" give the same member.
                return (T)System.Enum.Parse(typeof(T), Convert.ToString(value), ignoreCase: true);
            }

            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the element within the 'defaultvalues.xml' corresponding to the given valueId.
        /// </summary>
        /// <param name="motorId">The unique identifier of the specific motor.</param>
        /// <returns>
        /// The XML element corresponding to the given motor ID, or null.
        /// </returns>
        private XElement GetMotorElement(string motorId)
        {
            if (defaultsDocument == null)
            {
                return null;
            }

            XElement element;
            // Misses are cached too, because the XPath result is stored even when it is null, so
            // an unknown motor ID is searched only once.
            if (this.motorElements.TryGetValue(motorId, out element))
            {
                return element;
            }

            // The ID match is case-sensitive here, and the dictionary uses the default comparer,
            // so "a01" and "A01" are cached separately.
            element = this.defaultsDocument.XPathSelectElement(string.Format("Drives/Drive[@Id='{0}']", motorId));
            this.motorElements.Add(motorId, element);
            return element;
        }

        /// <summary>
        /// Gets the element corresponding to the given drive and xpath within the 'defaultvalues.xml'.
        /// </summary>
        /// <param name="motorId">The unique identifier of the specific motor.</param>
        /// <param name="xpath">The xpath within the drive element.</param>
        /// <returns>
        /// The XML element corresponding to the given motor ID and xpath.
        /// </returns>
        private XAttribute GetValueAttribute(string motorId, string xpath)
        {
            XElement motorElement = this.GetMotorElement(motorId);
            if (motorElement == null)
            {
                return null;
            }

            XElement valueElement = motorElement.XPathSelectElement(xpath);
            if (valueElement == null)
            {
                return null;
            }

            // Null when the element exists but has no Value attribute, which callers treat like a
            // missing element.
            return valueElement.Attribute("Value");
        }

        #region Fields

        /// <summary>
        /// The motors elements from the 'defaultvalues.xml'.
        /// </summary>
        private readonly Dictionary<string, XElement> motorElements;

        #endregion
    }
}
