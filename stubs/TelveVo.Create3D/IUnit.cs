// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The unit of a simulation property.</summary>
    public partial interface IUnit
    {
        string Suffix { get; }

        double ConvertFromCanonical(double value);
        double ConvertToCanonical(double value);
    }
}
