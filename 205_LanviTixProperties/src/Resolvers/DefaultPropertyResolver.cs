/*
 * Turns a selected object into a property box by checking, in order, whether it supplies a box, is
 * a box, lists its properties, or holds raw properties, which are wrapped as
 * SimPropertyDescriptor. For the last two cases PropertyBox receives a delegate instead of a
 * finished list, so listing and translation run whenever PropertyBox invokes it. The translator is
 * the object itself when it implements IPropertyTranslator, otherwise one created from a
 * PropertyTranslatorAttribute on its type and cached per type. Only AdaptablePropertyDescriptor
 * items are changed: they may be renamed, regrouped, recategorised, redescribed or hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.Properties.Resolvers
{
    public class DefaultPropertyResolver : IPropertyResolver
    {
        public static readonly DefaultPropertyResolver Instance = new DefaultPropertyResolver();

        /// <summary>
        /// Static and shared; a type without the attribute is stored as null, so reflection runs
        /// only once for each type.
        /// </summary>
        private static readonly Dictionary<Type, IPropertyTranslator> PropertyTranslatorsCache =
            new Dictionary<Type, IPropertyTranslator>();

        public int Priority => 0;

        public bool CanHandle(object selectedObject)
        {
            // An invalid wrapper is rejected even when it implements one of the supported
            // interfaces.
            if (selectedObject is IWrapper wrapper && wrapper.IsValid == false)
            {
                return false;
            }

            return selectedObject is IPropertyProvider || selectedObject is IPropertyContainer ||
                selectedObject is IPropertyBoxProvider;
        }

        public IPropertyBox GetProperties(object selectedObject)
        {
            if (selectedObject is IPropertyBoxProvider propertyBoxProvider)
            {
                return propertyBoxProvider.GetProperties();
            }

            if (selectedObject is IPropertyBox propertyBox)
            {
                return propertyBox;
            }

            if (selectedObject is IPropertyProvider provider)
            {
                return new PropertyBox(() => Translate(selectedObject, provider.GetProperties()));
            }

            if (selectedObject is IPropertyContainer container)
            {
                return new PropertyBox(
                    () => Translate(selectedObject, container.Properties?.Select(p => new SimPropertyDescriptor(p))));
            }

            // A null selection also ends here, because none of the type checks match null.
            throw new InvalidOperationException($"Unknown item type {selectedObject?.GetType()}");
        }

        private static IPropertyTranslator GetTranslatorFromAttribute(Type type)
        {
            if (PropertyTranslatorsCache.TryGetValue(type, out var translator))
            {
                return translator;
            }

            // Inherited attributes count, and only the first one found is used.
            var translatorAttribute = (PropertyTranslatorAttribute)type.GetCustomAttributes(typeof(PropertyTranslatorAttribute), true).FirstOrDefault();

            translator = translatorAttribute == null ? null : (IPropertyTranslator)Activator.CreateInstance(translatorAttribute.Type);

            PropertyTranslatorsCache.Add(type, translator);

            return translator;
        }

        private IEnumerable<IPropertyDescriptor> Translate(object selectedObject, IEnumerable<IPropertyDescriptor> properties)
        {
            var translator = GetTranslator(selectedObject);
            // With no translator the original sequence is returned untouched.
            return translator == null ? properties : properties.Select(p => TranslatedProperty(translator, p, selectedObject));
        }

        private IPropertyDescriptor TranslatedProperty(IPropertyTranslator translator, IPropertyDescriptor property, object selectedObject)
        {
            if (!(property is AdaptablePropertyDescriptor adaptableProperty))
            {
                return property;
            }

            var translation = translator.GetPropertyTranslation(adaptableProperty, selectedObject);
            if (translation == null)
            {
                return adaptableProperty;
            }

            // Changes the descriptor in place, so the returned object is the same instance that
            // came in.
            adaptableProperty.WithDisplayName(translation.DisplayName)
                .WithGroup(translation.Group)
                .WithCategory(translation.Category)
                .WithDescription(translation.Description);

            if (translation.IsHidden)
            {
                adaptableProperty.SetHidden();
            }

            return adaptableProperty;
        }

        private IPropertyTranslator GetTranslator(object selectedObject)
        {
            if (selectedObject is IPropertyTranslator translator)
            {
                return translator;
            }

            return GetTranslatorFromAttribute(selectedObject.GetType());
        }
    }
}
