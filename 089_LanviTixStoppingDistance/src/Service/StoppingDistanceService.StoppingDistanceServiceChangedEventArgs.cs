using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.Service
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Receives information about changed Properties values in StoppingDistanceServices objects.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "All in one file.")]
    public class StoppingDistanceServiceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StoppingDistanceServiceChangedEventArgs"/> class.
        /// </summary>
        /// <param name="service">Current StoppingDistanceService object.</param>
        /// <param name="propertyName">Name of changed property.</param>
        /// <param name="viewModelClass">Class name of view model.</param>
        public StoppingDistanceServiceChangedEventArgs(IStoppingDistanceService service, string propertyName, string viewModelClass)
        {
            // Values are stored as given, with no null check, so a handler may see a null service,
            // property name or class name.
            this.StoppingDistanceService = service;
            this.PropertyName = propertyName;
            this.ViewModelClass = viewModelClass;
        }

        /// <summary>
        /// Gets a value indicating the name of changed property.
        /// </summary>
        public string PropertyName { get; }

        /// <summary>
        /// Gets a value indicating the current StoppingDistanceService object.
        /// </summary>
        public IStoppingDistanceService StoppingDistanceService { get; }

        /// <summary>
        /// Gets a value indicating the class name of the view model.
        /// </summary>
        public string ViewModelClass { get; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>String that represents the current object.</returns>
        /// <remarks>
        /// Overrides Object.ToString.
        /// </remarks>
        public override string ToString()
        {
            // Null members format as empty text; the service is shown through its own ToString, so
            // its output depends on the implementing type.
            return string.Format("Service: {0} Property: {1} Class: {2}", this.StoppingDistanceService, this.PropertyName, this.ViewModelClass);
        }
    }
}
