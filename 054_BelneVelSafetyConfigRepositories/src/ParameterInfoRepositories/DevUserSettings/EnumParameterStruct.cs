/*
 * Holds one enumeration choice read from XML: label, value, default flag as 1 or 0, and counts of
 * enabled and disabled parameter references.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public struct EnumParameterStruct
    {
        public string Label;

        public uint Value;

        public int Default;

        public uint DisableParamNum;

        public uint ForceEnableParamNum;
    }
}
