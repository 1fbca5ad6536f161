namespace BelneVel.Dtms.Common.Xml.FDTUserInformationSchema {
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    internal static class EnumerationHelper {
        
        internal static userLevel ParseuserLevel(string value) {
            switch (value) {
                case "observer":
                    return userLevel.observer;
                case "operator":
                    return userLevel.operator_1;
                case "maintenance":
                    return userLevel.maintenance;
                case "planningEngineer":
                    return userLevel.planningEngineer;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for userLevel");
            }
        }
        
        internal static string ToString(this userLevel value) {
            switch (value) {
                case userLevel.observer:
                    return "observer";
                case userLevel.operator_1:
                    return "operator";
                case userLevel.maintenance:
                    return "maintenance";
                case userLevel.planningEngineer:
                    return "planningEngineer";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo userLevel");
            }
        }
    }
}
