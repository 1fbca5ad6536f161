/*
 * Defines what a controller view model exposes: settable device info, an online state and a
 * read-only display path.
 */
namespace BelneVel.Diagnostics
{
    using System.Diagnostics.CodeAnalysis;
    using BelneVel.Contracts.DeviceInfoService;

    public interface IControllerViewModel
    {
        FullDeviceInfo DeviceInfo { get; set; }

        bool IsOnline { get; set; }

        string DisplayPath { get; }
    }
}
