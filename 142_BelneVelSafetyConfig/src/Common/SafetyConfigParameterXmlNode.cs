/*
 * Holds the XPath expressions and the element and attribute names used to find parameter groups
 * and their entries in device description XML.
 */
namespace BelneVel.SafetyConfig.Common
{
    public static class SafetyConfigParameterXmlNode
    {
        // Xml Nodes
        public static readonly string LandaliaDeviceDescriptionNodePath = "//LandaliaDeviceDescription//Device//Parameters//Group";

        /// <summary>
        /// Same group path as above but under a LandaliaDeviceDescriptionResource root; the double
        /// slashes match descendants at any depth.
        /// </summary>
        public static readonly string LandaliaDeviceDescriptionResourceNodePath =
            "//LandaliaDeviceDescriptionResource//Device//Parameters//Group";

        public static readonly string EnumParameter = "EnumParameter";
        public static readonly string EnumKey = "enumValue";
        public static readonly string SafetyParameterEnumValue = "SafetyParameterEnumValue";
        public static readonly string Name = "name";
        public static readonly string Id = "id";
        public static readonly string Unit = "unit";
        public static readonly string WorksheetCrc = "WorksheetCrc";
    }
}
