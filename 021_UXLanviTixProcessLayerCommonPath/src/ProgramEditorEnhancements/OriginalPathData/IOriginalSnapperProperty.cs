using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData
{
    /// <summary>
    /// A snapper property as stored with the original path (serialized into the path statement).
    /// </summary>
    public interface IOriginalSnapperProperty : ISnapperProperty
    {
    }
}
