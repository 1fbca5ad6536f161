namespace BelneVel.MadaConfiguration.Interfaces
{
    using AtomsServices.Interfaces;

    /// <summary>
    /// Defines the linear unit configuration proposal
    /// </summary>
    public interface ILinearUnitConfigurationProposal : IParameters
    {
        /// <summary>
        /// Gets the carriage weight.
        /// </summary>
        IProperty<float> CarriageWeight { get; }

        /// <summary>
        /// Gets a value indicating whether the carriage rotation is supported.
        /// </summary>
        IProperty<bool> SupportsCarriageRotation { get; }

        /// <summary>
        /// Gets the tender carriage weight.
        /// </summary>
        IProperty<float> TenderCarriageWeight { get; }

        /// <summary>
        /// Gets the variations
        /// </summary>
        IPropertiesNodeList<IVariation> Variations { get; }
    }
}
