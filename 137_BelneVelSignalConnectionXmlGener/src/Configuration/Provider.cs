/*
 * Describes one configuration provider: a class name to instantiate, optional type names for a
 * document object model and a validator, parameters, and the Product rules that decide which
 * controllers use it. The two types and the provider instance are resolved on first access and
 * cached per Provider object.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class Provider
    {
        private Type domType;
        private Type validatorType;
        private IConfigurationProvider providerInstance;

        [XmlAttribute("documentObjectModel")]
        public string DocumentObjectModel { get; set; }
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("validator")]
        public string Validator { get; set; }
        [XmlElement("Parameters")]
        public SerializableDictionary Parameters { get; set; }
        [XmlArray("Products")]
        [XmlArrayItem("Product")]
        public Collection<BelneVel.SignalConnection.Common.Configuration.Product> Products { get; set; }
        /// <summary>
        /// Resolves DocumentObjectModel with Type.GetType on first access. An unresolvable name
        /// returns null, and because the field stays null the lookup is tried again on the next
        /// access. An empty name always yields null.
        /// </summary>
        internal Type DomType
        {
            get
            {
                if (domType == null && !string.IsNullOrEmpty(DocumentObjectModel))
                {
                    domType = Type.GetType(DocumentObjectModel);
                }
                return domType;
            }
        }

        /// <summary>
        /// Resolves the validator type name the same way as DomType, with the same null result and
        /// retry.
        /// </summary>
        internal Type ValidatorType
        {
            get
            {
                if(validatorType == null && !string.IsNullOrEmpty(Validator))
                {
                    validatorType = Type.GetType(Validator);
                }
                return validatorType;
            }
        }

        /// <summary>
        /// Creates the class named by Name through ApplicationHelper on first access, then returns
        /// that same instance to every later caller.
        /// </summary>
        internal IConfigurationProvider ProviderInstance
        {
            get
            {
                if (providerInstance == null)
                {
                    providerInstance = ApplicationHelper.InstanciateClass<IConfigurationProvider>(Name);
                }
                return providerInstance;
            }
        }
    }
}
