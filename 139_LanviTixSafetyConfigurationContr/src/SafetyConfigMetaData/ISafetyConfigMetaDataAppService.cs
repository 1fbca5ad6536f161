/*
 * Reads a controller's configuration metadata and sets its name, with an event of type
 * SafetyConfigMetaDataEventArgs for name changes.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData
{
    public interface ISafetyConfigMetaDataAppService
    {
        event EventHandler<SafetyConfigMetaDataEventArgs> SafetyConfigNameChanged;
        
        ISafetyConfigMetaDataDto GetSafetyConfigMetaDataDto(string controllerId);

        void SetSafetyConfigName(string configurationName, string controllerId);
    }
}
