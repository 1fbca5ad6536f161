namespace BelneVel.AtomsServices.DeviceControllerServices
{
    /// <summary>
    /// Undefined is 0, so an unset field reads as Undefined.
    /// </summary>
    public enum ControllerFirmwareType
    {
        Undefined,
        Kss,
        Vss,
        Sunrise,
        // Names used by the MadaConfiguration code.
        Firmware82OrOlder = 4,
        Firmware8OrNewerThan82 = 5,
        // Name used by the PropertyGridWrappers code: the standard system software.
        Standard = Kss,
        // Name used by the TreeViews code.
        KSS = Kss
    }
}
