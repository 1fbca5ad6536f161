/*
 * Validates safety communication parameters. The two safety IDs become a
 * SafetyIdDataValidationInfo, and the network data becomes a SafetyNetworkDataValidationInfo. Both
 * overloads are named Validate and are chosen by the extended model type.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal static class CommunicationParametersValidationExtensions
    {
        public static ISafetyIdDataValidationInfo Validate(this ISafetyIdData safetyIdModel)
        {
            var fsoeIdValidation = ValidationResultFactory.Create(safetyIdModel.FsoeId);
            // FSoE is passed before PROFIsafe, matching the SafetyIdDataValidationInfo
            // constructor, where both are uint results.
            var profisafeIdValidation = ValidationResultFactory.Create(safetyIdModel.ProfisafeId);

            return new SafetyIdDataValidationInfo(fsoeIdValidation, profisafeIdValidation);
        }

        public static ISafetyNetworkDataValidationInfo Validate(this ISafetyNetworkData networkDataModel)
        {
            // The IP address, SNN date and SNN time each get their own result and are passed in
            // the order the constructor expects.
            var ipAddressValidation = ValidationResultFactory.Create(networkDataModel.IpAddress);

            var snnDateValidation = ValidationResultFactory.Create(networkDataModel.SnnDate);
            var snnTimeValidation = ValidationResultFactory.Create(networkDataModel.SnnTime);

            return new SafetyNetworkDataValidationInfo(ipAddressValidation, snnDateValidation, snnTimeValidation);
        }
    }
}
