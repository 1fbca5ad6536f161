namespace BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents
{
    using Atoms.Device;

    /// <summary>
    /// Read-only access to a device controller of a project: every getter of
    /// <see cref="IDeviceController"/>, while setters and changing methods are refused.
    /// </summary>
    public interface IReadOnlyDeviceController : IDeviceController
    {
    }
}
