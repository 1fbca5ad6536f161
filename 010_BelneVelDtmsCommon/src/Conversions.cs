/*
 * Translates between the library's OperationPhases and UserLevels enums and the FDT schema's
 * operationPhase and userLevel enums, with one switch per direction. Each pair of methods
 * round-trips every member it lists. Most names match directly; Unsupported pairs with
 * notSupported, and Operator with operator_1.
 */
namespace BelneVel.Dtms.Common
{
    using System;

    using BelneVel.Dtms.Common.Xml.FDTOperationPhaseSchema;
    using BelneVel.Dtms.Common.Xml.FDTUserInformationSchema;

    /// <summary>
    /// Provides FDT conversion methods.
    /// </summary>
    public static class Conversions
    {
        /// <summary>
        /// Any value not listed, such as an integer cast to OperationPhases, throws
        /// ArgumentException with no message. Adding a member to either enum needs a case in both
        /// methods to keep round trips working.
        /// </summary>
        public static operationPhase ToOperationPhase(this OperationPhases value)
        {
            switch (value)
            {
                case OperationPhases.Commissioning:
                    return operationPhase.commissioning;
                case OperationPhases.Engineering:
                    return operationPhase.engineering;
                case OperationPhases.Unsupported:
                    return operationPhase.notSupported;
                case OperationPhases.Runtime:
                    return operationPhase.runtime;
                case OperationPhases.Service:
                    return operationPhase.service;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// This is the inverse of ToOperationPhase. notSupported maps back to Unsupported, so
        /// converting Unsupported there and back returns Unsupported.
        /// </summary>
        public static OperationPhases ToOperationPhases(this operationPhase value)
        {
            switch (value)
            {
                case operationPhase.commissioning:
                    return OperationPhases.Commissioning;
                case operationPhase.engineering:
                    return OperationPhases.Engineering;
                case operationPhase.notSupported:
                    return OperationPhases.Unsupported;
                case operationPhase.runtime:
                    return OperationPhases.Runtime;
                case operationPhase.service:
                    return OperationPhases.Service;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Only four user levels are mapped; any other UserLevels value throws ArgumentException.
        /// For example, Operator becomes operator_1, and ToUserLevels turns operator_1 back into
        /// Operator.
        /// </summary>
        public static userLevel ToUserLevel(this UserLevels value)
        {
            switch (value)
            {
                case UserLevels.Maintenance:
                    return userLevel.maintenance;
                case UserLevels.Observer:
                    return userLevel.observer;
                case UserLevels.Operator:
                    return userLevel.operator_1;
                case UserLevels.PlanningEngineer:
                    return userLevel.planningEngineer;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Translates an FDT defined user level to the <see cref="UserLevels"/> type.
        /// </summary>
        /// <param name="value">The user level value.</param>
        /// <exception cref="ArgumentException">
        /// If the value does not match a valid user level.
        /// </exception>
        /// <returns>
        /// The translated user level value.
        /// </returns>
        public static UserLevels ToUserLevels(this userLevel value)
        {
            switch (value)
            {
                case userLevel.maintenance:
                    return UserLevels.Maintenance;
                case userLevel.observer:
                    return UserLevels.Observer;
                case userLevel.operator_1:
                    return UserLevels.Operator;
                case userLevel.planningEngineer:
                    return UserLevels.PlanningEngineer;
                default:
                    throw new ArgumentException();
            }
        }
    }
}
