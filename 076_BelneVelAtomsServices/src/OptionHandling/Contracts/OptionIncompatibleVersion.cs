using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Represents the compatibility between an option version
    /// and a dependency indirectly associated with this option.
    /// </summary>
    public class OptionIncompatibleVersion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionIncompatibleVersion"/> class.
        /// </summary>
        /// <param name="optionIdentifier">
        /// Identifier of the option that is oferring the dependency
        /// </param>
        /// <param name="dependency">
        /// Version requirements offered by the current option
        /// </param>
        /// <param name="incompatibilityType">
        /// Defines if the that referes to the dependency should be updated or rather downgraded.
        /// </param>
        /// <param name="targetOption">
        /// Identifier of the option for that must be explicited the version checking
        /// </param>
        public OptionIncompatibleVersion(string optionIdentifier, Dependency dependency, IncompatibilityType incompatibilityType, IOptionDescription targetOption)
        {
            // No argument is checked; all four values are stored as given.
            this.OptionIdentifier = optionIdentifier;
            this.IncompatibilityType = incompatibilityType;
            this.Dependency = dependency;
            this.TargetOption = targetOption;
        }

        /// <summary>
        /// Gets the Version requirements offered by the current option
        /// </summary>
        public Dependency Dependency { get; private set; }

        /// <summary>
        /// Gets the Identifier of the option that is oferring the dependency
        /// </summary>
        public string OptionIdentifier { get; private set; }

        /// <summary>
        /// Gets the Identifier of the option for that must be explicited the version checking
        /// </summary>
        public IOptionDescription TargetOption { get; private set; }

        /// <summary>
        /// Gets or sets the Defines if the that referes to the dependency should be updated or rather downgraded.
        /// </summary>
        public IncompatibilityType IncompatibilityType { get; set; }
    }
}
