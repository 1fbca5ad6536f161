/*
 * Holds the default names of groups and parameters to leave out: the constructor fills both lists,
 * and the public setters let callers replace them outright or add to them.
 */
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    public class ParameterInfoFilter
    {
        public ParameterInfoFilter()
        {
            this.GroupsToIgnore = new List<string>
            {
                "MADA"
            };

            // Entries are backslash-separated paths beginning with SafetyStop; the twelve entries
            // differ only in the axis number, running from 1 to 12.
            this.ParametersToIgnore = new List<string>()
            {
                "SafetyStop\\Axisgroup7_Axis1_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis2_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis3_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis4_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis5_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis6_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis7_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis8_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis9_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis10_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis11_MonitorSafetyStop",
                "SafetyStop\\Axisgroup7_Axis12_MonitorSafetyStop",
            };
        }
        public List<string> GroupsToIgnore { get; set; }
        public List<string> ParametersToIgnore { get; set; }
    }
}
