/*
 * Provides the SOPGlobal ids, the two mastering input codes and a localized label for a stored
 * mastering input value. Without resources the raw value is returned.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class SopGlobalParameter : ISopGlobalParameter
    {
        private readonly IIndexedResourceAccessor resources;

        public SopGlobalParameter(
            IIndexedResourceAccessor resources = null)
        {
            this.resources = resources;
        }

        public string SafeOperationMonitoringEnabledId => "SOPGlobal\\safeOperationEnabled";

        public string MasteringInputId => "SOPGlobal\\MasteringInput";

        /// <summary>
        /// "0" and "1" are MasteringInputAtCabinet and MasteringInputByProfiSafe written as
        /// strings; any other value, or a missing accessor, returns the value unchanged.
        /// </summary>
        public string GetMasteringInputEnumLabel(string value)
        {
            if (resources == null)
            {
                return value;
            }

            switch (value)
            {
                case "0":
                    return resources.Strings["SOPGlobalMasteringInput_AtCabinet"];

                case "1":
                    return resources.Strings["SOPGlobalMasteringInput_ByProfisafe"];

                default:
                    return value;
            }
        }

        public uint MasteringInputByProfiSafe => 1;

        public uint MasteringInputAtCabinet => 0;
    }
}
