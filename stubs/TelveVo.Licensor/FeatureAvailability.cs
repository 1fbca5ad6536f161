// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
namespace TelveVo.Licensor
{
    /// <summary>How a feature is licensed; the default value means not licensed.</summary>
    public enum FeatureAvailability
    {
        NotAvailable,
        Available
    }
}
