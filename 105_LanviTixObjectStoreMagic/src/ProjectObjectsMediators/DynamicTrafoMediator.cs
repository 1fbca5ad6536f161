using Syritia.ObjectStore;
using LanviTix.ProgrammingCore.Conversion;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.ProjectObjectsMediators
{
    /// <summary>
    /// Mediates a KinematicMachine with a Robot and its controller in object store
    /// </summary>
    /// <seealso cref="MediatorBase" />
    internal sealed class DynamicTrafoMediator : MediatorBase
    {
        /// <summary>
        /// Defines a linear mapping between a WoV property and its corresponding KRC variable
        /// </summary>
        private class VariablePair
        {
            /// <summary>
            /// Pairs one numeric simulation property with the transformation variable of the same
            /// or near-same name; both references are fixed for the pair's lifetime.
            /// </summary>
            public VariablePair(IProperty simProperty, IDynamicTransformationVariable variable)
            {
                SimProperty = simProperty;
                Variable = variable;
            }

            public IProperty SimProperty { get; }
            public IDynamicTransformationVariable Variable { get; }

            public override string ToString()
                => $"SimProperty: {SimProperty.Name}, Variable: {Variable}";
        }

        private readonly ISimComponent simMachine;
        private readonly IDynamicTransformation dynamicTransformation;
        /// <summary>
        /// Keyed by transformation variable name. Only variables that found a matching double or
        /// int property appear here, so unmatched variables are never synchronized.
        /// </summary>
        private readonly IDictionary<string, VariablePair> dynamicTrafoProperties;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicTrafoMediator" /> class.
        /// </summary>
        /// <param name="wovMachine">The wov machine data.</param>
        /// <param name="simMachine">The simulation machine.</param>
        /// <param name="application">The simulation WoV application handle.</param>
        /// <param name="objectStore">The object store.</param>
        /// <exception cref="InvalidOperationException"></exception>
        internal DynamicTrafoMediator(IKinematicMachine wovMachine, ISimComponent simMachine, IApplication application,
            IObjectStore objectStore)
            : base(application, objectStore)
        {
            this.simMachine = simMachine;

            // A machine without a dynamic transformation cannot be mediated, so construction fails
            // instead of leaving a null handler.
            dynamicTransformation = wovMachine.CreateDynamicTransformationHandler()
                ?? throw new InvalidOperationException($"Kinematic machine does not contain a dynamic trafo.");

            // Matching must run before the initial sync, because IsChangeRequired only reports
            // variables present in this dictionary.
            dynamicTrafoProperties = SearchSimProperties(simMachine, dynamicTransformation);

            // Update synchronization as long as no system element for saving is available
            ApplySimValuesToObjectStore();

            // Subscribing after the initial sync keeps the first pass from being repeated by event
            // handlers. Every change to a matched property pushes all values again.
            foreach (var it in dynamicTrafoProperties.Values)
                it.SimProperty.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged
        /// resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Handlers are removed before Clear, since the dictionary is the only record of which
            // properties were subscribed.
            foreach (var it in dynamicTrafoProperties.Values)
                it.SimProperty.PropertyChanged -= OnPropertyChanged;
            
            dynamicTrafoProperties.Clear();

            // The handler comes from CreateDynamicTransformationHandler in the constructor and is
            // owned by this mediator, so it is disposed here.
            dynamicTransformation.Dispose();
        }

        /// <summary>
        /// Applies the synchronization values from the simulation component.
        /// </summary>
        internal override void ApplySimValuesToObjectStore()
        {
            var currentVariables = dynamicTransformation.GetVariableValues();
            // Changes are collected first and written afterwards, so the variable collection being
            // read is not modified while it is enumerated.
            var changedVariables = new Dictionary<string, double>(currentVariables.Count);

            foreach (var it in currentVariables)
            {
                if (IsChangeRequired(it.Key, it.Value, out var newValue))
                    changedVariables.Add(it.Key, newValue);
            }

            foreach (var it in changedVariables)
            {
                // Set variable for get(!) operation
                dynamicTransformation.SetVariableValue(it.Key, it.Value);
            }

            // Regeneration is requested only when at least one value actually differs, so an
            // unchanged scene leaves the program untouched.
            if (changedVariables.Count > 0)
            {
                // Mark the ROB as changed
                ForceCodeGeneration();
            }
        }

        /// <summary>
        /// Values flow only from the simulation to the store; there is nothing to push back.
        /// </summary>
        internal override void ApplyObjectStoreValuesToSim(bool overwriteSceneInfo)
        {
        }

        private static IDictionary<string, VariablePair> SearchSimProperties(ISimComponent component, IDynamicTransformation dynamicTrafo)
        {
            var result = new Dictionary<string, VariablePair>();
            // Only double and int properties can be candidates, because their values are converted
            // to double in IsChangeRequired.
            var properties = component.Properties.Where(p => p.PropertyType == typeof(double) || p.PropertyType == typeof(int)).ToList();

            foreach (var it in dynamicTrafo.Variables)
            {
                var simProperty = SearchMatchingVariable(it, properties);

                // When no property matches, the variable is left out silently rather than raising
                // an error.
                if (simProperty != null)
                    result.Add(it.Name, new VariablePair(simProperty, it));
            }

            return result;
        }


        /// <summary>
        /// Searches the matching variable in the property collection.
        /// This is very important, since matching is only done by name.
        /// </summary>
        /// <param name="dynamicTransformationVariable">The KRC variable.</param>
        /// <param name="allProperties">All properties.</param>
        private static IProperty SearchMatchingVariable(IDynamicTransformationVariable dynamicTransformationVariable, List<IProperty> allProperties)
        {
            // Direct match
            return allProperties.FirstOrDefault(p => p.Name.Equals(dynamicTransformationVariable.Name, StringComparison.InvariantCultureIgnoreCase))
                // Now an alternative matching by comparing names without blank spaces, underscores and hyphens
                ?? allProperties.FirstOrDefault(p => ModifyItemStringEqualitly(p.Name).Equals(ModifyItemStringEqualitly(dynamicTransformationVariable.Name), StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Clearing the robot controller's MadaDataInfo property marks the robot program for
        /// regeneration. If the controller, its root node, the robot behavior or the property is
        /// missing, nothing happens.
        /// </summary>
        private void ForceCodeGeneration()
        {
            var dataProperty = (simMachine.GetRootRobotController()
                ?.RootNode?.Component.GetBehavior(BehaviorType.Robot) as IRrsRobotController)
                ?.GetProperty("MadaDataInfo");
            if (dataProperty != null)
            {
                dataProperty.Value = string.Empty;
            }
        }

        private bool IsChangeRequired(string name, double? existingValue, out double newValue)
        {
            // The -1 is never used by callers; it only satisfies the out parameter when the name
            // is unknown.
            newValue = -1;

            if (!dynamicTrafoProperties.TryGetValue(name, out var result))
                return false;

            newValue = Convert.ToDouble(result.SimProperty.Value);

            // This may happen
            if (existingValue == null)
                return true;

            // Differences up to 1e-5 count as equal, so floating-point noise does not trigger
            // regeneration; for example 12.000004 against 12.0 is no change.
            return Math.Abs(existingValue.Value - newValue) > 0.00001;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Let always check
            ApplySimValuesToObjectStore();
        }

        /// <summary>
        /// Removes disallowed symbols in property names for an effectively string comparison
        /// </summary>
        /// <returns>String witout disallowed symbols</returns>
        internal static string ModifyItemStringEqualitly(string name)
            => name.Replace(" ", string.Empty).Replace("_", string.Empty).Replace("-", string.Empty);
    }
}
