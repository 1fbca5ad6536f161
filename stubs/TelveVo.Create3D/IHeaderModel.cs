// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The header of a page of the host's info view: its caption, subtitle and id.</summary>
    public interface IHeaderModel
    {
        string Caption { get; }

        string SubTitle { get; }

        string Id { get; }
    }
}
