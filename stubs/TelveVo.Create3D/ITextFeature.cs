// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A text feature showing the value of an expression.</summary>
    public interface ITextFeature : IFeature
    {
        string TextExpression { get; set; }

        double Size { get; set; }
    }
}
