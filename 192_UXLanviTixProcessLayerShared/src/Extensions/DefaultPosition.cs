/*
 * A minimal position holder whose only state is a settable matrix.
 */
namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    public class DefaultPosition : TelveVo.Create3D.IPosition
    {
        public TelveVo.Create3D.Matrix Position
        {
            get;
            set;
        }
    }
}
