namespace BelneVel.FieldbusMerge.Model.Common
{
    using Dtms.Common.Xml.FDTDataTypesSchema;

    /// <summary>
    ///     Interface definition with controller informations.
    /// </summary>
    internal interface IControllerInformation
    {
        /// <summary>
        ///     Gets the type of the controller .
        /// </summary>
        /// <value>
        ///     The type of the controller (KR C2).
        /// </value>
        DtmVariable ControllerType { get; }

        /// <summary>
        ///     Gets the version of the controller .
        /// </summary>
        /// <value>
        ///     The version of the controller (1.0.0).
        /// </value>
        DtmVariable ControllerVersion { get; }

        /// <summary>
        ///     Gets a value indicating whether this controller is virtual KRC or not.
        /// </summary>
        /// <value>
        ///     if set to <c>true</c> [controller is VKRC].
        /// </value>
        DtmVariable IsVKRC { get; }

        /// <summary>
        ///     Gets the remote ip.
        /// </summary>
        DtmVariable RemoteIp { get; }
    }
}
