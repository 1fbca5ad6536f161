namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes the process image type of a bus instance.
    /// </summary>
    public enum ProcessImageType
    {
        /// <summary>
        /// Unknown process image.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Controller process image.
        /// </summary>
        Controller = 1,

        /// <summary>
        /// Device process image.
        /// </summary>
        Device = 2,

        /// <summary>
        /// Controller and device process image.
        /// </summary>
        Both = 3,
        // Names used by the XML generation: the driver instance of the inputs, of the outputs, of both (All), one
        // instance shared by both directions (Share: the controller and device process image in one, as Both, which the
        // EtherCAT address provider asks for); the PROFINET addressing scope (device stack, partial, complete).
        Input = 4,
        Output = 5,
        All = 6,
        Share = Both,
        DeviceStack = 8,
        Partial = 9,
        Complete = 10,
        Inputs = Input,
        Outputs = Output,
        ProcessImageInput = Input,
        ProcessImageOutput = Output,
    }
}
