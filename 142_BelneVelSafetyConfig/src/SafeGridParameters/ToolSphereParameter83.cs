/*
 * Builds ids and localized labels for the spheres of each tool, in the form
 * "Tool{n}\Sphere{m}_Field". It also gives regexes that pick out the ids of one tool, one sphere,
 * or the enabled flags. The per-tool and per-sphere regexes are built on first request and cached
 * in instance dictionaries, so later calls with the same numbers return the same Regex object. In
 * this class the pool masks are empty and SpheresPerConfiguration is null; the ToolSphereParameter
 * subclass overrides them.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class ToolSphereParameter83 : IToolSphereParameter
    {
        private readonly IIndexedResourceAccessor resources;

        /// <summary>
        /// Keyed by "tool_sphere" strings; the other two caches are keyed by tool number only.
        /// </summary>
        private readonly IDictionary<string, Regex> toolNSphereMDict = new Dictionary<string, Regex>();

        private readonly IDictionary<uint, Regex> toolNSpheresDict = new Dictionary<uint, Regex>();

        private readonly IDictionary<uint, Regex> toolNSpheresEnabledDict = new Dictionary<uint, Regex>();

        public ToolSphereParameter83(
            IIndexedResourceAccessor resources)
        {
            this.resources = resources;
        }

        /// <summary>
        /// Virtual so the subclass can raise it; here each tool has 6 spheres and no
        /// per-configuration total.
        /// </summary>
        public virtual int? SpheresPerTool => 6;

        public virtual int? SpheresPerConfiguration => null;

        public Regex SpheresRegex => spheresRegex;

        public Regex ToolsSpheresEnabledRegex => toolsSpheresEnabledRegex;

        public string GetCenterXId(uint toolNumber, uint sphereNumber)
        {
            return string.Format("Tool{0}\\Sphere{1}_X", toolNumber, sphereNumber);
        }

        public string GetCenterXLabel()
        {
            return resources != null ? resources.Strings["SphereN_X"] : "SphereN_X";
        }

        public string GetCenterYId(uint toolNumber, uint sphereNumber)
        {
            return string.Format("Tool{0}\\Sphere{1}_Y", toolNumber, sphereNumber);
        }

        public string GetCenterYLabel()
        {
            return resources != null ? resources.Strings["SphereN_Y"] : "SphereN_Y";
        }

        public string GetCenterZId(uint toolNumber, uint sphereNumber)
        {
            return string.Format("Tool{0}\\Sphere{1}_Z", toolNumber, sphereNumber);
        }

        public string GetCenterZLabel()
        {
            return resources != null ? resources.Strings["SphereN_Z"] : "SphereN_Z";
        }

        /// <summary>
        /// A new list on each call, always in the order enabled, X, Y, Z, radius; for example, tool
        /// 1 and sphere 2 start with "Tool1\Sphere2_enabled".
        /// </summary>
        public IList<string> GetCompleteSphereIdsList(uint toolNumber, uint sphereNumber)
        {
            return new List<string>
            {
                GetEnabledId(toolNumber, sphereNumber),
                GetCenterXId(toolNumber, sphereNumber),
                GetCenterYId(toolNumber, sphereNumber),
                GetCenterZId(toolNumber, sphereNumber),
                GetRadiusId(toolNumber, sphereNumber)
            };
        }

        /// <summary>
        /// "0" maps to the disabled text and "1" to the enabled text; other values, or a missing
        /// accessor, return the value unchanged.
        /// </summary>
        public string GetEnabledEnumLabel(string value)
        {
            if (resources == null)
            {
                return value;
            }

            switch (value)
            {
                case "0":
                    return resources.Strings["ToolNSphereM_Disabled"];

                case "1":
                    return resources.Strings["ToolNSphereM_Enabled"];

                default:
                    return value;
            }
        }

        public string GetEnabledId(uint toolNumber, uint sphereNumber)
        {
            return string.Format("Tool{0}\\Sphere{1}_enabled", toolNumber, sphereNumber);
        }

        public string GetEnabledLabel()
        {
            return resources != null ? resources.Strings["SphereN_Enablement"] : "SphereN_Enablement";
        }

        /// <summary>
        /// This class has no pool ids, so it returns an empty mask; the subclass returns a
        /// "ToolSphere{0}\…" mask for string.Format.
        /// </summary>
        public virtual string GetPoolCenterXIdMask()
        {
            return string.Empty;
        }

        public virtual string GetPoolCenterYIdMask()
        {
            return string.Empty;
        }

        public virtual string GetPoolCenterZIdMask()
        {
            return string.Empty;
        }

        public virtual string GetPoolEnabledIdMask()
        {
            return string.Empty;
        }

        public virtual string GetPoolRadiusIdMask()
        {
            return string.Empty;
        }

        public string GetRadiusId(uint toolNumber, uint sphereNumber)
        {
            return string.Format("Tool{0}\\Sphere{1}_Radius", toolNumber, sphereNumber);
        }

        public string GetRadiusLabel()
        {
            return resources != null ? resources.Strings["SphereN_Radius"] : "SphereN_Radius";
        }

        public Regex ToolNSphereMRegex(uint toolNumber, uint sphereNumber)
        {
            // The underscore keeps pairs apart: tool 1 with sphere 12 gives "1_12", while tool 11
            // with sphere 2 gives "11_2".
            var key = $"{toolNumber.ToString(CultureInfo.InvariantCulture)}_{sphereNumber}";
            if (!this.toolNSphereMDict.ContainsKey(key))
            {
                // The backslash after the tool number stops Tool1 from matching Tool12. The (?!\d)
                // lookahead stops Sphere2 from matching Sphere21, so tool 1 and sphere 2 accept
                // "Tool1\Sphere2_X" but not "Tool1\Sphere21_X".
                this.toolNSphereMDict.Add(key, new Regex($@"^Tool{toolNumber}{@"\\{1,2}"}Sphere{sphereNumber}(?!\d).*"));
            }

            return this.toolNSphereMDict[key];
        }

        public Regex ToolNSpheresEnabledRegex(uint toolNumber)
        {
            if(!this.toolNSpheresEnabledDict.ContainsKey(toolNumber))
            {
                // Captures the sphere number of each enabled flag for one tool; for example,
                // "Tool3\Sphere4_enabled" gives Number "4".
                this.toolNSpheresEnabledDict.Add(toolNumber, new Regex($@"^Tool{toolNumber}{@"\\{1,2}"}Sphere{@"(?<Number>\d{1,2})"}_enabled.*"));
            }

            return this.toolNSpheresEnabledDict[toolNumber];
        }

        public Regex ToolNSpheresRegex(uint toolNumber)
        {
            if (!this.toolNSpheresDict.ContainsKey(toolNumber))
            {
                // Matches every sphere id of the tool, whatever the sphere number and field.
                this.toolNSpheresDict.Add(toolNumber, new Regex($@"^Tool{toolNumber}{@"\\{1,2}"}Sphere.*"));
            }

            return this.toolNSpheresDict[toolNumber];
        }

        /// <summary>
        /// This regex is not anchored, so it finds "Sphere" anywhere. Both "Tool2\Sphere11_X"
        /// (Number "11") and "ToolSphere5\X" (Number "5") match.
        /// </summary>
        private static readonly Regex spheresRegex = new Regex(@".*Sphere(?<Number>\d{1,2}).*");

        /// <summary>
        /// Both groups are named Number, and .NET stacks their captures. For
        /// "Tool3\Sphere4_enabled", Groups["Number"].Value is the last capture, "4", and Captures
        /// holds "3" and then "4".
        /// </summary>
        private static readonly Regex toolsSpheresEnabledRegex = new Regex(@"^Tool(?<Number>\d{1,2})\\{1,2}Sphere(?<Number>\d{1,2})_enabled.*$");
    }
}
