/*
 * Wraps one enum choice. The value, label and default flag are read through from the stored
 * EnumParameterStruct. The lists of parameters to force-enable or disable, and a settable tag, are
 * kept alongside it.
 */
using System.Collections.ObjectModel;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public class EnumValue : IEnumValue
    {
        public EnumValue(EnumParameterStruct enumStruct, ReadOnlyCollection<string> forceEnableParams, ReadOnlyCollection<string> disableParams, string tag)
        {
            EnumStruct = enumStruct;
            ForceEnableParams = forceEnableParams;
            DisableParams = disableParams;
            Tag = tag;
        }

        public EnumParameterStruct EnumStruct { get; }

        public override string ToString()
        {
            // A null label prints as the text null, for example Value=3, Label=null.
            return $"Value={Value}, Label={Label ?? "null"}";
        }

        public ReadOnlyCollection<string> DisableParams { get; }

        public ReadOnlyCollection<string> ForceEnableParams { get; }

        /// <summary>
        /// Any nonzero Default counts as default, not only 1.
        /// </summary>
        public bool IsDefault => EnumStruct.Default != 0;

        public string Label => EnumStruct.Label;

        public string Tag { get; set; }

        public uint Value => EnumStruct.Value;
    }
}
