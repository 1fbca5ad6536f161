/*
 * Removes stale or invalid simulation components from the world every time a layout finishes
 * loading, and is exported as an IPlugin. Initialize subscribes to the application's LayoutLoaded
 * event and Exit unsubscribes, so cleanup only runs between those two calls. Four passes run in a
 * fixed order. The first deletes any component whose category equals a fixed string. The other
 * three look only at safety components and delete those with an undefined type, an unknown
 * controller id, or no parent other than the world root. Each pass builds a lazy filter over the
 * live world collection and hands it to DeleteComponents, so every later pass sees the world after
 * the earlier deletions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration._3D
{
    [Export(typeof(IPlugin))]
    public class SafetySimComponentCleaner : IPlugin
    {
        [ImportingConstructor]
        public SafetySimComponentCleaner([Import] IApplication application, [Import] IDeviceControllerTracker controllerTracker)
        {
            this.application = application;
            this.controllerTracker = controllerTracker;
        }


        public void Initialize()
        {
            application.LayoutLoaded += Application_LayoutLoaded;
        }

        public void Exit()
        {
            application.LayoutLoaded -= Application_LayoutLoaded;
        }

        /// <summary>
        /// Returns false when the property is missing, or when its value is not a T (a null value
        /// also fails the type test). Otherwise it returns whether the value is in the valid set.
        /// For example, an int value checked against string identifiers gives false.
        /// </summary>
        private static bool VerifyComponentPropertyValue<T>(IPropertyContainer component, string propertyName, IEnumerable<T> validPropertyValues)
        {
            if (!component.PropertyNames.Contains(propertyName))
            {
                return false;
            }

            if (!(component.GetProperty(propertyName).Value is T propertyValue))
            {
                return false;
            }

            return validPropertyValues.Contains(propertyValue);
        }

        /// <summary>
        /// Passes run in this order, so each filter only evaluates the components left by the
        /// previous passes.
        /// </summary>
        private void Application_LayoutLoaded(object sender, LayoutLoadedEventArgs e)
        {
            DeleteComponentsWithTranslatedCategory();
            DeleteComponentsWithUnknownType();
            DeleteComponentsWithUnknownControllerId();
            DeleteUnattachedComponents();
        }

        /// <summary>
        /// The sequence is copied before deleting; callers pass a lazy filter over the live
        /// world collection.
        /// </summary>
        private void DeleteComponents(IEnumerable<ISimComponent> componentsToBeDeleted)
        {
            // ToList takes a snapshot first, because deleting while enumerating the lazy world
            // query would change the collection being iterated.
            foreach (var component in componentsToBeDeleted.ToList())
            {
                application.World.DeleteComponent(component);
            }
        }

        private void DeleteComponentsWithTranslatedCategory()
        {
            // This pass is not limited to safety components. It calls GetProperty on every
            // component in the world and compares the value with Equals.
            var removableComponents = application.World.Components.Where(comp => comp.GetProperty(SafetyComponent.CategoryPropertyName).Value.Equals("Sicherheitskonfiguration"));
            DeleteComponents(removableComponents);
        }

        private void DeleteComponentsWithUnknownControllerId()
        {
            // This is a lazy projection, so the identifier sequence is enumerated again for every
            // component tested by Contains. A controller id property of a different type than the
            // identifiers counts as unknown and is deleted.
            var validControllerIdentifiers = controllerTracker.GetDeviceControllerDtos().Select(dto => dto.Identifier);
            var removableComponents = GetSafetyComponents(comp => !VerifyComponentPropertyValue(comp, SafetyComponent.ControllerIdPropertyName, validControllerIdentifiers));
            DeleteComponents(removableComponents);
        }

        private void DeleteComponentsWithUnknownType()
        {
            // True only when the type property exists and its value is a defined member of
            // SafetySimComponentTypes.
            bool IsSafetyType(ISimComponent comp) => comp.PropertyNames.Contains(SafetyComponent.TypePropertyName) && Enum.IsDefined(typeof(SafetySimComponentTypes), comp.GetProperty(SafetyComponent.TypePropertyName).Value);

            var removableComponents = GetSafetyComponents().Where(comp => !IsSafetyType(comp));
            DeleteComponents(removableComponents);
        }

        private void DeleteUnattachedComponents()
        {
            // A safety component whose root node hangs directly under the world root counts as
            // unattached and is deleted.
            var removableComponents = GetSafetyComponents().Where(comp => comp.RootNode.Parent.IsWorldRootNode);
            DeleteComponents(removableComponents);
        }

        private IEnumerable<ISimComponent> GetSafetyComponents(Func<ISimComponent, bool> filterFunction)
        {
            return GetSafetyComponents().Where(filterFunction);
        }

        private IEnumerable<ISimComponent> GetSafetyComponents()
        {
            return application.World.Components.Where(comp => comp.IsSafetySimComponent());
        }

        private readonly IApplication application;
        private readonly IDeviceControllerTracker controllerTracker;
    }
}
