namespace BelneVel.MadaConfiguration
{
    /// <summary>
    ///     Lists all used parameter group names in the hardware dialog/context menu...
    /// </summary>
    public class ParameterGroups
    {
        /// <summary> Name of the acceleration parameters </summary>
        public const string AccelerationParameters = "AccelerationParameters";

        /// <summary> Name of the axis parameters </summary>
        public const string AxisParameters = "AxisParameters";

        /// <summary> Name of the axis type parameter </summary>
        public const string AxisTypeParameter = "AxisTypeParameter";

        /// <summary> Name of the controller parameters </summary>
        public const string ControllerParameters = "ControllerParameters";

        /// <summary> Name of the general parameters </summary>
        public const string GeneralParameters = "GeneralParameters";

        /// <summary> Name of the master slave parameters </summary>
        public const string MasterSlaveParameters = "MasterSlaveParameters";

        /// <summary> Name of the robot transformation parameters </summary>
        public const string RobotTransformationParameters = "RobotTransformationParameters";

        /// <summary> Name of the transformation parameters </summary>
        public const string TransformationParameters = "TransformationParameters";

        /// <summary> Name of the warmup parameters </summary>
        public const string WarmupParameters = "WarmupParameters";
    }
}
