// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>How the accuracy of a flyby is measured.</summary>
    public enum AccuracyMethod
    {
        Distance,
        Euclidean,
    }
}
