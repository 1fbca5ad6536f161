using System;
using System.Linq;
using System.Net;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.FieldbusMerge.Model.Common
{
    /// <summary>
    /// Contains the variables that store the controller information.
    /// </summary>
    internal class ControllerInformation : IControllerInformation
    {
        /// <summary>
        /// Each predicate matches a variable by both name and descriptor, so a variable with the
        /// right name but a different descriptor is kept.
        /// </summary>
        private readonly Predicate<DtmVariable> predicateControllerType;
        private readonly Predicate<DtmVariable> predicateControllerVersion;
        private readonly Predicate<DtmVariable> predicateRemoteIp;
        private readonly Predicate<DtmVariable> predicateVkrc;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerInformation"/> class.
        /// </summary>
        internal ControllerInformation()
        {
            // The descriptor holds the full CLR type name, for example "System.String",
            // "System.Boolean" or "System.Net.IPAddress".
            ControllerType = new DtmVariable
            {
                name = "ControllerType",
                descriptor = typeof(string).ToString(),
            };

            IsVKRC = new DtmVariable
            {
                name = "IsVKRC",
                descriptor = typeof(bool).ToString(),
            };

            // This value is stored under the variable name "FirmwareVersion", not under the
            // property name.
            ControllerVersion = new DtmVariable
            {
                name = "FirmwareVersion",
                descriptor = typeof(string).ToString(),
            };

            RemoteIp = new DtmVariable
            {
                name = "RemoteIp",
                descriptor = typeof(IPAddress).ToString(),
            };

            predicateControllerType = IsControllerType;
            predicateVkrc = IsTeltaraLandaliaRobotController;
            predicateControllerVersion = IsControllerVersion;
            predicateRemoteIp = IsRemoteIp;
        }

        /// <summary>
        /// Gets the string variable of the controller type.
        /// </summary>
        public DtmVariable ControllerType { get; }

        /// <summary>
        /// Gets the bool variable if given controller is VKRC.
        /// </summary>
        public DtmVariable IsVKRC { get; }

        /// <summary>
        /// Gets the string variable of the controller version.
        /// </summary>
        public DtmVariable ControllerVersion { get; }

        /// <summary>
        /// Gets the string variable of the remote IP address.
        /// </summary>
        public DtmVariable RemoteIp { get; }

        /// <summary>
        /// Removes all information of the controller information.
        /// </summary>
        /// <param name="variables">The variables to remove.</param>
        internal void RemoveControllerInfo(DtmVariables variables)
        {
            // Only variables that match none of the four predicates are kept, and the result is
            // assigned back as a new array. variables.DtmVariable must not be null.
            DtmVariable[] controllerInformations = variables.DtmVariable
                .Where(x =>
                    !predicateControllerType(x) && !predicateVkrc(x) && !predicateRemoteIp(x) &&
                    !predicateControllerVersion(x))
                .ToArray();
            variables.DtmVariable = controllerInformations;
        }

        private bool IsControllerType(DtmVariable variable)
        {
            return ControllerType.name == variable.name && ControllerType.descriptor == variable.descriptor;
        }

        private bool IsControllerVersion(DtmVariable variable)
        {
            return ControllerVersion.name == variable.name && ControllerVersion.descriptor == variable.descriptor;
        }

        private bool IsRemoteIp(DtmVariable variable)
        {
            return RemoteIp.name == variable.name && RemoteIp.descriptor == variable.descriptor;
        }

        private bool IsTeltaraLandaliaRobotController(DtmVariable variable)
        {
            return IsVKRC.name == variable.name && IsVKRC.descriptor == variable.descriptor;
        }
    }
}
