/*
 * Placeholder parameter shown for a property in error: it is never dirty, has no value and saves
 * nothing.
 */
using System;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    ///     Parameter view model that stands for a parameter in error.
    /// </summary>
    public class ErrorParameterViewModel : PropertyViewModel
    {
        /// <summary>
        /// Binds to the owner's "Error" property and uses the resource key "Error Parameter" for
        /// its name and description.
        /// </summary>
        public ErrorParameterViewModel(IDomainObject theObject, IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
            : base(theObject, "Error", serviceProvider, resolveResource, canParameterEditCondition)
        {
            ResourceKey = "Error Parameter";
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool IsDirty
        {
            get { return false; }
        }

        public override object GetValue()
        {
            // The placeholder has no value to report.
            return null;
        }

        /// <summary>
        /// Left empty because an error placeholder has nothing to write back.
        /// </summary>
        public override void Save()
        {
        }
    }
}
