/*
 * Looks up defaults per motor id. GetValue and the two parameter-value lookups each take a
 * fallback default argument; GetName and GetMaterialNumber take only the motor id.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IProvideDriveDefaultValues
    {
        string GetName(string motorId);
        T GetValue<T>(string motorId, string key, T defaultValue);
        string GetGlobalParameterValue(string motorId, string name, string defaultValue);
        string GetParameterValue(string motorId, string parameterName, string setName, string defaultValue);
        string GetMaterialNumber(string motorId);
    }
}
