using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    public abstract partial class StatementTeachAction<T>
    {
        /// <summary>
        /// Title of the command panel: the path snapper's title.
        /// </summary>
        public string Title => Resources.TeachActionView_Title2;
    }
}
