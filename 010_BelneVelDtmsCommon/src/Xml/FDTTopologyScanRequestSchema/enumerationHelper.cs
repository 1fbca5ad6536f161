namespace BelneVel.Dtms.Common.Xml.FDTTopologyScanRequestSchema {
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    internal static class EnumerationHelper {
        
        internal static scanMode ParsescanMode(string value) {
            switch (value) {
                case "allAddresses":
                    return scanMode.allAddresses;
                case "openGUI":
                    return scanMode.openGUI;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for scanMode");
            }
        }
        
        internal static string ToString(this scanMode value) {
            switch (value) {
                case scanMode.allAddresses:
                    return "allAddresses";
                case scanMode.openGUI:
                    return "openGUI";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo scanMode");
            }
        }
    }
}
