// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A named value the host's path snapper keeps on its positions and segments.</summary>
    public partial interface ISnapperProperty : System.ICloneable
    {
        string Name { get; set; }

        object Value { get; set; }

        bool IsTemporary { get; set; }

        bool IsVisible { get; set; }

        /// <summary>A copy of the property, typed (021 adds the copies to property lists).</summary>
        new ISnapperProperty Clone();
    }
}
