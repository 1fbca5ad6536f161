// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>An event the RRS controller reports during a motion.</summary>
    public partial interface IRrsEventSpecification
    {
        int Id { get; set; }
    }
}
