/*
 * Supplies the parameter ids, numeric codes and display labels for numbered range monitoring
 * spaces. The Get…Id methods build ids of the form "RangeMonitoring{n}\Field" from a space number.
 * The Get…EnumLabel methods turn a stored code string into localized text through the resources
 * accessor, and fall back to the raw value when no accessor was given or the code is not
 * recognised. Two static regexes recognise ids that belong to a space and capture its number. The
 * accessor is set once in the constructor, and nothing else in the class changes state.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;
using System.Text.RegularExpressions;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class RangeMonitoringParameter : IRangeMonitoringParameter
    {
        /// <summary>
        /// May be null; each label member checks it first, so the class still serves ids and codes
        /// without localization.
        /// </summary>
        private readonly IIndexedResourceAccessor resources;

        /// <summary>
        /// The null default lets callers that only need ids and codes build the class without
        /// resources.
        /// </summary>
        public RangeMonitoringParameter(
            IIndexedResourceAccessor resources = null)
        {
            this.resources = resources;
        }

        public uint WorkspaceMonitoringSpacesCountMax => 16;

        /// <summary>
        /// Equals the "0" case in GetActivationEnumLabel; the codes there are these values written
        /// as decimal strings.
        /// </summary>
        public uint ActivationAlwaysActiveValue => 0;

        /// <summary>
        /// Equals the "50" case in GetActivationEnumLabel.
        /// </summary>
        public uint ActivationByInputValue => 50;

        public uint DisabledMaximumVelocity => 0;

        /// <summary>
        /// 0xFF is 255, the "255" case in GetActivationEnumLabel; DisabledValue below has the same
        /// value.
        /// </summary>
        public uint DisabledSpaceValue => 0xFF;

        public uint DisabledValue => 0xFF;

        /// <summary>
        /// Matches the "3" case in GetCheckCartesianSpeedInProtectedAreaEnumLabel, as 6 below
        /// matches the "6" case.
        /// </summary>
        public uint VMaxValidIfSpaceNotViolated => 3;

        public uint VMaxValidIfSpaceViolated => 6;

        public string MonitoringSpaceNameId => "MonitoringSpaceNames";

        /// <summary>
        /// Without resources this returns the resource key itself, so the caller still gets a
        /// non-null label.
        /// </summary>
        public string NameLabel => resources != null ? resources.Strings["RangeMonitoringN_Name"] : "RangeMonitoringN_Name";

        public Regex RangeMonitoringFrameOrRangeRegex => rangeMonitoringFrameOrRangeRegex;

        public Regex RangeMonitoringsRegex => rangeMonitoringsRegex;

        /// <summary>
        /// Captures one or two digits after "RangeMonitoring", then needs one or two backslashes
        /// and "Frame_" or "Range_". For example, "RangeMonitoring12\Frame_X" gives Number "12",
        /// while "RangeMonitoring123\Frame_X" fails because a backslash must follow the second
        /// digit. It accepts the ids built by the Origin and Range id methods, but not Activation
        /// or Name.
        /// </summary>
        private static readonly Regex rangeMonitoringFrameOrRangeRegex = new Regex(@"^RangeMonitoring(?<Number>\d{1,2})\\{1,2}(Frame_|Range_)");

        /// <summary>
        /// No separator is needed, so "RangeMonitoring123" still matches with Number "12" and ".*"
        /// takes the rest. "RangeMonitoringNames" has no digit and fails.
        /// </summary>
        private static readonly Regex rangeMonitoringsRegex = new Regex(@"^RangeMonitoring(?<Number>\d{1,2}).*$");

        /// <summary>
        /// The match is on exact strings, so "050" or " 50" falls to the default case and comes
        /// back unchanged.
        /// </summary>
        public string GetActivationEnumLabel(string value)
        {
            if (resources == null)
            {
                return value;
            }

            switch (value)
            {
                case "255":
                    return resources.Strings["RangeMonitoringNActivation_AlwaysOff"];

                case "0":
                    return resources.Strings["RangeMonitoringNActivation_AlwaysOn"];

                case "50":
                    return resources.Strings["RangeMonitoringNActivation_ByInput"];

                default:
                    return value;
            }
        }

        public string GetActivationId(uint spaceNumber)
        {
            // The space number is not range-checked: 3 gives "RangeMonitoring3\Activation", which
            // rangeMonitoringsRegex reads back as Number "3".
            return string.Format("RangeMonitoring{0}\\Activation", spaceNumber);
        }

        public string GetCartVelId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\CartVel", spaceNumber);
        }

        /// <summary>
        /// "0" has no matching property here; "3" and "6" equal VMaxValidIfSpaceNotViolated and
        /// VMaxValidIfSpaceViolated.
        /// </summary>
        public string GetCheckCartesianSpeedInProtectedAreaEnumLabel(string value)
        {
            if (resources == null)
            {
                return value;
            }

            switch (value)
            {
                case "0":
                    return resources.Strings["RangeMonitoringNVmaxValidIf_NotUsed"];

                case "3":
                    return resources.Strings["RangeMonitoringNVmaxValidIf_SpaceNotViolated"];

                case "6":
                    return resources.Strings["RangeMonitoringNVmaxValidIf_SpaceViolated"];

                default:
                    return value;
            }
        }

        public string GetCheckCartesianSpeedInProtectedAreaId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\CheckCartesianSpeedInProtectedArea", spaceNumber);
        }

        /// <summary>
        /// "1" maps to the Robroot key and "0" to the World key; any other value is returned as is.
        /// </summary>
        public string GetIsMovingSpaceEnumLabel(string value)
        {
            if (resources == null)
            {
                return value;
            }

            switch (value)
            {
                case "1":
                    return resources.Strings["RangeMonitoringNReferenceFrame_Robroot"];

                case "0":
                    return resources.Strings["RangeMonitoringNReferenceFrame_World"];

                default:
                    return value;
            }
        }

        public string GetIsMovingSpaceId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\IsMovingSpace", spaceNumber);
        }

        /// <summary>
        /// "1" means protected space and "0" working space; other values pass through unchanged.
        /// </summary>
        public string GetIsProtectedSpaceEnumLabel(string value)
        {
            if (resources == null)
            {
                return value;
            }

            switch (value)
            {
                case "1":
                    return resources.Strings["RangeMonitoringNSpaceType_ProtectedSpace"];

                case "0":
                    return resources.Strings["RangeMonitoringNSpaceType_WorkingSpace"];

                default:
                    return value;
            }
        }

        public string GetIsProtectedSpaceId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\IsProtectedSpace", spaceNumber);
        }

        /// <summary>
        /// "0" maps to the disabled text and "1" to the enabled text.
        /// </summary>
        public string GetMonitoringStopEnumLabel(string value)
        {
            if (resources == null)
            {
                return value;
            }

            switch (value)
            {
                case "0":
                    return resources.Strings["RangeMonitoringNMonitoringStop_Disabled"];

                case "1":
                    return resources.Strings["RangeMonitoringNMonitoringStop_Enabled"];

                default:
                    return value;
            }
        }

        public string GetMonitoringStopId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\MonitoringStop", spaceNumber);
        }

        public string GetNameId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Name", spaceNumber);
        }

        /// <summary>
        /// The six origin ids share the "Frame_" prefix, so rangeMonitoringFrameOrRangeRegex
        /// matches each of them.
        /// </summary>
        public string GetOriginAId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Frame_A", spaceNumber);
        }

        public string GetOriginBId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Frame_B", spaceNumber);
        }

        public string GetOriginCId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Frame_C", spaceNumber);
        }

        public string GetOriginXId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Frame_X", spaceNumber);
        }

        public string GetOriginYId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Frame_Y", spaceNumber);
        }

        public string GetOriginZId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Frame_Z", spaceNumber);
        }

        /// <summary>
        /// "1" is the Cartesian type and "0" the axis-specific type.
        /// </summary>
        public string GetRangeTypeEnumLabel(string value)
        {
            if (resources == null)
            {
                return value;
            }

            switch (value)
            {
                case "1":
                    return resources.Strings["RangeMonitoringNRangeType_CartesianSpace"];

                case "0":
                    return resources.Strings["RangeMonitoringNRangeType_AxisspecificSpace"];

                default:
                    return value;
            }
        }

        public string GetRangeTypeId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\RangeType", spaceNumber);
        }

        /// <summary>
        /// The six Range_ ids also match rangeMonitoringFrameOrRangeRegex; for example, space 2
        /// gives "RangeMonitoring2\Range_XMAX".
        /// </summary>
        public string GetRangeXMaxId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Range_XMAX", spaceNumber);
        }

        public string GetRangeXMinId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Range_XMIN", spaceNumber);
        }

        public string GetRangeYMaxId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Range_YMAX", spaceNumber);
        }

        public string GetRangeYMinId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Range_YMIN", spaceNumber);
        }

        public string GetRangeZMaxId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Range_ZMAX", spaceNumber);
        }

        public string GetRangeZMinId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\Range_ZMIN", spaceNumber);
        }

        /// <summary>
        /// Uses the StopAtBoundaries resource keys: "0" is disabled and "1" is enabled.
        /// </summary>
        public string GetRobotStopsEnumLabel(string value)
        {
            if (resources == null)
            {
                return value;
            }

            switch (value)
            {
                case "0":
                    return resources.Strings["RangeMonitoringNStopAtBoundaries_Disabled"];

                case "1":
                    return resources.Strings["RangeMonitoringNStopAtBoundaries_Enabled"];

                default:
                    return value;
            }
        }

        public string GetRobotStopsId(uint spaceNumber)
        {
            return string.Format("RangeMonitoring{0}\\RobotStops", spaceNumber);
        }
    }
}
