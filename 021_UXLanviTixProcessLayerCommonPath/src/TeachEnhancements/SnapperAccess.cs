/*
 * Exposes as a MEF export the primitive and raycast snappers held by PathSnapperAction; both
 * members are virtual so subclasses can supply other snappers.
 */
using System.ComponentModel.Composition;
using System.Windows.Media.Media3D;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    [Export(typeof (SnapperAccess))]
    public class SnapperAccess
    {
        public virtual IPrimitiveSnapper PrimitiveSnapper => PathSnapperAction.PrimitiveSnapper;

        public virtual IRaycastCurveSnapper RaycastSnapper => PathSnapperAction.RaycastSnapper;
    }
}
