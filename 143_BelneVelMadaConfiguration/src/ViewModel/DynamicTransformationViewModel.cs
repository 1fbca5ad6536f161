/*
 * Presents a dynamic transformation as a property whose variables are edited through child view
 * models, one per variable name. On construction, and whenever any linked external transformation
 * raises Changed, the current values are read back and pushed into the children's selections. A
 * child's selection comes in through SetNewVariableValue, which writes the value to the
 * transformation and then refreshes all children once. IsUpdating suppresses the refresh driven by
 * Changed during that write, and Dispose detaches the handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.ViewModel
{
    public class DynamicTransformationViewModel : PropertyViewModel, IDisposable
    {
        #region fields

        private readonly Dictionary<String, DynamicTransformationVariableViewModel> variables;
        private Boolean disposed;

        #endregion

        #region constructors

        public DynamicTransformationViewModel(IDynamicTransformation dynamicTransformation,
            IExternalTransformationProxy[] transformations, TransformationParameterProvider owner)
            : base(owner.Machine, owner.MachineModel.ServiceProvider, owner.ResolveResource,
                owner.CanParameterEditCondition)
        {
            this.DynamicTransformation = dynamicTransformation;
            this.Transformations = transformations;
            ResourceKey = "MachineTransformation";
            GroupKey = "MachineTransformation";

            // ToDictionary throws if two variables share a name, and this name is the key later
            // used to route values from GetVariableValues.
            variables = this.DynamicTransformation.Variables.Select(v=>
                new DynamicTransformationVariableViewModel(this, v)).ToDictionary(v => v.OriginalVariable.Name, v => v);
            Variables = variables.Values.ToArray();

            foreach (var transformation in transformations)
            {
                transformation.Changed += OnTransformationChanged;
            }

            // Runs after the handlers are attached, so the children start with selections that
            // match the transformations' current state.
            UpdateVariableValues();
        }

        #endregion

        #region properties

        public IDynamicTransformation DynamicTransformation { get; }

        public IExternalTransformationProxy[] Transformations { get; }

        public DynamicTransformationVariableViewModel[] Variables { get; }

        public Boolean IsUpdating { get; private set; }

        /// <summary>
        /// Always false, and Save has an empty body, because edits are applied immediately through
        /// SetNewVariableValue.
        /// </summary>
        public override Boolean IsDirty => false;

        #endregion

        #region interface 'IDisposable'

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region methods

        public override object GetValue()
        {
            return this;
        }

        public override void Save()
        {
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    foreach (var transformation in Transformations)
                    {
                        transformation.Changed -= OnTransformationChanged;
                    }

                    // Disposes the wrapped transformation as well, not just the event
                    // subscriptions.
                    DynamicTransformation?.Dispose();
                }

            }
            this.disposed = true;
        }


        internal void SetNewVariableValue(String variableName, double value)
        {
            try
            {
                IsUpdating = true;
                // Changed events raised while the value is applied are ignored by
                // OnTransformationChanged, which leaves the single refresh below.
                this.DynamicTransformation.SetVariableValue(variableName, value, this.Transformations);
                UpdateVariableValues();
            }
            finally
            {
                IsUpdating = false;
            }
        }

        private void OnTransformationChanged(Object sender, EventArgs e)
        {
            if (!IsUpdating)
            {
                UpdateVariableValues();
            }

        }

        private void UpdateVariableValues()
        {
            var variableValues = DynamicTransformation.GetVariableValues(Transformations);
            foreach (var variableValue in variableValues)
            {
                // Throws if the transformation reports a name that had no variable when this view
                // model was constructed.
                var variable = variables[variableValue.Key];
                variable.UpdateSelectedValue(variableValue.Value);
            }
        }

        #endregion
    }
}
