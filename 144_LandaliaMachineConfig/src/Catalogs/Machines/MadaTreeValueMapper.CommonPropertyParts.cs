/*
 * Keys for the machine-wide mappings, each equal to a field number of
 * Model.MachineCommonProperties.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
    public partial class MadaTreeValueMapper
    {
        /// <summary>
        /// Field numbers of <see cref="Model.MachineCommonProperties"/> that the machine-wide mappings register.
        /// </summary>
        internal enum CommonPropertyParts
        {
            /// <summary>
            /// Casting a member to int gives the field number of the model field it stands for.
            /// </summary>
            RampStopApproved = Model.MachineCommonProperties.RampStopApprovedFieldNumber,
            RampStopCustomerApproved = Model.MachineCommonProperties.RampStopCustomerApprovedFieldNumber,
            UseDynamicModel = Model.MachineCommonProperties.UseDynamicModelFieldNumber,
            SupplyRequirements = Model.MachineCommonProperties.SupplyRequirementsFieldNumber,
            PreferredRdc = Model.MachineCommonProperties.PreferredRdcFieldNumber,
            AdditionalComponents = Model.MachineCommonProperties.AdditionalComponentsFieldNumber,
            AdditionalProperties = Model.MachineCommonProperties.AdditionalPropertiesFieldNumber,
            /// <summary>
            /// The member's value is the number of the ModelControlledFileName field.
            /// </summary>
            ModelControlledFile = Model.MachineCommonProperties.ModelControlledFileNameFieldNumber,
        }
    }
}
