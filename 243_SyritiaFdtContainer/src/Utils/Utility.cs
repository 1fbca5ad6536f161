namespace Syritia.Fdt.Container.Utils
{
    /// <summary>
    /// Names of DTM nodes as the views show them.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The name of <paramref name="dtmProxy"/> after <paramref name="pattern"/>; with <paramref name="withBusAddress"/>
        /// the bus address follows in brackets when the DTM has one.
        /// </summary>
        public static string CreateDtmNameFromPattern(DtmNameDisplayPattern pattern, bool withBusAddress, IDtmProxy dtmProxy)
        {
            if (dtmProxy == null)
            {
                return string.Empty;
            }

            string typeName = string.IsNullOrEmpty(dtmProxy.OriginalName) ? dtmProxy.Name : dtmProxy.OriginalName;
            string name;
            switch (pattern)
            {
                case DtmNameDisplayPattern.DtmTypeName:
                    name = dtmProxy.IsRoot ? dtmProxy.Name : typeName;
                    break;
                case DtmNameDisplayPattern.TagAndDtmTypeName:
                    name = dtmProxy.Name == typeName ? dtmProxy.Name : dtmProxy.Name + " (" + typeName + ")";
                    break;
                default:
                    name = dtmProxy.Name;
                    break;
            }

            return withBusAddress && !string.IsNullOrEmpty(dtmProxy.BusAddress) ? name + " [" + dtmProxy.BusAddress + "]" : name;
        }
    }
}
