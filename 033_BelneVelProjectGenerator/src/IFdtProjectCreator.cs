/*
 * Extends the basic tool creator with the FDT steps. Each Add or Set method receives the matching
 * action description from the action list and carries it out, while
 * SetControllerParametersInFdtProject and UpdateFdtCatalog take no action description.
 */
using BelneVel.ProjectGenerator.Action;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     Generator-set for any Fdt project
    /// </summary>
    internal interface IFdtProjectCreator : IToolProjectCreator
    {
        void AddComDtm(AddComDTMAction actionDescription);

        void AddEthercatComDtm(AddEthercatComDTMAction actionDescription);

        void AddEthercatDTM(AddEthercatDeviceDTMAction actionDescription);

        void SetControllerParametersInFdtProject();

        void SetElementParameter(SetElementParametersAction actionDescription);

        void SetEthercatDtmParameter(SetEthercatDTMParametersAction actionDescription);

        void SetEthernetIpComDtmParameter(SetEthernetIpComDtmParametersAction actionDescription);

        void SetFsoeSafetyParameters(SetFsoeSafetyParametersAction setFsoeSafetyParameters);

        void SetProfinetComDtmParameter(SetProfinetComDtmParametersAction actionDescription);

        void UpdateFdtCatalog();
    }
}
