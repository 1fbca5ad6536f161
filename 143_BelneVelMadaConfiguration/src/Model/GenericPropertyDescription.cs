using System;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.MadaConfiguration.Model
{
    /// <summary>
    /// Generic property description
    /// </summary>
    public class GenericPropertyDescription<T> : IProperty<T>
    {
        private readonly Func<T> valueGetter;
        private readonly Action<T> valueSetter;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="valueGetter">Function to get the property's value</param>
        /// <param name="valueSetter">Action to set the property's value</param>
        public GenericPropertyDescription( Func<T> valueGetter, Action<T> valueSetter)
        {
            this.valueGetter = valueGetter;
            this.valueSetter = valueSetter;
        }

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public bool Exists => throw new NotImplementedException();

        /// <inheritdoc />
        public string Name => throw new NotImplementedException();

        /// <inheritdoc />
        public string Path => string.Empty;

        /// <inheritdoc />
        public T Value
        {
            get => valueGetter();
            set => valueSetter(value);
        }

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public bool IsVisible => throw new NotImplementedException();

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        [Obsolete("Use Not(IsVisible) of chield elements instead.")]
        public bool IsExpandable => throw new NotImplementedException();

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public bool IsWriteable => throw new NotImplementedException();

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public bool IsRestorable => throw new NotImplementedException();

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public bool IsAllowedToWrite(IEnvironmentContext context)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public bool SetValue(IEnvironmentContext context, T value)
        {
            // The value is set before the context is checked, so every context writes it; the
            // context only decides whether a debug line is logged.
            valueSetter(value);
            if (context.EnvironmentInfo == EnvironmentInfo.KrcBackToModel || context.EnvironmentInfo == EnvironmentInfo.WoVBackToModel)
            {
                // Name throws NotImplementedException, so it is not used here. Restore contexts
                // (KrcBackToModel, WoVBackToModel) only log after the value has already been set.
                MadaLogger.Debug("Generic property was restored");
            }

            return true;
        }

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public void SetAccessRight(IEnvironmentContext context, Guid toolGuid, AccessRights accessRightsToReset, AccessRights accessRightsToSet)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public bool SetValueAndAccessRights(IEnvironmentContext context, T value,
            IList<AccessRightEntry> accessRightEntries)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public void SetAccessRights(IEnvironmentContext context, IList<AccessRightEntry> accessRightEntries)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public void AddMetaData(string key, object value)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public void Remove()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        /// <exception cref="NotImplementedException"></exception>
        public IEnumerable<IAccessRight> AccessRights => throw new NotImplementedException();
    }
}
