namespace Landalia.WorkVisual.Scripting.PartialProject
{
    using Lists = BelneVel.Atoms.Device.PredefinedResourceList;

    /// <summary>
    /// The controller's hardware I/O resource lists by the names the scripting API gives them
    /// (the I/O offset groups of the partial project handler carry them as <see cref="Lists"/> values).
    /// </summary>
    internal static class PredefinedResourceList
    {
        public const Lists HwDigitalInput = Lists.Digital_Input;

        public const Lists HwDigitalOutput = Lists.Digital_Output;

        public const Lists HwAnalogInput = Lists.Analog_Input;

        public const Lists HwAnalogOutput = Lists.Analog_Output;
    }
}
