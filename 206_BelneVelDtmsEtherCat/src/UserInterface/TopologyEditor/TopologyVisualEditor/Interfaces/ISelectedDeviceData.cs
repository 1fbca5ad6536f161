namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    /// <summary>
    /// The data of a device selected in the visual topology editor, shown in the property grid.
    /// </summary>
    public interface ISelectedDeviceData
    {
        /// <summary>
        /// Gets the display name of the device.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets whether the device is the reference clock of the bus.
        /// </summary>
        bool IsReferenceClock { get; }
    }
}
