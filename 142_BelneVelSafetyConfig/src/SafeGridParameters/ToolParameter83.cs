/*
 * Supplies ids for numbered tools, a regex that captures the tool number from an id, and labels
 * for the name and activation fields. CheckToolIsEnabled turns the stored activation code into a
 * tri-state bool. GetActivationEnumLabel uses it, so the parse and the label always agree on which
 * codes mean enabled and disabled.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;
using System.Text.RegularExpressions;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class ToolParameter83 : IToolParameter
    {
        /// <summary>
        /// "Tool12\TCP_X" gives Number "12". Ids such as "ToolNames" or "ToolSphere3\X" have no
        /// digit straight after "Tool" and fail.
        /// </summary>
        private static readonly Regex toolRegex = new Regex(@"^Tool(?<Number>\d{1,2}).*");

        /// <summary>
        /// May be null; the label members then return their resource keys or the raw value.
        /// </summary>
        private readonly IIndexedResourceAccessor resources;

        public ToolParameter83(
            IIndexedResourceAccessor resources)
        {
            this.resources = resources;
        }

        public int ToolsCount => 16;

        public string NameId => "ToolNames";

        public string ActivationLabel => resources != null ? resources.Strings["ToolN_Activation"] : "ToolN_Activation";

        public string NameLabel => resources != null ? resources.Strings["ToolN_Name"] : "ToolN_Name";

        public Regex ToolRegex => toolRegex;

        /// <summary>
        /// Only the exact strings "1" and "0" are parsed. Anything else, null included, falls to
        /// default and returns null.
        /// </summary>
        public bool? CheckToolIsEnabled(string value)
        {
            switch (value)
            {
                case "1":
                    return true;

                case "0":
                    return false;

                default:
                    return null;
            }
        }

        /// <summary>
        /// The null check comes before parsing, so without resources even "1" comes back as "1".
        /// </summary>
        public string GetActivationEnumLabel(string value)
        {
            if (this.resources == null)
            {
                return value;
            }

            var isToolEnabled = this.CheckToolIsEnabled(value);

            if (isToolEnabled.HasValue)
            {
                return isToolEnabled.Value ?
                    this.resources.Strings["ToolN_Enabled"]
                    : this.resources.Strings["ToolN_Disabled"];
            }

            return value;
        }

        public string GetActivationId(uint toolNumber)
        {
            return string.Format("Tool{0}\\enabled", toolNumber);
        }

        public string GetNameId(uint toolNumber)
        {
            return string.Format("Tool{0}\\Name", toolNumber);
        }

        /// <summary>
        /// This class has no sphere index id and returns an empty string; ToolParameter overrides
        /// it.
        /// </summary>
        public virtual string GetSphereIndex(uint toolNumber, uint sphereNumber)
        {
            return string.Empty;
        }

        /// <summary>
        /// For example, tool 4 gives "Tool4\TCP_X"; the Y and Z ids below follow the same pattern.
        /// </summary>
        public string GetTcpXId(uint toolNumber)
        {
            return string.Format("Tool{0}\\TCP_X", toolNumber);
        }

        public string GetTcpYId(uint toolNumber)
        {
            return string.Format("Tool{0}\\TCP_Y", toolNumber);
        }

        public string GetTcpZId(uint toolNumber)
        {
            return string.Format("Tool{0}\\TCP_Z", toolNumber);
        }
    }
}
